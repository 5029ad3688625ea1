/*
 * Runs a play session in which rows of shapes spawn above the top marker and slide down toward the
 * bottom marker while the gun and bar update each frame. The session ends when a live shape gets
 * too low. Rows come from Create_A_Row and its variants, which give each shape hp between the
 * static hp_min and hp_max, and every counted row raises both. After levelRow rows an end row is
 * built and spawning stops; when the last shape leaves list_Shape through Remove_Shape,
 * Handle_LevelUp starts the next level. Death offers one ad revive before the end screen. Four
 * timed power-ups share one effect bar, and only one runs at a time because each start calls
 * StopEffecting. The upgrade handlers spend stars from GameData and reapply the saved levels
 * through LoadProperties.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using GameSparks.Api.Responses;



/// <summary>
/// SingletonMono's Awake is chained first in Awake below, before saved data is loaded.
/// </summary>
public class GameControl : SingletonMono<GameControl>
{

    /// <summary>
    /// Update acts only on Menu and Play; pausing is tracked by isPause rather than by this state.
    /// </summary>
    public enum GAME_STATE { Menu, Play, Pause, Die, Revive}
    /// <summary>
    /// Starts at Menu, the enum's first value, until StartGame sets Play.
    /// </summary>
    private GAME_STATE game_state;

    /// <summary>
    /// Both are written by LevelReset from levelCur; see there for the formula.
    /// </summary>
    public static int hp_min_begin = 1; //số máu min
    public static int hp_max_begin = 1; //số máu max
    /// <summary>
    /// This is the live range handed to new shapes, and LevelUpEachRow adds the per-row steps after
    /// every counted row, so later rows are tougher.
    /// </summary>
    public static int hp_min = 1; //số máu min
    public static int hp_max = 1; //số máu max
    /// <summary>
    /// Stays zero until the first LevelReset fills both per-row steps.
    /// </summary>
    public static int hp_min_plus; //số máu min tăng lên mỗi hàng
    public static int hp_max_plus = 5; //số máu max tăng lên mỗi hàng

    /// <summary>
    /// Loaded from the saved ball-power upgrade level in LoadProperties.
    /// </summary>
    public static int ballPower = 1;
    /// <summary>
    /// Holds the shapes registered through Add_Shape. Update_Shape moves only these, and when the
    /// list empties during the blank phase the level-up starts.
    /// </summary>
    private List<ShapeControl> list_Shape = new List<ShapeControl>();
    /// <summary>
    /// Create_A_Row_Custom_end appends every shape of each end-of-level row here.
    /// </summary>
    private List<ShapeControl> list_Shape_End_level = new List<ShapeControl>();
    /// <summary>
    /// Holds the balls registered through Add_Ball. Power-ups toggle PowerBall on each of them, and
    /// Revive and BackToMainMenu destroy them all.
    /// </summary>
    private List<BallControl> list_Ball = new List<BallControl>();

    public TweenAlpha ui_twA_tutorial;
    public UI_MainMenu ui_mainMenu;
    public UI_Upgrade ui_upgrade;
    public UI_Play ui_play;

    public Color[] BallColorList;
    public GameObject[] pfShape;

    /// <summary>
    /// top anchors where rows spawn; bot anchors both the death line and the warning zone in
    /// Update_Shape.
    /// </summary>
    public Transform top;
    public Transform bot;

    public GunControl gun;
    public BarControl bar;

    public GameObject warning_bar;
    /// <summary>
    /// Fall speed of the shapes per time step. Update_Shape swings it between 0.15 and 0.3, slow
    /// motion sets 0.075, and the level-up push holds it at 5.
    /// </summary>
    public float speeddown = 0.2f;
    /// <summary>
    /// True while speeddown is rising toward 0.3, false while it is falling toward 0.15.
    /// </summary>
    private bool isSpeedDown = true;
    public Text txt_timePlay;
    /// <summary>
    /// The three flags step through the end of a level. isRowEndLevel makes the next spawn an end
    /// row, isRowBlankLevel then stops spawning until the board clears, and isRowNewLevel makes the
    /// first spawn after the level-up a uniform row.
    /// </summary>
    private bool isRowEndLevel;
    private bool isRowBlankLevel;
    private bool isRowNewLevel;

    /// <summary>
    /// Distance fallen since the last row spawned; a new row comes each time it reaches Shape_Gap.
    /// </summary>
    private float yCur = 0;

    private float timeplay = 0;
    /// <summary>
    /// LevelUpEachRow counts the six opening rows, the uniform begin row and the random rows toward
    /// this; the end row itself is not counted.
    /// </summary>
    private int levelRow = 25; //mỗi level có 25 hàng
    private int levelRow_count = 0; //đếm số hàng đã tạo
    private int levelCur = 1; //level đang ở
    /// <summary>
    /// The level this session started at; it offsets the per-row hp steps and scales
    /// GetRatioScoreOnLevel.
    /// </summary>
    private int levelbegin = 1; //level từ lúc bắt đầu

    /// <summary>
    /// Counted in rows, not cells: Create_A_Row takes one from each per row, and 99 parks a
    /// countdown until the other event resets it.
    /// </summary>
    private int countdown_bigStar = 99; //đếm số ô shape từ lần cuối cùng có bigstar xuất hiện
    private int countdown_effect = 99; //đếm số ô shape từ lần cuối cùng có effect shape xuất hiện
    /// <summary>
    /// Counts bar shapes made this session; from 10 on, a bar pick becomes a star shape.
    /// </summary>
    private int count_bar_length_bonus = 0;
    private int count_ball_length_bonus = 0;
    /// <summary>
    /// Passed to MyUtils.RandomIndexWithArrayRate; Create_A_Row maps the returned index 0 to 4, in
    /// order, to empty, normal, ball, star and bar.
    /// </summary>
    private int[] randomArrayShape = { 35, 70, 5, 5, 7  };
    /// <summary>
    /// Used the same way by CreateShape_Normal, where the returned index picks which pfShape prefab
    /// a normal shape uses.
    /// </summary>
    private int[] randomArrayShapeType = { 30, 15, 20, 10};
    private int count_row_shape;
    /// <summary>
    /// Column of a big star placed in the previous row, so the next row leaves that column and the
    /// one to its right empty; -1 means there is none.
    /// </summary>
    private int last_bigstar = -1;



    public Color level_up_color;
    public static bool isDie = false; //báo game đã die
    /// <summary>
    /// Both are reset by ResetGameVar. Once a revive has been used, Die goes straight to Die_2.
    /// </summary>
    public static bool isRevive = false; //báo đã đc revive 1 lần, như vậy mỗi video ads thì chỉ revive 1 lần thôi

    private int score_game = 0;


    public UI_EffectBar effect_bar;
    private bool isPlayBackground_BackToNormal = false;

    //powerball
    public static bool Is_PowerBall = false;
    /// <summary>
    /// Each power-up lasts its duration in time units. The matching *_time field counts down in its
    /// *_Update method and drives the effect bar ratio.
    /// </summary>
    private float powerBall_duration = 12;
    public UI_EffectClock powerBall_clock;
    private float powerBall_time;

    //speedcanon
    public static bool Is_SpeedCanon = false;
    private float speedCanon_duration = 12;
    private float speedCanon_time;

    //freeztime
    public static bool Is_FreezeTime = false;
    private float FreezeTime_duration = 12;
    private float FreezeTime_time = 0;
    /// <summary>
    /// Holds the fall speed from when slow motion starts, and FreezeTime_Update puts it back when
    /// slow motion ends.
    /// </summary>
    private float last_speedDown;

    //superbar
    public static bool Is_SuperBar = false;
    /// <summary>
    /// Switched on only while the flash-bar power-up runs.
    /// </summary>
    public GameObject SuperBar_trigger;
    private float SuperBar_duration = 12;
    private float SuperBar_time = 0;

    private bool isPause;
    /// <summary>
    /// The time scale in force when pausing, which may already be a slow-motion value, is restored
    /// on resume.
    /// </summary>
    private float timeScaleBeforPause = 1f;
    /// <summary>
    /// Saved data is loaded here so that Start and LoadProperties can read GameData.userData.
    /// </summary>
    public override void Awake()
    {
        base.Awake();
        Application.targetFrameRate = 60;
        GameData.Load();
    }
    /// <summary>
    /// Applies the saved upgrades to the gun and bar. It then either asks for a name or, once a
    /// name exists, authenticates if the device is online and not yet logged in.
    /// </summary>
    void Start()
    {
        SingletonMono<UI_Manager>.Instance.Show_FadeOut(2);
        LoadProperties();
        ui_upgrade.Refresh();
        bar.SetSpeed(1f);
        gun.Refresh_Ball_Amount();

        if (!GameData.userData.isInputName)
        {
            SingletonMono<UI_Manager>.Instance.Show_InputName();
        } else
        if (!GameSparksManager.isLogin && MyUtils.CheckInternet())
        {
            SingletonPersistent<GameSparksManager>.Instance.Authentication();
        }

        // A saved ad removal closes the banner and disables the purchase button.
        if (GameData.userData.is_remove_ads)
        {
            AdsControl.is_remove_ads = true;
            SingletonPersistent<AdsControl>.Instance.CloseBanner();
            ui_mainMenu.btn_remove_ads.interactable = false;
        }
     
    }

    /// <summary>
    /// Copies the saved upgrade levels into the gun, the bar and ballPower, and shows the best
    /// score and level. levelCur becomes the best level, so a new session starts from the highest
    /// level reached. It is called after every upgrade so the change takes effect at once.
    /// </summary>
    void LoadProperties()
    {
        levelCur = GameData.userData.bestLevel;
        gun.clip = GameData.userData.lvl_start_ball;
        gun.SetFireRate(GameData.userData.lvl_fire_rate);
        bar.SetLength(GameData.userData.lvl_bar_lenght);
        ballPower = GameData.userData.lvl_ball_power;

        ui_play.Refresh_star();
        ui_play.Refresh_score(GameData.userData.bestScore);
        ui_play.Refresh_Lvl(GameData.userData.bestLevel);
        ui_play.txt_score_best.gameObject.SetActive(true);
        ui_mainMenu.Load();

    }
    /// <summary>
    /// Switches to Play, hides the menus and builds the opening board with InitGame before the play
    /// UI shows. The score then reads 0 and the best-score text stays hidden during the session.
    /// </summary>
    public void StartGame()
    {
        game_state = GAME_STATE.Play;

        ui_mainMenu.gameObject.SetActive(false);
        ui_upgrade.gameObject.SetActive(false);
        gun.barrelControl.line.enabled = true;
        ui_twA_tutorial.PlayForward();


        InitGame();
        ui_play.gameObject.SetActive(true);
        ui_play.btn_shopIAP.gameObject.SetActive(false);
        ui_play.Refresh_Lvl(levelCur);
        ui_play.Refresh_score(0);
        ui_play.txt_score_best.gameObject.SetActive(false);
        ui_play.btn_pause.gameObject.SetActive(true);
        if (!GameSparksManager.isLogin && MyUtils.CheckInternet())
        {
            SingletonPersistent<GameSparksManager>.Instance.Authentication();
        }
    }

    /// <summary>
    /// In Menu only the bar moves. In Die nothing advances, which keeps the board still while the
    /// revive offer or Move_BackShape runs.
    /// </summary>
    void Update()
    {
        if (game_state == GAME_STATE.Menu)
        {
            bar.UpdateGame();
        }
        else
        if (game_state == GAME_STATE.Play && !isPause)
        {
            gun.UpdateGame();
            bar.UpdateGame();

            Update_Shape();
            Update_Effect();
        }
    }
    /// <summary>
    /// Does not check isPause. Pause sets a near-zero time scale, under which fixed steps come very
    /// rarely.
    /// </summary>
    private void FixedUpdate()
    {
        if (game_state == GAME_STATE.Play)
        {
            gun.FixedUpdateGame();
            bar.FixedUpdateGame();
        }
    }

    /// <summary>
    /// Each frame this moves the shapes, ends the session if a live shape is too low, sets the
    /// warning, then spawns a row once a full gap has fallen.
    /// </summary>
    void Update_Shape()
    {
        if (!Is_FreezeTime)
        {
            // The speed wobbles as a triangle wave at 0.02 per time unit. From the initial 0.2 it
            // reaches 0.3 after 5 units, then takes 7.5 units to drop to 0.15. While frozen the
            // wobble stops, so speeddown stays at 0.075.
            if (isSpeedDown)
            {
                speeddown += MyUtils.GetDeltaTime() * 0.02f;
                if (speeddown > 0.3f)
                {
                    isSpeedDown = !isSpeedDown;
                    speeddown = 0.3f;
                }
            }
            else
            {
                speeddown -= MyUtils.GetDeltaTime() * 0.02f;
                if (speeddown < 0.15f)
                {
                    isSpeedDown = !isSpeedDown;
                    speeddown = 0.15f;
                }
            }
        }
      
      

        // Example: at speeddown 0.2 and a step of 1/60, the shapes fall about 0.0033 units this
        // frame.
        float delta = speeddown * MyUtils.GetDeltaTime();

        bool warning = false;

        //Di chuyển chỗ đứng của ShapeControl
        foreach (ShapeControl item in list_Shape)
        {
            Vector3 pos = item.CachedTransfrom.position;
            pos.y -= delta;
            item.CachedTransfrom.position = pos;
            // Only live shapes end the run. A big star is drawn half a gap lower, so its limit is
            // raised by that half gap.
            if (!item.IsDie())
            {

                if (pos.y < bot.position.y + 1f + GlobalVar.Shape_Gap_Half + (item.shapeType == ShapeType.BigStar ? GlobalVar.Shape_Gap_Half : 0))
                {
                    SoundManager.Play_Die();
                    Die();
                    // One death a frame, even when a whole row crosses the line together.
                    return;
                }
            }

            // Any shape, live or not, within 4 units above bot turns the warning bar on.
            if (pos.y < (bot.position.y + 4))
            {
                warning = true;
            }
        }

        SetWarning(warning);

        // The same delta feeds yCur, so rows spawn exactly one Shape_Gap apart. Subtracting the
        // gap instead of zeroing keeps any overshoot for the next row.
        yCur += delta;
        if (yCur >= GlobalVar.Shape_Gap)
        {
        
            yCur -= GlobalVar.Shape_Gap;

            Vector3 pos = top.position;
            // The row spawns one gap above top, with its leftmost cell floor(Collumn / 2) gaps
            // left of zero. With 7 columns that is -3 gaps, so the row spans -3 to +3.
            pos.x = (-GlobalVar.Shape_Gap) * Mathf.Floor(GlobalVar.Collumn / 2);
            pos.y += GlobalVar.Shape_Gap;
            pos.z = 0;

            //BIG LEVEL
            
            if (isRowEndLevel)
            {
                // The end row makes every cell a Star at hp_min, then the blank phase begins. It
                // does not call LevelUpEachRow.
                Create_A_Row_Custom_end(pos, ShapeType.Star, pfShape[0], hp_min, hp_min);
                isRowEndLevel = false;
                isRowBlankLevel = true;
                return;
            }

            // yCur was already reduced above, so it does not pile up while spawning waits for the
            // board to clear.
            if (isRowBlankLevel) return;

            

            //hiệu ứng level mới
            if (isRowNewLevel)
            {
                // The first row of a new level makes every cell a Normal shape at hp_max, the new
                // level's starting maximum.
                Create_A_Row_Begin(pos, pfShape[0],  hp_max);
                isRowNewLevel = false;
                return;
            }

            Create_A_Row(pos);
        }
    }


    /// <summary>
    /// Example with levelCur 3 in a session begun at 3: hp_min 5, hp_max 11, hp_min_plus (int)(3 ×
    /// 1.0303) = 3 and hp_max_plus (int)(15 × 1.0303) = 15. Reaching level 4 in the same session
    /// gives steps of 4 + 2 = 6 and 20 + 2 = 22.
    /// </summary>
    void LevelReset()
    {
        levelRow_count = 0;
        hp_min_begin = 1 + (levelCur - 1) * 2; //hp begin min
        hp_max_begin = 1 + (levelCur - 1) * 5; //hp begin max

        hp_min = hp_min_begin; //hp min
        hp_max = hp_max_begin; //hp max

        hp_min_plus = (int)(levelCur * Mathf.Pow(1.01f, levelCur)); //hp min plus of each row
        hp_max_plus = (int)(levelCur * 5 * Mathf.Pow(1.01f, levelCur)); //hp max plus of each row
                                                                        //short level = 1: hp_max_plus increases quickly , long level = 1000: hp_max_plus increases slowly
        countdown_effect = 99;
        // Random.Range with ints excludes its top, so the first big star is due after 4 or 5 rows;
        // the effect countdown is parked at 99.
        countdown_bigStar = Random.Range(4, 6);

        hp_min_plus += (levelCur - levelbegin) * 2;
        hp_max_plus += (levelCur - levelbegin) * 2;
    }
    /// <summary>
    /// Builds six rows one gap apart, starting 4 gaps below top and going up. The lowest is a
    /// uniform row at hp_max and the rest are random, and all six count toward levelRow.
    /// </summary>
    void InitGame()
    {
        // levelbegin is set before LevelReset, so a run begins with no levels gained.
        levelbegin = levelCur;
        LevelReset();
        ResetGameVar();

        Vector3 pos = top.position;
        pos.z = 0;
        pos.y -= 4 * GlobalVar.Shape_Gap;
        for (int i = 0; i < 6; i++)
        {
            pos.x = (-GlobalVar.Shape_Gap) * Mathf.Floor(GlobalVar.Collumn / 2);
            if (i == 0)
            {
                Create_A_Row_Begin(pos, this.pfShape[i], hp_max);
            }
            else
            {
                Create_A_Row(pos);
            }
            pos.y += GlobalVar.Shape_Gap;
        }

        foreach (var item in list_Shape)
        {
            item.RefreshHpText();
        }
        gun.Refresh_Ball_Amount();
    }
    /// <summary>
    /// Runs once per counted row after that row is placed, so the next row draws from the raised
    /// range. On the levelRow-th row it flags the end row.
    /// </summary>
    void LevelUpEachRow()
    {
        hp_min += hp_min_plus;
        hp_max += hp_max_plus;

        levelRow_count++;
        if (levelRow_count == levelRow)
        {
            isRowEndLevel = true;
        }
    }

    /// <summary>
    /// Re-enables physics and clears the per-session counters. levelCur and the hp ranges are left
    /// to LevelReset.
    /// </summary>
    void ResetGameVar()
    {
        Physics2D.autoSimulation = true;
        isDie = false;
        isRevive = false;
        yCur = 0;
        timeplay = 0;
        isSpeedDown = true;
        speeddown = 0.2f;
        count_ball_length_bonus = 0;
        count_bar_length_bonus = 0;
        score_game = 0;
        levelRow_count = 0;
    }

    public void LevelUp()
    {
        StartCoroutine(Handle_LevelUp());
    }
    /// <summary>
    /// Raises the level, resets the hp ranges and reopens spawning with a begin row. speeddown is
    /// forced to 5 every frame, overriding Update_Shape's wobble, until the begin row spawns and
    /// then for 1.15 more time units, about 5.75 units of fall. After that the speed goes back to
    /// 0.15 and rises.
    /// </summary>
    IEnumerator Handle_LevelUp()
    {
        SoundManager.Play_level_up();

        levelCur ++;
        SingletonMono<UI_EffectText>.Instance.Init($"LEVEL {levelCur}", level_up_color);
        GameData.userData.Level(levelCur);
        ui_play.Refresh_Lvl(levelCur);

        LevelReset();

        isRowBlankLevel = false;

       
        isRowNewLevel = true;

        speeddown = 3;

        // Update_Shape clears isRowNewLevel when it spawns the begin row, which ends this loop.
        while (isRowNewLevel)
        {
            speeddown = 5;
            yield return new WaitForEndOfFrame();
        }





        float time = 0;
        while (time < 1.15f)
        {
            speeddown = 5;
            time += MyUtils.GetDeltaTime();
            yield return new WaitForEndOfFrame();
        }

        isSpeedDown = true;
        speeddown = 0.15f;

    }

    /// <summary>
    /// Example: levelbegin 2 and a score of 2500 give 2500 / 10000 = 0.25. The ratio is not
    /// clamped, so it can pass 1.
    /// </summary>
    public float GetRatioScoreOnLevel()
    {
        return (float)score_game / (levelbegin * 5000);
    }

    /// <summary>
    /// Builds one random row from left to right. An effect shape takes precedence for the row;
    /// otherwise a big star may take two columns, and every other cell is rolled.
    /// </summary>
    void Create_A_Row(Vector3 pos)
    {
        countdown_bigStar--;
        countdown_effect--;

        int currentEffect = -1;
        int currentStart = -1;

        // When the effect is due it also restarts the big-star countdown at 5 to 7 rows, so the
        // two events stay apart.
        if (countdown_effect <= 0)
        {
            currentEffect = Random.Range(0, GlobalVar.Collumn);
            countdown_effect = 99;
            countdown_bigStar = Random.Range(5, 8);


        } else
        if (countdown_bigStar <= 0 && levelRow - levelRow_count > 2)
        {
            // The start column runs from 1 to Collumn − 3, so the star and its right neighbour
            // never touch the outer columns; with 7 columns that is 1 to 4.
            currentStart = Random.Range(1, GlobalVar.Collumn - 2);
            countdown_effect = Random.Range(5, 8);
            countdown_bigStar = 99;

            
        }

        


        for (int i = 0; i < GlobalVar.Collumn; pos.x += GlobalVar.Shape_Gap, i++)
        {
            if (currentEffect == i)
            {
                CreateShape_Effect(pos);
                continue;
            }

            if ( currentStart == i)
            {
                // The star is centred half a gap right of and above its cell, covering this cell,
                // the next one and the two cells above them in the next row. The loop skips the
                // next column here.
                Vector3 sPos = pos;
                sPos.x += GlobalVar.Shape_Gap / 2;
                sPos.y += GlobalVar.Shape_Gap / 2;
                CreateShape_BigStar(sPos);
                pos.x += GlobalVar.Shape_Gap ;
                i++;

                last_bigstar = currentStart ;

                continue;

            }

            // The roll comes before the big-star check, so a cell skipped for the star still uses
            // up a draw.
            int value = MyUtils.RandomIndexWithArrayRate(this.randomArrayShape);


            // Cells under a big star from the previous row are handled here: skip this column and
            // the next, then forget the star.
            if (last_bigstar == i)
            {
                pos.x += GlobalVar.Shape_Gap;
                i++;
                last_bigstar = -1;
                continue;
            }

            if (value == 0) //empty
            {
                continue;
            }
            if (value == 1) //1 star
            {
                CreateShape_Normal(pos);
                continue;
            }
            if (value == 2) //1 ball
            {
                CreateShape_Ball(pos);
                count_ball_length_bonus++;
                continue;
            }
            if (value == 3) //1-2 star
            {
                CreateShape_Star(pos, 1);
                continue;
            }
            if (value ==4) //bar
            {
                // After 10 bar shapes this session, a bar pick becomes a star shape instead.
                if (count_bar_length_bonus >= 10)
                {
                    CreateShape_Star(pos, 1);
                    continue;
                }

                CreateShape_Bar(pos);
                count_bar_length_bonus++;
                continue;
            }





        }

        LevelUpEachRow();
    }
    /// <summary>
    /// A uniform row of Normal shapes with hp fixed at hp, counted as a level row.
    /// </summary>
    void Create_A_Row_Begin(Vector3 pos, GameObject pf, int hp)
    {
        for (int i = 0; i < GlobalVar.Collumn; i++, pos.x += GlobalVar.Shape_Gap)
        {
            CreateShape(ShapeType.Normal,  pf, pos, hp, hp);
        }

        LevelUpEachRow();
    }
    void Create_A_Row_Custom(Vector3 pos, ShapeType shapeType, GameObject pf, int min, int max)
    {
        for (int i = 0; i < GlobalVar.Collumn; i++, pos.x += GlobalVar.Shape_Gap)
        {
            CreateShape(shapeType, pf, pos, min, max);
        }

        LevelUpEachRow();
    }
    /// <summary>
    /// Works like Create_A_Row_Custom but skips LevelUpEachRow, and it keeps every shape it makes
    /// in list_Shape_End_level.
    /// </summary>
    void Create_A_Row_Custom_end(Vector3 pos, ShapeType shapeType, GameObject pf, int min, int max)
    {
        for (int i = 0; i < GlobalVar.Collumn; i++, pos.x += GlobalVar.Shape_Gap)
        {
            var obj = PrefabGame.Get<ShapeControl>(pf.name);
            obj.transform.position = pos;
            obj.transform.rotation = Quaternion.identity;
            obj.InitShape(min, max, shapeType);
            this.list_Shape_End_level.Add(obj);
        }

    }

    /// <summary>
    /// Big stars get 4 to 7 times the current hp_max.
    /// </summary>
    void CreateShape_BigStar(Vector3 pos)
    {
        CreateShape(ShapeType.BigStar, this.pfShape[0], pos, hp_max * 4, hp_max * 7);
    }

    
    void CreateShape_Effect(Vector3 pos)
    {
        // Range excludes its top, hence the + 1; the enum has to keep the four effects together,
        // from E_SuperBall to E_FlashBar.
        CreateShape((ShapeType)Random.Range((int)ShapeType.E_SuperBall, (int)ShapeType.E_FlashBar + 1), this.pfShape[0], pos, hp_min, hp_max);
    }

    void CreateShape_Bar(Vector3 pos)
    {
        CreateShape(ShapeType.Bar, this.pfShape[0], pos, hp_min, hp_max);
    }
    void CreateShape_Ball(Vector3 pos)
    {
        CreateShape(ShapeType.Ball, this.pfShape[2], pos, hp_min, hp_max);
    }
    void CreateShape_Star(Vector3 pos, int amount)
    {
        CreateShape(ShapeType.Star, this.pfShape[0], pos,hp_min, hp_max);
    }

    void CreateShape_Normal(Vector3 pos)
    {
        CreateShape(ShapeType.Normal, pfShape[MyUtils.RandomIndexWithArrayRate(this.randomArrayShapeType)], pos, hp_min, hp_max);
    }

    
  
    /// <summary>
    /// Every shape is fetched from PrefabGame by prefab name, placed without rotation, then given
    /// its hp range and type through InitShape.
    /// </summary>
    void CreateShape(ShapeType type, GameObject pfshape, Vector3 pos, int hpMin, int hpMax)
    {
        var obj = PrefabGame.Get<ShapeControl>(pfshape.name);
        obj.transform.position = pos;
        obj.transform.rotation = Quaternion.identity;
        obj.InitShape(hpMin, hpMax, type);
    }

    /// <summary>
    /// Duplicates are ignored, so registering twice leaves one entry.
    /// </summary>
    public void Add_Shape(ShapeControl obj)
    {
        if (!list_Shape.Contains(obj))
        {
            list_Shape.Add(obj);
        }
    }
    /// <summary>
    /// The level-up fires only when the board empties during the blank phase of a live Play
    /// session. Shapes cleared after death or in the menu therefore never level up.
    /// </summary>
    public void Remove_Shape(ShapeControl obj)
    {
        list_Shape.Remove(obj);
        if (isRowBlankLevel && list_Shape.Count == 0)
        {
            if (!isDie && game_state == GAME_STATE.Play)
            {
                LevelUp();
            }
        }
    }
    public void Add_Ball(BallControl obj)
    {
        if (!list_Ball.Contains(obj))
        {
            list_Ball.Add(obj);
        }
    }
    public void Remove_Ball(BallControl obj)
    {
        list_Ball.Remove(obj);
    }

    void SetWarning(bool value)
    {
        warning_bar.SetActive(value);
    }

    #region Die
    /// <summary>
    /// Freezes physics and enters Die. If no revive has been used and a video ad is ready, it shows
    /// the revive offer and waits; otherwise it ends the session through Die_2.
    /// </summary>
    public void Die()
    {
        isDie = true;
        Physics2D.autoSimulation = false;
        game_state = GAME_STATE.Die;
        if (!isRevive && SingletonPersistent<AdsControl>.Instance.IsVideoReady())
        {
            SingletonMono<UI_Manager>.Instance.Show_WatchAdsToRevive();
            return;
        }
        Die_2();
    }

    /// <summary>
    /// Repeats the death state so it also works on its own. It clears the level-end flags so the
    /// next session starts with none set, and shows the end screen with whether the level and score
    /// beat the saved bests. It then stops the power-ups and shows an interstitial ad.
    /// </summary>
    public void Die_2()
    {
        isDie = true;
        Physics2D.autoSimulation = false;
        game_state = GAME_STATE.Die;
        isRowEndLevel = false;
        isRowBlankLevel = false;
        isRowNewLevel = false;
        ui_play.gameObject.SetActive(false);
        SingletonMono<UI_Manager>.Instance.Show_EndGame(levelCur, score_game, levelCur > GameData.userData.bestLevel, score_game > GameData.userData.bestScore);

        StopEffecting();
        SingletonPersistent<AdsControl>.Instance.Interstitial_Show();

    }

    /// <summary>
    /// Removes every ball, then lifts the board in Move_BackShape. The loop relies on each Destroy
    /// taking its ball out of list_Ball.
    /// </summary>
    public void Revive()
    {
       

        while (list_Ball.Count > 0)
        {
            list_Ball[0].Destroy();
        }

        StartCoroutine(Move_BackShape());

        
    }

    /// <summary>
    /// Lifts all shapes 0.05 units a frame for 100 frames, 5 units in total, and lowers yCur by the
    /// same 5. The next row therefore waits until the board has fallen back, and rows keep their
    /// spacing. Then play resumes, the revive is marked used, and one of the four power-ups starts.
    /// </summary>
    IEnumerator Move_BackShape()
    {
        SetWarning(false);
        StopEffecting();
        int count = 0;
        while (count < 100)
        {
            float deltay = -0.05f ;

            foreach (ShapeControl item in list_Shape)
            {
                Vector3 pos = item.CachedTransfrom.position;
                pos.y -= deltay;
                item.CachedTransfrom.position = pos;
            }
            yCur += deltay;
            Debug.Log("yCur " + yCur);
            count++;
           yield return new WaitForEndOfFrame();
        }

        Physics2D.autoSimulation = true;
        isDie = false;
        isRevive = true;
        game_state = GAME_STATE.Play;

        // Random.Range with ints excludes 4, giving cases 0 to 3.
        switch (Random.Range(0,4))
        {
            case 0:
                FreezeTime_Active();
                break;
            case 1:
                PowerBall_Active();
                break;
            case 2:
                SuperBar_Active();
                break;
            case 3:
                SpeedCanon_Active();
                break;
        }
    }

    #endregion

    /// <summary>
    /// Saves the level and score, reloads the saved data and restores the menu. game_state is set
    /// to Menu before the shapes are destroyed, so their removal cannot start a level-up. Both
    /// loops rely on Destroy taking each object out of its list.
    /// </summary>
    public void BackToMainMenu()
    {
        GameData.Level(levelCur);
        GameData.Score(score_game);
        GameData.Save();
        isDie = false;
        isRowEndLevel = isRowBlankLevel = isRowNewLevel = false;
        game_state = GAME_STATE.Menu;
        Physics2D.autoSimulation = true;
        GameData.Load();
        LoadProperties();
        ResetGameVar();
        ui_upgrade.Refresh();
        bar.SetSpeed(1f);
        gun.Refresh_Ball_Amount();
        ui_mainMenu.gameObject.SetActive(true);
        ui_upgrade.gameObject.SetActive(true);
        ui_play.gameObject.SetActive(true);
        ui_play.btn_pause.gameObject.SetActive(false);
        ui_play.btn_shopIAP.gameObject.SetActive(true);
        warning_bar.gameObject.SetActive(false);

        gun.barrelControl.line.enabled = false;
        ui_twA_tutorial.PlayReverse();

        StopEffecting();

        while (list_Ball.Count > 0)
        {
            list_Ball[0].Destroy();
        }

        while (list_Shape.Count > 0)
        {
            list_Shape[0].Destroy();
        }
    }

        /// <summary>
        /// Returns the centre of the shape nearest pos, counting big stars half a gap closer
        /// because they are larger. With no shapes it returns Vector3.zero.
        /// </summary>
        public Vector3 FindShapeNearPos(Vector3 pos)
    {
        Vector3 posTarget = Vector3.zero;
        float distanceMin = float.MaxValue;

        foreach (ShapeControl item in list_Shape)
        {
            if (item != null)
            {
                float cur = Vector3.Distance( pos , item.CachedTransfrom.position);
                if (item.shapeType == ShapeType.BigStar)
                {
                    cur -= GlobalVar.Shape_Gap_Half;
                }

                if (cur < distanceMin)
                {
                    distanceMin = cur;
                    posTarget = item.CachedTransfrom.position;
                }
            }
        }

        return posTarget;
    }


    public void AddScore(int value)
    {       
        score_game += value;
        ui_play.Refresh_score(score_game);
    }

    /// <summary>
    /// Stars are saved at once, while score_game is saved only when BackToMainMenu runs.
    /// </summary>
    public void AddStar(int value)
    {
        GameData.Star(value);
        GameData.Save();
        ui_play.Refresh_star();
    }

    public void AddBall(int value)
    {
        gun.Add_clip(value);
    }

    public void AddBar(int value)
    {
        bar.AddBar(value);
    }

    /// <summary>
    /// Each update ticks only its own timer, and only while its flag is on.
    /// </summary>
    void Update_Effect()
    {
        PowerBall_Update();
        SpeedCanon_Update();
        FreezeTime_Update();
        SuperBar_Update();
    }

    /// <summary>
    /// PowerBall
    /// </summary>

    public void PowerBall_Active()
    {
        // StopEffecting zeroes every timer first, so a new power-up replaces the running one and
        // lasts a fresh full duration.
        StopEffecting();
        StartCoroutine(Yeild_PowerBall());
    }

    IEnumerator Yeild_PowerBall()
    {
        SoundManager.Play_PowerUp();
        Is_PowerBall = true;
        // The timer was zeroed by StopEffecting, so this sets it to 12.
        powerBall_time += powerBall_duration;

        MyUtils.SmoothSlowMotion(0.1f, 0.75f, 0.5f);
        
        SingletonMono<BackgroundControl>.Instance.SuperBall();
        isPlayBackground_BackToNormal = false;
        effect_bar.Init(SingletonPersistent<ResourceManager>.Instance.EffectSprite[0], SingletonPersistent<ResourceManager>.Instance.Color_Effect_SuperBall);
        effect_bar.Show(true);
        SingletonMono<UI_EffectText>.Instance.Init("SUPER BALL", SingletonPersistent<ResourceManager>.Instance.Color_Effect_SuperBall);

        // The wait is in scaled time and sized by the time scale at this moment, during the
        // slow-motion ease started above. Balls in list_Ball after the wait are powered.
        yield return new WaitForSeconds(0.25f * Time.timeScale);
        foreach (BallControl item in list_Ball)
        {
            if (item != null)
            {
                item.PowerBall(true);
            }
        }

    }

    /// <summary>
    /// Counts down, and the effect bar falls from 1 to 0 over the 12 units. At 0.5 remaining the
    /// background returns to normal once. Because of the else-if, the effect ends on a later frame
    /// even when one step crosses both limits.
    /// </summary>
    void PowerBall_Update()
    {
        if (Is_PowerBall)
        {
            powerBall_time -= MyUtils.GetDeltaTime();

            effect_bar.SetRatio(powerBall_time / powerBall_duration);

            if (powerBall_time <= 0.5f && !isPlayBackground_BackToNormal)
            {
                isPlayBackground_BackToNormal = true;
                SingletonMono<BackgroundControl>.Instance.Normal();
            } else
            if (powerBall_time <= 0)
            {
                powerBall_time = 0;
                Is_PowerBall = false;
                effect_bar.Show(false);

                foreach (BallControl item in list_Ball)
                {
                    if (item != null)
                    {
                        item.PowerBall(false);
                    }
                }

            }
               
        }

    }

    /// <summary>
    /// SpeedCanon
    /// </summary>
    public void SpeedCanon_Active()
    {
        StopEffecting();
        StartCoroutine(Yeild_SpeedCanon());
    }

    IEnumerator Yeild_SpeedCanon()
    {
        SoundManager.Play_PowerUp();
        Is_SpeedCanon = true;

        effect_bar.Init(SingletonPersistent<ResourceManager>.Instance.EffectSprite[1], SingletonPersistent<ResourceManager>.Instance.Color_Effect_FastCannon);
        effect_bar.Show(true);
        speedCanon_time += speedCanon_duration;
        SingletonMono<BackgroundControl>.Instance.FastCanon();
        isPlayBackground_BackToNormal = false;
        SingletonMono<UI_EffectText>.Instance.Init("RAPID FIRE", SingletonPersistent<ResourceManager>.Instance.Color_Effect_FastCannon);
        gun.Set_RapidFire(true);
        MyUtils.SmoothSlowMotion(0.1f, 0.75f, 0.5f);

        yield break;
    }
    /// <summary>
    /// Same countdown as PowerBall_Update; at the end rapid fire is switched off on the gun.
    /// </summary>
    void SpeedCanon_Update()
    {
        if (Is_SpeedCanon)
        {
            speedCanon_time -= MyUtils.GetDeltaTime();

            effect_bar.SetRatio(speedCanon_time / speedCanon_duration);

            if (speedCanon_time <= 0.5f && !isPlayBackground_BackToNormal)
            {
                isPlayBackground_BackToNormal = true;
                SingletonMono<BackgroundControl>.Instance.Normal();
            } else
            if (speedCanon_time <= 0)
            {
                speedCanon_time = 0;
                Is_SpeedCanon = false;
                effect_bar.Show(false);
                gun.Set_RapidFire(false);
            }

        }
    }

    /// <summary>
    /// FreezeTime
    /// </summary>
    public void FreezeTime_Active()
    {
        StopEffecting();
        StartCoroutine(Yeild_FreezeTime());
    }

    IEnumerator Yeild_FreezeTime()
    {
        SoundManager.Play_PowerUp();
        Is_FreezeTime = true;

        effect_bar.Init(SingletonPersistent<ResourceManager>.Instance.EffectSprite[2], SingletonPersistent<ResourceManager>.Instance.Color_Effect_SlowMotion);
        effect_bar.Show(true);
        FreezeTime_time += FreezeTime_duration;
        SingletonMono<BackgroundControl>.Instance.SlowMotion();

        isPlayBackground_BackToNormal = false;
        SingletonMono<UI_EffectText>.Instance.Init("SLOW MOTION", SingletonPersistent<ResourceManager>.Instance.Color_Effect_SlowMotion);
        MyUtils.SmoothSlowMotion(0.1f, 0.75f, 0.5f);
        // Saved so that FreezeTime_Update can restore the speed from before the freeze.
        last_speedDown = speeddown;
        speeddown = 0.075f;

        yield break;
    }
    void FreezeTime_Update()
    {
        if (Is_FreezeTime)
        {
            FreezeTime_time -= MyUtils.GetDeltaTime();

            effect_bar.SetRatio(FreezeTime_time / FreezeTime_duration);

            if (FreezeTime_time <= 0.5f && !isPlayBackground_BackToNormal)
            {
                isPlayBackground_BackToNormal = true;
                SingletonMono<BackgroundControl>.Instance.Normal();
            } 
            else if (FreezeTime_time <= 0)
            {
                FreezeTime_time = 0;
                Is_FreezeTime = false;
                speeddown = last_speedDown;
                effect_bar.Show(false);

            }
        }
    }

    /// <summary>
    /// SuperBar
    /// </summary>
    public void SuperBar_Active()
    {
        StopEffecting();
        StartCoroutine(Yeild_SuperBar());
    }

    IEnumerator Yeild_SuperBar()
    {
        SoundManager.Play_PowerUp();
        Is_SuperBar = true;
        SuperBar_trigger.SetActive(true);
        effect_bar.Init(SingletonPersistent<ResourceManager>.Instance.EffectSprite[3], SingletonPersistent<ResourceManager>.Instance.Color_Effect_SuperBar);
        effect_bar.Show(true);
        SuperBar_time += SuperBar_duration;
        SingletonMono<BackgroundControl>.Instance.SuperBar();

        isPlayBackground_BackToNormal = false;
        SingletonMono<UI_EffectText>.Instance.Init("FLASH BAR", SingletonPersistent<ResourceManager>.Instance.Color_Effect_SuperBar);
        bar.Set_FlashBar(true);
        MyUtils.SmoothSlowMotion(0.1f, 0.75f, 0.5f);

        yield break;
    }
    /// <summary>
    /// Same countdown as the others; at the end the trigger object and the flash bar turn off.
    /// </summary>
    void SuperBar_Update()
    {
        if (Is_SuperBar)
        {
            SuperBar_time -= MyUtils.GetDeltaTime();

            effect_bar.SetRatio(SuperBar_time / SuperBar_duration);

            if (SuperBar_time <= 0.5f && !isPlayBackground_BackToNormal)
            {
                isPlayBackground_BackToNormal = true;
                SingletonMono<BackgroundControl>.Instance.Normal();
            } else
            if ( SuperBar_time <= 0 )
            {
                SuperBar_time = 0;
                Is_SuperBar = false;
                effect_bar.Show(false);
                SuperBar_trigger.SetActive(false);
                bar.Set_FlashBar(false);

            }

        }
    }

    bool IsEffecting()
    {
        if (Is_FreezeTime || Is_PowerBall || Is_SpeedCanon || Is_SuperBar)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Clears every power-up flag and timer and undoes each side effect at once: the trigger, rapid
    /// fire, ball power, flash bar, effect bar and text. It also sets speeddown to 0.15, so after
    /// any call, including the one at each power-up start, the fall speed restarts at 0.15.
    /// </summary>
    void StopEffecting()
    {
        Is_FreezeTime = false;
        Is_PowerBall = false;
        Is_SpeedCanon = false;
        Is_SuperBar = false;
        effect_bar.Show(false);
        isPlayBackground_BackToNormal = true;
        SingletonMono<BackgroundControl>.Instance.Stop();

        SuperBar_time = 0;
        SuperBar_trigger.SetActive(false);

        FreezeTime_time = 0;
        speeddown = 0.15f;


        speedCanon_time = 0;

        powerBall_time = 0;

        SingletonMono<UI_EffectText>.Instance.Stop();

        gun.Set_RapidFire(false);

        foreach (BallControl item in list_Ball)
        {
            if (item != null)
            {
                item.PowerBall(false);
            }
        }

        bar.Set_FlashBar(false);
    }






    #region Upgrade

    /// <summary>
    /// Spends the upgrade's price in stars if the player can afford it, raises its saved level,
    /// saves, and reapplies the result through LoadProperties. Otherwise it notifies the player and
    /// opens the shop. The three handlers below follow the same steps for their own upgrade.
    /// </summary>
    public void OnClick_Upgrade_Ball_Amount()
    {
        SoundManager.Play_btn_click();
        if (GameData.userData.star >= ui_upgrade.up_start_ball.GetPrice())
        {
            GameData.Star(-ui_upgrade.up_start_ball.GetPrice());
            GameData.userData.lvl_start_ball++;
            GameData.Save();
            LoadProperties();
            ui_upgrade.Refresh();
            ui_mainMenu.Refresh_Star();
        }
        else
        {
            UI_Notify.Notify("Not enough star!");
            SingletonMono<UI_Manager>.Instance.Show_ShopIAP();
        }
    }

    public void OnClick_Upgrade_Ball_Power()
    {
        SoundManager.Play_btn_click();
        if (GameData.userData.star >= ui_upgrade.up_ball_power.GetPrice())
        {
            GameData.Star(-ui_upgrade.up_ball_power.GetPrice());
            GameData.userData.lvl_ball_power++;
            GameData.Save();
            LoadProperties();
            ui_upgrade.Refresh();
            ui_mainMenu.Refresh_Star();
        }
        else
        {
            UI_Notify.Notify("Not enough star!");
            SingletonMono<UI_Manager>.Instance.Show_ShopIAP();
        }
    }
    public void OnClick_Upgrade_Bar_length()
    {
        SoundManager.Play_btn_click();
        if (GameData.userData.star >= ui_upgrade.up_bar_length.GetPrice())
        {
            GameData.Star(-ui_upgrade.up_bar_length.GetPrice());
            GameData.userData.lvl_bar_lenght ++;
            GameData.Save();
            LoadProperties();
            ui_upgrade.Refresh();
            ui_mainMenu.Refresh_Star();
        }
        else
        {
            UI_Notify.Notify("Not enough star!");
            SingletonMono<UI_Manager>.Instance.Show_ShopIAP();
        }
    }
    public void OnClick_Upgrade_Fire_rate()
    {
        SoundManager.Play_btn_click();
        if (GameData.userData.star >= ui_upgrade.up_fire_rate.GetPrice())
        {
            GameData.Star(-ui_upgrade.up_fire_rate.GetPrice());
            GameData.userData.lvl_fire_rate ++;
            GameData.Save();
            LoadProperties();
            ui_upgrade.Refresh();
            ui_mainMenu.Refresh_Star();
        }
        else
        {
            UI_Notify.Notify("Not enough star!");
            SingletonMono<UI_Manager>.Instance.Show_ShopIAP();
        }
    }
    #endregion

    /// <summary>
    /// Reloads the scene at build index 0.
    /// </summary>
    public void LoadScene()
    {
        SceneManager.LoadScene(0);
    }

    /// <summary>
    /// Does nothing if already in the requested state, so repeated calls cannot overwrite the saved
    /// time scale. The scale goes near zero rather than to zero, and Update skips gameplay through
    /// isPause.
    /// </summary>
    public void Pause(bool b)
    {

        if (isPause != b)
        {
            if (b)
            {
                isPause = true;
                timeScaleBeforPause = Time.timeScale;
                Time.timeScale = 0.000001f;

            } else
            {
                isPause = false;
                Time.timeScale = timeScaleBeforPause;

            }
        }
    }
}

// Does Unity's part for the game: builds its two scenes in code, wired as the inspector would wire them
// (no scene files; art is blank), and registers them with the engine stand-in's SceneManager.
using System.Collections.Generic;
using MyTween;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Scenes
{
    public const string RemoveAdsId = "remove_ads";
    public static readonly string[] StarIds = { "stars_500", "stars_1500" };
    public static readonly int[] StarAmounts = { 500, 1500 };

    /// <summary>
    /// Scene 0 is the intro, scene 1 the game, as in the build settings.
    /// </summary>
    public static void Register()
    {
        // Registration order sets the scene index. SceneIntro becomes 0, the scene that
        // Commands.Start loads with LoadScene(0), and ScenePlay becomes 1. The builders are passed
        // as method groups, so nothing is built here; the SceneManager runs them.
        SceneManager.AddScene("SceneIntro", BuildIntro);
        SceneManager.AddScene("ScenePlay", BuildPlay);
    }

    static void BuildIntro()
    {
        Camera();
        GameObject logo = Make("PriroLixIntro", null);
        // ClipEnd sends ChangeScene with SendMessage to this same object one second after it is
        // enabled, so only a component on the logo object, here PriroLixIntro, can answer it.
        logo.AddComponent<PriroLixIntro>();
        // The logo animation's last event calls ChangeScene.
        ClipEnd(logo, 1f, "ChangeScene");
    }

    static void BuildPlay()
    {
        // Project settings: balls pass through balls.
        Physics2D.IgnoreLayerCollision(8, 8);
        Camera();

        // Persistent services (the copies a reload brings destroy themselves).
        Make("AdsControl", null).AddComponent<AdsControl>();
        Make("GameSparksManager", null).AddComponent<GameSparksManager>();
        BuildSound();
        // Its product fields are filled right after it is added. remove_ads_id is read back
        // through PurchaseHandler.Instance by the RemoveAds button, and StarIds[i] pairs with
        // StarAmounts[i], so "stars_500" goes with 500.
        PurchaseHandler purchase = Make("PurchaseHandler", null).AddComponent<PurchaseHandler>();
        purchase.remove_ads_id = RemoveAdsId;
        purchase.star_ids = StarIds;
        purchase.star_amounts = StarAmounts;
        ResourceManager res = Make("ResourceManager", null).AddComponent<ResourceManager>();
        res.ColorInGame = new Color[] { Rgb(0.95f, 0.3f, 0.4f), Rgb(0.3f, 0.8f, 0.95f), Rgb(1f, 0.8f, 0.2f) };
        res.Color_bg_normal = Rgb(0.1f, 0.1f, 0.15f);
        res.Color_Effect_SuperBall = Rgb(1f, 0.3f, 0.3f);
        res.Color_Effect_FastCannon = Rgb(1f, 0.6f, 0.1f);
        res.Color_Effect_SuperBar = Rgb(0.3f, 1f, 0.5f);
        res.Color_Effect_SlowMotion = Rgb(0.4f, 0.5f, 1f);
        // Four blank sprites, all named "blank". Only their count reaches the game, since the art
        // is blank.
        res.EffectSprite = new Sprite[] { BlankSprite(), BlankSprite(), BlankSprite(), BlankSprite() };

        GameControl gc = Make("GameControl", null).AddComponent<GameControl>();
        // Top sits at y 5 and Bot at y -5. Top is also handed to the gun barrel, and Bot is level
        // with the gun.
        gc.top = Make("Top", null, 0f, 5f).transform;
        gc.bot = Make("Bot", null, 0f, -5f).transform;
        gc.BallColorList = new Color[] { Rgb(0.3f, 0.8f, 1f), Rgb(0.3f, 1f, 0.5f), Rgb(1f, 0.9f, 0.3f), Rgb(1f, 0.5f, 0.2f), Rgb(1f, 0.25f, 0.35f) };
        gc.level_up_color = Rgb(1f, 0.85f, 0.2f);

        // The board: the side walls on layer 9, the aim line's, so it bounces off them once; the
        // ceiling above the spawn rows stays off that layer, so an upward aim line runs to the top.
        Wall("WallLeft", -4.2f, 1f, 1f, 14f, 9);
        // Each side wall is centred at x ±4.2 and is 1 wide, so its inner face is at ±3.7. That
        // leaves an inner board 7.4 wide, the same width the SuperBar trigger uses.
        Wall("WallRight", 4.2f, 1f, 1f, 14f, 9);
        // The ceiling is 9.4 wide, which is 2 × 4.2 + 1, so it spans the outer edges of both
        // walls. It stays on layer 0 so the aim line does not stop on it.
        Wall("Ceiling", 0f, 8.5f, 9.4f, 1f, 0);
        // The collider spans y -6.0 to -5.5, below the bar at -4.85 and the gun at -5. It is a
        // separate object from "Bot" (GameControl.bot), and it gets no tag or layer.
        Make("BOT", null, 0f, -5.75f).AddComponent<BoxCollider2D>().size = new Vector2(9.4f, 0.5f);

        // The order matters. The gun needs the ball template from BuildPool, BuildUI reads
        // gc.ui_play.btn_pause set by BuildHud, and BuildEffects reads gc.bar set by BuildBar.
        GameObject ball = BuildPool(gc);
        gc.bar = BuildBar(gc);
        gc.gun = BuildGun(gc, ball);
        BuildHud(gc);
        BuildUI(gc);
        BuildEffects(gc);
    }

    static void BuildSound()
    {
        GameObject go = Make("SoundManager", null);
        SoundManager sound = go.AddComponent<SoundManager>();
        // The AudioSource goes on the SoundManager's own object. The clips are empty AudioClips
        // that carry only a name.
        sound.source = go.AddComponent<AudioSource>();
        sound.clip_btn_click = new AudioClip { name = "btn_click" };
        sound.clip_shoot = new AudioClip { name = "shoot" };
        sound.clip_bar = new AudioClip { name = "bar" };
        sound.clip_shape_break = new AudioClip { name = "shape_break" };
        sound.clip_star_show = new AudioClip { name = "star_show" };
        sound.clip_star_hide = new AudioClip { name = "star_hide" };
        sound.clip_powerUp = new AudioClip { name = "powerUp" };
        sound.clip_level_up = new AudioClip { name = "level_up" };
        sound.clip_die = new AudioClip { name = "die" };
    }

    /// <summary>
    /// PrefabGame: the templates are its inactive children; pools for the ball, the shapes and the
    /// two effects. Returns the ball template.
    /// </summary>
    static GameObject BuildPool(GameControl gc)
    {
        // This object stays active while each template under it is deactivated, so templates never
        // run their scripts.
        GameObject go = Make("PrefabGame", null);
        PrefabGame pool = go.AddComponent<PrefabGame>();

        GameObject ball = Make("Ball", go.transform);
        ball.tag = "Ball";
        // Layer 8 is the layer that IgnoreLayerCollision(8, 8) in BuildPlay covers, so two balls
        // never collide.
        ball.layer = 8;
        ball.AddComponent<SpriteRenderer>();
        BallControl bc = ball.AddComponent<BallControl>();
        bc.myBody = ball.AddComponent<Rigidbody2D>();
        ball.AddComponent<CircleCollider2D>().radius = 0.1f;
        // The ball grows from scale 1 to 1.5 and tints from white to red, each over 0.3 seconds.
        // Both tweens start disabled.
        bc.twScale = Tween<TweenScale>(ball, 0.3f);
        bc.twScale.from = Vector3.one;
        bc.twScale.to = Vector3.one * 1.5f;
        bc.twColor = Tween<TweenColor>(ball, 0.3f);
        bc.twColor.from = Color.white;
        bc.twColor.to = Rgb(1f, 0.3f, 0.3f);
        ball.SetActive(false);
        // Sixty balls are pooled, against twenty of each shape and five of each effect.
        pool.PoolInfoList.Add(new PoolInfo { item = ball, poolCount = 60 });

        gc.pfShape = new GameObject[4];
        for (int i = 0; i < 4; i++)
        {
            // The four shapes are named Shape0 to Shape3. The same objects go into gc.pfShape and
            // into the pool list.
            gc.pfShape[i] = Shape("Shape" + i, go.transform);
            pool.PoolInfoList.Add(new PoolInfo { item = gc.pfShape[i], poolCount = 20 });
        }
        foreach (string name in new[] { "shape_die", "telePort" })
        {
            GameObject fx = Make(name, go.transform);
            // EffectManager.CreateWithSize sets size on the pooled effect's SpriteRenderer, so
            // each effect template must carry one. Each effect returns to the pool 0.5 seconds
            // after it is placed.
            fx.AddComponent<SpriteRenderer>();
            fx.SetActive(false);
            pool.PoolInfoList.Add(new PoolInfo { item = fx, poolCount = 5 });
        }
        return ball;
    }

    static GameObject Shape(string name, Transform parent)
    {
        GameObject go = Make(name, parent);
        go.tag = "Shape";
        ShapeControl s = go.AddComponent<ShapeControl>();
        BoxCollider2D box = go.AddComponent<BoxCollider2D>();
        // The 1 × 1 box is the shape's hit area and is stored as collider2d.
        box.size = new Vector2(1f, 1f);
        s.collider2d = box;
        // The shadow sits 0.05 left of and 0.05 below the shape, relative to it, because Make sets
        // local positions under a parent.
        s.sprite_shadow = Make("Shadow", go.transform, -0.05f, -0.05f).transform;
        GameObject spr = Make("Sprite", go.transform);
        s.sprite = spr.AddComponent<SpriteRenderer>();
        s.twS_Sprite = Tween<TweenScale>(spr, 0.15f);
        // The sprite pops from 0.85 to full scale in 0.15 seconds. twA_Sprite fades it from 1 to 0
        // in 0.2 seconds.
        s.twS_Sprite.from = Vector3.one * 0.85f;
        s.twS_Sprite.to = Vector3.one;
        s.twC_Sprite = Tween<TweenColor>(spr, 0.3f);
        s.twA_Sprite = Tween<TweenAlpha>(spr, 0.2f);
        s.twA_Sprite.from = 1f;
        s.twA_Sprite.to = 0f;
        // Icon deactivates each of the four icons, so a new shape shows none until its script
        // turns one on.
        s.sprite_star = Icon("StarIcon", go.transform);
        s.sprite_ball = Icon("BallIcon", go.transform);
        s.sprite_bar = Icon("BarIcon", go.transform);
        s.sprite_effect = Icon("EffectIcon", go.transform);
        // The hit-point text lives on a child named "Block" and starts empty.
        s.txt_hp = Label("Block", go.transform, "");
        go.SetActive(false);
        return go;
    }

    static BarControl BuildBar(GameControl gc)
    {
        // The bar sits at y -4.85, just above the gun at -5.
        GameObject go = Make("Bar", null, 0f, -4.85f);
        go.tag = "Bar";
        BarControl bar = go.AddComponent<BarControl>();
        bar.mybody = go.AddComponent<Rigidbody2D>();
        // The body is kinematic, so the bar moves only where its script places it, not by forces.
        bar.mybody.isKinematic = true;
        bar.myCollider = go.AddComponent<BoxCollider2D>();
        bar.myCollider.size = new Vector2(1f, 0.22f);
        GameObject spr = Make("BarSprite", go.transform);
        bar.bar_sprite = spr.AddComponent<SpriteRenderer>();
        bar.twP = Tween<TweenPosition>(spr, 0.2f);
        // The bar sprite dips 0.1 below its rest and rises back over 0.2 seconds, relative to the
        // bar.
        bar.twP.from = new Vector3(0f, -0.1f, 0f);
        bar.twP.to = Vector3.zero;
        bar.twColor = Tween<TweenColor>(spr, 0.3f);
        bar.twColor.from = Color.white;
        bar.twColor.to = Rgb(0.3f, 1f, 0.5f);

        // Flash bar: a collider across the board at the bar's height that moves the bar under a ball.
        GameObject trigger = Make("SuperBar_trigger", null, 0f, -4.85f);
        // The trigger is 7.4 wide, matching the inner board, and 0.22 high like the bar. It is not
        // parented to the bar, so it stays spread across the board while the bar moves. It starts
        // inactive; GameControl holds it as SuperBar_trigger.
        trigger.AddComponent<BoxCollider2D>().size = new Vector2(7.4f, 0.22f);
        trigger.AddComponent<TriggerBarCollider>().bar = bar;
        trigger.SetActive(false);
        bar.superbarCollider = trigger.transform;
        gc.SuperBar_trigger = trigger;
        return bar;
    }

    static GunControl BuildGun(GameControl gc, GameObject ballTemplate)
    {
        // The gun sits at (0, -5), level with Top's opposite, Bot.
        GameObject go = Make("Gun", null, 0f, -5f);
        go.AddComponent<SpriteRenderer>();
        GunControl gun = go.AddComponent<GunControl>();
        gun.pf_ball = ballTemplate;
        gun.twColor = Tween<TweenColor>(go, 0.3f);
        gun.twColor.from = Color.white;
        gun.twColor.to = Rgb(1f, 0.6f, 0.1f);
        gun.txt_ballAmount = Label("GunBalls", go.transform, "");

        GameObject turn = Make("GunBarrel", go.transform);
        GunBarrelControl barrel = turn.AddComponent<GunBarrelControl>();
        // BarrelBase and BarrelEnd are two points along the barrel's local up axis, at 0.3 and 0.6
        // from its pivot.
        barrel.barrel = Make("BarrelEnd", turn.transform, 0f, 0.6f).transform;
        barrel.barrel2 = Make("BarrelBase", turn.transform, 0f, 0.3f).transform;
        // The barrel shares GameControl's Top transform (y 5) rather than making its own.
        barrel.top = gc.top;
        barrel.line = turn.AddComponent<LineRenderer>();
        // The aim line starts hidden; GunBarrelControl holds it as line.
        barrel.line.enabled = false;
        gun.barrelControl = barrel;
        return gun;
    }

    /// <summary>
    /// GameControl's panels: the menu, the upgrades and the play bar, with the game's own bits.
    /// </summary>
    static void BuildHud(GameControl gc)
    {
        UI_MainMenu menu = Make("MainMenu", null).AddComponent<UI_MainMenu>();
        menu.txt_level = Label("MenuBestLevel", menu.transform, "");
        menu.txt_score = Label("MenuBestScore", menu.transform, "");
        // The star label is parented to a RectTransform container, which UI_MainMenu keeps as
        // container_txt_star.
        menu.container_txt_star = Make("MenuStarBox", menu.transform).AddComponent<RectTransform>();
        menu.txt_star = Label("MenuStars", menu.container_txt_star, "");
        // The Play button calls GameControl.StartGame directly, so "click Play" starts a round.
        Button(Make("Play", menu.transform), gc.StartGame);
        // The lambda reads PurchaseHandler.Instance when clicked, not when built. It therefore
        // reaches whichever instance is live at that moment.
        menu.btn_remove_ads = Button(Make("RemoveAds", menu.transform),
            () => PurchaseHandler.Instance.Purchase(PurchaseHandler.Instance.remove_ads_id));
        GameObject soundGo = Make("Sound", menu.transform);
        UI_SoundButton sound = soundGo.AddComponent<UI_SoundButton>();
        // The button's Image is the one UI_SoundButton keeps as img. Its sprite's name is what
        // Commands.Screen prints in brackets beside the button.
        sound.img = Button(soundGo, sound.OnClick).image;
        sound.spr_on = new Sprite { name = "sound_on" };
        sound.spr_off = new Sprite { name = "sound_off" };
        GameObject linkGo = Make("Link", menu.transform);
        // The link button gets its address here and calls UI_ButtonLink.OnClick.
        UI_ButtonLink link = linkGo.AddComponent<UI_ButtonLink>();
        link.url = "https://example.com/more-games";
        Button(linkGo, link.OnClick);
        gc.ui_mainMenu = menu;

        UI_Upgrade up = Make("Upgrade", null).AddComponent<UI_Upgrade>();
        up.color1 = Rgb(0.3f, 0.8f, 0.3f);
        up.color2 = Rgb(0.5f, 0.5f, 0.5f);
        // Each unit gets its own GameControl upgrade handler. "StartBalls", for example, yields a
        // clickable button named "UpgradeStartBalls".
        up.up_start_ball = Unit(up.transform, "StartBalls", gc.OnClick_Upgrade_Ball_Amount);
        up.up_ball_power = Unit(up.transform, "BallPower", gc.OnClick_Upgrade_Ball_Power);
        up.up_fire_rate = Unit(up.transform, "FireRate", gc.OnClick_Upgrade_Fire_rate);
        up.up_bar_length = Unit(up.transform, "BarLength", gc.OnClick_Upgrade_Bar_length);
        gc.ui_upgrade = up;

        UI_Play play = Make("PlayBar", null).AddComponent<UI_Play>();
        play.txt_lvl = Label("PlayLevel", play.transform, "");
        play.txt_score = Label("PlayScore", play.transform, "");
        play.txt_score_best = Label("PlayBestScore", play.transform, "BEST");
        play.txt_star = Label("PlayStars", play.transform, "");
        play.btn_pause = Button(Make("Pause", play.transform), play.OnClick_Pause);
        // The pause button is built hidden. The same Button is handed to UI_Manager in BuildUI.
        play.btn_pause.gameObject.SetActive(false);
        play.btn_shopIAP = Button(Make("Shop", play.transform), play.OnClick_ShowIAP);
        gc.ui_play = play;
        gc.txt_timePlay = Label("PlayTime", play.transform, "");
        gc.txt_timePlay.gameObject.SetActive(false);

        GameObject tutorial = Make("Tutorial", null);
        // The Image is fully transparent, and its tween raises alpha from 0 to 1 over 0.3 seconds.
        // The tutorial stays invisible until that tween is played.
        tutorial.AddComponent<Image>().color = new Color(1f, 1f, 1f, 0f);
        gc.ui_twA_tutorial = Tween<TweenAlpha>(tutorial, 0.3f);
        gc.ui_twA_tutorial.from = 0f;
        gc.ui_twA_tutorial.to = 1f;

        gc.warning_bar = Make("WarningBar", null);
        gc.warning_bar.AddComponent<Image>();
        gc.warning_bar.SetActive(false);

        GameObject effectBar = Make("EffectBar", null);
        effectBar.AddComponent<Image>();
        UI_EffectBar eb = effectBar.AddComponent<UI_EffectBar>();
        eb.twA = Tween<TweenAlpha>(effectBar, 0.3f);
        eb.twA.from = 0f;
        eb.twA.to = 1f;
        // The fill and the icon are child Images under the bar, whose own alpha tween fades them
        // in together.
        eb.bar = Make("EffectBarFill", effectBar.transform).AddComponent<Image>();
        eb.icon = Make("EffectBarIcon", effectBar.transform).AddComponent<Image>();
        gc.effect_bar = eb;

        UI_EffectClock clock = Make("PowerBallClock", null).AddComponent<UI_EffectClock>();
        clock.bar = Make("PowerBallClockFill", clock.transform).AddComponent<Image>();
        gc.powerBall_clock = clock;
    }

    static UI_UpgradeUnit Unit(Transform parent, string name, UnityAction onClick)
    {
        UI_UpgradeUnit u = Make(name, parent).AddComponent<UI_UpgradeUnit>();
        // The names derive from the unit's name: "BallPower" gives BallPowerLevel, BallPowerPrice,
        // UpgradeBallPower and BallPowerMax.
        u.txt_level = Label(name + "Level", u.transform, "");
        u.txt_price = Label(name + "Price", u.transform, "");
        u.btn = Button(Make("Upgrade" + name, u.transform), onClick);
        // The max button gets a null action, so Button adds no listener. It is also set
        // non-interactable and hidden.
        u.btn_max = Button(Make(name + "Max", u.transform), null);
        u.btn_max.interactable = false;
        u.btn_max.gameObject.SetActive(false);
        return u;
    }

    /// <summary>
    /// UI_Manager with one prefab a screen (active roots under an inactive holder, so they never
    /// wake), UI_Notify, the background and the effect banner.
    /// </summary>
    static void BuildUI(GameControl gc)
    {
        UI_Manager ui = Make("UI_Manager", null).AddComponent<UI_Manager>();
        GameObject holder = Make("Prefabs", ui.transform);
        // The holder is deactivated before the screens are built under it. Each screen is created
        // active yet stays asleep through its holder.
        holder.SetActive(false);
        Transform h = holder.transform;
        // The list of open menus starts empty. The seven prefabs below each carry their UI_Type.
        ui.listMenu = new MonoUIMenu[0];
        ui.listPrefabMenu = new MonoUIMenu[]
        {
            FadeOut(h), EndMenu(h), Revive(h), PauseMenu(h), InputName(h), Shop(h), WaitScreen(h)
        };
        // This is the play bar's own pause Button, not a copy.
        ui.btn_pause = gc.ui_play.btn_pause;

        GameObject notifyGo = Make("UI_Notify", null);
        UI_Notify notify = notifyGo.AddComponent<UI_Notify>();
        notify.listItem = new List<UI_NotifyItem>();
        GameObject item = Make("NoticeItem", notifyGo.transform);
        UI_NotifyItem ni = item.AddComponent<UI_NotifyItem>();
        ni.anim = item.AddComponent<Animation>();
        // The notice text is an empty Label under the item, with white as its default colour.
        ni.txtContent = Label("Notice", item.transform, "");
        ni.defaultColor = Color.white;
        // The notice animation ends with SetDisable_______________.
        ClipEnd(item, 1.5f, "SetDisable_______________");
        // ClipEnd starts its timer in OnEnable. Each time this item is enabled,
        // SetDisable_______________ is therefore sent to it 1.5 seconds later.
        item.SetActive(false);
        notify.pf_textNotify = item;
        ui.ui_notify = notify;

        GameObject bgGo = Make("Background", null);
        BackgroundControl bg = bgGo.AddComponent<BackgroundControl>();
        bg.bg = bgGo.AddComponent<Image>();
        // This is the same colour as ResourceManager's Color_bg_normal, (0.1, 0.1, 0.15).
        bg.bg.color = Rgb(0.1f, 0.1f, 0.15f);
        bg.twC_flash = Tween<TweenColor>(bgGo, 0.3f);
        // The four colour tweens share one object and differ only in duration: 0.3, 1 and 0.5
        // seconds twice. None has from or to set here.
        bg.twC_loop = Tween<TweenColor>(bgGo, 1f);
        bg.twC_normal = Tween<TweenColor>(bgGo, 0.5f);
        bg.twC_normal2 = Tween<TweenColor>(bgGo, 0.5f);

        GameObject effectGo = Make("UI_EffectText", null);
        UI_EffectText et = effectGo.AddComponent<UI_EffectText>();
        GameObject banner = Make("EffectBanner", effectGo.transform);
        et.anim = banner.AddComponent<Animation>();
        et.txt = Label("EffectText", banner.transform, "");
        // The banner starts hidden, with its Animation and text under UI_EffectText.
        banner.SetActive(false);
    }

    static MonoUIMenu FadeOut(Transform holder)
    {
        GameObject go = Make("FadeOut", holder);
        // The black Image fades from 0 to 1 over 0.3 seconds.
        go.AddComponent<Image>().color = Color.black;
        UI_FadeOut f = go.AddComponent<UI_FadeOut>();
        f.UI_Type = UI.FADEOUT;
        f.twA = Tween<TweenAlpha>(go, 0.3f);
        f.twA.from = 0f;
        f.twA.to = 1f;
        return f;
    }

    static MonoUIMenu EndMenu(Transform holder)
    {
        GameObject go = Make("EndMenu", holder);
        UI_EndMenu e = go.AddComponent<UI_EndMenu>();
        e.UI_Type = UI.END_GAME;
        e.canvas = go.AddComponent<Canvas>();
        GameObject bgGo = Make("EndBackground", go.transform);
        bgGo.AddComponent<Image>();
        e.twA_bg = Tween<TweenAlpha>(bgGo, 0.3f);
        e.twA_bg.from = 0f;
        // The end backdrop stops at 0.85 alpha, so the board still shows faintly behind it.
        e.twA_bg.to = 0.85f;
        e.txt_cmt = Label("EndComment", go.transform, "");
        e.twC_cmt = Tween<TweenColor>(e.txt_cmt.gameObject, 0.5f);
        e.twC_cmt.from = Color.white;
        e.twC_cmt.to = Rgb(1f, 0.85f, 0.2f);
        e.txt_level = Label("EndLevel", go.transform, "");
        e.txt_score = Label("EndScore", go.transform, "");
        e.txt_best_score_ever = Label("EndNewBest", go.transform, "NEW BEST!");
        // "NEW BEST!" and "x2" are built hidden, so only the end menu's script can show them.
        e.txt_best_score_ever.gameObject.SetActive(false);
        e.txt_x2 = Label("EndX2", go.transform, "x2");
        e.txt_x2.gameObject.SetActive(false);
        e.txt_amountStar = Label("EndBonusStars", go.transform, "");
        e.btn_ads = Button(Make("EndWatchAd", go.transform), e.Onlick_watch_ads_get_star);
        Button(Make("EndContinue", go.transform), e.OnClick_continue);
        e.particle_list = new ParticleSystem[] { Make("EndConfetti", go.transform).AddComponent<ParticleSystem>() };

        UI_LeaderBoard lb = Make("Leaderboard", go.transform).AddComponent<UI_LeaderBoard>();
        lb.icon_load = Make("LeaderboardLoading", lb.transform);
        lb.icon_load.AddComponent<Image>();
        lb.container = Make("LeaderboardRows", lb.transform).transform;
        // The row template is hidden and parented beside the container, not inside it. Leaderboard
        // rows are meant to fill LeaderboardRows.
        GameObject row = Make("LeaderboardRow", lb.transform);
        UI_LeaderBoard_Unit unit = row.AddComponent<UI_LeaderBoard_Unit>();
        unit.img_bg = row.AddComponent<Image>();
        unit.txt_rank = Label("RowRank", row.transform, "");
        unit.txt_nation = Label("RowNation", row.transform, "");
        unit.txt_name = Label("RowName", row.transform, "");
        unit.txt_level = Label("RowLevel", row.transform, "");
        unit.txt_score = Label("RowScore", row.transform, "");
        row.SetActive(false);
        lb.pf_entry = row;
        e.leaderboard = lb;
        return e;
    }

    static MonoUIMenu Revive(Transform holder)
    {
        GameObject go = Make("ReviveMenu", holder);
        UI_WatchAdsToRevive w = go.AddComponent<UI_WatchAdsToRevive>();
        // The revive screen is a timer bar plus two buttons, one to watch an ad and one to close.
        w.UI_Type = UI.WATCH_ADSTOREVICE;
        w.bar = Make("ReviveTimer", go.transform).AddComponent<Image>();
        Button(Make("ReviveWatch", go.transform), w.OnClick_WatchAds);
        Button(Make("ReviveClose", go.transform), w.OnClick_Close);
        return w;
    }

    static MonoUIMenu PauseMenu(Transform holder)
    {
        GameObject go = Make("PauseMenu", holder);
        go.AddComponent<Image>();
        UI_Pause p = go.AddComponent<UI_Pause>();
        p.UI_Type = UI.PAUSE;
        p.twA = Tween<TweenAlpha>(go, 0.2f);
        p.twA.from = 0f;
        p.twA.to = 1f;
        Button(Make("PauseContinue", go.transform), p.OnClick_continue);
        // Only the back button is kept, and it is stored as its GameObject.
        p.btn_back = Button(Make("PauseBack", go.transform), p.OnClick_back).gameObject;
        return p;
    }

    static MonoUIMenu InputName(Transform holder)
    {
        GameObject go = Make("NameDialog", holder);
        UI_InputName n = go.AddComponent<UI_InputName>();
        n.UI_Type = UI.INPUTNAME;
        n.txt_caption = Label("NameCaption", go.transform, "ENTER YOUR NAME");
        // This is the only InputField the builders add, so Commands.Type, which fills the first
        // one it finds, targets this name field.
        n.inputField = Make("NameField", go.transform).AddComponent<InputField>();
        Button(Make("NameContinue", go.transform), n.OnClick_continue);
        return n;
    }

    static MonoUIMenu Shop(Transform holder)
    {
        GameObject go = Make("ShopIAP", holder);
        UI_ShopIAP s = go.AddComponent<UI_ShopIAP>();
        s.UI_Type = UI.SHOP_IAP;
        foreach (string id in StarIds)
        {
            // This builds one button per StarIds entry, named "Buy_stars_500" and
            // "Buy_stars_1500". Buy gives each a closure holding its own id.
            Button(Make("Buy_" + id, go.transform), Buy(s, id));
        }
        Button(Make("Restore", go.transform), s.OnClick_retore);
        Button(Make("ShopClose", go.transform), s.OnClick_Close);
        return s;
    }

    /// <summary>
    /// One closure holding the shop and the product id, as the button's inspector argument.
    /// </summary>
    static UnityAction Buy(UI_ShopIAP shop, string id)
    {
        return () => shop.OnClick_Buy(id);
    }

    static MonoUIMenu WaitScreen(Transform holder)
    {
        GameObject go = Make("WaitScreen", holder);
        go.AddComponent<Image>();
        // The wait screen uses the base MonoUIMenu, with no subclass.
        MonoUIMenu m = go.AddComponent<MonoUIMenu>();
        m.UI_Type = UI.WAITSREEN;
        Label("WaitText", go.transform, "PLEASE WAIT");
        return m;
    }

    /// <summary>
    /// The flying bonuses: stars to the star counter, balls to the gun's count, bars to the bar.
    /// </summary>
    static void BuildEffects(GameControl gc)
    {
        UI_StarBonus stars = Make("UI_StarBonus", null).AddComponent<UI_StarBonus>();
        // Stars fly to (2.6, 6.3). Balls fly to (0, -5.4), just below the gun.
        stars.targetFlyTo = Target("StarCounter", 2.6f, 6.3f);
        stars.pfBonus = Template<UI_StarBonusUnit>("StarBonus", stars.transform);

        UI_BallBonus balls = Make("UI_BallBonus", null).AddComponent<UI_BallBonus>();
        balls.targetFlyTo = Target("BallCounter", 0f, -5.4f);
        balls.pfBonus = Template<UI_BallBonusUnit>("BallBonus", balls.transform);

        UI_BarBonus bars = Make("UI_BarBonus", null).AddComponent<UI_BarBonus>();
        // Bars fly to the bar built in BuildBar, which must run before this.
        bars.targetFlyTo = gc.bar.transform;
        bars.pfBonus = Template<UI_BarBonusUnit>("BarBonus", bars.transform);
    }

    static UI_StarText Target(string name, float x, float y)
    {
        GameObject go = Make(name, null, x, y);
        // The star and ball targets share this type, each with an Animation and a "Star" child.
        UI_StarText t = go.AddComponent<UI_StarText>();
        t.anim = go.AddComponent<Animation>();
        t.star = Make("Star", go.transform).transform;
        return t;
    }

    static GameObject Template<T>(string name, Transform parent) where T : Component
    {
        GameObject go = Make(name, parent);
        go.AddComponent<SpriteRenderer>();
        go.AddComponent<T>();
        // The bonus template is built with its SpriteRenderer and script, then deactivated so it
        // never wakes.
        go.SetActive(false);
        return go;
    }

    // ---- small builders ----

    static GameObject Make(string name, Transform parent, float x = 0f, float y = 0f)
    {
        GameObject go = new GameObject(name);
        if (parent != null)
        {
            // false keeps the local values. The localPosition set next is therefore relative to
            // the parent, or world when there is none.
            go.transform.SetParent(parent, false);
        }
        go.transform.localPosition = new Vector3(x, y, 0f);
        return go;
    }

    static void Camera()
    {
        GameObject go = Make("Main Camera", null, 0f, 0f);
        go.AddComponent<UnityEngine.Camera>();
        // The "MainCamera" tag is set after the Camera is added.
        go.tag = "MainCamera";
    }

    static void Wall(string name, float x, float y, float w, float h, int layer)
    {
        GameObject go = Make(name, null, x, y);
        go.tag = "Wall";
        // Every wall is tagged "Wall" whatever its layer, including the layer-0 ceiling.
        go.layer = layer;
        go.AddComponent<BoxCollider2D>().size = new Vector2(w, h);
    }

    static Text Label(string name, Transform parent, string text)
    {
        Text t = Make(name, parent).AddComponent<Text>();
        t.text = text;
        return t;
    }

    static SpriteRenderer Icon(string name, Transform parent)
    {
        GameObject go = Make(name, parent);
        SpriteRenderer r = go.AddComponent<SpriteRenderer>();
        go.SetActive(false);
        return r;
    }

    static Button Button(GameObject go, UnityAction onClick)
    {
        Image img = go.AddComponent<Image>();
        Button b = go.AddComponent<Button>();
        // b.image is what Commands.Screen reads for the bracketed sprite name.
        b.image = img;
        if (onClick != null)
        {
            // A null action leaves onClick empty.
            b.onClick.AddListener(onClick);
        }
        return b;
    }

    /// <summary>
    /// A tween left unchecked in the inspector: it waits for the script to play it.
    /// </summary>
    static T Tween<T>(GameObject go, float duration) where T : UITweener
    {
        T t = go.AddComponent<T>();
        t.duration = duration;
        // Setting duration before disabling leaves the tween ready but idle.
        t.enabled = false;
        return t;
    }

    static void ClipEnd(GameObject go, float length, string method)
    {
        // ClipEnd sends method to the object length seconds after each enable.
        ClipEnd c = go.AddComponent<ClipEnd>();
        c.length = length;
        c.method = method;
    }

    static Sprite BlankSprite()
    {
        // Each call makes a new sprite, so callers never share one.
        return new Sprite { name = "blank" };
    }

    static Color Rgb(float r, float g, float b)
    {
        // Alpha is fixed at 1, so every colour built here is opaque.
        return new Color(r, g, b, 1f);
    }
}

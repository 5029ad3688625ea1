/*
 * Drives one pooled shape that balls wear down. InitShape resets it from a health range and a
 * ShapeType. Ball contacts go through Handle_Collision, which takes damage and adds score. At zero
 * health Die grants the type's reward and schedules Destroy, which returns the object to the pool.
 * OnEnable registers the shape with GameControl and Destroy unregisters it, and isDie makes the
 * shape ignore hits during the 0.2 s between Die and Destroy.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShapeControl : MonoObjectGame
{
    public Text txt_hp;
    public SpriteRenderer sprite;
    public SpriteRenderer sprite_star;
    public SpriteRenderer sprite_ball;
    public SpriteRenderer sprite_bar;
    public SpriteRenderer sprite_effect;
    public TweenScale twS_Sprite;
    public TweenColor twC_Sprite;
    public TweenAlpha twA_Sprite;
    public Collider2D collider2d;
    public Transform sprite_shadow;

    public bool isRandom90Degree;
    public bool isAutoRotate;
    public bool isRandomStar;
    public bool isRandomBall;

    private int hp = 10;
    private int hpmax = 1;
    private Color color;
    private bool isDie;

    [HideInInspector]
    public ShapeType shapeType;

    /// <summary>
    /// Shadow offsets from the shape; pos_shadow_big is used only for BigStar, whose whole
    /// transform is scaled to 2.25.
    /// </summary>
    private Vector3 pos_shadow_normal = new Vector3(-0.05f, -0.05f, 0.01f);
    private Vector3 pos_shadow_big = new Vector3(-0.02f, -0.02f, 0.01f);

    void OnEnable()
    {
        // Runs on every enable, so a pooled shape taken out again is added back to GameControl's
        // list.
        SingletonMono<GameControl>.Instance.Add_Shape(this);
    }

    void OnDestroy()
    {
        SingletonMono<GameControl>.Instance.Remove_Shape(this);
    }

    /// <summary>
    /// Reuses a pooled object. The integer Random.Range excludes max, so min 5 and max 10 give hp 5
    /// to 9. The collider, text, alpha tween and scale that Die or an earlier type changed are
    /// restored before the type branch switches on one child sprite.
    /// </summary>
    public void InitShape(int min, int max, ShapeType type)
    {
        shapeType = type;
        isDie = false;
        hp = Random.Range(min, max);
        color = SingletonMono<GameControl>.Instance.BallColorList[0];

        twC_Sprite.duration = 0.3f;

        // Tints toward the colour for the new hp over the 0.3 s duration set just above.
        RefreshHpText();
        hpmax = max;
        txt_hp.fontSize = 20;
        txt_hp.gameObject.SetActive(true);
        txt_hp.transform.localScale = Vector3.one;
        collider2d.enabled = true;
        twS_Sprite.ResetToBeginning();
        twA_Sprite.ResetToBeginning();
        CachedTransfrom.localScale = Vector3.one;

        if (sprite_shadow != null)
        {
            sprite_shadow.localPosition = pos_shadow_normal;
        }


        if (shapeType == ShapeType.Ball)
        {
            sprite_ball.gameObject.SetActive(true);
        }
        else if (shapeType == ShapeType.Star)
        {
            sprite_star.gameObject.SetActive(true);
            txt_hp.fontSize = 18;
        }
        else if (shapeType == ShapeType.BigStar)
        {
            sprite_star.gameObject.SetActive(true);

            // The shape is scaled by 2.25 and the text by 0.5 inside it, so the text ends at about
            // 1.125 times its normal size with a larger font.
            txt_hp.transform.localScale = 0.50f * Vector3.one;
            txt_hp.fontSize = 24;
            CachedTransfrom.localScale = Vector3.one * 2.25f;

            twS_Sprite.to = Vector3.one * 0.91f;
            if (sprite_shadow != null)
            {
                sprite_shadow.localPosition = pos_shadow_big;
            }
        }
        else if (shapeType == ShapeType.Bar)
        {
            sprite_bar.gameObject.SetActive(true);
        }
        else if (shapeType == ShapeType.E_FastCanon || shapeType == ShapeType.E_FlashBar || shapeType == ShapeType.E_SlowMotion || shapeType == ShapeType.E_SuperBall)
        {
            // Effect pickups show no health number, only an icon that ResourceManager picks by
            // type.
            txt_hp.gameObject.SetActive(false);
            sprite_effect.gameObject.SetActive(true);
            sprite_effect.sprite = SingletonPersistent<ResourceManager>.Instance.Get_Sprite_Effect_By_Index(shapeType);
        }

        if (isRandom90Degree)
        {
            // A roll of 0 keeps 0 degrees, and 1 to 3 turn the shape 90, 180 or 270. The text is
            // reset to world identity so it stays upright, and the shadow is placed in world space
            // so its offset does not turn with the shape.
            int rand = Random.Range(0, 4);
            if (rand > 0)
            {
                float value = 90f * rand;
                transform.localEulerAngles = new Vector3(0, 0, value);
                txt_hp.transform.rotation = Quaternion.identity;

                if (sprite_shadow != null)
                {
                    sprite_shadow.position = CachedTransfrom.position + pos_shadow_normal;
                }
            }
        }
        else if (isAutoRotate)
        {
            var rot = GetComponentInChildren<TweenRotation>();
            rot.to.z = (Random.Range(0, 2) == 0) ? -60 : 60;
        }

    }

    /// <summary>
    /// ratio is hp over GameControl.hp_max, capped at 1 and multiplied by the list length n; the
    /// integer part picks a colour and its predecessor, and the fractional part blends them. With n
    /// = 4 and a ratio of 0.6: 2.4 gives index 2, index_minus 1 and colorRatio 0.4, so 40% colour 2
    /// and 60% colour 1. At ratio 1 the index clamps to n-1 and colorRatio becomes 1.
    /// </summary>
    public void RefreshHpText()
    {
        txt_hp.text = MyUtils.ConvertNumberLongToShort(hp);

        float ratio = (float)hp / GameControl.hp_max;
        ratio = Mathf.Min(1, ratio);
        int index = Mathf.FloorToInt(ratio * SingletonMono<GameControl>.Instance.BallColorList.Length);
        index = Mathf.Min(index, SingletonMono<GameControl>.Instance.BallColorList.Length - 1);

        int index_minus = index - 1;
        index_minus = Mathf.Max(0, index_minus);

        Color curr_color = SingletonMono<GameControl>.Instance.BallColorList[index];
        Color before_curr_color = SingletonMono<GameControl>.Instance.BallColorList[index_minus];


        float colorRatio = ratio * SingletonMono<GameControl>.Instance.BallColorList.Length - index;
        Color c = curr_color * colorRatio + before_curr_color * (1f - colorRatio);
        c.a = 1f;

        // Starts from the current sprite colour so successive hits fade on from wherever the last
        // tween stopped.
        twC_Sprite.from = sprite.color;
        twC_Sprite.to = c;
        twC_Sprite.ResetToBeginning();
        twC_Sprite.PlayForward();
    }

    void OnCollisionEnter2D(Collision2D collision)
    {
        Handle_Collision(collision);
    }

    /// <summary>
    /// Stay also deals damage, so a ball kept in contact hits again on each physics step it stays
    /// touching.
    /// </summary>
    void OnCollisionStay2D(Collision2D collision)
    {
        Handle_Collision(collision);
    }

    public void Handle_Collision(Collision2D collision)
    {
        if (!isDie)
        {
            if (collision.transform.tag == "Ball")
            {
                // recalculate hp
                int damage = collision.transform.GetComponent<BallControl>().GetDamage();
                // Score counts only the health actually removed: hp 3 hit for 5 adds 3, while hp
                // drops to -2 and is clamped to 0 below.
                int calDamage = Mathf.Min(hp, damage);
                SingletonMono<GameControl>.Instance.AddScore(calDamage);

                hp -= damage;
                // Play animation
                twS_Sprite.ResetToBeginning();
                twS_Sprite.PlayForward();
                if (hp <= 0)
                {
                    hp = 0;
                    Die();
                }
                else
                {
                    RefreshHpText();
                }


            }
        }
    }

    /// <summary>
    /// Marks the shape dead, fades it and disables its collider so balls pass through. It then
    /// grants the reward for its type: a ball, a bar, 3 to 7 or 20 to 29 stars (the upper bound is
    /// excluded), or a timed power in GameControl.
    /// </summary>
    void Die()
    {
        isDie = true;
        EffectManager.Create("shape_die", transform.position, null, null);
        twC_Sprite.enabled = false;
        twA_Sprite.ResetToBeginning();
        twA_Sprite.PlayForward();
        collider2d.enabled = false;
        txt_hp.gameObject.SetActive(false);

        if (shapeType == ShapeType.Ball)
        {
            SingletonMono<UI_BallBonus>.Instance.CreateBall(sprite_ball.transform.position, 1);
            SoundManager.Play_shape_break();

        }
        else if (shapeType == ShapeType.Star)
        {
            SingletonMono<UI_StarBonus>.Instance.CreateStar(transform.position, Random.Range(3, 8));
            SoundManager.Play_star_show();

        }
        else if (shapeType == ShapeType.BigStar)
        {
            SingletonMono<UI_StarBonus>.Instance.CreateStar(transform.position, Random.Range(20, 30));

        }
        else if (shapeType == ShapeType.Bar)
        {
            SingletonMono<UI_BarBonus>.Instance.CreateBar(sprite_bar.transform.position, 1);
        }
        else if (shapeType == ShapeType.E_FastCanon)
        {
            SingletonMono<GameControl>.Instance.SpeedCanon_Active();
        }
        else if (shapeType == ShapeType.E_FlashBar)
        {
            SingletonMono<GameControl>.Instance.SuperBar_Active();
        }
        else if (shapeType == ShapeType.E_SlowMotion)
        {
            SingletonMono<GameControl>.Instance.FreezeTime_Active();
        }
        else if (shapeType == ShapeType.E_SuperBall)
        {
            SingletonMono<GameControl>.Instance.PowerBall_Active();
        }
        else
        {
            SoundManager.Play_shape_break();
        }

        // The delay lets the fade-out show before pooling; Invoke finds the method by its name.
        Invoke("Destroy", 0.2f);
    }

    /// <summary>
    /// Hides every type's child sprite so the next InitShape shows only its own, undoes the random
    /// rotation, unregisters from GameControl and returns the object to the pool under its name.
    /// </summary>
    public void Destroy()
    {
        if (sprite_star != null)
        {
            sprite_star.gameObject.SetActive(false);
        }
        if (sprite_ball != null)
        {
            sprite_ball.gameObject.SetActive(false);
        }
        if (sprite_bar != null)
        {
            sprite_bar.gameObject.SetActive(false);
        }
        if (sprite_effect != null)
        {
            sprite_effect.gameObject.SetActive(false);
        }
        if (sprite_star != null)
        {
            sprite_star.gameObject.SetActive(false);
        }


        if (isRandom90Degree)
        {
            transform.localEulerAngles = Vector3.zero;
            txt_hp.transform.rotation = Quaternion.identity;
        }

        SingletonMono<GameControl>.Instance.Remove_Shape(this);

        PrefabGame.PushBackPool(gameObject, name);
    }

    public bool IsDie()
    {
        return isDie;
    }

    /// <summary>
    /// Re-places the shadow at a fixed world offset each frame so it does not orbit while the shape
    /// spins.
    /// </summary>
    void Update()
    {
        if (isAutoRotate && sprite_shadow != null)
        {
            sprite_shadow.position = CachedTransfrom.position + pos_shadow_normal;
        }
    }
}

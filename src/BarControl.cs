/*
 * A paddle that slides sideways on a fixed line just above GameControl.bot and reverses when it
 * hits a Wall. UpdateGame moves it by speedCur. FixedUpdateGame eases speedCur toward 0.5 for
 * about 20 fixed steps after a Ball hit, then back toward 4. SetLength and AddBar resize the
 * sprite and collider together.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class BarControl : MonoObjectGame
{
    public Rigidbody2D mybody;
    public BoxCollider2D myCollider;
    public TweenPosition twP;
    public Transform superbarCollider;
    public SpriteRenderer bar_sprite;
    public TweenColor twColor;

    private bool isCollision;
    private float speed = 4f;
    private float speedCur;
    private Vector3 dir = new Vector2(1, 0);
    private Vector3 posBegin;
    private int countCollision = 0;
    Vector2 localScale = new Vector2(1, 0.22f);


    public override void Init()
    {
        base.Init();
    }



    public void Start()
    {
        // The bar's line is 0.15 above bot, and the super-bar collider is placed on that same
        // line.
        posBegin = SingletonMono<GameControl>.Instance.bot.position;
        posBegin.y += 0.15f;
        superbarCollider.position = posBegin;
    }

    public void SetSpeed(float value)
    {
        speedCur = value;
    }

    public void SetLength(int value)
    {
        // Length 1 gives width 1.0, and each extra unit adds 0.1; for example, 5 gives 1.4.
        localScale.x = 1f + 0.1f * (value-1);
        bar_sprite.size = localScale;
        myCollider.size = localScale;
    }

    public override void UpdateGame()
    {
        Vector3 pos = CachedTransfrom.transform.position + speedCur * dir * MyUtils.GetDeltaTime();
        // Pinning y keeps the bar on its line, so only x changes.
        pos.y = posBegin.y;
        mybody.MovePosition(pos);
    }

    public override void FixedUpdateGame()
    {
        if (isCollision == true)
        {
            speedCur = Mathf.Lerp(speedCur, 0.5f, MyUtils.GetFixedTime() * 15);
            countCollision ++;
            // The slowdown lasts 21 fixed steps after the last ball hit, because each new hit
            // resets the counter.
            if (countCollision > 20)
                isCollision = false;
        }
        else
        {
            speedCur = Mathf.Lerp(speedCur, speed, MyUtils.GetFixedTime() * 5);
        }
    }

    void OnCollisionEnter2D(Collision2D collision)
    {
        if (collision.transform.tag == "Wall")
        {
            dir.x = -dir.x;
        }
        else if (collision.transform.tag == "Ball")
        {
            isCollision = true;
            countCollision = 0;
            twP.ResetToBeginning();
            twP.PlayForward();
        }
    }

    public void AddBar(int value)
    {
        // Grows or shrinks from the current width, unlike SetLength, which sets an absolute width;
        // for example, AddBar(2) adds 0.2.
        localScale.x += 0.1f * value;
        bar_sprite.size = localScale;
        myCollider.size = localScale;
    }

    public void Set_FlashBar(bool b)
    {
        if (b == true)
            twColor.PlayForward();
        else
            twColor.PlayReverse();
    }
}

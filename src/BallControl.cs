/*
 * A pooled ball that registers with GameControl while enabled and holds a constant speed. Each
 * shape hit builds its damage and size, each bar hit steers it toward the nearest shape, and a hit
 * on the object named BOT returns it to the pool.
 */
using UnityEngine;

public class BallControl : MonoObjectGame
{
    private int damage_begin = 1;
    /// <summary>
    /// Assigned in InitBall; GetDamage uses only damage_begin.
    /// </summary>
    private int damage_cur = 1;
    /// <summary>
    /// 2 while power-ball mode is on, otherwise 1.
    /// </summary>
    private int damage_factor = 1;
    private int damgePlus = 0;
    private int countCollision = 0;
    /// <summary>
    /// The target speed set at launch; Update and the collision handler restore velocity to this
    /// magnitude.
    /// </summary>
    private float speed = 1f;
    public Rigidbody2D myBody;
    public TweenScale twScale;
    public TweenColor twColor;


    private void OnEnable()
    {
        SingletonMono<GameControl>.Instance.Add_Ball(this);
    }

    private void OnDestroy()
    {
        SingletonMono<GameControl>.Instance.Remove_Ball(this);
    }

    private void ResetVar()
    {
        damgePlus = 0;
        countCollision = 0;
        damage_factor = 1;
        base.transform.localScale = Vector3.one;
        twScale.ResetToBeginning();
    }

    public void InitBall(Vector3 dir)
    {
        ResetVar();
        // Base damage comes from the global GameControl.ballPower at launch time.
        damage_begin = damage_cur = GameControl.ballPower;
        dir.x += Random.Range(-0.005f, 0.005f);
        dir.y += Random.Range(-0.005f, 0.005f);
        // The ±0.005 jitter keeps launches from being exactly repeatable; for a unit direction,
        // speed comes out at about 15.
        myBody.velocity = 15f * dir;
        speed = myBody.velocity.magnitude;
        twScale.ResetToBeginning();
        twColor.ResetToBeginning();
        if (GameControl.Is_PowerBall == true)
            PowerBall(true);
    }

    public void Update()
    {
        // Only slowdowns are corrected here, and a stopped ball gets a random direction at the
        // stored speed.
        if (myBody.velocity.magnitude < speed)
        {
            myBody.velocity = myBody.velocity.normalized * speed;
            if (myBody.velocity == Vector2.zero)
                myBody.velocity = new Vector2(Random.Range(-1f, 1f), Random.Range(-1f, 1f)) * speed;
        }
    }

    void OnCollisionEnter2D(Collision2D collision)
    {
        if (myBody.velocity.magnitude != speed)
        {
            myBody.velocity = myBody.velocity.normalized * speed;
            if(myBody.velocity == Vector2.zero)
                myBody.velocity = new Vector2(Random.Range(-1f, 1f), Random.Range(-1f, 1f)) * speed;
        }

        if (collision.transform.name == "BOT")
        {
            Destroy();
        }
        else if (collision.transform.tag == "Shape")
        {
            countCollision++;
            // Integer division means the first growth needs 6 hits (6/3 = 2). Subtracting 3 leaves
            // 3, so each later growth comes 3 hits after the previous one, adding 0.05 to the
            // scale, for example 1.15 after the first growth.
            if (countCollision / 3 > 1)
            {
                countCollision -= 3;
                damgePlus++;
                base.transform.localScale = Vector3.one * (1.1f+ damgePlus * 0.05f);
            }
        }
        else if (collision.transform.tag == "Bar")
        {
            Vector3 enemyPosNear = SingletonMono<GameControl>.Instance.FindShapeNearPos(base.CachedTransfrom.position);
            // Vector3.zero is treated as no shape found, and the bounce direction is then left
            // unchanged.
            if (enemyPosNear != Vector3.zero)
            {
                Vector3 dir = (enemyPosNear - base.CachedTransfrom.position).normalized;
                myBody.velocity = dir * speed;
            }
            SoundManager.Play_Bar();
        }
        else if (Mathf.Abs( myBody.velocity.y) < 1)
        {
            Vector3 velocity = myBody.velocity;
            if (velocity.y == 0)
            {
                velocity.y = -Random.Range(1, 3);
            }
            else if (velocity.y > 0)
            {
                velocity.y = Random.Range(1, 3);
            }
            else
            {
                velocity.y = -Random.Range(1,3);
            }
            myBody.velocity = velocity;
        }
    }

    public void PowerBall(bool b)
    {
        if (b == true)
        {
            damage_factor = 2;
            twScale.ResetToBeginning();
            twScale.PlayForward();
            twColor.PlayForward();
        }
        else
        {
            damage_factor = 1;
            twScale.PlayReverse();
            twColor.PlayReverse();
        }
    }

    public int GetDamage()
    {
        // Example: base 2, power factor 2 and 1 growth give 2*2 + 1*2 = 6.
        return damage_begin * damage_factor + damgePlus * damage_begin;
    }


    public void Destroy()
    {
        // Unregisters before pooling, because a pooled object is reused rather than destroyed.
        SingletonMono<GameControl>.Instance.Remove_Ball(this);
        PrefabGame.PushBackPool(gameObject, "Ball");
    }
}

/*
 * Fires pooled balls in bursts while shooting is allowed. It updates the barrel aim first each
 * frame, so shots use the current angle.
 */
using UnityEngine;
using UnityEngine.UI;



public class GunControl : MonoObjectGame {
    public GunBarrelControl barrelControl;
    public GameObject pf_ball;
    public Text txt_ballAmount;
    public MyTween.TweenColor twColor;

    public int clip = 2;
    public float clip_rate = 0.05f;
    public float shoot_rate = 0.1f;        
    
    public bool isAbleShoot = true;

    int clip_cur = 0;
    float lastTimeShot = 0;

    void OnDrawGizmosSelected()
    {

    }

    // Use this for initialization
    void Start () {
        SetGunPos();
        Refresh_Ball_Amount();
    }

    public override void UpdateGame()
    {
        barrelControl.UpdateGame();
        if (isAbleShoot)
            ShootUpdate();
    }

    public override void FixedUpdateGame()
    {
        
    }

    void ShootUpdate()
    {        
        // Elapsed time counts double under the speed cannon, so both intervals are effectively
        // halved.
        lastTimeShot += MyUtils.GetDeltaTime();
        if(GameControl.Is_SpeedCanon == true)
            lastTimeShot += MyUtils.GetDeltaTime();



        bool isShot = false;

        // Shots come every clip_rate until clip balls have been fired, followed by one shoot_rate
        // pause. The shot that ends the pause resets clip_cur and counts as the first of the next
        // burst. With clip 2: shot, clip_rate, shot, shoot_rate, shot, and so on.
        if (clip_cur < clip)
        {
            if (lastTimeShot >= clip_rate)
            {
                isShot = true;
                lastTimeShot = 0;
            }
        }
        else
        {
            if (lastTimeShot >= shoot_rate)
            {
                isShot = true;
                lastTimeShot = 0;
                clip_cur = 0;
            }
        }        

        if (isShot)
        {
            BallControl ball = PrefabGame.Get<BallControl>("Ball");
            ball.transform.position = barrelControl.barrel.position;
            ball.InitBall(barrelControl.transform.up);

            clip_cur++;

            // The second ball starts 0.1 ahead along the aim and also counts toward the clip, so
            // with clip 2 one doubled shot fills the burst.
            if (GameControl.Is_SpeedCanon)
            {
                BallControl ball2 = PrefabGame.Get<BallControl>("Ball");
                ball2.transform.position = barrelControl.barrel.position + barrelControl.transform.up * 0.1f;
                ball2.InitBall(barrelControl.transform.up);

                clip_cur++;
            }
            SoundManager.Play_Shoot();
        }        
    }

    void SetGunPos()
    {
        Vector3 p = SingletonMono<GameControl>.Instance.bot.position;
        p.z = 0;
        transform.position = p;        
    }

    public void SetFireRate(int value)
    {        
        
        // A value of 1 or less gives 0.16. From 2 up the rate is 0.16 times 0.9 to the power of
        // value; 3 gives about 0.1166.
        if (value == 1)
            clip_rate = 0.16f;
        else
        {
            clip_rate = 0.16f;
            for (int i = 0; i < value; i++)
            {
                clip_rate *= 0.9f;
            }            
        }       
        clip_rate = Mathf.Max(clip_rate, 0);
    }

    public void Add_clip(int value)
    {
        clip += value;
        Refresh_Ball_Amount();
    }

    public void Refresh_Ball_Amount()
    {
        txt_ballAmount.text = clip.ToString();
    }

    public void Set_RapidFire( bool b)
    {
        if (b)
            twColor.PlayForward();            
        else
            twColor.PlayReverse();            
    }
}

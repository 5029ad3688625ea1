/*
 * Shows the end-of-game screen. Init rolls a star bonus and picks a comment by how the score
 * compares with the level. It shows the level and score, flags a new best, fades in the background
 * and posts the result to the leaderboard. SetTextComment must run before the bonus check, because
 * it switches on the x2 label that doubles the stars. Continue fades out, then after 0.3 s goes
 * back to the main menu and destroys this screen.
 */
using UnityEngine;
using UnityEngine.UI;

public class UI_EndMenu : MonoUIMenu
{
    public Text txt_cmt;
    public Text txt_level;
    public Text txt_score;
    public Text txt_best_score_ever;
    public Text txt_x2;
    public Text txt_amountStar;
    public Button btn_ads;
    public TweenAlpha twA_bg;
    public TweenColor twC_cmt;
    public Canvas canvas;
    public ParticleSystem[] particle_list;

    public UI_LeaderBoard leaderboard;

    public static int AmountBonusStar = 0;

    public void Init(int level, int score, bool islevelup, bool over_last_bestScore)
    {
        // 75 to 99, doubled to 150 to 198 below when the x2 label is active.
        AmountBonusStar = Random.Range(75, 100);

        canvas.worldCamera = Camera.main;
        SetTextComment();
        txt_level.text = MyUtils.convertNumberToStringWithCommas(level);
        txt_score.text = MyUtils.convertNumberToStringWithCommas(score);

        txt_best_score_ever.gameObject.SetActive(over_last_bestScore);

        twA_bg.ResetToBeginning();
        twA_bg.PlayForward();

        leaderboard.Init(level, score);

        // SetTextComment, called above, activates this label for ratios of 1 or more.
        if (txt_x2.gameObject.activeInHierarchy)
        {
            AmountBonusStar *= 2;
        }

        txt_amountStar.text = "+" + AmountBonusStar.ToString();
    }

    public void Onlick_watch_ads_get_star()
    {
        if (SingletonPersistent<AdsControl>.Instance.IsVideoReady())
        {
            SingletonPersistent<AdsControl>.Instance.ShowVideo(VideoRewardType.EndGame);
            // Disabled once the video is shown, so the reward can't be requested again from this
            // screen.
            btn_ads.interactable = false;
        }
        else
        {
            UI_Notify.Notify("The Ads video isn't available");
        }
    }

    public void OnClick_continue()
    {
        SingletonMono<UI_Manager>.Instance.Show_FadeOut(0);
        Invoke("Handle_BackToMainMenu", 0.3f);

    }

    void Handle_BackToMainMenu()
    {
        SingletonMono<GameControl>.Instance.BackToMainMenu();
        Destroy(gameObject);
    }

    /// <summary>
    /// Bands the score ratio. Below 0.5 the comment is plain white and the particles stop. Below 1
    /// a comment_1 line plays the particles. From 1 up, each 0.5-wide band up to 2.5 and a last
    /// open band pick their own list, play the particles and enable the x2 label. For example, 1.7
    /// picks comment_3.
    /// </summary>
    void SetTextComment()
    {
        float ratio = SingletonMono<GameControl>.Instance.GetRatioScoreOnLevel();
        if (ratio < 0.5f)
        {
            txt_cmt.text = GlobalVar.comment_0[Random.Range(0, GlobalVar.comment_0.Length)];
            twC_cmt.ResetToBeginning();
            // The colour tween is rewound and disabled so the text stays white.
            twC_cmt.enabled = false;
            txt_cmt.color = Color.white;
            Play_Particle(false);
        }
        else if (ratio < 1)
        {
            txt_cmt.text = GlobalVar.comment_1[Random.Range(0, GlobalVar.comment_1.Length)];
            Play_Particle(true);
        }
        else if (ratio < 1.5)
        {
            txt_cmt.text = GlobalVar.comment_2[Random.Range(0, GlobalVar.comment_2.Length)];
            Play_Particle(true);
            txt_x2.gameObject.SetActive(true);
        }
        else if (ratio < 2)
        {
            txt_cmt.text = GlobalVar.comment_3[Random.Range(0, GlobalVar.comment_3.Length)];
            Play_Particle(true);
            txt_x2.gameObject.SetActive(true);
        }
        else if (ratio < 2.5)
        {
            txt_cmt.text = GlobalVar.comment_4[Random.Range(0, GlobalVar.comment_4.Length)];
            Play_Particle(true);
            txt_x2.gameObject.SetActive(true);
        }
        else
        {
            txt_cmt.text = GlobalVar.comment_5[Random.Range(0, GlobalVar.comment_5.Length)];
            Play_Particle(true);
            txt_x2.gameObject.SetActive(true);
        }

    }


    void Play_Particle(bool b)
    {
        foreach (var particle in particle_list)
        {
            if (b) particle.Play();
            else particle.Stop();
        }
    }
}

/*
 * Revive offer with a countdown bar. Showing the panel activates it and, after 0.5 s, starts an
 * iTween value tween from 1 to 0 over 5 seconds that drives the bar's fill. If the tween
 * completes, the player dies through Die_2 and the panel is destroyed. Watching an ad stops the
 * countdown and plays a reward video if one is ready; otherwise the player dies.
 */
using UnityEngine;
using UnityEngine.UI;

public class UI_WatchAdsToRevive : MonoUIMenu
{
    public Image bar;
    float curRatio;
    float duration = 5;
    float count = 3;

    public override void Show(bool b)
    {
        if (isShow != b)
        {
            if (b)
            {
                gameObject.SetActive(true);

                Invoke("RunIt", 0.5f);
            }
            else
            {
                SelfDestroy();
            }

            isShow = b;
        }
    }

    void RunIt()
    {
        // iTween invokes onUpdate and onComplete by name on this game object, so renaming those
        // methods stops the bar fill and the timeout without a compile error.
        var hash = iTween.Hash("from", 1, "to", 0, "time", duration, "onupdatetarget", gameObject, "onupdate",
            "onUpdate", "oncomplete", "onComplete",
            "easetype", iTween.EaseType.easeOutQuad);
        iTween.ValueTo(gameObject, hash);
    }

    void onUpdate(float value)
    {
        bar.fillAmount = value;
    }

    void onComplete()
    {
        GameControl.Instance.Die_2();
        SelfDestroy();
    }


    public void OnClick_Close()
    {
        SoundManager.Play_btn_click();
        GameControl.Instance.Die_2();
        SelfDestroy();
    }

    public void OnClick_WatchAds()
    {
        Debug.Log("OnClick_watchAds");
        // Stopping the tween first keeps onComplete from calling Die_2 while the ad is playing.
        iTween.Stop(gameObject);
        SoundManager.Play_btn_click();

        if (AdsControl.Instance.IsVideoReady())
            AdsControl.Instance.ShowVideo(VideoRewardType.OneMoreLife);
        else
            GameControl.Instance.Die_2();

        SelfDestroy();
    }
}

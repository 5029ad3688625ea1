/*
 * Pause menu with two exits. Continue hides the back button, restores the HUD pause button,
 * unpauses the game, fades out and destroys the menu after the fade. Back resets the time scale,
 * stops 2D physics auto-simulation, fades the screen, and shortly afterwards shows an interstitial
 * ad and returns to the main menu.
 */
using UnityEngine;

public class UI_Pause : MonoUIMenu
{
    public GameObject btn_back;
    public TweenAlpha twA;

    public override void Init()
    {
        twA.PlayForward();
        btn_back.SetActive(true);
    }

    public void OnClick_continue()
    {
        btn_back.SetActive(false);//pause
        GameControl.Instance.ui_play.btn_pause.gameObject.SetActive(true);//gameplay UI
        GameControl.Instance.Pause(false);
        twA.PlayReverse();
        // Waiting the tween's duration lets the reverse fade finish before the menu is destroyed.
        DestroyIn(twA.duration);
    }

    public void OnClick_back()
    {
        GameControl.Instance.Pause(false);
        Time.timeScale = 1;
        Physics2D.autoSimulation = false;

        UI_Manager.Instance.Show_FadeOut(0);
        // Invoke runs on scaled time, so resetting timeScale to 1 above is what lets this delay
        // elapse.
        Invoke("Handle_BackToMainMenu", 0.3f);
    }

    void Handle_BackToMainMenu()
    {
        AdsControl.Instance.Interstitial_Show();
        GameControl.Instance.BackToMainMenu();
        Destroy(gameObject);
    }
}

/*
 * In-game HUD that writes level, score and star counts into text labels using comma-grouped
 * formatting. It also handles the pause and shop buttons.
 */
using UnityEngine;
using UnityEngine.UI;

public class UI_Play : MonoBehaviour
{
    public Text txt_lvl;
    public Text txt_score;
    public Text txt_score_best;
    public Text txt_star;

    public Button btn_pause;
    public Button btn_shopIAP;

    public void Refresh_Lvl(int value)
    {
        txt_lvl.text = MyUtils.convertNumberToStringWithCommas(value);
        // Single-digit levels are zero-padded, so 7 shows as "07", while 12 stays "12".
        if (value < 10)
            txt_lvl.text = "0" + txt_lvl.text;
    }

    public void Refresh_star()
    {
        txt_star.text = MyUtils.convertNumberToStringWithCommas(GameData.userData.star);
    }
    
    public void Refresh_score(int value)
    {
        txt_score.text = MyUtils.convertNumberToStringWithCommas(value);
    }

    public void OnClick_Pause()
    {
        // The button hides itself through GameControl's reference to this HUD.
        // UI_Pause.OnClick_continue shows it again.
        GameControl.Instance.ui_play.btn_pause.gameObject.SetActive(false);
        GameControl.Instance.Pause(true);
        UI_Manager.Instance.Show_Pause();
        SoundManager.Play_btn_click();
    }

    public void OnClick_ShowIAP()
    {
        SoundManager.Play_btn_click();
        UI_Manager.Instance.Show_ShopIAP();
    }
}

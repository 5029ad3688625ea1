/*
 * Main menu stats. Load shows the saved best level and best score with comma grouping, then
 * refreshes the star count. Refresh_Star can be called alone to update only the star text.
 */
using UnityEngine;
using UnityEngine.UI;

public class UI_MainMenu : MonoBehaviour
{
    public Button btn_remove_ads;
    public Text txt_level;
    public Text txt_score;
    public Text txt_star;
    public RectTransform container_txt_star;

    public void Load()
    {
        txt_level.text = MyUtils.convertNumberToStringWithCommas(GameData.userData.bestLevel);
        txt_score.text = MyUtils.convertNumberToStringWithCommas(GameData.userData.bestScore);

        Refresh_Star();
        
    }

    public void Refresh_Star()
    {
         txt_star.text = MyUtils.convertNumberToStringWithCommas(GameData.userData.star);
    }

    void Update()
    {

    }
}

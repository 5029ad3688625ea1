/*
 * One leaderboard row. Init copies five preformatted strings into its texts, and SetMainPlayer
 * tints the background white at 25% alpha to mark the player's own row.
 */
using UnityEngine;
using UnityEngine.UI;

public class UI_LeaderBoard_Unit : MonoBehaviour
{
    public Image img_bg;
    public Text txt_rank;
    public Text txt_nation;
    public Text txt_name;
    public Text txt_level;
    public Text txt_score;

    public void Init(string rank, string nation, string name, string level, string score)
    {
        txt_rank.text = rank;
        txt_nation.text = nation;
        txt_name.text = name;
        txt_level.text = level;
        txt_score.text = score;
    }

    public void SetMainPlayer()
    {
        img_bg.color = new Color(1f, 1f, 1f, 0.25f);
    }

}

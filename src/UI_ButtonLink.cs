/*
 * Plays the click sound and opens the configured url; opening is skipped when url is empty.
 */
using UnityEngine;

public class UI_ButtonLink : MonoBehaviour
{

    public string url;

    public void OnClick()
    {
        SoundManager.Play_btn_click();
        if (url != string.Empty)
        {
            Application.OpenURL(url);
        }
    }

}

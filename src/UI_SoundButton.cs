/*
 * Sound toggle button. Each click flips SoundManager's sound state and then redraws the icon,
 * using spr_on or spr_off to match isSoundOn. The icon is also set once in Start.
 */
using UnityEngine;
using UnityEngine.UI;

public class UI_SoundButton : MonoBehaviour
{
    public Sprite spr_on;
    public Sprite spr_off;

    public Image img;

    void Start()
    {
        Refresh();
    }

    public void OnClick()
    {
        SoundManager.Instance.ChangeSoundState();
        SoundManager.Play_btn_click();
        Refresh();
    }

    void Refresh()
    {
        if (SoundManager.Instance.isSoundOn)
            img.sprite = spr_on;
        else
            img.sprite = spr_off;
    }
}

/*
 * Shows a timed-effect indicator. Init sets the icon and bar colour, fills the bar and rewinds the
 * fade. Show fades it in or out, and SetRatio clamps the fill to 0..1.
 */
using UnityEngine;
using UnityEngine.UI;

public class UI_EffectBar : MonoBehaviour
{
    public TweenAlpha twA;
    public Image bar;
    public Image icon;

    public void Init(Sprite spr, Color color)
    {
        icon.sprite = spr;
        SetRatio(1f);
        twA.ResetToBeginning();
        gameObject.SetActive(true);
        bar.color = color;
    }

    public void Show(bool value)
    {
        if (value)
        {
            twA.PlayForward();
        }
        else
        {
            twA.PlayReverse();
        }
    }

    public void SetRatio(float value)
    {
        value = Mathf.Min(1f, value);
        value = Mathf.Max(0f, value);

        bar.fillAmount = value;
    }
}

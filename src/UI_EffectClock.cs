/*
 * Sets the image fill through Set, clamped to 0..1, so 1.3 shows full and -0.2 empty.
 */
using UnityEngine;
using UnityEngine.UI;

public class UI_EffectClock : MonoBehaviour
{
    public Image bar;

    public void Set(float value)
    {
        value = Mathf.Min(1f, value);
        value = Mathf.Max(0f, value);

        bar.fillAmount = value;
    }
}

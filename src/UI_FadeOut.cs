/*
 * Runs a fade overlay. Code 0 fades in, then duration + 0.2 s later runs code 1, which reverses
 * the fade and destroys the menu. Code 2 jumps to the faded end first.
 */
using UnityEngine;
using UnityEngine.UI;

public class UI_FadeOut : MonoUIMenu
{
    public TweenAlpha twA;

    public void Show(int code = 0)
    {
        if (code == 0)
        {
            twA.PlayForward();
            Invoke("Hide", twA.duration + 0.2f);
        }

        if (code == 1)
        {
            twA.PlayReverse();
            DestroyIn(twA.duration);
        }

        if (code == 2)
        {
            twA.ResetToEnding();
            twA.PlayReverse();
            DestroyIn(twA.duration);
        }
    }

    void Hide()
    {
        Show(1);
    }
}

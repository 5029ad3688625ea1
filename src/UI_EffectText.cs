/*
 * A singleton banner. Init shows coloured text and restarts its animation from the beginning, and
 * Stop hides the animated object.
 */
using UnityEngine;
using UnityEngine.UI;

public class UI_EffectText : SingletonMono<UI_EffectText>
{
    public Text txt;
    public Animation anim;

    public void Init(string value, Color color)
    {
        anim.gameObject.SetActive(true);
        txt.text = value;
        txt.color = color;
        anim.Stop();
        anim.Play();
    }

    public void EndAnim()
    {

    }

    public void Stop()
    {
        anim.gameObject.SetActive(false);
    }

}

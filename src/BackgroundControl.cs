/*
 * Drives the background Image colour with four colour tweens. Flash plays a flash in a given
 * colour and also rewrites the loop, normal and normal2 tweens for that colour; the power-up
 * methods pass colours from ResourceManager. Normal, Normal2, Stop and Loop then replay those
 * tweens, so their colours match the last Flash.
 */
using UnityEngine;
using UnityEngine.UI;

public class BackgroundControl : SingletonMono<BackgroundControl>
{
    public Image bg;
    public TweenColor twC_flash;
    public TweenColor twC_loop;
    public TweenColor twC_normal;
    public TweenColor twC_normal2;

    public void Normal()
    {
        // The looping tween is switched off before another tween plays, so the two don't both
        // drive the colour.
        twC_loop.enabled = false;
        twC_normal.ResetToBeginning();
        twC_normal.PlayForward();
    }

    public void Normal2()
    {
        twC_normal2.ResetToBeginning();
        twC_normal2.PlayForward();
    }

    public void Stop()
    {
        twC_loop.enabled = false;
        twC_normal2.ResetToBeginning();
        twC_normal2.PlayForward();
    }


    public void SuperBall()
    {
        Flash(ResourceManager.Instance.Color_Effect_SuperBall);
    }

    public void FastCanon()
    {
        Flash(ResourceManager.Instance.Color_Effect_FastCannon);
    }


    public void SuperBar()
    {
        Flash(ResourceManager.Instance.Color_Effect_SuperBar);
    }

    public void SlowMotion()
    {
        Flash(ResourceManager.Instance.Color_Effect_SlowMotion);
    }

    public void Flash(Color color)
    {
        twC_loop.enabled = false;
        twC_flash.ResetToBeginning();
        twC_flash.from = color;
        twC_flash.to = color;
        // The flash rises from alpha 0.29 to fully opaque in the effect colour.
        twC_flash.from.a = 0.29f;
        twC_flash.to.a = 1f;
        twC_flash.PlayForward();

        // Multiplying by 0.75 darkens the colour for a pulse between 75% and full brightness, and
        // both ends are then pinned to alpha 0.29.
        twC_loop.from = color * 0.75f;
        twC_loop.to = color;
        twC_loop.from.a = 0.29f;
        twC_loop.to.a = 0.29f;

        twC_normal.from = color;
        twC_normal.to = color;
        twC_normal.from.a = 0.29f;
        twC_normal.to.a = 1f;

        twC_normal2.from = color;
        // Normal2, and also Stop, fades from the effect colour back to the normal background
        // colour; the end alpha comes from that colour.
        twC_normal2.to = ResourceManager.Instance.Color_bg_normal;
        twC_normal2.from.a = 0.29f;
    }

    public void Loop()
    {
        twC_loop.ResetToBeginning();
        twC_loop.PlayForward();
    }
}

/*
 * Tweens only the alpha of the Graphic or SpriteRenderer colour, keeping its RGB.
 */
using UnityEngine;

namespace MyTween
{
    public class TweenAlpha : UITweener
    {
        public float from = 1f;
        public float to = 1f;

        protected override void Apply(float factor)
        {
            Color c = targetColor;
            c.a = Mathf.Lerp(from, to, factor);
            targetColor = c;
        }
    }
}

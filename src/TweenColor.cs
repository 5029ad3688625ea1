/*
 * Tweens the whole colour, alpha included, of the Graphic or SpriteRenderer.
 */
using UnityEngine;

namespace MyTween
{
    public class TweenColor : UITweener
    {
        public Color from = Color.white;
        public Color to = Color.white;

        protected override void Apply(float factor)
        {
            targetColor = Color.Lerp(from, to, factor);
        }
    }
}

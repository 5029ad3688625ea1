global using MyTween;
using UnityEngine;
using UnityEngine.UI;

namespace MyTween
{
    /// <summary>
    /// Moves a factor between 0 and 1 over duration in unscaled time, so menus still tween while the
    /// game is paused, and applies it each frame; disables itself at the end.
    /// </summary>
    public abstract class UITweener : MonoBehaviour
    {
        public float duration = 1f;

        private float factor;
        private int direction = 1;

        public void PlayForward()
        {
            direction = 1;
            enabled = true;
        }

        public void PlayReverse()
        {
            direction = -1;
            enabled = true;
        }

        public void ResetToBeginning()
        {
            factor = 0f;
            Apply(factor);
        }

        public void ResetToEnding()
        {
            factor = 1f;
            Apply(factor);
        }

        void Update()
        {
            factor = Mathf.Clamp01(factor + direction * Time.unscaledDeltaTime / duration);
            Apply(factor);
            if (factor == (direction > 0 ? 1f : 0f))
            {
                enabled = false;
            }
        }

        protected abstract void Apply(float factor);

        /// <summary>
        /// The colour of the object's Graphic, or else of its SpriteRenderer.
        /// </summary>
        protected Color targetColor
        {
            get
            {
                Graphic graphic = GetComponent<Graphic>();
                return graphic != null ? graphic.color : GetComponent<SpriteRenderer>().color;
            }
            set
            {
                Graphic graphic = GetComponent<Graphic>();
                if (graphic != null)
                {
                    graphic.color = value;
                }
                else
                {
                    GetComponent<SpriteRenderer>().color = value;
                }
            }
        }
    }
}

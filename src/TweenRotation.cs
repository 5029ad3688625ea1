/*
 * Lerps local Euler angles per axis: 350 to 10 turns 340 degrees back, not 20 on.
 */
using UnityEngine;

namespace MyTween
{
    public class TweenRotation : UITweener
    {
        public Vector3 from;
        public Vector3 to;

        protected override void Apply(float factor)
        {
            transform.localEulerAngles = Vector3.Lerp(from, to, factor);
        }
    }
}

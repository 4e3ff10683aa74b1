// Stand-in for DOTween's Transform shortcuts (DG.Tweening), written for this project from its callers.
using UnityEngine;

namespace DG.Tweening
{
    public static class ShortcutExtensions
    {
        /// <summary>
        /// Scales localScale uniformly to endValue.
        /// </summary>
        public static Tweener DOScale(this Transform target, float endValue, float duration)
        {
            return new Tweener(target, target.localScale, Vector3.one * endValue, duration, v => target.localScale = v);
        }

        /// <summary>
        /// Moves the world position to endValue.
        /// </summary>
        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration)
        {
            return new Tweener(target, target.position, endValue, duration, v => target.position = v);
        }

        /// <summary>
        /// Moves localPosition.y to endValue, leaving x and z as they are.
        /// </summary>
        public static Tweener DOLocalMoveY(this Transform target, float endValue, float duration)
        {
            Vector3 from = target.localPosition;
            return new Tweener(target, from, new Vector3(from.x, endValue, from.z), duration, v =>
            {
                Vector3 p = target.localPosition;
                p.y = v.y;
                target.localPosition = p;
            });
        }
    }
}

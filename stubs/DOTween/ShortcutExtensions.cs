// Stand-in for DOTween (DG.Tweening): the shortcut tweens on Transform (ShortcutExtensions) and on RectTransform and
// UI graphics (ShortcutExtensions46). Each tween's target is the component, so it stops when that is destroyed.
using System;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public static class ShortcutExtensions
    {
        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
            => V3(target, () => target.position, v => target.position = v, endValue, duration, snapping);

        public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
            => V3(target, () => target.localPosition, v => target.localPosition = v, endValue, duration, snapping);

        public static Tweener DOLocalMoveX(this Transform target, float endValue, float duration, bool snapping = false)
            => Axis(target, () => target.localPosition.x, x => { var p = target.localPosition; p.x = x; target.localPosition = p; }, endValue, duration, snapping);

        public static Tweener DOLocalMoveY(this Transform target, float endValue, float duration, bool snapping = false)
            => Axis(target, () => target.localPosition.y, y => { var p = target.localPosition; p.y = y; target.localPosition = p; }, endValue, duration, snapping);

        public static Tweener DOLocalMoveZ(this Transform target, float endValue, float duration, bool snapping = false)
            => Axis(target, () => target.localPosition.z, z => { var p = target.localPosition; p.z = z; target.localPosition = p; }, endValue, duration, snapping);

        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
            => V3(target, () => target.localScale, v => target.localScale = v, endValue, duration, false);

        public static Tweener DOScale(this Transform target, float endValue, float duration)
            => DOScale(target, new Vector3(endValue, endValue, endValue), duration);

        public static Tweener DOScaleY(this Transform target, float endValue, float duration)
            => Axis(target, () => target.localScale.y, y => { var s = target.localScale; s.y = y; target.localScale = s; }, endValue, duration, false);

        /// Rotates to the euler angles endValue, each axis the short way (RotateMode.Fast).
        public static Tweener DORotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
            => Euler(target, () => target.eulerAngles, q => target.rotation = q, endValue, duration);

        /// <summary>
        /// The mode argument is ignored, and only RotateMode.Fast exists in this stub. DOTween also
        /// offers FastBeyond360, WorldAxisAdd and LocalAxisAdd.
        /// </summary>
        public static Tweener DOLocalRotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
            => Euler(target, () => target.localEulerAngles, q => target.localRotation = q, endValue, duration);

        internal static Tweener V3(object target, Func<Vector3> get, Action<Vector3> set, Vector3 end, float duration, bool snapping)
            => Tweener.Make(get, set, end, duration, (a, b, e) => Snap(Vector3.LerpUnclamped(a, b, e), snapping), target);

        internal static Tweener Axis(object target, Func<float> get, Action<float> set, float end, float duration, bool snapping)
            => Tweener.Make(get, set, end, duration, (a, b, e) => snapping ? Mathf.Round(a + (b - a) * e) : a + (b - a) * e, target);

        static Tweener Euler(object target, Func<Vector3> get, Action<Quaternion> set, Vector3 end, float duration)
            => new Tweener(() =>
            {
                Vector3 s = get();
                var d = new Vector3(Mathf.DeltaAngle(s.x, end.x), Mathf.DeltaAngle(s.y, end.y), Mathf.DeltaAngle(s.z, end.z));
                return e => set(Quaternion.Euler(e == 1f ? end : s + d * e));
            }, duration, target);

        internal static Vector3 Snap(Vector3 v, bool snapping)
            => snapping ? new Vector3(Mathf.Round(v.x), Mathf.Round(v.y), Mathf.Round(v.z)) : v;
    }

    public static class ShortcutExtensions46
    {
        public static Tweener DOAnchorPos(this RectTransform target, Vector2 endValue, float duration, bool snapping = false)
            => Tweener.Make(() => target.anchoredPosition, v => target.anchoredPosition = v, endValue, duration,
                (a, b, e) => (Vector2)ShortcutExtensions.Snap(Vector2.LerpUnclamped(a, b, e), snapping), target);

        public static Tweener DOAnchorPosX(this RectTransform target, float endValue, float duration, bool snapping = false)
            => ShortcutExtensions.Axis(target, () => target.anchoredPosition.x, x => target.anchoredPosition = new Vector2(x, target.anchoredPosition.y), endValue, duration, snapping);

        public static Tweener DOAnchorPosY(this RectTransform target, float endValue, float duration, bool snapping = false)
            => ShortcutExtensions.Axis(target, () => target.anchoredPosition.y, y => target.anchoredPosition = new Vector2(target.anchoredPosition.x, y), endValue, duration, snapping);

        public static Tweener DOSizeDelta(this RectTransform target, Vector2 endValue, float duration, bool snapping = false)
            => Tweener.Make(() => target.sizeDelta, v => target.sizeDelta = v, endValue, duration,
                (a, b, e) => (Vector2)ShortcutExtensions.Snap(Vector2.LerpUnclamped(a, b, e), snapping), target);

        public static Tweener DOColor(this Graphic target, Color endValue, float duration)
            => Tweener.Make(() => target.color, c => target.color = c, endValue, duration, Color.LerpUnclamped, target);
    }
}

// Stand-in for DOTween's shortcut extensions (ShortcutExtensions, DOTweenModuleUI, DOTweenModuleSprite) used by the scripts.
using System;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public static class ShortcutExtensions
    {
        internal static Func<float, float, float, float> LerpF(bool snap) =>
            (a, b, t) => snap ? (float)Math.Round(a + (b - a) * t) : a + (b - a) * t;

        internal static Func<Vector3, Vector3, float, Vector3> LerpV3(bool snap) => (a, b, t) =>
        {
            Vector3 v = a + (b - a) * t;
            return snap ? new Vector3((float)Math.Round(v.x), (float)Math.Round(v.y), (float)Math.Round(v.z)) : v;
        };

        internal static Func<Vector2, Vector2, float, Vector2> LerpV2(bool snap) => (a, b, t) =>
        {
            Vector2 v = a + (b - a) * t;
            return snap ? new Vector2((float)Math.Round(v.x), (float)Math.Round(v.y)) : v;
        };

        public static Tweener DOScale(this Transform target, float endValue, float duration) =>
            target.DOScale(new Vector3(endValue, endValue, endValue), duration);

        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration) =>
            Tweener.Create(target, () => target.localScale, v => target.localScale = v, endValue, duration, LerpV3(false));

        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration, bool snapping = false) =>
            Tweener.Create(target, () => target.position, v => target.position = v, endValue, duration, LerpV3(snapping));

        public static Tweener DOMoveX(this Transform target, float endValue, float duration, bool snapping = false) =>
            Tweener.Create(target, () => target.position.x, x => { Vector3 p = target.position; p.x = x; target.position = p; }, endValue, duration, LerpF(snapping));

        public static Tweener DOMoveY(this Transform target, float endValue, float duration, bool snapping = false) =>
            Tweener.Create(target, () => target.position.y, y => { Vector3 p = target.position; p.y = y; target.position = p; }, endValue, duration, LerpF(snapping));

        public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration, bool snapping = false) =>
            Tweener.Create(target, () => target.localPosition, v => target.localPosition = v, endValue, duration, LerpV3(snapping));

        public static Tweener DOLocalMoveX(this Transform target, float endValue, float duration, bool snapping = false) =>
            Tweener.Create(target, () => target.localPosition.x, x => { Vector3 p = target.localPosition; p.x = x; target.localPosition = p; }, endValue, duration, LerpF(snapping));

        public static Tweener DOLocalMoveY(this Transform target, float endValue, float duration, bool snapping = false) =>
            Tweener.Create(target, () => target.localPosition.y, y => { Vector3 p = target.localPosition; p.y = y; target.localPosition = p; }, endValue, duration, LerpF(snapping));

        // Shakes the local rotation around its start through vibrato*duration random points, ending where it started.
        public static Tweener DOShakeRotation(this Transform target, float duration, Vector3 strength, int vibrato = 10, float randomness = 90, bool fadeOut = true)
        {
            // The randomness argument is ignored in this stub, unlike DOTween, where it sets how
            // far each shake direction may stray; here each axis gets an independent uniform
            // offset within its strength.
            Vector3 start = Vector3.zero;
            Vector3[] points = null;
            Tweener t = Tweener.Create(target, () => 0f, p =>
            {
                float seg = p * (points.Length - 1);
                int i = Math.Min((int)seg, points.Length - 2);
                target.localRotation = Quaternion.Euler(start + points[i] + (points[i + 1] - points[i]) * (seg - i));
            }, 1f, duration, LerpF(false));
            t.startup = _ =>
            {
                start = target.localRotation.eulerAngles;
                int n = Math.Max(2, (int)(vibrato * duration));
                points = new Vector3[n + 1];
                for (int i = 1; i < n; i++)
                {
                    float amp = fadeOut ? 1f - (float)i / n : 1f;
                    points[i] = new Vector3(strength.x * UnityEngine.Random.Range(-1f, 1f), strength.y * UnityEngine.Random.Range(-1f, 1f), strength.z * UnityEngine.Random.Range(-1f, 1f)) * amp;
                }
                return 0f;
            };
            return t.SetEase(Ease.Linear);
        }

        // Moves to endValue while bouncing numJumps times jumpPower high (each jump a parabola).
        public static Sequence DOJump(this Transform target, Vector3 endValue, float jumpPower, int numJumps, float duration, bool snapping = false)
        {
            Vector3 start = Vector3.zero;
            int jumps = Math.Max(1, numJumps);
            Tweener t = Tweener.Create(target, () => 0f, p =>
            {
                float phase = p * jumps - (float)Math.Floor(p * jumps);
                target.position = LerpV3(snapping)(start, endValue, p) + Vector3.up * (jumpPower * 4f * phase * (1f - phase));
            }, 1f, duration, LerpF(false)).SetEase(Ease.Linear);
            t.startup = _ =>
            {
                start = target.position;
                return 0f;
            };
            Sequence s = DOTween.Sequence().Append(t).SetEase(Ease.OutQuad);
            s.target = target;
            return s;
        }

        public static int DOKill(this Component target, bool complete = false) =>
            TweenManager.ForTarget(target, t => t.Kill(complete));

        /// <summary>
        /// withCallbacks is ignored in this stub, unlike DOTween, where it decides whether a
        /// Sequence's internal callbacks fire when it is completed.
        /// </summary>
        public static int DOComplete(this Component target, bool withCallbacks = false) =>
            TweenManager.ForTarget(target, t => t.DoComplete());
    }

    public static class DOTweenModuleUI
    {
        public static Tweener DOFade(this Image target, float endValue, float duration) =>
            Tweener.Create(target, () => target.color.a, a => { Color c = target.color; c.a = a; target.color = c; }, endValue, duration, ShortcutExtensions.LerpF(false));

        public static Tweener DOColor(this Image target, Color endValue, float duration) =>
            Tweener.Create(target, () => target.color, c => target.color = c, endValue, duration, (a, b, t) => a + (b - a) * t);

        public static Tweener DOFillAmount(this Image target, float endValue, float duration) =>
            Tweener.Create(target, () => target.fillAmount, f => target.fillAmount = f, Mathf.Clamp01(endValue), duration, ShortcutExtensions.LerpF(false));

        public static Tweener DOFade(this CanvasGroup target, float endValue, float duration) =>
            Tweener.Create(target, () => target.alpha, a => target.alpha = a, endValue, duration, ShortcutExtensions.LerpF(false));

        public static Tweener DOAnchorPos(this RectTransform target, Vector2 endValue, float duration, bool snapping = false) =>
            Tweener.Create(target, () => target.anchoredPosition, v => target.anchoredPosition = v, endValue, duration, ShortcutExtensions.LerpV2(snapping));

        public static Tweener DOAnchorPosX(this RectTransform target, float endValue, float duration, bool snapping = false) =>
            Tweener.Create(target, () => target.anchoredPosition.x, x => { Vector2 p = target.anchoredPosition; p.x = x; target.anchoredPosition = p; }, endValue, duration, ShortcutExtensions.LerpF(snapping));

        public static Tweener DOAnchorPosY(this RectTransform target, float endValue, float duration, bool snapping = false) =>
            Tweener.Create(target, () => target.anchoredPosition.y, y => { Vector2 p = target.anchoredPosition; p.y = y; target.anchoredPosition = p; }, endValue, duration, ShortcutExtensions.LerpF(snapping));

        public static Tweener DOSizeDelta(this RectTransform target, Vector2 endValue, float duration, bool snapping = false) =>
            Tweener.Create(target, () => target.sizeDelta, v => target.sizeDelta = v, endValue, duration, ShortcutExtensions.LerpV2(snapping));
    }

    public static class DOTweenModuleSprite
    {
        public static Tweener DOFade(this SpriteRenderer target, float endValue, float duration) =>
            Tweener.Create(target, () => target.color.a, a => { Color c = target.color; c.a = a; target.color = c; }, endValue, duration, ShortcutExtensions.LerpF(false));
    }
}

// Stand-in for the DOTween tweening library (DG.Tweening), which no registry serves: each tween moves
// its value from where it is to the end value over its duration, frame by frame in the engine
// stand-in's loop, ends on the exact end value and then calls OnComplete once.
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public enum RotateMode { Fast }

    public class Tweener
    {
        float delay;
        TweenCallback onComplete;

        public Tweener SetDelay(float delay)
        {
            this.delay = delay;
            return this;
        }

        public Tweener OnComplete(TweenCallback action)
        {
            onComplete = action;
            return this;
        }

        /// <summary>
        /// Starts on the next frame, after the delay; begin reads the start value and gives the setter
        /// for a progress from 0 to 1.
        /// </summary>
        internal IEnumerator Play(float duration, Func<Action<float>> begin)
        {
            yield return null;
            if (delay > 0)
            {
                yield return new WaitForSeconds(delay);
            }
            Action<float> apply = begin();
            for (float t = Time.deltaTime; t < duration; t += Time.deltaTime)
            {
                apply(t / duration);
                yield return null;
            }
            apply(1f);
            onComplete?.Invoke();
        }
    }

    public static class ShortcutExtensions
    {
        static Tweener To(UnityEngine.Object target, float duration, Func<Action<float>> begin)
        {
            Tweener tweener = new Tweener();
            PlayerLoop.StartRoutine(target, tweener.Play(duration, begin));
            return tweener;
        }

        static float Lerp(float from, float to, float k) => from * (1f - k) + to * k;

        /// <summary>
        /// A tween of one number, read with get and written with set.
        /// </summary>
        static Tweener To(UnityEngine.Object target, float endValue, float duration, Func<float> get, Action<float> set)
        {
            return To(target, duration, () =>
            {
                float from = get();
                return k => set(Lerp(from, endValue, k));
            });
        }

        /// <summary>
        /// Turns each angle the shortest way to the end value.
        /// </summary>
        public static Tweener DORotate(this Transform target, Vector3 endValue, float duration, RotateMode mode)
        {
            return To(target, duration, () =>
            {
                Vector3 from = target.localEulerAngles;
                Vector3 to = from + new Vector3(Mathf.DeltaAngle(from.x, endValue.x), Mathf.DeltaAngle(from.y, endValue.y), Mathf.DeltaAngle(from.z, endValue.z));
                return k => target.localEulerAngles = k < 1f ? new Vector3(Lerp(from.x, to.x, k), Lerp(from.y, to.y, k), Lerp(from.z, to.z, k)) : endValue;
            });
        }

        public static Tweener DOMoveY(this Transform target, float endValue, float duration, bool snapping)
        {
            return To(target, endValue, duration, () => target.position.y, y => target.position = new Vector3(target.position.x, y, target.position.z));
        }

        public static Tweener DOFade(this AudioSource target, float endValue, float duration)
        {
            return To(target, endValue, duration, () => target.volume, v => target.volume = v);
        }

        public static Tweener DOFade(this CanvasGroup target, float endValue, float duration)
        {
            return To(target, endValue, duration, () => target.alpha, a => target.alpha = a);
        }

        /// <summary>
        /// Writes the text out over the duration.
        /// </summary>
        public static Tweener DOText(this Text target, string endValue, float duration)
        {
            return To(target, duration, () => k => target.text = endValue.Substring(0, (int)(endValue.Length * k)));
        }
    }
}

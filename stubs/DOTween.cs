// Stand-in for DOTween (DG.Tweening): moves a transform's position, anchored position or scale to
// a target over a duration, frame by frame, driven by a hidden updater in the player loop. A tween
// whose target has been destroyed stops.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public class Tween
    {
        internal UnityEngine.Object target;
        internal Action<float> apply;
        internal float duration, elapsed;
    }

    public class Tweener : Tween
    {
    }

    internal class TweenUpdater : MonoBehaviour
    {
        private static TweenUpdater instance;
        private readonly List<Tween> tweens = new List<Tween>();

        internal static Tweener Add(Transform target, float duration, Action<float> apply)
        {
            if (instance == null)
            {
                GameObject go = new GameObject("[DOTween]");
                DontDestroyOnLoad(go);
                instance = go.AddComponent<TweenUpdater>();
            }
            Tweener tween = new Tweener { target = target, duration = duration, apply = apply };
            instance.tweens.Add(tween);
            return tween;
        }

        private void Update()
        {
            foreach (Tween tween in tweens.ToArray())
            {
                tween.elapsed += Time.deltaTime;
                bool finished = tween.target == null || tween.elapsed >= tween.duration;
                if (tween.target != null) tween.apply(tween.duration <= 0 ? 1 : Mathf.Clamp01(tween.elapsed / tween.duration));
                if (finished) tweens.Remove(tween);
            }
        }
    }

    public static class ShortcutExtensions
    {
        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration)
        {
            Vector3 from = target.position;
            // The stub moves linearly through Vector3.Lerp, whereas DOTween eases with OutQuad by
            // default.
            return TweenUpdater.Add(target, duration, t => target.position = Vector3.Lerp(from, endValue, t));
        }

        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        {
            Vector3 from = target.localScale;
            return TweenUpdater.Add(target, duration, t => target.localScale = Vector3.Lerp(from, endValue, t));
        }

        public static Tweener DOAnchorPos3D(this RectTransform target, Vector3 endValue, float duration)
        {
            Vector3 from = target.anchoredPosition3D;
            return TweenUpdater.Add(target, duration, t => target.anchoredPosition3D = Vector3.Lerp(from, endValue, t));
        }
    }
}

// Stand-in for DOTween (DG.Tweening), the tween library: a small working replacement.
using UnityEngine;

namespace DG.Tweening
{
    public class Tweener
    {
        internal object target;
        internal float fDuration, fElapsed;
        internal Action<float> update;
        internal Action onComplete;

        public Tweener OnComplete(Action action)
        {
            onComplete = action;
            return this;
        }
    }

    /// <summary>
    /// Advances the tweens in its Update; made on first use.
    /// </summary>
    class TweenRunner : MonoBehaviour
    {
        static TweenRunner runner;
        readonly List<Tweener> tweens = new List<Tweener>();

        internal static Tweener Add(object target, float fDuration, Action<float> update)
        {
            if (runner == null)
            {
                runner = new GameObject("[DOTween]").AddComponent<TweenRunner>();
            }
            Tweener tween = new Tweener { target = target, fDuration = fDuration, update = update };
            runner.tweens.Add(tween);
            return tween;
        }

        internal static void Kill(object target)
        {
            if (runner != null)
            {
                runner.tweens.RemoveAll(tween => tween.target == target);
            }
        }

        void Update()
        {
            foreach (Tweener tween in tweens.ToArray())
            {
                tween.fElapsed += Time.deltaTime;
                float fProgress = Math.Min(1, tween.fElapsed / tween.fDuration);
                tween.update(fProgress);
                if (fProgress >= 1 && tweens.Remove(tween))
                {
                    tween.onComplete?.Invoke();
                }
            }
        }
    }

    public static class ShortcutExtensions
    {
        /// <summary>
        /// Moves the volume linearly to endValue.
        /// </summary>
        public static Tweener DOFade(this AudioSource target, float endValue, float duration)
        {
            float fFrom = target.volume;
            return TweenRunner.Add(target, duration, fProgress => target.volume = fFrom + (endValue - fFrom) * fProgress);
        }

        /// <summary>
        /// Moves the camera's local position at random within strength, less over time when fadeOut, and puts it back at the end.
        /// </summary>
        public static Tweener DOShakePosition(this Camera target, float duration, float strength, int vibrato, float randomness, bool fadeOut)
        {
            Transform trans = target.transform;
            Vector3 vecStart = trans.localPosition;
            return TweenRunner.Add(target, duration, fProgress =>
            {
                float f = fProgress >= 1 ? 0 : fadeOut ? strength * (1 - fProgress) : strength;
                trans.localPosition = vecStart + new Vector3(UnityEngine.Random.Range(-f, f), UnityEngine.Random.Range(-f, f), UnityEngine.Random.Range(-f, f));
            });
        }

        /// <summary>
        /// Stops the target's tweens without completing them.
        /// </summary>
        public static void DOKill(this Component target) => TweenRunner.Kill(target);
    }
}

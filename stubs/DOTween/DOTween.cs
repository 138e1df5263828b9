// Stand-in for DOTween (DG.Tweening): the shortcut tweens the scripts use, run each frame by a MonoBehaviour
// of its own. A tween takes its start value when it starts (after its delay), follows its ease and ends
// exactly on the end value, then runs OnComplete.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public enum Ease { OutQuad, InQuad }

    public delegate void TweenCallback();

    public class Tweener
    {
        static readonly List<Tweener> s_Running = new List<Tweener>();

        static GameObject s_Driver;

        readonly float m_Duration;

        readonly Action m_Begin;

        readonly Action<float> m_Apply;

        bool m_Started;

        float m_Delay;

        float m_Elapsed;

        Ease m_Ease = Ease.OutQuad;

        TweenCallback m_OnComplete;

        Tweener(float duration, Action begin, Action<float> apply)
        {
            m_Duration = duration;
            m_Begin = begin;
            m_Apply = apply;
            if (s_Driver == null)
            {
                s_Driver = new GameObject("[DOTween]");
                s_Driver.AddComponent<DOTweenComponent>();
            }
            s_Running.Add(this);
        }

        internal static Tweener To<T>(Func<T> getter, Action<T> setter, T endValue, float duration, Func<T, T, float, T> lerp)
        {
            T startValue = default(T);
            return new Tweener(duration, () => startValue = getter(), k => setter(k >= 1 ? endValue : lerp(startValue, endValue, k)));
        }

        public Tweener SetEase(Ease ease)
        {
            m_Ease = ease;
            return this;
        }

        public Tweener SetDelay(float delay)
        {
            m_Delay = delay;
            return this;
        }

        public Tweener OnComplete(TweenCallback action)
        {
            m_OnComplete = action;
            return this;
        }

        internal static void UpdateAll(float deltaTime)
        {
            foreach (Tweener tween in s_Running.ToArray())
            {
                if (tween.Step(deltaTime))
                {
                    s_Running.Remove(tween);
                    tween.m_OnComplete?.Invoke();
                }
            }
        }

        bool Step(float deltaTime)
        {
            m_Delay -= deltaTime;
            if (m_Delay > 0)
            {
                return false;
            }
            if (!m_Started)
            {
                m_Started = true;
                m_Begin();
                deltaTime = -m_Delay;
            }
            m_Elapsed += deltaTime;
            float k = m_Duration > 0 ? Math.Min(1, m_Elapsed / m_Duration) : 1;
            m_Apply(k >= 1 ? 1 : (m_Ease == Ease.InQuad ? k * k : 1 - (1 - k) * (1 - k)));
            return k >= 1;
        }
    }

    class DOTweenComponent : MonoBehaviour
    {
        void Update()
        {
            Tweener.UpdateAll(Time.deltaTime);
        }
    }

    public static class ShortcutExtensions
    {
        public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration)
        {
            return Tweener.To(() => target.localPosition, v => target.localPosition = v, endValue, duration, Vector3.Lerp);
        }

        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        {
            return Tweener.To(() => target.localScale, v => target.localScale = v, endValue, duration, Vector3.Lerp);
        }

        public static Tweener DOLocalRotate(this Transform target, Vector3 endValue, float duration)
        {
            // Lerps the Euler angles component by component, so a turn from 350 to 10 degrees goes
            // back through 180. DOTween's default rotate mode takes the shorter way.
            return Tweener.To(() => target.localEulerAngles, v => target.localEulerAngles = v, endValue, duration, Vector3.Lerp);
        }

        public static Tweener DOColor(this Image target, Color endValue, float duration)
        {
            return Tweener.To(() => target.color, v => target.color = v, endValue, duration, Color.Lerp);
        }
    }
}

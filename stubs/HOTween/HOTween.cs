// Stand-in for HOTween (Holoville.HOTween): tweens that move a named field or property of their target over time, stepped once a frame by the engine loop.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.Internal;

namespace Holoville.HOTween
{
    public enum UpdateType { Update, LateUpdate, FixedUpdate, TimeScaleIndependentUpdate }

    public static class HOTween
    {
        static readonly List<Tweener> s_tweens = new List<Tweener>();
        static bool s_overwrite;

        static HOTween() { EngineLoop.BeforeLateUpdate += Step; }

        public static void Init(bool permanentInstance, bool renameInstanceToCountTweens, bool allowOverwriteManager) { }

        /// <summary>A new tween of a target takes over the properties that older tweens of that target still move.</summary>
        public static void EnableOverwriteManager(bool logWarnings = true) { s_overwrite = true; }

        public static Tweener To(object target, float duration, TweenParms parms)
        {
            if (target == null || (target is UnityEngine.Object && (UnityEngine.Object)target == null))
            {
                Debug.LogWarning("HOTween: target for tween is null");
                return null;
            }
            var tween = new Tweener(target, duration, parms ?? new TweenParms());
            if (s_overwrite)
                foreach (var old in s_tweens)
                    if (old.target == target && !old.m_killed)
                        old.RemoveProps(tween);
            s_tweens.Add(tween);
            return tween;
        }

        /// <summary>Kills every tween of the target; returns how many.</summary>
        public static int Kill(object target)
        {
            int n = 0;
            foreach (var t in s_tweens) if (t.target == target && !t.m_killed) { t.Kill(); n++; }
            return n;
        }

        /// <summary>Pauses every tween of the target; returns how many.</summary>
        public static int Pause(object target)
        {
            int n = 0;
            foreach (var t in s_tweens) if (t.target == target && !t.m_killed && !t.isPaused) { t.Pause(); n++; }
            return n;
        }

        static void Step()
        {
            foreach (var t in s_tweens.ToArray())
            {
                if (t.m_killed) continue;
                float dt = t.m_updateType == UpdateType.TimeScaleIndependentUpdate ? Time.unscaledDeltaTime : Time.deltaTime;
                try { t.Advance(dt); }
                catch (Exception e) { t.m_killed = true; Debug.LogException(e); }
            }
            s_tweens.RemoveAll(t => t.m_killed);
        }
    }

    public class TweenEvent
    {
        internal TweenEvent(Tweener tween, object[] parms) { this.tween = tween; this.parms = parms; }
        public Tweener tween { get; private set; }
        public object[] parms { get; private set; }
    }

    public class TweenParms
    {
        internal readonly List<TweenProp> m_props = new List<TweenProp>();
        internal EaseType m_ease = EaseType.EaseOutQuad;
        internal AnimationCurve m_curve;
        internal float m_delay;
        internal Holoville.HOTween.UpdateType m_updateType = Holoville.HOTween.UpdateType.Update;
        internal Core.TweenDelegate.TweenCallbackWParms m_onComplete;
        internal object[] m_onCompleteParms;

        public TweenParms Prop(string propName, object endVal) { return Prop(propName, endVal, false); }
        public TweenParms Prop(string propName, object endVal, bool isRelative)
        {
            m_props.Add(new TweenProp { name = propName, end = endVal, relative = isRelative });
            return this;
        }
        public TweenParms Ease(EaseType easeType) { m_ease = easeType; m_curve = null; return this; }
        public TweenParms Ease(AnimationCurve animationCurve) { m_curve = animationCurve; m_ease = EaseType.AnimationCurve; return this; }
        public TweenParms Delay(float delay) { m_delay = delay; return this; }
        public TweenParms UpdateType(UpdateType updateType) { m_updateType = updateType; return this; }
        public TweenParms OnComplete(Core.TweenDelegate.TweenCallbackWParms function, params object[] funcParms)
        {
            m_onComplete = function; m_onCompleteParms = funcParms;
            return this;
        }
    }

    class TweenProp
    {
        internal string name;
        internal object end, start, to;
        internal bool relative;
        internal PropertyInfo m_property;
        internal FieldInfo m_field;
        internal Type type { get { return m_property != null ? m_property.PropertyType : m_field.FieldType; } }
        internal object Get(object target) { return m_property != null ? m_property.GetValue(target) : m_field.GetValue(target); }
        internal void Set(object target, object value) { if (m_property != null) m_property.SetValue(target, value); else m_field.SetValue(target, value); }
    }

    public class Tweener
    {
        const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
        readonly List<TweenProp> m_props;
        readonly TweenParms m_parms;
        internal readonly UpdateType m_updateType;
        internal bool m_killed;
        bool m_started;
        float m_delayLeft;

        internal Tweener(object target, float duration, TweenParms parms)
        {
            this.target = target;
            this.duration = duration;
            m_parms = parms;
            m_updateType = parms.m_updateType;
            m_delayLeft = parms.m_delay;
            m_props = new List<TweenProp>();
            foreach (var p in parms.m_props)
            {
                var prop = new TweenProp { name = p.name, end = p.end, relative = p.relative };
                for (var t = target.GetType(); t != null && prop.m_property == null && prop.m_field == null; t = t.BaseType)
                {
                    prop.m_property = t.GetProperty(p.name, Flags | BindingFlags.DeclaredOnly);
                    if (prop.m_property != null && !(prop.m_property.CanRead && prop.m_property.CanWrite)) prop.m_property = null;
                    if (prop.m_property == null) prop.m_field = t.GetField(p.name, Flags | BindingFlags.DeclaredOnly);
                }
                if (prop.m_property == null && prop.m_field == null)
                    Debug.LogWarning("HOTween: " + target.GetType().Name + " has no field or property named " + p.name);
                else m_props.Add(prop);
            }
        }

        public object target { get; private set; }
        public float duration { get; private set; }
        public float elapsed { get; private set; }
        public bool isPaused { get; private set; }
        public bool isComplete { get; private set; }

        public void Pause() { isPaused = true; }
        public void Play() { isPaused = false; }
        public void Kill() { m_killed = true; }

        // The overwrite manager: the newer tween takes the properties it shares with this one.
        internal void RemoveProps(Tweener newer)
        {
            m_props.RemoveAll(p => newer.m_props.Exists(n => n.name == p.name));
            if (m_props.Count == 0) m_killed = true;
        }

        internal void Advance(float dt)
        {
            if (isPaused) return;
            if (target is UnityEngine.Object && (UnityEngine.Object)target == null) { m_killed = true; return; }
            if (m_delayLeft > 0f)
            {
                m_delayLeft -= dt;
                if (m_delayLeft > 0f) return;
                dt = -m_delayLeft;
            }
            if (!m_started)
            {
                m_started = true;
                foreach (var p in m_props)
                {
                    p.start = p.Get(target);
                    p.to = p.relative ? Add(p.start, p.end) : Convert(p.end, p.type);
                }
            }
            elapsed = Math.Min(elapsed + dt, duration);
            float f = duration <= 0f ? 1f : elapsed / duration;
            float eased = f >= 1f ? 1f : Easing.Evaluate(m_parms.m_ease, m_parms.m_curve, f);
            foreach (var p in m_props) p.Set(target, Lerp(p.start, p.to, eased));
            if (f >= 1f)
            {
                isComplete = true;
                m_killed = true;
                if (m_parms.m_onComplete != null) m_parms.m_onComplete(new TweenEvent(this, m_parms.m_onCompleteParms));
            }
        }

        static object Convert(object value, Type type)
        {
            if (value == null || type.IsInstanceOfType(value)) return value;
            return System.Convert.ChangeType(value, type);
        }

        static object Add(object a, object b)
        {
            if (a is Vector3) return (Vector3)a + (Vector3)b;
            if (a is Vector2) return (Vector2)a + (Vector2)b;
            if (a is Color) return (Color)a + (Color)b;
            if (a is Quaternion) return (Quaternion)a * (Quaternion)b;
            if (a is int) return (int)a + System.Convert.ToInt32(b);
            return System.Convert.ToSingle(a) + System.Convert.ToSingle(b);
        }

        static object Lerp(object a, object b, float t)
        {
            if (a is Vector3) return (Vector3)a + ((Vector3)b - (Vector3)a) * t;
            if (a is Vector2) return (Vector2)a + ((Vector2)b - (Vector2)a) * t;
            if (a is Color) return Color.LerpUnclamped((Color)a, (Color)b, t);
            if (a is Quaternion) return Quaternion.SlerpUnclamped((Quaternion)a, (Quaternion)b, t);
            if (a is int) return (int)Math.Round((int)a + ((int)b - (int)a) * t);
            if (a is double) return (double)a + ((double)b - (double)a) * t;
            float x = System.Convert.ToSingle(a), y = System.Convert.ToSingle(b);
            return x + (y - x) * t;
        }
    }
}

namespace Holoville.HOTween.Core
{
    public class TweenDelegate
    {
        public delegate void TweenCallbackWParms(TweenEvent p_callbackData);
    }
}

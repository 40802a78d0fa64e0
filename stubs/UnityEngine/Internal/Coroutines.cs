// Stand-in engine internals: running coroutines (nested enumerators, yield instructions) and Invoke timers.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine.Internal
{
    static class Coroutines
    {
        // The frame whose Update phase began last: a coroutine stepped since then waits for the next frame's "yield null".
        internal static int s_tick;
        static readonly List<Coroutine> s_running = new List<Coroutine>();
        static readonly Dictionary<Coroutine, List<Coroutine>> s_waiters = new Dictionary<Coroutine, List<Coroutine>>();

        internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine == null) throw new NullReferenceException("routine is null");
            if (!owner || !owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + (owner ? owner.name : "null") + "' is inactive!");
                return null;
            }
            var co = new Coroutine { m_owner = owner, m_root = routine };
            co.m_stack.Push(routine);
            s_running.Add(co);
            Step(co);
            return co;
        }

        internal static Coroutine Start(MonoBehaviour owner, string methodName, object value)
        {
            MethodInfo m = null;
            for (var t = owner.GetType(); t != null && m == null; t = t.BaseType)
                m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(x => x.Name == methodName && x.GetParameters().Length == (value == null ? 0 : 1))
                    ?? t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(x => x.Name == methodName && x.GetParameters().Length <= 1);
            if (m == null) { Debug.LogError("Coroutine '" + methodName + "' couldn't be started!"); return null; }
            var routine = m.Invoke(owner, m.GetParameters().Length == 0 ? null : new[] { value }) as IEnumerator;
            if (routine == null) return null;
            var co = Start(owner, routine);
            if (co != null) co.m_methodName = methodName;
            return co;
        }

        static void Step(Coroutine co)
        {
            co.m_wait = null;
            co.m_stepFrame = s_tick;
            while (!co.m_done)
            {
                var top = co.m_stack.Peek();
                bool moved;
                try { moved = top.MoveNext(); }
                catch (Exception e) { Debug.LogException(e); Finish(co); return; }
                if (co.m_done) return;
                if (!moved)
                {
                    co.m_stack.Pop();
                    if (co.m_stack.Count == 0) { Finish(co); return; }
                    continue;
                }
                var y = top.Current;
                var nested = y as IEnumerator;
                if (nested != null) { co.m_stack.Push(nested); continue; }
                var other = y as Coroutine;
                if (other != null)
                {
                    if (other.m_done) continue;
                    List<Coroutine> list;
                    if (!s_waiters.TryGetValue(other, out list)) s_waiters[other] = list = new List<Coroutine>();
                    list.Add(co);
                    co.m_wait = other;
                    return;
                }
                var op = y as AsyncOperation;
                if (op != null && op.isDone) continue;
                co.m_wait = y;
                var seconds = y as WaitForSeconds;
                if (seconds != null) co.m_resumeAt = Time.s_time + seconds.m_Seconds;
                return;
            }
        }

        static void Finish(Coroutine co)
        {
            if (co.m_done) return;
            co.m_done = true;
            co.m_stack.Clear();
            List<Coroutine> waiters;
            if (s_waiters.TryGetValue(co, out waiters))
            {
                s_waiters.Remove(co);
                foreach (var w in waiters) if (!w.m_done && w.m_wait == co) Step(w);
            }
        }

        static void Resume(Func<Coroutine, bool> ready)
        {
            foreach (var co in s_running.ToArray())
            {
                if (co.m_done) continue;
                if (!co.m_owner || !co.m_owner.gameObject.activeInHierarchy) { Finish(co); continue; }
                if (ready(co)) Step(co);
            }
        }

        internal static void ResumeAfterUpdate()
        {
            int frame = s_tick;
            Resume(co =>
            {
                var w = co.m_wait;
                if (co.m_stepFrame == frame || w is Coroutine || w is WaitForEndOfFrame || w is WaitForFixedUpdate) return false;
                if (w is WaitForSeconds) return Time.s_time >= co.m_resumeAt;
                var op = w as AsyncOperation;
                return op == null || op.isDone;
            });
            s_running.RemoveAll(c => c.m_done);
        }

        internal static void ResumeEndOfFrame() { Resume(co => co.m_wait is WaitForEndOfFrame); }
        internal static void ResumeFixed() { Resume(co => co.m_wait is WaitForFixedUpdate); }

        internal static void Stop(MonoBehaviour owner, IEnumerator routine)
        {
            foreach (var co in s_running.ToArray()) if (co.m_owner == owner && co.m_root == routine) Finish(co);
        }
        internal static void Stop(MonoBehaviour owner, Coroutine routine)
        {
            if (routine != null && routine.m_owner == owner) Finish(routine);
        }
        internal static void Stop(MonoBehaviour owner, string methodName)
        {
            foreach (var co in s_running.ToArray()) if (co.m_owner == owner && co.m_methodName == methodName) Finish(co);
        }
        internal static void StopAll(MonoBehaviour owner)
        {
            foreach (var co in s_running.ToArray()) if (ReferenceEquals(co.m_owner, owner)) Finish(co);
        }

        internal static void Reset() { s_running.Clear(); s_waiters.Clear(); s_tick = 0; }
    }

    static class Invokes
    {
        sealed class Entry { internal MonoBehaviour owner; internal string name; internal float at, repeat; }
        static readonly List<Entry> s_entries = new List<Entry>();

        internal static void Add(MonoBehaviour owner, string name, float time, float repeat)
        {
            s_entries.Add(new Entry { owner = owner, name = name, at = Time.s_time + time, repeat = repeat });
        }
        internal static void Cancel(MonoBehaviour owner, string name)
        {
            s_entries.RemoveAll(e => ReferenceEquals(e.owner, owner) && (name == null || e.name == name));
        }
        internal static bool IsInvoking(MonoBehaviour owner, string name)
        {
            return s_entries.Any(e => ReferenceEquals(e.owner, owner) && (name == null || e.name == name));
        }
        internal static void Run()
        {
            foreach (var e in s_entries.ToArray())
            {
                if (!s_entries.Contains(e)) continue;
                if (!e.owner) { s_entries.Remove(e); continue; }
                if (Time.s_time < e.at) continue;
                if (e.repeat < 0f) s_entries.Remove(e);
                else e.at += Math.Max(e.repeat, Time.FrameSeconds * 0.5f);
                if (Lifecycle.Method(e.owner.GetType(), e.name) == null)
                    Debug.LogError("Trying to Invoke method: " + e.owner.GetType().Name + "." + e.name + " couldn't be called.");
                else Lifecycle.Message(e.owner, e.name);
            }
        }
        internal static void Reset() { s_entries.Clear(); }
    }
}

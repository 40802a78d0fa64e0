// Stand-in for Steamworks.NET's Callback<T> and CallResult<T>: results posted by the API calls reach them when SteamAPI.RunCallbacks runs.
using System;
using System.Collections.Generic;

namespace Steamworks
{
    static class Dispatch
    {
        static readonly Queue<Action> s_pending = new Queue<Action>();
        static ulong s_nextCall = 1;

        /// <summary>Broadcasts a callback struct to every registered Callback of its type at the next RunCallbacks.</summary>
        internal static void Post<T>(T value) { lock (s_pending) s_pending.Enqueue(() => Callback<T>.Deliver(value)); }

        /// <summary>Makes a call handle whose result reaches the CallResult set on it at the next RunCallbacks.</summary>
        internal static SteamAPICall_t Call<T>(T result)
        {
            var call = new SteamAPICall_t(s_nextCall++);
            lock (s_pending) s_pending.Enqueue(() => CallResult<T>.Deliver(call, result));
            return call;
        }

        internal static void Run()
        {
            while (true)
            {
                Action next;
                lock (s_pending) { if (s_pending.Count == 0) return; next = s_pending.Dequeue(); }
                try { next(); }
                catch (Exception e) { UnityEngine.Debug.LogException(e); }
            }
        }

        internal static void Clear() { lock (s_pending) s_pending.Clear(); }
    }

    public sealed class Callback<T> : IDisposable
    {
        public delegate void DispatchDelegate(T param);
        static readonly List<Callback<T>> s_registered = new List<Callback<T>>();
        DispatchDelegate m_func;

        public Callback(DispatchDelegate func) { Register(func); }

        public static Callback<T> Create(DispatchDelegate func) { return new Callback<T>(func); }

        public void Register(DispatchDelegate func)
        {
            if (func == null) throw new ArgumentNullException("func");
            m_func = func;
            if (!s_registered.Contains(this)) s_registered.Add(this);
        }

        public void Unregister() { s_registered.Remove(this); }
        public void Dispose() { Unregister(); }

        internal static void Deliver(T value) { foreach (var c in s_registered.ToArray()) c.m_func(value); }
    }

    public sealed class CallResult<T> : IDisposable
    {
        public delegate void APIDispatchDelegate(T param, bool bIOFailure);
        static readonly List<CallResult<T>> s_waiting = new List<CallResult<T>>();
        APIDispatchDelegate m_func;
        SteamAPICall_t m_call = SteamAPICall_t.Invalid;

        public CallResult(APIDispatchDelegate func = null) { m_func = func; }

        public static CallResult<T> Create(APIDispatchDelegate func = null) { return new CallResult<T>(func); }

        /// <summary>Waits for the result of that call (a later Set replaces the earlier wait).</summary>
        public void Set(SteamAPICall_t hAPICall, APIDispatchDelegate func = null)
        {
            if (func != null) m_func = func;
            m_call = hAPICall;
            if (!s_waiting.Contains(this)) s_waiting.Add(this);
        }

        public bool IsActive() { return m_call.m_SteamAPICall != 0; }
        public void Cancel() { m_call = SteamAPICall_t.Invalid; s_waiting.Remove(this); }
        public void Dispose() { Cancel(); }

        internal static void Deliver(SteamAPICall_t call, T result)
        {
            foreach (var r in s_waiting.ToArray())
            {
                if (r.m_call.m_SteamAPICall != call.m_SteamAPICall) continue;
                r.Cancel();
                if (r.m_func != null) r.m_func(result, false);
            }
        }
    }
}

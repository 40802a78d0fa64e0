// Stand-in for UnityEngine.WWW, Profiler, LODGroup and UnityEngine.Assertions: a WWW reads file:// URLs only (no network), the rest plain.
using System;
using System.IO;
using System.Web;

namespace UnityEngine
{
    public class WWW : CustomYieldInstruction, IDisposable
    {
        public WWW(string url)
        {
            this.url = url;
            var uri = new Uri(url, UriKind.RelativeOrAbsolute);
            if (uri.IsAbsoluteUri && uri.IsFile && File.Exists(uri.LocalPath)) bytes = File.ReadAllBytes(uri.LocalPath);
            else error = uri.IsAbsoluteUri && uri.IsFile ? "Couldn't open file " + uri.LocalPath : "Cannot resolve destination host";
        }

        public string url { get; private set; }
        public byte[] bytes { get; private set; }
        public string error { get; private set; }
        public bool isDone { get { return true; } }
        public override bool keepWaiting { get { return false; } }

        // Unity's escaping: '+' for a space, lower-case %xx for the rest.
        public static string EscapeURL(string s) { return HttpUtility.UrlEncode(s); }

        public void Dispose() { }
    }

    public sealed class Profiler
    {
        public static uint GetMonoHeapSize() { return (uint)Math.Min(GC.GetGCMemoryInfo().HeapSizeBytes, uint.MaxValue); }
        public static uint GetMonoUsedSize() { return (uint)Math.Min(GC.GetTotalMemory(false), uint.MaxValue); }
    }

    public class LODGroup : Component { }
}

namespace UnityEngine.Assertions
{
    public static class Assert { }
}

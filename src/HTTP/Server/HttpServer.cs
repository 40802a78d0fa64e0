// Stand-in for the HTTP library's server: listens on localhost at a port and serves the handlers mounted on paths, each request on the listener's thread.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Threading.Tasks;

namespace HTTP.Server
{
    /// <summary>
    /// Each request is served on the loop that takes it from the listener, so requests are handled
    /// one at a time; a slow handler holds up every request behind it.
    /// </summary>
    public class HttpServer
    {
        /// <summary>
        /// Maps a path to its handler. Mount writes this map from the caller's thread and the
        /// serving loop reads it, so both go through a lock on it; mounting a path again replaces
        /// its handler.
        /// </summary>
        readonly Dictionary<string, HttpRequestHandler> m_handlers = new Dictionary<string, HttpRequestHandler>();
        readonly HttpListener m_listener = new HttpListener();

        public HttpServer(int port)
        {
            Port = port;
            m_listener.Prefixes.Add("http://localhost:" + port + "/");
        }

        public int Port { get; private set; }

        /// <summary>Serves requests for that path (e.g. "/hello") with the handler.</summary>
        public void Mount(string path, HttpRequestHandler handler) { lock (m_handlers) m_handlers[path] = handler; }

        public void Start()
        {
            // The listener is started before the loop is run so that IsListening is already true
            // when Serve first checks it.
            m_listener.Start();
            Task.Run(Serve);
        }

        public void Stop() { m_listener.Close(); }

        async Task Serve()
        {
            while (m_listener.IsListening)
            {
                HttpListenerContext context;
                // Stop closes the listener, which makes the pending wait throw; the loop then
                // returns.
                try { context = await m_listener.GetContextAsync(); }
                catch (Exception) { return; }
                Answer(context);
            }
        }

        void Answer(HttpListenerContext context)
        {
            var request = new Request(context.Request.HttpMethod, context.Request.Url.ToString());
            foreach (string name in context.Request.Headers.AllKeys) request.headers.Add(name, context.Request.Headers[name]);
            // The whole body is read into memory before any handler sees the request.
            using (var body = new MemoryStream()) { context.Request.InputStream.CopyTo(body); request.Bytes = body.ToArray(); }
            request.response = new Response();
            HttpRequestHandler handler;
            // The lookup uses the path alone, without the query, and needs an exact,
            // case-sensitive match: "/hello?x=1" finds "/hello", but "/Hello" does not.
            lock (m_handlers) m_handlers.TryGetValue(context.Request.Url.AbsolutePath, out handler);
            try
            {
                if (handler == null) { request.response.status = 404; request.response.message = "Not Found"; }
                else handler.Dispatch(request);
            }
            catch (Exception e)
            {
                UnityEngine.Debug.LogException(e);
                // A fresh response replaces the one the handler may have partly filled, so any
                // headers or body it had set are dropped.
                request.response = new Response { status = 500, message = "Internal Server Error" };
            }
            var res = request.response;
            context.Response.StatusCode = res.status;
            context.Response.StatusDescription = res.message;
            // Content-Type goes through the ContentType property; when it has several values, the
            // last one wins.
            foreach (var name in res.headers.Keys)
                foreach (var value in res.headers.GetAll(name))
                    if (name.ToLowerInvariant() == "content-type") context.Response.ContentType = value;
                    else context.Response.Headers.Add(name, value);
            // The length is set before the body is written, because the headers are sent with the
            // first write.
            context.Response.ContentLength64 = res.Bytes.Length;
            context.Response.OutputStream.Write(res.Bytes, 0, res.Bytes.Length);
            context.Response.Close();
        }
    }
}

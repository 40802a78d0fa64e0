// Stand-in for the HTTP library's Request (beside its first-commit Headers): sends a real request with System.Net; the answer lands in response, or the failure in exception.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;
using UnityEngine.Internal;

namespace HTTP
{
    public class Request : BaseHTTP
    {
        static readonly HttpClient s_client = new HttpClient();
        static readonly Queue<Action> s_completed = new Queue<Action>();

        static Request() { EngineLoop.FrameStarted += RunCompleted; }

        public string method;
        public Uri uri;
        public Headers headers = new Headers();
        public Response response;
        public Exception exception;
        public volatile bool isDone;
        Task m_task;

        public Request(string method, string uri)
        {
            this.method = method;
            this.uri = new Uri(uri);
        }

        /// <summary>The body sent with the request.</summary>
        public byte[] Bytes { get; set; }

        /// <summary>0 until the body is sent, 1 once the answer began to arrive.</summary>
        public float UploadProgress { get; private set; }

        /// <summary>Starts the request; yield the result in a coroutine to wait for it.</summary>
        public IEnumerator Send()
        {
            Start(null);
            return Wait();
        }

        /// <summary>Starts the request; the callback runs on the main thread, at the start of the frame after the answer.</summary>
        public void Send(Action<Request> onComplete) { Start(onComplete); }

        IEnumerator Wait()
        {
            while (!isDone) yield return null;
        }

        void Start(Action<Request> onComplete)
        {
            if (m_task != null) return;
            m_task = Task.Run(async () =>
            {
                try
                {
                    var message = new HttpRequestMessage(new HttpMethod(method), uri);
                    if (Bytes != null) message.Content = new ByteArrayContent(Bytes);
                    foreach (var name in headers.Keys)
                        foreach (var value in headers.GetAll(name))
                            if (!message.Headers.TryAddWithoutValidation(name, value) && message.Content != null)
                                message.Content.Headers.TryAddWithoutValidation(name, value);
                    using (var answer = await s_client.SendAsync(message))
                    {
                        UploadProgress = 1f;
                        var res = new Response { status = (int)answer.StatusCode, message = answer.ReasonPhrase ?? "" };
                        foreach (var h in answer.Headers) foreach (var v in h.Value) res.headers.Add(h.Key, v);
                        foreach (var h in answer.Content.Headers) foreach (var v in h.Value) res.headers.Add(h.Key, v);
                        res.Bytes = await answer.Content.ReadAsByteArrayAsync();
                        response = res;
                    }
                }
                catch (Exception e) { exception = e; }
                isDone = true;
                if (onComplete != null) lock (s_completed) s_completed.Enqueue(() => onComplete(this));
            });
        }

        static void RunCompleted()
        {
            while (true)
            {
                Action next;
                lock (s_completed) { if (s_completed.Count == 0) return; next = s_completed.Dequeue(); }
                try { next(); }
                catch (Exception e) { UnityEngine.Debug.LogException(e); }
            }
        }
    }
}

// Stand-in for the HTTP library's server-side HttpRequestHandler: a handler fills the request's response for the methods it overrides.
namespace HTTP.Server
{
    public abstract class HttpRequestHandler
    {
        public virtual void GET(Request request) { NotAllowed(request); }

        /// <summary>Calls the handler method of the request's method; a method the handler doesn't answer gets 405.</summary>
        public void Dispatch(Request request)
        {
            if (request.method == "GET") GET(request);
            else NotAllowed(request);
        }

        static void NotAllowed(Request request)
        {
            request.response.status = 405;
            request.response.message = "Method Not Allowed";
        }
    }
}

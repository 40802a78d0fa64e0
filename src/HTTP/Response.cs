// Stand-in for the HTTP library's Response: status, message, headers and body of an answer (received, or filled by a server handler).
using System.Text;

namespace HTTP
{
    public class Response
    {
        public int status = 200;
        public string message = "OK";
        public Headers headers = new Headers();
        public byte[] Bytes = new byte[0];

        /// <summary>The body as UTF-8 text.</summary>
        public string Text
        {
            get { return Encoding.UTF8.GetString(Bytes); }
            set { Bytes = Encoding.UTF8.GetBytes(value ?? ""); }
        }
    }
}

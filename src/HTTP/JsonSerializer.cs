// Stand-in for the HTTP library's JsonSerializer: encodes hashtables, lists and plain values as JSON text.
namespace HTTP
{
    public class JsonSerializer
    {
        public static string Encode(object obj) { return global::MiniJSON.jsonEncode(obj); }
    }
}

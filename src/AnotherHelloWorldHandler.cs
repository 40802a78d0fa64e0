/*
 * Answers GET by writing into the request's own response object: a one-entry hashtable encoded as
 * JSON. Set replaces any earlier Content-Type values.
 */
using System.Collections;
using HTTP;
using HTTP.Server;
/**
 * Simple request handler that demonstrates how to return a JSON response with hashtable data.
 */
public class AnotherHelloWorldHandler : HttpRequestHandler {

    public override void GET(Request request)
    {
        Response res = request.response;
        Hashtable ht = new Hashtable();
        ht["boo"] = "ya!";
        res.Text = JsonSerializer.Encode(ht);
        res.headers.Set("Content-Type","application/json");
    }

}

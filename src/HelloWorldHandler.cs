/*
 * Answers GET by filling the request's response with status 200, message "OK" and a text body.
 */
using HTTP;
using HTTP.Server;
/**
 * Simple request handler that demonstrates how to return a basic text response.
 */
public class HelloWorldHandler : HttpRequestHandler {

    public override void GET(Request request)
    {
        Response res = request.response;
        res.status = 200;
        res.message = "OK";
        res.Text = "Hello, World!";
    }
}

/*
 * The body text of a successful response, read fully before it is emitted.
 */
namespace Garvotor.HTTP
{
    public class HttpResponse
    {
        public HttpResponse(string body)
        {
            Body = body;
        }

        public string Body { get; }
    }
}

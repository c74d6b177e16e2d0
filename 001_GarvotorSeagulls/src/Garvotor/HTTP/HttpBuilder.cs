/*
 * Starts requests. A GET carries no body, while POST and PUT take body text that is sent as JSON
 * when it is not null.
 */
using System.Net.Http;

namespace Garvotor.HTTP
{
    public static class HttpBuilder
    {
        public static HttpRequest Get(string url)
        {
            return new HttpRequest(HttpMethod.Get, url, null);
        }

        public static HttpRequest Post(string url, string body)
        {
            return new HttpRequest(HttpMethod.Post, url, body);
        }

        public static HttpRequest Put(string url, string body)
        {
            return new HttpRequest(HttpMethod.Put, url, body);
        }
    }
}

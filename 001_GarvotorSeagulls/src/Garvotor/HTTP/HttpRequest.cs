/*
 * Builds a request through chained AddHeader and AddParam calls and sends it on one HttpClient
 * shared by every request. Send returns a cold observable: each subscription builds a new
 * HttpRequestMessage from the stored method, URL, params, headers and body, then starts SendAsync
 * reporting to that subscriber. Disposing a subscription cancels only its own send. Headers or
 * params added after Send still reach later subscriptions, because the message is built at
 * subscribe time.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace Garvotor.HTTP
{
    /// <summary>
    /// A request being built. Params go in the query string and the body, if any, is sent as JSON.
    /// </summary>
    public class HttpRequest
    {
        private const string JsonMediaType = "application/json";

        /// <summary>
        /// Because the client is shared, headers are set on each message, never on the client.
        /// </summary>
        private static readonly HttpClient Client = new HttpClient();

        private readonly HttpMethod method;
        private readonly string url;
        private readonly string body;
        /// <summary>
        /// These are lists, not dictionaries, so a name added twice is sent twice.
        /// </summary>
        private readonly List<KeyValuePair<string, string>> headers = new List<KeyValuePair<string, string>>();
        private readonly List<KeyValuePair<string, string>> parameters = new List<KeyValuePair<string, string>>();

        public HttpRequest(HttpMethod method, string url, string body)
        {
            this.method = method;
            this.url = url;
            this.body = body;
        }

        public HttpRequest AddHeader(string name, string value)
        {
            headers.Add(new KeyValuePair<string, string>(name, value));
            return this;
        }

        public HttpRequest AddParam(string name, string value)
        {
            parameters.Add(new KeyValuePair<string, string>(name, value));
            return this;
        }

        /// <summary>
        /// Sends the request on each subscription and emits its response once. A request that
        /// fails, or is answered with a failure status, ends the stream with an HttpError. The
        /// answer may come on another thread.
        /// </summary>
        public IObservable<HttpResponse> Send()
        {
            return new Sending(this);
        }

        private HttpRequestMessage ToMessage()
        {
            // Each key and value is percent-escaped. For example, params (q, "a b") and (n, "1")
            // give "q=a%20b&n=1".
            var query = string.Join("&", parameters.Select(parameter =>
                Uri.EscapeDataString(parameter.Key) + "=" + Uri.EscapeDataString(parameter.Value)));
            // With no params the URL is used exactly as given.
            var message = new HttpRequestMessage(method, parameters.Count == 0 ? url : url + "?" + query);
            foreach (var header in headers)
            {
                // TryAddWithoutValidation skips format checks. A header it refuses, such as
                // Content-Type on a request, is dropped because its false return is ignored.
                message.Headers.TryAddWithoutValidation(header.Key, header.Value);
            }
            if (body != null)
            {
                // Content is set only when a body exists, so a GET (built with null) has none,
                // while an empty string still gets JSON content.
                message.Content = new StringContent(body, Encoding.UTF8, JsonMediaType);
            }
            return message;
        }

        private async Task SendAsync(IObserver<HttpResponse> observer, CancellationToken cancellation)
        {
            // Declared outside the using block so the body is still available after the response
            // is disposed.
            string text = null;
            string failure;
            try
            {
                using (var response = await Client.SendAsync(ToMessage(), cancellation))
                {
                    text = await response.Content.ReadAsStringAsync();
                    // A failure status becomes text such as "404 Not Found: " followed by the
                    // response body.
                    failure = response.IsSuccessStatusCode
                        ? null
                        : (int)response.StatusCode + " " + response.ReasonPhrase + ": " + text;
                }
            }
            catch (Exception exception) when (!cancellation.IsCancellationRequested)
            {
                // This runs only when no cancellation was asked for. Any exception, including an
                // HttpClient timeout, becomes the failure text.
                failure = exception.Message;
            }
            catch (OperationCanceledException)
            {
                // After a dispose the observer hears nothing: no value, no error, no completion.
                return;
            }
            // The observer is called outside the try, so an exception it throws is not caught and
            // reported back to it as an HTTP failure.
            if (failure != null)
            {
                observer.OnError(new HttpError(failure));
                return;
            }
            // A success emits exactly one value and then completes.
            observer.OnNext(new HttpResponse(text));
            observer.OnCompleted();
        }

        private class Sending : IObservable<HttpResponse>
        {
            private readonly HttpRequest request;

            public Sending(HttpRequest request)
            {
                this.request = request;
            }

            public IDisposable Subscribe(IObserver<HttpResponse> observer)
            {
                // Each subscription owns its own token source, so disposing one leaves other
                // subscriptions' sends running.
                var cancellation = new Cancellation();
                // Not awaited: the observer hears the outcome, failures included.
                _ = request.SendAsync(observer, cancellation.Token);
                return cancellation;
            }
        }

        /// <summary>
        /// Unsubscribing cancels the request.
        /// </summary>
        private class Cancellation : IDisposable
        {
            private readonly CancellationTokenSource source = new CancellationTokenSource();

            public CancellationToken Token => source.Token;

            public void Dispose()
            {
                // Cancel on an already cancelled source does nothing, so disposing twice has no
                // further effect.
                source.Cancel();
            }
        }
    }
}

/*
 * Runs GitLabRepository reads and writes against a local HttpListener that keeps files in a
 * dictionary. Serve sets the server and token variables to the listener, Answer acts out the file
 * endpoints for a fixed number of requests on a background task, and Wait blocks on an
 * observable's first value or error.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using Garvotor.HTTP;
using Garvotor.Seagulls.Generic;
using UniRx;
using Xunit;

namespace Garvotor.Tests.Generic
{
    public class GitLabRepositoryTests
    {
        private const string Files = "/api/v4/projects/858/repository/files/";

        [Fact]
        public void PutFileUpdatesAnExistingFileThatGetFileThenReads()
        {
            var files = new Dictionary<string, string> { { "notes%2Fa.txt", "old" } };
            // Three requests are answered, and since a POST on an existing name is refused, the
            // update has to be stored through a PUT.
            using (Serve(files, 3))
            {
                Wait(GitLabRepository.PutFile("notes/a.txt", "new\nlines"));

                Assert.Equal("new\nlines", Wait(GitLabRepository.GetFile("notes/a.txt")));
            }
        }

        [Fact]
        public void AMissingFileFailsWithAnHttpError()
        {
            using (Serve(new Dictionary<string, string>(), 1))
            {
                var error = Assert.Throws<HttpError>(() => Wait(GitLabRepository.GetFile("missing.txt")));

                Assert.Contains("404", error.Message);
            }
        }

        /// <summary>
        /// A stand-in of GitLab's raw file GET and file POST/PUT on 127.0.0.1, answering the given
        /// number of requests; it stops when disposed.
        /// </summary>
        private static HttpListener Serve(Dictionary<string, string> files, int requests)
        {
            // Binding to port 0 lets the system pick a free port, which is released so
            // HttpListener can take it.
            var port = new TcpListener(IPAddress.Loopback, 0);
            port.Start();
            var server = $"http://127.0.0.1:{((IPEndPoint)port.LocalEndpoint).Port}";
            port.Stop();
            Environment.SetEnvironmentVariable("GITLAB_SERVER", server);
            Environment.SetEnvironmentVariable("GITLAB_TOKEN", "secret");
            var listener = new HttpListener();
            listener.Prefixes.Add(server + "/");
            listener.Start();
            Task.Run(() =>
            {
                for (var i = 0; i < requests; i++)
                    Answer(listener.GetContext(), files);
            });
            return listener;
        }

        private static void Answer(HttpListenerContext context, Dictionary<string, string> files)
        {
            var request = context.Request;
            // Drops the query, the Files prefix and /raw, so Files + "notes%2Fa.txt/raw" plus any
            // query gives notes%2Fa.txt.
            var name = request.RawUrl.Split('?')[0].Substring(Files.Length).Replace("/raw", "");
            var body = "";
            var status = 200;
            // A wrong PRIVATE-TOKEN gets 401, a GET of an unknown name 404, a POST on a known name
            // 400, and anything else stores the base64 content query value.
            if (request.Headers["PRIVATE-TOKEN"] != "secret")
                status = 401;
            else if (request.HttpMethod == "GET")
                status = files.TryGetValue(name, out body) ? 200 : 404;
            else if (request.HttpMethod == "POST" && files.ContainsKey(name))
                status = 400;
            else
                files[name] = Encoding.UTF8.GetString(Convert.FromBase64String(request.QueryString["content"]));
            context.Response.StatusCode = status;
            // TryGetValue sets body to null on a miss, hence the empty fallback.
            var bytes = Encoding.UTF8.GetBytes(body ?? "");
            context.Response.OutputStream.Write(bytes, 0, bytes.Length);
            context.Response.Close();
        }

        private static T Wait<T>(IObservable<T> source)
        {
            var result = new TaskCompletionSource<T>();
            source.Subscribe(value => result.TrySetResult(value), error => result.TrySetException(error));
            Assert.True(Task.WaitAny(new Task[] { result.Task }, TimeSpan.FromSeconds(10)) == 0, "no answer");
            // GetResult rethrows the observable's own error rather than an AggregateException, so
            // Assert.Throws sees HttpError; no answer within ten seconds fails the test.
            return result.Task.GetAwaiter().GetResult();
        }
    }
}

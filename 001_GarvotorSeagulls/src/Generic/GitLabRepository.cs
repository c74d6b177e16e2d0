/*
 * Reads and writes text files in a fixed GitLab project and branch through the GitLab
 * repository-files REST API. The server and access token come from environment variables. GetFile
 * downloads a file's raw text. PutFile first tries to create the file and, on an HTTP error, falls
 * back to updating it. Both write paths send the content as base64 with a generated commit
 * message, and every request times out after ten seconds.
 */
using System;
using System.Text;
using Garvotor.HTTP;
using UniRx;

namespace Garvotor.Seagulls.Generic
{
    public static class GitLabRepository
    {
        /// <summary>
        /// Read fresh on each access, so changes to the environment take effect without a restart.
        /// If the variable is unset, the value is empty: the header is sent blank, or the URL loses
        /// its host.
        /// </summary>
        private static string Token => Environment.GetEnvironmentVariable("GITLAB_TOKEN") ?? "";
        private static string GitlabServer => Environment.GetEnvironmentVariable("GITLAB_SERVER") ?? "";
        /// <summary>
        /// The raw variant returns the file body itself, while the plain form is the endpoint used
        /// for create (POST) and update (PUT).
        /// </summary>
        private const string GetFileResourceFormat = "/api/v4/projects/{0}/repository/files/{1}/raw";
        private const string PutFileResourceFormat = "/api/v4/projects/{0}/repository/files/{1}";
        private const string TokenHeader = "PRIVATE-TOKEN";
        private const string RefParam = "ref";
        private const string ProjectId = "858";
        private const string Branch = "master";
        private const string Base64Encoding = "base64";
        private const string BranchParam = "branch";
        private const string FilePathParam = "filepath";
        private const string EncodingParam = "encoding";
        private const string ContentParam = "content";
        private const string CommitMessageParam = "commit_message";
        private const string CommitMessageFormat = "Update {0}";
        /// <summary>
        /// Seconds, converted through TimeSpan.FromSeconds for each request.
        /// </summary>
        private const float Timeout = 10;

        private static string GetFileUrl(string fileName)
        {
            // Slashes in the path must be escaped to fit one URL segment, so "levels/a.json"
            // becomes "levels%2Fa.json".
            return GitlabServer + string.Format(GetFileResourceFormat, ProjectId, Uri.EscapeDataString(fileName));
        }

        private static string PutFileUrl(string fileName)
        {
            return GitlabServer + string.Format(PutFileResourceFormat, ProjectId, Uri.EscapeDataString(fileName));
        }

        public static IObservable<string> GetFile(string fileName)
        {
            return HttpBuilder
                .Get(GetFileUrl(fileName))
                .AddHeader(TokenHeader, Token)
                .AddParam(RefParam, Branch)
                .Send()
                .Timeout(TimeSpan.FromSeconds(Timeout))
                .Select(response => response.Body);
        }

        public static IObservable<Unit> PutFile(string fileName, string fileContent)
        {
            // Only HttpError triggers the update fallback. Other failures, such as a timeout on
            // the create call, propagate to the subscriber without retrying as an update.
            return CreateFile(fileName, fileContent).Catch((HttpError _) => UpdateFile(fileName, fileContent));
        }

        private static IObservable<Unit> CreateFile(string fileName, string fileContent)
        {
            // The body is a fixed empty JSON object, so the branch, encoding, path, content and
            // commit message all travel as request parameters.
            return HttpBuilder
                .Post(PutFileUrl(fileName), "{}")
                .AddHeader(TokenHeader, Token)
                .AddParam(BranchParam, Branch)
                .AddParam(EncodingParam, Base64Encoding)
                .AddParam(FilePathParam, fileName)
                .AddParam(ContentParam, Base64Encode(fileContent))
                .AddParam(CommitMessageParam, string.Format(CommitMessageFormat, fileName))
                .Send()
                .Timeout(TimeSpan.FromSeconds(Timeout))
                .AsUnitObservable();
        }

        private static IObservable<Unit> UpdateFile(string fileName, string fileContent)
        {
            // Same parameters as CreateFile; only the HTTP method differs.
            return HttpBuilder
                .Put(PutFileUrl(fileName), "{}")
                .AddHeader(TokenHeader, Token)
                .AddParam(BranchParam, Branch)
                .AddParam(EncodingParam, Base64Encoding)
                .AddParam(FilePathParam, fileName)
                .AddParam(ContentParam, Base64Encode(fileContent))
                .AddParam(CommitMessageParam, string.Format(CommitMessageFormat, fileName))
                .Send()
                .Timeout(TimeSpan.FromSeconds(Timeout))
                .AsUnitObservable();
        }
        
        private static string Base64Encode(string plainText)
        {
            // The text is UTF-8 encoded before base64, for example "hi" becomes "aGk=", which
            // matches the encoding parameter.
            return Convert.ToBase64String(Encoding.UTF8.GetBytes(plainText));
        }
    }
}

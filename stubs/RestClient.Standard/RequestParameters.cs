// Stand-in for RestClient.Standard's fluent request settings.
using System.Threading;

namespace RestClient.Standard.Http
{
    public class RequestParameters
    {
        internal string BearerToken { get; private set; }

        internal object QueryParameters { get; private set; }

        internal CancellationToken CancellationToken { get; private set; }

        internal int? TimeoutSeconds { get; private set; }

        public RequestParameters WithBearerAuthentication(string accessToken)
        {
            BearerToken = accessToken;
            return this;
        }

        /// <summary>Public properties of the object become query parameters, Flurl-style.</summary>
        public RequestParameters WithQueryParameters(object values)
        {
            QueryParameters = values;
            return this;
        }

        public RequestParameters WithCancellationToken(CancellationToken cancellationToken)
        {
            CancellationToken = cancellationToken;
            return this;
        }

        public RequestParameters WithTimeout(int seconds)
        {
            TimeoutSeconds = seconds;
            return this;
        }
    }

    public class DownloadParameters : RequestParameters
    {
        internal string Directory { get; private set; }

        internal string FileName { get; private set; }

        public DownloadParameters WithTargetPath(string directory, string fileName)
        {
            Directory = directory;
            FileName = fileName;
            return this;
        }
    }
}

/*
 * Downloads a file through the REST client to a target path and name, and turns every failure into
 * a DownloadServiceException.
 */
using RestClient.Standard;
using BriteRen.Common.Exceptions;
using System;
using System.Threading.Tasks;

namespace BriteRen.Common.Services
{
    public class DownloadService : IDownloadService
    {
        private readonly IRestClient _restClient;

        public DownloadService(IRestClient restClient)
        {
            _restClient = restClient;
        }

        public async Task<string> DownloadFileAsync(string fileUrl, string filePath, string fileName)
        {
            // A blank URL throws before the try block, so this exception carries no inner message.
            if (string.IsNullOrWhiteSpace(fileUrl))
            {
                throw new DownloadServiceException();
            }

            try
            {
                var downloadedPath = await _restClient.DownloadFileAsync(fileUrl, string.Empty, parameters =>
                {
                    return parameters.WithTargetPath(filePath, fileName);
                });

                if (string.IsNullOrWhiteSpace(downloadedPath))
                {
                    // This exception is caught just below and rethrown as a new
                    // DownloadServiceException with its message, like any other failure.
                    throw new DownloadServiceException();
                }

                return downloadedPath;
            }
            catch (Exception ex)
            {
                throw new DownloadServiceException(ex.Message);
            }
        }
    }
}

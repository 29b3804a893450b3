/*
 * Downloads a URL to a given folder and file name, returning a string.
 */
using System.Threading.Tasks;

namespace BriteRen.Common.Services
{
    public interface IDownloadService
    {
        Task<string> DownloadFileAsync(string fileUrl, string filePath, string fileName);
    }
}

/*
 * Contract for saving bytes to a local path and deleting files.
 */
using System.Threading.Tasks;

namespace BriteRen.Common.Adapters
{
    public interface ILocalStorageAdapter
    {
        Task SaveAsync(byte[] bytes, string targetPath);
        void Delete(string filePath);
    }
}

/*
 * SaveAsync writes bytes under a target path and file type and returns a string, and Delete
 * accepts either one name or a collection of names.
 */
using System.Collections.Generic;
using System.Threading.Tasks;

namespace BriteRen.Common.Services.Interfaces
{
    public interface ILocalStorageService
    {
        Task<string> SaveAsync(byte[] bytes, string targetPath, string fileType);

        void Delete(ICollection<string> fileNames);

        void Delete(string fileName);
    }
}

/*
 * Writes a byte array to a local file and deletes local files, wrapping any failure in a
 * LocalStorageServiceException around the original exception. SaveAsync creates the target's
 * directory chain first and then overwrites the file whole. Delete does nothing when the path is
 * absent.
 */
using BriteRen.Common.Exceptions;
using System;
using System.IO;
using System.Threading.Tasks;

namespace BriteRen.Common.Adapters
{
    public class FileStreamAdapter : ILocalStorageAdapter
    {
        public async Task SaveAsync(byte[] bytes, string targetPath)
        {
            try
            {
                var directory = Path.GetDirectoryName(targetPath);

                if (!Directory.Exists(directory))
                {
                    Directory.CreateDirectory(directory);
                }

                // FileMode.Create truncates an existing file, and FileShare.None blocks other
                // opens until disposal. The final true requests asynchronous I/O for WriteAsync.
                using (var sourceStream = new FileStream(targetPath, FileMode.Create, FileAccess.Write, FileShare.None, 4096, true))
                {
                    await sourceStream.WriteAsync(bytes, 0, bytes.Length);
                }
            }
            catch (Exception e)
            {
                throw new LocalStorageServiceException("Error saving to file", e);
            }
        }

        public void Delete(string filePath)
        {
            try
            {
                if (File.Exists(filePath))
                {
                    File.Delete(filePath);
                }
            }
            catch (Exception e)
            {
                throw new LocalStorageServiceException("Error deleting file", e);
            }
        }
    }
}

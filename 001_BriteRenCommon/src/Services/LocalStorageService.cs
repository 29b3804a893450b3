/*
 * Writes byte arrays to uniquely named files and deletes files through a platform storage adapter,
 * wrapping adapter failures in LocalStorageServiceException. SaveAsync chooses the target
 * directory, falling back to the platform's app directory, and returns the full path it wrote. The
 * Delete overloads take either one name or a collection of names.
 */
using BriteRen.Common.Adapters;
using BriteRen.Common.Exceptions;
using BriteRen.Common.Services.Interfaces;
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;

namespace BriteRen.Common.Services
{
    public class LocalStorageService : ILocalStorageService
    {
        private readonly ILocalStorageAdapter _localStorageAdapter;
        private readonly IPlatformService _platformService;

        public LocalStorageService(ILocalStorageAdapter localStorageAdapter,
                                   IPlatformService platformService)
        {
            _platformService = platformService;
            _localStorageAdapter = localStorageAdapter;
        }

        public async Task<string> SaveAsync(byte[] bytes, string targetPath, string fileType)
        {
            // A null, empty or whitespace targetPath falls back to AppDirectory.
            var directoryPath = string.IsNullOrWhiteSpace(targetPath) ? _platformService.AppDirectory : targetPath;
            // A new GUID on each call means saving the same bytes twice produces two files.
            // fileType is appended after a dot, so "jpg" gives a name ending in .jpg.
            var fileName = $"{Guid.NewGuid()}.{fileType}";
            var fullPath = Path.Combine(directoryPath, fileName);

            try
            {
                await _localStorageAdapter.SaveAsync(bytes, fullPath);
                return fullPath;
            }
            catch (Exception ex)
            {
                throw new LocalStorageServiceException("Error saving file to local storage", ex);
            }
        }

        public void Delete(ICollection<string> fileNames)
        {
            try
            {
                // Files are deleted in collection order, and the loop stops at the first failure,
                // so later names are left untouched. That failure is already a
                // LocalStorageServiceException and is wrapped once more, keeping its message.
                foreach (var filename in fileNames)
                {
                    Delete(filename);
                }
            }
            catch (Exception ex)
            {
                throw new LocalStorageServiceException(ex.Message, ex);
            }
        }

        public void Delete(string fileName)
        {
            try
            {
                _localStorageAdapter.Delete(fileName);
            }
            catch (Exception ex)
            {
                throw new LocalStorageServiceException($"Error deleting file {fileName}", ex);
            }
        }
    }
}

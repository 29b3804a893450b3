/*
 * Stores objects encrypted under string ids. Saving serializes to JSON, encrypts the text and
 * inserts or updates the row; reading finds the bytes, decrypts them and deserializes them as
 * UTF-8 JSON. Get and Delete fall back to the first stored id when given a blank id, and failures
 * in them and in the row write are wrapped in SecureStorageServiceException.
 */
using System;
using System.Text;
using System.Threading.Tasks;
using Newtonsoft.Json;
using BriteRen.Common.Exceptions;
using BriteRen.Common.Services.Interfaces;

namespace BriteRen.Droid.Services
{
    public class SecureStorageService : Common.Services.Interfaces.ISecureStorageService
    {
        private readonly IDataEncryptionService _dataEncryptionService;
        private readonly ISecureDatabaseService _secureDatabaseService;

        public SecureStorageService(IDataEncryptionService dataEncryptionService, ISecureDatabaseService secureDatabaseService)
        {
            _dataEncryptionService = dataEncryptionService;
            _secureDatabaseService = secureDatabaseService;
        }

        /// <summary>
        /// Unlike Get and Delete, a blank id is used as given here, with no default-id fallback.
        /// </summary>
        public async Task<TEntity> SaveAsync<TEntity>(string id, TEntity dto) where TEntity : class
        {
            string dtoString = JsonConvert.SerializeObject(dto);
            byte[] encrypted = _dataEncryptionService.Encrypt(dtoString);
            int saved = await SaveEncryptedAsync(id, encrypted);
            // Returns the same object when at least one row was written and null when none was.
            return saved > 0 ? dto : null;
        }
        
        public async Task<TEntity> GetAsync<TEntity>(string id) where TEntity : class
        {
            try
            {
                string useId = id;
                if (string.IsNullOrWhiteSpace(id))
                {
                    useId = await GetDefaultId();
                } 

                byte[] encrypted = await _secureDatabaseService.FindAsync(useId);
                // A missing row gives null instead of an exception; the decrypted bytes are read
                // as UTF-8 JSON.
                byte[] decrypted = encrypted != null ? _dataEncryptionService.Decrypt(encrypted) : null;
                return null == decrypted ? null : JsonConvert.DeserializeObject<TEntity>(Encoding.UTF8.GetString(decrypted, 0, decrypted.Length));
            }
            catch (Exception e)
            {
                throw new SecureStorageServiceException("Error getting data", e);
            }
        }
        
        public async Task<bool> DeleteAsync(string id)
        {
            try
            {
                string useId = id;
                if (string.IsNullOrWhiteSpace(id))
                {
                    useId = await GetDefaultId();
                }
                
                int deleted = await _secureDatabaseService.DeleteAsync(useId);
                // True only when the database reports at least one row removed; a missing id gives
                // false.
                return deleted > 0;
            }
            catch (Exception e)
            {
                throw new SecureStorageServiceException("Error deleting data", e);
            }
        }
        
        public async Task<string> GetDefaultId()
        {
            // The id the database service reports first; this is the target of blank-id reads and
            // deletes.
            var firstId = await _secureDatabaseService.GetFirstOrDefaultAsync();
            return firstId;
        }

        private async Task<int> SaveEncryptedAsync(string id, byte[] encrypted)
        {
            try
            {
                var found = await _secureDatabaseService.FindAsync(id);
                // Looks the id up first to choose insert for a new id and update for an existing
                // one; the count of affected rows is passed back.
                return found == null 
                    ? await _secureDatabaseService.InsertAsync(id, encrypted) 
                    : await _secureDatabaseService.UpdateAsync(id, encrypted);
            }
            catch (Exception e)
            {
                throw new SecureStorageServiceException("Error saving encrypted data", e);
            }
        }
    }
}

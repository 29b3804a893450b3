/*
 * Each call opens the keystore named in the constructor and fetches the AES key under the alias,
 * generating the key if it is absent. Encrypt lets the cipher choose the IV and puts it before the
 * output. Decrypt splits that IV off the front and passes the rest to the cipher. Any failure is
 * wrapped in DataEncryptionServiceException.
 */
using System;
using System.Text;
using Android.Security.Keystore;
using Java.Security;
using Javax.Crypto;
using Javax.Crypto.Spec;
using BriteRen.Common.Exceptions;
using BriteRen.Common.Services.Interfaces;

namespace BriteRen.Droid.Services
{
    /// <summary>
    /// AES-GCM with a key that never leaves the Android keystore; it is created under the alias
    /// on first use. The output is the 12-byte IV followed by the cipher text.
    /// </summary>
    public class DataEncryptionService : IDataEncryptionService
    {
        private const string Transformation = "AES/GCM/NoPadding";
        /// <summary>
        /// Decrypt assumes the IV is exactly this long when it splits the input. For a 5-byte
        /// string, the output is 12 IV bytes plus 5 cipher bytes plus a 16-byte tag, which makes 33
        /// bytes.
        /// </summary>
        private const int IvLength = 12;
        /// <summary>
        /// The 128-bit (16-byte) GCM tag is appended by DoFinal and checked on decrypt; a mismatch
        /// throws, and that exception is wrapped.
        /// </summary>
        private const int TagLengthBits = 128;

        private readonly string _keyStore;
        private readonly string _alias;

        public DataEncryptionService(string keyStore, string alias)
        {
            _keyStore = keyStore;
            _alias = alias;
        }

        public byte[] Encrypt(string data)
        {
            try
            {
                var cipher = Cipher.GetInstance(Transformation);
                // No IV is passed, so the cipher generates a new one for each call.
                cipher.Init(CipherMode.EncryptMode, GetOrCreateKey());

                var iv = cipher.GetIV();
                var encrypted = cipher.DoFinal(Encoding.UTF8.GetBytes(data));

                var result = new byte[iv.Length + encrypted.Length];
                Buffer.BlockCopy(iv, 0, result, 0, iv.Length);
                Buffer.BlockCopy(encrypted, 0, result, iv.Length, encrypted.Length);
                return result;
            }
            catch (Exception e)
            {
                throw new DataEncryptionServiceException("Error encrypting data", e);
            }
        }

        /// <summary>
        /// Returns the UTF-8 bytes of the string given to Encrypt.
        /// </summary>
        public byte[] Decrypt(byte[] data)
        {
            try
            {
                var cipher = Cipher.GetInstance(Transformation);
                // The IV is read from bytes 0 to 11 of the input.
                cipher.Init(CipherMode.DecryptMode, GetOrCreateKey(), new GCMParameterSpec(TagLengthBits, data, 0, IvLength));

                return cipher.DoFinal(data, IvLength, data.Length - IvLength);
            }
            catch (Exception e)
            {
                throw new DataEncryptionServiceException("Error decrypting data", e);
            }
        }

        private IKey GetOrCreateKey()
        {
            var keyStore = KeyStore.GetInstance(_keyStore);
            // A keystore must be loaded before it can be queried; a null parameter loads it
            // without a password.
            keyStore.Load(null);

            if (keyStore.ContainsAlias(_alias))
            {
                return keyStore.GetKey(_alias, null);
            }

            var keyGenerator = KeyGenerator.GetInstance(KeyProperties.KeyAlgorithmAes, _keyStore);
            // The key is restricted to GCM with no padding, matching Transformation; any other
            // mode would fail when the key is used.
            keyGenerator.Init(new KeyGenParameterSpec.Builder(_alias, KeyStorePurpose.Encrypt | KeyStorePurpose.Decrypt)
                .SetBlockModes(KeyProperties.BlockModeGcm)
                .SetEncryptionPaddings(KeyProperties.EncryptionPaddingNone)
                .Build());

            return keyGenerator.GenerateKey();
        }
    }
}

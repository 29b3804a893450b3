/*
 * Encrypt takes text and returns bytes, and Decrypt takes bytes and returns bytes.
 */
namespace BriteRen.Common.Services.Interfaces
{
    public interface IDataEncryptionService
    {
        byte[] Encrypt(string data);
        byte[] Decrypt(byte[] data);
    }
}

/*
 * Common contract for the one-way and two-way password encryptors that PasswordHandler dispatches
 * to.
 */
namespace Ixvera.Ctlrsvc.AA
{
    public interface IEncryptor
    {
        EncryptionDataContract Encrypt(string passWord);
        bool Validate(string passWord, EncryptionDataContract meta);
        string Decrypt(EncryptionDataContract meta);
    }
}

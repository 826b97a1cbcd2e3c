// Stand-in for the maker's Ixvera.IFace.Aai library, which is not to be had:
// the interface through which callers see PasswordHandler.
namespace Ixvera.IFace.Aai
{
    public enum EncryptionType
    {
        OneWay,
        TwoWay
    }

    public interface IPasswordHandler
    {
        string Encrypt(string plainTextPassword, EncryptionType encryptionType);
        string Decrypt(string twoWayEncryptedPassword);
        bool ValidatePassword(string plainTextPassword, string encryptedPassword);
        EncryptionType GetEncryptionType(string encryptedPassword);
    }
}

// Stand-in for the maker's Ixvera.Proglibs.Cryptography library, which is not to be had:
// only the members that src/ calls, handing the work to .NET's System.Security.Cryptography.
using System.Security.Cryptography;

namespace Ixvera.Proglibs.Cryptography
{
    public enum CngChainingMode
    {
        Cbc = CipherMode.CBC
    }

    public class AesCng : Aes
    {
        public CngChainingMode CngMode
        {
            get { return (CngChainingMode)Mode; }
            set { Mode = (CipherMode)value; }
        }

        public override void GenerateKey()
        {
            KeyValue = RandomNumberGenerator.GetBytes(KeySizeValue / 8);
        }

        public override void GenerateIV()
        {
            IVValue = RandomNumberGenerator.GetBytes(BlockSizeValue / 8);
        }

        public override ICryptoTransform CreateEncryptor(byte[] rgbKey, byte[] rgbIV)
        {
            using Aes aes = CreateAes();
            return aes.CreateEncryptor(rgbKey, rgbIV);
        }

        public override ICryptoTransform CreateDecryptor(byte[] rgbKey, byte[] rgbIV)
        {
            using Aes aes = CreateAes();
            return aes.CreateDecryptor(rgbKey, rgbIV);
        }

        private Aes CreateAes()
        {
            Aes aes = Aes.Create();
            aes.Mode = Mode;
            aes.Padding = Padding;
            return aes;
        }
    }

    public class RNGCng
    {
        public void GetBytes(byte[] data)
        {
            RandomNumberGenerator.Fill(data);
        }
    }

    public class CryptDeriveKeyPBKDF2Cng
    {
        public byte[] DerivedKey(string password, byte[] salt, int iterations)
        {
            return Rfc2898DeriveBytes.Pbkdf2(password, salt, iterations, HashAlgorithmName.SHA256, 32);
        }
    }
}

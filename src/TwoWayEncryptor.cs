using System;
using System.IO;
using System.Text;
using System.Security.Cryptography;

using Ixvera.Proglibs.Dus;
using Ixvera.Proglibs.Cryptography;

namespace Ixvera.Ctlrsvc.AA
{
    /// <summary>
    /// AES-CBC with the store's key. Each blob carries its own IV.
    /// </summary>
    public class TwoWayEncryptor : IEncryptor
    {
        private readonly IStore mKeyStore;
        private Ixvera.Proglibs.Cryptography.AesCng mAesCng = new Ixvera.Proglibs.Cryptography.AesCng();

        public TwoWayEncryptor(IStore keyStore)
        {
            Dus.Assert(keyStore != null, "Keystore not initialized");
            this.mKeyStore = keyStore;

            // Prepare mAesCng
            mAesCng.BlockSize = 128;            // Fixed block size for AES
            mAesCng.CngMode = CngChainingMode.Cbc;
            // This must match the 32-byte keys from AesKeyProviderStore, because keys are passed
            // in per call and this instance's own key is never used.
            mAesCng.KeySize = 256;              // Fixed key size
            mAesCng.Mode = System.Security.Cryptography.CipherMode.CBC;
            // PKCS7 always pads to the next 16-byte boundary. A 3-byte password gives 16 bytes of
            // ciphertext, and a 16-byte one gives 32.
            mAesCng.Padding = System.Security.Cryptography.PaddingMode.PKCS7;
        }

        public EncryptionDataContract Encrypt(string passWord)
        {
            Dus.Assert(passWord != null, "Password cannot be null");

            // A fresh IV on every call, so equal passwords give different ciphertext. The IV is
            // stored because Decrypt needs it.
            mAesCng.GenerateIV();

            // Prepare the resultant serializable DataContract instance
            TwoWayEncrypted ret = new TwoWayEncrypted()
            {
                IV = this.mAesCng.IV
            };

            using ICryptoTransform encrypter = this.mAesCng.CreateEncryptor(this.mKeyStore.Key, ret.IV);
            byte[] passBytes = Encoding.UTF8.GetBytes(passWord);

            using (MemoryStream ms = new MemoryStream())
            {
                using (CryptoStream cs = new CryptoStream(ms, encrypter, CryptoStreamMode.Write))
                {
                    cs.Write(passBytes, 0, passBytes.Length);
                    // Writes the final padded block. Reading ms before this would drop the last
                    // block.
                    cs.FlushFinalBlock();
                    ret.CipherText = ms.ToArray();
                }
            }
            return ret;
        }

        public bool Validate(string passWord, EncryptionDataContract meta)
        {
            Dus.Trace1("Validating password..");
            Dus.Assert(passWord != null,"Password cannot be null");

            // Invalid data decrypts to a random string rather than an empty one, so it cannot
            // match an empty password.
            return passWord.Equals(this.Decrypt(meta));
        }

        public string Decrypt(EncryptionDataContract meta)
        {
            TwoWayEncrypted twoWayMeta = meta as TwoWayEncrypted;
            Dus.Assert(twoWayMeta != null, "Invalid meta data format");

            string ret = String.Empty;

            using ICryptoTransform decrypter = this.mAesCng.CreateDecryptor(this.mKeyStore.Key, twoWayMeta.IV);

            // Well, we do not expect exceptional scenarios in these operations..
            // However, this function is also used in testcases to verify encrypt/decrypt operations
            // with random data..Hence error handling while decrypting is safeguarded.
            try
            {
                // Wrong key, wrong IV or bad padding throws here and is handled below.
                using (MemoryStream ms = new MemoryStream())
                {
                    using (CryptoStream cs = new CryptoStream(ms, decrypter, CryptoStreamMode.Write))
                    {
                        cs.Write(twoWayMeta.CipherText, 0, twoWayMeta.CipherText.Length);
                        cs.FlushFinalBlock();
                        ret = Encoding.UTF8.GetString(ms.ToArray());
                    }
                }
            }
            catch(Exception e)
            {
                Utils.Trace2("Invalid decryption data detected. Exception:" + e.Message);

                // Generate  a random string to retaing the old behavior..(any invalid crypted password prior was resulting 
                // in a randomstring of this kind..In the absence of which we will end up with empty password, locking with an 
                // empty password which ideally doesn't happen with invalid encrypted data )..
                ret = Utils.GenerateRndString();
            }

            return ret;
        }


    }
}

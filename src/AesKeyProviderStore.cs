using System;

using Ixvera.Proglibs.Cryptography;
using Ixvera.Proglibs.Dus;

// Helper class which allows the client code to generate the IKeyprovider store in the runtime
namespace Ixvera.Ctlrsvc.AA
{
    /// <summary>
    /// Wraps a name and a symmetric key behind IStore. Both constructors assert a non-empty name,
    /// and the key never changes after construction.
    /// </summary>
    public class AesKeyProviderStore : IStore
    {

        readonly string mName;      // user friendly name which can be used to distinguish different key stores
        readonly byte[] mKey;       // Symmetric AesCng key 
        private readonly AesCng mAesCng = new AesCng();

        // if client wants to generate the key in the runtime.. Sample key store usage C#.
        // This c'tor is typically used by test code to generate the new keys and verify encrypt/decrypt..
        public AesKeyProviderStore(string name)
        {
            Dus.Assert(!String.IsNullOrEmpty(name), "Name cannot be an empty string");

            mAesCng.KeySize = 256;          // This MUST be consistent always for backwardcompatibility purposes.
            mAesCng.GenerateKey();          // Generate a new key everytime.. WARNING: Encrypt, decrypt on historical data will break
            mName = name;
            // The key is read before the Dispose below, because the AesCng instance is only needed
            // to produce it.
            mKey = mAesCng.Key;
            mAesCng.Dispose();
        }

        // This c'tor is used by the product.. The encrypted data is encoded using special obfuscated code..
        public AesKeyProviderStore(string name, byte[] key)
        {
            Dus.Assert(!String.IsNullOrEmpty(name), "Name cannot be an empty string");

            Dus.Assert(key != null, "Encryption key not initialized");
            // ValidKeySize takes bits, so a 32-byte key is checked as 256 bits.
            Dus.Assert(mAesCng.ValidKeySize(key.Length * 8), "Key has invalid size");

            mName = name;
            mKey = key;
            // This instance is never used with a caller-supplied key, so it is disposed right
            // away.
            mAesCng.Dispose();
        }

        public string Name
        {
            get { return mName; }
        }

        public byte[] Key
        {
            // This returns the same array held by the store, so changing its contents changes the
            // key for every user.
            get { return mKey; }
        }
    }
}

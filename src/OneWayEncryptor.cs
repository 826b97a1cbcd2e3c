/*
 * Hashes passwords with salted PBKDF2 so they can be checked but not recovered. Encrypt picks a
 * random salt length and iteration count and stores them with the hash, and Validate rehashes with
 * those stored values.
 */
using System;
using System.Text;
using System.Linq;
using System.Security.Cryptography;

using Ixvera.Proglibs.Dus;
using Ixvera.Proglibs.Cryptography;

namespace Ixvera.Ctlrsvc.AA
{
    public class OneWayEncryptor : IEncryptor
    {


        // this encryptor is used as one way encryption.. root password generator etc. 
        // WARNING: OneWay.
        static readonly Tuple<Int32, Int32> SaltRange = new Tuple<int, int>(16, 48);
        /// <summary>
        /// Random.Next excludes its upper bound, so salts are 16 to 47 bytes long and iterations
        /// run from 4000 to 9999.
        /// </summary>
        static readonly Tuple<Int32, Int32> IterationRange = new Tuple<int, int>(4000, 10000);

        private readonly CryptDeriveKeyPBKDF2Cng mOneWayEncryptor = new CryptDeriveKeyPBKDF2Cng();
        private readonly RNGCng mRandomByteGenerator = new RNGCng();
        private readonly Random mRandomNumberGenerator = new Random();

        public EncryptionDataContract Encrypt(string password)
        {
            OneWayEncrypted ret = new OneWayEncrypted();

            ret.Salt = new byte[mRandomNumberGenerator.Next(SaltRange.Item1, SaltRange.Item2)];
            // The salt length comes from Random, but the salt contents come from the cryptographic
            // generator.
            mRandomByteGenerator.GetBytes(ret.Salt);
            ret.Iterations = mRandomNumberGenerator.Next(IterationRange.Item1, IterationRange.Item2);
            ret.Hash = mOneWayEncryptor.DerivedKey(password, ret.Salt, ret.Iterations);

            return ret;
        }

        public bool Validate(string plainTextPassword, EncryptionDataContract metaData)
        {
            OneWayEncrypted oneWayMetaData = metaData as OneWayEncrypted;
            Dus.Assert(oneWayMetaData != null, "Invalid meta data format");

            // Uses the salt and iterations from the stored blob, not fresh ones, so a matching
            // password reproduces the same hash.
            byte[] checkHash = mOneWayEncryptor.DerivedKey(plainTextPassword, oneWayMetaData.Salt, oneWayMetaData.Iterations);
            return oneWayMetaData.Hash.SequenceEqual(checkHash);
        }

        public string Decrypt(EncryptionDataContract meta)
        {
            Dus.FatalException(new NotImplementedException());
            throw new NotImplementedException();
        }

    }

}

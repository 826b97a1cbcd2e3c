/*
 * Implements the password handler interface by routing each call to a one-way or two-way encryptor
 * and converting results to and from XML blobs. Encrypt picks the encryptor by the caller's
 * EncryptionType. Decrypt and ValidatePassword deserialize the blob first and pick by the choice
 * type read from it. Both maps hold the same two encryptor instances, and the two-way one uses the
 * key store given to the constructor.
 */
using System;
using Ixvera.Proglibs.Dus;
using System.Collections.Generic;
using System.Security.Cryptography;

namespace Ixvera.Ctlrsvc.AA
{
    public sealed class PasswordHandler : Ixvera.IFace.Aai.IPasswordHandler
    {

        readonly IStore mKeyProviderStore;

        readonly IDictionary<Ixvera.IFace.Aai.EncryptionType, IEncryptor> mEncryptors = new Dictionary<Ixvera.IFace.Aai.EncryptionType, IEncryptor>();
        /// <summary>
        /// Keyed by the element name found in a blob, unlike mEncryptors, which is keyed by the
        /// caller's requested type; both maps point to the same objects.
        /// </summary>
        readonly IDictionary<EncryptionChoiceType, IEncryptor> mDecryptors = new Dictionary<EncryptionChoiceType, IEncryptor>();
        readonly PasswordBlobSerializer mSerializerProvider = new PasswordBlobSerializer();

        public PasswordHandler(IStore keyProviderStore)
        {
            Dus.Assert(keyProviderStore != null, "keyprovider store cannot be null");
            Dus.Trace1("--> Password handler c'tor with  key store:"+keyProviderStore.Name);

            this.mKeyProviderStore = keyProviderStore;
            this.mEncryptors.Add(Ixvera.IFace.Aai.EncryptionType.OneWay, new OneWayEncryptor());
            this.mEncryptors.Add(Ixvera.IFace.Aai.EncryptionType.TwoWay, new TwoWayEncryptor(this.mKeyProviderStore));
            
            // Reuses the instances from mEncryptors rather than creating new ones, so every
            // two-way call shares one AES object and key store.
            this.mDecryptors.Add(EncryptionChoiceType.OneWay, this.mEncryptors[Ixvera.IFace.Aai.EncryptionType.OneWay]);
            this.mDecryptors.Add(EncryptionChoiceType.TwoWay, this.mEncryptors[Ixvera.IFace.Aai.EncryptionType.TwoWay]);

            Dus.Assert(this.mEncryptors.Count == this.mDecryptors.Count, "Encryptors/Decryptors count must be equal.");
            Dus.Trace1("<-- Password handler c'tor with  key store:"+keyProviderStore.Name);
        }

        #region IPasswordHandler

        /// <summary>
        /// These are explicit interface implementations, so the methods are reachable only through
        /// an IPasswordHandler reference.
        /// </summary>
        string Ixvera.IFace.Aai.IPasswordHandler.Decrypt(string twoWayEncryptedPassword)
        {
            Dus.Trace2("Store:"+this.mKeyProviderStore.Name);

            // Null, empty or whitespace input returns an empty string without touching the
            // serializer.
            if (String.IsNullOrWhiteSpace(twoWayEncryptedPassword))
            {
                Dus.Trace2("Password is null/empty or whitespace");
                return "";
            }

            MainEncryptionContract metaData = this.mSerializerProvider.Deserialize(twoWayEncryptedPassword);
            Dus.Assert(this.mDecryptors.ContainsKey(metaData.Type), "Decryptor doesn't not exists.");
            // The serializer creates the Metadata object that matches the element name, so for a
            // TwoWay blob this cast yields a TwoWayEncrypted.
            var password = this.mDecryptors[metaData.Type].Decrypt(metaData.Metadata as EncryptionDataContract);
            Dus.Trace2("Decrypted: xxx");
            return password;
        }

        string Ixvera.IFace.Aai.IPasswordHandler.Encrypt(string plainTextPassword, Ixvera.IFace.Aai.EncryptionType encryptionType)
        {
            Dus.Trace2("Store:" + this.mKeyProviderStore.Name + "- encrypt: xxx");

            Dus.Assert(this.mEncryptors.ContainsKey(encryptionType), "Encryptor does not exists.");

            EncryptionDataContract result = this.mEncryptors[encryptionType].Encrypt(plainTextPassword);
            return this.mSerializerProvider.Serialize(result);
        }

        bool Ixvera.IFace.Aai.IPasswordHandler.ValidatePassword(string plainTextPassword, string encryptedPassword)
        {
            // A missing blob never validates: null, empty or whitespace input returns false.
            if (String.IsNullOrWhiteSpace(encryptedPassword))
            {
                Dus.Trace2("Password is null/empty or whitespace");
                return false;
            }

            Dus.Trace2("Validating password");

            MainEncryptionContract metaData = this.mSerializerProvider.Deserialize(encryptedPassword);
            Dus.Assert(this.mDecryptors.ContainsKey(metaData.Type), "Decryptor does not exists.");

            return this.mDecryptors[metaData.Type].Validate(plainTextPassword, metaData.Metadata as EncryptionDataContract);
        }

        Ixvera.IFace.Aai.EncryptionType Ixvera.IFace.Aai.IPasswordHandler.GetEncryptionType(string encryptedPassword)
        {
            if (String.IsNullOrWhiteSpace(encryptedPassword))
            {
                Dus.Trace2("Password is null/empty or whitespace");
                // An empty blob is reported as OneWay.
                return Ixvera.IFace.Aai.EncryptionType.OneWay;
            }

            MainEncryptionContract metaData = this.mSerializerProvider.Deserialize(encryptedPassword);


            // Converts by member name, so this works only while every EncryptionChoiceType name
            // also exists in EncryptionType; Enum.Parse throws otherwise.
            return (Ixvera.IFace.Aai.EncryptionType)Enum.Parse(typeof(Ixvera.IFace.Aai.EncryptionType), metaData.Type.ToString());
        }

        #endregion

    }
}

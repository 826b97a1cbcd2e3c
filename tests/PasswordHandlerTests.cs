/*
 * Checks PasswordHandler through its IPasswordHandler interface, and checks PasswordBlobSerializer
 * and the hex extension methods directly, with xUnit. The handler tests cover round trips of both
 * encryption kinds, salting, key sharing between stores, and how empty, malformed, one-way and
 * damaged blobs are answered. The other tests round-trip serialized contracts and hex strings.
 */
using System;
using System.Text.RegularExpressions;

using Ixvera.IFace.Aai;
using Xunit;

namespace Ixvera.Ctlrsvc.AA.Tests
{
    public class PasswordHandlerTests
    {
        /// <summary>
        /// The umlauts, euro sign and CJK characters make every round trip carry characters beyond
        /// ASCII.
        /// </summary>
        const string Password = "Pässwörd-€-密码";

        /// <summary>
        /// xUnit builds a new class instance for each test, so each test gets its own handler and
        /// ControllerStore.
        /// </summary>
        readonly IPasswordHandler mHandler = new PasswordHandler(new ControllerStore());

        [Fact]
        public void OneWayBlobValidatesOnlyItsPasswordAndIsSalted()
        {
            string blob = mHandler.Encrypt(Password, EncryptionType.OneWay);

            Assert.True(mHandler.ValidatePassword(Password, blob));
            Assert.False(mHandler.ValidatePassword(Password + "x", blob));
            Assert.Equal(EncryptionType.OneWay, mHandler.GetEncryptionType(blob));
            // Two encryptions of the same password must give different blobs, which is how salting
            // shows from outside.
            Assert.NotEqual(blob, mHandler.Encrypt(Password, EncryptionType.OneWay));
        }

        [Fact]
        public void TwoWayBlobDecryptsAndValidatesOnlyItsPassword()
        {
            string blob = mHandler.Encrypt(Password, EncryptionType.TwoWay);

            Assert.Equal(Password, mHandler.Decrypt(blob));
            Assert.True(mHandler.ValidatePassword(Password, blob));
            Assert.False(mHandler.ValidatePassword(Password + "x", blob));
            Assert.Equal(EncryptionType.TwoWay, mHandler.GetEncryptionType(blob));
        }

        [Fact]
        public void GivenKeyDecryptsInAnotherHandlerAndBadKeySizeIsRefused()
        {
            byte[] key = new byte[32];
            // The fixed seed gives the same key on every run, so the test repeats exactly.
            new Random(7).NextBytes(key);
            IPasswordHandler writer = new PasswordHandler(new ControllerStore(key));
            // The clone gives the reader equal key bytes in a separate array, so decryption rests
            // on equal key values, not on a shared array.
            IPasswordHandler reader = new PasswordHandler(new ControllerStore((byte[])key.Clone()));

            Assert.Equal(Password, reader.Decrypt(writer.Encrypt(Password, EncryptionType.TwoWay)));
            // A 20-byte key is refused with InvalidOperationException, while the 32-byte key above
            // is accepted.
            Assert.Throws<InvalidOperationException>(() => new ControllerStore(new byte[20]));
        }

        [Fact]
        public void IxveraStoreSharesOneGlobalKey()
        {
            // Neither store is given a key, yet the reader must decrypt the writer's blob.
            IPasswordHandler writer = new PasswordHandler(new IxveraStore());
            IPasswordHandler reader = new PasswordHandler(new IxveraStore());
            string blob = writer.Encrypt(Password, EncryptionType.TwoWay);

            Assert.Equal(Password, reader.Decrypt(blob));
            Assert.True(reader.ValidatePassword(Password, blob));
        }

        [Fact]
        public void BadBlobsFollowTheirErrorPaths()
        {
            // Empty and whitespace-only blobs get the same answers: Decrypt gives an empty string,
            // validation fails, and the type reads as OneWay.
            foreach (string empty in new[] { "", "  \t" })
            {
                Assert.Equal("", mHandler.Decrypt(empty));
                Assert.False(mHandler.ValidatePassword(Password, empty));
                Assert.Equal(EncryptionType.OneWay, mHandler.GetEncryptionType(empty));
            }

            // XML whose elements are never closed must throw InvalidOperationException rather than
            // yield a value.
            Assert.Throws<InvalidOperationException>(() => mHandler.Decrypt("<root><TwoWay version=\"1\">"));
            Assert.Throws<NotImplementedException>(() => mHandler.Decrypt(mHandler.Encrypt(Password, EncryptionType.OneWay)));
        }

        [Fact]
        public void DamagedCipherTextDecryptsToRandomHexString()
        {
            PasswordBlobSerializer serializer = new PasswordBlobSerializer();
            // For a two-way blob, the Metadata of the deserialized contract is a TwoWayEncrypted.
            TwoWayEncrypted meta = (TwoWayEncrypted)serializer.Deserialize(mHandler.Encrypt(Password, EncryptionType.TwoWay)).Metadata;
            // Drops the first element of the cipher text, so decryption has damaged input.
            meta.CipherText = meta.CipherText[1..];

            string decrypted = mHandler.Decrypt(serializer.Serialize(meta));

            // Damaged cipher text does not throw; Decrypt returns 52 uppercase hex digits.
            Assert.Matches(new Regex("^[0-9A-F]{52}$"), decrypted);
        }
    }

    public class BlobAndHexTests
    {
        [Fact]
        public void SerializerRoundTripsBothKinds()
        {
            PasswordBlobSerializer serializer = new PasswordBlobSerializer();
            // One contract of each kind, made by the encryptors directly rather than through the
            // handler.
            EncryptionDataContract[] contracts =
            {
                new OneWayEncryptor().Encrypt("secret"),
                new TwoWayEncryptor(new ControllerStore()).Encrypt("secret")
            };

            foreach (EncryptionDataContract contract in contracts)
            {
                MainEncryptionContract read = serializer.Deserialize(serializer.Serialize(contract));
                Assert.Equal(contract.Type, read.Type);
                // The deserialized metadata must compare equal to the contract that was
                // serialized.
                Assert.Equal(contract, read.Metadata);
            }
        }

        [Fact]
        public void HexStringsRoundTripPadOddLengthAndRefuseNonHex()
        {
            byte[] bytes = { 0x00, 0x7F, 0xA5, 0xFF };

            // Each byte gives two uppercase digits with a leading zero kept, so 0x00 becomes "00".
            Assert.Equal("007FA5FF", bytes.ToHexString());
            // Parsing accepts lower and upper case digits alike.
            Assert.Equal(bytes, "007fa5FF".ToByteArray());
            // An odd-length string is read as if it had a leading zero: "ABC" as "0ABC", giving
            // 0x0A and 0xBC.
            Assert.Equal(new byte[] { 0x0A, 0xBC }, "ABC".ToByteArray());
            // G is not a hex digit, so parsing throws InvalidOperationException.
            Assert.Throws<InvalidOperationException>(() => "12G4".ToByteArray());
        }
    }
}

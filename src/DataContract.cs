/*
 * Defines the XML shapes of stored password blobs. A OneWayEncrypted or TwoWayEncrypted result is
 * wrapped in MainEncryptionContract. Its Type field tells XmlSerializer which of the two element
 * names to write under the root, and on reading it is filled back from the element name found.
 * Each result carries a version attribute and compares by value, including its byte arrays.
 */
using System;
using System.Xml;
using System.Xml.Serialization;


namespace Ixvera.Ctlrsvc.AA
{
    /// <summary>
    /// Member names must match the OneWay/TwoWay element names used as choices in
    /// MainEncryptionContract, and PasswordHandler parses them by name into its EncryptionType.
    /// </summary>
    [XmlType(IncludeInSchema = false)]
    public enum EncryptionChoiceType
    {
        OneWay,
        TwoWay
    }


    /// <summary>
    /// Base class for all the encryptions/decryptions
    /// </summary>
    public abstract class EncryptionDataContract
    {
        /// <summary>
        /// Not serialized; set only through the typed constructor, so each subclass fixes it and a
        /// deserialized object gets it from its own constructor.
        /// </summary>
        [XmlIgnore]
        public readonly EncryptionChoiceType Type;

        [XmlAttribute("version")]
        public int Version = 1;

        public EncryptionDataContract()
        {
        }

        public EncryptionDataContract(EncryptionChoiceType type)
        {
            this.Type = type;
        }

    }



    /// <summary>
    /// All the encryption type goes inside this class..currently
    /// it allows only single choice element in the serialized output.
    /// </summary>
    [XmlRoot("root")]
    public class MainEncryptionContract
    {
        [XmlIgnore]
        public EncryptionChoiceType Type;

        /// <summary>
        /// XmlSerializer picks the element name from Type when writing and sets Type from the
        /// element it reads, so Type must match the object's class before serializing.
        /// </summary>
        [XmlChoiceIdentifier("Type")]
        [XmlElement("OneWay", typeof(OneWayEncrypted))]
        [XmlElement("TwoWay", typeof(TwoWayEncrypted))]
        public Object Metadata;
    }


    public class TwoWayEncrypted : EncryptionDataContract
    {
        /// <summary>
        /// IV for AES special property..
        /// </summary>
        [XmlElement(DataType = "hexBinary")]
        public byte[] IV;

        /// <summary>
        /// Cipher text (encrypted password)..
        /// </summary>
        [XmlElement(DataType = "hexBinary")]
        public byte[] CipherText;

        public TwoWayEncrypted()
            : base(EncryptionChoiceType.TwoWay)
        {
        }

        /// <summary>
        /// Value equality means the same Version and byte-for-byte equal IV and CipherText, where
        /// two null arrays count as equal; any object that is not a TwoWayEncrypted is unequal.
        /// </summary>
        public override bool Equals(object obj)
        {
            TwoWayEncrypted other = obj as TwoWayEncrypted;

            if (ReferenceEquals(other, this))
                return true;

            if (other == null)
                return false;

            if (this.Version != other.Version)
                return false;

            if (!Utils.AreArraysEqual(this.IV, other.IV))
                return false;

            if (!Utils.AreArraysEqual(this.CipherText, other.CipherText))
                return false;

            return true;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }


    public class OneWayEncrypted : EncryptionDataContract
    {
        /// <summary>
        /// Random salt values to make hash unique..
        /// </summary>
        [XmlElement(DataType = "hexBinary")]
        public byte[] Salt;

        /// <summary>
        /// Hash algo iterations..
        /// </summary>
        public Int32 Iterations;

        /// <summary>
        /// Hashed password 
        /// </summary>
        [XmlElement(DataType = "hexBinary")]
        public byte[] Hash;

        public OneWayEncrypted()
            : base(EncryptionChoiceType.OneWay)
        {
        }

        public override bool Equals(object obj)
        {
            OneWayEncrypted other = obj as OneWayEncrypted;

            if (ReferenceEquals(other, this))
                return true;

            if (other == null)
                return false;

            // Iterations is compared along with Version because the same password and salt hashed
            // with another iteration count gives a different hash.
            if (this.Version != other.Version ||
                this.Iterations != other.Iterations)
                return false;

            if (!Utils.AreArraysEqual(this.Salt, other.Salt))
                return false;

            if (!Utils.AreArraysEqual(this.Hash, other.Hash))
                return false;

            return true;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}

using System;
using System.IO;
using System.Xml;
using System.Xml.Serialization;

using Ixvera.Proglibs.Dus;
using Ixvera.Proglibs.Cryptography;

namespace Ixvera.Ctlrsvc.AA
{
    /// <summary>
    /// Read write serialized blob to and from Buffer
    /// </summary>
    public class PasswordBlobSerializer
    {
        readonly XmlSerializerNamespaces mNoNameSpace;
        readonly XmlWriterSettings mWriterSettings = new XmlWriterSettings();
        readonly XmlReaderSettings mReaderSettings = new  XmlReaderSettings();
        readonly XmlSerializer mSerializer = new XmlSerializer(typeof(MainEncryptionContract));

        public  PasswordBlobSerializer()
        {
            // No XML declaration and no indentation, so the blob comes out as a single line.
            mWriterSettings.OmitXmlDeclaration = true;
            mWriterSettings.Indent = false;


            // Passing an explicit namespace set stops the serializer from adding its default xsi
            // and xsd declarations.
            mNoNameSpace = new XmlSerializerNamespaces();
            mNoNameSpace.Add("", "urn:Abracadabra");
        }

        public MainEncryptionContract Deserialize(string blob)
        {
            MainEncryptionContract mainEncryption = null;

            using (XmlReader r = XmlReader.Create(new StringReader(blob)))
            {

                // Parse and type errors are sent to Dus.Fatal instead of reaching the caller. A
                // null result is also asserted against.
                try
                {
                    mainEncryption = (MainEncryptionContract)this.mSerializer.Deserialize(r);
                    Dus.Assert(mainEncryption != null,"Invalid format");
                }
                catch(Exception e)
                {
                    Dus.Fatal("Exception decoding password. " + e);
                }
            }

            return mainEncryption;
        }

        /// <summary>
        /// Wraps the contract in MainEncryptionContract so that the output root is &lt;root&gt;,
        /// with a OneWay or TwoWay child chosen by data.Type.
        /// </summary>
        public string Serialize(EncryptionDataContract data)
        {
            Dus.Assert(data != null,"blob not initialized");

            // Set the Xmlns attribute to empty string to avoid namespace addition during serialization..
            // Make the parent xml element non xml root element. <root>. Contained  property should be wrapped as <choice> element
            string ret = String.Empty;

            // Add this crap to the main contract so that
            // 1. Serializer will produce a nicer <root> tag instead of OneWay/TwoWay
            // 2. Invoke choice property for the instances

            MainEncryptionContract mainEncryption = new MainEncryptionContract()
            {
                Metadata = data,
                Type = data.Type
            };

            // Serializer will automatically write this to IO device
            using (StringWriter sw = new StringWriter())
            {
                using (XmlWriter w = XmlWriter.Create(sw, this.mWriterSettings))
                {
                    try
                    {
                        // The string is read only after a successful Serialize. If
                        // Dus.FatalException returns, the result stays empty.
                        this.mSerializer.Serialize(w, mainEncryption, this.mNoNameSpace);
                        ret = sw.ToString();
                    }
                    catch(Exception e)
                    {
                        Dus.FatalException(e);
                    }
                }
            }
            return ret;
        }


    }
}

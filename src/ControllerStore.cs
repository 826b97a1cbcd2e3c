/*
 * Pins the store name on AesKeyProviderStore; the parameterless form generates a new key, the
 * other keeps the given one.
 */
using System.Security.Cryptography;
using Ixvera.Proglibs.Dus;
using Ixvera.Proglibs.Cryptography;


namespace Ixvera.Ctlrsvc.AA
{
    public class ControllerStore : AesKeyProviderStore
    {
        public ControllerStore() 
            : base("Aes Controller Key Store")
        {
        }

        public ControllerStore(byte[] pKey) 
            : base("Aes Controller Key Store", pKey)
        {
        }
    }
}

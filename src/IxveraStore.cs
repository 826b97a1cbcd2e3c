/*
 * Loads the key from the native library once, asking first for its size and then for its bytes,
 * and gives that same array to every instance.
 */
using Ixvera.Proglibs.Dus;

namespace Ixvera.Ctlrsvc.AA
{
    public class IxveraStore : AesKeyProviderStore
    {

        private static readonly byte[] mCodeKey;

        static IxveraStore()
        {
            int size;
            // Initialize the key..
            IxveraSecrecyStore.GetCodeKeySize(out size);
            mCodeKey = new byte[size];
            IxveraSecrecyStore.GetCodeKey(mCodeKey,out size);
        }

        public IxveraStore() : base ("Ixvera global key store", mCodeKey)
        {
        }
    }
}

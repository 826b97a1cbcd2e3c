using Ixvera.Proglibs.Dus;

namespace Ixvera.Ctlrsvc.AA
{
    public class IxveraStore : AesKeyProviderStore
    {

        private static readonly byte[] mTmpKey;

        static IxveraStore()
        {
            int size;
            // Initialize the key..
            IxveraSecrecyStore.GetCodeKeySize(out size);
            mTmpKey = new byte[size];
            IxveraSecrecyStore.GetCodeKey(mTmpKey,out size);
        }

        public IxveraStore() : base ("Ixvera global key store", mTmpKey)
        {
        }
    }
}

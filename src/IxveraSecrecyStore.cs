using System.Security;
using System.Runtime.InteropServices;
using System.Runtime.ConstrainedExecution;

namespace Ixvera.Ctlrsvc.AA
{
    /// <summary>
    /// Ixvera crypto toolkit..
    /// </summary>
    public static class IxveraSecrecyStore
    {
        /// <summary>
        /// Get obfuscated key size..
        /// </summary>
        /// <param name="size">obfuscated key size</param>
        [DllImport("CryptoGraphy.IxveraStore.dll", CallingConvention = CallingConvention.Cdecl)]
        [SecurityCritical]
        public static extern int GetCodeKeySize(out int size);

        /// <summary>
        /// Native cdecl exports. Call GetCodeKeySize first so the buffer passed here has the length
        /// the library expects.
        /// </summary>
        [DllImport("CryptoGraphy.IxveraStore.dll", CallingConvention = CallingConvention.Cdecl)]
        [SecurityCritical]
        public static extern int GetCodeKey(byte[] buffer, out int size);

    }

}

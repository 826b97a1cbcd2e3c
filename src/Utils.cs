/*
 * Provides tracing to both Dus and System.Diagnostics, null-aware byte array comparison and random
 * hex strings.
 */
using System.Linq;
using System.Security.Cryptography;

using System.Runtime.CompilerServices;

using Ixvera.Proglibs.Dus;
using Ixvera.Proglibs.Cryptography;

using Diag = System.Diagnostics;
using System;
using System.Security;

namespace Ixvera.Ctlrsvc.AA
{
    /// <summary>
    /// Utility functions..
    /// </summary>
    public class Utils
    {
        /// <summary>
        /// Shared by all calls to GenerateRndString.
        /// </summary>
        private static RNGCng mRandomByteGenerator = new RNGCng();

        /// <summary>
        /// Caller attributes fill in the file, line and member at each call site, so callers pass
        /// only the message.
        /// </summary>
        public static void Trace2(string msg,
                                  [CallerFilePath] string file = "",
                                  [CallerLineNumber] int line = 0,
                                  [CallerMemberName] string member = "")
        {
            Dus.Trace2(msg, Defines.ModuleName, file, line, member);

            Diag.Trace.WriteLine(msg);
        }

        /// <summary>
        /// The same reference or both null gives true; exactly one null gives false; otherwise the
        /// contents are compared element by element.
        /// </summary>
        public static bool AreArraysEqual(byte[] x, byte[] y)
        {
            if (ReferenceEquals(x, y))
                return true;

            if (x != null && y != null)
            {
                if (!x.SequenceEqual(y))
                    return false;
            }
            else if (x != y)
            {
                return false;
            }

            return true;
        }

        public static string GenerateRndString()
        {
            // We use the same length of the randomly generated string and raw random array
            const Int32 rndlen = 26;

            byte[] rnd = new byte[rndlen];

            mRandomByteGenerator.GetBytes(rnd);

            // 26 random bytes become a 52-character uppercase hex string.
            return rnd.ToHexString();
        }
    }
}

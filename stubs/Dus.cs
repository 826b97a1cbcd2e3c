// Stand-in for the maker's Ixvera.Proglibs.Dus library, which is not to be had:
// only the checks and tracing that src/ calls.
using System;
using System.Diagnostics;
using System.Runtime.ExceptionServices;

namespace Ixvera.Proglibs.Dus
{
    public static class Dus
    {
        public static void Assert(bool condition, string message)
        {
            if (!condition)
            {
                throw new InvalidOperationException(message);
            }
        }

        public static void Fatal(string message)
        {
            throw new InvalidOperationException(message);
        }

        public static void FatalException(Exception exception)
        {
            ExceptionDispatchInfo.Throw(exception);
        }

        public static void Trace1(string message)
        {
            Trace.WriteLine(message);
        }

        public static void Trace2(string message)
        {
            Trace.WriteLine(message);
        }

        public static void Trace2(string message, string module, string file, int line, string member)
        {
            Trace.WriteLine(String.Format("{0} {1}({2}) {3}: {4}", module, file, line, member, message));
        }
    }
}

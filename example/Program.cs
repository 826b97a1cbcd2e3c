/*
 * Encrypts one command-line password both one-way and two-way through a PasswordHandler backed by
 * an IxveraStore, and prints each blob with the type the handler reads back from it and whether
 * the password validates against it. It then prints the two-way blob decrypted, and exits with 1
 * and a usage line on standard error unless exactly one argument is given.
 */
using System;

using Ixvera.IFace.Aai;

// The library's one short example: dotnet run --project example -- <password>
namespace Ixvera.Ctlrsvc.AA.Example
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            if (args.Length != 1)
            {
                Console.Error.WriteLine("usage: dotnet run --project example -- <password>");
                return 1;
            }

            string password = args[0];
            IPasswordHandler handler = new PasswordHandler(new IxveraStore());

            string oneWayBlob = handler.Encrypt(password, EncryptionType.OneWay);
            string twoWayBlob = handler.Encrypt(password, EncryptionType.TwoWay);
            foreach (string blob in new[] { oneWayBlob, twoWayBlob })
            {
                Console.WriteLine("Blob:      " + blob);
                Console.WriteLine("Type:      " + handler.GetEncryptionType(blob));
                Console.WriteLine("Validates: " + handler.ValidatePassword(password, blob));
            }

            // Only the two-way blob is decrypted, since the tests expect Decrypt of a one-way blob
            // to throw NotImplementedException.
            Console.WriteLine("Decrypted: " + handler.Decrypt(twoWayBlob));
            return 0;
        }
    }
}

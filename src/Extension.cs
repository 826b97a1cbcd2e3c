/*
 * Converts between byte arrays and uppercase hexadecimal text, and forwards array comparison to
 * Utils.
 */
namespace Ixvera.Ctlrsvc.AA
{
    using System;

    using Ixvera.Proglibs.Dus;

    public static class Extension
    {
        private static readonly string CharData = "0123456789ABCDEF";
        private static readonly int[] HexData = new int[] { 0, 1, 2, 3, 4, 5, 6, 7, 8, 9, 0, 0, 0, 0, 0, 0, 0, 10, 11, 12, 13, 14, 15 };
        private static readonly Int32 HexDataLength = HexData.Length;

        public static string ToHexString(this byte[] bytes)
        {
            char[] arr = new char[bytes.Length << 1];
            for (int i = 0; i < bytes.Length; i++)
            {
                // Writes the high nibble first: byte 0xAB gives CharData[10]='A' then
                // CharData[11]='B', so the output is always twice the input length.
                arr[i * 2] = CharData[bytes[i] >> 4];
                arr[(i * 2) + 1] = CharData[bytes[i] & 0x0F];
            }
            return new string(arr);
        }

        public static byte[] ToByteArray(this string hex)
        {
            // Odd-length input gets a leading zero, so "ABC" becomes "0ABC" and yields two bytes;
            // lowercase input is accepted because it is uppercased.
            string evenLenStr = ((hex.Length & 1) != 0) ? "0" + hex.ToUpper() : hex.ToUpper();
            byte[] bytes = new byte[evenLenStr.Length >> 1];

            for (int i = 0, j = 0; i < evenLenStr.Length; i += 2, j++)
            {
                // Each character becomes an offset from '0' that indexes HexData; offsets outside
                // the table are reported through Dus.Assert.
                int val1 = evenLenStr[i] - '0';
                int val2 = evenLenStr[i + 1] - '0';

                Dus.Assert(0 <= val1 && val1 < HexDataLength && 0 <= val2 && val2 < HexDataLength,
                    "Invalid hexa string detected:" + hex);
                    
                bytes[j] = (byte)((HexData[val1] << 4) | HexData[val2]);
            }
            return bytes;
        }


        public static bool AreArraysEqual(this byte[] obj, byte[] data)
        {
            return Utils.AreArraysEqual(obj, data);
        }
    }
}

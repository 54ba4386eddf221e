/*
 * Byte and string conversions, configuration-flag tests, and signature and cipher helpers used by
 * the other helpers, all static and stateless. Hex text moves in and out of byte arrays through
 * HexStringToByteArray and ByteArrayToHexString, and TLVDataHelper builds its manufacturer header
 * with the former. The two signature methods convert between a 64-byte r-then-s form and a
 * DER-style SEQUENCE of two INTEGERs, and for 64-byte input one undoes the other. Several methods
 * also write to the console.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.NetworkInformation;
using System.Security.Cryptography;
using System.Text;

namespace alraVo.Common
{
    public static class CommonHelper
    {
        /// <summary>
        /// Appends two uppercase hex digits per byte, then lowercases the whole string, so {0x0A,
        /// 0xFF} gives "0aff"; an empty array gives an empty string.
        /// </summary>
        public static string ByteArrayToHexString(byte[] bytes)
        {
            string p = "";
            for (int i = 0; i < bytes.Length; i++)
            {
                p += bytes[i].ToString("X2");
            }
            return p.ToLower();
        }

        /// <summary>
        /// Each configuration test masks configType; this one is true when bit 28 is set, whatever
        /// the other bits hold.
        /// </summary>
        public static bool IsConfigTypeOpenDoorCredential(int configType)
        {
            return ((configType & 0x10000000) == (int)0x10000000);
        }

        public static bool IsConfigReaderTypeQuad(int configType)
        {

            return ((configType & 0x8000000) == (int)0x8000000);
        }

        public static bool IsConfigReaderTypeOSDP_V7(int configType)
        {
            return ((configType & (int)0x4000000) == (int)0x4000000);
        }

        /// <summary>
        /// Needs both bits 26 and 27 set, so any value that passes this test also passes the Quad
        /// and OSDP_V7 tests.
        /// </summary>
        public static bool IsConfigReaderTypeOverlay(int configType)
        {
            return ((configType & 0xC000000) == (int)0xC000000);

        }
        public static bool IsAppleReader(int configType)
        {
            return ((configType & 0x800000) == (int)0x800000);
        }

        /// <summary>
        /// True only when bits 26 through 30 are all clear, so none of the open-door, Quad or
        /// OSDP_V7 bits nor bits 29 and 30 are set; the Apple bit 23 is not checked.
        /// </summary>
        public static bool IsDefaultPKOCReader(int configType)
        {

            return ((configType & 0x7C000000) == 0x0);
        }


        /// <summary>
        /// Decodes two characters per byte, high digit first, and accepts either letter case.
        /// </summary>
        public static byte[] HexStringToByteArray(string s)
        {
            var len = s.Length;
            if (len % 2 == 1) //i.e Odd Number
            {

                // An odd-length string gets a leading zero, so "abc" becomes "0abc" and decodes to
                // {0x0A, 0xBC}.
                s = "0" + s;
            }
            len = s.Length;
            var data = new byte[len / 2];
            for (int i = 0; i < len; i += 2)
            {
                ushort a, b;
                try
                {
                    // Parsing the first digit followed by "0" gives the high nibble times 16, and
                    // parsing "0" before the second digit gives the low nibble; their sum is the
                    // byte.
                    a = (ushort)(Convert.ToInt32(s[i].ToString() + "0", 16));
                    b = (ushort)(Convert.ToInt32("0" + s[i + 1].ToString(), 16));

                }
                catch (Exception)
                {
                    // A pair with a non-hex character is skipped and leaves that byte as zero
                    // instead of throwing, so "0x1A" decodes to {0x00, 0x1A}.
                    continue;
                }
                data[i / 2] = (byte)(a + b);
            }
            return data;
        }

        /// <summary>
        /// Returns a new array holding first followed by second; neither input is changed.
        /// </summary>
        public static byte[] Combine(byte[] first, byte[] second)
        {
            byte[] ret = new byte[first.Length + second.Length];
            Buffer.BlockCopy(first, 0, ret, 0, first.Length);
            Buffer.BlockCopy(second, 0, ret, first.Length, second.Length);
            return ret;
        }

        /// <summary>
        /// Strips only a lowercase "0x" prefix and echoes the remainder to the console; null, blank
        /// or unprefixed input comes back as given.
        /// </summary>
        public static string RemoveExtraCharacterFromString(string s)
        {
            if (!String.IsNullOrWhiteSpace(s)
              && s.StartsWith("0x"))
            {
                s = s.Substring(2, s.Length - 2);
                Console.WriteLine(s);
            }
            return s;
        }

        /// <summary>
        /// XORs the two arrays byte by byte into a new array; the lengths must be equal, otherwise
        /// an ArgumentException is thrown.
        /// </summary>
        public static byte[] ExclusiveOR(byte[] arr1, byte[] arr2)
        {
            byte[] result;
            if (arr1.Length == arr2.Length)
            {
                result = new byte[arr1.Length];
                for (int i = 0; i < arr1.Length; i++)
                {
                    result[i] = (byte)(arr1[i] ^ arr2[i]);
                }
                return result;
            }
            else
            {
                throw new ArgumentException("arr1 and arr2 are not the same length");
            }
        }

        /// <summary>
        /// Fills 16 bytes from the platform's cryptographic random generator.
        /// </summary>
        public static byte[] CreateInitialNonce()
        {
            var rnd = RandomNumberGenerator.Create();
            Byte[] b = new Byte[16];
            rnd.GetBytes(b);
            Console.WriteLine(b);
            return b;
        }

        /// <summary>
        /// Null or empty input is returned as is; the output uses uppercase digits, unlike
        /// ByteArrayToHexString.
        /// </summary>
        public static string BinaryStringToHexString(string binary)
        {
            if (string.IsNullOrEmpty(binary))
                return binary;

            StringBuilder result = new StringBuilder(binary.Length / 8 + 1);

            // Left-padding with zeros keeps the numeric value, so "101" becomes "00000101" and
            // yields "05"; any character other than 0 or 1 makes Convert.ToByte throw.
            int mod4Len = binary.Length % 8;
            if (mod4Len != 0)
            {
                // pad to length multiple of 8
                binary = binary.PadLeft(((binary.Length / 8) + 1) * 8, '0');
            }

            for (int i = 0; i < binary.Length; i += 8)
            {
                string eightBits = binary.Substring(i, 8);
                result.AppendFormat("{0:X2}", Convert.ToByte(eightBits, 2));
            }

            return result.ToString();
        }

        /// <summary>
        /// Converts a DER-style signature laid out as 0x30, len, 0x02, rLen, r, 0x02, sLen, s into
        /// 32 bytes of r followed by 32 bytes of s. Input of exactly 64 bytes is treated as already
        /// converted. Every length is read as a single byte.
        /// </summary>
        public static byte[] RemoveASNHeaderFromSignature(byte[] signature)
        {
            if (signature.Length == 64)
                return signature;

            byte[] modifiedSignature = new byte[64];
            int indexOfFirstOctet = signature[3];
            byte[] firstOctet = new byte[32];
            // A 33-byte r carries a leading 0x00 sign byte, so copying starts one byte later and
            // takes 32 bytes. A shorter r is right-aligned: rLen 31 starts at index 4 and lands at
            // offset 1, leaving one zero byte in front.
            int actualDataBeginIndex = indexOfFirstOctet <= 32 ? 4 : 5;
            int firstByteStartIndex = indexOfFirstOctet < 32 ? 32 - indexOfFirstOctet : 0;
            int copyByteSize = indexOfFirstOctet > 32 ? 32 : indexOfFirstOctet;
            Array.Copy(signature, actualDataBeginIndex, firstOctet, firstByteStartIndex, copyByteSize);

            // The s length sits after the 4 header bytes, the rLen bytes of r and the 0x02 tag, so
            // it is at index 5 + rLen; for rLen 32 that is index 37.
            int lengthOfSecondOctet = signature[3 + indexOfFirstOctet + 2];
            byte[] secondOctet = new byte[32];
            int secondOctactualDataBeginIndex = lengthOfSecondOctet <= 32 ? (3 + indexOfFirstOctet + 2) + 1 : (3 + indexOfFirstOctet + 2) + 1 + 1;
            int secondByteStartIndex = lengthOfSecondOctet < 32 ? 32 - lengthOfSecondOctet : 0;
            int secondCopyByteSize = lengthOfSecondOctet > 32 ? 32 : lengthOfSecondOctet;
            Array.Copy(signature, secondOctactualDataBeginIndex, secondOctet, secondByteStartIndex, secondCopyByteSize);
            Array.Copy(firstOctet, 0, modifiedSignature, 0, firstOctet.Length);
            Array.Copy(secondOctet, 0, modifiedSignature, firstOctet.Length, secondOctet.Length);
            return modifiedSignature;
        }

        /// <summary>
        /// Reverse of RemoveASNHeaderFromSignature. Input longer than 64 bytes is returned
        /// unchanged; otherwise the first 32 bytes are r and the next 32 are s, and fewer than 64
        /// bytes makes Array.Copy throw.
        /// </summary>
        public static byte[] AddASNHeaderInSignature(byte[] signature)
        {
            if (signature.Length > 64)
            {
                return signature;
            }
            byte[] firstOctet = new byte[32];
            byte[] secondOctet = new byte[32];
            Array.Copy(signature, 0, firstOctet, 0, 32);
            Array.Copy(signature, 32, secondOctet, 0, 32);

            byte firstByte = firstOctet[0];
            byte secondByte = secondOctet[0];

            // A half whose first byte has its top bit set gets a 0x00 prefix so the INTEGER reads
            // as positive, which makes its length 33.
            int firstOctetLength = firstByte > 127 ? 33 : 32;
            int secondOctetLength = secondByte > 127 ? 33 : 32;

            // The sequence content counts two tag bytes, two length bytes and both integers; when
            // both halves are padded, the content length is 70 and the array is 72 bytes.
            int totalLength = 4 + firstOctetLength + secondOctetLength;

            byte[] modifiedSignature = new byte[6 + firstOctetLength + secondOctetLength];
            modifiedSignature[0] = 0x30;
            modifiedSignature[1] = (byte)(totalLength);
            modifiedSignature[2] = 0x02;
            modifiedSignature[3] = (byte)firstOctetLength;
            if (firstOctetLength == 33)
            {
                modifiedSignature[4] = 0x00;
            }
            Array.Copy(firstOctet, 0, modifiedSignature, firstOctetLength == 32 ? 4 : 5, 32);
            modifiedSignature[4 + firstOctetLength] = 0x02;
            modifiedSignature[4 + firstOctetLength + 1] = (byte)(secondOctetLength);
            if (secondOctetLength == 33)
            {
                modifiedSignature[4 + firstOctetLength + 1 + 1] = 0x00;
            }

            // s starts after r's tag, r's length, the optional zero and r's 32 bytes, at 6 +
            // firstOctetLength, and one byte further when s itself is padded.
            Array.Copy(secondOctet, 0, modifiedSignature, secondOctetLength == 32 ? (4 + firstOctetLength + 1 + 1) : (4 + firstOctetLength + 1 + 1 + 1), 32);

            return modifiedSignature;
        }

        /// <summary>
        /// Uses AES with a 256-bit key size in CBC mode; the IV is 16 zero bytes, so the output
        /// depends only on the key and the data.
        /// </summary>
        public static byte[] AESEncrypt(byte[] dataToBeEncrypted, byte[] secretkey)
        {
            RijndaelManaged cipher = new RijndaelManaged();
            cipher.KeySize = 256;
            cipher.BlockSize = 128;
            cipher.Mode = CipherMode.CBC;
            cipher.IV = new byte[16];//16 bytes IV
            cipher.Key = secretkey;
            // Zero padding extends the data to a multiple of 16 bytes, so after decryption
            // trailing zero bytes of the plaintext cannot be told apart from padding.
            cipher.Padding = PaddingMode.Zeros;
            var dataToBeEncryptedByteArray = dataToBeEncrypted;
            return cipher.CreateEncryptor().TransformFinalBlock(dataToBeEncryptedByteArray, 0, (dataToBeEncryptedByteArray.Length));
        }

        /// <summary>
        /// Returns the enum's member names, not its values, in the order Enum.GetNames gives them;
        /// a non-enum type throws an ArgumentException.
        /// </summary>
        public static List<string> GetValues(Type enumType)
        {
            if (!typeof(Enum).IsAssignableFrom(enumType))
            {
                throw new ArgumentException("enumType should describe enum");
            }
            Array values = Enum.GetNames(enumType);
            return values.Cast<string>().ToList();
        }
    }
}

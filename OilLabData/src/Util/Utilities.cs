/*
 * Static helpers used across the application: Windows path splitting, "$" placeholder
 * substitution, mapping a severity number to a display level that depends on
 * OilLabData.gblInfo.cb3Color, a digits-and-dots numeric test, and DES encryption of one line of
 * text. Encrypt and Decrypt both build their algorithm through getkey, so they share the same
 * fixed key and IV. ByteArrayToString writes the trailing-comma format that StringToByteArray
 * reads back.
 */
using System;
using System.Text;
using System.IO;
using System.Security.Cryptography;

namespace Util
{
    public class Utilities
    {
        public const string Pipe = "|";

        public Utilities()
        {
        }

        /// <summary>
        /// Scans backward for the last backslash. For "C:\d\a.b.txt" it gives FilePath "C:\d\",
        /// FileNameType "a.b.txt", FileName "a" and FileType "b.txt". Without a backslash, all four
        /// outputs stay empty.
        /// </summary>
        public static void SplitPath(string FileSpec, out string FilePath, out string FileNameType,
            out string FileName, out string FileType)
        {
            int L;
            int nPathLength;

            FilePath = "";
            FileNameType = "";
            FileName = "";
            FileType = "";
            nPathLength = FileSpec.Length - 1;
            for (L = nPathLength; L > -1; L--)
            {
                if (FileSpec.Substring(L, 1) == "\\")
                {
                    FilePath = FileSpec.Substring(0, L + 1);
                    FileNameType = FileSpec.Substring(L + 1);
                    int dp;
                    dp = FileNameType.IndexOf(".", 0);
                    if (dp >= 0)
                    {
                        FileName = FileNameType.Substring(0, dp);
                        FileType = FileNameType.Substring(dp + 1);
                    }
                    else
                    {
                        FileName = "";
                        FileType = "";
                    }
                    break;
                }
            }
        }

        /// <summary>
        /// Replaces each "$" with the next pipe-separated token. Prompt "$ of $" with tokens "3|5"
        /// gives "3 of 5". When the tokens run out, the last one repeats, so tokens "3" gives "3 of
        /// 3".
        /// </summary>
        public static string ReplaceTokens(string Prompt, string tokens)
        {
            string token;
            int DelPos, ind;
            ind = 0;
            while (true)
            {
                ind = Prompt.IndexOf("$", ind);
                if (ind < 0) break;
                DelPos = tokens.IndexOf(Pipe);
                if (DelPos >= 0)
                {
                    token = tokens.Substring(0, DelPos);
                    tokens = tokens.Substring(DelPos + 1);
                }
                else
                {
                    token = tokens;
                }
                Prompt = Prompt.Substring(0, ind) + token + Prompt.Substring(ind + 1);
                // Skipping past the inserted token keeps a "$" inside a token from being replaced
                // again.
                ind += token.Length;
            }
            return Prompt;
        }

        /// <summary>
        /// Negative severity maps to 0, zero maps to 1, 21–40 maps to 3 and 71 or more maps to 5.
        /// For 1–20 and 41–70 the result depends on cb3Color: 10 gives 3 or 2, and 50 gives 5 or 4.
        /// </summary>
        public static int GetLevel(int Severity)
        {
            if (Severity < 0)
            {
                return 0;
            } else if (Severity == 0) {
                return 1;
            } else if (Severity >= 1 && Severity <= 20) {
                if (OilLabData.gblInfo.cb3Color == true)
                {
                    return 3;
                } else return 2;
            } else if (Severity >= 21 && Severity <= 40) {
                return 3;
            } else if (Severity >= 41 && Severity <= 70) {
                if (OilLabData.gblInfo.cb3Color == true)
                {
                    return 5;
                } else return 4;
            } else if (Severity >= 71) {
                return 5;
            } else return 5;
        }

        /// <summary>
        /// An empty string is false. A minus sign, comma or space makes the result false, but
        /// repeated dots pass, so "1.2.3" is true. Char.IsDigit also accepts non-ASCII decimal
        /// digits.
        /// </summary>
        public static bool IsNumeric(string Val)
        {
            if (Val.Length == 0) return false;
            char[] ch = Val.ToCharArray();
            foreach (char i in ch)
            {
                if (!Char.IsDigit(i) && (i != '.')) return false;
            }
            return true;
        }

        /// <summary>
        /// The key comes from the UTF-8 bytes of a fixed string, and the IV reuses the key. DES
        /// needs exactly 8 key bytes, so the string must encode to 8 bytes or the Key setter
        /// throws.
        /// </summary>
        public static SymmetricAlgorithm getkey()
        {
            DESCryptoServiceProvider des;
            UTF8Encoding utf8;

            des = new DESCryptoServiceProvider();
            utf8 = new UTF8Encoding();
            des.Key = utf8.GetBytes("CHANGEME");
            des.IV = des.Key;
            return des;
        }

        public static byte[] Encrypt(string PlainText)
        {
            byte[] CypherText;
            SymmetricAlgorithm des;
            MemoryStream msEncrypt;
            CryptoStream csEncrypt;
            StreamWriter swEncrypt;

            des = getkey();
            msEncrypt = new MemoryStream();
            csEncrypt = new CryptoStream(msEncrypt, des.CreateEncryptor(),
                CryptoStreamMode.Write);
            swEncrypt = new StreamWriter(csEncrypt);

            // WriteLine appends a newline, and Decrypt reads a single line, so a round trip
            // returns the text without it. Anything after a line break inside PlainText is not
            // returned by Decrypt.
            swEncrypt.WriteLine(PlainText);
            // Closing the writer flushes its text and, through the CryptoStream, writes the final
            // padded block. MemoryStream.ToArray still returns the bytes after the stream is
            // closed.
            swEncrypt.Close();
            csEncrypt.Close();
            CypherText = msEncrypt.ToArray();
            msEncrypt.Close();

            return CypherText;
        }

        public static string Decrypt(byte[] CypherText)
        {
            SymmetricAlgorithm des;
            MemoryStream msDecrypt;
            CryptoStream csDecrypt;
            StreamReader srDecrypt;
            string PlainText;

            des = getkey();
            msDecrypt = new MemoryStream(CypherText);
            csDecrypt = new CryptoStream(msDecrypt, des.CreateDecryptor(),
                CryptoStreamMode.Read);
            srDecrypt = new StreamReader(csDecrypt);

            PlainText = srDecrypt.ReadLine();
            srDecrypt.Close();
            csDecrypt.Close();
            msDecrypt.Close();

            return PlainText;
        }

        /// <summary>
        /// Writes each byte in decimal followed by a comma, so {1, 200} becomes "1,200,". An empty
        /// array gives "".
        /// </summary>
        public static string ByteArrayToString(byte[] bytearray)
        {
            string str;
            int I;

            str = "";
            for (I = 0; I < bytearray.Length; I++)
            {
                str = str + System.Convert.ToString(bytearray[I]) + ",";
            }

            return str;
        }

        /// <summary>
        /// The last split field is always skipped because it is the empty piece after the trailing
        /// comma. "1,200," gives {1, 200}, and "" gives an empty array.
        /// </summary>
        public static byte[] StringToByteArray(string str)
        {
            string[] fields = null;
            string separator = ",";
            fields = str.Split(separator.ToCharArray());
            byte[] bytearray = new byte[fields.Length -1];

            for (int loopcount = 0;loopcount < fields.Length - 1;loopcount++)
            {
                bytearray[loopcount] = System.Convert.ToByte(fields[loopcount]);    
            }

            return bytearray;
        }

    }
}

/*
 * Reverses a position-based byte shift on arrays and strings, and turns encoded language bytes
 * into text. The string path reloads the shared dictionary held in GlobalFunction when the
 * language or font changes, then expands two-byte dictionary references through
 * GlobalFunction.dictindex and dictcontent. Each method swallows exceptions and returns whatever
 * it had produced by then.
 */
using System;
using Microsoft.VisualBasic;

namespace DallaRa
{
    public class Compression
    {

        /// <summary>
        /// Works in place on d and returns the same array: in each block of 8, the byte at position
        /// k (1 to 8) gains k, wrapping past 255; e.g. index 9 gains 2.
        /// </summary>
        internal static byte[] DecodeBytes(byte[] d)
        {
            int n = 0;
            int x = 0;
            try
            {
                n = (d.Length - 0);
                x = ((n - (n % 8)) / 8);
                int e = 0;
                for (; e < x; e++)
                {
                    for (byte y = 1; y <= 8; y++)
                    {
                        d[(e * 8) + y - 1] = (byte)(d[(e * 8) + y - 1] + y);
                    }
                }
                // The first loop leaves e equal to the number of full blocks, so this handles the
                // n % 8 trailing bytes with the same 1-based offsets.
                for (byte i = 1; i <= n % 8; i++)
                {
                    d[(e * 8) + i - 1] = (byte)(d[(e * 8) + i - 1] + i);
                }
            }
            catch (Exception ex)
            {
            }
            return d;
        }
        /// <summary>
        /// Applies the same per-position offset to characters, building a new string; on an
        /// exception it returns the characters built so far.
        /// </summary>
        internal static string DecodeText(string d)
        {
            string ac = string.Empty;
            int x = 0;

            try
            {
                x = ((d.Length - 0) % 8);
                int n = 0;

                int y = (d.Length - x) / 8;
                for (n = 0; n < y; n++)
                {
                    for (byte i = 1; i <= 8; i++)
                    {
                        ac = ac + Strings.Chr(Strings.Asc(d.Substring((n * 8) + i - 1, 1)) + i);
                    }
                }
                for (byte i = 1; i <= x % 8; i++)
                {
                    ac = ac + Strings.Chr(Strings.Asc(d.Substring((n * 8) + i - 1, 1)) + i);
                }
            }
            catch (Exception ex)
            {
            }
            return ac;
        }


        //--------------------------------------- START :: Language Decoding -----------------------------------------
        #region Languagedecompress
        public static string DecompressEngString(byte[] InputStr)
        {
            string tmp = string.Empty;
            string rturnstr;
            try
            {
                // The dictionary is reloaded only when the loaded language name or font code no
                // longer matches the current settings.
                if (GlobalFunction.LoadedLangName != GlobalFunction.LanguageName || GlobalFunction.TableLangName != GlobalFunction.LanguageName || GlobalFunction.LoadedFontCode != GlobalFunction.LanguageFontCode)
                {
                    string LngName = GlobalFunction.LanguageName;
                    GlobalFunction.LoadedLangName = LngName;
                    {
                        // LoadedLangName ends up as TableLangName whenever that differs from
                        // LanguageName.
                        if (GlobalFunction.TableLangName != GlobalFunction.LanguageName)
                            GlobalFunction.LoadedLangName = GlobalFunction.TableLangName;
                        GlobalFunction.LoadedFontCode = GlobalFunction.LanguageFontCode;
                    }


                    GlobalFunction.lds.DecompressFileIntoFolder();
                    GlobalFunction.lds.LoadDicToMemory();

                }
                byte[] b;
                short pos;
                // For Tamil outside package type 11, bytes are only unshifted and mapped
                // one-to-one to characters, with no dictionary lookups.
                if (GlobalFunction.TableLangName == "Tamil" && GlobalFunction.gPackageType != 11)
                {
                    b = DecodeBytes(InputStr);
                    foreach (byte B in b)
                    {
                        tmp += (char)B;
                    }
                }
                else
                {
                    for (ushort i = 0; i < InputStr.Length; i++)
                    {

                        // Each byte gains (i % 8) + 1 with byte wraparound, the same offset
                        // DecodeBytes uses.
                        pos = (byte)((byte)((byte)InputStr[i] + (byte)(i % 8) + (byte)1));
                        // A decoded value from 14 to 31 starts a two-byte dictionary reference;
                        // the loop counter advances to consume the second byte, which is unshifted
                        // with its own index.
                        if (pos < 32 && pos > 13)
                        {
                            i = (ushort)(i + 1);
                            short temp = (byte)((byte)((byte)InputStr[i] + (byte)(i % 8) + (byte)1));
                            // Example: pos 15 and temp 40 give (1 * 224) + 8 = 232.
                            ushort mul = (ushort)System.Math.Abs(((pos - 14) * 224) + (temp - 32));
                            ushort p1 = GlobalFunction.dictindex[mul];
                            ushort p2 = GlobalFunction.dictindex[mul + 1];

                            // dictindex entries are 1-based start offsets, and the next entry
                            // marks where this word ends.
                            string dictString = GlobalFunction.dictcontent.Substring(p1 - 1, (p2 - p1));
                            tmp = tmp + dictString;
                        }
                        else
                        {
                            tmp = tmp + (char)pos;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
            }

            return rturnstr = tmp;
        }
        #endregion



    }
}

using System;
using System.Data;

namespace DallaRa
{
    /// <summary>
    /// The word dictionary of a prediction language and font (GlobalFunction.lds). Compressed prediction texts
    /// replace frequent words by a two-character code (first character 14..31, second 32..255; code number
    /// k = (first - 14) * 224 + (second - 32)); the words are the Find column of the language's FindRepCompress
    /// table and their codes its Replace column. Compression.DecompressEngString reads word k as
    /// dictcontent.Substring(dictindex[k] - 1, dictindex[k + 1] - dictindex[k]).
    /// </summary>
    public class LanguageDictionary
    {
        private DataTable words;

        /// <summary>
        /// FindRepCompress table of a language and font (as DBModule.GetCompressedBytes chooses it); empty if none
        /// </summary>
        internal static string TableFor(string language, byte fontCode)
        {
            switch (language)
            {
                case "English":
                    return fontCode == 2 ? "FindRepCompress" : "";
                case "Hindi":
                case "Nepali":
                case "Marathi":
                    return fontCode == 1 ? "FindRepCompressLeo98" : fontCode == 2 ? "FindRepCompressKrutiDev010" : "";
                case "Gujarati":
                    return fontCode == 3 ? "FindRepCompressLeoGuj1" : fontCode == 4 ? "FindRepCompressLeoGuj" : "";
                case "Punjabi":
                    return "FindRepCompressLeo98";
                case "Bengali":
                    return fontCode == 7 ? "FindRepCompressLeo98" : "";
                case "Tamil":
                    return fontCode == 5 ? "FindRepCompressTamil" : "";
                case "Telugu":
                    return fontCode == 6 ? "FindRepCompressTelugu" : "";
                case "Oriya":
                    return fontCode == 10 ? "FindRepCompressOriya" : "";
            }
            return "";
        }

        /// <summary>
        /// Reads the word list of GlobalFunction.LoadedLangName / LoadedFontCode from the database
        /// </summary>
        public void DecompressFileIntoFolder()
        {
            words = null;
            string table = TableFor(GlobalFunction.LoadedLangName, GlobalFunction.LoadedFontCode);
            if (table.Length == 0)
                return;
            words = DBModule.GetDataTable("Select Find, Replace from [" + table + "]", GlobalFunction.m_SetConStringForTemplate ?? "LeoMaster", true);
        }

        /// <summary>
        /// Builds GlobalFunction.dictindex and dictcontent from the word list read last; both are emptied when there is none
        /// </summary>
        public void LoadDicToMemory()
        {
            string[] byCode = new string[18 * 224];
            int last = -1;
            if (words != null && words.Columns.Contains("Find") && words.Columns.Contains("Replace"))
            {
                foreach (DataRow row in words.Rows)
                {
                    string code = row["Replace"].ToString();
                    if (code.Length != 2 || code[0] < 14 || code[0] > 31 || code[1] < 32 || code[1] > 255)
                        continue;
                    int k = (code[0] - 14) * 224 + (code[1] - 32);
                    byCode[k] = row["Find"].ToString();
                    if (k > last)
                        last = k;
                }
            }

            System.Text.StringBuilder content = new System.Text.StringBuilder();
            ushort[] index = new ushort[last + 2];
            for (int k = 0; k <= last; k++)
            {
                index[k] = (ushort)(content.Length + 1);
                content.Append(byCode[k]);
            }
            index[last + 1] = (ushort)(content.Length + 1);
            GlobalFunction.dictindex = index;
            GlobalFunction.dictcontent = content.ToString();
        }
    }
}

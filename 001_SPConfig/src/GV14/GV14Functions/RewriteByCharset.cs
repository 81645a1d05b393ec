/*
 * Converts between the device's 65-byte configuration rows and strings, and re-encodes only the
 * free-text fields with a Windows code page tied to the device language. Reading decodes a whole
 * row as ASCII to find field positions, then replaces each text span with its raw bytes decoded by
 * the code page; writing does the reverse on top of ASCII bytes. A settings read picks the code
 * page from the language rows and stores it in lastReadedCharset, which phone reads reuse, so
 * settings must be read before phones. Writes take the code page from the language chosen on the
 * SMS texts tab instead.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using SPConfig.GV14.GV14UserControls;

namespace SPConfig.GV14.GV14Functions
{
    /// <summary>
    /// One shared instance is obtained through GetInstance, and the private constructor keeps other
    /// code from creating more.
    /// </summary>
    class RewriteByCharset
    {
        private static RewriteByCharset instance;

        public Dictionary<string, int> charsetArray;
        /// <summary>
        /// Four-character addresses whose rows carry text that needs the code page. A half of a row
        /// with any other address keeps its plain ASCII decoding.
        /// </summary>
        private string[] addressesByCharset = new string[] { "0020", "0021", "0022", "0023", "0024", "0025", "0026", "0027", "0100", "0200", "0201", "0210", "0211", "0300", "0301", "0310", "0311", "0400", "0401", "0402", "0403" };
        private RewriteByCharset()
        {
            // Maps language names, both from the device's language rows and from the combo box, to
            // Windows code pages. Several languages share a page; for example, the three Baltic
            // ones all map to 1257.
            charsetArray = new Dictionary<string, int>
                {
                    { "ENGLISH", 1252 },
                    { "ESTONIAN", 1257 },
                    { "LATVIAN", 1257 },
                    { "LITHUANIAN", 1257 },
                    { "RUSSIAN", 1251 },
                    { "GREEK", 1253 },
                    { "FRENCH", 1252 },
                    { "SPANISH", 1252 },
                    { "TURKISH", 1254 },
                    { "GERMAN", 1252 },
                    { "PORTUGUESE", 1252 }
                };
        }

        /// <summary>
        /// An unknown or null name falls back to 1252 after the error is logged, instead of
        /// throwing.
        /// </summary>
        public int GetCharset(string language)
        {
            int charset = 1252;

            try
            {
                charset = charsetArray[language];
            }
            catch (Exception e)
            {
                Functions.logError(e, Globals.mainWindow.dt);
            }
            return charset;
        }

        public static RewriteByCharset GetInstance()
        {
            if (instance == null)
            {
                instance = new RewriteByCharset();
            }
            return instance;
        }

        /// <summary>
        /// The row count is bytes.Count / 65, so a trailing partial row is dropped; for example,
        /// 200 bytes give 3 rows. The code page is worked out from the whole buffer before any row
        /// is converted.
        /// </summary>
        public List<string> GetSettingsStringData(List<byte> bytes)
        {
            int charset = GetCharset(bytes);
            int countOfRows = bytes.Count / 65;
            byte[] tempBytes = bytes.ToArray();
            List<string> returnData = new List<string>();
            byte[] bytesRow = new byte[65];

            for (int i = 0; i < countOfRows; i++)
            {
                Array.Copy(tempBytes, i * 65, bytesRow, 0, 65);
                returnData.Add(GetBytesToString(bytesRow, charset));
            }

            return returnData;
        }

        /// <summary>
        /// ASCII decoding keeps one character per byte, so string offsets equal byte offsets, but
        /// non-ASCII bytes come out as '?', which is why the text spans are decoded again from the
        /// raw bytes. The first half has its address at offsets 1–4 and its text from 5 up to its
        /// ';'. The second half is taken to start at offset 33, with its address at 33–36 and its
        /// text from 37.
        /// </summary>
        private string GetBytesToString(byte[] bytesRow, int charset)
        {
            string dataRow = System.Text.Encoding.ASCII.GetString(bytesRow);
            string[] dataSplitted = dataRow.Split('\n');
            
            if (addressesByCharset.Contains(dataSplitted[0].Substring(1, 4)))
            {
                int pNameIndex = dataSplitted[0].IndexOf(';');
                // For example, a ';' at index 12 gives a 7-byte text at offsets 5–11, while a ';'
                // right at 5 means empty text and nothing is replaced.
                int pNameLength = pNameIndex - 5;

                if (pNameLength != 0)
                {
                    byte[] tempBytes = new byte[pNameLength];
                    Array.Copy(bytesRow, 5, tempBytes, 0, pNameLength);
                    string tempString = System.Text.Encoding.GetEncoding(charset).GetString(tempBytes);

                    // These code pages are single-byte, so the decoded text is as long as the span
                    // it replaces and the second-half offsets stay valid.
                    dataRow = dataRow.Remove(5, pNameLength);
                    dataRow = dataRow.Insert(5, tempString);
                }
            }

            if (addressesByCharset.Contains(dataSplitted[1].Substring(0, 4)))
            {
                // IndexOf counts inside the second half, so adding 33 turns it into a row offset;
                // a ';' at index 10 gives offset 43 and a 6-byte text at 37–42.
                int sIndex = dataSplitted[1].IndexOf(';') + 33;
                int sStart = 37;
                int sLength = sIndex - sStart;

                if (sLength != 0)
                {
                    byte[] tempBytes = new byte[sLength];
                    Array.Copy(bytesRow, sStart, tempBytes, 0, sLength);
                    string tempString = System.Text.Encoding.GetEncoding(charset).GetString(tempBytes);

                    dataRow = dataRow.Remove(sStart, sLength);
                    dataRow = dataRow.Insert(sStart, tempString);
                }
            }

            return dataRow;
        }

        /// <summary>
        /// Reads the language index from row 0006 and the language list from the 08xx rows, then
        /// maps the chosen name to a code page. An index outside the list or a name missing from
        /// charsetArray throws here, with no fallback to 1252.
        /// </summary>
        private int GetCharset(List<byte> bytes)
        {
            int countOfRows = bytes.Count / 65;
            List<string> data = new List<string>();
            byte[] tempBytes = bytes.ToArray();

            int languageIndex = 0;

            for (int i = 0; i < countOfRows; i++)
            {
                byte[] bytesRow = new byte[65];
                Array.Copy(tempBytes, i * 65, bytesRow, 0, 65);
                data.Add(System.Text.Encoding.ASCII.GetString(bytesRow));
            }
            languageIndex = Convert.ToInt32(ParsedData.GetDataRow(data, "0006"));

            List<string> languages = GetLanguages(data);
            // Kept for GetPhonesStringData, which gets no language data of its own.
            lastReadedCharset = charsetArray[languages[languageIndex]];

            return charsetArray[languages[languageIndex]];
        }

        /// <summary>
        /// Stays zero until a settings buffer has been read.
        /// </summary>
        int lastReadedCharset;

        /// <summary>
        /// Language names are collected in order from row 0800 upward and stop at the first missing
        /// row, so the index from row 0006 counts from the 0800 entry.
        /// </summary>
        private List<string> GetLanguages(List<string> data)
        {
            List<string> returnData = new List<string>();

            string tempStr;
            for (int i = 0; i < 99; i++)
            {
                tempStr = "";

                // Builds four-digit addresses: i = 5 gives 0805 and i = 12 gives 0812, so the loop
                // covers 0800 to 0898.
                if (i < 10)
                {
                    tempStr = "080" + i.ToString();
                }
                else
                {
                    tempStr = "08" + i.ToString();
                }

                string dataRow = ParsedData.GetDataRow(data, tempStr);

                if (dataRow == "")
                {
                    break;
                }

                returnData.Add(dataRow.Remove(0, 6));
            }

            return returnData;
        }

        /// <summary>
        /// Starts from ASCII bytes, in which any non-ASCII character becomes '?', then overwrites
        /// the text spans with code-page bytes at the same offsets GetBytesToString reads. A
        /// single-byte page gives one byte per character, so the text fits its span exactly.
        /// </summary>
        public byte[] GetBytesRow(string dataRow)
        {
            GV14SmsTextsTab smsTextsTab = (GV14SmsTextsTab)Globals.mainWindow.gv14Menu.GetTabItems["tbiSmsTextsTabGV14"];

            // A selected name that is not in charsetArray throws KeyNotFoundException here, with
            // no fallback to 1252.
            int charset = charsetArray[((ComboBoxItem)smsTextsTab.cmbLanguage.SelectedItem).Content.ToString()];

            byte[] returnBytes = System.Text.Encoding.ASCII.GetBytes(dataRow);
            string[] dataSplitted = dataRow.Split('\n');

            if (addressesByCharset.Contains(dataSplitted[0].Substring(1, 4)))
            {
                int pNameIndex = dataSplitted[0].IndexOf(';');
                int pNameLength = pNameIndex - 5;

                if (pNameLength != 0)
                {
                    string tempData = dataSplitted[0].Substring(5, pNameLength);

                    byte[] tempBytes = System.Text.Encoding.GetEncoding(charset).GetBytes(tempData);
                    Array.Copy(tempBytes, 0, returnBytes, 5, tempBytes.Length);
                }
            }

            if (addressesByCharset.Contains(dataSplitted[1].Substring(0, 4)))
            {
                int sIndex = dataSplitted[1].IndexOf(';') + 33;
                int sStart = 37;
                int sLength = sIndex - sStart;

                if (sLength != 0)
                {
                    // Index 4 of the second half is the same position as row offset 37.
                    string tempData = dataSplitted[1].Substring(4, sLength);

                    byte[] tempBytes = System.Text.Encoding.GetEncoding(charset).GetBytes(tempData);
                    Array.Copy(tempBytes, 0, returnBytes, sStart, tempBytes.Length);
                }
            }

            return returnBytes;
        }

        /// <summary>
        /// Uses lastReadedCharset from the last settings read instead of reading a language from
        /// these bytes.
        /// </summary>
        public List<string> GetPhonesStringData(List<byte> bytes)
        {
            int countOfRows = bytes.Count / 65;
            
            byte[] tempBytes = bytes.ToArray();
            List<string> returnData = new List<string>();
            byte[] bytesRow = new byte[65];
            for (int i = 0; i < countOfRows; i++)
            {
                Array.Copy(tempBytes, i * 65, bytesRow, 0, 65);
                returnData.Add(GetPhoneBytesToString(bytesRow, lastReadedCharset));
            }
            return returnData;
        }

        /// <summary>
        /// Phone rows keep their text between the first ',' and the ';' of each half. A first half
        /// that starts with a null character and FFFF; leaves the whole row as ASCII, while one
        /// that starts with a null character and 1000; skips only the first half's text.
        /// </summary>
        private string GetPhoneBytesToString(byte[] bytesRow, int charset)
        {
            string dataRow = System.Text.Encoding.ASCII.GetString(bytesRow);
            string[] dataSplitted = dataRow.Split('\n');

            if (dataSplitted[0].Substring(0, 6) != "\0FFFF;")
            {
                if (dataSplitted[0].Substring(0, 6) != "\01000;")
                {
                    string[] parts = dataRow.Split(new Char[] { ',', ';' });
                    int tSIndex = dataSplitted[0].IndexOf(';');
                    int tStart = dataSplitted[0].IndexOf(',') + 1;
                    // For example, a ',' at 5 and a ';' at 10 give a 4-byte text at offsets 6–9.
                    int tLength = tSIndex - tStart;

                    if (tLength != 0)
                    {
                        byte[] tempBytes = new byte[tLength];
                        Array.Copy(bytesRow, tStart, tempBytes, 0, tLength);
                        string tempString = System.Text.Encoding.GetEncoding(charset).GetString(tempBytes);

                        dataRow = dataRow.Remove(tStart, tLength);
                        dataRow = dataRow.Insert(tStart, tempString);
                    }
                }
                if (dataSplitted[1].Substring(0, 5) != "FFFF;")
                {
                    string[] parts = dataRow.Split(new Char[] { ',', ';' });
                    // Both indexes are shifted by 33 to row offsets, as in settings rows, and an
                    // FFFF; start on this half alone skips only its text.
                    int sIndex = 33 + dataSplitted[1].IndexOf(';');
                    int sStart = 33 + dataSplitted[1].IndexOf(',') + 1;
                    int sLength = sIndex - sStart;

                    if (sLength != 0)
                    {
                        byte[] tempBytes = new byte[sLength];
                        Array.Copy(bytesRow, sStart, tempBytes, 0, sLength);
                        string tempString = System.Text.Encoding.GetEncoding(charset).GetString(tempBytes);

                        dataRow = dataRow.Remove(sStart, sLength);
                        dataRow = dataRow.Insert(sStart, tempString);
                    }
                }
            }
            return dataRow;
        }

        /// <summary>
        /// Uses the same markers and offsets as GetPhoneBytesToString, but takes the code page from
        /// the SMS texts tab rather than from lastReadedCharset.
        /// </summary>
        public byte[] GetPhonesBytesRow(string dataRow)
        {
            GV14SmsTextsTab smsTextsTab = (GV14SmsTextsTab)Globals.mainWindow.gv14Menu.GetTabItems["tbiSmsTextsTabGV14"];

            int charset = charsetArray[((ComboBoxItem)smsTextsTab.cmbLanguage.SelectedItem).Content.ToString()];

            byte[] returnBytes = System.Text.Encoding.ASCII.GetBytes(dataRow);
            string[] dataSplitted = dataRow.Split('\n');
            if (dataSplitted[0].Substring(0, 6) != "\0FFFF;")
            {
                if (dataSplitted[0].Substring(0, 6) != "\01000;")
                {
                    int tSIndex = dataSplitted[0].IndexOf(';');
                    int tStart = dataSplitted[0].IndexOf(',') + 1;
                    int tLength = tSIndex - tStart;
                    if (tLength != 0)
                    {
                        string tempData = dataSplitted[0].Substring(tStart, tLength);

                        byte[] tempBytes = System.Text.Encoding.GetEncoding(charset).GetBytes(tempData);
                        Array.Copy(tempBytes, 0, returnBytes, tStart, tempBytes.Length);
                    }
                }
                if (dataSplitted[1].Substring(0, 5) != "FFFF;")
                {
                    int sIndex = 33 + dataSplitted[1].IndexOf(';');
                    int sStart = 33 + dataSplitted[1].IndexOf(',') + 1;
                    int sLength = sIndex - sStart;

                    if (sLength != 0)
                    {
                        // The text is taken from the whole row at sStart, the same offset its
                        // bytes are written to.
                        string tempData = dataRow.Substring(sStart, sLength);

                        byte[] tempBytes = System.Text.Encoding.GetEncoding(charset).GetBytes(tempData);
                        Array.Copy(tempBytes, 0, returnBytes, sStart, tempBytes.Length);
                    }
                }
            }
            return returnBytes;
        }
    }
}

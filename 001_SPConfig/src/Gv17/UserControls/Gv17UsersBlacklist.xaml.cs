/*
 * Code-behind for the blacklist grid, bound to a Gv17UsersBlacklistData whose BlackListLst holds
 * entries with a Name. Ctrl+V without Alt reads the clipboard through the nested ClipboardHelper,
 * which splits it into rows of fields. The first field of each row is then written into
 * consecutive entries, starting at the selected row. Delete clears the Name of every selected cell
 * in column 0, and other keys cap the editing TextBox at Gv17UsersBlacklistData.EntryLength.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using SPConfig.Gv17.Data;

namespace SPConfig.Gv17.UserControls
{
    /// <summary>
    /// Логика взаимодействия для Gv17UsersBlacklist.xaml
    /// </summary>
    public partial class Gv17UsersBlacklist : UserControl
    {
        /// <summary>
        /// Assigned in the constructor and also set as DataContext; the setter of GetDataContext
        /// changes only this field, not the control's DataContext.
        /// </summary>
        Gv17UsersBlacklistData dataContext;

        public Gv17UsersBlacklist()
        {
            InitializeComponent();

            dataContext = new Gv17UsersBlacklistData();
            this.DataContext = dataContext;
        }

        public Gv17UsersBlacklistData GetDataContext
        {
            get { return dataContext; }
            set { dataContext = value; }
        }

        private void dtgBlackList_PreviewKeyUp(object sender, KeyEventArgs e)
        {

        }

        private void dtgBlackList_PreviewKeyDown(object sender, KeyEventArgs e)
        {

            // Alt is read from the primary keyboard device so that Ctrl+Alt+V is not treated as
            // paste.
            ModifierKeys modifiers = Keyboard.PrimaryDevice.Modifiers;

            if (e.Key == Key.V &&
                      (Keyboard.Modifiers & ModifierKeys.Control) == ModifierKeys.Control &&
                      !modifiers.HasFlag(ModifierKeys.Alt))
            {
                List<string[]> rowData = ClipboardHelper.ParseClipboardData();
                // With no cell selected, column and idx stay 0 and the paste starts at the first
                // entry.
                int column = 0;
                int idx = 0;

                if (dtgBlackList.SelectedCells.Count > 0)
                {
                    DataGridCellInfo cell = dtgBlackList.SelectedCells[0];
                    column = cell.Column.DisplayIndex;
                    idx = this.GetDataContext.BlackListLst.IndexOf((Gv17UsersAdminsData.TextAck)dtgBlackList.SelectedCells[0].Item);
                }

                // Nothing is changed when the clipboard is empty or holds neither text nor CSV.
                if ((rowData == null) || (rowData.Count == 0))
                    return;

                // Any cell edit in progress is cancelled before the list is written.
                dtgBlackList.CancelEdit();

                PasteDateIntoUserDataGrid(rowData, column, idx);
            }
            else if (e.Key == Key.Delete)
            { 
                // Delete inside a TextBox being edited is left to the text box, so only whole
                // selected cells are cleared.
                if (e.OriginalSource.GetType() == typeof(TextBox))
                    return;

                // Only column 0 (the name) is cleared; selected cells in other columns are
                // skipped.
                for (int i = 0; i < dtgBlackList.SelectedCells.Count; i++)
                {
                    DataGridCellInfo cell = dtgBlackList.SelectedCells[i];
                    int column = cell.Column.DisplayIndex;
                    int row = this.GetDataContext.BlackListLst.IndexOf((Gv17UsersAdminsData.TextAck)dtgBlackList.SelectedCells[i].Item);
                    
                    if (column == 0)
                    {
                        this.GetDataContext.BlackListLst[row].Name = "";
                    }
                }
            }
            else
            {
                try
                {
                    if (dtgBlackList.SelectedCells.Count == 0)
                        return;

                    int column = dtgBlackList.SelectedCells[0].Column.DisplayIndex;

                    if (e.OriginalSource.GetType() != typeof(TextBox))
                        return;

                    if (column == 0) // name
                    {
                        TextBox txt = (TextBox)e.OriginalSource;
                        txt.MaxLength = Gv17UsersBlacklistData.EntryLength;
                    }

                }
                catch
                {

                }
            }
        }

        private void dtgBlackList_PreviewLostKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
        }

        private void dtgBlackList_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
        }

        /// <summary>
        /// Writes clipboard rows into consecutive entries from rowIndex and stops at the end of
        /// either list. For example, three rows pasted at row 8 of a 10-entry list fill rows 8 and
        /// 9, and the third row is dropped. An empty row clears that Name. Otherwise the first
        /// field is cut to EntryLength, and an empty first field leaves the entry unchanged.
        /// </summary>
        private void PasteDateIntoUserDataGrid(List<string[]> rowData, int colIndex, int rowIndex)
        {
            int maxColumn = rowData.Max(arr => arr.Length);

            for (int i = 0; i + rowIndex < this.GetDataContext.BlackListLst.Count && i < rowData.Count; i++)
            {
                if (rowData[i].Length == 0)
                {
                    this.GetDataContext.BlackListLst[i + rowIndex].Name = "";
                }
                else
                {
                    bool isGoodData = false;

                    string buf = rowData[i][0];
                    if (buf.Length > Gv17UsersBlacklistData.EntryLength) 
                    { 
                        buf = buf.Remove(Gv17UsersBlacklistData.EntryLength);
                    }

                    if (buf.Length > 0) 
                    { 
                        isGoodData = true; 
                    }

                    if (isGoodData)
                    {
                        this.GetDataContext.BlackListLst[i + rowIndex].Name = buf;
                    }
                }
            }
        }

        public static class ClipboardHelper
        {
            public delegate string[] ParseFormat(string value);

            /// <summary>
            /// Text is tried first and parsed as tab-separated, so CSV is used only when no text
            /// format is present. The raw data may be a string or a MemoryStream, and a stream is
            /// read as text. Rows are split on "\r\n" and each row is parsed into its fields.
            /// </summary>
            public static List<string[]> ParseClipboardData()
            {
                List<string[]> clipboardData = null;
                object clipboardRawData = null;
                ParseFormat parseFormat = null;

                IDataObject dataObj = Clipboard.GetDataObject();
                if (dataObj == null)
                    return null;

                if ((clipboardRawData = dataObj.GetData(DataFormats.Text)) != null)
                {
                    parseFormat = ParseTextFormat;
                }
                else if ((clipboardRawData = dataObj.GetData(DataFormats.CommaSeparatedValue)) != null)
                {
                    parseFormat = ParseCsvFormat;
                }

                if (parseFormat != null)
                {
                    string rawDataStr = clipboardRawData as string;

                    if (rawDataStr == null && clipboardRawData is MemoryStream)
                    {
                        MemoryStream ms = clipboardRawData as MemoryStream;
                        StreamReader sr = new StreamReader(ms);
                        rawDataStr = sr.ReadToEnd();
                    }

                    string[] rows = rawDataStr.Split(new string[] { "\r\n" }, StringSplitOptions.None);
                    if (rows != null && rows.Length > 0)
                    {
                        clipboardData = new List<string[]>();
                        foreach (string row in rows)
                        {
                            clipboardData.Add(parseFormat(row));
                        }
                    }
                }

                //drop the trailing empty row left by the last line break
                if (clipboardData != null && clipboardData.Count > 1 && clipboardData[clipboardData.Count - 1].Length == 0)
                {
                    // For example, "a\r\nb\r\n" splits into "a", "b" and "", and the last row
                    // parses to an empty array, so two rows remain. A lone empty row is kept
                    // because Count must be above 1.
                    clipboardData.RemoveAt(clipboardData.Count - 1);
                }

                return clipboardData;
            }

            public static string[] ParseCsvFormat(string value)
            {
                return ParseCsvOrTextFormat(value, true);
            }

            public static string[] ParseTextFormat(string value)
            {
                return ParseCsvOrTextFormat(value, false);
            }

            /// <summary>
            /// Walks the string, keeping startIndex and endIndex around the current field. Each
            /// separator closes a field, and the last field is added only when the final character
            /// is not a separator. Traced: "a\tb" gives ["a","b"], "a\t" gives ["a"], "\t" gives
            /// [""], and "" gives an empty array.
            /// </summary>
            private static string[] ParseCsvOrTextFormat(string value, bool isCSV)
            {
                List<string> outputList = new List<string>();
                char separator = isCSV ? ',' : '\t';
                int startIndex = 0;
                int endIndex = 0;

                for (int i = 0; i < value.Length; i++)
                {
                    char ch = value[i];

                    if (ch == separator)
                    {
                        outputList.Add(value.Substring(startIndex, endIndex - startIndex));
                        startIndex = endIndex + 1;
                        endIndex = startIndex;
                    }
                    else if (ch == '"' && isCSV)
                    {
                        // In CSV mode a quote makes the scan jump to the next quote and set
                        // endIndex there. A quote as the last character throws FormatException,
                        // which propagates to ParseClipboardData and the paste handler.
                        i++;
                        if (i >= value.Length)
                        {
                            throw new FormatException(string.Format("value: {0} had a format exception", value));
                        }

                        for (char quoteChar = value[i]; quoteChar != '"' && i < value.Length; quoteChar = ++i < value.Length ? value[i] : quoteChar)
                        {
                        }

                        endIndex = i;
                    }
                    else
                    {
                        if (i + 1 == value.Length)
                        {
                            outputList.Add(value.Substring(startIndex));
                            break;
                        }

                        endIndex++;
                    }
                }

                return outputList.ToArray();
            }
        }
    }
}

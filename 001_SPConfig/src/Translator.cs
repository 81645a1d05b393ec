using System.Data;
using System.IO;
using System.Windows.Controls;

namespace SPConfig
{
    /// <summary>
    /// Looks texts up in the translation table: one row a key, one column a language. The table
    /// is read at start from a tab-separated file whose first line names the columns.
    /// </summary>
    public static class Translator
    {
        public static DataTable ReadTable(string path)
        {
            DataTable dt = new DataTable();
            string[] lines = File.ReadAllLines(path);
            foreach (string column in lines[0].Split('\t'))
            {
                dt.Columns.Add(column);
            }
            dt.PrimaryKey = new DataColumn[] { dt.Columns[0] };
            for (int i = 1; i < lines.Length; i++)
            {
                if (lines[i].Trim() != "")
                {
                    dt.Rows.Add(lines[i].Split('\t'));
                }
            }
            return dt;
        }

        /// <summary>
        /// A key that is missing, or has no text in that language, gives the key itself, never
        /// null, since some texts are String.Format patterns.
        /// </summary>
        public static string GetTranslation(string key, string language, DataTable dt)
        {
            DataRow row = dt == null ? null : dt.Rows.Find(key);
            if (row == null || !dt.Columns.Contains(language) || row[language] is System.DBNull || (string)row[language] == "")
            {
                return key;
            }
            return (string)row[language];
        }

        /// <summary>
        /// The control's name is the key; a control whose name has no text keeps its own.
        /// </summary>
        public static void SetControlTranslation(Control c, string language, DataTable dt)
        {
            string text = GetTranslation(c.Name, language, dt);
            if (text == c.Name)
            {
                return;
            }
            if (c is HeaderedContentControl)
            {
                ((HeaderedContentControl)c).Header = text;
            }
            else if (c is ContentControl)
            {
                ((ContentControl)c).Content = text;
            }
        }

        /// <summary>
        /// The column's header text is the key.
        /// </summary>
        public static void SetDataGridColumnTranslation(DataGridColumn col, string language, DataTable dt)
        {
            if (col.Header is string)
            {
                col.Header = GetTranslation((string)col.Header, language, dt);
            }
        }
    }
}

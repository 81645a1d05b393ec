/*
 * Holds eight acknowledgement text rows and copies them to and from the configuration byte array.
 * SetData decodes eight 32-byte fields from 5560, ending at 5816 where the RS485 slot records
 * begin, and GetData encodes them back and returns the array.
 */
using System;
using System.Collections.ObjectModel;

namespace SPConfig.CG17.Data
{
    public class Cg17Users2TabData
    {
        /// <summary>
        /// One SMS acknowledgement text a user, TextLength bytes each.
        /// </summary>
        public const int TextOffset = 5560, TextLength = 32;

        public ObservableCollection<TextAck> TextAckList { get; set; }

        public Cg17Users2TabData()
        {
            TextAckList = new ObservableCollection<TextAck>();
            for (int i = 0; i < 8; i++)
            {
                // Row labels run "1".."8", and each row starts with empty text.
                TextAckList.Add(new TextAck { IdStr = (i + 1).ToString(), Text = "" });
            }
        }

        public void SetData(byte[] data)
        {
            // The rows hold plain properties, so each is replaced to show the new text.
            for (int i = 0; i < TextAckList.Count; i++)
            {
                // Row 3 (i = 2) reads bytes 5624..5655, and its label is carried over to the new
                // row.
                TextAckList[i] = new TextAck { IdStr = TextAckList[i].IdStr, Text = Functions.GetStringFromBytesChangedCharset(data, TextOffset + i * TextLength, TextLength, Globals.CodePage) };
            }
        }

        public byte[] GetData(byte[] data)
        {
            for (int i = 0; i < TextAckList.Count; i++)
            {
                // Exactly 32 bytes are copied per row, so the helper's result must be at least
                // that long.
                Array.Copy(Functions.getBytesFromStringChangedCharset(TextAckList[i].Text, TextLength, Globals.CodePage), 0, data, TextOffset + i * TextLength, TextLength);
            }
            return data;
        }

        public class TextAck
        {
            public string IdStr { get; set; }
            public string Text { get; set; }
        }
    }
}

/*
 * Holds seven admins and seven acknowledgement texts, and moves them between the objects and the
 * configuration image along two paths. SetData and GetData copy only the texts, 32 bytes each from
 * 3584. SetDataOld and GetDataOld handle the admins: rights bits, name and phone go in 80-byte
 * slots from 744, and a second copy of the name goes in 56-byte slots from 4648. Each Get method
 * writes into the caller's array in place and returns it. RefreshTelephones clears phones left as
 * a bare "+".
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;

namespace SPConfig.Gv17.Data
{
    /// <summary>
    /// The 7 admins of the admins tab (firmware before 2.00) and their acknowledge texts. Control
    /// rights are outputs 1-2 and the button; report rights are inputs 1-2, outputs 1-2 and the
    /// button.
    /// </summary>
    public class Gv17UsersAdminsData : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        public List<Admin> AdminsList { get; private set; }
        public List<TextAck> TextAckList { get; private set; }

        /// <summary>
        /// The acknowledgement texts in the configuration image, TextAckLength bytes each.
        /// </summary>
        public const int TextAckOffset = 3584;
        /// <summary>
        /// Text i occupies 3584 + i * 32, so text 3 (index 2) starts at 3648 and the seven texts
        /// end just before 3808.
        /// </summary>
        public const int TextAckLength = 32;

        public Gv17UsersAdminsData()
        {
            AdminsList = new List<Admin>();
            TextAckList = new List<TextAck>();
            for (int i = 0; i < 7; i++)
            {
                // Id 0-6 is the admin's position in the list, shown as "1A" to "7A". The texts get
                // ids 1-7.
                AdminsList.Add(new Admin { Id = i, IdStr = (i + 1).ToString() + "A" });
                TextAckList.Add(new TextAck { Id = i + 1 });
            }
        }

        /// <summary>
        /// A phone that holds only "+" is no phone.
        /// </summary>
        public void RefreshTelephones()
        {
            foreach (Admin admin in AdminsList)
            {
                // Only an exact match is cleared; "+1" or " +" are kept.
                if (admin.Tel == "+")
                    admin.Tel = "";
            }
        }

        public void SetData(byte[] data)
        {
            for (int i = 0; i < TextAckList.Count; i++)
            {
                // Each text fills its whole 32-byte slot, and the slots follow one another with no
                // gap.
                TextAckList[i].Name = Functions.GetStringFromBytesChangedCharset(data, TextAckOffset + i * TextAckLength, TextAckLength, Globals.CodePage);
            }
        }

        public byte[] GetData(byte[] data)
        {
            for (int i = 0; i < TextAckList.Count; i++)
            {
                Array.Copy(Functions.getBytesFromStringChangedCharset(TextAckList[i].Name, TextAckLength, Globals.CodePage), 0, data, TextAckOffset + i * TextAckLength, TextAckLength);
            }
            return data;
        }

        /// <summary>
        /// Reads the admins from the layout GetDataOld writes; the name from the names block.
        /// </summary>
        public void SetDataOld(byte[] data)
        {
            // Both offsets advance after each admin, by 80 and 56. Admin i therefore uses 744 + i
            // * 80 and 4648 + i * 56; for example, admin 3 (index 2) uses 904 and 4760.
            int settingsOffset = 744;
            int nameOffset = 4648;
            foreach (Admin admin in AdminsList)
            {
                // The report rights are bits 2-6 of slot byte +2. Bits 0, 1 and 7 are ignored
                // here, and GetDataOld writes them as 0.
                BitArray reports = new BitArray(new byte[] { data[settingsOffset + 2] });
                admin.RepIn1 = reports[2];
                admin.RepIn2 = reports[3];
                admin.RepOut1 = reports[4];
                admin.RepOut2 = reports[5];
                admin.RepButton = reports[6];
                // The control rights are bits 0-2 of byte +4, and the other five bits are ignored.
                BitArray controls = new BitArray(new byte[] { data[settingsOffset + 4] });
                admin.CtrlOut1 = controls[0];
                admin.CtrlOut2 = controls[1];
                admin.CtrlButton = controls[2];
                // The name is read from the 55-byte names block. The 48-byte copy that GetDataOld
                // writes at settings +12 is not read back.
                admin.Name = Functions.GetStringFromBytesChangedCharset(data, nameOffset, 55, Globals.CodePage);
                admin.Tel = Functions.GetStringFromBytesChangedCharset(data, settingsOffset + 60, 20, Globals.CodePage);
                settingsOffset += 80;
                nameOffset += 56;
            }
        }

        /// <summary>
        /// Writes the admins into the image in the layout of the admin block (settings at 744 with
        /// an 80-byte stride, names at 4648 with a 56-byte stride) and returns it.
        /// </summary>
        public byte[] GetDataOld(byte[] data)
        {
            int settingsOffset = 744;
            int nameOffset = 4648;
            foreach (Admin admin in AdminsList)
            {
                // Element 0 becomes bit 0, so RepIn1 lands on bit 2 and RepButton on bit 6, where
                // SetDataOld reads them. With only those two set, the byte is 0x44. The whole byte
                // is replaced.
                new BitArray(new bool[] { false, false, admin.RepIn1, admin.RepIn2, admin.RepOut1, admin.RepOut2, admin.RepButton, false }).CopyTo(data, settingsOffset + 2);
                new BitArray(new bool[] { admin.CtrlOut1, admin.CtrlOut2, admin.CtrlButton, false, false, false, false, false }).CopyTo(data, settingsOffset + 4);
                // The name is written twice: 48 bytes at settings +12 to +59, and 55 bytes in the
                // names block. The phone takes +60 to +79, which ends the 80-byte slot. Bytes +0,
                // +1, +3 and +5 to +11 keep their values.
                Array.Copy(Functions.getBytesFromStringChangedCharset(admin.Name, 48, Globals.CodePage), 0, data, settingsOffset + 12, 48);
                Array.Copy(Functions.getBytesFromStringChangedCharset(admin.Tel, 20, Globals.CodePage), 0, data, settingsOffset + 60, 20);
                Array.Copy(Functions.getBytesFromStringChangedCharset(admin.Name, 55, Globals.CodePage), 0, data, nameOffset, 55);
                settingsOffset += 80;
                nameOffset += 56;
            }
            return data;
        }

        protected void OnPropertyChanged(string name)
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(name));
            }
        }

        public class TextAck : INotifyPropertyChanged
        {
            public event PropertyChangedEventHandler PropertyChanged;

            public int Id { get; set; }
            private string name = "";
            public string Name { get { return name; } set { name = value; OnPropertyChanged("Name"); } }

            protected void OnPropertyChanged(string name)
            {
                PropertyChangedEventHandler handler = PropertyChanged;
                if (handler != null)
                {
                    handler(this, new PropertyChangedEventArgs(name));
                }
            }
        }

        /// <summary>
        /// One admin's name, phone and rights. These reach the image only through SetDataOld and
        /// GetDataOld.
        /// </summary>
        public class Admin : INotifyPropertyChanged
        {
            public event PropertyChangedEventHandler PropertyChanged;

            public int Id { get; set; }
            public string IdStr { get; set; }
            private string name = "";
            public string Name { get { return name; } set { name = value; OnPropertyChanged("Name"); } }
            private string tel = "";
            public string Tel { get { return tel; } set { tel = value; OnPropertyChanged("Tel"); } }
            private bool ctrlOut1;
            public bool CtrlOut1 { get { return ctrlOut1; } set { ctrlOut1 = value; OnPropertyChanged("CtrlOut1"); } }
            private bool ctrlOut2;
            public bool CtrlOut2 { get { return ctrlOut2; } set { ctrlOut2 = value; OnPropertyChanged("CtrlOut2"); } }
            private bool ctrlButton;
            public bool CtrlButton { get { return ctrlButton; } set { ctrlButton = value; OnPropertyChanged("CtrlButton"); } }
            private bool repIn1;
            public bool RepIn1 { get { return repIn1; } set { repIn1 = value; OnPropertyChanged("RepIn1"); } }
            private bool repIn2;
            public bool RepIn2 { get { return repIn2; } set { repIn2 = value; OnPropertyChanged("RepIn2"); } }
            private bool repOut1;
            public bool RepOut1 { get { return repOut1; } set { repOut1 = value; OnPropertyChanged("RepOut1"); } }
            private bool repOut2;
            public bool RepOut2 { get { return repOut2; } set { repOut2 = value; OnPropertyChanged("RepOut2"); } }
            private bool repButton;
            public bool RepButton { get { return repButton; } set { repButton = value; OnPropertyChanged("RepButton"); } }

            protected void OnPropertyChanged(string name)
            {
                PropertyChangedEventHandler handler = PropertyChanged;
                if (handler != null)
                {
                    handler(this, new PropertyChangedEventArgs(name));
                }
            }
        }
    }
}

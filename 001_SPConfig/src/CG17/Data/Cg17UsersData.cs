/*
 * Keeps the users tab (eight users, eight iButton keys and the Protegus settings) and converts it
 * to and from the configuration byte array. SetData updates each User in place so its
 * notifications refresh the view, but replaces each IButton row because IButton raises none.
 * GetData packs every field back into the given array and returns it. Strings pass through the
 * Functions codepage helpers into fixed-width fields, and each Par flag, area and option takes one
 * bit. RefreshTelephones hands off to the main window's menu so other lists pick up edited phone
 * numbers.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using SPConfig.CG17.UserControls;

namespace SPConfig.CG17.Data
{
    public class Cg17UsersData : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Image layout: 8 user records from UserOffset (name, phone, e-mail, code, tag ID, Par1-Par5
        /// in bits 0-4, areas in bits 0-7), 8 iButton records (name, key ID), a flags byte
        /// (Protegus, parallel reporting, user 9 arm, user 9 disarm in bits 0-3) and the Protegus
        /// code.
        /// </summary>
        public const int UserOffset = 4000, UserLength = 166, UserCount = 8;
        /// <summary>
        /// Inside one 166-byte user record: name 0..63, phone 64..83, e-mail 84..147, code 148..151
        /// and tag ID 152..163, then the Par byte at 164 and the areas byte at 165, with no gaps.
        /// </summary>
        public const int NameAt = 0, NameLength = 64, TelAt = 64, TelLength = 20, EmailAt = 84, EmailLength = 64;
        public const int CodeAt = 148, CodeLength = 4, TagCodeAt = 152, TagCodeLength = 12, ParAt = 164, AreasAt = 165;
        /// <summary>
        /// Eight users fill 4000..5327 (8 × 166 = 1328), so the iButton records start right after;
        /// each 28-byte record is a 16-byte name followed by a 12-byte key ID.
        /// </summary>
        public const int IButtonOffset = 5328, IButtonLength = 28, IButtonNameLength = 16, IButtonCodeLength = 12;
        /// <summary>
        /// Eight iButtons end at 5328 + 8 × 28 = 5552, the flags byte; the code then takes
        /// 5553..5558.
        /// </summary>
        public const int FlagsOffset = 5552, ProtegusCodeOffset = 5553, ProtegusCodeLength = 6;

        /// <summary>
        /// Only a binding target; SetData and GetData do not touch it.
        /// </summary>
        private User selectedUser;
        private bool protegusEnable;
        private bool parallelReporting;
        private string protegusCode = "";
        private bool user9Arm;
        private bool user9Disarm;

        public ObservableCollection<User> UserList { get; set; }
        public ObservableCollection<IButton> IButtonList { get; set; }

        public Cg17UsersData()
        {
            UserList = new ObservableCollection<User>();
            for (int i = 0; i < UserCount; i++)
            {
                // Id is 0-based and IdStr 1-based; these defaults ("User1", phone "+", empty code)
                // stay until SetData overwrites them.
                UserList.Add(new User { Id = i, IdStr = (i + 1).ToString(), Name = "User" + (i + 1), Tel = "+", Code = "" });
            }
            IButtonList = new ObservableCollection<IButton>();
            for (int i = 0; i < 8; i++)
            {
                IButtonList.Add(new IButton { IdStr = (i + 1).ToString(), Name = "", Code = "" });
            }
        }

        /// <summary>
        /// Each of these setters raises PropertyChanged even when the value is unchanged.
        /// </summary>
        public User SelectedUser { get { return selectedUser; } set { selectedUser = value; OnPropertyChanged("SelectedUser"); } }
        public bool ProtegusEnable { get { return protegusEnable; } set { protegusEnable = value; OnPropertyChanged("ProtegusEnable"); } }
        public bool ParallelReporting { get { return parallelReporting; } set { parallelReporting = value; OnPropertyChanged("ParallelReporting"); } }
        public string ProtegusCode { get { return protegusCode; } set { protegusCode = value; OnPropertyChanged("ProtegusCode"); } }
        public bool User9Arm { get { return user9Arm; } set { user9Arm = value; OnPropertyChanged("User9Arm"); } }
        public bool User9Disarm { get { return user9Disarm; } set { user9Disarm = value; OnPropertyChanged("User9Disarm"); } }

        /// <summary>
        /// The array must reach index 5558, the end of the Protegus code, or reading throws.
        /// </summary>
        public void SetData(byte[] data)
        {
            // The double bound stops at eight records even if UserList holds more, and stops early
            // if it holds fewer.
            for (int i = 0; i < UserList.Count && i < UserCount; i++)
            {
                // For user 2 (i = 1) the record starts at 4000 + 166 = 4166, so the phone is read
                // from 4230..4249.
                int index = UserOffset + i * UserLength;
                User user = UserList[i];
                user.Name = Functions.GetStringFromBytesChangedCharset(data, index + NameAt, NameLength, Globals.CodePage);
                user.Tel = Functions.GetStringFromBytesChangedCharset(data, index + TelAt, TelLength, Globals.CodePage);
                user.Email = Functions.GetStringFromBytesChangedCharset(data, index + EmailAt, EmailLength, Globals.CodePage);
                user.Code = Functions.GetStringFromBytesChangedCharset(data, index + CodeAt, CodeLength, Globals.CodePage);
                user.TagCode = Functions.GetStringFromBytesChangedCharset(data, index + TagCodeAt, TagCodeLength, Globals.CodePage);
                // A Par byte of 0x13 sets Par1, Par2 and Par5 and clears the rest.
                int par = data[index + ParAt];
                user.Par1 = (par & 1) != 0;
                user.Par2 = (par & 2) != 0;
                user.Par3 = (par & 4) != 0;
                user.Par4 = (par & 8) != 0;
                user.Par5 = (par & 16) != 0;
                // AreaList has Cg17ZoneSettingsData.AreaCount (8) items, so j covers bits 0..7 of
                // the areas byte.
                for (int j = 0; j < user.AreaList.Count; j++)
                {
                    user.AreaList[j].IsChecked = (data[index + AreasAt] >> j & 1) != 0;
                }
            }
            // The rows hold plain properties, so each is replaced to show the new values.
            for (int i = 0; i < IButtonList.Count; i++)
            {
                // iButton 4 (i = 3) starts at 5328 + 3 × 28 = 5412, so its key ID is read from
                // 5428..5439.
                int index = IButtonOffset + i * IButtonLength;
                IButtonList[i] = new IButton
                {
                    IdStr = IButtonList[i].IdStr,
                    Name = Functions.GetStringFromBytesChangedCharset(data, index, IButtonNameLength, Globals.CodePage),
                    Code = Functions.GetStringFromBytesChangedCharset(data, index + IButtonNameLength, IButtonCodeLength, Globals.CodePage)
                };
            }
            // A flags byte of 0x05 turns on ProtegusEnable and User9Arm and clears the other two.
            ProtegusEnable = (data[FlagsOffset] & 1) != 0;
            ParallelReporting = (data[FlagsOffset] & 2) != 0;
            User9Arm = (data[FlagsOffset] & 4) != 0;
            User9Disarm = (data[FlagsOffset] & 8) != 0;
            ProtegusCode = Functions.GetStringFromBytesChangedCharset(data, ProtegusCodeOffset, ProtegusCodeLength, Globals.CodePage);
        }

        /// <summary>
        /// Writes the same fields SetData reads into the given array and returns that array. Each
        /// string copy needs the helper to return at least the field width.
        /// </summary>
        public byte[] GetData(byte[] data)
        {
            for (int i = 0; i < UserList.Count && i < UserCount; i++)
            {
                int index = UserOffset + i * UserLength;
                User user = UserList[i];
                Array.Copy(Functions.getBytesFromStringChangedCharset(user.Name, NameLength, Globals.CodePage), 0, data, index + NameAt, NameLength);
                Array.Copy(Functions.getBytesFromStringChangedCharset(user.Tel, TelLength, Globals.CodePage), 0, data, index + TelAt, TelLength);
                Array.Copy(Functions.getBytesFromStringChangedCharset(user.Email, EmailLength, Globals.CodePage), 0, data, index + EmailAt, EmailLength);
                Array.Copy(Functions.getBytesFromStringChangedCharset(user.Code, CodeLength, Globals.CodePage), 0, data, index + CodeAt, CodeLength);
                Array.Copy(Functions.getBytesFromStringChangedCharset(user.TagCode, TagCodeLength, Globals.CodePage), 0, data, index + TagCodeAt, TagCodeLength);
                // The byte is rebuilt whole, so bits 5..7 are written as 0.
                data[index + ParAt] = (byte)((user.Par1 ? 1 : 0) | (user.Par2 ? 2 : 0) | (user.Par3 ? 4 : 0) | (user.Par4 ? 8 : 0) | (user.Par5 ? 16 : 0));
                // Cleared first so that unticked areas do not keep their old bits.
                data[index + AreasAt] = 0;
                for (int j = 0; j < user.AreaList.Count; j++)
                {
                    if (user.AreaList[j].IsChecked)
                        data[index + AreasAt] |= (byte)(1 << j);
                }
            }
            for (int i = 0; i < IButtonList.Count; i++)
            {
                int index = IButtonOffset + i * IButtonLength;
                // Name first, then the key ID right after its 16 bytes, matching the order SetData
                // reads them in.
                Array.Copy(Functions.getBytesFromStringChangedCharset(IButtonList[i].Name, IButtonNameLength, Globals.CodePage), 0, data, index, IButtonNameLength);
                Array.Copy(Functions.getBytesFromStringChangedCharset(IButtonList[i].Code, IButtonCodeLength, Globals.CodePage), 0, data, index + IButtonNameLength, IButtonCodeLength);
            }
            // Bits 4..7 of the flags byte are always written as 0.
            data[FlagsOffset] = (byte)((ProtegusEnable ? 1 : 0) | (ParallelReporting ? 2 : 0) | (User9Arm ? 4 : 0) | (User9Disarm ? 8 : 0));
            Array.Copy(Functions.getBytesFromStringChangedCharset(ProtegusCode, ProtegusCodeLength, Globals.CodePage), 0, data, ProtegusCodeOffset, ProtegusCodeLength);
            return data;
        }

        /// <summary>
        /// Shows the edited phone numbers in the lists that repeat them.
        /// </summary>
        public void RefreshTelephones()
        {
            // Needs the main window and its CG17 menu to exist when called.
            Globals.mainWindow.cg17.menuCg17.RefreshUserListTelValues();
        }

        /// <summary>
        /// Copies the handler to a local before the null check, so a listener removed in between
        /// cannot cause a null call.
        /// </summary>
        protected void OnPropertyChanged(string name)
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(name));
            }
        }

        /// <summary>
        /// IdStr is carried over on each replacement in SetData, so the row number survives a read.
        /// </summary>
        public class IButton
        {
            public string IdStr { get; set; }
            public string Name { get; set; }
            public string Code { get; set; }
        }

        /// <summary>
        /// Email and tag code start empty, the row colour starts as "White" and FwdEnable starts
        /// true; name, phone and code stay null until set, which the Cg17UsersData constructor
        /// does.
        /// </summary>
        public class User : INotifyPropertyChanged
        {
            public event PropertyChangedEventHandler PropertyChanged;

            private int id;
            private string idStr;
            private string name;
            private string tel;
            private string email = "";
            private string code;
            private string tagCode = "";
            private string colorRow = "White";
            private bool fwdEnable = true;
            private string areaText = "";
            private bool par1;
            private bool par2;
            private bool par3;
            private bool par4;
            private bool par5;

            public User()
            {
                // One item per area, matching the eight bits of the record's areas byte.
                AreaList = new ObservableCollection<ItemCombBool>();
                for (int i = 0; i < Cg17ZoneSettingsData.AreaCount; i++)
                {
                    AreaList.Add(new ItemCombBool(i));
                }
            }

            public ObservableCollection<ItemCombBool> AreaList { get; set; }

            public int Id { get { return id; } set { id = value; OnPropertyChanged("Id"); } }
            public string IdStr { get { return idStr; } set { idStr = value; OnPropertyChanged("IdStr"); } }
            public string Name { get { return name; } set { name = value; OnPropertyChanged("Name"); } }
            public string Tel { get { return tel; } set { tel = value; OnPropertyChanged("Tel"); } }
            public string Email { get { return email; } set { email = value; OnPropertyChanged("Email"); } }
            public string Code { get { return code; } set { code = value; OnPropertyChanged("Code"); } }
            public string TagCode { get { return tagCode; } set { tagCode = value; OnPropertyChanged("TagCode"); } }
            /// <summary>
            /// ColorRow, FwdEnable and AreaText are view state only; SetData and GetData neither
            /// read nor write them.
            /// </summary>
            public string ColorRow { get { return colorRow; } set { colorRow = value; OnPropertyChanged("ColorRow"); } }
            public bool FwdEnable { get { return fwdEnable; } set { fwdEnable = value; OnPropertyChanged("FwdEnable"); } }
            public string AreaText { get { return areaText; } set { areaText = value; OnPropertyChanged("AreaText"); } }
            public bool Par1 { get { return par1; } set { par1 = value; OnPropertyChanged("Par1"); } }
            public bool Par2 { get { return par2; } set { par2 = value; OnPropertyChanged("Par2"); } }
            public bool Par3 { get { return par3; } set { par3 = value; OnPropertyChanged("Par3"); } }
            public bool Par4 { get { return par4; } set { par4 = value; OnPropertyChanged("Par4"); } }
            public bool Par5 { get { return par5; } set { par5 = value; OnPropertyChanged("Par5"); } }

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

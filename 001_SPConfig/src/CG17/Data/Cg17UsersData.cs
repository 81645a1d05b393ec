using System.Collections.ObjectModel;
using System.ComponentModel;
using SPConfig.CG17.UserControls;

namespace SPConfig.CG17.Data
{
    public class Cg17UsersData : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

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
            for (int i = 0; i < 8; i++)
            {
                UserList.Add(new User { Id = i, IdStr = (i + 1).ToString(), Name = "User" + (i + 1), Tel = "+", Code = "" });
            }
            IButtonList = new ObservableCollection<IButton>();
            for (int i = 0; i < 8; i++)
            {
                IButtonList.Add(new IButton { IdStr = (i + 1).ToString(), Name = "", Code = "" });
            }
        }

        public User SelectedUser { get { return selectedUser; } set { selectedUser = value; OnPropertyChanged("SelectedUser"); } }
        public bool ProtegusEnable { get { return protegusEnable; } set { protegusEnable = value; OnPropertyChanged("ProtegusEnable"); } }
        public bool ParallelReporting { get { return parallelReporting; } set { parallelReporting = value; OnPropertyChanged("ParallelReporting"); } }
        public string ProtegusCode { get { return protegusCode; } set { protegusCode = value; OnPropertyChanged("ProtegusCode"); } }
        public bool User9Arm { get { return user9Arm; } set { user9Arm = value; OnPropertyChanged("User9Arm"); } }
        public bool User9Disarm { get { return user9Disarm; } set { user9Disarm = value; OnPropertyChanged("User9Disarm"); } }

        /// <summary>
        /// Shows the edited phone numbers in the lists that repeat them.
        /// </summary>
        public void RefreshTelephones()
        {
            Globals.mainWindow.cg17.menuCg17.RefreshUserListTelValues();
        }

        protected void OnPropertyChanged(string name)
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(name));
            }
        }

        public class IButton
        {
            public string IdStr { get; set; }
            public string Name { get; set; }
            public string Code { get; set; }
        }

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

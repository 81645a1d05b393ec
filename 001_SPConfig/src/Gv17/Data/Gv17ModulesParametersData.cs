using System.ComponentModel;

namespace SPConfig.Gv17.Data
{
    /// <summary>
    /// The network parameters of a joined module and its work mode.
    /// </summary>
    public class Gv17ModulesParametersData : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        private bool dhcp;
        public bool Dhcp { get { return dhcp; } set { dhcp = value; OnPropertyChanged("Dhcp"); } }
        /// <summary>
        /// Addresses are held as dotted text with no format check here, so any string the screen
        /// passes in is kept.
        /// </summary>
        private string ip = "0.0.0.0";
        public string Ip { get { return ip; } set { ip = value; OnPropertyChanged("Ip"); } }
        private string mask = "255.255.255.0";
        public string Mask { get { return mask; } set { mask = value; OnPropertyChanged("Mask"); } }
        private string gateway = "0.0.0.0";
        public string Gateway { get { return gateway; } set { gateway = value; OnPropertyChanged("Gateway"); } }
        private string ssidName = "";
        public string SsidName { get { return ssidName; } set { ssidName = value; OnPropertyChanged("SsidName"); } }
        private string ssidPass = "";
        public string SsidPass { get { return ssidPass; } set { ssidPass = value; OnPropertyChanged("SsidPass"); } }
        /// <summary>
        /// Only WorkMode1 starts true. Setting one mode does not clear the others here.
        /// </summary>
        private bool workMode1 = true;
        public bool WorkMode1 { get { return workMode1; } set { workMode1 = value; OnPropertyChanged("WorkMode1"); } }
        private bool workMode2;
        public bool WorkMode2 { get { return workMode2; } set { workMode2 = value; OnPropertyChanged("WorkMode2"); } }
        private bool workMode3;
        public bool WorkMode3 { get { return workMode3; } set { workMode3 = value; OnPropertyChanged("WorkMode3"); } }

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

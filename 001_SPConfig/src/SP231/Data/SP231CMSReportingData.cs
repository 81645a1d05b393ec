using System.ComponentModel;

namespace SPConfig.SP231.Data
{
    /// <summary>
    /// Data of the CMS reporting page. Only the backup channel is bound; the other values sit in
    /// the page's named controls.
    /// </summary>
    public class SP231CMSReportingData : INotifyPropertyChanged
    {
        #region Property Changed
        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged(string name)
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(name));
            }
        }
        #endregion

        /// <summary>
        /// Off while the page forces the backup channel itself.
        /// </summary>
        public bool ShowError { get; set; }

        private int backupReportType;
        /// <summary>
        /// 0 disabled, 1 GPRS, 2 SMS: the index in the backup combo.
        /// </summary>
        public int BackupReportType
        {
            get { return this.backupReportType; }
            set { this.backupReportType = value; this.OnPropertyChanged("BackupReportType"); }
        }
    }
}

using System.Collections.ObjectModel;
using System.ComponentModel;
using SPConfig.CG17.UserControls;

namespace SPConfig.CG17.Data
{
    /// <summary>
    /// Data of the system tab: the areas in test and the number of areas.
    /// </summary>
    public class Cg17SystemOptionSystemTabData : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// The areas in test, one bit an area, then the number of areas minus 1.
        /// </summary>
        public const int AreasInTestOffset = 7840, AreaOffset = 7841;

        protected void OnPropertyChanged(string name)
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(name));
            }
        }

        public Cg17SystemOptionSystemTabData()
        {
            areaList = new ObservableCollection<ItemCombSystem>();
            for (int i = 0; i < 8; i++)
            {
                areaList.Add(new ItemCombSystem(i));
            }
            areaText = "";
        }

        private ObservableCollection<ItemCombSystem> areaList;
        public ObservableCollection<ItemCombSystem> AreaList
        {
            get { return areaList; }
        }

        private string areaText;
        public string AreaText
        {
            get { return areaText; }
            set { areaText = value; OnPropertyChanged("AreaText"); }
        }

        /// <summary>
        /// Number of areas minus 1 (0..7), the index chosen in cmbSysAreas.
        /// </summary>
        private int area;
        public int Area
        {
            get { return area; }
            set { area = value; OnPropertyChanged("Area"); }
        }

        public void SetData(byte[] data)
        {
            for (int i = 0; i < areaList.Count; i++)
            {
                areaList[i].IsChecked = (data[AreasInTestOffset] >> i & 1) != 0;
            }
            Area = data[AreaOffset];
        }

        public byte[] GetData(byte[] data)
        {
            data[AreasInTestOffset] = 0;
            for (int i = 0; i < areaList.Count; i++)
            {
                if (areaList[i].IsChecked)
                    data[AreasInTestOffset] |= (byte)(1 << i);
            }
            data[AreaOffset] = (byte)Area;
            return data;
        }
    }
}

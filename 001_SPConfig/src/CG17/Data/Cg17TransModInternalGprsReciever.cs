using System.Collections.ObjectModel;
using System.ComponentModel;
using SPConfig.CG17.UserControls;

namespace SPConfig.CG17.Data
{
    /// <summary>
    /// Data of the internal GPRS receiver tab: the checked areas and zones and their texts.
    /// </summary>
    public class Cg17TransModInternalGprsReciever : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// The checked areas, one bit an area, then the checked zones, one bit a zone.
        /// </summary>
        public const int AreasOffset = 6370, ZonesOffset = 6371;

        protected void OnPropertyChanged(string name)
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(name));
            }
        }

        /// <summary>
        /// 8 areas and 64 zones, all unchecked.
        /// </summary>
        public Cg17TransModInternalGprsReciever()
        {
            areaList = new ObservableCollection<ItemCombBoolGprsRec>();
            for (int i = 0; i < 8; i++)
            {
                areaList.Add(new ItemCombBoolGprsRec(i));
            }
            zoneList = new ObservableCollection<ItemCombBoolGprsRec>();
            for (int i = 0; i < 64; i++)
            {
                zoneList.Add(new ItemCombBoolGprsRec(i));
            }
            areaText = "";
            zoneText = "";
        }

        public void SetData(byte[] data)
        {
            for (int i = 0; i < areaList.Count; i++)
            {
                areaList[i].IsChecked = (data[AreasOffset] >> i & 1) != 0;
            }
            for (int i = 0; i < zoneList.Count; i++)
            {
                zoneList[i].IsChecked = (data[ZonesOffset + i / 8] >> i % 8 & 1) != 0;
            }
        }

        public byte[] GetData(byte[] data)
        {
            data[AreasOffset] = 0;
            for (int i = 0; i < areaList.Count; i++)
            {
                if (areaList[i].IsChecked)
                    data[AreasOffset] |= (byte)(1 << i);
            }
            for (int i = 0; i < zoneList.Count; i++)
            {
                if (i % 8 == 0)
                    data[ZonesOffset + i / 8] = 0;
                if (zoneList[i].IsChecked)
                    data[ZonesOffset + i / 8] |= (byte)(1 << i % 8);
            }
            return data;
        }

        private ObservableCollection<ItemCombBoolGprsRec> areaList;
        public ObservableCollection<ItemCombBoolGprsRec> AreaList
        {
            get { return areaList; }
        }

        private ObservableCollection<ItemCombBoolGprsRec> zoneList;
        public ObservableCollection<ItemCombBoolGprsRec> ZoneList
        {
            get { return zoneList; }
        }

        private string areaText;
        public string AreaText
        {
            get { return areaText; }
            set { areaText = value; OnPropertyChanged("AreaText"); }
        }

        private string zoneText;
        public string ZoneText
        {
            get { return zoneText; }
            set { zoneText = value; OnPropertyChanged("ZoneText"); }
        }
    }
}

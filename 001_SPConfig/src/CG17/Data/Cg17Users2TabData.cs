using System.Collections.ObjectModel;

namespace SPConfig.CG17.Data
{
    public class Cg17Users2TabData
    {
        public ObservableCollection<TextAck> TextAckList { get; set; }

        public Cg17Users2TabData()
        {
            TextAckList = new ObservableCollection<TextAck>();
            for (int i = 0; i < 8; i++)
            {
                TextAckList.Add(new TextAck { IdStr = (i + 1).ToString(), Text = "" });
            }
        }

        public class TextAck
        {
            public string IdStr { get; set; }
            public string Text { get; set; }
        }
    }
}

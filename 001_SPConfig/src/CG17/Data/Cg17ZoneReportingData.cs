/*
 * Builds the zone reporting rows: for each zone an event row, then a restore row, so zone i owns
 * rows 2i and 2i + 1. Globals.mainWindow must exist, because the translated markers come from it.
 */
using System.Collections.ObjectModel;

namespace SPConfig.CG17.Data
{
    /// <summary>
    /// Each zone owns two rows, its event and its restore, so the rows stay paired 2:1 with the
    /// zone list.
    /// </summary>
    public class Cg17ZoneReportingData
    {
        public ObservableCollection<ZoneRp> ZoneRepList { get; set; }

        public Cg17ZoneReportingData(int zoneCount)
        {
            ZoneRepList = new ObservableCollection<ZoneRp>();
            for (int i = 0; i < zoneCount; i++)
            {
                // Id is the list count before each Add, so it equals the row index; for example,
                // zone i = 1 gets rows 2 and 3. ZnStr starts with the 0-based zone number, while
                // Text uses the 1-based one.
                ZoneRepList.Add(new ZoneRp { Id = ZoneRepList.Count, ZnStr = i.ToString() + Translator.GetTranslation("msgeventSimbol", Globals.mainWindow.currentLanguage, Globals.mainWindow.dt), Text = "Zone " + (i + 1).ToString() });
                ZoneRepList.Add(new ZoneRp { Id = ZoneRepList.Count, ZnStr = i.ToString() + Translator.GetTranslation("msgrestoreSimbol", Globals.mainWindow.currentLanguage, Globals.mainWindow.dt), Text = "Zone " + (i + 1).ToString() + " restore" });
            }
        }

        public class ZoneRp
        {
            public int Id { get; set; }
            public string ZnStr { get; set; }
            public string Text { get; set; }
        }
    }
}

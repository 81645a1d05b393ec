using SPConfig.GV14.GV14UserControls;

namespace SPConfig.GV14
{
    /// <summary>
    /// The GV14's screens. GV14 has no panel of its own: the main window shows this menu.
    /// </summary>
    public class GV14Menu : ModuleMenu
    {
        public GV14Menu()
        {
            DialList = new GV14DialList();
            SmsReporting = new GV14SmsReporting();
            Firmware = new GV14Firmware();
            AddMenuItem("lmiDialListGV14", DialList);
            AddTabItem("tbiSmsReportingGV14", SmsReporting);
            AddTabItem("tbiFirmwareGV14", Firmware);
        }

        public GV14DialList DialList { get; private set; }
        public GV14SmsReporting SmsReporting { get; private set; }
        public GV14Firmware Firmware { get; private set; }
    }
}

using System.Windows.Controls;
using SPConfig.SP231.Data;

namespace SPConfig.SP231.SP231UserControls
{
    /// <summary>
    /// The system scheduler tab, as far as the partitions tab uses it: its schedules.
    /// </summary>
    public class SP231SystemSchedulerTab : UserControl
    {
        SP231SystemSchedulerTabData systemSchedulerTabData = new SP231SystemSchedulerTabData();

        public SP231SystemSchedulerTabData GetSP231SystemSchedulerTabData
        {
            get { return systemSchedulerTabData; }
        }
    }
}

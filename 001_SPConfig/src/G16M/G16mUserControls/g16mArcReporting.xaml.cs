/*
 * A WPF user control that, when its GPRS reporting settings tab gets focus while the tab control's
 * index is 1, runs the ARC settings check and sends focus back to the reporting tab if the check
 * returns false.
 */
using System.Windows;
using System.Windows.Controls;

namespace SPConfig.G16M.G16mUserControls
{
    /// <summary>
    /// Interaction logic for g16mArcReporting.xaml
    /// </summary>
    public partial class G16mArcReporting : UserControl
    {
        public G16mArcReporting()
        {
            InitializeComponent();
        }

        private void tbiGprsReportingSettings_GotFocus(object sender, RoutedEventArgs e)
        {
            if (tabGprsReporting.SelectedIndex == 1)
            {
                bool isCurrentArcSettingStillValid = Globals.mainWindow.g16m.CheckAndAskIfArcSettingsIsLegit();
                // Pumps pending Windows Forms messages after the check and before focus may be
                // moved.
                System.Windows.Forms.Application.DoEvents();
                if (!isCurrentArcSettingStillValid)
                {
                    // Marking the event handled and focusing tbiGprsReportingReporting keeps the
                    // user off the settings tab while the check fails.
                    e.Handled = true;
                    tbiGprsReportingReporting.Focus();
                }
            }
        }
    }
}

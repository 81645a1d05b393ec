using System.Windows.Controls;

namespace SPConfig.Gv17.UserControls
{
    /// <summary>
    /// The module's system options; cmbSmsChar picks the charset of the SMS and user texts.
    /// </summary>
    public partial class Gv17SystemOptions : UserControl
    {
        public Gv17SystemOptions()
        {
            InitializeComponent();
            Translator.SetControlTranslation(lblSmsChar, Globals.Language, Globals.mainWindow.dt);
        }
    }
}

/*
 * Backs a WPF grid bound to a new G16FEventSummuryData, which the constructor adds to
 * Globals.datagridsForTranslateCG17 after InitializeComponent. Column 3 takes at most three
 * characters, with no spaces, and only input that GetColumnValidation accepts under the hex-digit
 * pattern. Column 4 takes up to 32 characters with no filter.
 */
using SPConfig.CG17.Data;
using SPConfig.SP231.Validations;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace SPConfig.CG17.UserControls
{
    /// <summary>
    /// Interaction logic for G16FEventSummury.xaml
    /// </summary>
    public partial class G16FEventSummury : UserControl
    {
        G16FEventSummuryData dataContext;
        public G16FEventSummury()
        {
            InitializeComponent();

            Globals.datagridsForTranslateCG17.Add(dtgEvSumEventes);

            dataContext = new G16FEventSummuryData();
            this.DataContext = dataContext;
        }

        public G16FEventSummuryData GetDataContext
        {
            get { return dataContext; }
        }

        private void dtgEvSumEventes_PreviewKeyDown_1(object sender, KeyEventArgs e)
        {
            try
            {
                // Read before the TextBox check, so with no selected cell it throws and the empty
                // catch ends the handler.
                int columnIndex = dtgEvSumEventes.SelectedCells[0].Column.DisplayIndex;
                if (e.OriginalSource.GetType() != typeof(System.Windows.Controls.TextBox))
                    return;

                // MaxLength 3, and the space key is blocked before it reaches the editor.
                if (columnIndex == 3)
                {
                    TextBox tb = (System.Windows.Controls.TextBox)e.OriginalSource;
                    tb.MaxLength = 3;
                    e.Handled = (e.Key == Key.Space);
                }

                if (columnIndex == 4)
                {
                    TextBox tb = (System.Windows.Controls.TextBox)e.OriginalSource;
                    tb.MaxLength = 32;
                }
            }
            catch
            {
            }
        }

        private void dtgEvSumEventes_PreviewTextInput_1(object sender, System.Windows.Input.TextCompositionEventArgs e)
        {
            try
            {
                int columnIndex = dtgEvSumEventes.SelectedCells[0].Column.DisplayIndex;
                if (e.OriginalSource.GetType() != typeof(System.Windows.Controls.TextBox))
                    return;

           
                if (columnIndex == 3)
                {
                    // Starts as rejected, so if the cast or validation throws, the typed text is
                    // refused.
                    bool reject = true;
                    try
                    {
                        TextBox tb = (System.Windows.Controls.TextBox)e.OriginalSource;
                        // The result of GetColumnValidation goes straight to Handled, so true
                        // rejects the input.
                        reject = ValidationFunctions.GetColumnValidation(tb.Text, tb.CaretIndex, e.Text, "[^0-9A-Fa-f]+");
                    }
                    catch { }
                    e.Handled = reject;
                }

                if (columnIndex == 4)
                {
                    // Column 4 accepts any typed text.
                    bool reject = false;
                    e.Handled = reject;
                }

            }
            catch
            {
            }
        }
    }
}

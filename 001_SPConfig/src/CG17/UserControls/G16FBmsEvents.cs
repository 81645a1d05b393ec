/*
 * Backs a WPF grid bound to a new G16FBmsEventsData, which the constructor adds to
 * Globals.datagridsForTranslateCG17 after InitializeComponent. On key-down the editing text box
 * gets its MaxLength from the display column: three characters for columns 3 and 4, 32 for column
 * 5 and 24 for column 1. Spaces are blocked in columns 3 and 4, and text input is checked against
 * hex digits in column 4 and decimal digits in column 3.
 */
using SPConfig.CG17.Data;
using SPConfig.SP231.Validations;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace SPConfig.CG17.UserControls
{
    /// <summary>
    /// Interaction logic for G16FBmsEvents.xaml
    /// </summary>
    public partial class G16FBmsEvents : UserControl
    {
        G16FBmsEventsData dataContext;
        public G16FBmsEvents()
        {
            InitializeComponent();

            Globals.datagridsForTranslateCG17.Add(dtgEvSumEventes);


            dataContext = new G16FBmsEventsData();
            this.DataContext = dataContext;
        }

        public G16FBmsEventsData GetDataContext
        {
            get { return dataContext; }
        }

        /// <summary>
        /// The column is read before the TextBox check, so with no selected cell the lookup throws
        /// and the empty catch ends the handler.
        /// </summary>
        private void dtgEvSumEventes_PreviewKeyDown_1(object sender, KeyEventArgs e)
        {
            try
            {
                int columnIndex = dtgEvSumEventes.SelectedCells[0].Column.DisplayIndex;
                if (e.OriginalSource.GetType() != typeof(System.Windows.Controls.TextBox))
                    return;

                if (columnIndex == 3 || columnIndex == 4)
                {
                    TextBox tb = (System.Windows.Controls.TextBox)e.OriginalSource;
                    tb.MaxLength = 3;
                    e.Handled = (e.Key == Key.Space);
                }
                else if (columnIndex == 5)
                {
                    TextBox tb = (System.Windows.Controls.TextBox)e.OriginalSource;
                    tb.MaxLength = 32;
                }
                else if (columnIndex == 1)
                {
                    TextBox tb = (System.Windows.Controls.TextBox)e.OriginalSource;
                    tb.MaxLength = 24;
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
                if (columnIndex == 4)
                {
                    // Starts as rejected, so if the cast or validation throws, the typed text is
                    // refused.
                    bool reject = true;
                    try
                    {
                        TextBox tb = (System.Windows.Controls.TextBox)e.OriginalSource;
                        // GetColumnValidation gets the current text, the caret position, the typed
                        // text and a pattern of disallowed characters; its result goes straight to
                        // Handled, so true rejects the input.
                        reject = ValidationFunctions.GetColumnValidation(tb.Text, tb.CaretIndex, e.Text, "[^0-9A-Fa-f]+");
                    }
                    catch { }
                    e.Handled = reject;
                }
                if (columnIndex == 3)
                {
                    bool reject = true;
                    try
                    {
                        TextBox tb = (System.Windows.Controls.TextBox)e.OriginalSource;
                        // Same check with a digits-only pattern for column 3.
                        reject = ValidationFunctions.GetColumnValidation(tb.Text, tb.CaretIndex, e.Text, "[^0-9]+");
                    }
                    catch { }
                    e.Handled = reject;
                }
            }
            catch
            {
            }
        }




    }
}

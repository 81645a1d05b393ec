/*
 * A doors grid bound to a Gv17ModulesDoorsData instance, which the constructor creates and
 * GetDataContext exposes. Preview handlers apply editing rules by column display index: column 1
 * is capped at 31 characters, and column 3 takes only digits, at most 4 of them, with the value
 * clamped to 9999. The mouse-enter and lost-focus handlers do nothing, and exceptions in the input
 * handlers are swallowed.
 */
using SPConfig.Gv17.Data;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Text.RegularExpressions;

namespace SPConfig.Gv17.UserControls
{
    /// <summary>
    /// Логика взаимодействия для Gv17ModulesDoors.xaml
    /// </summary>
    public partial class Gv17ModulesDoors : System.Windows.Controls.UserControl
    {

        private Gv17ModulesDoorsData dataContext; //Контекст данных для заполнения при инициализации и последующей передачей в файл конфигурации.
        /// <summary>
        /// This is the same object that is set as DataContext, so reading it gives the values
        /// edited in the grid.
        /// </summary>
        public Gv17ModulesDoorsData GetDataContext { get => dataContext; }

        public Gv17ModulesDoors()
        {
            InitializeComponent();
            dataContext = new Data.Gv17ModulesDoorsData();
            DataContext = dataContext;
        }

        void RowMouseEnter(object sender, System.Windows.Input.MouseEventArgs args) {


        }
        private void dtgRsModules_PreviewLostKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
        }

        private void dtgRsModules_PreviewTextInput_1(object sender, System.Windows.Input.TextCompositionEventArgs e)
        {
            try
            {
       
                    if (e.OriginalSource.GetType() != typeof(TextBox))
                    {
                        return;
                    }
                    // If no cell is selected, this indexer throws, and the outer catch lets the
                    // input through unfiltered.
                    int cellColumn = dtgDoors.SelectedCells[0].Column.DisplayIndex;
                    if (cellColumn == 3)
                    {
                    try
                    {
                        TextBox t = (TextBox)e.OriginalSource;
                        Regex regex = new Regex("[^0-9]+"); //regex that matches disallowed text
                        // Text with any character outside 0-9 is marked handled, so it never
                        // reaches the cell.
                        e.Handled = regex.IsMatch(e.Text);
                    }
                    catch { }
                }
                
            }
            catch
            {
               
            }
        }

        private void dtgRsModules_PreviewKeyDown_1(object sender, System.Windows.Input.KeyEventArgs e)
        {
            try
            {
                if (e.OriginalSource.GetType() != typeof(TextBox))
                {
                    return;
                }
                int cellColumn = dtgDoors.SelectedCells[0].Column.DisplayIndex;
                if (cellColumn == 1)
                {
                    TextBox t = (TextBox)e.OriginalSource;
                    t.MaxLength = 31;


                }
                
                if (cellColumn == 3)
                {
                    TextBox t = (TextBox)e.OriginalSource;
                    t.MaxLength = 4;
                    // An empty cell is set to "0" first, because Convert.ToInt32 would throw on an
                    // empty string; the "0" is selected, so the digit typed replaces it.
                    if (t.Text == "") { t.Text = "0"; t.SelectAll(); }
                    // The check sees the text before this key is applied, so a bound value of
                    // 12000 becomes "9999" on the next key press in the cell.
                    if (System.Convert.ToInt32(t.Text) > 9999)
                    {
                        t.Text = 9999.ToString();
                        t.Focus();
                        t.CaretIndex = t.Text.Length;
                    }
                }
            }
            catch { }
        }
    }
}

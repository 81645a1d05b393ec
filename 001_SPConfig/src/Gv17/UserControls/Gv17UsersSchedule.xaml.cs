/*
 * Code-behind for the user schedule view, bound to a Gv17UsersScheduleData reachable through
 * GetDataContext. When a masked time box loses focus, unfilled mask places become zeros and the
 * leading and trailing two-digit values are clamped to 23 and 59.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using SPConfig.Gv17.Data;
using Xceed.Wpf.Toolkit;

namespace SPConfig.Gv17.UserControls
{
    /// <summary>
    /// Логика взаимодействия для Gv17UsersSchedule.xaml
    /// </summary>
    public partial class Gv17UsersSchedule : UserControl
    {
        Gv17UsersScheduleData dataContext;

        public Gv17UsersSchedule()
        {
            InitializeComponent();

            dataContext = new Gv17UsersScheduleData();
            this.DataContext = dataContext;
        }

        public Gv17UsersScheduleData GetDataContext
        {
            get { return dataContext; }
            set { dataContext = value; }
        }

        private void MaskedTextBox_PreviewLostKeyboardFocus_1(object sender, KeyboardFocusChangedEventArgs e)
        {
            // Traced: "25:7_" becomes "25:70", the first value 25 is clamped to "23:70", and the
            // last value 70 gives "23:59". Remove(3) keeps the first three characters, so the text
            // is taken to be in HH:MM form.
            MaskedTextBox maskedTextBox = (MaskedTextBox)sender;
            maskedTextBox.Text = maskedTextBox.Text.Replace('_', '0');

            string value = maskedTextBox.Text; //the time format : 08:00 - 22:00

            try
            {
                int firstValue = Convert.ToInt32(value.Substring(0, 2));   //08
                int lastValue = Convert.ToInt32(value.Substring(value.Length - 2, 2));  //00

                if (firstValue > 23)
                {
                    maskedTextBox.Text = "23" + maskedTextBox.Text.Substring(2);
                }

                if (lastValue > 59)
                {
                    maskedTextBox.Text = maskedTextBox.Text.Remove(3) + "59";
                }
            }
            catch
            {
                // Text that cannot be converted, such as a non-digit or a too-short value, marks
                // the focus change as handled and leaves the text as it is.
                e.Handled = true;
            }
        }
    }
}

/*
 * Handles input for a WPF system-options tab of the CG17 configuration: filtering typed
 * characters, correcting numeric and time fields when focus leaves them, and reading or setting
 * the clock. The constructor caps password lengths, adjusts the layout and hides the SIM group,
 * then binds a fresh Cg17SystemOptionSystemTabData as DataContext. Preview text handlers reject
 * unwanted characters, and focus-loss handlers fill empty fields with zero or clamp values to
 * maximums. Area checkboxes rebuild a comma-separated area list on that data object. Clock reads
 * and writes use Globals.mainWindow.cg17.readWrite directly, or RemoteConfig when
 * Globals.ThrouRemoteControl is set, and the answer is shown in lblModulesTime.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using SPConfig.CG17.Data;
using System.Text.RegularExpressions;
using Xceed.Wpf.Toolkit;
using SPConfig.Remote;

namespace SPConfig.CG17.UserControls
{
    /// <summary>
    /// Interaction logic for Cg17SystemOptionsSystemTab.xaml
    /// </summary>
    public partial class Cg17SystemOptionsSystemTab : UserControl
    {
        /// <summary>
        /// The one data object for this tab, also assigned as DataContext, so XAML bindings and
        /// callers of GetDataContext work on the same instance.
        /// </summary>
        private Cg17SystemOptionSystemTabData dataContext;

        public Cg17SystemOptionsSystemTab()
        {
            InitializeComponent();
            // set psswodr lenth
            PasswordBox psb = (PasswordBox)txbSimCardPinPas.Child;       psb.MaxLength = 4;
            psb = (PasswordBox)txbPass1.Child; psb.MaxLength = 28;
            // Created before being assigned to DataContext, so bindings resolve against this
            // field's object.
            dataContext = new Cg17SystemOptionSystemTabData();
            this.DataContext = dataContext;
            cmbAreasInTest.VerticalContentAlignment = System.Windows.VerticalAlignment.Bottom;
           
            grbGeneralMainCG17.Height = 414;
            grbSysTimeSyncSp3.Margin = new System.Windows.Thickness(407, 181, 0, 0);
            // The SIM group and its two labels start hidden, and the group is moved to the left
            // edge of the layout.
            gr1SimMain.Visibility = Visibility.Hidden;
            gr1SimMain.Margin = new System.Windows.Thickness(407, 0, 0, 0);
            lblSysSetSim1.Visibility = Visibility.Hidden;
            lblSysSetSim2.Visibility = Visibility.Hidden;

            psb = (PasswordBox)tx1SimCardPinPas.Child; psb.MaxLength = 4;
            psb = (PasswordBox)tx1Pass1.Child; psb.MaxLength = 28;
            psb = (PasswordBox)txtPass12.Child; psb.MaxLength = 28;
            txtLockedIccidSimMain2.Visibility = Visibility.Hidden; 
        }

        /// <summary>
        /// Returns the same object the bindings use, so values written through it, as ReTextArea
        /// does, reach the bound controls.
        /// </summary>
        public Cg17SystemOptionSystemTabData GetDataContext
        {
            get { return dataContext; }
        }
        // Preview Text Input Event Args funkcijas (ieladejas pirms vertibas ievadisanas)
        private void PreviewTextImputHex(object sender, TextCompositionEventArgs e)
        {
            // Any character outside 0-9, A-F and a-f cancels the whole input: typing "G" is
            // blocked and "a" goes through.
            Regex regex = new Regex("[^0-9A-Fa-f]+");
            e.Handled = regex.IsMatch(e.Text);
        }
 
       private void FourSimbols(object sender, KeyboardFocusChangedEventArgs e)
        {
            // The exact type is compared, so subclasses of TextBox or PasswordBox are skipped. An
            // empty field is accepted. Lengths 1 to 3 show the translated error, mark the event
            // handled and put focus back on the field.
            if (e.OriginalSource.GetType() == typeof(TextBox))
            {
               TextBox txb=(TextBox)e.OriginalSource;
               if (txb.Text.Length < 4 && txb.Text.Length != 0)
               {
                   System.Windows.MessageBox.Show(Translator.GetTranslation("msgFieldMustBe4", Globals.Language, Globals.mainWindow.dt), Translator.GetTranslation("msgErrorTitle", Globals.Language, Globals.mainWindow.dt), MessageBoxButton.OK, MessageBoxImage.Error);
                   e.Handled = true;
                   txb.Focus();
                   return;
               }
            }
            if (e.OriginalSource.GetType() == typeof(PasswordBox))
            {
                PasswordBox txb = (PasswordBox)e.OriginalSource;
                if (txb.Password.Length < 4 && txb.Password.Length != 0)
                {
                    System.Windows.MessageBox.Show(Translator.GetTranslation("msgFieldMustBe4", Globals.Language, Globals.mainWindow.dt), Translator.GetTranslation("msgErrorTitle", Globals.Language, Globals.mainWindow.dt), MessageBoxButton.OK, MessageBoxImage.Error);
                    e.Handled = true;
                    txb.Focus();
                    return;
                }
            }
        }
       private void IgnoreSpaceSimbol(object sender, KeyEventArgs e)
       {
           // Cancels every Space key press, whatever the text filters below allow.
           e.Handled = (e.Key == Key.Space);
       }
        private void PreviewTextImputAscII(object sender, TextCompositionEventArgs e)
        {
            // Rejects any character above 0x7F, for example an accented letter, and keeps plain
            // ASCII.
            Regex regex = new Regex("[^\x00-\x7F]");
            e.Handled = regex.IsMatch(e.Text);
        }
        private void PreviewTextImputNumbers(object sender, TextCompositionEventArgs e)
        {
            // Digits only. A minus sign is also blocked, so these fields cannot hold negative
            // numbers.
            Regex regex = new Regex("[^0-9]+");
            e.Handled = regex.IsMatch(e.Text);
        }
        private void PreviewKeyUpZeroTestTime(object sender, KeyEventArgs e)
        {
            // Acts only on the two boxes matched by Name and parses with Convert.ToInt32, which
            // relies on the digit filter. Together the caps give a maximum of 10 days and 15
            // hours.
            TextBox tb = (TextBox)e.OriginalSource;
            if (tb.Name == "txbTestTime")
            {
                if ((tb.Text.Length > 0) && (Convert.ToInt32(tb.Text) > 23)) tb.Text = "23";
                // When days is exactly "10", hours are capped at 15: typing 20 becomes 15, while
                // 20 with 9 days stays at 20 after the 23 cap.
                if ((tb.Text.Length > 0) && (Convert.ToInt32(tb.Text) > 15) &&(txbTestTimeDays.Text=="10")) tb.Text = "15";
            }
            else  if (tb.Name == "txbTestTimeDays")
            {
                // Any value of 10 or more becomes "10". The hours box is then checked again so it
                // cannot stay above 15.
                if ((tb.Text.Length > 0) && (Convert.ToInt32(tb.Text) >= 10)) tb.Text = "10";
                if ((tb.Text == "10") && (txbTestTime.Text.Length > 0) && (Convert.ToInt32(txbTestTime.Text) > 15)) txbTestTime.Text = "15";

            }
        }
        private void LostFocusTestTime(object sender, KeyboardFocusChangedEventArgs e)
        {
            TextBox tb = (TextBox)e.OriginalSource;
            // An empty field becomes "0" and keeps focus, with the caret moved after the zero so
            // typing continues naturally.
            if (tb.Text == "")
            {
                tb.Text = "0";
                tb.Focus();
                tb.CaretIndex = tb.Text.Length;
            }
            
        }
        private void txbSirenaTime_PreviewLostKeyboardFocus_1(object sender, KeyboardFocusChangedEventArgs e)
        {
            TextBox tb = (TextBox)e.OriginalSource;
            if (tb.Text == "")
            {
                tb.Text = "0";
                tb.Focus();
                tb.CaretIndex = tb.Text.Length;
            }
            // Runs after the empty fill, so the result lies between 0 and 999: "1200" becomes
            // "999".
            if ((tb.Text.Length > 0) && (Convert.ToInt32(tb.Text) > 999)) tb.Text = "999";
        }
        private void txbSuspendEvent_PreviewLostKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            TextBox tb = (TextBox)e.OriginalSource;
            if (tb.Text == "")
            {
                tb.Text = "0";
                tb.Focus();
                tb.CaretIndex = tb.Text.Length;
            }
            // Same empty fill, with a maximum of 15: "40" becomes "15".
            if ((tb.Text.Length > 0) && (Convert.ToInt32(tb.Text) > 15)) tb.Text = "15";
        }
        private void txbSuspendEventPer_PreviewLostKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            TextBox tb = (TextBox)e.OriginalSource;
            if (tb.Text == "")
            {
                tb.Text = "0";
                tb.Focus();
                tb.CaretIndex = tb.Text.Length;
            }
        }
        private void txbEmptyToZero(object sender, KeyboardFocusChangedEventArgs e)
        {
            TextBox tb = (TextBox)e.OriginalSource;
            if (tb.Text == "")
            {
                tb.Text = "0";
                tb.Focus();
                tb.CaretIndex = tb.Text.Length;
            }
        
        }
        private void msbTestTime_PreviewLostKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            // Uses sender rather than OriginalSource. Mask placeholders '_' become '0', so "1_:3_"
            // turns into "10:30" before parsing.
            MaskedTextBox tb = (MaskedTextBox)sender;
            tb.Text = tb.Text.Replace('_', '0');
            string str = tb.Text;
            try
            {
                // The hour comes from the first two characters and the minute from the last two.
                // Any parse failure is caught and only marks the event handled.
                int hour = Convert.ToInt32(str.Substring(0, 2));
                int min = Convert.ToInt32(str.Substring(str.Length - 2, 2));
                
                if (hour > 23) { tb.Text = ("23" + tb.Text.Substring(2)); }
                // Remove(3) keeps the hour and separator before appending "59". For "25:70", the
                // hour step gives "23:70" and this step gives "23:59".
                if (min > 59) { tb.Text = tb.Text.Remove(3) + "59"; }
            }
            catch { e.Handled = true; }
        }




        /// <summary>
        /// Shows or hides all area-related labels, inputs and the group box together.
        /// </summary>
        public void SetAreaVisibliti(Visibility vis)
        {
            grbSysAreaGrpbx.Visibility = vis;
            lblSysAreas.Visibility = vis;
            cmbSysAreas.Visibility = vis;
            lblSirenaTime.Visibility = vis;
            txbSirenaTime.Visibility = vis;
            lblSecMain.Visibility = vis;
            lblSirenaSquack.Visibility = vis;
            chbSirenaSquak.Visibility = vis;
            lblEntryTime.Visibility = vis;
            txbEntryTime.Visibility = vis;
            lblExitTime.Visibility = vis;
            txbExitTime.Visibility = vis;
            lblControlTypeLbl.Visibility = vis;
            cmbControlType.Visibility = vis;
        }
        public void ReTextArea()
        {
           // Builds the 1-based positions of checked items: items 0, 2 and 3 checked give
           // "1,3,4,". The trailing comma is then removed. With nothing checked the text stays "".
           GetDataContext.AreaText = "";
            for (int i = 0; i < GetDataContext.AreaList.Count; i++)
            {
                if (GetDataContext.AreaList[i].IsChecked == true) GetDataContext.AreaText += (i + 1).ToString() + ",";
            }
            int lng = GetDataContext.AreaText.Length;
            if (lng > 0) GetDataContext.AreaText = GetDataContext.AreaText.Remove(lng - 1);
          
        }

        private void CheckBox_Click(object sender, RoutedEventArgs e)
        {
            // Every checkbox click rebuilds the whole area text from AreaList.
            ReTextArea();
        }
        private void btnSysBtnReadTimeSp3_Click(object sender, RoutedEventArgs e)
        {
            ReadTime();
        }
        private void ReadTime()
        {
            // On the remote path, SetStatusAndEnableThis(..., false) shows the reading status
            // first, and the done or failed call passes true afterwards. A null answer on either
            // path leaves the label unchanged.
            string resultado= null;
            if (!Globals.ThrouRemoteControl)
            {
                resultado = Globals.mainWindow.cg17.readWrite.GetTime();
            }
            else
            {
                Globals.mainWindow.cg17.SetStatusAndEnableThis("msgReadingCG17", false);
                resultado = RemoteConfig.G16GetTime(5000, 1);
                if (resultado != null)
                {
                    Globals.mainWindow.cg17.SetStatusAndEnableThis("msgReadingDoneCG17", true);
                }
                else
                {
                    Globals.mainWindow.cg17.SetStatusAndEnableThis("msgReadingFailedCG17", true);
                }
            }
            if (resultado == null)
            {
                return;
            }
            // A "TIM:" prefix is removed before display, so "TIM:abc" shows "abc". A reply that is
            // exactly "TIM:" fails the length test and is shown as is.
            if (resultado.Length > 4 && resultado.Substring(0, 4) == "TIM:")
            {
                lblModulesTime.Content = resultado.Substring(4);
            }
            else
            {
                lblModulesTime.Content = resultado;
            }
        }

        private void btnSysBtnSetTimeSp3_Click(object sender, RoutedEventArgs e)
        {
            // The PC's current local time is sent as 19 ASCII bytes in year-month-day
            // hour:minute:second order.
            string texto = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
            byte[] datos = System.Text.Encoding.ASCII.GetBytes(texto);
            bool resultado = false;
            if (!Globals.ThrouRemoteControl)
            {
                resultado = Globals.mainWindow.cg17.readWrite.SetTime(datos);
                // On the local path the label is only updated by reading the time back after a
                // successful write. A failed write changes nothing on screen.
                if (resultado) ReadTime();
            }
            else
            {
                Globals.mainWindow.cg17.SetStatusAndEnableThis("msgWritingCG17", false);
                // On the remote path the reply to the set call is shown directly, with the same
                // "TIM:" stripping as ReadTime.
                string resul = RemoteConfig.G16SetTime(datos);
                if (resul != null)
                {
                    Globals.mainWindow.cg17.SetStatusAndEnableThis("msgWritingDoneCG17", true);
                    if (resul.Length > 4 && resul.Substring(0, 4) == "TIM:")
                    {
                        lblModulesTime.Content = resul.Substring(4);
                    }
                    else
                    {
                        lblModulesTime.Content = resul;
                    }
                }
                else
                {
                    Globals.mainWindow.cg17.SetStatusAndEnableThis("msgWritingFailedCG17", true);
                }
            }
        }
        private void txbSp3TimeZone_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            // Only a plain TextBox is filtered. A '+' or '-' is allowed only at caret position 0,
            // so a sign can only lead the value.
            if (e.OriginalSource.GetType() != typeof(TextBox)) return;
            if (e.Text == "-" || e.Text == "+")
            {
                if (((TextBox)e.OriginalSource).CaretIndex != 0)
                {
                    e.Handled = true;
                }
            }
            else
            {
                // Only the last character of the composed text is tested for being a digit.
                if (!Char.IsDigit((e.Text), e.Text.Length - 1))
                {
                    e.Handled = true;

                }
            }
        }

        private void txbSp3TimeZone_PreviewLostKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
        }
        private void ZeroToOne(object sender, KeyboardFocusChangedEventArgs e)
        {
            // Empty or "0" becomes "1", so the field cannot be left below one.
            TextBox tb = (TextBox)e.OriginalSource;
            if (tb.Text == "0" || tb.Text == "")
            {
                tb.Text = "1";
            }
        }

        private void txbAcFailure_PreviewLostKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            TextBox tb = (TextBox)e.OriginalSource;
            // Fills an empty field with "0" but, unlike the similar handlers, does not refocus it
            // or move the caret.
            if (tb.Text == "") tb.Text = "0";
            
        }

        private void txbRestoreEvent_Copy_PreviewLostKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            // An empty field becomes "0". Text that fails int.TryParse, including values too large
            // for int, also becomes "0". Parsed values above 59 become "59".
            TextBox tb = (TextBox)e.OriginalSource;
            if (tb.Text == "")
            {
                tb.Text = "0";
                return;
            }
            int tempInt = 0;
            bool parseResult = int.TryParse(tb.Text, out tempInt);
            if (!parseResult)
            {
                tb.Text = "0";
            }
            else
            {
                if (tempInt > 59)
                {
                    tb.Text = "59";
                }
            }
        }

        private void FourSimbolsExecly(object sender, KeyboardFocusChangedEventArgs e)
        {
            // Like FourSimbols, but an empty field is rejected too, so at least 4 characters are
            // needed before focus can leave.
            if (e.OriginalSource.GetType() == typeof(TextBox))
            {
                TextBox txb = (TextBox)e.OriginalSource;
                if (txb.Text.Length < 4)
                {
                    System.Windows.MessageBox.Show(Translator.GetTranslation("msgFieldMustBe4", Globals.Language, Globals.mainWindow.dt), Translator.GetTranslation("msgErrorTitle", Globals.Language, Globals.mainWindow.dt), MessageBoxButton.OK, MessageBoxImage.Error);
                    e.Handled = true;
                    txb.Focus();
                    return;
                }
            }
            if (e.OriginalSource.GetType() == typeof(PasswordBox))
            {
                PasswordBox txb = (PasswordBox)e.OriginalSource;
                if (txb.Password.Length < 4)
                {
                    System.Windows.MessageBox.Show(Translator.GetTranslation("msgFieldMustBe4", Globals.Language, Globals.mainWindow.dt), Translator.GetTranslation("msgErrorTitle", Globals.Language, Globals.mainWindow.dt), MessageBoxButton.OK, MessageBoxImage.Error);
                    e.Handled = true;
                    txb.Focus();
                }
            }
        }
    }

}

/*
 * A WPF settings panel for reporting channels, with a primary and a backup channel that can each
 * be GPRS (host and port) or SMS (phone number). The constructor creates one SP231CMSReportingData
 * object and makes it the DataContext, and GetSP231CMSReportingData hands out that same instance
 * to other code. Most handlers filter keystrokes and typed text per box, clamp numbers on key-up
 * or focus loss, or pass phone-number checks to Functions. CheckAvailability enables, disables or
 * hides controls from the selections in cmbPrimary and cmbBackup, and runs on every primary change
 * and every visibility change.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using SPConfig.SP231.Data;
using System.Text.RegularExpressions;
using System.Net;

namespace SPConfig.SP231.SP231UserControls
{
	public partial class SP231CMSReporting : System.Windows.Controls.UserControl
	{
		/// <summary>
		/// Created once in the constructor and never replaced, so the DataContext and the getter
		/// always refer to the same object.
		/// </summary>
		SP231CMSReportingData sp231CMSReportingData;

		public SP231CMSReporting()
		{
			InitializeComponent();
			sp231CMSReportingData = new SP231CMSReportingData();
			this.DataContext = sp231CMSReportingData;
		}

		public SP231CMSReportingData GetSP231CMSReportingData
		{
			get { return sp231CMSReportingData; }
		}

		#region Reporting events

		/// <summary>
		/// Space is rejected at key level. The digit-only rule for this box is applied separately
		/// in PreviewTextInput.
		/// </summary>
		private void txbRemotePort_PreviewKeyDown(object sender, KeyEventArgs e)
		{
			if (e.Key == System.Windows.Input.Key.Space) { e.Handled = true; }
			else { e.Handled = false; }
		}
		private void txbRemotePort_PreviewKeyUp(object sender, KeyEventArgs e)
		{
			if (e.Key == System.Windows.Input.Key.Space) { e.Handled = true; }
			else { e.Handled = false; }
		}
		private void txbRemotePort_PreviewTextInput(object sender, TextCompositionEventArgs e)
		{
			// The pattern matches any run of non-digits. A match sets Handled, which drops the
			// whole input, so "5" passes and "5a" or "-" is rejected.
			Regex regex = new Regex("[^0-9]+");
			e.Handled = regex.IsMatch(e.Text);
		}

		private void txbSMSTel1_PreviewKeyUp(object sender, KeyEventArgs e)
		{
			// Any exception here is swallowed, so a failed cast or caret update leaves the box
			// unchanged and does not interrupt typing.
			try
			{
				//keeps "+" symbol at the begin position, and all maximum lenght(in the first symbol "+")
				TextBox txtbx = (TextBox)e.OriginalSource;
				if (txtbx.Text == null || txtbx.Text == "+" || txtbx.Text == "")
				{
					txtbx.Text = "+";

					txtbx.Focus();
					// Focus and the caret move to the end, after the "+", so that the next digit
					// is typed after the prefix.
					txtbx.CaretIndex = txtbx.Text.Length;
				}
			}
			catch
			{ }
		}
		/// <summary>
		/// MaxLength is recomputed from the text before this key is applied, so a new prefix counts
		/// from the next keystroke on. Text of two characters or fewer keeps the previous
		/// MaxLength.
		/// </summary>
		private void txbSMSTel1_PreviewKeyDown(object sender, KeyEventArgs e)
		{
			string tel = txbSMSTel1.Text;
			if (tel.Length > 2)
			{
				// Each limit is the prefix length plus 16: "+00…" gives 3+16=19, "00…" gives
				// 2+16=18, a plain "+" gives 1+16=17, and no prefix gives 16. For example, "+0049"
				// yields 19.
				if (tel[0] == '+' && tel[1] == '0' && tel[2] == '0')
				{
					txbSMSTel1.MaxLength = 19;
				}
				else if (tel[1] == '0' && tel[0] == '0')
				{
					txbSMSTel1.MaxLength = 18;
				}
				else if (tel[0] == '+')
				{
					txbSMSTel1.MaxLength = 17;
				}
				else
				{
					txbSMSTel1.MaxLength = 16;
				}
			}
			// Space is always refused, whichever MaxLength branch ran.
			e.Handled = e.Key == System.Windows.Input.Key.Space;
		}
		private void txbSMSTel1_PreviewLostKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
		{
			TextBox txtbx = (TextBox)e.OriginalSource;
			// The focus-change event args are passed along with the text, so the check in
			// Functions has the event as well as the box.
			Functions.lostFocusTelephoneNumber(txtbx.Text, e, txbSMSTel1);
		}
		private void txbSMSTel1_PreviewTextInput(object sender, TextCompositionEventArgs e)
		{
			TextBox tb = (TextBox)e.OriginalSource;
			// The caret position is passed so that Functions can judge the typed text by where it
			// would be inserted. This handler reads the caret from txbSMSTel1 itself, not from the
			// event source.
			bool handledStatus = Functions.getHandledStatus(tb.Text, txbSMSTel1.CaretIndex, e.Text);
			e.Handled = handledStatus;
		}
		private void txbPassword_PreviewKeyDown(object sender, KeyEventArgs e)
		{
			PasswordBox _passwordBox = (PasswordBox)e.Source;
			// The 29-character limit is set again on every key press, before the key is processed,
			// and Space is refused.
			_passwordBox.MaxLength = 29;
			e.Handled = (e.Key == System.Windows.Input.Key.Space);
		}
		private void txbPassword2_PreviewKeyDown(object sender, KeyEventArgs e)
		{
			PasswordBox _passwordBox = (PasswordBox)e.Source;
			_passwordBox.MaxLength = 29;
			e.Handled = (e.Key == System.Windows.Input.Key.Space);
		}

		private void tx2RemotePort_PreviewKeyDown(object sender, KeyEventArgs e)
		{
			if (e.Key == System.Windows.Input.Key.Space) { e.Handled = true; }
			else { e.Handled = false; }
		}
		private void tx2RemotePort_PreviewKeyUp(object sender, KeyEventArgs e)
		{
			if (e.Key == System.Windows.Input.Key.Space) { e.Handled = true; }
			else { e.Handled = false; }
		}
		private void tx2RemotePort_PreviewTextInput(object sender, TextCompositionEventArgs e)
		{
			Regex regex = new Regex("[^0-9]+");
			e.Handled = regex.IsMatch(e.Text);
		}
		/// <summary>
		/// Same prefix rules and limits as txbSMSTel1, applied to the backup SMS number.
		/// </summary>
		private void txbSMSTel2_PreviewKeyDown(object sender, KeyEventArgs e)
		{
			string tel = txbSMSTel2.Text;
			if (tel.Length > 2)
			{
				if (tel[0] == '+' && tel[1] == '0' && tel[2] == '0')
				{
					txbSMSTel2.MaxLength = 19;
				}
				else if (tel[1] == '0' && tel[0] == '0')
				{
					txbSMSTel2.MaxLength = 18;
				}
				else if (tel[0] == '+')
				{
					txbSMSTel2.MaxLength = 17;
				}
				else
				{
					txbSMSTel2.MaxLength = 16;
				}
			}
			e.Handled = e.Key == System.Windows.Input.Key.Space;
		}
		private void txbSMSTel2_PreviewKeyUp(object sender, KeyEventArgs e)
		{
			try
			{
				//keeps "+" symbol at the begin position, and all maximum lenght(in the first symbol "+")
				TextBox txtbx = (TextBox)e.OriginalSource;
				if (txtbx.Text == null || txtbx.Text == "+" || txtbx.Text == "")
				{
					txtbx.Text = "+";

					txtbx.Focus();
					txtbx.CaretIndex = txtbx.Text.Length;
				}
			}
			catch
			{ }
		}
		private void txbSMSTel2_PreviewTextInput(object sender, TextCompositionEventArgs e)
		{
			TextBox tb = (TextBox)e.OriginalSource;
			bool handledStatus = Functions.getHandledStatus(tb.Text, txbSMSTel2.CaretIndex, e.Text);
			e.Handled = handledStatus;
		}
		private void txbSMSTel2_PreviewLostKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
		{
			TextBox txtbx = (TextBox)e.OriginalSource;
			Functions.lostFocusTelephoneNumber(txtbx.Text, e, txbSMSTel2);
		}

		private void txbEncryptionKey_PreviewKeyDown(object sender, KeyEventArgs e)
		{
			PasswordBox _passwordBox = (PasswordBox)e.Source;
			// The encryption key box gets a limit of 6 characters on each key press, and Space is
			// refused.
			_passwordBox.MaxLength = 6;
			e.Handled = (e.Key == System.Windows.Input.Key.Space);
		}
		private void txbReturnPrimaryAfter_PreviewKeyDown(object sender, KeyEventArgs e)
		{
			if (e.Key == Key.Space) { e.Handled = true; }
			else { e.Handled = false; }
		}
		private void txbReturnPrimaryAfter_PreviewTextInput(object sender, TextCompositionEventArgs e)
		{
			Regex regex = new Regex("[^0-9]+");
			e.Handled = regex.IsMatch(e.Text);
		}
		private void txbGPRSPing_PreviewKeyDown(object sender, KeyEventArgs e)
		{
			if (e.Key == Key.Space) { e.Handled = true; }
			else { e.Handled = false; }
		}
		private void txbGPRSPing_PreviewTextInput(object sender, TextCompositionEventArgs e)
		{
			Regex regex = new Regex("[^0-9]+");
			e.Handled = regex.IsMatch(e.Text);
		}
		private void txbGPRSPing_PreviewKeyUp(object sender, KeyEventArgs e)
		{
			// An emptied box becomes "0", with the caret after it, so the range check below and
			// the bound value always have a number to work with.
			if (txbGPRSPing.Text == "")
			{
				txbGPRSPing.Text = "0";
				txbGPRSPing.Focus();
				txbGPRSPing.CaretIndex = txbGPRSPing.Text.Length;
			}

			int seconds;
			// The GPRS ping is kept between 30 and 40950 s: the upper limit is kept while typing,
			// the lower one when focus leaves, so that 100 can be typed digit by digit.
			if (Int32.TryParse(txbGPRSPing.Text, out seconds) && seconds > 40950)
			{
				txbGPRSPing.Text = "40950";
				return;
			}
		}
		private void txbGPRSPing_PreviewLostKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
		{
			int seconds;
			// The lower bound of 30 is applied only here, when focus leaves, without cancelling
			// the focus change. For example, "0" becomes "30".
			if (Int32.TryParse(txbGPRSPing.Text, out seconds) && seconds < 30)
			{
				txbGPRSPing.Text = "30";
			}
		}
		private void txbSMSPing_PreviewKeyDown(object sender, KeyEventArgs e)
		{
			if (e.Key == Key.Space) { e.Handled = true; }
			else { e.Handled = false; }
		}
		private void txbSMSPing_PreviewKeyUp(object sender, KeyEventArgs e)
		{
			if (txbSMSPing.Text == "")
			{
				txbSMSPing.Text = "0";
				txbSMSPing.Focus();
				txbSMSPing.CaretIndex = txbSMSPing.Text.Length;
			}
			// The empty box is set to "0" first. Only an upper limit of 2000 s is applied here, to
			// text that reads as a number.
			int seconds;
			if (Int32.TryParse(txbSMSPing.Text, out seconds) && seconds > 2000)
			{
				txbSMSPing.Text = "2000";
			}
		}
		private void txbSMSPing_PreviewTextInput(object sender, TextCompositionEventArgs e)
		{
			Regex regex = new Regex("[^0-9]+");
			e.Handled = regex.IsMatch(e.Text);
		}
		private void txbBackupReporting_PreviewTextInput(object sender, TextCompositionEventArgs e)
		{
			Regex regex = new Regex("[^0-9]+");
			e.Handled = regex.IsMatch(e.Text);
		}
		private void txbBackupReporting_PreviewKeyDown(object sender, KeyEventArgs e)
		{
			if (e.Key == Key.Space) { e.Handled = true; }
			else { e.Handled = false; }
		}
		private void txbBackupReporting_PreviewKeyUp(object sender, KeyEventArgs e)
		{
			if (txbBackupReporting.Text == "")
			{
				txbBackupReporting.Text = "0";
				txbBackupReporting.Focus();
				txbBackupReporting.CaretIndex = txbBackupReporting.Text.Length;
			}
			// Backup reporting attempts are capped at 255, for text that reads as a number. An empty
			// box becomes "0" first.
			int attempts;
			if (Int32.TryParse(txbBackupReporting.Text, out attempts) && attempts > 255)
			{
				txbBackupReporting.Text = "255";
			}
		}
		private void txbDNS1_PreviewKeyDown(object sender, KeyEventArgs e)
		{
			if (e.Key == Key.Space) { e.Handled = true; }
			else { e.Handled = false; }
		}
		private void txbDNS1_TextChanged(object sender, TextChangedEventArgs e)
		{
			TextBox txtbx = (TextBox)e.OriginalSource;
		}
		private void txbDNS1_PreviewLostKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
		{
			IPAddress ipAddress = new IPAddress(new byte[] { 8, 8, 8, 8 });
			TextBox txtbx = (TextBox)e.OriginalSource;
			// The address that TryParse writes out replaces the initial 8.8.8.8. TryParse also takes
			// short forms such as "10" or "10.0.1", so four dotted parts are required too. On a
			// failure, handling the preview lost-focus event cancels the focus change, so the user
			// stays in the box until it holds a valid address.
			if (!System.Net.IPAddress.TryParse(txtbx.Text, out ipAddress) || txtbx.Text.Split('.').Length != 4)
			{
				e.Handled = true;
				txbDNS1.Focus();
				System.Windows.MessageBox.Show(Translator.GetTranslation("msgBadIPAddressFormat", Globals.Language, Globals.mainWindow.dt));
			}
		}
		private void txbDNS1_PreviewTextInput(object sender, TextCompositionEventArgs e)
		{
			// Digits and dots pass, so partial addresses can be typed. The full check runs on
			// focus loss.
			Regex regex = new Regex("[^0-9.]+");
			e.Handled = regex.IsMatch(e.Text);
		}
		private void txbDNS2_PreviewKeyDown(object sender, KeyEventArgs e)
		{
			if (e.Key == Key.Space) { e.Handled = true; }
			else { e.Handled = false; }
		}
		private void txbDNS2_TextChanged(object sender, TextChangedEventArgs e)
		{
			TextBox txtbx = (TextBox)e.OriginalSource;
		}
		/// <summary>
		/// Same check as txbDNS1: on a bad or short-form address the focus change is cancelled,
		/// focus returns to txbDNS2, and a translated message is shown.
		/// </summary>
		private void txbDNS2_PreviewLostKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
		{
			IPAddress ipAddress = new IPAddress(new byte[] { 8, 8, 8, 8 });
			TextBox txtbx = (TextBox)e.OriginalSource;
			if (!System.Net.IPAddress.TryParse(txtbx.Text, out ipAddress) || txtbx.Text.Split('.').Length != 4)
			{
				e.Handled = true;
				txbDNS2.Focus();
				System.Windows.MessageBox.Show(Translator.GetTranslation("msgBadIPAddressFormat", Globals.Language, Globals.mainWindow.dt));
			}
		}
		private void txbDNS2_PreviewTextInput(object sender, TextCompositionEventArgs e)
		{
			Regex regex = new Regex("[^0-9.]+");
			e.Handled = regex.IsMatch(e.Text);
		}

		private void txbSMSTel3_PreviewKeyDown(object sender, KeyEventArgs e)
		{
			string tel = txbSMSTel3.Text;
			if (tel.Length > 2)
			{
				if (tel[0] == '+' && tel[1] == '0' && tel[2] == '0')
				{
					txbSMSTel3.MaxLength = 19;
				}
				else if (tel[1] == '0' && tel[0] == '0')
				{
					txbSMSTel3.MaxLength = 18;
				}
				else if (tel[0] == '+')
				{
					txbSMSTel3.MaxLength = 17;
				}
				else
				{
					txbSMSTel3.MaxLength = 16;
				}
			}
			e.Handled = e.Key == System.Windows.Input.Key.Space;
		}
		private void txbSMSTel3_PreviewKeyUp(object sender, KeyEventArgs e)
		{
			try
			{
				//keeps "+" symbol at the begin position, and all maximum lenght(in the first symbol "+")
				TextBox txtbx = (TextBox)e.OriginalSource;
				if (txtbx.Text == null || txtbx.Text == "+" || txtbx.Text == "")
				{
					txtbx.Text = "+";

					txtbx.Focus();
					txtbx.CaretIndex = txtbx.Text.Length;
				}
			}
			catch
			{ }
		}
		private void txbSMSTel3_PreviewTextInput(object sender, TextCompositionEventArgs e)
		{
			TextBox tb = (TextBox)e.OriginalSource;
			// Unlike Tel1 and Tel2, this handler takes both the text and the caret from the event
			// source.
			bool handledStatus = Functions.getHandledStatus(tb.Text, tb.CaretIndex, e.Text);
			e.Handled = handledStatus;
		}
		private void txbSMSTel3_PreviewLostKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
		{
			TextBox tb = (TextBox)e.OriginalSource;
			// The event source box is passed as the target, not the named field.
			Functions.lostFocusTelephoneNumber(tb.Text, e, tb);
		}

		#endregion

		/// <summary>
		/// The primary host, port and SMS number boxes and their three labels are always shown or
		/// hidden together.
		/// </summary>
		private void SetVisForPrimary(bool val)
		{
			Visibility vis = Visibility.Collapsed;

			if (val == true)
				vis = Visibility.Visible;

			txbRemoteHost.Visibility = vis;
			txbRemotePort.Visibility = vis;
			txbSMSTel1.Visibility = vis;

			lb1RemoteHost.Visibility = vis;
			lb1RemotePort.Visibility = vis;
			lblSMSTel1.Visibility = vis;
		}

		public void CheckAvailability()
		{
			// When Globals.grade is true, the primary channel cannot be changed by the user. The
			// rest of the method still runs on the current selection.
			if (Globals.grade == true)
				cmbPrimary.IsEnabled = false;
			else
				cmbPrimary.IsEnabled = true;

			// Everything is made visible first, so that leaving index 3 brings back the fields it
			// hid. Only index 3 collapses them again below.
			SetVisForPrimary(true);

			if (cmbPrimary.SelectedIndex == 0)//if disable
			{
				// ShowError is switched off while BackupReportType is reset to 0 and switched back
				// on right after, so the reset runs with ShowError off.
				sp231CMSReportingData.ShowError = false;
				sp231CMSReportingData.BackupReportType = 0;
				sp231CMSReportingData.ShowError = true;

				txbRemoteHost.IsEnabled = false;
				txbRemotePort.IsEnabled = false;
				txbSMSTel1.IsEnabled = false;

				grbBackup2.IsEnabled = false;
				grbGPRSSettings.IsEnabled = false;
				grbGPRSSettings2.IsEnabled = false;
				grbBackup1.IsEnabled = false;
				grbSettings.IsEnabled = false;
				grbIPSettings.IsEnabled = false;
			}
			else if (cmbPrimary.SelectedIndex == 1)//if GPRS
			{
				txbRemoteHost.IsEnabled = true;
				txbRemotePort.IsEnabled = true;
				txbSMSTel1.IsEnabled = false;

				// The GPRS ping checkbox is enabled only when Globals.grade3 is false. Otherwise
				// it keeps whatever enabled state it already had.
				if (Globals.grade3 == false)
				{
					chbGPRSPing1.IsEnabled = true;
				}
				// The ping interval box follows the checkbox state, so an unchecked ping leaves
				// the box disabled even with GPRS active.
				txbGPRSPing.IsEnabled = chbGPRSPing1.IsChecked == true;

				grbBackup1.IsEnabled = true;
				grbGPRSSettings.IsEnabled = true;
				grbGPRSSettings2.IsEnabled = true;
				grbSettings.IsEnabled = true;
				grbIPSettings.IsEnabled = true;

				// With GPRS primary, the backup can be off, GPRS or SMS. A backup index outside
				// 0–2 leaves the backup controls in their previous state.
				if (cmbBackup.SelectedIndex == 0)//if disable
				{
					tx2RemoteHost.IsEnabled = false;
					txbSMSTel2.IsEnabled = false;
					tx2RemotePort.IsEnabled = false;
					grbBackup2.IsEnabled = false;

					chbSMSPing1.IsEnabled = false;
					txbSMSPing.IsEnabled = false;
				}
				else if (cmbBackup.SelectedIndex == 1)//if GPRS
				{
					tx2RemoteHost.IsEnabled = true;
					txbSMSTel2.IsEnabled = false;
					tx2RemotePort.IsEnabled = true;

					grbBackup2.IsEnabled = true;

					chbSMSPing1.IsEnabled = true;
					txbSMSPing.IsEnabled = true;
				}

				else if (cmbBackup.SelectedIndex == 2)//if SMS
				{
					tx2RemoteHost.IsEnabled = false;
					txbSMSTel2.IsEnabled = true;
					tx2RemotePort.IsEnabled = false;

					grbBackup2.IsEnabled = true;

					chbSMSPing1.IsEnabled = true;
					txbSMSPing.IsEnabled = true;
				}
			}

			else if (cmbPrimary.SelectedIndex == 2)//if SMS
			{
				txbRemoteHost.IsEnabled = false;
				txbRemotePort.IsEnabled = false;
				txbSMSTel1.IsEnabled = true;

				grbBackup1.IsEnabled = true;
				grbSettings.IsEnabled = true;

				chbSMSPing1.IsEnabled = true;
				txbSMSPing.IsEnabled = true;

				// With SMS primary, the GPRS groups and the GPRS ping are enabled only when the
				// backup is GPRS. With the backup off or SMS they are disabled.
				if (cmbBackup.SelectedIndex == 0)//if disable
				{
					tx2RemoteHost.IsEnabled = false;
					txbSMSTel2.IsEnabled = false;
					tx2RemotePort.IsEnabled = false;
					chbGPRSPing1.IsEnabled = false;
					txbGPRSPing.IsEnabled = false;
					grbBackup2.IsEnabled = false;
					grbGPRSSettings.IsEnabled = false;
					grbGPRSSettings2.IsEnabled = false;
					grbIPSettings.IsEnabled = false;
				}
				else if (cmbBackup.SelectedIndex == 1)//if GPRS
				{
					tx2RemoteHost.IsEnabled = true;
					txbSMSTel2.IsEnabled = false;
					tx2RemotePort.IsEnabled = true;

					if (Globals.grade3 == false)
					{
						chbGPRSPing1.IsEnabled = true;
					}
					txbGPRSPing.IsEnabled = chbGPRSPing1.IsChecked == true;

					grbBackup2.IsEnabled = true;
					grbGPRSSettings.IsEnabled = true;
					grbGPRSSettings2.IsEnabled = true;
					grbIPSettings.IsEnabled = true;
				}

				else if (cmbBackup.SelectedIndex == 2)//if SMS
				{
					tx2RemoteHost.IsEnabled = false;
					txbSMSTel2.IsEnabled = true;
					tx2RemotePort.IsEnabled = false;
					chbGPRSPing1.IsEnabled = false;
					txbGPRSPing.IsEnabled = false;

					grbBackup2.IsEnabled = true;
					grbGPRSSettings.IsEnabled = false;
					grbGPRSSettings2.IsEnabled = false;
					grbIPSettings.IsEnabled = false;
				}
			}
			else if (cmbPrimary.SelectedIndex == 3)
			{
				// Index 3 only hides the primary fields. Enabled states set by earlier calls stay
				// unchanged.
				SetVisForPrimary(false);
			}
		}

		/// <summary>
		/// The whole enable and visibility state is rebuilt from the current combo selections on
		/// each change.
		/// </summary>
		private void cmbPrimary_SelectionChanged(object sender, SelectionChangedEventArgs e)
		{
			CheckAvailability();
		}

		/// <summary>
		/// Running again on visibility changes applies Globals.grade and Globals.grade3 values that
		/// may have changed while the panel was hidden.
		/// </summary>
		private void UserControl_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
		{
			CheckAvailability();
		}

		private void chbGPRSPing1_Click(object sender, RoutedEventArgs e)
		{
			// The checkbox value is turned into a string and parsed back, so this is the same test
			// as IsChecked being true.
			if (Boolean.Parse(chbGPRSPing1.IsChecked.Value.ToString()) == true)
			{
				txbGPRSPing.IsEnabled = true;
				return;
			}
			// Unchecking writes the maximum ping value of 40950 into the box before disabling it.
			txbGPRSPing.Text = "40950";
			txbGPRSPing.IsEnabled = false;
		}
	}
}

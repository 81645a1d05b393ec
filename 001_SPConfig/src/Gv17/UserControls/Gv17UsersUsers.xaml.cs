/*
 * Lets the user edit a module's user list in two grids: dtgUsers for UsersList and dtgUsersTop for
 * UsersTopList, both bound to one Gv17UsersUsersData. Keyboard and focus handlers pick their rules
 * from the display index of the first selected cell. They limit lengths, add the "+" phone prefix
 * unless Wiegand is on or the module is Cwi, and clamp columns 10 and 11 to 0–20.
 * RefreshColumnVisibilityUsers shows or hides columns from GPIO settings and version checks, and
 * also keeps each user's DialList in step. RemakeUserTableIfNeed rebuilds the list layout and
 * restores a snapshot of the old data. Reads and writes run either directly through readWrite or
 * on a background STA thread through RemoteConfig; the remote path posts its results back through
 * the Dispatcher. Search highlighting, custom sorting and clipboard paste all address users by
 * their UsersList index.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.ComponentModel;
using SPConfig.Gv17.Data;
using SPConfig;
using	SPConfig.Gv17.UserControls;
using	SPConfig.TConfig.ChangeConfig.Gv17;
using System.Windows.Media;
using System.Threading;
using	SPConfig.Remote;
using System.Text.RegularExpressions;
using System.Linq;
using System.IO;
using System.Windows.Data;

namespace SPConfig.Gv17.UserControls
{
	/// <summary>
	/// Interaction logic for Gv17UsersUsers.xaml
	/// </summary>
	public partial class Gv17UsersUsers : UserControl
	{
		/// <summary>
		/// The one data object, created in the constructor and also set as DataContext;
		/// GetDataContext returns this same instance, so reading or writing through either reaches
		/// the same UsersList and UsersTopList.
		/// </summary>
		private Gv17UsersUsersData dataContext;
		/// <summary>
		/// UsersList index of the row painted SkyBlue by HighLightRow, or -1 when no row is
		/// highlighted; HighLightNext reads it to step to the next match.
		/// </summary>
		private int highlightedRow = -1;

		/// <summary>
		/// Raw bytes of the last user list read or about to be written; starts empty, and the
		/// remote threads assign it from outside the UI thread.
		/// </summary>
		private byte[] userListData;

		/// <summary>
		/// Replaced by a new window on each btnAddRfidd_Click; it stays referenced after the dialog
		/// closes.
		/// </summary>
		public Gv17UsersUsersWaitingWireless LearnWirelessWindow;
		/// <summary>
		/// True only while the learn dialog's ShowDialog call is blocking.
		/// </summary>
		public bool LearnWindowOpen;
		
		private bool preventMessageBox;

		/// <summary>
		/// Written by txbSearchUser_KeyDown before the matching key-up runs the search, so
		/// SearchAndSelectInDataGrid can tell that Return was pressed; the starting value only
		/// needs to differ from Return.
		/// </summary>
		Key lastPressedKey = Key.A;
		
		public Gv17UsersUsers()
		{
			InitializeComponent();
			
			userListData = new byte[0];
			
			dataContext = new Gv17UsersUsersData();
			this.DataContext = dataContext;
			
			// Columns 12 to 25 start hidden in both grids and are shown later by
			// RefreshColumnVisibilityUsers. Both grids are addressed by the same column indices,
			// so their column layouts must stay aligned.
			for(int i = 12; i < 26; i++){
				dtgUsersTop.Columns[i].Visibility = Visibility.Hidden;
				dtgUsers.Columns[i].Visibility = Visibility.Hidden;
			}
			
			// Header columns 1 and 2 group the GPIO and IoLora columns; they stay hidden until
			// RefreshColumnVisibilityUsers gives them a width.
			dtgHeader.Columns[1].Visibility = Visibility.Hidden;
			dtgHeader.Columns[2].Visibility = Visibility.Hidden;
			
			// dtgUsers shows no headers; clicks on dtgUsersTop's headers sort it through
			// dtgUsersTop_Sorting.
			dtgUsers.HeadersVisibility = DataGridHeadersVisibility.None;
			// Ctrl+A in either grid ends up in SelectAll_Executed, which selects cells of dtgUsers
			// only.
			dtgUsers.CommandBindings.Add(new CommandBinding(ApplicationCommands.SelectAll, SelectAll_Executed));
			dtgUsersTop.CommandBindings.Add(new CommandBinding(ApplicationCommands.SelectAll, SelectAll_Executed));
			
			btnReadUsers.Visibility = Visibility.Hidden;
			btnWriteUsers.Visibility = Visibility.Hidden;
			
			// Starting length of the separator line; RefreshColumnVisibilityUsers later recomputes
			// it from a base of 674.
			lneLine.X2 = 644;
		}
		
		public Gv17UsersUsersData GetDataContext
		{
			get{												
				return dataContext;
			}
		}
		
		void CheckBox_Click(object sender, RoutedEventArgs e)
		{
			ReTextDial();
		}


		/// <summary>
		/// For each user, rebuilds DialText as the comma-joined Ids of DialList entries that are
		/// both checked and Visible; checked Ids 3 and 5 give "3,5". The trailing comma is cut off,
		/// and with nothing checked the text stays "".
		/// </summary>
		public void ReTextDial()
		{
			for(int i = 0; i < GetDataContext.UsersList.Count; i++){
				GetDataContext.UsersList[i].DialText = "";
				for(int j = 0; j < GetDataContext.UsersList[i].DialList.Count;j++){
					if(GetDataContext.UsersList[i].DialList[j].IsChecked && GetDataContext.UsersList[i].DialList[j].Visibility == Visibility.Visible){
						GetDataContext.UsersList[i].DialText += GetDataContext.UsersList[i].DialList[j].Id.ToString() + ",";
							
					}
				}
				int l = GetDataContext.UsersList[i].DialText.Length;
				if(l > 0){
					GetDataContext.UsersList[i].DialText = GetDataContext.UsersList[i].DialText.Remove(l - 1);
				}
			}
		}
		
		 /// <summary>
		 /// Same rebuild as ReTextDial, applied to the rows of UsersTopList.
		 /// </summary>
		 public void ReTextDialTop()		{
			
			for(int i = 0; i < GetDataContext.UsersTopList.Count; i++){
				GetDataContext.UsersTopList[i].DialText = "";
				for(int j = 0; j < GetDataContext.UsersTopList[i].DialList.Count;j++){
					if(GetDataContext.UsersTopList[i].DialList[j].IsChecked && GetDataContext.UsersTopList[i].DialList[j].Visibility == Visibility.Visible){
						GetDataContext.UsersTopList[i].DialText += GetDataContext.UsersTopList[i].DialList[j].Id.ToString() + ",";
							
					}
				}
				int l = GetDataContext.UsersTopList[i].DialText.Length;
				if(l > 0){
					GetDataContext.UsersTopList[i].DialText = GetDataContext.UsersTopList[i].DialText.Remove(l - 1);
				}
			}
		}
		
		/// <summary>
		/// Rejects any text composition that contains a non-digit, by marking it handled; "7" goes
		/// through and "a" is dropped.
		/// </summary>
		private void PreviewTextImputNumbers(object sender, TextCompositionEventArgs e){
			Regex regex = new Regex("[^0-9]+");
				e.Handled = regex.IsMatch(e.Text);
		}
		
		/// <summary>
		/// Caps the TextBox or PasswordBox that raised the key at 4 characters and swallows Space.
		/// The type test is exact, so a subclass of either box is not capped.
		/// </summary>
		private void IgnoreSpaceSimbol(object sender, KeyEventArgs e){
			if(e.OriginalSource.GetType () == typeof(System.Windows.Controls.TextBox)) {
				TextBox tb = (TextBox)(e.OriginalSource);
				tb.MaxLength = 4;
			}
			else if(e.OriginalSource.GetType () == typeof(System.Windows.Controls.PasswordBox)) {
				PasswordBox tb = (PasswordBox)(e.OriginalSource);
				tb.MaxLength = 4;
			}
			e.Handled = e.Key == Key.Space;
		}
		
		private void BindablePasswordBox_PreviewLostKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
		{
		}
		
		/// <summary>
		/// Runs after a key is released in a cell editor of the top grid. In column 2, a text that
		/// is empty or only "+" is reset to "+" (unless Wiegand or Cwi) and the caret goes to the
		/// end. In columns 10 and 11, empty or non-integer text becomes "0".
		/// </summary>
		private void dtgUsersTop_PreviewKeyUp(object sender, KeyEventArgs e){
			try{
				if(e.OriginalSource.GetType () != typeof(System.Windows.Controls.TextBox)){
					return;
				}
				
				// With no selected cell this indexer throws; the outer catch swallows it, so the
				// handler quietly does nothing.
				int colIndex = dtgUsersTop.SelectedCells[0].Column.DisplayIndex;
				
				if(colIndex == 2){
					TextBox tb = (TextBox)(e.OriginalSource);
					try{
						if(tb.Text == null || tb.Text == "+" || tb.Text == ""){
							if(Globals.mainWindow.gv17.menuGv17.GpioSettings.GetDataContext.Wiegand == false && Globals.mainWindow.gv17.moduleType != Gv17Type.Cwi){
								tb.Text = "+";
							}
							tb.Focus();
							tb.CaretIndex = tb.Text.Length;
						}
					}catch{
					}
				}
				if(colIndex == 10 || colIndex == 11){
					TextBox tb = (TextBox)(e.OriginalSource);
					if(tb.Text == ""){
						tb.Text = "0";
					}
					int tl = 0;
					if(int.TryParse(tb.Text, out tl) == false){
						tb.Text = 0.ToString();
						tb.Focus();
						tb.CaretIndex = tb.Text.Length;
					}
				}
			}catch{}
		}
		
		/// <summary>
		/// Sets MaxLength for the cell being edited before the key reaches it. Column 1 allows 28
		/// characters, column 3 allows 23, and columns 10 and 11 allow 2 and refuse Space.
		/// </summary>
		private void dtgUsersTop_PreviewKeyDown(object sender, KeyEventArgs e){
			try{
				int colIndex = dtgUsersTop.SelectedCells[0].Column.DisplayIndex;
				if(e.OriginalSource.GetType () != typeof(System.Windows.Controls.TextBox)){
					return;
				}
				
				if(colIndex == 1){
					TextBox tb = (TextBox)(e.OriginalSource);
					tb.MaxLength = 28;
				}
				if(colIndex == 2){
					TextBox tb = (TextBox)(e.OriginalSource);
					
					// The phone limit grows with the prefix, keeping 16 characters after it:
					// "+00…" allows 19, "00…" 18, "+…" 17 and anything else 16. The limit is only
					// reset once the text is longer than 2 characters; until then the previous
					// MaxLength stays.
					if(tb.Text.Length > 2){
						if(tb.Text[0] == '+' && tb.Text[1] == '0' && tb.Text[2] == '0'){
							tb.MaxLength = 19;
						}else if(tb.Text[1] == '0' && tb.Text[0] == '0'){
							tb.MaxLength = 18;
						}else if(tb.Text[0] == '+'){
							tb.MaxLength = 17;
						}else{
							tb.MaxLength = 16;
						}
					}
					e.Handled = e.Key == Key.Space;
				}
				if(colIndex == 3){
					TextBox tb = (TextBox)(e.OriginalSource);
					tb.MaxLength = 23;
				}
				if(colIndex == 10 || colIndex == 11){
					TextBox tb = (TextBox)(e.OriginalSource);
					tb.MaxLength = 2;
					e.Handled = e.Key == Key.Space;
				}
			}catch{}
		}
		/// <summary>
		/// When focus leaves the top grid's phone cell, "+" is added to non-empty text that starts
		/// with neither "+" nor "00", unless Wiegand or Cwi. For example "3861" becomes "+3861",
		/// "0038" is left alone and "0" becomes "+0".
		/// </summary>
		private void dtgUsersTop_PreviewLostKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e){
			try{
				if(e.OriginalSource.GetType () != typeof(System.Windows.Controls.TextBox)){
					return;
				}
				int colIndex = dtgUsersTop.SelectedCells[0].Column.DisplayIndex;
				if(colIndex == 2){
					TextBox tb = (TextBox)(e.OriginalSource);
					if(tb.Text.Length > 0 && Globals.mainWindow.gv17.menuGv17.GpioSettings.GetDataContext.Wiegand == false && Globals.mainWindow.gv17.moduleType != Gv17Type.Cwi && tb.Text[0] != '+'){
						if(tb.Text.Length < 2 || tb.Text[0] != '0' || tb.Text[1] != '0'){
							tb.Text = "+" + tb.Text;
						}
					}
				}
				// Columns 10 and 11 are clamped on leaving: "" becomes "0", "35" becomes "20", and
				// unparsable text becomes "0". Digit-only input and MaxLength 2 keep the value at
				// 0 or above.
				if(colIndex == 10 || colIndex == 11){
					TextBox tb = (TextBox)(e.OriginalSource);
					if(tb.Text == ""){
						tb.Text = "0";
					}
					int tl = 0;
					if(int.TryParse(tb.Text, out tl)){
						if(tl > 20){
							tb.Text = 20.ToString();
						}
					}else{
						tb.Text = 0.ToString();
					}
				}
			}catch{}
		}
		
		/// <summary>
		/// For the phone column, whether the typed text is accepted is decided by
		/// Functions.getHandledStatus from the current text, the caret and the new text; true
		/// rejects it. If that call throws, it is retried with only the typed text at caret 0.
		/// </summary>
		private void dtgUsersTop_PreviewTextInput(object sender, TextCompositionEventArgs e){
			try{
				int colIndex = dtgUsersTop.SelectedCells[0].Column.DisplayIndex;
				if(colIndex == 2){
					if(e.OriginalSource.GetType () != typeof(System.Windows.Controls.TextBox)){
						return;
					}
					TextBox tb = (TextBox)(e.OriginalSource);
					bool b = true;
					try{
						b = Functions.getHandledStatus(tb.Text, tb.CaretIndex, e.Text);
					}catch{
						b = Functions.getHandledStatus(e.Text, 0, e.Text);
					}
					e.Handled = b;
				}
				// The tb cast is outside any type check; a non-TextBox source throws here and the
				// outer catch ends the handler.
				if(colIndex == 10 || colIndex == 11){
					TextBox tb = (TextBox)(e.OriginalSource);
					Regex regex = new Regex("[^0-9]+");
					e.Handled = regex.IsMatch(e.Text);
				}
			}catch{}
		}
		/// <summary>
		/// Turns mask placeholders '_' into '0', then clamps hours above 23 to "23" and minutes
		/// above 59 to "59". It reads hours at 0–1 and minutes at 3–4, so "2_:7_" becomes "20:70"
		/// and then "20:59". If parsing throws, the event is marked handled, which cancels the
		/// focus change and leaves the editor focused.
		/// </summary>
		private void MaskedTextBox_PreviewLostKeyboardFocus_1(object sender, KeyboardFocusChangedEventArgs e)
		{
			Xceed.Wpf.Toolkit.MaskedTextBox MaskedTextBox = (Xceed.Wpf.Toolkit.MaskedTextBox)sender;

			MaskedTextBox.Text = MaskedTextBox.Text.Replace('_','0');
			string time = MaskedTextBox.Text;
			try{
				int hours = Convert.ToInt32 (time.Substring (0, 2));
				int mins = Convert.ToInt32 (time.Substring (3, 2));
				if(hours > 23)
					MaskedTextBox.Text = "23" + MaskedTextBox.Text.Substring(2);
				if (mins > 59)
					MaskedTextBox.Text = MaskedTextBox.Text.Remove(3) + "59";
			}catch{
				e.Handled = true;
			}
		}			
		/// <summary>
		/// When fwEqOrMore200 is true, the list must start with an admin; otherwise it must not. A
		/// list with fewer than 2 entries, or with the wrong first entry, is rebuilt. The user
		/// count is 990, or 1000 with fwEqOrMore208. Example with both flags true: 7 admins with
		/// Ids 0–6 and labels "1A"–"7A", then 1000 users with Ids 7–1006 and labels "11"–"1010",
		/// 1007 rows in all.
		/// </summary>
		public void RemakeUserTableIfNeed(bool fwEqOrMore200, bool fwEqOrMore208)
		{
			byte[] oldAdmins = null;
			byte[] oldUsers = null;
			bool turnedOnOff = false;
			int WoodenDoorAddUser = 990;
			if (fwEqOrMore208)
				WoodenDoorAddUser = 1000;
			
			if(fwEqOrMore200){
				if(GetDataContext.UsersList.Count < 2 || GetDataContext.UsersList[0].IsAdmin == false){
					turnedOnOff = true;
					// The old content is snapshotted only after the module has been read at least
					// once. Admins come from the UsersAdmins control in the old layout; users come
					// through GetDataUserlistOld.
					if(Globals.mainWindow.gv17 != null && Globals.mainWindow.gv17.moduleReadAtLeastOnce){
						// This buffer is handed to GetDataOld, and its return value replaces the
						// reference.
						oldAdmins = new byte[Gv17ReadWrite.ConfigurationSize];
						oldAdmins = Globals.mainWindow.gv17.menuGv17.UsersAdmins.GetDataContext.GetDataOld(oldAdmins);
						oldUsers = Globals.mainWindow.gv17.menuGv17.UsersUsers.GetDataContext.GetDataUserlistOld();
					}
					
					GetDataContext.UsersList.Clear();
					
					for (int i = 0; i < 7; i++) {
						Gv17UsersUsersData.User u = new Gv17UsersUsersData.User();
						u.Id = i;
						u.IdStr = (i + 1).ToString() + "A";
						u.IsAdmin = true;
						GetDataContext.UsersList.Add(u);
					}
					for(int i = 0; i < WoodenDoorAddUser; i++){
						Gv17UsersUsersData.User u2 = new Gv17UsersUsersData.User();
						u2.Id = i + 7;
						u2.IdStr = (i + 11).ToString();
						GetDataContext.UsersList.Add(u2);
					}
					
				}
				
			}else{
				if(GetDataContext.UsersList.Count < 2 || GetDataContext.UsersList[0].IsAdmin == true){
					turnedOnOff = true;
					// When leaving the admin-first layout, both admins and users are taken from
					// this list, through GetDataOfAdmins and GetDataUserlistNew.
					if(Globals.mainWindow.gv17 != null && Globals.mainWindow.gv17.moduleReadAtLeastOnce){
						oldAdmins = new byte[Gv17ReadWrite.ConfigurationSize];
						oldAdmins = Globals.mainWindow.gv17.menuGv17.UsersUsers.GetDataContext.GetDataOfAdmins(oldAdmins);
						oldUsers = Globals.mainWindow.gv17.menuGv17.UsersUsers.GetDataContext.GetDataUserlistNew();
					}
					turnedOnOff = true;
					GetDataContext.UsersList.Clear();
					
					for(int i = 0; i < WoodenDoorAddUser; i++){
						Gv17UsersUsersData.User u2 = new Gv17UsersUsersData.User();
						u2.Id = i;
						GetDataContext.UsersList.Add(u2);
					}
				}
			}
			
			// Setting ItemsSource to null and back makes dtgUsers bind afresh to the rebuilt list.
			// The snapshot is then written back; oldAdmins is only non-null when a snapshot was
			// taken.
			if(turnedOnOff){
				dtgUsers.ItemsSource = null;
				dtgUsers.ItemsSource = GetDataContext.UsersList;
				if(oldAdmins != null){
					GetDataContext.SetDataUserlist(oldUsers, oldAdmins);
				}
			}
		}

		/// <summary>
		/// Column map: 12–16 belong to GPIO settings 0–4, 17–24 to IoLora settings 6, 8, …, 20, 25
		/// to the combined bl/fw/Wiegand check, 26 to the dial list, 3 and 27 to the (fw, 1, 7)
		/// check, and 7–11 are hidden when that check passes. Width starts at 674, loses 40 for
		/// Cwi, gains 23 per GPIO or IoLora column, 40 for column 25 and 50 for the dial column,
		/// and loses 55 after the (fw, 1, 7) check. For example Cwi with two GPIO columns passing
		/// that check gives 674 − 40 + 46 − 55 = 625.
		/// </summary>
		public void RefreshColumnVisibilityUsers()
		{
			// subT adds up the widths of the shown GPIO columns and subT2 those of the IoLora
			// columns; they become the widths of header columns 1 and 2.
			int subT = 0;//for gpio
			int subT2 = 0;//for iolora
			double width = 674;
			if(Globals.mainWindow.gv17.moduleType == Gv17Type.Cwi){
				width -= 40;
			}
			// Every flag and column is reset first, so a setting turned off since the last call
			// leaves its column hidden and its flag false.
			dataContext.dialVis3 = false;
			dataContext.dialVis4 = false;
			dataContext.dialVis5 = false;
			for(int i = 0; i < dataContext.dialVisIoLora.Length; i++){
				dataContext.dialVisIoLora[i] = false;
			}
			for(int i = 12; i < 26; i++){
				dtgUsersTop.Columns[i].Visibility = Visibility.Hidden;
				dtgUsers.Columns[i].Visibility = Visibility.Hidden;
			}
			// ContactType is used as an index into ContactTypeList. Columns 12 to 15 appear only
			// for a non-zero type whose entry has IoByte 0.
			if(Globals.mainWindow.gv17.menuGv17.GpioSettings.GetDataContext.GpioSettingsList[0].ContactType > 0){
				int contactType = Globals.mainWindow.gv17.menuGv17.GpioSettings.GetDataContext.GpioSettingsList[0].ContactType;
				byte ioByte = Globals.mainWindow.gv17.menuGv17.GpioSettings.GetDataContext.ContactTypeList[contactType].IoByte;
				if(ioByte == 0){
					subT += 23;
					width += 23;
					dtgUsersTop.Columns[12].Visibility = Visibility.Visible;
					dtgUsers.Columns[12].Visibility = Visibility.Visible;
				}
			}
			if(Globals.mainWindow.gv17.menuGv17.GpioSettings.GetDataContext.GpioSettingsList[1].ContactType > 0){
				int contactType = Globals.mainWindow.gv17.menuGv17.GpioSettings.GetDataContext.GpioSettingsList[1].ContactType;
				byte ioByte = Globals.mainWindow.gv17.menuGv17.GpioSettings.GetDataContext.ContactTypeList[contactType].IoByte;
				if(ioByte == 0){
					subT += 23;
					width += 23;
					dtgUsersTop.Columns[13].Visibility = Visibility.Visible;
					dtgUsers.Columns[13].Visibility = Visibility.Visible;
				}
			}
			if(Globals.mainWindow.gv17.menuGv17.GpioSettings.GetDataContext.GpioSettingsList[2].ContactType > 0){
				int contactType = Globals.mainWindow.gv17.menuGv17.GpioSettings.GetDataContext.GpioSettingsList[2].ContactType;
				byte ioByte = Globals.mainWindow.gv17.menuGv17.GpioSettings.GetDataContext.ContactTypeList[contactType].IoByte;
				if(ioByte == 0){
					subT += 23;
					width += 23;
					dtgUsersTop.Columns[14].Visibility = Visibility.Visible;
					dtgUsers.Columns[14].Visibility = Visibility.Visible;
					dataContext.dialVis3 = true;
				}
			}
			// Setting 3 is also skipped when its ContactType is 8.
			if(Globals.mainWindow.gv17.menuGv17.GpioSettings.GetDataContext.GpioSettingsList[3].ContactType > 0
			   && Globals.mainWindow.gv17.menuGv17.GpioSettings.GetDataContext.GpioSettingsList[3].ContactType != 8){
				int contactType = Globals.mainWindow.gv17.menuGv17.GpioSettings.GetDataContext.GpioSettingsList[3].ContactType;
				byte ioByte = Globals.mainWindow.gv17.menuGv17.GpioSettings.GetDataContext.ContactTypeList[contactType].IoByte;
				if(ioByte == 0){
					subT += 23;
					width += 23;
					dtgUsersTop.Columns[15].Visibility = Visibility.Visible;
					dtgUsers.Columns[15].Visibility = Visibility.Visible;
					dataContext.dialVis4 = true;
				}
			}
			// Setting 4 shows column 16 and sets dialVis5 for any non-zero type, without the
			// IoByte test.
			if(Globals.mainWindow.gv17.menuGv17.GpioSettings.GetDataContext.GpioSettingsList[4].ContactType > 0){
				dtgUsersTop.Columns[16].Visibility = Visibility.Visible;
				dtgUsers.Columns[16].Visibility = Visibility.Visible;
				subT += 23;
				width += 23;
				dataContext.dialVis5 = true;
			}
			// For i from 0 to 7 this checks setting 6 + 2i and shows column 17 + i; i = 3 checks
			// setting 12 and shows column 20. The setting's row must also be Visible.
			for (int i = 0; i < 8; i++) {
				int indexOfSetting = 6 + i * 2;
				if (Globals.mainWindow.gv17.menuGv17.GpioSettings.GetDataContext.GpioSettingsList[indexOfSetting].ContactType > 0 && Globals.mainWindow.gv17.menuGv17.GpioSettings.GetDataContext.GpioSettingsList[indexOfSetting].RowVis == Visibility.Visible) {
					dtgUsersTop.Columns[17 + i].Visibility = Visibility.Visible;
					dtgUsers.Columns[17 + i].Visibility = Visibility.Visible;
					subT2 += 23;
					width += 23;
					dataContext.dialVisIoLora[i] = true;
				}
			}
				
			string fw = Globals.mainWindow.gv17.CurrentFw;
			string bl = Globals.mainWindow.gv17.CurrentBl;
			if(Globals.mainWindow.gv17.CheckIfFwOrBlVersionIsBigerOrEqualThan(bl, 1, 2) && Globals.mainWindow.gv17.CheckIfFwOrBlVersionIsBigerOrEqualThan(fw, 1, 8) && Globals.mainWindow.gv17.menuGv17.GpioSettings.GetDataContext.Wiegand){
				dtgUsersTop.Columns[25].Visibility = Visibility.Visible;
				dtgUsers.Columns[25].Visibility = Visibility.Visible;
				width += 40;
			}
			if(subT == 0){
				dtgHeader.Columns[1].Visibility = Visibility.Hidden;
			}else{
				dtgHeader.Columns[1].Visibility = Visibility.Visible;
				dtgHeader.Columns[1].Width = subT;
			}
			if(subT2 == 0){
				dtgHeader.Columns[2].Visibility = Visibility.Hidden;
			}else{
				dtgHeader.Columns[2].Visibility = Visibility.Visible;
				dtgHeader.Columns[2].Width = subT2;
			}
			// ch1 is the width of column 1; ch2, ch3 and ch4 are the left margins of dtgHeader,
			// btnClearUsers and btnAddRfidButton. Passing the (fw, 1, 7) check gives 175, 457, 296
			// and 167; passing (fw, 2, 3) as well moves ch2 to 490.
			int ch1 = 110;
			int ch2 = 582;
			int ch3 = 456;
			int ch4 = 327;
			// addVisible controls columns 7–11 and header column 0. visibilityPass is reused for
			// columns 3 and 27, then for column 5, then for column 26, and is reset to Collapsed
			// before each reuse.
			Visibility addVisible = Visibility.Visible;
			Visibility visibilityPass = Visibility.Collapsed;
			if(Globals.mainWindow.gv17.CheckIfFwOrBlVersionIsBigerOrEqualThan(fw, 1, 7)){
				addVisible = Visibility.Collapsed;
				visibilityPass = Visibility.Visible;
				ch1 = 175;
				width -= 55;
				ch2 -=125;
				ch3 -= 160;
				ch4 -= 160;
			}
			dtgUsersTop.Columns[3].Visibility = visibilityPass;
			dtgUsers.Columns[3].Visibility = visibilityPass;
			dtgUsersTop.Columns[27].Visibility = visibilityPass;
			dtgUsers.Columns[27].Visibility = visibilityPass;
			dtgUsersTop.Columns[7].Visibility = addVisible;
			dtgUsers.Columns[7].Visibility = addVisible;
			dtgUsersTop.Columns[8].Visibility = addVisible;
			dtgUsers.Columns[8].Visibility = addVisible;
			dtgUsersTop.Columns[9].Visibility = addVisible;
			dtgUsers.Columns[9].Visibility = addVisible;
			dtgUsersTop.Columns[10].Visibility = addVisible;
			dtgUsers.Columns[10].Visibility = addVisible;
			dtgUsersTop.Columns[11].Visibility = addVisible;
			dtgUsers.Columns[11].Visibility = addVisible;
			dtgHeader.Columns[0].Visibility = addVisible;
			visibilityPass = Visibility.Collapsed;
			if(Globals.mainWindow.gv17.CheckIfFwOrBlVersionIsBigerOrEqualThan(fw, 2, 3)){
				visibilityPass = Visibility.Visible;
				ch2 += 33;
			}
			dtgUsersTop.Columns[5].Visibility = visibilityPass;
			dtgUsers.Columns[5].Visibility = visibilityPass;
			visibilityPass = Visibility.Collapsed;
			// Column 26 is shown only when this check passes and at least one dial flag or IoLora
			// flag is set. Each user's DialList is then brought in line with dialVis3, dialVis4
			// and dialVis5.
			if(Globals.mainWindow.gv17.CheckIfFwOrBlVersionIsBigerOrEqualThan(fw, 2, 10)){
				visibilityPass = Visibility.Visible;
				bool thereIsIoLora = false;
				for (int i = 0; i < dataContext.dialVisIoLora.Length; i++){
					if (dataContext.dialVisIoLora[i]){
						thereIsIoLora = true;
						break;
					}
				}
				if (!dataContext.dialVis3 && !dataContext.dialVis4 && !dataContext.dialVis5 && !thereIsIoLora)
				{
					visibilityPass = Visibility.Collapsed;
				}
				else
				{
					width += 50;

					for (int i = 0; i < dataContext.UsersList.Count; i++)
					{
						// IndexOf of the FirstOrDefault result gives -1 when no entry has Id 3. Id
						// 3 is inserted at the front, Id 4 after it, and Id 5 at the end. For
						// example, with flags 3 and 5 set, [4] becomes [3,4], then [3], then
						// [3,5].
						int in3 = dataContext.UsersList[i].DialList.IndexOf(dataContext.UsersList[i].DialList.Where(X => X.Id == 3).FirstOrDefault());
						if (in3 >= 0 && !dataContext.dialVis3){
							dataContext.UsersList[i].DialList.RemoveAt(in3);
						}else if (in3 < 0 && dataContext.dialVis3)
						{
							dataContext.UsersList[i].DialList.Insert(0, new ItemCombBoolGv17User(3));
						}
						int in4 = dataContext.UsersList[i].DialList.IndexOf(dataContext.UsersList[i].DialList.Where(X => X.Id == 4).FirstOrDefault());
						if (in4 >= 0 && !dataContext.dialVis4){
							dataContext.UsersList[i].DialList.RemoveAt(in4);
						}else if (in4 < 0 && dataContext.dialVis4)
						{
							int sub = 0;
							if (dataContext.dialVis3)
								sub = 1;
							dataContext.UsersList[i].DialList.Insert(sub, new ItemCombBoolGv17User(4));
						}
						int in5 = dataContext.UsersList[i].DialList.IndexOf(dataContext.UsersList[i].DialList.Where(X => X.Id == 5).FirstOrDefault());
						if (in5 >= 0 && !dataContext.dialVis5){
							dataContext.UsersList[i].DialList.RemoveAt(in5);
						}else if (in5 < 0 && dataContext.dialVis5)
						{
							dataContext.UsersList[i].DialList.Add(new ItemCombBoolGv17User(5));
						}
					}
					for (int i = 0; i < dataContext.UsersTopList.Count; i++)
					{
						int in3 = dataContext.UsersTopList[i].DialList.IndexOf(dataContext.UsersTopList[i].DialList.Where(X => X.Id == 3).FirstOrDefault());
						if (in3 >= 0 && !dataContext.dialVis3){
							dataContext.UsersTopList[i].DialList.RemoveAt(in3);
						}else if (in3 < 0 && dataContext.dialVis3)
						{
							dataContext.UsersTopList[i].DialList.Insert(0, new ItemCombBoolGv17User(3));
						}
						int in4 = dataContext.UsersTopList[i].DialList.IndexOf(dataContext.UsersTopList[i].DialList.Where(X => X.Id == 4).FirstOrDefault());
						if (in4 >= 0 && !dataContext.dialVis4)
						{
							dataContext.UsersTopList[i].DialList.RemoveAt(in4);
						}else if (in4 < 0 && dataContext.dialVis4)
						{
							int sub = 0;
							if (dataContext.dialVis3)
								sub = 1;
							dataContext.UsersTopList[i].DialList.Insert(sub, new ItemCombBoolGv17User(4));
						}
						int in5 = dataContext.UsersTopList[i].DialList.IndexOf(dataContext.UsersTopList[i].DialList.Where(X => X.Id == 5).FirstOrDefault());
						if (in5 >= 0 && !dataContext.dialVis5){
							dataContext.UsersTopList[i].DialList.RemoveAt(in5);
						}else if (in5 < 0 && dataContext.dialVis5)
						{
							dataContext.UsersTopList[i].DialList.Add(new ItemCombBoolGv17User(5));
						}
						
						// These run once for each top row and rebuild every text each time; when
						// UsersTopList is empty, no dial text is rebuilt here.
						ReTextDial();
						ReTextDialTop();
					}
				}
			}
			dtgUsersTop.Columns[26].Visibility = visibilityPass;
			dtgUsers.Columns[26].Visibility = visibilityPass;

			// Applies the computed width of column 1 and the margins; lneLine.X2 takes the
			// accumulated width.
			dtgUsersTop.Columns[1].Width = ch1;
			dtgUsers.Columns[1].Width = ch1;
			
			dtgHeader.Margin = new Thickness(ch2, 9, 0, 0);
			btnClearUsers.Margin = new Thickness(ch3, 10, 0, 0);
			btnAddRfidButton.Margin = new Thickness(ch4, 10, 0, 0);
			lneLine.X2 = width;
			
			// The header grid is hidden only when none of the three group headers is visible.
			if(dtgHeader.Columns[0].Visibility == Visibility.Collapsed && dtgHeader.Columns[1].Visibility != Visibility.Visible  && dtgHeader.Columns[2].Visibility != Visibility.Visible){
				dtgHeader.Visibility = Visibility.Hidden;
			}else{
				dtgHeader.Visibility = Visibility.Visible;
			}
		}

		/// <summary>
		/// Three paths. Ctrl+V without Alt pastes from the first selected cell when it lies in
		/// column 1, 2 or 3. Delete outside a text editor blanks the field of every selected cell
		/// in columns 1–3. Any other key sets MaxLength as the top grid does, except that the name
		/// column allows 56 characters when fwMorOrEqual107 is set and 64 otherwise.
		/// </summary>
		private void dtgUsers_PreviewKeyDown(object sender, KeyEventArgs e){
			ModifierKeys modifiers = Keyboard.PrimaryDevice.Modifiers;
			
			if (e.Key == Key.V && (Keyboard.Modifiers & ModifierKeys.Control) == ModifierKeys.Control && !modifiers.HasFlag(ModifierKeys.Alt))
			{
				try{
					List<string[]> rowData = ClipboardHelper.ParseClipboardData();
					var aCell = dtgUsers.SelectedCells[0];
					int colIndex = aCell.Column.DisplayIndex;
					// The start row is the user's index in UsersList, not its place on screen, so
					// after sorting the paste continues in list order from that user.
					int rowIndex = GetDataContext.UsersList.IndexOf((Gv17UsersUsersData.User)dtgUsers.SelectedCells[0].Item);

					if(rowData != null && colIndex != 0 && colIndex <= 3 && rowData.Count != 0){
						// Drops any cell edit in progress before values are written to the bound
						// users.
						dtgUsers.CancelEdit();
						PasteDateIntoUserDataGrid(rowData, colIndex, rowIndex);
					}
				}catch{}
			}else if(e.Key == Key.Delete)
			{
				// Inside a cell editor, Delete is left to the TextBox to remove characters.
				if(e.OriginalSource.GetType () == typeof(System.Windows.Controls.TextBox)) {
					return;
				}
				for(int i = 0; i < dtgUsers.SelectedCells.Count; i++){
					var aCell = dtgUsers.SelectedCells[i];
					int colIndex = aCell.Column.DisplayIndex;
					int rowIndex = GetDataContext.UsersList.IndexOf((Gv17UsersUsersData.User)dtgUsers.SelectedCells[i].Item);

					if(colIndex == 1){
						GetDataContext.UsersList[rowIndex].Name = "";
					}else if(colIndex == 2){
						GetDataContext.UsersList[rowIndex].Tel = "";
					}else if(colIndex == 3){
						GetDataContext.UsersList[rowIndex].Name107 = "";
					}
				}
			}else{
				try{
					int colIndex = dtgUsers.SelectedCells[0].Column.DisplayIndex;
					if(e.OriginalSource.GetType () != typeof(System.Windows.Controls.TextBox)){
						return;
					}
					if(colIndex == 1){
						TextBox tb = (TextBox)(e.OriginalSource);
						if(GetDataContext.fwMorOrEqual107)
							tb.MaxLength = 56;
						else
							tb.MaxLength = 64;
					}
					if(colIndex == 2){
						TextBox tb = (TextBox)(e.OriginalSource);

						if(tb.Text.Length > 2){
							if(tb.Text[0] == '+' && tb.Text[1] == '0' && tb.Text[2] == '0'){
								tb.MaxLength = 19;
							}else if(tb.Text[1] == '0' && tb.Text[0] == '0'){
								tb.MaxLength = 18;
							}else if(tb.Text[0] == '+'){
								tb.MaxLength = 17;
							}else{
								tb.MaxLength = 16;
							}
						}
						e.Handled = e.Key == Key.Space;
					}
					if(colIndex == 3){
						TextBox tb = (TextBox)(e.OriginalSource);
						tb.MaxLength = 23;
					}
					if(colIndex == 10 || colIndex == 11){
						TextBox tb = (TextBox)(e.OriginalSource);
						tb.MaxLength = 2;
						e.Handled = e.Key == Key.Space;
					}
				}catch{}
			}
		}
		
		/// <summary>
		/// Clipboard row j goes to user rowIndex + j, stopping at whichever ends first, the list or
		/// the data. Fields run rightward from colIndex: starting at 1 fills Name, Tel, Name107; at
		/// 2, Tel, Name107; at 3, Name107. maxColumnsInRowData is the width of the widest pasted
		/// row; shorter rows blank the fields that the wider rows reach.
		/// </summary>
		private void PasteDateIntoUserDataGrid(List<string[]> rowData, int colIndex, int rowIndex)
		{
			// Max throws on an empty list; the caller only calls with at least one row.
			var maxColumnsInRowData = rowData.Max(arr => arr.Length);
			for (int j = 0; j + rowIndex < GetDataContext.UsersList.Count && j < rowData.Count; j++){
				// An empty clipboard row blanks the start field and, when other rows are wider,
				// the fields those rows reach.
				if(rowData[j].Length == 0){
					if(colIndex == 1)
						GetDataContext.UsersList[j+rowIndex].Name = "";
					if(colIndex == 2 || (colIndex == 1 && maxColumnsInRowData > 1))
						GetDataContext.UsersList[j+rowIndex].Tel = "";
					if(colIndex == 3 || (colIndex == 2 && maxColumnsInRowData > 1) || maxColumnsInRowData > 2)
						GetDataContext.UsersList[j+rowIndex].Name107 = "";
				}else if(colIndex == 1){
					bool add = false;
					string currentName = rowData[j][0];
					// Names are cut to 24 characters, so a 30-character name keeps its first 24.
					if(currentName.Length > 24){
						currentName = currentName.Remove(24);
					}
					if(currentName.Length > 0)
						add = true;

					// The second cell is taken as a phone only if CheckIfNumber accepts it; "+" is
					// added unless Wiegand or Cwi, so "38640123456" becomes "+38640123456".
					// Otherwise Tel is cleared when the block has at least two columns.
					if(rowData[j].Length > 1 && CheckIfNumber(rowData[j][1])){
						string phone = rowData[j][1];
						if(phone[0] != '+' && Globals.mainWindow.gv17.menuGv17.GpioSettings.GetDataContext.Wiegand == false  && Globals.mainWindow.gv17.moduleType != Gv17Type.Cwi){
							phone = "+" + phone;
						}
						GetDataContext.UsersList[j+rowIndex].Tel = phone;
						add = true;
					}else if(maxColumnsInRowData > 1){
						GetDataContext.UsersList[j+rowIndex].Tel = "";
					}
					if(rowData[j].Length > 2){
						string wieg = rowData[j][2];
						if(wieg.Length > 23){
							wieg = wieg.Remove(23);
						}
						GetDataContext.UsersList[j+rowIndex].Name107 = wieg;
					}else if(maxColumnsInRowData > 2){
						GetDataContext.UsersList[j+rowIndex].Name107 = "";
					}
					// A user is enabled, with Out5 set, only if the row brought a non-empty name
					// or a valid phone. The first time this happens while the first top row is
					// enabled, that row is disabled. DoNotChangeTopEn then stays true, so later
					// pastes do not disable it again.
					if(add){
						GetDataContext.UsersList[j+rowIndex].Name = currentName;
						GetDataContext.UsersList[j+rowIndex].Enable = true;
						GetDataContext.UsersList[j+rowIndex].Out5 = true;
						if(GetDataContext.UsersTopList[0].Enable){
							if (!GetDataContext.DoNotChangeTopEn) {
								GetDataContext.UsersTopList[0].Enable = false;
							}
							GetDataContext.DoNotChangeTopEn = true;
						}
					}
				}else if(colIndex == 2){
					// For a paste starting at the phone column, a valid number fills Tel and
					// enables the user like a name paste does; any other text clears Tel.
					if (CheckIfNumber(rowData[j][0])){
						string phone = rowData[j][0];
						if(phone[0] != '+' && Globals.mainWindow.gv17.menuGv17.GpioSettings.GetDataContext.Wiegand == false && Globals.mainWindow.gv17.moduleType != Gv17Type.Cwi){
							phone = "+" + phone;
						}
						GetDataContext.UsersList[j+rowIndex].Tel = phone;
						GetDataContext.UsersList[j+rowIndex].Enable = true;
						GetDataContext.UsersList[j+rowIndex].Out5 = true;
						if(GetDataContext.UsersTopList[0].Enable){
							if (!GetDataContext.DoNotChangeTopEn) {
								GetDataContext.UsersTopList[0].Enable = false;
							}
							GetDataContext.DoNotChangeTopEn = true;
						}
					}else{
						GetDataContext.UsersList[j+rowIndex].Tel = "";
					}
					if(rowData[j].Length > 1){
						string wieg = rowData[j][1];
						if(wieg.Length > 23){
							wieg = wieg.Remove(23);
						}
						GetDataContext.UsersList[j+rowIndex].Name107 = wieg;
					}else if(maxColumnsInRowData > 1){
						GetDataContext.UsersList[j+rowIndex].Name107 = "";
					}
				}else if(colIndex == 3){
					// Only the first cell is used; it is cut to 23 characters, and extra cells are
					// ignored.
					string wieg = rowData[j][0];
					if(wieg.Length > 23)
						wieg = wieg.Remove(23);
					GetDataContext.UsersList[j+rowIndex].Name107 = wieg;
				}
			}
		}
		
		/// <summary>
		/// Accepts 3 to 19 characters: a digit or '+' first, then digits only. "+386" passes; "12",
		/// "+38a" and "1+2" fail.
		/// </summary>
		private bool CheckIfNumber(string text){
			if(text.Length < 3 || text.Length > 19) // Also covers when there's no symbols left
				return false;
			if(text[0] < '0' || text[0] > '9'){
				if(text[0] != '+'){
					// no numbers
					return false;
				}
			}
			for(int i = 1; i < text.Length; i++){
				if(text[i] < '0' || text[i] > '9'){
					// no numbers
					return false;
				}
			}
			return true;
		}
	

		/// <summary>
		/// Same rules as dtgUsersTop_PreviewKeyUp, applied to the main grid's editors.
		/// </summary>
		private void dtgUsers_PreviewKeyUp(object sender, KeyEventArgs e){
			try{
				if(e.OriginalSource.GetType () != typeof(System.Windows.Controls.TextBox)){
					return;
				}
				int colIndex = dtgUsers.SelectedCells[0].Column.DisplayIndex;
				if(colIndex == 2){
					TextBox tb = (TextBox)(e.OriginalSource);
					try{
						if(tb.Text == null || tb.Text == "+" || tb.Text == ""){
							if(Globals.mainWindow.gv17.menuGv17.GpioSettings.GetDataContext.Wiegand == false && Globals.mainWindow.gv17.moduleType != Gv17Type.Cwi){
								tb.Text = "+";
							}
							tb.Focus();
							tb.CaretIndex = tb.Text.Length;
						}
					}catch{
					}
				}
				if(colIndex == 10 || colIndex == 11){
					TextBox tb = (TextBox)(e.OriginalSource);
					if(tb.Text == ""){
						tb.Text = "0";
					}
					int tl = 0;
					if(int.TryParse(tb.Text, out tl) == false){
						tb.Text = 0.ToString();
						tb.Focus();
						tb.CaretIndex = tb.Text.Length;
					}
				}
			}catch{}
		}
		/// <summary>
		/// Unlike the top grid's version, this returns early when nothing is selected, and checks
		/// for a TextBox only in column 2. In columns 10 and 11 a failed cast is caught by the
		/// outer catch.
		/// </summary>
		private void dtgUsers_PreviewLostKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e){
			try{
				if(dtgUsers.SelectedCells == null || dtgUsers.SelectedCells.Count == 0){
					return;
				}
				int colIndex = dtgUsers.SelectedCells[0].Column.DisplayIndex;
				if(colIndex == 2){
					if (e.OriginalSource.GetType() != typeof(System.Windows.Controls.TextBox))
					{
						return;
					}
					TextBox tb = (TextBox)(e.OriginalSource);
					if(tb.Text.Length > 0 && Globals.mainWindow.gv17.menuGv17.GpioSettings.GetDataContext.Wiegand == false && Globals.mainWindow.gv17.moduleType != Gv17Type.Cwi && tb.Text[0] != '+'){
						if(tb.Text.Length < 2 || tb.Text[0] != '0' || tb.Text[1] != '0'){
							tb.Text = "+" + tb.Text;
						}
					}
				}
				if(colIndex == 10 || colIndex == 11){
					TextBox tb = (TextBox)(e.OriginalSource);
					if(tb.Text == ""){
						tb.Text = "0";
					}
					int tl = 0;
					if(int.TryParse(tb.Text, out tl)){
						if(tl > 20){
							tb.Text = 20.ToString();
						}
					}else{
						tb.Text = 0.ToString();
					}
				}
			}catch{}
		}
		
		/// <summary>
		/// Same input filtering as dtgUsersTop_PreviewTextInput, for the main grid.
		/// </summary>
		private void dtgUsers_PreviewTextInput(object sender, TextCompositionEventArgs e){
			try{
				int colIndex = dtgUsers.SelectedCells[0].Column.DisplayIndex;
				if(colIndex == 2){
					if(e.OriginalSource.GetType () != typeof(System.Windows.Controls.TextBox)){
						return;
					}
					TextBox tb = (TextBox)(e.OriginalSource);
					bool b = true;
					try{
						b = Functions.getHandledStatus(tb.Text, tb.CaretIndex, e.Text);
					}catch{
						b = Functions.getHandledStatus(e.Text, 0, e.Text);
					}
					e.Handled = b;
				}
				if(colIndex == 10 || colIndex == 11){
					TextBox tb = (TextBox)(e.OriginalSource);
					Regex regex = new Regex("[^0-9]+");
					e.Handled = regex.IsMatch(e.Text);
				}
			}catch{}
		}
		
		/// <summary>
		/// Local reads run on the UI thread and block it until readWrite returns. A null result
		/// reports failure and leaves the list untouched. Under remote control the work moves to
		/// RemoteUserRead.
		/// </summary>
		private void btnReadUsers_Click(object sender, RoutedEventArgs e)
		{
			Globals.mainWindow.gv17.SetStatusAndEnableThis("msgReadingGv17", false);
			
			if(!Globals.ThrouRemoteControl){
				userListData = Globals.mainWindow.gv17.readWrite.ReadUserListFromModule(Globals.mainWindow.gv17.defaulPassword);
				if(userListData == null){
					Globals.mainWindow.gv17.SetStatusAndEnableThis("msgReadingFailedGv17", true);
					return;
				}
				
				// A null second argument loads users only, with no separate admin data.
				GetDataContext.SetDataUserlist(userListData, null);
				Globals.mainWindow.gv17.SetStatusAndEnableThis("msgReadingDoneGv17", true);
			}else{
				RemoteUserRead();
			}
		}
		
		/// <summary>
		/// The read runs on a new STA thread. Failure and success both go back through
		/// Dispatcher.Invoke, because SetDataUserlist changes collections bound to the grids.
		/// </summary>
		private void RemoteUserRead(){
			Thread t = new Thread(()=>{
				
				
				userListData = RemoteConfig.ReadFromModuleG16(Globals.mainWindow.gv17.lblStatus, Globals.mainWindow.gv17.defaulPassword, 125, 9, 0, 100);
				if(userListData == null){
					Globals.mainWindow.Dispatcher.Invoke((System.Windows.Forms.MethodInvoker)delegate {
	           							Globals.mainWindow.gv17.SetStatusAndEnableThis("msgReadingFailedGv17", true);
						});
					return;
				}
				
				Globals.mainWindow.Dispatcher.Invoke((System.Windows.Forms.MethodInvoker)delegate {
	           				GetDataContext.SetDataUserlist(userListData, null);
	           				Globals.mainWindow.gv17.SetStatusAndEnableThis("msgReadingDoneGv17", true);
				});
			});
			t.SetApartmentState(ApartmentState.STA);
			t.Start();
		}
		
		/// <summary>
		/// Serialises the list with GetDataUserlist and writes it synchronously; under remote
		/// control it goes through WriteRemoteConfig instead.
		/// </summary>
		private void btnWriteUsers_Click(object sender, RoutedEventArgs e)
		{
			if(!Globals.ThrouRemoteControl){
				Globals.mainWindow.gv17.SetStatusAndEnableThis("msgWritingGv17", false);
				userListData = GetDataContext.GetDataUserlist();
				bool success = false;
				success = Globals.mainWindow.gv17.readWrite.WriteUserListToModule(userListData, Globals.mainWindow.gv17.defaulPassword);

				if(success){
					Globals.mainWindow.gv17.SetStatusAndEnableThis("msgWritingDoneGv17", true);
				}else{
					Globals.mainWindow.gv17.SetStatusAndEnableThis("msgWritingFailedGv17", true);
				}
			}else{
				WriteRemoteConfig();
			}
		}
		
		/// <summary>
		/// The on-screen list is cleared only after the module reports success, so after a failure
		/// the grid still shows the old users. Under remote control this handler does nothing.
		/// </summary>
		private void btnClearUsers_Click(object sender, RoutedEventArgs e)
		{
			if(!Globals.ThrouRemoteControl){
				Globals.mainWindow.gv17.SetStatusAndEnableThis("msgWritingGv17", false);
				bool success = false;
				success = Globals.mainWindow.gv17.readWrite.ClearUsersList(Globals.mainWindow.gv17.defaulPassword);
					
				if(success){
					dataContext.ClearAllUserList();
					Globals.mainWindow.gv17.SetStatusAndEnableThis("msgWritingDoneGv17", true);
				}else{
					Globals.mainWindow.gv17.SetStatusAndEnableThis("msgWritingFailedGv17", true);
				}
			}
		}

		/// <summary>
		/// Returns without any status change when no remote link exists. The list is serialised on
		/// the UI thread before the worker starts. The count is whole 512-byte blocks, so 5120
		/// bytes give 10 and any remainder below 512 is not counted.
		/// </summary>
		private void WriteRemoteConfig(){
			if(!RemoteConfig.IsConnected()){
				return;
			}
			Globals.mainWindow.gv17.SetStatusAndEnableThis("msgWritingGv17", false);
			userListData = GetDataContext.GetDataUserlist();
			Thread t = new Thread(()=>{
				int userListCount = userListData.Length / 512;
				bool success = RemoteConfig.WriteToModuleG16At(Globals.mainWindow.gv17.lblStatus, userListData, Globals.mainWindow.gv17.defaulPassword, userListCount, 11, 0, 100, 512);

				Globals.mainWindow.Dispatcher.Invoke((System.Windows.Forms.MethodInvoker)delegate {
	           				if(success){
							Globals.mainWindow.gv17.SetStatusAndEnableThis("msgWritingDoneGv17", true);
						}else{
							Globals.mainWindow.gv17.SetStatusAndEnableThis("msgWritingFailedGv17", true);
						}
				});
			});
			t.SetApartmentState(ApartmentState.STA);
			t.Start();
		}
		
		private void txbSearchUser_PreviewKeyUp(object sender, KeyEventArgs e){
			SearchAndSelectInDataGrid();
		}
		/// <summary>
		/// Return steps to the next match. Otherwise an empty search clears the highlight, and text
		/// highlights the first user whose Tel, Name or Name107 contains it (a case-sensitive
		/// match). When nothing matches, the previous highlight stays.
		/// </summary>
		private void SearchAndSelectInDataGrid(){
			if(lastPressedKey == Key.Return){
				HighLightNext();
				return;
			}
			string searchText = txbSearchUser.Text;
			
			if(searchText == null || searchText.Length == 0){
				ClearRowsBackground();
				return;
			}
			

			int rowIndex = GetDataContext.UsersList.FindIndex(f =>
			                                                  f.Tel.Contains(searchText) || f.Name.Contains(searchText) || f.Name107.Contains(searchText));
			
			if(rowIndex == -1){
				return;
			}
			HighLightRow(rowIndex);
		}
		
		private void btnSearchUser_Click(object sender, RoutedEventArgs e){
			HighLightNext();
		}
		
		/// <summary>
		/// Collects every matching index in list order. If the highlighted row is not a match or is
		/// the last match, it wraps to the first; otherwise it moves to the next. With matches [4,
		/// 9, 15], 9 goes to 15 and 15 goes back to 4.
		/// </summary>
		private void HighLightNext(){
			string searchText = txbSearchUser.Text;
			if(searchText == null || searchText.Length == 0){
				return;
			}
			var occurences = Enumerable.Range(0, GetDataContext.UsersList.Count).Where(i => GetDataContext.UsersList[i].Tel.Contains(searchText)
			                                                                              || GetDataContext.UsersList[i].Name.Contains(searchText)
			                                                                              || GetDataContext.UsersList[i].Name107.Contains(searchText)).ToList();
			if(occurences.Count == 0){
				return;
			}
			if(occurences.Count == 1 || !occurences.Contains(highlightedRow) || occurences[occurences.Count - 1] == highlightedRow){
				HighLightRow(occurences[0]);
			}else{
				
				int index = occurences.IndexOf(highlightedRow);
				HighLightRow(occurences[index + 1]);
			}
		}
		
		/// <summary>
		/// Paints every row white and forgets the highlighted index.
		/// </summary>
		private void ClearRowsBackground(){
			for (int i = 0; i < GetDataContext.UsersList.Count; i++) {
				GetDataContext.UsersList[i].RowBackground = new SolidColorBrush(Colors.White);
			}
			
			highlightedRow = -1;
		}
		/// <summary>
		/// Highlights the row by list index, whatever the grid's sort order.
		/// </summary>
		private void HighLightRow(int index){
			// Scrolling by item finds the row wherever sorting has placed it. ClearRowsBackground
			// resets highlightedRow, so it must run before the new index is stored.
			object item = GetDataContext.UsersList[index];
			dtgUsers.ScrollIntoView(item);
			ClearRowsBackground();
			GetDataContext.UsersList[index].RowBackground = new SolidColorBrush(Colors.SkyBlue);
			highlightedRow = index;
		}
		
		/// <summary>
		/// Leaving the search box removes the highlight.
		/// </summary>
		private void txbSearchUser_LostKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e){
			ClearRowsBackground();
		}
		
		private void txbSearchUser_KeyDown(object sender, KeyEventArgs e){
			lastPressedKey = e.Key;
		}

		#region Sorting
		
		/// <summary>
		/// From either grid, moves focus to dtgUsers and selects columns 1 and 2 of every user,
		/// plus column 3 when visible, so a following Delete or paste covers the text fields only.
		/// </summary>
		private void SelectAll_Executed(object sender, ExecutedRoutedEventArgs e)
		{
		   dtgUsers.Focus();
		   dtgUsers.SelectedCells.Clear();
		   foreach (var item in dtgUsers.Items)
		   {
				dtgUsers.SelectedCells.Add(new DataGridCellInfo(item, dtgUsers.Columns[1]));
				dtgUsers.SelectedCells.Add(new DataGridCellInfo(item, dtgUsers.Columns[2]));
				if(dtgUsers.Columns[3].Visibility == Visibility.Visible)
					dtgUsers.SelectedCells.Add(new DataGridCellInfo(item, dtgUsers.Columns[3]));
		   }
		}

		private void dtgUsers_Sorting(object sender, DataGridSortingEventArgs e)
		{
			// Columns 1–3 use the custom sort; setting Handled stops the grid's built-in sort.
			if(e.Column.DisplayIndex == 1 || e.Column.DisplayIndex == 2 || e.Column.DisplayIndex == 3){
				e.Handled = true;
				PerformCustomSort(e.Column);
			}
		}
		private void dtgUsersTop_Sorting(object sender, DataGridSortingEventArgs e)
		{
			// A header click in the top grid sorts dtgUsers by the column at the same index there,
			// so that column's SortDirection is the one that toggles.
			if(e.Column.DisplayIndex == 0 || e.Column.DisplayIndex == 1 || e.Column.DisplayIndex == 2 || e.Column.DisplayIndex == 3){
				dtgUsersTop.Focus();
				dtgUsers.SelectedCells.Clear();
				PerformCustomSort(dtgUsers.Columns[e.Column.DisplayIndex]);
			}
		}
		private void PerformCustomSort(DataGridColumn column)
		{
			// Any state other than Ascending becomes Ascending, and Ascending becomes Descending,
			// so repeated clicks alternate. The direction is stored on the column for the next
			// click.
			ListSortDirection direction = (column.SortDirection != ListSortDirection.Ascending) ? ListSortDirection.Ascending : ListSortDirection.Descending;
			column.SortDirection = direction;

			// The sort applies to the default view only; UsersList keeps its order, which is why
			// search and paste indices still match it.
			ListCollectionView lcv = (ListCollectionView)System.Windows.Data.CollectionViewSource.GetDefaultView(dtgUsers.ItemsSource);

			MySort cc = new MySort(direction, column);
			lcv.CustomSort = cc;
		}


		/// <summary>
		/// Orders users by the column's display index: 0 by Id, 1 by Name then Tel, 2 by Tel then
		/// Name, 3 by Name107 then Name. Any other index compares equal.
		/// </summary>
		public class MySort : System.Collections.IComparer{
			public MySort(ListSortDirection direction, DataGridColumn column)
			{
				Direction = direction;
				Column = column;
			}
			
			public ListSortDirection Direction { get; private set;}
			public DataGridColumn Column { get; private set;}
			
			/// <summary>
			/// Empty primary values sort after non-empty ones in both directions. When both are
			/// empty, the secondary values are compared the same way, and if those are empty too
			/// the Ids decide in ascending order. Ascending names "", "Bob", "Ann" give Ann, Bob,
			/// then the empty one.
			/// </summary>
			private int StringCompare(string s1, string s2, int id1, int id2, string s11, string s22){
				int r = 0;
				if(s1 == "" && s2 == ""){
					if(s11 == "" && s22 == ""){
						return id1.CompareTo(id2);
					}
					if(s11 == ""){
						return 1;
					}
					if(s22 == ""){
						return -1;
					}
					if(Direction == ListSortDirection.Ascending)
						r = s11.CompareTo(s22);
					else
						r =  s22.CompareTo(s11);
					return r;
				}
				if(s1 == ""){
						return 1;
				}
				if(s2 == ""){
					return -1;
				}
				if(Direction == ListSortDirection.Ascending)
					r = s1.CompareTo(s2);
				else
					r =  s2.CompareTo(s1);
				return r;
			}
			
			/// <summary>
			/// The column and direction given to the constructor decide which case applies; items
			/// are cast to Gv17UsersUsersData.User.
			/// </summary>
			int System.Collections.IComparer.Compare (object X, object Y) {
				int id1 = 0;
				int id2 = 0;
				string s1 = "";
				string s2 = "";
				string s11 = "";
				string s22 = "";
				switch (Column.DisplayIndex){
					case 0:
						int i1 = ((Gv17UsersUsersData.User)X).Id;
						int i2 = ((Gv17UsersUsersData.User)Y).Id;
						if (Direction == ListSortDirection.Ascending){
							return i1.CompareTo(i2);
						}else{
							return i2.CompareTo(i1);
						}
					case 1:
						s1 = ((Gv17UsersUsersData.User)X).Name;
						s2 = ((Gv17UsersUsersData.User)Y).Name;
						s11 = ((Gv17UsersUsersData.User)X).Tel;
						s22 = ((Gv17UsersUsersData.User)Y).Tel;
						id1 = ((Gv17UsersUsersData.User)X).Id;
						id2 = ((Gv17UsersUsersData.User)Y).Id;
						return StringCompare(s1, s2, id1, id2, s11, s22);
					case 2:
						s1 = ((Gv17UsersUsersData.User)X).Tel;
						s2 = ((Gv17UsersUsersData.User)Y).Tel;
						s11 = ((Gv17UsersUsersData.User)X).Name;
						s22 = ((Gv17UsersUsersData.User)Y).Name;
						id1 = ((Gv17UsersUsersData.User)X).Id;
						id2 = ((Gv17UsersUsersData.User)Y).Id;
						return StringCompare(s1, s2, id1, id2, s11, s22);
					case 3:
						s1 = ((Gv17UsersUsersData.User)X).Name107;
						s2 = ((Gv17UsersUsersData.User)Y).Name107;
						s11 = ((Gv17UsersUsersData.User)X).Name;
						s22 = ((Gv17UsersUsersData.User)Y).Name;
						id1 = ((Gv17UsersUsersData.User)X).Id;
						id2 = ((Gv17UsersUsersData.User)Y).Id;
						return StringCompare(s1, s2, id1, id2, s11, s22);
				}
				return 0;
			}
		}
		#endregion
		
		/// <summary>
		/// Opens the learn dialog modally with translated texts; LearnWindowOpen brackets the
		/// blocking call. readWrite.CreateHandle runs once the dialog has closed.
		/// </summary>
		private void btnAddRfidd_Click(object sender, RoutedEventArgs e)
		{
			
			LearnWirelessWindow = new Gv17UsersUsersWaitingWireless();
			LearnWindowOpen = true;
			
			LearnWirelessWindow.Title = Translator.GetTranslation ("lblWirelessLearnTitle", Globals.Language, Globals.mainWindow.dt);
			LearnWirelessWindow.Owner = Globals.mainWindow;
			LearnWirelessWindow.btnWirelessLearnClose.Content = Translator.GetTranslation ("lblWirelessLearnClose", Globals.Language, Globals.mainWindow.dt);
			LearnWirelessWindow.lblWirelessLearnTopLabel.Content = Translator.GetTranslation ("lblWirelessLearnTopLabel", Globals.Language, Globals.mainWindow.dt);
			LearnWirelessWindow.lblWirelessLearnUserAddedLabel.Content = Translator.GetTranslation ("lblWirelessLearnUserAddedLabel", Globals.Language, Globals.mainWindow.dt);
			
			LearnWirelessWindow.ShowDialog();
			LearnWindowOpen = false;
			
			Globals.mainWindow.gv17.readWrite.CreateHandle();
		}

		/// <summary>
		/// Opens the configure dialog for the clicked row's user, with false for the main grid and,
		/// in the header variant, true; ShowPass is passed along.
		/// </summary>
		private void dgcConfigureButtonUser_Click(object sender, RoutedEventArgs e){
			Gv17UsersUsersData.User thisTag = ((FrameworkElement)sender).DataContext as Gv17UsersUsersData.User;
			new Gv17UsersUsersPopUpConfigure(thisTag, false, GetDataContext.ShowPass){Owner = Globals.mainWindow}.ShowDialog();
		}
		private void dgcConfigureButtonUserHeader_Click(object sender, RoutedEventArgs e){
			Gv17UsersUsersData.User thisTag = ((FrameworkElement)sender).DataContext as Gv17UsersUsersData.User;
			new Gv17UsersUsersPopUpConfigure(thisTag, true, GetDataContext.ShowPass){Owner = Globals.mainWindow}.ShowDialog();
		}
		
		void CheckBox_Click_Top(object sender, RoutedEventArgs e)
		{
			ReTextDialTop();
		}
	
		/// <summary>
		/// Class for Copy and Paste
		/// </summary>
		public static class ClipboardHelper
		{
			/// <summary>
			/// Method to return delegate with given matching format data parser. For the copied data null value is
			/// returned if the copied data is not in a matching format;
			/// </summary>
			/// <returns>Return a list of string array</returns>
			public static List<string[]> ParseClipboardData()
			{
				// Prefers the Text format over CSV and accepts the data as a string or a
				// MemoryStream. Each CRLF-separated line becomes one row.
				// "Ann\t+386\r\nBob\t+387\r\n" gives two rows after the empty last row is dropped.
				// It returns null when the clipboard offers neither format.
				List<string[]> uiClipBoardData = null;
				object clipboardData;
				ParseFormat parseFormat = null;
				IDataObject iDataObject = Clipboard.GetDataObject();
				if (iDataObject == null)
				{
					return null;
				}
				if ((clipboardData = iDataObject.GetData(DataFormats.Text)) != null)
				{
					parseFormat = ParseTextFormat;
				}
				else if ((clipboardData = iDataObject.GetData(DataFormats.CommaSeparatedValue)) != null)
				{
					parseFormat = ParseCsvFormat;
				}
				if (parseFormat != null)
				{
					string clipboardString = clipboardData as string;
					if ((clipboardString == null) && (clipboardData is MemoryStream))
					{
						MemoryStream memoryStream = clipboardData as MemoryStream;
						StreamReader reader = new StreamReader(memoryStream);
						clipboardString = reader.ReadToEnd();
					}
					// Only "\r\n" splits rows; a lone "\n" stays inside a row.
					string[] stringArray = clipboardString.Split(new[] { "\r\n" }, StringSplitOptions.None);
					if ((stringArray != null) && (stringArray.Length > 0))
					{
						uiClipBoardData = new List<string[]>();
						foreach (string row in stringArray)
						{
							uiClipBoardData.Add(parseFormat(row));
						}
					}
				}
				// A final empty row, left by a trailing line break, is removed as long as another
				// row remains.
				if (uiClipBoardData != null && uiClipBoardData.Count > 1 && uiClipBoardData[uiClipBoardData.Count - 1].Length == 0){
					uiClipBoardData.RemoveAt(uiClipBoardData.Count - 1);
				}
				return uiClipBoardData;
			}

			/// <summary>
			/// Method to parse CSV format data. Throws FormatException for parse errors.
			/// </summary>
			public static string[] ParseCsvFormat(string value)
			{
				return ParseCsvOrTextFormat(value, true);
			}

			/// <summary>
			/// Method to parse Text format data.
			/// </summary>
			public static string[] ParseTextFormat(string value)
			{
				return ParseCsvOrTextFormat(value, false);
			}

			/// <summary>
			/// Method to parse csv and text formatted string values.
			/// </summary>
			private static string[] ParseCsvOrTextFormat(string value, bool isCSV)
			{
				List<string> stringArray = new List<string>();
				// Text rows split on tabs and CSV rows on commas. "a\t\tb" gives "a", "", "b"; a
				// trailing separator adds no empty last field, and an empty row gives an empty
				// array.
				char separator = isCSV ? ',' : '\t';
				int startIndex = 0, endIndex = 0;
				for (int index = 0; index < value.Length; index++)
				{
					char theChar = value[index];
					if (theChar == separator)
					{
						stringArray.Add(value.Substring(startIndex, endIndex - startIndex));
						startIndex = endIndex + 1;
						endIndex = startIndex;
					}
					else if ((theChar == '"') && (isCSV != false))
					{
						index++;
						// A quote as the final character of a CSV row throws FormatException.
						if (index >= value.Length) { throw new FormatException(string.Format("value: {0} had a format exception", value)); }
						char cellValue = value[index];
						while (cellValue != '"' && index < value.Length)
						{
							index++;
							if (index < value.Length) cellValue = value[index];
						}
						endIndex = index;
					}
					else
					{
						if ((index + 1) == value.Length)
						{
							stringArray.Add(value.Substring(startIndex));
							break;
						}
						endIndex++;
					}
				}
				return stringArray.ToArray();
			}

			/// <summary>
			/// ParseClipboardData uses this to pick the parser for the clipboard format it finds.
			/// </summary>
			public delegate string[] ParseFormat(string value);
		}
	}
}

/*
 * Holds the user table edited in the Gv17 users page: one top user, up to seven admin rows and 990
 * or 1000 numbered users, each a bindable User. It converts these between the objects and the
 * device's byte layouts, which depend on the firmware and module type reported by
 * Globals.mainWindow.gv17. SetData and GetData patch the top user inside the main configuration
 * buffer. SetDataUserlist and GetDataUserlist use fixed 128-byte records, and the Remote variants
 * use variable-length records grouped into chunks of at most 1024 bytes. SetDataForAdmins and
 * GetDataOfAdmins map the admin rows to the configuration buffer. Every list load starts with
 * RemakeUserList, and strings use Globals.CodePage, which is refreshed from the SMS charset combo.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Media;
using SPConfig;
using SPConfig.Gv17.UserControls;
using SPConfig.TConfig.ChangeConfig.Gv17;

namespace SPConfig.Gv17.Data
{
  /// <summary>
  /// Raises PropertyChanged from its list and visibility setters so WPF bindings see whole-list
  /// replacements. The lists are plain List&lt;T&gt;, so adding or clearing entries notifies
  /// nobody; the load methods rebind the grid themselves to show the new contents.
  /// </summary>
  public class Gv17UsersUsersData : INotifyPropertyChanged
  {
    /// <summary>
    /// The default value of Visibility is Visible, so hidePass starts Visible while showPass starts
    /// Hidden, and the pair begins in the same state the ShowPass setter would produce.
    /// </summary>
    private Visibility hidePass;
    /// <summary>
    /// This class only reads this flag. It decides whether user-list records carry the Name107
    /// field, whether the remote layout has its 24-byte gap, and whether names are capped at 56
    /// characters.
    /// </summary>
    public bool fwMorOrEqual107;
    private Visibility showPass = Visibility.Hidden;
    public bool[] dialVisIoLora = new bool[8];
    /// <summary>
    /// The User constructor reads dialVis3, dialVis4 and dialVis5 through UsersUsers.GetDataContext
    /// to decide which dial entries (Ids 3, 4, 5) each new user's DialList gets. Users built before
    /// these flags are set get no dial entries.
    /// </summary>
    public bool dialVis3;
    public bool dialVis4;
    public bool dialVis5;
    private List<Gv17UsersUsersData.Schedule> scheduleList;
    private List<Gv17UsersUsersData.User> usersTopList;
    private List<Gv17UsersUsersData.User> usersList;
    private bool doNotChangeTopEn;

    public event PropertyChangedEventHandler PropertyChanged;

    /// <summary>
    /// Builds default contents so the grids have rows before any device data is loaded: schedules 0
    /// to 10, one top user, and 990 users with Ids 0 to 989.
    /// </summary>
    public Gv17UsersUsersData()
    {
      this.scheduleList = new List<Gv17UsersUsersData.Schedule>();
      // Eleven schedules, Ids 0 to 10, match User.Schedule, which resets any value above 10 to 0.
      // The name is just the digit text until Retranslate replaces entry 0's name.
      for (int index = 0; index < 11; ++index)
      {
        Gv17UsersUsersData.Schedule schedule = new Gv17UsersUsersData.Schedule();
        schedule.Id = index;
        schedule.ScheduleName = index.ToString();
        this.scheduleList.Add(schedule);
      }
      this.usersTopList = new List<Gv17UsersUsersData.User>();
      // Setting Id also sets IdStr to Id + 11 ("12" here), so the IdStr assignment must come after
      // Id for "10" to stick.
      Gv17UsersUsersData.User topUser = new Gv17UsersUsersData.User();
      topUser.Id = 1;
      topUser.IdStr = "10";
      topUser.Name = "No name";
      topUser.Tel = "";
      topUser.Greet = false;
      this.usersTopList.Add(topUser);
      this.usersList = new List<Gv17UsersUsersData.User>();
      // The Id setter derives IdStr, so these users show "11" through "1000". Each construction
      // also calls the translator for the button text.
      for (int index = 0; index < 990; ++index)
      {
        Gv17UsersUsersData.User user = new Gv17UsersUsersData.User();
        user.Id = index;
        this.usersList.Add(user);
      }
    }

    /// <summary>
    /// Loads the top user from the main configuration buffer. It reads one 48-byte block per
    /// UsersTopList entry, starting at offset 1344, and afterwards refreshes the page's dial texts
    /// and column visibility. The buffer must reach at least 1344 + 48 × count bytes, or the
    /// indexing throws.
    /// </summary>
    public void SetData(byte[] data)
    {
      bool fwEqOrMore107 = false;
      if (Globals.mainWindow.gv17.CheckIfFwOrBlVersionIsBigerOrEqualThan(Globals.mainWindow.gv17.CurrentFw, 1, 7))
        fwEqOrMore107 = true;
      bool fwEqOrMore210 = false;
      if (Globals.mainWindow.gv17.CheckIfFwOrBlVersionIsBigerOrEqualThan(Globals.mainWindow.gv17.CurrentFw, 2, 10))
        fwEqOrMore210 = true;
      bool outLoraSupported = false;
      if (Globals.mainWindow.gv17.CheckIfFwOrBlVersionIsBigerOrEqualThan(Globals.mainWindow.gv17.CurrentFw, 2, 13))
        outLoraSupported = true;
      if (Globals.mainWindow.gv17.IsWp17AndFw(1, 20) || Globals.mainWindow.gv17.IsAP114AndFw(1, 20) || Globals.mainWindow.gv17.IsPt114AndFw(1, 20))
        outLoraSupported = true;
      // Only the exact value 1 reads as true. Any other byte, such as 2 or 255, gives false, and
      // GetData writes back only 0 or 1.
      if (data[35] == 1)
        this.DoNotChangeTopEn = true;
      else
        this.DoNotChangeTopEn = false;
      // Top-user block layout: byte 0 flags, 2–3 schedule, 4 counter preset, 5 counter current, 6
      // outputs, 7 LoRa outputs, 8–11 start seconds, 12–15 end seconds, 16 dial flags, 20–47 name
      // (28 bytes).
      int offset = 1344;
      for (int index1 = 0; index1 < this.usersTopList.Count; ++index1)
      {
        bool unused = false;
        // In the flag byte, bit 0 is Enable, bit 1 StartEn, bit 2 EndEn and bit 3 CounterEn.
        // BitArray index 0 is the least significant bit, so 0x05 sets Enable and EndEn.
        BitArray bitArray = new BitArray(new byte[1]
        {
          data[offset]
        });
        this.UsersTopList[index1].StartEn = bitArray[1];
        this.UsersTopList[index1].EndEn = bitArray[2];
        this.UsersTopList[index1].CounterEn = bitArray[3];
        unused = bitArray[7];
        // A set bit 7 (stored in the local unused) forces Enable off whatever bit 0 says. For
        // example, 0x81 loads as disabled.
        if (!unused)
          this.UsersTopList[index1].Enable = bitArray[0];
        else
          this.UsersTopList[index1].Enable = false;
        // The raw 16-bit value goes through User.Schedule, which turns anything above 10 into 0.
        // For example, 300 becomes schedule 0.
        this.UsersTopList[index1].Schedule = BitConverter.ToUInt16(data, offset + 2);
        byte counterSet = data[offset + 4];
        // Counter bytes are shown as text and clamped to 20. A stored 25 appears as "20", so
        // GetData would then write 20 back.
        this.UsersTopList[index1].CounterSet = counterSet <= 20 ? counterSet.ToString() : "20";
        byte counterCurr = data[offset + 5];
        this.UsersTopList[index1].CounterCurr = counterCurr <= 20 ? counterCurr.ToString() : "20";
        // The output bits are not in numeric order: bits 0–2 are Out3–Out5 and bits 3–4 are
        // Out1–Out2. GetData and every user-list codec use the same mapping.
        BitArray bits1 = new BitArray(new byte[1]
        {
          data[offset + 6]
        });
        this.UsersTopList[index1].Out3 = bits1[0];
        this.UsersTopList[index1].Out4 = bits1[1];
        this.UsersTopList[index1].Out5 = bits1[2];
        this.UsersTopList[index1].Out1 = bits1[3];
        this.UsersTopList[index1].Out2 = bits1[4];
        BitArray bits2 = new BitArray(new byte[1]
        {
          data[offset + 7]
        });
        this.UsersTopList[index1].OutLora1 = bits2[0];
        this.UsersTopList[index1].OutLora2 = bits2[1];
        this.UsersTopList[index1].OutLora3 = bits2[2];
        this.UsersTopList[index1].OutLora4 = bits2[3];
        this.UsersTopList[index1].OutLora5 = bits2[4];
        this.UsersTopList[index1].OutLora6 = bits2[5];
        this.UsersTopList[index1].OutLora7 = bits2[6];
        this.UsersTopList[index1].OutLora8 = bits2[7];
        // Times are seconds from 2016-03-01 UTC. For example, 90061 gives 2016-03-02 01:01:01,
        // which appears as date 2016-03-02 and time "01:01"; the seconds are dropped.
        DateTime dateFormSecounds1 = this.GetDateFormSecounds(BitConverter.ToInt32(data, offset + 8));
        this.UsersTopList[index1].StartDate = dateFormSecounds1.Date;
        this.UsersTopList[index1].StartTime = dateFormSecounds1.Hour.ToString().PadLeft(2, '0') + ":" + dateFormSecounds1.Minute.ToString().PadLeft(2, '0');
        DateTime dateFormSecounds2 = this.GetDateFormSecounds(BitConverter.ToInt32(data, offset + 12));
        this.UsersTopList[index1].EndDate = dateFormSecounds2.Date;
        this.UsersTopList[index1].EndTime = dateFormSecounds2.Hour.ToString().PadLeft(2, '0') + ":" + dateFormSecounds2.Minute.ToString().PadLeft(2, '0');
        // The 28-byte field at +20 is always decoded into Name first. From firmware 1.7 it belongs
        // to Name107 instead, so the text is moved there and Name is cleared.
        this.UsersTopList[index1].Name = Functions.GetStringFromBytesChangedCharset(data, offset + 20, 28, Globals.CodePage);
        if (fwEqOrMore107)
        {
          this.UsersTopList[index1].Name107 = this.UsersTopList[index1].Name;
          this.UsersTopList[index1].Name = "";
        }
        // From firmware 2.10, bits 0–2 of byte +16 are the checks for dial entries with Ids 3, 4
        // and 5. A bit whose entry is absent from DialList is ignored.
        if (fwEqOrMore210)
        {
          BitArray bitArray2 = new BitArray(new byte[1]
          {
            data[offset + 16]
          });
          // When no entry has that Id, FirstOrDefault yields null and IndexOf returns -1, which
          // the checks below treat as absent.
          int dialIndex3 = this.UsersTopList[index1].DialList.IndexOf(this.UsersTopList[index1].DialList.Where(X => X.Id == 3).FirstOrDefault());
          int dialIndex4 = this.UsersTopList[index1].DialList.IndexOf(this.UsersTopList[index1].DialList.Where(X => X.Id == 4).FirstOrDefault());
          int dialIndex5 = this.UsersTopList[index1].DialList.IndexOf(this.UsersTopList[index1].DialList.Where(X => X.Id == 5).FirstOrDefault());
          if (dialIndex3 >= 0)
            this.UsersTopList[index1].DialList[dialIndex3].IsChecked = bitArray2[0];
          if (dialIndex4 >= 0)
            this.UsersTopList[index1].DialList[dialIndex4].IsChecked = bitArray2[1];
          if (dialIndex5 >= 0)
            this.UsersTopList[index1].DialList[dialIndex5].IsChecked = bitArray2[2];
        }
        // Each top-user block is 48 bytes, the same as the 20-byte header plus the 28-byte name.
        offset += 48;
      }
      // The dial texts are rebuilt only when dial flags were read. Column visibility is refreshed
      // in every case.
      if (fwEqOrMore210)
        Globals.mainWindow.gv17.menuGv17.UsersUsers.ReTextDialTop();
      Globals.mainWindow.gv17.menuGv17.UsersUsers.RefreshColumnVisibilityUsers();
    }

    /// <summary>
    /// Writes the top user back into the caller's configuration buffer and returns that same array.
    /// Each bit field is read from the buffer, changed and written back, so bits this class does
    /// not model keep their device values. The buffer must therefore already hold a loaded image.
    /// </summary>
    public byte[] GetData(byte[] data)
    {
      bool fwEqOrMore107 = false;
      if (Globals.mainWindow.gv17.CheckIfFwOrBlVersionIsBigerOrEqualThan(Globals.mainWindow.gv17.CurrentFw, 1, 7))
        fwEqOrMore107 = true;
      bool fwEqOrMore210 = false;
      if (Globals.mainWindow.gv17.CheckIfFwOrBlVersionIsBigerOrEqualThan(Globals.mainWindow.gv17.CurrentFw, 2, 10))
        fwEqOrMore210 = true;
      bool outLoraSupported = false;
      if (Globals.mainWindow.gv17.CheckIfFwOrBlVersionIsBigerOrEqualThan(Globals.mainWindow.gv17.CurrentFw, 2, 13))
        outLoraSupported = true;
      if (Globals.mainWindow.gv17.IsWp17AndFw(1, 20) || Globals.mainWindow.gv17.IsAP114AndFw(1, 20) || Globals.mainWindow.gv17.IsPt114AndFw(1, 20))
        outLoraSupported = true;
      // Stores DoNotChangeTopEn as exactly 0 or 1, the form SetData reads as false or true.
      data[35] = this.DoNotChangeTopEn ? (byte) 1 : (byte) 0;
      int offset = 1344;
      for (int index1 = 0; index1 < this.usersTopList.Count; ++index1)
      {
        // Starting from the existing byte keeps bits 4–6 as they were. Bit 7 is cleared only when
        // the user is enabled. A disabled user keeps its old bit 7, so SetData will load it as
        // disabled again.
        BitArray bitArray = new BitArray(new byte[1]
        {
          data[offset]
        });
        bitArray[0] = this.UsersTopList[index1].Enable;
        bitArray[1] = this.UsersTopList[index1].StartEn;
        bitArray[2] = this.UsersTopList[index1].EndEn;
        bitArray[3] = this.UsersTopList[index1].CounterEn;
        if (this.UsersTopList[index1].Enable)
          bitArray[7] = false;
        bitArray.CopyTo(data, offset);
        // Schedule is at most 10, so the cast to short is exact and fills bytes +2 and +3.
        Array.Copy(BitConverter.GetBytes((short) this.UsersTopList[index1].Schedule), 0, data, offset + 2, 2);
        byte result1;
        // Counter text that is not a byte (for example "abc", "-1" or "300") leaves the byte
        // already in the buffer unchanged.
        if (byte.TryParse(this.UsersTopList[index1].CounterSet, out result1))
          data[offset + 4] = result1;
        byte result2;
        if (byte.TryParse(this.UsersTopList[index1].CounterCurr, out result2))
          data[offset + 5] = result2;
        BitArray bitArray2 = new BitArray(new byte[1]
        {
          data[offset + 6]
        });
        bitArray2[0] = this.UsersTopList[index1].Out3;
        bitArray2[1] = this.UsersTopList[index1].Out4;
        bitArray2[2] = this.UsersTopList[index1].Out5;
        bitArray2[3] = this.UsersTopList[index1].Out1;
        bitArray2[4] = this.UsersTopList[index1].Out2;
        bitArray2.CopyTo(data, offset + 6);
        // The LoRa byte is written only from firmware 2.13, or on the WP17, AP114 and PT114
        // modules from firmware 1.20. Otherwise the byte read from the device stays as it was.
        if (outLoraSupported)
        {
          BitArray bitArray3 = new BitArray(new byte[1]
          {
            data[offset + 7]
          });
          bitArray3[0] = this.UsersTopList[index1].OutLora1;
          bitArray3[1] = this.UsersTopList[index1].OutLora2;
          bitArray3[2] = this.UsersTopList[index1].OutLora3;
          bitArray3[3] = this.UsersTopList[index1].OutLora4;
          bitArray3[4] = this.UsersTopList[index1].OutLora5;
          bitArray3[5] = this.UsersTopList[index1].OutLora6;
          bitArray3[6] = this.UsersTopList[index1].OutLora7;
          bitArray3[7] = this.UsersTopList[index1].OutLora8;
          bitArray3.CopyTo(data, offset + 7);
        }
        // Globals.CheckTimeFormat's result is split at ':' for the hour and minute. The date part
        // comes from StartDate or EndDate, and the seconds are always 0.
        string checkTimeFormat1 = Globals.CheckTimeFormat(this.UsersTopList[index1].StartTime);
        string checkTimeFormat2 = Globals.CheckTimeFormat(this.UsersTopList[index1].EndTime);
        DateTime startDate = this.UsersTopList[index1].StartDate;
        int year = startDate.Year;
        startDate = this.UsersTopList[index1].StartDate;
        int month1 = startDate.Month;
        startDate = this.UsersTopList[index1].StartDate;
        int day1 = startDate.Day;
        int hour1 = Convert.ToInt32(checkTimeFormat1.Split(':').ToArray()[0]);
        // Built as UTC so GetSecoundsFromData measures from the epoch without a local-time shift.
        // Bad hour or minute values throw here, because this method has no try.
        DateTime dateTime1 = new DateTime(year, month1, day1, hour1, Convert.ToInt32(checkTimeFormat1.Split(':').ToArray()[1]), 0, 0, DateTimeKind.Utc);
        int secoundsFromData1 = this.GetSecoundsFromData(dateTime1);
        Array.Copy(BitConverter.GetBytes(secoundsFromData1), 0, data, offset + 8, 4);
        DateTime endDate = this.UsersTopList[index1].EndDate;
        int year2 = endDate.Year;
        endDate = this.UsersTopList[index1].EndDate;
        int month2 = endDate.Month;
        endDate = this.UsersTopList[index1].EndDate;
        int day2 = endDate.Day;
        int hour2 = Convert.ToInt32(checkTimeFormat2.Split(':').ToArray()[0]);
        DateTime dateTime2 = new DateTime(year2, month2, day2, hour2, Convert.ToInt32(checkTimeFormat2.Split(':').ToArray()[1]), 0, 0, DateTimeKind.Utc);
        int secoundsFromData2 = this.GetSecoundsFromData(dateTime2);
        Array.Copy(BitConverter.GetBytes(secoundsFromData2), 0, data, offset + 12, 4);
        // Commas and pipes in the name become dots, so the stored text never contains either. The
        // 28-byte field is written from Name first.
        Array.Copy(Functions.getBytesFromStringChangedCharset(this.UsersTopList[index1].Name.Replace(',', '.').Replace('|', '.'), 28, Globals.CodePage), 0, data, offset + 20, 28);
        // From firmware 1.7 the same 28 bytes are overwritten with Name107, matching SetData,
        // which moved the text into Name107 on load.
        if (fwEqOrMore107)
          Array.Copy(Functions.getBytesFromStringChangedCharset(this.UsersTopList[index1].Name107.Replace(',', '.').Replace('|', '.'), 28, Globals.CodePage), 0, data, offset + 20, 28);
        // Writes dial checks into bits 0–2 of byte +16 and keeps the other bits. A dial entry
        // missing from DialList writes 0.
        if (fwEqOrMore210)
        {
          BitArray bitArray4 = new BitArray(new byte[1]
          {
            data[offset + 16]
          });
          int dialIndex3 = this.UsersTopList[index1].DialList.IndexOf(this.UsersTopList[index1].DialList.Where(X => X.Id == 3).FirstOrDefault());
          int dialIndex4 = this.UsersTopList[index1].DialList.IndexOf(this.UsersTopList[index1].DialList.Where(X => X.Id == 4).FirstOrDefault());
          int dialIndex5 = this.UsersTopList[index1].DialList.IndexOf(this.UsersTopList[index1].DialList.Where(X => X.Id == 5).FirstOrDefault());
          // A missing entry clears the bit instead of keeping the device value, so hiding a dial
          // option turns it off on the next write.
          if (dialIndex3 >= 0)
            bitArray4[0] = this.UsersTopList[index1].DialList[dialIndex3].IsChecked;
          else
            bitArray4[0] = false;
          if (dialIndex4 >= 0)
            bitArray4[1] = this.UsersTopList[index1].DialList[dialIndex4].IsChecked;
          else
            bitArray4[1] = false;
          if (dialIndex5 >= 0)
            bitArray4[2] = this.UsersTopList[index1].DialList[dialIndex5].IsChecked;
          else
            bitArray4[2] = false;
          bitArray4.CopyTo(data, offset + 16);
        }
        offset += 48;
      }
      return data;
    }

    /// <summary>
    /// Translates schedule 0's name and the configure-button texts. Schedules 1–10 keep their digit
    /// names, and only UsersTopList[0] is updated, since the constructor creates a single top user.
    /// </summary>
    public void Retranslate()
    {
      this.ScheduleList[0].ScheduleName = Translator.GetTranslation("msgUserUsersShedDisabled", Globals.mainWindow.currentLanguage, Globals.mainWindow.dt);
      this.UsersTopList[0].ConfigureButtonText = Translator.GetTranslation("lblConfigureButtonUser", Globals.mainWindow.currentLanguage, Globals.mainWindow.dt);
      for (int index = 0; index < this.usersList.Count; ++index)
        this.UsersList[index].ConfigureButtonText = Translator.GetTranslation("lblConfigureButtonUser", Globals.mainWindow.currentLanguage, Globals.mainWindow.dt);
    }

    /// <summary>
    /// Discards every user and rebuilds empty rows: 990 users, or 1000 from firmware 2.8. With
    /// isFw200, seven admin rows come first, so the list holds 997 or 1007 entries. Callers must
    /// run this before filling rows, because the admin and slot logic expects this order.
    /// </summary>
    public void RemakeUserList(bool isFw200, bool fwEqOrMore208)
    {
      this.usersList.Clear();
      int userCount = 990;
      if (fwEqOrMore208)
        userCount = 1000;
      // Admin rows take list positions 0–6. The IsAdmin setter turns them gray, enables them and
      // sets schedule 0.
      if (isFw200)
      {
        for (int index = 0; index < 7; ++index)
        {
          Gv17UsersUsersData.User user = new Gv17UsersUsersData.User();
          user.Id = index;
          // IdStr must be set after Id, because the Id setter already wrote Id + 11. Admin 0 ends
          // as "1A" rather than "11".
          user.IdStr = (index + 1).ToString() + "A";
          user.IsAdmin = true;
          this.UsersList.Add(user);
        }
        for (int index = 0; index < userCount; ++index)
        {
          Gv17UsersUsersData.User user = new Gv17UsersUsersData.User();
          // Ids are shifted by 7 past the admins, but labels still start at "11". For example,
          // index 0 gets Id 7 and IdStr "11". The encoders subtract the 7 again to get the device
          // slot.
          user.Id = index + 7;
          user.IdStr = (index + 11).ToString();
          this.UsersList.Add(user);
        }
      }
      else
      {
        for (int index = 0; index < userCount; ++index)
        {
          Gv17UsersUsersData.User user = new Gv17UsersUsersData.User();
          user.Id = index;
          this.usersList.Add(user);
        }
      }
    }

    /// <summary>
    /// Fills UsersList from a buffer of fixed 128-byte records and, from firmware 2.0, the admin
    /// rows from the configuration buffer. Each record names its own slot, so records can arrive in
    /// any order, and rows no record names stay empty. It ends by rebinding the grid and, from
    /// 2.10, refreshing the dial texts.
    /// </summary>
    public void SetDataUserlist(byte[] data, byte[] dataOfConfiguration)
    {
      bool fwEqOrMore200 = false;
      if (Globals.mainWindow.gv17.CheckIfFwOrBlVersionIsBigerOrEqualThan(Globals.mainWindow.gv17.CurrentFw, 2, 0))
        fwEqOrMore200 = true;
      bool fwEqOrMore208 = false;
      if (Globals.mainWindow.gv17.CheckIfFwOrBlVersionIsBigerOrEqualThan(Globals.mainWindow.gv17.CurrentFw, 2, 8))
        fwEqOrMore208 = true;
      // On Cwi modules, firmware 1.17 already gets the larger list of 1000 users.
      if (Globals.mainWindow.gv17.moduleType == Gv17Type.Cwi && Globals.mainWindow.gv17.CheckIfFwOrBlVersionIsBigerOrEqualThan(Globals.mainWindow.gv17.CurrentFw, 1, 17))
        fwEqOrMore208 = true;
      bool fwEqOrMore210 = false;
      if (Globals.mainWindow.gv17.CheckIfFwOrBlVersionIsBigerOrEqualThan(Globals.mainWindow.gv17.CurrentFw, 2, 10))
        fwEqOrMore210 = true;
      // Rebuilding first clears every row, so users missing from data come out blank instead of
      // keeping old values.
      this.RemakeUserList(fwEqOrMore200, fwEqOrMore208);
      int selectedIndex = Globals.mainWindow.gv17.menuGv17.SystemOptions.cmbSmsChar.SelectedIndex;
      // The SMS charset combo decides the code page for every string in the admins and the
      // records, so it is refreshed before any decoding.
      Globals.CodePage = Globals.mainWindow.gv17.GetCodecFromDataByte(selectedIndex);
      // Admins are loaded before the records and only with a configuration buffer.
      // SetDataForAdmins itself returns at once for Cwi modules.
      if (fwEqOrMore200 && dataOfConfiguration != null)
        this.SetDataForAdmins(dataOfConfiguration);
      int offset = 0;
      // Only whole 128-byte records are read. A 300-byte buffer yields two records, and the last
      // 44 bytes are ignored.
      while (offset + 128 <= data.Length)
      {
        int index1 = offset;
        bool unused = false;
        BitArray bitArray = new BitArray(new byte[1]
        {
          data[index1]
        });
        unused = bitArray[7];
        // Byte 1 is the name length in bytes. With fwMorOrEqual107 it is capped at 56, keeping the
        // name clear of the Name107 field that starts at +104.
        int nameLength = data[index1 + 1];
        if (nameLength > 56 && this.fwMorOrEqual107)
          nameLength = 56;
        // A record with bit 7 set (read into unused) is skipped entirely and updates no row.
        if (!unused)
        {
          // Bytes 16–17 hold a 1-based slot. Slot 0 gives -1 and is skipped.
          int index2 = BitConverter.ToUInt16(data, index1 + 16) - 1;
          // Slots outside the list are skipped. With admins and 997 rows, slot 990 maps to index
          // 989 + 7 = 996 and is kept, while slot 991 would map to 997 and is dropped.
          if (index2 < 0 || !fwEqOrMore200 && index2 >= this.UsersList.Count || fwEqOrMore200 && index2 + 7 >= this.UsersList.Count)
          {
            offset += 128;
            continue;
          }
          // With firmware 2.0 the slot counts regular users only, so the seven admin rows are
          // stepped over. Slot 1 lands on index 7.
          if (fwEqOrMore200)
            index2 += 7;
          this.UsersList[index2].Enable = bitArray[0];
          this.UsersList[index2].StartEn = bitArray[1];
          this.UsersList[index2].EndEn = bitArray[2];
          this.UsersList[index2].CounterEn = bitArray[3];
          this.UsersList[index2].Greet = bitArray[4];
          this.UsersList[index2].Schedule = BitConverter.ToUInt16(data, index1 + 2);
          byte counterSet = data[index1 + 4];
          this.UsersList[index2].CounterSet = counterSet <= 20 ? counterSet.ToString() : "20";
          byte counterCurr = data[index1 + 5];
          this.UsersList[index2].CounterCurr = counterCurr <= 20 ? counterCurr.ToString() : "20";
          BitArray bits1 = new BitArray(new byte[1]
          {
            data[index1 + 6]
          });
          this.UsersList[index2].Out3 = bits1[0];
          this.UsersList[index2].Out4 = bits1[1];
          this.UsersList[index2].Out5 = bits1[2];
          this.UsersList[index2].Out1 = bits1[3];
          this.UsersList[index2].Out2 = bits1[4];
          BitArray bits2 = new BitArray(new byte[1]
          {
            data[index1 + 7]
          });
          this.UsersList[index2].OutLora1 = bits2[0];
          this.UsersList[index2].OutLora2 = bits2[1];
          this.UsersList[index2].OutLora3 = bits2[2];
          this.UsersList[index2].OutLora4 = bits2[3];
          this.UsersList[index2].OutLora5 = bits2[4];
          this.UsersList[index2].OutLora6 = bits2[5];
          this.UsersList[index2].OutLora7 = bits2[6];
          this.UsersList[index2].OutLora8 = bits2[7];
          DateTime dateFormSecounds1 = this.GetDateFormSecounds(BitConverter.ToInt32(data, index1 + 8));
          this.UsersList[index2].StartDate = dateFormSecounds1.Date;
          this.UsersList[index2].StartTime = dateFormSecounds1.Hour.ToString().PadLeft(2, '0') + ":" + dateFormSecounds1.Minute.ToString().PadLeft(2, '0');
          DateTime dateFormSecounds2 = this.GetDateFormSecounds(BitConverter.ToInt32(data, index1 + 12));
          this.UsersList[index2].EndDate = dateFormSecounds2.Date;
          this.UsersList[index2].EndTime = dateFormSecounds2.Hour.ToString().PadLeft(2, '0') + ":" + dateFormSecounds2.Minute.ToString().PadLeft(2, '0');
          // Tel is a fixed 20-byte field at +20. The name starts at +48 and uses the length from
          // byte 1.
          this.UsersList[index2].Tel = Functions.GetStringFromBytesChangedCharset(data, index1 + 20, 20, Globals.CodePage);
          this.UsersList[index2].Name = Functions.GetStringFromBytesChangedCharset(data, index1 + 48, nameLength, Globals.CodePage);
          string currentFw = Globals.mainWindow.gv17.CurrentFw;
          string currentBl = Globals.mainWindow.gv17.CurrentBl;
          // The 4-byte code at +40 is decoded only when the bootloader is at least 1.2 and the
          // firmware at least 1.8. Otherwise Code stays as RemakeUserList left it, empty.
          if (Globals.mainWindow.gv17.CheckIfFwOrBlVersionIsBigerOrEqualThan(currentBl, 1, 2) && Globals.mainWindow.gv17.CheckIfFwOrBlVersionIsBigerOrEqualThan(currentFw, 1, 8))
            this.UsersList[index2].Code = Functions.GetStringFromBytesChangedCharset(data, index1 + 40, 4, Globals.CodePage);
          // Name107 occupies 23 bytes from +104, ending before the record's last byte.
          if (this.fwMorOrEqual107)
            this.UsersList[index2].Name107 = Functions.GetStringFromBytesChangedCharset(data, index1 + 104, 23, Globals.CodePage);
          if (fwEqOrMore210)
          {
            BitArray bitArray2 = new BitArray(new byte[1]
            {
              data[index1 + 18]
            });
            int dialIndex3 = this.UsersList[index2].DialList.IndexOf(this.UsersList[index2].DialList.Where(X => X.Id == 3).FirstOrDefault());
            int dialIndex4 = this.UsersList[index2].DialList.IndexOf(this.UsersList[index2].DialList.Where(X => X.Id == 4).FirstOrDefault());
            int dialIndex5 = this.UsersList[index2].DialList.IndexOf(this.UsersList[index2].DialList.Where(X => X.Id == 5).FirstOrDefault());
            if (dialIndex3 >= 0)
              this.UsersList[index2].DialList[dialIndex3].IsChecked = bitArray2[0];
            if (dialIndex4 >= 0)
              this.UsersList[index2].DialList[dialIndex4].IsChecked = bitArray2[1];
            if (dialIndex5 >= 0)
              this.UsersList[index2].DialList[dialIndex5].IsChecked = bitArray2[2];
          }
        }
        offset += 128;
      }
      // Setting ItemsSource to null first makes the grid rebind. Assigning the same list reference
      // again would not count as a change, and the list's in-place rebuild sends no notifications.
      Globals.mainWindow.gv17.menuGv17.UsersUsers.dtgUsers.ItemsSource = null;
      Globals.mainWindow.gv17.menuGv17.UsersUsers.dtgUsers.ItemsSource = this.UsersList;
      // Before firmware 2.10 no dial flags were read, so the dial texts are not refreshed.
      if (!fwEqOrMore210)
        return;
      Globals.mainWindow.gv17.menuGv17.UsersUsers.ReTextDial();
    }

    /// <summary>
    /// Encodes UsersList into consecutive 128-byte records, one for each user with data. It sets
    /// Globals.CodePage first and truncates overlong names in the model as a side effect.
    /// </summary>
    public byte[] GetDataUserlist()
    {
      bool fwEqOrMore200 = false;
      if (Globals.mainWindow.gv17.CheckIfFwOrBlVersionIsBigerOrEqualThan(Globals.mainWindow.gv17.CurrentFw, 2, 0))
        fwEqOrMore200 = true;
      bool fwEqOrMore210 = false;
      if (Globals.mainWindow.gv17.CheckIfFwOrBlVersionIsBigerOrEqualThan(Globals.mainWindow.gv17.CurrentFw, 2, 10))
        fwEqOrMore210 = true;
      bool outLoraSupported = false;
      if (Globals.mainWindow.gv17.CheckIfFwOrBlVersionIsBigerOrEqualThan(Globals.mainWindow.gv17.CurrentFw, 2, 13))
        outLoraSupported = true;
      if (Globals.mainWindow.gv17.IsWp17AndFw(1, 20) || Globals.mainWindow.gv17.IsAP114AndFw(1, 20) || Globals.mainWindow.gv17.IsPt114AndFw(1, 20))
        outLoraSupported = true;
      byte[] userListData = new byte[0];
      int selectedIndex = Globals.mainWindow.gv17.menuGv17.SystemOptions.cmbSmsChar.SelectedIndex;
      Globals.CodePage = Globals.mainWindow.gv17.GetCodecFromDataByte(selectedIndex);
      // A user counts as having data when Tel has more than one character, Name is non-empty, or
      // Code is non-empty. A single-character Tel alone does not count.
      int usersWithData = this.usersList.Count(x =>
      {
        if (x.Tel.Length <= 1 && x.Name.Length <= 0)
          return x.Code.Length > 0;
        return true;
      });
      for (int index1 = 0; index1 < this.UsersList.Count; ++index1)
      {
        // When no user has data, the row at index 0 is still encoded, so the result always holds
        // at least one record. Otherwise only rows with data are written, each carrying its own
        // slot.
        if (this.UsersList[index1].Tel.Length > 1 || this.UsersList[index1].Name.Length > 0 || this.UsersList[index1].Code.Length > 0 || (usersWithData == 0 && index1 == 0))
        {
          // Each record starts as 128 zero bytes, unlike GetData's in-place patching. Fields that
          // are skipped, such as bad counter text or dial bytes on older firmware, stay 0.
          byte[] record = new byte[128];
          int index2 = 0;
          BitArray bitArray1 = new BitArray(new byte[1]);
          bitArray1[0] = this.UsersList[index1].Enable;
          bitArray1[1] = this.UsersList[index1].StartEn;
          bitArray1[2] = this.UsersList[index1].EndEn;
          bitArray1[3] = this.UsersList[index1].CounterEn;
          bitArray1[4] = this.UsersList[index1].Greet;
          // Bit 7 is always written clear, so every emitted record is taken as in use when
          // SetDataUserlist reads it back.
          bitArray1[7] = false;
          bitArray1.CopyTo(record, index2);
          Array.Copy(BitConverter.GetBytes((short) this.UsersList[index1].Schedule), 0, record, index2 + 2, 2);
          byte result1;
          if (byte.TryParse(this.UsersList[index1].CounterSet, out result1))
            record[index2 + 4] = result1;
          byte result2;
          if (byte.TryParse(this.UsersList[index1].CounterCurr, out result2))
            record[index2 + 5] = result2;
          BitArray bitArray2 = new BitArray(new byte[1]);
          bitArray2[0] = this.UsersList[index1].Out3;
          bitArray2[1] = this.UsersList[index1].Out4;
          bitArray2[2] = this.UsersList[index1].Out5;
          bitArray2[3] = this.UsersList[index1].Out1;
          bitArray2[4] = this.UsersList[index1].Out2;
          bitArray2.CopyTo(record, index2 + 6);
          // Byte 7 is still zero here, so without LoRa support it stays 0.
          if (outLoraSupported)
          {
            BitArray bitArray3 = new BitArray(new byte[1]
            {
              record[index2 + 7]
            });
            bitArray3[0] = this.UsersList[index1].OutLora1;
            bitArray3[1] = this.UsersList[index1].OutLora2;
            bitArray3[2] = this.UsersList[index1].OutLora3;
            bitArray3[3] = this.UsersList[index1].OutLora4;
            bitArray3[4] = this.UsersList[index1].OutLora5;
            bitArray3[5] = this.UsersList[index1].OutLora6;
            bitArray3[6] = this.UsersList[index1].OutLora7;
            bitArray3[7] = this.UsersList[index1].OutLora8;
            bitArray3.CopyTo(record, index2 + 7);
          }
          // A failing time conversion leaves bytes 8–15 zero, which decodes as 2016-03-01 00:00,
          // instead of stopping the whole export.
          try
          {
            string checkTimeFormat1 = Globals.CheckTimeFormat(this.UsersList[index1].StartTime);
            string checkTimeFormat2 = Globals.CheckTimeFormat(this.UsersList[index1].EndTime);
            DateTime startDate = this.UsersList[index1].StartDate;
            int year = startDate.Year;
            startDate = this.UsersList[index1].StartDate;
            int month1 = startDate.Month;
            startDate = this.UsersList[index1].StartDate;
            int day1 = startDate.Day;
            int hour1 = Convert.ToInt32(checkTimeFormat1.Split(':').ToArray()[0]);
            DateTime dateTime1 = new DateTime(year, month1, day1, hour1, Convert.ToInt32(checkTimeFormat1.Split(':').ToArray()[1]), 0, 0, DateTimeKind.Utc);
            int secoundsFromData1 = this.GetSecoundsFromData(dateTime1);
            Array.Copy(BitConverter.GetBytes(secoundsFromData1), 0, record, index2 + 8, 4);
            DateTime endDate = this.UsersList[index1].EndDate;
            int year2 = endDate.Year;
            endDate = this.UsersList[index1].EndDate;
            int month2 = endDate.Month;
            endDate = this.UsersList[index1].EndDate;
            int day2 = endDate.Day;
            int hour2 = Convert.ToInt32(checkTimeFormat2.Split(':').ToArray()[0]);
            DateTime dateTime2 = new DateTime(year2, month2, day2, hour2, Convert.ToInt32(checkTimeFormat2.Split(':').ToArray()[1]), 0, 0, DateTimeKind.Utc);
            int secoundsFromData2 = this.GetSecoundsFromData(dateTime2);
            Array.Copy(BitConverter.GetBytes(secoundsFromData2), 0, record, index2 + 12, 4);
          }
          catch
          {
          }
          // The slot is Id + 1, less 7 when admins exist. For example, Id 7 (the first user after
          // the admins) writes slot 1, which SetDataUserlist maps back to index 7.
          short slot = (short) (this.UsersList[index1].Id + 1);
          if (fwEqOrMore200)
            slot -= 7;
          Array.Copy(BitConverter.GetBytes(slot), 0, record, index2 + 16, 2);
          // The cap changes the model's Name itself, so after an export the grid shows the
          // shortened name.
          if (this.UsersList[index1].Name.Length > 56 && this.fwMorOrEqual107)
            this.UsersList[index1].Name = this.UsersList[index1].Name.Remove(56);
          // The character count becomes both the stored length byte and the byte count copied from
          // the encoder output. The length byte wraps for names longer than 255 characters.
          record[index2 + 1] = (byte) this.UsersList[index1].Name.Length;
          Array.Copy(Functions.getBytesFromStringChangedCharset(this.UsersList[index1].Name.Replace(',', '.').Replace('|', '.'), this.UsersList[index1].Name.Length, Globals.CodePage), 0, record, index2 + 48, this.UsersList[index1].Name.Length);
          Array.Copy(Functions.getBytesFromStringChangedCharset(this.UsersList[index1].Tel, 20, Globals.CodePage), 0, record, index2 + 20, 20);
          string currentFw = Globals.mainWindow.gv17.CurrentFw;
          string currentBl = Globals.mainWindow.gv17.CurrentBl;
          if (Globals.mainWindow.gv17.CheckIfFwOrBlVersionIsBigerOrEqualThan(currentBl, 1, 2) && Globals.mainWindow.gv17.CheckIfFwOrBlVersionIsBigerOrEqualThan(currentFw, 1, 8))
            Array.Copy(Functions.getBytesFromStringChangedCharset(this.UsersList[index1].Code, 4, Globals.CodePage), 0, record, index2 + 40, 4);
          if (this.fwMorOrEqual107)
            Array.Copy(Functions.getBytesFromStringChangedCharset(this.UsersList[index1].Name107.Replace(',', '.').Replace('|', '.'), 23, Globals.CodePage), 0, record, index2 + 104, 23);
          if (fwEqOrMore210)
          {
            BitArray bitArray4 = new BitArray(new byte[1]
            {
              record[index2 + 18]
            });
            int dialIndex3 = this.UsersList[index1].DialList.IndexOf(this.UsersList[index1].DialList.Where(X => X.Id == 3).FirstOrDefault());
            int dialIndex4 = this.UsersList[index1].DialList.IndexOf(this.UsersList[index1].DialList.Where(X => X.Id == 4).FirstOrDefault());
            int dialIndex5 = this.UsersList[index1].DialList.IndexOf(this.UsersList[index1].DialList.Where(X => X.Id == 5).FirstOrDefault());
            if (dialIndex3 >= 0)
              bitArray4[0] = this.UsersList[index1].DialList[dialIndex3].IsChecked;
            else
              bitArray4[0] = false;
            if (dialIndex4 >= 0)
              bitArray4[1] = this.UsersList[index1].DialList[dialIndex4].IsChecked;
            else
              bitArray4[1] = false;
            if (dialIndex5 >= 0)
              bitArray4[2] = this.UsersList[index1].DialList[dialIndex5].IsChecked;
            else
              bitArray4[2] = false;
            bitArray4.CopyTo(record, index2 + 18);
          }
          // Each record is appended by copying into a new array one record longer. For n users the
          // result is 128 × n bytes.
          byte[] grown = new byte[userListData.Length + record.Length];
          Array.Copy(userListData, 0, grown, 0, userListData.Length);
          Array.Copy(record, 0, grown, userListData.Length, record.Length);
          userListData = grown;
        }
      }
      return userListData;
    }

    /// <summary>
    /// The same 128-byte encoding as GetDataUserlist, with these differences: the slot is always Id
    /// + 1, the dial byte 18 is never written, and the time conversion is not wrapped in a try.
    /// </summary>
    public byte[] GetDataUserlistOld()
    {
      bool outLoraSupported = false;
      if (Globals.mainWindow.gv17.CheckIfFwOrBlVersionIsBigerOrEqualThan(Globals.mainWindow.gv17.CurrentFw, 2, 13))
        outLoraSupported = true;
      if (Globals.mainWindow.gv17.IsWp17AndFw(1, 20) || Globals.mainWindow.gv17.IsAP114AndFw(1, 20) || Globals.mainWindow.gv17.IsPt114AndFw(1, 20))
        outLoraSupported = true;
      byte[] userListData = new byte[0];
      int selectedIndex = Globals.mainWindow.gv17.menuGv17.SystemOptions.cmbSmsChar.SelectedIndex;
      Globals.CodePage = Globals.mainWindow.gv17.GetCodecFromDataByte(selectedIndex);
      int usersWithData = this.usersList.Count(x =>
      {
        if (x.Tel.Length <= 1 && x.Name.Length <= 0)
          return x.Code.Length > 0;
        return true;
      });
      for (int index1 = 0; index1 < this.UsersList.Count; ++index1)
      {
        if (this.UsersList[index1].Tel.Length > 1 || this.UsersList[index1].Name.Length > 0 || this.UsersList[index1].Code.Length > 0 || (usersWithData == 0 && index1 == 0))
        {
          byte[] record = new byte[128];
          int index2 = 0;
          byte[] bytes1 = new byte[1];
          BitArray bitArray1 = new BitArray(bytes1);
          bitArray1[0] = this.UsersList[index1].Enable;
          bitArray1[1] = this.UsersList[index1].StartEn;
          bitArray1[2] = this.UsersList[index1].EndEn;
          bitArray1[3] = this.UsersList[index1].CounterEn;
          bitArray1[4] = this.UsersList[index1].Greet;
          bitArray1[7] = false;
          bitArray1.CopyTo(record, index2);
          Array.Copy(BitConverter.GetBytes((short) this.UsersList[index1].Schedule), 0, record, index2 + 2, 2);
          byte result1;
          if (byte.TryParse(this.UsersList[index1].CounterSet, out result1))
            record[index2 + 4] = result1;
          byte result2;
          if (byte.TryParse(this.UsersList[index1].CounterCurr, out result2))
            record[index2 + 5] = result2;
          byte[] bytes2 = new byte[1];
          BitArray bitArray2 = new BitArray(bytes2);
          bitArray2[0] = this.UsersList[index1].Out3;
          bitArray2[1] = this.UsersList[index1].Out4;
          bitArray2[2] = this.UsersList[index1].Out5;
          bitArray2[3] = this.UsersList[index1].Out1;
          bitArray2[4] = this.UsersList[index1].Out2;
          bitArray2.CopyTo(record, index2 + 6);
          if (outLoraSupported)
          {
            BitArray bitArray3 = new BitArray(new byte[1]
            {
              record[index2 + 7]
            });
            bitArray3[0] = this.UsersList[index1].OutLora1;
            bitArray3[1] = this.UsersList[index1].OutLora2;
            bitArray3[2] = this.UsersList[index1].OutLora3;
            bitArray3[3] = this.UsersList[index1].OutLora4;
            bitArray3[4] = this.UsersList[index1].OutLora5;
            bitArray3[5] = this.UsersList[index1].OutLora6;
            bitArray3[6] = this.UsersList[index1].OutLora7;
            bitArray3[7] = this.UsersList[index1].OutLora8;
            bitArray3.CopyTo(record, index2 + 7);
          }
          string checkTimeFormat1 = Globals.CheckTimeFormat(this.UsersList[index1].StartTime);
          string checkTimeFormat2 = Globals.CheckTimeFormat(this.UsersList[index1].EndTime);
          DateTime startDate = this.UsersList[index1].StartDate;
          int year = startDate.Year;
          startDate = this.UsersList[index1].StartDate;
          int month1 = startDate.Month;
          startDate = this.UsersList[index1].StartDate;
          int day1 = startDate.Day;
          int hour1 = Convert.ToInt32(checkTimeFormat1.Split(':').ToArray()[0]);
          DateTime dateTime1 = new DateTime(year, month1, day1, hour1, Convert.ToInt32(checkTimeFormat1.Split(':').ToArray()[1]), 0, 0, DateTimeKind.Utc);
          int secoundsFromData1 = this.GetSecoundsFromData(dateTime1);
          Array.Copy(BitConverter.GetBytes(secoundsFromData1), 0, record, index2 + 8, 4);
          DateTime endDate = this.UsersList[index1].EndDate;
          int year2 = endDate.Year;
          endDate = this.UsersList[index1].EndDate;
          int month2 = endDate.Month;
          endDate = this.UsersList[index1].EndDate;
          int day2 = endDate.Day;
          int hour2 = Convert.ToInt32(checkTimeFormat2.Split(':').ToArray()[0]);
          DateTime dateTime2 = new DateTime(year2, month2, day2, hour2, Convert.ToInt32(checkTimeFormat2.Split(':').ToArray()[1]), 0, 0, DateTimeKind.Utc);
          int secoundsFromData2 = this.GetSecoundsFromData(dateTime2);
          Array.Copy(BitConverter.GetBytes(secoundsFromData2), 0, record, index2 + 12, 4);
          // No admin offset is applied here, so Id 0 writes slot 1 whatever the firmware.
          short slot = (short) (this.UsersList[index1].Id + 1);
          Array.Copy(BitConverter.GetBytes(slot), 0, record, index2 + 16, 2);
          if (this.UsersList[index1].Name.Length > 56 && this.fwMorOrEqual107)
            this.UsersList[index1].Name = this.UsersList[index1].Name.Remove(56);
          record[index2 + 1] = (byte) this.UsersList[index1].Name.Length;
          Array.Copy(Functions.getBytesFromStringChangedCharset(this.UsersList[index1].Name.Replace(',', '.').Replace('|', '.'), this.UsersList[index1].Name.Length, Globals.CodePage), 0, record, index2 + 48, this.UsersList[index1].Name.Length);
          Array.Copy(Functions.getBytesFromStringChangedCharset(this.UsersList[index1].Tel, 20, Globals.CodePage), 0, record, index2 + 20, 20);
          string currentFw = Globals.mainWindow.gv17.CurrentFw;
          string currentBl = Globals.mainWindow.gv17.CurrentBl;
          if (Globals.mainWindow.gv17.CheckIfFwOrBlVersionIsBigerOrEqualThan(currentBl, 1, 2) && Globals.mainWindow.gv17.CheckIfFwOrBlVersionIsBigerOrEqualThan(currentFw, 1, 8))
            Array.Copy(Functions.getBytesFromStringChangedCharset(this.UsersList[index1].Code, 4, Globals.CodePage), 0, record, index2 + 40, 4);
          if (this.fwMorOrEqual107)
            Array.Copy(Functions.getBytesFromStringChangedCharset(this.UsersList[index1].Name107.Replace(',', '.').Replace('|', '.'), 23, Globals.CodePage), 0, record, index2 + 104, 23);
          byte[] grown = new byte[userListData.Length + record.Length];
          Array.Copy(userListData, 0, grown, 0, userListData.Length);
          Array.Copy(record, 0, grown, userListData.Length, record.Length);
          userListData = grown;
        }
      }
      return userListData;
    }

    /// <summary>
    /// Like GetDataUserlistOld, except that the slot always has 7 subtracted and commas or pipes in
    /// Name become spaces instead of dots. The dial byte is not written.
    /// </summary>
    public byte[] GetDataUserlistNew()
    {
      // Always true, so the rows are assumed to have the admin layout. For example, Id 7 writes
      // slot 1.
      bool withAdmins = true;
      bool outLoraSupported = false;
      if (Globals.mainWindow.gv17.CheckIfFwOrBlVersionIsBigerOrEqualThan(Globals.mainWindow.gv17.CurrentFw, 2, 13))
        outLoraSupported = true;
      if (Globals.mainWindow.gv17.IsWp17AndFw(1, 20) || Globals.mainWindow.gv17.IsAP114AndFw(1, 20) || Globals.mainWindow.gv17.IsPt114AndFw(1, 20))
        outLoraSupported = true;
      byte[] userListData = new byte[0];
      int selectedIndex = Globals.mainWindow.gv17.menuGv17.SystemOptions.cmbSmsChar.SelectedIndex;
      Globals.CodePage = Globals.mainWindow.gv17.GetCodecFromDataByte(selectedIndex);
      int usersWithData = this.usersList.Count(x =>
      {
        if (x.Tel.Length <= 1 && x.Name.Length <= 0)
          return x.Code.Length > 0;
        return true;
      });
      for (int index1 = 0; index1 < this.UsersList.Count; ++index1)
      {
        if (this.UsersList[index1].Tel.Length > 1 || this.UsersList[index1].Name.Length > 0 || this.UsersList[index1].Code.Length > 0 || (usersWithData == 0 && index1 == 0))
        {
          byte[] record = new byte[128];
          int index2 = 0;
          byte[] bytes1 = new byte[1];
          BitArray bitArray1 = new BitArray(bytes1);
          bitArray1[0] = this.UsersList[index1].Enable;
          bitArray1[1] = this.UsersList[index1].StartEn;
          bitArray1[2] = this.UsersList[index1].EndEn;
          bitArray1[3] = this.UsersList[index1].CounterEn;
          bitArray1[4] = this.UsersList[index1].Greet;
          bitArray1[7] = false;
          bitArray1.CopyTo(record, index2);
          Array.Copy(BitConverter.GetBytes((short) this.UsersList[index1].Schedule), 0, record, index2 + 2, 2);
          byte result1;
          if (byte.TryParse(this.UsersList[index1].CounterSet, out result1))
            record[index2 + 4] = result1;
          byte result2;
          if (byte.TryParse(this.UsersList[index1].CounterCurr, out result2))
            record[index2 + 5] = result2;
          byte[] bytes2 = new byte[1];
          BitArray bitArray2 = new BitArray(bytes2);
          bitArray2[0] = this.UsersList[index1].Out3;
          bitArray2[1] = this.UsersList[index1].Out4;
          bitArray2[2] = this.UsersList[index1].Out5;
          bitArray2[3] = this.UsersList[index1].Out1;
          bitArray2[4] = this.UsersList[index1].Out2;
          bitArray2.CopyTo(record, index2 + 6);
          if (outLoraSupported)
          {
            BitArray bitArray3 = new BitArray(new byte[1]
            {
              record[index2 + 7]
            });
            bitArray3[0] = this.UsersList[index1].OutLora1;
            bitArray3[1] = this.UsersList[index1].OutLora2;
            bitArray3[2] = this.UsersList[index1].OutLora3;
            bitArray3[3] = this.UsersList[index1].OutLora4;
            bitArray3[4] = this.UsersList[index1].OutLora5;
            bitArray3[5] = this.UsersList[index1].OutLora6;
            bitArray3[6] = this.UsersList[index1].OutLora7;
            bitArray3[7] = this.UsersList[index1].OutLora8;
            bitArray3.CopyTo(record, index2 + 7);
          }
          string checkTimeFormat1 = Globals.CheckTimeFormat(this.UsersList[index1].StartTime);
          string checkTimeFormat2 = Globals.CheckTimeFormat(this.UsersList[index1].EndTime);
          DateTime startDate = this.UsersList[index1].StartDate;
          int year = startDate.Year;
          startDate = this.UsersList[index1].StartDate;
          int month1 = startDate.Month;
          startDate = this.UsersList[index1].StartDate;
          int day1 = startDate.Day;
          int hour1 = Convert.ToInt32(checkTimeFormat1.Split(':').ToArray()[0]);
          DateTime dateTime1 = new DateTime(year, month1, day1, hour1, Convert.ToInt32(checkTimeFormat1.Split(':').ToArray()[1]), 0, 0, DateTimeKind.Utc);
          int secoundsFromData1 = this.GetSecoundsFromData(dateTime1);
          Array.Copy(BitConverter.GetBytes(secoundsFromData1), 0, record, index2 + 8, 4);
          DateTime endDate = this.UsersList[index1].EndDate;
          int year2 = endDate.Year;
          endDate = this.UsersList[index1].EndDate;
          int month2 = endDate.Month;
          endDate = this.UsersList[index1].EndDate;
          int day2 = endDate.Day;
          int hour2 = Convert.ToInt32(checkTimeFormat2.Split(':').ToArray()[0]);
          DateTime dateTime2 = new DateTime(year2, month2, day2, hour2, Convert.ToInt32(checkTimeFormat2.Split(':').ToArray()[1]), 0, 0, DateTimeKind.Utc);
          int secoundsFromData2 = this.GetSecoundsFromData(dateTime2);
          Array.Copy(BitConverter.GetBytes(secoundsFromData2), 0, record, index2 + 12, 4);
          short slot = (short) (this.UsersList[index1].Id + 1);
          if (withAdmins)
            slot -= 7;
          Array.Copy(BitConverter.GetBytes(slot), 0, record, index2 + 16, 2);
          if (this.UsersList[index1].Name.Length > 56 && this.fwMorOrEqual107)
            this.UsersList[index1].Name = this.UsersList[index1].Name.Remove(56);
          record[index2 + 1] = (byte) this.UsersList[index1].Name.Length;
          // Here the replacements are spaces, while Name107 just below still uses dots.
          Array.Copy(Functions.getBytesFromStringChangedCharset(this.UsersList[index1].Name.Replace(',', ' ').Replace('|', ' '), this.UsersList[index1].Name.Length, Globals.CodePage), 0, record, index2 + 48, this.UsersList[index1].Name.Length);
          Array.Copy(Functions.getBytesFromStringChangedCharset(this.UsersList[index1].Tel, 20, Globals.CodePage), 0, record, index2 + 20, 20);
          string currentFw = Globals.mainWindow.gv17.CurrentFw;
          string currentBl = Globals.mainWindow.gv17.CurrentBl;
          if (Globals.mainWindow.gv17.CheckIfFwOrBlVersionIsBigerOrEqualThan(currentBl, 1, 2) && Globals.mainWindow.gv17.CheckIfFwOrBlVersionIsBigerOrEqualThan(currentFw, 1, 8))
            Array.Copy(Functions.getBytesFromStringChangedCharset(this.UsersList[index1].Code, 4, Globals.CodePage), 0, record, index2 + 40, 4);
          if (this.fwMorOrEqual107)
            Array.Copy(Functions.getBytesFromStringChangedCharset(this.UsersList[index1].Name107.Replace(',', '.').Replace('|', '.'), 23, Globals.CodePage), 0, record, index2 + 104, 23);
          byte[] grown = new byte[userListData.Length + record.Length];
          Array.Copy(userListData, 0, grown, 0, userListData.Length);
          Array.Copy(record, 0, grown, userListData.Length, record.Length);
          userListData = grown;
        }
      }
      return userListData;
    }

    /// <summary>
    /// Reads the variable-length remote layout: a 48-byte header, then a 24-byte Name107 area when
    /// fwMorOrEqual107, then the name with the length given in byte 1. Row mapping, admin loading
    /// and grid refresh work as in SetDataUserlist.
    /// </summary>
    public void SetDataUserlistRemote(byte[] data, byte[] dataOfConfiguration)
    {
      bool fwEqOrMore200 = false;
      if (Globals.mainWindow.gv17.CheckIfFwOrBlVersionIsBigerOrEqualThan(Globals.mainWindow.gv17.CurrentFw, 2, 0))
        fwEqOrMore200 = true;
      bool fwEqOrMore208 = false;
      if (Globals.mainWindow.gv17.CheckIfFwOrBlVersionIsBigerOrEqualThan(Globals.mainWindow.gv17.CurrentFw, 2, 8))
        fwEqOrMore208 = true;
      if (Globals.mainWindow.gv17.moduleType == Gv17Type.Cwi && Globals.mainWindow.gv17.CheckIfFwOrBlVersionIsBigerOrEqualThan(Globals.mainWindow.gv17.CurrentFw, 1, 17))
        fwEqOrMore208 = true;
      bool fwEqOrMore210 = false;
      if (Globals.mainWindow.gv17.CheckIfFwOrBlVersionIsBigerOrEqualThan(Globals.mainWindow.gv17.CurrentFw, 2, 10))
        fwEqOrMore210 = true;
      this.RemakeUserList(fwEqOrMore200, fwEqOrMore208);
      int selectedIndex = Globals.mainWindow.gv17.menuGv17.SystemOptions.cmbSmsChar.SelectedIndex;
      Globals.CodePage = Globals.mainWindow.gv17.GetCodecFromDataByte(selectedIndex);
      if (fwEqOrMore200 && dataOfConfiguration != null)
        this.SetDataForAdmins(dataOfConfiguration);
      int offset = 0;
      // Each pass needs a full 48-byte header. A record whose name area would run past the end
      // stops the loop, and nothing after it is read.
      while (offset + 48 <= data.Length)
      {
        int index1 = offset;
        bool unused = false;
        BitArray bitArray = new BitArray(new byte[1]
        {
          data[index1]
        });
        unused = bitArray[7];
        int nameLength = data[index1 + 1];
        // The 24-byte gap holds Name107 (23 bytes read). Without fwMorOrEqual107 the name starts
        // right after the header.
        int name107Gap = 0;
        if (this.fwMorOrEqual107)
          name107Gap = 24;
        // For example, with the gap, name length 10 and offset 0, the record needs 82 bytes. A
        // 70-byte buffer breaks out here.
        if (offset + 48 + name107Gap + nameLength > data.Length)
          break;
        // The cap applies only to how many name bytes are decoded; the step to the next record
        // uses the full length.
        int recordLength = 48 + name107Gap + nameLength;
        if (nameLength > 56 && this.fwMorOrEqual107)
          nameLength = 56;
        if (!unused)
        {
          // The slot mapping and range check match SetDataUserlist. Skipped records still advance
          // by their own length, so later records stay aligned.
          int index3 = BitConverter.ToUInt16(data, index1 + 16) - 1;
          if (index3 < 0 || !fwEqOrMore200 && index3 >= this.UsersList.Count || fwEqOrMore200 && index3 + 7 >= this.UsersList.Count)
          {
            offset += recordLength;
            continue;
          }
          if (fwEqOrMore200)
            index3 += 7;
          this.UsersList[index3].Enable = bitArray[0];
          this.UsersList[index3].StartEn = bitArray[1];
          this.UsersList[index3].EndEn = bitArray[2];
          this.UsersList[index3].CounterEn = bitArray[3];
          this.UsersList[index3].Greet = bitArray[4];
          this.UsersList[index3].Schedule = BitConverter.ToUInt16(data, index1 + 2);
          byte counterSet = data[index1 + 4];
          this.UsersList[index3].CounterSet = counterSet <= 20 ? counterSet.ToString() : "20";
          byte counterCurr = data[index1 + 5];
          this.UsersList[index3].CounterCurr = counterCurr <= 20 ? counterCurr.ToString() : "20";
          BitArray bits1 = new BitArray(new byte[1]
          {
            data[index1 + 6]
          });
          this.UsersList[index3].Out3 = bits1[0];
          this.UsersList[index3].Out4 = bits1[1];
          this.UsersList[index3].Out5 = bits1[2];
          this.UsersList[index3].Out1 = bits1[3];
          this.UsersList[index3].Out2 = bits1[4];
          BitArray bits2 = new BitArray(new byte[1]
          {
            data[index1 + 7]
          });
          this.UsersList[index3].OutLora1 = bits2[0];
          this.UsersList[index3].OutLora2 = bits2[1];
          this.UsersList[index3].OutLora3 = bits2[2];
          this.UsersList[index3].OutLora4 = bits2[3];
          this.UsersList[index3].OutLora5 = bits2[4];
          this.UsersList[index3].OutLora6 = bits2[5];
          this.UsersList[index3].OutLora7 = bits2[6];
          this.UsersList[index3].OutLora8 = bits2[7];
          DateTime dateFormSecounds1 = this.GetDateFormSecounds(BitConverter.ToInt32(data, index1 + 8));
          this.UsersList[index3].StartDate = dateFormSecounds1.Date;
          this.UsersList[index3].StartTime = dateFormSecounds1.Hour.ToString().PadLeft(2, '0') + ":" + dateFormSecounds1.Minute.ToString().PadLeft(2, '0');
          DateTime dateFormSecounds2 = this.GetDateFormSecounds(BitConverter.ToInt32(data, index1 + 12));
          this.UsersList[index3].EndDate = dateFormSecounds2.Date;
          this.UsersList[index3].EndTime = dateFormSecounds2.Hour.ToString().PadLeft(2, '0') + ":" + dateFormSecounds2.Minute.ToString().PadLeft(2, '0');
          this.UsersList[index3].Tel = Functions.GetStringFromBytesChangedCharset(data, index1 + 20, 20, Globals.CodePage);
          // The name follows the gap. For example, with the gap and a record at offset 82, it
          // starts at byte 154.
          this.UsersList[index3].Name = Functions.GetStringFromBytesChangedCharset(data, index1 + 48 + name107Gap, nameLength, Globals.CodePage);
          string currentFw = Globals.mainWindow.gv17.CurrentFw;
          string currentBl = Globals.mainWindow.gv17.CurrentBl;
          if (Globals.mainWindow.gv17.CheckIfFwOrBlVersionIsBigerOrEqualThan(currentBl, 1, 2) && Globals.mainWindow.gv17.CheckIfFwOrBlVersionIsBigerOrEqualThan(currentFw, 1, 8))
            this.UsersList[index3].Code = Functions.GetStringFromBytesChangedCharset(data, index1 + 40, 4, Globals.CodePage);
          // Name107 sits at the start of the gap, bytes 48–70 of the record, directly after the
          // header.
          if (this.fwMorOrEqual107)
            this.UsersList[index3].Name107 = Functions.GetStringFromBytesChangedCharset(data, index1 + 48, 23, Globals.CodePage);
          if (fwEqOrMore210)
          {
            BitArray bitArray2 = new BitArray(new byte[1]
            {
              data[index1 + 18]
            });
            int dialIndex3 = this.UsersList[index3].DialList.IndexOf(this.UsersList[index3].DialList.Where(X => X.Id == 3).FirstOrDefault());
            int dialIndex4 = this.UsersList[index3].DialList.IndexOf(this.UsersList[index3].DialList.Where(X => X.Id == 4).FirstOrDefault());
            int dialIndex5 = this.UsersList[index3].DialList.IndexOf(this.UsersList[index3].DialList.Where(X => X.Id == 5).FirstOrDefault());
            if (dialIndex3 >= 0)
              this.UsersList[index3].DialList[dialIndex3].IsChecked = bitArray2[0];
            if (dialIndex4 >= 0)
              this.UsersList[index3].DialList[dialIndex4].IsChecked = bitArray2[1];
            if (dialIndex5 >= 0)
              this.UsersList[index3].DialList[dialIndex5].IsChecked = bitArray2[2];
          }
        }
        // Records are packed with no padding, so each offset depends on the previous record's name
        // length.
        offset += recordLength;
      }
      Globals.mainWindow.gv17.menuGv17.UsersUsers.dtgUsers.ItemsSource = null;
      Globals.mainWindow.gv17.menuGv17.UsersUsers.dtgUsers.ItemsSource = this.UsersList;
      if (!fwEqOrMore210)
        return;
      Globals.mainWindow.gv17.menuGv17.UsersUsers.ReTextDial();
    }

    /// <summary>
    /// Encodes users with data into variable-length remote records and groups whole records into
    /// chunks of at most 1024 bytes each, so no record is split. The selection and slot rules match
    /// GetDataUserlist, and overlong names are truncated in the model.
    /// </summary>
    public List<byte[]> GetDataUserListRemote()
    {
      List<byte[]> chunks = new List<byte[]>();
      // The limit applies to a chunk's total size. A record is never split, so a chunk can stay
      // below 1024 bytes.
      int chunkSize = 1024;
      int selectedIndex = Globals.mainWindow.gv17.menuGv17.SystemOptions.cmbSmsChar.SelectedIndex;
      Globals.CodePage = Globals.mainWindow.gv17.GetCodecFromDataByte(selectedIndex);
      byte[] chunk = new byte[0];
      int usersWithData = this.usersList.Count(x =>
      {
        if (x.Tel.Length <= 1 && x.Name.Length <= 0)
          return x.Code.Length > 0;
        return true;
      });
      int name107Gap = 0;
      if (this.fwMorOrEqual107)
        name107Gap = 24;
      bool fwEqOrMore200 = false;
      if (Globals.mainWindow.gv17.CheckIfFwOrBlVersionIsBigerOrEqualThan(Globals.mainWindow.gv17.CurrentFw, 2, 0))
        fwEqOrMore200 = true;
      bool fwEqOrMore210 = false;
      if (Globals.mainWindow.gv17.CheckIfFwOrBlVersionIsBigerOrEqualThan(Globals.mainWindow.gv17.CurrentFw, 2, 10))
        fwEqOrMore210 = true;
      bool outLoraSupported = false;
      if (Globals.mainWindow.gv17.CheckIfFwOrBlVersionIsBigerOrEqualThan(Globals.mainWindow.gv17.CurrentFw, 2, 13))
        outLoraSupported = true;
      if (Globals.mainWindow.gv17.IsWp17AndFw(1, 20) || Globals.mainWindow.gv17.IsAP114AndFw(1, 20) || Globals.mainWindow.gv17.IsPt114AndFw(1, 20))
        outLoraSupported = true;
      for (int index1 = 0; index1 < this.UsersList.Count; ++index1)
      {
        if (this.UsersList[index1].Tel.Length > 1 || this.UsersList[index1].Name.Length > 0 || this.UsersList[index1].Code.Length > 0 || (usersWithData == 0 && index1 == 0))
        {
          // The cap comes before sizing, so the record length and length byte both use the
          // truncated name, at most 48 + 24 + 56 = 128 bytes.
          if (this.UsersList[index1].Name.Length > 56 && this.fwMorOrEqual107)
            this.UsersList[index1].Name = this.UsersList[index1].Name.Remove(56);
          // For example, with fwMorOrEqual107 and a 10-character name, the record is 48 + 24 + 10
          // = 82 bytes. Without the flag it would be 58.
          byte[] record = new byte[48 + name107Gap + this.UsersList[index1].Name.Length];
          int index2 = 0;
          BitArray bitArray1 = new BitArray(new byte[1]);
          bitArray1[0] = this.UsersList[index1].Enable;
          bitArray1[1] = this.UsersList[index1].StartEn;
          bitArray1[2] = this.UsersList[index1].EndEn;
          bitArray1[3] = this.UsersList[index1].CounterEn;
          bitArray1[4] = this.UsersList[index1].Greet;
          bitArray1[7] = false;
          bitArray1.CopyTo(record, index2);
          Array.Copy(BitConverter.GetBytes((short) this.UsersList[index1].Schedule), 0, record, index2 + 2, 2);
          byte result1;
          if (byte.TryParse(this.UsersList[index1].CounterSet, out result1))
            record[index2 + 4] = result1;
          byte result2;
          if (byte.TryParse(this.UsersList[index1].CounterCurr, out result2))
            record[index2 + 5] = result2;
          BitArray bitArray2 = new BitArray(new byte[1]);
          bitArray2[0] = this.UsersList[index1].Out3;
          bitArray2[1] = this.UsersList[index1].Out4;
          bitArray2[2] = this.UsersList[index1].Out5;
          bitArray2[3] = this.UsersList[index1].Out1;
          bitArray2[4] = this.UsersList[index1].Out2;
          bitArray2.CopyTo(record, index2 + 6);
          if (outLoraSupported)
          {
            BitArray bitArray3 = new BitArray(new byte[1]
            {
              record[index2 + 7]
            });
            bitArray3[0] = this.UsersList[index1].OutLora1;
            bitArray3[1] = this.UsersList[index1].OutLora2;
            bitArray3[2] = this.UsersList[index1].OutLora3;
            bitArray3[3] = this.UsersList[index1].OutLora4;
            bitArray3[4] = this.UsersList[index1].OutLora5;
            bitArray3[5] = this.UsersList[index1].OutLora6;
            bitArray3[6] = this.UsersList[index1].OutLora7;
            bitArray3[7] = this.UsersList[index1].OutLora8;
            bitArray3.CopyTo(record, index2 + 7);
          }
          string checkTimeFormat1 = Globals.CheckTimeFormat(this.UsersList[index1].StartTime);
          string checkTimeFormat2 = Globals.CheckTimeFormat(this.UsersList[index1].EndTime);
          DateTime startDate = this.UsersList[index1].StartDate;
          int year = startDate.Year;
          startDate = this.UsersList[index1].StartDate;
          int month1 = startDate.Month;
          startDate = this.UsersList[index1].StartDate;
          int day1 = startDate.Day;
          int hour1 = Convert.ToInt32(checkTimeFormat1.Split(':').ToArray()[0]);
          DateTime dateTime1 = new DateTime(year, month1, day1, hour1, Convert.ToInt32(checkTimeFormat1.Split(':').ToArray()[1]), 0, 0, DateTimeKind.Utc);
          int secoundsFromData1 = this.GetSecoundsFromData(dateTime1);
          Array.Copy(BitConverter.GetBytes(secoundsFromData1), 0, record, index2 + 8, 4);
          DateTime endDate = this.UsersList[index1].EndDate;
          int year2 = endDate.Year;
          endDate = this.UsersList[index1].EndDate;
          int month2 = endDate.Month;
          endDate = this.UsersList[index1].EndDate;
          int day2 = endDate.Day;
          int hour2 = Convert.ToInt32(checkTimeFormat2.Split(':').ToArray()[0]);
          DateTime dateTime2 = new DateTime(year2, month2, day2, hour2, Convert.ToInt32(checkTimeFormat2.Split(':').ToArray()[1]), 0, 0, DateTimeKind.Utc);
          int secoundsFromData2 = this.GetSecoundsFromData(dateTime2);
          Array.Copy(BitConverter.GetBytes(secoundsFromData2), 0, record, index2 + 12, 4);
          short slot = (short) (this.UsersList[index1].Id + 1);
          if (fwEqOrMore200)
            slot -= 7;
          Array.Copy(BitConverter.GetBytes(slot), 0, record, index2 + 16, 2);
          record[index2 + 1] = (byte) this.UsersList[index1].Name.Length;
          // In the remote layout the main name follows the 24-byte Name107 area, so it starts at
          // 48 + name107Gap.
          Array.Copy(Functions.getBytesFromStringChangedCharset(this.UsersList[index1].Name.Replace(',', '.').Replace('|', '.'), this.UsersList[index1].Name.Length, Globals.CodePage), 0, record, index2 + 48 + name107Gap, this.UsersList[index1].Name.Length);
          Array.Copy(Functions.getBytesFromStringChangedCharset(this.UsersList[index1].Tel, 20, Globals.CodePage), 0, record, index2 + 20, 20);
          string currentFw = Globals.mainWindow.gv17.CurrentFw;
          string currentBl = Globals.mainWindow.gv17.CurrentBl;
          if (Globals.mainWindow.gv17.CheckIfFwOrBlVersionIsBigerOrEqualThan(currentBl, 1, 2) && Globals.mainWindow.gv17.CheckIfFwOrBlVersionIsBigerOrEqualThan(currentFw, 1, 8))
            Array.Copy(Functions.getBytesFromStringChangedCharset(this.UsersList[index1].Code, 4, Globals.CodePage), 0, record, index2 + 40, 4);
          // Name107 fills 23 bytes of the 24-byte gap. The last gap byte stays 0 before the name
          // starts at 72.
          if (this.fwMorOrEqual107)
            Array.Copy(Functions.getBytesFromStringChangedCharset(this.UsersList[index1].Name107.Replace(',', '.').Replace('|', '.'), 23, Globals.CodePage), 0, record, index2 + 48, 23);
          if (fwEqOrMore210)
          {
            BitArray bitArray4 = new BitArray(new byte[1]
            {
              record[index2 + 18]
            });
            int dialIndex3 = this.UsersList[index1].DialList.IndexOf(this.UsersList[index1].DialList.Where(X => X.Id == 3).FirstOrDefault());
            int dialIndex4 = this.UsersList[index1].DialList.IndexOf(this.UsersList[index1].DialList.Where(X => X.Id == 4).FirstOrDefault());
            int dialIndex5 = this.UsersList[index1].DialList.IndexOf(this.UsersList[index1].DialList.Where(X => X.Id == 5).FirstOrDefault());
            if (dialIndex3 >= 0)
              bitArray4[0] = this.UsersList[index1].DialList[dialIndex3].IsChecked;
            else
              bitArray4[0] = false;
            if (dialIndex4 >= 0)
              bitArray4[1] = this.UsersList[index1].DialList[dialIndex4].IsChecked;
            else
              bitArray4[1] = false;
            if (dialIndex5 >= 0)
              bitArray4[2] = this.UsersList[index1].DialList[dialIndex5].IsChecked;
            else
              bitArray4[2] = false;
            bitArray4.CopyTo(record, index2 + 18);
          }
          // A record that would push the chunk past 1024 closes the current chunk and starts a new
          // one. For example, a chunk of 1000 bytes plus an 82-byte record becomes a new chunk
          // holding only that record.
          if (chunk.Length + record.Length > chunkSize)
          {
            chunks.Add(chunk);
            chunk = record;
          }
          else
          {
            byte[] grown = new byte[chunk.Length + record.Length];
            Array.Copy(chunk, 0, grown, 0, chunk.Length);
            Array.Copy(record, 0, grown, chunk.Length, record.Length);
            chunk = grown;
          }
        }
      }
      // The last partial chunk is added only when it is non-empty. With at least one encoded user
      // this always adds it, so the list is never empty.
      if (chunk.Length > 0)
        chunks.Add(chunk);
      return chunks;
    }

    /// <summary>
    /// Fills list rows 0–6 from the configuration buffer. It relies on RemakeUserList having made
    /// those rows admins, and it does nothing for Cwi modules. Admin k has an 80-byte block at 744
    /// + 80k and a name slot at 4648 + 56k.
    /// </summary>
    private void SetDataForAdmins(byte[] data)
    {
      // Cwi modules have no admin rows; ClearAllUserList likewise never builds them for Cwi.
      if (Globals.mainWindow.gv17.moduleType == Gv17Type.Cwi)
        return;
      bool fwEqOrMore210 = false;
      if (Globals.mainWindow.gv17.CheckIfFwOrBlVersionIsBigerOrEqualThan(Globals.mainWindow.gv17.CurrentFw, 2, 10))
        fwEqOrMore210 = true;
      // Admin 2, for example, reads its block from byte 904 and its name from byte 4760.
      int index1 = 744;
      int index2 = 4648;
      for (int index3 = 0; index3 < 7; ++index3)
      {
        // Block fields: +8 code (4 bytes), +12 Name107 (48 bytes), +60 Tel (20 bytes). Their ends,
        // 12, 60 and 80, fill the block exactly.
        this.UsersList[index3].Name107 = Functions.GetStringFromBytesChangedCharset(data, index1 + 12, 48, Globals.CodePage);
        this.UsersList[index3].Tel = Functions.GetStringFromBytesChangedCharset(data, index1 + 60, 20, Globals.CodePage);
        BitArray bitArray1 = new BitArray(new byte[1]
        {
          data[index1 + 4]
        });
        this.UsersList[index3].Out3 = bitArray1[0];
        this.UsersList[index3].Out4 = bitArray1[1];
        this.UsersList[index3].Out5 = bitArray1[2];
        BitArray bitArray2 = new BitArray(new byte[1]
        {
          data[index1 + 5]
        });
        this.UsersList[index3].OutLora1 = bitArray2[0];
        this.UsersList[index3].OutLora2 = bitArray2[1];
        this.UsersList[index3].OutLora3 = bitArray2[2];
        this.UsersList[index3].OutLora4 = bitArray2[3];
        this.UsersList[index3].OutLora5 = bitArray2[4];
        this.UsersList[index3].OutLora6 = bitArray2[5];
        this.UsersList[index3].OutLora7 = bitArray2[6];
        this.UsersList[index3].OutLora8 = bitArray2[7];
        // Byte +2 holds Ack in bit 0, Test in bit 1 and Io1–Io5 in bits 2–6. Byte +3 holds Fwd in
        // bit 0 and Greet in bit 1.
        BitArray bitArray3 = new BitArray(new byte[1]
        {
          data[index1 + 2]
        });
        this.UsersList[index3].Io1 = bitArray3[2];
        this.UsersList[index3].Io2 = bitArray3[3];
        this.UsersList[index3].Io3 = bitArray3[4];
        this.UsersList[index3].Io4 = bitArray3[5];
        this.UsersList[index3].Io5 = bitArray3[6];
        this.UsersList[index3].Test = bitArray3[1];
        this.UsersList[index3].Ack = bitArray3[0];
        BitArray bitArray4 = new BitArray(new byte[1]
        {
          data[index1 + 3]
        });
        this.UsersList[index3].Fwd = bitArray4[0];
        this.UsersList[index3].Greet = bitArray4[1];
        this.UsersList[index3].Code = Functions.GetStringFromBytesChangedCharset(data, index1 + 8, 4, Globals.CodePage);
        // Names are read from 55 of the 56 bytes in each slot. GetDataOfAdmins writes back the
        // same 55.
        this.UsersList[index3].Name = Functions.GetStringFromBytesChangedCharset(data, index2, 55, Globals.CodePage);
        if (fwEqOrMore210)
        {
          BitArray bitArray5 = new BitArray(new byte[1]
          {
            data[index1 + 6]
          });
          int dialIndex3 = this.UsersList[index3].DialList.IndexOf(this.UsersList[index3].DialList.Where(X => X.Id == 3).FirstOrDefault());
          int dialIndex4 = this.UsersList[index3].DialList.IndexOf(this.UsersList[index3].DialList.Where(X => X.Id == 4).FirstOrDefault());
          int dialIndex5 = this.UsersList[index3].DialList.IndexOf(this.UsersList[index3].DialList.Where(X => X.Id == 5).FirstOrDefault());
          if (dialIndex3 >= 0)
            this.UsersList[index3].DialList[dialIndex3].IsChecked = bitArray5[0];
          if (dialIndex4 >= 0)
            this.UsersList[index3].DialList[dialIndex4].IsChecked = bitArray5[1];
          if (dialIndex5 >= 0)
            this.UsersList[index3].DialList[dialIndex5].IsChecked = bitArray5[2];
        }
        // Bytes +0 and +1 are kept raw, and GetDataOfAdmins copies them back unchanged.
        this.UsersList[index3].FirstByte = data[index1];
        this.UsersList[index3].SecondByte = data[index1 + 1];
        index1 += 80;
        index2 += 56;
      }
      // Without dial data there are no dial texts to refresh. SetDataUserlist calls ReTextDial
      // again after the records.
      if (!fwEqOrMore210)
        return;
      Globals.mainWindow.gv17.menuGv17.UsersUsers.ReTextDial();
    }

    /// <summary>
    /// Writes admin rows 0–6 back into the configuration buffer at the offsets SetDataForAdmins
    /// read, and returns the same array. Bit fields are patched into the existing bytes. A Cwi
    /// module gets the buffer back untouched.
    /// </summary>
    public byte[] GetDataOfAdmins(byte[] data)
    {
      if (Globals.mainWindow.gv17.moduleType == Gv17Type.Cwi)
        return data;
      bool fwEqOrMore210 = false;
      if (Globals.mainWindow.gv17.CheckIfFwOrBlVersionIsBigerOrEqualThan(Globals.mainWindow.gv17.CurrentFw, 2, 10))
        fwEqOrMore210 = true;
      bool outLoraSupported = false;
      if (Globals.mainWindow.gv17.CheckIfFwOrBlVersionIsBigerOrEqualThan(Globals.mainWindow.gv17.CurrentFw, 2, 13))
        outLoraSupported = true;
      if (Globals.mainWindow.gv17.IsWp17AndFw(1, 20) || Globals.mainWindow.gv17.IsAP114AndFw(1, 20) || Globals.mainWindow.gv17.IsPt114AndFw(1, 20))
        outLoraSupported = true;
      int index1 = 744;
      int index2 = 4648;
      for (int index3 = 0; index3 < 7; ++index3)
      {
        // Name107 is written at its full 48 bytes here, not the 23 used in user records.
        Array.Copy(Functions.getBytesFromStringChangedCharset(this.UsersList[index3].Name107.Replace(',', '.').Replace('|', '.'), 48, Globals.CodePage), 0, data, index1 + 12, 48);
        Array.Copy(Functions.getBytesFromStringChangedCharset(this.UsersList[index3].Tel, 20, Globals.CodePage), 0, data, index1 + 60, 20);
        BitArray bitArray1 = new BitArray(new byte[1]
        {
          data[index1 + 4]
        });
        bitArray1[0] = this.UsersList[index3].Out3;
        bitArray1[1] = this.UsersList[index3].Out4;
        bitArray1[2] = this.UsersList[index3].Out5;
        bitArray1.CopyTo(data, index1 + 4);
        if (outLoraSupported)
        {
          BitArray bitArray2 = new BitArray(new byte[1]
          {
            data[index1 + 5]
          });
          bitArray2[0] = this.UsersList[index3].OutLora1;
          bitArray2[1] = this.UsersList[index3].OutLora2;
          bitArray2[2] = this.UsersList[index3].OutLora3;
          bitArray2[3] = this.UsersList[index3].OutLora4;
          bitArray2[4] = this.UsersList[index3].OutLora5;
          bitArray2[5] = this.UsersList[index3].OutLora6;
          bitArray2[6] = this.UsersList[index3].OutLora7;
          bitArray2[7] = this.UsersList[index3].OutLora8;
          bitArray2.CopyTo(data, index1 + 5);
        }
        // Bit 7 of byte +2 and bits 2–7 of byte +3 are not modelled and keep their values from the
        // buffer.
        BitArray bitArray3 = new BitArray(new byte[1]
        {
          data[index1 + 2]
        });
        bitArray3[0] = this.UsersList[index3].Ack;
        bitArray3[1] = this.UsersList[index3].Test;
        bitArray3[2] = this.UsersList[index3].Io1;
        bitArray3[3] = this.UsersList[index3].Io2;
        bitArray3[4] = this.UsersList[index3].Io3;
        bitArray3[5] = this.UsersList[index3].Io4;
        bitArray3[6] = this.UsersList[index3].Io5;
        bitArray3.CopyTo(data, index1 + 2);
        BitArray bitArray4 = new BitArray(new byte[1]
        {
          data[index1 + 3]
        });
        bitArray4[0] = this.UsersList[index3].Fwd;
        bitArray4[1] = this.UsersList[index3].Greet;
        bitArray4.CopyTo(data, index1 + 3);
        if (fwEqOrMore210)
        {
          BitArray bitArray2 = new BitArray(new byte[1]
          {
            data[index1 + 6]
          });
          int dialIndex3 = this.UsersList[index3].DialList.IndexOf(this.UsersList[index3].DialList.Where(X => X.Id == 3).FirstOrDefault());
          int dialIndex4 = this.UsersList[index3].DialList.IndexOf(this.UsersList[index3].DialList.Where(X => X.Id == 4).FirstOrDefault());
          int dialIndex5 = this.UsersList[index3].DialList.IndexOf(this.UsersList[index3].DialList.Where(X => X.Id == 5).FirstOrDefault());
          if (dialIndex3 >= 0)
            bitArray2[0] = this.UsersList[index3].DialList[dialIndex3].IsChecked;
          else
            bitArray2[0] = false;
          if (dialIndex4 >= 0)
            bitArray2[1] = this.UsersList[index3].DialList[dialIndex4].IsChecked;
          else
            bitArray2[1] = false;
          if (dialIndex5 >= 0)
            bitArray2[2] = this.UsersList[index3].DialList[dialIndex5].IsChecked;
          else
            bitArray2[2] = false;
          bitArray2.CopyTo(data, index1 + 6);
        }
        Array.Copy(Functions.getBytesFromStringChangedCharset(this.UsersList[index3].Code, 4, Globals.CodePage), 0, data, index1 + 8, 4);
        Array.Copy(Functions.getBytesFromStringChangedCharset(this.UsersList[index3].Name.Replace(',', '.').Replace('|', '.'), 55, Globals.CodePage), 0, data, index2, 55);
        // The raw bytes captured on load go back verbatim, so values this page cannot show survive
        // a round trip.
        data[index1] = this.UsersList[index3].FirstByte;
        data[index1 + 1] = this.UsersList[index3].SecondByte;
        index1 += 80;
        index2 += 56;
      }
      return data;
    }

    /// <summary>
    /// Resets UsersList to empty rows for the current device and rebinds the grid. Cwi modules
    /// never get admin rows here, but from firmware 1.17 they get the 1000-user list.
    /// </summary>
    public void ClearAllUserList()
    {
      bool fwEqOrMore200 = false;
      // Unlike SetDataUserlist, this path rules out Cwi before adding admin rows.
      if (Globals.mainWindow.gv17.CheckIfFwOrBlVersionIsBigerOrEqualThan(Globals.mainWindow.gv17.CurrentFw, 2, 0) && Globals.mainWindow.gv17.moduleType != Gv17Type.Cwi)
        fwEqOrMore200 = true;
      bool fwEqOrMore208 = false;
      if (Globals.mainWindow.gv17.CheckIfFwOrBlVersionIsBigerOrEqualThan(Globals.mainWindow.gv17.CurrentFw, 2, 8) && Globals.mainWindow.gv17.moduleType != Gv17Type.Cwi)
        fwEqOrMore208 = true;
      if (Globals.mainWindow.gv17.moduleType == Gv17Type.Cwi && Globals.mainWindow.gv17.CheckIfFwOrBlVersionIsBigerOrEqualThan(Globals.mainWindow.gv17.CurrentFw, 1, 17))
        fwEqOrMore208 = true;
      this.RemakeUserList(fwEqOrMore200, fwEqOrMore208);
      // The list is rebuilt in place, so the grid is unbound and bound again to display the new
      // rows.
      Globals.mainWindow.gv17.menuGv17.UsersUsers.dtgUsers.ItemsSource = null;
      Globals.mainWindow.gv17.menuGv17.UsersUsers.dtgUsers.ItemsSource = this.UsersList;
    }

    public List<Gv17UsersUsersData.Schedule> ScheduleList
    {
      get
      {
        return this.scheduleList;
      }
      set
      {
        this.scheduleList = value;
        this.OnPropertyChanged(nameof (ScheduleList));
      }
    }

    public List<Gv17UsersUsersData.User> UsersTopList
    {
      get
      {
        return this.usersTopList;
      }
      set
      {
        this.usersTopList = value;
        this.OnPropertyChanged(nameof (UsersTopList));
      }
    }

    public List<Gv17UsersUsersData.User> UsersList
    {
      get
      {
        return this.usersList;
      }
      set
      {
        this.usersList = value;
        this.OnPropertyChanged(nameof (UsersList));
      }
    }

    public bool DoNotChangeTopEn
    {
      get
      {
        return this.doNotChangeTopEn;
      }
      set
      {
        this.doNotChangeTopEn = value;
        this.OnPropertyChanged(nameof (DoNotChangeTopEn));
      }
    }

    public Visibility HidePass
    {
      get
      {
        return this.hidePass;
      }
      set
      {
        this.hidePass = value;
        this.OnPropertyChanged(nameof (HidePass));
      }
    }

    /// <summary>
    /// Toggles password visibility page-wide. HidePass is set to the opposite (Visible gives
    /// Hidden, and any other value gives Visible), and the value is pushed to every user and top
    /// user.
    /// </summary>
    public Visibility ShowPass
    {
      get
      {
        return this.showPass;
      }
      set
      {
        this.showPass = value;
        this.HidePass = this.showPass == Visibility.Visible ? Visibility.Hidden : Visibility.Visible;
        for (int index = 0; index < this.UsersList.Count; ++index)
          this.UsersList[index].ShowPass = value;
        for (int index = 0; index < this.UsersTopList.Count; ++index)
          this.UsersTopList[index].ShowPass = value;
        this.OnPropertyChanged(nameof (ShowPass));
      }
    }

    /// <summary>
    /// Interprets the stored value as signed seconds from 2016-03-01 00:00 UTC. For example, -86400
    /// gives 2016-02-29, so negative values reach earlier dates.
    /// </summary>
    private DateTime GetDateFormSecounds(int data)
    {
      return new DateTime(2016, 3, 1, 0, 0, 0, 0, DateTimeKind.Utc).AddSeconds(data);
    }

    /// <summary>
    /// Converts a date to seconds from 2016-03-01 UTC, first clamping it to 1950-03-01 to
    /// 2080-03-01. That range is about -2,082,844,800 to 2,019,686,400 seconds, which keeps the int
    /// cast in range.
    /// </summary>
    private int GetSecoundsFromData(DateTime date)
    {
      DateTime epoch = new DateTime(2016, 3, 1, 0, 0, 0, 0, DateTimeKind.Utc);
      DateTime earliest = new DateTime(1950, 3, 1, 0, 0, 0, 0, DateTimeKind.Utc);
      DateTime latest = new DateTime(2080, 3, 1, 0, 0, 0, 0, DateTimeKind.Utc);
      if (date > latest)
        date = latest;
      if (date < earliest)
        date = earliest;
      // The callers build dates with DateTimeKind.Utc, so ToUniversalTime leaves them unchanged
      // and no local offset enters the count.
      return (int) (date.ToUniversalTime() - epoch).TotalSeconds;
    }

    /// <summary>
    /// Does nothing when there are no subscribers. Otherwise it raises PropertyChanged with the
    /// given property name.
    /// </summary>
    protected void OnPropertyChanged(string name)
    {
      if (this.PropertyChanged == null)
        return;
      this.PropertyChanged(this, new PropertyChangedEventArgs(name));
    }

    /// <summary>
    /// One entry of ScheduleList. Its properties are auto-properties that raise no change events,
    /// so a renamed schedule appears only when a binding reads it again.
    /// </summary>
    public class Schedule : INotifyPropertyChanged
    {
      public int Id { get; set; }

      public string ScheduleName { get; set; }

      public event PropertyChangedEventHandler PropertyChanged;

      protected void OnPropertyChanged(string name)
      {
        if (this.PropertyChanged == null)
          return;
        this.PropertyChanged(this, new PropertyChangedEventArgs(name));
      }
    }

    /// <summary>
    /// One editable row: a top user, an admin or a numbered user. Every setter raises
    /// PropertyChanged for WPF binding. Some setters also change other properties: Id sets IdStr
    /// and the button text, IsAdmin sets several fields, and IsEnabledName can clear Name.
    /// </summary>
    public class User : INotifyPropertyChanged
    {
      private Visibility hidePass;
      private int id;
      private string idStr;
      private bool enable;
      private int schedule;
      private bool startEn;
      private bool endEn;
      private bool counterEn;
      private bool out1;
      private bool out2;
      private bool out3;
      private bool out4;
      private bool out5;
      private bool outLora1;
      private bool outLora2;
      private bool outLora3;
      private bool outLora4;
      private bool outLora5;
      private bool outLora6;
      private bool outLora7;
      private bool outLora8;
      private bool isAdmin;
      private bool test;
      private bool ack;
      private bool fwd;
      private byte firstByte;
      private byte secondByte;
      private bool greet;
      /// <summary>
      /// Starts Hidden with hidePass at its default Visible, the same pair the ShowPass setter
      /// produces.
      /// </summary>
      private Visibility showPass = Visibility.Hidden;
      private string name = "";
      private string tel = "";
      /// <summary>
      /// New rows default to a start of now and an end one day later, both with time "00:00".
      /// </summary>
      private DateTime startDate = DateTime.Now;
      private string startTime = "00:00";
      private DateTime endDate = DateTime.Now.AddDays(1.0);
      private string endTime = "00:00";
      private string counterSet = "0";
      private string counterCurr = "0";
      private string code = "";
      private byte[] lastBytes = new byte[24];
      private string name107 = "";
      private string configureButtonText = "Config";
      private bool isAdminReverse = true;
      private bool isEnabledName = true;
      /// <summary>
      /// The Io flags start true, so non-admin rows, which no loader fills, keep them set.
      /// </summary>
      private bool io1 = true;
      private bool io2 = true;
      private bool io3 = true;
      private bool io4 = true;
      private bool io5 = true;
      private string dialText = "";
      private ObservableCollection<ItemCombBoolGv17User> dialList = new ObservableCollection<ItemCombBoolGv17User>();
      private SolidColorBrush rowBackground = new SolidColorBrush(Colors.White);

      public event PropertyChangedEventHandler PropertyChanged;

      /// <summary>
      /// DialList gets entries for Ids 3, 4 and 5, in that order, as the page's dialVis flags
      /// allow. When gv17 does not exist yet the list stays empty, and the dial bits are then
      /// ignored on load and written as 0.
      /// </summary>
      public User()
      {
        this.DialList = new ObservableCollection<ItemCombBoolGv17User>();
        if (Globals.mainWindow.gv17 == null)
          return;
        if (Globals.mainWindow.gv17.menuGv17.UsersUsers.GetDataContext.dialVis3)
          this.DialList.Add(new ItemCombBoolGv17User(3));
        if (Globals.mainWindow.gv17.menuGv17.UsersUsers.GetDataContext.dialVis4)
          this.DialList.Add(new ItemCombBoolGv17User(4));
        if (!Globals.mainWindow.gv17.menuGv17.UsersUsers.GetDataContext.dialVis5)
          return;
        this.DialList.Add(new ItemCombBoolGv17User(5));
      }

      public Visibility HidePass
      {
        get
        {
          return this.hidePass;
        }
        set
        {
          this.hidePass = value;
          this.OnPropertyChanged(nameof (HidePass));
        }
      }

      public Visibility ShowPass
      {
        get
        {
          return this.showPass;
        }
        set
        {
          this.showPass = value;
          this.HidePass = this.showPass == Visibility.Visible ? Visibility.Hidden : Visibility.Visible;
          this.OnPropertyChanged(nameof (ShowPass));
        }
      }

      /// <summary>
      /// Setting Id always replaces IdStr with Id + 11 and translates the configure-button text.
      /// For example, Id 0 gives "11", so any custom IdStr must be assigned afterwards.
      /// </summary>
      public int Id
      {
        get
        {
          return this.id;
        }
        set
        {
          this.id = value;
          this.IdStr = (this.id + 11).ToString();
          this.OnPropertyChanged(nameof (Id));
          this.ConfigureButtonText = Translator.GetTranslation("lblConfigureButtonUser", Globals.mainWindow.currentLanguage, Globals.mainWindow.dt);
        }
      }

      public string IdStr
      {
        get
        {
          return this.idStr;
        }
        set
        {
          this.idStr = value;
          this.OnPropertyChanged(nameof (IdStr));
        }
      }

      public string Name
      {
        get
        {
          return this.name;
        }
        set
        {
          this.name = value;
          this.OnPropertyChanged(nameof (Name));
        }
      }

      public string Tel
      {
        get
        {
          return this.tel;
        }
        set
        {
          this.tel = value;
          this.OnPropertyChanged(nameof (Tel));
        }
      }

      public bool Enable
      {
        get
        {
          return this.enable;
        }
        set
        {
          this.enable = value;
          this.OnPropertyChanged(nameof (Enable));
        }
      }

      /// <summary>
      /// Values above 10 are stored as 0, so Schedule always indexes one of the 11 entries in
      /// ScheduleList. Negative values are stored as given.
      /// </summary>
      public int Schedule
      {
        get
        {
          return this.schedule;
        }
        set
        {
          if (value > 10)
            value = 0;
          this.schedule = value;
          this.OnPropertyChanged(nameof (Schedule));
        }
      }

      public bool StartEn
      {
        get
        {
          return this.startEn;
        }
        set
        {
          this.startEn = value;
          this.OnPropertyChanged(nameof (StartEn));
        }
      }

      public DateTime StartDate
      {
        get
        {
          return this.startDate;
        }
        set
        {
          this.startDate = value;
          this.OnPropertyChanged(nameof (StartDate));
        }
      }

      public string StartTime
      {
        get
        {
          return this.startTime;
        }
        set
        {
          this.startTime = value;
          this.OnPropertyChanged(nameof (StartTime));
        }
      }

      public bool EndEn
      {
        get
        {
          return this.endEn;
        }
        set
        {
          this.endEn = value;
          this.OnPropertyChanged(nameof (EndEn));
        }
      }

      public DateTime EndDate
      {
        get
        {
          return this.endDate;
        }
        set
        {
          this.endDate = value;
          this.OnPropertyChanged(nameof (EndDate));
        }
      }

      public string EndTime
      {
        get
        {
          return this.endTime;
        }
        set
        {
          this.endTime = value;
          this.OnPropertyChanged(nameof (EndTime));
        }
      }

      public bool CounterEn
      {
        get
        {
          return this.counterEn;
        }
        set
        {
          this.counterEn = value;
          this.OnPropertyChanged(nameof (CounterEn));
        }
      }

      public string CounterSet
      {
        get
        {
          return this.counterSet;
        }
        set
        {
          this.counterSet = value;
          this.OnPropertyChanged(nameof (CounterSet));
        }
      }

      public string CounterCurr
      {
        get
        {
          return this.counterCurr;
        }
        set
        {
          this.counterCurr = value;
          this.OnPropertyChanged(nameof (CounterCurr));
        }
      }

      public bool Out1
      {
        get
        {
          return this.out1;
        }
        set
        {
          this.out1 = value;
          this.OnPropertyChanged(nameof (Out1));
        }
      }

      public bool Out2
      {
        get
        {
          return this.out2;
        }
        set
        {
          this.out2 = value;
          this.OnPropertyChanged(nameof (Out2));
        }
      }

      public bool Out3
      {
        get
        {
          return this.out3;
        }
        set
        {
          this.out3 = value;
          this.OnPropertyChanged(nameof (Out3));
        }
      }

      public bool Out4
      {
        get
        {
          return this.out4;
        }
        set
        {
          this.out4 = value;
          this.OnPropertyChanged(nameof (Out4));
        }
      }

      public bool Out5
      {
        get
        {
          return this.out5;
        }
        set
        {
          this.out5 = value;
          this.OnPropertyChanged(nameof (Out5));
        }
      }

      public bool OutLora1
      {
        get
        {
          return this.outLora1;
        }
        set
        {
          this.outLora1 = value;
          this.OnPropertyChanged(nameof (OutLora1));
        }
      }

      public bool OutLora2
      {
        get
        {
          return this.outLora2;
        }
        set
        {
          this.outLora2 = value;
          this.OnPropertyChanged(nameof (OutLora2));
        }
      }

      public bool OutLora3
      {
        get
        {
          return this.outLora3;
        }
        set
        {
          this.outLora3 = value;
          this.OnPropertyChanged(nameof (OutLora3));
        }
      }

      public bool OutLora4
      {
        get
        {
          return this.outLora4;
        }
        set
        {
          this.outLora4 = value;
          this.OnPropertyChanged(nameof (OutLora4));
        }
      }

      public bool OutLora5
      {
        get
        {
          return this.outLora5;
        }
        set
        {
          this.outLora5 = value;
          this.OnPropertyChanged(nameof (OutLora5));
        }
      }

      public bool OutLora6
      {
        get
        {
          return this.outLora6;
        }
        set
        {
          this.outLora6 = value;
          this.OnPropertyChanged(nameof (OutLora6));
        }
      }

      public bool OutLora7
      {
        get
        {
          return this.outLora7;
        }
        set
        {
          this.outLora7 = value;
          this.OnPropertyChanged(nameof (OutLora7));
        }
      }

      public bool OutLora8
      {
        get
        {
          return this.outLora8;
        }
        set
        {
          this.outLora8 = value;
          this.OnPropertyChanged(nameof (OutLora8));
        }
      }

      /// <summary>
      /// Holds byte +0 of an admin block as read, so GetDataOfAdmins can restore it unchanged.
      /// </summary>
      public byte FirstByte
      {
        get
        {
          return this.firstByte;
        }
        set
        {
          this.firstByte = value;
          this.OnPropertyChanged(nameof (FirstByte));
        }
      }

      public byte SecondByte
      {
        get
        {
          return this.secondByte;
        }
        set
        {
          this.secondByte = value;
          this.OnPropertyChanged(nameof (SecondByte));
        }
      }

      public string Code
      {
        get
        {
          return this.code;
        }
        set
        {
          this.code = value;
          this.OnPropertyChanged(nameof (Code));
        }
      }

      public byte[] LastBytes
      {
        get
        {
          return this.lastBytes;
        }
        set
        {
          this.lastBytes = value;
          this.OnPropertyChanged(nameof (LastBytes));
        }
      }

      public SolidColorBrush RowBackground
      {
        get
        {
          return this.rowBackground;
        }
        set
        {
          this.rowBackground = value;
          this.OnPropertyChanged(nameof (RowBackground));
        }
      }

      public string Name107
      {
        get
        {
          return this.name107;
        }
        set
        {
          this.name107 = value;
          this.OnPropertyChanged(nameof (Name107));
        }
      }

      public string ConfigureButtonText
      {
        get
        {
          return this.configureButtonText;
        }
        set
        {
          this.configureButtonText = value;
          this.OnPropertyChanged(nameof (ConfigureButtonText));
        }
      }

      /// <summary>
      /// Disabling name editing also clears Name, after the change notification. Re-enabling leaves
      /// Name empty.
      /// </summary>
      public bool IsEnabledName
      {
        get
        {
          return this.isEnabledName;
        }
        set
        {
          this.isEnabledName = value;
          this.OnPropertyChanged(nameof (IsEnabledName));
          if (value)
            return;
          this.Name = "";
        }
      }

      /// <summary>
      /// Marking a row as admin updates IsAdminReverse, turns the row gray, enables it and sets
      /// schedule 0. Clearing the flag only updates IsAdminReverse and keeps the other values.
      /// </summary>
      public bool IsAdmin
      {
        get
        {
          return this.isAdmin;
        }
        set
        {
          this.isAdmin = value;
          this.OnPropertyChanged(nameof (IsAdmin));
          this.IsAdminReverse = !value;
          if (!value)
            return;
          this.RowBackground = new SolidColorBrush(Colors.Gainsboro);
          this.Enable = true;
          this.Schedule = 0;
        }
      }

      public bool IsAdminReverse
      {
        get
        {
          return this.isAdminReverse;
        }
        set
        {
          this.isAdminReverse = value;
          this.OnPropertyChanged(nameof (IsAdminReverse));
        }
      }

      public bool Test
      {
        get
        {
          return this.test;
        }
        set
        {
          this.test = value;
          this.OnPropertyChanged(nameof (Test));
        }
      }

      public bool Ack
      {
        get
        {
          return this.ack;
        }
        set
        {
          this.ack = value;
          this.OnPropertyChanged(nameof (Ack));
        }
      }

      public bool Fwd
      {
        get
        {
          return this.fwd;
        }
        set
        {
          this.fwd = value;
          this.OnPropertyChanged(nameof (Fwd));
        }
      }

      public bool Io1
      {
        get
        {
          return this.io1;
        }
        set
        {
          this.io1 = value;
          this.OnPropertyChanged(nameof (Io1));
        }
      }

      public bool Io2
      {
        get
        {
          return this.io2;
        }
        set
        {
          this.io2 = value;
          this.OnPropertyChanged(nameof (Io2));
        }
      }

      /// <summary>
      /// Unlike Io1, Io2 and Io5, this setter (like Io4's) returns early when the value is
      /// unchanged and then raises no notification.
      /// </summary>
      public bool Io3
      {
        get
        {
          return this.io3;
        }
        set
        {
          if (value == this.io3)
            return;
          this.io3 = value;
          this.OnPropertyChanged(nameof (Io3));
        }
      }

      public bool Io4
      {
        get
        {
          return this.io4;
        }
        set
        {
          if (value == this.io4)
            return;
          this.io4 = value;
          this.OnPropertyChanged(nameof (Io4));
        }
      }

      public bool Io5
      {
        get
        {
          return this.io5;
        }
        set
        {
          this.io5 = value;
          this.OnPropertyChanged(nameof (Io5));
        }
      }

      public bool Greet
      {
        get
        {
          return this.greet;
        }
        set
        {
          this.greet = value;
          this.OnPropertyChanged(nameof (Greet));
        }
      }

      public string DialText
      {
        get
        {
          return this.dialText;
        }
        set
        {
          this.dialText = value;
          this.OnPropertyChanged(nameof (DialText));
        }
      }

      /// <summary>
      /// Counts how many dial entries have an Id below idVal, which is the position that keeps
      /// DialList sorted by Id. For example, with entries 3 and 5, idVal 4 counts only 3 and
      /// returns 1, placing Id 4 between them.
      /// </summary>
      public int GetIndexToAddToDialList(int idVal)
      {
        int count = 0;
        for (int idCheck = 0; idCheck < idVal; ++idCheck)
        {
          if (this.DialList.IndexOf(this.DialList.Where(X => X.Id == idCheck).FirstOrDefault()) >= 0)
            ++count;
        }
        return count;
      }

      public ObservableCollection<ItemCombBoolGv17User> DialList
      {
        get
        {
          return this.dialList;
        }
        set
        {
          this.dialList = value;
          this.OnPropertyChanged(nameof (DialList));
        }
      }

      protected void OnPropertyChanged(string name)
      {
        if (this.PropertyChanged == null)
          return;
        this.PropertyChanged(this, new PropertyChangedEventArgs(name));
      }
    }
  }
}

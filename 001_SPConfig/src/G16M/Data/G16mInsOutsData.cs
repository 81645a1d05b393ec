/*
 * Converts a G16m module's input/output settings and their events between two forms: the key/value
 * dictionary exchanged with the communicator, and the lists bound to two data grids. SetData
 * parses the dictionary into EventList, with normal events under keys "0110" to "0117" and tamper
 * events from "0118" upward, and into InsOutsList from key "0027". It then rebinds and sorts the
 * grids on the page registered as "lmiG16mInsOutsMain". GetDataForCommunicator writes both lists
 * back into the same keys in the inverse format. Event and row share state: an event's InOutId
 * indexes a row, and that row's FunctionId decides whether the event's code fields are enabled.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel;
using SPConfig.TConfig;
using System.Windows;
using SPConfig.TConfig.ChangeConfig.G16m;
using SPConfig.G16M.G16mUserControls;
using System.Windows.Controls;

namespace SPConfig.G16M.Data
{
    /// <summary>
    /// View model for the ins/outs page. Its list setters notify bindings, but SetData also assigns
    /// the grids' ItemsSource directly.
    /// </summary>
    public class G16mInsOutsData: INotifyPropertyChanged
    {
        /// <summary>
        /// Raised only when a whole list property is replaced; Clear and Add on an existing list
        /// raise nothing here.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Function choices whose Id equals their list index. Only Id 1 enables a row's type column
        /// (see InOutRow.FunctionId).
        /// </summary>
        List<FunctionOption> functionList;
        /// <summary>
        /// Contact-type choices with Ids 0 to 5. A row's TypeId is one of these Ids, or -1 while
        /// its type is disabled.
        /// </summary>
        List<TypeOption> typeList;
        /// <summary>
        /// Rows decoded from key "0027". The list is created here so the constructor can add its
        /// three placeholder rows.
        /// </summary>
        List<InOutRow> insOutsList = new List<InOutRow>();
        /// <summary>
        /// Normal events followed by tamper events in parse order. It starts as an empty list so
        /// SetData can Clear it on the first call.
        /// </summary>
        List<Event> eventList = new List<Event>();
        /// <summary>
        /// Choices for an event's Code. Ids 0 and 1 match the Code and Code2 values SetData
        /// decodes.
        /// </summary>
        List<Code> codeList;
        

        /// <summary>
        /// Builds the fixed option lists, three placeholder rows and the code list, so bindings
        /// have data before the first SetData call replaces the rows.
        /// </summary>
        public G16mInsOutsData()
        {
            functionList = new List<FunctionOption>();
            typeList = new List<TypeOption>();
            // id++ hands out 0, 1 and 2 in turn, so each option's Id equals its index in
            // FunctionList.
            int id = 0;
            FunctionOption option = new FunctionOption(id++, "Disable");
            functionList.Add(option);//0 - Disable
            option = new FunctionOption(id++, "IN");
            functionList.Add(option);// 1 - In
            option = new FunctionOption(id++, "OUT");
            functionList.Add(option);//2 - Out

            // Reset so type Ids also start at 0. TypeOption copies each Id into TypeByte as well.
            id = 0;
            TypeOption typeOption = new TypeOption(id++, "NO");
            typeList.Add(typeOption); //0 - NO
            typeOption = new TypeOption(id++, "NC");
            typeList.Add(typeOption); //1 - NC
            typeOption = new TypeOption(id++, "NO/EOL");
            typeList.Add(typeOption); //2 - NO/EOL
            typeOption = new TypeOption(id++, "NC/EOL");
            typeList.Add(typeOption); // 3 - NC/EOL
            typeOption = new TypeOption(id++, "NO/DEOL");
            typeList.Add(typeOption); //4 - NO/DEOL
            typeOption = new TypeOption(id++, "NC/DEOL");
            typeList.Add(typeOption); // 5 - NC/DEOL

            // Placeholder rows shown before any device data is loaded; SetData clears them.
            for (int i = 0; i < 3; i++)
            {
                InOutRow row = new InOutRow();
                // Id must be set before FunctionId, because the FunctionId setter finds events by
                // this row's id.
                row.Id = i;
                row.IdStr = (i + 1).ToString();
                // Function 0 turns TypeEnabled off inside the setter, which already sets TypeId to
                // -1. The next line stores the same value explicitly.
                row.FunctionId = 0; // Disable
                row.TypeId = -1;
                // Code 3 makes both IN and OUT available, so GetAvailableFunctionCode returns "3"
                // for these rows.
                row.SetInsOutsVisibility(3);

                InsOutsList.Add(row);
            }
            //0 - E
            //1 - R
            string[] codeValue = { "E", "R" };
            // Assigning through the property raises PropertyChanged("CodeList"). ResetCodeList
            // later swaps these letters for translated labels.
            CodeList = new List<Code>();
            for (int i = 0; i < codeValue.Length; i++)
            {
                Code row = new Code();
                row.Id = i;
                row.CodeValue = codeValue[i];
                CodeList.Add(row);
            }
        }

        /// <summary>
        /// Rebuilds EventList and InsOutsList from a dictionary of configuration strings and
        /// rebinds both grids. Event strings have the form name:action1,action2, where each action
        /// is "00" when off or a fixed-width string decoded below. Events are parsed before
        /// InsOutsList is rebuilt, so the Enable setters look up the rows present at that moment;
        /// rebuilt rows then push their FunctionId to events with the same InOutId. An event string
        /// without ':' or ',', or an enabled action shorter than 11 characters, throws from
        /// indexing or Substring.
        /// </summary>
        public void SetData(Dictionary<string, string> _dataDic)
        {
            // The page that owns both grids, fetched from the menu by its key. The same lookup is
            // repeated before the ins/outs grid is rebound.
            G16mInsOutsMain dtgContext = (G16mInsOutsMain)Globals.mainWindow.g16m.G16mMenu.GetMenuItems["lmiG16mInsOutsMain"];
            // Cleared in place so the same list object is reused. Both grids are rebound at the
            // end instead of relying on notifications.
            EventList.Clear();

            string tmpEventString;
            // Normal event keys are "01" plus eventNr in two hex digits: 16 gives "0110" and 23
            // gives "0117". X2 already yields two digits, so PadLeft adds nothing.
            int eventNr = 16;
            // Each event's InOutId is its position in this loop, so the n-th normal event is tied
            // to ins/outs row n.
            int inOutIndex = 0;
            // The key lookup runs before the range test, so at eventNr 24 key "0118" is looked up
            // but the loop still stops. A missing key ends the loop early, and later normal keys
            // are not read even if present.
            while (_dataDic.TryGetValue("01" + eventNr.ToString("X2").PadLeft(2, '0'), out tmpEventString) && (eventNr < 24))
            {
                Event ev = new Event();
                // Set before Enable below, because the Enable setter reads InsOutsList[InOutId].
                ev.InOutId = inOutIndex;
                ev.IsTamper = false;
                // Kept so GetDataForCommunicator writes this event back under the same key.
                ev.KeyInData = "01" + eventNr.ToString("X2").PadLeft(2, '0');

                // Element 0 is the event name; element 1 holds the two comma-separated actions.
                string[] nameAndActions = tmpEventString.Split(':');
                string[] actions = nameAndActions[1].Split(',');

                ev.EventName = nameAndActions[0];

                // Layout of an enabled action: char 1 is the active flag, and char 2 picks Code
                // ('1' gives 0, anything else gives 1). Chars 3-5 are Cid, 6-7 Part and 8-10 Zone,
                // optionally followed by Sia at 11-12 and FourTwo at 13-14. Example: "01100501012"
                // gives Active true, Code 0, Cid "005", Part "01" and Zone "012".
                string firstAction = actions[0];
                // Only the exact string "00" turns the first action off; the second action also
                // accepts "0".
                if (firstAction == "00")
                {
                    // When off, Active, Code, Cid, Part and Zone keep their defaults. Setting
                    // Enable false also clears CidEnable.
                    ev.Enable = false;
                }
                else
                {
                    ev.Enable = true;
                    if (firstAction[1] == '1')
                    {
                        ev.Active = true;
                    }
                    else
                    {
                        ev.Active = false;
                    }
                    if (firstAction[2] == '1')
                    {
                        ev.Code = 0;
                    }
                    else
                    {
                        ev.Code = 1;
                    }
                    // These three fields need at least 11 characters. The optional fields below
                    // are read only when the string is long enough.
                    ev.Cid = firstAction.Substring(3, 3);
                    ev.Part = firstAction.Substring(6, 2);
                    ev.Zone = firstAction.Substring(8, 3);

                    // A G16T_6 module with subtype Ge16, GT or GTplus reads only Sia after Zone.
                    // Other G16T_6 subtypes read Sia and FourTwo, and other module types read
                    // neither, however long the string is.
                    if ((Globals.mainWindow.g16m.ModuleType == G16mType.G16T_6) && ((Globals.mainWindow.g16m.ModuleSubType == G16mSubType.Ge16) || (Globals.mainWindow.g16m.ModuleSubType == G16mSubType.GT) || (Globals.mainWindow.g16m.ModuleSubType == G16mSubType.GTplus)))
                    {
                        // A shorter string leaves Sia empty. GetDataForCommunicator then pads it
                        // and writes "AA" for a G16T_6 module.
                        if (firstAction.Length >= 13)
                        {
                            ev.Sia = firstAction.Substring(11, 2);
                        }
                    }
                    else
                    {
                        // Both fields need at least 15 characters here; a 13-character action
                        // leaves Sia and FourTwo empty.
                        if ((Globals.mainWindow.g16m.ModuleType == G16mType.G16T_6) && (firstAction.Length >= 15))
                            {
                                ev.Sia = firstAction.Substring(11, 2);
                                ev.FourTwo = firstAction.Substring(13, 2);
                            }
                    }
                }

                // The second action is off for "00" or "0"; otherwise it uses the same layout as
                // the first.
                if ((actions[1] == "00") || (actions[1] == "0"))
                {
                    ev.Enable2 = false;
                }
                else
                {
                    ev.Enable2 = true;
                    if (actions[1][1] == '1')
                    {
                        ev.Active2 = true;
                    }
                    else
                    {
                        ev.Active2 = false;
                    }
                    if (actions[1][2] == '1')
                    {
                        ev.Code2 = 0;
                    }
                    else
                    {
                        ev.Code2 = 1;
                    }
                    ev.Cid2 = actions[1].Substring(3, 3);
                    ev.Part2 = actions[1].Substring(6, 2);
                    ev.Zone2 = actions[1].Substring(8, 3);

                    // The same module and subtype rules as for the first action decide whether
                    // Sia2 and FourTwo2 are read.
                    if ((Globals.mainWindow.g16m.ModuleType == G16mType.G16T_6) && ((Globals.mainWindow.g16m.ModuleSubType == G16mSubType.Ge16) || (Globals.mainWindow.g16m.ModuleSubType == G16mSubType.GT) || (Globals.mainWindow.g16m.ModuleSubType == G16mSubType.GTplus)))
                    {
                        if (actions[1].Length >= 13)
                        {
                            ev.Sia2 = actions[1].Substring(11, 2);
                        }
                    }
                    else
                    {
                        if ((Globals.mainWindow.g16m.ModuleType == G16mType.G16T_6) && (actions[1].Length >= 15))
                            {
                                ev.Sia2 = actions[1].Substring(11, 2);
                                ev.FourTwo2 = actions[1].Substring(13, 2);
                            }
                    }
                }

                // Added only after every field is set, so each property setter has already run
                // once for the parsed value.
                EventList.Add(ev);
                eventNr++;
                inOutIndex++;
            }

            // Tamper events number their InOutId from 0 again, so tamper event n refers to the
            // same row as normal event n.
            inOutIndex = 0;
            // Tamper events are read after the normal loop, whether it stopped on a missing key
            // or after all eight normal keys (eventNr is then 24).
            if (eventNr <= 24)
            {
                eventNr = 24;
                // Tamper keys start at "0118" (24) and can run up to "0181" (129); the first
                // missing key ends the loop.
                while (_dataDic.TryGetValue("01" + eventNr.ToString("X2").PadLeft(2, '0'), out tmpEventString) && (eventNr < 130))
                {
                    Event ev = new Event();
                    ev.InOutId = inOutIndex;
                    // Marks the entry as a tamper event; it shares InOutId numbering with the
                    // normal events.
                    ev.IsTamper = true;
                    ev.KeyInData = "01" + eventNr.ToString("X2").PadLeft(2, '0');

                    string[] nameAndActions = tmpEventString.Split(':');
                    string[] actions = nameAndActions[1].Split(',');

                    ev.EventName = nameAndActions[0];

                    string firstAction = actions[0];
                    if (firstAction == "00")
                    {
                        ev.Enable = false;
                    }
                    else
                    {
                        ev.Enable = true;
                        if (firstAction[1] == '1')
                        {
                            ev.Active = true;
                        }
                        else
                        {
                            ev.Active = false;
                        }
                        if (firstAction[2] == '1')
                        {
                            ev.Code = 0;
                        }
                        else
                        {
                            ev.Code = 1;
                        }
                        ev.Cid = firstAction.Substring(3, 3);
                        ev.Part = firstAction.Substring(6, 2);
                        ev.Zone = firstAction.Substring(8, 3);

                        // Unlike the normal loop, this test checks only the subtype. A Ge16, GT or
                        // GTplus subtype reads just Sia whatever the module type, and other
                        // subtypes read Sia and FourTwo only on a G16T_6 module.
                        if ((Globals.mainWindow.g16m.ModuleSubType == G16mSubType.Ge16) || (Globals.mainWindow.g16m.ModuleSubType == G16mSubType.GT) || (Globals.mainWindow.g16m.ModuleSubType == G16mSubType.GTplus))
                        {
                            if (firstAction.Length >= 13)
                            {
                                ev.Sia = firstAction.Substring(11, 2);
                            }
                        }
                        else
                        {
                            // On a G16T_6 module with another subtype, both Sia and FourTwo need
                            // at least 15 characters.
                            if ((Globals.mainWindow.g16m.ModuleType == G16mType.G16T_6) && (firstAction.Length >= 15))
                            {
                                ev.Sia = firstAction.Substring(11, 2);
                                ev.FourTwo = firstAction.Substring(13, 2);
                            }
                        }
                    }

                    if ((actions[1] == "00") || (actions[1] == "0"))
                    {
                        ev.Enable2 = false;
                    }
                    else
                    {
                        ev.Enable2 = true;
                        if (actions[1][1] == '1')
                        {
                            ev.Active2 = true;
                        }
                        else
                        {
                            ev.Active2 = false;
                        }
                        if (actions[1][2] == '1')
                        {
                            ev.Code2 = 0;
                        }
                        else
                        {
                            ev.Code2 = 1;
                        }
                        ev.Cid2 = actions[1].Substring(3, 3);
                        ev.Part2 = actions[1].Substring(6, 2);
                        ev.Zone2 = actions[1].Substring(8, 3);

                        // The second action of a tamper event follows the same subtype-only rule
                        // as its first action.
                        if ((Globals.mainWindow.g16m.ModuleSubType == G16mSubType.Ge16) || (Globals.mainWindow.g16m.ModuleSubType == G16mSubType.GT) || (Globals.mainWindow.g16m.ModuleSubType == G16mSubType.GTplus))
                        {
                            if (actions[1].Length >= 13)
                            {
                                ev.Sia2 = actions[1].Substring(11, 2);
                            }
                        }
                        else
                        {
                            if ((Globals.mainWindow.g16m.ModuleType == G16mType.G16T_6) && (actions[1].Length >= 15))
                            {
                                ev.Sia2 = actions[1].Substring(11, 2);
                                ev.FourTwo2 = actions[1].Substring(13, 2);
                            }
                        }
                    }

                    EventList.Add(ev);
                    eventNr++;
                    inOutIndex++;
                }
            }

            // Setting ItemsSource to null first makes the grid drop its view of the reused list
            // and build rows again from the refilled EventList. List<T> raises no change
            // notifications of its own.
            dtgContext.dtgEvents.ItemsSource = null;
            dtgContext.dtgEvents.ItemsSource = EventList;
            // The first column's SortMemberPath becomes the sort key, so the event grid is shown
            // sorted ascending on that column after every load.
            DataGridColumn column = dtgContext.dtgEvents.Columns[0];
            // Clear current sort descriptions
            dtgContext.dtgEvents.Items.SortDescriptions.Clear();
            // Add the new sort description
            dtgContext.dtgEvents.Items.SortDescriptions.Add(new System.ComponentModel.SortDescription(column.SortMemberPath, ListSortDirection.Ascending));

            // Apply sort
            foreach (var col in dtgContext.dtgEvents.Columns)
            {
                // Every header's arrow is cleared first, so only the first column ends up marked
                // as sorted.
                col.SortDirection = null;
            }
            column.SortDirection = ListSortDirection.Ascending;

            // Refresh items to display sort
            dtgContext.dtgEvents.Items.Refresh();



            // Cleared in place; rows are recreated from key "0027" below.
            InsOutsList.Clear();
            string tmpList;
            int result;
            // A missing key falls back to a string whose count digits are "00", so no rows are
            // created.
            if (_dataDic.TryGetValue("0027", out tmpList)==false)
            {
                tmpList = "00000000000000000";
            }
            // A string of two characters or fewer holds no row data and leaves InsOutsList empty.
            if (tmpList.Length > 2)
            {
                // The count is two hex digits, as GetDataForCommunicator writes it.
                int.TryParse(tmpList.Substring(0, 2), System.Globalization.NumberStyles.HexNumber, null, out result);
                // If the count fails to parse, TryParse sets result to 0 and no rows are built.
                // After the count, each row takes five characters: availability, function, type,
                // then two that GetDataForCommunicator writes as "00" and this code ignores.
                // Example: "023120010000" gives count 2; row 0 has availability 3, function 1 and
                // type 2, and row 1 has availability 1, function 0 and type 0.
                int count = result;
                for (int i = 0; i < count; i++)
                {
                    InOutRow line = new InOutRow();
                    line.Id = i;
                    line.IdStr = (i + 1).ToString();
                    
                    // A row without its full five characters is still added, with function 0, type
                    // 0 and both directions available from the field defaults.
                    if (tmpList.Length >= (2 + i * 5 + 5))
                    {
                        // Order matters: TypeId is set before FunctionId, because the FunctionId
                        // setter resets TypeId to -1 for any function other than 1. A stored type
                        // therefore survives only on IN rows; in the example, row 1 reads type 0
                        // but ends with TypeId -1. A digit that fails to parse becomes 0.
                        int.TryParse(tmpList.Substring(2 + i * 5 + 2, 1),out result);
                        line.TypeId = result;
                        int.TryParse(tmpList.Substring(2 + i * 5 + 1, 1),out result);
                        line.FunctionId = result;
                        // The availability digit decides, through SetInsOutsVisibility, which of
                        // IN and OUT the row can offer.
                        int.TryParse(tmpList.Substring(2 + i * 5 + 0, 1), out result);
                        int available = result;
                        line.SetInsOutsVisibility(available);
                    }
                    InsOutsList.Add(line);
                }
                
            }
            
            // Same page lookup as at the start. Rebinding through null makes the grid show the
            // rebuilt list.
            G16mInsOutsMain insOutsMainTemp = (G16mInsOutsMain)Globals.mainWindow.g16m.G16mMenu.GetMenuItems["lmiG16mInsOutsMain"];
            insOutsMainTemp.dtgInsOuts.ItemsSource = null;
            insOutsMainTemp.dtgInsOuts.ItemsSource = InsOutsList;
        }

        /// <summary>
        /// Writes InsOutsList and EventList back into the given dictionary in the formats SetData
        /// reads, and returns that same dictionary object. Keys are overwritten but never added:
        /// "0027" and each event's KeyInData change only if already present, so entries missing
        /// from the passed dictionary stay missing.
        /// </summary>
        public Dictionary<string,string> GetDataForCommunicator(Dictionary<string,string> _dataFromCommunicatorInDictionary)
        {
            string tmpString;
            int i = 0;
            string tmpTypeString;

            // The row count goes in two hex digits to match the two-digit parse in SetData; three
            // rows give "03".
            tmpString = InsOutsList.Count.ToString("X2").PadLeft(2, '0');
            for (i = 0; i < InsOutsList.Count; i++)
            {
                // A disabled type (-1) is stored as "0". SetData reads that 0 back, and the
                // FunctionId setter turns it into -1 again for non-IN rows.
                if (InsOutsList[i].TypeId < 0)
                {
                    tmpTypeString = "0";
                }
                else
                {
                    tmpTypeString = InsOutsList[i].TypeId.ToString();
                }
                // Five characters per row: availability code, function Id, type digit and "00". A
                // row with IN and OUT available, function 1 and type 2 adds "31200".
                tmpString = tmpString + InsOutsList[i].GetAvailableFunctionCode() + InsOutsList[i].FunctionId.ToString() + tmpTypeString + "00";
            }
            if (_dataFromCommunicatorInDictionary.ContainsKey("0027"))
            {
                _dataFromCommunicatorInDictionary["0027"] = tmpString;
            }
            
            string key;
            // Events are written back in list order, each to the key it was read from.
            for (i = 0; i < EventList.Count; i++)
            {
                key = EventList[i].KeyInData;
                // Events with an empty KeyInData are skipped.
                if (key.Length > 0)
                {
                    if (_dataFromCommunicatorInDictionary.ContainsKey(key))
                    {
                        string tmpEventString = "";
                        string tmpActionString;

                        // Rebuilds the action layout SetData decodes: "01" or "00" for the active
                        // flag, "1" for Code 0 or "3" otherwise, then Cid, Part and Zone
                        // left-padded with zeros to 3, 2 and 3 characters. Example: active, Code
                        // 0, Cid "5", Part "1" and Zone "12" give "01100501012".
                        if (EventList[i].Enable)
                        {
                            if (EventList[i].Active)
                            {
                                tmpActionString = "01";
                            }
                            else
                            {
                                tmpActionString = "00";
                            }
                            if (EventList[i].Code == 0)
                            {
                                tmpActionString = tmpActionString + "1";
                            }
                            else
                            {
                                // SetData reads any character other than '1' as Code 1, so "3"
                                // reads back as Code 1.
                                tmpActionString = tmpActionString + "3";
                            }

                            tmpActionString = tmpActionString + EventList[i].Cid.PadLeft(3, '0') + EventList[i].Part.PadLeft(2, '0') + EventList[i].Zone.PadLeft(3, '0');
                            // Only G16T_6 modules get Sia, and an empty Sia is padded to "AA".
                            // FourTwo is appended except for subtypes Ge16, GT and GTplus, in line
                            // with the length rules used when normal events are parsed.
                            if (Globals.mainWindow.g16m.ModuleType == G16mType.G16T_6)
                            {
                                tmpActionString = tmpActionString + EventList[i].Sia.ToString().ToUpper().PadLeft(2, 'A');
                                if ((Globals.mainWindow.g16m.ModuleSubType != G16mSubType.Ge16) && (Globals.mainWindow.g16m.ModuleSubType != G16mSubType.GT) && (Globals.mainWindow.g16m.ModuleSubType != G16mSubType.GTplus))
                                {
                                    tmpActionString = tmpActionString + EventList[i].FourTwo.ToString().ToUpper().PadLeft(2, '0');
                                }
                            }
                        }
                        else
                        {
                            // An action that is off is written as "00", and its stored Cid, Part
                            // and Zone are not written.
                            tmpActionString = "00";
                        }

                        string tmpActionString2;
                        // The second action uses the same encoding with the *2 properties.
                        if (EventList[i].Enable2)
                        {
                            if (EventList[i].Active2)
                            {
                                tmpActionString2 = "01";
                            }
                            else
                            {
                                tmpActionString2 = "00";
                            }
                            if (EventList[i].Code2 == 0)
                            {
                                tmpActionString2 = tmpActionString2 + "1";
                            }
                            else
                            {
                                tmpActionString2 = tmpActionString2 + "3";
                            }

                            tmpActionString2 = tmpActionString2 + EventList[i].Cid2.PadLeft(3, '0') + EventList[i].Part2.PadLeft(2, '0') + EventList[i].Zone2.PadLeft(3, '0');
                            if (Globals.mainWindow.g16m.ModuleType == G16mType.G16T_6)
                            {
                                tmpActionString2 = tmpActionString2 + EventList[i].Sia2.ToString().ToUpper().PadLeft(2, 'A');
                                if ((Globals.mainWindow.g16m.ModuleSubType != G16mSubType.Ge16) && (Globals.mainWindow.g16m.ModuleSubType != G16mSubType.GT) && (Globals.mainWindow.g16m.ModuleSubType != G16mSubType.GTplus))
                                {
                                    tmpActionString2 = tmpActionString2 + EventList[i].FourTwo2.ToString().ToUpper().PadLeft(2, '0');
                                }
                            }
                        }
                        else
                        {
                            // Written as "00" even if it was read as "0".
                            tmpActionString2 = "00";
                        }

                        // Reassembled as name:action1,action2, the shape SetData splits on ':' and
                        // ','.
                        tmpEventString = EventList[i].EventName + ":" + tmpActionString + "," + tmpActionString2;

                        _dataFromCommunicatorInDictionary[key] = tmpEventString;
                    }
                }
            }
            return _dataFromCommunicatorInDictionary;
        }
       
        public void ReTranslate()
        {
            // Only the Disable option gets a translated name; IN and OUT keep their fixed text.
            // FunctionName's setter raises no PropertyChanged.
            FunctionList[0].FunctionName = Translator.GetTranslation("lblInOutFunctionDisable", Globals.Language, Globals.mainWindow.dt);
        }

        /// <summary>
        /// Replaces the "E" and "R" letters with translated labels for Ids 0 and 1, keeping the
        /// Id-to-Code mapping. It assigns the field rather than CodeList, so no
        /// PropertyChanged("CodeList") is raised.
        /// </summary>
        public void ResetCodeList()
        {
            codeList = new List<Code>();
            Code row = new Code();
            row.Id = 0;
            row.CodeValue = Translator.GetTranslation("lblCode1EvSum", Globals.Language, Globals.mainWindow.dt);
            codeList.Add(row);
            row = new Code();
            row.Id = 1;
            row.CodeValue = Translator.GetTranslation("lblCode2EvSum", Globals.Language, Globals.mainWindow.dt);
            codeList.Add(row);
        }

        /// <summary>
        /// Each setter replaces the whole list and notifies. In-place edits, such as those in
        /// SetData, do not.
        /// </summary>
        public List<FunctionOption> FunctionList
        {
            get
            {
                return functionList;
            }
            set
            {
                functionList = value;
                OnPropertyChanged("FunctionList");
            }
        }

        public List<TypeOption> TypeList
        {
            get
            {
                return typeList;
            }
            set
            {
                typeList = value;
                OnPropertyChanged("TypeList");
            }
        }

        /// <summary>
        /// SetData and GetDataForCommunicator go through this property. Event.Enable and Enable2
        /// read it through the page's data context to find a row's FunctionId.
        /// </summary>
        public List<InOutRow> InsOutsList
        {
            get
            {
                return insOutsList;
            }
            set
            {
                insOutsList = value;
                OnPropertyChanged("InsOutsList");
            }
        }

        /// <summary>
        /// The handler is copied to a local before the null check, so an unsubscribe between the
        /// check and the call cannot cause a null invocation.
        /// </summary>
        protected void OnPropertyChanged(string name)
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(name));
            }
        }

        /// <summary>
        /// Normal events come first, then tamper events, and InOutId values repeat between the two
        /// groups.
        /// </summary>
        public List<Event> EventList
        {
            get
            {
                return eventList;
            }
            set
            {
                eventList = value;
                OnPropertyChanged("EventList");
            }
        }

        /// <summary>
        /// Ids 0 and 1 correspond to Event.Code and Code2 values.
        /// </summary>
        public List<Code> CodeList
        {
            get
            {
                return codeList;
            }
            set
            {
                codeList = value;
                OnPropertyChanged("CodeList");
            }
        }

        /// <summary>
        /// One entry of the function choice list. Only IsVisible raises PropertyChanged; changes to
        /// Id and FunctionName are not pushed to bindings.
        /// </summary>
        public class FunctionOption: INotifyPropertyChanged
        {
            public event PropertyChangedEventHandler PropertyChanged;
            int id;
            string functionName;
            bool isVisible = true;

            public FunctionOption(int _id, string name)
            {
                Id = _id;
                FunctionName = name;
            }

            public int Id
            {
                get
                {
                    return id;
                }
                set
                {
                    id = value;
                }
            }

            public string FunctionName
            {
                get
                {
                    return functionName;
                }
                set
                {
                    functionName = value;
                }
            }

            /// <summary>
            /// Starts as true, and no code in this class sets it otherwise.
            /// </summary>
            public bool IsVisible
            {
                get
                {
                    return isVisible;
                }
                set
                {
                    isVisible = value;
                    OnPropertyChanged("IsVisible");
                }
            }

            protected void OnPropertyChanged(string name)
            {
                PropertyChangedEventHandler handler = PropertyChanged;
                if (handler != null)
                {
                    handler(this, new PropertyChangedEventArgs(name));
                }
            }
        }

        /// <summary>
        /// One contact-type choice. TypeByte holds the same number as Id, as a byte, and is set
        /// once in the constructor.
        /// </summary>
        public class TypeOption: INotifyPropertyChanged
        {
            public event PropertyChangedEventHandler PropertyChanged;
            int id;
            string typeName;
            bool isVisible = true;
            byte typeByte;

            public TypeOption(int _id, string name)
            {
                Id = _id;
                // Ids here run from 0 to 5, so the byte cast keeps the value unchanged.
                TypeByte = (byte)_id;
                TypeName = name;
            }

            public int Id
            {
                get
                {
                    return id;
                }
                set
                {
                    id = value;
                }
            }

            public string TypeName
            {
                get
                {
                    return typeName;
                }
                set
                {
                    typeName = value;
                }
            }

            public bool IsVisible
            {
                get
                {
                    return isVisible;
                }
                set
                {
                    isVisible = value;
                    OnPropertyChanged("IsVisible");
                }
            }

            public byte TypeByte
            {
                get
                {
                    return typeByte;
                }
                set
                {
                    typeByte = value;
                }
            }

            protected void OnPropertyChanged(string name)
            {
                PropertyChangedEventHandler handler = PropertyChanged;
                if (handler != null)
                {
                    handler(this, new PropertyChangedEventArgs(name));
                }
            }
        }

        /// <summary>
        /// One input/output row. Its Id ties it to events with a matching InOutId, FunctionId
        /// chooses Disable, IN or OUT, and TypeId is the contact type, enabled only for IN.
        /// InVisible and OutVisibile record which functions the availability code allows.
        /// </summary>
        public class InOutRow: INotifyPropertyChanged
        {
            public event PropertyChangedEventHandler PropertyChanged;
            int id;
            string idStr = "";
            int functionId;
            int typeId;

            /// <summary>
            /// Both start as true, so a row built without SetInsOutsVisibility reports availability
            /// "3".
            /// </summary>
            bool inVisible = true;
            bool outVisibile = true;
            
            /// <summary>
            /// Starts as true. The FunctionId setter switches it, and in doing so sets or clears
            /// TypeId.
            /// </summary>
            bool typeEnabled = true;
            bool functionEnabled = true;

            Visibility rowVis;
            /// <summary>
            /// Used by the FunctionId setter to find events. Changing Id after FunctionId does not
            /// re-sync those events.
            /// </summary>
            public int Id
            {
                get
                {
                    return id;
                }
                set
                {
                    id = value;
                    OnPropertyChanged("Id");
                }
            }

            /// <summary>
            /// One-based label for display, set together with Id.
            /// </summary>
            public string IdStr
            {
                get
                {
                    return idStr;
                }
                set
                {
                    idStr = value;
                    OnPropertyChanged("IdStr");
                }
            }

            /// <summary>
            /// Setting a function also drives type and event state. Only 1 (IN) enables the type
            /// column; any other value disables it and resets TypeId to -1. Then every event whose
            /// InOutId equals this row's id gets CidEnable and CidEnable2 set to whether the
            /// function is IN, but only for actions that are on.
            /// </summary>
            public int FunctionId
            {
                get
                {
                    return functionId;
                }
                set
                {
                    
                    functionId = value;
                    OnPropertyChanged("FunctionId");

                    if (value == 1)
                    {
                        TypeEnabled = true;
                    }
                    else
                    {
                        TypeEnabled = false;
                    }

                    // The event update is skipped while the G16m page object is null, so rows can
                    // still be built and given a function in that state.
                    if (Globals.mainWindow.g16m != null)
                    {
                        G16mInsOutsMain insOutsMainTemp = (G16mInsOutsMain)Globals.mainWindow.g16m.G16mMenu.GetMenuItems["lmiG16mInsOutsMain"];
                        // Matches on the field id, so normal and tamper events with this InOutId
                        // are both updated.
                        var query = insOutsMainTemp.GetDataContext.EventList
                            .Where(x => x.InOutId == id)
                            .ToList();
                        for (int i = 0; i < query.Count; i++)
                        {
                            if (query[i].Enable)
                            {
                                if (value == 1)
                                {
                                    query[i].CidEnable = true;
                                }
                                else
                                {
                                    query[i].CidEnable = false;
                                }
                            }
                            if (query[i].Enable2)
                            {
                                if (value == 1)
                                {
                                    query[i].CidEnable2 = true;
                                }
                                else
                                {
                                    query[i].CidEnable2 = false;
                                }
                            }
                        }
                    }
                }
            }

            public int TypeId
            {
                get
                {
                    return typeId;
                }
                set
                {
                    typeId = value;
                    OnPropertyChanged("TypeId");
                }
            }

            /// <summary>
            /// Maps an availability code to visibilities: 1 means IN only, 2 OUT only, 3 both, and
            /// any other value neither. GetAvailableFunctionCode reverses the mapping.
            /// </summary>
            public void SetInsOutsVisibility(int code)
            {
                // Both are cleared first, so an unknown code leaves the row with no available
                // function.
                InVisible = false;
                OutVisibile = false;
                if (code == 1)
                {
                    InVisible = true;
                    return;
                }
                if (code == 2)
                {
                    OutVisibile = true;
                    return;
                }
                if (code == 3)
                {
                    InVisible = true;
                    OutVisibile = true;
                    return;
                }
            }

            /// <summary>
            /// Both flags are tested first, so "3" takes priority over "1" and "2"; a row with
            /// neither visible returns "0".
            /// </summary>
            public string GetAvailableFunctionCode()
            {
                if (InVisible && OutVisibile)
                {
                    return "3";
                }
                if (InVisible)
                {
                    return "1";
                }
                if (OutVisibile)
                {
                    return "2";
                }
                return "0";
            }

            public bool InVisible
            {
                get
                {
                    return inVisible;
                }
                set
                {
                    inVisible = value;
                    OnPropertyChanged("InVisible");
                }
            }
            public bool OutVisibile
            {
                get
                {
                    return outVisibile;
                }
                set
                {
                    outVisibile = value;
                    OnPropertyChanged("OutVisibile");
                }
            }

            /// <summary>
            /// Turning the type off forces TypeId to -1. Turning it on sets TypeId to 0 only if it
            /// was negative, so an existing type is kept. Example: a row changed from OUT to IN
            /// goes from -1 to type 0 ("NO").
            /// </summary>
            public bool TypeEnabled
            { 
                get
                {
                    return typeEnabled;
                }
                set
                {
                    typeEnabled = value;
                    OnPropertyChanged("TypeEnabled");
                    if (value ==false)
                    {
                        TypeId = -1;
                    }
                    else
                    {
                        if (TypeId < 0)
                        {
                            TypeId = 0;
                        }
                    }
                }
            }
            public bool FunctionEnabled
            {
                get
                {
                    return functionEnabled;
                }
                set
                {
                    functionEnabled = value;
                    OnPropertyChanged("FunctionEnabled");
                }
            }
            public Visibility RowVis
            {
                get
                {
                    return rowVis;
                }
                set
                {
                    rowVis = value;
                    OnPropertyChanged("RowVis");
                }
            }

            protected void OnPropertyChanged(string name)
            {
                PropertyChangedEventHandler handler = PropertyChanged;
                if (handler != null)
                {
                    handler(this, new PropertyChangedEventArgs(name));
                }
            }
        }

        /// <summary>
        /// A value type, so the items in CodeList are copies. ResetCodeList builds a new list
        /// instead of editing entries.
        /// </summary>
        public struct Code
        {
            public int Id { get; set; }
            public string CodeValue { get; set; }
        }

        /// <summary>
        /// One event with two actions, each with its own enable, active flag, code, Cid, Part, Zone
        /// and optional Sia/FourTwo pair (the *2 properties for the second). InOutId links the
        /// event to a row in InsOutsList. CidEnable depends on both the action's Enable and that
        /// row's FunctionId.
        /// </summary>
        public class Event: INotifyPropertyChanged
        {
            public event PropertyChangedEventHandler PropertyChanged;
            int id;
            string eventName = "";
            string cid = "";
            string cid2 = "";
            string part = "";
            string part2 = "";
            string zone = "";
            string zone2 = "";
            int inOutId;
            /// <summary>
            /// Both actions start enabled; SetData sets these explicitly for each parsed event.
            /// </summary>
            bool enable = true;
            bool enable2 = true;
            bool active;
            bool active2;
            int code;
            int code2;
            /// <summary>
            /// Empty until parsed. GetDataForCommunicator pads an empty Sia to "AA" and an empty
            /// FourTwo to "00".
            /// </summary>
            string sia = "";
            string fourTwo = "";
            string sia2 = "";
            string fourTwo2 = "";
            /// <summary>
            /// The dictionary key this event was read from, such as "0110". If empty,
            /// GetDataForCommunicator skips the event.
            /// </summary>
            string keyInData = "";
            bool cidEnable;
            bool cidEnable2;
            bool isTamper;
            /// <summary>
            /// Starts as default(Visibility), which is Visible, until CidEnable is first set.
            /// </summary>
            Visibility rowVis;

            public string Sia
            {
                get
                {
                    return sia;
                }
                set
                {
                    sia = value;
                    OnPropertyChanged("Sia");
                }
            }

            public string Sia2
            {
                get
                {
                    return sia2;
                }
                set
                {
                    sia2 = value;
                    OnPropertyChanged("Sia2");
                }
            }

            public string FourTwo
            {
                get
                {
                    return fourTwo;
                }
                set
                {
                    fourTwo = value;
                    OnPropertyChanged("FourTwo");
                }
            }

            public string FourTwo2
            {
                get
                {
                    return fourTwo2;
                }
                set
                {
                    fourTwo2 = value;
                    OnPropertyChanged("FourTwo2");
                }
            }
            /// <summary>
            /// SetData never sets this, so it stays 0 for every parsed event.
            /// </summary>
            public int Id
            {
                get
                {
                    return id;
                }
                set
                {
                    id = value;
                    OnPropertyChanged("Id");
                }
            }

            public string EventName
            {
                get
                {
                    return eventName;
                }
                set
                {
                    eventName = value;
                    OnPropertyChanged("EventName");
                }
            }

            /// <summary>
            /// Index into InsOutsList. Set it before Enable and Enable2, because their setters look
            /// up that row.
            /// </summary>
            public int InOutId
            {
                get
                {
                    return inOutId;
                }
                set
                {
                    inOutId = value;
                    OnPropertyChanged("InOutId");
                }
            }

            public bool IsTamper
            {
                get
                {
                    return isTamper;
                }
                set
                {
                    isTamper = value;
                    OnPropertyChanged("IsTamper");
                }
            }

            public bool Active
            {
                get
                {
                    return active;
                }
                set
                {
                    active = value;
                    OnPropertyChanged("Active");
                }
            }
            public bool Active2
            {
                get
                {
                    return active2;
                }
                set
                {
                    active2 = value;
                    OnPropertyChanged("Active2");
                }
            }

            /// <summary>
            /// 0 or 1; written as "1" and "3" in the action string.
            /// </summary>
            public int Code
            {
                get
                {
                    return code;
                }
                set
                {
                    code = value;
                    OnPropertyChanged("Code");
                }
            }

            public int Code2
            {
                get
                {
                    return code2;
                }
                set
                {
                    code2 = value;
                    OnPropertyChanged("Code2");
                }
            }

            public string Cid
            {
                get
                {
                    return cid;
                }
                set
                {
                    cid = value;
                    OnPropertyChanged("Cid");
                }
            }

            public string Cid2
            {
                get
                {
                    return cid2;
                }
                set
                {
                    cid2 = value;
                    OnPropertyChanged("Cid2");
                }
            }

            public string Part
            {
                get
                {
                    return part;
                }
                set
                {
                    part = value;
                    OnPropertyChanged("Part");
                }
            }

            public string Part2
            {
                get
                {
                    return part2;
                }
                set
                {
                    part2 = value;
                    OnPropertyChanged("Part2");
                }
            }

            public string Zone
            {
                get
                {
                    return zone;
                }
                set
                {
                    zone = value;
                    OnPropertyChanged("Zone");
                }
            }

            public string Zone2
            {
                get
                {
                    return zone2;
                }
                set
                {
                    zone2 = value;
                    OnPropertyChanged("Zone2");
                }
            }

            /// <summary>
            /// Enabling sets CidEnable to whether row InOutId has function 1. Any exception during
            /// that lookup, such as an out-of-range InOutId, is caught and leaves CidEnable
            /// unchanged. Disabling always clears CidEnable, which also collapses RowVis.
            /// </summary>
            public bool Enable
            {
                get
                {
                    return enable;
                }
                set
                {
                    enable = value;
                    OnPropertyChanged("Enable");
                    if (value)//Enabled
                    {
                        try
                        {
                            G16mInsOutsMain insOutsMainTemp = (G16mInsOutsMain)Globals.mainWindow.g16m.G16mMenu.GetMenuItems["lmiG16mInsOutsMain"];
                            if (insOutsMainTemp.GetDataContext.InsOutsList[InOutId].FunctionId == 1)
                            {
                                CidEnable = true;
                            }
                            else
                            {
                                CidEnable = false;
                            }
                        }
                        catch
                        {

                        }

                    }
                    else
                    {
                        CidEnable = false;
                    }
                }
            }

            /// <summary>
            /// Same rule for the second action, except that an InOutId past the end of the list is
            /// checked explicitly and clears CidEnable2. There is no try/catch around the page
            /// lookup here.
            /// </summary>
            public bool Enable2
            {
                get
                {
                    return enable2;
                }
                set
                {
                    enable2 = value;
                    OnPropertyChanged("Enable2");
                    if (value)
                    {
                        G16mInsOutsMain insOutsMainTemp = (G16mInsOutsMain)Globals.mainWindow.g16m.G16mMenu.GetMenuItems["lmiG16mInsOutsMain"];
                        if (InOutId >= insOutsMainTemp.GetDataContext.InsOutsList.Count)
                        {
                            CidEnable2 = false;
                            return;
                        }
                        if (insOutsMainTemp.GetDataContext.InsOutsList[InOutId].FunctionId == 1)
                        {
                            CidEnable2 = true;
                        }
                        else
                        {
                            CidEnable2 = false;
                        }
                    }
                    else
                    {
                        CidEnable2 = false;
                    }
                }
            }
            /// <summary>
            /// Also drives RowVis: true shows the row content and false collapses it. Only the
            /// first action controls RowVis; CidEnable2 leaves it alone.
            /// </summary>
            public bool CidEnable
            {
                get
                {
                    return cidEnable;
                }
                set
                {
                    cidEnable = value;
                    OnPropertyChanged("CidEnable");

                    if (value)
                    {
                        RowVis = Visibility.Visible;
                    }
                    else
                    {
                        RowVis = Visibility.Collapsed;
                    }
                }
            }
            public bool CidEnable2
            {
                get
                {
                    return cidEnable2;
                }
                set
                {
                    cidEnable2 = value;
                    OnPropertyChanged("CidEnable2");
                }
            }
            public Visibility RowVis
            {
                get
                {
                    return rowVis;
                }
                set
                {
                    rowVis = value;
                    OnPropertyChanged("RowVis");
                }
            }
            public string KeyInData
            {
                get
                {
                    return keyInData;
                }
                set
                {
                    keyInData = value;
                    OnPropertyChanged("KeyInData");
                }
            }

            protected void OnPropertyChanged(string name)
            {
                PropertyChangedEventHandler handler = PropertyChanged;
                if (handler != null)
                {
                    handler(this, new PropertyChangedEventArgs(name));
                }
            }
        }
        /// <summary>
        /// Event model that keeps each action as one raw string and derives a readable string from
        /// it, using the same character layout as Event.
        /// </summary>
        public class EventOld: INotifyPropertyChanged
        {
            public event PropertyChangedEventHandler PropertyChanged;
            int id;
            string eventName = "";
            string eventCode = "";
            string eventCodeStr = "";
            string eventRestore = "";
            string eventRestoreStr = "";
            /// <summary>
            /// codeEnable starts as true while restoreEnable starts as false.
            /// </summary>
            bool codeEnable = true;
            bool restoreEnable;
            string fullString;

            public int Id
            {
                get
                {
                    return id;
                }
                set
                {
                    id = value;
                    OnPropertyChanged("Id");
                }
            }

            public string EventName
            {
                get
                {
                    return eventName;
                }
                set
                {
                    eventName = value;
                    OnPropertyChanged("EventName");
                }
            }

            public bool CodeEnable
            {
                get
                {
                    return codeEnable;
                }
                set
                {
                    codeEnable = value;
                    OnPropertyChanged("CodeEnable");
                }
            }

            /// <summary>
            /// The value "00" clears EventCodeStr and leaves CodeEnable as it was. Otherwise char 1
            /// sets CodeEnable, and the display is "E " or "R " chosen by char 2, followed by Cid,
            /// Part and Zone separated by spaces. Example: "01100501012" becomes "E 005 01 012".
            /// </summary>
            public string EventCode
            {
                get
                {
                    return eventCode;
                }
                set
                {
                    eventCode = value;
                    if (value == "00")
                    {
                        EventCodeStr = "";
                    }
                    else
                    {
                        if (value[1] == '1')
                        {
                            CodeEnable = true;
                        }
                        else
                        {
                            CodeEnable = false;
                        }
                        string tmpString = "";
                        if (value[2] == '1')
                        {
                            tmpString = tmpString + "E ";
                        }
                        else
                        {
                            tmpString = tmpString + "R ";
                        }
                        tmpString = tmpString + value.Substring(3, 3) + " " + value.Substring(6, 2) + " " + value.Substring(8, 3);
                        EventCodeStr = tmpString;
                    }
                    // Raised after the derived fields have been updated, so listeners see
                    // consistent values.
                    OnPropertyChanged("EventCode");
                }
            }

            /// <summary>
            /// Same decoding for the restore action, with two differences: "00" sets RestoreEnable
            /// false but keeps the previous EventRestoreStr, and char 1 sets RestoreEnable instead
            /// of CodeEnable.
            /// </summary>
            public string EventRestore
            {
                get
                {
                    return eventRestore;
                }
                set
                {
                    eventRestore = value;

                    if (value == "00")
                    {
                        RestoreEnable = false;
                    }
                    else
                    {
                        if (value[1] == '1')
                        {
                            RestoreEnable = true;
                        }
                        else
                        {
                            RestoreEnable = false;
                        }
                        string tmpString = "";
                        if (value[2] == '1')
                        {
                            tmpString = tmpString + "E ";
                        }
                        else
                        {
                            tmpString = tmpString + "R ";
                        }
                        tmpString = tmpString + value.Substring(3, 3) + " " + value.Substring(6, 2) + " " + value.Substring(8, 3);
                        EventRestoreStr = tmpString;
                    }
                    OnPropertyChanged("EventRestore");
                }
            }

            public string EventCodeStr
            {
                get
                {
                    return eventCodeStr;
                }
                set
                {
                    eventCodeStr = value;
                    OnPropertyChanged("EventCodeStr");
                }
            }

            public string EventRestoreStr
            {
                get
                {
                    return eventRestoreStr;
                }
                set
                {
                    eventRestoreStr = value;
                    OnPropertyChanged("EventRestoreStr");
                }
            }

            public bool RestoreEnable
            {
                get
                {
                    return restoreEnable;
                }
                set
                {
                    restoreEnable = value;
                    OnPropertyChanged("RestoreEnable");
                }
            }

            /// <summary>
            /// Stored and notified as given; it is not derived from the other fields.
            /// </summary>
            public string FullString
            {
                get
                {
                    return fullString;
                }
                set
                {
                    fullString = value;
                    OnPropertyChanged("FullString");
                }
            }
            protected void OnPropertyChanged(string name)
            {
                PropertyChangedEventHandler handler = PropertyChanged;
                if (handler != null)
                {
                    handler(this, new PropertyChangedEventArgs(name));
                }
            }
        }

    }
}

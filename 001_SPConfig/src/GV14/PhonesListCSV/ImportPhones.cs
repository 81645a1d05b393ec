using System;
using System.Collections.ObjectModel;
using System.IO;
using System.Windows;
using SPConfig.GV14.Data;

namespace SPConfig.GV14.PhonesListCSV
{
    /// <summary>
    /// Reads a dial list from a CSV file: one phone a line, name and number separated by ';' or
    /// ','. A name takes up to 13 characters, a number up to 16 digits with an optional leading
    /// '+', as the dial list's cells allow. Empty lines are skipped.
    /// </summary>
    public class ImportPhones
    {
        private ObservableCollection<Phone> phonesList = new ObservableCollection<Phone>();
        private bool csvHasError;

        public ImportPhones(string fileName)
        {
            string[] lines = File.ReadAllLines(fileName);
            for (int i = 0; i < lines.Length; i++)
            {
                if (lines[i].Trim() == "")
                    continue;

                string[] fields = lines[i].Split(';', ',');
                if (fields.Length != 2 || fields[0].Length > 13 || fields[1].Length > 16
                    || Functions.getHandledStatus(fields[1], 0, fields[1]))
                {
                    csvHasError = true;
                    ShowError(i + 1);
                    return;
                }
                phonesList.Add(new Phone { Name = fields[0], Number = fields[1] });
            }
        }

        /// <summary>
        /// The caller keeps its old list on an error and says nothing, so the import tells the user.
        /// </summary>
        private void ShowError(int lineNumber)
        {
            MessageBox.Show(String.Format(Translator.GetTranslation("msgCSVHasError", Globals.Language, Globals.mainWindow.dt), lineNumber));
        }

        public bool GetCSVHasError
        {
            get { return csvHasError; }
        }

        public ObservableCollection<Phone> GetPhonesList
        {
            get { return phonesList; }
        }
    }
}

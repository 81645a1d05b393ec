using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using SPConfig.GV14.Data;

namespace SPConfig.GV14.PhonesListCSV
{
    /// <summary>
    /// Writes the dial list to a CSV file, one "name;number" line a phone, as ImportPhones reads it.
    /// </summary>
    public class ExportPhones
    {
        public ExportPhones(ObservableCollection<Phone> phones, string fileName)
        {
            File.WriteAllLines(fileName, phones.Select(phone => phone.Name + ";" + phone.Number));
        }
    }
}

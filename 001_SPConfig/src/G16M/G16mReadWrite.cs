using System.Collections.Generic;
using System.Text;

namespace SPConfig.G16M
{
    /// <summary>
    /// Reads and writes the G16M module's settings over the module link: the module keeps them as
    /// "key=value" lines (KR gives all of them, KW merges the ones sent).
    /// </summary>
    public class G16mReadWrite
    {
        private readonly ModuleLink link;

        public G16mReadWrite(ModuleLink link)
        {
            this.link = link;
        }

        /// <summary>
        /// The module's settings by key, or null when the module gives none. A line without '=' is
        /// skipped; a value keeps any '=' it holds.
        /// </summary>
        public Dictionary<string, string> ReadSettings(string password)
        {
            byte[] data = link.RequestData("KR", password, 0, null);
            if (data == null)
            {
                return null;
            }
            Dictionary<string, string> settings = new Dictionary<string, string>();
            foreach (string line in Encoding.ASCII.GetString(data).Split('\n'))
            {
                int equals = line.IndexOf('=');
                if (equals > 0)
                {
                    settings[line.Substring(0, equals)] = line.Substring(equals + 1);
                }
            }
            return settings;
        }

        public bool WriteSettings(Dictionary<string, string> settings, string password)
        {
            StringBuilder text = new StringBuilder();
            foreach (KeyValuePair<string, string> setting in settings)
            {
                text.Append(setting.Key + "=" + setting.Value + "\n");
            }
            return link.Request("KW", password, 0, Encoding.ASCII.GetBytes(text.ToString())) == "OK:";
        }
    }
}

using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Microsoft.Win32;

namespace SPConfig
{
    /// <summary>
    /// Helpers shared by the screens of every module.
    /// </summary>
    public static class Functions
    {
        /// <summary>
        /// The program's settings key under the current user.
        /// </summary>
        private const string registryKey = "Software\\SPConfig";

        /// <summary>
        /// Searches depth first and returns a parent before its children. A null root returns
        /// nothing.
        /// </summary>
        public static IEnumerable<T> FindVisualChildren<T>(DependencyObject depObj) where T : DependencyObject
        {
            return SP231.SP231UserControls.SP231SystemPartitionsTabPopup.FindVisualChildren<T>(depObj);
        }

        /// <summary>
        /// Phone number filter for typed or pasted text: true rejects it. Digits are taken
        /// anywhere, '+' only as the first character of the number.
        /// </summary>
        public static bool getHandledStatus(string text, int caretIndex, string input)
        {
            for (int i = 0; i < input.Length; i++)
            {
                if (!char.IsDigit(input[i]) && !(input[i] == '+' && caretIndex + i == 0))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Decodes length bytes from offset with the code page, up to the first NUL; a field
        /// running past the end of data is cut there.
        /// </summary>
        public static string GetStringFromBytesChangedCharset(byte[] data, int offset, int length, int codePage)
        {
            length = Math.Max(0, Math.Min(length, data.Length - offset));
            string text = Encoding.GetEncoding(codePage).GetString(data, offset, length);
            int end = text.IndexOf('\0');
            return end < 0 ? text : text.Substring(0, end);
        }

        public static string GetStringFromBytes(byte[] data, int offset, int length, int codePage)
        {
            return GetStringFromBytesChangedCharset(data, offset, length, codePage);
        }

        /// <summary>
        /// Encodes text with the code page into exactly length bytes, cut or padded with NULs.
        /// </summary>
        public static byte[] getBytesFromStringChangedCharset(string text, int length, int codePage)
        {
            byte[] bytes = new byte[length];
            byte[] encoded = Encoding.GetEncoding(codePage).GetBytes(text ?? "");
            Array.Copy(encoded, bytes, Math.Min(length, encoded.Length));
            return bytes;
        }

        /// <summary>
        /// A value of the program's settings; null when it was never written.
        /// </summary>
        public static string getFromRegistry(string valueName)
        {
            using (RegistryKey key = Registry.CurrentUser.OpenSubKey(registryKey))
            {
                return key == null ? null : key.GetValue(valueName) as string;
            }
        }

        public static void writeToRegistry(string value, string valueName)
        {
            using (RegistryKey key = Registry.CurrentUser.CreateSubKey(registryKey))
            {
                key.SetValue(valueName, value);
            }
        }

        public static string getOnlyPath(string filePath)
        {
            return Path.GetDirectoryName(filePath);
        }

        /// <summary>
        /// Shortest and longest length of a phone number: '+' prefix 11–12 characters, "00"
        /// prefix 12–13, otherwise 10–11.
        /// </summary>
        private static int[] telephoneBorders(string telephone)
        {
            int leftBorder = 0;
            int rightBorder = 0;
            if (telephone.Length >= 1 && telephone[0] == '+')
            {
                leftBorder = 11;
                rightBorder = 12;
            }
            else if (telephone.Length >= 2 && telephone[0] == '0' && telephone[1] == '0')
            {
                leftBorder = 12;
                rightBorder = 13;
            }
            else
            {
                leftBorder = 10;
                rightBorder = 11;
            }
            return new int[] { leftBorder, rightBorder };
        }

        private static void rejectTelephoneNumber(KeyboardFocusChangedEventArgs e, TextBox textBox)
        {
            e.Handled = true;
            textBox.Focus();
            MessageBox.Show(Translator.GetTranslation("msgBadTelephoneNumberFormat", Globals.Language, Globals.mainWindow.dt));
        }

        /// <summary>
        /// Whether a phone number of the GV14 dial list has an allowed length; a lone "+" is
        /// accepted as empty.
        /// </summary>
        public static bool lostFocusTelephoneNumberStatusGV14(string telephone, KeyboardFocusChangedEventArgs e, TextBox textBox)
        {
            int[] borders = telephoneBorders(telephone);
            return telephone == "+" || (telephone.Length >= borders[0] && telephone.Length <= borders[1]);
        }

        /// <summary>
        /// Method Name:LostFocusTelephoneNumber
        /// Description: Is called when lost focus for telephone number
        /// </summary>
        public static void lostFocusTelephoneNumberGV14(string telephone, KeyboardFocusChangedEventArgs e, TextBox textBox)
        {
            if (!lostFocusTelephoneNumberStatusGV14(telephone, e, textBox))
            {
                rejectTelephoneNumber(e, textBox);
            }
        }

        /// <summary>
        /// An empty number leaves the field unused; the box's MaxLength bounds a long one, so
        /// only a number shorter than the least length is refused.
        /// </summary>
        public static void lostFocusTelephoneNumber(string telephone, KeyboardFocusChangedEventArgs e, TextBox textBox)
        {
            if (telephone != "" && telephone != "+" && telephone.Length < telephoneBorders(telephone)[0])
            {
                rejectTelephoneNumber(e, textBox);
            }
        }
    }
}

using System.Windows;
using System;
using System.Windows.Navigation;
using System.Diagnostics;

namespace SPConfig
{
    /// <summary>
    /// Interaction logic for manualLink.xaml
    /// </summary>
    public partial class manualLink : Window
    {
        public manualLink()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Opens a non-modal dialog with a clickable link. If the link text is not an absolute URI,
        /// the Uri constructor throws and the method returns without showing any window.
        /// </summary>
        public static void ShowManualLink(string title, string description, string link, string buttonText)
        {
            manualLink window = new manualLink();
            window.Title = title;

            window.lblDescription.Content = description;

            window.btnOk.Content = buttonText;

            // Create the Run  
            var run = new System.Windows.Documents.Run(link);

            // Create the Hyperlink  
            System.Windows.Documents.Hyperlink link1;
            try
            {
                // Uri accepts only absolute addresses here, so a relative path also lands in the
                // catch.
                link1 = new System.Windows.Documents.Hyperlink(run) { NavigateUri = new Uri(link) };
            }
            catch
            {
                return;
            }

            link1.RequestNavigate += Hyperlink_RequestNavigate_1;

            // Add the Chunks  
            window.txbLink.Inlines.Clear();
            // Clear first so that only this link remains in the text block.
            window.txbLink.Inlines.Add(link1);

            window.Show();
        }

        private void btnOk_Click_1(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// Opens the target through the shell. What opens depends on the URI scheme and the user's
        /// registered handlers.
        /// </summary>
        private static void Hyperlink_RequestNavigate_1(object sender, RequestNavigateEventArgs e)
        {
            // Guards the cast below. Any sender other than a Hyperlink is ignored.
            if (sender.GetType() != typeof(System.Windows.Documents.Hyperlink))
                return;

            string link = ((System.Windows.Documents.Hyperlink)sender).NavigateUri.ToString();
            Process.Start(link);
        }
    }
}

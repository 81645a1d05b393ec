/*
 * Shows a small non-modal window with a title, a description, an OK button and a clickable link
 * that opens in the system's default handler. ShowManualLink builds and shows the window, the
 * static RequestNavigate handler starts the link with Process.Start, and OK closes the window.
 */
using System.Runtime.CompilerServices;
using System.Web.UI;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using System;
using System.Drawing.Imaging;
using System.Drawing.Drawing2D;
using System.Windows.Media.Media3D;
using System.Windows.Resources;
using System.Windows.Markup;
using System.Windows.Media.TextFormatting;
using System.Windows.Interop;
using System.Windows.Navigation;
using System.Windows.Controls.Primitives;
using System.Windows.Forms;
using System.Management;
using System.Data.OleDb;
using System.Data.SqlClient;
using System.IO.Ports;
using System.Security.Cryptography.X509Certificates;
using Microsoft.Win32;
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

        public static void ShowManualLink(string title, string description, string link, string buttonText)
        {
            manualLink window = new manualLink();
            window.Title = title;

            window.lblDescription.Content = description;

            window.btnOk.Content = buttonText;

            // Create the Run  
            var run = new System.Windows.Documents.Run(link);

            // Create the Hyperlink  
            System.Windows.Documents.Hyperlink hyperlink;
            // new Uri throws on text that is not an absolute URI; the method then returns without
            // showing any window, and the caller is not told.
            try
            {
                hyperlink = new System.Windows.Documents.Hyperlink(run) { NavigateUri = new Uri(link) };
            }
            catch
            {
                return;
            }

            hyperlink.RequestNavigate += Hyperlink_RequestNavigate_1;

            // Add the Chunks  
            window.txbLink.Inlines.Clear();
            window.txbLink.Inlines.Add(hyperlink);

            // Show returns at once; the window stays open after the call.
            window.Show();
        }

        private void btnOk_Click_1(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        private static void Hyperlink_RequestNavigate_1(object sender, RequestNavigateEventArgs e)
        {
            if (sender.GetType() != typeof(System.Windows.Documents.Hyperlink))
                return;

            string link = ((System.Windows.Documents.Hyperlink)sender).NavigateUri.ToString();
            // Passes the address to the shell, which opens it with its registered handler, such as
            // the default browser for web links.
            Process.Start(link);
        }
    }
}

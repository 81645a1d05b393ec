using SPConfig.RemoteControl.Modules.SP231;
using SPConfig.RemoteControl.Modules.SP231.Data;
using System.Runtime.CompilerServices;
using System.Web.UI;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using System.Security.Cryptography;
using System.Runtime.InteropServices;
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Drawing2D;
using System.Windows.Media.Media3D;
using System.Windows.Resources;
using System.Windows.Markup;
using System.Windows.Media.TextFormatting;
using System.Windows.Interop;
using System.Windows.Controls.Primitives;
using System.Windows.Forms;
using System.Management;
using System.Data.OleDb;
using System.Data.SqlClient;
using System.IO.Ports;
using System.Security.Cryptography.X509Certificates;
using Microsoft.Win32;
using WindowsFormsApplication1;
using System.Deployment.Application;
using System.Windows.Controls.Input;
using SPConfig.RemoteControl.Configuration;

namespace SPConfig
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window
    {
        /// <summary>
        /// Field order and types must stay as they are, because the layout must match the native
        /// device-interface broadcast structure. Name holds only the first character of a
        /// variable-length string that follows in native memory.
        /// </summary>
        private struct DevBroadcastDeviceinterface
        {
            internal int Size;
            internal int DeviceType;
            internal int Reserved;
            internal Guid ClassGuid;
            internal short Name;
        }

        #region USB_CONNECTIVITY

        /// <summary>
        /// Native code calls these back using cdecl. Any delegate instance passed to native code
        /// must stay referenced for as long as native code may call it, or the garbage collector
        /// can free it.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        public delegate void TReceiveE(
        System.IntPtr packet,
        int packetLength,
        uint objectNr,
        ulong objectUID,
        uint receiverID
        );

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        public delegate void TReceiveE2(
        System.IntPtr packet,
        int packetLength
        );

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        public delegate void TReceiveHandleCustomMessage(
        System.IntPtr msg,
        int msgLen,
        uint objectNr,
        ulong objectUID,
        uint receiverID
        );

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        public delegate void TReceiveOnBusy(
        uint objectNr,
        ulong objectUID,
        uint receiverID
        );

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        public delegate void TReceiveOnNoConnection(
        uint objectNr,
        ulong objectUID,
        uint receiverID
        );

        #endregion

        private delegate void UpdateUiTextDelegate(string text);
    }
}

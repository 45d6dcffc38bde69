using System;
using System.Runtime.InteropServices;

namespace DVRConfig
{
    /// <summary>Opaque native window handle</summary>
    internal struct HWND__
    {
    }

    /// <summary>Header of a WM_DEVICECHANGE broadcast, laid out as the volume broadcast</summary>
    [StructLayout(LayoutKind.Sequential)]
    internal struct _DEV_BROADCAST_HDR
    {
        public int dbch_size;
        public int dbch_devicetype;
        public int dbch_reserved;
        public int dbcv_unitmask;
        public short dbcv_flags;
    }

    /// <summary>Device interface broadcast, with the name that follows the header</summary>
    [StructLayout(LayoutKind.Sequential)]
    internal unsafe struct _DEV_BROADCAST_DEVICEINTERFACE_NAME
    {
        public int dbcc_size;
        public int dbcc_devicetype;
        public int dbcc_reserved;
        public Guid dbcc_classguid;
        public fixed char dbcc_name[1];
    }

    /// <summary>Global flags and the native functions the program imports</summary>
    internal static unsafe class Module1
    {
        /// <summary>Re-entrancy guard of Form1.ShowConnectedDevices</summary>
        public static bool showingConnectedDevices;
        /// <summary>Re-entrancy guard of OverlayForm.uxVideoOverlay_SelectionChanged</summary>
        public static bool overlaySelectionChanging;

        [DllImport("user32.dll")]
        public static extern int SendMessageW(HWND__* hWnd, uint msg, uint wParam, int lParam);

        [DllImport("user32.dll", CharSet = CharSet.Unicode)]
        public static extern uint RegisterWindowMessageW(string lpString);

        [DllImport("user32.dll")]
        public static extern void* RegisterDeviceNotificationW(void* hRecipient, void* notificationFilter, uint flags);

        [DllImport("user32.dll")]
        public static extern int UnregisterDeviceNotification(void* handle);

        [DllImport("shell32.dll")]
        public static extern uint SHFormatDrive(HWND__* hwnd, uint drive, uint fmtID, uint options);
    }
}

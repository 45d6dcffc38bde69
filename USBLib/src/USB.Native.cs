using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;
using Microsoft.Win32;

namespace USBLib
{
  // The Windows calls behind the enumeration: SetupAPI finds devices by interface class, the USB
  // hub IOCTLs (usbioctl.h, byte-packed structures read at their offsets) walk the hubs, and the
  // configuration manager links device nodes to their parents.
  public partial class USB
  {
    internal const uint IOCTL_USB_GET_ROOT_HUB_NAME = 0x220408;
    internal const uint IOCTL_USB_GET_NODE_INFORMATION = 0x220408;
    internal const uint IOCTL_USB_GET_DESCRIPTOR_FROM_NODE_CONNECTION = 0x220410;
    internal const uint IOCTL_USB_GET_NODE_CONNECTION_NAME = 0x220414;
    internal const uint IOCTL_USB_GET_NODE_CONNECTION_DRIVERKEY_NAME = 0x220420;
    internal const uint IOCTL_USB_GET_NODE_CONNECTION_INFORMATION_EX = 0x220448;
    private const uint IOCTL_STORAGE_GET_DEVICE_NUMBER = 0x2D1080;
    private const uint SPDRP_DEVICEDESC = 0, SPDRP_DRIVER = 9;
    private static readonly Guid GUID_DEVINTERFACE_USB_HOST_CONTROLLER = new Guid("3ABF6F2D-71C4-462A-8A92-1E6861E6AF27");
    private static readonly Guid GUID_DEVINTERFACE_USB_DEVICE = new Guid("A5DCBF10-6530-11D2-901F-00C04FB951ED");
    private static readonly Guid GUID_DEVINTERFACE_DISK = new Guid("53F56307-B6BF-11D0-94F2-00A0C91EFB8B");
    private static readonly Guid GUID_DEVINTERFACE_COMPORT = new Guid("86E0D1E0-8089-11D0-9CE4-08003E301F73");

    internal enum ConnectionStatus { NoDeviceConnected, DeviceConnected, DeviceFailedEnumeration, DeviceGeneralFailure, DeviceCausedOvercurrent, DeviceNotEnoughPower, DeviceNotEnoughBandwidth, DeviceHubNestedTooDeeply, DeviceInLegacyHub, DeviceEnumerating, DeviceReset }

    internal enum DeviceSpeed { Low, Full, High, Super }

    [StructLayout(LayoutKind.Sequential)]
    private struct SP_DEVINFO_DATA
    {
      public int cbSize;
      public Guid ClassGuid;
      public uint DevInst;
      public IntPtr Reserved;
    }

    [StructLayout(LayoutKind.Sequential)]
    private struct SP_DEVICE_INTERFACE_DATA
    {
      public int cbSize;
      public Guid InterfaceClassGuid;
      public uint Flags;
      public IntPtr Reserved;
    }

    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
    private struct SP_DEVICE_INTERFACE_DETAIL_DATA
    {
      public int cbSize;
      [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 512)]
      public string DevicePath;
    }

    [DllImport("setupapi.dll", CharSet = CharSet.Unicode, EntryPoint = "SetupDiGetClassDevsW")]
    private static extern IntPtr SetupDiGetClassDevs(ref Guid ClassGuid, string Enumerator, IntPtr hwndParent, uint Flags);

    [DllImport("setupapi.dll")]
    private static extern bool SetupDiEnumDeviceInterfaces(IntPtr DeviceInfoSet, IntPtr DeviceInfoData, ref Guid InterfaceClassGuid, uint MemberIndex, ref SP_DEVICE_INTERFACE_DATA DeviceInterfaceData);

    [DllImport("setupapi.dll", CharSet = CharSet.Unicode, EntryPoint = "SetupDiGetDeviceInterfaceDetailW")]
    private static extern bool SetupDiGetDeviceInterfaceDetail(IntPtr DeviceInfoSet, ref SP_DEVICE_INTERFACE_DATA DeviceInterfaceData, ref SP_DEVICE_INTERFACE_DETAIL_DATA DeviceInterfaceDetailData, int DeviceInterfaceDetailDataSize, IntPtr RequiredSize, ref SP_DEVINFO_DATA DeviceInfoData);

    [DllImport("setupapi.dll", EntryPoint = "SetupDiGetDeviceRegistryPropertyW")]
    private static extern bool SetupDiGetDeviceRegistryProperty(IntPtr DeviceInfoSet, ref SP_DEVINFO_DATA DeviceInfoData, uint Property, IntPtr PropertyRegDataType, byte[] PropertyBuffer, int PropertyBufferSize, IntPtr RequiredSize);

    [DllImport("setupapi.dll")]
    private static extern bool SetupDiDestroyDeviceInfoList(IntPtr DeviceInfoSet);

    [DllImport("kernel32.dll", CharSet = CharSet.Unicode, EntryPoint = "CreateFileW")]
    private static extern IntPtr CreateFile(string lpFileName, uint dwDesiredAccess, uint dwShareMode, IntPtr lpSecurityAttributes, uint dwCreationDisposition, uint dwFlagsAndAttributes, IntPtr hTemplateFile);

    [DllImport("kernel32.dll")]
    private static extern bool DeviceIoControl(IntPtr hDevice, uint dwIoControlCode, byte[] lpInBuffer, int nInBufferSize, byte[] lpOutBuffer, int nOutBufferSize, out int lpBytesReturned, IntPtr lpOverlapped);

    [DllImport("kernel32.dll")]
    private static extern bool CloseHandle(IntPtr hObject);

    [DllImport("cfgmgr32.dll")]
    private static extern uint CM_Get_Parent(out uint pdnDevInst, uint dnDevInst, uint ulFlags);

    [DllImport("cfgmgr32.dll", CharSet = CharSet.Unicode, EntryPoint = "CM_Get_Device_IDW")]
    private static extern uint CM_Get_Device_ID(uint dnDevInst, StringBuilder Buffer, int BufferLen, uint ulFlags);

    [DllImport("cfgmgr32.dll", CharSet = CharSet.Unicode, EntryPoint = "CM_Locate_DevNodeW")]
    internal static extern uint CM_Locate_DevNode(out uint pdnDevInst, string pDeviceID, uint ulFlags);

    [DllImport("cfgmgr32.dll", CharSet = CharSet.Unicode, EntryPoint = "CM_Request_Device_EjectW")]
    internal static extern uint CM_Request_Device_Eject(uint dnDevInst, out int pVetoType, StringBuilder pszVetoName, int ulNameLength, uint ulFlags);

    public static IEnumerable<USBController> GetHostControllers()
    {
      int index = 0;
      foreach (DeviceInterface hc in USB.Interfaces(GUID_DEVINTERFACE_USB_HOST_CONTROLLER))
        yield return new USBController
        {
          Index = index++,
          DevicePath = hc.Path,
          DeviceDesc = USB.Property(hc.Set, hc.Info, SPDRP_DEVICEDESC),
          DriverKey = USB.Property(hc.Set, hc.Info, SPDRP_DRIVER)
        };
    }

    // A USB disk shows a volume for each of its disks: each disk whose device node lies under a
    // listed device gets the drives whose STORAGE_DEVICE_NUMBER (DeviceType, DeviceNumber) is its own.
    private static void AddMassStorageDetails(List<USBDevice> DevList)
    {
      USBDevice device = null;
      foreach (DeviceInterface disk in USB.Interfaces(GUID_DEVINTERFACE_DISK))
      {
        byte[] number = new byte[12];
        if (USB.FindDevice(disk.Info.DevInst, DevList, ref device) && USB.Ioctl(disk.Path, IOCTL_STORAGE_GET_DEVICE_NUMBER, number, 0))
          foreach (DriveInfo drive in DriveInfo.GetDrives())
          {
            byte[] n = new byte[12];
            if (USB.Ioctl(@"\\.\" + drive.Name.Substring(0, 2), IOCTL_STORAGE_GET_DEVICE_NUMBER, n, 0) && BitConverter.ToInt64(n, 0) == BitConverter.ToInt64(number, 0))
              device.Disks.Add(drive);
          }
      }
    }

    // A USB serial device's COM port keeps its name in the PortName value of its hardware key.
    private static void AddCDCDetails(List<USBDevice> DevList)
    {
      USBDevice device = null;
      foreach (DeviceInterface port in USB.Interfaces(GUID_DEVINTERFACE_COMPORT))
        if (USB.FindDevice(port.Info.DevInst, DevList, ref device))
          device.ComPort = Registry.GetValue(@"HKEY_LOCAL_MACHINE\SYSTEM\CurrentControlSet\Enum\" + USB.DeviceID(port.Info.DevInst) + @"\Device Parameters", "PortName", "") as string;
    }

    // Yields the device path and device information of every present interface of a class.
    private static IEnumerable<DeviceInterface> Interfaces(Guid guid)
    {
      IntPtr set = SetupDiGetClassDevs(ref guid, null, IntPtr.Zero, 0x12); // DIGCF_PRESENT | DIGCF_DEVICEINTERFACE
      try
      {
        SP_DEVICE_INTERFACE_DATA data = new SP_DEVICE_INTERFACE_DATA { cbSize = Marshal.SizeOf(typeof(SP_DEVICE_INTERFACE_DATA)) };
        for (uint i = 0; SetupDiEnumDeviceInterfaces(set, IntPtr.Zero, ref guid, i, ref data); i++)
        {
          SP_DEVINFO_DATA info = new SP_DEVINFO_DATA { cbSize = Marshal.SizeOf(typeof(SP_DEVINFO_DATA)) };
          // cbSize is the size of the fixed part of SP_DEVICE_INTERFACE_DETAIL_DATA_W: 8 on 64-bit, 6 on 32-bit.
          SP_DEVICE_INTERFACE_DETAIL_DATA detail = new SP_DEVICE_INTERFACE_DETAIL_DATA { cbSize = IntPtr.Size == 8 ? 8 : 6 };
          if (SetupDiGetDeviceInterfaceDetail(set, ref data, ref detail, Marshal.SizeOf(detail), IntPtr.Zero, ref info))
            yield return new DeviceInterface(set, info, detail.DevicePath);
        }
      }
      finally
      {
        SetupDiDestroyDeviceInfoList(set);
      }
    }

    // A present interface of a class: its device information set, its device information and its
    // device path.
    private class DeviceInterface
    {
      private IntPtr set;
      private SP_DEVINFO_DATA info;
      private string path;

      public IntPtr Set
      {
        get
        {
          return this.set;
        }
      }

      public SP_DEVINFO_DATA Info
      {
        get
        {
          return this.info;
        }
      }

      public string Path
      {
        get
        {
          return this.path;
        }
      }

      public DeviceInterface(IntPtr set, SP_DEVINFO_DATA info, string path)
      {
        this.set = set;
        this.info = info;
        this.path = path;
      }
    }

    private static string Property(IntPtr set, SP_DEVINFO_DATA info, uint property)
    {
      byte[] value = new byte[1024];
      return SetupDiGetDeviceRegistryProperty(set, ref info, property, IntPtr.Zero, value, value.Length, IntPtr.Zero) ? USB.Str(value, 0) : "";
    }

    // Looks in the device node and then in each of its parents for a listed device.
    private static bool FindDevice(uint devInst, List<USBDevice> DevList, ref USBDevice Device)
    {
      do
        if (USB.FindDeviceByInstanceID(USB.DeviceID(devInst), DevList, ref Device))
          return true;
      while (CM_Get_Parent(out devInst, devInst, 0) == 0);
      return false;
    }

    private static string DeviceID(uint devInst)
    {
      StringBuilder id = new StringBuilder(201); // MAX_DEVICE_ID_LEN and its terminator
      return CM_Get_Device_ID(devInst, id, id.Capacity, 0) == 0 ? id.ToString() : "";
    }

    // The instance ID of the USB device whose driver key is the one a hub reports for its port.
    internal static string GetInstanceID(string driverKey)
    {
      foreach (DeviceInterface dev in USB.Interfaces(GUID_DEVINTERFACE_USB_DEVICE))
        if (USB.Property(dev.Set, dev.Info, SPDRP_DRIVER) == driverKey)
          return USB.DeviceID(dev.Info.DevInst);
      return "";
    }

    // Sends one IOCTL with buf as both input and output; hubs are opened for writing, volumes and
    // disks with no access, which is enough for a query.
    internal static bool Ioctl(string path, uint code, byte[] buf, uint access = 0x40000000) // GENERIC_WRITE
    {
      IntPtr h = CreateFile(path, access, 3, IntPtr.Zero, 3, 0, IntPtr.Zero); // FILE_SHARE_READ | FILE_SHARE_WRITE, OPEN_EXISTING
      if (h == new IntPtr(-1))
        return false;
      bool ok = DeviceIoControl(h, code, buf, buf.Length, buf, buf.Length, out int size, IntPtr.Zero);
      CloseHandle(h);
      return ok;
    }

    // USB_NODE_CONNECTION_INFORMATION_EX of a port: ConnectionIndex, USB_DEVICE_DESCRIPTOR (18 bytes),
    // CurrentConfigurationValue at 22, Speed at 23, DeviceIsHub at 24, DeviceAddress, NumberOfOpenPipes,
    // ConnectionStatus at 31, then the pipe list.
    internal static byte[] ConnectionInfo(string hubPath, int port)
    {
      byte[] info = new byte[512];
      info[0] = (byte) port;
      return USB.Ioctl(hubPath, IOCTL_USB_GET_NODE_CONNECTION_INFORMATION_EX, info) ? info : null;
    }

    // Fills a hub from USB_NODE_INFORMATION: NodeType, USB_HUB_DESCRIPTOR (bNumberOfPorts at 6, 71
    // bytes), HubIsBusPowered at 75.
    internal static USBHub OpenHub(USBHub hub, string name)
    {
      byte[] info = new byte[76];
      hub.DevicePath = @"\\.\" + name;
      if (USB.Ioctl(hub.DevicePath, IOCTL_USB_GET_NODE_INFORMATION, info))
      {
        hub.PortCount = info[6];
        hub.IsBusPowered = info[75] != 0;
      }
      return hub;
    }

    // A string descriptor in US English through USB_DESCRIPTOR_REQUEST: ConnectionIndex, SetupPacket
    // (bmRequest, bRequest, wValue at 6, wIndex at 8, wLength at 10), then the descriptor's bLength at
    // 12 and its text at 14.
    internal static string GetString(string hubPath, int port, byte index)
    {
      byte[] req = new byte[12 + 255];
      req[0] = (byte) port;
      req[6] = index;
      req[7] = 3; // USB_STRING_DESCRIPTOR_TYPE
      req[8] = 0x09;
      req[9] = 0x04;
      req[10] = 255;
      return index != 0 && USB.Ioctl(hubPath, IOCTL_USB_GET_DESCRIPTOR_FROM_NODE_CONNECTION, req) ? Encoding.Unicode.GetString(req, 14, Math.Max(req[12] - 2, 0)) : "";
    }

    internal static string Str(byte[] buf, int offset)
    {
      string s = Encoding.Unicode.GetString(buf, offset, buf.Length - offset);
      return s.Substring(0, s.IndexOf('\0') < 0 ? s.Length : s.IndexOf('\0'));
    }
  }
}

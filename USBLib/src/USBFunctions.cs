/*
 * Models the USB tree as controllers, hubs, ports and devices, and walks it to collect connected
 * devices. GetConnectedDevices asks each controller from GetHostControllers for its root hub, then
 * ListHub recurses through each hub's ports: it descends into ports that report a hub and turns
 * other connected ports into USBDevice objects. Ports and hubs point at each other through
 * USBPort.Hub and USBHub.Port, and a hub's controller is found by climbing those links to a root
 * hub. The static Vid and Pid filters are shared by every call and decide which devices are kept.
 */
using System;
using System.Collections.Generic;

namespace USBLib
{
  [Serializable]
  public class USBHub
  {
    private bool isRootHub;
    private bool isBusPowered;
    private int portCount;
    private string devicePath;
    private string deviceDesc;
    private string driverKey;
    private string manufacturer;
    private string product;
    private string serialNumber;
    private string instanceID;
    /// <summary>
    /// The port this hub hangs off; it stays null for a root hub, and GetController relies on it
    /// being set for every non-root hub.
    /// </summary>
    private USBPort port;
    private USBController controller;

    public bool IsRootHub
    {
      get
      {
        return this.isRootHub;
      }
      set
      {
        this.isRootHub = value;
      }
    }

    public bool IsBusPowered
    {
      get
      {
        return this.isBusPowered;
      }
      set
      {
        this.isBusPowered = value;
      }
    }

    public int PortCount
    {
      get
      {
        return this.portCount;
      }
      set
      {
        this.portCount = value;
      }
    }

    public string DevicePath
    {
      get
      {
        return this.devicePath;
      }
      set
      {
        this.devicePath = value;
      }
    }

    public string DeviceDesc
    {
      get
      {
        return this.deviceDesc;
      }
      set
      {
        this.deviceDesc = value;
      }
    }

    public string DriverKey
    {
      get
      {
        return this.driverKey;
      }
      set
      {
        this.driverKey = value;
      }
    }

    public string Manufacturer
    {
      get
      {
        return this.manufacturer;
      }
      set
      {
        this.manufacturer = value;
      }
    }

    public string Product
    {
      get
      {
        return this.product;
      }
      set
      {
        this.product = value;
      }
    }

    public string SerialNumber
    {
      get
      {
        return this.serialNumber;
      }
      set
      {
        this.serialNumber = value;
      }
    }

    public string InstanceID
    {
      get
      {
        return this.instanceID;
      }
      set
      {
        this.instanceID = value;
      }
    }

    public USBPort Port
    {
      get
      {
        return this.port;
      }
      set
      {
        this.port = value;
      }
    }

    public USBController Controller
    {
      get
      {
        return this.controller;
      }
      set
      {
        this.controller = value;
      }
    }

    public USBHub()
    {
      // A new hub counts as a root hub unless told otherwise; GetHub clears this for child hubs,
      // which makes it the stop condition for GetController's climb.
      this.isRootHub = true;
      this.isBusPowered = false;
      this.portCount = 0;
      this.devicePath = "";
      this.deviceDesc = "";
      this.driverKey = "";
      this.manufacturer = "";
      this.product = "";
      this.serialNumber = "";
      this.instanceID = "";
      this.port = null;
      this.controller = null;
    }

    public IEnumerable<USBPort> GetPorts()
    {
      // Port numbers run from 1 to portCount inclusive, so a hub whose open failed keeps portCount
      // 0 and yields nothing. The iterator is lazy, so each enumeration queries every port again.
      for (int i = 1; i <= this.portCount; i++)
      {
        byte[] info = USB.ConnectionInfo(this.devicePath, i);
        // Ports whose connection query returns null are skipped rather than reported as empty.
        if (info != null)
          yield return new USBPort
          {
            PortNumber = i,
            Hub = this,
            Status = ((USB.ConnectionStatus) BitConverter.ToInt32(info, 31)).ToString(),
            Speed = ((USB.DeviceSpeed) info[23]).ToString(),
            IsHub = info[24] != 0,
            IsDeviceConnected = (USB.ConnectionStatus) info[31] == USB.ConnectionStatus.DeviceConnected
          };
      }
    }
  }

  [Serializable]
  public class USBPort
  {
    private int portNumber;
    private string status;
    private string speed;
    private bool isHub;
    private bool isDeviceConnected;
    private USBHub hub;

    public int PortNumber
    {
      get
      {
        return this.portNumber;
      }
      set
      {
        this.portNumber = value;
      }
    }

    public string Status
    {
      get
      {
        return this.status;
      }
      set
      {
        this.status = value;
      }
    }

    public string Speed
    {
      get
      {
        return this.speed;
      }
      set
      {
        this.speed = value;
      }
    }

    public bool IsHub
    {
      get
      {
        return this.isHub;
      }
      set
      {
        this.isHub = value;
      }
    }

    public bool IsDeviceConnected
    {
      get
      {
        return this.isDeviceConnected;
      }
      set
      {
        this.isDeviceConnected = value;
      }
    }

    public USBHub Hub
    {
      get
      {
        return this.hub;
      }
      set
      {
        this.hub = value;
      }
    }

    public USBPort()
    {
      this.portNumber = 0;
      this.status = "";
      this.speed = "";
      this.isHub = false;
      this.isDeviceConnected = false;
      this.hub = null;
    }

    protected USBController GetController(USBHub RootHub)
    {
      while (!RootHub.IsRootHub)
        RootHub = RootHub.Port.hub;
      return RootHub.Controller;
    }

    public USBHub GetHub()
    {
      // USB_NODE_CONNECTION_NAME: ULONG ConnectionIndex, ULONG ActualLength, WCHAR NodeName[].
      byte[] name = new byte[1024];
      // The buffer starts zeroed, so writing only the low byte fills ConnectionIndex. For port 3
      // the first four bytes are 03 00 00 00. A port number above 255 would keep only its low
      // byte.
      name[0] = (byte) this.portNumber;
      USBHub hub = new USBHub { IsRootHub = false, Port = this, Controller = this.GetController(this.hub) };
      // Offset 8 skips ConnectionIndex and ActualLength to reach the name. If the request fails,
      // the caller gets a hub that was never opened: its path is empty and its port count is 0, so
      // ListHub finds no ports on it.
      return USB.Ioctl(this.hub.DevicePath, USB.IOCTL_USB_GET_NODE_CONNECTION_NAME, name) ? USB.OpenHub(hub, USB.Str(name, 8)) : hub;
    }

    public USBDevice GetDevice()
    {
      // USB_NODE_CONNECTION_DRIVERKEY_NAME: ULONG ConnectionIndex, ULONG ActualLength, WCHAR DriverKeyName[].
      byte[] key = new byte[1024];
      key[0] = (byte) this.portNumber;
      byte[] info = USB.ConnectionInfo(this.hub.DevicePath, this.portNumber);
      // A device is produced only when both the connection info and the driver key name are
      // available; otherwise the caller gets null.
      if (info == null || !USB.Ioctl(this.hub.DevicePath, USB.IOCTL_USB_GET_NODE_CONNECTION_DRIVERKEY_NAME, key))
        return null;
      // The device descriptor starts at 4: idVendor at 12, idProduct at 14, iSerialNumber at 20.
      return new USBDevice
      {
        Port = this,
        VendorID = BitConverter.ToUInt16(info, 12),
        ProductID = BitConverter.ToUInt16(info, 14),
        Status = (USB.ConnectionStatus) info[31] == USB.ConnectionStatus.DeviceConnected,
        SerialNumber = USB.GetString(this.hub.DevicePath, this.portNumber, info[20]),
        InstanceID = USB.GetInstanceID(USB.Str(key, 8))
      };
    }
  }

  [Serializable]
  public class USBController
  {
    private int index;
    private string devicePath;
    private string deviceDesc;
    private string driverKey;

    public int Index
    {
      get
      {
        return this.index;
      }
      set
      {
        this.index = value;
      }
    }

    public string DevicePath
    {
      get
      {
        return this.devicePath;
      }
      set
      {
        this.devicePath = value;
      }
    }

    public string DeviceDesc
    {
      get
      {
        return this.deviceDesc;
      }
      set
      {
        this.deviceDesc = value;
      }
    }

    public string DriverKey
    {
      get
      {
        return this.driverKey;
      }
      set
      {
        this.driverKey = value;
      }
    }

    public USBController()
    {
      this.index = 0;
      this.devicePath = "";
      this.deviceDesc = "";
      this.driverKey = "";
    }

    public USBHub GetRootHub()
    {
      // USB_ROOT_HUB_NAME: ULONG ActualLength, WCHAR RootHubName[].
      byte[] name = new byte[1024];
      USBHub hub = new USBHub { Controller = this };
      // The root-hub name struct has only ActualLength before the name, so the name starts at
      // offset 4, not 8.
      return USB.Ioctl(this.devicePath, USB.IOCTL_USB_GET_ROOT_HUB_NAME, name) ? USB.OpenHub(hub, USB.Str(name, 4)) : hub;
    }
  }

  public partial class USB
  {
    private static ushort vendorId;
    public static List<USBDevice> GetConnectedDevices()
    {
      List<USBDevice> DevList = new List<USBDevice>();
      foreach (USBController controller in USB.GetHostControllers())
        USB.ListHub(controller.GetRootHub(), DevList);
      USB.AddMassStorageDetails(DevList);
      USB.AddCDCDetails(DevList);
      return DevList;
    }

    public static ushort Vid
    {
      get
      {
        return USB.vendorId;
      }
      set
      {
        USB.vendorId = value;
      }
    }

    private static void ListHub(USBHub Hub, List<USBDevice> DevList)
    {
      foreach (USBPort port in Hub.GetPorts())
      {
        if (port.IsHub)
          USB.ListHub(port.GetHub(), DevList);
        else if (port.IsDeviceConnected)
        {
          USBDevice device = port.GetDevice();
          // A device is kept only if it reports connected and either no filter is set (Vid 0 and
          // Pid empty) or its vendor equals Vid and its product is listed in Pid. With Vid 0x1234
          // and Pid {0x5678}, device 1234:5678 is kept and 1234:9999 is not. A nonzero Vid with an
          // empty Pid keeps nothing.
          if (device != null && device.Status && (USB.vendorId == 0 && USB.Pid.Count <= 0 || USB.vendorId == device.VendorID && USB.Pid.IndexOf(device.ProductID) > -1))
            DevList.Add(device);
        }
      }
    }

    private static bool FindDeviceByInstanceID(string InstanceID, List<USBDevice> DevList, ref USBDevice Device)
    {
      foreach (USBDevice device in DevList)
      {
        // Device is assigned before the test, so when no match is found it holds the last list
        // entry. If the list is empty, Device keeps the value the caller passed in.
        Device = device;
        if (device != null && device.InstanceID == InstanceID)
          return true;
      }
      return false;
    }

    /// <summary>
    /// A shared static filter used together with Vid in ListHub; changes affect every later call to
    /// GetConnectedDevices.
    /// </summary>
    public static List<ushort> Pid = new List<ushort>();
  }
}

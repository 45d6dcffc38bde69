using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace USBLib
{
  [Serializable]
  public class USBDevice
  {
    private ushort vendorID;
    private ushort productID;
    private string serialNumber;
    private string instanceID;
    private string comPort;
    private bool status;
    private USBPort port;
    [NonSerialized]
    private List<DriveInfo> disks;

    public ushort VendorID
    {
      get
      {
        return this.vendorID;
      }
      set
      {
        this.vendorID = value;
      }
    }

    public ushort ProductID
    {
      get
      {
        return this.productID;
      }
      set
      {
        this.productID = value;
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

    /// <summary>
    /// The COM port of a USB serial device; empty for a USB disk.
    /// </summary>
    public string ComPort
    {
      get
      {
        return this.comPort;
      }
      set
      {
        this.comPort = value;
      }
    }

    /// <summary>
    /// True when the device is connected and enumerated without error.
    /// </summary>
    public bool Status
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

    /// <summary>
    /// The device's drives on the PC that found it, so they are not exported with it (Mono cannot
    /// serialize a DriveInfo either); empty after deserialization.
    /// </summary>
    public List<DriveInfo> Disks
    {
      get
      {
        if (this.disks == null)
          this.disks = new List<DriveInfo>();
        return this.disks;
      }
    }

    public USBDevice()
    {
      this.vendorID = 0;
      this.productID = 0;
      this.serialNumber = "";
      this.instanceID = "";
      this.comPort = "";
      this.status = false;
      this.port = null;
    }

    /// <summary>
    /// Asks Windows to prepare the device for safe removal. errNum is the CR_ code of a failed
    /// call, or the PNP_VETO_TYPE when a program or driver refused; 0 on success.
    /// </summary>
    public bool Eject(out uint errNum)
    {
      uint devInst;
      int veto = 0;
      // A veto name buffer is passed so that Windows shows no message of its own.
      errNum = USB.CM_Locate_DevNode(out devInst, this.instanceID, 0);
      if (errNum == 0)
        errNum = USB.CM_Request_Device_Eject(devInst, out veto, new StringBuilder(260), 260, 0);
      if (errNum == 0)
        errNum = (uint) veto;
      return errNum == 0;
    }
  }
}

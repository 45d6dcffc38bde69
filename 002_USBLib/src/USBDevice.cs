using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace USBLib
{
  [Serializable]
  public class USBDevice
  {
    public ushort VendorID { get; set; }
    public ushort ProductID { get; set; }
    public string SerialNumber { get; set; } = "";
    public string InstanceID { get; set; } = "";
    /// <summary>
    /// The COM port of a USB serial device; empty for a USB disk.
    /// </summary>
    public string ComPort { get; set; } = "";
    /// <summary>
    /// True when the device is connected and enumerated without error.
    /// </summary>
    public bool Status { get; set; }
    public USBPort Port { get; set; }
    /// <summary>
    /// The device's drives on the PC that found it, so they are not exported with it (Mono cannot
    /// serialize a DriveInfo either); empty after deserialization.
    /// </summary>
    public List<DriveInfo> Disks => this.disks ?? (this.disks = new List<DriveInfo>());

    [NonSerialized]
    private List<DriveInfo> disks;

    /// <summary>
    /// Asks Windows to prepare the device for safe removal. errNum is the CR_ code of a failed
    /// call, or the PNP_VETO_TYPE when a program or driver refused; 0 on success.
    /// </summary>
    public bool Eject(out uint errNum)
    {
      int veto = 0;
      // A veto name buffer is passed so that Windows shows no message of its own.
      errNum = USB.CM_Locate_DevNode(out uint devInst, this.InstanceID, 0);
      if (errNum == 0)
        errNum = USB.CM_Request_Device_Eject(devInst, out veto, new StringBuilder(260), 260, 0);
      if (errNum == 0)
        errNum = (uint) veto;
      return errNum == 0;
    }
  }
}

// Stand-in for Cypress's CyUSB library (not served by any registry), not that library: the device
// list and the HID device of the simulated unit's bootloader (Prowler.SimulatedUnit). Only the
// members the program calls are here.
using System;
using Prowler;

namespace CyUSB
{
    public static class CyConst
    {
        public const byte DEVICES_HID = 0x04;
    }

    public class CyHidReport
    {
        public byte ID;
        public int RptByteLen = SimulatedUnit.ReportLength;
        public byte[] DataBuf = new byte[SimulatedUnit.ReportLength];
    }

    public class CyHidDevice
    {
        public CyHidReport Inputs = new CyHidReport();
        public CyHidReport Outputs = new CyHidReport();
        public CyHidReport Features = new CyHidReport();

        public bool ReadInput()
        {
            byte[] report = SimulatedUnit.BootloaderRead();
            if (report != null) Array.Copy(report, Inputs.DataBuf, Inputs.DataBuf.Length);
            return report != null;
        }

        public bool WriteOutput()
        {
            return SimulatedUnit.BootloaderWrite(Outputs.DataBuf);
        }
    }

    /// <summary>
    /// The attached devices. DeviceAttached and DeviceRemoved are raised on the thread that made
    /// the list (the UI thread) when the unit is plugged in or out, or enters or leaves its
    /// bootloader.
    /// </summary>
    public class USBDeviceList : IDisposable
    {
        public event EventHandler DeviceAttached;
        public event EventHandler DeviceRemoved;

        readonly System.Windows.Forms.Timer poll = new System.Windows.Forms.Timer();
        bool hid = SimulatedUnit.HidPresent, bootloader = SimulatedUnit.BootloaderPresent;

        public USBDeviceList(byte deviceMask)
        {
            poll.Interval = 200;
            poll.Tick += delegate
            {
                bool hidNow = SimulatedUnit.HidPresent, bootloaderNow = SimulatedUnit.BootloaderPresent;
                bool removed = (hid && !hidNow) || (bootloader && !bootloaderNow);
                bool attached = (!hid && hidNow) || (!bootloader && bootloaderNow);
                hid = hidNow;
                bootloader = bootloaderNow;
                if (removed && DeviceRemoved != null) DeviceRemoved(this, EventArgs.Empty);
                if (attached && DeviceAttached != null) DeviceAttached(this, EventArgs.Empty);
            };
            poll.Start();
        }

        public CyHidDevice this[int vendorID, int productID]
        {
            get
            {
                bool found = vendorID == SimulatedUnit.VendorID && productID == SimulatedUnit.BootloaderProductID && SimulatedUnit.BootloaderPresent;
                return found ? new CyHidDevice() : null;
            }
        }

        public void Dispose()
        {
            poll.Dispose();
        }
    }
}

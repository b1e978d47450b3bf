// Stand-in for the generic HID access code the program used (Windows HID and file APIs), not that
// code: it finds and talks to the simulated unit (Prowler.SimulatedUnit) instead of a USB device.
using Microsoft.Win32.SafeHandles;
using System;
using Prowler;

namespace Hid
{
    public struct HIDP_CAPS
    {
        public short InputReportByteLength;
        public short OutputReportByteLength;
    }

    public static class MyHids
    {
        public static HIDP_CAPS Capabilities;

        /// <summary>The device path of the HID device with these IDs, or null when none is attached.</summary>
        public static string FindDevice(int vendorID, int productID)
        {
            bool found = SimulatedUnit.HidPresent && vendorID == SimulatedUnit.VendorID && productID == SimulatedUnit.ProductID;
            return found ? string.Format(@"\\?\hid#vid_{0:x4}&pid_{1:x4}", vendorID, productID) : null;
        }

        /// <summary>Opens the device and reads its report lengths into Capabilities.</summary>
        public static SafeFileHandle Open(string devicePathName)
        {
            if (devicePathName == null || !SimulatedUnit.HidPresent) return new SafeFileHandle(new IntPtr(-1), false);
            Capabilities.InputReportByteLength = SimulatedUnit.ReportLength;
            Capabilities.OutputReportByteLength = SimulatedUnit.ReportLength;
            return new SafeFileHandle(new IntPtr(SimulatedUnit.VendorID), false);
        }
    }

    public class InputReportViaInterruptTransfer
    {
        /// <summary>
        /// Reads one input report. When the device is gone, myDeviceDetected is cleared; when it
        /// has nothing to send, the read times out with success false.
        /// </summary>
        public void Read(SafeFileHandle hidHandle, SafeFileHandle readHandle, SafeFileHandle writeHandle, ref bool myDeviceDetected, ref byte[] inputReportBuffer, ref bool success)
        {
            byte[] report = readHandle == null || readHandle.IsInvalid ? null : SimulatedUnit.Read();
            success = report != null;
            if (success) Array.Copy(report, inputReportBuffer, Math.Min(report.Length, inputReportBuffer.Length));
            else if (!SimulatedUnit.HidPresent) myDeviceDetected = false;
        }
    }

    public class OutputReportViaInterruptTransfer
    {
        public bool Write(ref byte[] outputReportBuffer, SafeFileHandle writeHandle)
        {
            return writeHandle != null && !writeHandle.IsInvalid && SimulatedUnit.Write(outputReportBuffer);
        }
    }
}

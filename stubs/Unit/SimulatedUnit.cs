// Stand-in: a simulated handheld unit, not the real device. Its storage is a results file named by
// the environment variable NETPROWLER_UNIT (the directory, then the network lists, as the program
// saves them); the unit is plugged in while that file exists. NETPROWLER_UNIT_TYPE is its hardware
// type, C (default) or E. Its HID side answers the program's commands; command 0x02 takes it into
// its bootloader (see SimulatedBootloader.cs) until the bootloader is told to leave.
using System;
using System.Collections.Generic;
using System.IO;

namespace Prowler
{
    public static partial class SimulatedUnit
    {
        public const int VendorID = 10198;
        public const int ProductID = 3;
        public const int BootloaderProductID = 4;
        public const int ReportLength = 65;
        const int Packet = 64;
        const int DirectorySize = 256 * 96;
        const int ListSlotSize = 108 * Packet;
        const int ListAreaSize = 20 * 256 * 28;

        static readonly object gate = new object();
        static readonly Queue<byte[]> replies = new Queue<byte[]>();
        static byte[] writing;
        static int writeOffset, writeRemaining;

        public static string StoragePath
        {
            get { return Environment.GetEnvironmentVariable("NETPROWLER_UNIT"); }
        }

        public static char HardwareType
        {
            get { return Environment.GetEnvironmentVariable("NETPROWLER_UNIT_TYPE") == "E" ? 'E' : 'C'; }
        }

        public static bool PluggedIn
        {
            get { return !string.IsNullOrEmpty(StoragePath) && File.Exists(StoragePath); }
        }

        /// <summary>The unit as a HID device: plugged in and not in its bootloader.</summary>
        public static bool HidPresent
        {
            get { return PluggedIn && !InBootloader; }
        }

        /// <summary>
        /// Takes one output report (the report ID, then the payload). A command starts a transfer;
        /// while a write transfer is open, each report carries its next 64 bytes.
        /// </summary>
        public static bool Write(byte[] report)
        {
            lock (gate)
            {
                if (!HidPresent) return false;
                byte[] payload = new byte[Packet];
                Array.Copy(report, 1, payload, 0, Math.Min(Packet, report.Length - 1));
                if (writeRemaining > 0)
                {
                    int count = Math.Min(Packet, writeRemaining);
                    Array.Copy(payload, 0, writing, writeOffset, count);
                    writeOffset += count;
                    writeRemaining -= count;
                    // What was written is kept once the transfer is complete.
                    if (writeRemaining == 0) File.WriteAllBytes(StoragePath, writing);
                    return true;
                }
                byte[] storage = Load();
                int argument = (payload[1] << 8) | payload[2];
                switch (payload[0])
                {
                    case 0x01: // write directory: argument is its length in bytes
                        writing = storage;
                        writeOffset = 0;
                        writeRemaining = Math.Min(argument, DirectorySize);
                        break;
                    case 0x02: // enter the bootloader
                        replies.Clear();
                        EnterBootloader();
                        break;
                    case 0x03: // read directory
                        QueueReplies(storage, 0, Math.Min(argument, DirectorySize));
                        break;
                    case 0x04: // write list n
                        writing = storage;
                        writeOffset = DirectorySize + argument * ListSlotSize;
                        writeRemaining = argument < 20 ? ListSlotSize : 0;
                        break;
                    case 0x05: // read list n
                        if (argument < 20) QueueReplies(storage, DirectorySize + argument * ListSlotSize, ListSlotSize);
                        break;
                    case 0x06: // hardware type
                        byte[] reply = new byte[ReportLength];
                        reply[1] = 0xAA;
                        reply[2] = (byte)(HardwareType == 'E' ? 0x03 : 0x02);
                        replies.Enqueue(reply);
                        break;
                }
                return true;
            }
        }

        /// <summary>
        /// Gives the next input report (the report ID 0, then 64 bytes), or null when the unit has
        /// nothing to send.
        /// </summary>
        public static byte[] Read()
        {
            lock (gate)
            {
                if (!HidPresent || replies.Count == 0) return null;
                return replies.Dequeue();
            }
        }

        static void QueueReplies(byte[] storage, int offset, int length)
        {
            for (int done = 0; done < length; done += Packet)
            {
                byte[] reply = new byte[ReportLength];
                Array.Copy(storage, offset + done, reply, 1, Math.Min(Packet, length - done));
                replies.Enqueue(reply);
            }
        }

        /// <summary>An empty or short file reads as an empty unit.</summary>
        static byte[] Load()
        {
            byte[] storage = new byte[DirectorySize + ListAreaSize];
            byte[] held = File.ReadAllBytes(StoragePath);
            Array.Copy(held, storage, Math.Min(held.Length, storage.Length));
            return storage;
        }
    }
}

// Stand-in: the bootloader of the simulated unit (SimulatedUnit.cs), not the real device's. Packets
// are framed as 0x01, command, length (2 bytes, low first), data, checksum (2 bytes: the two's
// complement of the sum of the bytes before it), 0x17. Its silicon ID comes from the hardware type:
// C 0x2E0F0069, E 0x2E0E0069. It keeps every row it is sent (flash array 0, rows 0 to 511) and, on
// leaving, writes them in the .cyacd row form under a header line to NETPROWLER_UNIT + ".cyacd".
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Prowler
{
    public static partial class SimulatedUnit
    {
        const byte StatusSuccess = 0x00, StatusCommand = 0x05, StatusChecksum = 0x08, StatusRow = 0x0A;
        const int FlashRows = 512;

        static readonly SortedDictionary<int, byte[]> flash = new SortedDictionary<int, byte[]>();
        static readonly List<byte> rowData = new List<byte>();
        static byte[] response;

        static string bootloaderOf; // the storage file of the unit that is in its bootloader

        public static bool InBootloader
        {
            get { return bootloaderOf != null && bootloaderOf == StoragePath; }
        }

        public static bool BootloaderPresent
        {
            get { return PluggedIn && InBootloader; }
        }

        public static uint SiliconID
        {
            get { return HardwareType == 'E' ? 0x2E0E0069u : 0x2E0F0069u; }
        }

        public static string FirmwarePath
        {
            get { return StoragePath + ".cyacd"; }
        }

        static void EnterBootloader()
        {
            bootloaderOf = StoragePath;
            flash.Clear();
            rowData.Clear();
            response = null;
        }

        /// <summary>Takes one output report of the bootloader: the report ID, then a packet.</summary>
        public static bool BootloaderWrite(byte[] report)
        {
            lock (gate)
            {
                if (!BootloaderPresent) return false;
                int length = report[3] | (report[4] << 8);
                if (report[1] != 0x01 || 8 + length > report.Length || report[7 + length] != 0x17) return Answer(StatusCommand);
                ushort sum = (ushort)(report[5 + length] | (report[6 + length] << 8));
                if (sum != Checksum(report, 1, 4 + length)) return Answer(StatusChecksum);
                byte[] data = new byte[length];
                Array.Copy(report, 5, data, 0, length);
                switch (report[2])
                {
                    case 0x38: // enter bootloader: silicon ID (low byte first), revision, bootloader version
                        byte[] id = BitConverter.GetBytes(SiliconID);
                        return Answer(StatusSuccess, id[0], id[1], id[2], id[3], 0x00, 0x01, 0x00, 0x01);
                    case 0x37: // send data: the first part of a row
                        rowData.AddRange(data);
                        return Answer(StatusSuccess);
                    case 0x39: // program row: array, row, then the rest of the row
                        rowData.AddRange(data.Skip(3));
                        byte[] row = rowData.ToArray();
                        rowData.Clear();
                        if (length < 3 || data[0] != 0 || (data[1] | (data[2] << 8)) >= FlashRows) return Answer(StatusRow);
                        flash[(data[1] | (data[2] << 8))] = row;
                        return Answer(StatusSuccess);
                    case 0x3A: // verify row: answers the row checksum of what it holds
                        int number = data[1] | (data[2] << 8);
                        if (length < 3 || data[0] != 0 || !flash.ContainsKey(number)) return Answer(StatusRow);
                        return Answer(StatusSuccess, RowChecksum(number, flash[number]));
                    case 0x3B: // exit bootloader: keeps the rows and comes back as the normal unit
                        File.WriteAllLines(FirmwarePath, new[] { SiliconID.ToString("X8") + "0000" }.Concat(
                            flash.Select(r => ":00" + r.Key.ToString("X4") + r.Value.Length.ToString("X4") +
                                BitConverter.ToString(r.Value).Replace("-", "") + RowChecksum(r.Key, r.Value).ToString("X2"))));
                        bootloaderOf = null;
                        return true;
                    default:
                        return Answer(StatusCommand);
                }
            }
        }

        /// <summary>Gives the answer to the last packet (the report ID, then a packet), or null.</summary>
        public static byte[] BootloaderRead()
        {
            lock (gate)
            {
                byte[] answer = BootloaderPresent ? response : null;
                response = null;
                return answer;
            }
        }

        static bool Answer(byte status, params byte[] data)
        {
            response = new byte[ReportLength];
            response[1] = 0x01;
            response[2] = status;
            response[3] = (byte)data.Length;
            data.CopyTo(response, 5);
            ushort sum = Checksum(response, 1, 4 + data.Length);
            response[5 + data.Length] = (byte)sum;
            response[6 + data.Length] = (byte)(sum >> 8);
            response[7 + data.Length] = 0x17;
            return true;
        }

        static ushort Checksum(byte[] bytes, int offset, int count)
        {
            int sum = 0;
            for (int i = offset; i < offset + count; i++) sum += bytes[i];
            return (ushort)(1 + ~sum);
        }

        /// <summary>The .cyacd row checksum: array 0, row number, length and data.</summary>
        static byte RowChecksum(int number, byte[] row)
        {
            int sum = (number >> 8) + (number & 0xFF) + (row.Length >> 8) + (row.Length & 0xFF) + row.Sum(b => b);
            return (byte)(1 + ~sum);
        }
    }
}

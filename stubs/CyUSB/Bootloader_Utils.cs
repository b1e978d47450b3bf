// Stand-in for Cypress's bootloader host library (not served by any registry), written from the
// program's calls, not from that library. CyBtldr_Program reads a .cyacd file (a header line of
// silicon ID, silicon revision and checksum type in hex, then rows ":" array ID, row number, data
// length, data, checksum) and programs it through the connection the program hands in, in packets
// of 0x01, command, length, data, checksum (the two's complement of their sum), 0x17.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;

namespace CyUSB
{
    /// <summary>Numbered as the real library numbers them.</summary>
    public enum ReturnCodes
    {
        CYRET_SUCCESS = 0x00,
        CYRET_ERR_FILE = 0x01,
        CYRET_ERR_EOF = 0x02,
        CYRET_ERR_LENGTH = 0x03,
        CYRET_ERR_DATA = 0x04,
        CYRET_ERR_DEVICE = 0x06,
        CYRET_ERR_CHECKSUM = 0x08,
        CYRET_ERR_ROW = 0x0A,
        CYRET_ERR_COMM_MASK = 0x2000,
        CYRET_ERR_BTLDR_MASK = 0x4000,
    }

    public static class Bootloader_Utils
    {
        public delegate int OpenConnection_Delegate();
        public delegate int CloseConnection_Delegate();
        public delegate int ReadData_Delegate(IntPtr buffer, int size);
        public delegate int WriteData_Delegate(IntPtr buffer, int size);
        public delegate void CyBtldr_ProgressUpdate(byte arrayID, ushort rowNum);

        public struct CyBtldr_CommunicationsData
        {
            public OpenConnection_Delegate OpenConnection;
            public CloseConnection_Delegate CloseConnection;
            public ReadData_Delegate ReadData;
            public WriteData_Delegate WriteData;
            public uint MaxTransferSize;
        }

        const byte EnterBootloader = 0x38, SendData = 0x37, ProgramRow = 0x39, VerifyRow = 0x3A, ExitBootloader = 0x3B;

        /// <summary>
        /// Checks the whole file, enters the bootloader (the silicon ID and revision must be the
        /// file's), programs and verifies each row, calling progress once a row, and leaves the
        /// bootloader. Returns a ReturnCodes value; a failed read or write is 0x2000 with the
        /// connection's error in the low bits.
        /// </summary>
        public static int CyBtldr_Program(string file, ref CyBtldr_CommunicationsData comm, CyBtldr_ProgressUpdate progress)
        {
            if (!File.Exists(file)) return (int)ReturnCodes.CYRET_ERR_FILE;
            string[] lines = File.ReadAllLines(file).Where(l => l.Trim().Length > 0).ToArray();
            if (lines.Length == 0) return (int)ReturnCodes.CYRET_ERR_EOF;
            byte[] header = FromHex(lines[0].Trim());
            if (header == null || header.Length != 6) return (int)ReturnCodes.CYRET_ERR_LENGTH;
            var rows = new List<byte[]>();
            foreach (string line in lines.Skip(1))
            {
                byte[] row = line.Trim().StartsWith(":") ? FromHex(line.Trim().Substring(1)) : null;
                if (row == null) return (int)ReturnCodes.CYRET_ERR_DATA;
                if (row.Length < 6 || row.Length != 6 + ((row[3] << 8) | row[4])) return (int)ReturnCodes.CYRET_ERR_LENGTH;
                if ((byte)row.Sum(b => b) != 0) return (int)ReturnCodes.CYRET_ERR_CHECKSUM;
                rows.Add(row);
            }

            int err = comm.OpenConnection();
            if (err != 0) return (int)ReturnCodes.CYRET_ERR_COMM_MASK | err;
            byte[] reply;
            int status = Transfer(comm, EnterBootloader, new byte[0], out reply);
            if (status == 0 && (reply.Length < 5 || !reply.Take(4).Reverse().Concat(reply.Skip(4).Take(1)).SequenceEqual(header.Take(5))))
                status = (int)ReturnCodes.CYRET_ERR_DEVICE;
            int chunk = (int)comm.MaxTransferSize - 7;
            foreach (byte[] row in rows)
            {
                if (status != 0) break;
                byte[] data = row.Skip(5).Take(row.Length - 6).ToArray();
                byte[] place = { row[0], row[2], row[1] }; // array ID, then the row number low byte first
                int sent = 0;
                for (; status == 0 && data.Length - sent > chunk - 3; sent += chunk)
                    status = Transfer(comm, SendData, data.Skip(sent).Take(chunk).ToArray(), out reply);
                if (status == 0)
                    status = Transfer(comm, ProgramRow, place.Concat(data.Skip(sent)).ToArray(), out reply);
                if (status == 0)
                    status = Transfer(comm, VerifyRow, place, out reply);
                // The unit answers the row checksum of what it holds; it must be the file's.
                if ((status & (int)ReturnCodes.CYRET_ERR_BTLDR_MASK) != 0 || (status == 0 && (reply.Length < 1 || reply[0] != row[row.Length - 1])))
                    status = (int)ReturnCodes.CYRET_ERR_ROW;
                if (status == 0) progress(row[0], (ushort)((row[1] << 8) | row[2]));
            }
            if ((status & (int)ReturnCodes.CYRET_ERR_COMM_MASK) == 0)
                Transfer(comm, ExitBootloader, new byte[0], out reply);
            comm.CloseConnection();
            return status;
        }

        /// <summary>
        /// Sends one packet and, but for the exit command, reads the answer's data. A status other
        /// than success comes back as 0x4000 with the unit's status in the low bits.
        /// </summary>
        static int Transfer(CyBtldr_CommunicationsData comm, byte command, byte[] data, out byte[] reply)
        {
            reply = new byte[0];
            byte[] packet = new byte[] { 0x01, command, (byte)data.Length, (byte)(data.Length >> 8) }.Concat(data).ToArray();
            ushort sum = Checksum(packet);
            packet = packet.Concat(new byte[] { (byte)sum, (byte)(sum >> 8), 0x17 }).ToArray();
            IntPtr buffer = Marshal.AllocHGlobal((int)comm.MaxTransferSize);
            try
            {
                Marshal.Copy(packet, 0, buffer, packet.Length);
                int err = comm.WriteData(buffer, packet.Length);
                if (err == 0 && command != ExitBootloader) err = comm.ReadData(buffer, (int)comm.MaxTransferSize);
                if (err != 0) return (int)ReturnCodes.CYRET_ERR_COMM_MASK | err;
                if (command == ExitBootloader) return 0;
                byte[] answer = new byte[comm.MaxTransferSize];
                Marshal.Copy(buffer, answer, 0, answer.Length);
                int length = answer[2] | (answer[3] << 8);
                if (answer[0] != 0x01 || 7 + length > answer.Length || answer[6 + length] != 0x17 ||
                    (answer[4 + length] | (answer[5 + length] << 8)) != Checksum(answer.Take(4 + length).ToArray()))
                    return (int)ReturnCodes.CYRET_ERR_DATA;
                reply = answer.Skip(4).Take(length).ToArray();
                return answer[1] == 0 ? 0 : (int)ReturnCodes.CYRET_ERR_BTLDR_MASK | answer[1];
            }
            finally
            {
                Marshal.FreeHGlobal(buffer);
            }
        }

        static ushort Checksum(byte[] bytes)
        {
            return (ushort)(1 + ~bytes.Sum(b => (int)b));
        }

        static byte[] FromHex(string hex)
        {
            if (hex.Length % 2 != 0 || !hex.All(Uri.IsHexDigit)) return null;
            return Enumerable.Range(0, hex.Length / 2).Select(i => Convert.ToByte(hex.Substring(2 * i, 2), 16)).ToArray();
        }
    }
}

using System;
using System.Runtime.InteropServices;

namespace NetProwler
{
    /// <summary>
    /// One directory slot of the unit: FILE_SIZE (96) bytes, as OnPacket reads it from
    /// programBuffer. The slot holds a test when valid is 0x5555AAAE.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Ansi)]
    public struct file_type
    {
        public UInt32 valid;
        public UInt16 File_Number;
        public UInt16 mode;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
        public string File_Name;
        public float pair1_length;
        public float pair2_length;
        public float pair3_length;
        public float pair4_length;
        public float NVP;
        public float Enet_volts_min;
        public float Enet_volts_high;
        public float Enet_volts_Amps;
        public UInt16 Port_Status_capability;
        public UInt16 Port_Status_link;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 9)]
        public byte[] x_val;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 9)]
        public byte[] Split_wire;
        public byte pair_short;
        public byte ID_found;
    }
}

using System.Runtime.InteropServices;

namespace NetProwler
{
    /// <summary>
    /// One device of a network discovery list: LIST_ENTRY_SIZE (28) bytes, as OnPacket1 reads it
    /// from ListBuffer. An entry whose address is 0.0.0.0 is empty.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Ansi)]
    public struct PingInfoListType
    {
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
        public byte[] ipaddr;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 6)]
        public byte[] macaddr;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 18)]
        public string Name;
    }
}

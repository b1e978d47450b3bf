namespace NetProwler
{
    /// <summary>
    /// Commands the network tester sends to the program on the control socket, numbered as the
    /// packet-type constants in MainForm. The last four are ignored by OnDataReceived.
    /// </summary>
    public enum ProwlerDefines : byte
    {
        CMD_QUERY_POT = 0,
        CMD_MANUAL_THRPUT_START = 3,
        CMD_MANUAL_THRPUT_INFO = 5,
        CMD_MANUAL_THRPUT_BEGIN = 7,
        CMD_MANUAL_THRPUT_END = 9,
        CMD_WIFI_READY_FOR_THRPUT_INFO = 13,
        CMD_THRPUT_INFO_RECEIVED = 14,
        CMD_THRPUT_PKT_RECEIVED = 15,
        CMD_THRPUT_END_RECEIVED = 16,
    }
}

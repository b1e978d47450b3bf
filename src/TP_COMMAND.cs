namespace NetProwler
{
    /// <summary>
    /// Commands the program sends to the network tester on the control socket, numbered as the
    /// packet-type constants in MainForm.
    /// </summary>
    public enum TP_COMMAND : byte
    {
        CMD_Start = 2,
        CMD_Stop = 4,
        CMD_Result_Ack = 6,
        CMD_Start_Ack = 8,
        CMD_Stop_Ack = 10,
        CMD_WIFI_CONFIG_SEND = 11,
        CMD_Abort = 12,
    }
}

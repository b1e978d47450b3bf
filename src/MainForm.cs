/*
 * Holds the state and setup of the main window: the constants and buffers used to decode test
 * results read from the unit, the geometry, pens and fonts used to draw the unit screen, the state
 * of a socket throughput test, and the state of a firmware update over USB HID. The constructor
 * builds the controls first, sizes the buffers and screen rectangles, applies the saved language
 * and last firmware file, then starts watching HID devices and queries the unit if it is found.
 * OpenConnection, CloseConnection, ReadData and WriteData return the integer codes below and pass
 * raw blocks to and from the bootloader HID device held in BootloaderHIDDevice. ProgressUpdate
 * advances the firmware progress bar by one step per call, with the step size set when a .cyacd
 * file is counted.
 */
using System;
using System.IO;
using System.Threading;
using System.Runtime.InteropServices;
using System.Security.Permissions;
using System.Windows.Forms;
using System.ComponentModel;
using System.Net.Sockets;
using System.Resources;

using Microsoft.Win32.SafeHandles;
using CyUSB;

using iTextSharp.text;
using iTextSharp.text.pdf;

namespace NetProwler
{
    #region MainForm Class

    public partial class MainForm : System.Windows.Forms.Form
    {
        // Bootloader return codes
        internal const int ERR_SUCCESS = 0x00;
        /// <summary>
        /// Each nonzero code names the step that failed. ReadData and WriteData return ERR_READ and
        /// ERR_WRITE when GetBootloaderHidDevice finds no device, not ERR_OPEN, so a missing device
        /// shows up as the code of the operation that was attempted.
        /// </summary>
        internal const int ERR_OPEN = 0x01;
        internal const int ERR_CLOSE = 0x02;
        internal const int ERR_READ = 0x03;
        internal const int ERR_WRITE = 0x04;
        //for Throughput feature
        private System.IO.FileStream Disk_file_data = null;
        /// <summary>
        /// One-byte message type codes for the throughput exchange, numbered 0 to 12 with no gaps
        /// and no duplicates. The value is the first byte of a packet, as TX_LED_PKT shows, so both
        /// ends must use the same numbers. Renumbering any of them breaks the exchange.
        /// </summary>
        private const byte TX_POT_CTRL = 0;
        private const byte RX_LED_CTRL = 1;
        private const byte RX_THRU_START = 2;
        private const byte RX_THRU_START_ACK = 3;
        private const byte TX_THRU_STOP_PKT_TYPE = 4;
        private const byte RX_THRU_INFO = 5;
        private const byte TX_THRU_INFO_ACK_PKT_TYPE = 6;
        private const byte TX_THRU_START = 7;
        private const byte TX_THRU_START_ACK_PKT_TYPE = 8;
        private const byte TX_THRU_STOP = 9;
        private const byte TX_THRU_STOP_ACK_PKT_TYPE = 10;
        private const byte CONFG_PKT_TYPE = 11;
        private const byte TX_THRU_ABORT_PKT_TYPE = 12;
       
        /// <summary>
        /// Marking a field volatile makes each read see the latest write from any thread. This
        /// matters for the flags and counters here, because BackgroundWorker instances run their
        /// work on other threads.
        /// </summary>
        public volatile bool isAbort = false;
        /// <summary>
        /// Sets the size of RX_PKT and the starting value of packetSize, so a receive buffer and
        /// the expected packet length agree until a different size arrives.
        /// </summary>
        private const int PKT_SIZE = 1400;
        /// <summary>
        /// 1024 * 1024 = 1048576 bytes.
        /// </summary>
        private const int ONE_MB = 1024 * 1024;
        /// <summary>
        /// Both defaults are strings because the constructor puts them straight into the delay and
        /// dataSize text boxes. Delay and totalDataSize convert the same strings, so each field
        /// starts equal to its box: 4 and 2048.
        /// </summary>
        private const string DEFAULT_UDP_DELAY_MILLISECOND = "4";
        private const string DEFAULT_DATA_SIZE_KB = "2048";
        public volatile int Delay = Convert.ToInt32(DEFAULT_UDP_DELAY_MILLISECOND);
        public string dstIp;
        public StreamReader rxData;
        public StreamWriter txData;
        private volatile bool throughput;
        private volatile short potMonitor = 0;
        /// <summary>
        /// Values for transport_type. It starts at UDP, which matches the constructor checking the
        /// udp radio button.
        /// </summary>
        private const byte UDP = 0;
        private const byte TCP = 1;
        public const string ABORT = "Abort";
        public const string START = "Start";
        public byte[] data;
        public volatile int pktCount;
        public volatile int Transfer_size;
        public long startTime;
        private IAsyncResult m_result;
        public AsyncCallback m_pfnCallBack;
        public Socket m_clientSocket;
        private IAsyncResult dataSock_result;
        public AsyncCallback dataSock_pfnCallBack;
        public Socket dataSock;
        private IAsyncResult serverSocket_result;
        public AsyncCallback serverSocket_pfnCallBack;
        public Socket serverSocket;
        /// <summary>
        /// Allocated once at PKT_SIZE (1400 bytes) and reused for every receive, so its contents
        /// are overwritten by each new packet.
        /// </summary>
        public byte[] RX_PKT = new byte[PKT_SIZE];
        /// <summary>
        /// The tester's packet size, from its CMD_MANUAL_THRPUT_START; PKT_SIZE until then.
        /// </summary>
        public int packetSize = PKT_SIZE;
        public volatile int Packet_count;
        public int totalDataSize = Convert.ToInt32(DEFAULT_DATA_SIZE_KB);
        private byte transport_type = UDP;
        private bool connectStatus = false;
        /// <summary>
        /// Two signed bytes. Element 0 is the RX_LED_CTRL type code (1) and element 1 starts at 0.
        /// Because the array is a field, a value stored in element 1 stays until it is changed
        /// again.
        /// </summary>
        private sbyte[] TX_LED_PKT = { (sbyte)RX_LED_CTRL, 0 };
        //for Firmware Update Code
        public CyHidDevice BootloaderHIDDevice;
        private Bootloader_Utils.CyBtldr_CommunicationsData comm_data;
        /// <summary>
        /// Created in the constructor for HID-class devices. Its DeviceAttached and DeviceRemoved
        /// events are wired to this form's handlers.
        /// </summary>
        private USBDeviceList usbHIDDevices;
        /// <summary>
        /// 0x27D6. The unit is product 3 in normal mode and product 4 in its bootloader.
        /// </summary>
        private Int32 myVendorID = 10198;
        /// <summary>
        /// Empty until the constructor reads the saved setting. When that file no longer exists,
        /// the path is still kept here but Cyacd_found stays false.
        /// </summary>
        private string Chosen_File_Cyacd = "";
        private bool Waiting_for_bootloader = false;
        private bool Cyacd_found = false;
        /// <summary>
        /// Number of flash rows in the chosen .cyacd file: its line count minus the header line. It
        /// stays 0 when no file is found.
        /// </summary>
        private System.Int32 lines = 0;

        /// <summary>
        /// Percentage accumulated by ProgressUpdate. It is a double so fractional steps add up, and
        /// it is truncated to an int only when the bar is set. With a step of 0.3, three calls
        /// reach 0.9, yet the bar still shows 0.
        /// </summary>
        private System.Double progressBarProgress = 0.0d;
        /// <summary>
        /// Computed as 100 / lines. A file of 201 lines gives 200 rows and a step of 0.5, so 200
        /// calls to ProgressUpdate bring the bar to 100.
        /// </summary>
        private System.Double progressBarStepSize;
        private System.Windows.Forms.Timer m_checkDevicesTimer = null;
        #region PING Declares
        // Ping data
        private bool hardware_type_C;
        private bool hardware_type_E;
        private UInt16 Ping_List_number;
        private UInt16 Number_of_Pings;
        private byte pair_short;

        private string DisplayString1;
        private string DisplayString2;
        private string DisplayString3;
     
        #endregion PING Declares

        #region FILE DEFINES
        // FILE data given in firmware map WCE Command Language Map
        private const UInt16 MAX_FILES = 256;
        private const UInt16 FILE_SIZE = 96;
        private const UInt16 MAX_LISTS = 20;
        private const UInt16 LIST_ENTRY_SIZE = 28;
        /// <summary>
        /// 256 entries * 28 bytes = 7168 bytes per list. This fits in a UInt16, and with MAX_LISTS
        /// = 20 the ListBuffer holds 143360 bytes.
        /// </summary>
        private const UInt16 LIST_SIZE = (MAX_FILES * LIST_ENTRY_SIZE);

        private UInt16 Number_of_files;
        /// <summary>
        /// Starts at the fixed record size of 96 bytes.
        /// </summary>
        private UInt16 File_size = FILE_SIZE;
        /// <summary>
        /// One slot for each of the MAX_FILES possible test records.
        /// </summary>
        private UInt16[] File_Numbers = new UInt16[MAX_FILES];

        // The test shown, as restore_file_data decodes it
        private byte[] x_val = new byte[9];
        private byte[] Split_wire = new byte[9];
        private float pair1_length;
        private float pair2_length;
        private float pair3_length;
        private float pair4_length;
        private float RJ45_NVP;
        private float Coax_NVP;
        private byte ID_found;
        private bool Pair_order;
        private bool Wire_Type;
        private bool Wshort;
        private bool Voice_mode;
        private bool vshort;
        private bool meters;

        private byte cable_mode_display;
        private byte coax_mode_display;
        private byte enet_mode_display;

        private UInt16 Data_modes;

        private byte PoE_mode;

        private bool crossover;
        private bool PoE_Plus;

        private byte remote_error;
        private byte cable_error;

        private bool coax_mode;
        private bool remote_found;

        private UInt16 FastLink_Register;
        private UInt16 Port_Status_capability;
        private UInt16 Port_Status_link;

        private double Enet_volts_min;
        private double Enet_volts_high;
        private double Enet_volts_Amps;
        #endregion FILE DEFINES

        #region LIST DEFINES
        /// <summary>
        /// Single-bit masks, one per pair. Because each uses its own bit, several can be set in one
        /// byte and tested with &amp;. For example, 0x05 sets SHORT1 and SHORT3.
        /// </summary>
        private const byte SHORT1 =  0x01;
        private const byte SHORT2 =  0x02;
        private const byte SHORT3 =  0x04;
        private const byte SHORT4 =  0x08;

        /// <summary>
        /// Bit masks within one 16-bit port status word, combined and tested with &amp; and |. For
        /// example, 0x0620 is PORT_STAT_SPEED_100MBIT | PORT_STAT_FULL_DUPLEX |
        /// PORT_STATUS_LINK_GOOD, meaning a good 100BTx full-duplex link. Bits 0x4000 and 0x0100
        /// have no name here.
        /// </summary>
        private const UInt16 PORT_HP_MDIX =             0x8000;    /* used to force port to MDIX crossover      */
        private const UInt16 PORT_REVERSED_POLARITY =   0x2000;    /* 1=port has reversed polarity              */
        private const UInt16 PORT_RX_FLOW_CTRL =        0x1000;    /* 1=enable receive flow control             */
        private const UInt16 PORT_TX_FLOW_CTRL =        0x0800;    /* 1=enable transmit flow control            */
        private const UInt16 PORT_STAT_SPEED_100MBIT =  0x0400;    /* 1=100BTx, 0=10BT                          */
        private const UInt16 PORT_STAT_FULL_DUPLEX =    0x0200;    /* 1=Full Duplex, 0=Half Duplex              */
        private const UInt16 PORT_MDIX_STATUS =         0x0080;    /* 1 = Auto MDIX active                      */
        private const UInt16 PORT_AUTO_NEG_COMPLETE =   0x0040;    /* 1 = negotiation complete, 0 = negotiating */
        private const UInt16 PORT_STATUS_LINK_GOOD =    0x0020;    /* 1 = link good, 0 = link bad               */
        private const UInt16 PORT_REMOTE_SYM_PAUSE =    0x0010;    /* 1 = partner advertised pause              */
        private const UInt16 PORT_REMOTE_100BTX_FD =    0x0008;    /* 1 = partner advertised 100BTx FD          */
        private const UInt16 PORT_REMOTE_100BTX =       0x0004;    /* 1 = partner advertised 100BTx             */
        private const UInt16 PORT_REMOTE_10BT_FD =      0x0002;    /* 1 = partner advertised 10BT FD            */
        private const UInt16 PORT_REMOTE_10BT =         0x0001;    /* 1 = partner advertised 10BT               */
        #endregion LIST DEFINES

        #region BITMAP (PICTURE BOX) DEFINES

        /// <summary>
        /// Top-left corner of the drawn unit screen, taken from panel1 in the constructor. Every
        /// rectangle below is an offset from this point.
        /// </summary>
        private short X;
        private short Y;

        // Wire positions on the unit screen, set by Setup_wire_positions
        private int[] posx = new int[10];
        private int[] Rposx = new int[10];
        private int[] Bposx = new int[10];
        private int[] Mposx = new int[10];
        private int[] Sposx = new int[10];
        private int[] Tposx = new int[9];
        private int[] Twposx = new int[9];

        // The unit's icons: no art exists, so each is the same blank placeholder
        private static readonly System.Drawing.Bitmap BlankArt = new System.Drawing.Bitmap(1, 1);
        /// <summary>
        /// Every field holds a reference to the one shared static bitmap. Disposing any of them
        /// disposes them all, including the copy used by other MainForm instances.
        /// </summary>
        private System.Drawing.Bitmap BatteryLevel1 = BlankArt, BlueLeftRightArrows = BlankArt, BlueRightArrow = BlankArt,
            BlueUPdownArrows = BlankArt, CableTestWhite = BlankArt, Clock = BlankArt, CoaxBlack = BlankArt, CoaxBlackSmall = BlankArt,
            CoaxMedium = BlankArt, CoaxWhite = BlankArt, FileOpen = BlankArt, HomeBlack = BlankArt, LightBulb = BlankArt, Link = BlankArt,
            LinkBlinkWhite = BlankArt, Loopwhite = BlankArt, NetworkBlack = BlankArt, PhoneBlack = BlankArt, PhoneWhite = BlankArt,
            Power = BlankArt, RJ45Black = BlankArt, RJ45white = BlankArt, Ruler = BlankArt, SaveYellow = BlankArt,
            Search_network_white = BlankArt, SetupBlack = BlankArt, SetupWhite = BlankArt, SmallCheckMark = BlankArt,
            SystemInspection = BlankArt, ToneBlack = BlankArt, ToneWhite = BlankArt, Warning = BlankArt, Xmark = BlankArt,
            cabletest = BlankArt, carriagereturn = BlankArt, checkmark = BlankArt, checkmarkorange = BlankArt, checkport = BlankArt,
            favorite = BlankArt, ping_white = BlankArt, port2switch = BlankArt, search_network_black = BlankArt;

        /// <summary>
        /// Rectangle is a struct, so each field keeps its own copy. Moving one of them later does
        /// not move others that were assigned the same value in the constructor.
        /// </summary>
        private System.Drawing.Rectangle myRectangle;
        private System.Drawing.Rectangle MidRectangle;
        private System.Drawing.Rectangle PassRectangle;
        private System.Drawing.Rectangle SetupBlackRectangle;
        private System.Drawing.Rectangle RJ45BlackRectangle1;
        private System.Drawing.Rectangle RJ45BlackRectangle2;
        private System.Drawing.Rectangle RJ45BlackRectangle;
        private System.Drawing.Rectangle CoaxBlackRectangle;
        private System.Drawing.Rectangle FileOpenRectangle;
        private System.Drawing.Rectangle FileOpenRectangle1;
        private System.Drawing.Rectangle HomeBlackRectangle;
        private System.Drawing.Rectangle PhoneBlackRectangle;
        private System.Drawing.Rectangle NetworkBlackRectangle;
        private System.Drawing.Rectangle search_network_blackRectangle;
        private System.Drawing.Rectangle CoaxBlackSmallRectangle;
        private System.Drawing.Rectangle RulerRectangle;
        private System.Drawing.Rectangle PowerRectangle;
        private System.Drawing.Rectangle ClockRectangle;
        private System.Drawing.Rectangle ClockRectangle1;
        private System.Drawing.Rectangle ClockRectangle2;
        private System.Drawing.Rectangle LightBulbRectangle;
        private System.Drawing.Rectangle ToneBlackRectangle;
        private System.Drawing.Rectangle ToneBlackRectangle1;
        private System.Drawing.Rectangle UPdownArrowsRectangle;
        private System.Drawing.Rectangle UPdownArrowsRectangle1;
        private System.Drawing.Rectangle UPdownArrowsRectangle2;
        private System.Drawing.Rectangle UPdownArrowsRectangle3;
        private System.Drawing.Rectangle UPdownArrowsRectangle4;
        private System.Drawing.Rectangle UPdownArrowsRectangle5;
        private System.Drawing.Rectangle LinkLEDRectangle;
        private System.Drawing.Rectangle BlueRightArrowRectangle;
        private System.Drawing.Rectangle BlueRightArrowRectangle1;
        private System.Drawing.Rectangle FailRectangle;
        private System.Drawing.Rectangle CoaxMediumRectangle;
        private System.Drawing.Rectangle BatteryLevel1Rectangle;
        private System.Drawing.Rectangle WarningRectangle;
        private System.Drawing.Rectangle BlueLeftRightArrowsRectangle;
        private System.Drawing.Rectangle BlueLeftRightArrowsRectangle1;
        private System.Drawing.Rectangle BlueLeftRightArrowsRectangle2;
        private System.Drawing.Rectangle BlueLeftRightArrowsRectangle3;
        private System.Drawing.Rectangle carriagereturnRectangle;
        private System.Drawing.Rectangle carriagereturnRectangle1;
        private System.Drawing.Rectangle carriagereturnRectangle2;
        private System.Drawing.Rectangle cabletestRectangle;
        private System.Drawing.Rectangle port2switchRectangle;
        private System.Drawing.Rectangle SystemInspectionRectangle;
        private System.Drawing.Rectangle AudioWaveRectangle;
        private System.Drawing.Rectangle Search_network_whiteRectangle;
        private System.Drawing.Rectangle Search_network_whiteRectangle1;
        private System.Drawing.Rectangle search_whiteRectangle;

        private System.Drawing.Rectangle CableTestWhiteRectangle;
        private System.Drawing.Rectangle LinkRectangle;
        private System.Drawing.Rectangle SetupWhiteRectangle;
        private System.Drawing.Rectangle LinkBlinkRectangle;
        private System.Drawing.Rectangle LinkBlinkWhiteRectangle;
        private System.Drawing.Rectangle BackspaceWhiteRectangle;
        private System.Drawing.Rectangle CancelRectangle;

        private System.Drawing.Rectangle ping_blackRectangle;
        private System.Drawing.Rectangle ping_whiteRectangle;
        private System.Drawing.Rectangle favoriteRectangle;
        private System.Drawing.Rectangle ping_whiteRectangle1;

        private System.Drawing.Rectangle checkportRectangle;

        private System.Drawing.Rectangle SaveYellowRectangle;
        private System.Drawing.Rectangle SaveYellowRectangle1;
        private System.Drawing.Rectangle glowRectangle;
        private System.Drawing.Rectangle SmallCheckMarkRectangle;
        private System.Drawing.Rectangle SmallCheckMarkRectangle1;
        private System.Drawing.Rectangle SmallCheckMarkRectangle2;
        private System.Drawing.Rectangle SmallCheckMarkRectangle3;
        private System.Drawing.Rectangle SmallCheckMarkRectangle4;
        private System.Drawing.Rectangle SmallCheckMarkRectangle5;
        private System.Drawing.Rectangle LoopwhiteRectangle;
        private System.Drawing.Rectangle ToneWhiteRectangle;
        private System.Drawing.Rectangle PhoneWhiteRectangle;
        private System.Drawing.Rectangle RJ45whiteRectangle;
        private System.Drawing.Rectangle CoaxWhiteRectangle;
        #endregion BITMAP (PICTURE BOX) DEFINES

        #region FONT DEFINES

        private System.Drawing.Font myFont;
        private System.Drawing.Font myFont1;
        private System.Drawing.Font myFont2;
        private System.Drawing.Font myFont3;

        /// <summary>
        /// Pens and brushes are GDI objects created once with the form and reused for every paint,
        /// instead of being made per draw call.
        /// </summary>
        private System.Drawing.Pen myPen1 = new System.Drawing.Pen(System.Drawing.Color.Black, 2);
        private System.Drawing.Pen myPen2 = new System.Drawing.Pen(System.Drawing.Color.White, 1);
        private System.Drawing.Pen myPen3 = new System.Drawing.Pen(System.Drawing.Color.DarkBlue, 2);
        private System.Drawing.Pen myPen4 = new System.Drawing.Pen(System.Drawing.Color.White, 2);
        private System.Drawing.Pen myPen5 = new System.Drawing.Pen(System.Drawing.Color.Black, 1);
        private System.Drawing.Pen myPenBlack = new System.Drawing.Pen(System.Drawing.Color.Black, 4);
        private System.Drawing.Pen myPenBrown = new System.Drawing.Pen(System.Drawing.Color.Brown, 4);
        private System.Drawing.Pen myPenDarkBlue = new System.Drawing.Pen(System.Drawing.Color.Blue, 4);
        private System.Drawing.Pen myPenDarkGreen = new System.Drawing.Pen(System.Drawing.Color.DarkGreen, 4);
        private System.Drawing.Pen myPenMulti = new System.Drawing.Pen(System.Drawing.Color.Black, 4);
        private System.Drawing.Pen myPenOrange = new System.Drawing.Pen(System.Drawing.Color.Orange, 4);
        private System.Drawing.Pen myPenRed = new System.Drawing.Pen(System.Drawing.Color.Red, 2);
        // Drawn over a coloured wire, it leaves the stripes of its white conductor
        private System.Drawing.Pen myPenWhite = new System.Drawing.Pen(System.Drawing.Color.White, 2) { DashPattern = new float[] { 2, 2 } };
        private System.Drawing.Pen myPenthinRed = new System.Drawing.Pen(System.Drawing.Color.Red, 1);
        private System.Drawing.SolidBrush myBrushBlack = new System.Drawing.SolidBrush(System.Drawing.Color.Black);
        private System.Drawing.SolidBrush myBrushBrown = new System.Drawing.SolidBrush(System.Drawing.Color.Brown);
        private System.Drawing.SolidBrush myBrushDarkBlue = new System.Drawing.SolidBrush(System.Drawing.Color.DarkBlue);
        private System.Drawing.SolidBrush myBrushDarkGreen = new System.Drawing.SolidBrush(System.Drawing.Color.DarkGreen);
        private System.Drawing.SolidBrush myBrushDarkRoyalBlue = new System.Drawing.SolidBrush(System.Drawing.Color.FromArgb(0, 35, 102));
        private System.Drawing.SolidBrush myBrushOrange = new System.Drawing.SolidBrush(System.Drawing.Color.DarkOrange);
        private System.Drawing.SolidBrush myBrushRed = new System.Drawing.SolidBrush(System.Drawing.Color.Red);
        private System.Drawing.SolidBrush myBrushWhite = new System.Drawing.SolidBrush(System.Drawing.Color.White);

        #endregion FONT DEFINES

        #region GRAPHICS OBJ
        private System.Drawing.Graphics m_graphicsObj;
        #endregion GRAPHICS OBJ
        #region MISC DEFINES
        private file_type Ftemp_data; // for load_file
        private file_type file_data;
        private PingInfoListType PingInfoList;
        #endregion MISC DEFINES

        #region Globals
        /// <summary>
        /// Set in the constructor to MAX_FILES * FILE_SIZE = 24576. This fits in a UInt16, which
        /// tops out at 65535, so a larger record count or size would not fit this field.
        /// </summary>
        private UInt16 programBufferMaxAddress;
        /// <summary>
        /// The unit screen is only drawn while this is true; transfers and exports turn it off.
        /// </summary>
        private bool Paint_enable = true;
        private bool ListReadMode = false;
        private UInt32 ReadCount = 0;
        private int segment;
        /// <summary>
        /// Index into the language tables: 0 English, 1 Espanol, 2 Francais, 3 Deutsch, 4 Italiano.
        /// </summary>
        private int Language = 0;
        /// <summary>
        /// Set while results read from the unit are not saved, so closing the program asks.
        /// </summary>
        private bool Changed = false;
        private bool m_consoleVisible = false;
        private byte[] programBuffer;

        /// <summary>
        /// Sized in the constructor to MAX_LISTS * LIST_SIZE bytes (143360).
        /// </summary>
        private Byte[] ListBuffer;
        
        private int ListBufferMaxAddress = 0;

        private const UInt16 MaxListSegments = 108;

        private byte[] FileInputBuffer;

        private System.Drawing.Bitmap memoryImage;

        private IntPtr deviceNotificationHandle;

        private bool exclusiveAccess;
        private SafeFileHandle hidHandle;
        private String hidUsage = "";

        // Declare strings for the hiddle device and devices that are soon to plug in to
        // the system's hub or to be removed.
        private bool myDeviceDetected;
        private string myDevicePathName;

        // An SafeFileHandle object for the Read handle to the device.
        private SafeFileHandle readHandle;
        // An SafeFileHandle object for the Write handle to the device.
        private SafeFileHandle writeHandle;
        private StreamWriter sw;

        private System.Windows.Forms.OpenFileDialog openFileDialog1;
        private System.Windows.Forms.SaveFileDialog saveFileDialog1;
        private System.Windows.Forms.StatusStrip statusStrip1;
        private System.Windows.Forms.ToolStripStatusLabel toolStripStatusLabel1;
        private System.Windows.Forms.HelpProvider helpProvider1;
        private System.Windows.Forms.ToolStripMenuItem fileToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem openFileToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem helpToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem aboutToolStripMenuItem;

        private System.Windows.Forms.MenuStrip menuStrip1;
        private System.Windows.Forms.RichTextBox rtfTerminal;
        private System.Windows.Forms.ToolTip toolTip1;
        private System.Windows.Forms.Button ReadFromCableProwler;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.Button WriteToCableProwler;
        private System.Windows.Forms.ToolStripMenuItem saveFileToolStripMenuItem;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label TestName;
        private System.Windows.Forms.Button Delete_Test;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Button Delete_All_Tests;
        private System.Windows.Forms.ToolStripMenuItem printToolStripMenuItem;
        private System.Windows.Forms.PrintDialog printDialog1;
        private System.Drawing.Printing.PrintDocument printDocument1;
        private System.Windows.Forms.ToolStripMenuItem printFileToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem webSiteToolStripMenuItem;
        private System.Windows.Forms.ProgressBar progressBar1;
        private System.Windows.Forms.ListBox FileSelectValue;
        private System.Windows.Forms.ToolStripMenuItem savePDFToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem manualToolStripMenuItem;
        private System.Windows.Forms.TabControl tabControl1;
        private System.Windows.Forms.TabPage FirmwareUpdateTab;
        private System.Windows.Forms.Button Begin_Download;
        private System.Windows.Forms.TextBox textBox_StatusLog;
        private System.Windows.Forms.Button Load_File;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.TextBox textBox1;
        //throuput tab
        private System.Windows.Forms.TabPage ThrouputTab;
        private System.Windows.Forms.Button buttonStart;
        private System.Windows.Forms.TextBox dataSize;
        private System.Windows.Forms.Label label10;
        private System.Windows.Forms.TextBox delay;
        private System.Windows.Forms.Label label11;
        private System.Windows.Forms.RadioButton udp; 
        private System.Windows.Forms.RadioButton tcp;
        private System.Windows.Forms.Label label14;
        private System.Windows.Forms.TextBox rxInfoThroughput;
        private System.Windows.Forms.TextBox rxInfoDuration;
        private System.Windows.Forms.TextBox rxInfoSize;
        private System.Windows.Forms.TextBox txInfoThroughput;
        private System.Windows.Forms.TextBox txInfoDuration;
        private System.Windows.Forms.TextBox txInfoSize;
        private System.ComponentModel.BackgroundWorker Send_UDP_backgroundWorker;
        private System.ComponentModel.BackgroundWorker Send_TCPbackgroundWorker;
        private System.Windows.Forms.Label rxPercent;
        private System.Windows.Forms.ToolStripMenuItem createCSVReportToolStripMenuItem;
        private System.Windows.Forms.ListBox ListSelectValue;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.ToolStripMenuItem createListPdfToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem languageToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem englishToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem españolToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem françaisToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem deutschToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem italianoToolStripMenuItem;
        private System.Windows.Forms.ProgressBar rxProgressBar;
        private System.Windows.Forms.Label rxInfoThroughputLabel;
        private System.Windows.Forms.Label rxInfoDurationLabel;
        private System.Windows.Forms.Label rxInfoSizeLabel;
        private System.Windows.Forms.Label rxLabel;
        private System.Windows.Forms.Label txLabel;
        private System.Windows.Forms.Label txInfoThroughputLabel;
        private System.Windows.Forms.Label txInfoDurationLabel;
        private System.Windows.Forms.Label txInfoSizeLabel;
        private System.Windows.Forms.Label result;
        private System.Windows.Forms.Button buttonConnect;
        private System.Windows.Forms.TextBox dstPort;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.Label label9;
        private System.Windows.Forms.TextBox dstIpAddresst;
        private System.Windows.Forms.ProgressBar txProgressBar;
        private System.Windows.Forms.Button selectAllButton;
        private System.Windows.Forms.Button exportTestResultsButton;
        /// <summary>
        /// The length label of the coax, cable and voice screens, one entry per language. Each
        /// entry's Language index is noted beside it.
        /// </summary>
        private string[] Length = {
            #region LengthStrings
            "Length",		//0
			"Longitud",		//1
			"Longueur",		//2
			"Länge",		//3
			"Lunghezza",	//4
            #endregion LengthStrings
	};

        /// <summary>
        /// A 64-byte scratch buffer created in the constructor.
        /// </summary>
        private byte[] buffer;
        #endregion Globals

        #region Constructor
        /// <summary>
        /// The order of steps matters here. Controls come first, then buffers and geometry, then
        /// the language and file settings, and device access last. This way every control the later
        /// steps touch already exists.
        /// </summary>
        public MainForm()
        {
            // Creates panel1, delay, dataSize, udp, textBox1 and the other controls. Each later
            // line that reads or sets a control would throw NullReferenceException if this ran
            // after it.
            InitializeComponent();

            // Both program sizes come from the same product, 256 * 96 = 24576, so the maximum
            // address equals the buffer length.
            programBufferMaxAddress = MAX_FILES * FILE_SIZE;
            programBuffer = new byte[MAX_FILES * FILE_SIZE];
            ListBuffer = new byte[MAX_LISTS * LIST_SIZE];
            buffer = new byte[64];

            // The unit screen is drawn at (X, Y), where panel1 lies over it for list tests. Icons
            // sit at the top left, in the four 80-pixel soft keys of the bar at Y + 216, and
            // beside the verdict.
            X = (short)panel1.Left;
            // panel1.Left and Top are ints cast to short. The screen origin is correct only while
            // the panel sits within 32767 pixels of the form's corner.
            Y = (short)panel1.Top;
            // The whole unit screen is 320 by 240 pixels. MidRectangle is the 96-pixel band from Y
            // + 38 to Y + 134 under the top row of icons.
            myRectangle = new System.Drawing.Rectangle(X, Y, 320, 240);
            MidRectangle = new System.Drawing.Rectangle(X, Y + 38, 320, 96);
            // A chained assignment gives every name in the chain the same value. Here the top-left
            // mode icons share one 24 by 30 slot at (X + 2, Y + 4), and whichever one is drawn
            // occupies it.
            HomeBlackRectangle = CoaxBlackRectangle = RJ45BlackRectangle = PhoneBlackRectangle = NetworkBlackRectangle = new System.Drawing.Rectangle(X + 2, Y + 4, 24, 30);
            BatteryLevel1Rectangle = new System.Drawing.Rectangle(X + 286, Y + 6, 30, 16);
            // Icon x positions of 28, 108, 188 and 268 are 80 pixels apart. Each centres a
            // 24-pixel icon in its key (28 + 12 = 40, half of 80). At Y + 218 and 20 pixels high,
            // the icons end at Y + 238, inside the 240-pixel screen.
            CableTestWhiteRectangle = CoaxWhiteRectangle = RJ45whiteRectangle = PhoneWhiteRectangle = Search_network_whiteRectangle1 = new System.Drawing.Rectangle(X + 28, Y + 218, 24, 20);
            LinkRectangle = ToneWhiteRectangle = checkportRectangle = new System.Drawing.Rectangle(X + 108, Y + 218, 24, 20);
            Search_network_whiteRectangle = LoopwhiteRectangle = new System.Drawing.Rectangle(X + 188, Y + 218, 24, 20);
            SetupWhiteRectangle = SaveYellowRectangle = new System.Drawing.Rectangle(X + 268, Y + 218, 24, 20);
            // Pass and fail marks share one 24 by 24 spot, so one result icon appears in the same
            // place either way.
            PassRectangle = FailRectangle = new System.Drawing.Rectangle(X + 150, Y + 64, 24, 24);
            WarningRectangle = new System.Drawing.Rectangle(X + 60, Y + 6, 24, 24);
            CoaxMediumRectangle = new System.Drawing.Rectangle(X + 10, Y + 45, 160, 80);
            UPdownArrowsRectangle = new System.Drawing.Rectangle(X + 290, Y + 140, 24, 40);
            // Font objects are built once here and reused for all drawing of the unit screen.
            myFont = new System.Drawing.Font("Arial", 10);
            myFont1 = new System.Drawing.Font("Arial", 12, System.Drawing.FontStyle.Bold);
            myFont2 = new System.Drawing.Font("Arial", 8);
            myFont3 = new System.Drawing.Font("Arial", 14, System.Drawing.FontStyle.Bold);

            // Makes the text boxes show the same defaults that Delay and totalDataSize start with.
            delay.Text = DEFAULT_UDP_DELAY_MILLISECOND;
            dataSize.Text = DEFAULT_DATA_SIZE_KB;
            udp.Checked = true;

            // Reads the saved language index before Refresh_Language runs, so the labels are set
            // in that language at startup.
            Language = NetProwler.Properties.Settings.Default.Language;
            Refresh_Language();

            // The .cyacd chosen last time is offered again when it is still there.
            Chosen_File_Cyacd = NetProwler.Properties.Settings.Default.DefaultProgramFileName;
            // Settings can name a file that has since been moved or deleted. Only an existing file
            // fills textBox1, counts its rows and sets Cyacd_found.
            if (File.Exists(Chosen_File_Cyacd))
            {
                textBox1.Text = Path.GetFileName(Chosen_File_Cyacd);
                // The first line of a .cyacd file is its header and each later line is one flash
                // row, so the row count is the line count minus one. A one-line file gives 0 rows,
                // and the double division then yields infinity instead of throwing. An empty file
                // gives -1 and a step of -100.
                lines = File.ReadAllLines(Chosen_File_Cyacd).Length - 1;
                progressBarStepSize = 100.0 / (double)(lines);
                Cyacd_found = true;
            }
            setupCOM();

            // The device list is limited to HID devices. Its attach and remove handlers are wired
            // before FindTheProwlerHid runs.
            usbHIDDevices = new USBDeviceList(CyConst.DEVICES_HID);
            usbHIDDevices.DeviceAttached += new EventHandler(usbHIDDevices_DeviceAttached);
            usbHIDDevices.DeviceRemoved += new EventHandler(usbHIDDevices_DeviceRemoved);

            // The unit is queried for its type and version only when it was found at startup.
            // Otherwise both calls are skipped.
            myDeviceDetected = FindTheProwlerHid();
            if (myDeviceDetected)
            {
                ReadTypeFromNetProwler();
                updateVersion();
            }
        }
        #endregion Constructor
        #region Cable Driver

        #region OpenConnection
        /// <summary>
        /// Opens the connection to the Cable Prowler device.
        /// </summary>
        /// <returns>Success if the device was found, otherwise an open error.</returns>
        public int OpenConnection()
        {
            // Succeeds exactly when GetBootloaderHidDevice returns true. Every other result
            // becomes ERR_OPEN.
            return GetBootloaderHidDevice() ? ERR_SUCCESS : ERR_OPEN;
        }
        #endregion OpenConnection

        #region CloseConnection
        /// <summary>
        /// Closes the connection to the Cable Prowler device.
        /// </summary>
        /// <returns>Success.</returns>
        public int CloseConnection()
        {
            // Only drops the reference to the device, with no other step, and reports success
            // every time.
            BootloaderHIDDevice = null;
            return ERR_SUCCESS;
        }
        #endregion CloseConnection

        #region ReadData
        /// <summary>
        /// Reads a raw block of data from the Cable Prowler device.
        /// </summary>
        /// <param name="buffer">A pointer to a buffer which will receive the data.</param>
        /// <param name="size">The size in bytes of the buffer.</param>
        /// <returns>Success if succsessful, or an applicable error code if an error occurs.</returns>
        public int ReadData(IntPtr buffer, int size)
        {
            // Reads one input report. Byte 0 of DataBuf is skipped and the copy starts at byte 1,
            // so the caller's buffer receives the report data without its leading byte. The result
            // is ERR_READ when no device is found or when ReadInput returns false.
            int result;
            bool ok = false;
            byte[] bufferLocal = new Byte[size];
                if (GetBootloaderHidDevice())
                {
                    ok = BootloaderHIDDevice.ReadInput();
                    bufferLocal = BootloaderHIDDevice.Inputs.DataBuf;
                    Marshal.Copy(bufferLocal, 1, buffer, Math.Min(size, bufferLocal.Length));
                    result = (ok ? ERR_SUCCESS : ERR_READ);
                }
                else
                    result = ERR_READ;
            return result;
        }
        #endregion ReadData

        #region WriteData
        /// <summary>
        /// Writes a raw block of data to the Cable Prowler device.
        /// </summary>
        /// <param name="buffer">A pointer to a buffer containing the data.</param>
        /// <param name="size">The size in bytes of the buffer.</param>
        /// <returns>Success if succsessful, or an applicable error code if an error occurs.</returns>
        public int WriteData(IntPtr buffer, int size)
        {
						// Copies size bytes from unmanaged memory into a fixed 64-byte local
						// array, so size can be at most 64. It then writes them to the output
						// report one position later.
						byte[] bufferLocalB = new byte[64];
                        bool ok = true;
                        Marshal.Copy(buffer, bufferLocalB, 0, size);
                        if (GetBootloaderHidDevice())
                        {
                            // The output report's ID goes in byte 0, and payload byte i - 1 goes
                            // in DataBuf[i]. For example, a 3-byte block lands in DataBuf[1..3].
                            BootloaderHIDDevice.Outputs.DataBuf[0] = BootloaderHIDDevice.Outputs.ID;
                            for (int i = 1; i <= size; i++)
                            {
                                BootloaderHIDDevice.Outputs.DataBuf[i] = bufferLocalB[i - 1];
                            }

                            ok = BootloaderHIDDevice.WriteOutput();
                            if (ok)
                                return ERR_SUCCESS;
                            else
                                return ERR_WRITE;
                        }
                        else
                            return ERR_WRITE;
                    }
        #endregion WriteData

        /// <summary>
        /// Called once per flashed row. The arguments are not read here, so each call adds the same
        /// step no matter which row it is.
        /// </summary>
        public void ProgressUpdate(byte arrayID, UInt16 rowNum)
        {
            // Add progress bar for each flash cycle
            progressBarProgress += progressBarStepSize;
            // Progress outside 0 to 100 is never written to the bar, since ProgressBar.Value
            // throws outside its range. A negative or infinite step therefore leaves the bar where
            // it was.
            if (progressBarProgress >= 0 && progressBarProgress <= 100)
            {
                progressBar1.Value = (int)progressBarProgress;
                // Processes pending window messages so the bar repaints while the calling code
                // holds the UI thread.
                System.Windows.Forms.Application.DoEvents();
            }
        }
        #endregion Cable Driver

        #region USB Driver

        #region USB Properties
        /// <summary>
        /// Gets the maximum transfer size supported by the HID definition.
        /// </summary>
        public uint MaxTransferSize
        {
            get
            {
                // Reads the feature report length from BootloaderHIDDevice, so the device must
                // already be set, as after a successful OpenConnection. If it is null, this getter
                // throws NullReferenceException.
                return (uint)BootloaderHIDDevice.Features.RptByteLen;
            }
        }
        #endregion USB Properties
        #endregion USB Driver
    }

    #endregion

}

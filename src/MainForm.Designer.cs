using System.Drawing;
using System.Windows.Forms;

namespace NetProwler
{
    public partial class MainForm
    {
        private System.ComponentModel.IContainer components = null;

        #region Windows Form Designer generated code
        /// <summary>
        /// The unit screen (320 x 240, under panel1) at the top left, the test list and the unit
        /// buttons beside it, the Firmware Update and Throughput tabs below, the status strip last.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.menuStrip1 = new MenuStrip();
            this.fileToolStripMenuItem = new ToolStripMenuItem();
            this.openFileToolStripMenuItem = new ToolStripMenuItem();
            this.saveFileToolStripMenuItem = new ToolStripMenuItem();
            this.printToolStripMenuItem = new ToolStripMenuItem();
            this.printFileToolStripMenuItem = new ToolStripMenuItem();
            this.savePDFToolStripMenuItem = new ToolStripMenuItem();
            this.createListPdfToolStripMenuItem = new ToolStripMenuItem();
            this.createCSVReportToolStripMenuItem = new ToolStripMenuItem();
            this.languageToolStripMenuItem = new ToolStripMenuItem();
            this.englishToolStripMenuItem = new ToolStripMenuItem();
            this.españolToolStripMenuItem = new ToolStripMenuItem();
            this.françaisToolStripMenuItem = new ToolStripMenuItem();
            this.deutschToolStripMenuItem = new ToolStripMenuItem();
            this.italianoToolStripMenuItem = new ToolStripMenuItem();
            this.helpToolStripMenuItem = new ToolStripMenuItem();
            this.manualToolStripMenuItem = new ToolStripMenuItem();
            this.webSiteToolStripMenuItem = new ToolStripMenuItem();
            this.aboutToolStripMenuItem = new ToolStripMenuItem();
            this.panel1 = new Panel();
            this.ListSelectValue = new ListBox();
            this.label3 = new Label();
            this.TestName = new Label();
            this.label2 = new Label();
            this.FileSelectValue = new ListBox();
            this.groupBox1 = new GroupBox();
            this.ReadFromCableProwler = new Button();
            this.WriteToCableProwler = new Button();
            this.exportTestResultsButton = new Button();
            this.Delete_Test = new Button();
            this.Delete_All_Tests = new Button();
            this.selectAllButton = new Button();
            this.progressBar1 = new ProgressBar();
            this.tabControl1 = new TabControl();
            this.FirmwareUpdateTab = new TabPage();
            this.Load_File = new Button();
            this.textBox1 = new TextBox();
            this.Begin_Download = new Button();
            this.label4 = new Label();
            this.textBox_StatusLog = new TextBox();
            this.ThrouputTab = new TabPage();
            this.label9 = new Label();
            this.dstIpAddresst = new TextBox();
            this.label8 = new Label();
            this.dstPort = new TextBox();
            this.buttonConnect = new Button();
            this.udp = new RadioButton();
            this.tcp = new RadioButton();
            this.label11 = new Label();
            this.delay = new TextBox();
            this.label10 = new Label();
            this.dataSize = new TextBox();
            this.buttonStart = new Button();
            this.result = new Label();
            this.txLabel = new Label();
            this.txInfoSizeLabel = new Label();
            this.txInfoSize = new TextBox();
            this.txInfoDurationLabel = new Label();
            this.txInfoDuration = new TextBox();
            this.txInfoThroughputLabel = new Label();
            this.txInfoThroughput = new TextBox();
            this.rxLabel = new Label();
            this.rxInfoSizeLabel = new Label();
            this.rxInfoSize = new TextBox();
            this.rxInfoDurationLabel = new Label();
            this.rxInfoDuration = new TextBox();
            this.rxInfoThroughputLabel = new Label();
            this.rxInfoThroughput = new TextBox();
            this.txProgressBar = new ProgressBar();
            this.rxProgressBar = new ProgressBar();
            this.rxPercent = new Label();
            this.statusStrip1 = new StatusStrip();
            this.toolStripStatusLabel1 = new ToolStripStatusLabel();
            this.openFileDialog1 = new OpenFileDialog();
            this.saveFileDialog1 = new SaveFileDialog();
            this.printDocument1 = new System.Drawing.Printing.PrintDocument();
            this.Send_UDP_backgroundWorker = new System.ComponentModel.BackgroundWorker();
            this.Send_TCPbackgroundWorker = new System.ComponentModel.BackgroundWorker();
            this.menuStrip1.SuspendLayout();
            this.panel1.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.tabControl1.SuspendLayout();
            this.FirmwareUpdateTab.SuspendLayout();
            this.ThrouputTab.SuspendLayout();
            this.statusStrip1.SuspendLayout();
            this.SuspendLayout();
            //
            // menuStrip1
            //
            this.menuStrip1.Items.AddRange(new ToolStripItem[] { this.fileToolStripMenuItem, this.languageToolStripMenuItem, this.helpToolStripMenuItem });
            this.menuStrip1.Location = new Point(0, 0);
            this.menuStrip1.Name = "menuStrip1";
            this.fileToolStripMenuItem.DropDownItems.AddRange(new ToolStripItem[] {
                this.openFileToolStripMenuItem, this.saveFileToolStripMenuItem, this.printToolStripMenuItem, this.printFileToolStripMenuItem,
                this.savePDFToolStripMenuItem, this.createListPdfToolStripMenuItem, this.createCSVReportToolStripMenuItem });
            this.fileToolStripMenuItem.Text = "File";
            this.fileToolStripMenuItem.Click += new System.EventHandler(this.fileToolStripMenuItem_Click);
            this.openFileToolStripMenuItem.Text = "Open File";
            this.openFileToolStripMenuItem.Click += new System.EventHandler(this.openFileToolStripMenuItem_Click);
            this.saveFileToolStripMenuItem.Text = "Save File";
            this.saveFileToolStripMenuItem.Click += new System.EventHandler(this.saveFileToolStripMenuItem_Click);
            this.printToolStripMenuItem.Text = "Save image";
            this.printToolStripMenuItem.Click += new System.EventHandler(this.printToolStripMenuItem_Click);
            this.printFileToolStripMenuItem.Text = "Print image";
            this.printFileToolStripMenuItem.Click += new System.EventHandler(this.printFileToolStripMenuItem_Click);
            this.savePDFToolStripMenuItem.Text = "Create Report PDF";
            this.savePDFToolStripMenuItem.Click += new System.EventHandler(this.savePDFToolStripMenuItem_Click);
            this.createListPdfToolStripMenuItem.Text = "Create List PDF";
            this.createListPdfToolStripMenuItem.Click += new System.EventHandler(this.createListPdfToolStripMenuItem_Click);
            this.createCSVReportToolStripMenuItem.Text = "Create CSV Report";
            this.createCSVReportToolStripMenuItem.Click += new System.EventHandler(this.createCSVReportToolStripMenuItem_Click);
            this.languageToolStripMenuItem.DropDownItems.AddRange(new ToolStripItem[] {
                this.englishToolStripMenuItem, this.españolToolStripMenuItem, this.françaisToolStripMenuItem, this.deutschToolStripMenuItem, this.italianoToolStripMenuItem });
            this.languageToolStripMenuItem.Text = "Language";
            this.englishToolStripMenuItem.Text = "English";
            this.englishToolStripMenuItem.Click += new System.EventHandler(this.englishToolStripMenuItem_Click);
            this.españolToolStripMenuItem.Text = "Español";
            this.españolToolStripMenuItem.Click += new System.EventHandler(this.españolToolStripMenuItem_Click);
            this.françaisToolStripMenuItem.Text = "Français";
            this.françaisToolStripMenuItem.Click += new System.EventHandler(this.françaisToolStripMenuItem_Click);
            this.deutschToolStripMenuItem.Text = "Deutsch";
            this.deutschToolStripMenuItem.Click += new System.EventHandler(this.deutschToolStripMenuItem_Click);
            this.italianoToolStripMenuItem.Text = "Italiano";
            this.italianoToolStripMenuItem.Click += new System.EventHandler(this.italianoToolStripMenuItem_Click);
            this.helpToolStripMenuItem.DropDownItems.AddRange(new ToolStripItem[] { this.manualToolStripMenuItem, this.webSiteToolStripMenuItem, this.aboutToolStripMenuItem });
            this.helpToolStripMenuItem.Text = "Help";
            this.manualToolStripMenuItem.Text = "Manual";
            this.manualToolStripMenuItem.Click += new System.EventHandler(this.manualToolStripMenuItem_Click);
            this.webSiteToolStripMenuItem.Text = "Web site";
            this.webSiteToolStripMenuItem.Click += new System.EventHandler(this.webSiteToolStripMenuItem_Click);
            this.aboutToolStripMenuItem.Text = "About";
            this.aboutToolStripMenuItem.Click += new System.EventHandler(this.aboutToolStripMenuItem_Click);
            //
            // panel1: over the unit screen, shown for list tests; its Paint draws the screen too
            //
            this.panel1.Controls.Add(this.ListSelectValue);
            this.panel1.Location = new Point(20, 40);
            this.panel1.Name = "panel1";
            this.panel1.Size = new Size(320, 240);
            this.panel1.Visible = false;
            this.panel1.Paint += new PaintEventHandler(this.panel1_Paint);
            this.ListSelectValue.Location = new Point(4, 4);
            this.ListSelectValue.Name = "ListSelectValue";
            this.ListSelectValue.Size = new Size(312, 232);
            this.ListSelectValue.UseTabStops = true;
            //
            // test name and test list
            //
            this.label3.Location = new Point(20, 290);
            this.label3.Size = new Size(150, 20);
            this.label3.Text = "Test Name";
            this.TestName.Location = new Point(170, 290);
            this.TestName.Name = "TestName";
            this.TestName.Size = new Size(170, 20);
            this.label2.Location = new Point(360, 40);
            this.label2.Size = new Size(330, 18);
            this.label2.Text = "Test Results";
            this.FileSelectValue.Location = new Point(360, 60);
            this.FileSelectValue.Name = "FileSelectValue";
            this.FileSelectValue.SelectionMode = SelectionMode.MultiExtended;
            this.FileSelectValue.Size = new Size(330, 220);
            this.FileSelectValue.SelectedIndexChanged += new System.EventHandler(this.FileSelectValue_SelectedIndexChanged);
            //
            // groupBox1: the unit's buttons
            //
            this.groupBox1.Controls.AddRange(new Control[] { this.ReadFromCableProwler, this.WriteToCableProwler, this.exportTestResultsButton,
                this.Delete_Test, this.Delete_All_Tests, this.selectAllButton });
            this.groupBox1.Location = new Point(710, 34);
            this.groupBox1.Size = new Size(280, 246);
            this.groupBox1.Text = "Net Prowler";
            this.ReadFromCableProwler.Location = new Point(15, 22);
            this.ReadFromCableProwler.Size = new Size(250, 30);
            this.ReadFromCableProwler.Text = "Read Net Prowler";
            this.ReadFromCableProwler.Click += new System.EventHandler(this.ReadFromCableProwler_Click);
            this.WriteToCableProwler.Location = new Point(15, 58);
            this.WriteToCableProwler.Size = new Size(250, 30);
            this.WriteToCableProwler.Text = "Write Net Prowler";
            this.WriteToCableProwler.Click += new System.EventHandler(this.WriteToCableProwler_Click);
            this.exportTestResultsButton.Location = new Point(15, 94);
            this.exportTestResultsButton.Size = new Size(250, 30);
            this.exportTestResultsButton.Text = "Export Test Results";
            this.exportTestResultsButton.Click += new System.EventHandler(this.exportTestResultsButton_Click);
            this.Delete_Test.Location = new Point(15, 130);
            this.Delete_Test.Size = new Size(250, 30);
            this.Delete_Test.Text = "Delete Selected Tests";
            this.Delete_Test.Click += new System.EventHandler(this.Delete_Test_Click_1);
            this.Delete_All_Tests.Location = new Point(15, 166);
            this.Delete_All_Tests.Size = new Size(250, 30);
            this.Delete_All_Tests.Text = "Delete All Tests";
            this.Delete_All_Tests.Click += new System.EventHandler(this.Delete_All_Tests_Click);
            this.selectAllButton.Location = new Point(15, 202);
            this.selectAllButton.Size = new Size(250, 30);
            this.selectAllButton.Text = "Select All";
            this.selectAllButton.Click += new System.EventHandler(this.selectAllButton_Click);
            this.progressBar1.Location = new Point(360, 290);
            this.progressBar1.Size = new Size(630, 20);
            this.progressBar1.Visible = false;
            //
            // tabControl1
            //
            this.tabControl1.Controls.Add(this.FirmwareUpdateTab);
            this.tabControl1.Controls.Add(this.ThrouputTab);
            this.tabControl1.Location = new Point(20, 320);
            this.tabControl1.Size = new Size(970, 300);
            this.tabControl1.SelectedIndexChanged += new System.EventHandler(this.tabControl1_SelectedIndexChanged);
            this.FirmwareUpdateTab.Controls.AddRange(new Control[] { this.Load_File, this.textBox1, this.Begin_Download, this.label4, this.textBox_StatusLog });
            this.FirmwareUpdateTab.Text = "Firmware Update";
            this.Load_File.Location = new Point(10, 10);
            this.Load_File.Size = new Size(140, 30);
            this.Load_File.Text = "Load File";
            this.Load_File.Click += new System.EventHandler(this.Load_File_Click);
            this.textBox1.Location = new Point(160, 14);
            this.textBox1.ReadOnly = true;
            this.textBox1.Size = new Size(420, 22);
            this.Begin_Download.Location = new Point(590, 10);
            this.Begin_Download.Size = new Size(160, 30);
            this.Begin_Download.Text = "Begin Download";
            this.Begin_Download.Click += new System.EventHandler(this.Begin_Download_Click_1);
            this.label4.Location = new Point(10, 50);
            this.label4.Size = new Size(300, 18);
            this.label4.Text = "Status Log";
            this.textBox_StatusLog.Location = new Point(10, 70);
            this.textBox_StatusLog.Multiline = true;
            this.textBox_StatusLog.ReadOnly = true;
            this.textBox_StatusLog.ScrollBars = ScrollBars.Vertical;
            this.textBox_StatusLog.Size = new Size(940, 190);
            //
            // ThrouputTab
            //
            this.ThrouputTab.Controls.AddRange(new Control[] { this.label9, this.dstIpAddresst, this.label8, this.dstPort, this.buttonConnect,
                this.udp, this.tcp, this.label11, this.delay, this.label10, this.dataSize, this.buttonStart, this.result,
                this.txLabel, this.txInfoSizeLabel, this.txInfoSize, this.txInfoDurationLabel, this.txInfoDuration, this.txInfoThroughputLabel, this.txInfoThroughput,
                this.rxLabel, this.rxInfoSizeLabel, this.rxInfoSize, this.rxInfoDurationLabel, this.rxInfoDuration, this.rxInfoThroughputLabel, this.rxInfoThroughput,
                this.txProgressBar, this.rxProgressBar, this.rxPercent });
            this.ThrouputTab.Text = "Throughput";
            this.label9.Location = new Point(10, 14);
            this.label9.Size = new Size(200, 18);
            this.label9.Text = "Network Tester IP Address";
            this.dstIpAddresst.Location = new Point(215, 10);
            this.dstIpAddresst.Size = new Size(140, 22);
            this.label8.Location = new Point(370, 14);
            this.label8.Size = new Size(40, 18);
            this.label8.Text = "Port";
            this.dstPort.Location = new Point(415, 10);
            this.dstPort.Size = new Size(70, 22);
            this.buttonConnect.Location = new Point(500, 8);
            this.buttonConnect.Size = new Size(130, 28);
            this.buttonConnect.Text = "Connect";
            this.buttonConnect.Click += new System.EventHandler(this.buttonConnect_Click);
            this.udp.Location = new Point(10, 50);
            this.udp.Size = new Size(70, 22);
            this.udp.Text = "UDP";
            this.udp.CheckedChanged += new System.EventHandler(this.udp_CheckedChanged);
            this.tcp.Location = new Point(85, 50);
            this.tcp.Size = new Size(70, 22);
            this.tcp.Text = "TCP";
            this.tcp.CheckedChanged += new System.EventHandler(this.tcp_CheckedChanged);
            this.label11.Location = new Point(170, 53);
            this.label11.Size = new Size(110, 18);
            this.label11.Text = "Delay (ms)";
            this.delay.Location = new Point(285, 50);
            this.delay.Size = new Size(60, 22);
            this.label10.Location = new Point(360, 53);
            this.label10.Size = new Size(120, 18);
            this.label10.Text = "Data Size (KB)";
            this.dataSize.Location = new Point(485, 50);
            this.dataSize.Size = new Size(80, 22);
            this.buttonStart.Enabled = false;
            this.buttonStart.Location = new Point(580, 46);
            this.buttonStart.Size = new Size(130, 28);
            this.buttonStart.Text = "Start";
            this.buttonStart.Click += new System.EventHandler(this.buttonStart_Click);
            this.result.Location = new Point(10, 90);
            this.result.Size = new Size(300, 18);
            this.result.Text = "Results for UDP";
            this.txLabel.Location = new Point(10, 123);
            this.txLabel.Size = new Size(40, 18);
            this.txLabel.Text = "TX";
            this.txInfoSizeLabel.Location = new Point(55, 123);
            this.txInfoSizeLabel.Size = new Size(45, 18);
            this.txInfoSizeLabel.Text = "Size";
            this.txInfoSize.Location = new Point(105, 120);
            this.txInfoSize.ReadOnly = true;
            this.txInfoSize.Size = new Size(150, 22);
            this.txInfoDurationLabel.Location = new Point(270, 123);
            this.txInfoDurationLabel.Size = new Size(70, 18);
            this.txInfoDurationLabel.Text = "Duration";
            this.txInfoDuration.Location = new Point(345, 120);
            this.txInfoDuration.ReadOnly = true;
            this.txInfoDuration.Size = new Size(130, 22);
            this.txInfoThroughputLabel.Location = new Point(490, 123);
            this.txInfoThroughputLabel.Size = new Size(85, 18);
            this.txInfoThroughputLabel.Text = "Throughput";
            this.txInfoThroughput.Location = new Point(580, 120);
            this.txInfoThroughput.ReadOnly = true;
            this.txInfoThroughput.Size = new Size(130, 22);
            this.rxLabel.Location = new Point(10, 158);
            this.rxLabel.Size = new Size(40, 18);
            this.rxLabel.Text = "RX";
            this.rxInfoSizeLabel.Location = new Point(55, 158);
            this.rxInfoSizeLabel.Size = new Size(45, 18);
            this.rxInfoSizeLabel.Text = "Size";
            this.rxInfoSize.Location = new Point(105, 155);
            this.rxInfoSize.ReadOnly = true;
            this.rxInfoSize.Size = new Size(150, 22);
            this.rxInfoDurationLabel.Location = new Point(270, 158);
            this.rxInfoDurationLabel.Size = new Size(70, 18);
            this.rxInfoDurationLabel.Text = "Duration";
            this.rxInfoDuration.Location = new Point(345, 155);
            this.rxInfoDuration.ReadOnly = true;
            this.rxInfoDuration.Size = new Size(130, 22);
            this.rxInfoThroughputLabel.Location = new Point(490, 158);
            this.rxInfoThroughputLabel.Size = new Size(85, 18);
            this.rxInfoThroughputLabel.Text = "Throughput";
            this.rxInfoThroughput.Location = new Point(580, 155);
            this.rxInfoThroughput.ReadOnly = true;
            this.rxInfoThroughput.Size = new Size(130, 22);
            this.txProgressBar.Location = new Point(10, 195);
            this.txProgressBar.Size = new Size(700, 18);
            this.rxProgressBar.Location = new Point(10, 220);
            this.rxProgressBar.Size = new Size(700, 18);
            this.rxPercent.Location = new Point(720, 220);
            this.rxPercent.Size = new Size(60, 18);
            //
            // statusStrip1
            //
            this.statusStrip1.Items.AddRange(new ToolStripItem[] { this.toolStripStatusLabel1 });
            this.statusStrip1.Name = "statusStrip1";
            this.toolStripStatusLabel1.Name = "toolStripStatusLabel1";
            //
            // printDocument1 and the background workers
            //
            this.printDocument1.PrintPage += new System.Drawing.Printing.PrintPageEventHandler(this.printDocument1_PrintPage_1);
            this.Send_UDP_backgroundWorker.WorkerReportsProgress = true;
            this.Send_UDP_backgroundWorker.DoWork += new System.ComponentModel.DoWorkEventHandler(this.Send_UDP_backgroundWorker_DoWork);
            this.Send_UDP_backgroundWorker.ProgressChanged += new System.ComponentModel.ProgressChangedEventHandler(this.Send_UDP_backgroundWorker_ProgressChanged);
            this.Send_UDP_backgroundWorker.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.Send_UDP_backgroundWorker_RunWorkerCompleted);
            this.Send_TCPbackgroundWorker.WorkerReportsProgress = true;
            this.Send_TCPbackgroundWorker.DoWork += new System.ComponentModel.DoWorkEventHandler(this.Send_TCPbackgroundWorker_DoWork);
            this.Send_TCPbackgroundWorker.ProgressChanged += new System.ComponentModel.ProgressChangedEventHandler(this.Send_TCPbackgroundWorker_ProgressChanged);
            this.Send_TCPbackgroundWorker.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.Send_TCPbackgroundWorker_RunWorkerCompleted);
            //
            // MainForm
            //
            this.ClientSize = new Size(1010, 670);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.TestName);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.FileSelectValue);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.progressBar1);
            this.Controls.Add(this.tabControl1);
            this.Controls.Add(this.statusStrip1);
            this.Controls.Add(this.menuStrip1);
            this.DoubleBuffered = true;
            this.KeyPreview = true;
            this.MainMenuStrip = this.menuStrip1;
            this.Name = "MainForm";
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "Net Prowler Controller";
            this.Load += new System.EventHandler(this.MainForm_Load);
            this.Paint += new PaintEventHandler(this.MainForm_Paint);
            this.KeyDown += new KeyEventHandler(this.KeyEvent);
            this.menuStrip1.ResumeLayout(false);
            this.menuStrip1.PerformLayout();
            this.panel1.ResumeLayout(false);
            this.groupBox1.ResumeLayout(false);
            this.tabControl1.ResumeLayout(false);
            this.FirmwareUpdateTab.ResumeLayout(false);
            this.FirmwareUpdateTab.PerformLayout();
            this.ThrouputTab.ResumeLayout(false);
            this.ThrouputTab.PerformLayout();
            this.statusStrip1.ResumeLayout(false);
            this.statusStrip1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion
    }
}

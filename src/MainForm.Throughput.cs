/*
 * Runs a network throughput test and a few side tasks. start() reads the delay and size boxes and
 * sends a start command over the control socket m_clientSocket. sendTCPData and sendUDPData open a
 * data socket once and hand the send loop to a BackgroundWorker, and each worker's completion
 * sends the stop command. The workers, the progress and result methods and the one-byte control
 * commands share pktCount, packetSize, Delay, totalDataSize and the flags throughput and isAbort:
 * stop() clears throughput to end a send loop, and abort() sets isAbort so late result reports are
 * dropped. The form methods reach controls through Invoke, which runs the change on the UI thread
 * and waits for it. The file also exports selected saved lists to a PDF, renders a panel capture
 * for printing, checks driver installation through a marker file and the event log, and closes
 * sockets and USB handles on dispose.
 */
using System;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.IO;
using System.Drawing.Printing;
using System.Drawing;



namespace NetProwler
{
    public partial class MainForm : System.Windows.Forms.Form
    {
        /// <summary>
        /// Opens the TCP data connection to the address in dstIpAddresst on port 50000 only while
        /// dataSock is still null, so later runs reuse the first socket. It then derives the packet
        /// count from totalDataSize and packetSize, records the start time in Unix milliseconds and
        /// starts Send_TCPbackgroundWorker, whose loop sends the packets.
        /// </summary>
        public void sendTCPData()
        {
            try
            {
                if (dataSock == null)
                {
                    
                    // IPAddress.Parse throws FormatException on text that is not an address; only
                    // SocketException is caught below, so that error leaves this method.
                    System.Net.IPAddress serverAddr = System.Net.IPAddress.Parse(dstIpAddresst.Text);
                    int port = 50000;


                    // The address family follows the parsed address, so an IPv6 address gives an
                    // IPv6 socket.
                    dataSock = new System.Net.Sockets.Socket(serverAddr.AddressFamily, System.Net.Sockets.SocketType.Stream,System.Net.Sockets.ProtocolType.Tcp);

                    // connect
                    System.Net.IPEndPoint endPoint = new System.Net.IPEndPoint(serverAddr, port);
                    dataSock.Connect(endPoint);
                    // Both buffers are sized to one packet, but only on this first connect, so a
                    // later PacketSize change leaves them as they were.
                    dataSock.SendBufferSize = packetSize;
                    dataSock.ReceiveBufferSize = packetSize;
                }
                
                // Kilobytes times 1024, divided by the packet size, plus one: 100 KB with
                // 1024-byte packets gives 102400/1024+1 = 101 packets, and with 1000-byte packets
                // 102+1 = 103. A packetSize of zero throws DivideByZeroException, which the
                // handler below does not catch, and totals above 2,097,151 KB overflow the int
                // product.
                pktCount = (totalDataSize * 1024) / packetSize + 1;
                startTime = DateTimeHelperClass.CurrentUnixTimeMillis();
                // RunWorkerAsync throws InvalidOperationException while the worker is still busy
                // with an earlier run.
                Send_TCPbackgroundWorker.RunWorkerAsync();

            }
            catch (System.Net.Sockets.SocketException se)
            {
                string str;
                str = "\nTCP connection failed, is the server running?\n" + se.Message;
                MessageBox.Show(str);
            }
        }
        /// <summary>
        /// Same sequence as sendTCPData over a UDP socket on port 55500, kept in serverSocket and
        /// driven by Send_UDP_backgroundWorker. Connect on a datagram socket only fixes the default
        /// peer and sends nothing, so it does not show whether a server is listening.
        /// </summary>
        public void sendUDPData()
        {
            try
            {
                if (serverSocket == null)
                {
                    /* the string parameter must be the remote target IP address */
                    System.Net.IPAddress serverAddr = System.Net.IPAddress.Parse(dstIpAddresst.Text);
                    int port = 55500; //change this to your service port


                    serverSocket = new System.Net.Sockets.Socket(serverAddr.AddressFamily, System.Net.Sockets.SocketType.Dgram, System.Net.Sockets.ProtocolType.Udp);

                    // connect
                    System.Net.IPEndPoint endPoint = new System.Net.IPEndPoint(serverAddr, port);
                    serverSocket.Connect(endPoint);
                    serverSocket.SendBufferSize = packetSize;
                    serverSocket.ReceiveBufferSize = packetSize;
                }
                
                pktCount = (totalDataSize * 1024) / packetSize + 1;
                startTime = DateTimeHelperClass.CurrentUnixTimeMillis();
                Send_UDP_backgroundWorker.RunWorkerAsync();

            }
            catch (System.Net.Sockets.SocketException se)
            {
                string str;
                str = "\n UDP Connection failed, is the server running?\n" + se.Message;
                MessageBox.Show(str);
            }

        }

        /// <summary>
        /// Sends the one-byte stop command on the control socket after a 20 ms pause on the calling
        /// thread; both worker completion handlers call it. Only SocketException is caught and
        /// printed to the console, and with a null socket nothing is sent.
        /// </summary>
        public void sendThroughputStop()
        {
            byte[] data = { (byte)TP_COMMAND.CMD_Stop };
            try
            {
                System.Threading.Thread.Sleep(20);
                if (m_clientSocket != null)
                {

                    m_clientSocket.Send(data);
                }
            }
            catch (System.Net.Sockets.SocketException e)
            {
                Console.WriteLine(e.ToString());
                Console.Write(e.StackTrace);
            }
        }

        /// <summary>
        /// Stops a run: isAbort makes updateRXInfo and updateTXInfo return early from here on,
        /// stop() clears throughput so each send loop ends at its next check, and the abort command
        /// reaches the remote side before the data sockets close. Then all six result fields, both
        /// bars and the percent are cleared and the transport choices and Start caption restored.
        /// </summary>
        public void abort()
        {
            isAbort = true;
            stop();
            abortThroughput();
            System.Threading.Thread.Sleep(100);
            Shutdown_Data_Socket();
            Shutdown_Sever_Socket();
            rxInfoSize.Text = "";
            txInfoSize.Text = "";
            rxInfoDuration.Text = "";
            txInfoDuration.Text = "";
            rxInfoThroughput.Text = "";
            txInfoThroughput.Text = "";
            txProgressBar.Value = 0;
            rxProgressBar.Value = 0;
            rxPercent.Text = "";
            tcp.Enabled = true;
            udp.Enabled = true;
            buttonStart.Text = START;

        }

        /// <summary>
        /// Prepares a run: shows only the transmit bar, clears the six result fields, locks the tcp
        /// and udp choices and turns the button into Abort. Empty delay or size boxes are filled
        /// with their defaults before parsing, then startThroughput sends the start command with
        /// the parsed size.
        /// </summary>
        public void start()
        {


            isAbort = false;
            this.txProgressBar.Value = 0;
            this.txProgressBar.Visible = true;
            this.rxProgressBar.Value = 0;
            this.rxProgressBar.Visible = false;
            this.rxProgressBar.Value = 0;
            this.rxPercent.Visible = false;
            this.rxInfoSize.Text = "";
            this.txInfoSize.Text = "";
            this.rxInfoDuration.Text = "";
            this.txInfoDuration.Text = "";
            this.rxInfoThroughput.Text = "";
            this.txInfoThroughput.Text = "";
            this.txInfoDurationLabel.Visible = true;
            this.txInfoSizeLabel.Visible = true;
            this.txInfoThroughputLabel.Visible = true;
            this.rxLabel.Visible = true;
 
            tcp.Enabled = false;
            udp.Enabled = false;
            buttonStart.Text = ABORT;

            if (delay.Text.Trim().Length == 0)
            {
                delay.Text = DEFAULT_UDP_DELAY_MILLISECOND;
            }

            if (dataSize.Text.Trim().Length == 0)
            {
                dataSize.Text = DEFAULT_DATA_SIZE_KB;
            }

            // If either box does not parse, the error is shown and startThroughput still runs with
            // what the fields held before; with delay "5" and size "abc", Delay becomes 5 while
            // totalDataSize keeps its earlier value.
            try
            {
                Delay = Convert.ToInt32(delay.Text);
                totalDataSize = Convert.ToInt32(dataSize.Text);
            }
            catch (System.Exception e)
            {
                // The message box caption is the exception type, such as FormatException, and its
                // text begins with the form name and this method.
                HandleException(this.Name + ":" + System.Reflection.MethodInfo.GetCurrentMethod(), e);
            }

            startThroughput();
        }

        /// <summary>
        /// Shows where an exception was caught and what failed.
        /// </summary>
        private void HandleException(string where, System.Exception e)
        {
            MessageBox.Show(where + "\r\n" + e.Message, e.GetType().Name);
        }

        private int MaxData
        {
            get
            {
                // Same formula and size as pktCount, so the progress bar maximum matches the number
                // of packets the workers send, also when start() kept an earlier size.
                return totalDataSize * 1024 / packetSize + 1;
            }
        }

        /// <summary>
        /// Re-enables the tcp and udp choices on the UI thread through Invoke, then clears
        /// throughput, the flag the send loops and the WiFi and LED senders check. Invoke throws if
        /// the window handle has not been created or was destroyed.
        /// </summary>
        public void stop()
        {
            base.Invoke(new MethodInvoker(delegate ()
            {
                tcp.Enabled = true;
                udp.Enabled = true;
            }));
            throughput = false;
        }

        public void updateRXData(int size)
        {



            base.Invoke(new MethodInvoker(delegate ()
                {
                    // Value is first set to size if it fits, then to size-1 for any positive size.
                    // Callers pass a count below pktCount, which is Maximum, so both fit.
                    if (size <= rxProgressBar.Maximum) rxProgressBar.Value = size;
                    if (size > 0) rxProgressBar.Value = (size - 1);
                    // The int cast floors the percentage: Value 49 of Maximum 101 is 48.5, shown
                    // as 48 %.
                    int percentage = (int)(((double)rxProgressBar.Value / (double)rxProgressBar.Maximum) * 100);
                    rxPercent.Text = string.Format("{0} %", percentage);
                }));
        }
        /// <summary>
        /// Moves the transmit bar the same way as updateRXData. The workers pass their loop index
        /// i, so the last packet of a 101-packet run passes 100 and leaves Value 99 against Maximum
        /// 101.
        /// </summary>
        public void updateTXData(int size)
        {
            base.Invoke(new MethodInvoker(delegate ()
            {
                if (size <= txProgressBar.Maximum) txProgressBar.Value = size;
                if (size > 0) txProgressBar.Value = size - 1;
                int percentage = (int)(((double)txProgressBar.Value / (double)txProgressBar.Maximum) * 100);

            }));
        }

        /// <summary>
        /// Write-only. It stores the new size first, because MaxData reads packetSize, then resets
        /// both bars to the new maximum and zero on the UI thread; with totalDataSize 100 and a
        /// value of 512 the maximum becomes 102400/512+1 = 201.
        /// </summary>
        public int PacketSize
        {
            set
            {

                packetSize = value;
                this.Invoke(new MethodInvoker(delegate ()
                {
                    txProgressBar.Maximum = MaxData;
                    txProgressBar.Value = 0;
                    rxProgressBar.Maximum = MaxData;
                    rxProgressBar.Value = 0;
                }));
            }
        }

        /// <summary>
        /// Converts a byte count and a time in seconds to Mbps with 1024-based megabits: 2,097,152
        /// bytes in 4 s gives 2*8/4 = 4.000 Mbps. Float division means a time of zero yields
        /// infinity, or NaN with zero bytes, and no exception.
        /// </summary>
        public void updateRXInfo(int dataSize, float time)
        {
            if (isAbort) return;
            float tp = (float)((((float)dataSize) / 1024.0 / 1024.0) * 8 / time);

            base.Invoke(new MethodInvoker(delegate ()
            {
                txProgressBar.Visible = false;
                rxProgressBar.Visible = true;
                rxPercent.Visible = false;

                // These figures go into the tx labels and the receive bar is shown, while
                // updateTXInfo writes the rx labels; keep that pairing when changing the layout.
                this.txLabel.Visible = true;
                txInfoSize.Text = String.Format("{0} Bytes", dataSize);
                txInfoDuration.Text = String.Format("{0:f1} Seconds", time);
                txInfoThroughput.Text = String.Format("{0:f3} Mbps", tp);

                rxInfoSizeLabel.Visible = true;
                rxInfoDurationLabel.Visible = true;
                rxInfoThroughputLabel.Visible = true;

            }));
        }

        /// <summary>
        /// Same formula as updateRXInfo, with the figures written to the rx labels. It then
        /// restores the Start caption and calls stop(), which clears throughput and re-enables the
        /// transport choices, so this report ends a run in the UI. When isAbort is set nothing here
        /// runs, stop() included.
        /// </summary>
        public void updateTXInfo(int dataSize, float time)
        {
            if (isAbort) return;
            float tp = (float)(((float)dataSize) / 1024.0 / 1024.0 * 8.0 / time);

            base.Invoke(new MethodInvoker(delegate ()
            {

                rxProgressBar.Visible = false;
                rxPercent.Visible = false;

                this.rxInfoSize.Text = String.Format("{0} Bytes", dataSize);
                this.rxInfoDuration.Text = String.Format("{0:f1} Seconds", time);
                this.rxInfoThroughput.Text = String.Format("{0:f3} Mbps", tp);

                this.buttonStart.Text = START;


            }));

            this.stop();
        }

        /// <summary>
        /// Sends the one-byte result acknowledgement. Unlike the start and stop acknowledgements it
        /// catches every exception type, so an ObjectDisposedException from a closed socket is
        /// printed rather than thrown.
        /// </summary>
        public void sendThroughputInfoAck()
        {
            byte[] data = { (byte)TP_COMMAND.CMD_Result_Ack };
            try
            {
                if (m_clientSocket != null)
                {

                    m_clientSocket.Send(data);
                }
            }
            catch (System.Exception e)
            {
                Console.WriteLine(e.ToString());
                Console.Write(e.StackTrace);
            }
        }

        /// <summary>
        /// One-byte start acknowledgement; with m_clientSocket null nothing is sent and no error
        /// appears.
        /// </summary>
        public void sendThroughputStartAck()
        {
            byte[] data = { (byte)TP_COMMAND.CMD_Start_Ack };
            try
            {
                if (m_clientSocket != null)
                {

                    m_clientSocket.Send(data);
                }
            }
            catch (System.Net.Sockets.SocketException e)
            {
                Console.WriteLine(e.ToString());
                Console.Write(e.StackTrace);
            }

        }

        public void sendThroughputStopAck()
        {
            byte[] data = { (byte)TP_COMMAND.CMD_Stop_Ack };
            try
            {
                if (m_clientSocket != null)
                {

                    m_clientSocket.Send(data);
                }
            }
            catch (System.Net.Sockets.SocketException e)
            {
                Console.WriteLine(e.ToString());
                Console.Write(e.StackTrace);
            }

        }

        /// <summary>
        /// Builds the start message with BinaryWriter: the command byte, then transport_type in the
        /// binary size of its field type, then totalDataSize as a four-byte little-endian int.
        /// MemoryStream.ToArray still returns the bytes after the writer's disposal has closed the
        /// stream, so reading them after the using block works.
        /// </summary>
        public void startThroughput()
        {
            MemoryStream Memorystreamdata = new MemoryStream();
            using (BinaryWriter binarywriter = new BinaryWriter(Memorystreamdata))
            {
                binarywriter.Write((byte)TP_COMMAND.CMD_Start);
                binarywriter.Write(transport_type);
                binarywriter.Write(totalDataSize);
            }
            byte[] data = Memorystreamdata.ToArray();

            try
            {
                if (m_clientSocket != null)
                {

                    m_clientSocket.Send(data);
                }
            }
            catch (System.Net.Sockets.SocketException e)
            {
                Console.WriteLine(e.ToString());
                Console.Write(e.StackTrace);
            }
        }

        /// <summary>
        /// One-byte abort command, sent by abort() before the data sockets are shut down.
        /// </summary>
        public void abortThroughput()
        {
            byte[] data = { (byte)TP_COMMAND.CMD_Abort };
            try
            {
                if (m_clientSocket != null)
                {

                    m_clientSocket.Send(data);
                }
            }
            catch (System.Net.Sockets.SocketException e)
            {
                Console.WriteLine(e.ToString());
                Console.Write(e.StackTrace);
            }
        }

        /// <summary>
        /// Sends the given bytes unchanged, but only when no run is active; a call during a run is
        /// dropped without notice. Every exception type is caught and printed.
        /// </summary>
        public void sendWiFiConfig(byte[] config)
        {
            if (throughput) return;

            try
            {
                if (m_clientSocket != null)
                {

                    m_clientSocket.Send(config);
                }
            }
            catch (System.Exception e)
            {
                Console.WriteLine(e.ToString());
                Console.Write(e.StackTrace);
            }
        }

        /// <summary>
        /// Saves the application settings, then sends the one-byte WiFi-config command through
        /// sendWiFiConfig; during a run both steps are skipped.
        /// </summary>
        private void sendConfigWiFi_Click(object sender, EventArgs e)
        {
            if (throughput) return;

            Properties.Settings.Default.Save();
            MemoryStream Memorystreamdata = new MemoryStream();
            using (BinaryWriter binarywriter = new BinaryWriter(Memorystreamdata))
            {
                binarywriter.Write((byte)TP_COMMAND.CMD_WIFI_CONFIG_SEND);
                binarywriter.Flush();
            }
            byte[] data = Memorystreamdata.ToArray();

            sendWiFiConfig(data);
        }

        private void ledSlider_Scroll(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Writes level into element 1 of TX_LED_PKT and sends the whole packet; the element stays
        /// changed for later calls. The double cast through object lets an sbyte[] pass as byte[],
        /// which C# does not allow directly, so a level of -1 goes out as the byte 255.
        /// </summary>
        public void sendLEDlevel(sbyte level)
        {
            if (throughput) return;
            TX_LED_PKT[1] = level;
            byte[] data = (byte[])(object)TX_LED_PKT;
            try
            {
                if (m_clientSocket != null)
                {

                    m_clientSocket.Send(data);
                }
            }
            catch (System.Exception e)
            {
                Console.WriteLine(e.ToString());
                Console.Write(e.StackTrace);
            }
        }

        /// <summary>
        /// Sends pktCount zero-filled datagrams of packetSize bytes while throughput stays true,
        /// adding each to Transfer_size, moving the transmit bar and sleeping Delay ms between
        /// packets. With Delay 10 and 101 packets the sleeps alone take about a second. Each
        /// updateTXData call blocks the loop until the UI thread has applied it.
        /// </summary>
        private void Send_UDP_backgroundWorker_DoWork(object sender, System.ComponentModel.DoWorkEventArgs e)
        {
            Transfer_size = 0;
            byte[] sdata = new byte[packetSize];
            // throughput is read once per packet, so clearing it in stop() ends the loop after the
            // packet in progress.
            for (int i = 0; (i < pktCount && throughput); i++)
            {
                serverSocket.Send(sdata);
                Transfer_size += packetSize;
                updateTXData(i);
                System.Threading.Thread.Sleep(Delay);
            }
            e.Result = true;

            System.Windows.Forms.Application.DoEvents();
        }

        private void Send_UDP_backgroundWorker_ProgressChanged(object sender, System.ComponentModel.ProgressChangedEventArgs e)
        {

        }

        /// <summary>
        /// Runs when the UDP loop ends, whether it finished, was stopped or threw, and tells the
        /// remote side to stop.
        /// </summary>
        private void Send_UDP_backgroundWorker_RunWorkerCompleted(object sender, System.ComponentModel.RunWorkerCompletedEventArgs e)
        {

            sendThroughputStop();

        }

        /// <summary>
        /// The TCP version of the loop. NoDelay turns off Nagle coalescing so each Send goes out
        /// without waiting for more data. If the socket is not connected no packets are sent, yet
        /// the worker still completes and its handler sends the stop command.
        /// </summary>
        private void Send_TCPbackgroundWorker_DoWork(object sender, System.ComponentModel.DoWorkEventArgs e)
        {
            Transfer_size = 0;
            dataSock.NoDelay = true;
            byte[] sdata = new byte[packetSize];
            if (dataSock.Connected)
            {
                for (int i = 0; (i < pktCount && throughput); i++)
                {
                    
                    // An exception here ends DoWork; BackgroundWorker passes it to
                    // RunWorkerCompleted as e.Error, and the handler sends the stop command either
                    // way.
                    dataSock.Send(sdata);
                    Transfer_size += packetSize;
                    updateTXData(i);
                    System.Threading.Thread.Sleep(Delay);
                }
            }
            e.Result = true;

            System.Windows.Forms.Application.DoEvents();
        }

        private void Send_TCPbackgroundWorker_ProgressChanged(object sender, System.ComponentModel.ProgressChangedEventArgs e)
        {

        }

        private void Send_TCPbackgroundWorker_RunWorkerCompleted(object sender, System.ComponentModel.RunWorkerCompletedEventArgs e)
        {

            sendThroughputStop();


        }

        private void dhcpEnabled_CheckedChanged_1(object sender, EventArgs e)
        {
        }

        private void tabControl1_SelectedIndexChanged(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Exports the lists of the selected saved files to a PDF. For each selected item it loads
        /// the file with restore_file_data and, when the low three bits of Data_modes equal 4, adds
        /// a three-column table of name, IP and MAC with one row per non-empty entry. If no file
        /// qualified, a table with only the headers is written. Nothing happens if the dialog is
        /// cancelled or the file list is empty.
        /// </summary>
        private void createListPdfToolStripMenuItem_Click(object sender, System.EventArgs e)
        {
            ushort i;
            int addr = 0;

            SaveFileDialog saveFileDialog = new SaveFileDialog();

            // Set the dialog title and accept only PDF files
            saveFileDialog.Title = "Select Pdf output file:";
            saveFileDialog.Filter = "PDF|*.Pdf";
            saveFileDialog.FileName = "Test Results.Pdf";

            // If user clicked OK, proceeded opening it
            if ((saveFileDialog.ShowDialog() == DialogResult.OK) && (FileSelectValue.Items.Count != 0))
            {
                // The DoEvents calls process pending window messages around a one-second pause on
                // the UI thread; Paint_enable stays false until the export finishes.
                Application.DoEvents();
                System.Threading.Thread.Sleep(1000);
                Application.DoEvents();
                Paint_enable = false;
                // Letter page with 20-point margins, so the fixed 416-point table width fits the
                // 612-40 = 572-point text width.
                iTextSharp.text.Document doc = new iTextSharp.text.Document(iTextSharp.text.PageSize.Letter, 20, 20, 20, 20);
                iTextSharp.text.pdf.PdfWriter writer = iTextSharp.text.pdf.PdfWriter.GetInstance(doc, new FileStream(saveFileDialog.FileName, FileMode.Create));

                {

                    doc.Open();

                    int Results = 0;
                    int WiFi_Results = 0;
                    for (int aa=0;aa<FileSelectValue.Items.Count; aa++)
                    {
                        if (FileSelectValue.GetSelected(aa))
                        {
                            // restore_file_data takes a byte, so indices above 255 wrap: item 256
                            // passes 0.
                            restore_file_data((byte)aa);

                            iTextSharp.text.Paragraph ParagraphSpace = new iTextSharp.text.Paragraph("");
                            doc.Add(ParagraphSpace);
                            // Data_modes 12 (binary 1100) gives 12 & 7 = 4 and qualifies; 5 gives
                            // 5 and does not.
                            if ((Data_modes & 7) == 4)
                            { 
                            // Any qualifying file sets Results, which suppresses the header-only
                            // table written after the loop.
                            Results = 1;
                            iTextSharp.text.pdf.PdfPTable table = new iTextSharp.text.pdf.PdfPTable(3);

                        
                            table.TotalWidth = 416f;
                            table.LockedWidth = true;
                            table.HorizontalAlignment = 0;
                            table.SpacingBefore = 20f;
                            table.SpacingAfter = 30f;



                            iTextSharp.text.pdf.PdfPCell header = new iTextSharp.text.pdf.PdfPCell(new iTextSharp.text.Phrase(Test_Name[Language] + " " + TestName.Text));
                            header.Colspan = 3;
                            header.HorizontalAlignment = 1; //0=Left, 1=Centre, 2=Right
                            table.AddCell(header);

                            table.AddCell(Device_Name[Language]);
                            table.AddCell("IP");
                            table.AddCell("MAC");

                            // A list slot is 108 * 64 bytes: 246 whole entries; past them lies the next list.
                            for (i = 0; i < MaxListSegments * 64 / LIST_ENTRY_SIZE; i++)
                            {
                                // Each record is 28 bytes and list n starts at n * 108 * 64, where
                                // the read, write and display code keep it, so list 2 entry 5
                                // begins at 2*6912+140 = 13964.
                                addr = Ping_List_number * MaxListSegments * 64 + (LIST_ENTRY_SIZE * i);
                                OnPacket1(ListBuffer, addr);
                                if ((this.PingInfoList.ipaddr[0] != 0) || (this.PingInfoList.ipaddr[1] != 0) || (this.PingInfoList.ipaddr[2] != 0) || (this.PingInfoList.ipaddr[3] != 0))
                                {
                                    DisplayString1 = string.Format("{0}.{1}.{2}.{3}", this.PingInfoList.ipaddr[0], this.PingInfoList.ipaddr[1], this.PingInfoList.ipaddr[2], this.PingInfoList.ipaddr[3]);
                                    DisplayString2 = string.Format("{0:X2}:{1:X2}:{2:X2}:{3:X2}:{4:X2}:{5:X2}", this.PingInfoList.macaddr[0], this.PingInfoList.macaddr[1], this.PingInfoList.macaddr[2], this.PingInfoList.macaddr[3], this.PingInfoList.macaddr[4], this.PingInfoList.macaddr[5]);
                                    DisplayString3 = string.Format("{0}", this.PingInfoList.Name);
                                    table.AddCell(DisplayString3);
                                    table.AddCell(DisplayString1);
                                    table.AddCell(DisplayString2);
                                }

                                // NewPage runs on every one of the 246 iterations, before the
                                // table is added.
                                doc.NewPage();
                            }

                            doc.Add(table);
                            ParagraphSpace = new iTextSharp.text.Paragraph("");
                            doc.Add(ParagraphSpace);
                            }

                        }


                    }
                    if (Results==0)
                    {
                        iTextSharp.text.pdf.PdfPTable table = new iTextSharp.text.pdf.PdfPTable(3);

                        table.TotalWidth = 416f;
                        table.LockedWidth = true;
                        table.HorizontalAlignment = 0;
                        table.SpacingBefore = 20f;
                        table.SpacingAfter = 30f;

                        iTextSharp.text.pdf.PdfPCell header = new iTextSharp.text.pdf.PdfPCell(new iTextSharp.text.Phrase(Test_Name[Language] + " " + TestName.Text));
                        header.Colspan = 3;
                        header.HorizontalAlignment = 1; //0=Left, 1=Centre, 2=Right
                        table.AddCell(header);

                        table.AddCell(Device_Name[Language]);
                        table.AddCell("IP");
                        table.AddCell("MAC");
                        doc.Add(table);
                        iTextSharp.text.Paragraph ParagraphSpace = new iTextSharp.text.Paragraph("");
                        doc.Add(ParagraphSpace);
                    }


                    doc.Close();
                    try
                    {
                        System.Diagnostics.Process.Start(saveFileDialog.FileName);
                    }
                    catch (Exception ex)
                    {
                        // As in the Help menu: where the system has no opener, its message is shown.
                        MessageBox.Show(ex.Message);
                    }
                    // The loop left the last selected file's data loaded; this reloads the item
                    // SelectedIndex names, when there is one.
                    if (FileSelectValue.SelectedIndex >= 0) restore_file_data((byte)FileSelectValue.SelectedIndex);



                    Paint_enable = true;

                }
            }
        }

        /// <summary>
        /// F12 opens a console window the first time, replacing Console.Out with an auto-flushing
        /// writer on the new standard output so later Console.WriteLine calls appear there;
        /// pressing it again does nothing. Ctrl+A selects every file, and the exact Modifiers test
        /// means Ctrl+Shift+A does not.
        /// </summary>
        private void KeyEvent(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.F12)
            {
                if (!m_consoleVisible)
                {
                    Program.AllocConsole();
                    Console.WriteLine("Debug Console");
                    Console.Out.Close();
                    sw = new StreamWriter(Console.OpenStandardOutput());
                    sw.AutoFlush = true;
                    System.Console.SetOut(sw);
                    m_consoleVisible = true;
                }
                else
                {

                }
            }
            if ((e.KeyCode == Keys.A) && (e.Modifiers == Keys.Control))
            {
                selectAllCommand();

                      
            }
        }

        private void selectAllCommand()
        {
            FileSelectValue.BeginUpdate();
            FileSelectValue.Select();
            // Every item of the multi-select list is selected directly: keystrokes such as
            // Shift+End do not extend the selection on every platform.
            for (int i = 0; i < FileSelectValue.Items.Count; i++)
                FileSelectValue.SetSelected(i, true);
            FileSelectValue.EndUpdate();
        }
        /// <summary>
        /// Captures the panel at 320x240 and scales it for printing: 3840/320 and 2880/240 are both
        /// 12, the smaller is used, so the result is 3840x2880 pixels, which at the 1200 dpi set
        /// below prints 3.2 by 2.4 inches. The caller owns the returned bitmap; memoryImage keeps
        /// the unscaled capture, and its previous image is disposed first.
        /// </summary>
        private Bitmap setupBitmap()
        {
            int desired_x_res = 320;
            int desired_y_res = 240;
            float scale_factor = 0;
            float x_scale_factor = 0;
            float y_scale_factor = 0;

            x_scale_factor = 3840.0f / desired_x_res;
            y_scale_factor = 2880.0f / desired_y_res;
            if (y_scale_factor < x_scale_factor) scale_factor = y_scale_factor;
            else scale_factor = x_scale_factor;

            int x_new_res = (int)(desired_x_res * scale_factor);
            int y_new_res = (int)(desired_y_res * scale_factor);

            using Bitmap bmpScreenshot = new Bitmap(panel1.Bounds.Width, panel1.Bounds.Height, System.Drawing.Imaging.PixelFormat.Format32bppArgb);

            Invalidate();
            Application.DoEvents();


 
            Rectangle bounds = new Rectangle(0,0,320,240);
            {
                // Only the 320x240 rectangle at the origin is used; the list control is drawn at
                // its own bounds when visible, and three myPen5 lines frame the top, left and
                // right edges down to y 217.
                panel1.DrawToBitmap(bmpScreenshot, bounds);
                if (ListSelectValue.Visible) ListSelectValue.DrawToBitmap(bmpScreenshot, ListSelectValue.Bounds);
                using Graphics g1 = Graphics.FromImage(bmpScreenshot);
                g1.DrawLine(myPen5,1,1,319,1);
                g1.DrawLine(myPen5,1,1,1,217);
                g1.DrawLine(myPen5,319,1,319,217);
                memoryImage?.Dispose();
                // Clone creates a new bitmap from the bounds region, so memoryImage outlives
                // bmpScreenshot, which the using declaration disposes when the method returns.
                memoryImage = bmpScreenshot.Clone(bounds, bmpScreenshot.PixelFormat);
            }

            Bitmap image_to_print = new Bitmap(x_new_res, y_new_res);
            image_to_print.SetResolution(1200.0f, 1200.0f);
            using Graphics bmGraphics = Graphics.FromImage(image_to_print);
            bmGraphics.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;
            bmGraphics.DrawImage(memoryImage, 0, 0, x_new_res, y_new_res);

            return (image_to_print);
        }

        /// <summary>
        /// Looks in the process's current directory for a marker file named fileName and returns
        /// true when any line of it equals fileName exactly; a missing file or no matching line
        /// gives false. The path is joined with a backslash.
        /// </summary>
        private Boolean driversFileExist(String fileName)
        {
            String path = System.IO.Directory.GetCurrentDirectory() + "\\" + fileName;

            Console.WriteLine("get  file at {0}", path);
            if (File.Exists(path))
            {
                using (StreamReader sr = File.OpenText(path))
                {
                    String record = "";
                    while ((record = sr.ReadLine()) != null)
                    {
                        Console.WriteLine(record);
                        if (record == fileName)
                        {
                            Console.WriteLine("found driver file " + fileName + " !!!");
                            return true;
                        }
                    }
                }
            }





            return false;
        }

        /// <summary>
        /// Creates or overwrites the marker with the name's UTF-8 bytes and no line end. GetBytes
        /// writes no byte-order mark even though the encoding was built with one enabled, so the
        /// single line ReadLine returns equals the name and driversFileExist finds it.
        /// </summary>
        private void createDriversFile(String fileName)
        {
            String path = System.IO.Directory.GetCurrentDirectory() + "\\" + fileName;
            Console.WriteLine("***creating file at  {0} ***", path);
            using (FileStream fs = System.IO.File.Create(path))
            {
                Byte[] title = new System.Text.UTF8Encoding(true).GetBytes(fileName);
                fs.Write(title, 0, title.Length);
            }
        }
        /// <summary>
        /// An existing marker file answers true at once. Without one, versions 6.0 and 6.1 search
        /// the System event log, while any other version writes the marker and returns true without
        /// searching. The search takes entries with InstanceId 20001 or an ID of 20003 whose
        /// message contains instanceID; the first match writes the marker and ends the search,
        /// otherwise the result is false.
        /// </summary>
        private Boolean isDriverInstalled(String instanceID)
        {
            using System.Diagnostics.EventLog log = new System.Diagnostics.EventLog("System", ".");

            Console.WriteLine(instanceID + "\n");



            bool is_Win7;
            // Major 6 with minor 0 or 1 covers Windows Vista and 7; version 6.2 and later fall to
            // the other branch.
            if (Environment.OSVersion.Version.Major == 6 && Environment.OSVersion.Version.Minor <= 1)
                is_Win7 = true;
            else
                is_Win7 = false;
            Console.WriteLine(" major "  + Environment.OSVersion.Version.Major + " minor  " + Environment.OSVersion.Version.Minor);

            if (driversFileExist(instanceID))
            {
                return true;
            }
            else
            {
                if (is_Win7)
                {
                    Console.WriteLine("windows 7 detected");
                }
                else
                {
                    createDriversFile(instanceID);
                    return true;
                }
            }


            Boolean found = false;
            int entries = log.Entries.Count;
            foreach (System.Diagnostics.EventLogEntry logEntry in log.Entries)
            {
                Int64 eventId;
                // EventID is the event number without the qualifier bits that InstanceId carries,
                // so the two can differ for the same entry.
                if (is_Win7)
                {
                    eventId = logEntry.EventID;
                }
                else
                {
                    eventId = logEntry.InstanceId;
                }
                if (logEntry.InstanceId == 20001 || eventId == 20003)
                {
                    if (logEntry.Message.Contains(instanceID))
                    {

                        Console.WriteLine("Entry:" + "\n" + logEntry.Message + "\n");
                        Console.WriteLine((logEntry.TimeGenerated.ToLongTimeString()));

                        if (is_Win7)
                        {
                            found = true;
                            createDriversFile(instanceID);
                            break;
                        }
                    }
                }
            }
            if (found == false)
            {
                Console.WriteLine("device NOT found ");
                return false;
            }
            else
                return found;

        }

        /// <summary>
        /// Appends s and moves the caret to the end so the box scrolls to the newest text. It
        /// touches the control directly, so it must run on the UI thread, and each call rebuilds
        /// the whole Text string.
        /// </summary>
        private void updateStatusLog(string s)
        {
            this.textBox_StatusLog.Text += s;
            this.textBox_StatusLog.SelectionStart = this.textBox_StatusLog.Text.Length;
            this.textBox_StatusLog.ScrollToCaret();
        }

        private void selectAllButton_Click(object sender, EventArgs e)
        {
            selectAllCommand();
        }

        private void exportTestResultsButton_Click(object sender, EventArgs e)
        {
            writeChangesToProwler(false);

        }

        /// <summary>
        /// Saves pending changes with SaveFile(true) when Changed is set, then closes sockets and
        /// USB handles through Shutdown; both steps run whether or not disposing is true.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (Changed == true) SaveFile(true);

            Shutdown();
            // Components are disposed when Dispose is called, not when the finalizer runs.
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Closes what the program opened: the tester's sockets, the unit's handles and the USB
        /// device list.
        /// </summary>
        private void Shutdown()
        {
            Shutdown_Control_Socket();
            Shutdown_Data_Socket();
            Shutdown_Sever_Socket();
            if (hidHandle != null) hidHandle.Close();
            if (usbHIDDevices != null) usbHIDDevices.Dispose();
        }


    }

}

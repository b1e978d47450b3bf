/*
 * Integration tests that drive MainForm's throughput tab against a separate tester process over
 * loopback TCP. An xUnit class fixture starts the tester once for the whole class and kills it at
 * the end. Each test gets its own form, working folder and reset settings through the constructor
 * and Dispose. Tests type the address and port, press buttons through Ui, and treat the result
 * boxes filling in and the transport buttons being enabled again as the end of a run. One test
 * replaces the tester with its own listener so it controls exactly what the form receives.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Windows.Forms;
using Xunit;

namespace NetProwler.Tests
{
    /// <summary>The stand-in network tester, started once for the throughput tests.</summary>
    public sealed class TesterProgram : IDisposable
    {
        /// <summary>
        /// Kept as a string because it goes both onto the tester's command line and into the form's
        /// port box.
        /// </summary>
        public const string Port = "7321";
        readonly Process tester;

        public TesterProgram()
        {
            string exe = Path.Combine(Ui.Samples, "Tester", "bin", "Debug", "net48", "NetProwler.Tester.exe");
            // The exe path is quoted so spaces in it don't split the argument, and standard output
            // is redirected so the constructor can wait until the tester is ready.
            tester = Process.Start(new ProcessStartInfo("mono", "\"" + exe + "\" " + Port) { UseShellExecute = false, RedirectStandardOutput = true });
            string line;
            // Blocks until the tester reports that it is listening, so no test connects before the
            // port is open; if the process ends first, ReadLine returns null and the loop stops.
            while ((line = tester.StandardOutput.ReadLine()) != null && !line.StartsWith("tester listening")) { }
            // Keeps draining the redirected output so a full pipe can't stall the tester; as a
            // background thread it doesn't keep the test run alive.
            new System.Threading.Thread(() => tester.StandardOutput.ReadToEnd()) { IsBackground = true }.Start();
        }

        public void Dispose()
        {
            tester.Kill();
        }
    }

    /// <summary>Connect, UDP and TCP runs, abort and disconnect against the stand-in tester.</summary>
    public class ThroughputTests : IClassFixture<TesterProgram>, IDisposable
    {
        /// <summary>
        /// With plugUnit false the unit variables point at a unit.dat that is never copied in, so
        /// no unit is present for these tests.
        /// </summary>
        readonly string folder = Ui.Folder(plugUnit: false);
        readonly MainForm form;

        public ThroughputTests(TesterProgram tester)
        {
            form = Ui.Start();
            // Switches to the tab control's second page before any test touches its controls.
            Ui.Get<TabControl>(form, "tabControl1").SelectedIndex = 1;
            Ui.Pump(100);
        }

        public void Dispose()
        {
            // A dialog raised while the form closes is answered with Cancel. Settings are reset
            // afterwards so choices a test made, such as the Spanish menu item, don't carry into
            // the next test.
            Ui.Answering(form.Dispose, "Cancel");
            Properties.Settings.Default.Reset();
        }

        string Box(string name)
        {
            return Ui.Get<TextBox>(form, name).Text;
        }

        void Connect()
        {
            Ui.Get<TextBox>(form, "dstIpAddresst").Text = "127.0.0.1";
            Ui.Get<TextBox>(form, "dstPort").Text = TesterProgram.Port;
            Ui.Click(form, "buttonConnect");
        }

        void Run(string sizeKB)
        {
            Ui.Get<TextBox>(form, "dataSize").Text = sizeKB;
            Ui.Click(form, "buttonStart");
            // The run has ended when stop() gives the transport choice back.
            Ui.WaitFor(() => Box("rxInfoSize") != "" && Ui.Get<RadioButton>(form, "udp").Enabled, 20000);
            // The short pump lets the handlers that run after the end of the run finish before the
            // test reads the boxes.
            Ui.Pump(300);
        }

        [Fact]
        public void ConnectEnablesStartAndDisconnectFreesTheAddress()
        {
            var start = Ui.Get<Button>(form, "buttonStart");
            Assert.False(start.Enabled);
            Connect();
            Assert.True(start.Enabled);
            Assert.False(Ui.Get<TextBox>(form, "dstIpAddresst").Enabled);
            // A second click on the same button disconnects, which disables Start and makes the
            // address and port editable again.
            Ui.Click(form, "buttonConnect");
            Assert.False(start.Enabled);
            Assert.True(Ui.Get<TextBox>(form, "dstIpAddresst").Enabled);
            Assert.True(Ui.Get<TextBox>(form, "dstPort").Enabled);
        }

        [Fact]
        public void ConnectWithNoAddressShowsTheCodesMessage()
        {
            // With both boxes empty, the form answers with a message box, acknowledged here with
            // OK; its text ends in a newline.
            var said = Ui.Answering(() => Ui.Click(form, "buttonConnect"), "OK");
            Assert.Equal("IP Address and Port Number are required to connect to the Server\n", said[0]);
            Assert.False(Ui.Get<Button>(form, "buttonStart").Enabled);
            // A port that is not a number is reported, and Connect can be pressed again.
            Ui.Get<TextBox>(form, "dstIpAddresst").Text = "127.0.0.1";
            Ui.Get<TextBox>(form, "dstPort").Text = "73x";
            said = Ui.Answering(() => Ui.Click(form, "buttonConnect"), "OK");
            // Checked with EndsWith, so whatever the form puts before the parsing exception's
            // message is not pinned down.
            Assert.EndsWith("Input string was not in a correct format.", said[0]);
            Assert.True(Ui.Get<Button>(form, "buttonConnect").Enabled);
            Assert.False(Ui.Get<Button>(form, "buttonStart").Enabled);
        }

        [Fact]
        public void WhenTheTesterClosesTheConnectionThePcStopsReadingAndStartAndAbortStillWork()
        {
            // The test's own tester, on a port above 32767 (Linux gives one for port 0). It ends a
            // run and closes the connection.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            Ui.Get<TextBox>(form, "dstIpAddresst").Text = "127.0.0.1";
            Ui.Get<TextBox>(form, "dstPort").Text = ((IPEndPoint)listener.LocalEndpoint).Port.ToString();
            Ui.Click(form, "buttonConnect");
            // Only one control connection is expected; the listener is stopped right away so
            // nothing else can connect.
            using (Socket control = listener.AcceptSocket())
            {
                listener.Stop();
                // Sends a single end-of-run command byte, then closes the sending side so the form
                // reaches end of stream right after it.
                control.Send(new[] { (byte)ProwlerDefines.CMD_MANUAL_THRPUT_END });
                control.Shutdown(SocketShutdown.Send);
                Ui.WaitFor(() => Box("rxInfoSize") != "");
                Ui.Pump(1000);
                // The end of the run is taken and acknowledged once; the closed connection is not
                // read again.
                var acks = new byte[4096];
                // Receive returns what has arrived, so after a second of pumping a count of 1
                // means exactly one reply was sent.
                Assert.Equal(1, control.Receive(acks));
                Assert.Equal((byte)TP_COMMAND.CMD_Stop_Ack, acks[0]);
            }
            Ui.Pump(300);
            // Start and then Abort on the closed connection; two OK answers are queued in case
            // dialogs open, but the test expects none.
            var said = Ui.Answering(() =>
            {
                Ui.Click(form, "buttonStart");
                Ui.Pump(300);
                Ui.Click(form, "buttonStart");
            }, "OK", "OK");
            Assert.Empty(said);
            Assert.Equal("Start", Ui.Get<Button>(form, "buttonStart").Text);
            Assert.True(Ui.Get<RadioButton>(form, "tcp").Enabled);
            // Disconnecting after the peer has closed reports a failed control socket shutdown,
            // yet still frees the address box.
            said = Ui.Answering(() => Ui.Click(form, "buttonConnect"), "OK");
            Assert.StartsWith("\nControl socket shutdown failed", said.Single());
            Assert.True(Ui.Get<TextBox>(form, "dstIpAddresst").Enabled);
        }

        [Fact]
        public void UdpThenTcpRunsFillBothResultRowsInSpanishToo()
        {
            // The result label is later compared with entry 1 of its text table, so Spanish is
            // index 1 in these tables.
            Ui.Click(form, "españolToolStripMenuItem");
            Connect();
            Ui.Get<TextBox>(form, "delay").Text = "1";
            Run("20");
            // 20 KB in packets of 1400 bytes, plus one: 15 packets.
            Assert.Equal("21000 Bytes", Box("txInfoSize"));
            Assert.EndsWith("Mbps", Box("txInfoThroughput"));
            Assert.EndsWith("Mbps", Box("rxInfoThroughput"));
            Assert.True(Ui.Get<RadioButton>(form, "udp").Enabled);

            Ui.Get<RadioButton>(form, "tcp").Checked = true;
            Assert.Equal(Ui.Text(form, "Results_for_TCP", 1), Ui.Get<Label>(form, "result").Text);
            Run("30");
            // 30 KB is 30720 bytes: 21 whole 1400-byte units plus one gives 22 × 1400 = 30800,
            // sent and received alike.
            Assert.Equal("30800 Bytes", Box("txInfoSize"));
            Assert.Equal("30800 Bytes", Box("rxInfoSize"));
            Assert.Equal("Start", Ui.Get<Button>(form, "buttonStart").Text);
        }

        [Fact]
        public void ATcpRunInWhichThePcFallsBehindStillReceivesEveryByte()
        {
            Connect();
            Ui.Get<RadioButton>(form, "tcp").Checked = true;
            Ui.Get<TextBox>(form, "delay").Text = "1";
            Ui.Get<TextBox>(form, "dataSize").Text = "1000";
            Ui.Click(form, "buttonStart");
            // Four times while the data comes back, stop pumping messages for a second: the receive
            // callbacks wait on Invoke, so the PC falls behind.
            foreach (int packets in new[] { 100, 250, 400, 550 })
            {
                // The thresholds are progress bar values, so each pause comes at a later point in
                // the run.
                Ui.WaitFor(() => Ui.Get<ProgressBar>(form, "rxProgressBar").Value > packets, 20000);
                // Sleeping on the UI thread stops DoEvents, so nothing sent through Invoke runs
                // during that second.
                System.Threading.Thread.Sleep(1000);
            }
            Ui.WaitFor(() => Box("rxInfoSize") != "" && Ui.Get<RadioButton>(form, "udp").Enabled, 30000);
            // 1000 KB is 1024000 bytes: 731 whole units of 1400 plus one gives 732 × 1400 =
            // 1024800.
            Assert.Equal("1024800 Bytes", Box("txInfoSize"));
            Assert.Equal("1024800 Bytes", Box("rxInfoSize"));
            Assert.Equal("Start", Ui.Get<Button>(form, "buttonStart").Text);
        }

        [Fact]
        public void AbortDuringARunStopsItAndClearsTheResults()
        {
            Connect();
            Ui.Get<TextBox>(form, "dataSize").Text = "2048";
            Ui.Click(form, "buttonStart");
            // Gives the 2048 KB run time to start, so the button reads Abort when it is pressed.
            Ui.Pump(800);
            Assert.Equal("Abort", Ui.Get<Button>(form, "buttonStart").Text);
            // Aborting may open up to two message boxes, and each is answered OK.
            Ui.Answering(() => Ui.Click(form, "buttonStart"), "OK", "OK");
            Ui.Pump(1000);
            Assert.Equal("Start", Ui.Get<Button>(form, "buttonStart").Text);
            // After an abort the result boxes are empty rather than showing a partial run.
            Assert.Equal("", Box("txInfoSize"));
            Assert.Equal("", Box("rxInfoSize"));
            Assert.True(Ui.Get<RadioButton>(form, "tcp").Enabled);
        }

        [Fact]
        public void ADelayThatIsNotANumberIsReportedAndTheRunGoesOn()
        {
            Connect();
            Ui.Get<RadioButton>(form, "tcp").Checked = true;
            Ui.Get<TextBox>(form, "delay").Text = "1";
            Run("30");
            Ui.Get<TextBox>(form, "delay").Text = "fast";
            Ui.Get<TextBox>(form, "dataSize").Text = "10";
            // The delay "fast" can't be parsed; the form reports it in a message containing
            // "start" and keeps the earlier delay of 1 in its Delay member.
            var said = Ui.Answering(() => Ui.Click(form, "buttonStart"), "OK");
            Assert.Contains("start", said[0]);
            Assert.Equal(1, Ui.Get<int>(form, "Delay"));
            Ui.WaitFor(() => Box("rxInfoSize") != "", 20000);
            // The run goes on with the size of the run before, and its progress bars fit it.
            Ui.WaitFor(() => Ui.Get<RadioButton>(form, "udp").Enabled, 20000);
            // 30800 is the 30 KB figure; the 10 KB typed now would have given 8 × 1400 = 11200.
            Assert.Equal("30800 Bytes", Box("txInfoSize"));
            Assert.Equal("30800 Bytes", Box("rxInfoSize"));
            Assert.Equal("Start", Ui.Get<Button>(form, "buttonStart").Text);
        }
    }
}

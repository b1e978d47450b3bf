/*
 * Checks loading a .cyacd firmware file, remembering it in the settings, and updating the
 * simulated unit through its bootloader, plus the refusals and failures along the way. Cyacd
 * builds firmware files in the same row form the simulated bootloader writes to unit.dat.cyacd
 * when it leaves. A finished update can therefore be compared line by line. Dispose resets the
 * settings because loading a file stores its path there.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Prowler;
using Xunit;

namespace NetProwler.Tests
{
    /// <summary>Load File, Begin Download and the update through the unit's bootloader.</summary>
    public class FirmwareTests : IDisposable
    {
        /// <summary>
        /// The silicon IDs the simulated bootloader reports for hardware types C and E.
        /// </summary>
        const string SiliconC = "2E0F0069", SiliconE = "2E0E0069";
        readonly string folder = Ui.Folder(type: "C");
        readonly MainForm form;

        public FirmwareTests()
        {
            form = Ui.Start();
        }

        public void Dispose()
        {
            Ui.Answering(form.Dispose, "Cancel");
            Properties.Settings.Default.Reset();
        }

        /// <summary>A .cyacd file: the header, then rows of array 0 with their checksums.</summary>
        string Cyacd(string name, string silicon, params int[] rows)
        {
            // Each row line holds array 0, the row number and the length 128 (both high byte
            // first), 128 data bytes of row * 7 + i, and a checksum that makes all the bytes sum
            // to 0 mod 256. For row 0 the bytes sum to 128 + 8128 = 8256, so its checksum is 0xC0.
            var lines = new[] { silicon + "0000" }.Concat(rows.Select(row =>
            {
                byte[] data = Enumerable.Range(0, 128).Select(i => (byte)(row * 7 + i)).ToArray();
                byte[] head = { 0, (byte)(row >> 8), (byte)row, 0, 128 };
                byte sum = (byte)(1 + ~(head.Sum(b => b) + data.Sum(b => b)));
                return ":" + BitConverter.ToString(head.Concat(data).Concat(new[] { sum }).ToArray()).Replace("-", "");
            }));
            File.WriteAllLines(name, lines);
            // The full path is returned because the stored setting is compared against it.
            return Path.GetFullPath(name);
        }

        void Load(string file)
        {
            Ui.Answering(() => Ui.Click(form, "Load_File"), file);
        }

        string Log()
        {
            return Ui.Get<TextBox>(form, "textBox_StatusLog").Text;
        }

        string Status()
        {
            return Ui.Get<StatusStrip>(form, "statusStrip1").Items[0].Text;
        }

        [Fact]
        public void LoadFileShowsTheNameAndIsRememberedAtTheNextStart()
        {
            string file = Cyacd("fw_C.cyacd", SiliconC, 0, 1);
            Load(file);
            Assert.Equal("fw_C.cyacd", Ui.Get<TextBox>(form, "textBox1").Text);
            // The box shows only the file name, while the settings keep the full path. A second
            // MainForm reads that path at start and finds the file.
            Assert.Equal(file, Properties.Settings.Default.DefaultProgramFileName);
            using (var next = new MainForm())
            {
                Assert.Equal("fw_C.cyacd", Ui.Get<TextBox>(next, "textBox1").Text);
                Assert.True(Ui.Get<bool>(next, "Cyacd_found"));
            }
        }

        [Fact]
        public void BeginDownloadWithNoFileSaysSo()
        {
            var said = Ui.Answering(() => Ui.Click(form, "Begin_Download"), "OK");
            Assert.Equal("No programming file chosen", said.Single());
            // InBootloader staying false shows that no enter-bootloader command reached the unit.
            Assert.False(SimulatedUnit.InBootloader);
        }

        [Fact]
        public void UpdateProgramsEveryRowAndTheUnitComesBack()
        {
            string file = Cyacd("fw_C.cyacd", SiliconC, 0, 1, 2, 5);
            Load(file);
            Ui.Click(form, "Begin_Download");
            Assert.Contains(Ui.Text(form, "Please_wait"), Log());
            Ui.WaitFor(() => Log().Contains(Ui.Text(form, "Net_Prowler_Update_Success_Finished_at")));
            // ProgressUpdate moved the bar one step a row: four steps of 25.
            Assert.Equal(100.0, Ui.Get<double>(form, "progressBarProgress"), 3);
            // The simulated bootloader writes its rows sorted by number in the same form as Cyacd.
            // Equal lines after the header therefore mean that rows 0, 1, 2 and 5 were each
            // programmed with the file's data.
            Assert.Equal(File.ReadAllLines(file).Skip(1), File.ReadAllLines("unit.dat.cyacd").Skip(1));
            // The unit answers as a HID device again only after the bootloader's exit packet, so
            // this status shows the update ended with one.
            Ui.WaitFor(() => Status() == "Net Prowler C Detected");
        }

        [Fact]
        public void AFileOfTheOtherTypeIsRefusedBeforeAnythingIsSent()
        {
            Load(Cyacd("fw_E.cyacd", SiliconE, 0));
            Assert.Contains(Ui.Text(form, "Firmware_missmatch_with_Net_Prowler_type"), Log());
            var said = Ui.Answering(() => Ui.Click(form, "Begin_Download"), "OK");
            Assert.Equal(Ui.Text(form, "Firmware_missmatch_with_Net_Prowler_type"), said.Single());
            Ui.Pump(500);
            // Neither the bootloader nor its exit file was reached, so the E file was refused
            // before any packet went out.
            Assert.False(SimulatedUnit.InBootloader);
            Assert.False(File.Exists("unit.dat.cyacd"));
        }

        [Fact]
        public void FailedUpdatesEndInTheirMessages()
        {
            // The unit answers another silicon ID; the unit has no row 1024; a row's checksum is wrong.
            string otherSilicon = Cyacd("id_C.cyacd", SiliconE, 0);
            // The simulated flash has rows 0 to 511 only, so row 1024 lies outside it.
            string rowOutside = Cyacd("row_C.cyacd", SiliconC, 0, 1024);
            string badChecksum = Cyacd("sum_C.cyacd", SiliconC, 0);
            string[] lines = File.ReadAllLines(badChecksum);
            // Replaces the first row's checksum, its last two hex digits, with 00, or with 01 when
            // it already was 00. Row 0's checksum is C0, so it becomes 00.
            lines[1] = lines[1].Substring(0, lines[1].Length - 2) + (lines[1].EndsWith("00") ? "01" : "00");
            File.WriteAllLines(badChecksum, lines);
            foreach (var failure in new[] { new[] { otherSilicon, Ui.Text(form, "Firmware_missmatch_with_Net_Prowler_type") },
                                            new[] { rowOutside, Ui.Text(form, "Firmware_missmatch_with_Net_Prowler_type") },
                                            new[] { badChecksum, Ui.Text(form, "Program_failed") + "CYRET_ERR_CHECKSUM" } })
            {
                Load(failure[0]);
                var said = Ui.Answering(() =>
                {
                    Ui.Click(form, "Begin_Download");
                    Ui.WaitFor(() => Ui.Get<bool>(form, "Waiting_for_bootloader") == false && Ui.Get<Button>(form, "Load_File").Enabled);
                }, "OK");
                Assert.Equal(failure[1], said.Single());
                // The bad-checksum case is last in the array and is not made to wait for the C
                // status, since the simulated unit leaves its bootloader only on an exit packet.
                Ui.WaitFor(() => Status() == "Net Prowler C Detected" || failure[0] == badChecksum);
            }
        }
    }
}

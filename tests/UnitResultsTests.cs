/*
 * Tests of the form's list of unit results, run against a simulated unit file whose path Ui.Folder
 * publishes through environment variables. Each UnitResultsTests test gets a fresh folder with the
 * sample unit copied in and its own form, and keeps the form's list box of tests for direct
 * inspection. Reading, opening, deleting, selecting, writing and exporting are driven by clicks,
 * and results are checked both in the list and by comparing the bytes of unit.dat.
 * UnitDetectionTests start with no unit file and hardware type E, and check the status text before
 * and after the file appears.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace NetProwler.Tests
{
    /// <summary>Reading, viewing, deleting, clearing and exporting tests on the simulated unit.</summary>
    public class UnitResultsTests : IDisposable
    {
        /// <summary>
        /// Field initialisers run before the constructor body, so the directory and unit variables
        /// are set before the form is created.
        /// </summary>
        readonly string folder = Ui.Folder();
        readonly MainForm form;
        readonly ListBox tests;

        public UnitResultsTests()
        {
            form = Ui.Start();
            tests = Ui.Get<ListBox>(form, "FileSelectValue");
        }

        public void Dispose()
        {
            Ui.Answering(form.Dispose, "Cancel");
        }

        string[] Listed()
        {
            // Tabs become spaces and the ends are trimmed, so each entry compares as plain text.
            return tests.Items.Cast<object>().Select(i => i.ToString().Replace("\t", " ").Trim()).ToArray();
        }

        void Select(int index)
        {
            // Clearing first leaves only the chosen index selected, since other tests select
            // several items at once.
            tests.ClearSelected();
            tests.SelectedIndex = index;
            Ui.Pump(100);
        }

        string[] Read()
        {
            // Any question the read asks is answered No.
            Ui.Answering(() => Ui.Click(form, "ReadFromCableProwler"), "No");
            return Listed();
        }

        [Fact]
        public void ReadListsEveryTestAndOffersToSave()
        {
            string[] listed = null;
            // The outer Answering queues another No while Read runs with its own.
            var said = Ui.Answering(() => listed = Read(), "No");
            Assert.Equal(new[] { "Coax   Lobby Coax", "Data   Office 101", "Voice   Reception Phone", "Network   Switch Port 7", "List   Lab Switches", "List   Front Office" }, listed);
            Assert.Equal("Lobby Coax", Ui.Get<Label>(form, "TestName").Text);
            Assert.True(Ui.Get<bool>(form, "Changed"));
        }

        [Fact]
        public void SelectingATestShowsItsScreenOrItsDeviceList()
        {
            Ui.Open(form, "unit.dat");
            // Index 5 is a List entry, which shows panel1 with its device list instead of a test
            // screen.
            Select(5);
            Assert.True(Ui.Get<Panel>(form, "panel1").Visible);
            var devices = Ui.Get<ListBox>(form, "ListSelectValue").Items.Cast<object>().Select(o => o.ToString()).ToArray();
            Assert.Equal(4, devices.Length);
            Assert.Contains("printer-front \t10.0.1.10\tAC:DE:48:00:11:22", devices);

            Select(2);
            Assert.False(Ui.Get<Panel>(form, "panel1").Visible);
            Assert.Equal("Reception Phone", Ui.Get<Label>(form, "TestName").Text);
            Assert.True(Ui.Get<bool>(form, "Voice_mode"));
            Assert.True(Ui.Get<bool>(form, "meters"));
        }

        [Fact]
        public void DeleteSelectedAndDeleteAllChangeOnlyTheProgramsCopy()
        {
            // The bytes are captured first so the file can be shown unchanged after the deletions.
            byte[] unit = File.ReadAllBytes("unit.dat");
            Ui.Open(form, "unit.dat");
            tests.ClearSelected();
            // Indices 1 and 3 are the Data and Network entries, the two missing from the expected
            // names.
            tests.SetSelected(1, true);
            tests.SetSelected(3, true);
            Ui.Click(form, "Delete_Test");
            Assert.Equal(new[] { "Lobby Coax", "Reception Phone", "Lab Switches", "Front Office" },
                tests.Items.Cast<object>().Select(i => i.ToString().Split('\t').Last().Trim()));
            Ui.Click(form, "Delete_All_Tests");
            Assert.Empty(tests.Items);
            Assert.Equal(unit, File.ReadAllBytes("unit.dat"));
        }

        [Fact]
        public void SelectAllSelectsEveryTest()
        {
            Ui.Open(form, "unit.dat");
            Ui.Click(form, "selectAllButton");
            Assert.Equal(6, tests.SelectedIndices.Count);
            tests.ClearSelected();
            // OnKeyDown is protected, so Ctrl+A is delivered by reflection rather than a real key
            // press.
            form.GetType().GetMethod("OnKeyDown", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic)
                .Invoke(form, new object[] { new KeyEventArgs(Keys.Control | Keys.A) });
            Assert.Equal(6, tests.SelectedIndices.Count);
        }

        [Fact]
        public void WriteAsksThenClearsTheUnitButKeepsTheProgramsCopy()
        {
            Read();
            var said = Ui.Answering(() => Ui.Click(form, "WriteToCableProwler"), "Yes");
            Assert.StartsWith("Are you sure", said.Single());
            Assert.Equal(6, tests.Items.Count);
            // A second read finding nothing shows the unit was cleared, while the list kept its
            // six tests.
            Assert.Empty(Read());
        }

        [Fact]
        public void WriteDeclinedLeavesTheUnitAsItWas()
        {
            byte[] unit = File.ReadAllBytes("unit.dat");
            Read();
            Ui.Answering(() => Ui.Click(form, "WriteToCableProwler"), "No");
            Assert.Equal(unit, File.ReadAllBytes("unit.dat"));
        }

        [Fact]
        public void ExportPutsTheProgramsTestsAndListsBackOnTheUnit()
        {
            Ui.Open(form, "unit.dat");
            Select(0);
            Ui.Click(form, "Delete_Test");
            // The unit file is emptied so that only the export can refill it.
            File.WriteAllBytes("unit.dat", new byte[0]);
            Ui.Click(form, "exportTestResultsButton");
            string[] listed = Read();
            // Six tests less the one deleted.
            Assert.Equal(5, listed.Length);
            // With index 0 gone, the last List entry moves to index 4 and still has its four
            // devices.
            Select(4);
            Assert.Equal(4, Ui.Get<ListBox>(form, "ListSelectValue").Items.Count);
        }
    }

    /// <summary>Finding the unit: at the start, when it is plugged in, and when it is not there.</summary>
    public class UnitDetectionTests : IDisposable
    {
        /// <summary>
        /// No unit file and hardware type E; the form is created inside each test, after this
        /// folder is set up.
        /// </summary>
        readonly string folder = Ui.Folder(plugUnit: false, type: "E");
        MainForm form;

        public void Dispose()
        {
            Ui.Answering(form.Dispose, "Cancel");
        }

        [Fact]
        public void ReadWithNoUnitSaysSo()
        {
            form = Ui.Start();
            var said = Ui.Answering(() => Ui.Click(form, "ReadFromCableProwler"), "OK");
            Assert.Equal("No Net Prowler Detected", said.Single());
            Assert.Empty(Ui.Get<ListBox>(form, "FileSelectValue").Items);
        }

        [Fact]
        public void PluggingTheUnitInIsDetectedWithItsHardwareType()
        {
            form = Ui.Start();
            var status = Ui.Get<StatusStrip>(form, "statusStrip1").Items[0];
            Assert.Equal("No Net Prowler Detected", status.Text);
            // Creating an empty unit.dat counts as plugging in; the form notices it without any
            // click, within WaitFor's default ten seconds.
            File.WriteAllBytes("unit.dat", new byte[0]);
            Ui.WaitFor(() => status.Text == "Net Prowler E Detected");
            Assert.True(Ui.Get<bool>(form, "hardware_type_E"));
        }
    }
}

/*
 * Drives the main window through opening and saving results files, the prompt to save on closing,
 * and the CSV, PDF, JPEG and printed reports, checking each output against the known tests in
 * unit.dat. Each test gets a fresh window from its constructor and disposes it at the end. Most
 * tests first open unit.dat and pick tests by their place in the list. They then click a menu
 * item, answer its dialogs, and read what was written back from disk. PDF text is found by
 * inflating the content streams, and images are checked by sampling pixel colours in known
 * regions.
 */
using System;
using System.Drawing;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using Xunit;

namespace NetProwler.Tests
{
    /// <summary>Open and Save File, the prompt on exit, and the CSV, PDF and image reports.</summary>
    public class FilesAndReportsTests : IDisposable
    {
        readonly string folder = Ui.Folder();
        readonly MainForm form;
        readonly ListBox tests;

        public FilesAndReportsTests()
        {
            form = Ui.Start();
            tests = Ui.Get<ListBox>(form, "FileSelectValue");
        }

        public void Dispose()
        {
            Ui.Answering(form.Dispose, "Cancel");
        }

        /// <summary>
        /// Opens unit.dat, clears any selection and selects the given list indexes. With no indexes
        /// the tests stay listed but unselected, which WithNoTestsTheReportsWriteNothing relies on.
        /// </summary>
        void OpenAndSelect(params int[] selected)
        {
            Ui.Open(form, "unit.dat");
            tests.ClearSelected();
            foreach (int i in selected) tests.SetSelected(i, true);
            Ui.Pump(100);
        }

        /// <summary>The text of a PDF's content streams (iText deflates them).</summary>
        static string PdfText(string file)
        {
            byte[] pdf = File.ReadAllBytes(file);
            // ISO-8859-1 maps each byte to one character, so the regex match indexes are also byte
            // offsets into pdf.
            string raw = Encoding.GetEncoding("ISO-8859-1").GetString(pdf);
            var text = new StringBuilder();
            // The pattern also matches "endstream" lines and streams that are not deflated.
            // Inflating from those throws, and the catch skips them, so only streams that inflate
            // add text.
            foreach (Match m in Regex.Matches(raw, "stream\r?\n"))
            {
                try
                {
                    // The 2 skipped bytes are the zlib header in front of the deflate data, which
                    // DeflateStream, reading raw deflate, would reject. The memory stream runs to
                    // the file's end, but inflation stops at the last deflate block.
                    using (var inflate = new DeflateStream(new MemoryStream(pdf, m.Index + m.Length + 2, pdf.Length - m.Index - m.Length - 2), CompressionMode.Decompress))
                    using (var reader = new StreamReader(inflate, Encoding.GetEncoding("ISO-8859-1")))
                        text.Append(reader.ReadToEnd());
                }
                catch (Exception) { }
            }
            return text.ToString();
        }

        [Fact]
        public void SaveWritesAResultsFileThatOpensToTheSameTests()
        {
            OpenAndSelect(0);
            string[] listed = tests.Items.Cast<object>().Select(o => o.ToString()).ToArray();
            // The relative names read below must resolve to the same files as those inside folder,
            // or these reads would not see what was saved.
            var said = Ui.Answering(() => Ui.Click(form, "saveFileToolStripMenuItem"), Path.Combine(folder, "saved.dat"));
            // Byte equality with unit.dat shows that saving writes the opened tests back
            // unchanged, and Changed must be cleared by the save.
            Assert.Equal(File.ReadAllBytes("unit.dat"), File.ReadAllBytes("saved.dat"));
            Assert.False(Ui.Get<bool>(form, "Changed"));

            // Deleting every test before reopening makes the final comparison prove that the list
            // came from saved.dat, not from what was still shown.
            Ui.Click(form, "Delete_All_Tests");
            Ui.Open(form, "saved.dat");
            Assert.Equal(listed, tests.Items.Cast<object>().Select(o => o.ToString()));
        }

        [Fact]
        public void DecliningToSaveAfterAReadMakesClosingAsk()
        {
            // Reading from the unit and answering No to saving leaves the results unsaved, so
            // disposing the window must raise exactly one prompt, Save File, whose answer names
            // on-exit.dat.
            Ui.Answering(() => Ui.Click(form, "ReadFromCableProwler"), "No");
            var said = Ui.Answering(form.Dispose, Path.Combine(folder, "on-exit.dat"));
            Assert.Equal("Save File", said.Single());
            // What was read from the unit and then saved on closing must equal unit.dat byte for
            // byte.
            Assert.Equal(File.ReadAllBytes("unit.dat"), File.ReadAllBytes("on-exit.dat"));
        }

        [Fact]
        public void CsvHasARowPerTestAndADeviceRowPerListEntry()
        {
            // Selecting all six entries gives one row for each of the four tests and one row for
            // each device of the two lists, in selection order.
            OpenAndSelect(0, 1, 2, 3, 4, 5);
            Ui.Answering(() => Ui.Click(form, "createCSVReportToolStripMenuItem"), Path.Combine(folder, "report.csv"));
            string[] rows = File.ReadAllLines("report.csv");
            // Distances keep the unit they were stored in, feet or metres, one per measured pair.
            // The network test ends with a trailing comma and no values. A list row holds the list
            // name, the word List, then the device's name, IP address and MAC address.
            Assert.Equal(new[]
            {
                "\"Lobby Coax\",\"Coax\",\"PASS\",\"123.4 ft\"",
                "\"Office 101\",\"Data\",\"PASS\",\"150.2 ft\",\"150.5 ft\",\"151.0 ft\",\"150.8 ft\"",
                "\"Reception Phone\",\"Voice\",\"FAIL\",\"12.8 m\",\"13.0 m\",\"12.7 m\"",
                "\"Switch Port 7\",\"Network\",",
                "\"Lab Switches\",\"List\",\"core-switch\",\"10.0.0.1\",\"00:1B:21:3A:4B:5C\"",
                "\"Lab Switches\",\"List\",\"lab-switch\",\"10.0.0.2\",\"00:1B:21:3A:4B:5D\"",
                "\"Front Office\",\"List\",\"printer-front\",\"10.0.1.10\",\"AC:DE:48:00:11:22\"",
                "\"Front Office\",\"List\",\"desk-phone\",\"10.0.1.11\",\"AC:DE:48:00:11:23\"",
                "\"Front Office\",\"List\",\"reception-pc\",\"10.0.1.12\",\"AC:DE:48:00:11:24\"",
            }, rows);
        }

        [Fact]
        public void ReportPdfHoldsAScreenImageOfEachSelectedTest()
        {
            // Three selected tests must give exactly three images. They are counted in the raw
            // file because the /Subtype /Image keys sit in uncompressed dictionaries, while the
            // test names are in deflated content and need PdfText.
            OpenAndSelect(0, 2, 3);
            Ui.Answering(() => Ui.Click(form, "savePDFToolStripMenuItem"), Path.Combine(folder, "report.pdf"), "OK");
            string pdf = File.ReadAllText("report.pdf", Encoding.GetEncoding("ISO-8859-1"));
            Assert.Equal(3, Regex.Matches(pdf, "/Subtype\\s*/Image").Count);
            string text = PdfText("report.pdf");
            Assert.Contains("Lobby Coax", text);
            Assert.Contains("Switch Port 7", text);
            // Paint_enable must be true again once the report is written.
            Assert.True(Ui.Get<bool>(form, "Paint_enable"));
        }

        [Fact]
        public void ListPdfHoldsTheDevicesOfEverySelectedList()
        {
            // Entries 4 and 5 are the two lists. The names checked below come from both lists, and
            // the MAC is that of Front Office's third and last device, so each list is written to
            // its end.
            OpenAndSelect(4, 5);
            Ui.Answering(() => Ui.Click(form, "createListPdfToolStripMenuItem"), Path.Combine(folder, "lists.pdf"), "OK");
            string text = PdfText("lists.pdf");
            Assert.Contains("core-switch", text);
            Assert.Contains("printer-front", text);
            Assert.Contains("AC:DE:48:00:11:24", text);
            Assert.True(Ui.Get<bool>(form, "Paint_enable"));
        }

        [Fact]
        public void SaveImageWritesAJpegOfTheSelectedTestsScreen()
        {
            OpenAndSelect(2);
            Ui.Answering(() => Ui.Click(form, "printToolStripMenuItem"), Path.Combine(folder, "voice.jpg"));
            using (var image = new Bitmap("voice.jpg"))
            {
                // 3840 by 2880 is the 320 by 240 screen scaled by 12, so the search region 2000 to
                // 2600 by 700 to 1000 covers screen pixels of about 167 to 217 by 58 to 83.
                Assert.Equal(new Size(3840, 2880), image.Size);
                // The red FAIL verdict of the voice test is in the picture.
                Assert.True(Red(image, 2000, 2600, 700, 1000));
            }
            OpenAndSelect(4);
            Ui.Answering(() => Ui.Click(form, "printToolStripMenuItem"), Path.Combine(folder, "list.jpg"));
            // A list test's picture shows its devices' names, not an empty frame.
            using (var image = new Bitmap("list.jpg"))
                Assert.True(Enumerable.Range(0, 210).Any(i => Enumerable.Range(0, 40).Any(j => image.GetPixel(60 + i * 4, 250 + j * 4).GetBrightness() < 0.3)));
        }

        /// <summary>
        /// True when any pixel sampled on a 4-pixel grid inside the rectangle is strongly red, with
        /// R above 200 and G and B below 80. A red mark thinner than 4 pixels can fall between the
        /// samples.
        /// </summary>
        static bool Red(Bitmap image, int left, int right, int top, int bottom)
        {
            for (int x = left; x < right; x += 4)
                for (int y = top; y < bottom; y += 4)
                {
                    Color c = image.GetPixel(x, y);
                    if (c.R > 200 && c.G < 80 && c.B < 80) return true;
                }
            return false;
        }

        [Fact]
        public void SavedImagesMarkASplitFirstVoicePairAndFourShortedPairs()
        {
            // Patches the data test (record 1) and the voice test (record 2) inside unit.dat,
            // finding each field by its marshalled offset in file_type. The file is written back
            // before OpenAndSelect opens it, so the window draws the changed records.
            byte[] unit = File.ReadAllBytes("unit.dat");
            // Records follow one another, so record n starts at n times this size.
            int size = Marshal.SizeOf(typeof(file_type));
            int mode = (int)Marshal.OffsetOf(typeof(file_type), "mode");
            int wires = (int)Marshal.OffsetOf(typeof(file_type), "x_val");
            int partners = (int)Marshal.OffsetOf(typeof(file_type), "Split_wire");
            // The voice test (remote found) tested for splits: its first pair's wires 1 and 6 sit
            // at their remote places (117 and 132 on the voice screen), but wire 1 is not paired
            // with its partner.
            unit[2 * size + mode + 1] |= 0x01;
            unit[2 * size + wires + 1] = 117;
            unit[2 * size + wires + 6] = 132;
            Array.Copy(new byte[] { 0, 0, 6, 5, 4, 3, 2, 0, 0 }, 0, unit, 2 * size + partners, 9);
            // The data test with each of its four pairs shorted within itself.
            unit[size + mode + 1] |= 0x08;
            Array.Copy(new byte[] { 2, 1, 6, 5, 4, 3, 8, 7, 0 }, 0, unit, size + partners, 9);
            File.WriteAllBytes("unit.dat", unit);

            OpenAndSelect(2);
            Ui.Answering(() => Ui.Click(form, "printToolStripMenuItem"), Path.Combine(folder, "voice.jpg"));
            // "Split" in red at the right of the first pair's row (Y + 136, 12 pixels a screen pixel).
            using (var image = new Bitmap("voice.jpg"))
                Assert.True(Red(image, 3120, 3800, 1640, 1860));
            OpenAndSelect(1);
            Ui.Answering(() => Ui.Click(form, "printToolStripMenuItem"), Path.Combine(folder, "data.jpg"));
            // Four groups of shorts take the four levels, the lowest at Y + 105.
            using (var image = new Bitmap("data.jpg"))
                Assert.True(Red(image, 400, 2400, 1220, 1280));
        }

        [Fact]
        public void PrintImageSendsTheScreenToThePrinter()
        {
            OpenAndSelect(0);
            // A preview controller stands in for the printer: the pages are drawn in memory.
            var document = Ui.Get<System.Drawing.Printing.PrintDocument>(form, "printDocument1");
            var printer = new System.Drawing.Printing.PreviewPrintController();
            document.PrintController = printer;
            Ui.Answering(() => Ui.Click(form, "printFileToolStripMenuItem"), "OK");
            // Single also asserts that the screen fits on one page.
            var page = (Bitmap)printer.GetPreviewPageInfo().Single().Image;
            // The screen image starts one inch into the page, with its black border line.
            Assert.Equal(Color.White.ToArgb(), page.GetPixel(50, 300).ToArgb());
            Assert.True(Enumerable.Range(100, 30).Any(x => page.GetPixel(x, 300).GetBrightness() < 0.2));
            // The whole screen fits in 3.2 x 2.4 inches: its soft-key bar ends it at the bottom right.
            Color key = page.GetPixel(410, 330);
            Assert.True(key.B > 80 && key.R < 60, key.ToString());
        }

        [Fact]
        public void WithNoTestsTheReportsWriteNothing()
        {
            // With no file opened there are no tests, and none of the three reports may write a
            // file, so nothing in folder starts with "empty".
            Ui.Answering(() => Ui.Click(form, "createCSVReportToolStripMenuItem"), Path.Combine(folder, "empty.csv"));
            Ui.Answering(() => Ui.Click(form, "savePDFToolStripMenuItem"), Path.Combine(folder, "empty.pdf"));
            Ui.Answering(() => Ui.Click(form, "createListPdfToolStripMenuItem"), Path.Combine(folder, "empty-list.pdf"));
            Assert.Empty(Directory.GetFiles(folder, "empty*"));
            // Tests listed, none of them selected: no report PDF either.
            OpenAndSelect();
            Ui.Answering(() => Ui.Click(form, "savePDFToolStripMenuItem"), Path.Combine(folder, "none.pdf"));
            Assert.False(File.Exists("none.pdf"));
        }
    }
}

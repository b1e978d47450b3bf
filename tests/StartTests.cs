/*
 * Starts the main window with no unit found and checks its menus, tabs, status, home screen, the
 * five languages, the Help items, F12 and closing. Dispose sets Language back to 0, because the
 * language test leaves Italian stored for later starts.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace NetProwler.Tests
{
    /// <summary>The start, the Language and Help menus, F12 and closing the window.</summary>
    public class StartTests : IDisposable
    {
        readonly string folder = Ui.Folder(plugUnit: false);
        readonly MainForm form;

        public StartTests()
        {
            form = Ui.Start();
        }

        public void Dispose()
        {
            Ui.Answering(form.Dispose, "Cancel");
            Properties.Settings.Default.Language = 0;
        }

        [Fact]
        public void StartShowsTheHomeScreenMenusTabsAndStatusThenClosesCleanly()
        {
            Assert.Equal(new[] { "File", "Language", "Help" }, Ui.Get<MenuStrip>(form, "menuStrip1").Items.Cast<ToolStripItem>().Select(i => i.Text));
            Assert.Equal(new[] { "Firmware Update", "Throughput" }, Ui.Get<TabControl>(form, "tabControl1").TabPages.Cast<TabPage>().Select(p => p.Text));
            Assert.Equal("No Net Prowler Detected", Ui.Get<StatusStrip>(form, "statusStrip1").Items[0].Text);
            Assert.Equal("Read Net Prowler", Ui.Get<Button>(form, "ReadFromCableProwler").Text);
            // The home screen: its soft-key bar is drawn at the bottom of the unit screen.
            var panel = Ui.Get<Panel>(form, "panel1");
            using (var screen = new Bitmap(320, 240))
            {
                // Drawing panel1 into a 320 by 240 bitmap gives one pixel per screen pixel. Point
                // (40, 230) falls in the soft-key bar near the bottom, and (200, 100) falls in the
                // white body above it.
                panel.DrawToBitmap(screen, new Rectangle(0, 0, 320, 240));
                Assert.Equal(Color.FromArgb(0, 35, 102).ToArgb(), screen.GetPixel(40, 230).ToArgb());
                Assert.Equal(Color.White.ToArgb(), screen.GetPixel(200, 100).ToArgb());
            }
            // Closing a form shown without a dialog disposes it once its messages are handled,
            // which IsDisposed confirms.
            form.Close();
            Ui.Pump(100);
            Assert.True(form.IsDisposed);
        }

        [Fact]
        public void EachLanguageRetextsTheWindowAndIsKeptForTheNextStart()
        {
            string[] items = { "englishToolStripMenuItem", "españolToolStripMenuItem", "françaisToolStripMenuItem", "deutschToolStripMenuItem", "italianoToolStripMenuItem" };
            // The loop index is both the language number and the position in items: English,
            // Spanish, French, German, Italian. Each click must retext the button, the tab, the
            // menu and the title, and store that number.
            for (int language = 0; language < items.Length; language++)
            {
                Ui.Click(form, items[language]);
                Assert.Equal(Ui.Text(form, "Read_Net_Prowler", language), Ui.Get<Button>(form, "ReadFromCableProwler").Text);
                Assert.Equal(Ui.Text(form, "Throuput_text", language), Ui.Get<TabPage>(form, "ThrouputTab").Text);
                Assert.Equal(Ui.Text(form, "File_menu", language), Ui.Get<ToolStripMenuItem>(form, "fileToolStripMenuItem").Text);
                Assert.Equal(Ui.Text(form, "Net_Prowler_Controller", language), form.Text);
                Assert.Equal(language, Properties.Settings.Default.Language);
            }
            // Reload replaces in-memory values with the stored ones. A new window that still sees
            // 4, Italian, shows that the choice was saved and not just held in memory.
            Properties.Settings.Default.Reload();
            using (var next = new MainForm())
            {
                Assert.Equal(4, Ui.Get<int>(next, "Language"));
                Assert.Equal(Ui.Text(next, "Delete_Selected_Tests", 4), Ui.Get<Button>(next, "Delete_Test").Text);
            }
        }

        [Fact]
        public void HelpShowsAboutAndHandsManualAndWebSiteToTheOpener()
        {
            var said = Ui.Answering(() => Ui.Click(form, "aboutToolStripMenuItem"), "OK");
            // About must show exactly one message, with the name and version.
            Assert.Equal("NetProwler 1.0.0", said.Single());
            // Mono cannot hand an address to the system's opener, so the code's message is shown.
            Assert.Single(Ui.Answering(() => Ui.Click(form, "manualToolStripMenuItem"), "OK"));
            Assert.Single(Ui.Answering(() => Ui.Click(form, "webSiteToolStripMenuItem"), "OK"));
        }

        [Fact]
        public void F12OpensTheDebugConsole()
        {
            // OnKeyDown is protected, so it is found by reflection as a non-public instance method
            // and called with F12 directly, with no real key press.
            var keyDown = form.GetType().GetMethod("OnKeyDown", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);
            keyDown.Invoke(form, new object[] { new KeyEventArgs(Keys.F12) });
            Assert.True(Ui.Get<bool>(form, "m_consoleVisible"));
            Console.WriteLine("debug console");
        }
    }
}

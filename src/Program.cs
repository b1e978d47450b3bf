using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace NetProwler
{
    static class Program
    {
        /// <summary>
        /// Opens a console window for the debug output (F12). Under Mono the program's .config maps
        /// kernel32 away, so the output stays on the terminal the program was started from.
        /// </summary>
        [DllImport("kernel32.dll")]
        internal static extern bool AllocConsole();

        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new MainForm());
        }
    }
}

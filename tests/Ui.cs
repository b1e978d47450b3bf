/*
 * Static helpers that let the tests operate MainForm without a user. They reach private controls
 * and fields by reflection, click buttons and menu items, pump the message loop, and answer modal
 * dialogs as they appear. Folder and Start prepare each test's surroundings and form, and Pump or
 * WaitFor let queued window messages run before assertions. Answering runs an action while a
 * WinForms timer on the same UI thread finds each new modal form and presses a button taken from a
 * queue of answers. The assembly attribute turns off parallel test runs, since these helpers
 * change process-wide state such as the current directory and environment variables.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace NetProwler.Tests
{
    /// <summary>
    /// Drives MainForm as a user would: its controls, its menu items and the dialogs it opens
    /// (Mono's message boxes and file dialogs are forms in Application.OpenForms).
    /// </summary>
    static class Ui
    {
        /// <summary>
        /// Goes up four levels from the test assembly's folder to a sibling stubs folder; CodeBase
        /// is a URI, so it is turned into a local path first.
        /// </summary>
        public static readonly string Samples = Path.Combine(Path.GetDirectoryName(new Uri(typeof(Ui).Assembly.CodeBase).LocalPath), "..", "..", "..", "..", "stubs");

        /// <summary>A fresh working folder, with the sample unit copied in as unit.dat.</summary>
        public static string Folder(bool plugUnit = true, string type = "C")
        {
            // A GUID in N form makes each folder name unique, so tests never share files.
            string folder = Path.Combine(Path.GetTempPath(), "netprowler-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            // Changing the current directory is what lets tests name unit.dat without a path.
            Environment.CurrentDirectory = folder;
            string unit = Path.Combine(folder, "unit.dat");
            if (plugUnit) File.Copy(Path.Combine(Samples, "sample-unit.dat"), unit);
            // The unit path is published whether or not the file was copied, so with plugUnit
            // false it points at a file that doesn't exist yet.
            Environment.SetEnvironmentVariable("NETPROWLER_UNIT", unit);
            Environment.SetEnvironmentVariable("NETPROWLER_UNIT_TYPE", type);
            return folder;
        }

        public static MainForm Start()
        {
            // Set before the form is built, so every form starts in language 0 with no default
            // program file.
            Properties.Settings.Default.Language = 0;
            Properties.Settings.Default.DefaultProgramFileName = "";
            var form = new MainForm();
            form.Show();
            Pump(300);
            return form;
        }

        public static T Get<T>(object target, string name)
        {
            Type type = target.GetType();
            // Fields are tried first, public or not; if none matches, a property is used, and a
            // name that is neither ends in a NullReferenceException.
            FieldInfo field = type.GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public);
            if (field != null) return (T)field.GetValue(target);
            return (T)type.GetProperty(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(target);
        }

        public static void Set(object target, string name, object value)
        {
            target.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).SetValue(target, value);
        }

        public static string Text(MainForm form, string table, int language = 0)
        {
            return Get<string[]>(form, table)[language];
        }

        public static void Click(MainForm form, string control)
        {
            object item = Get<object>(form, control);
            // Anything that is not a Button must be a ToolStripItem, or the cast throws.
            if (item is Button button) button.PerformClick();
            else ((ToolStripItem)item).PerformClick();
        }

        /// <summary>File, Open File with a results file.</summary>
        public static void Open(MainForm form, string file)
        {
            // The full path is given because Answer types it into the file dialog's name box.
            Answering(() => Click(form, "openFileToolStripMenuItem"), Path.GetFullPath(file));
        }

        public static void Pump(int milliseconds)
        {
            DateTime end = DateTime.Now.AddMilliseconds(milliseconds);
            while (DateTime.Now < end)
            {
                // DoEvents runs pending messages, timer ticks and Invoke calls on this thread; the
                // 10 ms sleep keeps the loop from spinning.
                Application.DoEvents();
                Thread.Sleep(10);
            }
        }

        public static void WaitFor(Func<bool> condition, int milliseconds = 10000)
        {
            DateTime end = DateTime.Now.AddMilliseconds(milliseconds);
            // The condition is checked before each pump and once more after the deadline, so one
            // that becomes true at the last moment still passes.
            while (!condition() && DateTime.Now < end)
            {
                Application.DoEvents();
                Thread.Sleep(1);
            }
            Assert.True(condition(), "timed out");
        }

        /// <summary>
        /// Runs the action and answers the dialogs it opens, in order: a message box with the
        /// button of that text, a file dialog with that path (or "Cancel"), a print dialog with
        /// "OK" or "Cancel". Returns what each dialog said (a message box's text, a dialog's title).
        /// </summary>
        public static List<string> Answering(Action action, params string[] answers)
        {
            var said = new List<string>();
            var handled = new HashSet<Form>();
            var queue = new Queue<string>(answers);
            // A Windows Forms timer ticks on the UI thread whenever messages are pumped, including
            // inside a dialog's own modal loop while the action is blocked in ShowDialog.
            var timer = new System.Windows.Forms.Timer { Interval = 150 };
            timer.Tick += delegate
            {
                // The handled set stops a dialog that is still closing from being answered twice.
                Form dialog = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Modal && f.Visible && !handled.Contains(f));
                // Once the answers run out, any further dialogs are left open.
                if (dialog == null || queue.Count == 0) return;
                handled.Add(dialog);
                said.Add(Said(dialog));
                Answer(dialog, queue.Dequeue());
            };
            timer.Start();
            try
            {
                action();
                // The extra pump lets dialogs that open just after the action returns still be
                // answered.
                Pump(200);
            }
            finally
            {
                // Disposing in finally stops the timer even when the action throws.
                timer.Dispose();
            }
            return said;
        }

        static string Said(Form dialog)
        {
            // Mono's message box keeps its text in a private msgbox_text field; other dialogs
            // report their title instead.
            FieldInfo text = dialog.GetType().GetField("msgbox_text", BindingFlags.Instance | BindingFlags.NonPublic);
            return text != null ? (string)text.GetValue(dialog) : dialog.Text;
        }

        static void Answer(Form dialog, string answer)
        {
            List<Control> controls = All(dialog).ToList();
            // A file dialog is recognised by an editable drop-down combo box: the path is typed
            // there and the answer becomes its Open or Save button.
            ComboBox fileName = controls.OfType<ComboBox>().FirstOrDefault(c => c.DropDownStyle == ComboBoxStyle.DropDown);
            if (fileName != null && answer != "Cancel")
            {
                fileName.Text = answer;
                answer = controls.OfType<Button>().First(b => b.Text == "Open" || b.Text == "Save").Text;
            }
            // Ampersands are removed so that mnemonic button texts match the plain answer.
            Button button = controls.OfType<Button>().FirstOrDefault(b => b.Text.Replace("&", "") == answer);
            if (button == null) throw new InvalidOperationException("no " + answer + " for: " + Said(dialog));
            button.PerformClick();
        }

        static IEnumerable<Control> All(Control parent)
        {
            // Depth-first, parent before children, so nested controls are searched too.
            foreach (Control child in parent.Controls)
            {
                yield return child;
                foreach (Control grandchild in All(child)) yield return grandchild;
            }
        }
    }
}

using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.DirectoryServices;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Threading;
using System.Windows.Forms;
using ADLibrary;
using ADLockOut;
using SystemLibrary;

namespace Tests
{
    /// <summary>
    /// Runs Windows Forms code on one thread, since Mono's forms keep to the thread that made them.
    /// </summary>
    internal static class Ui
    {
        private static BlockingCollection<Action> s_work = new BlockingCollection<Action>();

        static Ui()
        {
            Thread thread = new Thread(() => { foreach (Action work in s_work.GetConsumingEnumerable()) work(); });
            thread.IsBackground = true;
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
        }

        public static void Run(Action action)
        {
            Exception error = null;
            ManualResetEventSlim done = new ManualResetEventSlim();
            s_work.Add(() => { try { action(); } catch (Exception ex) { error = ex; } finally { done.Set(); } });
            if (!done.Wait(60000)) throw new TimeoutException("The UI thread did not finish in time.");
            if (error != null) ExceptionDispatchInfo.Capture(error).Throw();
        }

        /// <summary>
        /// Whether the shared log holds the text yet; until its first line the file is not there.
        /// </summary>
        public static bool LogHolds(string text)
        {
            try { return File.ReadAllText(Logger.LogFilePath).Contains(text); }
            catch (IOException) { return false; }
        }

        public static void PumpUntil(Func<bool> condition, int timeoutMs = 15000)
        {
            Stopwatch watch = Stopwatch.StartNew();
            while (!condition())
            {
                if (watch.ElapsedMilliseconds > timeoutMs) throw new TimeoutException("The program did not get there in time.");
                Application.DoEvents();
                Thread.Sleep(10);
            }
        }
    }

    /// <summary>
    /// A fresh copy of the sample directory, served by the stand-in for as long as a test runs.
    /// </summary>
    internal static class SampleDirectory
    {
        public const string AdminPassword = "Adm1n#Pass";

        public static string UseFreshCopy()
        {
            string copy = Path.Combine(Path.GetTempPath(), "adlockout-" + Guid.NewGuid().ToString("N") + ".ldif");
            File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "sample.ldif"), copy);
            Environment.SetEnvironmentVariable("DIRECTORY_LDIF", copy);
            return copy;
        }

        public static ADManager Admin()
        {
            return new ADManager("localhost", "example.com", "Administrator", AdminPassword);
        }

        /// <summary>
        /// The user as a fresh search reads it.
        /// </summary>
        public static DirectoryEntry User(string accountName)
        {
            return Find(accountName).GetDirectoryEntry();
        }

        /// <summary>
        /// The attribute as a fresh search reads it, where large integers are plain numbers.
        /// </summary>
        public static string Read(string accountName, string attribute)
        {
            return Convert.ToString(Find(accountName).Properties[attribute][0]);
        }

        private static SearchResult Find(string accountName)
        {
            SearchResultCollection found = Admin().GetADObjects(ADObjectsType.AD_Users, "(sAMAccountName=" + accountName + ")", "").searchResult;
            return found.Cast<SearchResult>().Single();
        }
    }

    /// <summary>
    /// The program's main form as Program.Main runs it, with scripted answers to its dialogs.
    /// </summary>
    internal sealed class TestApp : IDisposable
    {
        public readonly ADLockoutForm Form = new ADLockoutForm();
        /// <summary>"caption: text" of every dialog the script answered, in order.</summary>
        public readonly List<string> Seen = new List<string>();
        private readonly Queue<Action<Form>> m_answers = new Queue<Action<Form>>();
        private readonly HashSet<Form> m_answered = new HashSet<Form>();
        private readonly System.Windows.Forms.Timer m_timer = new System.Windows.Forms.Timer();

        /// <summary>
        /// Starts the program on a fresh directory: trial warning, then the domain dialog.
        /// </summary>
        public static TestApp Start()
        {
            SampleDirectory.UseFreshCopy();
            TestApp app = new TestApp();
            app.Answer(Click("OK"), Login(SampleDirectory.AdminPassword));
            app.Form.Show();
            app.WaitLoaded();
            return app;
        }

        private TestApp()
        {
            m_timer.Interval = 50;
            m_timer.Tick += delegate { AnswerOpenDialogs(); };
            m_timer.Start();
        }

        private void AnswerOpenDialogs()
        {
            foreach (Form dialog in Application.OpenForms.Cast<Form>().Where(f => f.Modal && f.Visible).ToList())
            {
                if (!m_answered.Add(dialog)) continue;
                FormClosedEventHandler closed = null;
                closed = delegate { dialog.FormClosed -= closed; m_answered.Remove(dialog); };
                dialog.FormClosed += closed;
                FieldInfo text = dialog.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance);
                Seen.Add(dialog.Text + ": " + (text == null ? "" : text.GetValue(dialog)));
                if (m_answers.Count > 0) m_answers.Dequeue()(dialog);
                else dialog.DialogResult = DialogResult.Cancel;
            }
        }

        public void Answer(params Action<Form>[] answers)
        {
            foreach (Action<Form> answer in answers) m_answers.Enqueue(answer);
        }

        public static Action<Form> Click(string button)
        {
            return dialog => dialog.Controls.OfType<Button>().Single(b => b.Text.Replace("&&", "\0").Replace("&", "").Replace("\0", "&") == button).PerformClick();
        }

        /// <summary>
        /// Types the texts into the dialog's text boxes in order, ticks its check box if asked, and
        /// clicks the button.
        /// </summary>
        public static Action<Form> Fill(string button, bool tick, params string[] texts)
        {
            return dialog =>
            {
                List<TextBox> boxes = dialog.Controls.OfType<TextBox>().ToList();
                for (int i = 0; i < texts.Length; i++) boxes[i].Text = texts[i];
                foreach (CheckBox box in dialog.Controls.OfType<CheckBox>()) box.Checked = tick;
                Click(button)(dialog);
            };
        }

        public static Action<Form> Login(string password)
        {
            return Fill("OK", false, "localhost", "example.com", "Administrator", password);
        }

        public T Field<T>(string name)
        {
            return (T)typeof(ADLockoutForm).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.FlattenHierarchy).GetValue(Form);
        }

        public ToolStripItem Item(string name)
        {
            return Field<ToolStripItem>(name);
        }

        public DataGridView Grid
        {
            get { return Field<DataGridView>("dataGridView"); }
        }

        public string Status
        {
            get { return Item("toolStripStatusLabel1").Text; }
        }

        /// <summary>
        /// Clicks the item and waits until the program is idle with every scripted answer used.
        /// </summary>
        public void Click(ToolStripItem item)
        {
            item.PerformClick();
            WaitLoaded();
        }

        /// <summary>
        /// Clicks a grid cell as the mouse does: both of the form's CellClick handlers run.
        /// </summary>
        public void ClickCell(string account, string column)
        {
            DataGridViewRow row = Row(account);
            MethodInfo onCellClick = typeof(DataGridView).GetMethod("OnCellClick", BindingFlags.NonPublic | BindingFlags.Instance);
            onCellClick.Invoke(Grid, new object[] { new DataGridViewCellEventArgs(Grid.Columns[column].Index, row.Index) });
            WaitLoaded();
        }

        public DataGridViewRow Row(string account)
        {
            return Grid.Rows.Cast<DataGridViewRow>().Single(r => (string)r.Cells["Account"].Value == account);
        }

        public void WaitLoaded()
        {
            Ui.PumpUntil(() => m_answers.Count == 0 && Item("toolStripLabelAll").Owner.Enabled && Status.EndsWith("were found"));
        }

        /// <summary>
        /// The Account column of the visible rows, in grid order.
        /// </summary>
        public List<string> Accounts
        {
            get { return Grid.Rows.Cast<DataGridViewRow>().Where(r => r.Visible).Select(r => (string)r.Cells["Account"].Value).ToList(); }
        }

        public List<string> Checked
        {
            get { return Grid.Rows.Cast<DataGridViewRow>().Where(r => r.Cells[0].Value.Equals(true)).Select(r => (string)r.Cells["Account"].Value).ToList(); }
        }

        public void Dispose()
        {
            m_timer.Stop();
            if (!Form.IsDisposed) Form.Close();
            m_timer.Dispose();
        }
    }

    /// <summary>
    /// Puts a desktop opener first on the PATH that writes what it was asked to open into a file.
    /// </summary>
    internal static class Opener
    {
        private static string s_opened;

        public static string Install()
        {
            if (s_opened == null)
            {
                string folder = Path.Combine(Path.GetTempPath(), "adlockout-opener-" + Guid.NewGuid().ToString("N"));
                System.IO.Directory.CreateDirectory(folder);
                s_opened = Path.Combine(folder, "opened");
                string script = Path.Combine(folder, "xdg-open");
                File.WriteAllText(script, "#!/bin/sh\necho \"$1\" > \"" + s_opened + ".tmp\" && mv \"" + s_opened + ".tmp\" \"" + s_opened + "\"\n");
                Process.Start("chmod", "+x \"" + script + "\"").WaitForExit();
                Environment.SetEnvironmentVariable("PATH", folder + ":" + Environment.GetEnvironmentVariable("PATH"));
            }
            File.Delete(s_opened);
            return s_opened;
        }
    }
}

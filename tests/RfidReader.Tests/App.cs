using System;
using System.Collections.Generic;
using System.Configuration;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using CYNERO;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace RfidReader.Tests
{
    /// <summary>
    /// Drives the program as a user does: FrmMain as Program starts it, over the reader stand-in
    /// with a tags file written here. Message boxes are read and answered, other modal windows
    /// handed to OnDialog, and the message loop pumped until a result shows.
    /// </summary>
    internal sealed class App : IDisposable
    {
        public const string Tags =
            "ISO 1 E20000000000000000000001\n" +
            "ISO 2 E20000000000000000000002\n" +
            "GB  1 A1A1A1A1A1A1A1A1 # comment\n" +
            "GB  3 B2B2B2B2B2B2B2B2\n" +
            "GJB 2 C3C3C3C3\n" +
            "GJB 4 D4D4D4D4\n";

        public readonly FrmMain Main;
        /// <summary>The texts of the message boxes shown, in order.</summary>
        public readonly List<string> Messages = new List<string>();
        /// <summary>How message boxes are answered.</summary>
        public DialogResult Answer = DialogResult.OK;
        /// <summary>Called once for each other modal window that opens.</summary>
        public Action<Form> OnDialog;
        private readonly System.Windows.Forms.Timer m_timer = new System.Windows.Forms.Timer();
        /// <summary>The windows answered, with the time of their first answer.</summary>
        private readonly Dictionary<Form, DateTime> m_seen = new Dictionary<Form, DateTime>();

        public App(string tags = Tags, bool freshSettings = true)
        {
            string file = Path.GetTempFileName();
            File.WriteAllText(file, tags);
            Environment.SetEnvironmentVariable("READER_TAGS", file);
            if (freshSettings)
            {
                // As at a first start: no saved settings. Mono keeps them in a folder named after
                // the program, here the test assembly, under the folder of its maker.
                string data = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
                foreach (string maker in Directory.Exists(data) ? Directory.GetDirectories(data) : new string[0])
                    foreach (string saved in Directory.GetDirectories(maker, "RfidReader.Tests_*"))
                        Directory.Delete(saved, true);
            }
            // A new settings object, as at a start, reads each setting when first used.
            Type settings = typeof(FrmMain).Assembly.GetType("CYNERO.Properties.Settings");
            settings.GetField("defaultInstance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null,
                SettingsBase.Synchronized((SettingsBase)Activator.CreateInstance(settings)));

            Main = new FrmMain();
            Main.Show();
            m_timer.Interval = 20;
            m_timer.Tick += OnTick;
            m_timer.Start();
            Pump(100);
        }

        public static ApplicationSettingsBase Settings
        {
            get
            {
                Type settings = typeof(FrmMain).Assembly.GetType("CYNERO.Properties.Settings");
                return (ApplicationSettingsBase)settings.GetProperty("Default").GetValue(null);
            }
        }

        public ZRM100_Net.Reader Reader { get { return Main.Reader; } }
        public string Log { get { return Get<TextBox>(Main, "txbLog").Text; } }

        public T Panel<T>() where T : Control
        {
            T panel = (T)typeof(FrmMain).GetFields(BindingFlags.NonPublic | BindingFlags.Instance)
                .Single(f => f.FieldType == typeof(T)).GetValue(Main);
            Get<TabControl>(Main, "tabMain").SelectedTab = (TabPage)panel.Parent;
            Pump(50);
            return panel;
        }

        /// <summary>A private field of owner, such as a control.</summary>
        public static T Get<T>(object owner, string name)
        {
            for (Type t = owner.GetType(); t != null; t = t.BaseType)
            {
                FieldInfo f = t.GetField(name, BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly);
                if (f != null) return (T)f.GetValue(owner);
            }
            throw new MissingFieldException(owner.GetType().Name, name);
        }

        public static void SetText(object owner, string name, string text)
        {
            Get<Control>(owner, name).Text = text;
        }

        public static void Check(object owner, string name)
        {
            Get<RadioButton>(owner, name).Checked = true;
        }

        /// <summary>Raises a control's event through its protected On... method.</summary>
        public static void Raise(Control control, string method, EventArgs e)
        {
            control.GetType().GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance, null,
                new[] { e.GetType() }, null).Invoke(control, new object[] { e });
        }

        public void Click(object owner, string button)
        {
            Get<Button>(owner, button).PerformClick();
            Pump(20);
        }

        public void Open(string portName = "COM3")
        {
            SetText(Main, "txbPortName", portName);
            Click(Main, "btnOpen");
            Assert.True(Reader.IsOpened, Log);
        }

        /// <summary>The device log, as the device hands it out.</summary>
        public string DeviceLog()
        {
            Reader.Test.ReadLog();
            string log = "";
            while (true)
            {
                byte len = 200;
                byte[] data = Reader.Test.GetReadLogResp(ref len, 100);
                if (len == 0) return log;
                log += System.Text.Encoding.ASCII.GetString(data, 0, len);
            }
        }

        public void SetProtocol(ZRM100_Net.Protocol proto)
        {
            Get<ComboBox>(Main, "cmbProtocol").SelectedIndex = (int)proto;
        }

        /// <summary>Runs a loop inventory of proto until each of its count tags has been read
        /// twice, then stops it.</summary>
        public void Inventory(ZRM100_Net.Protocol proto, int count)
        {
            SetProtocol(proto);
            InventoryPanel panel = Panel<InventoryPanel>();
            Click(panel, "btnInventory");
            Until(() => Main.TagItems.Length == count && Main.TagItems.All(t => Reads(t) >= 2));
            UntilLogged("盘点完毕", () => Click(panel, "btnInventory"));
        }

        public static int Reads(ShowTagItem tag)
        {
            return tag.CountsToString().Split('/').Sum(int.Parse);
        }

        /// <summary>Pumps the message loop until done holds, for at most ms.</summary>
        public void Until(Func<bool> done, int ms = 15000)
        {
            Stopwatch sw = Stopwatch.StartNew();
            while (!done())
            {
                if (sw.ElapsedMilliseconds > ms) throw new TimeoutException("Log:\n" + Log);
                Application.DoEvents();
                Thread.Sleep(5);
            }
        }

        public void Pump(int ms)
        {
            Stopwatch sw = Stopwatch.StartNew();
            do
            {
                Application.DoEvents();
                Thread.Sleep(5);
            } while (sw.ElapsedMilliseconds < ms);
        }

        /// <summary>Waits for the next log line that holds text, written after this call.</summary>
        public void UntilLogged(string text, Action act)
        {
            int from = Log.Length;
            act();
            Until(() => Log.IndexOf(text, from, StringComparison.Ordinal) >= 0);
        }

        /// <summary>Answers the file dialog dlg, when it opens, with fileName.</summary>
        public void AnswerFileDialog(FileDialog dlg, string fileName)
        {
            OnDialog = f =>
            {
                Get<ComboBox>(dlg, "fileNameComboBox").Text = fileName;
                Get<Button>(dlg, "openSaveButton").PerformClick();
            };
        }

        private void OnTick(object sender, EventArgs e)
        {
            foreach (Form f in Application.OpenForms.Cast<Form>().ToArray())
            {
                if (f == Main || !f.Visible || f is FrmPrompt) continue;
                bool messageBox = f.GetType().Name == "MessageBoxForm";
                DateTime first;
                if (m_seen.TryGetValue(f, out first))
                {
                    // A window still open after its answer is answered again, a message box
                    // as before and any other window with Cancel, so that no test hangs on it.
                    TimeSpan open = DateTime.Now - first;
                    if (messageBox && open.TotalSeconds > 1) f.DialogResult = Answer;
                    else if (open.TotalSeconds > 20) f.DialogResult = DialogResult.Cancel;
                    continue;
                }
                m_seen.Add(f, DateTime.Now);
                if (messageBox)
                {
                    Messages.Add(Get<string>(f, "msgbox_text"));
                    f.DialogResult = Answer;
                }
                else if (OnDialog != null)
                {
                    // Posted, so that the message boxes the handler opens are answered by the
                    // ticks that follow this one.
                    Form dialog = f;
                    Action<Form> handler = OnDialog;
                    f.BeginInvoke(new Action(() => handler(dialog)));
                }
            }
        }

        public void Dispose()
        {
            m_timer.Stop();
            m_timer.Dispose();
            Main.Close();
            Main.Dispose();
            Pump(50);
        }
    }
}

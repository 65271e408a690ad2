using System;
using System.Collections.Concurrent;
using System.Configuration;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace CSSSC.Tests
{
    // Starts the program through Program.Main against an AddonServer from stubs/ on a free
    // loopback port, with a copy of the store, and drives its window from the test's thread.
    public sealed class App : IDisposable
    {
        public readonly string Store = Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "addons"));
        private readonly string Url;
        public Form1 Form;
        public readonly AddonServer.AddonServer Server;
        private readonly ManualResetEventSlim closed = new ManualResetEventSlim();

        // Mono's WindowsFormsSynchronizationContext posts to the first thread that ran a window,
        // so every start runs on this one thread.
        private static readonly BlockingCollection<Action> runs = new BlockingCollection<Action>();

        static App()
        {
            var ui = new Thread(() => { foreach (Action run in runs.GetConsumingEnumerable()) run(); }) { IsBackground = true };
            ui.SetApartmentState(ApartmentState.STA);
            ui.Start();
        }

        public App(string published = null)
        {
            var free = new TcpListener(IPAddress.Loopback, 0);
            free.Start();
            Url = "http://127.0.0.1:" + ((IPEndPoint)free.LocalEndpoint).Port + "/";
            free.Stop();
            // The program's working folder is not its exe's folder.
            Environment.CurrentDirectory = Copy(null);
            Server = new AddonServer.AddonServer(Url, Store, published ?? typeof(Form1).Assembly.Location);
            Server.Start();
        }

        public void Start(string state = "Список паков успешно загружен!")
        {
            var settings = (ApplicationSettingsBase)typeof(Form1).Assembly.GetType("CSSSC.Properties.Settings").GetProperty("Default").GetValue(null);
            settings["AddonsUrl"] = Url + "apps/getAddons.php";
            settings["UpdateUrl"] = Url + "CSSOSkinPacks/CSSSC.exe";
            // The last start's window may still be listed for a moment after it closed.
            var before = Application.OpenForms.OfType<Form1>().ToList();
            runs.Add(() =>
            {
                try { typeof(Form1).Assembly.EntryPoint.Invoke(null, null); }
                finally { closed.Set(); }
            });
            Form = WaitFor(() => Application.OpenForms.OfType<Form1>().FirstOrDefault(f => f.IsHandleCreated && !before.Contains(f)));
            WaitState(state);
        }

        public T Ui<T>(Func<T> get) => (T)Form.Invoke(get);

        public void Ui(Action act) => Form.Invoke(act);

        public T Find<T>(string name) where T : Control => Ui(() => (T)Form.Controls.Find(name, true)[0]);

        public void Select(int pack) => Ui(() => Find<ListBox>("skinsList").SelectedIndex = pack);

        // Clicks without waiting, since the click may open a message box.
        public void Click(string button) => Form.BeginInvoke((Action)(() => Find<Button>(button).PerformClick()));

        public string State => Ui(() => Find<Label>("currentState").Text);

        public void WaitState(string text) => WaitFor(() => State == text ? text : null);

        public bool DialogOpen => Application.OpenForms.Count > 1;

        // Closes the message box or folder dialog that the program opened, so that it answers
        // Cancel, and gives the box's message, or the dialog's title.
        public string CloseDialog()
        {
            Form dialog = WaitFor(() => Application.OpenForms.Cast<Form>().FirstOrDefault(f => !(f is Form1) && f.Visible));
            var message = dialog.GetType().GetField("msgbox_text", BindingFlags.Instance | BindingFlags.NonPublic);
            string text = (string)dialog.Invoke((Func<string>)(() => (string)message?.GetValue(dialog) ?? dialog.Text));
            dialog.Invoke((Action)dialog.Close);
            // Its handle goes once its modal loop has ended; a window closed inside that loop would end it.
            WaitFor(() => dialog.IsHandleCreated ? null : dialog);
            return text;
        }

        public static T WaitFor<T>(Func<T> get) where T : class
        {
            for (int i = 0; i < 400; i++)
            {
                T value = get();
                if (value != null) return value;
                Thread.Sleep(50);
            }
            throw new TimeoutException();
        }

        public void Dispose()
        {
            if (Form != null)
            {
                Ui(() => Form.Close());
                closed.Wait();
            }
            Server.Stop();
        }

        private static string Copy(string from)
        {
            string to = Path.Combine(Path.GetTempPath(), "csssc-" + Guid.NewGuid());
            Directory.CreateDirectory(to);
            if (from != null)
                foreach (string file in Directory.GetFiles(from, "*", SearchOption.AllDirectories))
                {
                    string target = Path.Combine(to, file.Substring(from.Length + 1));
                    Directory.CreateDirectory(Path.GetDirectoryName(target));
                    File.Copy(file, target);
                }
            return to;
        }
    }
}

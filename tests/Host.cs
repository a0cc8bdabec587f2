/*
 * Runs the plug-in as the host program would, for tests, with the shared parts set up once per
 * process: a background STA thread running a message loop, reached through a hidden control's
 * Invoke, and a Python http.server serving stubs/site on a free loopback port. Each Host clears
 * the upload, list and temp folders, stores the given lists, swaps Warna.Show for a recorder that
 * answers with Answer, then builds the plug-in and shows its form on the UI thread and waits for
 * the first page. Tests then reach the form's private fields and handlers by reflection through
 * Field, Call and Click, and Dispose closes everything and fails on any UI-thread exception. Test
 * parallelization is off because these statics and folders are shared.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Obsalin.Shared;
using WebView2.DevTools.Dom;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Obsalin.Tests
{
    /// <summary>
    /// Loads the plug-in as the host program does, on a UI thread of its own, with the site stand-in on a free loopback port.
    /// </summary>
    public sealed class Host : IDisposable
    {
        private const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
        /// <summary>
        /// Filled by Application.ThreadException on the UI thread and checked in Dispose.
        /// </summary>
        private static readonly List<Exception> Errors = new List<Exception>();
        /// <summary>
        /// Static fields initialize in order, so the UI thread is running before the site starts.
        /// </summary>
        private static readonly Control Ui = StartUiThread();
        public static readonly string Site = StartSite();
        private static Process server;
        private static int count;
        public readonly List<string> Boxes = new List<string>();
        public DialogResult Answer = DialogResult.Yes;
        /// <summary>
        /// Each Host gets its own code, T1 for the first, so session folders of successive tests
        /// differ; UserId 7 matches the user id used when lists are stored.
        /// </summary>
        public readonly Account Account = new Account { Code = "T" + ++count, Id = "1", User = new User { UserId = 7 } };
        public readonly AppPlugin Plugin;

        /// <param name="lists">Save-to lists the user has before the form opens, as "name" or "parent/name".</param>
        public Host(params string[] lists)
        {
            // Each folder must exist, since Directory.Delete throws on a missing one.
            foreach (string folder in new[] { App.PathUpload, App.PathLists, App.PathTemp })
                Directory.Delete(folder, true);
            // "Agents/Riyadh" becomes name Riyadh under parent Agents; "Leads" becomes name Leads
            // with an empty parent. Only the first and last parts are used, so a middle part would
            // be dropped.
            foreach (string[] list in lists.Select(l => l.Split('/')))
                MyListLogic.AddListWithParent(SearchItemKB1.ItemType, list.Last(), 7, list.Length > 1 ? list[0] : "");
            // Replaced before the plug-in is built, so no modal box can block the UI thread; every
            // text is kept in Boxes in order.
            Warna.Show = (text, title, buttons, icon) =>
            {
                Boxes.Add(text);
                return Answer;
            };
            // Built on the UI thread so its controls belong to that thread.
            Plugin = Run(() => new AppPlugin(Account, null));
            Run(() =>
            {
                Form.UrlUtama = Site;
                Plugin.PluginForm().Show();
            });
            // Both category pages contain "for rent", so this waits for whichever page opens
            // first, and for the browser driver to exist.
            Until(() => Field<WebView2DevToolsContext>("Driver") != null && Page.Contains("for rent"));
            Run(() =>
            {
                AppSettings cfg = Session.Cfg;
                // Zero waits let a whole run finish in moments; tests that need a slower run raise
                // them again.
                cfg.IntervalListMin = cfg.IntervalListMax = cfg.IntervalNextPageMin = cfg.IntervalNextPageMax = 0;
                cfg.IntervalDetailMin = cfg.IntervalDetailMax = 0;
            });
        }

        public FrmBayutSa Form => Plugin.FrmPlugin;
        public AppSession Session => Field<AppSession>("Session");
        public string Page => Run(() => Field<AxBrowser>("Browser").WebView.Text);

        /// <summary>
        /// Reads the field on the calling thread; callers wrap it in Run where the UI thread
        /// matters. A wrong name ends in a NullReferenceException, as GetField returns null.
        /// </summary>
        public T Field<T>(string name) => (T)typeof(FrmBayutSa).GetField(name, Flags).GetValue(Form);

        /// <summary>
        /// Exceptions thrown by the handler arrive wrapped in TargetInvocationException.
        /// </summary>
        public void Call(string method, params object[] args) => Run(() => typeof(FrmBayutSa).GetMethod(method, Flags).Invoke(Form, args));

        /// <summary>
        /// Passes the form as sender, as a click event on one of its controls would.
        /// </summary>
        public void Click(string handler) => Call(handler, Form, EventArgs.Empty);

        /// <summary>
        /// Control.Invoke blocks until the delegate has run on the UI thread and rethrows its
        /// exceptions here.
        /// </summary>
        public T Run<T>(Func<T> action) => (T)Ui.Invoke(action);

        public void Run(Action action) => Ui.Invoke(action);

        /// <summary>
        /// Counts only entries whose message matches exactly.
        /// </summary>
        public int Logged(string message) => Run(() => Session.Logs.Count(l => l.Message == message));

        public string Upload(string table)
        {
            string file = Path.Combine(App.PathUpload, table + ".xml");
            // An empty string while the file is missing lets Contains checks simply fail until it
            // is written.
            return File.Exists(file) ? File.ReadAllText(file) : "";
        }

        public static DataGridView Grid(AxGrid view) => (DataGridView)typeof(AxGrid).GetField("Grid", Flags).GetValue(view);

        public void Until(Func<bool> condition)
        {
            Stopwatch watch = Stopwatch.StartNew();
            // The condition runs on the UI thread every 100 ms; it is checked before the timeout,
            // so a late success still passes.
            while (!Run(condition))
            {
                Assert.True(watch.Elapsed.TotalSeconds < 30, "timed out");
                Thread.Sleep(100);
            }
        }

        public void Dispose()
        {
            Run(() =>
            {
                // The timers are disposed before the form closes, so no tick runs against a closed
                // form.
                Field<System.Timers.Timer>("timerSaveToDb").Dispose();
                Field<System.Timers.Timer>("timerSaveSetting").Dispose();
                Plugin.PluginForm().Close();
            });
            // Any exception caught on the UI thread fails the test here.
            Assert.Empty(Errors);
        }

        private static Control StartUiThread()
        {
            Control control = null;
            ManualResetEventSlim ready = new ManualResetEventSlim();
            // Run() with no form keeps the loop going for the life of the process; IsBackground
            // lets the process exit anyway.
            Thread thread = new Thread(() =>
            {
                Application.ThreadException += (sender, e) => Errors.Add(e.Exception);
                control = new Control();
                // The handle must exist before any Invoke, hence the wait on ready below.
                control.CreateControl();
                ready.Set();
                Application.Run();
            });
            thread.IsBackground = true;
            // WinForms controls need a single-threaded apartment.
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
            ready.Wait();
            return control;
        }

        private static string StartSite()
        {
            string root = AppDomain.CurrentDomain.BaseDirectory;
            // Walks up from the output folder until one contains stubs/site.
            while (!Directory.Exists(Path.Combine(root, "stubs", "site")))
                root = Path.GetDirectoryName(root.TrimEnd(Path.DirectorySeparatorChar));
            // Port 0 makes the system pick a free port; the listener is stopped at once so the
            // server can bind it.
            TcpListener free = new TcpListener(IPAddress.Loopback, 0);
            free.Start();
            int port = ((IPEndPoint)free.LocalEndpoint).Port;
            free.Stop();
            // The server stops when this process's end closes its standard input.
            server = Process.Start(new ProcessStartInfo("sh", $"-c \"python3 -m http.server $0 --bind 127.0.0.1 >/dev/null 2>&1 & read line; kill $!\" {port}")
            {
                UseShellExecute = false,
                RedirectStandardInput = true,
                WorkingDirectory = Path.Combine(root, "stubs", "site"),
            });
            string site = "http://127.0.0.1:" + port;
            // Polls up to 100 times, 100 ms apart, about 10 seconds; the address is returned even
            // if the server never answered.
            for (int i = 0; i < 100; i++)
            {
                try
                {
                    new WebClient().DownloadString(site + "/1/rent/");
                    break;
                }
                catch (WebException)
                {
                    Thread.Sleep(100);
                }
            }
            return site;
        }
    }
}

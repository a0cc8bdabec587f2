/*
 * Sets up the BayutSa form at startup and supplies its small helpers. On load it builds a fresh
 * session, records the selected category and creates the result view over the session's results.
 * It then hooks the URL-open event and both timers before preparing the browser and the filter
 * URL. The other helpers add log entries, show a timed waiting indicator, show warning tips on the
 * UI thread, move the embedded browser to a page and look up category ids.
 */
using Newtonsoft.Json;
using Obsalin.Shared;
using Sunny.UI;
using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace Obsalin
{
    public partial class FrmBayutSa : FrmWithCallBack
    {
        private bool taskIsRunning = false;
        private int ItemIndex = 0;
        private int CountSkipped = 0;
        private string CategoryId = "";
        private new string Region = "";
        private string RegionId = "";
        private int HalamanId = 0;
        private string UrlSearch = "";
        private int AttemptDIndex = 0;
        private List<string> LstCode = new List<string>();
        private List<string> LstCatId = new List<string>();
        private List<string> LstRegId = new List<string>();
        private List<LstAdd> LstAdd = new List<LstAdd>();
        private List<LstAddForKB> LstAddForKB1 = new List<LstAddForKB>();

        private void FrmBayutSa_Load(object sender, EventArgs e)
        {
            // The session has to exist first, because SetCategoryIndex writes to it and the result
            // view is built from its Results list.
            Session = new AppSession(ToolCode, ToolName, new AppSettings());
            SetCategoryIndex();
            Result = new AxScrape(Session.Results);
            TabResult.Controls.Add(Result);
            Result.OpenUrl += OnResultOpenUrl;
            timerSaveToDb.Elapsed += OnTimerSaveToDb;
            // Each elapsed tick of timerSaveSetting saves the session through SaveSession.
            timerSaveSetting.Elapsed += (source, args) => SaveSession();
            SetupBrowser();
            SetFilterUrl();
        }

        private void AddLog(string message, string title, bool isInfo = false)
        {
            Session.Logs.Add(new Log { Title = title, Message = message, IsInfo = isInfo });
        }

        /// <summary>
        /// Callers don't wait for this. The indicator appears at once, and StopWaiting runs after
        /// seconds*1000 ms, so 5 gives a 5000 ms delay.
        /// </summary>
        private async void ShowWaiting(int seconds)
        {
            Waiting.Visible = true;
            TimerWaiting.Start();
            await Task.Delay(seconds * 1000);
            StopWaiting();
        }

        private void ShowWarningDialog(string message, bool isWarning)
        {
            // Goes through Invoke so the tip is shown on the UI thread, and the tip stays up for
            // 2000 ms.
            Invoke(new Action(() => UIMessageTip.ShowWarning(message, 2000)));
        }

        private void OpenPage(string message, string url)
        {
            AddLog(message + " " + url, "", true);
            // The message and URL are logged first as an info entry, and setting Source then
            // starts the navigation.
            Browser.WebView.Source = new Uri(url);
        }

        private async Task OpenPageAfterWaitingAsync(Func<Task> action)
        {
            // Checks every 100 ms until Driver is set, so the action never runs while Driver is
            // null. If Driver stays null, the wait never ends.
            while (Driver == null)
            {
                await Task.Delay(100);
            }
            await action();
        }

        private string GetCategoryId(string title)
        {
            // Passes the title through StringHelper.ToTitleCase and replaces " and " with " & "
            // before the lookup.
            string Expected = StringHelper.ToTitleCase(title).Replace(" and ", " & ");
            // Blocks on the async translation through Result and returns its string form.
            return new Sergeant(this.Account, this).TranslateCategoryAsync(Expected).Result.ToString();
        }

        private void SetCategoryIndex()
        {
            Session.Category = Category.Text;
        }

        private void UpdateNewData()
        {
            LblData.Text = Session.Results.Count + " " + BaseConfig<CT>.Current.Data;
        }
    }
}

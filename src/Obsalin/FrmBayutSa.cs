/*
 * A Windows Forms screen that runs a scraping session against UrlUtama inside an embedded WebView2
 * browser. SetupBrowser builds the browser from the session category and subscribes to its events:
 * those events add the log tab, load the save-to list tree and capture the DevTools driver. The
 * process button switches between StartScrape, which awaits GetListRumah, then disposes the
 * browser and saves rows and session, and StopScrape, which pauses and allows Continue. Collected
 * rows in LstAddForKB1 and LstAdd are uploaded in chunks as XML requests. The scrape position is
 * copied into the AppSession before it is persisted.
 */
using AngleSharp;
using AngleSharp.Common;
using AngleSharp.Dom;
using AngleSharp.Html.Dom;
using AngleSharp.Html.Parser;
using Mapster;
using Microsoft.Win32;
using Sunny.UI;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Timers;
using System.Windows.Forms;
using Timer = System.Timers.Timer;
using Newtonsoft;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Microsoft.Web.WebView2.Core;
using WebView2.DevTools.Dom;
using Obsalin;
using Obsalin.Shared;

namespace Obsalin;

[ComVisible(true)]
[ClassInterface(ClassInterfaceType.AutoDual)]
public partial class FrmBayutSa : FrmWithCallBack
{
    /// <summary>
    /// Supplies Code and Id for the session folder path and User for list creation and uploads.
    /// </summary>
    public Account Account;
    /// <summary>
    /// Declared dynamic, so any member used on it is resolved only at run time.
    /// </summary>
    public dynamic FrmMenu;
    /// <summary>
    /// These tool values are passed to AxLog when the log tab is created.
    /// </summary>
    public int ToolId = 793;
    public string ToolCode = "BayutSa";
    public string ToolName = "Bayut SA";
    /// <summary>
    /// Search pages are built as UrlUtama + "/" + category id + "/rent/".
    /// </summary>
    public string UrlUtama = "https://www.bayut.sa";
    /// <summary>
    /// Cleared to zero by ResetCount.
    /// </summary>
    public int CountNewMessage = 0;
    private AxLog Log;
    private AxScrape Result;
    private AxBrowser Browser;
    private AppSession Session;
    private WebView2DevToolsContext Driver;
    /// <summary>
    /// Set true by both StartScrape and StopScrape; BtnContinue_Click does nothing while it is
    /// false.
    /// </summary>
    private bool IsLastSessionNotCompleted = false;
    private DateTime LastUpdateSession = DateTime.Now;
    private List<string> LstStr = new List<string>();
    readonly HtmlParser Parser = new HtmlParser();
    /// <summary>
    /// Thirty-second interval, created disabled.
    /// </summary>
    private readonly Timer timerSaveSetting = new Timer { Interval = 30000, Enabled = false };
    /// <summary>
    /// Three-second interval, created disabled; OnTimerSaveToDb is written as its elapsed handler.
    /// </summary>
    private readonly Timer timerSaveToDb = new Timer { Interval = 3000, Enabled = false };
    private System.ComponentModel.IContainer components = null;
    private UISplitContainer MainContainer;
    private UITabControl Tab1;
    private TabPage TabProcess;
    private TabPage TabResult;
    private TabPage TabLogs;
    private UIButton BtnProses;
    private UICheckBox IsLoadImages;
    private UIButton BtnExportToExcel;
    private UILabel LblOptions;
    private UILabel LblLimitResults;
    private UITextBox LimitResults;
    private UILabel LblData;
    private UICheckBox IsDebug;
    private UIButton BtnActions;
    private UIProcessBar Progres;
    private UIButton BtnOtherOptions;
    private UIProgressIndicator Waiting;
    private System.Windows.Forms.Timer TimerWaiting;
    private UIComboBox Category;
    private UILabel LblCategory;
    private UIButton BtnContinue;
    private UILabel LblSaveToList;
    private UIComboTreeView SaveToList;
    private UISymbolButton BtnAddList;
    private UISymbolButton BtnRefreshList;
    private UIContextMenuStrip MnActions;
    private ToolStripMenuItem MnClearCache;
    private ToolStripMenuItem MnTest;
    public FrmBayutSa(Account account, dynamic frmMenu)
    {
        InitializeComponent();
        FrmMenu = frmMenu;
        this.Account = account;
    }
    private void BtnProses_Click(object sender, EventArgs e)
    {
        // One button both starts and stops: Session.IsProcessing decides which branch runs.
        if (!Session.IsProcessing)
        {
            StartScrape();
        }
        else
        {
            StopScrape();
            AddLog(BaseConfig<CT>.Current.StopByUser, "粅粢粪粣", true);
        }
    }
    private void BtnContinue_Click(object sender, EventArgs e)
    {
        // Runs on the UI thread and only resumes after an earlier run was started or paused.
        Invoke(new Action(() =>
        {
            if (!IsLastSessionNotCompleted) return;
            Start();
        }));
    }
    private async void BtnAddList_Click(object sender, EventArgs e)
    {
        string ListName = SaveToList.Text;
        // Empty when nothing is selected or the selected node has no parent, so the new list is
        // then created without a parent name.
        string Parent = SaveToList.SelectedNode?.Parent?.Text ?? "";
        if (string.IsNullOrEmpty(ListName))
        {
            UIMessageTip.ShowWarning(SaveToList.Watermark, 2000);
            SaveToList.Focus();
            return;
        }
        // A list may not take the same name as the parent it would be created under.
        if (ListName == Parent)
        {
            UIMessageTip.ShowWarning(UIStyles.NoConvertListAnam, 2000);
            return;
        }
        if (this.Account.User is not null)
        {
            int? CheckListId = MyListLogic.AddListWithParent(SearchItemKB1.ItemType, ListName, this.Account?.User?.UserId ?? 0, Parent);
            // A non-positive id from AddListWithParent is treated as a failed creation.
            if (CheckListId <= 0)
            {
                Warna.ShowMessageBox3(UIStyles.ListAltTor);
                return;
            }
            Warna.ShowMessageBox2(BaseConfig<CT>.Current.SuccessCreateList);
            // Invoke returns the Task made by the async lambda, so awaiting the cast waits for the
            // tree reload to finish.
            await (Task)Invoke(new Func<Task>(async () => 
            {
                await SetDataList(CallFromRefresh: true);
            }));
            // Set after the reload because SetDataList clears and refills the nodes.
            SaveToList.Text = ListName;
            SaveToList.Refresh();
        }
    }
    private async void BtnRefreshList_Click(object sender, EventArgs e) => await (Task)Invoke(new Func<Task>(async () => await SetDataList(CallFromRefresh: true)));
    private void BtnExportToExcel_Click(object sender, EventArgs e) => Result.ExportData("");
    /// <summary>
    /// The vertical offset equal to the button height opens the menu just below the button.
    /// </summary>
    private void BtnActions_Click(object sender, EventArgs e) => ControlEx.ShowContextMenuStrip(BtnActions, MnActions, 0, BtnActions.Height);
    private async void BtnOtherOptions_Click(object sender, EventArgs e)
    {
        // Only files directly in App.PathTemp are listed; each deletion is awaited before the next
        // starts.
        string[] ListFileRemove = Directory.GetFiles(App.PathTemp);
        foreach (string FileRemove in ListFileRemove)
        {
            await WinRar.DeleteFile(FileRemove);
        }
    }
    private async void MnClearCache_Click(object sender, EventArgs e)
    {
        // The confirmation is asked first, and the folder is removed only when confirmed and
        // present.
        bool IsDelete = new Warna(BaseConfig<UIStyles>.Current.WarnaClearData, BaseConfig<UIStyles>.Current.ClearCache).What();
        try
        {
            // With no account or code the folder name becomes "0", because string.Join joins the
            // single value 0.
            string AccountPath = System.IO.Path.Combine(App.PathSessions, this.Account?.Code ?? string.Join("", 0)) ?? "";
            if (Directory.Exists(AccountPath) & IsDelete) await WinRar.DeleteFolder(AccountPath);
        }
        catch (Exception ex)
        {
            Warna.ShowMessageBox3(ex.Message);
            return;
        }
        Warna.ShowMessageBox(BaseConfig<CT>.Current.DoneClearData);
    }
    private void MnTest_Click(object sender, EventArgs e)
    {
    }
    private async void Category_SelectedIndexChanged(object sender, EventArgs e)
    {
        await OpenPageAfterWaitingAsync(async () =>
        {
            // The combo text is title-cased and " and " becomes " & " before being translated into
            // a numeric category id.
            string Expected = StringHelper.ToTitleCase(Category.Text).Replace(" and ", " & ");
            int CategoryId = await new Sergeant(this.Account, this).TranslateCategoryAsync(Expected);
            OpenPage(BaseConfig<CT>.Current.SearchByCategoryName, UrlUtama + "/" + CategoryId + "/rent/");
        });
    }
    private void LimitResults_KeyDown(object sender, KeyEventArgs e)
    {
        if (e.KeyCode == Keys.Enter)
        {
            // Marking the key handled keeps the default Enter behaviour; Enter then acts like the
            // process button, so it also stops a running scrape.
            e.Handled = true;
            BtnProses_Click(this, e);
        }
    }
    private void LimitResults_TextChanged(object sender, EventArgs e)
    {
        if (!string.IsNullOrEmpty(LimitResults.Text))
        {
            // Empty or non-numeric text leaves the previous TargetLimit in place.
            if (StringHelper.IsNumber(LimitResults.Text)) Session.TargetLimit = Convert.ToInt32(LimitResults.Text);
        }
    }
    private void IsDebug_CheckedChanged(object sender, EventArgs e)
    {
        Session.IsDebug = IsDebug.Checked;
        // The session flag is always updated; the browser setting only once SetupBrowser has
        // created Browser.
        if (Browser != null) Browser.Cfg.IsDebug = IsDebug.Checked;
    }
    private void IsLoadImages_CheckedChanged(object sender, EventArgs e)
    {
        if (Browser != null) Browser.Cfg.IsAllowImages = IsLoadImages.Checked;
    }
    private void TimerWaiting_Tick(object sender, EventArgs e)
    {
        Invoke(new Action(() =>
        {
            // The indicator steps 10, 20 … 100 and then wraps: at 100 it resets to 0 and the step
            // makes it 10.
            if (this.Waiting.Value >= 100) Waiting.Value = 0;
            Waiting.Value += 10;
        }));
    }
    private void OnBrowserInitiated()
    {
        try
        {
            // The log needs Browser.Cfg.ProfilePath, so it is built only after the browser has
            // initiated, on the UI thread because it joins TabLogs; a failure is swallowed and Log
            // stays null, which Stop allows with ?.
            Invoke(new Action(() =>
            {
                this.Log = new AxLog(nameof(FrmBayutSa), this.ToolId, this.ToolCode, this.ToolName, Browser.Cfg.ProfilePath, this.Session);
                this.TabLogs.Controls.Add(this.Log);
            }));
        }
        catch { }
    }
    private async void OnBrowserReady()
    {
        // CallFromRefresh is false here, so the tree is filled only if it is still empty.
        await OpenPageAfterWaitingAsync(() => SetDataList());
    }
    private async void OnDriverInitiated()
    {
        // Kept so Stop can dispose the driver.
        this.Driver = Browser.Driver;
    }
    private void OnResponseFiltered(object sender, ObsalinEventArgs e)
    { 
    }
    private void OnResultOpenUrl(object sender, string e)
    {
        Browser.WebView.Source = new Uri(e);
    }
    private async void OnTimerSaveToDb(object source, EventArgs e)
    {
        try
        {
            // Stopping first keeps ticks from starting a second upload during one in progress;
            // finally restarts the timer even after a failure.
            timerSaveToDb.Stop();
            await SaveToMyObsaLin();
        }
        catch { }
        finally
        {
            timerSaveToDb.Start();
        }
    }
    private void SetupBrowser()
    {
        // Angka records the stage reached (1 config, 2 events, 3 adding the view) and is passed
        // into the error message on failure.
        int Angka = 0;
        try
        {
            Angka = 1;
            string UrlThis, Cat;
            string SessionFolder = Path.Combine(App.PathSessions, this.Account.Code, this.Account.Id, "");
            // The opening URL uses the same id + "/rent/" pattern as the category handler.
            Cat = GetCategoryId(Session.Category);
            UrlThis = UrlUtama + @"/" + Cat + @"/rent/";
            var Cfg = new ObsalinBrowserConfig()
            {
                IsDefaultImageDetection = true,
                SessionFolder = SessionFolder,
                OpeningUrl = UrlThis,
                AutoInitBrowser = false,
                AutoInitDriver = false,
                AutoOpenDevTools = false,
                IsAllowImages = IsLoadImages.Checked,
                DeleteFolderBeforeStart = false,
                IsDebug = IsDebug.Checked,
            };
            Browser = new AxBrowser(Cfg);
            Angka = 2;
            // All four handlers are attached before the webview is placed in Panel1.
            Browser.BrowserInitiated += OnBrowserInitiated;
            Browser.BrowserReady += OnBrowserReady;
            Browser.DriverInitiated += OnDriverInitiated;
            Browser.ResponseFiltered += OnResponseFiltered;
            var webview = Browser.WebView;
            Angka = 3;
            this.MainContainer.Panel1.Controls.Add(webview);
        }
        catch (Exception ex)
        {
            string result = string.Format("凷" + "凭凤凶凛凙凙凢凱凡切凶凩" , Angka, ex.Message);
            string title = "槓槤槤槹槤";
            AddLog(result, title, true);
        }
    }
    private async void StartScrape()
    {
        Thread.Sleep(1);
        try
        {
            this.AddLog((BaseConfig<CT>.Current.Starting ?? string.Empty), "", true);
            Session.IsProcessing = true;
            taskIsRunning = true;
            Result.Start();
            IsLastSessionNotCompleted = true;
            this.TimerWaiting.Enabled = IsLastSessionNotCompleted;
            if (taskIsRunning)
            {
                GC.Collect();
                // While this is awaited, StopScrape can clear taskIsRunning and
                // Session.IsProcessing from the UI thread.
                await GetListRumah();
            }
            // Once scraping returns, Stop disposes the driver and browser before results and
            // session are saved.
            Stop();
            SetCategoryIndex();
            // The returned Task is not awaited, so with its two-second pauses between chunks the
            // Finish entry is logged before the uploads end.
            SaveToMyObsaLin();
            SaveSession();
            AddLog((BaseConfig<CT>.Current.Finish ?? string.Empty), "", true);
        }
        catch (Exception ex)
        {
            string result = string.Format("凷" + "凛凜凚凶凤凢凱凡切凱凱凩凩凩凩凜凵凪凵凱凧凢凛凣切凫凫凫凫凪凪凜凙凙凶凔凪凫凧凪凰凵凛凕凱凕" , ex.Message, ex.InnerException?.Message ?? "");
            string title = "凡击凧凪凶凶凪凜凙切凱凩凩凩凩凪凜凫凶凥凶凛凡凢凤凜凢凔凫凫凪凨凚凩凮凭凡凣凛凙凱凱凔凥凫凪凭凱凳凥凤函";
            AddLog(result, title);
        }
        finally
        {
            // Runs whether the scrape finished or failed.
            GC.Collect();
        }
    }
    private void StopScrape()
    {
        Invoke(new Action(() =>
        {
            // Pausing marks the session incomplete so BtnContinue can restart it.
            IsLastSessionNotCompleted = true;
            this.TimerWaiting.Enabled = false;
            taskIsRunning = false;
            Session.IsProcessing = false;
            Result.Stop();
            AddLog(BaseConfig<CT>.Current.Pause, "", true);
        }));
    }
    public async void SaveSession(bool SaveData = false)
    {
        if (!SaveData)
        {
            // Only with SaveData false is the scrape position copied into Session; with true the
            // session goes to AxSession as it stands.
            Session.ItemIndex = ItemIndex;
            Session.CountSkipped = CountSkipped;
            Session.CategoryId = CategoryId;
            Session.Region = Region;
            Session.RegionId = RegionId;
            Session.HalamanId = HalamanId;
            Session.UrlSearch = UrlSearch;
            Session.AttemptDIndex = AttemptDIndex;
            // Lists are stored comma-joined, e.g. codes a and b become "a,b"; an empty list
            // becomes an empty string.
            Session.LstCode = string.Join(",", LstCode);
            Session.LstCatId = string.Join(",", LstCatId);
            Session.LstRegId = string.Join(",", LstRegId);
        }
        AxSession axSession = new AxSession(this.Account, this.Session, SaveData);
        // The method is async void, so callers cannot wait for the save to finish.
        await axSession.HandleSessionAsync();
    }
    public async Task SaveToMyObsaLin()
    {
        if (LstAddForKB1.Count > 0)
        {
            Thread.Sleep(1);
            // Each chunk from Split(10) is uploaded as one request.
            foreach (ICollection<LstAddForKB> Chunk in LstAddForKB1.Split(10))
            {
                // The two-second pause comes before every chunk, the first included.
                await Task.Delay(2000);
                try
                {
                    // Mapster maps the chunk to row entities, whose inner XML is appended in order
                    // inside one Request element.
                    List<KB1Row> Entities = Chunk.Adapt<List<KB1Row>>();
                    StringBuilder sb = new StringBuilder();
                    sb.Append("<Request>");
                    sb.Append(XmlExportHelper.GetEntityXml(Entities.First(), inner: true));
                    foreach (KB1Row Entity in Entities.Skip(1))
                    {
                        sb.Append(XmlExportHelper.GetEntityXml(Entity, inner: true));
                    }
                    sb.Append("</Request>");
                    AxSendDataMyObsaLin axSend = new AxSendDataMyObsaLin(KB1Row.Fields.TableName, sb.ToStr(), this.Account.User, this, BaseConfig<UIStyles>.Current.TargetWebsite1);
                    await axSend.UploadDataAsync();
                    AddLog(string.Format(BaseConfig<CT>.Current.TotalSendDataNew, Chunk.Count), "", true);
                    // Rows leave the list only after their upload returns without an exception; a
                    // chunk that throws stays for the next call.
                    LstAddForKB1.RemoveAll(x => Chunk.ContainsAsList(x));
                }
                catch { }
            }
            // The new-data display is refreshed on the UI thread once every chunk has been tried.
            Invoke(new Action(() => UpdateNewData()));
        }
        // Same chunked upload, for LstAdd rows into the MyPropertyRow table.
        if (LstAdd.Count > 0)
        {
            Thread.Sleep(1);
            foreach (ICollection<LstAdd> Chunk in LstAdd.Split(10))
            { 
                await Task.Delay(2000);
                try
                {
                    List<MyPropertyRow> Entities = Chunk.Adapt<List<MyPropertyRow>>();
                    StringBuilder sb = new StringBuilder();
                    sb.Append("<Request>");
                    sb.Append(XmlExportHelper.GetEntityXml(Entities.First(), inner: true));
                    foreach (MyPropertyRow Entity in Entities.Skip(1))
                    {
                        sb.Append(XmlExportHelper.GetEntityXml(Entity, inner: true));
                    }
                    sb.Append("</Request>");
                    AxSendDataMyObsaLin axSend = new AxSendDataMyObsaLin(MyPropertyRow.Fields.TableName, sb.ToStr(), this.Account.User, this, BaseConfig<UIStyles>.Current.TargetWebsite1);
                    await axSend.UploadDataAsync();
                    AddLog(string.Format(BaseConfig<CT>.Current.TotalSendDataNew, Chunk.Count), "", true);
                    LstAdd.RemoveAll(x => Chunk.ContainsAsList(x));
                }
                catch { }
            }
            Invoke(new Action(() => UpdateNewData()));
        }
    }
    public async Task SetDataList(bool CallFromRefresh = false)
    {
        // The tree is rebuilt only when empty or when a refresh is asked for.
        if (this.SaveToList.Nodes.Count <= 0 || CallFromRefresh)
        {
            List<UIComboTreeNode> CustomNodes = MyList.GetListByModuleId(SearchItemKB1.ItemType, this.Account?.User?.UserId ?? 0);
            // If the fetched nodes fail AnyListAnyValue, the current tree is kept.
            if (CustomNodes.AnyListAnyValue())
            {
                SaveToList.Nodes.Clear();
                SaveToList.Nodes.AddRange(CustomNodes.ToArray());
                SaveToList.ExpandAll();
            }
        }
    }
    public void Start()
    {
        try
        {
            // Clearing IsProcessing makes the BtnProses_Click below take the StartScrape branch;
            // any exception is swallowed.
            Session.IsProcessing = false;
            this.Invoke(new Action(() =>
            {
                Session.BackToFirstPage();
            }));
            BtnProses_Click(this, new EventArgs());
        }
        catch { }
    }
    public void Stop()
    {
        // Each part may not exist yet, hence the null-conditional calls; the driver's DisposeAsync
        // is not awaited.
        Session.IsProcessing = false;
        this.Log?.Stop();
        this.Result?.Stop();
        this.Driver?.DisposeAsync();
        this.Browser?.DisposeBrowser();
    }
    public void ResetCount()
    {
        CountNewMessage = 0;
    }
}

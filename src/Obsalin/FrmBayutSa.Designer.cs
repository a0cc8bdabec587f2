using Sunny.UI;
using System.Drawing;
using System.Windows.Forms;

namespace Obsalin
{
    partial class FrmBayutSa
    {
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.MainContainer = new UISplitContainer();
            this.Tab1 = new UITabControl();
            this.TabProcess = new TabPage();
            this.TabResult = new TabPage();
            this.TabLogs = new TabPage();
            this.LblCategory = new UILabel();
            this.Category = new UIComboBox();
            this.LblLimitResults = new UILabel();
            this.LimitResults = new UITextBox();
            this.LblSaveToList = new UILabel();
            this.SaveToList = new UIComboTreeView();
            this.BtnAddList = new UISymbolButton();
            this.BtnRefreshList = new UISymbolButton();
            this.LblOptions = new UILabel();
            this.IsDebug = new UICheckBox();
            this.IsLoadImages = new UICheckBox();
            this.BtnProses = new UIButton();
            this.BtnContinue = new UIButton();
            this.BtnActions = new UIButton();
            this.BtnOtherOptions = new UIButton();
            this.BtnExportToExcel = new UIButton();
            this.Progres = new UIProcessBar();
            this.Waiting = new UIProgressIndicator();
            this.LblData = new UILabel();
            this.MnActions = new UIContextMenuStrip();
            this.MnClearCache = new ToolStripMenuItem();
            this.MnTest = new ToolStripMenuItem();
            this.TimerWaiting = new System.Windows.Forms.Timer(this.components);
            // 
            // MainContainer
            // 
            this.MainContainer.Dock = DockStyle.Fill;
            this.MainContainer.FixedPanel = FixedPanel.Panel2;
            this.MainContainer.Size = new Size(1000, 600);
            this.MainContainer.SplitterDistance = 700;
            this.MainContainer.Panel2.Controls.Add(this.Tab1);
            // 
            // Tab1
            // 
            this.Tab1.Dock = DockStyle.Fill;
            this.Tab1.Controls.Add(this.TabProcess);
            this.Tab1.Controls.Add(this.TabResult);
            this.Tab1.Controls.Add(this.TabLogs);
            this.TabProcess.Text = "Process";
            this.TabResult.Text = "Result";
            this.TabLogs.Text = "Logs";
            this.TabProcess.Controls.AddRange(new Control[] {
                this.LblCategory, this.Category, this.LblLimitResults, this.LimitResults,
                this.LblSaveToList, this.SaveToList, this.BtnAddList, this.BtnRefreshList,
                this.LblOptions, this.IsDebug, this.IsLoadImages, this.BtnProses, this.BtnContinue,
                this.BtnActions, this.BtnOtherOptions, this.BtnExportToExcel, this.Progres, this.Waiting, this.LblData });
            // 
            // TabProcess
            // 
            this.LblCategory.Text = "Category";
            this.LblCategory.SetBounds(10, 10, 260, 20);
            this.Category.DropDownStyle = ComboBoxStyle.DropDownList;
            this.Category.Items.AddRange(new object[] { "Apartments", "Villas" });
            this.Category.SelectedIndex = 0;
            this.Category.SetBounds(10, 30, 260, 24);
            this.LblLimitResults.Text = "Limit results";
            this.LblLimitResults.SetBounds(10, 60, 260, 20);
            this.LimitResults.Text = "10";
            this.LimitResults.SetBounds(10, 80, 260, 24);
            this.LblSaveToList.Text = "Save to list";
            this.LblSaveToList.SetBounds(10, 110, 260, 20);
            this.SaveToList.Watermark = "Type or pick a list";
            this.SaveToList.SetBounds(10, 130, 196, 24);
            this.BtnAddList.Text = "+";
            this.BtnAddList.SetBounds(210, 130, 28, 24);
            this.BtnRefreshList.Text = "R";
            this.BtnRefreshList.SetBounds(242, 130, 28, 24);
            this.LblOptions.Text = "Options";
            this.LblOptions.SetBounds(10, 160, 260, 20);
            this.IsDebug.Text = "Debug";
            this.IsDebug.SetBounds(10, 180, 120, 24);
            this.IsLoadImages.Text = "Load images";
            this.IsLoadImages.SetBounds(140, 180, 130, 24);
            this.BtnProses.Text = "Start";
            this.BtnProses.SetBounds(10, 212, 125, 30);
            this.BtnContinue.Text = "Continue";
            this.BtnContinue.SetBounds(145, 212, 125, 30);
            this.BtnActions.Text = "Actions";
            this.BtnActions.SetBounds(10, 248, 125, 30);
            this.BtnOtherOptions.Text = "Other options";
            this.BtnOtherOptions.SetBounds(145, 248, 125, 30);
            this.BtnExportToExcel.Text = "Export to Excel";
            this.BtnExportToExcel.Visible = false;
            this.BtnExportToExcel.SetBounds(10, 284, 260, 30);
            this.Progres.Visible = false;
            this.Progres.SetBounds(10, 320, 260, 20);
            this.Waiting.Visible = false;
            this.Waiting.SetBounds(10, 344, 260, 10);
            this.LblData.SetBounds(10, 360, 260, 20);
            // 
            // MnActions
            // 
            this.MnClearCache.Text = "Clear cache";
            this.MnTest.Text = "Test";
            this.MnActions.Items.AddRange(new ToolStripItem[] { this.MnClearCache, this.MnTest });
            this.TimerWaiting.Interval = 100;
            // 
            // FrmBayutSa
            // 
            this.ClientSize = new Size(1000, 600);
            this.Controls.Add(this.MainContainer);
            this.BtnProses.Click += new System.EventHandler(this.BtnProses_Click);
            this.BtnContinue.Click += new System.EventHandler(this.BtnContinue_Click);
            this.BtnAddList.Click += new System.EventHandler(this.BtnAddList_Click);
            this.BtnRefreshList.Click += new System.EventHandler(this.BtnRefreshList_Click);
            this.BtnExportToExcel.Click += new System.EventHandler(this.BtnExportToExcel_Click);
            this.BtnActions.Click += new System.EventHandler(this.BtnActions_Click);
            this.BtnOtherOptions.Click += new System.EventHandler(this.BtnOtherOptions_Click);
            this.MnClearCache.Click += new System.EventHandler(this.MnClearCache_Click);
            this.MnTest.Click += new System.EventHandler(this.MnTest_Click);
            this.Category.SelectedIndexChanged += new System.EventHandler(this.Category_SelectedIndexChanged);
            this.LimitResults.KeyDown += new KeyEventHandler(this.LimitResults_KeyDown);
            this.LimitResults.TextChanged += new System.EventHandler(this.LimitResults_TextChanged);
            this.IsDebug.CheckedChanged += new System.EventHandler(this.IsDebug_CheckedChanged);
            this.IsLoadImages.CheckedChanged += new System.EventHandler(this.IsLoadImages_CheckedChanged);
            this.TimerWaiting.Tick += new System.EventHandler(this.TimerWaiting_Tick);
            this.Load += new System.EventHandler(this.FrmBayutSa_Load);
        }
    }
}

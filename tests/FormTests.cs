/*
 * Tests drive the plug-in form's own handlers and controls through a Host, then check the effects
 * the handlers leave: the page shown in the browser, the list tree, the texts of recorded message
 * boxes and tip windows, files under the app's folders, and the session. Handlers are called by
 * name with reflection, and fields are set on the form's UI thread, as a user's action would do
 * it. Work that finishes later is awaited with Host.Until, which polls for up to 30 seconds.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using ClosedXML.Excel;
using Obsalin.Shared;
using Sunny.UI;
using Xunit;

namespace Obsalin.Tests
{
    /// <summary>
    /// The form's other jobs, through its own handlers.
    /// </summary>
    public class FormTests
    {
        [Fact]
        public void CategoryChange_OpensThatCategorysPage()
        {
            using (Host host = new Host())
            {
                // Setting SelectedIndex on the UI thread raises the combo box's own change event,
                // as a user's choice would, so no handler is called by name here.
                host.Run(() => host.Field<UIComboBox>("Category").SelectedIndex = 1);
                host.Until(() => host.Page.Contains("Villas for rent"));
            }
        }

        [Fact]
        public void LimitResults_TakesNumbersAndIgnoresOtherText()
        {
            using (Host host = new Host())
            {
                host.Run(() => host.Field<UITextBox>("LimitResults").Text = "5");
                Assert.Equal(5, host.Session.TargetLimit);
                // Text that does not parse as a number leaves the limit at its last value, 5.
                host.Run(() => host.Field<UITextBox>("LimitResults").Text = "5x");
                Assert.Equal(5, host.Session.TargetLimit);
            }
        }

        [Fact]
        public void AddList_RefusesEmptyParentNameAndExistingName_StoresANewOne()
        {
            // The two entries give one root list with one child, the second entry being split at
            // the slash into parent and name.
            using (Host host = new Host("Agents", "Agents/Riyadh"))
            {
                UIComboTreeView lists = host.Field<UIComboTreeView>("SaveToList");
                // The tree fills after the form opens, so the test waits for the one root before
                // using it.
                host.Until(() => lists.Nodes.Count == 1);
                // A tip is found by window title: the stub UIMessageTip opens a Form whose Text is
                // the message.
                Func<string, bool> tipShown = text => host.Run(() => Application.OpenForms.Cast<Form>().Any(f => f.Text == text));

                host.Run(() => lists.Text = "");
                host.Click("BtnAddList_Click");
                // An empty name shows the box's own watermark text as the warning.
                Assert.True(tipShown(lists.Watermark));

                host.Run(() =>
                {
                    // With the child selected, the parent's own name is refused with a tip and no
                    // box.
                    lists.SelectedNode = lists.Nodes[0].Nodes[0];
                    lists.Text = "Agents";
                });
                host.Click("BtnAddList_Click");
                Assert.True(tipShown(UIStyles.NoConvertListAnam));

                host.Run(() => lists.Text = "Jeddah");
                host.Click("BtnAddList_Click");
                // The new list lands beside the selected child, so the root goes from one child to
                // two.
                host.Until(() => lists.Nodes[0].Nodes.Count == 2);
                Assert.Equal("Jeddah", host.Run(() => lists.Text));
                // Boxes holds every text passed to Warna.Show, so exactly one success box was
                // shown.
                Assert.Equal(new[] { BaseConfig<CT>.Current.SuccessCreateList }, host.Boxes);

                host.Click("BtnAddList_Click");
                // Adding the same name again shows a box instead and leaves the tree at two
                // children.
                Assert.Equal(UIStyles.ListAltTor, host.Boxes.Last());
                Assert.Equal(2, host.Run(() => lists.Nodes[0].Nodes.Count));
            }
        }

        [Fact]
        public void RefreshList_LoadsListsStoredSince()
        {
            using (Host host = new Host())
            {
                // The list is stored behind the open form's back, so only the refresh handler can
                // make it appear.
                MyListLogic.AddListWithParent(SearchItemKB1.ItemType, "Later", 7, "");
                host.Click("BtnRefreshList_Click");
                host.Until(() => host.Field<UIComboTreeView>("SaveToList").Nodes.Cast<TreeNode>().Any(n => n.Text == "Later"));
            }
        }

        [Fact]
        public void ExportToExcel_WritesARowPerResult()
        {
            using (Host host = new Host())
            {
                string file = Path.Combine(App.PathTemp, "leads.xlsx");
                // The file-name prompt is replaced, so the export writes straight to a temp file
                // with no dialog.
                AxScrape.AskFileName = () => file;
                host.Run(() => host.Session.Results.Add(new Lead { Id = "201", Title = "Villa with a garden" }));
                host.Click("BtnExportToExcel_Click");
                using (XLWorkbook book = new XLWorkbook(file))
                {
                    IXLWorksheet sheet = book.Worksheet(1);
                    Assert.Equal(new[] { "Id", "Title", "Price", "Location", "AgentName", "Phone", "Url" }, sheet.Row(1).CellsUsed().Select(c => c.GetString()));
                    Assert.Equal("Villa with a garden", sheet.Cell(2, 2).GetString());
                    // One header row plus one row for the single result ends at row 2.
                    Assert.Equal(2, sheet.LastRowUsed().RowNumber());
                }
            }
        }

        [Fact]
        public void DoubleClickOnAResult_ShowsThatListing()
        {
            using (Host host = new Host())
            {
                host.Run(() =>
                {
                    // Adding the lead, refreshing the grid and raising the event share one Run, so
                    // the grid holds the row when cell (0, 0), the first row's first cell, is
                    // double-clicked.
                    host.Session.Results.Add(new Lead { Id = "201", Url = Host.Site + "/2/rent/201.html" });
                    AxScrape result = host.Field<AxScrape>("Result");
                    result.RefreshGrid();
                    // OnCellDoubleClick is protected, so it is reached by reflection on the grid
                    // inside the AxScrape view; it raises CellDoubleClick as a mouse would.
                    typeof(DataGridView).GetMethod("OnCellDoubleClick", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(Host.Grid(result), new object[] { new DataGridViewCellEventArgs(0, 0) });
                });
                Assert.Contains("Villa with a garden", host.Page);
            }
        }

        [Fact]
        public void ClearCache_DeletesTheAccountsSessionsOnYesOnly()
        {
            using (Host host = new Host())
            {
                // A subfolder under the account's sessions folder stands in for stored data.
                string folder = Directory.CreateDirectory(Path.Combine(App.PathSessions, host.Account.Code, "old")).FullName;
                // Warna.Show returns Answer, so the question box is answered No without any
                // dialog.
                host.Answer = DialogResult.No;
                host.Click("MnClearCache_Click");
                // Each click records two box texts, so two clicks make four.
                host.Until(() => host.Boxes.Count == 2);
                Assert.True(Directory.Exists(folder));

                host.Answer = DialogResult.Yes;
                host.Click("MnClearCache_Click");
                host.Until(() => host.Boxes.Count == 4);
                // On Yes the whole account folder is removed, not only the subfolder.
                Assert.False(Directory.Exists(Path.Combine(App.PathSessions, host.Account.Code)));
                Assert.Equal(BaseConfig<CT>.Current.DoneClearData, host.Boxes.Last());
            }
        }

        [Fact]
        public void OtherOptions_DeletesTheTempFiles()
        {
            using (Host host = new Host())
            {
                string file = Path.Combine(App.PathTemp, "old.tmp");
                // An empty file is enough; the handler is expected to delete it.
                File.WriteAllText(file, "");
                host.Click("BtnOtherOptions_Click");
                host.Until(() => !File.Exists(file));
            }
        }

        [Fact]
        public void Timers_SendQueuedRowsAndSaveTheSession()
        {
            using (Host host = new Host())
            {
                host.Run(() =>
                {
                    // A row is queued straight into the form's list, so only the timer can send
                    // it.
                    host.Field<System.Collections.Generic.List<LstAdd>>("LstAdd").Add(new LstAdd { Id = "9", Title = "Queued" });
                    // Both timers get 100 ms so they fire soon; they are System.Timers.Timer and
                    // tick off the UI thread.
                    host.Field<System.Timers.Timer>("timerSaveSetting").Interval = 100;
                    host.Field<System.Timers.Timer>("timerSaveSetting").Enabled = true;
                    host.Field<System.Timers.Timer>("timerSaveToDb").Interval = 100;
                    host.Field<System.Timers.Timer>("timerSaveToDb").Enabled = true;
                });
                host.Until(() => host.Upload("MyProperty").Contains("<Title>Queued</Title>"));
                // Waiting 500 ms lets the send timer tick several more times before the count is
                // checked.
                System.Threading.Thread.Sleep(500);
                // Splitting on the title and skipping the first piece leaves one piece per
                // occurrence; a single piece means the queued row was written once and not sent
                // again.
                Assert.Single(host.Upload("MyProperty").Split(new[] { "<Title>Queued</Title>" }, StringSplitOptions.None).Skip(1));
                // The session file sits under the account code and the account id, 1.
                host.Until(() => File.Exists(Path.Combine(App.PathSessions, host.Account.Code, "1", "session.json")));
            }
        }

        [Fact]
        public void FilterUrls_KeepAMatchingPageFromLoading()
        {
            using (Host host = new Host())
            {
                AxBrowser browser = host.Field<AxBrowser>("Browser");
                string filtered = null;
                host.Run(() =>
                {
                    // The handler records the URL the browser reports as filtered.
                    browser.ResponseFiltered += (sender, e) => filtered = e.Url;
                    host.Session.Cfg.FilterUrls = "203";
                    // Setting FilterUrls alone is not enough: SetFilterUrl hands the filter to the
                    // browser before the page opens.
                    host.Call("SetFilterUrl");
                    // Call uses Run again, which is fine here: Control.Invoke from the thread that
                    // owns the control runs the delegate at once.
                    host.Call("OpenPage", "", Host.Site + "/2/rent/203.html");
                });
                Assert.Equal(Host.Site + "/2/rent/203.html", filtered);
                Assert.DoesNotContain("Duplex villa", host.Page);
                // A URL without 203 in it loads as usual.
                host.Call("OpenPage", "", Host.Site + "/2/rent/202.html");
                Assert.Contains("Corner villa", host.Page);
            }
        }
    }
}

using System.IO;
using System.Linq;
using System.Windows.Forms;
using Obsalin.Shared;
using Sunny.UI;
using Xunit;

namespace Obsalin.Tests
{
    /// <summary>
    /// The host's calls and the run, as the host and the form's own handlers start it.
    /// </summary>
    public class PluginTests
    {
        /// <summary>
        /// Message texts that runs write to the log, compared against entries with Host.Logged.
        /// </summary>
        private static readonly CT Texts = BaseConfig<CT>.Current;

        [Fact]
        public void Name_IsCodeDashId()
        {
            using (Host host = new Host())
                Assert.Equal(host.Account.Code + "-1", host.Plugin.Name());
        }

        [Fact]
        public void PluginForm_ShowsTheCategoryPageAndTheLists()
        {
            using (Host host = new Host("Leads"))
            {
                // The form from PluginForm holds the scraping form as one of its child controls.
                Assert.Contains(host.Form, host.Run(() => host.Plugin.PluginForm().Controls.Cast<Control>().ToList()));
                Assert.Contains("Apartments for rent", host.Page);
                // The stored list "Leads" is the tree's only root.
                host.Until(() => host.Field<UIComboTreeView>("SaveToList").Nodes.Count == 1);
            }
        }

        [Fact]
        public void Stop_ClosesThePluginForm()
        {
            using (Host host = new Host())
            {
                // Stop leaves the form disposed, checked on its own thread.
                host.Run(() => host.Plugin.Stop());
                Assert.True(host.Run(() => host.Form.IsDisposed));
            }
        }

        [Fact]
        public void Start_RunsFromTheFirstPage()
        {
            using (Host host = new Host())
            {
                host.Run(() =>
                {
                    host.Field<UITextBox>("LimitResults").Text = "2";
                    // A run left at page 4 must not resume there: Start begins again at page 1,
                    // and a limit of 2 takes the first two listings, 101 and 102.
                    host.Session.Page = 4;
                    host.Plugin.Start();
                });
                host.Until(() => host.Logged(Texts.Finish) == 1);
                Assert.Equal(1, host.Session.Page);
                Assert.Equal(new[] { "101", "102" }, host.Session.Results.Select(l => l.Id));
            }
        }

        [Fact]
        public void Run_CollectsLeadsUpToTheLimitSendsRowsAndSavesTheSession()
        {
            using (Host host = new Host("Leads"))
            {
                UIComboTreeView lists = host.Field<UIComboTreeView>("SaveToList");
                host.Until(() => lists.Nodes.Count == 1);
                host.Run(() =>
                {
                    // The root list is chosen as the place to save contacts to.
                    lists.SelectedNode = lists.Nodes[0];
                    host.Field<UITextBox>("LimitResults").Text = "3";
                    host.Field<UICheckBox>("IsDebug").Checked = true;
                });
                // Enter in the limit box starts the run, as a click on the start button would.
                host.Call("LimitResults_KeyDown", host.Form, new KeyEventArgs(Keys.Enter));
                // Finishing is logged before the upload is written, so both are awaited.
                host.Until(() => host.Logged(Texts.Finish) == 1 && host.Upload("MyProperty").Contains("<Title>Studio downtown</Title>"));
                // The label shows the result count followed by the Data text.
                Assert.Equal("3 " + Texts.Data, host.Run(() => host.Field<UILabel>("LblData").Text));

                AppSession session = host.Session;
                Assert.Equal(3, session.Targets.Count);
                Assert.Equal(new[] { "101", "102", "103" }, session.Results.Select(l => l.Id));
                Lead lead = session.Results[0];
                // The first lead's fields come from listing page 101 of the stub site.
                Assert.Equal(("Flat near the park", "30000 SAR/year", "Al Olaya, Riyadh", "Sara Ali", "+966500000101"), (lead.Title, lead.Price, lead.Location, lead.AgentName, lead.Phone));
                Assert.Equal(Host.Site + "/1/rent/101.html", lead.Url);
                Assert.Equal(3, host.Run(() => Host.Grid(host.Field<AxScrape>("Result")).Rows.Count));
                // The log grid fills after the session's log list, so the test waits for them to
                // match.
                host.Until(() => Host.Grid(host.Field<AxLog>("Log")).Rows.Count == session.Logs.Count);
                Assert.Contains(session.Logs, l => l.Title == "\uE4E8\uE4CF\uE4C7\uE4CE");

                string contacts = host.Upload("KB1");
                // A contact row carries the chosen list's id, 1 here.
                Assert.Contains("<KB1Row><Name>Sara Ali</Name><Phone>+966500000101</Phone><ListId>1</ListId></KB1Row>", contacts);
                // The contacts file must hold no row for this name from another listing.
                Assert.DoesNotContain("Omar Saleh", contacts);
                // The user id comes from the account the Host built.
                Assert.Contains("UserId=\"7\"", contacts);
                Assert.True(File.Exists(Path.Combine(App.PathSessions, host.Account.Code, "1", "session.json")));

                // The count of new items matches the three results until ResetCount sets it back
                // to 0.
                Assert.Equal(3, host.Form.CountNewMessage);
                host.Run(() => host.Plugin.ResetCount());
                Assert.Equal(0, host.Form.CountNewMessage);
            }
        }

        [Fact]
        public void Run_WithSaveOnlyHasPhone_SkipsTheListingWithoutPhone()
        {
            using (Host host = new Host())
            {
                host.Run(() =>
                {
                    host.Field<UITextBox>("LimitResults").Text = "3";
                    // With this set, listing 102, which has no phone, is passed over: of three
                    // targets two become results and one is counted as skipped.
                    host.Session.Cfg.IsSaveOnlyHasPhone = true;
                });
                host.Click("BtnProses_Click");
                host.Until(() => host.Logged(Texts.Finish) == 1);
                Assert.Equal(new[] { "101", "103" }, host.Session.Results.Select(l => l.Id));
                Assert.Equal(1, host.Session.CountSkipped);
            }
        }

        [Fact]
        public void StopWhileRunning_KeepsWhatWasCollected_ThenContinueDetailsTheRestOnce()
        {
            using (Host host = new Host())
            {
                host.Run(() =>
                {
                    host.Field<UITextBox>("LimitResults").Text = "3";
                    // A non-zero detail wait slows the run, so the second click lands while it is
                    // still going.
                    host.Session.Cfg.IntervalDetailMin = host.Session.Cfg.IntervalDetailMax = 1;
                });
                host.Click("BtnProses_Click");
                host.Until(() => host.Session.Results.Count == 1);
                // The second click on the same button stops the run after the first result.
                host.Click("BtnProses_Click");
                host.Until(() => host.Logged(Texts.Finish) == 1);
                Assert.False(host.Session.IsProcessing);
                Assert.Equal(1, host.Logged(Texts.Pause));
                // Stopping logs Pause and StopByUser once each and still ends with Finish.
                Assert.Equal(1, host.Logged(Texts.StopByUser));
                Assert.Single(host.Session.Results);
                // The one collected lead is sent even though the run was stopped.
                host.Until(() => host.Upload("MyProperty").Contains("Flat near the park"));

                // Continue details only the remaining targets, so each id appears once in the
                // results and in ListIds, and Finish is logged a second time.
                host.Click("BtnContinue_Click");
                host.Until(() => host.Logged(Texts.Finish) == 2);
                Assert.Equal(new[] { "101", "102", "103" }, host.Session.Results.Select(l => l.Id));
                Assert.Equal(new[] { "101", "102", "103" }, host.Session.ListIds);
            }
        }
    }
}

/*
 * Runs a scrape of a paginated listing site inside a WebView2 browser and turns each listing into
 * a Lead record. GetListRumah resets the session, opens the category search page and starts
 * ScrollAndNextPage. It then polls Session.IsProcessing every 100 ms until the run ends.
 * ScrollAndNextPage waits, checks page markers, collects listing links into Session.Targets
 * through GetList, moves to the next page and calls itself again until Session.IsStopScroll is
 * set. When a stop condition is reached it starts GetDetail, which reads each target's page
 * through ReadText and stores the results; ItemIndex keeps GetDetail's position between calls.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading.Tasks;
using Mapster;
using Obsalin;
using Obsalin.Shared;
using Sunny.UI;
using WebView2.DevTools.Dom;


namespace Obsalin
{
    public partial class FrmBayutSa : FrmWithCallBack
    {
        /// <summary>
        /// Handles one pass over the current page, then starts the next pass itself; callers do not
        /// await it, so errors are caught and logged here.
        /// </summary>
        public async void ScrollAndNextPage()
        {
            // Each stage sets step first, so the catch log shows how far the pass got before an
            // exception.
            int step = 0;
            try
            {
                step = 1;
                this.Session.LastProcess = "";
                step = 2;
                // The wait and the three stop checks run only while scrolling is active; once
                // IsStopScroll is true, the pass goes straight to collecting listings.
                if (!this.Session.IsStopScroll)
                {
                    step = 3;
                    // The wait is in seconds, so a drawn value of 3 gives a 3000 ms delay.
                    int waitList = new RandomGenerator().RandomNumber(this.Session.Cfg.IntervalListMin, this.Session.Cfg.IntervalListMax);
                    this.ShowWaiting(waitList);
                    await Task.Delay(waitList * 1000);

                    step = 6;
                    // A match here means the search found nothing, so the whole run stops.
                    HtmlElement noResult = await WebView2Helper.FindElementSafe(this.Driver, "", true);
                    if (noResult != null)
                    {
                        step = 7;
                        this.StopScrape();
                        this.AddLog(BaseConfig<CT>.Current.NoResultStop, "掵排掚掓", true);
                        this.ShowWarningDialog(BaseConfig<CT>.Current.NoResultStop, true);
                        return;
                    }

                    step = 8;
                    // Here a missing element is the stop signal: scrolling ends, the current page
                    // is collected, and detail reading starts without being awaited.
                    HtmlElement listEnd = await WebView2Helper.FindElementSafe(this.Driver, "", true);
                    if (listEnd == null)
                    {
                        step = 9;
                        this.Session.IsStopScroll = true;
                        this.AddLog(BaseConfig<CT>.Current.ReachedLimitList, "啯啈啀啉", true);
                        await this.GetList();
                        this.GetDetail();
                        return;
                    }

                    step = 10;
                    // ScrollKe above 1000 ends scrolling the same way; it is set back to 1 on each
                    // page change below.
                    if (this.Session.ScrollKe > 1000)
                    {
                        step = 11;
                        this.Session.IsStopScroll = true;
                        this.AddLog(string.Format("", BaseConfig<CT>.Current.ReachedLimitScroll, this.Session.ScrollKe), "剙剾剶剿", true);
                        await this.GetList();
                        this.GetDetail();
                        return;
                    }

                    // Returning here, without the recursive call, ends the chain of passes when
                    // the run was stopped during the wait.
                    if (!this.Session.IsProcessing)
                        return;

                    step = 12;
                    await listEnd.ScrollIntoViewIfNeededAsync();
                }

                step = 13;
                // items holds every listing anchor on the page, including ones already taken, so
                // itemCount counts visible listings, not new ones.
                List<HtmlElement> items = await this.GetList();
                int itemCount = items.Count;
                if (this.Session.IsDebug)
                {
                    this.AddLog(string.Format("", this.Session.Page, itemCount, this.Session.Targets.Count), "\uE4E8\uE4CF\uE4C7\uE4CE", true);
                }

                step = 14;
                if (itemCount > 0)
                {
                    step = 15;
                    // Ids taken by the first call are already in ListIds, so this second call adds
                    // only listings not seen before.
                    await this.GetList();
                    if (!this.Session.IsProcessing)
                        return;

                    step = 16;
                    HtmlElement lastItem = items.LastOrDefault();
                    if (lastItem != null)
                        await lastItem.ScrollIntoViewIfNeededAsync();

                    step = 17;
                    // Reaching the target limit ends scrolling and hands over to detail reading;
                    // for example, a limit of 50 with 50 targets stops here.
                    if (!(this.Session.Targets.Count < this.Session.TargetLimit))
                    {
                        this.Session.IsStopScroll = true;
                        this.AddLog(string.Format("", BaseConfig<CT>.Current.ReachedLimitTarget, this.Session.TargetLimit, BaseConfig<CT>.Current.Data), "\uF6DF\uF6F8\uF6F0\uF6F9", true);
                        this.GetDetail();
                        return;
                    }

                    step = 18;
                    HtmlElement nextPage = await WebView2Helper.FindElementSafe(this.Driver, "鏘鏘鎓鎞鎁鎬鎷鎃鎞鎃鎛鎒鏊鏐闐閳闝闐閳閽鏐鎪", true);

                    step = 20;
                    // Only a page with 15 or more listings advances the page counter. For example,
                    // 20 items move Page from 1 to 2, while 10 items leave Page unchanged and no
                    // next-page click happens.
                    if (!(itemCount < 15))
                    {
                        this.Session.Page = this.Session.Page + 1;
                        this.Session.ScrollKe = 1;

                        step = 21;
                        if (nextPage != null)
                        {
                            step = 22;
                            // The stop check after this wait lets a stop request end the run
                            // before navigation.
                            int waitBeforeNext = new RandomGenerator().RandomNumber(this.Session.Cfg.IntervalNextPageMin, this.Session.Cfg.IntervalNextPageMax);
                            this.ShowWaiting(waitBeforeNext);
                            await Task.Delay(waitBeforeNext * 1000);
                            if (!this.Session.IsProcessing)
                                return;

                            step = 23;
                            this.AddLog(string.Format("", BaseConfig<CT>.Current.GoToPage, this.Session.Page), "微徉征很", true);
                            await nextPage.ScrollIntoViewIfNeededAsync();
                            // The page change is done through EvaluateFunctionAsync on the link
                            // element.
                            await nextPage.EvaluateFunctionAsync("");

                            step = 24;
                            int waitAfterNext = new RandomGenerator().RandomNumber(this.Session.Cfg.IntervalNextPageMin, this.Session.Cfg.IntervalNextPageMax);
                            this.ShowWaiting(waitAfterNext);
                            await Task.Delay(waitAfterNext * 1000);
                        }
                        else
                        {
                            // Page has already been incremented, and the run goes on with another
                            // pass.
                            this.AddLog(BaseConfig<CT>.Current.LinkNextPageNotFound, "쾌쾫쾣쾪", true);
                        }
                    }
                }
                else
                {
                    // A page with no listings ends the whole run.
                    this.Session.IsStopScroll = true;
                    this.AddLog(BaseConfig<CT>.Current.NoResultStop, "뮀뮧뮯뮦", true);
                    this.StopScrape();
                }

                step = 25;
                // Each pass starts the next one without awaiting it; the chain ends once
                // IsStopScroll is set.
                if (!this.Session.IsStopScroll)
                    this.ScrollAndNextPage();
            }
            catch (Exception ex)
            {
                // Any exception logs the step reached and the message, then stops the run.
                this.AddLog(string.Format("", step, ex.Message), "釩釞釞釃釞", true);
                this.StopScrape();
            }
        }

        /// <summary>
        /// Opens the chosen category's first page and runs until the run stops.
        /// </summary>
        private async Task GetListRumah()
        {
            this.Session.BackToFirstPage();
            this.SetRunning();
            // The progress bar's maximum equals the number of targets the run may collect.
            this.Progres.Maximum = this.Session.TargetLimit;
            this.CategoryId = this.GetCategoryId(this.Category.Text);
            // For example, CategoryId "apartments" gives UrlUtama + "/apartments/rent/".
            this.UrlSearch = this.UrlUtama + "/" + this.CategoryId + "/rent/";
            this.OpenPage(BaseConfig<CT>.Current.SearchByCategoryName, this.UrlSearch);
            // This call is not awaited; the loop below keeps this task pending until IsProcessing
            // turns false.
            this.ScrollAndNextPage();
            while (this.Session.IsProcessing)
            {
                await Task.Delay(100);
            }
        }

        /// <summary>
        /// Each listing of the page not taken before becomes a target, up to the target limit.
        /// </summary>
        public async Task<List<HtmlElement>> GetList()
        {
            this.HalamanId = this.Session.Page;
            // Listings are anchors that carry a data-id attribute, and that id is the key used to
            // skip duplicates.
            List<HtmlElement> items = await WebView2Helper.FindElementsSafe(this.Driver, "//a[@data-id]");
            foreach (HtmlElement item in items)
            {
                string id = await item.GetAttributeAsync("data-id");
                // Seen ids are skipped, and once the limit is reached every remaining anchor is
                // skipped too; all anchors are still returned.
                if (this.Session.ListIds.Contains(id) || !(this.Session.Targets.Count < this.Session.TargetLimit))
                    continue;
                this.Session.ListIds.Add(id);
                // A relative href is resolved against the browser's current address, so the stored
                // Url is absolute.
                Uri url = new Uri(this.Browser.WebView.Source, await item.GetAttributeAsync("href"));
                this.Session.Targets.Add(new LeadTarget { Id = id, Url = url.AbsoluteUri });
            }
            return items;
        }

        /// <summary>
        /// Reads the detail page of each target not done yet, while the run goes on.
        /// </summary>
        public async void GetDetail()
        {
            // ItemIndex is a field, so a later call resumes after the last target handled instead
            // of starting over.
            for (; this.ItemIndex < this.Session.Targets.Count && this.Session.IsProcessing; this.ItemIndex++)
            {
                int waitDetail = new RandomGenerator().RandomNumber(this.Session.Cfg.IntervalDetailMin, this.Session.Cfg.IntervalDetailMax);
                this.ShowWaiting(waitDetail);
                await Task.Delay(waitDetail * 1000);
                if (!this.Session.IsProcessing)
                    break;

                LeadTarget target = this.Session.Targets[this.ItemIndex];
                // The label shows a 1-based position; ItemIndex 2 of 40 targets gives "3/40".
                this.OpenPage((this.ItemIndex + 1) + "/" + this.Session.Targets.Count, target.Url);
                // Any field whose element is missing is read as an empty string.
                Lead lead = new Lead
                {
                    Id = target.Id,
                    Title = await this.ReadText("title"),
                    Price = await this.ReadText("price"),
                    Location = await this.ReadText("location"),
                    AgentName = await this.ReadText("agent"),
                    Phone = await this.ReadText("phone"),
                    Url = target.Url,
                };
                // When only leads with a phone are wanted, a lead without one is counted as
                // skipped; continue still advances ItemIndex.
                if (this.Session.Cfg.IsSaveOnlyHasPhone && string.IsNullOrEmpty(lead.Phone))
                {
                    this.CountSkipped++;
                    continue;
                }

                this.Session.Results.Add(lead);
                this.LstAdd.Add(lead.Adapt<LstAdd>());
                // The list id comes from the selected tree node's Tag when it is an int, and is 0
                // otherwise, including when no node is selected.
                if (!string.IsNullOrEmpty(lead.Phone))
                    this.LstAddForKB1.Add(new LstAddForKB { Name = lead.AgentName, Phone = lead.Phone, ListId = this.SaveToList.SelectedNode?.Tag as int? ?? 0 });
                this.CountNewMessage++;
                this.UpdateProgresBar();
            }
            // This runs after the loop ends, whether all targets were read or the run was stopped.
            this.SetDisable();
        }

        private async Task<string> ReadText(string className)
        {
            // The XPath requires the class attribute to equal className exactly, so an element
            // with several classes does not match.
            HtmlElement element = await WebView2Helper.FindElementSafe(this.Driver, "//*[@class='" + className + "']", true);
            return element == null ? "" : await element.GetInnerTextAsync();
        }
    }
}

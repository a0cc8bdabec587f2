using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading.Tasks;
using Obsalin;
using Sunny.UI;
using WebView2.DevTools.Dom;


namespace Obsalin
{
    [ComVisible(true), ClassInterface(ClassInterfaceType.AutoDual)]
    public partial class FrmBayutSa : FrmWithCallBack
    {
        public async void ScrollAndNextPage()
        {
            int step = 0;
            try
            {
                step = 1;
                this.Session.LastProcess = "";
                step = 2;
                if (!this.Session.IsStopScroll)
                {
                    step = 3;
                    int waitList = new RandomGenerator().RandomNumber(this.Session.Cfg.IntervalListMin, this.Session.Cfg.IntervalListMax);
                    this.ShowWaiting(waitList);
                    await Task.Delay(waitList * 1000);

                    step = 6;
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
                    if (this.Session.ScrollKe > 1000)
                    {
                        step = 11;
                        this.Session.IsStopScroll = true;
                        this.AddLog(string.Format("", BaseConfig<CT>.Current.ReachedLimitScroll, this.Session.ScrollKe), "剙剾剶剿", true);
                        await this.GetList();
                        this.GetDetail();
                        return;
                    }

                    if (!this.Session.IsProcessing)
                        return;

                    step = 12;
                    await listEnd.ScrollIntoViewIfNeededAsync();
                }

                step = 13;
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
                    await this.GetList();
                    if (!this.Session.IsProcessing)
                        return;

                    step = 16;
                    HtmlElement lastItem = items.LastOrDefault();
                    if (lastItem != null)
                        await lastItem.ScrollIntoViewIfNeededAsync();

                    step = 17;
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
                    if (!(itemCount < 15))
                    {
                        this.Session.Page = this.Session.Page + 1;
                        this.Session.ScrollKe = 1;

                        step = 21;
                        if (nextPage != null)
                        {
                            step = 22;
                            int waitBeforeNext = new RandomGenerator().RandomNumber(this.Session.Cfg.IntervalNextPageMin, this.Session.Cfg.IntervalNextPageMax);
                            this.ShowWaiting(waitBeforeNext);
                            await Task.Delay(waitBeforeNext * 1000);
                            if (!this.Session.IsProcessing)
                                return;

                            step = 23;
                            this.AddLog(string.Format("", BaseConfig<CT>.Current.GoToPage, this.Session.Page), "微徉征很", true);
                            await nextPage.ScrollIntoViewIfNeededAsync();
                            await nextPage.EvaluateFunctionAsync("");

                            step = 24;
                            int waitAfterNext = new RandomGenerator().RandomNumber(this.Session.Cfg.IntervalNextPageMin, this.Session.Cfg.IntervalNextPageMax);
                            this.ShowWaiting(waitAfterNext);
                            await Task.Delay(waitAfterNext * 1000);
                        }
                        else
                        {
                            this.AddLog(BaseConfig<CT>.Current.LinkNextPageNotFound, "쾌쾫쾣쾪", true);
                        }
                    }
                }
                else
                {
                    this.Session.IsStopScroll = true;
                    this.AddLog(BaseConfig<CT>.Current.NoResultStop, "뮀뮧뮯뮦", true);
                    this.StopScrape();
                }

                step = 25;
                if (!this.Session.IsStopScroll)
                    this.ScrollAndNextPage();
            }
            catch (Exception ex)
            {
                this.AddLog(string.Format("", step, ex.Message), "釩釞釞釃釞", true);
                this.StopScrape();
            }
        }
    }
}

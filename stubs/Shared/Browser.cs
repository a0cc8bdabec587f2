// Stand-in for the host's embedded browser (WebView2 does not run here): a text box that downloads the pages it is sent to.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading.Tasks;
using System.Windows.Forms;
using HtmlAgilityPack;
using WebView2.DevTools.Dom;
using HtmlElement = WebView2.DevTools.Dom.HtmlElement;

namespace Obsalin.Shared
{
    public class ObsalinBrowserConfig
    {
        public bool IsDefaultImageDetection { get; set; }
        public string SessionFolder { get; set; }
        public string OpeningUrl { get; set; }
        public bool AutoInitBrowser { get; set; }
        public bool AutoInitDriver { get; set; }
        public bool AutoOpenDevTools { get; set; }
        public bool IsAllowImages { get; set; }
        public bool DeleteFolderBeforeStart { get; set; }
        public bool IsDebug { get; set; }
        public string ProfilePath => SessionFolder;
    }

    public class ObsalinEventArgs : EventArgs
    {
        public string Url { get; set; }
    }

    public class AxBrowser
    {
        public readonly ObsalinBrowserConfig Cfg;
        public readonly WebView WebView;
        public WebView2DevToolsContext Driver { get; private set; }
        public event Action BrowserInitiated;
        public event Action DriverInitiated;
        public event Action BrowserReady;
        public event EventHandler<ObsalinEventArgs> ResponseFiltered;
        private string[] filterUrls = new string[0];

        public AxBrowser(ObsalinBrowserConfig cfg)
        {
            Cfg = cfg;
            WebView = new WebView(this);
        }

        /// <summary>A URL that contains one of these is not loaded.</summary>
        public void InitFilterUrl(string[] urls, object context) => filterUrls = urls.Where(u => u.Length > 0).ToArray();

        /// <summary>Blanks the page; the browser and its Driver stay usable.</summary>
        public void DisposeBrowser()
        {
            Driver?.Load("");
            WebView.Text = "";
        }

        internal void Open()
        {
            BrowserInitiated?.Invoke();
            Driver = new WebView2DevToolsContext();
            DriverInitiated?.Invoke();
            WebView.Source = new Uri(Cfg.OpeningUrl);
            BrowserReady?.Invoke();
        }

        internal string Download(Uri url)
        {
            if (filterUrls.Any(url.AbsoluteUri.Contains))
            {
                ResponseFiltered?.Invoke(this, new ObsalinEventArgs { Url = url.AbsoluteUri });
                return "";
            }
            using (WebClient web = new WebClient { Encoding = Encoding.UTF8 })
                return web.DownloadString(url);
        }
    }

    /// <summary>Shows the address and the text of the page loaded last.</summary>
    public class WebView : TextBox
    {
        private readonly AxBrowser browser;
        private Uri source;
        private bool isShown;

        public WebView(AxBrowser browser)
        {
            this.browser = browser;
            ReadOnly = true;
            Multiline = true;
            ScrollBars = ScrollBars.Vertical;
            Dock = DockStyle.Fill;
        }

        public Uri Source
        {
            get => source;
            set
            {
                source = value;
                string html = "", error = null;
                try
                {
                    html = browser.Download(value);
                }
                catch (Exception ex)
                {
                    error = ex.Message;
                }
                browser.Driver.Load(html);
                IEnumerable<string> text = browser.Driver.Document.DocumentNode.Descendants("#text").Select(n => HtmlEntity.DeEntitize(n.InnerText).Trim());
                Text = value + "\r\n\r\n" + (error ?? string.Join("\r\n", text.Where(t => t.Length > 0)));
            }
        }

        protected override void OnHandleCreated(EventArgs e)
        {
            base.OnHandleCreated(e);
            if (isShown)
                return;
            isShown = true;
            BeginInvoke(new Action(browser.Open));
        }
    }

    public static class WebView2Helper
    {
        /// <summary>The first node the XPath selects; null when none does or the XPath does not parse.</summary>
        public static async Task<HtmlElement> FindElementSafe(WebView2DevToolsContext driver, string xpath, bool isSilent) => (await FindElementsSafe(driver, xpath)).FirstOrDefault();

        public static Task<List<HtmlElement>> FindElementsSafe(WebView2DevToolsContext driver, string xpath)
        {
            List<HtmlElement> found = new List<HtmlElement>();
            try
            {
                found.AddRange((driver.Document.DocumentNode.SelectNodes(xpath) ?? Enumerable.Empty<HtmlNode>()).Select(n => new HtmlElement(n)));
            }
            catch { }
            return Task.FromResult(found);
        }
    }
}

// Stand-in for the WebView2.DevTools.Dom library: the DOM of the page the browser stand-in loaded last.
using System.Threading.Tasks;
using HtmlAgilityPack;

namespace WebView2.DevTools.Dom
{
    public class WebView2DevToolsContext
    {
        public HtmlDocument Document { get; private set; } = new HtmlDocument();

        public void Load(string html)
        {
            HtmlDocument document = new HtmlDocument();
            document.LoadHtml(html ?? "");
            Document = document;
        }

        /// <summary>Forgets the page; the next navigation fills the context again.</summary>
        public Task DisposeAsync()
        {
            Load("");
            return Task.CompletedTask;
        }
    }

    public class HtmlElement
    {
        public readonly HtmlNode Node;

        public HtmlElement(HtmlNode node) => Node = node;

        // There is no layout and no script engine: both complete at once.
        public Task ScrollIntoViewIfNeededAsync() => Task.CompletedTask;
        public Task EvaluateFunctionAsync(string script) => Task.CompletedTask;

        public Task<string> GetAttributeAsync(string name) => Task.FromResult(Node.GetAttributeValue(name, null));
        public Task<string> GetInnerTextAsync() => Task.FromResult(HtmlEntity.DeEntitize(Node.InnerText).Trim());
    }
}

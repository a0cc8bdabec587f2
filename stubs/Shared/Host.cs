// Stand-in for the host program's shared library: the plug-in contract, its account, frame, texts and helpers.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace Obsalin.Shared
{
    public interface IPlugin2
    {
        string Name();
        FrmTemplate PluginForm();
        Task Start();
        void Stop();
        void ResetCount();
    }

    public class User
    {
        public int UserId { get; set; }
    }

    public class Account
    {
        public string Code { get; set; }
        public string Id { get; set; }
        public User User { get; set; }
    }

    public class FrmWithCallBack : Form { }

    /// <summary>The host's frame: shows the plug-in form inside itself.</summary>
    public class FrmTemplate : Form
    {
        public FrmTemplate(Account account, dynamic frmMenu, Form plugin)
        {
            Text = account.Code;
            Size = new Size(1024, 640);
            plugin.TopLevel = false;
            plugin.FormBorderStyle = FormBorderStyle.None;
            plugin.Dock = DockStyle.Fill;
            Controls.Add(plugin);
            plugin.Show();
        }
    }

    public static class BaseConfig<T> where T : new()
    {
        public static T Current { get; } = new T();
    }

    /// <summary>The UI texts.</summary>
    public class CT
    {
        public string StopByUser { get; set; } = "Stopped by the user";
        public string SuccessCreateList { get; set; } = "The list was created";
        public string DoneClearData { get; set; } = "The data was cleared";
        public string SearchByCategoryName { get; set; } = "Search by category";
        public string Starting { get; set; } = "Starting";
        public string Finish { get; set; } = "Finished";
        public string Pause { get; set; } = "Paused";
        public string TotalSendDataNew { get; set; } = "{0} new rows sent";
        public string Stop { get; set; } = "Stop";
        public string Start { get; set; } = "Start";
        public string NoResultStop { get; set; } = "No results, stopped";
        public string ReachedLimitList { get; set; } = "Reached the end of the list";
        public string ReachedLimitScroll { get; set; } = "Reached the scroll limit";
        public string ReachedLimitTarget { get; set; } = "Reached the target limit";
        public string Data { get; set; } = "data";
        public string GoToPage { get; set; } = "Go to page";
        public string LinkNextPageNotFound { get; set; } = "Link to the next page not found";
    }

    public class UIStyles
    {
        public static string NoConvertListAnam = "A list cannot have the name of its parent";
        public static string ListAltTor = "That list already exists";
        public string WarnaClearData { get; set; } = "Delete the cached data of this account?";
        public string ClearCache { get; set; } = "Clear cache";
        public string TargetWebsite1 { get; set; } = "MyObsaLin";
    }

    /// <summary>The program's folders, under its base folder, made when first used.</summary>
    public static class App
    {
        public static string PathTemp => Folder("Temp");
        public static string PathSessions => Folder("Sessions");
        public static string PathUpload => Folder("Upload");
        public static string PathLists => Folder("Lists");

        private static string Folder(string name) => Directory.CreateDirectory(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, name)).FullName;
    }

    public static class WinRar
    {
        public static Task DeleteFile(string path) => Task.Run(() => File.Delete(path));
        public static Task DeleteFolder(string path) => Task.Run(() => Directory.Delete(path, true));
    }

    public class Warna
    {
        /// <summary>Shows a message box and gives its answer; a test answers in its place.</summary>
        public static Func<string, string, MessageBoxButtons, MessageBoxIcon, DialogResult> Show = MessageBox.Show;

        private readonly string text;
        private readonly string title;

        public Warna(string text, string title)
        {
            this.text = text;
            this.title = title;
        }

        public bool What() => Show(text, title, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes;

        public static void ShowMessageBox(string text) => Show(text, "Information", MessageBoxButtons.OK, MessageBoxIcon.Information);
        public static void ShowMessageBox2(string text) => Show(text, "Success", MessageBoxButtons.OK, MessageBoxIcon.Information);
        public static void ShowMessageBox3(string text) => Show(text, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
    }

    public static class StringHelper
    {
        public static string ToTitleCase(string text) => CultureInfo.InvariantCulture.TextInfo.ToTitleCase(text);
        public static bool IsNumber(string text) => !string.IsNullOrEmpty(text) && text.All(char.IsDigit);
    }

    public class RandomGenerator
    {
        private static readonly Random Random = new Random();

        public int RandomNumber(int min, int max) => Random.Next(min, max + 1);
    }

    /// <summary>The listing site's rent categories, by title.</summary>
    public class Sergeant
    {
        private static readonly Dictionary<string, int> Categories = new Dictionary<string, int> { ["Apartments"] = 1, ["Villas"] = 2 };

        public Sergeant(Account account, FrmWithCallBack form) { }

        public Task<int> TranslateCategoryAsync(string title) => Task.FromResult(Categories.TryGetValue(title, out int id) ? id : 0);
    }

    public static class Extensions
    {
        public static string[] Split(this string text, string separator, StringSplitOptions options) => text.Split(new[] { separator }, options);


        public static List<ICollection<T>> Split<T>(this List<T> list, int size)
        {
            List<ICollection<T>> chunks = new List<ICollection<T>>();
            for (int i = 0; i < list.Count; i += size)
                chunks.Add(list.GetRange(i, Math.Min(size, list.Count - i)));
            return chunks;
        }

        public static bool ContainsAsList<T>(this ICollection<T> collection, T item) => collection.Contains(item);
        public static bool AnyListAnyValue<T>(this IEnumerable<T> list) => list != null && list.Any();
        public static string ToStr(this StringBuilder builder) => builder.ToString();
    }
}

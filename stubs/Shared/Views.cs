// Stand-in for the host's result and log views: a grid of a list's items, refreshed on a timer.
using System;
using System.Collections;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using ClosedXML.Excel;
using Newtonsoft.Json;

namespace Obsalin.Shared
{
    public class AxGrid : UserControl
    {
        protected readonly DataGridView Grid = new DataGridView
        {
            Dock = DockStyle.Fill,
            ReadOnly = true,
            AllowUserToAddRows = false,
            SelectionMode = DataGridViewSelectionMode.FullRowSelect,
        };
        protected readonly Timer Refresher = new Timer { Interval = 1000 };
        protected readonly Func<IList> Source;

        protected AxGrid(Func<IList> source)
        {
            Source = source;
            Dock = DockStyle.Fill;
            Controls.Add(Grid);
            Refresher.Tick += (s, e) => RefreshGrid();
            RefreshGrid();
        }

        /// <summary>Binds a copy of the list, typed as its items, so each public property is a column.</summary>
        public void RefreshGrid()
        {
            IList list = Source();
            Array copy = Array.CreateInstance(list.GetType().GetGenericArguments()[0], list.Count);
            list.CopyTo(copy, 0);
            Grid.DataSource = copy;
        }
    }

    /// <summary>The Result tab.</summary>
    public class AxScrape : AxGrid
    {
        /// <summary>Asks for the file to export to; a test answers in its place.</summary>
        public static Func<string> AskFileName = () =>
        {
            using (SaveFileDialog dialog = new SaveFileDialog { Filter = "Excel|*.xlsx" })
                return dialog.ShowDialog() == DialogResult.OK ? dialog.FileName : "";
        };

        public IList Datas => Source();
        public event EventHandler<string> OpenUrl;

        public AxScrape(IList datas) : base(() => datas)
        {
            Grid.CellDoubleClick += (s, e) =>
            {
                if (e.RowIndex >= 0)
                    OpenUrl?.Invoke(this, (string)Value(Grid.Rows[e.RowIndex].DataBoundItem, "Url"));
            };
        }

        public void Start() => Refresher.Start();

        public void Stop()
        {
            Refresher.Stop();
            RefreshGrid();
        }

        /// <summary>Writes Datas to an .xlsx file: a column per public property, a row per item.</summary>
        public void ExportData(string file)
        {
            if (file == "")
                file = AskFileName();
            if (file == "")
                return;
            PropertyInfo[] properties = Datas.GetType().GetGenericArguments()[0].GetProperties();
            using (XLWorkbook book = new XLWorkbook())
            {
                IXLWorksheet sheet = book.Worksheets.Add("Data");
                for (int c = 0; c < properties.Length; c++)
                {
                    sheet.Cell(1, c + 1).Value = properties[c].Name;
                    for (int r = 0; r < Datas.Count; r++)
                        sheet.Cell(r + 2, c + 1).Value = properties[c].GetValue(Datas[r])?.ToString() ?? "";
                }
                book.SaveAs(file);
            }
        }

        private static object Value(object item, string name) => item.GetType().GetProperty(name).GetValue(item);
    }

    /// <summary>The Logs tab: the session's Logs.</summary>
    public class AxLog : AxGrid
    {
        private readonly string toolCode;
        private readonly string profilePath;

        public AxLog(string formName, int toolId, string toolCode, string toolName, string profilePath, object session) : base(() => (IList)((dynamic)session).Logs)
        {
            this.toolCode = toolCode;
            this.profilePath = profilePath;
            Refresher.Start();
        }

        /// <summary>Writes the log entries to a file in the profile folder.</summary>
        public void Stop()
        {
            Directory.CreateDirectory(profilePath);
            File.WriteAllLines(Path.Combine(profilePath, toolCode + ".log"), Source().Cast<object>().Select(l => JsonConvert.SerializeObject(l)));
        }
    }
}

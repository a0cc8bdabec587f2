// Stand-in for the host's session store and for the data site that stores the rows per user: both write files.
using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Xml.Linq;
using Newtonsoft.Json.Linq;

namespace Obsalin.Shared
{
    public class AxSession
    {
        private readonly Account account;
        private readonly object session;
        private readonly bool saveData;

        public AxSession(Account account, object session, bool saveData)
        {
            this.account = account;
            this.session = session;
            this.saveData = saveData;
        }

        /// <summary>Writes the session to Sessions/Code/Id/session.json; without saveData, Results and Logs are left out.</summary>
        public Task HandleSessionAsync()
        {
            try
            {
                JObject json = JObject.FromObject(session);
                if (!saveData)
                {
                    json.Remove("Results");
                    json.Remove("Logs");
                }
                string folder = Directory.CreateDirectory(Path.Combine(App.PathSessions, account.Code, account.Id)).FullName;
                File.WriteAllText(Path.Combine(folder, "session.json"), json.ToString());
            }
            catch (Exception) { }
            return Task.CompletedTask;
        }
    }

    public static class XmlExportHelper
    {
        /// <summary>The entity as one element named after its type, with a child per public property.</summary>
        public static string GetEntityXml(object entity, bool inner)
        {
            XElement element = new XElement(entity.GetType().Name, entity.GetType().GetProperties().Select(p => new XElement(p.Name, p.GetValue(entity))));
            return (inner ? "" : "<?xml version=\"1.0\" encoding=\"utf-8\"?>") + element.ToString(SaveOptions.DisableFormatting);
        }
    }

    public class AxSendDataMyObsaLin
    {
        private readonly string tableName;
        private readonly string xml;
        private readonly User user;

        public AxSendDataMyObsaLin(string tableName, string xml, User user, FrmWithCallBack form, string targetWebsite)
        {
            this.tableName = tableName;
            this.xml = xml;
            this.user = user;
        }

        /// <summary>Appends the request, with the user's id, to Upload/tableName.xml.</summary>
        public Task UploadDataAsync()
        {
            File.AppendAllText(Path.Combine(App.PathUpload, tableName + ".xml"), $"<Upload UserId=\"{user?.UserId}\">{xml}</Upload>{Environment.NewLine}");
            return Task.CompletedTask;
        }
    }

    public class KB1Row
    {
        public static class Fields
        {
            public const string TableName = "KB1";
        }

        public string Name { get; set; }
        public string Phone { get; set; }
        public int ListId { get; set; }
    }

    public class MyPropertyRow
    {
        public static class Fields
        {
            public const string TableName = "MyProperty";
        }

        public string Id { get; set; }
        public string Title { get; set; }
        public string Price { get; set; }
        public string Location { get; set; }
        public string AgentName { get; set; }
        public string Phone { get; set; }
        public string Url { get; set; }
    }
}

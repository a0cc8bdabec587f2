// Stand-in for the host's save-to lists: kept per user and module in a JSON file.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Newtonsoft.Json;

namespace Obsalin.Shared
{
    public static class SearchItemKB1
    {
        public const int ItemType = 1;
    }

    public class UIComboTreeNode : TreeNode { }

    public class MyListEntry
    {
        public int Id { get; set; }
        public int ItemType { get; set; }
        public int UserId { get; set; }
        public string Name { get; set; }
        public string Parent { get; set; }
    }

    public static class MyListLogic
    {
        private static string FilePath => Path.Combine(App.PathLists, "lists.json");

        internal static List<MyListEntry> Load() => File.Exists(FilePath) ? JsonConvert.DeserializeObject<List<MyListEntry>>(File.ReadAllText(FilePath)) : new List<MyListEntry>();

        /// <summary>Stores the list and gives its id; 0 when the user has that name there already.</summary>
        public static int? AddListWithParent(int itemType, string name, int userId, string parent)
        {
            List<MyListEntry> lists = Load();
            if (lists.Any(l => l.ItemType == itemType && l.UserId == userId && l.Name == name && l.Parent == parent))
                return 0;
            int id = lists.Select(l => l.Id).DefaultIfEmpty(0).Max() + 1;
            lists.Add(new MyListEntry { Id = id, ItemType = itemType, UserId = userId, Name = name, Parent = parent });
            File.WriteAllText(FilePath, JsonConvert.SerializeObject(lists));
            return id;
        }
    }

    public static class MyList
    {
        /// <summary>The user's lists as a tree; each node's Tag is the list's id.</summary>
        public static List<UIComboTreeNode> GetListByModuleId(int itemType, int userId)
        {
            List<MyListEntry> lists = MyListLogic.Load().Where(l => l.ItemType == itemType && l.UserId == userId).ToList();
            List<UIComboTreeNode> roots = new List<UIComboTreeNode>();
            foreach (MyListEntry entry in lists.Where(l => l.Parent == ""))
            {
                UIComboTreeNode node = new UIComboTreeNode { Text = entry.Name, Tag = entry.Id };
                foreach (MyListEntry child in lists.Where(l => l.Parent == entry.Name))
                    node.Nodes.Add(new UIComboTreeNode { Text = child.Name, Tag = child.Id });
                roots.Add(node);
            }
            return roots;
        }
    }
}

// Stand-in for the Sunny.UI control library: each control is its WinForms counterpart.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Sunny.UI
{
    public class UIButton : Button { }
    public class UISymbolButton : Button { }
    public class UICheckBox : CheckBox { }
    public class UILabel : Label { }
    public class UITextBox : TextBox { }
    public class UIComboBox : ComboBox { }
    public class UISplitContainer : SplitContainer { }
    public class UITabControl : TabControl { }
    public class UIProcessBar : ProgressBar { }
    public class UIProgressIndicator : ProgressBar { }
    public class UIContextMenuStrip : ContextMenuStrip { }

    /// <summary>An editable box whose drop-down shows the nodes of a tree.</summary>
    public class UIComboTreeView : UserControl
    {
        private readonly TextBox box = new TextBox { Dock = DockStyle.Fill };
        private readonly TreeView tree = new TreeView { Dock = DockStyle.Fill, HideSelection = false };
        private readonly ToolStripDropDown dropDown = new ToolStripDropDown();

        public UIComboTreeView()
        {
            Button open = new Button { Dock = DockStyle.Right, Width = 24, Text = "v" };
            open.Click += (s, e) => dropDown.Show(this, 0, Height);
            dropDown.Items.Add(new ToolStripControlHost(tree) { Size = new Size(220, 160) });
            tree.NodeMouseClick += (s, e) =>
            {
                SelectedNode = e.Node;
                Text = e.Node.Text;
                dropDown.Close();
            };
            Controls.Add(box);
            Controls.Add(open);
            Height = box.Height;
        }

        public override string Text { get => box.Text; set => box.Text = value; }
        public TreeNodeCollection Nodes => tree.Nodes;
        public TreeNode SelectedNode { get; set; }
        /// <summary>
        /// Only stored here: the stub never draws it, unlike Sunny.UI, which shows the watermark as
        /// a hint while the box is empty.
        /// </summary>
        public string Watermark { get; set; } = "";
        public void ExpandAll() => tree.ExpandAll();
    }

    public static class UIMessageTip
    {
        /// <summary>Shows the text in a small window that closes itself after the given milliseconds.</summary>
        public static void ShowWarning(string text, int ms)
        {
            Form tip = new Form
            {
                Text = text,
                FormBorderStyle = FormBorderStyle.None,
                ShowInTaskbar = false,
                TopMost = true,
                StartPosition = FormStartPosition.CenterScreen,
                Size = new Size(320, 60),
                BackColor = Color.LightYellow,
            };
            tip.Controls.Add(new Label { Text = text, Dock = DockStyle.Fill, TextAlign = ContentAlignment.MiddleCenter });
            Timer close = new Timer { Interval = Math.Max(ms, 1) };
            close.Tick += (s, e) =>
            {
                close.Dispose();
                tip.Close();
            };
            tip.Show();
            close.Start();
        }
    }

    public static class ControlEx
    {
        public static void ShowContextMenuStrip(this Control control, ContextMenuStrip menu, int x, int y) => menu.Show(control, x, y);
    }
}

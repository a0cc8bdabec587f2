// The host's part: makes an account, loads the plug-in and shows its form. The first argument is the listing site's address.
using System;
using System.Windows.Forms;
using Obsalin;
using Obsalin.Shared;

static class Program
{
    [STAThread]
    static void Main(string[] args)
    {
        Account account = new Account { Code = "Demo", Id = "1", User = new User { UserId = 1 } };
        AppPlugin plugin = new AppPlugin(account, null);
        plugin.FrmPlugin.UrlUtama = args[0];
        Application.Run(plugin.PluginForm());
    }
}

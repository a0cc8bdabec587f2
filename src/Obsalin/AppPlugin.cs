/*
 * Exposes an account as a plugin, forwarding start, stop and count resets to one FrmBayutSa form
 * that the constructor creates before the FrmTemplate that receives it.
 */
using System.Threading.Tasks;
using Obsalin.Shared;

namespace Obsalin
{
  public class AppPlugin : IPlugin2
  {
    public readonly Account Account;
    public readonly FrmBayutSa FrmPlugin;
    public readonly FrmTemplate FrmTemplate;

    public AppPlugin(Account account, object frmMenu)
    {
      this.Account = account;
      this.FrmPlugin = new FrmBayutSa(account, frmMenu);
      this.FrmTemplate = new FrmTemplate(account, frmMenu, this.FrmPlugin);
    }

    public string Name()
    {
      // Joins the account code and id with a separator string returned by SERT.
      return this.Account.Code + Module1.SERT("꠷", 1876535322) + this.Account.Id;
    }

    public FrmTemplate PluginForm() => this.FrmTemplate;

    public async Task Start()
    {
      this.FrmPlugin.Start();
    }

    public void Stop() => this.FrmPlugin.Close();

    public void ResetCount() => this.FrmPlugin.ResetCount();
  }
}

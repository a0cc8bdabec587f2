using Newtonsoft.Json;
using Obsalin.Shared;
using System.Security.Cryptography;
using System.Windows.Forms;

namespace Obsalin
{
    public partial class FrmBayutSa : FrmWithCallBack
    {
    }
}

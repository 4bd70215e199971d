using Ixdario.Windows.Forms;
using Ixdario.Business;

namespace Ixdario.Modules.ShellSystemTray
{
}

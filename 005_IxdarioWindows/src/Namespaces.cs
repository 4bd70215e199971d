// Namespaces that hold nothing of their own in this library; the controls import the first three.
namespace Ixdario.Configuration { }
namespace Ixdario.Windows.Drawing { }
namespace Ixdario.Windows.Utils { }
namespace Ixdario.Modules.ShellSystemTray
{
}

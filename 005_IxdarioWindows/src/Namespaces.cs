// Namespaces that the controls import and that hold nothing of their own in this library.
namespace Ixdario.Configuration { }
namespace Ixdario.Windows.Drawing { }
namespace Ixdario.Windows.Utils { }

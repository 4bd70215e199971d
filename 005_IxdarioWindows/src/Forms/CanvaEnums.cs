using System.Windows.Forms;

namespace Ixdario.Windows.Forms
{
}

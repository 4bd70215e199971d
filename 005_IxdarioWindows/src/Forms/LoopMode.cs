/*
 * Loop choices None, Loop and UTurn; None is the zero default.
 */
namespace Ixdario.Windows.Forms
{
    public enum LoopMode
    {
        None,
        Loop,
        UTurn,
    }
}

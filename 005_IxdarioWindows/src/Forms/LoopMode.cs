/*
 * Loop choices None, Loop, UTurn and Single (play once, then stop); None is the zero default.
 */
namespace Ixdario.Windows.Forms
{
    public enum LoopMode
    {
        None,
        Loop,
        UTurn,
        Single,
    }
}

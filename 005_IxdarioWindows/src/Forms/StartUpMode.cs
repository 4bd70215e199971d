/*
 * Start-up choices WarmUp (Auto: the automatic start), Manual and Setup; WarmUp is the zero default.
 */
namespace Ixdario.Windows.Forms
{
    public enum StartUpMode
    {
        WarmUp,
        Auto = WarmUp,
        Manual,
        Setup,
    }
}

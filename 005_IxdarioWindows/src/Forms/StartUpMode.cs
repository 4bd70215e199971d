/*
 * Start-up choices WarmUp, Manual and Setup; WarmUp is the zero default.
 */
namespace Ixdario.Windows.Forms
{
    public enum StartUpMode
    {
        WarmUp,
        Manual,
        Setup,
    }
}

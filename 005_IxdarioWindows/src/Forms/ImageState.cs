/*
 * Sequential values 0 to 4, not flags, so exactly one image state applies at a time.
 */
namespace Ixdario.Windows.Forms
{
    public enum ImageState
    {
        None = 0,
        HighLighted,
        Focused,
        Checked,
        Disabled

    }
}

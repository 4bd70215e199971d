/*
 * Orientation choice; Vertical is the zero value and therefore the default.
 */
namespace Ixdario.Windows.Forms
{
    public enum Direction
    {
        Vertical,
        Horizontal
    }
}

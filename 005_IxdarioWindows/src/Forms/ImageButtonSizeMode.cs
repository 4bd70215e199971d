/*
 * Sizing choice for an image button: Normal, which is the zero default, or AutoSize.
 */
namespace Ixdario.Windows.Forms
{
    public enum ImageButtonSizeMode
    {
        Normal,
        AutoSize
    }
}

/*
 * Animation setting: Off (the zero default), OnMouseOver or Always.
 */
namespace Ixdario.Windows.Forms
{
    public enum AnimationMode
    {
        Off,
        OnMouseOver,
        Always,
    }
}

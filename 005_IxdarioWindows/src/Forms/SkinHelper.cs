/*
 * Defines bit-flag states and styles for custom-drawn canvases and control regions, window
 * behaviours and add-on window placement. It also declares the events a skinnable element exposes.
 */
using System;

namespace Ixdario.Windows.Forms
{
    /// <summary>
    /// Values are single bits that combine, e.g. Highligted | Checked = 48. Normal (0) means no bit
    /// is set, and 4 and 8 are unassigned.
    /// </summary>
    [Flags]
    public enum CanvaState
    {
        Normal = 0,
        Hidden = 1,
        Disabled = 2,

        Highligted = 16,
        Checked = 32,
    }

    [Flags]
    public enum CanvaStyle
    {
        None = 0,
        RedrawOnBoundsChanged = 1,
        RedrawOnMouseEvents = 2,
        /// <summary>
        /// This is the only style bit that ControlRegionStyle does not also have.
        /// </summary>
        DragRequestable = 4
    }
    [Flags]
    public enum ControlRegionState
    {
        Normal = 0,
        Hidden = 1,
        Disabled = 2,

        Highligted = 16,
        Checked = 32,
    }

    [Flags]
    public enum ControlRegionStyle
    {
        None = 0,
        RedrawOnBoundsChanged = 1,
        RedrawOnMouseEvents = 2
    }
    [Flags]
    public enum FormBehaviour
    {
        None = 0,
        Sizeable = 1,
        Moveable = 2,
        Closeable = 4,
        Closable = Closeable,
        CloseEnabled = Closeable,
        Minimizable = 8
    }

    /// <summary>The places of a form's icon, as ExtendedForm.IconAlignment holds them.</summary>
    public static class FormIconAlignment
    {
        public const System.Windows.Forms.HorizontalAlignment TopLeft = System.Windows.Forms.HorizontalAlignment.Left;
    }

    public enum AddonWindowLocation
    {
        None,
        Right,
        Bottom
    }

    public interface ISkinnable
    {
        event System.Windows.Forms.PaintEventHandler PaintBackground;
        event System.Windows.Forms.PaintEventHandler Paint;
        event EventHandler Resize;
        event System.Windows.Forms.LayoutEventHandler Layout;
        event EventHandler TextChanged;
    }

}

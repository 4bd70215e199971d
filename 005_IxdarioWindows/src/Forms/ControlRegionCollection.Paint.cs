/*
 * The owner's paint, handed on to the regions: each visible region that the clip touches paints
 * itself, in the order the collection holds them.
 */
namespace Ixdario.Windows.Forms
{
    using System.Windows.Forms;

    public partial class ControlRegionCollection<T>
    {
        private void OwnerPaint(object sender, PaintEventArgs e)
        {
            foreach (T region in this)
            {
                if (region.Visible && region.IntersectsWith(e.ClipRectangle))
                    region.InvokePaint(e);
            }
        }
    }
}

/*
 * Cuts its image into one row of tiles of ItemSize, starting at the left edge. The splits are
 * rebuilt whenever Image or ItemSize is set.
 */
using System;
using System.ComponentModel;
using System.Drawing;

namespace Ixdario.Windows
{
    [Serializable]
    [DesignerCategory("code")]
    public class StateImageMap : ImageMap
    {
        private Size itemSize;

        public override Image Image { get { return base.Image; } set { base.Image = value; Initialize(); } }

        public Size ItemSize { get { return itemSize; } set { itemSize = value; Initialize(); } }

        public StateImageMap()
            : base()
        {
        }

        private void Initialize()
        {
            if (Image == null) return;

            if (itemSize == Size.Empty) return;

            // A width of zero or less would stop k from advancing in the loop below.
            if (itemSize.Width <= 0) return;

            Clear();
            int w = itemSize.Width;
            int h = itemSize.Height;
            // A 64-wide image with 16x16 items gets splits at x 0, 16, 32 and 48. Their keys are
            // new GUIDs, so the splits are read by index.
            for (int k = 0; k < Image.Width; k += w)
                Add(new Rectangle(k, 0, w, h));
        }
    }
}

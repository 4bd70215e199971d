using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;
using System.ComponentModel;

namespace Ixdario.Windows
{
    [Serializable]
    [DesignerCategory("code")]
    public class ImageMap: Component   
    {
        #region Class Split
        [Serializable]
        private class Split : IDisposable
        {
            private string key;
            private Rectangle bounds;
            private Image image;

            public string Key { get { return key; } set { key = value; } }

            public Rectangle Bounds { get { return bounds; } set { bounds = value; } }

            public Image Image { get { return image; } }

            public Split()
            {
            }

            ~Split()
            {
                Dispose(false);
            }

            public void Dispose()
            {
                Dispose(true);
                GC.SuppressFinalize(this);
            }

            private void Dispose(bool disposing)
            {
                if (disposing)
                {
                    if (image != null) image.Dispose();
                    image = null;
                }
            }

            public Image SplitImage(Image original)
            {
                if (image != null) image.Dispose();
                image =  new Bitmap(bounds.Width, bounds.Height);
                using (Graphics graphics = Graphics.FromImage(image))
                {
                    graphics.DrawImage(original, 0, 0, bounds, GraphicsUnit.Pixel);
                }

                return image;
            }
        }
        #endregion

        private Dictionary<string, int> itemsTable;
        private List<Split> itemsArray;
        private Image image;
        private string name;

        public int Count { get { return itemsArray.Count; } }
        public string Name { get { return name; } set { name = value; } }

        // The splits cut from an old image are cut again from the new one when next read.
        public virtual Image Image { get { return image; } set { image = value; foreach (Split split in itemsArray) split.Dispose(); } }

        public Image this[string key]
        {
            get
            {
                int index = itemsTable.ContainsKey(key) ? itemsTable[key] : -1;
                return this[index];
            }
        }

        public Image this[int index]
        {
            get
            {
                Split split = null;

                if (index >= 0 && index < itemsArray.Count)
                {
                    split = itemsArray[index];

                    if (split.Image == null)
                    {
                        split.SplitImage(image);
                    }

                    return split.Image;
                }

                return null;
            }
        }

        public ImageMap()
            : base()
        {
            itemsTable = new Dictionary<string, int>();
            itemsArray = new List<Split>();
        }

        ~ImageMap()
        {
            Dispose(false);
        }

        protected void Clear()
        {
            foreach (Split split in itemsArray) split.Dispose();
            itemsArray.Clear();
            itemsTable.Clear();
        }

        private void Add(Split split)
        {
            int index;

            lock (this)
            {
                index = itemsArray.Count;
                itemsTable.Add(split.Key, index);
                itemsArray.Add(split);
            }
        }

        /// <summary>
        /// Define the mapping using the coordinates specified by the bounds.
        /// </summary>
        /// <param name="bounds">The bounds to define the mapping.</param>
        public void Add(Rectangle bounds)
        {
            Split split = new Split();
            split.Bounds = bounds;
            split.Key = Guid.NewGuid().ToString();

            Add(split);
        }

        /// <summary>
        /// Define the mapping using the coordinates specified by the key and bounds.
        /// </summary>
        /// <param name="key">The key to associated the mapping with. This can be used to retrieve it.</param>
        /// <param name="bounds">The bounds to define the mapping.</param>
        public void Add(string key, Rectangle bounds)
        {
            Split split = new Split();
            split.Bounds = bounds;
            split.Key = key;

            Add(split);
        }

        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);

            if (disposing)
            {
                if (image != null) image.Dispose();

                foreach (Split split in itemsArray)
                {
                    split.Dispose();
                }
            }
        }

        ///<summary>Draws the image represented by the specified mapping, use the upper-left corner specified to the point specified by the dst parameter.</summary>
        ///<returns>The area of the image drawed.</returns>
        ///<param name="key">The key to associated the mapping with.</param>
        ///<param name="dst">The location of the upper-left corner of the image being drawn.</param>
        public Rectangle DrawImage(Graphics graphics, string key, Point dst)
        {
            int index = itemsTable.ContainsKey(key) ? itemsTable[key] : -1;

            return DrawImage(graphics, index, dst);
        }

        ///<summary>Draws the image represented by the specified mapping, use the layout specified to determine how to use the rectangle as area.</summary>
        ///<returns>The area of the image drawed.</returns>
        ///<param name="key">The key to associated the mapping with.</param>
        ///<param name="layout">How the image is should be positioned inside the rectangle.</param>
        ///<param name="dstRect">The rectangle specifies the location and size of where the image is drawn.</param>
        public Rectangle DrawImage(Graphics graphics, string key, Rectangle dstRect, ImageLayout layout)
        {
            int index = itemsTable.ContainsKey(key) ? itemsTable[key] : -1;

            return DrawImage(graphics, index, dstRect, layout);
        }

        /// <summary>
        /// Draws the image represented by the specified mapping in the specified size.
        /// The image may be clipped so that it fits the specified size.
        /// </summary>
        /// <param name="graphics">The graphics to be drawn.</param>
        /// <param name="index">The index of the split to draw.</param>
        /// <param name="dstRect">The rectangle to be filled.</param>
        /// <param name="layout">How the image is should be positioned inside the rectangle.</param>
        /// <returns>The area of the image drawed.</returns>
        public Rectangle DrawImage(Graphics graphics, int index, Rectangle dstRect, ImageLayout layout)
        {

            return DrawImage(graphics, index, dstRect, layout, null);
        }

        /// <summary>
        /// Draws the image represented by the specified mapping in the specified size.
        /// The image may be clipped so that it fits the specified size.
        /// </summary>
        /// <param name="graphics">The graphics to be drawn.</param>
        /// <param name="index">The index of the split to draw.</param>
        /// <param name="dstRect">The rectangle to be filled.</param>
        /// <param name="layout">How the image is should be positioned inside the rectangle.</param>
        public Rectangle DrawImage(Graphics graphics, int index, Rectangle dstRect, ImageLayout layout, ImageAttributes attributes)
        {
            if (index < 0 || index >= itemsArray.Count) return dstRect;

            GraphicsUtils.DrawImage(graphics, image, itemsArray[index].Bounds, dstRect, layout, attributes);

            return dstRect;
        }

        /// <summary>
        /// Draws the image represented by the specified mapping, use the upper-left corner specified to the point specified by the dst parameter.
        /// </summary>
        /// <param name="graphics">The graphics to be drawn.</param>
        /// <param name="index">The index of the split to draw.</param>
        /// <param name="dst">The location of the upper-left corner of the image to be drawn.</param>
        public Rectangle DrawImage(Graphics graphics, int index, Point dst)
        {
            if (index < 0 || index >= itemsArray.Count) return new Rectangle(dst, Size.Empty);

            Rectangle src = itemsArray[index].Bounds;

            Rectangle dstRect = new Rectangle(dst, src.Size);

            GraphicsUtils.DrawImage(graphics, image, src, dstRect, ImageLayout.None);

            return dstRect;
        }

        /// <summary>
        /// Get the size used to draw the image represented by the mapping defined by the specified index.
        /// </summary>
        /// <param name="index">The index of the split to get the size from.</param>
        public Size GetSize()
        {
            return GetSize(0);
        }

        public Size GetSize(int index)
        {
            if (index < 0 || index >= itemsArray.Count) return Size.Empty;

            return itemsArray[index].Bounds.Size;
        }

        /// <summary>
        /// Get the size used to draw the image represented by the split defined by the specified key.
        /// </summary>
        /// <param name="key">The key of the split to get the size from.</param>
        public Size GetSize(string key)
        {
            int index = itemsTable.ContainsKey(key) ? itemsTable[key] : -1;

            return GetSize(index);
        }
    }
}

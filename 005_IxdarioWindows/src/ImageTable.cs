/*
 * Adds a MatrixSize property to ImageMap that is only stored and read back. Splitting, lookup and
 * drawing all come from ImageMap.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;

namespace Ixdario.Windows
{
    [Serializable]
    [DesignerCategory("code")]
    public class ImageTable:ImageMap
    {
        private Size matrixSize;

        public Size MatrixSize {get{return matrixSize;} set{matrixSize = value;}}

        public void DrawImage(Graphics graphics, Point matrixCoord, Rectangle dstRect, ImageLayout layout)
        { 
        }
    }
}

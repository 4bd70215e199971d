/*
 * Draws one-pixel parallel lines on a canvas, one line per entry in LinesColors and in list order.
 * Adjacent lines sit on consecutive pixels. LineDirection picks vertical or horizontal lines.
 * LinePosition places the block at the start, centre or end of the crossing extent.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Design;

namespace Ixdario.Windows.Forms
{
    public class LineCanva : Ixdario.Windows.Forms.Canva
    {
        public enum LineCanvaPosition
        {
            TopOrLeft,
            Center,
            BottomOrRight
        }

        private LineCanvaPosition linePosition;
        private Direction lineDirection;
        private IList<Color> linesColors;

        #region Properties

        [Description("Indicates the line's position in the Canva")]
        [DefaultValue(LineCanvaPosition.TopOrLeft)]
        public LineCanvaPosition LinePosition
        {
            get { return this.linePosition; }
            set { this.linePosition = value; }
        }
        
        [DefaultValue(Direction.Vertical)]
        [Description("Indicates the line's alignment in the Canva")]
        public Direction LineDirection
        {
            get { return this.lineDirection; }
            set { this.lineDirection = value; }
        }
        
        [Description("Defines the colors use to draw the lines. One color for one line")]
        [TypeConverter(typeof(CollectionConverter))]
        [Editor(typeof(System.ComponentModel.Design.CollectionEditor), typeof(UITypeEditor))]
        public IList<Color> LinesColors
        {
            get { return this.linesColors; }
            set { this.linesColors = value; }
        }

        #endregion

        public LineCanva()
        {
            ResetLinesColors();
        }

        private void ResetLinesColors()
        {
            // By default the canvas draws a single black line.
            this.linesColors = new List<Color>(1);
            this.linesColors.Add(Color.Black);
        }
        
        public LineCanva(IContainer components) : this()
        {
            // Registers the canvas with the given container so it is disposed along with it.
            components.Add(this);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);

            Graphics graphics = e.Graphics;
            Point from;
            Point to;
            int offset = 0;
            float effectiveLength;

            // Vertical lines are spaced across the width and horizontal ones across the height, so
            // the offset is measured along that extent.
            if(this.LineDirection == Windows.Forms.Direction.Vertical)
            {
                effectiveLength = this.Width;
            }
            else
            {
                effectiveLength = this.Height;
            }

            if(this.LinePosition == LineCanvaPosition.Center)
            {
                // Centres the block: a 10-pixel extent with 3 colors gives 5 - 1.5 = 3.5,
                // truncated to 3, so the lines fall at 3, 4 and 5.
                offset = (int)((effectiveLength / 2F) - (this.LinesColors.Count / 2F));
            }
            else if(this.LinePosition == LineCanvaPosition.BottomOrRight)
            {
                // Puts the last line on the final pixel: an extent of 10 with 3 colors gives lines
                // at 7, 8 and 9.
                offset = (int)(effectiveLength) - this.LinesColors.Count;
            }

            foreach(Color color in linesColors)
            {
                if(this.LineDirection == Windows.Forms.Direction.Vertical)
                {
                    from = new Point(offset, 0);
                    to = new Point(offset, this.Height);
                }
                else
                {
                    from = new Point(0, offset);
                    to = new Point(this.Width, offset);
                }

                // Each color gets the next pixel, so an empty list draws nothing.
                offset++;

                using(Pen linePen = new Pen(color))
                {
                    graphics.DrawLine(linePen, from, to);
                }
            }
        }
    }
}

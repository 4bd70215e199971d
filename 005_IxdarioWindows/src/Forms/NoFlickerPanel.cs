/*
 * Provides a double-buffered container that can clip itself to a rounded or square outline and can
 * draw a one-pixel border along it. Two paths are rebuilt together whenever the size or the corner
 * size changes. One sets the control's Region, which clips the control. The other, inset by one
 * pixel, is stroked in OnPaint when Borders is on. OnPaint only reads the border path, so a resize
 * or the CornerSquare setter must have built it before a bordered paint, and the control owns both
 * paths and disposes them when they are replaced or when it is disposed.
 */
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace Ixdario.Windows.Forms
{
    [ToolboxBitmap(typeof(Panel))]
    public class NoFlickerPanel : ContainerControl
    {
        /// <summary>
        /// Kept as a string so the same value can feed the DefaultValue attribute and the converter
        /// call in the constructor.
        /// </summary>
        private const string DEFAULT_VALUE_BORDER_COLOR = "#CED0DA";
        private const bool DEFAULT_VALUE_BORDERS = false;
        private const int DEFAULT_VALUE_CORNER_SQUARE = 0;

        #region Fields
        /// <summary>
        /// Full-size outline used to build Region; its right and bottom edges sit on Width and
        /// Height.
        /// </summary>
        private GraphicsPath regionPath;
        /// <summary>
        /// Same outline pulled in by one pixel on the right and bottom, so a pen stroke falls
        /// inside the clipped area.
        /// </summary>
        private GraphicsPath graphicPath;
        private bool borders;
        private Color borderColor;
        /// <summary>
        /// Side of the square that bounds each corner arc, so it is the arc's diameter; zero or
        /// less gives square corners.
        /// </summary>
        private int cornerSquare;
        #endregion Fields

        #region Properties
        [DefaultValue(typeof(Color), DEFAULT_VALUE_BORDER_COLOR)]
        public virtual Color BorderColor
        {
            get { return borderColor; }
            set
            {
                borderColor = value;
            }
        }

        [DefaultValue(DEFAULT_VALUE_CORNER_SQUARE)]
        public int CornerSquare
        {
            get
            {
                return cornerSquare;
            }
            set
            {
                // Rebuilding the paths here updates Region at once, and Invalidate then repaints
                // the border along the new outline.
                cornerSquare = value;

                InitializeGraphicPath();

                Invalidate();
            }
        }

        [DefaultValue(DEFAULT_VALUE_BORDERS)]
        public bool Borders
        {
            get
            {
                return borders;
            }
            set
            {
                borders = value;
                Invalidate();
            }
        }
        #endregion Properties

        #region Constructors
        public NoFlickerPanel()
            : base()
        {
            // UserPaint, AllPaintingInWmPaint and OptimizedDoubleBuffer together paint through an
            // off-screen buffer with no separate background erase, and ResizeRedraw repaints the
            // whole control on every resize.
            SetStyle(ControlStyles.UserPaint |
                ControlStyles.ResizeRedraw |
                ControlStyles.SupportsTransparentBackColor |
                ControlStyles.AllPaintingInWmPaint |
                ControlStyles.OptimizedDoubleBuffer, true);

            borderColor = (Color)TypeDescriptor.GetConverter(typeof(Color)).ConvertFromString(DEFAULT_VALUE_BORDER_COLOR);
            borders = DEFAULT_VALUE_BORDERS;
            cornerSquare = DEFAULT_VALUE_CORNER_SQUARE;
        }
        #endregion Constructors

        #region Destructors
        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);

            // The paths are released only on an explicit Dispose, not when called from a
            // finalizer.
            if (disposing)
            {
                if (regionPath != null)
                    regionPath.Dispose();

                if (graphicPath != null)
                    graphicPath.Dispose();
            }
        }
        #endregion Destructors

        #region Public Methods
        #endregion Public Methods

        #region Protected Methods
        protected virtual void InitializeGraphicPath()
        {
            // Old paths are disposed before they are replaced because every resize allocates new
            // ones.
            if (graphicPath != null)
            {
                graphicPath.Dispose();
                graphicPath = null;
            }
            if (regionPath != null)
            {
                regionPath.Dispose();
                regionPath = null;
            }

            graphicPath = new GraphicsPath();
            regionPath = new GraphicsPath();

            graphicPath.StartFigure();
            regionPath.StartFigure();

            // Example with Width 100, Height 50 and CornerSquare 10: the region arcs start at x 90
            // and y 40 and the border arcs at x 89 and y 39, so the border runs one pixel inside
            // the clip edge. AddArc joins successive arcs with straight lines, which form the
            // edges between corners.
            if (cornerSquare > 0)
            {
                //左上
                graphicPath.AddArc(0, 0, cornerSquare, cornerSquare, 180, 90);
                regionPath.AddArc(0, 0, cornerSquare, cornerSquare, 180, 90);

                //右上
                graphicPath.AddArc(Width - cornerSquare - 1, 0, cornerSquare, cornerSquare, -90, 90);
                regionPath.AddArc(Width - cornerSquare, 0, cornerSquare, cornerSquare, -90, 90);

                //右下
                graphicPath.AddArc(Width - cornerSquare - 1, Height - 1 - cornerSquare, cornerSquare, cornerSquare, 0, 90);
                regionPath.AddArc(Width - cornerSquare, Height - cornerSquare, cornerSquare, cornerSquare, 0, 90);

                //左下
                graphicPath.AddArc(0, Height - cornerSquare - 1, cornerSquare, cornerSquare, 90, 90);
                regionPath.AddArc(0, Height - cornerSquare, cornerSquare, cornerSquare, 90, 90);
            }
            else
            {
                //上
                graphicPath.AddLine(0, 0, Width - 1, 0);
                // Without rounding, the region spans 0 to Width while the border spans 0 to Width
                // minus 1, the last visible pixel column and row.
                regionPath.AddLine(0, 0, Width, 0);

                //右
                graphicPath.AddLine(Width - 1, 0, Width - 1, Height - 1);
                regionPath.AddLine(Width, 0, Width, Height);

                //下
                graphicPath.AddLine(Width - 1, Height - 1, 0, Height - 1);
                regionPath.AddLine(Width, Height, 0, Height);

                //左
                graphicPath.AddLine(0, Height - 1, 0, 0);
                regionPath.AddLine(0, Height, 0, 0);
            }

            graphicPath.CloseFigure();
            // Region is then assigned from the freshly built path, so clipping follows every
            // resize and corner change.
            regionPath.CloseFigure();

            //必須在這裡設定圓角
            Region = new Region(regionPath);
        }
        #endregion Protected Methods

        #region Private Methods
        #endregion Private Methods


        #region Override Methods
        protected override void OnResize(System.EventArgs e)
        {
            base.OnResize(e);

            // Region and both paths depend on Width and Height, so they are rebuilt after each
            // size change.
            InitializeGraphicPath();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);

            Graphics graphics = e.Graphics;

            graphics.InterpolationMode = InterpolationMode.HighQualityBicubic;
            // High-quality smoothing antialiases the border's arcs.
            graphics.SmoothingMode = SmoothingMode.HighQuality;
            graphics.CompositingQuality = CompositingQuality.HighQuality;

            if (borders)
            {
                // The pen is one pixel wide, matching the one-pixel inset of the border path.
                Pen borderPen = new Pen(borderColor);

                graphics.DrawPath(borderPen, graphicPath);
            }
        }
        #endregion Override Methods
    }
}

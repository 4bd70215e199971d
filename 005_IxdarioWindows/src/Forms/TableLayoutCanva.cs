/*
 * Lays out child canvases in a grid of equal cells. The column count is derived from the canvas
 * width, the child size and the child margin, and leftover width is spread between columns. Any
 * change to size, margin, bounds or the set of children triggers a new layout, which moves every
 * child and recomputes ContentBounds.
 */
namespace Ixdario.Windows.Forms
{
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;

	[DesignerCategory("code")]
	public class TableLayoutCanva : Canva
	{

		public TableLayoutCanva()
		{
		    Style = CanvaStyle.None;
		    // Sets the margin through its setter, which runs a layout pass.
		    ResetChildMargin();
		}

		public TableLayoutCanva(IContainer container)
			:this()
		{
			container.Add(this);
		}

		private Size childSize;
		public Size ChildSize
		{
			get { return childSize; }
			set
			{
				childSize = value;
				PerformeLayout();
			}
		}

		private Rectangle contentBounds;
		[
		Browsable(false),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
		]
		public Rectangle ContentBounds
		{
			get { return contentBounds; }
			set
			{
				contentBounds = value;
				PerformeLayout();
			}
		}

		private Size matrixSize;
		public Size MatrixSize
		{
			get { return matrixSize; }
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		private bool ShouldSerializeChildMargin()
		{
			return (!this.ChildMargin.Equals(this.DefaultChildMargin));
		}

		private void ResetChildMargin()
		{
			this.ChildMargin = this.DefaultChildMargin;
		}

		public virtual Padding DefaultChildMargin
		{
			get { return new Padding(1); }
		}

		private Padding childMargin;
		public Padding ChildMargin
		{
			get { return childMargin; }
			set
			{
				childMargin = value;
				PerformeLayout();
			}
		}

		protected override void OnChildAdded(CanvaEventArgs e)
		{
			base.OnChildAdded(e);

			Canva target = e.Canva;
			if ((target.Style & CanvaStyle.RedrawOnBoundsChanged) == CanvaStyle.RedrawOnBoundsChanged)
			{
				// The XOR runs only when the flag is set, so the flag is cleared, never added. The
				// layout sets every child's bounds and then invalidates the canvas once.
				target.Style = target.Style ^ CanvaStyle.RedrawOnBoundsChanged;
			}
			PerformeLayout(); 
		}

		protected override void OnChildRemoved(CanvaEventArgs e)
		{
			base.OnChildRemoved(e);
			PerformeLayout();
		}

		protected override void OnBoundsChanged(EventArgs e)
		{
			// Keeping the content origin at Location makes the first column start at
			// localMargin.Left in the canvas's own coordinates.
			contentBounds.Location = Location;
			base.OnBoundsChanged(e);
			PerformeLayout();
		}

		protected override void PerformeLayout()
		{
			if (!this.IsLayoutSuspended)
			{
				CalculateMatrixSize();
				// CalculateMatrixSize leaves matrixSize unchanged while childSize.Width is 0, so
				// no layout happens before a child width is set.
				if (matrixSize.Width == 0)
					return;

				// Example: Width 100, child width 20, margin 1 gives 4 columns. allBlanked is 20,
				// childMarginValue is 2, blanked is 4, and offsetX is 4 + 4/3 = 5. Left margin is
				// 2 and right margin is 3, because the odd remainder 1 goes right. Columns start
				// at 2, 27, 52 and 77.
				int allBlanked = Width - matrixSize.Width * childSize.Width;
				int childMarginValue = allBlanked / matrixSize.Width / 2;
				int blanked = allBlanked - matrixSize.Width * childMarginValue * 2;
				
				Padding localMargin = childMargin;
				int offsetX = (2 * childMarginValue);
				if (matrixSize.Width > 1)
				{
					offsetX += blanked / (matrixSize.Width - 1);

					localMargin = new Padding(childMarginValue);
					localMargin.Left = childMarginValue;
					localMargin.Right = childMarginValue;

					int unitaryBlanked = blanked % (matrixSize.Width - 1);
					localMargin.Left += unitaryBlanked / 2;
					localMargin.Right += unitaryBlanked / 2;
					if ((unitaryBlanked % 2) != 0)
						localMargin.Right += 1;
				}
				else
				{
					// With one column, the free width is split evenly and any odd pixel goes to
					// the right. Row spacing then comes from childMargin.Vertical.
					localMargin.Left = allBlanked / 2;
					localMargin.Right = allBlanked / 2;
					if ((allBlanked % 2) != 0)
						localMargin.Right += 1;
					offsetX = childMargin.Vertical;
				}

				int left = 0;
				int top = 0;
				
				int i;
				for (i = 0; i < Children.Count; i++)
				{
					// Children fill rows left to right. With 4 columns, child 5 sits at row 1,
					// column 1.
					int row_index = i / matrixSize.Width;
					int col_index = i % matrixSize.Width;

					if (col_index == 0)
					{
						if (row_index == 0)
							top = contentBounds.Y - Y + localMargin.Top;
						else
							top += childSize.Height + offsetX;
						
						left = contentBounds.X - X + localMargin.Left;
					}
					else
					{
						left += childSize.Width + offsetX;
					}
					
					Children[i].Bounds = new Rectangle(new Point(left, top), childSize);
				}
				// offsetX is used as both the horizontal and the vertical gap, so the size adds
				// one gap fewer than the count of cells in each direction.
				contentBounds.Size = new Size(localMargin.Horizontal + matrixSize.Width * 
					( childSize.Width + offsetX) - offsetX, localMargin.Vertical + matrixSize.Height * 
					( childSize.Height + offsetX) - offsetX );
				
				this.Invalidate();
			}
		}

		private void CalculateMatrixSize()
		{
			if (childSize.Width == 0)
				return;

			// Example: Width 100 over 22 pixels per cell gives 4 columns. A child wider than the
			// canvas still gets 1 column.
			int columns = this.Width / (childSize.Width + childMargin.Horizontal);
			if (columns <= 0)
				columns = 1;

			// Rounds up: 10 children in 4 columns need 3 rows.
			int rows = Children.Count / columns;
			if ((Children.Count % columns) > 0)
				rows += 1;

			matrixSize = new Size(columns, rows);
		}

	}
}

/*
 * Checks the owner-drawn canvas, the canva tool strip and scrollbar, the image maps and the tool
 * strip's control regions by painting them and reading pixels. Each multistate image is a strip of
 * the five colours in Five, one cell per state, so a pixel's colour shows which state was drawn:
 * here Red for the plain state, Lime under the mouse, Yellow pressed and Gray disabled. Mouse
 * input goes through Ui.Down, Up and Move on the owner, which routes it to the canva or region
 * under the point.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Ixdario.Windows;
using Ixdario.Windows.Forms;
using Xunit;

namespace Ixdario.Tests
{
	public class WindowsControlsTests
	{
		/// <summary>
		/// Cell colours in state order 0 to 4; StateImageMap index 2 draws Blue and index 3 draws
		/// Yellow.
		/// </summary>
		static readonly Color[] Five = { Color.Red, Color.Lime, Color.Blue, Color.Yellow, Color.Gray };

		[Fact]
		public void CanvasPaintAndRouteTheMouseOfTheirOwner()
		{
			using (Control owner = new Control { Size = new Size(200, 100) })
			{
				Canva root = new Canva { Owner = owner, Location = Point.Empty, Size = new Size(200, 100) };
				ImageStateCanva state = new ImageStateCanva { Location = new Point(10, 10), Size = new Size(10, 10), MultiStateImage = Ui.Strip(new Size(10, 10), Five) };
				TextCanva text = new TextCanva("Hi", new Font(FontFamily.GenericSansSerif, 8), Color.Black) { Location = new Point(50, 10), Size = new Size(40, 20), BackGroundColor = Color.Navy };
				MultistateCanva multi = new MultistateCanva { Location = new Point(100, 10), Size = new Size(10, 10), IconStateImage = Ui.Strip(new Size(10, 10), Five) };
				root.Children.Add(state);
				root.Children.Add(text);
				root.Children.Add(multi);

				Bitmap painted = Ui.Paint(owner);
				// (15,15) lies inside the state canva at (10,10) with size 10, and Red is its
				// first cell.
				Assert.Equal(Color.Red.ToArgb(), painted.GetPixel(15, 15).ToArgb());
				// (88,28) is near the lower right of the text canva, which spans 50 to 89 across
				// and 10 to 29 down, and shows its Navy background.
				Assert.Equal(Color.Navy.ToArgb(), painted.GetPixel(88, 28).ToArgb());
				Assert.Equal(Color.Red.ToArgb(), painted.GetPixel(105, 15).ToArgb());

				// Down checks the canva under the mouse, up releases it; a move highlights it.
				int downs = 0;
				multi.MouseDown += (s, e) => downs++;
				// The press lands only on multi, which spans 100 to 109 across and 10 to 19 down,
				// and switches it to the Yellow cell.
				Ui.Down(owner, 105, 15);
				Assert.Equal(1, downs);
				Assert.Equal(Color.Yellow.ToArgb(), Ui.Paint(owner).GetPixel(105, 15).ToArgb());
				Ui.Up(owner, 105, 15);
				Assert.Equal(Color.Red.ToArgb(), Ui.Paint(owner).GetPixel(105, 15).ToArgb());
				Ui.Move(owner, 105, 15);
				Assert.Equal(Color.Lime.ToArgb(), Ui.Paint(owner).GetPixel(105, 15).ToArgb());
				// (195,95) is outside every canva, so the highlight is dropped and multi goes back
				// to Red.
				Ui.Move(owner, 195, 95);
				Assert.Equal(Color.Red.ToArgb(), Ui.Paint(owner).GetPixel(105, 15).ToArgb());

				// A hidden canva above takes no hover from the one it covers.
				root.Children.Add(new MultistateCanva { Location = new Point(100, 10), Size = new Size(10, 10), IconStateImage = Ui.Strip(new Size(10, 10), Five), Visible = false });
				Ui.Move(owner, 105, 15);
				Assert.Equal(Color.Lime.ToArgb(), Ui.Paint(owner).GetPixel(105, 15).ToArgb());
				Ui.Move(owner, 195, 95);

				// A drag that ends releases the canva it started on.
				Ui.Down(owner, 15, 15);
				Assert.True(state.Checked);
				Ui.Raise(owner, "OnQueryContinueDrag", new QueryContinueDragEventArgs(0, false, DragAction.Drop));
				Assert.False(state.Checked);

				// An animated image canva draws at its own place.
				root.Children.Add(new ImageAnimateCanva { Location = new Point(150, 50), Size = new Size(10, 10), AnimateImage = Ui.Strip(new Size(10, 10), Color.Blue) });
				Assert.Equal(Color.Blue.ToArgb(), Ui.Paint(owner).GetPixel(155, 55).ToArgb());

				multi.Enabled = false;
				// Disabled, multi draws its Gray cell, and the press after it neither raises
				// MouseDown nor changes the colour.
				Assert.Equal(Color.Gray.ToArgb(), Ui.Paint(owner).GetPixel(105, 15).ToArgb());
				Ui.Down(owner, 105, 15);
				Assert.Equal(1, downs);
				Assert.Equal(Color.Gray.ToArgb(), Ui.Paint(owner).GetPixel(105, 15).ToArgb());
			}
		}

		[Fact]
		public void ToolStripCanvaLaysOutItsChildrenAndShowsTheirToolTips()
		{
			using (Control owner = new Control { Size = new Size(200, 100) })
			{
				ToolTip tip = new ToolTip();
				// Children are laid out left to right with Interspace 5 between them and stretched
				// to the strip's height of 12: first at 0 with width 10, second at 15 with width
				// 20, so the strip grows to 35.
				ToolStripCanva strip = new ToolStripCanva { Owner = owner, Interspace = 5, Size = new Size(10, 12), ToolTip = tip };
				Canva first = new Canva { Size = new Size(10, 1), ToolTipText = "first" };
				Canva second = new Canva { Size = new Size(20, 1), ToolTipText = "second" };
				strip.Children.Add(first);
				strip.Children.Add(second);
				Assert.Equal(new Rectangle(15, 0, 20, 12), second.Bounds);
				Assert.Equal(35, strip.Width);

				Ui.Move(owner, 20, 5);
				// (20,5) is inside second, so the owner's tool tip is second's text; outside all
				// children it is empty.
				Assert.Equal("second", tip.GetToolTip(owner));
				Ui.Move(owner, 100, 50);
				Assert.Equal("", tip.GetToolTip(owner));

				strip.Children.Remove(first);
				// Removing first moves second back to 0, and the strip shrinks to second's width
				// of 20.
				Assert.Equal(0, second.X);
				Assert.Equal(20, strip.Width);
			}
		}

		[Fact]
		public void ScrollbarCanvaScrollsTheContentWithinItsBounds()
		{
			using (Control owner = new Control { Size = new Size(100, 100) })
			{
				ScrollbarCanva bar = new ScrollbarCanva { Owner = owner };
				// The bar's layout comes from the ImageMap definition in the Windows resources.
				bar.ImageMap = ImageMapSerializer.Deserialize(Ixdario.Windows.Properties.Resources.ScrollbarRegion_ImageMapDefinition, typeof(ImageMap).Assembly);
				bar.Bounds = new Rectangle(84, 0, 16, 100);
				bar.DisplayBounds = new Rectangle(0, 0, 84, 100);
				// 150 of content in a display of 100 leaves 50 to scroll, so ContentBounds.Y
				// ranges from -50 to 0.
				bar.ContentBounds = new Rectangle(0, 0, 84, 150);
				int scrolls = 0;
				bar.Scroll += (s, e) => scrolls++;

				// A press and release at the bottom of the bar, which spans x 84 to 99, moves the
				// content up by 41. The second press would reach -82 and is held at -50, and a
				// press at the top moves the content back down by 41 to -9.
				Ui.Down(owner, 90, 95);
				Ui.Up(owner, 90, 95);
				Assert.Equal(-41, bar.ContentBounds.Y);
				Ui.Down(owner, 90, 95);
				Ui.Up(owner, 90, 95);
				Assert.Equal(-50, bar.ContentBounds.Y);
				Ui.Down(owner, 90, 5);
				Ui.Up(owner, 90, 5);
				Assert.Equal(-9, bar.ContentBounds.Y);
				Assert.True(scrolls >= 3);
				// ResetScroll returns the content to the top.
				bar.ResetScroll();
				Assert.Equal(0, bar.ContentBounds.Y);
				Ui.Paint(owner);

				// A held button goes on scrolling, on the owner's thread.
				owner.CreateControl();
				// A height of 2000 leaves room for many steps, so a held press does not reach the
				// end before four Scroll events.
				bar.ContentBounds = new Rectangle(0, 0, 84, 2000);
				List<int> threads = new List<int>();
				bar.Scroll += (s, e) => threads.Add(System.Threading.Thread.CurrentThread.ManagedThreadId);
				Ui.Down(owner, 90, 95);
				Ui.Pump(() => threads.Count >= 4, 5000);
				Ui.Up(owner, 90, 95);
				Assert.True(threads.Count >= 4);
				// Every Scroll event, including those raised while the button is held, runs on the
				// test's own thread.
				Assert.All(threads, id => Assert.Equal(System.Threading.Thread.CurrentThread.ManagedThreadId, id));
			}
		}

		[Fact]
		public void ImageMapsCutTheirImageByDefinitionAndByState()
		{
			// Two rows, 4 and 6 high, and two columns, 3 and 5 wide, cut the image into four
			// cells, each keyed by row, then $$, then column.
			string xml = "<ImageMap><Image Type=\"Ixdario.Windows.Properties.Resources\" Name=\"ScrollbarRegion_ImageMap\"/>"
				+ "<Rows><Row Key=\"A\" Height=\"4\"/><Row Key=\"B\" Height=\"6\"/></Rows><Columns><Column Key=\"X\" Width=\"3\"/><Column Key=\"Y\" Width=\"5\"/></Columns></ImageMap>";
			ImageMap map = ImageMapSerializer.Deserialize(xml, typeof(ImageMap).Assembly);
			Assert.NotNull(map.Image);
			Assert.Equal(4, map.Count);
			// B$$Y is row B with column Y, so 5 wide and 6 high. Without a key the size matches
			// cell A$$X, 3 by 4, and an unknown row gives Size.Empty.
			Assert.Equal(new Size(5, 6), map.GetSize("B$$Y"));
			Assert.Equal(new Size(3, 4), map.GetSize());
			Assert.Equal(Size.Empty, map.GetSize("C$$X"));

			StateImageMap states = new StateImageMap { Image = Ui.Strip(new Size(4, 4), Five), ItemSize = new Size(4, 4) };
			// A 20 by 4 strip cut into 4 by 4 items gives five states.
			Assert.Equal(5, states.Count);
			using (Bitmap target = new Bitmap(8, 8))
			using (Graphics g = Graphics.FromImage(target))
			{
				// Tiled over 8 by 8, the Blue cell 2 fills all four tiles, so the far corner (7,7)
				// is Blue.
				states.DrawImage(g, 2, new Rectangle(0, 0, 8, 8), ImageLayout.Tile);
				Assert.Equal(Color.Blue.ToArgb(), target.GetPixel(7, 7).ToArgb());
				// Drawn at a point, cell 3 covers the 4 by 4 rectangle starting there, which
				// DrawImage returns, and (1,1) turns Yellow.
				Assert.Equal(new Rectangle(1, 1, 4, 4), states.DrawImage(g, 3, new Point(1, 1)));
				Assert.Equal(Color.Yellow.ToArgb(), target.GetPixel(1, 1).ToArgb());
			}
		}

		[Fact]
		public void ControlRegionsOfAToolStripTakeTheMouseAndAnimatedRegionsPlayOnce()
		{
			using (Form form = new Form())
			using (Ixdario.Windows.Forms.ToolStrip strip = new Ixdario.Windows.Forms.ToolStrip { ButtonSize = new Size(10, 10), Interspace = 2 })
			{
				form.Controls.Add(strip);
				int clicks = 0;
				ControlRegionBase first = strip.AppendButton2(Ui.Strip(new Size(10, 10), Five), "one", (s, e) => clicks++);
				ControlRegionBase second = strip.AppendButton2(Ui.Strip(new Size(10, 10), Five), "two", (s, e) => clicks += 10);
				// With ButtonSize 10 and Interspace 2, the second button starts at 12 and the
				// strip measures 22 by 10.
				Assert.Equal(new Point(12, 0), second.Location);
				Assert.Equal(new Size(22, 10), strip.Size);

				Ui.Move(strip, 15, 5);
				// (15,5) is over the second button, which is flagged as highlighted and shows
				// Lime.
				Assert.True((second.State & ControlRegionState.Highligted) == ControlRegionState.Highligted);
				Assert.Equal(Color.Lime.ToArgb(), Ui.Paint(strip).GetPixel(15, 5).ToArgb());
				Ui.Down(strip, 15, 5);
				Assert.Equal(Color.Yellow.ToArgb(), Ui.Paint(strip).GetPixel(15, 5).ToArgb());
				Ui.Up(strip, 15, 5);
				// Releasing over the second button runs only its handler, which adds 10.
				Assert.Equal(10, clicks);
				Ui.Move(strip, 5, 5);
				// Moving to the first button clears the second button's highlight, and it goes
				// back to Red.
				Assert.False((second.State & ControlRegionState.Highligted) == ControlRegionState.Highligted);
				Assert.Equal(Color.Red.ToArgb(), Ui.Paint(strip).GetPixel(15, 5).ToArgb());

				// An animation region, painted by its collection, starts and plays its five frames once.
				form.Show();
				ControlRegionCollection<AnimatedRegion> regions = new ControlRegionCollection<AnimatedRegion>(form);
				// Period 10 with LoopMode.Single plays the five cells once; painting the form,
				// where the collection draws, sets it running.
				AnimatedRegion animation = regions.Add(new AnimatedRegion("anim", form) { Size = new Size(10, 10), Image = Ui.Strip(new Size(10, 10), Five), Period = 10, LoopMode = LoopMode.Single });
				int frames = 0, ends = 0;
				animation.FrameChanged += (s, e) => frames++;
				animation.AnimationEnd += (s, e) => ends++;
				Ui.Paint(form);
				Ui.Pump(() => ends > 0, 5000);
				// The extra 200 ms of pumping checks that no further frame or end follows the
				// first run.
				Ui.Pump(() => false, 200);
				Assert.Equal(1, ends);
				Assert.Equal(5, frames);

				// Cleared while the mouse is over a region, the collection takes the next move.
				Ui.Move(form, 5, 5);
				regions.Clear();
				Ui.Move(form, 50, 50);

				// Started again, it plays once more.
				animation.Start();
				Ui.Pump(() => ends > 1, 5000);
				Assert.Equal(2, ends);
				// The second run adds five more frames, 10 in all.
				Assert.Equal(10, frames);
			}
		}
	}
}

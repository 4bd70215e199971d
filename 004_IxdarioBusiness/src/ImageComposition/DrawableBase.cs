/*
 * Base for items drawn into an image composition: each has a position and size and hands frame
 * drawing and frame timing to a renderer. Initialize must run before drawing, because it creates
 * the renderer class named by the RendererAttribute on the concrete type and passes it the
 * composition state and this item.
 */
using System;
using System.Xml.Serialization;
using System.Xml;
using System.Drawing;

namespace Ixdario.Business.ImageComposition
{
	[XmlInclude(typeof(ObjectInfo))]
	[XmlInclude(typeof(TextAreaInfo))]
	public abstract class DrawableBase
	{
		private int x;
		private int y;
		private int width;
		private int height;
		private IRenderer renderer;

		[XmlAttribute]
		public int X
		{
			get { return x; }
			set { x = value; }
		}

		[XmlAttribute]
		public int Y
		{
			get { return y; }
			set { y = value; }
		}

		[XmlAttribute]
		public int Width
		{
			get { return width; }
			set { width = value; }
		}

		[XmlAttribute]
		public int Height
		{
			get { return height; }
			set { height = value; }
		}

		/// <summary>
		/// A static item has a single frame; animated subclasses override this.
		/// </summary>
		public virtual int FrameCount
		{
			get { return 1; }
		}

		protected IRenderer Renderer
		{
			get { return this.renderer; }
		}

		public virtual int GetFrameDelay(int frame)
		{
			return renderer.GetFrameDelay(frame);
		}

		public void DrawFrame(Graphics graphics, int frame)
		{
			renderer.RenderFrame(graphics, frame);
		}

		/// <summary>
		/// Edges that only touch do not count: a 10×10 box at (0,0) does not intersect a box that
		/// starts at (10,0).
		/// </summary>
		public bool IntersectsWith(Rectangle rect)
		{
			Rectangle rectCore = new Rectangle(X, Y, Width, Height);
			return rectCore.IntersectsWith(rect);
		}

		public virtual void Initialize(ImageCompositionInfo state)
		{
			// The inherit flag is false, so the attribute must be on the concrete class itself;
			// only the first match is used.
			foreach (RendererAttribute attr in GetType().GetCustomAttributes(typeof(RendererAttribute), false))
			{
				Type rendererType = Type.GetType(attr.Type);
				this.renderer = Activator.CreateInstance(rendererType) as IRenderer;
				break;
			}
			this.renderer.Initialize(state, this);
		}
	}
}

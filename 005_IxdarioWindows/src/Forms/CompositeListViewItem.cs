/*
 * Draws one composite as a tile inside a list view: it fills the tile with the parent template's
 * back color and draws the composite's image inside the template padding. Images come from the
 * local file cache through asynchronous begin/end calls. When no image is cached yet, painting
 * starts a download and shows a bundled loading image until the callback stores the result and
 * invalidates. On mouse enter, if the template asks for it, the item swaps to an animated image;
 * mouse leave stops that animation.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Imaging;
using Ixdario.Business;

namespace Ixdario.Windows.Forms
{
	// Not public.
	class CompositeListViewItem : Canva
	{
		public Composite Composite { get { return composite; } set { composite = value; } }

		[Obsolete("CompositeListViewItem only works now as a CompositeListViewCanva's child")]
		public CompositeListViewItem(Composite composite, CompositeListView parent)
			: this(composite)
		{
			this.OldParent = parent;
		}

		/// <summary>
		/// Both public constructors chain to the private one, which takes the key from the
		/// composite's Uid and clears the Canva style; they differ only in which parent property
		/// they fill.
		/// </summary>
		public CompositeListViewItem(Composite composite, CompositeListViewCanva parent)
			: this(composite)
		{
			this.ListViewParent = parent;
		}

		CompositeListViewItem(Composite c)
		{
			this.composite = c;
			this.Key = c.Uid;
			this.Style = CanvaStyle.None;
		}

		~CompositeListViewItem()
		{
			this.Dispose(false);
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			Image img = null;
			const float DisabledOpacity = 0.30f;

			try
			{
				Rectangle r = new Rectangle(0, 0, Width, Height);
				CompositeListViewItemTemplate t = this.ParentItemTemplate;
				
				// back color
				{
					bool enabled = this.ParentEnabled;
					// A disabled parent keeps the template color but at alpha (int)(255 * 0.30) =
					// 76, so whatever is behind the tile shows through.
					Color fill = enabled ? t.BackColor : Color.FromArgb((int)(255 * DisabledOpacity), t.BackColor);

					using (Brush brush = new SolidBrush(fill))
						e.Graphics.FillRectangle(brush, r);
				}

				// Shrinks the rectangle to the content area; a 40x30 tile with Padding(2) gives
				// (2, 2, 36, 26). RefreshFixedImage subtracts the same padding to size its
				// request.
				r.X += t.Padding.Left;
				r.Y += t.Padding.Top;
				r.Width -= t.Padding.Horizontal;
				r.Height -= t.Padding.Vertical;

				// image or loading
				{
					ImageAttributes attrs = new ImageAttributes();

					try
					{
						if (!Parent.Enabled)
						{
							// Each output channel becomes 0.299 R + 0.587 G + 0.114 B, the usual
							// luminance weights, so the image draws in gray, and its alpha is
							// scaled by 0.30.
							ColorMatrix darkenCm = new ColorMatrix(new float[][]
							{
								new float[] { 0.299f, 0.299f, 0.299f, 0f, 0f },
								new float[] { 0.587f, 0.587f, 0.587f, 0f, 0f },
								new float[] { 0.114f, 0.114f, 0.114f, 0f, 0f },
								new float[] { 0f, 0f, 0f, DisabledOpacity, 0f },
								new float[] { 0f, 0f, 0f, 0f, 1f }
							});
							attrs.SetColorMatrix(darkenCm);
						}

						// load the image
						{
							img = GetCurrentImage();
							if (img != null)
							{
								// While a download is pending, an image smaller than the content
								// area in both dimensions goes through CenterImage without the
								// color attributes; anything else goes through ZoomImage with
								// them.
								if (refreshing && img.Width < r.Width && img.Height < r.Height)
									GraphicsUtils.CenterImage(e.Graphics, img, r);
								else
									GraphicsUtils.ZoomImage(e.Graphics, img, r, attrs);
							}
						}
					}
					finally
					{
						attrs.Dispose();
					}
				}
			}
			catch (Exception ex)
			{
				// Exceptions are traced and swallowed here so none escapes the paint handler.
				IxdarioContext.TraceError(ex, "Unexpected exception while painting CompositeListItem");
			}
			finally
			{
				img = null;
			}
		}

		public CompositeListViewCanva ListViewParent { get; set; }

		/// <summary>
		/// Prefers ListViewParent over OldParent and reports false when neither is set;
		/// ParentItemTemplate and IsSelected follow the same order, falling back to null and false.
		/// </summary>
		protected bool ParentEnabled
		{
			get
			{
				if (ListViewParent != null)
					return ListViewParent.Enabled;
				else if (OldParent != null)
					return OldParent.Enabled;
				return false;
			}
		}
		protected CompositeListViewItemTemplate ParentItemTemplate
		{
			get
			{
				if (ListViewParent != null)
					return ListViewParent.ItemTemplate;
				else if (OldParent != null)
					return OldParent.ItemTemplate;
				return null;
			}
		}

		public CompositeListView OldParent { get; set; }

		public bool IsSelected
		{
			get
			{
				if (ListViewParent != null)
					return this.Index == ListViewParent.SelectedIndex;
				else if (OldParent != null)
					return this.Index == OldParent.SelectedIndex;
				return false;
			}
		}

		/// <summary>
		/// Position of this item among its parent Canva's children, which IsSelected compares with
		/// the list's SelectedIndex.
		/// </summary>
		public int Index
		{
			get
			{
				return this.Parent.Children.IndexOf(this);
			}
		}

		protected override void OnMouseEnter(MouseEventArgs e)
		{
			// Animation starts only when the template's Animation flags include OnMouseOver;
			// leaving always calls Animate(false), which does nothing if the item is not
			// animating.
			if ((ParentItemTemplate.Animation & AnimationMode.OnMouseOver) == AnimationMode.OnMouseOver)
				Animate(true);
			Invalidate();

			base.OnMouseEnter(e);
		}

		protected override void OnMouseLeave(MouseEventArgs e)
		{
			Animate(false);
			Invalidate();

			base.OnMouseLeave(e);
		}

		// event handlers

		void OnFrameChanged(object sender, EventArgs e) { Invalidate(); }

		Image GetCurrentImage()
		{
			// The bundled loading image is what gets returned whenever no downloaded image is
			// ready yet.
			Image img = Ixdario.Windows.Properties.Resources.CompositeListView_LoadingImage;

			// in case an animated picture has been set, we show it
			if (animating)
			{
				// cloning the cache image
				if (this.animatedImage == null && this.animatedImageCache != null && this.animatedImageCache.Image != null)
					this.animatedImage = (Image)this.animatedImageCache.Image.Clone();

				// something wrong with the loading of the image...?
				if (this.animatedImage != null)
				{
					img = this.animatedImage;
					if (img != null)
						ImageAnimator.UpdateFrames(img);
				}
				else
					RefreshAnimatedImage();
			}
			// otherwise, just show the fixed image
			else
			{
				// A missing fixed image starts a download with paintRequested true, so the
				// callback invalidates and the next paint finds the cache filled.
				if (this.fixedImageCache != null)
					img = fixedImageCache.Image;
				else
					RefreshFixedImage(true);
			}

			return img;
		}
		/// <summary>
		/// Acts only on a change of state. The item animates its own clone of the cached image,
		/// never the cache's instance, and stopping disposes that clone so the next start clones
		/// afresh. If nothing is cached yet, only the flag changes; the download callback or
		/// GetCurrentImage starts the animation later.
		/// </summary>
		public void Animate(bool animate)
		{
			if (animating != animate)
			{
				animating = animate;

				// cloning the cache image
				if (this.animatedImage == null && this.animatedImageCache != null && this.animatedImageCache.Image != null)
					this.animatedImage = (Image)this.animatedImageCache.Image.Clone();

				// sometimes it is not already loaded or has an error...
				if (this.animatedImage == null)
					return;

				if (animate)
					ImageAnimator.Animate(this.animatedImage, new EventHandler(this.OnFrameChanged));
				else
				{
					ImageAnimator.StopAnimate(this.animatedImage, new EventHandler(this.OnFrameChanged));
					this.animatedImage.Dispose();
					this.animatedImage = null;

					Invalidate();
				}
			}
		}
        /// <summary>
        /// Starts the fixed image download ahead of painting; with paintRequested false the
        /// callback stores the image without invalidating.
        /// </summary>
        public void PreloadImage()
        {
			try { RefreshFixedImage(false); }
			catch (Exception ex) { IxdarioContext.TraceError(ex, "Unexpected exception while preloading image."); }
        }

		void RefreshFixedImage(bool paintRequested)
		{
			try
			{
				// One flag guards both fixed and animated downloads, so while either is pending
				// any further request is dropped until a callback clears it.
				if (refreshing)
					return;
				refreshing = true;

				Size s = Size;
				s.Width -= ParentItemTemplate.Padding.Horizontal;
				s.Height -= ParentItemTemplate.Padding.Vertical;

				// The fixed image is requested at the content size in 32-bit ARGB, and
				// paintRequested travels as the async state to DownloadFixedImageFileCallback.
				Ixdario.Workflow.LocalStorage.FileCache.BeginDownloadAndSizeObjectImage(composite,
					RawVerb.Flat, s, PixelFormat.Format32bppArgb, DownloadFixedImageFileCallback, paintRequested);
			}
			catch (Exception ex)
			{
				IxdarioContext.TraceError(ex, "Unexpected exception while refreshing image.");
			}
		}
        void RefreshAnimatedImage()
        {
			try
			{
				if (refreshing)
					return;
				refreshing = true;

				// Requested as RawVerb.Original with no target size, unlike the fixed image; the
				// state is null because this callback always invalidates.
				Ixdario.Workflow.LocalStorage.FileCache.BeginDownloadObjectImage(composite, RawVerb.Original,
					DownloadAnimatedImageFileCallback, null);
			}
			catch(Exception ex)
			{
				IxdarioContext.TraceError(ex, "Unexpected exception while refreshing animated image.");
			}
		}

        void DownloadAnimatedImageFileCallback(IAsyncResult result)
        {
            refreshing = false;

            animatedImageCache = Ixdario.Workflow.LocalStorage.FileCache.EndDownloadObjectImage(result);

			// The mouse may have left while the image was downloading: then it waits in the cache.
			Image img = animatedImageCache.Image;
			if (img != null && animating)
			{
				this.animatedImage = (Image)img.Clone();
				ImageAnimator.Animate(this.animatedImage, new EventHandler(this.OnFrameChanged));
			}

			Invalidate();
        }
        void DownloadFixedImageFileCallback(IAsyncResult result)
        {
			refreshing = false;
			fixedImageCache = Ixdario.Workflow.LocalStorage.FileCache.EndDownloadObjectImage(result);

			// Reads back the flag that RefreshFixedImage passed as state.
			bool paintRequested = (bool)result.AsyncState;
			if (paintRequested)
				Invalidate();
        }

		/// <summary>
		/// Only Dispose(true) stops animation and frees the cloned image; the finalizer's
		/// Dispose(false) does nothing here.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
				Animate(false);
		}

		Composite composite;

		bool animating;
		bool refreshing;
		/// <summary>
		/// Cache entries handed back by the file cache; the item reads their images but disposes
		/// only animatedImage, the clone it owns.
		/// </summary>
		Workflow.LocalStorage.ImageCacheState fixedImageCache;
		Workflow.LocalStorage.ImageCacheState animatedImageCache;
		Image animatedImage;
	}
}

/*
 * Keeps an ordered list of regions drawn on one owner control and sends the owner's mouse input to
 * them. Setting Owner detaches the handlers from the previous control and attaches paint, mouse
 * and handle-created handlers to the new one. This happens through the property, the constructor,
 * or siting in a designer whose root is a Control. Mouse dispatch hit-tests from the last region
 * to the first, and mouseOverIndex and mouseDownIndex record the hovered and pressed regions by
 * position. Clearing or removing regions resets both indices to -1. When the owner's form
 * deactivates, the Checked and Highligted flags are stripped from every region.
 */
namespace Ixdario.Windows.Forms
{
	using System;
	using System.Collections.Generic;
	using System.ComponentModel;
	using System.ComponentModel.Design;
	using System.Drawing;
	using System.Globalization;
    using System.Windows.Forms;

    using Ixdario.Workflow.Plugins;

	#region RegionCollection

    [DesignerCategory("code")]
	public partial class ControlRegionCollection<T> : Component, IEnumerable<T>
        where T : ControlRegionBase
	{
		/// <summary>
		/// Guards list mutation and enumerator creation; it is never exposed outside the class.
		/// </summary>
		private object syncObject = null;
		private List<T> innerList;
		private Control owner;
		private Form form;

        /// <summary>
        /// Position of the region under the cursor, or -1 when there is none; it is used to send
        /// leave and enter events when the cursor crosses regions.
        /// </summary>
        private int mouseOverIndex = -1;
        /// <summary>
        /// Position of the region that got the last mouse down, or -1. While it is 0 or more, moves
        /// and the release go only to that region.
        /// </summary>
        private int mouseDownIndex = -1;

		/// <summary>
		/// The handler delegates are created once in the constructor, so the exact same instances
		/// can later be removed with -=.
		/// </summary>
		private PaintEventHandler ownerPaintEvent;
		private MouseEventHandler ownerMouseDownEvent;
		private MouseEventHandler ownerMouseUpEvent;
		private MouseEventHandler ownerMouseMoveEvent;
		private EventHandler ownerMouseLeaveEvent;
		private EventHandler ownerHandleCreatedEvent;

		public int Count
		{
			get { return this.innerList.Count; }
		}

		[DefaultValue(null)]
		public Control Owner
		{
			get { return owner; }
			set 
			{
				this.Initialize(value);
			}
		}

		public T this[int index]
		{
			get { return this.innerList[index]; }
		}

		public T this[object key]
		{
			get 
			{
				int index = this.GetIndexOfKey(key);
				return (index >= 0) ? this[index] : null;
			}
		}

		public T this[Point pt]
		{
			get{ return this.GetRegionAt(pt); }
		}

	    /// <summary>
	    /// When sited in a designer, the designer's root control becomes the owner, so regions
	    /// attach to the form or control being designed.
	    /// </summary>
	    public override ISite Site
	    {
            set
            {
                base.Site = value;

                if (value != null)
                {
                    IDesignerHost host =
                        value.GetService
                        (typeof(IDesignerHost)) as IDesignerHost;

                    if (host != null)
                    {
                        System.ComponentModel.IComponent root = host.RootComponent;
                        if (root is Control)
                            this.Owner = (Control)root;
                    }
                }
            }
	    }

		protected ControlRegionCollection()
		{
			syncObject = new object();
			innerList = new List<T>();

			// Initializes my events
			ownerPaintEvent = new PaintEventHandler(OwnerPaint);
			ownerMouseDownEvent = new MouseEventHandler(OwnerMouseDown);
			ownerMouseUpEvent = new MouseEventHandler(OwnerMouseUp);
			ownerMouseMoveEvent = new MouseEventHandler(OwnerMouseMove);
			ownerMouseLeaveEvent = new EventHandler(OwnerMouseLeave);
			ownerHandleCreatedEvent = new EventHandler(OwnerHandleCreated);
		    
		}

		/// <summary>
		/// Adding the collection to the container ties its disposal to the container's disposal.
		/// </summary>
		public ControlRegionCollection(IContainer container)
            :this()
		{
			container.Add(this);
		}

		public ControlRegionCollection(Control owner)
            :this()
		{
			this.Initialize(owner);
		}

		~ControlRegionCollection()
		{
			this.Dispose(false);
		}

		private void UnmapOwnerEvents()
		{
			if (owner != null)
			{
				owner.Paint -= ownerPaintEvent;
				owner.MouseDown -= ownerMouseDownEvent;
				owner.MouseUp -= ownerMouseUpEvent;
				owner.MouseMove -= ownerMouseMoveEvent;
				owner.MouseLeave -= ownerMouseLeaveEvent;
				owner.HandleCreated -= ownerHandleCreatedEvent;
			}
		}

		private void MapOwnerEvents()
		{
			if (owner != null)
			{
				owner.Paint += ownerPaintEvent;
				owner.MouseDown += ownerMouseDownEvent;
				owner.MouseUp += ownerMouseUpEvent;
				owner.MouseMove += ownerMouseMoveEvent;
				owner.MouseLeave += ownerMouseLeaveEvent;
				owner.HandleCreated += ownerHandleCreatedEvent;
			}
		}

		/// <summary>
		/// Old handlers are removed before the field changes, so the previous owner keeps no
		/// handlers. Passing null just detaches.
		/// </summary>
		private void Initialize(Control owner)
		{
			this.UnmapOwnerEvents();
			this.owner = owner;			
			this.MapOwnerEvents();
		}

		/// <summary>
		/// The form is looked up at handle creation, because FindForm returns null until the
		/// control is parented inside a form.
		/// </summary>
		private void OwnerHandleCreated(object sender, EventArgs e)
		{
			this.form = owner.FindForm();
			if (form != null)
				form.Deactivate += this.FormDeactivate;
		}

		/// <summary>
		/// Example: a region whose state is Checked|Highligted ends with neither flag. Each XOR
		/// runs only when its flag is set, so it always clears and never sets. The owner is
		/// invalidated only if some region changed.
		/// </summary>
		private void FormDeactivate(object sender, EventArgs e)
		{
			bool invalidate = false;
			foreach (ControlRegionBase region in this)
			{
				ControlRegionState state = region.State;
				if ((region.State & ControlRegionState.Checked) == ControlRegionState.Checked)
					region.State ^= ControlRegionState.Checked;
				if ((region.State & ControlRegionState.Highligted) == ControlRegionState.Highligted)
					region.State ^= ControlRegionState.Highligted;
				invalidate |= (state != region.State);
			}

			if (invalidate)
				this.Owner.Invalidate();	
		}

		private void OwnerMouseLeave(object sender, EventArgs e)
		{
			// While a button is held, leaving the owner does not end the pressed region's
			// interaction.
			if (this.mouseDownIndex >= 0) return;

			if (this.mouseOverIndex >= 0)
			{
				T left = (T)this[mouseOverIndex];
				left.OnMouseLeave(e);
				this.mouseOverIndex = -1;
			}
		}

		private void OwnerMouseMove(object sender, MouseEventArgs e)
		{
            T region;

			if (this.mouseDownIndex >= 0)
			{
				region = this[mouseDownIndex];
				region.OnMouseMouve(e);
                return;
			}

            bool contains = false;

			// Walking backwards makes the last-added region win where regions overlap.
			for (int i = this.Count - 1; i >= 0; i--)
			{
				region = this[i];
                contains |= region.Contains(e.Location);
                if (contains)
                {
                    // Example: moving from region 1 into region 3 sends leave to region 1, then
                    // enter to region 3, and stores 3.
                    if (i != mouseOverIndex)
                    {
                        if (mouseOverIndex >= 0)
                        {
                            T left = this[this.mouseOverIndex];
                            left.OnMouseLeave(e);
                        }
                        region.OnMouseEnter(e);
                        this.mouseOverIndex = i;
                    }

                    region.OnMouseMouve(e);
                    return;
                }
			}

            // The cursor is over no region, so the region that was hovered gets its leave event.
            if (!contains && this.mouseOverIndex >= 0)
            {
                T left = this[mouseOverIndex];
                left.OnMouseLeave(e);
                this.mouseOverIndex = -1;
            }
		}

		/// <summary>
		/// Records the topmost region under the pointer, or -1 on a miss, so the later moves and
		/// release reach the same region.
		/// </summary>
		private void OwnerMouseDown(object sender, MouseEventArgs e)
		{
			for (int i = this.Count - 1; i >= 0; i--)
			{
				T region = this[i];
				if (region.Contains(e.Location))
				{
					mouseDownIndex = i;
					region.OnMouseDown(e);
					return;
				}
			}
			mouseDownIndex = -1;
		}

		/// <summary>
		/// The release goes to the pressed region even if the pointer has moved outside it.
		/// </summary>
		private void OwnerMouseUp(object sender, MouseEventArgs e)
		{
			if (mouseDownIndex >= 0)
			{
				T region = this[mouseDownIndex];
				region.OnMouseUp(e);
			}
			mouseDownIndex = -1;
		}

		public void Clear()
		{
            lock (this.syncObject)
            {
                innerList.Clear();
                // The stored positions would be stale after the list changes, so both are reset.
                mouseOverIndex = mouseDownIndex = -1;
			}
		}

		public int IndexOf(T region)
		{
			return innerList.IndexOf(region);
		}

		public T Add(T region)
		{
			return this.Insert(this.Count, region);
		}
		
		/// <summary>
		/// If after is not found, IndexOf gives -1, so the region is inserted at position 0.
		/// </summary>
		public T InsertAfter(T after, T region)
		{
			int i = this.IndexOf(after);
			return this.Insert(i+1, region);
		}

		public T InsertBefore(T before, T region)
		{
			int i = this.IndexOf(before);
			// If before is not found, Math.Max turns -1 into 0, so the region goes to the front.
			return this.Insert(Math.Max(0, i), region);
		}

		public T Insert(int index, T region)
		{
			// The region takes the collection's DesignMode before it is added. OnControlAdded runs
			// while the lock is still held.
			region.DesignMode = this.DesignMode;
			lock (this.syncObject)
			{
				innerList.Insert(index, region);

				region.OnControlAdded(EventArgs.Empty);
			}
			return region;
		}

		public void RemoveAt(int index)
		{
			lock (this.syncObject)
			{
				innerList.RemoveAt(index);
				// Both indices are reset even when the removed region was neither hovered nor
				// pressed, because the positions after it shift.
				mouseOverIndex = mouseDownIndex = -1;
			}
		}

		public void RemoveRange(int index, int count)
		{
			lock (this.syncObject)
			{
				innerList.RemoveRange(index, count);
				mouseOverIndex = mouseDownIndex = -1;
			}
		}

		/// <summary>
		/// Searches from first to last, so with overlapping regions it returns the earliest one.
		/// Mouse dispatch picks the latest one instead.
		/// </summary>
		public T GetRegionAt(Point pt)
		{
            foreach (T r in this)
                if (r.Contains(pt))
                    return r;
            return null;
		}

		public List<T> GetIntersectedRegions(Rectangle rect)
		{
            List<T> list = new List<T>();

            foreach (T r in this)
                if (r.IntersectsWith(rect))
                    list.Add(r);

            return list;
		}

		/// <summary>
		/// Calls Equals on the key, so key must not be null. Returns the first match, or -1.
		/// </summary>
		public int GetIndexOfKey(object key)
		{
            for (int i = 0; i < this.Count; i++)
            {
                if (key.Equals(this[i].Key))
                    return i;
            }

            return -1;
		}

        /// <summary>
        /// Returns false if either argument is null, including both. Unequal lengths return early,
        /// before the culture-invariant comparison, which may ignore case.
        /// </summary>
        public static bool SafeCompareStrings(string string1, string string2, bool ignoreCase)
        {
            if (string1 == null || string2 == null)
            {
                return false;
            }

            if (string1.Length != string2.Length)
            {
                return false;
            }

            return (0 == String.Compare(string1, string2, ignoreCase, CultureInfo.InvariantCulture));
        }

        /// <summary>
        /// Regions are disposed only on an explicit dispose, and only those that implement
        /// IDisposable. Owner handlers are detached on both paths.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            base.Dispose (disposing);

            if (disposing)
            {
                foreach (T region in this)
                {
                    if (region is IDisposable)
                        ((IDisposable)region).Dispose();
                }
            }
            
            this.UnmapOwnerEvents();
        }

        /// <summary>
        /// Returns null when the region at index is not a K. An index out of range still throws.
        /// </summary>
        public K GetItem<K>(int index) where K : T
        {
            return this[index] as K;
        }

        #region IEnumerable<T> Members

        /// <summary>
        /// The lock covers only creating the enumerator, not iterating over it.
        /// </summary>
        public IEnumerator<T> GetEnumerator()
        {
            IEnumerator<T> etor;
            lock (syncObject)
            {
                etor = (IEnumerator<T>)innerList.GetEnumerator();
            }
            return etor;
        }

        #endregion

        #region IEnumerable Members

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        #endregion
    }

    /// <summary>
    /// A non-generic form that holds any ControlRegionBase.
    /// </summary>
    [DesignerCategory("code")]
    public class ControlRegionCollection : ControlRegionCollection<ControlRegionBase>
    {
        private ControlRegionCollection()
        {
        }

        public ControlRegionCollection(IContainer container)
            : base(container)
        {}

		public ControlRegionCollection(Control owner)
            : base(owner)
		{
		}

		~ControlRegionCollection()
		{
			this.Dispose(false);
        }
    }

	#endregion
}

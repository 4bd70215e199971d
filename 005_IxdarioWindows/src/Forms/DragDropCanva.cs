/*
 * Turns the owner control's drag events into enter, over, leave and drop events limited to one
 * rectangle: the bounds of a Target canva. It stays disabled until Activate copies the target's
 * bounds in owner coordinates, enables it and brings it to front. DeActivate or a drop disables it
 * again. The dragEnter flag records whether the pointer is currently inside, and DragOver on the
 * owner drives the transitions.
 */
using System;
using System.Drawing;
using System.Web.UI;
using System.Windows.Forms;
using System.Drawing.Drawing2D;

namespace Ixdario.Windows.Forms
{
    public class DragDropCanva : Canva
    {
        private bool dragEnter = false;
        private Canva target = null;

        public Canva Target
        {
            get { return target; }
            set { target = value; }
        }

        public event DragEventHandler DragEnter;

        public event EventHandler DragLeave;

        public event DragEventHandler DragOver;

        public event DragEventHandler DragDrop;

        public DragDropCanva()
        {
            // Disabled by default, so owner drag events are ignored until Activate is called.
            this.Enabled = false;
            this.Style |= CanvaStyle.RedrawOnMouseEvents;
        }

        public DragDropCanva(System.ComponentModel.IContainer container)
            : this()
        {
            container.Add(this);
        }

        protected override void MapOwnerEvents()
        {
            base.MapOwnerEvents();
            if (this.Owner != null)
            {
                // The owner must accept drops for these events to fire, so AllowDrop is switched
                // on here.
                this.Owner.AllowDrop = true;
                this.Owner.DragLeave += new EventHandler(Owner_DragLeave);
                this.Owner.DragOver += new DragEventHandler(Owner_DragOver);
                this.Owner.DragDrop += new DragEventHandler(Owner_DragDrop);

            }
        }

        protected override void UnmapOwnerEvents()
        {
            base.UnmapOwnerEvents();
            if (this.Owner != null)
            {
                // Removing new delegates works because delegates compare equal by target and
                // method.
                this.Owner.DragLeave -= new EventHandler(Owner_DragLeave);
                this.Owner.DragOver -= new DragEventHandler(Owner_DragOver);
                this.Owner.DragDrop -= new DragEventHandler(Owner_DragDrop);

            }
        }

        protected virtual void OnDragEnter(DragEventArgs e)
        {
            this.dragEnter = true;
            if (this.DragEnter != null)
                this.DragEnter(this, e);
        }

        protected virtual void OnDragLeave(EventArgs e)
        {
            this.dragEnter = false;
            if (this.DragLeave != null)
                this.DragLeave(this, e);
        }

        protected virtual void OnDragDrop(DragEventArgs e)
        {
            this.dragEnter = false;
            // A drop ends the drag for this overlay, so it stays disabled until the next Activate.
            this.Enabled = false;
            if (this.DragDrop != null)
                this.DragDrop(this, e);
        }

        protected virtual void OnDragOver(DragEventArgs e)
        {
            if (this.DragOver != null)
                this.DragOver(this, e);
        }

        public void Activate()
        {
            // Without a target, Activate does nothing.
            if (this.target != null)
            {
                this.Bounds = target.BoundsToOwner;
                this.Enabled = true;
                this.BringToFront();
            }
        }

        public void DeActivate()
        {
            this.Enabled = false;
        }

        private void Owner_DragEnter(object sender, DragEventArgs e)
        {
            if (this.Contains(this.Owner.PointToClient(new Point(e.X, e.Y))))
            {
                OnDragEnter(e);
            }
        }

        private void Owner_DragLeave(object sender, EventArgs e)
        {
            if (this.dragEnter)
            {
                OnDragLeave(e);
            }

        }

        private void Owner_DragOver(object sender, DragEventArgs e)
        {
            // The effect is reset to None on every pass, so only a DragOver handler can allow a
            // drop. The first pass inside raises only DragEnter, not DragOver, so that pass keeps
            // None.
            e.Effect = DragDropEffects.None;
            if (this.Enabled && this.Visible)
            {
                // DragEventArgs gives screen coordinates; they are converted to the owner's client
                // area to test against this canva's bounds.
                bool contains = this.Contains(this.Owner.PointToClient(new Point(e.X, e.Y)));
                if (!this.dragEnter)
                {
                    if (contains)
                    {
                        OnDragEnter(e);
                    }
                }
                else
                {
                    if (contains)
                    {
                        OnDragOver(e);
                    }
                    else
                    {
                        OnDragLeave(e);
                    }
                }
            }
        }

        private void Owner_DragDrop(object sender, DragEventArgs e)
        {
            // Drops outside the overlay, or before the pointer entered it, are ignored.
            if (this.dragEnter)
            {
                OnDragDrop(e);
            }
        }

    }
}

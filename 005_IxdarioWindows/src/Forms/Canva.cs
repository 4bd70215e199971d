/*
 * Implements lightweight windowless elements that draw on a host Windows Forms control and take
 * its mouse input. A root Canva hooks its owner control's paint, mouse, handle and drag events and
 * passes each one down its tree of child Canvas. The children live in a CanvaCollection that keeps
 * them both in insertion order and in z-order. Each location is relative to the parent and is
 * summed up the parent chain into owner coordinates for hit-testing, clipping and invalidation.
 * State flags track hover, press, disable and hide, and style flags choose redraw and drag
 * behaviour. Load and form-deactivation tracking start only once the owner's handle is created.
 */
using System;
using System.Text;
using System.Drawing;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;

using System.ComponentModel;
using System.ComponentModel.Design;

using Ixdario.Windows.Forms.Designers;

namespace Ixdario.Windows.Forms
{

  /// <summary>
  /// A node in the element tree. Only the node that has an Owner receives control events; child
  /// nodes are driven through their parent's Invoke methods.
  /// </summary>
  [DesignerCategory("code")]
  public class Canva : Component
  {

    #region Fields

    /// <summary>
    /// Form found from the owner when its handle is created; its Deactivate event clears pressed
    /// and hover state.
    /// </summary>
    private Form form;
    private Control owner;

    /// <summary>
    /// Set by CanvaCollection.Add and Insert; location is measured relative to this node.
    /// </summary>
    private Canva parent;
    private CanvaCollection children;
    private List<int> zorders;

    private bool isLayoutSuspended;
    private object syncObject = new object();

    private object key;
    private object tag;

    private Point location = DefaultLocation;
    private Size size = DefaultSize;
    /// <summary>
    /// Bit flags read by Test(CanvaState); Highligted marks hover and Checked marks a press in
    /// progress.
    /// </summary>
    private CanvaState state;
    private CanvaStyle style;

    /// <summary>
    /// True between a left press on a DragRequestable node and the first move that leaves
    /// dragRequestSecurityBox.
    /// </summary>
    private bool dragRequest = false;
    /// <summary>
    /// A box of SystemInformation.DragSize centred on the press point, in owner-client coordinates;
    /// leaving it while pressed raises Dragged.
    /// </summary>
    private Rectangle dragRequestSecurityBox;

    /// <summary>
    /// Z-order index of the child under the cursor, or -1 for none; it is used to send that child a
    /// leave when another child takes the hover.
    /// </summary>
    int mouseOverIndex;
    /// <summary>
    /// Z-order index of the child that accepted the last mouse down, or -1.
    /// </summary>
    int mouseDownIndex;

    /// <summary>
    /// The handlers are built once in the constructor so that the same delegate instances can later
    /// be removed in UnmapOwnerEvents.
    /// </summary>
    private PaintEventHandler ownerPaintEvent;
    private MouseEventHandler ownerMouseDownEvent;
    private MouseEventHandler ownerMouseUpEvent;
    private MouseEventHandler ownerMouseMoveEvent;
    private MouseEventHandler ownerMouseDoubleClickEvent;
    private EventHandler ownerMouseLeaveEvent;
    private EventHandler ownerHandleCreatedEvent;
    private EventHandler ownerHandleDestroyedEvent;
    private QueryContinueDragEventHandler ownerQueryContinueDragEvent;
    private EventHandler formDeactivateEvent;

    private String toolTipText;
    
    #endregion

    #region IComponent Members

    public override ISite Site
    {
      set
      {
        base.Site = value;
        if (value != null)
        {
          // At design time the canvas attaches to the root component of the designer when that
          // root is a Control, so it paints on the surface being designed.
          IDesignerHost host = value.GetService(typeof(IDesignerHost)) as IDesignerHost;
          if (host != null)
          {
            IComponent rootComponent = host.RootComponent;
            if (rootComponent is Control)
            {
              Owner = (Control) rootComponent;
            }
          }
        }
      }
    }
    #endregion

    #region Public Properties
    
    public Control Owner
    {
      get { return owner; }
      set
      {
        // Initialize first unhooks the previous owner, so setting the same owner again does not
        // subscribe twice; a null owner only unhooks.
        Initialize(value);
        OnOwnerChanged(new PropertyChangedEventArgs("Owner"));
      }
    }

    [Editor(typeof(CanvaCollectionEditor), typeof(System.Drawing.Design.UITypeEditor))]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
    public CanvaCollection Children { get { return children; } }

    public bool Enabled
    {
      get { return !Test(CanvaState.Disabled); }
      // Enabling clears the flag only when it is set, since XOR would otherwise turn it on; the
      // Invalidate runs only when the state really changes.
      set
      {
        CanvaState state = this.state;
        if (value && Test(CanvaState.Disabled))
        {
          state ^= CanvaState.Disabled;
        }
        else if (! value)
        {
          state |= CanvaState.Disabled;
        }

        if (state != this.state)
        {
          this.state = state; Invalidate();
        }
      }
    }

    public bool Visible
    {
      get { return !Test(CanvaState.Hidden); }
      // Works like Enabled with the Hidden flag; VisibleChanged is raised only on a real change.
      set
      {
        CanvaState state = this.state;
        if (value && Test(CanvaState.Hidden))
        {
          state ^= CanvaState.Hidden;
        }
        else if (!value)
        {
          state |= CanvaState.Hidden;
        }

        if (state != this.state)
        {
          this.state = state; Invalidate();
          OnVisibleChanged(EventArgs.Empty);
        }
      }
    }
    
    public bool Checked
    {
      get { return Test(CanvaState.Checked); }
      // Sets or clears the same Checked flag that a mouse press sets and a mouse up clears.
      set
      {
        CanvaState state = this.state;
        if (!value && Test(CanvaState.Checked))
        {
          state ^= CanvaState.Checked;
        }
        else if (value)
        {
          state |= CanvaState.Checked;
        }

        if (state != this.state)
        {
          this.state = state; Invalidate();
          OnVisibleChanged(EventArgs.Empty);
        }
      }
    }

    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    [Browsable(false)]
    public Rectangle Bounds
    {
      get { return new Rectangle(location, size); }
      set { ChangeBounds(value.X, value.Y, value.Width, value.Height); }
    }

    public Point Location
    {
      get { return location; }
      // All geometry setters go through ChangeBounds, so PreviewBoundsChanged can veto each of
      // them.
      set { ChangeBounds(value.X, value.Y, Width, Height); }
    }

    public Size Size
    {
      get { return size; }
      set { ChangeBounds(X, Y, value.Width, value.Height); }
    }
    
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    [Browsable(false)]
    public int X
    {
      get { return location.X; }
      set { ChangeBounds(value, Y, Width, Height); }
    }

    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    [Browsable(false)]
    public int Y
    {
      get { return location.Y; }
      set { ChangeBounds(X, value, Width, Height); }
    }

    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    [Browsable(false)]
    public int Width
    {
      get { return size.Width; }
      set { ChangeBounds(X, Y, value, Height); }
    }

    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    [Browsable(false)]
    public int Height
    {
      get { return size.Height; }
      set { ChangeBounds(X, Y, Width, value); }
    }

    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    [Browsable(false)]
    public int Left { get { return X; } }

    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    [Browsable(false)]
    public int Right { get { return X + Width; } }

    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    [Browsable(false)]
    public int Top { get { return Y; } }

    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    [Browsable(false)]
    public int Bottom { get { return Y + Height; } }
    
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    [Browsable(false)]
    public CanvaStyle Style { get { return style; } set { style = value; } }
    
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    [Browsable(false)]
    public CanvaState State { get { return state; } set { state = value; } }
    
    public object Key { get { return key; } set { key = value; } }

    public object Tag { get { return tag; } set { tag = value; } }

    /// <summary>
    /// Text of tool tip.
    /// </summary>
    [Localizable(true)]
    public String ToolTipText { get { return toolTipText; } set { toolTipText = value; } }

    #endregion

    #region Public Automatic Properties

    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    [Browsable(false)]
    public Rectangle BoundsToOwner
    {
      get
      {
        Int32 x = 0, y = 0;
        for (Canva owner = this; owner != null; owner = owner.parent)
        {
          x += owner.X;
          y += owner.Y;
        }

        return new Rectangle(x, y, Width, Height);
      }
    }

    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    [Browsable(false)]
    public bool IsLayoutSuspended { get { return isLayoutSuspended; } set { isLayoutSuspended = value; } }

    #endregion

    #region Defaults

    private static Size DefaultSize { get { return new Size(60, 60); } }

    /// <summary>
    /// The designer serializes Size only when it differs from 60×60.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    private bool ShouldSerializeSize()
    {
      return size != DefaultSize;
    }

    /// <summary>
    /// Called through designer reflection to restore the default size; it sets the field directly
    /// and skips ChangeBounds.
    /// </summary>
    private void ResetSize()
    {
      size = DefaultSize;
    }

    private static Point DefaultLocation { get { return new Point(0, 0); } }

    /// <summary>
    /// The designer serializes Location only when it is not (0,0).
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    private bool ShouldSerializeLocation()
    {
      return ! Location.Equals(DefaultLocation);
    }

    private void ResetLocation()
    {
      location = DefaultLocation;
    }

    #endregion

    #region Protected Properties

    protected Canva Parent { get { return parent; } }
    

    #endregion

    #region Events

    public event EventHandler Load;

    public event PaintEventHandler Paint;

    public event MouseEventHandler MouseEnter;

    public event MouseEventHandler MouseLeave;

    public event MouseEventHandler MouseDown;

    public event MouseEventHandler MouseUp;

    public event MouseEventHandler MouseMove;

    public event MouseEventHandler MouseDoubleClick;

    public event EventHandler<PreviewBoundsChangedEventArgs> PreviewBoundsChanged;

    public event EventHandler<CanvaEventArgs> ChildAdded;

    public event EventHandler<CanvaEventArgs> ChildRemoved;
    
    public event EventHandler BoundsChanged;

    public event EventHandler VisibleChanged;

    public event EventHandler Dragged;

    #endregion

    #region Constructors and Destructor

    /// <summary>
    /// Starts with no styles, so no redraw on bounds or mouse changes and no drag support until
    /// Style is set.
    /// </summary>
    public Canva()
    {
      ownerPaintEvent = new PaintEventHandler(OwnerPaint);
      ownerMouseDownEvent = new MouseEventHandler(OwnerMouseDown);
      ownerMouseUpEvent = new MouseEventHandler(OwnerMouseUp);
      ownerMouseMoveEvent = new MouseEventHandler(OwnerMouseMove);
      ownerMouseLeaveEvent = new EventHandler(OwnerMouseLeave);
      ownerMouseDoubleClickEvent = new MouseEventHandler(OwnerMouseDoubleClick);
      ownerHandleCreatedEvent = new EventHandler(OwnerHandleCreated);
      ownerHandleDestroyedEvent = new EventHandler(OwnerHandleDestroyed);
      ownerQueryContinueDragEvent = new QueryContinueDragEventHandler(OwnerQueryContinueDrag);

      formDeactivateEvent = new EventHandler(FormDeactivate);

      children = new CanvaCollection(this);
      zorders = new List<Int32>();

      style = CanvaStyle.None;

      mouseOverIndex = -1;
      mouseDownIndex = -1;
    }

    /// <summary>
    /// Registering with the container lets the container's disposal dispose this canvas.
    /// </summary>
    public Canva(IContainer container) : this() { container.Add(this); }

    ~Canva() { Dispose(false); }

    /// <summary>
    /// On explicit disposal it detaches from the owner and the form and disposes every child
    /// recursively through the collection.
    /// </summary>
    protected override void Dispose(Boolean disposing)
    {
      base.Dispose(disposing);

      if (disposing)
      {
        UnmapOwnerEvents();

        if (form != null) form.Deactivate -= formDeactivateEvent;

        if (children != null) children.Dispose();
      }
    }

    #endregion

    #region Protected Methods

    /// <summary>
    /// The default layout pass only repaints the canvas's own area.
    /// </summary>
    protected virtual void PerformeLayout()
    {
      Invalidate();
    }

    protected virtual void UnmapOwnerEvents()
    {
      if (owner != null)
      {
        owner.Paint -= ownerPaintEvent;
        owner.MouseDown -= ownerMouseDownEvent;
        owner.MouseUp -= ownerMouseUpEvent;
        owner.MouseMove -= ownerMouseMoveEvent;
        owner.MouseLeave -= ownerMouseLeaveEvent;
        owner.MouseDoubleClick -= ownerMouseDoubleClickEvent;
        owner.HandleCreated -= ownerHandleCreatedEvent;
        owner.HandleDestroyed -= ownerHandleDestroyedEvent;
        owner.QueryContinueDrag -= ownerQueryContinueDragEvent;
      }
    }

    protected virtual void MapOwnerEvents()
    {
      if (owner != null)
      {
        owner.Paint += ownerPaintEvent;
        owner.MouseDown += ownerMouseDownEvent;
        owner.MouseUp += ownerMouseUpEvent;
        owner.MouseMove += ownerMouseMoveEvent;
        owner.MouseLeave += ownerMouseLeaveEvent;
        owner.MouseDoubleClick += ownerMouseDoubleClickEvent;
        owner.HandleCreated += ownerHandleCreatedEvent;
        owner.HandleDestroyed += ownerHandleDestroyedEvent;
        owner.QueryContinueDrag += ownerQueryContinueDragEvent;
      }
    }

    /// <summary>
    /// When the rectangle is unchanged nothing happens. Otherwise PreviewBoundsChanged may cancel
    /// the change. If it is kept, BoundsChanged fires, and with RedrawOnBoundsChanged the union of
    /// the old and new owner-space rectangles is invalidated. Example: moving from (0,0,10,10) to
    /// (5,5,10,10) invalidates (0,0,15,15).
    /// </summary>
    protected void ChangeBounds(Int32 x, Int32 y, Int32 width, Int32 height)
    {
      Point location = new Point(x, y);
      Size size = new Size(width, height);
      if (location != this.location || size != this.size)
      {
        // Captured before the fields change so that the area being vacated is repainted too.
        Rectangle oldBounds = BoundsToOwner;

        Rectangle newBounds = new Rectangle(location, size);
        PreviewBoundsChangedEventArgs pbceArgs = new PreviewBoundsChangedEventArgs(newBounds);
        OnPreviewBoundsChanged(pbceArgs);
        if (! pbceArgs.Cancel)
        {
          this.location = location;
          this.size = size;

          OnBoundsChanged(EventArgs.Empty);

          if (Test(CanvaStyle.RedrawOnBoundsChanged))
          {
            Rectangle newBoundsToOwner = BoundsToOwner;
            Invalidate(new Rectangle()
            {
              X = Math.Min(oldBounds.Left, newBoundsToOwner.Left),
              Y = Math.Min(oldBounds.Top, newBoundsToOwner.Top),
              Width = Math.Max(oldBounds.Right, newBoundsToOwner.Right) - Math.Min(oldBounds.Left, newBoundsToOwner.Left),
              Height = Math.Max(oldBounds.Bottom, newBoundsToOwner.Bottom) - Math.Min(oldBounds.Top, newBoundsToOwner.Top)
            });
          }
        }
      }
    }

    /// <summary>
    /// True only when every bit of the argument is set in Style.
    /// </summary>
    protected Boolean Test(CanvaStyle style) { return (style & this.Style) == style; }

    /// <summary>
    /// True only when every bit of the argument is set in State.
    /// </summary>
    protected Boolean Test(CanvaState state) { return (state & this.State) == state; }

    #endregion

    #region Public Methods

    /// <summary>
    /// Moves this node to the end of the parent's z-order list, which is painted last and
    /// hit-tested first. A root node without a parent is not affected.
    /// </summary>
    public void BringToFront()
    {
      if (parent != null)
      {
        parent.children.BringToFront(this);
        parent.Invalidate();
      }
    }

    public void SendToBack()
    {
      if (parent != null)
      {
        parent.children.SendToBack(this);
        parent.Invalidate();
      }
    }

    /// <summary>
    /// The point must be in owner-client coordinates.
    /// </summary>
    public Boolean Contains(Point pt)
    {
      return (BoundsToOwner.Contains(pt));
    }

    public Boolean IntersectsWith(Rectangle rect)
    {
      return (BoundsToOwner.IntersectsWith(rect));
    }

    public void Invalidate()
    {
      Invalidate(BoundsToOwner);
    }

    /// <summary>
    /// The rectangle is in owner coordinates and climbs the parent chain to the nearest node with
    /// an owner; with no owner anywhere the call does nothing.
    /// </summary>
    public void Invalidate(Rectangle clip)
    {
      if (owner != null) owner.Invalidate(clip);
      else if (parent != null) parent.Invalidate(clip);
    }

    public void SuspendLayout()
    {
      isLayoutSuspended = true;
    }

    public void ResumeLayout()
    {
      isLayoutSuspended = false; PerformeLayout();
    }

    #endregion

    #region Custom Raising of Events

    protected virtual void OnMouseDoubleClick(MouseEventArgs e) { if (MouseDoubleClick != null) MouseDoubleClick(this, e); }

    protected virtual void OnChildAdded(CanvaEventArgs e) { if (ChildAdded != null) ChildAdded(this, e); }

    protected virtual void OnChildRemoved(CanvaEventArgs e) { if (ChildRemoved != null) ChildRemoved(this, e); }

    protected virtual void OnLoad(EventArgs e) { if (Load != null) Load(this, e); }

    protected virtual void OnMouseUp(MouseEventArgs e) { if (MouseUp != null) MouseUp(this, e); }

    protected virtual void OnMouseDown(MouseEventArgs e) { if (MouseDown != null) MouseDown(this, e); }

    protected virtual void OnMouseMove(MouseEventArgs e) { if (MouseMove != null) MouseMove(this, e); }

    protected virtual void OnMouseLeave(MouseEventArgs e) { if (MouseLeave != null) MouseLeave(this, e); }

    protected virtual void OnMouseEnter(MouseEventArgs e) { if (MouseEnter != null) MouseEnter(this, e); }

    protected virtual void OnVisibleChanged(EventArgs e) { if (VisibleChanged != null) VisibleChanged(this, e); }

    protected virtual void OnPaint(PaintEventArgs e) { if (Paint != null) Paint(this, e); }

    protected virtual void OnPreviewBoundsChanged(PreviewBoundsChangedEventArgs e)
    {
      if (PreviewBoundsChanged != null) PreviewBoundsChanged(this, e);
    }

    protected virtual void OnBoundsChanged(EventArgs e) { if (BoundsChanged != null) BoundsChanged(this, e); }

    protected virtual void OnDragged(EventArgs e) { if (Dragged != null) Dragged(this, e); }
    #endregion

    #region Private Methods

    private void Initialize(Control owner)
    {
      // Unhooking reads the old owner field, so it must come before the field is replaced.
      UnmapOwnerEvents();

      this.owner = owner;

      MapOwnerEvents();
    }

    /// <summary>
    /// Skips hidden nodes and nodes outside the damaged area, together with all their children. It
    /// clips drawing to this node's owner-space rectangle intersected with its parent's. It
    /// translates the Graphics so that Paint handlers draw from (0,0) in local coordinates. Then it
    /// restores the clip and transform and paints the children in z-order, so later children are
    /// drawn on top.
    /// </summary>
    private void InvokePaint(PaintEventArgs e)
    {
      if (Visible && IntersectsWith(e.ClipRectangle))
      {
        Region lastClip = e.Graphics.Clip;

        Rectangle clipMe = BoundsToOwner;
        Rectangle clip = clipMe;
        if (parent != null)
        {
          Rectangle clipParent = this.Parent.BoundsToOwner;
          clip = Rectangle.Intersect(clipMe, clipParent);
        }
        else clip = clipMe;

        if (clip != Rectangle.Empty)
        {
          // Setting Graphics.Clip takes a copy of the region, so the region can be disposed right
          // away.
          using (Region region = new Region(clip)) e.Graphics.Clip = region;
          e.Graphics.TranslateTransform(clipMe.X, clipMe.Y);
          OnPaint(e);
          e.Graphics.ResetTransform();
          e.Graphics.Clip = lastClip;
        }
        lastClip.Dispose();

        // Children get the same PaintEventArgs after the transform has been reset and compute
        // their own offsets from BoundsToOwner.
        for (Int32 i = 0; i < children.Count; i++) children[i, true].InvokePaint(e);
      }
    }

    private void InvokeLoad(EventArgs e)
    {
      OnLoad(e);

      for (Int32 i = 0; i < children.Count; i++) children[i].InvokeLoad(e);
    }


    /// <summary>
    /// Returns true when this node claims the move. A pressed node keeps every move, wherever the
    /// cursor is, and raises Dragged once when a requested drag leaves the box. Otherwise the
    /// children are tried from the top of the z-order down. The first that claims the move becomes
    /// the hovered child, and the previously hovered one gets a leave. Then this node enters or
    /// leaves its own hover state by hit-testing.
    /// </summary>
    private Boolean InvokeMouseMove(MouseEventArgs e)
    {
      if (Test(CanvaState.Checked))
      {
        OnMouseMove(e);
        if (Test(CanvaState.Highligted) && dragRequest && ! dragRequestSecurityBox.Contains(e.Location))
        {
          dragRequest = false;
          OnDragged(new EventArgs());
        }
        return true;
      }
      else
      {
        for (Int32 i = children.Count - 1; i >= 0; i--)
        {
          if (children[i, true].InvokeMouseMove(e))
          {
            if (i == mouseOverIndex) break;
            else
            {
              if (mouseOverIndex >= 0 && mouseOverIndex < children.Count) children[mouseOverIndex, true].InvokeMouseLeave(e);
              mouseOverIndex = i;
              break;
            }
          }
        }

        if (Visible && Contains(e.Location))
        {
          if (!Test(CanvaState.Highligted)) InvokeMouseEnter(e);

          OnMouseMove(e);
          return true;
        }
        else
        {
          if (Test(CanvaState.Highligted)) InvokeMouseLeave(e);

          return false;
        }
      }
    }

    /// <summary>
    /// Recurses into the hovered child first, so a whole hovered branch loses its highlight.
    /// MouseLeave fires only when this node really was highlighted.
    /// </summary>
    private void InvokeMouseLeave(MouseEventArgs e)
    {
      if (mouseOverIndex >= 0 && mouseOverIndex < children.Count)
        children[mouseOverIndex, true].InvokeMouseLeave(e);

      mouseOverIndex = -1;

      CanvaState stateBackup = state;

      if (Test(CanvaState.Highligted)) state ^= CanvaState.Highligted;

      if (stateBackup != state)
      {
        if (Test(CanvaStyle.RedrawOnMouseEvents)) Invalidate();

        OnMouseLeave(e);
      }
    }

    private void InvokeMouseEnter(MouseEventArgs e)
    {
      state |= CanvaState.Highligted;
      if (Test(CanvaStyle.RedrawOnMouseEvents)) Invalidate();
      OnMouseEnter(e);
    }

    /// <summary>
    /// Disabled nodes swallow nothing and hide their children. The topmost child under the point
    /// wins, and this node gets the event only if no child took it.
    /// </summary>
    private Boolean InvokeMouseDoubleClick(MouseEventArgs e)
    {
      if (!Enabled) return false;

      for (Int32 i = children.Count - 1; i >= 0; i--)
        if (children[i, true].InvokeMouseDoubleClick(e)) return true;

      if (Visible && Contains(e.Location))
      {
        OnMouseDoubleClick(e);
        return true;
      }
      else return false;
    }

    /// <summary>
    /// The topmost enabled child that accepts the press stops the search. In that case this node
    /// stays unpressed and only remembers which child took it. Otherwise a hit here sets Checked,
    /// and a left press on a DragRequestable node arms the drag box.
    /// </summary>
    private Boolean InvokeMouseDown(MouseEventArgs e)
    {
      if (Enabled)
      {
        for (Int32 i = children.Count - 1; i >= 0; i--)
        {
          if (children[i, true].InvokeMouseDown(e))
          {
            mouseDownIndex = i;
            return true;
          }
        }

        if (Visible && Contains(e.Location))
        {
          state |= CanvaState.Checked;

          if (e.Button == MouseButtons.Left && Test(CanvaStyle.DragRequestable))
          {
            dragRequest = true;
            Size dragSize = SystemInformation.DragSize;
            dragRequestSecurityBox = new Rectangle(new Point(
              e.X - dragSize.Width / 2, e.Y - dragSize.Height / 2), dragSize);
          }

          if (Test(CanvaStyle.RedrawOnMouseEvents)) Invalidate();

          OnMouseDown(e);
          return true;
        }
      }

      return false;
    }

    /// <summary>
    /// Every child is told about the release, whether or not it was pressed. The pressed child is
    /// then called a second time, but its Checked flag is already cleared, so it raises MouseUp
    /// once. This node raises MouseUp only if it was itself pressed, and it also disarms any
    /// pending drag.
    /// </summary>
    private void InvokeMouseUp(MouseEventArgs e)
    {
      for (Int32 i = children.Count - 1; i >= 0; i--)
        children[i, true].InvokeMouseUp(e);

      if (mouseDownIndex >= 0 && mouseDownIndex < children.Count) children[mouseDownIndex, true].InvokeMouseUp(e);
      mouseDownIndex = -1;

      CanvaState oldState = state;

      if (Test(CanvaState.Checked)) state ^= CanvaState.Checked;
      if (oldState != state)
      {
        dragRequest = false;
        dragRequestSecurityBox = Rectangle.Empty;

        if (Test(CanvaStyle.RedrawOnMouseEvents)) Invalidate();

        OnMouseUp(e);
      }
    }

    private void InvokeOnChildAdded(CanvaEventArgs e)
    {
      Int32 index = children.IndexOf(e.Canva);

      OnChildAdded(e);
    }

    private void InvokeOnChildRemoved(CanvaEventArgs e) { OnChildRemoved(e); }

    /// <summary>
    /// Only nodes whose owner handle was created hold a form, so the search climbs the parent chain
    /// to the first one that does; it returns null if none is found.
    /// </summary>
    private static Form FindForm(Canva canva)
    {
      if (canva.form != null) return canva.form;
      else
      {
        if (canva.parent != null) return FindForm(canva.parent);
        else return null;
      }
    }

    public Form FindForm() { return FindForm(this); }

    /// <summary>
    /// Deactivate carries no mouse data, so an event is built from the current cursor position
    /// converted to owner-client coordinates before pressed and hover states are cleared.
    /// </summary>
    private void FormDeactivate(Object sender, EventArgs e)
    {
      Point cursor;
      NativeMethods.GetCursorPos(out cursor);
      Point clientPoint = Owner.PointToClient(new Point(cursor.X, cursor.Y));
      MouseEventArgs ownerMouseEventArgs = new MouseEventArgs(MouseButtons.None, 0, clientPoint.X, clientPoint.Y, 0);

      InvokeFormDeactivate(ownerMouseEventArgs);
    }

    /// <summary>
    /// Clears Checked and hover on every descendant first, then on this node, so no element stays
    /// pressed or highlighted after the form loses focus.
    /// </summary>
    private void InvokeFormDeactivate(MouseEventArgs e)
    {
      int i = 0;
      for (; i < children.Count; i++) children[i].InvokeFormDeactivate(e);
      
      CanvaState oldState = this.state;

      if (Test(CanvaState.Checked)) state ^= CanvaState.Checked;
      InvokeMouseLeave(e);
      
      if (state != oldState)
        if (Test(CanvaStyle.RedrawOnMouseEvents)) Invalidate();
    }
    

    /// <summary>
    /// Returns the nearest node, starting with this one, that has an owner control, or null.
    /// </summary>
    private static Control FindFirstOwner(Canva canva)
    {
      if (canva.Owner != null) return canva.Owner;
      else
      {
        if (canva.parent != null) return FindFirstOwner(canva.parent);
        else return null;
      }
    }

    public Control FindFirstOwner() { return FindFirstOwner(this); }

    protected virtual void OnOwnerChanged(PropertyChangedEventArgs eventArgs) { }

    #endregion

    #region Owner Events

    /// <summary>
    /// When a drag-and-drop operation ends or is cancelled, a synthetic mouse up at the current
    /// cursor position clears the pressed state begun by the mouse down.
    /// </summary>
    private void OwnerQueryContinueDrag(Object sender, QueryContinueDragEventArgs e)
    {
      if (e.Action != DragAction.Continue)
      {
        Point clientCursor = owner.PointToClient(Control.MousePosition);
        MouseEventArgs appEvent = new MouseEventArgs(MouseButtons.None, 0, clientCursor.X, clientCursor.Y, 0);
        InvokeMouseUp(appEvent);
      }
    }

    /// <summary>
    /// Load is raised once the owner has a window handle, on this node first and then on each
    /// descendant in insertion order.
    /// </summary>
    private void OwnerHandleCreated(Object sender, EventArgs e)
    {
      form = owner.FindForm();
      if (form != null) form.Deactivate += formDeactivateEvent;
      InvokeLoad(e);
    }

    private void OwnerHandleDestroyed(Object sender, EventArgs e)
    {
      // The form is checked for disposal because the owner's handle can be destroyed while its
      // form is being disposed.
      if (form != null &&  !form.IsDisposed) form.Deactivate -= formDeactivateEvent;
    }

    private void OwnerPaint(Object sender, PaintEventArgs e) { InvokePaint(e); }

    private void OwnerMouseDown(Object sender, MouseEventArgs e) { InvokeMouseDown(e); }

    private void OwnerMouseUp(Object sender, MouseEventArgs e) { InvokeMouseUp(e); }

    private void OwnerMouseMove(Object sender, MouseEventArgs e) { InvokeMouseMove(e); }

    private void OwnerMouseDoubleClick(Object sender, MouseEventArgs e) { InvokeMouseDoubleClick(e); }

    /// <summary>
    /// Control.MouseLeave has no coordinates, so the cursor position is read and converted to
    /// owner-client space before the hover state is cleared down the tree.
    /// </summary>
    private void OwnerMouseLeave(Object sender, EventArgs e)
    {
      Point cursor;
      NativeMethods.GetCursorPos(out cursor);
      Point clientPoint = Owner.PointToClient(new Point(cursor.X, cursor.Y));
      MouseEventArgs ownerMouseEventArgs = new MouseEventArgs(MouseButtons.None, 0, clientPoint.X, clientPoint.Y, 0);
      
      InvokeMouseLeave(ownerMouseEventArgs);
    }
    #endregion
    
    #region Log

    /// <summary>
    /// Calls to this method are removed at compile time unless LOG_CANVA_DISPOSING is defined.
    /// </summary>
    [Conditional("LOG_CANVA_DISPOSING")]
    private void CreateDisposingTreeLog()
    {
      CanvaCollection children = this.children;
    }

    /// <summary>
    /// Builds a prefix by recursing up the parent chain, adding "-" before and a space after each
    /// ancestor level. At a root, the header uses this instance's owner name, not the name of the
    /// canva passed in.
    /// </summary>
    private String GetDisposingTreeTabulated(Canva canva)
    {
      StringBuilder builder = new StringBuilder();
      if (canva.parent != null)
      {
        builder.Append("-");
        builder.Append(GetDisposingTreeTabulated(canva.parent));
        builder.Append(" ");
      }
      else if (owner != null)
      {
        builder.AppendLine();
        builder.AppendLine("== From " + owner.Name + " ==");
      }

      return builder.ToString();
    }

    #endregion


    #region Sub Classes

    /// <summary>
    /// Holds a node's children in two lists with the same members: canvas keeps insertion order,
    /// used by the plain indexer, IndexOf and key lookup, and canvasByZOrder keeps drawing order,
    /// used by painting and mouse hit-testing. Each mutation updates both lists.
    /// </summary>
    public class CanvaCollection : ICollection<Canva>, IDisposable, System.Collections.ICollection
    {
      private class CanvaEnumerator : IEnumerator<Canva>
      {
        CanvaCollection collection;
        Int32 index = -1;

        /// <summary>
        /// Takes the collection lock for the enumerator's whole lifetime. Add, Remove and the
        /// z-order methods on other threads block until Dispose releases it, which foreach does at
        /// the end of the loop.
        /// </summary>
        internal CanvaEnumerator(CanvaCollection collection)
        {
          this.collection = collection;
          index = -1;
          Monitor.Enter(this.collection.SyncRoot);
        }

        #region IEnumerator<Canva> Members

        public void Dispose()
        {
          Monitor.Exit(collection.SyncRoot);
        }

        /// <summary>
        /// Enumeration follows insertion order, not z-order.
        /// </summary>
        public Canva Current { get { return collection[index, false]; } }

        object IEnumerator.Current { get { return Current; } }


        #endregion

        #region IEnumerator Members

        public bool MoveNext()
        {
          if (index < collection.Count - 1)
          {
            index++;
            return true;
          }
          else return false;
        }

        public void Reset()
        {
          index = -1;
        }

        #endregion
      }
      #region Protecteds

      private Canva owner;

      private List<Canva> canvas;
      private List<Canva> canvasByZOrder;

      private object syncObj = new object();

      #endregion

      #region Properties
      
      #region ICollection Members

      public bool IsReadOnly { get { return false; } }

      public Int32 Count { get { return canvas.Count; } }

      /// <summary>
      /// Out-of-range indexes return null instead of throwing; byZorder chooses between drawing
      /// order and insertion order.
      /// </summary>
      public Canva this[Int32 index, Boolean byZorder]
      {
        get
        {
          if (index >= 0 && index < Count)
          {
            if (byZorder) return canvasByZOrder[index];
            else return canvas[index];
          }
          else return null;
        }
      }

      public Canva this[Int32 index]
      {
        get
        {
          return this[index, false];
        }
      }

      public Canva LastChild
      {
        get { if (Count > 0) return this[Count - 1, false]; else return null; }
      }

      public Canva FirstChild
      {
        get { if (Count > 0) return this[0, false]; else return null; }
      }

      public bool IsSynchronized { get { return true; } }

      public object SyncRoot
      {
        get { return syncObj; }
      }


      #endregion

      #endregion

      #region Constructors

      /// <summary>
      /// Owner is the parent Canva whose children these are; it is assigned as each added item's
      /// parent.
      /// </summary>
      public CanvaCollection(Canva owner)
      {
        this.owner = owner;
        canvas = new List<Canva>();
        canvasByZOrder = new List<Canva>();
      }

      #endregion

      #region Public Methods

      /// <summary>
      /// Returns -1 for items that are not children; index 0 is the bottom of the stack.
      /// </summary>
      public Int32 ZOrderOf(Canva item)
      {
        return canvasByZOrder.IndexOf(item);
      }

      internal void BringToFront(Canva canva)
      {
        lock (syncObj)
        {
          if (canvasByZOrder.Contains(canva))
          {
            canvasByZOrder.Remove(canva);
            canvasByZOrder.Add(canva);
          }
        }
      }

      internal void SendToBack(Canva canva)
      {
        lock (syncObj)
        {
          if (canvasByZOrder.Contains(canva))
          {
            canvasByZOrder.Remove(canva);
            canvasByZOrder.Insert(0, canva);
          }
        }
      }

      #endregion

      #region ICollection Members

      public void Add(Canva item)
      {
        // The parent link is set before the item is stored, so ChildAdded handlers already see a
        // complete relationship.
        item.parent = owner;

        lock (syncObj)
        {
        canvas.Add(item);
        canvasByZOrder.Add(item);

        owner.InvokeOnChildAdded(new CanvaEventArgs(item));

        }
      }

      public void Insert(Int32 index, Canva item)
      {
        item.parent = owner;

        lock (syncObj)
        {
        canvas.Insert(index, item);
        // The same index is used in the z-order list, so an inserted child lands at that depth in
        // the drawing order, not on top.
        canvasByZOrder.Insert(index, item);

        owner.InvokeOnChildAdded(new CanvaEventArgs(item));

        }
      }

      /// <summary>
      /// Removal from both lists and the ChildRemoved event happen under the lock; the event fires
      /// only when the item was present. The removed item's parent link is left unchanged.
      /// </summary>
      public Boolean Remove(Canva item)
      {
        lock (syncObj)
        {
        Boolean removed = canvas.Remove(item);

        canvasByZOrder.Remove(item);

        if (removed) owner.InvokeOnChildRemoved(new CanvaEventArgs(item));

        return removed;
        }
      }

      public void RemoveAt(Int32 index)
      {
        lock (syncObj)
        {
        // An invalid index throws from the underlying list.
        Canva itemToRemove = canvas[index];
        Boolean removed = canvas.Remove(itemToRemove);
        
        canvasByZOrder.Remove(itemToRemove);

        if (removed) owner.InvokeOnChildRemoved(new CanvaEventArgs(itemToRemove));
      
        }
      }

      public void RemoveRange(Int32 index, Int32 count)
      {
        lock (syncObj)
        {
        // The items are copied out first because removing them one by one shifts the remaining
        // indexes.
        Canva[] itemsToRemove = new Canva[count];
        
        canvas.CopyTo(index, itemsToRemove, 0, count);

        for (Int32 i = 0; i < itemsToRemove.Length; i++)
        {
          Boolean removed = canvas.Remove(itemsToRemove[i]);
          canvasByZOrder.Remove(itemsToRemove[i]);

          if (removed) owner.InvokeOnChildRemoved(new CanvaEventArgs(itemsToRemove[i]));
        }

        }
      }

      public Int32 IndexOf(Canva item)
      {
        return canvas.IndexOf(item);
      }

      /// <summary>
      /// Compares with key.Equals, so key must not be null; returns the insertion-order index of
      /// the first match, or -1.
      /// </summary>
      public Int32 GetIndexOfKey(Object key)
      {
        for (Int32 i = 0; i < canvas.Count; i++) if (key.Equals(canvas[i].key)) return i;
        return -1;
      }

      public Canva GetChildAt(Point p)
      {
        return GetChildAt(p, -1);
      }

      /// <summary>
      /// Searches the last-added children first and prefers the deepest match over its container.
      /// The point is in owner coordinates. A negative depth recurses without limit, and zero tests
      /// only direct children.
      /// </summary>
      public Canva GetChildAt(Point p, Int32 depth)
      {
        for (Int32 i = canvas.Count - 1; i >= 0; i--)
        {
          if (depth != 0)
          {
            if (depth > 0) depth--;

            Canva canva = canvas[i].children.GetChildAt(p, depth);
            if (canva != null) return canva;
          }

          if (canvas[i].Contains(p)) return canvas[i];
        }
        return null;
      }

      /// <summary>
      /// Empties both lists without locking, without raising ChildRemoved and without disposing the
      /// children.
      /// </summary>
      public void Clear()
      {
        canvas.Clear();
        canvasByZOrder.Clear();
      }

      public bool Contains(Canva item)
      {
        return canvas.Contains(item);
      }

      public void CopyTo(Canva[] array, int arrayIndex)
      {
        lock (syncObj)
          canvas.CopyTo(array, arrayIndex);
      }

      #endregion

      #region IEnumerable<Canva> Members

      public IEnumerator<Canva> GetEnumerator()
      {
        return new CanvaEnumerator(this);
      }

      #endregion

      #region IEnumerable Members

      System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
      {
        return GetEnumerator();
      }

      #endregion

      #region IDisposable Members

      public void Dispose() { Dispose(true); GC.SuppressFinalize(this); }

      /// <summary>
      /// Disposes each child canvas, which in turn disposes its own children, so the whole subtree
      /// is released.
      /// </summary>
      private void Dispose(Boolean disposing)
      {
        if (disposing) foreach (Canva canva in canvas) canva.Dispose();
      }

      #endregion

      #region ICollection Members


      void System.Collections.ICollection.CopyTo(Array array, int index)
      {
        // Only Canva arrays are accepted; any other array type throws ArgumentException.
        if ( ! (array is Canva[])) throw new System.ArgumentException("array");

        CopyTo((Canva[])array, index);
      }

      #endregion
    }
    #endregion
  }
}

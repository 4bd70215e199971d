/*
 * Holds the shared look of list items (size, margin, padding, back color and animation mode) as an
 * object the Windows Forms designer can expand and edit in place. Every property setter raises
 * PropertyChanged so an owner can react to edits. Each ShouldSerialize/Reset pair tells the
 * designer when a value differs from its default and how to restore it.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;

namespace Ixdario.Windows.Forms
{
	[TypeConverter(typeof(ExpandableObjectConverter))]
	[DefaultProperty("AnimationMode")]
	[RefreshProperties(RefreshProperties.Repaint)]
	public class CompositeListViewItemTemplate
	{
		#region members

		AnimationMode animationMode;

		Size size;
		Padding margin;
		Padding padding;
		Color backColor;

		#endregion

		#region properties

		public Size Size { get { return size; } set { size = value; OnPropertyChanged(new PropertyChangedEventArgs("Size")); } }
		/// <summary>
		/// The designer finds ShouldSerializeSize and ResetSize by name: Size is written to
		/// generated code only when it differs from 40x30, and resetting restores that size.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		bool ShouldSerializeSize() { return !Size.Equals(DefaultSize); }
		void ResetSize() { Size = DefaultSize; }
		static Size DefaultSize { get { return new Size(40, 30); } }

		public Padding Margin { get { return margin; } set { margin = value; OnPropertyChanged(new PropertyChangedEventArgs("Margin")); } }
		[EditorBrowsable(EditorBrowsableState.Never)]
		bool ShouldSerializeMargin() { return !Margin.Equals(DefaultMargin); }
		void ResetMargin() { Margin = DefaultMargin; }
		static Padding DefaultMargin { get { return new Padding(1); } }

		public Padding Padding { get { return padding; } set { padding = value; OnPropertyChanged(new PropertyChangedEventArgs("Padding")); } }
		[EditorBrowsable(EditorBrowsableState.Never)]
		bool ShouldSerializePadding() { return !Padding.Equals(DefaultPadding); }
		void ResetPadding() { Padding = DefaultPadding; }
		static Padding DefaultPadding { get { return new Padding(0); } }

		public Color BackColor { get { return backColor; } set { backColor = value; OnPropertyChanged(new PropertyChangedEventArgs("BackColor")); } }
		[EditorBrowsable(EditorBrowsableState.Never)]
		bool ShouldSerializeBackColor() { return !BackColor.Equals(DefaultBackColor); }
		void ResetBackColor() { BackColor = DefaultBackColor; }
		static Color DefaultBackColor { get { return Color.White; } }

		[DefaultValue(AnimationMode.Off)]
		public AnimationMode Animation { get { return animationMode; } set { animationMode = value; OnPropertyChanged(new PropertyChangedEventArgs("Animation")); } }

		#endregion

		#region constructors

		/// <summary>
		/// Going through the Reset methods raises PropertyChanged once per property. The second
		/// constructor writes the fields directly and raises nothing. Animation is not set here and
		/// keeps the enum's default value.
		/// </summary>
		public CompositeListViewItemTemplate()
		{
			ResetBackColor();
			ResetMargin();
			ResetPadding();
			ResetSize();
		}
		public CompositeListViewItemTemplate(Size size, Padding margin, Padding padding, Color backColor, AnimationMode animationMode)
		{
			this.size = size;
			this.margin = margin;
			this.padding = padding;
			this.backColor = backColor;
			this.animationMode = animationMode;
		}

		#endregion

		#region methods

		public override string ToString()
		{
			return string.Format("AnimationMode:{0}; Size:{1}; BackColor:{2}",
				Animation, Size, BackColor);
		}

		#endregion

		#region events

		/// <summary>
		/// Starting with an empty delegate keeps the event non-null, so OnPropertyChanged can
		/// invoke it without a check.
		/// </summary>
		public event EventHandler<PropertyChangedEventArgs> PropertyChanged = delegate { };

		void OnPropertyChanged(PropertyChangedEventArgs e)
		{
			PropertyChanged(this, e);
		}

		#endregion
	}
}

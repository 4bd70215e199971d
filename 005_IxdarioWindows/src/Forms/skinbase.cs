using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;

namespace Ixdario.Windows.Forms {
    /// <summary>
    /// Defines the <see cref="System.ComponentModel.Component"/>-key of a skin.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false)]
    public class SkinAttribute : Attribute
    {
        private readonly String key;

        /// <summary>
        /// Gets the key of the skin to use.
        /// </summary>
        /// <value>The key of the skin.</value>
        public String Key { get { return this.key; } }


        /// <summary>
        /// Initializes a new instance of the <see cref="SkinAttribute"/> class.
        /// </summary>
        /// <param name="key">The key to use.</param>
        public SkinAttribute(String key)
        {
            this.key = key;
        }
    }


    /// <summary>
    /// Provides a mechanism for using  <see cref="Component"/>s to draw skins on components.
    /// </summary>
    public abstract class SkinBase :
        Component,
        ICloneable
    {
        #region Constructors


        #endregion

        #region Events


        #endregion

        #region Static Fields

        /// <summary>
        /// Contains the registered skin prototypes.
        /// </summary>
        private static readonly Dictionary<SkinKey, SkinBase> Prototypes =
            new Dictionary<SkinKey, SkinBase>();

        #endregion

        #region Instance Fields


        #endregion

        #region Properties


        #endregion

        protected abstract void SetControl(ISkinnable control);

        #region Static Methods

        /// <summary>
        /// Register a skin for the specified type and key.
        /// <example>
        ///   // register the skin with it's class
        ///   <c>MySkin.Register(typeof(Object), new MySkin());</c> 
        ///   // register skin with key "MySkin"
        ///   <c>MySkin.Register(null, "MySkin", new MySkin());</c>
        ///   // register skin with key "MySkin" and type "Object"
        ///   <c>MySkin.Register(typeof(Object), "MySkin", new MySkin());</c>
        /// </example>
        /// </summary>
        /// <param name="type">The type of the skin.</param>
        /// <param name="skin">The skin instance.</param>
        public static void Register(Type type, SkinBase skin)
        {
            Register(type, null, skin);
        }

        public static void Register(Type type, String key, SkinBase skin)
        {
            SkinKey skinKey = new SkinKey(type, key);
            Prototypes.Add(skinKey, skin);
        }

        /// <summary>
        /// Gets the skin assigned to the specified <see cref="ISkinnable"/>
        /// instance.
        /// </summary>
        public static SkinBase Get(ISkinnable control)
        {
            return Get(control, null);
        }

        /// <summary>
        /// Gets the <see cref="SkinBase"/> directly by key and <see cref="ISkinnable"/> type.
        /// </summary>
        /// <param name="control">The control.</param>
        /// <param name="key">The key.</param>
        public static SkinBase Get(ISkinnable control, String key)
        {
            Type type = control.GetType();

            do
            {
                SkinKey skinKey = new SkinKey(type, key);
                if (Prototypes.ContainsKey(skinKey))
                {
                    SkinBase skin = Prototypes[skinKey].Clone();
                    skin.SetControl(control);
                    return skin;
                }

                // If there is no skin available, try the base type, up to Object, and last the
                // skins registered with no type.
                if (type == null) break;
                type = type.BaseType;

            } while (true);

            // no skin found, return null
            return null;
        }

        #endregion

        #region Protected Methods

        #endregion

        #region Public Methods
        /// <summary>
        /// Implements <see cref="System.ICloneable"/>
        /// by calling <see cref="SkinBase.Clone"/>.
        /// </summary>
        /// <returns>A copy of <c>this</c>.</returns>
        object ICloneable.Clone()
        {
            return this.Clone();
        }

        /// <summary>
        /// Returns a new instance of this skin's type.
        /// </summary>
        /// <returns>A new instance of the type of <c>this</c>.</returns>
        protected virtual SkinBase Clone()
        {
            return (SkinBase)Activator.CreateInstance(this.GetType());
        }
        #endregion

        #region Internal Classes



        public class SkinKey : IEquatable<SkinKey>
        {
            private readonly Type type;
            private readonly String key;
            /// <summary>
            /// Gets the type.
            /// </summary>
            /// <value>The type.</value>
            public Type Type { get { return this.type; } }

            /// <summary>
            /// Gets the skin key.
            /// </summary>
            /// <value>The skin key.</value>
            public String Key { get { return this.key; } }


            public SkinKey(Type type, String key)
            {
                this.type = type;
                this.key = key;
            }


            public bool Equals(SkinKey other)
            {
                if (other == null) return false;

                return other.Type == this.Type && 0 == String.Compare(other.key, this.key, StringComparison.InvariantCultureIgnoreCase);
            }

            public override int GetHashCode()
            {
                Int32 hash = 0;

                if (type != null)
                    hash = type.GetHashCode();

                if (key != null)
                    hash ^= StringComparer.InvariantCultureIgnoreCase.GetHashCode(key);

                return hash;
            }

            public override bool Equals(object obj)
            {
                if (obj == null) return false;
                return obj is SkinKey && this.Equals((SkinKey)obj);
            }
        }

        #endregion

    }

    /// <summary>
    /// Represents a skin that can be applied to a <see cref="ISkinnable"/> and provides events to simplify skinning.
    /// </summary>
    /// <typeparam name="T">The type of skinnable to apply to</typeparam>
    public abstract class SkinBase<T> : SkinBase
        where T : ISkinnable
    {
        #region Static Methods

        #endregion

        #region Instance Fields

        private T skinnable;

        #endregion

        #region Properties

        /// <summary>
        /// Gets the current <see cref="ISkinnable"/>.
        /// <remark><c>null</c> if no <see cref="ISkinnable"/> is applied.</remark>
        /// </summary>
        /// <value>The <see cref="ISkinnable"/>.</value>
        protected T Control { get { return this.skinnable; } }

        #endregion

        #region Constructors
        protected SkinBase() : base() { }

        protected SkinBase(System.ComponentModel.IContainer container)
        {
            container.Add(this);
        }

        #endregion

        protected override void SetControl(ISkinnable control)
        {
            this.skinnable = (T)control;

            this.skinnable.Paint += this.OnControlPaint;
            this.skinnable.Resize += this.OnControlResize;
            this.skinnable.Layout += this.OnControlLayout;
            this.skinnable.PaintBackground += this.OnControlPaintBackground;
            this.skinnable.TextChanged += this.OnTextChanged;
        }

        protected virtual void OnTextChanged(object sender, EventArgs e)
        {
            // do nothing
        }

        protected virtual void OnControlPaintBackground(object sender, PaintEventArgs e)
        {
            // do nothing
        }

        protected virtual void OnControlLayout(object sender, LayoutEventArgs e)
        {
            // do nothing
        }

        protected virtual void OnControlResize(object sender, EventArgs e)
        {
            // do nothing
        }

        protected virtual void OnControlPaint(object sender, PaintEventArgs e)
        {
            // do nothing
        }
    }
}

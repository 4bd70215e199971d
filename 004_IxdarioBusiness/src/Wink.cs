/*
 * A wink content object whose Category is kept as a string in the shared Properties bag under
 * "Category", not in its own field.
 */
using System.Xml.Serialization;

namespace Ixdario.Business
{
  [XmlType("Wink")]
  public class Wink : Composite
  {
    [XmlIgnore]
    public int Category
    {
      get { return Properties.GetInt32("Category", 1); }
      set { Properties["Category"] = value.ToString(); }
    }

    #region Constructors
    public Wink()
      : base(ObjectType.Wink)
    { }
    #endregion
  }
}

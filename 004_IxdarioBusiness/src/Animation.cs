/*
 * Composite marker for animations, serialized under the Animation XML type name.
 */
using System.Xml.Serialization;

namespace Ixdario.Business
{
	[XmlType("Animation")]
	public class Animation : Composite
	{
		public Animation()
			: base(ObjectType.Animation)
		{
		}
	}
}

/*
 * Composite marker for plugin information, built with the PluginInfo object type.
 */
namespace Ixdario.Business
{
	public class PluginInfo : Composite
	{
		public PluginInfo()
			: base(ObjectType.PluginInfo)
		{
		}
	}
}

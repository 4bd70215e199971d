/*
 * Transaction context sent with requests: id, referer, version, operating system, app instance id
 * and properties; the chained constructors start from the parameterless one.
 */
using System;

namespace Ixdario.Business.Services.Methods
{
	public class Tx
	{
		public Nullable<Guid> Uid;
		public string Referer;
		public string Version;
		public string OperatingSystem;
		public Guid AppInstanceUid;
		public PropertyList Properties;

		/// <summary>
		/// This constructor does not chain to the parameterless one, so passing null leaves
		/// Properties null.
		/// </summary>
		public Tx(PropertyList properties)
		{
			if (properties != null)
				Properties = properties;
		}

		public Tx()
		{
			Properties = new PropertyList();
			AppInstanceUid = Guid.Empty;
		}

		public Tx(Nullable<Guid> uid)
			: this()
		{
			Uid = uid;
		}

		public Tx(string referer)
			: this()
		{
			Referer = referer;
		}

		public Tx(Nullable<Guid> uid, string referer)
			: this()
		{
			Uid = uid;
			Referer = referer;
		}
	}
}

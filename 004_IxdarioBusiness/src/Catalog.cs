/*
 * Holds the add-on catalog settings: a composite whose CatalogData carries page address templates,
 * a refresh interval, update details and upload thresholds. Merge takes another catalog's data
 * whole, and NeedUpdate compares the running program's version with the advertised one.
 */
using System;
using System.ComponentModel;
using System.Xml.Serialization;

namespace Ixdario.Business
{
	public class Catalog : Composite
	{
		[XmlElement()]
		public CatalogData Data;

		public Catalog()
			: base(ObjectType.Catalog)
		{
			this.Data = new CatalogData();
		}

		#region Composite Members

		/// <summary>
		/// Runs the base merge first, then replaces Data whole with the other catalog's data; a
		/// null or non-Catalog source, or one with null Data, keeps the current data.
		/// </summary>
		public override void Merge(Composite composite)
		{
			base.Merge(composite);
			Catalog c = composite as Catalog;

			if (c != null && c.Data != null)
				this.Data = c.Data;
		}

		#endregion
	}

	[XmlRoot("CatalogData")]
	[XmlType("CatalogData")]
	public class CatalogData
	{
		/// <summary>
		/// Marked obsolete with the error flag, so any code that references this field fails to
		/// compile.
		/// </summary>
		[XmlElement(), DefaultValue("http://www.vendor.example/flash/addon.player.swf")]
		[Obsolete("", true)]
		public string FlashPlayerUri;

		[XmlElement(), DefaultValue(null)]
		[Obsolete("", true)]
		public Guid? DefaultPreviewUid;

		/// <summary>
		/// The {0} and {1} markers are String.Format placeholders; each DefaultValue lets
		/// XmlSerializer omit an element whose value equals it.
		/// </summary>
		[XmlElement(), DefaultValue("http://www.vendor.example/view.aspx?bk={0}")]
		public string ExternalViewUri;

		[XmlElement(), DefaultValue("http://www.vendor.example/account.aspx")]
		public string MyAccountUri;

		[XmlElement(), DefaultValue("http://www.vendor.example/catalog.aspx")]
		public string MoreEmoVidsUri;

		[XmlElement(), DefaultValue("http://www.vendor.example/catalog.aspx?uid={0}&o=2")]
		public string EmovidUri;

		[XmlElement(), DefaultValue("http://www.vendor.example/forgotLogin.aspx")]
		public string ForgotPasswordUri;

		[XmlElement(), DefaultValue("http://www.vendor.example/help.aspx?lcid={0}")]
		public string HelpUri;

		[XmlElement(), DefaultValue("http://www.vendor.example/addonnews/?lcid={0}")]
		public string NewsUri;

		[XmlElement(), DefaultValue("http://www.vendor.example/register.aspx?lcid={0}&bk={1}")]
		public string RegisterUri;

		[XmlElement(), DefaultValue("http://search.vendor.example/?lcid={0}")]
		public string HomepageUri;

		[XmlElement(), DefaultValue(null)]
		public Guid? SidebarSetUid;

		[XmlElement(), DefaultValue(60)]
		public int DefaultRefreshSeconds;

		[XmlElement()]
		public UpdateInfos UpdateInfos;

		[XmlElement()]
		public UploadInfos UploadInfos;

		public bool NeedUpdate()
		{
			if (UpdateInfos == null)
				return false;

			// Any exception here, such as an AvailableVersion string that Version cannot parse, is
			// swallowed and reported as no update needed.
			try
			{
				System.Reflection.AssemblyName n = System.Reflection.Assembly.GetEntryAssembly().GetName();
				Version v = n.Version;

				return v < new Version(UpdateInfos.AvailableVersion);
			}
			catch
			{
				return false;
			}
		}

		/// <summary>
		/// The constructor sets every field, so an element missing from deserialized XML keeps
		/// these values, and UpdateInfos and UploadInfos are non-null until replaced.
		/// </summary>
		public CatalogData()
		{
			ExternalViewUri = "http://www.vendor.example/view.aspx?bk={0}";
			MyAccountUri = "http://www.vendor.example/Account.aspx";
			MoreEmoVidsUri = "http://www.vendor.example/Catalog.aspx";
			EmovidUri = "http://www.vendor.example/catalog.aspx?uid={0}&o=2";
			ForgotPasswordUri = "http://www.vendor.example/ForgotLogin.aspx";
			HelpUri = "http://www.vendor.example/help.aspx?lcid={0}";
			NewsUri = "http://www.vendor.example/addonnews/?lcid={0}";
			RegisterUri = "http://www.vendor.example/register.aspx?lcid={0}&bk={1}";
			HomepageUri = "http://search.vendor.example/?lcid={0}";
			DefaultRefreshSeconds = 60;

			UpdateInfos = new UpdateInfos();
			UploadInfos = new UploadInfos();
		}
	}

	[XmlType("UpdateInfos")]
	public class UpdateInfos
	{
		[XmlAttribute(), DefaultValue("1.0.0.0")]
		public string AvailableVersion;

		[XmlAttribute(), DefaultValue("http://www.vendor.example/addon.aspx")]
		public string InfosUri;

		[XmlAttribute(), DefaultValue("http://vz.vendor.example/vz/2642005E-B543-4E92-8648-513E00883492/1/addonsetup.exe")]
		public string SetupUri;

		public UpdateInfos()
		{
			AvailableVersion = "1.0.0.0";
			InfosUri = "http://www.vendor.example/addon.aspx";
			SetupUri = "http://vz.vendor.example/vz/2642005E-B543-4E92-8648-513E00883492/1/addonsetup.exe";
		}
	}

	[XmlType("UploadInfos")]
	public class UploadInfos
	{
		/// <summary>
		/// Both thresholds use field initializers equal to their DefaultValue, so unchanged values
		/// are left out of the XML.
		/// </summary>
		[XmlAttribute(), DefaultValue(8)]
		public int WarningThreshold = 8;

		[XmlAttribute(), DefaultValue(20)]
		public int CutThreshold = 20;
	}
}

/*
 * Describes one drawable object for image composition. Its placeholder, verb and alpha travel as
 * XML attributes, while its frame count is set only through SetFrameCount and is never serialized.
 */
using System.Xml.Serialization;
using System.ComponentModel;

namespace Ixdario.Business.ImageComposition
{
	[Renderer("Ixdario.Workflow.ImageComposition.ObjectRenderer, Ixdario.Workflow")]
	public class ObjectInfo : DrawableBase
	{
		private string placeHolder;
		private int frameCount;
		private int rawVerb;
		private float alpha;

		[XmlAttribute()]
		public string PlaceHolder
		{
			get { return placeHolder; }
			set { placeHolder = value; }
		}

		[XmlAttribute()]
		public int RawVerb
		{
			get { return rawVerb; }
			set { rawVerb = value; }
		}

		[DefaultValue(1f), XmlAttribute()]
		public float Alpha
		{
			get { return alpha; }
			set { alpha = value; }
		}

		[XmlIgnore()]
		public override int FrameCount
		{
			get { return frameCount; }
		}

		/// <summary>
		/// Alpha starts at 1 to match its DefaultValue, so XmlSerializer leaves the attribute out
		/// while it stays 1.
		/// </summary>
		public ObjectInfo()
		{
			alpha = 1f;
		}

		public void SetFrameCount(int frameCount)
		{
			this.frameCount = frameCount;
		}
	}
}

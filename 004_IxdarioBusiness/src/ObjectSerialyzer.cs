/*
 * Writes any XML-serialisable object with the encoding given, as a string (whose declaration names
 * that encoding) or as bytes.
 */
using System.IO;
using System.Text;
using System.Xml.Serialization;

namespace Ixdario.Business
{
	public static class ObjectSerialyzer
	{
		/// <summary>
		/// StringWriter reports UTF-16 as its Encoding, and XmlSerializer writes that into the XML
		/// declaration. Overriding the property makes the declaration name the encoding that was
		/// passed in.
		/// </summary>
		private class EncodedStringWriter : StringWriter
		{
			private Encoding encoding;

			public EncodedStringWriter(Encoding encoding)
			{
				this.encoding = encoding;
			}

			public override Encoding Encoding
			{
				get { return encoding; }
			}
		}

		public static string Serialize(object o, Encoding encoding)
		{
			// The serializer is built for the runtime type of o, so a subclass is written with its
			// own members. A null o fails here.
			XmlSerializer serializer = new XmlSerializer(o.GetType());
			using (StringWriter sw = new EncodedStringWriter(encoding))
			{
				serializer.Serialize(sw, o);
				return sw.ToString();
			}
		}

		public static byte[] ToByteArray(object o, Encoding encoding)
		{
			XmlSerializer serializer = new XmlSerializer(o.GetType());
			using (MemoryStream ms = new MemoryStream())
			{
				StreamWriter writer = new StreamWriter(ms, encoding);
				serializer.Serialize(writer, o);
				// Flush pushes the writer's buffered characters into the stream before ToArray
				// copies it. Without the flush, the array could be missing the end of the
				// document.
				writer.Flush();
				return ms.ToArray();
			}
		}
	}
}

/*
 * Request that sends one byte chunk with its MIME type and extension; the nullable BufferUid may
 * be left unset, and the reply carries a buffer id and length.
 */
using System;
using System.Xml.Serialization;

namespace Ixdario.Business.Services.Methods
{
	[Invoker("Ixdario.Business.Server.Services.WriteObjectBufferInvoker, Ixdario.Business.Server")]
	[XmlInclude(typeof(WriteObjectBufferResult))]
	public class WriteObjectBufferMethod : ServiceMethod<WriteObjectBufferResult>
	{
		public byte[] Chunk;
		public string Mime;
		public string Extension;
		public Guid? BufferUid;
	}
}

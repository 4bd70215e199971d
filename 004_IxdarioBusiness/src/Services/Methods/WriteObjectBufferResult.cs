/*
 * Reply to a buffer write, carrying the buffer id and its data length.
 */
using System;
using System.Xml.Serialization;

namespace Ixdario.Business.Services.Methods
{
	public class WriteObjectBufferResult
	{
		public Guid BufferUid;
		public long DataLength;
	}
}

/*
 * Request with no result that carries a byte chunk for the object with the given Uid, along with
 * its RawVerb, MIME type and extension.
 */
using System;
using System.Xml.Serialization;

namespace Ixdario.Business.Services.Methods
{
    [Invoker("Ixdario.Business.Server.Services.WriteFlushObjectRawInvoker, Ixdario.Business.Server")]
    public class WriteFlushObjectRawMethod : VoidServiceMethod
    {
        public byte[] Chunk;
        public RawVerb RawType;
        public string Mime;
        public string Extension;
        public Guid Uid;
    }
}

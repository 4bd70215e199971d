/*
 * Request carrying metadata, raw XML data, properties, relation info and a list of written buffers
 * to turn into one content object. The reply holds the new content id, its parent ids and
 * properties.
 */
using System;
using System.Xml.Serialization;
using System.Collections.Generic;
using System.ComponentModel;

namespace Ixdario.Business.Services.Methods
{
	[Invoker("Ixdario.Business.Server.Services.CreateContentAndFlushBufferInvoker, Ixdario.Business.Server")]
	[XmlInclude(typeof(CreateContentAndFlushBufferResult))]
	public class CreateContentAndFlushBufferMethod : ServiceMethod<CreateContentAndFlushBufferResult>
	{
		public Tx Tx;
		public Guid OwnerUid;
		public Nullable<Guid> ParentUid;
		public int CultureId;
		public string Title;
		public string Description;
		public int Visibility;
		public string Tags;
		public string XmlRawData;
		public List<BufferItem> Buffers;
		public ObjectType ObjectType;
		public RuleType MapToRule;
		public PropertyList Properties;
		public int Rank;
		public RelationInfo RelationInfo;

		/// <summary>
		/// Gives a bare request non-null buffer and property lists and relation info, with
		/// ObjectType Asset and MapToRule MyVidsUserSet.
		/// </summary>
		public CreateContentAndFlushBufferMethod()
		{
			Buffers = new List<BufferItem>();
			Properties = new PropertyList();
			RelationInfo = new RelationInfo();
			ObjectType = ObjectType.Asset;
			MapToRule = RuleType.MyVidsUserSet;
		}


		/// <summary>
		/// Names one written buffer by id and verb; ReleaseBuffer is true in every constructor
		/// unless false is passed, and it matches its DefaultValue, so true is left out of the XML.
		/// </summary>
		public class BufferItem
		{
			public RawVerb Verb;
			public Guid BufferUid;
			[DefaultValue(true)]
			public bool ReleaseBuffer;

			public BufferItem()
			{
				ReleaseBuffer = true;
			}

			public BufferItem(RawVerb verb, Guid bufferUid)
				: this()
			{
				Verb = verb;
				this.BufferUid = bufferUid;
			}

			public BufferItem(RawVerb verb, Guid bufferUid, bool release)
				: this()
			{
				Verb = verb;
				this.BufferUid = bufferUid;
				ReleaseBuffer = release;
			}
		}
	}

	public class CreateContentAndFlushBufferResult
	{
		public Guid ContentUid;
		public List<Guid> ParentUids;
		public PropertyList Properties;

		/// <summary>
		/// ParentUids starts empty, while Properties stays null until it is set.
		/// </summary>
		public CreateContentAndFlushBufferResult()
		{
			ParentUids = new List<Guid>();
		}
	}
}

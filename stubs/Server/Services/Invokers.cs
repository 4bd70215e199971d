/*
 * STAND-IN invokers of the add-on's web service: one for each request that the project's code
 * sends, each computing its answer from the request and the Store.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Ixdario.Business.Services.Methods;

namespace Ixdario.Business.Server.Services
{
    public class InitialyseAddonInvoker : InvokerBase<InitialyseAddonMethod, InitialyseAddonResult>
    {
        public override InitialyseAddonResult Invoke(InitialyseAddonMethod method)
        {
            lock (Store.Sync)
            {
                Catalog catalog = Store.Get(method.AddonUid) as Catalog;
                if (catalog == null)
                    throw new ArgumentException("No add-on " + method.AddonUid);

                // The member registered under the bag key, registered now when there is none.
                Member member = Store.All<Member>().FirstOrDefault(m => m.Properties["BagKey"] == method.BagKey);
                if (member == null)
                {
                    member = new Member { Uid = Guid.NewGuid(), Title = "Member " + method.BagKey, InsertDate = DateTime.Now };
                    member.Properties["BagKey"] = method.BagKey;
                    Store.Add(member);
                }
                if (method.CultureId != 0)
                    member.LCID = method.CultureId;

                InitialyseAddonResult result = new InitialyseAddonResult();
                result.InitialReferer = new Tx(method.Tx == null ? null : method.Tx.Referer) { Uid = Guid.NewGuid() };
                result.AddonSettings = catalog;
                result.ExternalRegisteredMember = member;
                return result;
            }
        }
    }

    public class WriteObjectBufferInvoker : InvokerBase<WriteObjectBufferMethod, WriteObjectBufferResult>
    {
        public override WriteObjectBufferResult Invoke(WriteObjectBufferMethod method)
        {
            lock (Store.Sync)
            {
                KeyValuePair<Guid, Store.Buffer> buffer = Store.GetBuffer(method.BufferUid);
                buffer.Value.Mime = method.Mime;
                buffer.Value.Extension = method.Extension;
                if (method.Chunk != null)
                    buffer.Value.Data.Write(method.Chunk, 0, method.Chunk.Length);
                return new WriteObjectBufferResult { BufferUid = buffer.Key, DataLength = buffer.Value.Data.Length };
            }
        }
    }

    public class CreateContentAndFlushBufferInvoker : InvokerBase<CreateContentAndFlushBufferMethod, CreateContentAndFlushBufferResult>
    {
        public override CreateContentAndFlushBufferResult Invoke(CreateContentAndFlushBufferMethod method)
        {
            lock (Store.Sync)
            {
                Composite content = Composite.Create(method.ObjectType == ObjectType.Unknown ? ObjectType.Asset : method.ObjectType);
                content.Uid = Guid.NewGuid();
                content.Title = method.Title;
                content.Body = method.Description;
                content.Visibility = (ObjectVisibility)method.Visibility;
                content.RuleType = method.MapToRule;
                content.InsertDate = content.UpdateDate = DateTime.Now;
                if (method.CultureId != 0)
                    content.LCID = method.CultureId;
                content.Properties.Merge(method.Properties);
                content.RelationInfo.Merge(method.RelationInfo);
                if (!string.IsNullOrEmpty(method.Tags))
                    foreach (string tag in method.Tags.Split(new[] { ',', ' ' }, StringSplitOptions.RemoveEmptyEntries))
                        content.Properties["Tag:" + tag] = tag;

                foreach (CreateContentAndFlushBufferMethod.BufferItem item in method.Buffers)
                {
                    Store.Buffer buffer = Store.GetBuffer(item.BufferUid).Value;
                    string path = string.Format(CultureInfo.InvariantCulture, "content/{0}/{1}{2}", content.Uid, item.Verb, buffer.Extension);
                    content.Uris.Add(item.Verb, Store.PutFile(path, buffer.Data.ToArray()), buffer.Mime);
                    if (item.ReleaseBuffer)
                        Store.ReleaseBuffer(item.BufferUid);
                }

                // Under the requested parent, else under its owner.
                Guid parentUid = method.ParentUid.HasValue && method.ParentUid.Value != Guid.Empty ? method.ParentUid.Value : method.OwnerUid;
                Composite parent = Store.Get(parentUid);
                CreateContentAndFlushBufferResult result = new CreateContentAndFlushBufferResult();
                if (parent != null)
                {
                    parent.Children.Insert(Math.Min(Math.Max(method.Rank, 0), parent.Children.Count), content);
                    result.ParentUids.Add(parent.Uid);
                }
                Store.Add(content);
                result.ContentUid = content.Uid;
                result.Properties = content.Properties;
                return result;
            }
        }
    }

    public class GetChildrenObjectInvoker : InvokerBase<GetChildrenObjectMethod, Composite>
    {
        /// <summary>
        /// A copy of the object with the page of its children of the requested type and rule
        /// (any, for Unknown and None), from StartRowIndex, at most MaximumRows (all, for 0).
        /// </summary>
        public override Composite Invoke(GetChildrenObjectMethod method)
        {
            lock (Store.Sync)
            {
                Composite parent = Store.Get(method.Uid);
                if (parent == null)
                    return null;
                IEnumerable<Composite> children = parent.Children.Cast<Composite>()
                    .Where(c => method.ObjectTypeField == ObjectType.Unknown || (c.Type & method.ObjectTypeField) == c.Type)
                    .Where(c => method.CreationRuleType == RuleType.None || c.RuleType == method.CreationRuleType)
                    .Skip(method.StartRowIndex);
                if (method.MaximumRows > 0)
                    children = children.Take(method.MaximumRows);

                Composite result = (Composite)parent.Clone();
                result.Children.Clear();
                foreach (Composite child in children)
                {
                    Composite copy = (Composite)child.Clone();
                    copy.Children.Clear();
                    result.Children.Add(copy);
                }
                return result;
            }
        }
    }

    public class MapObjectInvoker : VoidInvokerBase<MapObjectMethod>
    {
        /// <summary>Puts the child into the parent at Rank (at the end when out of range).</summary>
        public override void Invoke(MapObjectMethod method)
        {
            lock (Store.Sync)
            {
                Composite child = Store.Get(method.ChildUid);
                Composite parent = Store.Get(method.ParentUid);
                if (child == null || parent == null)
                    throw new ArgumentException("No such object.");
                if (parent.Children.Contains(child))
                    return;
                Composite mapped = (Composite)child.Clone();
                mapped.Parent = null;
                mapped.RelationInfo.Merge(method.RelationInfo);
                int rank = method.Rank >= 0 && method.Rank <= parent.Children.Count ? method.Rank : parent.Children.Count;
                parent.Children.Insert(rank, mapped);
            }
        }
    }
}

/*
 * Base for request objects that carry their parameters as public fields and can run in three ways:
 * sent to an IServiceProxy, passed to a given invoker, or handed to an invoker built locally from
 * the type's InvokerAttribute. The XmlInclude list registers the concrete method types, so
 * XmlSerializer can write and read them through a ServiceMethod-typed parameter such as the
 * proxy's. ServiceMethod<T> adds a typed result on top of the same three calls.
 */
using System;
using System.Xml.Serialization;

namespace Ixdario.Business.Services.Methods
{
	using Ixdario.Business.Services.Methods.Addon;
	using Ixdario.Business.Services.Methods.Logger;
	using Ixdario.Business.Services.Methods.Session;
	using Ixdario.Business.Services.Methods.UrlGrabber;

	[XmlInclude(typeof(VideoGrabberMethod))]
	[XmlInclude(typeof(MapObjectToRuledParentMethod))]
	[XmlInclude(typeof(PaginateObjectMethod))]
	[XmlInclude(typeof(RaiseObjectEventMethod))]
	[XmlInclude(typeof(RateObjectMethod))]
	[XmlInclude(typeof(SearchObjectMethod))]
	[XmlInclude(typeof(UnmapFromRuledParentMethod))]
	[XmlInclude(typeof(UnmapObjectMethod))]
	[XmlInclude(typeof(UnsubscribeMemberMethod))]
	[XmlInclude(typeof(UpdateObjectMethod))]
	[XmlInclude(typeof(UpsertMemberMethod))]
	[XmlInclude(typeof(WriteObjectBufferMethod))]
	[XmlInclude(typeof(LoadAdProviderMethod))]
	[XmlInclude(typeof(InviteBuddiesMethod))]
	[XmlInclude(typeof(LoadIdentityMethod))]
	[XmlInclude(typeof(InitialyseAddonMethod))]
	[XmlInclude(typeof(UpsertConversationSessionMethod))]
	[XmlInclude(typeof(LoadObjectMethod))]
	[XmlInclude(typeof(LoadConversationMethod))]
	[XmlInclude(typeof(ToogleIdentitiesMethod))]
	[XmlInclude(typeof(CreateSessionMethod))]
	[XmlInclude(typeof(CreateSessionFromMethod))]
	[XmlInclude(typeof(LoadSessionMethod))]
	[XmlInclude(typeof(TextLoggerMethod))]
	[XmlInclude(typeof(SurvitMethod))]
	[XmlInclude(typeof(ReceiveObjectMethod))]
	[XmlInclude(typeof(MapObjectMethod))]
	[XmlInclude(typeof(LoadIdentitiesMethod))]
	[XmlInclude(typeof(LoadBagMethod))]
	[XmlInclude(typeof(AuthenticateMethod))]
	[XmlInclude(typeof(WriteObjectBufferMethod))]
	[XmlInclude(typeof(AuthenticateObjectMethod))]
	[XmlInclude(typeof(MergeMemberMethod))]
	[XmlInclude(typeof(LoadInitialTxMethod))]
	[XmlInclude(typeof(CompleteMemberMethod))]
	[XmlInclude(typeof(CreateContentAndFlushBufferMethod))]
	[XmlInclude(typeof(DrillDownObjectMethod))]
	[XmlInclude(typeof(DrillDownRuledParentObjectMethod))]
	[XmlInclude(typeof(ForgotPasswordMethod))]
	[XmlInclude(typeof(GetChildrenObjectMethod))]
	[XmlInclude(typeof(GetChildrenCountObjectMethod))]
	[XmlInclude(typeof(GroupIdentitiesMethod))]
	[XmlInclude(typeof(DeleteObjectMethod))]
	[XmlInclude(typeof(SearchCountObjectMethod))]
	[XmlInclude(typeof(WriteFlushObjectRawMethod))]
	public abstract class ServiceMethod
	{
		// Hands the whole request to the proxy, which decides how it is executed and returns the
		// untyped result.
		public object Invoke(IServiceProxy proxy)
		{
			return proxy.Invoke(this);
		}

		public object Invoke(InvokerBase invoker)
		{
			return invoker.Invoke(this);
		}

		// Local path: the concrete type needs an InvokerAttribute; without one, CreateInvoker
		// returns null and this call throws NullReferenceException.
		public object Invoke()
		{
			InvokerBase invoker = this.CreateInvoker();
			return invoker.Invoke(this);
		}

		// Type.GetType is called with throwOnError set to true, so an unknown type or an assembly
		// that cannot be loaded throws instead of returning null; a new invoker instance is
		// created on every call.
		public InvokerBase CreateInvoker()
		{
			Type type = this.GetType();
			object[] attributes = type.GetCustomAttributes(typeof(InvokerAttribute), false);
			foreach (object attr in attributes)
			{
				InvokerAttribute invokerAttr = attr as InvokerAttribute;
				if (invokerAttr != null)
				{
					Type invokerType = Type.GetType(invokerAttr.TypeName, true);
					InvokerBase invoker = Activator.CreateInstance(invokerType) as InvokerBase;

					return invoker;
				}
			}
			return null;
		}
	}

	/// <summary>
	/// These members hide the base ones rather than override them, so a call through a plain
	/// ServiceMethod reference still returns object; the cast throws InvalidCastException if the
	/// invoker returns a different type.
	/// </summary>
	public abstract class ServiceMethod<T> : ServiceMethod
	{
		public new T Invoke(IServiceProxy service)
		{
			return (T)base.Invoke(service);
		}

		public new T Invoke(InvokerBase invoker)
		{
			return (T)base.Invoke(invoker);
		}

		public new T Invoke()
		{
			return (T)base.Invoke();
		}
	}
}

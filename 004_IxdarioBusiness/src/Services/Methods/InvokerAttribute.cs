/*
 * Defines the attribute by which each service method class names its handling server type as an
 * assembly-qualified string. It is not inherited and allowed once, so every method class declares
 * exactly one of its own.
 */
using System;
using System.Diagnostics;
using System.Xml.Serialization;

namespace Ixdario.Business.Services.Methods
{
	#region InvokerAttribute
	/// <summary>
	/// Define the name of the class to use as the Invoker.
	/// </summary>
	[DebuggerStepThrough]
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = false, Inherited = false)]
	public class InvokerAttribute : Attribute
	{
		private string typeName;
		public string TypeName
		{
			get { return typeName; }
			set { typeName = value; }
		}
		public InvokerAttribute(string type)
		{
			typeName = type;
		}
	}
	#endregion
}

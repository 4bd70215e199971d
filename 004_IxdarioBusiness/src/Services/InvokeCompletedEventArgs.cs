using System;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics;

namespace Ixdario.Business.Services
{
	[DesignerCategory("code")]
	[GeneratedCode("System.Web.Services", "2.0.50727.42")]
	[DebuggerStepThrough]
	public class InvokeCompletedEventArgs : AsyncCompletedEventArgs
	{
		private object[] results;

		internal InvokeCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState)
			: base(exception, cancelled, userState)
		{
			this.results = results;
		}

		public object Result
		{
			get
			{
				RaiseExceptionIfNecessary();
				return results[0];
			}
		}
	}
}

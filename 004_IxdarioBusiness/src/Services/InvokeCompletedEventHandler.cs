using System.CodeDom.Compiler;

namespace Ixdario.Business.Services
{
	[GeneratedCode("System.Web.Services", "2.0.50727.42")]
  public delegate void InvokeCompletedEventHandler(object sender, InvokeCompletedEventArgs e);
}

/*
 * A service proxy with asynchronous calls. InvokeAsync takes an optional userState, CancelAsync
 * takes one, and completion is signalled through InvokeCompleted.
 */
using System.Web.Services.Protocols;

using Ixdario.Business.Services.Methods;

namespace Ixdario.Business.Services
{
  public interface IAsyncServiceProxy : IServiceProxy
  {
    void InvokeAsync(ServiceMethod method);
    void InvokeAsync(ServiceMethod method, object userState);
    void CancelAsync(object userState);

    event InvokeCompletedEventHandler InvokeCompleted;
  }
}

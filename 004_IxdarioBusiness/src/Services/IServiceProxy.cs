/*
 * A disposable proxy that runs a ServiceMethod descriptor and returns its result as an object.
 */
using System;
using Ixdario.Business.Services.Methods;

namespace Ixdario.Business.Services
{
	public interface IServiceProxy : IDisposable
	{
		object Invoke(ServiceMethod method);
	}
}

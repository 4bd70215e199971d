/*
 * Invoker bases in which the untyped Invoke casts the method to T and forwards it to the typed
 * overload. It returns that overload's result, or null for void methods; a method of another type
 * throws InvalidCastException.
 */
namespace Ixdario.Business.Services.Methods
{
    public abstract class InvokerBase
    {
        public abstract object Invoke(ServiceMethod method);
    }

    public abstract class InvokerBase<T, R> : InvokerBase
        where T: ServiceMethod<R>
    {
        public abstract R Invoke(T method);

        public override object Invoke(ServiceMethod method)
        {
            return Invoke((T)method);
        }
    }

    public abstract class VoidInvokerBase<T> : InvokerBase
        where T: VoidServiceMethod
    {
        public abstract void Invoke(T method);

        public override object Invoke(ServiceMethod method)
        {
            Invoke((T)method);
            return null;
        }
    }
}

/*
 * Sorts exceptions into two groups. IsSecurityOrCriticalException returns true for a
 * SecurityException and otherwise falls back to IsCriticalException, which matches a fixed set of
 * runtime failure types.
 */
using System;
using System.Security;

using Ixdario;

namespace Ixdario.Windows
{
    public static class ExceptionTools
    {
        public static bool IsSecurityOrCriticalException(Exception ex)
        {
            bool validate = ex is System.Security.SecurityException;
            
            if (!validate)
            {
                validate = IsCriticalException(ex);
            }
            return validate;
        }

        public static bool IsCriticalException(Exception ex)
        {
            // Uses 'is', so subclasses of these types match too. A null argument matches none of
            // them and gives false.
            return
                ex is NullReferenceException ||
                ex is StackOverflowException ||
                ex is OutOfMemoryException ||
                ex is System.Threading.ThreadAbortException ||
                ex is ExecutionEngineException ||
                ex is IndexOutOfRangeException ||
                ex is AccessViolationException;
        }

    }
}

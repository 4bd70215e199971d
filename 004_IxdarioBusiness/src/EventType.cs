/*
 * A flag set of event kinds, one bit each from 1 to 32768, so kinds combine with | and are tested
 * with &; for example, Purchase | Download is 96.
 */
using System;

namespace Ixdario.Business
{
  [Flags]
  public enum EventType
  {
    Creation        = 1,
    Invitation      = 2,
    Validation      = 4,
    Authentication  = 8,
    Exchange        = 16,
    Purchase        = 32,
    Download        = 64,
    Install         = 128,
    UnInstall       = 256,
    QAValidate      = 512,
    QANotValidated  = 1024,
    XmppActivation  = 2048,
    Invalidation    = 4096,
    View            = 8192,
    Receipt         = 16384,
    UserBehaviour = 32768
  }
}

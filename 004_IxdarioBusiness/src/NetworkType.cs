/*
 * A flag set of networks. Ixdario is 0, so it cannot be tested with &, and Unknown is -1, which
 * has every bit set.
 */
using System;

namespace Ixdario.Business
{
  [Flags]
  public enum NetworkType
  {
    Unknown = -1,
    Ixdario = 0x00,
    WindowsLiveMessenger = 0x01,
    YahooMessenger = 0x02,
    MSN = WindowsLiveMessenger,
    Yahoo = YahooMessenger,
    GoogleTalk = 0x04,
    AIM = 0x08,
    MasterEmail = 0x10,
    XmppIxdario = 0x20,
    CrossBrowser = 0x40,
  }  
}

/*
 * A flag set of object kinds, each a single bit from Member 0x01 to Wink 0x80000, so kinds combine
 * and are tested bitwise. Unknown is 0 and matches no bit, and Packageable works out to 0xD002.
 */
using System;

namespace Ixdario.Business
{
  [Flags]
  public enum ObjectType
  {
    Unknown = 0x00,
    Undefined = Unknown,
    Member = 0x01,
    Asset = 0x02,
    Set = 0x04,
    OctetStream = 0x08,
    MultiAsset = 0x010,
    PluginInfo = 0x20,
    Comment = 0x40,
    Tag = 0x80,
    Catalog = 0x100,
    Widget = 0x200,
    AdProviderInfo = 0x400,
    ConversationSession = 0x800,
    Background = 0x1000,
    Sound = 0x2000,
    Emoticon = 0x4000,
    Avatar = 0x8000,
    /// <summary>
    /// MultiAssetAvatar holds two bits, MultiAsset 0x10 and Avatar 0x8000, so it tests true against
    /// both.
    /// </summary>
    MultiAssetAvatar = 0x8010,
    Animation = 0x10000,
    AdKeyword = 0x20000,
    ImageComposition = 0x40000,
    Wink = 0x80000,
    All = 0xBD7,
    /// <summary>
    /// A combination of Asset, Background, Emoticon and Avatar
    /// </summary>
    Packageable = Asset | Background | Emoticon | Avatar,

    WidgetEditorAsset = 0x1B000,
  }
}

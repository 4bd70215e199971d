/*
 * Folder view modes, each given one of the consecutive values 0x7028 through 0x702F instead of
 * default numbering.
 */
using System.Collections.Generic;

namespace Ixdario.Windows.Forms
{
    public enum FolderViewMode
    {
        Default = 0x7028,
        Icon = 0x7029,
        SmallIcon = 0x702A,
        List = 0x702B,
        Details = 0x702C,
        Thumbnails = 0x702D,
        Title = 0x702E,
        Thumbstrip = 0x702F
    }
}

/*
 * Maps a content type name to a new, empty item. Matching is exact and case-sensitive, and an
 * unknown name returns null.
 */
using Ixdario.Business;

namespace Ixdario.Business.MessengerContent
{
    public class MessengerContentFactory
    {
        public static ItemBase Create(string msnObjectType)
        {
            switch (msnObjectType)
            {
                case "emoticon":
                    return new EmoticonItem();
                case "background":
                    return new BackgroundItem();
                case "usertile":
                    return new UserTileItem();
            }

            return null;
        }
    }
}

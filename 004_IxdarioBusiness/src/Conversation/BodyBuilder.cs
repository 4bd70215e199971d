/*
 * Turns a raw message body into a conversation event. A body containing a matching link becomes an
 * EmovidEvent keyed by the link's parameter; any other body becomes a styled TextMessage.
 */
using System.Collections.Specialized;
using System.Xml.XPath;
using System.Xml.Xsl;
using System.Text.RegularExpressions;
using System.Web;

namespace Ixdario.Business.Conversation
{
    public class BodyBuilder
    {
        private static Regex emovidMatcher = new Regex
            (@"(?<Keyword>http://view.chatstudio.example/\?bk)\s*=\s*(?<Value>[^?\n\r&]*)",
            RegexOptions.IgnoreCase |
            RegexOptions.Multiline |
            RegexOptions.Compiled |
            RegexOptions.IgnorePatternWhitespace |
            RegexOptions.CultureInvariant
            );

        public BodyBuilder()
        {
        }

        public ConversationEventItem CreateEventItem(string body, NameValueCollection styleCollection)
        {
            Match emovidMatch = emovidMatcher.Match(body);
            if (emovidMatch.Success)
            {
                // Only the first match is used. The value stops at '?', '&' or a line break and is
                // then URL-decoded, so 'a%20b' becomes 'a b'. The style collection is not used on
                // this path.
                string bodyKey = HttpUtility.UrlDecode(emovidMatch.Groups["Value"].Value);

                EmovidEvent emovidEvent = new EmovidEvent();
                emovidEvent.Key = bodyKey;
                return emovidEvent;
            }

            TextMessage textMessage = new TextMessage();
            textMessage.Body.StyleCollection = styleCollection;
            textMessage.Body.Text = body;
            textMessage.Key = null;

            return textMessage;
        }

    }
}

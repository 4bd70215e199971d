/*
 * STAND-IN ad provider: ads are a service that is not rebuilt. It answers a query with text links
 * made from the query's words, which the stand-in server serves as a download for
 * AdProviderInfo.CreateAdProvider.
 */
using System;
using Ixdario.Business;

namespace Stubs.AdProvider
{
    public class StandInAdProvider : AdProviderBase
    {
        public override AdResults GetResults(string query)
        {
            AdResults results = new AdResults(query);
            foreach (string word in (query ?? "").Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries))
                results.Add(new AdTextLinkItem
                {
                    Title = word,
                    Description = "About " + word,
                    Url = "http://www.vendor.example/?q=" + Uri.EscapeDataString(word),
                    Redirect = "http://www.vendor.example/redirect?q=" + Uri.EscapeDataString(word),
                });
            return results;
        }
    }
}

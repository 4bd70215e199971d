/*
 * Checks that the event providers give each added handler its own sink on the messenger. Raised
 * calls reach handlers in the order they were added. Sinks are released one by one on removal and
 * all at once on Dispose. StandInMessenger counts the sinks and raises each call on every sink.
 */
using System.Collections.Generic;
using Ixdario.ExternalApi.Wlm;
using Ixdario.ExternalApi.Wlm.ContentInstaller;
using Stubs.Messenger;
using Xunit;

namespace Ixdario.Tests
{
	public class MessengerEventsTests
	{
		[Fact]
		public void HandlersAreAdvisedRaisedAndUnadvisedOneByOne()
		{
			StandInMessenger messenger = new StandInMessenger();
			DMSNMessengerEvents_EventProvider provider = new DMSNMessengerEvents_EventProvider(messenger);
			List<string> seen = new List<string>();
			DMSNMessengerEvents_OnIMWindowCreatedEventHandler first = w => seen.Add("first " + w);
			DMSNMessengerEvents_OnIMWindowCreatedEventHandler second = w => seen.Add("second " + w);
			provider.OnIMWindowCreated += first;
			provider.OnIMWindowCreated += second;
			provider.OnUnreadEmailChange += (MUAFOLDER folder, int count, ref bool enableDefault) =>
			{
				seen.Add(folder + " " + count);
				enableDefault = false;
			};
			// Three handlers were added, so there are three sinks, one per handler rather than one
			// per event.
			Assert.Equal(3, messenger.MessengerSinkCount);

			messenger.RaiseMessengerEvent(sink => sink.OnIMWindowCreated("w1"));
			Assert.Equal(new[] { "first w1", "second w1" }, seen);
			bool allow = true;
			// allow goes by ref through the sink to the handler, which sets it to false; the check
			// below shows that the change reaches the caller.
			messenger.RaiseMessengerEvent(sink => sink.OnUnreadEmailChange(MUAFOLDER.MUAFOLDER_INBOX, 4, ref allow));
			Assert.Contains("MUAFOLDER_INBOX 4", seen);
			Assert.False(allow);

			seen.Clear();
			provider.OnIMWindowCreated -= first;
			// Removing one handler drops only its own sink, and the remaining handler still
			// receives w2.
			Assert.Equal(2, messenger.MessengerSinkCount);
			messenger.RaiseMessengerEvent(sink => sink.OnIMWindowCreated("w2"));
			Assert.Equal(new[] { "second w2" }, seen);

			provider.Dispose();
			Assert.Equal(0, messenger.MessengerSinkCount);
		}

		[Fact]
		public void ContentInstalledReachesItsHandlerThroughTheProvider()
		{
			StandInMessenger messenger = new StandInMessenger();
			DMessengerContentEvents_EventProvider provider = new DMessengerContentEvents_EventProvider(messenger);
			List<int> results = new List<int>();
			DMessengerContentEvents_OnContentInstalledEventHandler handler = r => results.Add(r);
			DMessengerContentEvents_OnContentInstalledEventHandler other = r => results.Add(-r);
			// The event's accessors are called by name here; the order of adding still sets the
			// order of calls, 5 before -5.
			provider.add_OnContentInstalled(handler);
			provider.add_OnContentInstalled(other);
			messenger.RaiseContentEvent(sink => sink.OnContentInstalled(5));
			Assert.Equal(new[] { 5, -5 }, results);

			provider.remove_OnContentInstalled(handler);
			Assert.Equal(1, messenger.ContentSinkCount);
			messenger.RaiseContentEvent(sink => sink.OnContentInstalled(6));
			Assert.Equal(new[] { 5, -5, -6 }, results);
			provider.Dispose();
			Assert.Equal(0, messenger.ContentSinkCount);
		}
	}
}

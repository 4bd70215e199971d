/*
 * Tests FlashHost through its public calls, then checks the native window and player state that
 * its private pointer field leads to. Each test calls EndInit before using the player. The tests
 * cover, in turn, that Dispose clears the pointer, the XML that CallFunction passes to FlashCall,
 * and the order in which player events reach their handlers.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using Ixdario.Windows.AxHost;
using Xunit;

namespace Ixdario.Tests
{
	public unsafe class FlashHostTests
	{
		/// <summary>The host's window pointer, read by IL (Mono's reflection misreads pointer fields).</summary>
		static CFlashWnd* Window(FlashHost host)
		{
			// The last argument skips visibility checks, so the emitted code can load the private
			// m_pFlashWnd field; the method is owned by FlashHost's module.
			System.Reflection.Emit.DynamicMethod read = new System.Reflection.Emit.DynamicMethod("read", typeof(IntPtr), new[] { typeof(FlashHost) }, typeof(FlashHost).Module, true);
			System.Reflection.Emit.ILGenerator il = read.GetILGenerator();
			il.Emit(System.Reflection.Emit.OpCodes.Ldarg_0);
			il.Emit(System.Reflection.Emit.OpCodes.Ldfld, typeof(FlashHost).GetField("m_pFlashWnd", BindingFlags.Instance | BindingFlags.NonPublic));
			// Conv_I turns the loaded pointer into a native int to match the IntPtr return type,
			// which is then cast back to a CFlashWnd pointer.
			il.Emit(System.Reflection.Emit.OpCodes.Conv_I);
			il.Emit(System.Reflection.Emit.OpCodes.Ret);
			return (CFlashWnd*)((IntPtr)read.Invoke(null, new object[] { host })).ToPointer();
		}

		/// <summary>
		/// The fields are sent in declaration order, one of each kind: true, false, null, an int, a
		/// fractional double and a string needing XML escaping, so "a&lt;b" arrives as a&amp;lt;b.
		/// </summary>
		class Arguments
		{
			public bool Yes = true;
			public bool No;
			public object Nothing;
			public int Count = 3;
			public double Ratio = 0.5;
			public string Name = "a<b";
		}

		[Fact]
		public void InitPlayStopShowHideAndDispose()
		{
			FlashHost host = new FlashHost();
			host.BeginInit();
			host.EndInit();
			CFlashWnd* wnd = Window(host);
			Assert.NotEqual(IntPtr.Zero, host.Handle);
			Assert.Equal(0, wnd->_m_pFlash->Playing);

			host.Play();
			Assert.Equal(1, wnd->_m_pFlash->Playing);
			host.Show();
			Assert.Equal(1, wnd->_mHwndFlash->Visible);
			host.Hide();
			Assert.Equal(0, wnd->_mHwndFlash->Visible);
			host.Stop();
			Assert.Equal(0, wnd->_m_pFlash->Playing);

			host.Dispose();
			// Dispose leaves the private pointer null, so it is read afresh here instead of
			// through the old wnd.
			Assert.True(Window(host) == null);
		}

		[Fact]
		public void CallFunctionSendsTheFieldsAsInvokeXmlAndReturnsTheAnswer()
		{
			using (FlashHost host = new FlashHost())
			{
				host.EndInit();
				string sent = null;
				host.FlashCall += (s, e) => sent = e.Request;
				// Numbers are written with a point under any culture.
				System.Globalization.CultureInfo culture = System.Threading.Thread.CurrentThread.CurrentCulture;
				// fr-FR writes 0.5 as 0,5, so any culture-dependent number format would fail the
				// check below; the finally restores the thread's culture for later tests.
				System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("fr-FR");
				try { Assert.Equal("<string>compute</string>", host.CallFunction("compute", new Arguments())); }
				finally { System.Threading.Thread.CurrentThread.CurrentCulture = culture; }
				Assert.Equal("<invoke name=\"compute\"><arguments><object>"
					+ "<property id=\"Yes\"><true /></property><property id=\"No\"><false /></property>"
					+ "<property id=\"Nothing\"><null /></property><property id=\"Count\"><number>3</number></property>"
					+ "<property id=\"Ratio\"><number>0.5</number></property><property id=\"Name\"><string>a&lt;b</string></property>"
					+ "</object></arguments></invoke>", sent);

				// An array goes as an array.
				host.CallFunction("list", new object[] { 1, "x" });
				Assert.Equal("<invoke name=\"list\"><arguments><array><property id=\"0\"><number>1</number></property>"
					+ "<property id=\"1\"><string>x</string></property></array></arguments></invoke>", sent);

				host.CallFunction("bare", null);
				// With null arguments the invoke element closes itself and holds no arguments
				// element.
				Assert.Equal("<invoke name=\"bare\" />", sent);
			}
		}

		[Fact]
		public void PlayerEventsReachTheirHandlers()
		{
			using (FlashHost host = new FlashHost())
			{
				List<string> seen = new List<string>();
				host.ReadyStateChange += (s, e) => seen.Add("ready " + e.NewState);
				host.Progress += (s, e) => seen.Add("progress " + e.PercentDone);
				host.FsCommand += (s, e) => seen.Add("fscommand " + e.Command + " " + e.Args);
				host.FlashCall += (s, e) => { Assert.Same(host, s); seen.Add("call"); };
				host.BeginInit();
				host.EndInit();
				host.Play();
				host.Play();
				host.CallFunction("go", null);
				// The handlers are attached before BeginInit, so init events are caught too;
				// FsCommand's Args is empty here, which leaves the trailing space in the last
				// entry.
				Assert.Equal(new[] { "ready 0", "progress 0", "progress 100", "ready 4", "call", "fscommand go " }, seen);
			}
		}
	}
}

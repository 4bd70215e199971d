/*
 * STAND-IN for the Shockwave Flash player and the native module that hosts it (Module1, CFlashWnd,
 * the window and the connection point), which are not in these files; the Flash player is a
 * renderer that is not rebuilt. Compiled into Ixdario.Windows.AxHost, whose FlashHost calls it.
 * The player keeps what the calls change (playing, the window shown or hidden), plays
 * the stand-in movie of an ExternalInterface echo: it answers an <invoke> with the invoked name
 * and calls the host back with FlashCall and FSCommand; loading and playing raise Progress and
 * ReadyStateChange, all through the advised IShockwaveFlashEvents sink.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Xml;
using Ixdario.Windows.AxHost;

#pragma warning disable

/// <summary>The player's window: shown or hidden.</summary>
unsafe struct HWND__
{
    public int Visible;
}

/// <summary>The player: playing or stopped, with its ready state.</summary>
unsafe struct ShockwaveFlash
{
    public int Playing;
    public int ReadyState;
    public IConnectionPoint* Events;
}

/// <summary>The player's event connection point: the advised sink, by cookie.</summary>
unsafe struct IConnectionPoint
{
    public int Cookie;
}

/// <summary>The window that hosts the player.</summary>
unsafe struct CFlashWnd
{
    public HWND__* _mHwndFlash;
    public ShockwaveFlash* _m_pFlash;
    public IConnectionPoint* _m_pConnectionPoint;
}

unsafe static class Module1
{
    const int ReadyStateLoading = 0;
    const int ReadyStateComplete = 4;

    static readonly Dictionary<int, IShockwaveFlashEvents> sinks = new Dictionary<int, IShockwaveFlashEvents>();
    static readonly Dictionary<int, string> strings = new Dictionary<int, string>();
    static int nextCookie, nextString;

    static T* Allocate<T>() where T : unmanaged
    {
        T* p = (T*)Marshal.AllocHGlobal(sizeof(T));
        *p = default(T);
        return p;
    }

    /// <summary>Makes the hidden window with a stopped player in it, and its connection point.</summary>
    public static CFlashWnd* CreateFlashWnd()
    {
        CFlashWnd* wnd = Allocate<CFlashWnd>();
        wnd->_mHwndFlash = Allocate<HWND__>();
        wnd->_m_pFlash = Allocate<ShockwaveFlash>();
        wnd->_m_pConnectionPoint = Allocate<IConnectionPoint>();
        wnd->_m_pFlash->Events = wnd->_m_pConnectionPoint;
        return wnd;
    }

    public static void DestroyFlashWnd(CFlashWnd* wnd)
    {
        Marshal.FreeHGlobal((IntPtr)wnd->_mHwndFlash);
        Marshal.FreeHGlobal((IntPtr)wnd->_m_pFlash);
        Marshal.FreeHGlobal((IntPtr)wnd->_m_pConnectionPoint);
        Marshal.FreeHGlobal((IntPtr)wnd);
    }

    /// <summary>Connects the sink to the player's events and loads the movie, which reports its loading.</summary>
    public static int Advise(IConnectionPoint* point, IShockwaveFlashEvents sink, ShockwaveFlash* flash)
    {
        lock (sinks)
            sinks[++nextCookie] = sink;
        point->Cookie = nextCookie;
        flash->ReadyState = ReadyStateLoading;
        Raise(flash, s => s.OnReadyStateChange(ReadyStateLoading));
        Raise(flash, s => s.OnProgress(0));
        return nextCookie;
    }

    public static void Unadvise(IConnectionPoint* point, int cookie)
    {
        lock (sinks)
            sinks.Remove(cookie);
        point->Cookie = 0;
    }

    static void Raise(ShockwaveFlash* flash, Action<IShockwaveFlashEvents> raise)
    {
        IShockwaveFlashEvents sink;
        lock (sinks)
            sinks.TryGetValue(flash->Events->Cookie, out sink);
        if (sink != null)
            raise(sink);
    }

    /// <summary>Plays; the movie is complete once it plays.</summary>
    public static void FlashPlay(ShockwaveFlash* flash)
    {
        flash->Playing = 1;
        if (flash->ReadyState != ReadyStateComplete)
        {
            flash->ReadyState = ReadyStateComplete;
            Raise(flash, s => s.OnProgress(100));
            Raise(flash, s => s.OnReadyStateChange(ReadyStateComplete));
        }
    }

    public static void FlashStop(ShockwaveFlash* flash)
    {
        if (flash != null)
            flash->Playing = 0;
    }

    /// <summary>SW_HIDE (0) hides the window, any other command shows it.</summary>
    public static int ShowWindow(HWND__* hwnd, int nCmdShow)
    {
        int wasVisible = hwnd->Visible;
        hwnd->Visible = nCmdShow == 0 ? 0 : 1;
        return wasVisible;
    }

    /// <summary>
    /// The movie's answer to an &lt;invoke&gt;: a &lt;string&gt; with the invoked name; it then calls the
    /// host back with the same request and an FSCommand naming the function.
    /// </summary>
    public static void CallFunction(ShockwaveFlash* flash, _bstr_t* request, _bstr_t* result)
    {
        string xml = ToString(request);
        XmlDocument invoke = new XmlDocument();
        invoke.LoadXml(xml);
        string name = invoke.DocumentElement.GetAttribute("name");
        XmlNode arguments = invoke.DocumentElement.SelectSingleNode("arguments");

        _bstr_t answer = FromString("<string>" + System.Security.SecurityElement.Escape(name) + "</string>");
        BstrAssign(result, &answer);
        BstrRelease(&answer);

        Raise(flash, s => s.FlashCall(xml));
        Raise(flash, s => s.FSCommand(name, arguments == null ? string.Empty : arguments.InnerXml));
    }

    #region _bstr_t: a 4-byte key of a string kept here

    public static _bstr_t FromString(string value)
    {
        _bstr_t bstr;
        lock (strings)
            strings[++nextString] = value;
        *(int*)&bstr = nextString;
        return bstr;
    }

    public static string ToString(_bstr_t* bstr)
    {
        string value;
        lock (strings)
            strings.TryGetValue(*(int*)bstr, out value);
        return value;
    }

    public static void BstrAssign(_bstr_t* target, _bstr_t* source)
    {
        BstrRelease(target);
        *(int*)target = FromStringKey(ToString(source));
    }

    static int FromStringKey(string value)
    {
        if (value == null)
            return 0;
        _bstr_t copy = FromString(value);
        return *(int*)&copy;
    }

    public static void BstrRelease(_bstr_t* target)
    {
        lock (strings)
            strings.Remove(*(int*)target);
        *(int*)target = 0;
    }

    #endregion
}

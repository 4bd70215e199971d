/*
 * Declares a four-byte native struct that only forwards assignment and release, by raw pointer, to
 * Module1's BstrAssign and BstrRelease.
 */
using System.Runtime.InteropServices;
using Microsoft.VisualC;
using System.Runtime.CompilerServices;

#pragma warning disable

[StructLayout(LayoutKind.Sequential, Size = 4)]
[MiscellaneousBits(64)]
[NativeCppClass]
[DebugInfoInPDB]
unsafe struct _bstr_t
{
    [SpecialName]
    public static void Assign(_bstr_t* target, _bstr_t* source)
    {
        Module1.BstrAssign(target, source);
    }

    [SpecialName]
    public static void Release(_bstr_t* target)
    {
        Module1.BstrRelease(target);
    }
}

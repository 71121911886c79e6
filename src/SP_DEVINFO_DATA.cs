using System;
using System.Runtime.InteropServices;

namespace PAlpha;

/// <summary>
/// A class, so SetupDi calls that take it by value get a pointer to it and can fill it in.
/// </summary>
[StructLayout(LayoutKind.Sequential)]
public class SP_DEVINFO_DATA
{
    public uint cbSize = (uint)Marshal.SizeOf(typeof(SP_DEVINFO_DATA));
    public Guid ClassGuid;
    public uint DevInst;
    public nint Reserved;
}

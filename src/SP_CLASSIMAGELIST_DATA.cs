using System.Runtime.InteropServices;

namespace PAlpha;

/// <summary>
/// A class, so SetupDi calls that take it by value get a pointer to it and can fill it in.
/// </summary>
[StructLayout(LayoutKind.Sequential)]
public class SP_CLASSIMAGELIST_DATA
{
    public uint cbSize = (uint)Marshal.SizeOf(typeof(SP_CLASSIMAGELIST_DATA));
    public nint ImageList;
    public nint Reserved;
}

using System.Runtime.InteropServices;

namespace PAlpha;

/// <summary>
/// Heads every class install parameter structure. Each structure derives from this class, so its
/// own fields follow the header as they do in Windows.
/// </summary>
[StructLayout(LayoutKind.Sequential)]
public class SP_CLASSINSTALL_HEADER
{
    public uint cbSize = (uint)Marshal.SizeOf(typeof(SP_CLASSINSTALL_HEADER));
    public DIF InstallFunction;
}

/// <summary>
/// Parameters of DIF.PROPERTYCHANGE: StateChange takes a DICS_ value and Scope a DICS_FLAG_ value.
/// </summary>
[StructLayout(LayoutKind.Sequential)]
public class SP_PROPCHANGE_PARAMS : SP_CLASSINSTALL_HEADER
{
    public uint StateChange;
    public uint Scope;
    public uint HwProfile;
}

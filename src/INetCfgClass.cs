/*
 * Declares the COM interface for finding or enumerating one class's network components, in native
 * vtable order; EnumComponents returns its HRESULT as a raw uint, not a NetHResult.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace PAlpha;

[ComImport]
[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
[Guid("C0E8AE97-306E-11D1-AACF-00805FC1270E")]
public interface INetCfgClass
{
    [MethodImpl(MethodImplOptions.PreserveSig)]
    NetHResult FindComponent([In] string pszwInfId, [MarshalAs(UnmanagedType.Interface)] out INetCfgComponent ppnccItem);

    [MethodImpl(MethodImplOptions.PreserveSig)]
    uint EnumComponents([MarshalAs(UnmanagedType.Interface)] out IEnumNetCfgComponent ppnccItem);
}

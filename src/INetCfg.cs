using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace PAlpha;

/// <summary>
/// Method order must match the native vtable. PreserveSig keeps the results that NetCfg reads,
/// such as S_FALSE from FindComponent and NETCFG_S_REBOOT from Apply.
/// </summary>
[ComImport]
[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
[Guid("C0E8AE93-306E-11D1-AACF-00805FC1270E")]
public interface INetCfg
{
    [MethodImpl(MethodImplOptions.PreserveSig)]
    NetHResult Initialize([In] IntPtr pvReserved);

    [MethodImpl(MethodImplOptions.PreserveSig)]
    NetHResult Uninitialize();

    [MethodImpl(MethodImplOptions.PreserveSig)]
    NetHResult Apply();

    void Cancel();
    void EnumComponents([In] ref Guid pguidClass, [MarshalAs(UnmanagedType.Interface)] out IEnumNetCfgComponent ppenumComponent);

    [MethodImpl(MethodImplOptions.PreserveSig)]
    NetHResult FindComponent([In] string pszwInfId, [MarshalAs(UnmanagedType.Interface)] out INetCfgComponent pComponent);

    void QueryNetCfgClass([In] ref Guid pguidClass, [In] ref Guid riid, [MarshalAs(UnmanagedType.IUnknown)] out object ppvObject);
}

/*
 * Declares the COM interface for one network binding path. Member order must match the native
 * vtable, so reordering breaks calls; PreserveSig methods return their status as a NetHResult, and
 * the rest throw COMException on a failing HRESULT.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace PAlpha;

[ComImport]
[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
[Guid("C0E8AE96-306E-11D1-AACF-00805FC1270E")]
public interface INetCfgBindingPath
{
    [MethodImpl(MethodImplOptions.PreserveSig)]
    NetHResult IsSamePathAs([In] INetCfgBindingPath pPath);

    [MethodImpl(MethodImplOptions.PreserveSig)]
    NetHResult IsSubPathOf([In] INetCfgBindingPath pPath);

    [MethodImpl(MethodImplOptions.PreserveSig)]
    NetHResult IsEnabled();

    [MethodImpl(MethodImplOptions.PreserveSig)]
    NetHResult Enable([In] int fEnable);

    void GetPathToken([MarshalAs(UnmanagedType.LPWStr)] out string ppszwPathToken);
    void GetOwner([MarshalAs(UnmanagedType.Interface)] out INetCfgComponent ppComponent);
    void GetDepth(out uint pcInterfaces);
    void EnumBindingInterfaces([MarshalAs(UnmanagedType.Interface)] out IEnumNetCfgBindingInterface ppenumInterface);
}

/*
 * Declares the COM interface for reading and changing one network component's properties. None of
 * its methods use PreserveSig, so any failing HRESULT surfaces as a COMException rather than a
 * return value. The declared order must match the native vtable.
 */
using System;
using System.Runtime.InteropServices;

namespace PAlpha;

[ComImport]
[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
[Guid("C0E8AE99-306E-11D1-AACF-00805FC1270E")]
public interface INetCfgComponent
{
    void GetDisplayName([MarshalAs(UnmanagedType.LPWStr)] out string ppszwDisplayName);
    void SetDisplayName([In] string pszwDisplayName);
    void GetHelpText([MarshalAs(UnmanagedType.LPWStr)] out string pszwHelpText);
    void GetId([MarshalAs(UnmanagedType.LPWStr)] out string ppszwId);
    void GetCharacteristics(out uint pdwCharacteristics);
    void GetInstanceGuid(out Guid pGuid);
    void GetPnpDevNodeId([MarshalAs(UnmanagedType.LPWStr)] out string ppszwDevNodeId);
    void GetClassGuid(out Guid pGuid);
    void GetBindName([MarshalAs(UnmanagedType.LPWStr)] out string ppszwBindName);
    void GetDeviceStatus(out ulong pulStatus);
    void OpenParamKey(out nint phkey);
    /// <summary>
    /// dwFlags takes NCRP_FLAGS values.
    /// </summary>
    void RaisePropertyUi([In] nint hwndParent, [In] uint dwFlags, [In, MarshalAs(UnmanagedType.Interface)] object punkContext);
}

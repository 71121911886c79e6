using System;
using System.Runtime.InteropServices;
using System.Text;

namespace PAlpha;

/// <summary>
/// Without PreserveSig, a failing HRESULT from these methods is thrown as COMException. Keep the
/// vtable order.
/// </summary>
[ComImport]
[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
[Guid("C0E8AE99-306E-11D1-AACF-00805FC1270E")]
public interface INetCfgComponent
{
    void GetDisplayName(out StringBuilder ppszwDisplayName);
    void SetDisplayName([In] string pszwDisplayName);
    void GetHelpText(out StringBuilder pszwHelpText);
    void GetId(out StringBuilder ppszwId);
    void GetCharacteristics(out uint pdwCharacteristics);
    void GetInstanceGuid(out Guid pGuid);
    void GetPnpDevNodeId(out StringBuilder ppszwDevNodeId);
    void GetClassGuid(out Guid pGuid);
    void GetBindName(out StringBuilder ppszwBindName);
    void GetDeviceStatus(out ulong pulStatus);
    void OpenParamKey(out nint phkey);
    /// <summary>
    /// dwFlags takes NCRP_FLAGS values: query to learn whether property UI exists, then show it.
    /// </summary>
    void RaisePropertyUi([In] nint hwndParent, [In] uint dwFlags, [In, MarshalAs(UnmanagedType.Interface)] object punkContext);
}

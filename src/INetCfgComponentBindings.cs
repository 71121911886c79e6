/*
 * Declares the COM interface that binds, unbinds, queries and reorders a network component's
 * bindings to other components. Query methods use PreserveSig to tell S_OK from S_FALSE, and the
 * rest throw COMException on failure. Member order must follow the native vtable.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace PAlpha;

[ComImport]
[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
[Guid("C0E8AE9E-306E-11D1-AACF-00805FC1270E")]
public interface INetCfgComponentBindings
{
    void BindTo([In] INetCfgComponent pnccItem);
    void UnbindFrom([In] INetCfgComponent pnccItem);
    /// <summary>
    /// dwFlags takes SUPPORTS_BINDING_INTERFACE_FLAGS values to pick the lower or upper side.
    /// </summary>
    [MethodImpl(MethodImplOptions.PreserveSig)]
    NetHResult SupportsBindingInterface([In] uint dwFlags, [In] string pszwInterfaceName);
    /// <summary>
    /// S_OK answers yes and S_FALSE no; PreserveSig keeps them apart.
    /// </summary>
    [MethodImpl(MethodImplOptions.PreserveSig)]
    NetHResult IsBoundTo([In] INetCfgComponent pnccItem);
    [MethodImpl(MethodImplOptions.PreserveSig)]
    NetHResult IsBindableTo([In] INetCfgComponent pnccItem);
    void EnumBindingPaths([In] uint dwFlags, [MarshalAs(UnmanagedType.Interface)] out IEnumNetCfgBindingPath ppIEnum);
    void MoveBefore([In] INetCfgBindingPath pncbItemSrc, [In] INetCfgBindingPath pncbItemDest);
    void MoveAfter([In] INetCfgBindingPath pncbItemSrc, [In] INetCfgBindingPath pncbItemDest);
}

using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace PAlpha;

/// <summary>
/// Only Next, the first method of the native vtable, is declared.
/// </summary>
[ComImport]
[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
[Guid("C0E8AE91-306E-11D1-AACF-00805FC1270E")]
public interface IEnumNetCfgBindingPath
{
    /// <summary>
    /// S_FALSE, with nothing fetched, ends the enumeration.
    /// </summary>
    [MethodImpl(MethodImplOptions.PreserveSig)]
    NetHResult Next([In] uint celt, [MarshalAs(UnmanagedType.Interface)] out INetCfgBindingPath rgelt, out uint pceltFetched);
}

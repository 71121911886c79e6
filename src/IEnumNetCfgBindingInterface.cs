using System.Runtime.InteropServices;

namespace PAlpha;

/// <summary>
/// Enumerates the interfaces of a binding path. None of its methods is called.
/// </summary>
[ComImport]
[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
[Guid("C0E8AE90-306E-11D1-AACF-00805FC1270E")]
public interface IEnumNetCfgBindingInterface
{
}

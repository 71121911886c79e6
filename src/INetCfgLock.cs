using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace PAlpha;

[ComImport]
[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
[Guid("C0E8AE9F-306E-11D1-AACF-00805FC1270E")]
public interface INetCfgLock
{
    /// <summary>
    /// cmsTimeout is in milliseconds. Every acquired lock must be released with ReleaseWriteLock.
    /// S_FALSE, kept by PreserveSig, means the timeout passed and the holder is described.
    /// </summary>
    [MethodImpl(MethodImplOptions.PreserveSig)]
    NetHResult AcquireWriteLock([In] uint cmsTimeout, [In] string pszwClientDescription, [MarshalAs(UnmanagedType.LPWStr)] out string ppszwClientDescription);
    void ReleaseWriteLock();
    /// <summary>
    /// S_OK with the holder described when locked, S_FALSE when not.
    /// </summary>
    [MethodImpl(MethodImplOptions.PreserveSig)]
    NetHResult IsWriteLocked([MarshalAs(UnmanagedType.LPWStr)] out string ppszwClientDescription);
}

using System.Runtime.InteropServices;
using System.Text;

namespace PAlpha;

[ComImport]
[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
[Guid("C0E8AE9F-306E-11D1-AACF-00805FC1270E")]
public interface INetCfgLock
{
    /// <summary>
    /// cmsTimeout is in milliseconds. Every acquired lock must be released with ReleaseWriteLock.
    /// </summary>
    void AcquireWriteLock([In] uint cmsTimeout, [In] string pszwClientDescription, out StringBuilder ppszwClientDescription);
    void ReleaseWriteLock();
    void IsWriteLocked(out string ppszwClientDescription);
}

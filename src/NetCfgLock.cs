using System;
using System.Runtime.InteropServices;

namespace PAlpha;

/// <summary>
/// Wrapper around the write lock of the network configuration.
/// </summary>
public class NetCfgLock
{
    private const uint LockTimeout = 5000;
    private INetCfgLock theWrapped;

    public NetCfgLock(INetCfgLock wrapped)
    {
        theWrapped = wrapped;
    }

    /// <summary>
    /// Take the write lock. When another client keeps it past the timeout, Windows returns that
    /// client's description, and this throws.
    /// </summary>
    public void Lock()
    {
        string holder;
        NetHResult result = theWrapped.AcquireWriteLock(LockTimeout, "PAlpha", out holder);
        if (result == NetHResult.S_FALSE)
            throw new Exception("The network configuration is locked by " + holder);
        if (result != NetHResult.S_OK)
            Marshal.ThrowExceptionForHR((int)result);
    }

    public void Unlock()
    {
        theWrapped.ReleaseWriteLock();
    }
}

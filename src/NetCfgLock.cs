using System;
using System.Text;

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
        StringBuilder holder;
        theWrapped.AcquireWriteLock(LockTimeout, "PAlpha", out holder);
        if (holder != null)
            throw new Exception("The network configuration is locked by " + holder);
    }

    public void Unlock()
    {
        theWrapped.ReleaseWriteLock();
    }
}

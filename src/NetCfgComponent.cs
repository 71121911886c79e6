using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace PAlpha;

/// <summary>
/// Wrapper around a network configuration component: an adaptor, a protocol, a service or a
/// client.
/// </summary>
public class NetCfgComponent : IDisposable
{
    /// <summary>
    /// EnumBindingPaths flag for the paths that end at this component.
    /// </summary>
    private const uint EBP_ABOVE = 1;

    private INetCfgComponent theWrapped;

    public NetCfgComponent(INetCfgComponent wrapped)
    {
        theWrapped = wrapped;
    }

    public void Dispose()
    {
        if (theWrapped != null && Marshal.IsComObject(theWrapped))
            Marshal.ReleaseComObject(theWrapped);
        theWrapped = null;
    }

    public string DisplayName
    {
        get { string text; theWrapped.GetDisplayName(out text); return text; }
    }

    public string Id
    {
        get { string text; theWrapped.GetId(out text); return text; }
    }

    public string BindName
    {
        get { string text; theWrapped.GetBindName(out text); return text; }
    }

    public string PnpDevNodeId
    {
        get { string text; theWrapped.GetPnpDevNodeId(out text); return text; }
    }

    public Guid ClassGuid
    {
        get { Guid guid; theWrapped.GetClassGuid(out guid); return guid; }
    }

    /// <summary>
    /// Open the registry key that holds the component's parameters. The caller closes it.
    /// </summary>
    public nint OpenParamKey()
    {
        nint key;
        theWrapped.OpenParamKey(out key);
        return key;
    }

    /// <summary>
    /// The binding paths that end at this component.
    /// </summary>
    public IEnumerable<NetCfgBindingPath> EnumBindingPathsAbove()
    {
        IEnumNetCfgBindingPath paths;
        ((INetCfgComponentBindings)theWrapped).EnumBindingPaths(EBP_ABOVE, out paths);

        INetCfgBindingPath path;
        uint fetched;
        NetHResult result;
        while ((result = paths.Next(1, out path, out fetched)) == NetHResult.S_OK)
            yield return new NetCfgBindingPath(path);
        // S_FALSE ends the enumeration; any other result is a failure.
        if (result != NetHResult.S_FALSE)
            Marshal.ThrowExceptionForHR((int)result);
    }
}

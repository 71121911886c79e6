using System.Collections;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace PAlpha;

/// <summary>
/// Enumerates the components of an IEnumNetCfgComponent once.
/// </summary>
public class EnumNetCfgComponent : IEnumerable<NetCfgComponent>
{
    private IEnumNetCfgComponent theWrapped;

    public EnumNetCfgComponent(IEnumNetCfgComponent wrapped)
    {
        theWrapped = wrapped;
    }

    public IEnumerator<NetCfgComponent> GetEnumerator()
    {
        INetCfgComponent component;
        uint fetched;
        NetHResult result;
        while ((result = theWrapped.Next(1, out component, out fetched)) == NetHResult.S_OK)
            yield return new NetCfgComponent(component);
        // S_FALSE ends the enumeration; any other result is a failure.
        if (result != NetHResult.S_FALSE)
            Marshal.ThrowExceptionForHR((int)result);
    }

    IEnumerator IEnumerable.GetEnumerator()
    {
        return GetEnumerator();
    }
}

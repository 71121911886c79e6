using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace PAlpha;

/// <summary>
/// Wrapper around a binding path: a chain of components from its owner down to an adaptor.
/// </summary>
public class NetCfgBindingPath
{
    private INetCfgBindingPath theWrapped;

    public NetCfgBindingPath(INetCfgBindingPath wrapped)
    {
        theWrapped = wrapped;
    }

    public string PathToken
    {
        get { string token; theWrapped.GetPathToken(out token); return token; }
    }

    /// <summary>
    /// A change that does not take is found by reading Enabled back; failing to read it throws.
    /// </summary>
    public bool Enabled
    {
        get
        {
            NetHResult result = theWrapped.IsEnabled();
            if (result != NetHResult.S_OK && result != NetHResult.S_FALSE)
                Marshal.ThrowExceptionForHR((int)result);
            return result == NetHResult.S_OK;
        }
        set { theWrapped.Enable(value ? 1 : 0); }
    }

    /// <summary>
    /// The component at the top of the path.
    /// </summary>
    public NetCfgComponent Owner
    {
        get { INetCfgComponent owner; theWrapped.GetOwner(out owner); return new NetCfgComponent(owner); }
    }

    /// <summary>
    /// The number of interfaces along the path.
    /// </summary>
    public uint Depth
    {
        get { uint depth; theWrapped.GetDepth(out depth); return depth; }
    }

    /// <summary>
    /// Orders paths by depth. A sub-path is shorter than every path it belongs to, so ascending
    /// puts each sub-path first and descending puts it last.
    /// </summary>
    public class SubPathComparer : IComparer<NetCfgBindingPath>
    {
        private SortOrder theOrder;

        public SubPathComparer(SortOrder order)
        {
            theOrder = order;
        }

        public int Compare(NetCfgBindingPath x, NetCfgBindingPath y)
        {
            int result = x.Depth.CompareTo(y.Depth);
            return theOrder == SortOrder.Descending ? -result : result;
        }
    }
}

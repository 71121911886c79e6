// Stand-in: Windows' network configuration COM object (CNetCfg, INetCfg), for machines without
// Windows. It answers for the adaptors of the stand-in machine and for two protocols bound above
// each of them: TCP/IP and the packet driver.
using System;
using System.Collections.Generic;

namespace PAlpha;

/// <summary>
/// Binding changes stay pending until Apply, which needs the write lock; Uninitialize without
/// Apply drops them, and once applied they last for the process.
/// </summary>
public class CNetCfg : INetCfg, INetCfgLock
{
    private const uint EBP_ABOVE = 1;
    private static readonly Guid GUID_DEVCLASS_NETTRANS = new Guid("4D36E975-E325-11CE-BFC1-08002BE10318");

    /// <summary>
    /// The applied state of each binding path that has been changed, by path token.
    /// </summary>
    private static readonly Dictionary<string, bool> theApplied = new Dictionary<string, bool>();

    private List<Component> theComponents = new List<Component>();
    private List<BindingPath> thePaths = new List<BindingPath>();
    private Dictionary<string, bool> thePending;
    private bool isLocked;

    public CNetCfg()
    {
        Component[] protocols = {
            new Component("Internet Protocol (TCP/IP)", "ms_tcpip", "Tcpip", null, GUID_DEVCLASS_NETTRANS, @"SYSTEM\CurrentControlSet\Services\Tcpip\Parameters"),
            new Component("Packet Driver", EthernetMappingPhysical.PacketDriverId, EthernetMappingPhysical.PacketDriverId, null,
                GUID_DEVCLASS_NETTRANS, @"SYSTEM\CurrentControlSet\Services\" + EthernetMappingPhysical.PacketDriverId + @"\Parameters") };
        theComponents.AddRange(protocols);
        foreach (StandInAdaptor adaptor in StandInAdaptor.All)
        {
            Component component = new Component(adaptor.DisplayName, adaptor.Id, adaptor.BindName, adaptor.PnpDevNodeId,
                GUID_DEVCLASS.NET, adaptor.ParamKeyPath);
            theComponents.Add(component);
            foreach (Component protocol in protocols)
                thePaths.Add(new BindingPath(this, protocol, component));
        }
    }

    #region INetCfg
    public NetHResult Initialize(IntPtr pvReserved)
    {
        if (thePending != null)
            return NetHResult.NETCFG_E_ALREADY_INITIALIZED;
        lock (theApplied)
            thePending = new Dictionary<string, bool>(theApplied);
        return NetHResult.S_OK;
    }

    public NetHResult Uninitialize()
    {
        if (thePending == null)
            return NetHResult.NETCFG_E_NOT_INITIALIZED;
        thePending = null;
        return NetHResult.S_OK;
    }

    /// <summary>
    /// Never returns NETCFG_S_REBOOT here, which Windows Apply returns when a change needs a
    /// restart.
    /// </summary>
    public NetHResult Apply()
    {
        if (thePending == null)
            return NetHResult.NETCFG_E_NOT_INITIALIZED;
        if (!isLocked)
            return NetHResult.NETCFG_E_NO_WRITE_LOCK;
        lock (theApplied)
        {
            foreach (KeyValuePair<string, bool> change in thePending)
                theApplied[change.Key] = change.Value;
        }
        return NetHResult.S_OK;
    }

    public void Cancel()
    {
        thePending = null;
        Initialize(IntPtr.Zero);
    }

    public void EnumComponents(ref Guid pguidClass, out IEnumNetCfgComponent ppenumComponent)
    {
        Guid classGuid = pguidClass;
        ppenumComponent = new Enumerator(theComponents.FindAll(c => c.theClassGuid == classGuid));
    }

    public NetHResult FindComponent(string pszwInfId, out INetCfgComponent pComponent)
    {
        pComponent = theComponents.Find(c => string.Equals(c.theId, pszwInfId, StringComparison.OrdinalIgnoreCase));
        return pComponent == null ? NetHResult.S_FALSE : NetHResult.S_OK;
    }

    /// <summary>
    /// Throws here, unlike Windows, where QueryNetCfgClass returns the requested interface for the
    /// class.
    /// </summary>
    public void QueryNetCfgClass(ref Guid pguidClass, ref Guid riid, out object ppvObject)
    {
        throw new NotImplementedException();
    }
    #endregion

    #region INetCfgLock
    /// <summary>
    /// Always succeeds at once here, ignoring the timeout and the description. In Windows, when
    /// another client keeps the lock past the timeout, this returns S_FALSE along with that
    /// client's description.
    /// </summary>
    public NetHResult AcquireWriteLock(uint cmsTimeout, string pszwClientDescription, out string ppszwClientDescription)
    {
        isLocked = true;
        ppszwClientDescription = null;
        return NetHResult.S_OK;
    }

    public void ReleaseWriteLock()
    {
        isLocked = false;
    }

    /// <summary>
    /// Throws here, whereas Windows reports whether the lock is held and by which client.
    /// </summary>
    public NetHResult IsWriteLocked(out string ppszwClientDescription)
    {
        throw new NotImplementedException();
    }
    #endregion

    /// <summary>
    /// An adaptor or a protocol.
    /// </summary>
    private class Component : INetCfgComponent, INetCfgComponentBindings
    {
        public string theDisplayName, theId, theBindName, thePnpDevNodeId, theParamKeyPath;
        public Guid theClassGuid;
        public List<BindingPath> theAbove = new List<BindingPath>();

        public Component(string displayName, string id, string bindName, string pnpDevNodeId, Guid classGuid, string paramKeyPath)
        {
            theDisplayName = displayName;
            theId = id;
            theBindName = bindName;
            thePnpDevNodeId = pnpDevNodeId;
            theClassGuid = classGuid;
            theParamKeyPath = paramKeyPath;
        }

        public void GetDisplayName(out string ppszwDisplayName) { ppszwDisplayName = theDisplayName; }
        /// <summary>
        /// This member and the others here that throw NotImplementedException are implemented in
        /// Windows.
        /// </summary>
        public void SetDisplayName(string pszwDisplayName) { throw new NotImplementedException(); }
        public void GetHelpText(out string pszwHelpText) { throw new NotImplementedException(); }
        public void GetId(out string ppszwId) { ppszwId = theId; }
        public void GetCharacteristics(out uint pdwCharacteristics) { throw new NotImplementedException(); }
        public void GetInstanceGuid(out Guid pGuid) { throw new NotImplementedException(); }
        public void GetPnpDevNodeId(out string ppszwDevNodeId) { ppszwDevNodeId = thePnpDevNodeId; }
        public void GetClassGuid(out Guid pGuid) { pGuid = theClassGuid; }
        public void GetBindName(out string ppszwBindName) { ppszwBindName = theBindName; }
        public void GetDeviceStatus(out ulong pulStatus) { throw new NotImplementedException(); }
        public void OpenParamKey(out nint phkey) { phkey = StandInAdaptor.OpenKey(theParamKeyPath); }
        public void RaisePropertyUi(nint hwndParent, uint dwFlags, object punkContext) { throw new NotImplementedException(); }

        public void BindTo(INetCfgComponent pnccItem) { throw new NotImplementedException(); }
        public void UnbindFrom(INetCfgComponent pnccItem) { throw new NotImplementedException(); }
        public NetHResult SupportsBindingInterface(uint dwFlags, string pszwInterfaceName) { throw new NotImplementedException(); }
        public NetHResult IsBoundTo(INetCfgComponent pnccItem) { throw new NotImplementedException(); }
        public NetHResult IsBindableTo(INetCfgComponent pnccItem) { throw new NotImplementedException(); }
        public void MoveBefore(INetCfgBindingPath pncbItemSrc, INetCfgBindingPath pncbItemDest) { throw new NotImplementedException(); }
        public void MoveAfter(INetCfgBindingPath pncbItemSrc, INetCfgBindingPath pncbItemDest) { throw new NotImplementedException(); }

        public void EnumBindingPaths(uint dwFlags, out IEnumNetCfgBindingPath ppIEnum)
        {
            // Only EBP_ABOVE is served here, whereas Windows also enumerates the paths below a
            // component.
            if (dwFlags != EBP_ABOVE)
                throw new NotImplementedException();
            ppIEnum = new Enumerator(theAbove);
        }
    }

    /// <summary>
    /// A protocol bound directly to an adaptor. TCP/IP's paths start enabled and the packet
    /// driver's disabled.
    /// </summary>
    private class BindingPath : INetCfgBindingPath
    {
        private CNetCfg theNetCfg;
        private Component theOwner;
        private string theToken;

        public BindingPath(CNetCfg netCfg, Component owner, Component adaptor)
        {
            theNetCfg = netCfg;
            theOwner = owner;
            theToken = owner.theBindName + "->" + adaptor.theBindName;
            adaptor.theAbove.Add(this);
        }

        public NetHResult IsEnabled()
        {
            bool isEnabled;
            if (theNetCfg.thePending == null)
                return NetHResult.NETCFG_E_NOT_INITIALIZED;
            if (!theNetCfg.thePending.TryGetValue(theToken, out isEnabled))
                isEnabled = theOwner.theId != EthernetMappingPhysical.PacketDriverId;
            return isEnabled ? NetHResult.S_OK : NetHResult.S_FALSE;
        }

        public NetHResult Enable(int fEnable)
        {
            if (theNetCfg.thePending == null)
                return NetHResult.NETCFG_E_NOT_INITIALIZED;
            theNetCfg.thePending[theToken] = fEnable != 0;
            return NetHResult.S_OK;
        }

        /// <summary>
        /// IsSamePathAs, IsSubPathOf and EnumBindingInterfaces throw here, whereas Windows
        /// implements them.
        /// </summary>
        public NetHResult IsSamePathAs(INetCfgBindingPath pPath) { throw new NotImplementedException(); }
        public NetHResult IsSubPathOf(INetCfgBindingPath pPath) { throw new NotImplementedException(); }
        public void GetPathToken(out string ppszwPathToken) { ppszwPathToken = theToken; }
        public void GetOwner(out INetCfgComponent ppComponent) { ppComponent = theOwner; }
        public void GetDepth(out uint pcInterfaces) { pcInterfaces = 1; }
        public void EnumBindingInterfaces(out IEnumNetCfgBindingInterface ppenumInterface) { throw new NotImplementedException(); }
    }

    /// <summary>
    /// Hands out one item at each Next.
    /// </summary>
    private class Enumerator : IEnumNetCfgComponent, IEnumNetCfgBindingPath
    {
        private Queue<object> theItems;

        public Enumerator(IEnumerable<object> items)
        {
            theItems = new Queue<object>(items);
        }

        /// <summary>
        /// Ignores celt and returns at most one item per call, whereas the Windows enumerators can
        /// return up to celt items at once.
        /// </summary>
        public NetHResult Next(uint celt, out INetCfgComponent rgelt, out uint pceltFetched)
        {
            pceltFetched = theItems.Count > 0 ? 1u : 0u;
            rgelt = pceltFetched > 0 ? (INetCfgComponent)theItems.Dequeue() : null;
            return pceltFetched > 0 ? NetHResult.S_OK : NetHResult.S_FALSE;
        }

        NetHResult IEnumNetCfgBindingPath.Next(uint celt, out INetCfgBindingPath rgelt, out uint pceltFetched)
        {
            pceltFetched = theItems.Count > 0 ? 1u : 0u;
            rgelt = pceltFetched > 0 ? (INetCfgBindingPath)theItems.Dequeue() : null;
            return pceltFetched > 0 ? NetHResult.S_OK : NetHResult.S_FALSE;
        }
    }
}

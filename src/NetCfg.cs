using System;
using System.Runtime.InteropServices;

namespace PAlpha
{
    /// <summary>
    /// Wrapper around the Windows network configuration (INetCfg) object.
    /// </summary>
    public class NetCfg : IDisposable
    {
        private INetCfg theWrapped;
        private NetCfgLock theLock;
        private bool isInitialized;
        private bool isLocked;

        /// <summary>
        /// The wrapped COM object.
        /// </summary>
        public INetCfg Wrapped
        {
            get { return theWrapped; }
        }

        public NetCfg()
            : this(false)
        {
        }

        /// <summary>
        /// Create the configuration object, optionally taking the write lock.
        /// </summary>
        /// <param name="doLock"></param>
        public NetCfg(bool doLock)
        {
            theWrapped = (INetCfg)(object)new CNetCfg();
            // The lock object is obtained before Initialize because INetCfg only grants the write
            // lock before initialization.
            theLock = GetLock();
            if (doLock)
                Lock();
            // A failed Initialize leaves no object to dispose, so the lock is released here.
            try
            {
                Initialize();
            }
            catch
            {
                Unlock();
                throw;
            }
        }

        void IDisposable.Dispose()
        {
            // Teardown runs in the reverse of construction: Uninitialize first, then Unlock.
            // Dispose is implemented explicitly, so release happens only through using or an
            // IDisposable cast.
            if (theWrapped != null)
            {
                if (isInitialized)
                    Uninitialize();
                if (isLocked)
                    Unlock();
                theWrapped = null;
            }
        }

        public void Initialize()
        {
            NetHResult result = Wrapped.Initialize(IntPtr.Zero);
            // Already-initialized counts as success, so a second Initialize is harmless.
            if (result == NetHResult.S_OK || result == NetHResult.NETCFG_E_ALREADY_INITIALIZED)
            {
                isInitialized = true;
                return;
            }
            Marshal.ThrowExceptionForHR((int)result);
        }

        public void Uninitialize()
        {
            NetHResult result = Wrapped.Uninitialize();
            if (result != NetHResult.S_OK)
                Marshal.ThrowExceptionForHR((int)result);
            isInitialized = false;
        }

        public void Lock()
        {
            // Lock and Unlock track their state, so calling either twice is harmless.
            if (isLocked)
                return;
            theLock.Lock();
            isLocked = true;
        }

        public void Unlock()
        {
            if (!isLocked)
                return;
            theLock.Unlock();
            isLocked = false;
        }

        public NetCfgLock GetLock()
        {
            return new NetCfgLock((INetCfgLock)Wrapped);
        }

        public EnumNetCfgComponent EnumComponents(Guid classGuid)
        {
            IEnumNetCfgComponent components = null;
            Wrapped.EnumComponents(ref classGuid, out components);
            return new EnumNetCfgComponent(components);
        }

        /// <summary>
        /// Find a component by its id.  Returns null if it doesn't exist.
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        public NetCfgComponent FindComponent(string name)
        {
            INetCfgComponent component = null;
            NetHResult result = Wrapped.FindComponent(name, out component);
            if (result == NetHResult.S_OK)
                return new NetCfgComponent(component);
            // S_FALSE and adapter-not-found both mean the component is absent. Every other failure
            // throws.
            if (result == NetHResult.NETCFG_E_ADAPTER_NOT_FOUND || result == NetHResult.S_FALSE)
                return null;
            Marshal.ThrowExceptionForHR((int)result);
            return null;
        }

        public NetCfgClass QueryNetCfgClass(Guid guid)
        {
            object netCfgClass = null;
            Guid interfaceId = typeof(INetCfgClass).GUID;
            Wrapped.QueryNetCfgClass(ref guid, ref interfaceId, out netCfgClass);
            return new NetCfgClass((INetCfgClass)netCfgClass);
        }

        /// <summary>
        /// Apply the pending changes.  Returns true if a reboot is needed.
        /// </summary>
        /// <returns></returns>
        public bool Apply()
        {
            NetHResult result = Wrapped.Apply();
            if (result == NetHResult.S_OK)
                return false;
            // NETCFG_S_REBOOT is a success code, reported here as true. Other failures throw.
            if (result == NetHResult.NETCFG_S_REBOOT)
                return true;
            Marshal.ThrowExceptionForHR((int)result);
            return false;
        }

        public void Cancel()
        {
            Wrapped.Cancel();
        }
    }

    /// <summary>
    /// Network configuration with helpers for finding adaptors.
    /// </summary>
    internal class NetCfgHelper : NetCfg
    {
        public NetCfgHelper()
        {
        }

        public NetCfgHelper(bool doLock)
            : base(doLock)
        {
        }

        /// <summary>
        /// Find the network adaptor component with the given bind name.
        /// </summary>
        /// <param name="bindName"></param>
        /// <returns></returns>
        public NetCfgComponent ComponentByBindName(string bindName)
        {
            // Only the network adaptor class is searched. The first equal bind name wins, and a
            // missing one throws instead of returning null.
            EnumNetCfgComponent components = EnumComponents(GUID_DEVCLASS.NET);
            foreach (NetCfgComponent component in components)
            {
                if (component.BindName == bindName)
                    return component;
            }
            throw new Exception("Component with bind name not found: " + bindName);
        }
    }
}

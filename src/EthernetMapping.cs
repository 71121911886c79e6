using System;
using System.ComponentModel;
using System.IO;
using System.Xml;
using System.Windows.Forms;
using System.Collections;
using System.Collections.Generic;
using System.Management;

namespace PAlpha
{
    /// <summary>
    /// Base class for representing some sort of VaxStation->PC Ethernet
    /// mapping.
    /// </summary>
    public abstract class EthernetMapping : IConfig
    {
        #region MappingMode

        /// <summary>
        /// Possible mapping modes.
        /// </summary>
[TypeConverter(typeof(EnumNameConverter))]
        public enum Mode
        {
			/// <summary>
			/// The member names are written as the mapping_mode value in the emulator config and as
			/// MappingMode in saved settings, so renaming a member changes both outputs.
			/// </summary>
			[Description("Shared")]
			SHARED,
			[Description("Exclusive")]
			EXCLUSIVE_DELAYED,
			[Description("Exclusive (no promiscuous)")]
			EXCLUSIVE_IMMEDIATE,
			[Description("Exclusive (asynchronous address change)")]
			EXCLUSIVE_ASYNC,
        }
        #endregion
    
        /// <summary>
        /// List of current mapping modes supported by this mapping.
        /// </summary>
        public abstract Mode[] Modes { get; }
    
        /// <summary>
        /// Current mapping mode.
        /// </summary>
        private Mode theMode;

        /// <summary>
        /// Display name and bind name of this mapping.
        /// </summary>
        private string theDisplayName = "<none>";
        private string theBindName = "<none>";
        
        /// <summary>
        /// @name Construction and Destruction
        /// @{
        
        /// <summary>
        /// Make the default mapping.
        /// </summary>
        public EthernetMapping()
        {
            // Modes is virtual, so this runs the subclass override before the subclass constructor
            // body has run.
            theMode = Modes[0];
        }

        /// <summary>
        /// Make a mapping with the given display name and bind name.
        /// </summary>
        /// <param name="displayName"></param>
        /// <param name="bindName"></param>
        public EthernetMapping(string displayName, string bindName)
        {
            theDisplayName = displayName;
            theBindName = bindName;

            theMode = Modes[0];
        }
        /// @}

        /// <summary>
        /// Returns the display name of this mapping.
        /// </summary>
        public string DisplayName
        {
            get { return theDisplayName; }
        }

        /// <summary>
        /// The bind name of this mapping.
        /// </summary>
        public string BindName
        {
            get { return theBindName; }
        }
        
        /// <summary>
        /// Get/set the current mapping mode.
        /// </summary>
        public virtual Mode CurrentMode
        {
            get { return theMode; }
            set { theMode = value; }
        }
        
        /// <summary>
        /// Display an error message.
        /// </summary>
        /// <param name="message"></param>
        public void ReportError(string message)
        {
            MessageBox.Show(message, "Ethernet Mapping Error", 
                MessageBoxButtons.OK, MessageBoxIcon.Hand);
        }

        /// <summary>
        /// @name IConfig Implementation
        /// @{
        /// @}
        /// </summary>
        void IConfig.LoadConfig(XmlReader reader)
        {
            // Elements must appear in this order: DisplayName, BindName, MappingMode. Enum.Parse
            // here is case-sensitive and throws on a name that is not a Mode member.
            reader.ReadStartElement("EN0");

            theDisplayName = reader.ReadElementString("DisplayName");
            theBindName = reader.ReadElementString("BindName");
            // The loaded mode is not checked against Modes.
            CurrentMode = (Mode) Enum.Parse(typeof(Mode), reader.ReadElementString("MappingMode"));

            reader.ReadEndElement();
        }

        void IConfig.SaveConfig(XmlWriter writer)
        {
            writer.WriteStartElement("EN0");

            writer.WriteElementString("DisplayName", DisplayName);
            writer.WriteElementString("BindName", BindName);
            writer.WriteElementString("MappingMode", CurrentMode.ToString());

            writer.WriteEndElement();
        }

        void IConfig.SaveEmulatorConfig(StreamWriter w)
        {
            w.WriteLine("ESA0.iface=\"{0}\"", BindName);
	        MacAddress addr = MacAddress;
            switch (CurrentMode)
            {
				case Mode.SHARED:
					w.WriteLine("ESA0.mapping_mode=SHARED");
					// In shared mode bytes 1 to 5 are each raised by one and byte 0 is kept, so
					// the emulated card gets an address different from the host card's. Each byte
					// wraps with no carry: 08-00-2B-12-34-FF becomes 08-01-2C-13-35-00.
					for (int i = 1; i < 6; i++) {
						addr[i]++;
					}
					w.WriteLine("ESA0.macaddr=\"{0}\"", addr);
					break;
				case Mode.EXCLUSIVE_DELAYED:
                    w.WriteLine("ESA0.mapping_mode=EXCLUSIVE_DELAYED");
                    w.WriteLine("ESA0.macaddr=\"{0}\"", addr);
                    break;
                case Mode.EXCLUSIVE_IMMEDIATE:
                    w.WriteLine("ESA0.mapping_mode=EXCLUSIVE_IMMEDIATE");
                    w.WriteLine("ESA0.macaddr=\"{0}\"", addr);
                    break;
                case Mode.EXCLUSIVE_ASYNC:
                    w.WriteLine("ESA0.mapping_mode=EXCLUSIVE_ASYNC");
                    w.WriteLine("ESA0.macaddr=\"{0}\"", addr);
                    break;
            }
        }

        /// <summary>
        /// Check if this object has everything it needs in 
        /// order to save an emulator configuration. If important
        /// information is left out, add an error to the list.
        /// </summary>
        /// <param name="errors"></param>
        void IConfig.Check(List<string> errors)
        {
        }

        public override string ToString()
        {
            return DisplayName;
        }

        /// <summary>
        /// Returns a hash code for this object.  This requires
        /// that the access to the object is thread-safe and that
        /// we don't change DisplayName while the object is in 
        /// a collection that uses GetHashCode.
        /// </summary>
        /// <returns></returns>
        public override int GetHashCode()
        {
            // LoadConfig replaces DisplayName, so do not load into a mapping while it sits in a
            // hashed collection.
            return DisplayName.GetHashCode();
        }

		public override bool Equals(object obj)
		{
			EthernetMapping other = obj as EthernetMapping;
			if (other == null)
				return false;
			
			// Two mappings are equal when their display names match, whatever their bind name,
			// mode or subclass.
			return other.DisplayName == DisplayName;
		}

        public abstract void Start();
        public abstract void Stop();

        public abstract MacAddress MacAddress
        {
            get;
            set;
        }
    }

    /// <summary>
    /// The mapping that represents no physical adaptor at all.  The mac address
    /// of this mapping starts out as a fixed value but it can be modified.
    /// </summary>
    public class EthernetMappingNone : EthernetMapping
    {
        private MacAddress theMacAddress = MacAddress.Parse("00-00-00-00-00-015");

        public EthernetMappingNone()
            : base("None", "Loopback")
        {
        }

        public override Mode[] Modes
        {
            // A mapping with no adaptor offers only EXCLUSIVE_IMMEDIATE, and its Start and Stop do
            // nothing.
            get { return new Mode[] { Mode.EXCLUSIVE_IMMEDIATE }; }
        }

        public override void Start()
        {
        }

        public override void Stop()
        {
        }

        public override MacAddress MacAddress 
        { 
            get { return theMacAddress; }
            set { theMacAddress = value; }
        }
    }

    /// <summary>
    /// Class that represents a mapping to an actual (physical) adaptor with packet driver support.
    /// This includes all the necessary operations to tell Windows and the 'Packet Driver' component
    /// about the mapping (ie. protocol bindings, promiscuous mode, etc.)
    /// </summary>
    public abstract class EthernetMappingPhysical : EthernetMapping
    {
        public const string PacketDriverId = "sri_packet";

        /// <summary>
        /// The component id of this adaptor
        /// </summary>
        private string theId;
            
        /// <summary>
        /// Can this mapping do promiscuous mode?
        /// </summary>
        private bool isPromiscuousSupported;

        /// <summary>
        /// PnpDeviceID of this adaptor: Basically a plug and play id.
        /// </summary>
        private string thePnpId;
            
        /// <summary>
        /// Saved information about the packet driver bindings.
        /// </summary>
        private Hashtable theSavedBindings = new Hashtable();

        public EthernetMappingPhysical(string displayName, string bindName, string id, string pnpId, 
            bool promiscuous)
            : base(displayName, bindName)
        {
            isPromiscuousSupported = promiscuous;
            theId = id;
            thePnpId = pnpId;

            // Set again here because the base constructor read Modes while isPromiscuousSupported
            // was still false, and so it always picked EXCLUSIVE_IMMEDIATE.
            CurrentMode = Modes[0];
        }

        /// <summary>
        /// Get the component id of this mapping.
        /// </summary>
        public string Id
        {
            get { return theId; }
        }

        /// <summary>
        /// Get the modes supported by this mapping.
        /// </summary>
        public override Mode[] Modes
        {
            // Without promiscuous support the only mode offered is EXCLUSIVE_IMMEDIATE. With it,
            // SHARED is the default.
            get {  return isPromiscuousSupported ?
                       new Mode[] { Mode.SHARED, Mode.EXCLUSIVE_DELAYED} :
                       new Mode[] { Mode.EXCLUSIVE_IMMEDIATE }; }
        }

        /// <summary>
        /// Get the plug and play id of this mapping.
        /// </summary>
        public string PnpId
        {
            get { return thePnpId; }
        }

        public override MacAddress MacAddress
        {
            get
            {
                //
                // Get the mac address via a WMI call
                //
                ManagementObject netobject = FindNetworkAdaptor(PnpId);
                // Throws if no WMI adaptor has this PnpId or if Parse rejects the string. Each
                // read builds a new MacAddress.
                return MacAddress.Parse((string)netobject["MacAddress"]);
            }

            set
            {
                //
                // Set the mac address in the parameters section of the registry for this
                // network adaptor.
                //
                using (NetCfgHelper helper = new NetCfgHelper(false))
                {
                    using (NetCfgComponent component = helper.ComponentByBindName(BindName))
                    {
                        RegKey reg = new RegKey(component.OpenParamKey());

                        // Written as 12 hex digits with no separators, so 08-00-2B-12-34-56 is
                        // stored as 08002B123456.
                        string address = (string.Format("{0:X02}{1:X02}{2:X02}{3:X02}{4:X02}{5:X02}",
                            value[0], value[1], value[2], value[3], value[4], value[5]));

                        reg.SetValue("NetworkAddress", address);
                        reg = null;

                        DeviceControl dc = new DeviceControl(component.ClassGuid, component.PnpDevNodeId);
                        // The device is restarted so the driver reads the new NetworkAddress.
                        dc.Restart();
                    }
                }
            }
        }

        #region NetCfg Operations
        private static IComparer<NetCfgBindingPath> theDescendingSubPathComparer = new NetCfgBindingPath.SubPathComparer(SortOrder.Descending);
        private static IComparer<NetCfgBindingPath> theAscendingSubPathComparer = new NetCfgBindingPath.SubPathComparer(SortOrder.Ascending);
        #endregion

        public override void Start()
        {
            try
            {
                //
                // Disable other bindings so that the only functions that can see this
                // card are this and the packet driver
                //
                bool isExclusive = CurrentMode == Mode.EXCLUSIVE_DELAYED ||
                                   CurrentMode == Mode.EXCLUSIVE_IMMEDIATE;

                using (NetCfgHelper helper = new NetCfgHelper(true))
                {
                    using (NetCfgComponent component = helper.ComponentByBindName(BindName))
                    {
	                    // Start sorts ascending and Stop sorts descending, so restoring visits the
	                    // paths in the opposite order.
	                    List<NetCfgBindingPath> paths = new List<NetCfgBindingPath>(component.EnumBindingPathsAbove());
	                    paths.Sort(theAscendingSubPathComparer);
	
	                    // Clearing first keeps Add from throwing on tokens saved by an earlier
	                    // Start. A token repeated within one enumeration still throws and is
	                    // reported by the catch below.
	                    theSavedBindings.Clear();
	                    
	                    // Every path's state is recorded before anything changes, so Stop can put
	                    // it back.
	                    foreach (NetCfgBindingPath path in paths)    
	                        theSavedBindings.Add(path.PathToken, path.Enabled);

                        foreach (NetCfgBindingPath path in paths)
                        {
                            if (path.Owner.Id == PacketDriverId)
                            {
                                path.Enabled = true;
                                // Each change is read back and a failure is reported, but the loop
                                // goes on with the remaining paths.
                                if (!path.Enabled)
                                    ReportError("failed to enable the network protocol binding path: " + path.PathToken);
                            }
                            else if (isExclusive)
                            {
                                path.Enabled = false;
                                if (path.Enabled)
                                    ReportError("failed to disable the network protocol binding path: " + path.PathToken);
                            }
                        }
                        // Nothing is committed until Apply.
                        helper.Apply();
                    }
                }
            }
            catch(Exception e)
            {
				// Errors are shown to the user and not rethrown, so callers cannot tell whether
				// Start succeeded.
				ReportError(e.Message);
            }
        }

        public override void Stop()
        {
            try
            {
                using (NetCfgHelper helper = new NetCfgHelper(true))
                {
                    using (NetCfgComponent component = helper.ComponentByBindName(BindName))
                    {
	                    List<NetCfgBindingPath> paths = new List<NetCfgBindingPath>(component.EnumBindingPathsAbove());
	                    paths.Sort(theDescendingSubPathComparer);
	        
	        
	                    foreach (NetCfgBindingPath path in paths)
	                    {
	                        // A path that Start did not record gives null here, and the unboxing
	                        // throws. Stop therefore needs a prior Start on this same object with
	                        // the same set of paths.
	                        bool enable = (bool) theSavedBindings[path.PathToken];
	                        path.Enabled = enable;
	                    }
	
	                    helper.Apply();
	
	                    // Second pass: each state is set again after the first Apply and then
	                    // checked. Only this pass reports failures.
	                    foreach (NetCfgBindingPath path in paths)
	                    {
	                        bool enable = (bool ) theSavedBindings[path.PathToken];
	                        path.Enabled = enable;
	                        if (path.Enabled != enable)
	                            ReportError("Failed to restore the network protocol binding path status: " + path.PathToken);
	                    }
	
	                    helper.Apply();
	                }
                }
            }
            catch (Exception e)
            {
				ReportError(e.Message);
            }
        }

        public static EthernetMappingPhysical Make(string displayName, string bindName, string id, string pnpId)
        {
            ManagementObject netobject = FindNetworkAdaptor(pnpId);

            //
            // Make an instance of the appropriate type.
            //
            UInt16 type = (UInt16)netobject["AdapterTypeID"];

            switch (type)
            {
                case (UInt16)ManagementNAdapterType.Ethernet802_3:
                    // An adaptor reporting 802.3 can still be wireless, so its name is also looked
                    // up among the 802.11 WMI instances.
                    if (IsWireless(displayName))
                        return new EthernetMappingWireless(displayName, bindName, id, pnpId, false);
                    else
                        return new EthernetMappingEthernet(displayName, bindName, id, pnpId, true);

                // Wireless mappings are always made without promiscuous support, which leaves
                // EXCLUSIVE_IMMEDIATE as their only mode.
                case (UInt16)ManagementNAdapterType.IEEE80211Wireless:
                case (UInt16)ManagementNAdapterType.IEEE80211Radio:
                    return new EthernetMappingWireless(displayName, bindName, id, pnpId, false);

                default:
                    // Any other adaptor type cannot be mapped.
                    throw new Exception("Unsupported adaptor type");
            }
        }

        /// <summary>
        /// Check if the given device is wireless compatible.
        /// </summary>
        /// <param name="displayName"></param>
        /// <returns></returns>
        private static bool IsWireless(string displayName)
        {
            // An adaptor counts as wireless when some 802.11 instance has its display name as
            // InstanceName.
            ManagementClass querier = new ManagementClass("root\\WMI", "MSNdis_80211_ServiceSetIdentifier", null);
            ManagementObjectCollection adaptors = querier.GetInstances();

            // Any failure while enumerating counts as not wireless.
            try
            {
                foreach (ManagementObject wireless in adaptors)
                {
                    string name = (string)wireless["InstanceName"];
                    if (name == displayName)
                        return true;
                }
            }
            catch
            {
            }

            return false;
        }

        /// <summary>
        /// Find the WMI network adaptor object with the given plug and play id.
        /// </summary>
        /// <returns></returns>
        private static ManagementObject FindNetworkAdaptor(string pnpId)
        {
            ManagementClass querier = new ManagementClass("Win32_NetworkAdapter");
            ManagementObjectCollection adaptors = querier.GetInstances();

            // Adaptors whose PNPDeviceID cannot be read are skipped. If none matches, this throws,
            // and so do Make and the MacAddress getter.
            foreach (ManagementObject networkAdaptor in adaptors)
            {
                try
                {
                    if ((string)networkAdaptor["PNPDeviceID"] == pnpId)
                        return networkAdaptor;
                }
                catch
                {
                }
            }
            
            throw new Exception("Could not find management object for the network adaptor " + pnpId);
        }
    }

    /// <summary>
    /// An ethernet type of physical adaptor.  No addition behaviors for this type
    /// are currently supported.
    /// </summary>
    public class EthernetMappingEthernet : EthernetMappingPhysical
    {
        public EthernetMappingEthernet(string displayName, string bindName, string id, string pnpId, bool promiscuous)
            : base(displayName, bindName, id, pnpId, promiscuous)
        {
        }
    }

    /// <summary>
    /// A wireless type of physical adaptor.  No additional behaviors for this type are
    /// currently supported.
    /// </summary>
    public class EthernetMappingWireless : EthernetMappingPhysical
    {
        public EthernetMappingWireless(string displayName, string bindName, string id, string pnpId, bool promiscuous)
            : base(displayName, bindName, id, pnpId, promiscuous)
        {
        }
    }
}

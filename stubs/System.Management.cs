// Stand-in: the WMI classes of the framework's System.Management, for machines without Windows.
// Win32_NetworkAdapter and root\WMI's MSNdis_80211_ServiceSetIdentifier answer for the adaptors of
// the stand-in machine.
using System.Collections;
using System.Collections.Generic;
using PAlpha;

namespace System.Management
{
    public class ObjectGetOptions
    {
    }

    /// <summary>
    /// A WMI class whose instances are the stand-in machine's adaptors.
    /// </summary>
    public class ManagementClass
    {
        private string theScope;
        private string thePath;

        public ManagementClass(string path)
            : this(@"root\cimv2", path, null)
        {
        }

        public ManagementClass(string scope, string path, ObjectGetOptions options)
        {
            theScope = scope;
            thePath = path;
        }

        public ManagementObjectCollection GetInstances()
        {
            List<ManagementObject> instances = new List<ManagementObject>();
            foreach (StandInAdaptor adaptor in StandInAdaptor.All)
            {
                ManagementObject instance = new ManagementObject();
                // Only these two classes are answered, and each instance carries only the
                // properties set below. Any other class throws ArgumentException here, where
                // System.Management throws ManagementException.
                if (theScope == @"root\cimv2" && thePath == "Win32_NetworkAdapter")
                {
                    instance.theProperties["PNPDeviceID"] = adaptor.PnpDevNodeId;
                    instance.theProperties["MacAddress"] = adaptor.CurrentAddress;
                    instance.theProperties["AdapterTypeID"] = adaptor.AdapterTypeId;
                }
                else if (theScope == @"root\WMI" && thePath == "MSNdis_80211_ServiceSetIdentifier")
                {
                    if (!adaptor.IsWireless)
                        continue;
                    instance.theProperties["InstanceName"] = adaptor.DisplayName;
                }
                else
                    throw new ArgumentException("Invalid class " + theScope + ":" + thePath);
                instances.Add(instance);
            }
            return new ManagementObjectCollection(instances);
        }
    }

    public class ManagementObjectCollection : IEnumerable
    {
        private List<ManagementObject> theInstances;

        internal ManagementObjectCollection(List<ManagementObject> instances)
        {
            theInstances = instances;
        }

        public IEnumerator GetEnumerator()
        {
            return theInstances.GetEnumerator();
        }
    }

    public class ManagementObject
    {
        internal Dictionary<string, object> theProperties = new Dictionary<string, object>();

        /// <summary>
        /// A property's value; a name the instance does not have throws.
        /// </summary>
        public object this[string propertyName]
        {
            // A missing name throws KeyNotFoundException from the dictionary, where
            // System.Management throws ManagementException.
            get { return theProperties[propertyName]; }
        }
    }
}

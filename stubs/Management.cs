// Stand-in for WMI (System.Management), which Mono does not implement. It serves the two
// classes the program asks for, built from this machine's network interfaces:
// Win32_NetworkAdapter and root\WMI MSNdis_80211_ServiceSetIdentifier. Any other class throws.
using System.Collections;
using System.Collections.Generic;
using System.Net.NetworkInformation;

namespace System.Management
{
    public class ManagementObject
    {
        private Dictionary<string, object> theProperties = new Dictionary<string, object>();

        public object this[string propertyName]
        {
            get { return theProperties[propertyName]; }
            internal set { theProperties[propertyName] = value; }
        }
    }

    public class ManagementObjectCollection : IEnumerable
    {
        internal List<ManagementObject> theObjects = new List<ManagementObject>();

        public IEnumerator GetEnumerator()
        {
            return theObjects.GetEnumerator();
        }
    }

    public class ManagementClass
    {
        private string thePath;

        public ManagementClass(string path)
        {
            thePath = path;
        }

        /// <summary>
        /// This stub ignores scope and options. In System.Management, the scope picks the namespace
        /// the class is looked up in.
        /// </summary>
        public ManagementClass(string scope, string path, object options)
        {
            thePath = path;
        }

        public ManagementObjectCollection GetInstances()
        {
            // Any other class throws ArgumentException here, where System.Management throws
            // ManagementException.
            if (thePath != "Win32_NetworkAdapter" && thePath != "MSNdis_80211_ServiceSetIdentifier")
                throw new ArgumentException("WMI class not served: " + thePath);

            ManagementObjectCollection instances = new ManagementObjectCollection();
            foreach (NetworkInterface nic in NetworkInterface.GetAllNetworkInterfaces())
            {
                bool wireless = nic.NetworkInterfaceType == NetworkInterfaceType.Wireless80211;
                ManagementObject instance = new ManagementObject();
                if (thePath == "MSNdis_80211_ServiceSetIdentifier")
                {
                    if (!wireless)
                        continue;
                    instance["InstanceName"] = nic.Name;
                }
                else
                {
                    byte[] mac = nic.GetPhysicalAddress().GetAddressBytes();
                    instance["Name"] = nic.Name;
                    instance["GUID"] = nic.Id;
                    instance["PNPDeviceID"] = "NET\\" + nic.Id;
                    instance["AdapterTypeId"] = (ushort)(wireless ? 9 : 0);
                    // Loopback's all-zero address is no address.
                    instance["MACAddress"] = mac.Length != 6 || Array.TrueForAll(mac, b => b == 0) ?
                        null : BitConverter.ToString(mac).Replace('-', ':');
                }
                instances.theObjects.Add(instance);
            }
            return instances;
        }
    }
}

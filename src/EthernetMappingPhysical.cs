#region Using Directives

using System;
using System.Management;   // for nic status
using System.Collections.Generic;
using System.Collections;

#endregion

namespace PAlpha
{
    /// <summary>
    /// Base for mappings onto a real adaptor; only Make() chooses between the wired and wireless
    /// subclasses.
    /// </summary>
    public abstract class EthernetMappingPhysical : EthernetMapping
    {
        
        #region Constants

        public const string PacketDriverId = "sri_packet";   // this is the id you will find in the registry
        #endregion Constants

        #region Fields

        private ushort theId;
        private bool isPromiscuousSupported;
        private string theMac;
        /// <summary>
        /// Maps each binding path token to its enabled state as found by Start(); Stop() restores
        /// from it, so Stop() expects a prior Start() on the same instance.
        /// </summary>
        private Hashtable theSavedBindings = new Hashtable();

        #endregion Fields

        #region Constructors

        public EthernetMappingPhysical(string displayName, string bindName, ushort id, string macaddr, bool promiscuous) : base(displayName, bindName)
        {
            this.isPromiscuousSupported = promiscuous;
            this.theId = id;
            this.theMac = macaddr;

            // Modes is never empty, so index 0 always exists and is NORMAL.
            CurrentMode = Modes[0]; // normal
            return;
        }

        #endregion Constructors

        #region Properties

        /// <summary>
        /// windows adaptor interface number
        /// </summary>
        public ushort Id { get { return theId; } }

        /// <summary>
        /// physical mappings support the normal mode, promiscuous (wired) ones the exclusive modes too
        /// </summary>
        public override EthernetMapping.Mode[] Modes
        {
            get
            {
                // NORMAL comes first in both, so it is the default mode.
                return isPromiscuousSupported ?
                    new EthernetMapping.Mode[] {EthernetMapping.Mode.NORMAL, EthernetMapping.Mode.EXCLUSIVE_DELAYED, EthernetMapping.Mode.EXCLUSIVE_IMMEDIATE} :
                    new EthernetMapping.Mode[] {EthernetMapping.Mode.NORMAL};
            }
        }

        /// <summary>
        /// a 12 character hex string (uppercase)
        /// </summary>
        public string MacAddr { get { return theMac; } }

        public override MacAddress MacAddress
        {
            get
            {
                return MacAddress.Parse(MacAddr);
            }

            set
            {
                using (NetCfgHelper netcfg = new NetCfgHelper(false))
                {
                    // Something is more difficult here, because we have to tell the driver in the registry
                    // what we want the real mac address to be. When we hit apply/restart, then the driver
                    // can read the desired mac address from the registry and apply its stuff to the 
                    // specific network adaptor.
                    using (NetCfgComponent adaptorCom = netcfg.ComponentByBindName(BindName)) 
                    {
                        // The new address goes to the adaptor's NetworkAddress parameter in the
                        // registry; the driver picks it up only when restarted below.
                        RegKey nic = new RegKey(adaptorCom.OpenParamKey());
                        // Six bytes become twelve uppercase hex digits with no separators, e.g.
                        // 00-1A-2B-3C-4D-5E gives "001A2B3C4D5E".
                        string mac = string.Format("{0:X02}{1:X02}{2:X02}{3:X02}{4:X02}{5:X02}",
                            value[0], value[1], value[2], value[3], value[4], value[5]);
                        nic.SetValue("NetworkAddress", mac);
                        nic = null;

                        DeviceControl device = new DeviceControl(adaptorCom.ClassGuid, adaptorCom.PnpDevNodeId);
                        // The restart must follow the registry write, or the driver keeps its old
                        // address.
                        device.Restart();   // Driver should see the new mac address at this point. 
                        theMac = mac;
                    }
                }
            }
        }

        #endregion Properties

        #region Methods

        /// <summary>
        /// used to make an EthernetMappingWireless or an EthernetMappingEthernet
        /// </summary>
        public static EthernetMappingPhysical Make(string displayName, string bindName, ushort id, string macaddr)
        {
            // Id 0 is told apart by a WMI wireless query; 9 and 10 are always wireless; any other
            // id yields null, so callers must check.
            switch (id)
            {
                case 0:
                    return IsWireless(displayName) ?
                        new EthernetMappingWireless(displayName, bindName, id, macaddr, /* promiscuous */ false) : 
                        new EthernetMappingEthernet(displayName, bindName, id, macaddr, /* promiscuous */ true);

                case 9: case 10:
                    return new EthernetMappingWireless(displayName, bindName, id, macaddr, /* promiscuous */ false);

                default:
                    return null;
            }
        } // End of Make()

        public override void Start()
        {
            try
            {
                // True only in the two exclusive modes; only then are non-packet-driver paths
                // disabled.
                bool exclusive = CurrentMode == EthernetMapping.Mode.EXCLUSIVE_DELAYED ||
                    CurrentMode == EthernetMapping.Mode.EXCLUSIVE_IMMEDIATE;

                // Enable the driver and, in exclusive mode, disable everything else over the adaptor.
                // Start by enabling the binding to our driver.
                using (NetCfgHelper netcfg = new NetCfgHelper(true))
                {
                    using (NetCfgComponent adaptorCom = netcfg.ComponentByBindName(BindName))
                    {   // This gets me to the particular adaptorCom driver for a nic.
                        // We must enable the packet driver path before allowing other services
                        // or else notifying the switch box that we are active is difficult.

                        List<NetCfgBindingPath> boundPaths = new List<NetCfgBindingPath>(adaptorCom.EnumBindingPathsAbove());
                        // Ascending sub-path order enables paths from the bottom up, while Stop()
                        // undoes them in descending order.
                        boundPaths.Sort(theAscendingSubPathComparer);

						// The snapshot is retaken on every Start(), so a repeated Start()
						// overwrites the state Stop() will restore.
						theSavedBindings.Clear();
                        foreach (NetCfgBindingPath path in boundPaths)
						{
							// Hashtable.Add throws on a duplicate path token, which would end
							// Start() in the catch below before anything is applied.
							theSavedBindings.Add(path.PathToken, path.Enabled);
						}
						
						foreach (NetCfgBindingPath path in boundPaths)
						{
							if (path.Owner.Id == PacketDriverId)
							{
								// The setter can fail silently, so the value is read back to
								// detect it.
								path.Enabled = true;   // turn on this path
								if (!path.Enabled)
								{
									ReportError("failed to enable the network protocol binding path: " + path.PathToken);
								}
							}
							else
							{
								if (exclusive)
								{
                                    path.Enabled = false;   // turn off any other paths
									if (path.Enabled)
									{
										ReportError("failed to disable the network protocol binding path: " + path.PathToken);
									}
								}
							}
						}
						
                        // Nothing takes effect until Apply(); an exception before it leaves the
                        // bindings unchanged and is only reported.
                        netcfg.Apply();                                 
                    }
                }
            }
            catch (Exception x)
            {
                ReportError(x.Message);
            }
            return;
        } // End of Start()

		public override void Stop()
        {
			try
			{
				using (NetCfgHelper netcfg = new NetCfgHelper(true))
				{
					using (NetCfgComponent adaptorCom = netcfg.ComponentByBindName(BindName))	
					{   // This gets me to the particular adaptorCom driver for a nic.

						List<NetCfgBindingPath> boundPaths = new List<NetCfgBindingPath>(adaptorCom.EnumBindingPathsAbove());
						boundPaths.Sort(theDescendingSubPathComparer);

						foreach (NetCfgBindingPath path in boundPaths)
						{
							// A path missing from the snapshot gives null here and the cast
							// throws, ending Stop() in the catch.
							bool enabled = (bool)theSavedBindings[path.PathToken];
							path.Enabled = enabled;
						}
						
                        // Stop() applies twice, once from this pass and again after the read-back
                        // check, each time from the snapshot.
                        netcfg.Apply();  // make it so on the way up

						foreach (NetCfgBindingPath path in boundPaths)
						{
							bool enabled = (bool)theSavedBindings[path.PathToken];
							path.Enabled = enabled;
							if (path.Enabled != enabled)
							{
								ReportError("Failed to restore the network protocol binding path status: " + path.PathToken);
							}
						}
						netcfg.Apply();  // make it so on the way down
					}
				}
			}
			catch (Exception x)
			{
				ReportError(x.Message);
			}
			return;
		} // stop()

		#endregion Methods

		#region private machinery

		private static IComparer<NetCfgBindingPath> theDescendingSubPathComparer = new NetCfgBindingPath.SubPathComparer(System.Windows.Forms.SortOrder.Descending);
        private static IComparer<NetCfgBindingPath> theAscendingSubPathComparer = new NetCfgBindingPath.SubPathComparer(System.Windows.Forms.SortOrder.Ascending);
		
        private static bool IsWireless(string displayName)
        {

            // Only wireless adaptors expose an SSID instance, so a name match among them marks the
            // card as wireless.
            System.Management.ManagementClass wmi = new ManagementClass("root\\WMI", "MSNdis_80211_ServiceSetIdentifier", null);
            System.Management.ManagementObjectCollection instanceList = wmi.GetInstances();

            // Iterate through the list of wireless adaptor instances.
            try
            {
                foreach (System.Management.ManagementObject instance in instanceList)
                {
                    string instanceName = (string)instance["InstanceName"];
                    if (instanceName == displayName)
                    {   // it is wireless
                        return true;
                    }
                }
            }
            catch { /* ignore errors */ }

            return false;

        } // End of IsWireless()

        private static ManagementObject FindNetworkAdaptor(string pnpId)
        {
            ManagementClass wmi = new ManagementClass("Win32_NetworkAdapter");
            ManagementObjectCollection instanceList = wmi.GetInstances();

            // Iterate through the list of network adaptors.
            foreach (System.Management.ManagementObject instance in instanceList)
            {
                try
                {
                    if ((string)instance["PNPDeviceID"] == pnpId)
                    {
                        return instance;
                    }
                }
                catch { /* ignore errors */ }
            }
            // Reached when no adaptor has this PNP id; per-instance read errors are skipped rather
            // than thrown.
            throw new Exception("Could not find management object for the network adaptor " + pnpId);
        } // End of FindNetworkAdaptor()

        /// <summary>
        /// return true if and only if the driver accepts being switched into promiscuous mode;
        /// the previous mode is restored afterwards.
        /// </summary>
        private static bool SupportsPromiscuousMode(string bindName)
        {
            try
            {
                using (NDisDriver driver = new NDisDriver(bindName))
                {
                    bool pmode = driver.PromiscuousMode;
                    driver.PromiscuousMode = true;
                    bool support = driver.PromiscuousMode;
                    // The prior mode is put back before returning so the probe leaves the driver
                    // as it found it.
                    driver.PromiscuousMode = pmode;
                    return support;
                }
            }
            catch
            {
                // Any failure opening or switching the driver counts as no support.
                return false;
            }
        } // End of SupportsPromiscousMode()

        #endregion private machinery

    }
}

// Stand-in for the Windows network binding engine (INetCfg), an adaptor's registry parameters,
// device restarts and the NDIS driver. The NET components are this machine's network interfaces,
// bound by the same names as the WMI stand-in's GUID, each with two binding paths: the protocol
// ms_tcpip (enabled at first) and the packet driver sri_packet (disabled at first). Binding
// states, registry values and restart counts live in a plain text file of key=value lines in the
// temp folder: read when a NetCfg is made, binding changes written by Apply, registry values and
// restarts recorded at once.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.NetworkInformation;
using System.Windows.Forms;

namespace PAlpha
{
    public static class GUID_DEVCLASS
    {
        public static readonly Guid NET = new Guid("4d36e972-e325-11ce-bfc1-08002be10318");
    }

    public class NetCfg : IDisposable
    {
        internal static readonly string StateFile = Path.Combine(Path.GetTempPath(), "netcfg-state.txt");

        private bool isWriteLocked;
        private Dictionary<string, string> theState;
        private List<NetCfgComponent> theComponents = new List<NetCfgComponent>();

        public NetCfg() : this(false) { }

        /// <summary>
        /// Only a write-locked NetCfg can apply binding changes.
        /// </summary>
        public NetCfg(bool writeLock)
        {
            isWriteLocked = writeLock;
            theState = ReadState();
        }

        public EnumNetCfgComponent EnumComponents(Guid classGuid)
        {
            EnumNetCfgComponent components = new EnumNetCfgComponent();
            if (classGuid != GUID_DEVCLASS.NET)
                return components;
            foreach (NetworkInterface nic in NetworkInterface.GetAllNetworkInterfaces())
            {
                NetCfgComponent com = new NetCfgComponent(nic.Name, nic.Id, classGuid, "NET\\" + nic.Id);
                foreach (string protocol in new string[] { "ms_tcpip", EthernetMappingPhysical.PacketDriverId })
                {
                    NetCfgBindingPath path = new NetCfgBindingPath(protocol + "->" + nic.Id,
                        new NetCfgComponent(protocol, protocol, Guid.Empty, null));
                    string enabled;
                    path.Enabled = theState.TryGetValue("binding " + path.PathToken, out enabled) ?
                        Boolean.Parse(enabled) : protocol == "ms_tcpip";
                    com.thePaths.Add(path);
                }
                theComponents.Add(com);
                components.Add(com);
            }
            return components;
        }

        /// <summary>
        /// Write the binding states of every component this NetCfg handed out.
        /// </summary>
        public void Apply()
        {
            if (!isWriteLocked)
                throw new InvalidOperationException("NetCfg is not write-locked");
            Dictionary<string, string> state = ReadState();
            foreach (NetCfgComponent com in theComponents)
                foreach (NetCfgBindingPath path in com.thePaths)
                    state["binding " + path.PathToken] = path.Enabled.ToString();
            WriteState(state);
        }

        public void Dispose() { }

        internal static Dictionary<string, string> ReadState()
        {
            Dictionary<string, string> state = new Dictionary<string, string>();
            if (File.Exists(StateFile))
            {
                foreach (string line in File.ReadAllLines(StateFile))
                {
                    int i = line.IndexOf('=');
                    state[line.Substring(0, i)] = line.Substring(i + 1);
                }
            }
            return state;
        }

        internal static void WriteState(Dictionary<string, string> state)
        {
            List<string> lines = new List<string>();
            foreach (KeyValuePair<string, string> entry in state)
                lines.Add(entry.Key + "=" + entry.Value);
            File.WriteAllLines(StateFile, lines.ToArray());
        }
    }

    public class EnumNetCfgComponent : List<NetCfgComponent> { }

    public class NetCfgComponent : IDisposable
    {
        internal List<NetCfgBindingPath> thePaths = new List<NetCfgBindingPath>();

        internal NetCfgComponent(string id, string bindName, Guid classGuid, string pnpDevNodeId)
        {
            Id = id;
            BindName = bindName;
            ClassGuid = classGuid;
            PnpDevNodeId = pnpDevNodeId;
        }

        public string Id { get; private set; }
        public string BindName { get; private set; }
        public Guid ClassGuid { get; private set; }
        public string PnpDevNodeId { get; private set; }

        /// <summary>
        /// The component's parameter key, named after its bind name
        /// </summary>
        public object OpenParamKey()
        {
            return BindName;
        }

        public IEnumerable<NetCfgBindingPath> EnumBindingPathsAbove()
        {
            return thePaths;
        }

        public void Dispose() { }
    }

    public class NetCfgBindingPath
    {
        internal NetCfgBindingPath(string pathToken, NetCfgComponent owner)
        {
            PathToken = pathToken;
            Owner = owner;
        }

        /// <summary>
        /// The components from the owner down to the adaptor, joined by "->"
        /// </summary>
        public string PathToken { get; private set; }
        public NetCfgComponent Owner { get; private set; }
        public bool Enabled { get; set; }

        /// <summary>
        /// Orders paths by depth, then by token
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
                int result = x.PathToken.Split(new string[] { "->" }, StringSplitOptions.None).Length
                    - y.PathToken.Split(new string[] { "->" }, StringSplitOptions.None).Length;
                if (result == 0)
                    result = string.CompareOrdinal(x.PathToken, y.PathToken);
                return theOrder == SortOrder.Descending ? -result : result;
            }
        }
    }

    public class RegKey
    {
        private string theKey;

        public RegKey(object key)
        {
            theKey = (string)key;
        }

        public void SetValue(string name, object value)
        {
            Dictionary<string, string> state = NetCfg.ReadState();
            state[theKey + " " + name] = value.ToString();
            NetCfg.WriteState(state);
        }
    }

    public class DeviceControl
    {
        private string theDevNodeId;

        public DeviceControl(Guid classGuid, string devNodeId)
        {
            theDevNodeId = devNodeId;
        }

        /// <summary>
        /// Counts the restarts of the device
        /// </summary>
        public void Restart()
        {
            Dictionary<string, string> state = NetCfg.ReadState();
            string count;
            state["restart " + theDevNodeId] = (state.TryGetValue("restart " + theDevNodeId, out count) ? Int32.Parse(count) + 1 : 1).ToString();
            NetCfg.WriteState(state);
        }
    }

    /// <summary>
    /// The NDIS driver of one adaptor; it keeps the promiscuous mode it is set to.
    /// </summary>
    public class NDisDriver : IDisposable
    {
        public NDisDriver(string bindName) { }

        public bool PromiscuousMode { get; set; }

        public void Dispose() { }
    }
}

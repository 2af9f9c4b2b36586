/*
 * Concrete physical mapping that adds no behaviour of its own.
 */
#region Using Directives
using System.Management;
#endregion

namespace PAlpha
{
    public class EthernetMappingEthernet : EthernetMappingPhysical
    {
        #region Constructors
        /// <summary>
        /// Make creates this for non-wireless adaptors with id 0, passing promiscuous as true.
        /// </summary>
        public EthernetMappingEthernet(string displayName, string bindName, ushort id, string macaddr, bool promiscuous) : base(displayName, bindName, id, macaddr, promiscuous) { return; }
        #endregion Constructors
    }
 
}

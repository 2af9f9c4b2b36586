/*
 * Physical mapping subclass with no members beyond a forwarding constructor.
 */
#region Using Directives

using System.Management;

#endregion

namespace PAlpha
{
    public class EthernetMappingWireless : EthernetMappingPhysical
    {
        #region Constructors

        /// <summary>
        /// Make creates this for ids 9 and 10 and for wireless id 0 adaptors, always with
        /// promiscuous false, so Modes offers only NORMAL.
        /// </summary>
        public EthernetMappingWireless(string displayName, string bindName, ushort id, string macaddr, bool promiscuous) : base(displayName, bindName, id, macaddr, promiscuous) { return; }

        #endregion Constructors
    }
}

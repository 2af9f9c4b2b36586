#region Using Directives
using System;
#endregion

namespace PAlpha
{
    internal class NetCfgHelper : NetCfg
    {
        #region Constructors

        public NetCfgHelper() { return; }
        /// <summary>
        /// The flag is passed through to NetCfg unchanged; the mapping uses true when changing
        /// bindings and false when writing the address.
        /// </summary>
        public NetCfgHelper(bool writeLock) : base(writeLock) { return; }

        #endregion Constructors

        #region Methods

        /// <summary>
        /// Returns the first network-class component whose bind name matches exactly; throws if
        /// none does, so callers never get null.
        /// </summary>
        public NetCfgComponent ComponentByBindName(string bindname)
        {   // leaves the nic inf file open so that one can navigate from the nicinf down to the
            // PacketDriver() object that attaches to it.
            EnumNetCfgComponent enumCom = EnumComponents(GUID_DEVCLASS.NET);

            // search the network class components for a specific bind name
            foreach (NetCfgComponent com in enumCom)
            {
                if (com.BindName == bindname)
                {
                    return com;
                }
            }
            throw new Exception("Component with bind name not found: " + bindname);
        } // End of ComponentByBindName()

        #endregion Methods
    }
}

/*
 * Supplies the mapping used when an emulated adaptor is attached to nothing. It offers only the
 * PCAP mode, does nothing on Start and Stop, and just stores whatever MAC address it is given.
 */
namespace PAlpha{
    public class EthernetMappingNone : EthernetMapping {

        private MacAddress theMacAddress = MacAddress.Parse("00-00-00-00-00-15");

        public EthernetMappingNone() 
            : base("None", "None") 
        {
        }

        public override Mode[] Modes
        {
            get
            {
                return new Mode[] { Mode.PCAP };
            }
        }

        public override void Start() { }
        public override void Stop() { }
        
        public override MacAddress MacAddress
        {
            get { return theMacAddress; }
            set { theMacAddress = value; }
        }
    }
}

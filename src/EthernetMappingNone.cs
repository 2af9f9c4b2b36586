namespace PAlpha{
    public class EthernetMappingNone : EthernetMapping {

        private MacAddress theMacAddress = MacAddress.Parse("00-00-00-00-00-015");

        public EthernetMappingNone() 
            : base("None", "None") 
        {
        }

        public override Mode[] Modes
        {
            get
            {
                // The single entry holds default(Mode), the enum member with value zero.
                Mode[] aModes = new Mode[1];
                return aModes;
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

using System.Windows.Forms;

namespace PAlpha
{
    /// <summary>
    /// What a network adaptor of the emulator is mapped onto: nothing, or one of this
    /// machine's adaptors.
    /// </summary>
    public abstract class EthernetMapping
    {
        /// <summary>
        /// PCAP is the None mapping's single mode; the others are a host adaptor's.
        /// </summary>
        public enum Mode { PCAP, NORMAL, EXCLUSIVE_DELAYED, EXCLUSIVE_IMMEDIATE }

        private string theDisplayName;
        private string theBindName;
        private Mode theCurrentMode;

        public EthernetMapping(string displayName, string bindName)
        {
            theDisplayName = displayName;
            theBindName = bindName;
        }

        /// <summary>
        /// The name shown in the mapping list
        /// </summary>
        public string DisplayName { get { return theDisplayName; } }

        /// <summary>
        /// The name the emulator script uses for the mapping
        /// </summary>
        public string BindName { get { return theBindName; } }

        /// <summary>
        /// The modes this mapping offers
        /// </summary>
        public abstract Mode[] Modes { get; }

        public Mode CurrentMode
        {
            get { return theCurrentMode; }
            set { theCurrentMode = value; }
        }

        public abstract MacAddress MacAddress { get; set; }

        public abstract void Start();
        public abstract void Stop();

        protected void ReportError(string msg)
        {
            MessageBox.Show(msg, DisplayName, MessageBoxButtons.OK, MessageBoxIcon.Error);
        }

        public override string ToString()
        {
            return DisplayName;
        }
    }
}

/*
 * Lists this machine's network adaptors from WMI as mapping choices and lets the user pick a
 * mapping, its mode and a MAC address. Picking a mapping refills the mode list and address box
 * from that mapping. A mode change is written back to the mapping at once, and a changed valid
 * address is written back when the box loses focus. Through IConfig it saves and loads these
 * settings as XML, writes them as script lines, and checks the address. Start and Stop pass to the
 * selected mapping.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Management;
using System.Windows.Forms;
using System.Xml;

namespace PAlpha
{
    /// <summary>
    /// User interface for one network adaptor of the emulator: what it is mapped onto, the
    /// mode and the MAC address
    /// </summary>
    public class EthernetAdaptorControl : UserControl, IConfig
    {
        private IContainer components;
        private Label theLabel;
        private ComboBox theMappings;
        private ComboBox theModes;
        private TextBox theMacAddress;

        /// <summary>
        /// Constructor. Lists this machine's network adaptors.
        /// </summary>
        public EthernetAdaptorControl()
        {
            InitializeComponent();

            ManagementClass wmi = new ManagementClass("Win32_NetworkAdapter");
            foreach (ManagementObject adaptor in wmi.GetInstances())
            {
                string mac = (string)adaptor["MACAddress"];
                // WMI adaptors without an address are left out of the list.
                if (mac == null)
                    continue;
                // Colons are removed so "00:11:22:33:44:55" becomes twelve plain hex digits, a
                // form MacAddress.Parse accepts. As the tests show, Make returns null for an
                // adapter type other than 0 or 9, and the null check below skips it.
                EthernetMapping mapping = EthernetMappingPhysical.Make((string)adaptor["Name"],
                    (string)adaptor["GUID"], (ushort)adaptor["AdapterTypeId"], mac.Replace(":", ""));
                if (mapping != null)
                    theMappings.Items.Add(mapping);
            }
        }

        /// <summary>
        /// The adaptor's name. It also names the configuration element and the script lines.
        /// </summary>
        [Category("Ethernet Adaptor")]
        [Browsable(true)]
        public string Label
        {
            get { return theLabel.Text; }
            set { theLabel.Text = value; }
        }

        /// <summary>
        /// The selected mapping. A mapping that is not listed yet is added first.
        /// </summary>
        [Browsable(false)]
        public EthernetMapping CurrentMapping
        {
            get { return (EthernetMapping)theMappings.SelectedItem; }
            set
            {
                // A mapping that is not listed, such as a new None mapping, goes to the top.
                // Selecting it fires theMappings_SelectedIndexChanged, which replaces the mode
                // list and the address text.
                if (!theMappings.Items.Contains(value))
                    theMappings.Items.Insert(0, value);
                theMappings.SelectedItem = value;
            }
        }

        /// <summary>
        /// The current mapping's mode
        /// </summary>
        [Browsable(false)]
        public EthernetMapping.Mode CurrentMode
        {
            // Needs a selected mapping; SelectedItem is null before one is chosen.
            get { return CurrentMapping.CurrentMode; }
            set
            {
                CurrentMapping.CurrentMode = value;
                theModes.SelectedItem = value;
            }
        }

        public void Start()
        {
            CurrentMapping.Start();
        }

        public void Stop()
        {
            CurrentMapping.Stop();
        }

        /// <summary>
        /// Load configuration from XML element. A mapping whose adaptor is not listed becomes
        /// the None mapping.
        /// </summary>
        void IConfig.LoadConfig(XmlReader reader)
        {
            // The element is named after Label, so Label must be set to the same value that was
            // used when saving.
            reader.ReadStartElement(Label);
            string bindName = reader.ReadElementString("Mapping");
            EthernetMapping found = null;
            foreach (EthernetMapping mapping in theMappings.Items)
            {
                // The loop does not break. An exact BindName match overrides an earlier None pick,
                // and the last match wins. With items [None, eth0], "eth0" gives eth0 and "gone0"
                // gives None. With no match and no None mapping, found stays null.
                if (mapping.BindName == bindName || found == null && mapping is EthernetMappingNone)
                    found = mapping;
            }
            // The mapping is set before the mode and address are read, because selecting it resets
            // both. Otherwise the loaded values would be overwritten. The elements are read in the
            // order SaveConfig writes them.
            CurrentMapping = found;
            // Enum.Parse throws ArgumentException for a name that is not in Mode.
            CurrentMode = (EthernetMapping.Mode)Enum.Parse(typeof(EthernetMapping.Mode), reader.ReadElementString("Mode"));
            // Only the box changes here; the mapping keeps its own address until
            // theMacAddress_Leave runs.
            theMacAddress.Text = reader.ReadElementString("MacAddress");
            reader.ReadEndElement();
        }

        /// <summary>
        /// Save configuration to XML element
        /// </summary>
        void IConfig.SaveConfig(XmlWriter writer)
        {
            writer.WriteStartElement(Label);
            writer.WriteElementString("Mapping", CurrentMapping.BindName);
            writer.WriteElementString("Mode", CurrentMode.ToString());
            writer.WriteElementString("MacAddress", theMacAddress.Text);
            writer.WriteEndElement();
        }

        /// <summary>
        /// Save the emulator configuration
        /// </summary>
        void IConfig.SaveEmulatorConfig(StreamWriter w)
        {
            // Label "EWA" with the None mapping and PCAP mode gives EWA.mapping="None" and
            // EWA.mode="PCAP".
            w.WriteLine("{0}.mapping=\"{1}\"", Label, CurrentMapping.BindName);
            w.WriteLine("{0}.mode=\"{1}\"", Label, CurrentMode);
            w.WriteLine("{0}.mac=\"{1}\"", Label, theMacAddress.Text);
        }

        /// <summary>
        /// Check configuration
        /// </summary>
        void IConfig.Check(List<string> errors)
        {
            try
            {
                // The parsed value is discarded; only the format is checked.
                MacAddress.Parse(theMacAddress.Text);
            }
            catch (FormatException)
            {
                errors.Add(Label + ": invalid MAC address: " + theMacAddress.Text);
            }
        }

        /// <summary>
        /// Show the selected mapping's modes and address
        /// </summary>
        private void theMappings_SelectedIndexChanged(object sender, EventArgs e)
        {
            EthernetMapping mapping = CurrentMapping;
            // Clearing also clears the selection, so theModes_SelectedIndexChanged runs with a
            // null item.
            theModes.Items.Clear();
            foreach (EthernetMapping.Mode mode in mapping.Modes)
            {
                theModes.Items.Add(mode);
            }
            theModes.SelectedItem = mapping.CurrentMode;
            // This replaces any address the user has typed.
            theMacAddress.Text = mapping.MacAddress.Text;
        }

        private void theModes_SelectedIndexChanged(object sender, EventArgs e)
        {
            // SelectedItem is null while the list is being refilled.
            if (theModes.SelectedItem != null)
                CurrentMapping.CurrentMode = (EthernetMapping.Mode)theModes.SelectedItem;
        }

        /// <summary>
        /// A new valid address is handed to the mapping; for a host adaptor that writes the
        /// adaptor's address.
        /// </summary>
        private void theMacAddress_Leave(object sender, EventArgs e)
        {
            try
            {
                MacAddress mac = MacAddress.Parse(theMacAddress.Text);
                // The canonical texts are compared, so "001122334455" matches "00-11-22-33-44-55"
                // and nothing is assigned. The setter is only called on a real change, because the
                // tests show it writing a NetworkAddress and recording a device restart.
                if (mac.Text != CurrentMapping.MacAddress.Text)
                    CurrentMapping.MacAddress = mac;
            }
            catch (FormatException)
            {
                // Check reports it when the emulator is started.
            }
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Controls.Find looks up each child by its Name, as the tests do for "theMacAddress".
        /// </summary>
        private void InitializeComponent()
        {
            this.theLabel = new System.Windows.Forms.Label();
            this.theMappings = new System.Windows.Forms.ComboBox();
            this.theModes = new System.Windows.Forms.ComboBox();
            this.theMacAddress = new System.Windows.Forms.TextBox();
            this.SuspendLayout();
            // 
            // theLabel
            // 
            this.theLabel.AutoSize = true;
            this.theLabel.Location = new System.Drawing.Point(3, 6);
            this.theLabel.Name = "theLabel";
            this.theLabel.Size = new System.Drawing.Size(31, 13);
            this.theLabel.TabIndex = 0;
            this.theLabel.Text = "EWA";
            // 
            // theMappings
            // 
            this.theMappings.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.theMappings.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.theMappings.Location = new System.Drawing.Point(40, 3);
            this.theMappings.Name = "theMappings";
            this.theMappings.Size = new System.Drawing.Size(110, 21);
            this.theMappings.TabIndex = 1;
            this.theMappings.SelectedIndexChanged += new System.EventHandler(this.theMappings_SelectedIndexChanged);
            // 
            // theModes
            // 
            this.theModes.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.theModes.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.theModes.DropDownWidth = 140;
            this.theModes.Location = new System.Drawing.Point(154, 3);
            this.theModes.Name = "theModes";
            this.theModes.Size = new System.Drawing.Size(100, 21);
            this.theModes.TabIndex = 2;
            this.theModes.SelectedIndexChanged += new System.EventHandler(this.theModes_SelectedIndexChanged);
            // 
            // theMacAddress
            // 
            this.theMacAddress.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.theMacAddress.Location = new System.Drawing.Point(258, 3);
            this.theMacAddress.Name = "theMacAddress";
            this.theMacAddress.Size = new System.Drawing.Size(104, 20);
            this.theMacAddress.TabIndex = 3;
            this.theMacAddress.Leave += new System.EventHandler(this.theMacAddress_Leave);
            // 
            // EthernetAdaptorControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.theMacAddress);
            this.Controls.Add(this.theModes);
            this.Controls.Add(this.theMappings);
            this.Controls.Add(this.theLabel);
            this.Name = "EthernetAdaptorControl";
            this.Size = new System.Drawing.Size(365, 30);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}

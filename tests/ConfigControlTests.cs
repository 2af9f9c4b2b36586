using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using PAlpha;
using Xunit;

namespace PAlpha.Tests
{
    public class ConfigControlTests
    {
        [Fact]
        public void ImageCheckRefusesAMissingFileButNotADevice()
        {
            ImageFileControl disk = new ImageFileControl();
            disk.Label = "DKA100";
            List<string> errors = new List<string>();
            // This path is neither a device name nor an existing file, so it gives the only error.
            // The device name and the empty name both pass.
            disk.FileName = "/nonexistent/disk.vdisk";
            ((IConfig)disk).Check(errors);
            disk.FileName = "\\\\.\\Cdrom0";
            ((IConfig)disk).Check(errors);
            disk.FileName = "";
            ((IConfig)disk).Check(errors);
            Assert.Equal(new[] { "DKA100: disk image not found: /nonexistent/disk.vdisk" }, errors);
        }

        /// <summary>
        /// "015" parses as hex 0x15 because the leading zero still fits a byte. Twelve digits are
        /// split into pairs, and BitConverter prints them in upper case.
        /// </summary>
        [Theory]
        [InlineData("00-00-00-00-00-015", "00-00-00-00-00-15")]
        [InlineData("001a2B3C4D5E", "00-1A-2B-3C-4D-5E")]
        public void MacAddressParsesGroupsAndPlainDigits(string text, string expected)
        {
            Assert.Equal(expected, MacAddress.Parse(text).Text);
        }

        /// <summary>
        /// The cases are: five groups; "100", which is 256 and overflows into FormatException;
        /// "zz", which is not hex; an empty group, which Byte.Parse refuses; and eleven digits,
        /// which form one group without twelve characters.
        /// </summary>
        [Theory]
        [InlineData("00-00-00-00-00")]
        [InlineData("00-00-00-00-00-100")]
        [InlineData("zz-00-00-00-00-00")]
        [InlineData("00-00-00-00--00")]
        [InlineData("001A2B3C4D5")]
        public void MacAddressRefusesOtherForms(string text)
        {
            Assert.Throws<FormatException>(() => MacAddress.Parse(text));
        }

        [Fact]
        public void MakeTellsWiredFromWirelessAndRefusesOtherTypes()
        {
            // AdapterTypeId 0 gives a wired mapping with three modes, and 9 gives a wireless
            // mapping with NORMAL only, matching the stub's values.
            EthernetMappingPhysical wired = EthernetMappingPhysical.Make("wired0", "wired0", 0, "001122334455");
            Assert.IsType<EthernetMappingEthernet>(wired);
            Assert.Equal(new[] { EthernetMapping.Mode.NORMAL, EthernetMapping.Mode.EXCLUSIVE_DELAYED, EthernetMapping.Mode.EXCLUSIVE_IMMEDIATE }, wired.Modes);
            Assert.Equal("00-11-22-33-44-55", wired.MacAddress.Text);
            EthernetMappingPhysical wireless = EthernetMappingPhysical.Make("wlan0", "wlan0", 9, "001122334455");
            Assert.IsType<EthernetMappingWireless>(wireless);
            Assert.Equal(new[] { EthernetMapping.Mode.NORMAL }, wireless.Modes);
            Assert.Null(EthernetMappingPhysical.Make("other", "other", 5, "001122334455"));
        }

        /// <summary>
        /// Maps each binding path above the adaptor to its enabled flag, keyed by the owning
        /// protocol's Id, such as ms_tcpip and sri_packet.
        /// </summary>
        private static Dictionary<string, bool> Bindings(string bindName)
        {
            using (NetCfgHelper netcfg = new NetCfgHelper())
                return netcfg.ComponentByBindName(bindName).EnumBindingPathsAbove().ToDictionary(p => p.Owner.Id, p => p.Enabled);
        }

        [Fact]
        public void ExclusiveStartBindsOnlyThePacketDriverAndStopRestores()
        {
            string bindName;
            // Last throws InvalidOperationException if the machine reports no interfaces.
            using (NetCfgHelper netcfg = new NetCfgHelper())
                bindName = netcfg.EnumComponents(GUID_DEVCLASS.NET).Last().BindName;
            EthernetMappingPhysical mapping = EthernetMappingPhysical.Make(bindName, bindName, 0, "001122334455");
            mapping.CurrentMode = EthernetMapping.Mode.EXCLUSIVE_IMMEDIATE;
            Dictionary<string, bool> before = Bindings(bindName);

            // While the mapping runs in exclusive mode, only the packet driver stays bound. Stop
            // brings back the states captured before.
            mapping.Start();
            Assert.Equal(new Dictionary<string, bool> { { "ms_tcpip", false }, { "sri_packet", true } }, Bindings(bindName));
            mapping.Stop();
            Assert.Equal(before, Bindings(bindName));

            // The state file stays in the temp folder between runs and the restart count grows, so
            // the test only checks that a restart line exists and not its value.
            mapping.MacAddress = MacAddress.Parse("02-00-00-00-00-07");
            string[] state = File.ReadAllLines(NetCfg.StateFile);
            Assert.Contains(bindName + " NetworkAddress=020000000007", state);
            Assert.Contains(state, l => l.StartsWith("restart NET\\" + bindName + "="));
            Assert.Equal("02-00-00-00-00-07", mapping.MacAddress.Text);
        }

        [Fact]
        public void AdaptorControlRoundTripAndCheck()
        {
            EthernetAdaptorControl control = new EthernetAdaptorControl();
            control.Label = "EWA";
            // The None mapping is not listed, so it is inserted and selected, which rewrites the
            // address box. The address is therefore typed afterwards.
            control.CurrentMapping = new EthernetMappingNone();
            TextBox mac = (TextBox)control.Controls.Find("theMacAddress", true)[0];
            mac.Text = "00-00-00-00-00-05";
            StringWriter saved = new StringWriter();
            using (XmlWriter writer = XmlWriter.Create(saved, new XmlWriterSettings { OmitXmlDeclaration = true }))
                ((IConfig)control).SaveConfig(writer);
            // The None mapping's BindName is "None", and its mode, as expected here, is PCAP.
            Assert.Equal("<EWA><Mapping>None</Mapping><Mode>PCAP</Mode><MacAddress>00-00-00-00-00-05</MacAddress></EWA>", saved.ToString());

            // An adaptor that is no longer there becomes the None mapping.
            string gone = saved.ToString().Replace(">None<", ">gone0<");
            // "bad" splits into one group of three characters, so Parse throws and Check reports
            // the error.
            mac.Text = "bad";
            List<string> errors = new List<string>();
            ((IConfig)control).Check(errors);
            Assert.Equal(new[] { "EWA: invalid MAC address: bad" }, errors);
            ((IConfig)control).LoadConfig(XmlReader.Create(new StringReader(gone)));
            Assert.IsType<EthernetMappingNone>(control.CurrentMapping);
            // LoadConfig writes the saved address after choosing the mapping, so it replaces
            // "bad".
            Assert.Equal("00-00-00-00-00-05", mac.Text);
        }
    }
}

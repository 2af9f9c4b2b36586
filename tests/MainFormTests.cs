/*
 * These tests drive the one MainForm held by MainFormFixture through the "MainForm" collection, so
 * field values left by one test stay visible to the next, and each test sets the fields it relies
 * on. Control reads and writes are wrapped in theFixture.Ui so they run on the form's UI thread.
 * Waits use WaitFor, which checks its condition on that thread every 100 ms. The tests cover
 * startup defaults, a config file round trip, the generated emulator script, start and stop, and
 * making a disk image.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using PAlpha;
using Xunit;

namespace PAlpha.Tests
{
    /// <summary>
    /// The collection attribute ties this class to MainFormCollection, so every test receives the
    /// same fixture and form.
    /// </summary>
    [Collection("MainForm")]
    public class MainFormTests
    {
        private MainFormFixture theFixture;

        public MainFormTests(MainFormFixture fixture)
        {
            theFixture = fixture;
        }

        /// <summary>
        /// This searches all descendants of parent and takes the first match; an empty result makes
        /// the index throw IndexOutOfRangeException.
        /// </summary>
        private static T Find<T>(Control parent, string name) where T : Control
        {
            return (T)parent.Controls.Find(name, true)[0];
        }

        /// <summary>
        /// Only items already in the control's "theMappings" combo box can be picked; First throws
        /// when no item satisfies which.
        /// </summary>
        private static void SelectMapping(EthernetAdaptorControl control, Func<EthernetMapping, bool> which)
        {
            control.CurrentMapping = Find<ComboBox>(control, "theMappings").Items.Cast<EthernetMapping>().First(which);
        }

        [Fact]
        public void StartShowsTheThreeTabsAndTheDefaultDisks()
        {
            theFixture.Ui(() =>
            {
                TabControl tabs = theFixture.Find<TabControl>("theTab");
                Assert.Equal(new[] { "Configuration", "Logging", "About" }, tabs.TabPages.Cast<TabPage>().Select(p => p.Text));
                Assert.True(theFixture.Form.Visible);
                // The string literal is \\.\Cdrom0, which is expected as dka200's file name before
                // any test changes it.
                Assert.Equal("\\\\.\\Cdrom0", theFixture.Find<ImageFileControl>("dka200").FileName);
            });
        }

        [Fact]
        public void ConfigurationFileRestoresChangedFields()
        {
            string file = Path.GetTempFileName();
            theFixture.Ui(() =>
            {
                ImageFileControl dka100 = theFixture.Find<ImageFileControl>("dka100");
                SerialLineControl opa0 = theFixture.Find<SerialLineControl>("opa0");
                EthernetAdaptorControl esa = theFixture.Find<EthernetAdaptorControl>("esa");
                dka100.FileName = "/tmp/data.vdisk";
                Find<CheckBox>(opa0, "theDefaultCheckBox").Checked = false;
                Find<OpenFileSelectorControl>(opa0, "theExecutable").FileName = "/usr/bin/xterm";
                Find<TextBox>(opa0, "theArguments").Text = "-e telnet localhost 5000";
                Find<NumericUpDown>(opa0, "thePort").Value = 5000;
                // The bind name of the chosen physical mapping is kept so it can be compared after
                // reload.
                SelectMapping(esa, m => m is EthernetMappingPhysical && m.Modes.Length == 3);
                string bindName = esa.CurrentMapping.BindName;
                esa.CurrentMode = EthernetMapping.Mode.EXCLUSIVE_DELAYED;
                Find<TextBox>(esa, "theMacAddress").Text = "02-00-00-00-00-AA";
                theFixture.Form.SaveConfigFile(file);

                // Each field is set to a different value before loading, so the assertions prove
                // the file restored it rather than it being left unchanged.
                dka100.FileName = "";
                Find<CheckBox>(opa0, "theDefaultCheckBox").Checked = true;
                Find<OpenFileSelectorControl>(opa0, "theExecutable").FileName = "";
                Find<TextBox>(opa0, "theArguments").Text = "";
                Find<NumericUpDown>(opa0, "thePort").Value = 1;
                SelectMapping(esa, m => m is EthernetMappingNone);
                theFixture.Form.LoadConfigFile(file);

                Assert.Equal("/tmp/data.vdisk", dka100.FileName);
                Assert.False(Find<CheckBox>(opa0, "theDefaultCheckBox").Checked);
                Assert.Equal("/usr/bin/xterm", Find<OpenFileSelectorControl>(opa0, "theExecutable").FileName);
                Assert.Equal("-e telnet localhost 5000", Find<TextBox>(opa0, "theArguments").Text);
                Assert.Equal(5000, Find<NumericUpDown>(opa0, "thePort").Value);
                Assert.Equal(bindName, esa.CurrentMapping.BindName);
                Assert.Equal(EthernetMapping.Mode.EXCLUSIVE_DELAYED, esa.CurrentMode);
                Assert.Equal("02-00-00-00-00-AA", Find<TextBox>(esa, "theMacAddress").Text);

                // A failed load leaves the file free, and a second serial line opens beside the first.
                File.WriteAllText(file, "<Configuration><OPA0><UseDefault>maybe</UseDefault></OPA0></Configuration>");
                // "maybe" cannot be read as a boolean, so loading throws FormatException.
                Assert.Throws<FormatException>(() => theFixture.Form.LoadConfigFile(file));
                // Opening with FileShare.None succeeds only if the failed load no longer holds the
                // file open.
                File.Open(file, FileMode.Open, FileAccess.ReadWrite, FileShare.None).Dispose();
                // A second SerialLineControl is built and disposed while opa0 exists.
                new SerialLineControl().Dispose();
            });
            File.Delete(file);
        }

        [Fact]
        public void EmulatorScriptHasEachControlsLinesThenPowerOn()
        {
            string[] lines = null;
            theFixture.Ui(() =>
            {
                theFixture.Find<ImageFileControl>("dka0").FileName = "/tmp/system.vdisk";
                theFixture.Find<ImageFileControl>("dka100").FileName = "";
                // Controls.Find searches the whole form, so this takes the first
                // "theDefaultCheckBox" it returns.
                Find<CheckBox>(theFixture.Form, "theDefaultCheckBox").Checked = true;
                EthernetAdaptorControl esb = theFixture.Find<EthernetAdaptorControl>("esb");
                SelectMapping(esb, m => m is EthernetMappingNone);
                Find<TextBox>(esb, "theMacAddress").Text = "00-00-00-00-00-02";
                theFixture.Form.SaveEmulatorConfig();
                lines = File.ReadAllLines(Application.CommonAppDataPath + "/alpha.emu");
            });
            // The second line must be the OPA0 type; TrimStart drops any leading U+FEFF character
            // before comparing.
            Assert.Equal("OPA0.type=\"socket\"", lines[1].TrimStart('\uFEFF'));
            Assert.Contains("DKA0.file=\"/tmp/system.vdisk\"", lines);
            // dka100 has an empty file name, so no DKA100 lines are written.
            Assert.DoesNotContain(lines, l => l.StartsWith("DKA100"));
            Assert.Contains("DKA200.file=\"\\\\.\\Cdrom0\"", lines);
            // esb's settings appear under the EWB prefix as the last three settings, and "power
            // on" ends the script.
            Assert.Equal(new[] { "EWB.mapping=\"None\"", "EWB.mode=\"PCAP\"", "EWB.mac=\"00-00-00-00-00-02\"", "power on" },
                lines.Skip(lines.Length - 4));
        }

        [Fact]
        public void StartLocksTheConfigurationAndLogsTheEmulatorUntilStopped()
        {
            string disk = Path.GetTempFileName();
            theFixture.Ui(() =>
            {
                theFixture.Find<ImageFileControl>("dka0").FileName = disk;
                foreach (string name in new[] { "esa", "esb" })
                {
                    EthernetAdaptorControl control = theFixture.Find<EthernetAdaptorControl>(name);
                    SelectMapping(control, m => m is EthernetMappingNone);
                    Find<TextBox>(control, "theMacAddress").Text = "00-00-00-00-00-01";
                }
                // A failed check would wait in its message box, so it fails here first.
                List<string> errors = new List<string>();
                // Check adds messages to errors; these six names are the controls the assertion
                // requires to be free of errors.
                foreach (string name in new[] { "opa0", "dka0", "dka100", "dka200", "esa", "esb" })
                    ((IConfig)theFixture.Form.Controls.Find(name, true)[0]).Check(errors);
                Assert.Empty(errors);
            });
            // The click is posted with BeginInvoke, so this thread is free to poll the log while
            // the start handler runs.
            theFixture.Form.BeginInvoke((Action)(() => theFixture.Find<Button>("theStartButton").PerformClick()));
            TextBox log = theFixture.Find<TextBox>("theLogBox");
            Assert.True(theFixture.WaitFor(() => log.Text.Contains("alpha.exe: running")));
            theFixture.Ui(() =>
            {
                Assert.False(theFixture.Find<GroupBox>("theDisks").Enabled);
                Assert.True(theFixture.Find<Button>("theStopButton").Enabled);
                Assert.Equal("theLogTab", theFixture.Find<TabControl>("theTab").SelectedTab.Name);
            });

            // Reflection reads the private theEmulator field, so the run is stopped directly
            // instead of through the stop button.
            Emulator emulator = (Emulator)typeof(MainForm).GetField("theEmulator", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(theFixture.Form);
            emulator.Stop();
            // The test waits until the disks group is enabled again and the emulator's exit line
            // has been logged.
            Assert.True(theFixture.WaitFor(() => theFixture.Find<GroupBox>("theDisks").Enabled && log.Text.Contains("command: exit")));
            theFixture.Ui(() =>
            {
                Assert.True(theFixture.Find<Button>("theStartButton").Enabled);
                theFixture.Find<Button>("theClearButton").PerformClick();
                Assert.Equal("", log.Text);
            });
            File.Delete(disk);
        }

        [Fact]
        public void MakeEmptyDiskWritesAZeroImageOfTheTypesSize()
        {
            string file = Path.Combine(Path.GetTempPath(), "made.vdisk");
            MakeDiskForm form = null;
            theFixture.Ui(() =>
            {
                form = new MakeDiskForm();
                form.Show();
                Find<SaveFileSelectorControl>(form, "theFile").FileName = file;
                Find<Button>(form, "theMakeButton").PerformClick();
            });
            // The test waits up to 120 seconds for the make form to dispose itself after the
            // click.
            Assert.True(theFixture.WaitFor(() => form.IsDisposed, 120));
            FileInfo made = new FileInfo(file);
            Assert.Equal(1050040320L, made.Length);
            using (FileStream stream = made.OpenRead())
            {
                // The last 1 << 20 = 1,048,576 bytes are read by seeking back from the end, and
                // every byte must be zero.
                byte[] buffer = new byte[1 << 20];
                stream.Seek(-buffer.Length, SeekOrigin.End);
                stream.Read(buffer, 0, buffer.Length);
                Assert.All(buffer, b => Assert.Equal(0, b));
            }
            made.Delete();
        }
    }
}

/*
 * Main window that gathers the emulator's settings from six controls, runs the emulator, and shows
 * its log. The six controls are one serial line, three disk images and two Ethernet adaptors, and
 * each is handled through IConfig. The list of these controls fixes the order used to load and
 * save configuration files, to check settings, and to write the emulator script. The path of the
 * current configuration file is remembered between runs in default.xml, in the common application
 * data folder. Start checks the settings, writes alpha.emu, locks the editing controls and starts
 * the devices and then the emulator. When the emulator reports that it has stopped, the handler
 * runs on the UI thread, stops the devices, and either closes a deferred exit or unlocks the
 * controls.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Text;
using System.Windows.Forms;
using System.IO;
using System.Xml;

namespace PAlpha {
    /// <summary>
    /// Summary description for MainForm.
    /// </summary>
    public class MainForm : System.Windows.Forms.Form
    {
        /// <summary>
        /// Set by FormClosing when the user agrees to stop a running emulator. That close is
        /// cancelled, and the stopped handler calls Close again once the emulator reports it has
        /// stopped.
        /// </summary>
        private bool pendingClose = false;
        
        /// <summary>
        /// Path of the current configuration file, or null when none is known. It decides whether
        /// Save asks for a name and where the file dialogs open, and SaveDefault persists it
        /// through default.xml.
        /// </summary>
        private string theConfigFile;
        /// <summary>
        /// Order matters: LoadConfigFile hands the reader to each control in this order, so a file
        /// written by SaveConfigFile loads back only while this list is unchanged. The order also
        /// sets the order of the lines in the emulator script.
        /// </summary>
        private List<IConfig> theConfigs = new List<IConfig>();
        private Emulator theEmulator = new Emulator();
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Button theStartButton;
        private System.Windows.Forms.Button theExitButton;
        private System.Windows.Forms.GroupBox theDisks;
        private System.Windows.Forms.GroupBox theNetworkGroup;
        private System.Windows.Forms.TabControl theTab;
        private System.Windows.Forms.TabPage theConfigTab;
        private System.Windows.Forms.TabPage theLogTab;
        private System.Windows.Forms.TextBox theLogBox;
        private System.Windows.Forms.Button theClearButton;
        private System.Windows.Forms.Button theSaveAsButton;
        private System.Windows.Forms.Button theSaveButton;
        private System.Windows.Forms.Button theLoadButton;
        private System.Windows.Forms.Button theStopButton;
        private System.Windows.Forms.Button theMakeDiskButton;
        private System.Windows.Forms.GroupBox theSerialGroup;
        private System.Windows.Forms.Button theHelpButton;
        private ImageFileControl dka0;
        private ImageFileControl dka100;
        private ImageFileControl dka200;
        private EthernetAdaptorControl esa;
        private EthernetAdaptorControl esb;
        private SerialLineControl opa0;
        private System.Windows.Forms.TabPage theAboutTab;
        private System.Windows.Forms.Label theAboutLabel;
        private System.Windows.Forms.Label theVersionLabel;
        private System.Windows.Forms.Label theProductLabel;
        private System.Windows.Forms.PictureBox pbLogo;

        /// <summary>
        /// Defaults are set before the remembered configuration file is loaded, so values from that
        /// file override them. If that load fails, the user is told, and the values read before the
        /// failure stay.
        /// </summary>
        public MainForm()
        {
            
            // Must run first, because the controls used below are created here.
            InitializeComponent();

            // Register for event(s).
            theEmulator.StoppedEvent += new EventHandler(theEmulator_StoppedEvent);
            theEmulator.Logger.LogEvent += new LogEventHandler(Logger_LogEvent);

            // Setup defaults.
            dka0.Label = "DKA0";
            dka0.FileName = System.Environment.CurrentDirectory + "\\idleloop.vdisk";
            dka100.Label = "DKA100";
            dka200.Label = "DKA200";
            dka200.FileName = "\\\\.\\Cdrom0"; // Windows CD drive
            
            // Setup configuration.
            theConfigs.Add(opa0);
            theConfigs.Add(dka0);
            theConfigs.Add(dka100);
            theConfigs.Add(dka200);
            theConfigs.Add(esa);
            theConfigs.Add(esb);

            // Only fills theConfigFile; the configuration file itself is read in the next step.
            LoadDefault();

            // Try to load the default configuration file.
            if (theConfigFile != null) {
                try {
                    LoadConfigFile(theConfigFile);
                } catch (Exception ex) {
                    MessageBox.Show("Failed to load configuration", ex.Message);
                }
            }
        }

        /// <summary>
        /// Reads the ConfigFile element under a Default root in default.xml. Any failure, including
        /// a missing file, leaves theConfigFile null, so the form starts with the defaults set
        /// above.
        /// </summary>
        private void LoadDefault() {
            try {
                using (XmlTextReader aReader = new XmlTextReader(Application.CommonAppDataPath + "\\default.xml")) {
                    aReader.ReadStartElement("Default");
                    theConfigFile = aReader.ReadElementString("ConfigFile");
                    aReader.ReadEndElement();
                }
            } catch (Exception e) {
                theConfigFile = null;
            }
        }

        /// <summary>
        /// Writes theConfigFile into default.xml so that the next start can load the same file. If
        /// writing fails, theConfigFile is set to null.
        /// </summary>
        private void SaveDefault() {
            try {
                using (XmlTextWriter aWriter = new XmlTextWriter(Application.CommonAppDataPath + "\\default.xml", System.Text.Encoding.ASCII)) {
                    aWriter.Formatting = Formatting.Indented;

                    aWriter.WriteStartDocument();
                    aWriter.WriteStartElement("Default");
                    aWriter.WriteElementString("ConfigFile", theConfigFile);
                    aWriter.WriteEndElement();
                    aWriter.WriteEndDocument();
                }
            } catch (Exception e) {
                theConfigFile = null;
            }
        }
        
        /// <summary>
        /// Expects a Configuration root whose content each control consumes in list order.
        /// Exceptions reach the caller, and controls that were read before the failure keep their
        /// new values.
        /// </summary>
        public void LoadConfigFile(string name) {
            using (XmlTextReader aReader = new XmlTextReader(name)) {
                aReader.ReadStartElement("Configuration");
                foreach (IConfig config in theConfigs) {
                    config.LoadConfig(aReader);
                }
                aReader.ReadEndElement();
            }
        }

        /// <summary>
        /// Writes an indented ASCII document under a Configuration root, with each control adding
        /// its own elements in list order. Exceptions reach the caller.
        /// </summary>
        public void SaveConfigFile(string name) {
            using (XmlTextWriter aWriter = new XmlTextWriter(name, System.Text.Encoding.ASCII)) {
                aWriter.Formatting = Formatting.Indented;

                aWriter.WriteStartDocument();
                aWriter.WriteStartElement("Configuration");
                foreach (IConfig config in theConfigs) {
                    config.SaveConfig(aWriter);
                }
                aWriter.WriteEndElement();
                aWriter.WriteEndDocument();
            }
        }

        /// <summary>
        /// Overwrites alpha.emu in the common application data folder using the system's default
        /// encoding. Each control writes its lines first, and the script ends with a power on
        /// command.
        /// </summary>
        public void SaveEmulatorConfig() {
            using (StreamWriter aWriter = new StreamWriter(Application.CommonAppDataPath + "\\alpha.emu", false, System.Text.Encoding.Default)) {
                foreach (IConfig config in theConfigs) {
                    config.SaveEmulatorConfig(aWriter);
                }
                aWriter.WriteLine("power on");
            }
        }

        /// <summary>
        /// Every control adds its problems to one shared list, so all of them appear in one
        /// message. For example, errors A and B give "Configuration errors:\nA\nB", and the method
        /// returns true only when the list stays empty.
        /// </summary>
        public bool CheckConfig() {
            List<string> errors = new List<string>();
            foreach (IConfig config in theConfigs) {
                config.Check(errors);
            }
            if (errors.Count == 0) {
                return true;
            } else {
                string aMessage = "Configuration errors:";
                foreach (string error in errors) {
                    aMessage = aMessage + "\n" + error;
                }
                MessageBox.Show(aMessage, "Configuration Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
        }

        private void MainForm_Load(object sender, System.EventArgs e)
        {
        }

        private void theLoadButton_Click(object sender, System.EventArgs e)
        {
            // The dialog opens on the current file if one is known, otherwise in the common
            // application data folder.
            OpenFileDialog aDialog = new OpenFileDialog();
            aDialog.Filter = "Emulator Configuration Files (*.cfg)|*.cfg|All files (*.*)|*.*";
            aDialog.DefaultExt = ".cfg";
            if (theConfigFile == null) {
                aDialog.InitialDirectory = Application.CommonAppDataPath;
            } else {
                aDialog.FileName = theConfigFile;
            }
            DialogResult aResult = aDialog.ShowDialog();
            if (aResult == DialogResult.OK) {
                try {
                    LoadConfigFile(aDialog.FileName);
                    // The new path is adopted and persisted only after the whole load has
                    // succeeded.
                    theConfigFile = aDialog.FileName;
                    SaveDefault();
                } catch (Exception ex) {
                    MessageBox.Show("Failed to load configuration", ex.Message);
                    // Make sure the previous is loaded
                    try {
                        // A failed load may already have changed some controls, so the previous
                        // file, if any, is read again to restore them. An error during that reload
                        // is ignored.
                        if (theConfigFile != null) {
                            LoadConfigFile(theConfigFile);
                        }
                    } catch {
                        // Ignore for now.
                    }
                }
            }

        }

        /// <summary>
        /// Uses the same dialog setup as loading, and the path is remembered only after the save
        /// succeeds.
        /// </summary>
        private void theSaveAsButton_Click(object sender, System.EventArgs e)
        {
            SaveFileDialog aDialog = new SaveFileDialog();
            aDialog.Filter = "Emulator Configuration Files (*.cfg)|*.cfg|All files (*.*)|*.*";
            aDialog.DefaultExt = ".cfg";
            if (theConfigFile == null) {
                aDialog.InitialDirectory = Application.CommonAppDataPath;
            } else {
                aDialog.FileName = theConfigFile;
            }
            DialogResult aResult = aDialog.ShowDialog();
            if (aResult == DialogResult.OK) {
                try {
                    SaveConfigFile(aDialog.FileName);
                    theConfigFile = aDialog.FileName;
                    SaveDefault();
                } catch (Exception ex) {
                    MessageBox.Show("Failed to save configuration", ex.Message);
                }
            }
        }

        private void theSaveButton_Click(object sender, System.EventArgs e)
        {
            // Without a known path, Save falls back to Save As, which asks for one.
            if (theConfigFile == null) {
                theSaveAsButton_Click(sender, e);
                return;
            }
            try {
                SaveConfigFile(theConfigFile);
            } catch (Exception ex) {
                MessageBox.Show("Failed to save configuration", ex.Message);
            }
        }

        private void theStartButton_Click(object sender, System.EventArgs e)
        {
            // A failed check has already shown its message box, so nothing else changes.
            if (! CheckConfig()) {
                return;
            }
            SaveEmulatorConfig();
            theStopButton.Enabled = true;
            theStartButton.Enabled = false;
            
            // Move to log tab.
            if (theTab.SelectedTab == theConfigTab) {
                 theTab.SelectedTab = theLogTab;
            }

            // These stay disabled until the stopped handler enables them again, so the
            // configuration cannot be edited or reloaded while the emulator runs.
            theDisks.Enabled = false;
            theSerialGroup.Enabled = false;
            theNetworkGroup.Enabled = false;
            theSaveAsButton.Enabled = false;
            theSaveButton.Enabled = false;
            theLoadButton.Enabled = false;
            // The serial line and both adaptors are started before the emulator itself.
            opa0.Start();
            esa.Start();
            esb.Start();
            theEmulator.Start();
        }

        private void theStopButton_Click(object sender, System.EventArgs e)
        {
            DialogResult result;
            result = MessageBox.Show("Do you really want to stop the emulator?", "Stop Confirmation", MessageBoxButtons.OKCancel);
            if (result == DialogResult.Cancel) {
                return;
            }
            
            // Only the emulator and the serial line are stopped here. The adaptors are stopped,
            // and the buttons restored, in the stopped handler.
            theEmulator.Stop();
            opa0.Stop();
        }

        /// <summary>
        /// May be raised on another thread. BeginInvoke posts the same call to the UI thread and
        /// returns, so the steps below run only on the UI thread.
        /// </summary>
        private void theEmulator_StoppedEvent(object sender, EventArgs e) {
            // Force running on the UI thread.
            if (this.InvokeRequired) {
                this.BeginInvoke(new EventHandler(theEmulator_StoppedEvent), new object[]{sender, e});
                return;
            }
            
            esa.Stop();
            esb.Stop();
            opa0.Stop();

            // A close deferred by FormClosing is finished now. Calling Close runs FormClosing
            // again, which cancels only while IsRunning reports true.
            if (pendingClose) {
                Close();
                return;
            }
            
            theStopButton.Enabled = false;
            theStartButton.Enabled = true;

            theDisks.Enabled = true;
            theSerialGroup.Enabled = true;
            theNetworkGroup.Enabled = true;
            theSaveAsButton.Enabled = true;
            theSaveButton.Enabled = true;
            theLoadButton.Enabled = true;
        }

        /// <summary>
        /// Marshals to the UI thread in the same way as the stopped handler.
        /// </summary>
        private void Logger_LogEvent(Object sender, LogEventArgs args) {
            // Force running on the UI thread
            if (this.InvokeRequired) {
                this.BeginInvoke(new LogEventHandler(Logger_LogEvent), new object[]{sender, args});
                return;
            }
            // Replaces the whole text with args.Lines rather than appending. Moving the caret to
            // the end and scrolling keeps the newest line visible.
            theLogBox.Lines = args.Lines;
            theLogBox.SelectionStart = theLogBox.Text.Length;
            theLogBox.SelectionLength = 0;
            theLogBox.ScrollToCaret();
        }

        private void theClearButton_Click(object sender, System.EventArgs e)
        {
            // Clears only the box; the next log event sets its lines again from its arguments.
            theLogBox.Text = "";
        }

        private void theLogBox_TextChanged(object sender, System.EventArgs e)
        {
        }

        private void theExitButton_Click(object sender, System.EventArgs e)
        {
            Close();
        }

        private void MainForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            try {
                // While the emulator runs, either answer cancels this close. On OK, the emulator
                // and the serial line are stopped and pendingClose lets the stopped handler close
                // the form afterwards. Any exception here is swallowed, and the close then goes
                // ahead.
                if (theEmulator.IsRunning()) {
                    DialogResult aResult;
                    aResult = MessageBox.Show("The emulator is still running. Do you really want to stop the emulator and exit?", "The emulator is running.", MessageBoxButtons.OKCancel);
                    if (aResult == DialogResult.OK) {
                        theEmulator.Stop();
                        opa0.Stop();
                        e.Cancel = true;
                        pendingClose = true;
                    } else {
                        e.Cancel = true;
                    }
                }
            } catch {
            }
        }

        private void theMakeDiskButton_Click(object sender, System.EventArgs e)
        {
            MakeDiskForm aForm = new MakeDiskForm();
            // Shown modally, so the main form waits until it is closed.
            aForm.ShowDialog();
        }

        private void theHelpButton_Click(object sender, System.EventArgs e)
        {
            // Opens index.htm in the Help folder under the start-up folder, using the shell's
            // handler for that file type.
            System.Diagnostics.Process.Start(Application.StartupPath + "\\Help\\index.htm");
        }

        private void theUrl_Click(Object sender, LinkLabelLinkClickedEventArgs e) {
            string aUrl = e.Link.LinkData as string;
            // Simple verification is url
            if (aUrl != null && aUrl.StartsWith("www")) {
                System.Diagnostics.Process.Start("http://" + aUrl);
            }
        }

        private void pbLogo_Click(object sender, System.EventArgs e)
        {
            // A failure to launch a browser is ignored.
            try {
                System.Diagnostics.Process.Start("http://www.brinovia.example/");
            } catch {
                // Ignore
            }
        }

        private void theConfigTab_Click(object sender, System.EventArgs e)
        {
        
        }

        private void theAboutLabel_Click(object sender, System.EventArgs e)
        {
        
        }

        private void ethernetAdaptorControl1_Load(object sender, System.EventArgs e)
        {
        
        }

        #region Windows Form Designer generated code

        protected override void Dispose( bool disposing )
        {
            // Disposes the component container only on an explicit dispose, then lets the base
            // class release the form's own resources.
            if( disposing ) {
                if (components != null) {
                    components.Dispose();
                }
            }
            base.Dispose( disposing );
        }
        #endregion

        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            PAlpha.EthernetMappingNone ethernetMappingNone1 = new PAlpha.EthernetMappingNone();
            PAlpha.EthernetMappingNone ethernetMappingNone2 = new PAlpha.EthernetMappingNone();
            PAlpha.MacAddress macAddress1 = new PAlpha.MacAddress();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MainForm));
            this.theStartButton = new System.Windows.Forms.Button();
            this.theExitButton = new System.Windows.Forms.Button();
            this.theDisks = new System.Windows.Forms.GroupBox();
            this.theMakeDiskButton = new System.Windows.Forms.Button();
            this.dka0 = new PAlpha.ImageFileControl();
            this.dka100 = new PAlpha.ImageFileControl();
            this.dka200 = new PAlpha.ImageFileControl();
            this.theNetworkGroup = new System.Windows.Forms.GroupBox();
            this.esa = new PAlpha.EthernetAdaptorControl();
            this.esb = new PAlpha.EthernetAdaptorControl();
            this.theTab = new System.Windows.Forms.TabControl();
            this.theConfigTab = new System.Windows.Forms.TabPage();
            this.theSerialGroup = new System.Windows.Forms.GroupBox();
            this.opa0 = new PAlpha.SerialLineControl();
            this.theSaveAsButton = new System.Windows.Forms.Button();
            this.theSaveButton = new System.Windows.Forms.Button();
            this.theLoadButton = new System.Windows.Forms.Button();
            this.theLogTab = new System.Windows.Forms.TabPage();
            this.theClearButton = new System.Windows.Forms.Button();
            this.theLogBox = new System.Windows.Forms.TextBox();
            this.theAboutTab = new System.Windows.Forms.TabPage();
            this.theVersionLabel = new System.Windows.Forms.Label();
            this.theProductLabel = new System.Windows.Forms.Label();
            this.theAboutLabel = new System.Windows.Forms.Label();
            this.theStopButton = new System.Windows.Forms.Button();
            this.theHelpButton = new System.Windows.Forms.Button();
            this.pbLogo = new System.Windows.Forms.PictureBox();
            this.theDisks.SuspendLayout();
            this.theNetworkGroup.SuspendLayout();
            this.theTab.SuspendLayout();
            this.theConfigTab.SuspendLayout();
            this.theSerialGroup.SuspendLayout();
            this.theLogTab.SuspendLayout();
            this.theAboutTab.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pbLogo)).BeginInit();
            this.SuspendLayout();
            // 
            // theStartButton
            // 
            this.theStartButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.theStartButton.Location = new System.Drawing.Point(112, 492);
            this.theStartButton.Name = "theStartButton";
            this.theStartButton.Size = new System.Drawing.Size(54, 23);
            this.theStartButton.TabIndex = 0;
            this.theStartButton.Text = "Start";
            this.theStartButton.Click += new System.EventHandler(this.theStartButton_Click);
            // 
            // theExitButton
            // 
            this.theExitButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.theExitButton.Location = new System.Drawing.Point(232, 492);
            this.theExitButton.Name = "theExitButton";
            this.theExitButton.Size = new System.Drawing.Size(56, 23);
            this.theExitButton.TabIndex = 1;
            this.theExitButton.Text = "Exit";
            this.theExitButton.Click += new System.EventHandler(this.theExitButton_Click);
            // 
            // theDisks
            // 
            this.theDisks.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.theDisks.Controls.Add(this.theMakeDiskButton);
            this.theDisks.Controls.Add(this.dka0);
            this.theDisks.Controls.Add(this.dka100);
            this.theDisks.Controls.Add(this.dka200);
            this.theDisks.Location = new System.Drawing.Point(42, 38);
            this.theDisks.Name = "theDisks";
            this.theDisks.Size = new System.Drawing.Size(378, 133);
            this.theDisks.TabIndex = 6;
            this.theDisks.TabStop = false;
            this.theDisks.Text = "Disks";
            // 
            // theMakeDiskButton
            // 
            this.theMakeDiskButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.theMakeDiskButton.Location = new System.Drawing.Point(114, 102);
            this.theMakeDiskButton.Name = "theMakeDiskButton";
            this.theMakeDiskButton.Size = new System.Drawing.Size(150, 23);
            this.theMakeDiskButton.TabIndex = 7;
            this.theMakeDiskButton.Text = "Make Empty Disk";
            this.theMakeDiskButton.Click += new System.EventHandler(this.theMakeDiskButton_Click);
            // 
            // dka0
            // 
            this.dka0.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.dka0.FileName = "";
            this.dka0.Label = "text";
            this.dka0.Location = new System.Drawing.Point(4, 20);
            this.dka0.Name = "dka0";
            this.dka0.Size = new System.Drawing.Size(368, 21);
            this.dka0.TabIndex = 2;
            // 
            // dka100
            // 
            this.dka100.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.dka100.FileName = "";
            this.dka100.Label = "text";
            this.dka100.Location = new System.Drawing.Point(4, 47);
            this.dka100.Name = "dka100";
            this.dka100.Size = new System.Drawing.Size(368, 21);
            this.dka100.TabIndex = 3;
            // 
            // dka200
            // 
            this.dka200.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.dka200.FileName = "";
            this.dka200.Label = "text";
            this.dka200.Location = new System.Drawing.Point(4, 74);
            this.dka200.Name = "dka200";
            this.dka200.Size = new System.Drawing.Size(368, 21);
            this.dka200.TabIndex = 4;
            // 
            // theNetworkGroup
            // 
            this.theNetworkGroup.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.theNetworkGroup.Controls.Add(this.esa);
            this.theNetworkGroup.Controls.Add(this.esb);
            this.theNetworkGroup.Location = new System.Drawing.Point(42, 305);
            this.theNetworkGroup.Name = "theNetworkGroup";
            this.theNetworkGroup.Size = new System.Drawing.Size(378, 78);
            this.theNetworkGroup.TabIndex = 7;
            this.theNetworkGroup.TabStop = false;
            this.theNetworkGroup.Text = "Network";
            // 
            // esa
            // 
            this.esa.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            ethernetMappingNone1.CurrentMode = PAlpha.EthernetMapping.Mode.PCAP;
            macAddress1.Text = "00-00-00-00-00-01";
            ethernetMappingNone1.MacAddress = macAddress1;
            this.esa.CurrentMapping = ethernetMappingNone1;
            this.esa.CurrentMode = PAlpha.EthernetMapping.Mode.PCAP;
            this.esa.Label = "EWA";
            this.esa.Location = new System.Drawing.Point(7, 15);
            this.esa.Name = "esa";
            this.esa.Size = new System.Drawing.Size(365, 30);
            this.esa.TabIndex = 0;
            // 
            // esb
            // 
            this.esb.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            ethernetMappingNone2.CurrentMode = PAlpha.EthernetMapping.Mode.PCAP;
            macAddress1.Text = "00-00-00-00-00-01";
            ethernetMappingNone2.MacAddress = macAddress1;
            this.esb.CurrentMapping = ethernetMappingNone2;
            this.esb.CurrentMode = PAlpha.EthernetMapping.Mode.PCAP;
            this.esb.Label = "EWB";
            this.esb.Location = new System.Drawing.Point(7, 40);
            this.esb.Name = "esb";
            this.esb.Size = new System.Drawing.Size(365, 30);
            this.esb.TabIndex = 0;
            // 
            // theTab
            // 
            this.theTab.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.theTab.Controls.Add(this.theConfigTab);
            this.theTab.Controls.Add(this.theLogTab);
            this.theTab.Controls.Add(this.theAboutTab);
            this.theTab.Location = new System.Drawing.Point(2, 4);
            this.theTab.Name = "theTab";
            this.theTab.SelectedIndex = 0;
            this.theTab.Size = new System.Drawing.Size(473, 416);
            this.theTab.TabIndex = 8;
            // 
            // theConfigTab
            // 
            this.theConfigTab.Controls.Add(this.theSerialGroup);
            this.theConfigTab.Controls.Add(this.theSaveAsButton);
            this.theConfigTab.Controls.Add(this.theSaveButton);
            this.theConfigTab.Controls.Add(this.theLoadButton);
            this.theConfigTab.Controls.Add(this.theNetworkGroup);
            this.theConfigTab.Controls.Add(this.theDisks);
            this.theConfigTab.Location = new System.Drawing.Point(4, 22);
            this.theConfigTab.Name = "theConfigTab";
            this.theConfigTab.Padding = new System.Windows.Forms.Padding(3);
            this.theConfigTab.Size = new System.Drawing.Size(465, 390);
            this.theConfigTab.TabIndex = 0;
            this.theConfigTab.Text = "Configuration";
            this.theConfigTab.ToolTipText = "Emulator Configuration";
            this.theConfigTab.UseVisualStyleBackColor = true;
            this.theConfigTab.Click += new System.EventHandler(this.theConfigTab_Click);
            // 
            // theSerialGroup
            // 
            this.theSerialGroup.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.theSerialGroup.Controls.Add(this.opa0);
            this.theSerialGroup.Location = new System.Drawing.Point(42, 180);
            this.theSerialGroup.Name = "theSerialGroup";
            this.theSerialGroup.Size = new System.Drawing.Size(378, 118);
            this.theSerialGroup.TabIndex = 11;
            this.theSerialGroup.TabStop = false;
            this.theSerialGroup.Text = "OPA";
            // 
            // opa0
            // 
            this.opa0.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.opa0.Location = new System.Drawing.Point(6, 17);
            this.opa0.Name = "opa0";
            this.opa0.Size = new System.Drawing.Size(365, 95);
            this.opa0.TabIndex = 0;
            // 
            // theSaveAsButton
            // 
            this.theSaveAsButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.theSaveAsButton.Location = new System.Drawing.Point(305, 8);
            this.theSaveAsButton.Name = "theSaveAsButton";
            this.theSaveAsButton.Size = new System.Drawing.Size(106, 26);
            this.theSaveAsButton.TabIndex = 10;
            this.theSaveAsButton.Text = "Save As...";
            this.theSaveAsButton.Click += new System.EventHandler(this.theSaveAsButton_Click);
            // 
            // theSaveButton
            // 
            this.theSaveButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.theSaveButton.Location = new System.Drawing.Point(182, 8);
            this.theSaveButton.Name = "theSaveButton";
            this.theSaveButton.Size = new System.Drawing.Size(106, 26);
            this.theSaveButton.TabIndex = 9;
            this.theSaveButton.Text = "Save Config";
            this.theSaveButton.Click += new System.EventHandler(this.theSaveButton_Click);
            // 
            // theLoadButton
            // 
            this.theLoadButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.theLoadButton.Location = new System.Drawing.Point(57, 8);
            this.theLoadButton.Name = "theLoadButton";
            this.theLoadButton.Size = new System.Drawing.Size(106, 26);
            this.theLoadButton.TabIndex = 8;
            this.theLoadButton.Text = "Load Config";
            this.theLoadButton.Click += new System.EventHandler(this.theLoadButton_Click);
            // 
            // theLogTab
            // 
            this.theLogTab.Controls.Add(this.theClearButton);
            this.theLogTab.Controls.Add(this.theLogBox);
            this.theLogTab.Location = new System.Drawing.Point(4, 22);
            this.theLogTab.Name = "theLogTab";
            this.theLogTab.Padding = new System.Windows.Forms.Padding(3);
            this.theLogTab.Size = new System.Drawing.Size(465, 390);
            this.theLogTab.TabIndex = 1;
            this.theLogTab.Text = "Logging";
            this.theLogTab.ToolTipText = "View the emulator log";
            this.theLogTab.UseVisualStyleBackColor = true;
            // 
            // theClearButton
            // 
            this.theClearButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.theClearButton.Location = new System.Drawing.Point(188, 351);
            this.theClearButton.Name = "theClearButton";
            this.theClearButton.Size = new System.Drawing.Size(75, 23);
            this.theClearButton.TabIndex = 1;
            this.theClearButton.Text = "Clear";
            this.theClearButton.Click += new System.EventHandler(this.theClearButton_Click);
            // 
            // theLogBox
            // 
            this.theLogBox.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.theLogBox.Location = new System.Drawing.Point(0, 7);
            this.theLogBox.Multiline = true;
            this.theLogBox.Name = "theLogBox";
            this.theLogBox.ReadOnly = true;
            this.theLogBox.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.theLogBox.Size = new System.Drawing.Size(459, 338);
            this.theLogBox.TabIndex = 0;
            // 
            // theAboutTab
            // 
            this.theAboutTab.Controls.Add(this.theVersionLabel);
            this.theAboutTab.Controls.Add(this.theProductLabel);
            this.theAboutTab.Controls.Add(this.theAboutLabel);
            this.theAboutTab.Location = new System.Drawing.Point(4, 22);
            this.theAboutTab.Name = "theAboutTab";
            this.theAboutTab.Size = new System.Drawing.Size(465, 390);
            this.theAboutTab.TabIndex = 2;
            this.theAboutTab.Text = "About";
            this.theAboutTab.UseVisualStyleBackColor = true;
            // 
            // theVersionLabel
            // 
            this.theVersionLabel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.theVersionLabel.Location = new System.Drawing.Point(2, 28);
            this.theVersionLabel.Name = "theVersionLabel";
            this.theVersionLabel.Size = new System.Drawing.Size(463, 20);
            this.theVersionLabel.TabIndex = 2;
            this.theVersionLabel.Text = "Version 2.1.36.1";
            this.theVersionLabel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // theProductLabel
            // 
            this.theProductLabel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.theProductLabel.Location = new System.Drawing.Point(3, 6);
            this.theProductLabel.Name = "theProductLabel";
            this.theProductLabel.Size = new System.Drawing.Size(462, 21);
            this.theProductLabel.TabIndex = 1;
            this.theProductLabel.Text = "PersonalAphaDS20 Emulator";
            this.theProductLabel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // theAboutLabel
            // 
            this.theAboutLabel.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.theAboutLabel.Location = new System.Drawing.Point(3, 64);
            this.theAboutLabel.Name = "theAboutLabel";
            this.theAboutLabel.Size = new System.Drawing.Size(462, 282);
            this.theAboutLabel.TabIndex = 0;
            this.theAboutLabel.Text = resources.GetString("theAboutLabel.Text");
            this.theAboutLabel.Click += new System.EventHandler(this.theAboutLabel_Click);
            // 
            // theStopButton
            // 
            this.theStopButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.theStopButton.Enabled = false;
            this.theStopButton.Location = new System.Drawing.Point(172, 492);
            this.theStopButton.Name = "theStopButton";
            this.theStopButton.Size = new System.Drawing.Size(54, 23);
            this.theStopButton.TabIndex = 9;
            this.theStopButton.Text = "Stop";
            this.theStopButton.Click += new System.EventHandler(this.theStopButton_Click);
            // 
            // theHelpButton
            // 
            this.theHelpButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.theHelpButton.Location = new System.Drawing.Point(295, 492);
            this.theHelpButton.Name = "theHelpButton";
            this.theHelpButton.Size = new System.Drawing.Size(59, 23);
            this.theHelpButton.TabIndex = 10;
            this.theHelpButton.Text = "Help";
            this.theHelpButton.Click += new System.EventHandler(this.theHelpButton_Click);
            // 
            // pbLogo
            // 
            this.pbLogo.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.pbLogo.Image = ((System.Drawing.Image)(resources.GetObject("pbLogo.Image")));
            this.pbLogo.Location = new System.Drawing.Point(86, 426);
            this.pbLogo.Name = "pbLogo";
            this.pbLogo.Size = new System.Drawing.Size(302, 62);
            this.pbLogo.TabIndex = 11;
            this.pbLogo.TabStop = false;
            this.pbLogo.Click += new System.EventHandler(this.pbLogo_Click);
            // 
            // MainForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(477, 517);
            this.Controls.Add(this.pbLogo);
            this.Controls.Add(this.theHelpButton);
            this.Controls.Add(this.theStopButton);
            this.Controls.Add(this.theTab);
            this.Controls.Add(this.theExitButton);
            this.Controls.Add(this.theStartButton);
            this.HelpButton = true;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MinimumSize = new System.Drawing.Size(485, 521);
            this.Name = "MainForm";
            this.Text = "PersonalAlphaDS20 v2.1.36.1";
            this.Load += new System.EventHandler(this.MainForm_Load);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.MainForm_FormClosing);
            this.theDisks.ResumeLayout(false);
            this.theNetworkGroup.ResumeLayout(false);
            this.theTab.ResumeLayout(false);
            this.theConfigTab.ResumeLayout(false);
            this.theSerialGroup.ResumeLayout(false);
            this.theLogTab.ResumeLayout(false);
            this.theLogTab.PerformLayout();
            this.theAboutTab.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pbLogo)).EndInit();
            this.ResumeLayout(false);

        }
        #endregion
    }
}

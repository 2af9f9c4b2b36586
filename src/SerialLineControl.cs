/*
 * Edits the OPA0 serial line settings and turns them into emulator configuration text. The form
 * state round-trips through LoadConfig and SaveConfig as an OPA0 element whose four children come
 * in a fixed order. SaveEmulatorConfig writes either a fixed socket setup on port 20000 or a
 * telnet setup built from the chosen executable, arguments and port. The default check box decides
 * which of the two is used and enables the custom fields only when it is cleared.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using System.Xml;
using System.IO;

namespace PAlpha
{
    /// <summary>
    /// User interface for seriel line configuration for PersonalAlpha
    /// </summary>
    public class SerialLineControl : UserControl, IConfig
    {
        /// The default port number. A somewhat random port number
        private const decimal DefaultPort = 20000;
        /// <summary>
        /// This is the append-mode log writer; the constructor opens it and Dispose closes it.
        /// </summary>
        private StreamWriter theTrace;

        private IContainer components;
        private Label label1;
        private TextBox theArguments;
        private Label label2;
        private Label label3;
        private CheckBox theDefaultCheckBox;
        private Label label4;
        private NumericUpDown thePort;
        private OpenFileSelectorControl theExecutable;

        /// <summary>
        /// Constructor
        /// </summary>
        public SerialLineControl()
        {
            // If the log file below cannot be opened, the FileStream constructor throws and the
            // control is not created.
            InitializeComponent();

            // The log is opened for append, so earlier sessions are kept, and shared, so another
            // instance can open it too. The writer stays open until the control is disposed.
            theTrace = new StreamWriter(new FileStream(Application.CommonAppDataPath + "\\serial.log",
                FileMode.Append, FileAccess.Write, FileShare.ReadWrite));
        }

        //***********************
        // A useful interface for tracing

        private void Trace(string msg, params object[] args)
        {
        }

        /// <summary>
        /// Load configuration from XML element
        /// </summary>
        /// <param name="reader"></param>
        void IConfig.LoadConfig(XmlReader reader)
        {
            
            // The children are read in exactly the order SaveConfig writes them, and a missing or
            // reordered element makes the reader throw. Setting Checked fires the CheckedChanged
            // handler, so the enabled state of the fields follows the loaded value.
            reader.ReadStartElement("OPA0");
            theDefaultCheckBox.Checked =  Boolean.Parse(reader.ReadElementString("UseDefault"));
            theExecutable.FileName = reader.ReadElementString("FileName");
            theArguments.Text = reader.ReadElementString("Arguments");
            // The port was saved from a decimal; a value outside the control's range of 1 to 32767
            // makes this assignment throw.
            thePort.Value = Int32.Parse(reader.ReadElementString("Port"));
            reader.ReadEndElement();

        }

        /// <summary>
        /// Save configuration to XML element
        /// </summary>
        /// <param name="writer"></param>
        void IConfig.SaveConfig(XmlWriter writer)
        {
            
            writer.WriteStartElement("OPA0");
            // bool.ToString writes True or False, which Boolean.Parse in LoadConfig reads back.
            writer.WriteElementString("UseDefault",theDefaultCheckBox.Checked.ToString());
            writer.WriteElementString("FileName",theExecutable.FileName);
            writer.WriteElementString("Arguments",theArguments.Text);
            writer.WriteElementString("Port",thePort.Value.ToString());
            writer.WriteEndElement();
        }

        /// <summary>
        /// Save the emulator configuration. This method is called just before
        /// the emulator is started
        /// </summary>
        /// <param name="w">The emulator configutation file</param>
        void IConfig.SaveEmulatorConfig(StreamWriter w)
        {
            // Both branches start with the same memory line and end with the same load line; only
            // the OPA0 lines differ between them.
            if (theDefaultCheckBox.Checked)
            {
                w.WriteLine("memory 1024");
                w.WriteLine("OPA0.type=\"socket\"");
                // With DefaultPort at 20000 this writes OPA0.port=":20000", and the command line
                // on the next line points the terminal at that same port on localhost.
                w.WriteLine("OPA0.port=\":{0}\"", DefaultPort);
                w.WriteLine("OPA0.command='putty.exe -raw -P {0} localhost'", DefaultPort);
                w.WriteLine("load 1 PK");
            }
            else
            {
                w.WriteLine("memory 1024");
                w.WriteLine("OPA0.type=\"telnet\"");
                // For example, port 123, executable C:\t\term.exe and arguments -x give
                // OPA0.port=":123" and OPA0.command='"C:\t\term.exe" -x'; the inner quotes keep a
                // path that contains spaces together.
                w.WriteLine("OPA0.port=\":{0}\"", thePort.Value);
                w.WriteLine("OPA0.command='\"{0}\" {1}'", theExecutable.FileName,theArguments.Text);
                w.WriteLine("load 1 PK");
            }
        }

        /// <summary>
        /// Check configuration
        /// </summary>
        /// <param name="errors">List of errors</param>
        void IConfig.Check(List<string> errors)
        {
        }

        /// <summary>
        /// Start execution
        /// </summary>
        public void Start()
        {
            Trace("Start serial line");
        }

        private void ReportError(string header,string msg)
        {
                MessageBox.Show(msg,header,
                    MessageBoxButtons.OK,MessageBoxIcon.Error);
        }

        /// <summary>
        /// Stop execution
        /// </summary>
        public void Stop()
        {
            Trace("Stopping terminal");
        }

        private void theDefaultCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            // The custom fields matter only when the default is off, because SaveEmulatorConfig
            // ignores them otherwise; the designer starts them disabled to match the box, which is
            // checked at first.
            if (theDefaultCheckBox.Checked)
            {
                Trace("Default check box checked");
                theExecutable.Enabled = false;
                theArguments.Enabled = false;
                thePort.Enabled = false;
            }
            else
            {
                Trace("Default check box unchecked");
                theExecutable.Enabled = true;
                theArguments.Enabled = true;
                thePort.Enabled = true;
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
            // Closing the writer flushes the appended log and releases the shared file handle.
            if (disposing)
            {
                theTrace.Close();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The port box accepts 1 to 32767 and starts at 123; the executable selector requires an
        /// existing file and uses exe as its default extension.
        /// </summary>
        private void InitializeComponent()
        {
            this.label1 = new System.Windows.Forms.Label();
            this.theArguments = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.theDefaultCheckBox = new System.Windows.Forms.CheckBox();
            this.label4 = new System.Windows.Forms.Label();
            this.thePort = new System.Windows.Forms.NumericUpDown();
            this.theExecutable = new PAlpha.OpenFileSelectorControl();
            ((System.ComponentModel.ISupportInitialize)(this.thePort)).BeginInit();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(3, 4);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(35, 13);
            this.label1.TabIndex = 0;
            this.label1.Text = "OPA0";
            // 
            // theArguments
            // 
            this.theArguments.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.theArguments.Enabled = false;
            this.theArguments.Location = new System.Drawing.Point(112, 48);
            this.theArguments.Name = "theArguments";
            this.theArguments.Size = new System.Drawing.Size(243, 20);
            this.theArguments.TabIndex = 2;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(3, 27);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(90, 13);
            this.label2.TabIndex = 3;
            this.label2.Text = "Terminal emulator";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(4, 51);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(57, 13);
            this.label3.TabIndex = 4;
            this.label3.Text = "Arguments";
            // 
            // theDefaultCheckBox
            // 
            this.theDefaultCheckBox.AutoSize = true;
            this.theDefaultCheckBox.Checked = true;
            this.theDefaultCheckBox.CheckState = System.Windows.Forms.CheckState.Checked;
            this.theDefaultCheckBox.Location = new System.Drawing.Point(112, 4);
            this.theDefaultCheckBox.Name = "theDefaultCheckBox";
            this.theDefaultCheckBox.Size = new System.Drawing.Size(162, 17);
            this.theDefaultCheckBox.TabIndex = 5;
            this.theDefaultCheckBox.Text = "Use default terminal emulator";
            this.theDefaultCheckBox.CheckedChanged += new System.EventHandler(this.theDefaultCheckBox_CheckedChanged);
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(5, 72);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(59, 13);
            this.label4.TabIndex = 6;
            this.label4.Text = "TCPIP port";
            // 
            // thePort
            // 
            this.thePort.Enabled = false;
            this.thePort.Location = new System.Drawing.Point(112, 72);
            this.thePort.Maximum = new decimal(new int[] {
            32767,
            0,
            0,
            0});
            this.thePort.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.thePort.Name = "thePort";
            this.thePort.Size = new System.Drawing.Size(62, 20);
            this.thePort.TabIndex = 7;
            this.thePort.Value = new decimal(new int[] {
            123,
            0,
            0,
            0});
            // 
            // theExecutable
            // 
            this.theExecutable.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.theExecutable.CheckFileExists = true;
            this.theExecutable.CheckPathExists = true;
            this.theExecutable.DefaultExt = "exe";
            this.theExecutable.Enabled = false;
            this.theExecutable.FileName = "";
            this.theExecutable.Filter = "Executable Files (*.exe)|*.exe|All files (*.*)|*.*";
            this.theExecutable.InitialDirectory = "";
            this.theExecutable.Location = new System.Drawing.Point(112, 24);
            this.theExecutable.Name = "theExecutable";
            this.theExecutable.Size = new System.Drawing.Size(243, 21);
            this.theExecutable.TabIndex = 1;
            this.theExecutable.Title = "";
            // 
            // SerialLineControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.thePort);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.theDefaultCheckBox);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.theArguments);
            this.Controls.Add(this.theExecutable);
            this.Controls.Add(this.label1);
            this.Name = "SerialLineControl";
            this.Size = new System.Drawing.Size(358, 99);
            ((System.ComponentModel.ISupportInitialize)(this.thePort)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

    }
}

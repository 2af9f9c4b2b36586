using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Windows.Forms;
using System.Xml;

namespace PAlpha
{
    /// <summary>
    /// User interface for one disk image of the emulator
    /// </summary>
    public class ImageFileControl : UserControl, IConfig
    {
        /// Device names such as \\.\Cdrom0 name a drive, not a file.
        private const string DevicePrefix = "\\\\.\\";

        private IContainer components;
        private Label theLabel;
        private OpenFileSelectorControl theFile;

        /// <summary>
        /// Constructor
        /// </summary>
        public ImageFileControl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The device name. It also names the configuration element and the script lines.
        /// </summary>
        [Category("Image File")]
        [Browsable(true)]
        public string Label
        {
            get { return theLabel.Text; }
            set { theLabel.Text = value; }
        }

        /// <summary>
        /// The disk image file name
        /// </summary>
        [Category("Image File")]
        [Browsable(true)]
        public string FileName
        {
            get { return theFile.FileName; }
            set { theFile.FileName = value; }
        }

        /// <summary>
        /// Load configuration from XML element
        /// </summary>
        void IConfig.LoadConfig(XmlReader reader)
        {
            reader.ReadStartElement(Label);
            FileName = reader.ReadElementString("FileName");
            reader.ReadEndElement();
        }

        /// <summary>
        /// Save configuration to XML element
        /// </summary>
        void IConfig.SaveConfig(XmlWriter writer)
        {
            writer.WriteStartElement(Label);
            writer.WriteElementString("FileName", FileName);
            writer.WriteEndElement();
        }

        /// <summary>
        /// Save the emulator configuration. A disk with no file name is left out.
        /// </summary>
        void IConfig.SaveEmulatorConfig(StreamWriter w)
        {
            if (FileName != "")
            {
                w.WriteLine("{0}.file=\"{1}\"", Label, FileName);
            }
        }

        /// <summary>
        /// Check configuration
        /// </summary>
        void IConfig.Check(List<string> errors)
        {
            if (FileName != "" && !FileName.StartsWith(DevicePrefix) && !File.Exists(FileName))
            {
                errors.Add(Label + ": disk image not found: " + FileName);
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

        private void InitializeComponent()
        {
            this.theLabel = new System.Windows.Forms.Label();
            this.theFile = new PAlpha.OpenFileSelectorControl();
            this.SuspendLayout();
            // 
            // theLabel
            // 
            this.theLabel.AutoSize = true;
            this.theLabel.Location = new System.Drawing.Point(3, 4);
            this.theLabel.Name = "theLabel";
            this.theLabel.Size = new System.Drawing.Size(35, 13);
            this.theLabel.TabIndex = 0;
            this.theLabel.Text = "DKA0";
            // 
            // theFile
            // 
            this.theFile.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.theFile.CheckFileExists = true;
            this.theFile.CheckPathExists = true;
            this.theFile.DefaultExt = "vdisk";
            this.theFile.FileName = "";
            this.theFile.Filter = "Disk Image Files (*.vdisk)|*.vdisk|All files (*.*)|*.*";
            this.theFile.InitialDirectory = "";
            this.theFile.Location = new System.Drawing.Point(60, 0);
            this.theFile.Name = "theFile";
            this.theFile.Size = new System.Drawing.Size(308, 21);
            this.theFile.TabIndex = 1;
            this.theFile.Title = "";
            // 
            // ImageFileControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.theFile);
            this.Controls.Add(this.theLabel);
            this.Name = "ImageFileControl";
            this.Size = new System.Drawing.Size(368, 21);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}

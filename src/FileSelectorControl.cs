/*
 * Provides a text box paired with a "..." button for entering a file name, and leaves the dialog
 * itself to subclasses, which must assign theDialog in their constructors. Each designer property
 * except FileName passes straight through to that dialog, while FileName keeps the text box and
 * the dialog's own name in step. A click seeds the dialog with the typed name, shows it over the
 * owning form, and copies the chosen name back only when the user confirms.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;

namespace PAlpha
{
    /// <summary>
    /// Representing a file name selector control
    /// </summary>
    public  abstract class FileSelectorControl : UserControl
    {
        private IContainer components;
        private TextBox theTextBox;
        private Button theButton;

        /// <summary>
        /// The dialog box used for selecting the file
        /// </summary>
        protected FileDialog theDialog;

        /// <summary>
        /// Contructor. 
        /// </summary>
        public FileSelectorControl()
        {
            // This runs before any subclass constructor body, so theDialog is still null here, and
            // the dialog-backed properties below throw if they are used before the subclass
            // assigns it.
            InitializeComponent();
        }
        

        /// <summary>
        /// File name
        /// </summary>
        [Category("File Selector")]
        [Browsable(true)]
        public string FileName
        {
            get { return theTextBox.Text; }
            // The setter writes both places so the typed text and the dialog's starting name
            // agree; the getter reads only the text box, so typed edits count even if the dialog
            // is never opened.
            set { theTextBox.Text = value; theDialog.FileName = value; }
        }

        /// <summary>
        /// Initial directory
        /// </summary>
        [Category("File Selector")]
        [Browsable(true)]
        public string InitialDirectory
        {
            get { return theDialog.InitialDirectory; }
            set { theDialog.InitialDirectory = value; }
        }

        /// <summary>
        /// The default extention 
        /// </summary>
        [Category("File Selector")]
        [Browsable(true)]
        public string DefaultExt { 
            get { return theDialog.DefaultExt; } 
            set { theDialog.DefaultExt = value; } 
        }
       
        /// <summary>
        /// File extension filter
        /// </summary>
        [Category("File Selector")]
        [Browsable(true)]
        public string Filter
        {
            get { return theDialog.Filter;  }
            set { theDialog.Filter = value; }
        }

        /// <summary>
        /// Dialog box title
        /// </summary>
        [Category("File Selector")]
        [Browsable(true)]
        public string Title
        {   
            get { return theDialog.Title; }
            set { theDialog.Title = value; }
        }

        /// <summary>
        /// Check if the file exists before closing the dialog
        /// </summary>
        [Category("File Selector")]
        [Browsable(true)]
        public bool CheckFileExists { 
            get { return theDialog.CheckFileExists; } 
            set { theDialog.CheckFileExists = value;  } 
        }

        /// <summary>
        /// Check if the path exists before closing the dialog
        /// </summary>
        [Category("File Selector")]
        [Browsable(true)]
        public bool CheckPathExists
        {
            get { return theDialog.CheckPathExists; }
            set { theDialog.CheckPathExists = value; }
        }

        /// <summary>
        /// Show the dialog box and take over the selected file name
        /// </summary>
        private void theButton_Click(object sender, EventArgs e)
        {
            Control control = sender as Control;
            DialogResult result = DialogResult.OK;
            try
            {
                // If opening the dialog with the typed name throws, the catch retries once with an
                // empty name; an exception from that retry goes on to the caller.
                theDialog.FileName = FileName;
                result = theDialog.ShowDialog(control.FindForm());
            }
            catch
            {
                theDialog.FileName = "";
                result = theDialog.ShowDialog(control.FindForm());
            }
            // On Cancel the text box is left as it was; on OK the value goes through the FileName
            // setter, which updates both the box and the dialog.
            if (result == DialogResult.OK)
                FileName = theDialog.FileName;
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
        /// The 207-pixel text box sits at x 0 and the 21-pixel button right after it at x 207,
        /// filling the 229-pixel control; the anchors stretch the box and keep the button on the
        /// right edge when the control is resized.
        /// </summary>
        private void InitializeComponent()
        {
            this.theTextBox = new System.Windows.Forms.TextBox();
            this.theButton = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // theTextBox
            // 
            this.theTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.theTextBox.Location = new System.Drawing.Point(0, 0);
            this.theTextBox.Name = "theTextBox";
            this.theTextBox.Size = new System.Drawing.Size(207, 20);
            this.theTextBox.TabIndex = 0;
            // 
            // theButton
            // 
            this.theButton.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.theButton.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.theButton.Location = new System.Drawing.Point(207, 0);
            this.theButton.Name = "theButton";
            this.theButton.Size = new System.Drawing.Size(21, 20);
            this.theButton.TabIndex = 1;
            this.theButton.Text = "...";
            this.theButton.Click += new System.EventHandler(this.theButton_Click);
            // 
            // FileSelectorControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.theButton);
            this.Controls.Add(this.theTextBox);
            this.Name = "FileSelectorControl";
            this.Size = new System.Drawing.Size(229, 21);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }

}

/*
 * Creates a zero-filled disk image file of a chosen geometry on a worker thread while the dialog
 * shows progress. The Make click handler checks the inputs, locks them, sizes the progress bar and
 * starts Routine, which calls Make. Make reads the selection back through Invoke, writes one zero
 * buffer per cylinder and steps the bar through Invoke after each one, then Routine closes the
 * form. theThread doubles as the busy flag that both buttons check.
 */
using System;
using System.IO;
using System.Threading;
using System.ComponentModel;
using System.Windows.Forms;

namespace PAlpha
{
    /// <summary>
    /// Dialog form for making new disks
    /// </summary>
    public class MakeDiskForm : Form
    {
        /// <summary>
        /// Geometry for one disk type, fixed at construction; the block count and byte size are
        /// derived once in the constructor.
        /// </summary>
        private class DiskInfo
        {
            private string theType;
            private string theName;
            private UInt64 theSectorSize;
            private UInt64 theNumSectors;
            private UInt64 theNumTracks;
            private UInt64 theNumCylinders;
            private UInt64 theNumBlocks;
            private UInt64 theSize;

            internal DiskInfo(string name,string type,
                UInt64 sectorSize, UInt64 numSectors, UInt64 numTracks,UInt64 numCylinders)
            {
                theName = name;
                theType = type;
                theNumSectors = numSectors;
                theNumCylinders = numCylinders;
                theNumTracks = numTracks;
                theSectorSize = sectorSize;

                // For rz26, 57 sectors × 2570 cylinders × 14 tracks = 2,050,860 blocks, and × 512
                // bytes = 1,050,040,320 bytes.
                theNumBlocks = theNumSectors * theNumCylinders * theNumTracks;
                theSize = theNumBlocks * theSectorSize;
            }

            public UInt64 SectorSize { get { return theSectorSize; } }
            public UInt64 NumSectors { get { return theNumSectors; } }
            public UInt64 NumTracks { get { return theNumTracks; } }
            public UInt64 NumCylinders { get { return theNumCylinders; } }
            public UInt64 NumBlocks { get { return theNumBlocks; } }
            public UInt64 Size { get { return theSize; } }

            public override string ToString()
            {
                // The combo box shows each item through this text. For rz26, integer division
                // gives 1,050,040,320 / 1024 / 1024 = 1001, so the item reads "1001MB, rz26".
                return string.Format("{0}MB, {1}", theSize / 1024 / 1024, theType);
            }
        }


        private delegate void VoidDelegate();


        /// <summary>
        /// These are the offered types; their arguments follow the constructor order of name, type,
        /// sector size, sectors, tracks and cylinders.
        /// </summary>
        private static DiskInfo[] DiskInfos = new DiskInfo[] {
            new DiskInfo("rz26", "rz26", 512, 57, 14, 2570),
            new DiskInfo("rz27", "rz27", 512, 143, 16, 1366),
            new DiskInfo("rz28", "rz28", 512, 99, 16, 2595),
            new DiskInfo("rz29", "rz29", 512, 113, 20, 3708)
        };


        private IContainer components;
        private ComboBox theType;
        private Label label1;
        private Label label2;
        private Button theMakeButton;
        private Button theCancelButton;
        private ProgressBar theProgressBar;
        private SaveFileSelectorControl theFile;

        private Thread theThread;
        
        /// <summary>
        /// Constructor
        /// </summary>
        public MakeDiskForm()
        {
            InitializeComponent();

            foreach (DiskInfo d in DiskInfos)
            {
                theType.Items.Add(d);
            }

            theType.SelectedIndex = 0;

        }

        private void Make()
        {
            String file = null;
            DiskInfo disk = null;

            // Make runs on the worker thread, so the control values are read on the UI thread.
            // Invoke blocks until the delegate has finished, so file and disk are set before they
            // are used below.
            Invoke((VoidDelegate)delegate() {
                file = theFile.FileName;
                disk = (DiskInfo)theType.SelectedItem;
            });

            // This is one cylinder's worth of bytes. For rz26 it is 512 × 57 × 14 = 408,576, so
            // writing it once per cylinder yields exactly disk.Size.
            UInt64 size = disk.SectorSize * disk.NumSectors * disk.NumTracks;
            Byte[] zeroBuffer = new Byte[size];
            for (UInt32 i = 0; i < size; i++)
            {
                zeroBuffer[i] = 0;
            }

            FileStream f = File.Open(file, FileMode.Create);
            BinaryWriter writer = new BinaryWriter(f);
            
            try
            {
                // The file is first extended to its full size, and the loop then overwrites it
                // with zeros from offset 0.
                f.SetLength((Int64)disk.Size);
                f.Seek(0, SeekOrigin.Begin);

                for (UInt64 cylinder = 0; cylinder < disk.NumCylinders; cylinder++)
                {
                    writer.Write(zeroBuffer);
                    // The bar advances one step per cylinder; the click handler sets Maximum to
                    // NumCylinders, so the bar is full when the last cylinder has been written.
                    Invoke((VoidDelegate)theProgressBar.PerformStep) ;
                }
            }
            catch
            {
                // Any failure here, including the abort raised by Cancel, closes the writer,
                // deletes the partial image and rethrows to Routine.
                writer.Close();
                File.Delete(file);
                throw;
            }
            writer.Flush();
            writer.Close();
        }

        private void theMakeButton_Click(object sender, EventArgs e)
        {
            // While a build is running, further clicks are ignored.
            if (theThread != null)
                return;

            if ( theFile.FileName == "" )
            {
                MessageBox.Show("File name must be specified","Create New Disk Image");
                return;
            }

            if (theType.SelectedItem == null)
            {
                MessageBox.Show("The disk type must be specified", "Create New Disk Image");
                return;
            }

            // The inputs stay locked because the form closes once the worker finishes, so they are
            // never re-enabled.
            theFile.Enabled = false;
            theType.Enabled = false;
            theMakeButton.Enabled = false;

            DiskInfo d = (DiskInfo)theType.SelectedItem;

            theProgressBar.Visible = true;
            theProgressBar.Minimum = 0;
            theProgressBar.Step = 1;
            theProgressBar.Maximum = (int)d.NumCylinders;
            
            theThread = new Thread(new ThreadStart(Routine));
            theThread.Start();
        }

        private void Routine()
        {
            try
            {
                Make();
            }
            catch (ThreadAbortException)
            {
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message,"Disk Image Creation Error");
            }
            // Close has to run on the UI thread, so it is marshalled with Invoke after Make
            // succeeds or after its error has been shown.
            Invoke((VoidDelegate)Close);
        }



        private void theCancelButton_Click(object sender, EventArgs e)
        {
            if (theThread != null)
            {
                try{
                    DialogResult result = MessageBox.Show("Really cancel making a new disk image?","Make New Disk Image",MessageBoxButtons.YesNo);
                    if (result == DialogResult.Yes)
                    {
                        // The abort ends up in Make's catch, which deletes the partial file; the
                        // form is then closed here rather than by the worker.
                        theThread.Abort();
                        Close();
                    }
                }
                catch(Exception ex)
                {
                    MessageBox.Show(ex.Message,"Error making new disk image");
                }
            }
            else
                Close();
        }

        private void theType_SelectedIndexChanged(object sender, EventArgs e)
        {
            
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MakeDiskForm));
            this.theType = new System.Windows.Forms.ComboBox();
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.theMakeButton = new System.Windows.Forms.Button();
            this.theCancelButton = new System.Windows.Forms.Button();
            this.theProgressBar = new System.Windows.Forms.ProgressBar();
            this.theFile = new PAlpha.SaveFileSelectorControl();
            this.SuspendLayout();
            // 
            // theType
            // 
            this.theType.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.theType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.theType.FormattingEnabled = true;
            this.theType.Location = new System.Drawing.Point(89, 9);
            this.theType.Name = "theType";
            this.theType.Size = new System.Drawing.Size(406, 21);
            this.theType.TabIndex = 1;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(3, 12);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(51, 13);
            this.label1.TabIndex = 2;
            this.label1.Text = "Disk type";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(3, 39);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(75, 13);
            this.label2.TabIndex = 3;
            this.label2.Text = "Disk image file";
            // 
            // theMakeButton
            // 
            this.theMakeButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.theMakeButton.Location = new System.Drawing.Point(4, 81);
            this.theMakeButton.Name = "theMakeButton";
            this.theMakeButton.Size = new System.Drawing.Size(75, 23);
            this.theMakeButton.TabIndex = 4;
            this.theMakeButton.Text = "Make";
            this.theMakeButton.Click += new System.EventHandler(this.theMakeButton_Click);
            // 
            // theCancelButton
            // 
            this.theCancelButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.theCancelButton.Location = new System.Drawing.Point(85, 81);
            this.theCancelButton.Name = "theCancelButton";
            this.theCancelButton.Size = new System.Drawing.Size(75, 23);
            this.theCancelButton.TabIndex = 5;
            this.theCancelButton.Text = "Cancel";
            this.theCancelButton.Click += new System.EventHandler(this.theCancelButton_Click);
            // 
            // theProgressBar
            // 
            this.theProgressBar.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.theProgressBar.Location = new System.Drawing.Point(4, 62);
            this.theProgressBar.Name = "theProgressBar";
            this.theProgressBar.Size = new System.Drawing.Size(491, 13);
            this.theProgressBar.TabIndex = 6;
            // 
            // theFile
            // 
            this.theFile.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.theFile.CheckFileExists = false;
            this.theFile.CheckPathExists = true;
            this.theFile.DefaultExt = "vdisk";
            this.theFile.FileName = "disk.vdisk";
            this.theFile.Filter = "Disk Image Files (*.vdisk)|*.vdisk|All files (*.*)|*.*";
            this.theFile.InitialDirectory = "";
            this.theFile.Location = new System.Drawing.Point(89, 36);
            this.theFile.Name = "theFile";
            this.theFile.Size = new System.Drawing.Size(406, 21);
            this.theFile.TabIndex = 0;
            this.theFile.Title = "";
            // 
            // MakeDiskForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(498, 106);
            this.Controls.Add(this.theProgressBar);
            this.Controls.Add(this.theCancelButton);
            this.Controls.Add(this.theMakeButton);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.theType);
            this.Controls.Add(this.theFile);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "MakeDiskForm";
            this.Text = "Make New Disk Image";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

    }
}

using System.ComponentModel;
using System.Windows.Forms;

namespace PAlpha
{
    /// <summary>
    /// User controll for specifying a file name for output. The Supplied dialog box
    /// is a save dialog box
    /// </summary>
    public class SaveFileSelectorControl : FileSelectorControl
    {
        private IContainer components;

        /// <summary>
        /// Contructor. 
        /// </summary>
        public SaveFileSelectorControl()
        {
            InitializeComponent();
            // Made before the containing form's designer code sets the dialog-backed properties.
            theDialog = new SaveFileDialog();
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
            components = new System.ComponentModel.Container();
        }
    }
}

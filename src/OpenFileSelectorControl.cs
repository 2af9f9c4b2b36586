using System.ComponentModel;
using System.Windows.Forms;

namespace PAlpha
{
    /// <summary>
    /// User controll for specifying a file name for input. The Supplied dialog box
    /// is an open persistent dialog box
    /// </summary>
    public class OpenFileSelectorControl : FileSelectorControl
    {
        private IContainer components;

        /// <summary>
        /// Contructor. 
        /// </summary>
        public OpenFileSelectorControl()
        {
            InitializeComponent();
            // This fills the base class's dialog. It must happen here, before the containing
            // form's designer code sets FileName, Filter and the other dialog-backed properties.
            theDialog = new OpenFileDialog();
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

/*
 * Import page of the licence wizard: the user picks a licence file, and the control reports
 * through eventTriggerUI whether that file exists, which enables the form's Continue button.
 */
using System;
using System.IO;
using System.Windows.Forms;

namespace LicenseModelLib.UserControls
{
    public partial class ImportLicenseControl : UserControl
    {
        /// <summary>
        /// Assigned by the form after the control is shown.
        /// </summary>
        public eventTrigger eventTriggerUI;

        public ImportLicenseControl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The chosen licence file; never null.
        /// </summary>
        public string FullPath
        {
            get { return tb_path.Text; }
            set { tb_path.Text = value; }
        }

        private void btn_browse_Click(object sender, EventArgs e)
        {
            if (dlg_open.ShowDialog(this) == DialogResult.OK)
                FullPath = dlg_open.FileName;
        }

        private void tb_path_TextChanged(object sender, EventArgs e)
        {
            if (eventTriggerUI != null)
                eventTriggerUI(File.Exists(FullPath.Trim()));
        }
    }
}

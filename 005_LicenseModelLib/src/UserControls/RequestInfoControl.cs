/*
 * Second page of the licence wizard: writes the encrypted licence request, built from the shared
 * LicenseRequest that the form has just filled, to a file the user picks, and says whether the
 * file was written.
 */
using System;
using System.IO;
using System.Windows.Forms;

namespace LicenseModelLib.UserControls
{
    public partial class RequestInfoControl : UserControl
    {
        public RequestInfoControl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Generates the request and writes it to path; true when a non-empty file stands there.
        /// </summary>
        internal bool SaveRequest(string path)
        {
            LicenseModel.get_LicReqObj().SaveAsFile(path, true);
            bool saved = File.Exists(path) && new FileInfo(path).Length > 0;
            lbl_status.Text = saved ? path : string.Empty;
            return saved;
        }

        private void btn_save_Click(object sender, EventArgs e)
        {
            if (dlg_save.ShowDialog(this) == DialogResult.OK)
                SaveRequest(dlg_save.FileName);
        }
    }
}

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
        /// Generates the request and writes it to path; true when it was made and written. When
        /// no request text can be made (the hardware information cannot be read), no file is
        /// written and the page says that the request could not be made.
        /// </summary>
        internal bool SaveRequest(string path)
        {
            LicenseRequest request = LicenseModel.get_LicReqObj();
            bool saved = !string.IsNullOrEmpty(request.genRequestText());
            if (saved)
            {
                request.SaveAsFile(path, false);
                saved = File.Exists(path);
            }
            lbl_status.Text = saved ? path : "The licence request could not be made.";
            return saved;
        }

        private void btn_save_Click(object sender, EventArgs e)
        {
            if (dlg_save.ShowDialog(this) == DialogResult.OK)
                SaveRequest(dlg_save.FileName);
        }
    }
}

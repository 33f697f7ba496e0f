/*
 * Key-code dialog for certified machines: shows the caller's message and this machine's serial
 * number, takes the key code the user types, checks it through LicenseModel.LoadEncryptedKeyCode
 * and, when it is accepted, saves it as the licence file and closes with OK.
 */
using System;
using System.Windows.Forms;

namespace LicenseModelLib.Forms
{
    public partial class Form_KeyCode : Form
    {
        public Form_KeyCode(string msg)
        {
            InitializeComponent();
            lbl_message.Text = msg;
            string serial;
            if (LicenseModel.GetMachineSerialNumber(out serial))
                lbl_serial.Text = serial;
        }

        /// <summary>
        /// Checks the typed code; a refused code leaves the dialog open with the reason shown.
        /// </summary>
        internal bool AcceptKeyCode(string keyCode)
        {
            string errMsg;
            if (!LicenseModel.LoadEncryptedKeyCode(keyCode, out errMsg))
            {
                lbl_error.Text = errMsg;
                return false;
            }
            LicenseModel.get_LicMgrObj().SaveFile(keyCode);
            return true;
        }

        private void btn_ok_Click(object sender, EventArgs e)
        {
            if (AcceptKeyCode(tb_keyCode.Text.Trim()))
            {
                this.DialogResult = DialogResult.OK;
                this.Close();
            }
        }
    }
}

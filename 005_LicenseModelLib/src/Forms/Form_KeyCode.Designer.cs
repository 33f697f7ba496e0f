namespace LicenseModelLib.Forms
{
    partial class Form_KeyCode
    {
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Label lbl_message;
        private System.Windows.Forms.Label lbl_serial;
        private System.Windows.Forms.TextBox tb_keyCode;
        private System.Windows.Forms.Label lbl_error;
        private System.Windows.Forms.Button btn_ok;
        private System.Windows.Forms.Button btn_cancel;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.lbl_message = new System.Windows.Forms.Label();
            this.lbl_serial = new System.Windows.Forms.Label();
            this.tb_keyCode = new System.Windows.Forms.TextBox();
            this.lbl_error = new System.Windows.Forms.Label();
            this.btn_ok = new System.Windows.Forms.Button();
            this.btn_cancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // lbl_message
            // 
            this.lbl_message.Location = new System.Drawing.Point(12, 9);
            this.lbl_message.Name = "lbl_message";
            this.lbl_message.Size = new System.Drawing.Size(460, 40);
            // 
            // lbl_serial
            // 
            this.lbl_serial.Location = new System.Drawing.Point(12, 54);
            this.lbl_serial.Name = "lbl_serial";
            this.lbl_serial.Size = new System.Drawing.Size(460, 20);
            // 
            // tb_keyCode
            // 
            this.tb_keyCode.Location = new System.Drawing.Point(12, 80);
            this.tb_keyCode.MaxLength = 32;
            this.tb_keyCode.Name = "tb_keyCode";
            this.tb_keyCode.Size = new System.Drawing.Size(460, 26);
            // 
            // lbl_error
            // 
            this.lbl_error.ForeColor = System.Drawing.Color.Red;
            this.lbl_error.Location = new System.Drawing.Point(12, 112);
            this.lbl_error.Name = "lbl_error";
            this.lbl_error.Size = new System.Drawing.Size(460, 20);
            // 
            // btn_ok
            // 
            this.btn_ok.Location = new System.Drawing.Point(272, 140);
            this.btn_ok.Name = "btn_ok";
            this.btn_ok.Size = new System.Drawing.Size(96, 30);
            this.btn_ok.Text = "OK";
            this.btn_ok.UseVisualStyleBackColor = true;
            this.btn_ok.Click += new System.EventHandler(this.btn_ok_Click);
            // 
            // btn_cancel
            // 
            this.btn_cancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btn_cancel.Location = new System.Drawing.Point(376, 140);
            this.btn_cancel.Name = "btn_cancel";
            this.btn_cancel.Size = new System.Drawing.Size(96, 30);
            this.btn_cancel.Text = "Cancel";
            this.btn_cancel.UseVisualStyleBackColor = true;
            // 
            // Form_KeyCode
            // 
            this.AcceptButton = this.btn_ok;
            this.CancelButton = this.btn_cancel;
            this.ClientSize = new System.Drawing.Size(484, 182);
            this.Controls.Add(this.lbl_message);
            this.Controls.Add(this.lbl_serial);
            this.Controls.Add(this.tb_keyCode);
            this.Controls.Add(this.lbl_error);
            this.Controls.Add(this.btn_ok);
            this.Controls.Add(this.btn_cancel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "Form_KeyCode";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}

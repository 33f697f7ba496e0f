namespace LicenseModelLib.UserControls
{
    partial class RequestInfoControl
    {
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Button btn_save;
        private System.Windows.Forms.Label lbl_status;
        private System.Windows.Forms.SaveFileDialog dlg_save;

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
            this.btn_save = new System.Windows.Forms.Button();
            this.lbl_status = new System.Windows.Forms.Label();
            this.dlg_save = new System.Windows.Forms.SaveFileDialog();
            this.SuspendLayout();
            // 
            // btn_save
            // 
            this.btn_save.Location = new System.Drawing.Point(12, 12);
            this.btn_save.Name = "btn_save";
            this.btn_save.Size = new System.Drawing.Size(200, 30);
            this.btn_save.Text = "Save request...";
            this.btn_save.UseVisualStyleBackColor = true;
            this.btn_save.Click += new System.EventHandler(this.btn_save_Click);
            // 
            // lbl_status
            // 
            this.lbl_status.AutoSize = true;
            this.lbl_status.Location = new System.Drawing.Point(12, 54);
            this.lbl_status.Name = "lbl_status";
            // 
            // dlg_save
            // 
            this.dlg_save.DefaultExt = "req";
            this.dlg_save.Filter = "Licence request (*.req)|*.req|All files (*.*)|*.*";
            // 
            // RequestInfoControl
            // 
            this.Controls.Add(this.btn_save);
            this.Controls.Add(this.lbl_status);
            this.Name = "RequestInfoControl";
            this.Size = new System.Drawing.Size(600, 400);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}

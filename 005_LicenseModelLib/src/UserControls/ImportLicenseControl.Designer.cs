namespace LicenseModelLib.UserControls
{
    partial class ImportLicenseControl
    {
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.TextBox tb_path;
        private System.Windows.Forms.Button btn_browse;
        private System.Windows.Forms.OpenFileDialog dlg_open;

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
            this.tb_path = new System.Windows.Forms.TextBox();
            this.btn_browse = new System.Windows.Forms.Button();
            this.dlg_open = new System.Windows.Forms.OpenFileDialog();
            this.SuspendLayout();
            // 
            // tb_path
            // 
            this.tb_path.Location = new System.Drawing.Point(12, 14);
            this.tb_path.Name = "tb_path";
            this.tb_path.Size = new System.Drawing.Size(440, 26);
            this.tb_path.TextChanged += new System.EventHandler(this.tb_path_TextChanged);
            // 
            // btn_browse
            // 
            this.btn_browse.Location = new System.Drawing.Point(460, 12);
            this.btn_browse.Name = "btn_browse";
            this.btn_browse.Size = new System.Drawing.Size(100, 30);
            this.btn_browse.Text = "...";
            this.btn_browse.UseVisualStyleBackColor = true;
            this.btn_browse.Click += new System.EventHandler(this.btn_browse_Click);
            // 
            // dlg_open
            // 
            this.dlg_open.Filter = "Licence file (*.lic)|*.lic|All files (*.*)|*.*";
            // 
            // ImportLicenseControl
            // 
            this.Controls.Add(this.tb_path);
            this.Controls.Add(this.btn_browse);
            this.Name = "ImportLicenseControl";
            this.Size = new System.Drawing.Size(600, 400);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}

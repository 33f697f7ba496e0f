using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;

namespace LicenseModelLib
{
    internal partial class UserRegisterForm : Form
    {
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private System.Windows.Forms.Label lbl_titleText;
        private System.Windows.Forms.Button btn_LoadLicense;
        private System.Windows.Forms.Button btn_GenLicReq;
        private System.Windows.Forms.Button btn_quit;
        private System.Windows.Forms.Panel panel_RegisterSteps;
        private System.Windows.Forms.TableLayoutPanel tlp_requestTrip;
        private System.Windows.Forms.TableLayoutPanel tlp_LicStrip;
        private System.Windows.Forms.Button btn_continue;
        private System.Windows.Forms.Button btn_exitLic;
        private System.Windows.Forms.Panel panel_buttonStrip;

        private System.ComponentModel.IContainer components = null;
         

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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(UserRegisterForm));
            this.btn_LoadLicense = new System.Windows.Forms.Button();
            this.btn_GenLicReq = new System.Windows.Forms.Button();
            this.lbl_titleText = new System.Windows.Forms.Label();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.panel_RegisterSteps = new System.Windows.Forms.Panel();
            this.tlp_LicStrip = new System.Windows.Forms.TableLayoutPanel();
            this.btn_continue = new System.Windows.Forms.Button();
            this.btn_exitLic = new System.Windows.Forms.Button();
            this.panel_buttonStrip = new System.Windows.Forms.Panel();
            this.tlp_requestTrip = new System.Windows.Forms.TableLayoutPanel();
            this.btn_quit = new System.Windows.Forms.Button();
            this.tableLayoutPanel1.SuspendLayout();
            this.panel_RegisterSteps.SuspendLayout();
            this.tlp_LicStrip.SuspendLayout();
            this.panel_buttonStrip.SuspendLayout();
            this.tlp_requestTrip.SuspendLayout();
            this.SuspendLayout();
            // 
            // btn_LoadLicense
            // 
            this.tlp_requestTrip.SetColumnSpan(this.btn_LoadLicense, 3);
            resources.ApplyResources(this.btn_LoadLicense, "btn_LoadLicense");
            this.btn_LoadLicense.Name = "btn_LoadLicense";
            this.btn_LoadLicense.UseVisualStyleBackColor = true;
            this.btn_LoadLicense.Click += new System.EventHandler(this.btn_LoadLicense_Click);
            // 
            // btn_GenLicReq
            // 
            this.tlp_requestTrip.SetColumnSpan(this.btn_GenLicReq, 3);
            resources.ApplyResources(this.btn_GenLicReq, "btn_GenLicReq");
            this.btn_GenLicReq.Name = "btn_GenLicReq";
            this.btn_GenLicReq.UseVisualStyleBackColor = true;
            this.btn_GenLicReq.Click += new System.EventHandler(this.btn_GenLicReq_Click);
            // 
            // lbl_titleText
            // 
            this.tableLayoutPanel1.SetColumnSpan(this.lbl_titleText, 16);
            resources.ApplyResources(this.lbl_titleText, "lbl_titleText");
            this.lbl_titleText.Name = "lbl_titleText";
            this.tableLayoutPanel1.SetRowSpan(this.lbl_titleText, 2);
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(150)))), ((int)(((byte)(182)))), ((int)(((byte)(199)))));
            resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
            this.tableLayoutPanel1.Controls.Add(this.lbl_titleText, 2, 0);
            this.tableLayoutPanel1.Controls.Add(this.panel_RegisterSteps, 0, 2);
            this.tableLayoutPanel1.Controls.Add(this.panel_buttonStrip, 0, 28);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            // 
            // panel_RegisterSteps
            // 
            this.tableLayoutPanel1.SetColumnSpan(this.panel_RegisterSteps, 20);
            this.panel_RegisterSteps.Controls.Add(this.tlp_LicStrip);
            resources.ApplyResources(this.panel_RegisterSteps, "panel_RegisterSteps");
            this.panel_RegisterSteps.Name = "panel_RegisterSteps";
            this.tableLayoutPanel1.SetRowSpan(this.panel_RegisterSteps, 26);
            // 
            // tlp_LicStrip
            // 
            resources.ApplyResources(this.tlp_LicStrip, "tlp_LicStrip");
            this.tlp_LicStrip.Controls.Add(this.btn_continue, 0, 0);
            this.tlp_LicStrip.Controls.Add(this.btn_exitLic, 8, 0);
            this.tlp_LicStrip.Name = "tlp_LicStrip";
            // 
            // btn_continue
            // 
            this.tlp_LicStrip.SetColumnSpan(this.btn_continue, 3);
            this.btn_continue.DialogResult = System.Windows.Forms.DialogResult.OK;
            resources.ApplyResources(this.btn_continue, "btn_continue");
            this.btn_continue.Name = "btn_continue";
            this.btn_continue.UseVisualStyleBackColor = true;
            this.btn_continue.Click += new System.EventHandler(this.btn_continue_Click);
            // 
            // btn_exitLic
            // 
            this.tlp_LicStrip.SetColumnSpan(this.btn_exitLic, 2);
            this.btn_exitLic.DialogResult = System.Windows.Forms.DialogResult.Abort;
            resources.ApplyResources(this.btn_exitLic, "btn_exitLic");
            this.btn_exitLic.Name = "btn_exitLic";
            this.btn_exitLic.UseVisualStyleBackColor = true;
            this.btn_exitLic.Click += new System.EventHandler(this.btn_quit_Click);
            // 
            // panel_buttonStrip
            // 
            this.tableLayoutPanel1.SetColumnSpan(this.panel_buttonStrip, 20);
            this.panel_buttonStrip.Controls.Add(this.tlp_requestTrip);
            resources.ApplyResources(this.panel_buttonStrip, "panel_buttonStrip");
            this.panel_buttonStrip.Name = "panel_buttonStrip";
            this.tableLayoutPanel1.SetRowSpan(this.panel_buttonStrip, 2);
            // 
            // tlp_requestTrip
            // 
            resources.ApplyResources(this.tlp_requestTrip, "tlp_requestTrip");
            this.tlp_requestTrip.Controls.Add(this.btn_LoadLicense, 0, 0);
            this.tlp_requestTrip.Controls.Add(this.btn_quit, 8, 0);
            this.tlp_requestTrip.Controls.Add(this.btn_GenLicReq, 4, 0);
            this.tlp_requestTrip.Name = "tlp_requestTrip";
            // 
            // btn_quit
            // 
            this.tlp_requestTrip.SetColumnSpan(this.btn_quit, 2);
            this.btn_quit.DialogResult = System.Windows.Forms.DialogResult.Abort;
            resources.ApplyResources(this.btn_quit, "btn_quit");
            this.btn_quit.Name = "btn_quit";
            this.btn_quit.UseVisualStyleBackColor = true;
            this.btn_quit.Click += new System.EventHandler(this.btn_quit_Click);
            // 
            // UserRegisterForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.ControlBox = false;
            this.Controls.Add(this.tableLayoutPanel1);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "UserRegisterForm";
            this.Load += new System.EventHandler(this.UserRegisterForm_Load);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.panel_RegisterSteps.ResumeLayout(false);
            this.tlp_LicStrip.ResumeLayout(false);
            this.panel_buttonStrip.ResumeLayout(false);
            this.tlp_requestTrip.ResumeLayout(false);
            this.ResumeLayout(false);

        }

    }
}

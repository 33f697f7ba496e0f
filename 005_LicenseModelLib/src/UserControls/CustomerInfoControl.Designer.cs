namespace LicenseModelLib.UserControls
{
    partial class CustomerInfoControl
    {
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.TableLayoutPanel tlp_fields;
        private System.Windows.Forms.TextBox tb_Company;
        private System.Windows.Forms.TextBox tb_CustomerNo;
        private System.Windows.Forms.TextBox tb_Addr1;
        private System.Windows.Forms.TextBox tb_Addr2;
        private System.Windows.Forms.TextBox tb_City;
        private System.Windows.Forms.TextBox tb_Postcode;
        private System.Windows.Forms.TextBox tb_Country;
        private System.Windows.Forms.TextBox tb_Tel;
        private System.Windows.Forms.TextBox tb_Fax;
        private System.Windows.Forms.TextBox tb_FirstName;
        private System.Windows.Forms.TextBox tb_LastName;
        private System.Windows.Forms.TextBox tb_Dept;
        private System.Windows.Forms.TextBox tb_Email;
        private System.Windows.Forms.TextBox tb_ProbeManufacturer;
        private System.Windows.Forms.TextBox tb_ProbeModel;
        private System.Windows.Forms.TextBox tb_ProbeSerial;
        private System.Windows.Forms.TextBox tb_MachineManufacturer;
        private System.Windows.Forms.TextBox tb_MachineModel;
        private System.Windows.Forms.TextBox tb_NumAxis;
        private System.Windows.Forms.TextBox tb_ControllerManufacturer;
        private System.Windows.Forms.TextBox tb_ControllerModel;
        private System.Windows.Forms.TextBox tb_OrderNumber;
        private System.Windows.Forms.TextBox tb_OrderType;
        private System.Windows.Forms.ComboBox cb_Package;
        private System.Windows.Forms.ComboBox cb_5AxisOption;
        private System.Windows.Forms.ComboBox cb_Kinematics;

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
            this.tlp_fields = new System.Windows.Forms.TableLayoutPanel();
            this.tb_Company = new System.Windows.Forms.TextBox();
            this.tb_CustomerNo = new System.Windows.Forms.TextBox();
            this.tb_Addr1 = new System.Windows.Forms.TextBox();
            this.tb_Addr2 = new System.Windows.Forms.TextBox();
            this.tb_City = new System.Windows.Forms.TextBox();
            this.tb_Postcode = new System.Windows.Forms.TextBox();
            this.tb_Country = new System.Windows.Forms.TextBox();
            this.tb_Tel = new System.Windows.Forms.TextBox();
            this.tb_Fax = new System.Windows.Forms.TextBox();
            this.tb_FirstName = new System.Windows.Forms.TextBox();
            this.tb_LastName = new System.Windows.Forms.TextBox();
            this.tb_Dept = new System.Windows.Forms.TextBox();
            this.tb_Email = new System.Windows.Forms.TextBox();
            this.tb_ProbeManufacturer = new System.Windows.Forms.TextBox();
            this.tb_ProbeModel = new System.Windows.Forms.TextBox();
            this.tb_ProbeSerial = new System.Windows.Forms.TextBox();
            this.tb_MachineManufacturer = new System.Windows.Forms.TextBox();
            this.tb_MachineModel = new System.Windows.Forms.TextBox();
            this.tb_NumAxis = new System.Windows.Forms.TextBox();
            this.tb_ControllerManufacturer = new System.Windows.Forms.TextBox();
            this.tb_ControllerModel = new System.Windows.Forms.TextBox();
            this.tb_OrderNumber = new System.Windows.Forms.TextBox();
            this.tb_OrderType = new System.Windows.Forms.TextBox();
            this.cb_Package = new System.Windows.Forms.ComboBox();
            this.cb_5AxisOption = new System.Windows.Forms.ComboBox();
            this.cb_Kinematics = new System.Windows.Forms.ComboBox();
            this.tlp_fields.SuspendLayout();
            this.SuspendLayout();
            // 
            // tlp_fields
            // 
            this.tlp_fields.ColumnCount = 2;
            this.tlp_fields.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 35F));
            this.tlp_fields.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 65F));
            this.tlp_fields.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tlp_fields.AutoScroll = true;
            this.tlp_fields.Name = "tlp_fields";
            this.tlp_fields.RowCount = 26;
            this.tlp_fields.Controls.Add(new System.Windows.Forms.Label() { Text = "Company", AutoSize = true }, 0, 0);
            this.tb_Company.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tb_Company.Name = "tb_Company";
            this.tb_Company.TextChanged += new System.EventHandler(this.Input_Changed);
            this.tlp_fields.Controls.Add(this.tb_Company, 1, 0);
            this.tlp_fields.Controls.Add(new System.Windows.Forms.Label() { Text = "Customer number", AutoSize = true }, 0, 1);
            this.tb_CustomerNo.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tb_CustomerNo.Name = "tb_CustomerNo";
            this.tb_CustomerNo.TextChanged += new System.EventHandler(this.Input_Changed);
            this.tlp_fields.Controls.Add(this.tb_CustomerNo, 1, 1);
            this.tlp_fields.Controls.Add(new System.Windows.Forms.Label() { Text = "Address 1", AutoSize = true }, 0, 2);
            this.tb_Addr1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tb_Addr1.Name = "tb_Addr1";
            this.tb_Addr1.TextChanged += new System.EventHandler(this.Input_Changed);
            this.tlp_fields.Controls.Add(this.tb_Addr1, 1, 2);
            this.tlp_fields.Controls.Add(new System.Windows.Forms.Label() { Text = "Address 2", AutoSize = true }, 0, 3);
            this.tb_Addr2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tb_Addr2.Name = "tb_Addr2";
            this.tb_Addr2.TextChanged += new System.EventHandler(this.Input_Changed);
            this.tlp_fields.Controls.Add(this.tb_Addr2, 1, 3);
            this.tlp_fields.Controls.Add(new System.Windows.Forms.Label() { Text = "City", AutoSize = true }, 0, 4);
            this.tb_City.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tb_City.Name = "tb_City";
            this.tb_City.TextChanged += new System.EventHandler(this.Input_Changed);
            this.tlp_fields.Controls.Add(this.tb_City, 1, 4);
            this.tlp_fields.Controls.Add(new System.Windows.Forms.Label() { Text = "Postcode", AutoSize = true }, 0, 5);
            this.tb_Postcode.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tb_Postcode.Name = "tb_Postcode";
            this.tb_Postcode.TextChanged += new System.EventHandler(this.Input_Changed);
            this.tlp_fields.Controls.Add(this.tb_Postcode, 1, 5);
            this.tlp_fields.Controls.Add(new System.Windows.Forms.Label() { Text = "Country", AutoSize = true }, 0, 6);
            this.tb_Country.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tb_Country.Name = "tb_Country";
            this.tb_Country.TextChanged += new System.EventHandler(this.Input_Changed);
            this.tlp_fields.Controls.Add(this.tb_Country, 1, 6);
            this.tlp_fields.Controls.Add(new System.Windows.Forms.Label() { Text = "Telephone", AutoSize = true }, 0, 7);
            this.tb_Tel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tb_Tel.Name = "tb_Tel";
            this.tb_Tel.TextChanged += new System.EventHandler(this.Input_Changed);
            this.tlp_fields.Controls.Add(this.tb_Tel, 1, 7);
            this.tlp_fields.Controls.Add(new System.Windows.Forms.Label() { Text = "Fax", AutoSize = true }, 0, 8);
            this.tb_Fax.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tb_Fax.Name = "tb_Fax";
            this.tb_Fax.TextChanged += new System.EventHandler(this.Input_Changed);
            this.tlp_fields.Controls.Add(this.tb_Fax, 1, 8);
            this.tlp_fields.Controls.Add(new System.Windows.Forms.Label() { Text = "First name", AutoSize = true }, 0, 9);
            this.tb_FirstName.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tb_FirstName.Name = "tb_FirstName";
            this.tb_FirstName.TextChanged += new System.EventHandler(this.Input_Changed);
            this.tlp_fields.Controls.Add(this.tb_FirstName, 1, 9);
            this.tlp_fields.Controls.Add(new System.Windows.Forms.Label() { Text = "Last name", AutoSize = true }, 0, 10);
            this.tb_LastName.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tb_LastName.Name = "tb_LastName";
            this.tb_LastName.TextChanged += new System.EventHandler(this.Input_Changed);
            this.tlp_fields.Controls.Add(this.tb_LastName, 1, 10);
            this.tlp_fields.Controls.Add(new System.Windows.Forms.Label() { Text = "Department", AutoSize = true }, 0, 11);
            this.tb_Dept.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tb_Dept.Name = "tb_Dept";
            this.tb_Dept.TextChanged += new System.EventHandler(this.Input_Changed);
            this.tlp_fields.Controls.Add(this.tb_Dept, 1, 11);
            this.tlp_fields.Controls.Add(new System.Windows.Forms.Label() { Text = "E-mail", AutoSize = true }, 0, 12);
            this.tb_Email.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tb_Email.Name = "tb_Email";
            this.tb_Email.TextChanged += new System.EventHandler(this.Input_Changed);
            this.tlp_fields.Controls.Add(this.tb_Email, 1, 12);
            this.tlp_fields.Controls.Add(new System.Windows.Forms.Label() { Text = "Probe manufacturer", AutoSize = true }, 0, 13);
            this.tb_ProbeManufacturer.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tb_ProbeManufacturer.Name = "tb_ProbeManufacturer";
            this.tb_ProbeManufacturer.TextChanged += new System.EventHandler(this.Input_Changed);
            this.tlp_fields.Controls.Add(this.tb_ProbeManufacturer, 1, 13);
            this.tlp_fields.Controls.Add(new System.Windows.Forms.Label() { Text = "Probe model", AutoSize = true }, 0, 14);
            this.tb_ProbeModel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tb_ProbeModel.Name = "tb_ProbeModel";
            this.tb_ProbeModel.TextChanged += new System.EventHandler(this.Input_Changed);
            this.tlp_fields.Controls.Add(this.tb_ProbeModel, 1, 14);
            this.tlp_fields.Controls.Add(new System.Windows.Forms.Label() { Text = "Probe serial number", AutoSize = true }, 0, 15);
            this.tb_ProbeSerial.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tb_ProbeSerial.Name = "tb_ProbeSerial";
            this.tb_ProbeSerial.TextChanged += new System.EventHandler(this.Input_Changed);
            this.tlp_fields.Controls.Add(this.tb_ProbeSerial, 1, 15);
            this.tlp_fields.Controls.Add(new System.Windows.Forms.Label() { Text = "Machine manufacturer", AutoSize = true }, 0, 16);
            this.tb_MachineManufacturer.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tb_MachineManufacturer.Name = "tb_MachineManufacturer";
            this.tb_MachineManufacturer.TextChanged += new System.EventHandler(this.Input_Changed);
            this.tlp_fields.Controls.Add(this.tb_MachineManufacturer, 1, 16);
            this.tlp_fields.Controls.Add(new System.Windows.Forms.Label() { Text = "Machine model", AutoSize = true }, 0, 17);
            this.tb_MachineModel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tb_MachineModel.Name = "tb_MachineModel";
            this.tb_MachineModel.TextChanged += new System.EventHandler(this.Input_Changed);
            this.tlp_fields.Controls.Add(this.tb_MachineModel, 1, 17);
            this.tlp_fields.Controls.Add(new System.Windows.Forms.Label() { Text = "Number of axes", AutoSize = true }, 0, 18);
            this.tb_NumAxis.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tb_NumAxis.Name = "tb_NumAxis";
            this.tb_NumAxis.TextChanged += new System.EventHandler(this.Input_Changed);
            this.tlp_fields.Controls.Add(this.tb_NumAxis, 1, 18);
            this.tlp_fields.Controls.Add(new System.Windows.Forms.Label() { Text = "Controller manufacturer", AutoSize = true }, 0, 19);
            this.tb_ControllerManufacturer.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tb_ControllerManufacturer.Name = "tb_ControllerManufacturer";
            this.tb_ControllerManufacturer.TextChanged += new System.EventHandler(this.Input_Changed);
            this.tlp_fields.Controls.Add(this.tb_ControllerManufacturer, 1, 19);
            this.tlp_fields.Controls.Add(new System.Windows.Forms.Label() { Text = "Controller model", AutoSize = true }, 0, 20);
            this.tb_ControllerModel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tb_ControllerModel.Name = "tb_ControllerModel";
            this.tb_ControllerModel.TextChanged += new System.EventHandler(this.Input_Changed);
            this.tlp_fields.Controls.Add(this.tb_ControllerModel, 1, 20);
            this.tlp_fields.Controls.Add(new System.Windows.Forms.Label() { Text = "Order number", AutoSize = true }, 0, 21);
            this.tb_OrderNumber.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tb_OrderNumber.Name = "tb_OrderNumber";
            this.tb_OrderNumber.TextChanged += new System.EventHandler(this.Input_Changed);
            this.tlp_fields.Controls.Add(this.tb_OrderNumber, 1, 21);
            this.tlp_fields.Controls.Add(new System.Windows.Forms.Label() { Text = "Order type", AutoSize = true }, 0, 22);
            this.tb_OrderType.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tb_OrderType.Name = "tb_OrderType";
            this.tb_OrderType.TextChanged += new System.EventHandler(this.Input_Changed);
            this.tlp_fields.Controls.Add(this.tb_OrderType, 1, 22);
            this.tlp_fields.Controls.Add(new System.Windows.Forms.Label() { Text = "Package", AutoSize = true }, 0, 23);
            this.cb_Package.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cb_Package.Name = "cb_Package";
            this.cb_Package.SelectedIndexChanged += new System.EventHandler(this.Input_Changed);
            this.tlp_fields.Controls.Add(this.cb_Package, 1, 23);
            this.tlp_fields.Controls.Add(new System.Windows.Forms.Label() { Text = "5-axis option", AutoSize = true }, 0, 24);
            this.cb_5AxisOption.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cb_5AxisOption.Name = "cb_5AxisOption";
            this.cb_5AxisOption.SelectedIndexChanged += new System.EventHandler(this.Input_Changed);
            this.tlp_fields.Controls.Add(this.cb_5AxisOption, 1, 24);
            this.tlp_fields.Controls.Add(new System.Windows.Forms.Label() { Text = "Kinematics option", AutoSize = true }, 0, 25);
            this.cb_Kinematics.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cb_Kinematics.Name = "cb_Kinematics";
            this.cb_Kinematics.SelectedIndexChanged += new System.EventHandler(this.Input_Changed);
            this.tlp_fields.Controls.Add(this.cb_Kinematics, 1, 25);
            // 
            // CustomerInfoControl
            // 
            this.Controls.Add(this.tlp_fields);
            this.Name = "CustomerInfoControl";
            this.Size = new System.Drawing.Size(600, 700);
            this.tlp_fields.ResumeLayout(false);
            this.tlp_fields.PerformLayout();
            this.ResumeLayout(false);
        }
    }
}

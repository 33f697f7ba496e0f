/*
 * First page of the licence wizard: the customer, contact, probe, machine, controller and order
 * details that go into a licence request. It reports through eventTriggerUI whether the input is
 * complete enough to build a request (a company, a contact e-mail and a package).
 */
using System;
using System.Windows.Forms;
using Utilities;
using Utilities.License;

namespace LicenseModelLib.UserControls
{
    public partial class CustomerInfoControl : UserControl
    {
        /// <summary>
        /// Assigned by the form after the control is shown.
        /// </summary>
        public eventTrigger eventTriggerUI;

        public CustomerInfoControl()
        {
            InitializeComponent();
            Utility.SetupPackOptions(cb_Package);
            Utility.SetupBoolOption(cb_5AxisOption);
            Utility.SetupBoolOption(cb_Kinematics);
            cb_5AxisOption.SelectedIndex = 1;
            cb_Kinematics.SelectedIndex = 1;
        }

        public string Customer_Company { get { return tb_Company.Text; } }
        public string Customer_No { get { return tb_CustomerNo.Text; } }
        public string Customer_Addr1 { get { return tb_Addr1.Text; } }
        public string Customer_Addr2 { get { return tb_Addr2.Text; } }
        public string Customer_City { get { return tb_City.Text; } }
        public string Customer_Postcode { get { return tb_Postcode.Text; } }
        public string Customer_Country { get { return tb_Country.Text; } }
        public string Customer_Tel { get { return tb_Tel.Text; } }
        public string Customer_Fax { get { return tb_Fax.Text; } }
        public string Contact_FirstName { get { return tb_FirstName.Text; } }
        public string Contact_LastName { get { return tb_LastName.Text; } }
        public string Contact_Dept { get { return tb_Dept.Text; } }
        public string Contact_Email { get { return tb_Email.Text; } }
        public string Probe_Manufacturer { get { return tb_ProbeManufacturer.Text; } }
        public string Probe_Model { get { return tb_ProbeModel.Text; } }
        public string Probe_SerialNumber { get { return tb_ProbeSerial.Text; } }
        public string Machine_Manufacturer { get { return tb_MachineManufacturer.Text; } }
        public string Machine_Model { get { return tb_MachineModel.Text; } }
        public string Machine_NumAxis { get { return tb_NumAxis.Text; } }
        public string Controller_Manufacturer { get { return tb_ControllerManufacturer.Text; } }
        public string Controller_Model { get { return tb_ControllerModel.Text; } }
        public string Order_Number { get { return tb_OrderNumber.Text; } }
        public string Order_Type { get { return tb_OrderType.Text; } }

        /// <summary>
        /// The package chosen in the package list; None while nothing is chosen.
        /// </summary>
        public LicensePack LicenseLevel
        {
            get
            {
                if (cb_Package.SelectedItem == null)
                    return LicensePack.None;
                return (LicensePack)Enum.Parse(typeof(LicensePack), cb_Package.SelectedItem.ToString());
            }
        }

        public bool Enable5AxisOption { get { return cb_5AxisOption.SelectedIndex == 0; } }
        public bool EnableKinematics { get { return cb_Kinematics.SelectedIndex == 0; } }

        private void Input_Changed(object sender, EventArgs e)
        {
            bool valid = Customer_Company.Trim().Length > 0 && Contact_Email.Trim().Length > 0
                && LicenseLevel != LicensePack.None;
            if (eventTriggerUI != null)
                eventTriggerUI(valid);
        }
    }
}

/*
 * Runs a three-step license wizard inside one form. The form swaps user controls into
 * panel_RegisterSteps and panel_buttonStrip, and _reqSteps records which step is showing. On load
 * the customer-info control appears, and Next stays disabled until that control reports acceptable
 * input through UpdateUI. Next fills the shared request object from LicenseModel.get_LicReqObj
 * with the entered values, and Back returns to the customer-info control. The import path shows
 * the license control, and Continue copies the chosen file into the public documents folder under
 * the fixed license file name.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.IO;

using Utilities;
using LicenseModelLib.UserControls;
using GlobalResource;

namespace LicenseModelLib
{
    internal partial class UserRegisterForm : Form
    {
        /// <summary>
        /// Wizard state. Both UpdateUI and btn_GenLicReq_Click branch on it, so a new step needs
        /// handling in both.
        /// </summary>
        enum ReqestSteps
        {
            eFillCustomerInfo,
            eGenRequest,
            eLoadLicense,
        }

        /// <summary>
        /// Set to eFillCustomerInfo again on Load. After that, only the button handlers change it.
        /// </summary>
        ReqestSteps _reqSteps = ReqestSteps.eFillCustomerInfo;
        /// <summary>
        /// Created once and reused, so values typed before Next are still there after Back.
        /// </summary>
        CustomerInfoControl _ciControl = new CustomerInfoControl();
        /// <summary>
        /// Replaced by a fresh instance each time Next succeeds, and disposed on Back.
        /// </summary>
        RequestInfoControl _reqControl = new RequestInfoControl();
        ImportLicenseControl _licControl = new ImportLicenseControl();

        /// <summary>
        /// Constructor
        /// </summary>
        internal UserRegisterForm()
        {
            InitializeComponent();
            // Mono cannot take the tables' row and column sizes from the resources, so each row
            // and column of the three tables gets an equal share here.
            foreach (TableLayoutPanel tlp in new TableLayoutPanel[] { tableLayoutPanel1, tlp_requestTrip, tlp_LicStrip })
            {
                for (int i = 0; i < tlp.ColumnCount; i++)
                    tlp.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100f / tlp.ColumnCount));
                for (int i = 0; i < tlp.RowCount; i++)
                    tlp.RowStyles.Add(new RowStyle(SizeType.Percent, 100f / tlp.RowCount));
            }
            this.Text = StringRes.PCD_NC_GAGE_LICENSE_MANAGER;
            lbl_titleText.Text = StringRes.PCD_NC_GAGE_LICENSE_REQUEST;
            btn_LoadLicense.Text = StringRes.PCD_I_HAVE_A_LICENSE;
            btn_GenLicReq.Text = StringRes.PCD_NEXT;
            btn_quit.Text = StringRes.PCD_EXIT;
            btn_continue.Text = StringRes.PCD_TIP_CONTINUE;
            btn_exitLic.Text = StringRes.PCD_EXIT;
        }

        /// <summary>
        /// Replaces the Next/Back strip with the Continue/Exit strip and shows the import control.
        /// That control's eventTriggerUI callback then enables Continue through UpdateUI. No
        /// handler here leads back to the request steps.
        /// </summary>
        private void btn_LoadLicense_Click(object sender, EventArgs e)
        {
            ShowUserControl(panel_buttonStrip, tlp_LicStrip);
            ShowUserControl(panel_RegisterSteps, _licControl);
            _licControl.eventTriggerUI = new eventTrigger(this.UpdateUI);
            _reqSteps = ReqestSteps.eLoadLicense;
        }

        private void btn_GenLicReq_Click(object sender, EventArgs e)
        {
            bool bFlag;
            // Next and Back share one button. Its text and _reqSteps flip together, so the
            // following click takes the other branch.
            if (_reqSteps == ReqestSteps.eFillCustomerInfo)
            {
                _reqSteps = ReqestSteps.eGenRequest;
                btn_GenLicReq.Text = StringRes.PCD_BACK;
                bFlag = this.buildLicenseRequest();
                if (bFlag)
                {
                    // A new control each time, built after the request object has been filled.
                    _reqControl = new RequestInfoControl();
                    ShowUserControl(panel_RegisterSteps, _reqControl);
                }           
            }
            else if (_reqSteps == ReqestSteps.eGenRequest)
            {
                _reqSteps = ReqestSteps.eFillCustomerInfo;
                btn_GenLicReq.Text = StringRes.PCD_NEXT;
                bFlag = this.clearLicenseRequest();
                if (bFlag)
                {
                    ShowUserControl(panel_RegisterSteps, _ciControl);
                    // Disposed after it leaves the panel. The field keeps the disposed instance
                    // until the next successful Next replaces it.
                    _reqControl.Dispose();
                }       
            }
        }

        /// <summary>
        /// A null box and empty text both give string.Empty, never null.
        /// </summary>
        private string getText(TextBox tb)
        {
            if (tb != null)
            {
                if (!string.IsNullOrEmpty(tb.Text))
                    return tb.Text;
            }
            return string.Empty;
        }

        /// <summary>
        /// True only when the selected item's text equals the localized yes string. A null box, no
        /// selection or any other item gives false.
        /// </summary>
        private bool getYesOrNo(ComboBox cb)
        {
            if (cb != null)
            {
                if (cb.SelectedItem != null)
                    return cb.SelectedItem.ToString() == StringRes.PCD_YES ? true : false;
            }
            return false;
        }

        private void UserRegisterForm_Load(object sender, EventArgs e)
        {
            _reqSteps = ReqestSteps.eFillCustomerInfo;
            ShowUserControl(panel_RegisterSteps, _ciControl);
            // The callback is wired after the control is shown. Next starts disabled and is
            // enabled by the first true the control reports.
            _ciControl.eventTriggerUI = new eventTrigger(this.UpdateUI);
            btn_GenLicReq.Enabled = false;
            // Fills the primary screen's working area, which leaves out the taskbar.
            this.Location = Screen.PrimaryScreen.WorkingArea.Location;
            this.Size = new System.Drawing.Size(Screen.PrimaryScreen.WorkingArea.Width, Screen.PrimaryScreen.WorkingArea.Height);
        }

        #region UserControl
        /// <summary>
        /// Clearing first keeps exactly one child in the container. Controls.Clear does not dispose
        /// the removed control, so _ciControl and _licControl can be shown again later.
        /// </summary>
        void ShowUserControl(Panel pContainer, Control obj)
        {
            pContainer.Controls.Clear();
            pContainer.Controls.Add(obj);
            obj.Dock = DockStyle.Fill;
            obj.Show();
        }
        #endregion

        #region Build License Request
        /// <summary>
        /// Copies every field of the customer-info control into the shared request object.
        /// buildLicenseRequest calls Init on that same object just before this runs.
        /// </summary>
        private void ReadCustomerInfo()
        {
            LicenseRequest licReq = LicenseModel.get_LicReqObj();

            licReq._customerStruct._CustomerCompany = _ciControl.Customer_Company;
            licReq._customerStruct._CustomerNumber = _ciControl.Customer_No;
            licReq._customerStruct._CustomerAddr1 = _ciControl.Customer_Addr1;
            licReq._customerStruct._CustomerAddr2 = _ciControl.Customer_Addr2;
            licReq._customerStruct._CustomerCity = _ciControl.Customer_City;
            licReq._customerStruct._CustomerPostCode = _ciControl.Customer_Postcode;
            licReq._customerStruct._CustomerCountry = _ciControl.Customer_Country;
            licReq._customerStruct._CustomerTel = _ciControl.Customer_Tel;
            licReq._customerStruct._CustomerFax = _ciControl.Customer_Fax;

            licReq._customerStruct._ContactFirstName = _ciControl.Contact_FirstName;
            licReq._customerStruct._ContactLastName = _ciControl.Contact_LastName;
            licReq._customerStruct._ContactDept = _ciControl.Contact_Dept;
            licReq._customerStruct._ContactEmail = _ciControl.Contact_Email;

            licReq._probeStruct._ProbeManufacturer = _ciControl.Probe_Manufacturer;
            licReq._probeStruct._ProbeModel = _ciControl.Probe_Model;
            licReq._probeStruct._ProbeSerialNumber = _ciControl.Probe_SerialNumber;

            licReq._machineStruct._MachineManufacturer = _ciControl.Machine_Manufacturer;
            licReq._machineStruct._MachineModel = _ciControl.Machine_Model;

            licReq._contrllerStruct._ControllerModel = _ciControl.Controller_Model;
            licReq._contrllerStruct._ControllerManufacturer = _ciControl.Controller_Manufacturer;
            licReq._machineStruct._MachineNumbOfAxis = _ciControl.Machine_NumAxis;
            licReq._orderStruct._OrderNumber = _ciControl.Order_Number;
            licReq._orderStruct._OrderType = _ciControl.Order_Type;

            // The option flags map differently per package. Below Enterprise, the 5-axis flag adds
            // eExtraAxis and the kinematics flag adds eKinematicsAnalysis. For Enterprise, the 5-axis
            // flag adds eMultiChannel and kinematics is ignored. Example: Enterprise with both
            // flags set yields a list holding only eMultiChannel.
            licReq._orderStruct._OrderPackage = _ciControl.LicenseLevel;
            licReq._orderStruct._FuncList = new List<eFunctionCategory>();
            if (_ciControl.LicenseLevel != LicensePack.EnterprisePack)
            {
                if (_ciControl.Enable5AxisOption)
                    licReq._orderStruct._FuncList.Add(eFunctionCategory.eExtraAxis);
                if (_ciControl.EnableKinematics)
                    licReq._orderStruct._FuncList.Add(eFunctionCategory.eKinematicsAnalysis);
            }
            else
            {
                if (_ciControl.Enable5AxisOption)
                    licReq._orderStruct._FuncList.Add(eFunctionCategory.eMultiChannel);
            }
        }

        #endregion

        #region Continue
        /// <summary>
        /// The target is NCGUtility.PublicDocPath plus the fixed license file name. btn_continue
        /// carries DialogResult OK, so the form closes with OK after this handler returns.
        /// </summary>
        private void btn_continue_Click(object sender, EventArgs e)
        {
            string thisLicFilePath = NCGUtility.PublicDocPath + ConstantDef.PCD_LIC_FILE_NAME;
            if (this._licControl == null) return;

            string fullPath = this._licControl.FullPath;
            if (File.Exists(thisLicFilePath))
            {
                // Paths are compared after trimming the chosen path and upper-casing both, so case
                // differences still count as the same file. An existing target is deleted only
                // when it is not the selected file itself.
                if (string.Compare(fullPath.Trim().ToUpper(), thisLicFilePath.ToUpper()) != 0)
                {
                    File.Delete(thisLicFilePath);            
                }
            }

            // When the user picked the target file itself, nothing is copied. Otherwise the copy
            // overwrites.
            if (string.Compare(fullPath.Trim().ToUpper(), thisLicFilePath.ToUpper()) != 0)
                File.Copy(fullPath, thisLicFilePath, true);
        }
        #endregion

        #region Quit
        private void btn_quit_Click(object sender, EventArgs e)
        {
        }
        #endregion

        /// <summary>
        /// Any exception while resetting or filling the request is caught and reported as false.
        /// The caller then does not show the request control.
        /// </summary>
        internal bool buildLicenseRequest()
        {
            bool bResult = false;

            try
            {
                LicenseRequest req = LicenseModel.get_LicReqObj();
                req.Init();

                this.ReadCustomerInfo();
                bResult = true;
            }
            catch (Exception)
            {
                bResult = false;
            }

            return bResult;
        }

        internal bool clearLicenseRequest()
        {
            bool bResult = true;

            return bResult;
        }

        /// <summary>
        /// Callback from the child controls. The flag enables the button that belongs to the
        /// current step, and it is ignored during eGenRequest.
        /// </summary>
        private void UpdateUI(bool bOkay)
        {
            if (_reqSteps == ReqestSteps.eLoadLicense)
            {
                btn_continue.Enabled = bOkay;
            }
            else if (_reqSteps == ReqestSteps.eFillCustomerInfo)
            {
                btn_GenLicReq.Enabled = bOkay;
            }
        }
    }
}

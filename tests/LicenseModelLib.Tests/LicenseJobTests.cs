/*
 * One test per licensing job that runs on this host: the registration wizard (customer info,
 * request, back; import), validation without a licence file, and the refusal of a malformed key
 * code. The wizard is driven under Xvfb through its own buttons.
 */
using System;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using GlobalResource;
using Utilities;
using Utilities.Tests;
using Xunit;

namespace LicenseModelLib.Tests
{
    /// <summary>
    /// xUnit builds a new instance for each test, so the constructor gives every test its own
    /// system file path in a fresh folder, and no test sees what another wrote there.
    /// </summary>
    public class LicenseJobTests
    {
        public LicenseJobTests()
        {
            TestEnvironment.Init();
            LicenseModel.MemSystemFileFullPath = Path.Combine(TestEnvironment.NewFolder("sys"), "ncsys.dll");
        }

        /// <summary>
        /// Reads a non-public instance field by reflection and casts it to T; a wrong field name
        /// makes GetField return null, so the test fails at that call.
        /// </summary>
        private static T Field<T>(object owner, string name)
        {
            return (T)owner.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(owner);
        }

        /// <summary>
        /// The wizard form is looked up by name in the LicenseModel assembly and created with
        /// nonPublic true, so a non-public parameterless constructor is accepted; DoEvents then
        /// processes pending messages before the tests read controls and bounds.
        /// </summary>
        private static Form NewWizard()
        {
            Type formType = typeof(LicenseModel).Assembly.GetType("LicenseModelLib.UserRegisterForm");
            Form form = (Form)Activator.CreateInstance(formType, true);
            form.Show();
            Application.DoEvents();
            return form;
        }

        [Fact]
        public void Wizard_CustomerInfoThenRequestThenBack_KeepsTheEnteredValues()
        {
            // The request model is set up before the wizard opens; the values typed into the page
            // are read back from get_LicReqObj further down.
            new LicenseModel().InitRequestModel();
            Form form = NewWizard();
            try
            {
                Button next = Field<Button>(form, "btn_GenLicReq");
                Panel steps = Field<Panel>(form, "panel_RegisterSteps");
                Panel strip = Field<Panel>(form, "panel_buttonStrip");
                UserControls.CustomerInfoControl customer = Field<UserControls.CustomerInfoControl>(form, "_ciControl");
                // The Next button starts disabled.
                Assert.False(next.Enabled);
                // Each page fills most of the form, with the button strip below it, not over it.
                Assert.True(steps.Height > form.ClientSize.Height / 2 && strip.Top >= steps.Bottom && strip.Bottom <= form.ClientSize.Height, steps.Bounds + " " + strip.Bounds);
                Assert.Equal(steps.ClientSize, customer.Size);

                Field<TextBox>(customer, "tb_Company").Text = "Acme Parts";
                Field<TextBox>(customer, "tb_OrderNumber").Text = "PO-4711";
                // Company and order number alone still leave it disabled; it is enabled only after
                // email, package and the 5-axis option are set as well.
                Assert.False(next.Enabled);
                Field<TextBox>(customer, "tb_Email").Text = "qa@acme.test";
                Field<ComboBox>(customer, "cb_Package").SelectedItem = LicensePack.AdvancedPack.ToString();
                // Index 0 of the 5-axis option leads to a function list holding the single entry
                // eExtraAxis, as checked below.
                Field<ComboBox>(customer, "cb_5AxisOption").SelectedIndex = 0;
                Assert.True(next.Enabled);

                // The same button moves the wizard on: the request page replaces the customer page
                // in the steps panel, and the button text becomes PCD_BACK.
                next.PerformClick();
                UserControls.RequestInfoControl requestPage = Assert.IsType<UserControls.RequestInfoControl>(steps.Controls[0]);
                Assert.Equal(steps.ClientSize, requestPage.Size);
                // Without WMI (Mono) no request text is made: no file, and the page says so.
                string requestFile = Path.Combine(TestEnvironment.NewFolder("req"), "site.req");
                // SaveRequest is private, so it is invoked by reflection; here it returns false
                // and writes no file.
                Assert.False((bool)requestPage.GetType().GetMethod("SaveRequest", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(requestPage, new object[] { requestFile }));
                Assert.False(File.Exists(requestFile));
                Assert.Equal(StringRes.PCD_BACK, next.Text);
                LicenseRequest request = LicenseModel.get_LicReqObj();
                Assert.Equal("Acme Parts", request._customerStruct._CustomerCompany);
                Assert.Equal("PO-4711", request._orderStruct._OrderNumber);
                Assert.Equal(LicensePack.AdvancedPack, request._orderStruct._OrderPackage);
                Assert.Equal(eFunctionCategory.eExtraAxis, Assert.Single(request._orderStruct._FuncList));

                // Clicking again goes back, and the same customer control instance is shown, so
                // the text typed into it is still there.
                next.PerformClick();
                Assert.Same(customer, steps.Controls[0]);
                Assert.Equal(StringRes.PCD_NEXT, next.Text);
                Assert.Equal("Acme Parts", customer.Customer_Company);
            }
            finally
            {
                // Disposed in finally so that a failed assertion does not leave the form open.
                form.Dispose();
            }
        }

        [Fact]
        public void Wizard_Import_CopiesTheChosenFileToTheLicencePath()
        {
            string chosen = Path.Combine(TestEnvironment.NewFolder("import"), "site.lic");
            File.WriteAllText(chosen, "licence text");
            string target = NCGUtility.PublicDocPath + ConstantDef.PCD_LIC_FILE_NAME;
            // The target is deleted first, so the text read at the end can only come from the
            // copy.
            File.Delete(target);

            Form form = NewWizard();
            try
            {
                // The load-licence button shows the import page in place of the customer page.
                Field<Button>(form, "btn_LoadLicense").PerformClick();
                Button cont = Field<Button>(form, "btn_continue");
                UserControls.ImportLicenseControl import = Field<UserControls.ImportLicenseControl>(form, "_licControl");
                Assert.Same(import, Field<Panel>(form, "panel_RegisterSteps").Controls[0]);
                Assert.False(cont.Enabled);

                import.FullPath = chosen + ".missing";
                // A path that does not exist keeps Continue disabled; the existing file enables
                // it.
                Assert.False(cont.Enabled);
                import.FullPath = chosen;
                Assert.True(cont.Enabled);

                // Continue copies the chosen file's text to the licence path.
                cont.PerformClick();
                Assert.Equal("licence text", File.ReadAllText(target));
            }
            finally
            {
                form.Dispose();
                // The copied licence is removed again, so later tests do not find it at that path.
                File.Delete(target);
            }
        }

        [Fact]
        public void ValidateLicense_WithoutLicenceFile_FailsAndLeavesTheLevel()
        {
            new LicenseModel().InitBaseModel();
            // The function level is recorded before validation, so the test can show that a failed
            // validation leaves it unchanged.
            LicensePack before = NCGUtility.FunctionLevel;
            // The licence path points into a new folder where no licence file exists.
            LicenseModel.LicenseFilePath = Path.Combine(TestEnvironment.NewFolder("nolic"), ConstantDef.PCD_LIC_FILE_NAME);

            string errMsg;
            Assert.False(LicenseModel.ValidateLicense(out errMsg));
            Assert.Equal(StringRes.LIC_MSG_LIC_REQUIRED, errMsg);
            Assert.Equal(before, NCGUtility.FunctionLevel);
        }

        [Fact]
        public void LoadEncryptedKeyCode_MalformedCode_IsRefused()
        {
            new LicenseModel().InitLicenseModel();
            string errMsg;
            // A malformed code is refused with MSG_LIC_CODE_INVALID, and an empty string is
            // refused too; its message is not checked.
            Assert.False(LicenseModel.LoadEncryptedKeyCode("NOT-A-KEY-CODE", out errMsg));
            Assert.Equal(StringRes.MSG_LIC_CODE_INVALID, errMsg);
            Assert.False(LicenseModel.LoadEncryptedKeyCode(string.Empty, out errMsg));
        }
    }
}

using System;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics;
using System.Xml;
using System.Xml.Serialization;
using CtrlrInterface.Schema.legacy;
using Utilities;

namespace CtrlrInterface.Schema.legacy
{
    [Serializable]
    [GeneratedCode("xsd", "4.0.30319.17929")]
    [DebuggerStepThrough]
    [DesignerCategory("code")]
    [XmlType(AnonymousType = true)]
    public class MachineSettingsCoordinateRotation
    {
        private bool usedField;

        private sbyte typeField;

        private string macroG68Field;

        private string macroG682Field;

        [XmlAttribute]
        public bool Used
        {
            get
            {
                return usedField;
            }
            set
            {
                usedField = value;
            }
        }

        [XmlAttribute]
        public sbyte Type
        {
            get
            {
                return typeField;
            }
            set
            {
                typeField = value;
            }
        }

        [XmlAttribute]
        public string MacroG68
        {
            get
            {
                return macroG68Field;
            }
            set
            {
                macroG68Field = value;
            }
        }

        [XmlAttribute]
        public string MacroG682
        {
            get
            {
                return macroG682Field;
            }
            set
            {
                macroG682Field = value;
            }
        }
    }

    [Serializable]
    [GeneratedCode("xsd", "4.0.30319.17929")]
    [DebuggerStepThrough]
    [DesignerCategory("code")]
    [XmlType(AnonymousType = true)]
    [XmlRoot(Namespace = "", IsNullable = false)]
    public class Subroutines
    {
        private SubroutinesEnableProbeMacro enableProbeMacroField;

        private SubroutinesDisableProbeMacro disableProbeMacroField;

        private SubroutinesLoadProbeMacro loadProbeMacroField;

        private SubroutinesMoveTestMacro moveTestMacroField;

        private SubroutinesMitsubishi mitsubishiField;

        [XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public SubroutinesEnableProbeMacro EnableProbeMacro
        {
            get
            {
                return enableProbeMacroField;
            }
            set
            {
                enableProbeMacroField = value;
            }
        }

        [XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public SubroutinesDisableProbeMacro DisableProbeMacro
        {
            get
            {
                return disableProbeMacroField;
            }
            set
            {
                disableProbeMacroField = value;
            }
        }

        [XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public SubroutinesLoadProbeMacro LoadProbeMacro
        {
            get
            {
                return loadProbeMacroField;
            }
            set
            {
                loadProbeMacroField = value;
            }
        }

        [XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public SubroutinesMoveTestMacro MoveTestMacro
        {
            get
            {
                return moveTestMacroField;
            }
            set
            {
                moveTestMacroField = value;
            }
        }

        [XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public SubroutinesMitsubishi Mitsubishi
        {
            get
            {
                return mitsubishiField;
            }
            set
            {
                mitsubishiField = value;
            }
        }
    }

    [GeneratedCode("xsd", "4.0.30319.17929")]
    [Serializable()]
    [DebuggerStepThrough()]
    [DesignerCategory("code")]
    [XmlRoot("Fanuc", Namespace = "", IsNullable = false)]
    public class ControlModel
    {

        private AxisSetup axisSetupField;

        private ConnectInfo connectInfoField;

        private MachineSettings machineSettingsField;

        private Subroutines subroutinesField;

        public AxisSetup AxisSetup
        {
            get
            {
                return this.axisSetupField;
            }
            set
            {
                this.axisSetupField = value;
            }
        }

        public ConnectInfo ConnectInfo
        {
            get
            {
                return this.connectInfoField;
            }
            set
            {
                this.connectInfoField = value;
            }
        }

        public MachineSettings MachineSettings
        {
            get
            {
                return this.machineSettingsField;
            }
            set
            {
                this.machineSettingsField = value;
            }
        }

        public Subroutines Subroutines
        {
            get
            {
                return this.subroutinesField;
            }
            set
            {
                this.subroutinesField = value;
            }
        }
    }

    [Serializable]
    [GeneratedCode("xsd", "4.0.30319.17929")]
    [DebuggerStepThrough]
    [DesignerCategory("code")]
    [XmlType(AnonymousType = true)]
    [XmlRoot(Namespace = "", IsNullable = false)]
    public class NCGageData
    {
        private ControlModel fanucField;

        private ControlModel okumaField;

        private ControlModel mitsubishiField;

        private NCGageDataActiveControlModel activeControlModelField;

        private int fileVersionField;

        private string languageField;

        public ControlModel Fanuc
        {
            get { return fanucField; }
            set { fanucField = value; }
        }

        public ControlModel Okuma
        {
            get { return okumaField; }
            set { okumaField = value; }
        }

        public ControlModel Mitsubishi
        {
            get { return mitsubishiField; }
            set { mitsubishiField = value; }
        }

        [XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public NCGageDataActiveControlModel ActiveControlModel
        {
            get { return activeControlModelField; }
            set { activeControlModelField = value; }
        }


        [XmlAttribute()]
        public int FileVersion
        {
            get { return fileVersionField; }
            set { fileVersionField = value; }
        }

        [XmlAttribute()]
        public string Language
        {
            get { return languageField; }
            set { languageField = value; }
        }
    }

    class NCGageDataUtils
    {
        public static NCData Migrate(string updatedSchema, NCGageData ncgdata)
        {
            NCData ncd = new NCData();
            ncd.MachineDef = new NCDataMachine[4];
            ncd.FileVersion = 22; // current ncdata version
            MigrateActiveData(ncd, ncgdata);

            int i = 0;
            foreach (ControlModel cm in new ControlModel[] { ncgdata.Fanuc, ncgdata.Mitsubishi, ncgdata.Okuma })
            {
                if (cm != null)
                {
                    NCDataMachine machine = NCData.Create(updatedSchema);
                    machine.Name = cm.MachineSettings.Machine.Name;
                    MigrateControllerData(machine, cm, ncgdata.FileVersion);
                    MigrateConfigData(machine, cm, ncgdata.FileVersion);

                    ncd.MachineDef[i++] = machine;
                }
            }
            return ncd;

        }

        private static void MigrateActiveData(NCData ncdata, NCGageData ncgdata)
        {
            ncdata.ActiveMachineDef = new NCDataActiveMachineDef();

            if (ncgdata.ActiveControlModel.Name == "Fanuc")
            {
                ncdata.ActiveMachineDef.Machine = ncgdata.Fanuc.MachineSettings.Machine.Name;
            }
            else if (ncgdata.ActiveControlModel.Name == "Mitsubishi")
            {
                ncdata.ActiveMachineDef.Machine = ncgdata.Mitsubishi.MachineSettings.Machine.Name;
            }
            else
            {
                ncdata.ActiveMachineDef.Machine = ncgdata.Okuma.MachineSettings.Machine.Name;
            }
            ncdata.ActiveMachineDef.Configuration = "Default";
        }

        static private void MigrateControllerData(NCDataMachine mach, ControlModel ctrlr, int fileversion)
        {
            if (fileversion != 8 && !string.IsNullOrEmpty(ctrlr.ConnectInfo.CommType.Value))
            {
                mach.Controller.Connection.CommType = (CommType)Enum.Parse(typeof(CommType), ctrlr.ConnectInfo.CommType.Value);
            }
            else
            {
                mach.Controller.Connection.CommType = CommType.Ethernet;
            }

            mach.Controller.Connection.ConnectText = ctrlr.ConnectInfo.ConnectText.IPAddress + ":" + ctrlr.ConnectInfo.ConnectText.Port;

            if (ctrlr.ConnectInfo.Controller.Type.Contains("fanuc"))
            {
                mach.Controller.Manufacturer = ControlVendor.Fanuc;
            }
            else if (ctrlr.ConnectInfo.Controller.Type.Contains("mitsubishi"))
            {
                mach.Controller.Manufacturer = ControlVendor.Mitsubishi;
            }
            else if (ctrlr.ConnectInfo.Controller.Type.Contains("okuma"))
            {
                mach.Controller.Manufacturer = ControlVendor.Okuma;
            }
            else
            {
                throw new Exception("unknown controller");
            }

            if (ctrlr.ConnectInfo.Controller.Type == "okuma")
            {
                mach.Controller.Model = "okumaLocal";
            }
            else
            {
                mach.Controller.Model = ctrlr.ConnectInfo.Controller.Type;

            }
        }

        private static void MigrateConfigData(NCDataMachine mach, ControlModel ctrlr, int fileVersion)
        {
            MigrateAxesData(mach, ctrlr);
            mach.Config[0].Kinematics.DominantRotaryTable = (MachineAxesID)ctrlr.AxisSetup.DominantRotaryTable.Value;
            MigrateSettingsData(mach, ctrlr, fileVersion);
            MigrateSubroutinesData(mach, ctrlr);
        }

        static void MigrateAxesData(NCDataMachine mach, ControlModel ctrlr)
        {
            NCDataMachineConfigurationAxis[] axes = mach.Config[0].Axes;
            Axis[] srcad = new Axis[6] {ctrlr.AxisSetup.Axis1, ctrlr.AxisSetup.Axis2, ctrlr.AxisSetup.Axis3, 
                                        ctrlr.AxisSetup.Axis4, ctrlr.AxisSetup.Axis5, ctrlr.AxisSetup.Axis6};
            int c = 0;
            foreach (Axis axis in srcad)
            {
                axes[c].AxisID = axis.AxisID;
                axes[c].Enabled = axis.Enabled;
                axes[c].Type = (AxisTypes)axis.Type;
                axes[c].Lock = axis.Lock;
                axes[c].Unlock = axis.Unlock;
                axes[c].negLimit = axis.negLimit;
                axes[c].plusLimit = axis.plusLimit;

                axes[c].Rotary = new NCDataMachineConfigurationAxisRotary();
                axes[c].Rotary.CalibratedTime = NCConvert.CSVToDateTime(axis.CalibratedTime);
                axes[c].Rotary.Clockwise = axis.ClockWise;
                axes[c].Rotary.RotVector = axis.RotVector;
                axes[c].Rotary.PivotPosition = axis.PivotPosition;
                axes[c].Rotary.TableType = axis.TableType;
                axes[c].Rotary.TablePosition = axis.TablePosition;

                c++;
            }
        }

        private static void MigrateSettingsData(NCDataMachine mach, ControlModel ctrlr, int fileVersion)
        {
            MachineSettings legacy = ctrlr.MachineSettings;
            NCDataMachineConfigurationSettings settings = mach.Config[0].Settings;

            if (settings.CoordinateRotation.Used = legacy.CoordinateRotation.Used)
            {
                settings.CoordinateRotation.Type = (CoordRotType)legacy.CoordinateRotation.Type;
                settings.CoordinateRotation.MacroG68 = legacy.CoordinateRotation.MacroG68;
                settings.CoordinateRotation.MacroG682 = legacy.CoordinateRotation.MacroG682;
            }

            settings.MemoryAddresses.MacroBase = legacy.MacroAddress.ProgramNumber;
            settings.MemoryAddresses.SettingBase = legacy.MacroAddress.SettingBase;
            settings.MemoryAddresses.VariableBase = legacy.MacroAddress.VariableBase;
            settings.MemoryAddresses.ProbeBitPLC = legacy.MacroAddress.ProbeBitPLC;

            if (fileVersion != 8 && mach.Controller.Manufacturer == ControlVendor.Mitsubishi)
            {
                settings.Tool.Address = ctrlr.Subroutines.Mitsubishi.ToolNumAddr;
            }
            else
            {
                settings.Tool.Address = "4120";
            }

            settings.Tool.GT200 = legacy.ToolNumberGT200.Value;
            settings.Tool.OffsetType = (MemType)legacy.ToolOffset.Type;

            settings.Speed.Probe = legacy.Speed.Probe;
            settings.Speed.Rotary = legacy.Speed.Rotary;
            settings.Speed.Traverse = legacy.Speed.Traverse;

            settings.OutputFile = legacy.OutputFile.Name;
            settings.SpindlePosition = legacy.SpindlePosition.Text;
            settings.Unit = legacy.Unit.IsInch ? UnitType.Inch : UnitType.MM;
        }

        private static void MigrateSubroutinesData(NCDataMachine mach, ControlModel ctrlr)
        {
            NCDataMachineConfigurationSubroutines subs = mach.Config[0].Subroutines;
            Subroutines legacy = ctrlr.Subroutines;

            subs.DisableProbeMacro = legacy.DisableProbeMacro.Value;
            subs.EnableProbeMacro = legacy.EnableProbeMacro.Value;
            subs.LoadProbeMacro = legacy.LoadProbeMacro.Value;
            subs.MoveTestMacro = legacy.MoveTestMacro.Value;
        }
    }
}


namespace CtrlrInterface.Schema.legacy41
{
    [Serializable]
    [GeneratedCode("xsd", "4.0.30319.17929")]
    [DebuggerStepThrough]
    [DesignerCategory("code")]
    [XmlType(AnonymousType = true)]
    [XmlRoot(Namespace = "", IsNullable = false)]
    public class NCData
    {
        private int fileVersionField;

        private string languageField;

        private NCDataActiveMachineDef activeMachineDefField;

        private NCDataMachine[] machineDefField;

        [XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public int FileVersion
        {
            get
            {
                return fileVersionField;
            }
            set
            {
                fileVersionField = value;
            }
        }

        [XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Language
        {
            get
            {
                return languageField;
            }
            set
            {
                languageField = value;
            }
        }

        [XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public NCDataActiveMachineDef ActiveMachineDef
        {
            get
            {
                return activeMachineDefField;
            }
            set
            {
                activeMachineDefField = value;
            }
        }

        [XmlArray(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        [XmlArrayItem("Machine", Form = System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable = false)]
        public NCDataMachine[] MachineDef
        {
            get
            {
                return machineDefField;
            }
            set
            {
                machineDefField = value;
            }
        }
    }

    [Serializable]
    [GeneratedCode("xsd", "4.0.30319.17929")]
    [DebuggerStepThrough]
    [DesignerCategory("code")]
    [XmlType(AnonymousType = true)]
    public class NCDataActiveMachineDef
    {
        private string machineField;

        private string configurationField;

        [XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Machine
        {
            get
            {
                return machineField;
            }
            set
            {
                machineField = value;
            }
        }

        [XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Configuration
        {
            get
            {
                return configurationField;
            }
            set
            {
                configurationField = value;
            }
        }
    }

    [Serializable]
    [GeneratedCode("xsd", "4.0.30319.17929")]
    [DebuggerStepThrough]
    [DesignerCategory("code")]
    [XmlType(AnonymousType = true)]
    public class NCDataMachine
    {
        private string nameField;

        private string versionField;

        private string machineAPIVersionField;

        private string departmentField;

        private string locationField;

        private string inventoryField;

        private string costNumberField;

        private string serialNumberField;

        private NCDataMachineController controllerField;

        private NCDataMachineConfiguration[] configField;

        [XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Name
        {
            get
            {
                return nameField;
            }
            set
            {
                nameField = value;
            }
        }

        [XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Version
        {
            get
            {
                return versionField;
            }
            set
            {
                versionField = value;
            }
        }

        [XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string MachineAPIVersion
        {
            get
            {
                return machineAPIVersionField;
            }
            set
            {
                machineAPIVersionField = value;
            }
        }

        [XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Department
        {
            get
            {
                return departmentField;
            }
            set
            {
                departmentField = value;
            }
        }

        [XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Location
        {
            get
            {
                return locationField;
            }
            set
            {
                locationField = value;
            }
        }

        [XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Inventory
        {
            get
            {
                return inventoryField;
            }
            set
            {
                inventoryField = value;
            }
        }

        [XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string CostNumber
        {
            get
            {
                return costNumberField;
            }
            set
            {
                costNumberField = value;
            }
        }

        [XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string SerialNumber
        {
            get
            {
                return serialNumberField;
            }
            set
            {
                serialNumberField = value;
            }
        }

        [XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public NCDataMachineController Controller
        {
            get
            {
                return controllerField;
            }
            set
            {
                controllerField = value;
            }
        }

        [XmlArray(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        [XmlArrayItem("Configuration", Form = System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable = false)]
        public NCDataMachineConfiguration[] Config
        {
            get
            {
                return configField;
            }
            set
            {
                configField = value;
            }
        }
    }

    [Serializable]
    [GeneratedCode("xsd", "4.0.30319.17929")]
    [DebuggerStepThrough]
    [DesignerCategory("code")]
    [XmlType(AnonymousType = true)]
    public class NCDataMachineController
    {

        private ControlVendor manufacturerField;

        private string modelField;

        private NCDataMachineControllerConnection connectionField;

        [XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public ControlVendor Manufacturer
        {
            get
            {
                return manufacturerField;
            }
            set
            {
                manufacturerField = value;
            }
        }

        [XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Model
        {
            get
            {
                return modelField;
            }
            set
            {
                modelField = value;
            }
        }

        [XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public NCDataMachineControllerConnection Connection
        {
            get
            {
                return connectionField;
            }
            set
            {
                connectionField = value;
            }
        }
    }

    [Serializable]
    [GeneratedCode("xsd", "4.0.30319.17929")]
    [DebuggerStepThrough]
    [DesignerCategory("code")]
    [XmlType(AnonymousType = true)]
    public class NCDataMachineControllerConnection
    {
        private string connectTextField;

        private CommType commTypeField;

        private NCDataMachineControllerConnectionCredentials credentialsField;

        [XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string ConnectText
        {
            get
            {
                return connectTextField;
            }
            set
            {
                connectTextField = value;
            }
        }

        [XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public CommType CommType
        {
            get
            {
                return commTypeField;
            }
            set
            {
                commTypeField = value;
            }
        }

        [XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public NCDataMachineControllerConnectionCredentials Credentials
        {
            get
            {
                return credentialsField;
            }
            set
            {
                credentialsField = value;
            }
        }
    }

    [Serializable]
    [GeneratedCode("xsd", "4.0.30319.17929")]
    [DebuggerStepThrough]
    [DesignerCategory("code")]
    [XmlType(AnonymousType = true)]
    public class NCDataMachineControllerConnectionCredentials
    {
        private string vendorCodeField;

        private string configToolPwdField;

        private string nCGagePwdField;

        [XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string VendorCode
        {
            get
            {
                return vendorCodeField;
            }
            set
            {
                vendorCodeField = value;
            }
        }

        [XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string ConfigToolPwd
        {
            get
            {
                return configToolPwdField;
            }
            set
            {
                configToolPwdField = value;
            }
        }

        [XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string NCGagePwd
        {
            get
            {
                return nCGagePwdField;
            }
            set
            {
                nCGagePwdField = value;
            }
        }
    }

}

using System;
using System.Diagnostics;
using System.Xml.Serialization;
using System.CodeDom.Compiler;
using System.Xml.Schema;
using System.Xml;
using System.ComponentModel;
using System.Windows.Forms;
using Utilities.Security;
using Utilities.LogFileOutput;
using Utilities;


namespace CtrlrInterface.Schema.legacy40
{
	[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.17929")]
	[System.SerializableAttribute()]
	[System.Diagnostics.DebuggerStepThroughAttribute()]
	[System.ComponentModel.DesignerCategoryAttribute("code")]
	[System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
	[System.Xml.Serialization.XmlRootAttribute(Namespace = "", IsNullable = false)]
	public partial class NCData
	{

		private int fileVersionField;

		private string languageField;

		private NCDataActiveMachineDef activeMachineDefField;

		private NCDataMachine[] machineDefField;

		[System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
		public int FileVersion
		{
			get
			{
				return this.fileVersionField;
			}
			set
			{
				this.fileVersionField = value;
			}
		}

		[System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
		public string Language
		{
			get
			{
				return this.languageField;
			}
			set
			{
				this.languageField = value;
			}
		}

		[System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
		public NCDataActiveMachineDef ActiveMachineDef
		{
			get
			{
				return this.activeMachineDefField;
			}
			set
			{
				this.activeMachineDefField = value;
			}
		}

		[System.Xml.Serialization.XmlArrayAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
		[System.Xml.Serialization.XmlArrayItemAttribute("Machine", Form = System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable = false)]
		public NCDataMachine[] MachineDef
		{
			get
			{
				return this.machineDefField;
			}
			set
			{
				this.machineDefField = value;
			}
		}

	}

	[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.17929")]
	[System.SerializableAttribute()]
	[System.Diagnostics.DebuggerStepThroughAttribute()]
	[System.ComponentModel.DesignerCategoryAttribute("code")]
	[System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
	public partial class NCDataActiveMachineDef
	{

		private string machineField;

		private string configurationField;

		[System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
		public string Machine
		{
			get
			{
				return this.machineField;
			}
			set
			{
				this.machineField = value;
			}
		}

		[System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
		public string Configuration
		{
			get
			{
				return this.configurationField;
			}
			set
			{
				this.configurationField = value;
			}
		}

    }

	[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.17929")]
	[System.SerializableAttribute()]
	[System.Diagnostics.DebuggerStepThroughAttribute()]
	[System.ComponentModel.DesignerCategoryAttribute("code")]
	[System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
	public partial class NCDataMachine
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

		[System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
		public string Name
		{
			get
			{
				return this.nameField;
			}
			set
			{
				this.nameField = value;
			}
		}

		[System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
		public string Version
		{
			get
			{
				return this.versionField;
			}
			set
			{
				this.versionField = value;
			}
		}

		[System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
		public string MachineAPIVersion
		{
			get
			{
				return this.machineAPIVersionField;
			}
			set
			{
				this.machineAPIVersionField = value;
			}
		}

		[System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
		public string Department
		{
			get
			{
				return this.departmentField;
			}
			set
			{
				this.departmentField = value;
			}
		}

		[System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
		public string Location
		{
			get
			{
				return this.locationField;
			}
			set
			{
				this.locationField = value;
			}
		}

		[System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
		public string Inventory
		{
			get
			{
				return this.inventoryField;
			}
			set
			{
				this.inventoryField = value;
			}
		}

		[System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
		public string CostNumber
		{
			get
			{
				return this.costNumberField;
			}
			set
			{
				this.costNumberField = value;
			}
		}

		[System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
		public string SerialNumber
		{
			get
			{
				return this.serialNumberField;
			}
			set
			{
				this.serialNumberField = value;
			}
		}

		[System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
		public NCDataMachineController Controller
		{
			get
			{
				return this.controllerField;
			}
			set
			{
				this.controllerField = value;
			}
		}

		[System.Xml.Serialization.XmlArrayAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
		[System.Xml.Serialization.XmlArrayItemAttribute("Configuration", Form = System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable = false)]
		public NCDataMachineConfiguration[] Config
		{
			get
			{
				return this.configField;
			}
			set
			{
				this.configField = value;
			}
		}

    }

	[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.17929")]
	[System.SerializableAttribute()]
	[System.Diagnostics.DebuggerStepThroughAttribute()]
	[System.ComponentModel.DesignerCategoryAttribute("code")]
	[System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
	public partial class NCDataMachineController
	{

		private ControlVendor manufacturerField;

		private string modelField;

		private NCDataMachineControllerConnection connectionField;

		[System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
		public ControlVendor Manufacturer
		{
			get
			{
				return this.manufacturerField;
			}
			set
			{
				this.manufacturerField = value;
			}
		}

		[System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
		public string Model
		{
			get
			{
				return this.modelField;
			}
			set
			{
				this.modelField = value;
			}
		}

		[System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
		public NCDataMachineControllerConnection Connection
		{
			get
			{
				return this.connectionField;
			}
			set
			{
				this.connectionField = value;
			}
		}

	}

	[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.17929")]
	[System.SerializableAttribute()]
	[System.Diagnostics.DebuggerStepThroughAttribute()]
	[System.ComponentModel.DesignerCategoryAttribute("code")]
	[System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
	public partial class NCDataMachineControllerConnection
	{

		private string connectTextField;

		private CommType commTypeField;

		private NCDataMachineControllerConnectionCredentials credentialsField;

		[System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
		public string ConnectText
		{
			get
			{
				return this.connectTextField;
			}
			set
			{
				this.connectTextField = value;
			}
		}

		[System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
		public CommType CommType
		{
			get
			{
				return this.commTypeField;
			}
			set
			{
				this.commTypeField = value;
			}
		}

		[System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
		public NCDataMachineControllerConnectionCredentials Credentials
		{
			get
			{
				return this.credentialsField;
			}
			set
			{
				this.credentialsField = value;
			}
		}

    }

	[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.17929")]
	[System.SerializableAttribute()]
	[System.Diagnostics.DebuggerStepThroughAttribute()]
	[System.ComponentModel.DesignerCategoryAttribute("code")]
	[System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
	public partial class NCDataMachineControllerConnectionCredentials
	{

		private string vendorCodeField;

		private string configToolPwdField;

		private string nCGagePwdField;

		[System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
		public string VendorCode
		{
			get
			{
				return this.vendorCodeField;
			}
			set
			{
				this.vendorCodeField = value;
			}
		}

		[System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
		public string ConfigToolPwd
		{
			get
			{
				return this.configToolPwdField;
			}
			set
			{
				this.configToolPwdField = value;
			}
		}

		[System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
		public string NCGagePwd
		{
			get
			{
				return this.nCGagePwdField;
			}
			set
			{
				this.nCGagePwdField = value;
			}
		}
	}

	[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.17929")]
	[System.SerializableAttribute()]
	[System.Diagnostics.DebuggerStepThroughAttribute()]
	[System.ComponentModel.DesignerCategoryAttribute("code")]
	[System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
	public partial class NCDataMachineConfiguration
	{

		private string nameField;

		private int idField;

		private bool idFieldSpecified;

		private NCDataMachineConfigurationAxis[] axesField;

		private NCDataMachineConfigurationKinematics kinematicsField;

		private NCDataMachineConfigurationSettings settingsField;

		private NCDataMachineConfigurationPCDMISSettings pCDMISSettingsField;

		private NCDataMachineConfigurationSubroutines subroutinesField;

		private NCDataMachineConfigurationAdvanced advancedField;

		private NCDataMachineConfigurationKeyboard keyboardField;

		[System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
		public string Name
		{
			get
			{
				return this.nameField;
			}
			set
			{
				this.nameField = value;
			}
		}

		[System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
		public int ID
		{
			get
			{
				return this.idField;
			}
			set
			{
				this.idField = value;
			}
		}

		[System.Xml.Serialization.XmlIgnoreAttribute()]
		public bool IDSpecified
		{
			get
			{
				return this.idFieldSpecified;
			}
			set
			{
				this.idFieldSpecified = value;
			}
		}

		[System.Xml.Serialization.XmlArrayAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
		[System.Xml.Serialization.XmlArrayItemAttribute("Axis", Form = System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable = false)]
		public NCDataMachineConfigurationAxis[] Axes
		{
			get
			{
				return this.axesField;
			}
			set
			{
				this.axesField = value;
			}
		}

		[System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
		public NCDataMachineConfigurationKinematics Kinematics
		{
			get
			{
				return this.kinematicsField;
			}
			set
			{
				this.kinematicsField = value;
			}
		}

		[System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
		public NCDataMachineConfigurationSettings Settings
		{
			get
			{
				return this.settingsField;
			}
			set
			{
				this.settingsField = value;
			}
		}

		[System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
		public NCDataMachineConfigurationPCDMISSettings PCDMISSettings
		{
			get
			{
				return this.pCDMISSettingsField;
			}
			set
			{
				this.pCDMISSettingsField = value;
			}
		}

		[System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
		public NCDataMachineConfigurationSubroutines Subroutines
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

		[System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
		public NCDataMachineConfigurationAdvanced Advanced
		{
			get
			{
				return this.advancedField;
			}
			set
			{
				this.advancedField = value;
			}
		}

		[System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
		public NCDataMachineConfigurationKeyboard Keyboard
		{
			get
			{
				return this.keyboardField;
			}
			set
			{
				this.keyboardField = value;
			}
		}
	}
}

namespace CtrlrInterface.Schema.legacy41 {
    using System.Xml.Serialization;
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.17929")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public class NCDataMachineConfiguration {
        
        private string nameField;
        
        private int iDField;
        
        private bool iDSpecifiedField;
        
        private NCDataMachineConfigurationAxis[] axesField;
        
        private NCDataMachineConfigurationKinematics kinematicsField;
        
        private NCDataMachineConfigurationSettings settingsField;
        
        private NCDataMachineConfigurationPCDMISSettings pCDMISSettingsField;
        
        private NCDataMachineConfigurationSubroutines subroutinesField;
        
        private NCDataMachineConfigurationAdvanced advancedField;
        
        private NCDataMachineConfigurationMTMNetService mTMNetServiceField;
        
        private NCDataMachineConfigurationKeyboard keyboardField;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Name {
            get {
                return this.nameField;
            }
            set {
                this.nameField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public int ID {
            get {
                return this.iDField;
            }
            set {
                this.iDField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool IDSpecified {
            get {
                return this.iDSpecifiedField;
            }
            set {
                this.iDSpecifiedField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlArrayAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        [System.Xml.Serialization.XmlArrayItemAttribute("Axis", Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=false)]
        public NCDataMachineConfigurationAxis[] Axes {
            get {
                return this.axesField;
            }
            set {
                this.axesField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public NCDataMachineConfigurationKinematics Kinematics {
            get {
                return this.kinematicsField;
            }
            set {
                this.kinematicsField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public NCDataMachineConfigurationSettings Settings {
            get {
                return this.settingsField;
            }
            set {
                this.settingsField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public NCDataMachineConfigurationPCDMISSettings PCDMISSettings {
            get {
                return this.pCDMISSettingsField;
            }
            set {
                this.pCDMISSettingsField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public NCDataMachineConfigurationSubroutines Subroutines {
            get {
                return this.subroutinesField;
            }
            set {
                this.subroutinesField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public NCDataMachineConfigurationAdvanced Advanced {
            get {
                return this.advancedField;
            }
            set {
                this.advancedField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public NCDataMachineConfigurationMTMNetService MTMNetService {
            get {
                return this.mTMNetServiceField;
            }
            set {
                this.mTMNetServiceField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public NCDataMachineConfigurationKeyboard Keyboard {
            get {
                return this.keyboardField;
            }
            set {
                this.keyboardField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.17929")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public class NCDataMachineConfigurationSettings {
        
        private UnitType unitField;
        
        private GSystemType gCodeTypeField;
        
        private bool gCodeTypeSpecifiedField;
        
        private NCDataMachineConfigurationSettingsMemoryAddresses memoryAddressesField;
        
        private NCDataMachineConfigurationSettingsTool toolField;
        
        private NCDataMachineConfigurationSettingsSpeed speedField;
        
        private string spindlePositionField;
        
        private string outputFileField;
        
        private string uS0EntityField;
        
        private string uS1EntityField;
        
        private string unclampField;
        
        private string clampField;
        
        private bool isAutoField;
        
        private bool isAutoSpecifiedField;
        
        private bool isHPPField;
        
        private bool isHPPSpecifiedField;
        
        private NCDataMachineConfigurationSettingsCoordinateRotation coordinateRotationField;
        
        private NCDataMachineConfigurationSettingsTurning turningField;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public UnitType Unit {
            get {
                return this.unitField;
            }
            set {
                this.unitField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public GSystemType gCodeType {
            get {
                return this.gCodeTypeField;
            }
            set {
                this.gCodeTypeField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool gCodeTypeSpecified {
            get {
                return this.gCodeTypeSpecifiedField;
            }
            set {
                this.gCodeTypeSpecifiedField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public NCDataMachineConfigurationSettingsMemoryAddresses MemoryAddresses {
            get {
                return this.memoryAddressesField;
            }
            set {
                this.memoryAddressesField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public NCDataMachineConfigurationSettingsTool Tool {
            get {
                return this.toolField;
            }
            set {
                this.toolField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public NCDataMachineConfigurationSettingsSpeed Speed {
            get {
                return this.speedField;
            }
            set {
                this.speedField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string SpindlePosition {
            get {
                return this.spindlePositionField;
            }
            set {
                this.spindlePositionField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string OutputFile {
            get {
                return this.outputFileField;
            }
            set {
                this.outputFileField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string US0Entity {
            get {
                return this.uS0EntityField;
            }
            set {
                this.uS0EntityField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string US1Entity {
            get {
                return this.uS1EntityField;
            }
            set {
                this.uS1EntityField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Unclamp {
            get {
                return this.unclampField;
            }
            set {
                this.unclampField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Clamp {
            get {
                return this.clampField;
            }
            set {
                this.clampField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public bool IsAuto {
            get {
                return this.isAutoField;
            }
            set {
                this.isAutoField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool IsAutoSpecified {
            get {
                return this.isAutoSpecifiedField;
            }
            set {
                this.isAutoSpecifiedField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public bool IsHPP {
            get {
                return this.isHPPField;
            }
            set {
                this.isHPPField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool IsHPPSpecified {
            get {
                return this.isHPPSpecifiedField;
            }
            set {
                this.isHPPSpecifiedField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public NCDataMachineConfigurationSettingsCoordinateRotation CoordinateRotation {
            get {
                return this.coordinateRotationField;
            }
            set {
                this.coordinateRotationField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public NCDataMachineConfigurationSettingsTurning Turning {
            get {
                return this.turningField;
            }
            set {
                this.turningField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.17929")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public class NCDataMachineConfigurationSettingsMemoryAddresses {
        
        private int variableBaseField;
        
        private int settingBaseField;
        
        private int macroBaseField;
        
        private string probeBitPLCField;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public int VariableBase {
            get {
                return this.variableBaseField;
            }
            set {
                this.variableBaseField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public int SettingBase {
            get {
                return this.settingBaseField;
            }
            set {
                this.settingBaseField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public int MacroBase {
            get {
                return this.macroBaseField;
            }
            set {
                this.macroBaseField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string ProbeBitPLC {
            get {
                return this.probeBitPLCField;
            }
            set {
                this.probeBitPLCField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.17929")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public class NCDataMachineConfigurationSettingsTool {
        
        private string addressField;
        
        private bool gT200Field;
        
        private ToolTableType tableTypeField;
        
        private bool tableTypeSpecifiedField;
        
        private MemType offsetTypeField;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Address {
            get {
                return this.addressField;
            }
            set {
                this.addressField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public bool GT200 {
            get {
                return this.gT200Field;
            }
            set {
                this.gT200Field = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public ToolTableType TableType {
            get {
                return this.tableTypeField;
            }
            set {
                this.tableTypeField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool TableTypeSpecified {
            get {
                return this.tableTypeSpecifiedField;
            }
            set {
                this.tableTypeSpecifiedField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public MemType OffsetType {
            get {
                return this.offsetTypeField;
            }
            set {
                this.offsetTypeField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.17929")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public class NCDataMachineConfigurationSettingsSpeed {
        
        private double traverseField;
        
        private double probeField;
        
        private double rotaryField;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public double Traverse {
            get {
                return this.traverseField;
            }
            set {
                this.traverseField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public double Probe {
            get {
                return this.probeField;
            }
            set {
                this.probeField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public double Rotary {
            get {
                return this.rotaryField;
            }
            set {
                this.rotaryField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.17929")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public class NCDataMachineConfigurationSettingsCoordinateRotation {
        
        private bool usedField;
        
        private CoordRotType typeField;
        
        private string macroG68Field;
        
        private string macroG682Field;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public bool Used {
            get {
                return this.usedField;
            }
            set {
                this.usedField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public CoordRotType Type {
            get {
                return this.typeField;
            }
            set {
                this.typeField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string MacroG68 {
            get {
                return this.macroG68Field;
            }
            set {
                this.macroG68Field = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string MacroG682 {
            get {
                return this.macroG682Field;
            }
            set {
                this.macroG682Field = value;
            }
        }
    }
}

namespace CtrlrInterface.Schema.legacy {
    using System.Xml.Serialization;

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.17929")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="", IsNullable=false)]
    public partial class MachineSettings {
        
        private MachineSettingsMachine machineField;
        
        private MachineSettingsUnit unitField;
        
        private MachineSettingsMacroAddress macroAddressField;
        
        private MachineSettingsSpeed speedField;
        
        private MachineSettingsSpindlePosition spindlePositionField;
        
        private MachineSettingsToolOffset toolOffsetField;
        
        private MachineSettingsOutputFile outputFileField;
        
        private MachineSettingsCoordinateRotation coordinateRotationField;

        private MachineSettingsToolNumberGT200 toolNumberGT200Field;

        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public MachineSettingsMachine Machine {
            get {
                return this.machineField;
            }
            set {
                this.machineField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public MachineSettingsUnit Unit {
            get {
                return this.unitField;
            }
            set {
                this.unitField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public MachineSettingsMacroAddress MacroAddress {
            get {
                return this.macroAddressField;
            }
            set {
                this.macroAddressField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public MachineSettingsSpeed Speed {
            get {
                return this.speedField;
            }
            set {
                this.speedField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public MachineSettingsSpindlePosition SpindlePosition {
            get {
                return this.spindlePositionField;
            }
            set {
                this.spindlePositionField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public MachineSettingsToolOffset ToolOffset {
            get {
                return this.toolOffsetField;
            }
            set {
                this.toolOffsetField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public MachineSettingsOutputFile OutputFile {
            get {
                return this.outputFileField;
            }
            set {
                this.outputFileField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public MachineSettingsCoordinateRotation CoordinateRotation {
            get {
                return this.coordinateRotationField;
            }
            set {
                this.coordinateRotationField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public MachineSettingsToolNumberGT200 ToolNumberGT200 {
            get {
                return this.toolNumberGT200Field;
            }
            set {
                this.toolNumberGT200Field = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.17929")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public partial class MachineSettingsMacroAddress {
        
        private int variableBaseField;
        
        private int settingBaseField;
        
        private int programNumberField;
        
        private string probeBitPLCField;

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int VariableBase {
            get {
                return this.variableBaseField;
            }
            set {
                this.variableBaseField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int SettingBase {
            get {
                return this.settingBaseField;
            }
            set {
                this.settingBaseField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int ProgramNumber {
            get {
                return this.programNumberField;
            }
            set {
                this.programNumberField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string ProbeBitPLC {
            get {
                return this.probeBitPLCField;
            }
            set {
                this.probeBitPLCField = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.17929")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public partial class MachineSettingsSpeed {
        
        private double traverseField;
        
        private double probeField;
        
        private double rotaryField;

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double Traverse {
            get {
                return this.traverseField;
            }
            set {
                this.traverseField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double Probe {
            get {
                return this.probeField;
            }
            set {
                this.probeField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double Rotary {
            get {
                return this.rotaryField;
            }
            set {
                this.rotaryField = value;
            }
        }
    }
}

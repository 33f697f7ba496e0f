namespace CtrlrInterface.Schema {
    using System.Xml.Serialization;

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.17929")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public partial class NCDataMachineConfigurationPCDMISSettings {
        
        private bool enablePCDField;
        
        private string journalSubDirectoryField;
        
        private string requestSubDirectoryField;
        
        private string sourceDataDirectoryField;
        
        private string sourceFileNameField;
        
        private string measurementStatusVariableField;
        
        private string collectStatusVariableField;

        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public bool EnablePCD {
            get {
                return this.enablePCDField;
            }
            set {
                this.enablePCDField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string JournalSubDirectory {
            get {
                return this.journalSubDirectoryField;
            }
            set {
                this.journalSubDirectoryField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string RequestSubDirectory {
            get {
                return this.requestSubDirectoryField;
            }
            set {
                this.requestSubDirectoryField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string SourceDataDirectory {
            get {
                return this.sourceDataDirectoryField;
            }
            set {
                this.sourceDataDirectoryField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string SourceFileName {
            get {
                return this.sourceFileNameField;
            }
            set {
                this.sourceFileNameField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string MeasurementStatusVariable {
            get {
                return this.measurementStatusVariableField;
            }
            set {
                this.measurementStatusVariableField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string CollectStatusVariable {
            get {
                return this.collectStatusVariableField;
            }
            set {
                this.collectStatusVariableField = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.17929")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public partial class NCDataMachineConfigurationSubroutines {
        
        private string enableProbeMacroField;
        
        private string disableProbeMacroField;
        
        private string loadProbeMacroField;
        
        private string moveTestMacroField;
        
        private string startProgramMacroField;
        
        private string endProgramMacroField;

        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string EnableProbeMacro {
            get {
                return this.enableProbeMacroField;
            }
            set {
                this.enableProbeMacroField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string DisableProbeMacro {
            get {
                return this.disableProbeMacroField;
            }
            set {
                this.disableProbeMacroField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string LoadProbeMacro {
            get {
                return this.loadProbeMacroField;
            }
            set {
                this.loadProbeMacroField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string MoveTestMacro {
            get {
                return this.moveTestMacroField;
            }
            set {
                this.moveTestMacroField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string StartProgramMacro {
            get {
                return this.startProgramMacroField;
            }
            set {
                this.startProgramMacroField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string EndProgramMacro {
            get {
                return this.endProgramMacroField;
            }
            set {
                this.endProgramMacroField = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.17929")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public partial class NCDataMachineConfigurationAdvanced {
        
        private bool enableFileDeletionField;
        
        private bool enableFileDeletionFieldSpecified;
        
        private int expireDaysField;
        
        private bool expireDaysFieldSpecified;
        
        private double deletionTimeField;
        
        private bool deletionTimeFieldSpecified;

        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public bool EnableFileDeletion {
            get {
                return this.enableFileDeletionField;
            }
            set {
                this.enableFileDeletionField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool EnableFileDeletionSpecified {
            get {
                return this.enableFileDeletionFieldSpecified;
            }
            set {
                this.enableFileDeletionFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public int ExpireDays {
            get {
                return this.expireDaysField;
            }
            set {
                this.expireDaysField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool ExpireDaysSpecified {
            get {
                return this.expireDaysFieldSpecified;
            }
            set {
                this.expireDaysFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public double DeletionTime {
            get {
                return this.deletionTimeField;
            }
            set {
                this.deletionTimeField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool DeletionTimeSpecified {
            get {
                return this.deletionTimeFieldSpecified;
            }
            set {
                this.deletionTimeFieldSpecified = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.17929")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public partial class NCDataMachineConfigurationMTMNetService {
        
        private bool enableMTMServiceField;
        
        private bool enableMTMServiceFieldSpecified;
        
        private string mTMIPAddrField;
        
        private int mTMPortField;
        
        private bool mTMPortFieldSpecified;
        
        private bool enableDFQTransmissionField;
        
        private bool enableDFQTransmissionFieldSpecified;

        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public bool EnableMTMService {
            get {
                return this.enableMTMServiceField;
            }
            set {
                this.enableMTMServiceField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool EnableMTMServiceSpecified {
            get {
                return this.enableMTMServiceFieldSpecified;
            }
            set {
                this.enableMTMServiceFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string MTMIPAddr {
            get {
                return this.mTMIPAddrField;
            }
            set {
                this.mTMIPAddrField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public int MTMPort {
            get {
                return this.mTMPortField;
            }
            set {
                this.mTMPortField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool MTMPortSpecified {
            get {
                return this.mTMPortFieldSpecified;
            }
            set {
                this.mTMPortFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public bool EnableDFQTransmission {
            get {
                return this.enableDFQTransmissionField;
            }
            set {
                this.enableDFQTransmissionField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool EnableDFQTransmissionSpecified {
            get {
                return this.enableDFQTransmissionFieldSpecified;
            }
            set {
                this.enableDFQTransmissionFieldSpecified = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.17929")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public partial class NCDataMachineConfigurationKeyboard {
        
        private bool enableKeyBoardField;
        
        private bool enableKeyBoardFieldSpecified;
        
        private int keyBoardBackColorField;
        
        private bool keyBoardBackColorFieldSpecified;
        
        private int keySizeField;
        
        private bool keySizeFieldSpecified;
        
        private int keyFrameColorField;
        
        private bool keyFrameColorFieldSpecified;
        
        private int normalBackColorField;
        
        private bool normalBackColorFieldSpecified;
        
        private int hoverBackColorField;
        
        private bool hoverBackColorFieldSpecified;
        
        private int pressBackColorField;
        
        private bool pressBackColorFieldSpecified;
        
        private double fontSizeField;
        
        private bool fontSizeFieldSpecified;
        
        private int fontColorField;
        
        private bool fontColorFieldSpecified;

        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public bool EnableKeyBoard {
            get {
                return this.enableKeyBoardField;
            }
            set {
                this.enableKeyBoardField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool EnableKeyBoardSpecified {
            get {
                return this.enableKeyBoardFieldSpecified;
            }
            set {
                this.enableKeyBoardFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public int KeyBoardBackColor {
            get {
                return this.keyBoardBackColorField;
            }
            set {
                this.keyBoardBackColorField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool KeyBoardBackColorSpecified {
            get {
                return this.keyBoardBackColorFieldSpecified;
            }
            set {
                this.keyBoardBackColorFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public int KeySize {
            get {
                return this.keySizeField;
            }
            set {
                this.keySizeField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool KeySizeSpecified {
            get {
                return this.keySizeFieldSpecified;
            }
            set {
                this.keySizeFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public int KeyFrameColor {
            get {
                return this.keyFrameColorField;
            }
            set {
                this.keyFrameColorField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool KeyFrameColorSpecified {
            get {
                return this.keyFrameColorFieldSpecified;
            }
            set {
                this.keyFrameColorFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public int NormalBackColor {
            get {
                return this.normalBackColorField;
            }
            set {
                this.normalBackColorField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool NormalBackColorSpecified {
            get {
                return this.normalBackColorFieldSpecified;
            }
            set {
                this.normalBackColorFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public int HoverBackColor {
            get {
                return this.hoverBackColorField;
            }
            set {
                this.hoverBackColorField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool HoverBackColorSpecified {
            get {
                return this.hoverBackColorFieldSpecified;
            }
            set {
                this.hoverBackColorFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public int PressBackColor {
            get {
                return this.pressBackColorField;
            }
            set {
                this.pressBackColorField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool PressBackColorSpecified {
            get {
                return this.pressBackColorFieldSpecified;
            }
            set {
                this.pressBackColorFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public double FontSize {
            get {
                return this.fontSizeField;
            }
            set {
                this.fontSizeField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool FontSizeSpecified {
            get {
                return this.fontSizeFieldSpecified;
            }
            set {
                this.fontSizeFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public int FontColor {
            get {
                return this.fontColorField;
            }
            set {
                this.fontColorField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool FontColorSpecified {
            get {
                return this.fontColorFieldSpecified;
            }
            set {
                this.fontColorFieldSpecified = value;
            }
        }
    }
}

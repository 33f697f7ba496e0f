namespace CtrlrInterface.Schema.legacy40 {
    using System.Xml.Serialization;
    
    /// <remarks/>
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
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public bool EnablePCD {
            get {
                return this.enablePCDField;
            }
            set {
                this.enablePCDField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string JournalSubDirectory {
            get {
                return this.journalSubDirectoryField;
            }
            set {
                this.journalSubDirectoryField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string RequestSubDirectory {
            get {
                return this.requestSubDirectoryField;
            }
            set {
                this.requestSubDirectoryField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string SourceDataDirectory {
            get {
                return this.sourceDataDirectoryField;
            }
            set {
                this.sourceDataDirectoryField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string SourceFileName {
            get {
                return this.sourceFileNameField;
            }
            set {
                this.sourceFileNameField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string MeasurementStatusVariable {
            get {
                return this.measurementStatusVariableField;
            }
            set {
                this.measurementStatusVariableField = value;
            }
        }
        
        /// <remarks/>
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
    
    /// <remarks/>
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
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string EnableProbeMacro {
            get {
                return this.enableProbeMacroField;
            }
            set {
                this.enableProbeMacroField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string DisableProbeMacro {
            get {
                return this.disableProbeMacroField;
            }
            set {
                this.disableProbeMacroField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string LoadProbeMacro {
            get {
                return this.loadProbeMacroField;
            }
            set {
                this.loadProbeMacroField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string MoveTestMacro {
            get {
                return this.moveTestMacroField;
            }
            set {
                this.moveTestMacroField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string StartProgramMacro {
            get {
                return this.startProgramMacroField;
            }
            set {
                this.startProgramMacroField = value;
            }
        }
        
        /// <remarks/>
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

    /// <remarks/>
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
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public bool EnableFileDeletion {
            get {
                return this.enableFileDeletionField;
            }
            set {
                this.enableFileDeletionField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool EnableFileDeletionSpecified {
            get {
                return this.enableFileDeletionFieldSpecified;
            }
            set {
                this.enableFileDeletionFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public int ExpireDays {
            get {
                return this.expireDaysField;
            }
            set {
                this.expireDaysField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool ExpireDaysSpecified {
            get {
                return this.expireDaysFieldSpecified;
            }
            set {
                this.expireDaysFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public double DeletionTime {
            get {
                return this.deletionTimeField;
            }
            set {
                this.deletionTimeField = value;
            }
        }
        
        /// <remarks/>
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

    /// <remarks/>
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
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public bool EnableKeyBoard {
            get {
                return this.enableKeyBoardField;
            }
            set {
                this.enableKeyBoardField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool EnableKeyBoardSpecified {
            get {
                return this.enableKeyBoardFieldSpecified;
            }
            set {
                this.enableKeyBoardFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public int KeyBoardBackColor {
            get {
                return this.keyBoardBackColorField;
            }
            set {
                this.keyBoardBackColorField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool KeyBoardBackColorSpecified {
            get {
                return this.keyBoardBackColorFieldSpecified;
            }
            set {
                this.keyBoardBackColorFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public int KeySize {
            get {
                return this.keySizeField;
            }
            set {
                this.keySizeField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool KeySizeSpecified {
            get {
                return this.keySizeFieldSpecified;
            }
            set {
                this.keySizeFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public int KeyFrameColor {
            get {
                return this.keyFrameColorField;
            }
            set {
                this.keyFrameColorField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool KeyFrameColorSpecified {
            get {
                return this.keyFrameColorFieldSpecified;
            }
            set {
                this.keyFrameColorFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public int NormalBackColor {
            get {
                return this.normalBackColorField;
            }
            set {
                this.normalBackColorField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool NormalBackColorSpecified {
            get {
                return this.normalBackColorFieldSpecified;
            }
            set {
                this.normalBackColorFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public int HoverBackColor {
            get {
                return this.hoverBackColorField;
            }
            set {
                this.hoverBackColorField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool HoverBackColorSpecified {
            get {
                return this.hoverBackColorFieldSpecified;
            }
            set {
                this.hoverBackColorFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public int PressBackColor {
            get {
                return this.pressBackColorField;
            }
            set {
                this.pressBackColorField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool PressBackColorSpecified {
            get {
                return this.pressBackColorFieldSpecified;
            }
            set {
                this.pressBackColorFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public double FontSize {
            get {
                return this.fontSizeField;
            }
            set {
                this.fontSizeField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool FontSizeSpecified {
            get {
                return this.fontSizeFieldSpecified;
            }
            set {
                this.fontSizeFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public int FontColor {
            get {
                return this.fontColorField;
            }
            set {
                this.fontColorField = value;
            }
        }
        
        /// <remarks/>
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

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.17929")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="", IsNullable=false)]
    public partial class NewDataSet {
        
        private NCData itemField;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("NCData")]
        public NCData Item {
            get {
                return this.itemField;
            }
            set {
                this.itemField = value;
            }
        }
    }
}

namespace CtrlrInterface.Schema.legacy30 {
     
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.17929")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class NCDataMachineConfigurationSettingsMemoryAddresses {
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
}

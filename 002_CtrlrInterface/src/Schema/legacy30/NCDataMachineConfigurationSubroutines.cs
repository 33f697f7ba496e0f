namespace CtrlrInterface.Schema.legacy30 {
     
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.17929")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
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
}

namespace CtrlrInterface.Schema.legacy34 {
    using System.Xml.Serialization;
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.17929")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public class NCDataMachine {
        
        private string nameField;
        
        private NCDataMachineController controllerField;
        
        private NCDataMachineConfiguration[] configField;
        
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
        public NCDataMachineController Controller {
            get {
                return this.controllerField;
            }
            set {
                this.controllerField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlArrayAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        [System.Xml.Serialization.XmlArrayItemAttribute("Configuration", Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=false)]
        public NCDataMachineConfiguration[] Config {
            get {
                return this.configField;
            }
            set {
                this.configField = value;
            }
        }
    }
    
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
}

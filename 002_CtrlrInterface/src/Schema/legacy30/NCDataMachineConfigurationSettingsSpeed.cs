namespace CtrlrInterface.Schema.legacy30 {
     
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.17929")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class NCDataMachineConfigurationSettingsSpeed {
        
        private double traverseField;
        
        private double probeField;
        
        private double rotaryField;
        
        private double slowRotaryField;
        
        private bool slowRotaryFieldSpecified;
        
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
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public double SlowRotary {
            get {
                return this.slowRotaryField;
            }
            set {
                this.slowRotaryField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool SlowRotarySpecified {
            get {
                return this.slowRotaryFieldSpecified;
            }
            set {
                this.slowRotaryFieldSpecified = value;
            }
        }
    }
}

namespace CtrlrInterface.Schema.legacy30 {
     
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.17929")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class NCDataMachineConfigurationSettingsTool {
        
        private string addressField;
        
        private bool gT200Field;
        
        private ToolTableType tableTypeField;
        
        private bool tableTypeFieldSpecified;
        
 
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
                return this.tableTypeFieldSpecified;
            }
            set {
                this.tableTypeFieldSpecified = value;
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
}

namespace CtrlrInterface.Schema.legacy30 {
     
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.17929")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class NCDataMachineConfigurationKinematics {
        
        private bool loadProbeWithM423Field;
        
        private bool loadProbeWithM423FieldSpecified;
        
        private bool hasSubSpindleField;
        
        private bool hasSubSpindleFieldSpecified;
        
        private bool twoTurretsField;
        
        private bool twoTurretsFieldSpecified;
        
        private MachineAxesID dominantRotaryTableField;
        
        private MeasurementFaceType probeDirectionField;
        
        private NCDataMachineConfigurationKinematicsPivot pivotField;
        
        private NCDataMachineConfigurationKinematicsReferenceZeroOffset referenceZeroOffsetField;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public bool LoadProbeWithM423 {
            get {
                return this.loadProbeWithM423Field;
            }
            set {
                this.loadProbeWithM423Field = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool LoadProbeWithM423Specified {
            get {
                return this.loadProbeWithM423FieldSpecified;
            }
            set {
                this.loadProbeWithM423FieldSpecified = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public bool HasSubSpindle {
            get {
                return this.hasSubSpindleField;
            }
            set {
                this.hasSubSpindleField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool HasSubSpindleSpecified {
            get {
                return this.hasSubSpindleFieldSpecified;
            }
            set {
                this.hasSubSpindleFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public bool TwoTurrets {
            get {
                return this.twoTurretsField;
            }
            set {
                this.twoTurretsField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool TwoTurretsSpecified {
            get {
                return this.twoTurretsFieldSpecified;
            }
            set {
                this.twoTurretsFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public MachineAxesID DominantRotaryTable {
            get {
                return this.dominantRotaryTableField;
            }
            set {
                this.dominantRotaryTableField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public MeasurementFaceType ProbeDirection {
            get {
                return this.probeDirectionField;
            }
            set {
                this.probeDirectionField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public NCDataMachineConfigurationKinematicsPivot Pivot {
            get {
                return this.pivotField;
            }
            set {
                this.pivotField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public NCDataMachineConfigurationKinematicsReferenceZeroOffset ReferenceZeroOffset {
            get {
                return this.referenceZeroOffsetField;
            }
            set {
                this.referenceZeroOffsetField = value;
            }
        }
    }
}

namespace CtrlrInterface.Schema.legacy {
    using System.Xml.Serialization;

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.17929")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="", IsNullable=false)]
    public partial class AxisSetup {
        
        private Axis axis1Field;
        
        private Axis axis2Field;
        
        private Axis axis3Field;
        
        private Axis axis4Field;
        
        private Axis axis5Field;
        
        private Axis axis6Field;
        
        private AxisSetupDominantRotaryTable dominantRotaryTableField;

        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public Axis Axis1 {
            get {
                return this.axis1Field;
            }
            set {
                this.axis1Field = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public Axis Axis2 {
            get {
                return this.axis2Field;
            }
            set {
                this.axis2Field = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public Axis Axis3 {
            get {
                return this.axis3Field;
            }
            set {
                this.axis3Field = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public Axis Axis4 {
            get {
                return this.axis4Field;
            }
            set {
                this.axis4Field = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public Axis Axis5 {
            get {
                return this.axis5Field;
            }
            set {
                this.axis5Field = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public Axis Axis6 {
            get {
                return this.axis6Field;
            }
            set {
                this.axis6Field = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public AxisSetupDominantRotaryTable DominantRotaryTable {
            get {
                return this.dominantRotaryTableField;
            }
            set {
                this.dominantRotaryTableField = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.17929")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class Axis {
        
        private string axisIDField;
        
        private bool enabledField;
        
        private AxisTypes typeField;
        
        private short offsetField;
        
        private int negLimitField;
        
        private int plusLimitField;
        
        private string lockField;
        
        private string unlockField;
        
        private string pivotPositionField;
        
        private string rotVectorField;
        
        private bool clockWiseField;
        
        private string calibratedTimeField;
        
        private TableTypes tableTypeField;
        
        private bool tableTypeFieldSpecified;
        
        private TablePositions tablePositionField;
        
        private bool tablePositionFieldSpecified;

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string AxisID {
            get {
                return this.axisIDField;
            }
            set {
                this.axisIDField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public bool Enabled {
            get {
                return this.enabledField;
            }
            set {
                this.enabledField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public AxisTypes Type {
            get {
                return this.typeField;
            }
            set {
                this.typeField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public short Offset {
            get {
                return this.offsetField;
            }
            set {
                this.offsetField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int negLimit {
            get {
                return this.negLimitField;
            }
            set {
                this.negLimitField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int plusLimit {
            get {
                return this.plusLimitField;
            }
            set {
                this.plusLimitField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Lock {
            get {
                return this.lockField;
            }
            set {
                this.lockField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Unlock {
            get {
                return this.unlockField;
            }
            set {
                this.unlockField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string PivotPosition {
            get {
                return this.pivotPositionField;
            }
            set {
                this.pivotPositionField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string RotVector {
            get {
                return this.rotVectorField;
            }
            set {
                this.rotVectorField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public bool ClockWise {
            get {
                return this.clockWiseField;
            }
            set {
                this.clockWiseField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string CalibratedTime {
            get {
                return this.calibratedTimeField;
            }
            set {
                this.calibratedTimeField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute()]
        public TableTypes TableType {
            get {
                return this.tableTypeField;
            }
            set {
                this.tableTypeField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool TableTypeSpecified {
            get {
                return this.tableTypeFieldSpecified;
            }
            set {
                this.tableTypeFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute()]
        public TablePositions TablePosition {
            get {
                return this.tablePositionField;
            }
            set {
                this.tablePositionField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool TablePositionSpecified {
            get {
                return this.tablePositionFieldSpecified;
            }
            set {
                this.tablePositionFieldSpecified = value;
            }
        }
    }
}

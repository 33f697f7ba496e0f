using System.Xml.Serialization;

// Classes of Schema\ProbeData.xsd (current probe calibration file format), in the form xsd.exe
// writes them. Settings and SettingsArtifactTool of the same schema are in ProbeSettings.cs, the
// enums in ProbeSchema.cs.
namespace NCLiteCore.Schema.Probe {

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.17929")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
    [System.Xml.Serialization.XmlRootAttribute(Namespace = "", IsNullable = false)]
    public partial class ProbeData {

        private ProbeDataDefinition definitionField;

        private ProbeDataTip[] tipsField;

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public ProbeDataDefinition Definition {
            get {
                return this.definitionField;
            }
            set {
                this.definitionField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlArrayAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        [System.Xml.Serialization.XmlArrayItemAttribute("Tip", Form = System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable = false)]
        public ProbeDataTip[] Tips {
            get {
                return this.tipsField;
            }
            set {
                this.tipsField = value;
            }
        }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.17929")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
    public partial class ProbeDataDefinition {

        private ProbeType typeField;

        private int pocketField;

        private string instructionField;

        private double nominalRadiusField;

        private double nominalLengthField;

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public ProbeType Type {
            get {
                return this.typeField;
            }
            set {
                this.typeField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public int Pocket {
            get {
                return this.pocketField;
            }
            set {
                this.pocketField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Instruction {
            get {
                return this.instructionField;
            }
            set {
                this.instructionField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public double NominalRadius {
            get {
                return this.nominalRadiusField;
            }
            set {
                this.nominalRadiusField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public double NominalLength {
            get {
                return this.nominalLengthField;
            }
            set {
                this.nominalLengthField = value;
            }
        }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.17929")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
    public partial class ProbeDataTip {

        private System.DateTime calibrationTimeField;

        private double primaryAngleField;

        private double secondaryAngleField;

        private MachineSpindleType spindleTypeField;

        private CalibrationType calTypeField;

        private Settings settingsField;

        private bool useVectorCompField;

        private double formErrorField;

        private double axialErrorField;

        private double radialErrorField;

        private double tangentialErrorField;

        private int numberOfMeasuredPointsField;

        private double measuredRadiusField;

        private double measuredLengthField;

        private string offsetField;

        private ProbeDataTipVectorCompensation vectorCompensationField;

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public System.DateTime CalibrationTime {
            get {
                return this.calibrationTimeField;
            }
            set {
                this.calibrationTimeField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public double PrimaryAngle {
            get {
                return this.primaryAngleField;
            }
            set {
                this.primaryAngleField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public double SecondaryAngle {
            get {
                return this.secondaryAngleField;
            }
            set {
                this.secondaryAngleField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public MachineSpindleType SpindleType {
            get {
                return this.spindleTypeField;
            }
            set {
                this.spindleTypeField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public CalibrationType CalType {
            get {
                return this.calTypeField;
            }
            set {
                this.calTypeField = value;
            }
        }

        /// <remarks/>
        public Settings Settings {
            get {
                return this.settingsField;
            }
            set {
                this.settingsField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public bool UseVectorComp {
            get {
                return this.useVectorCompField;
            }
            set {
                this.useVectorCompField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public double FormError {
            get {
                return this.formErrorField;
            }
            set {
                this.formErrorField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public double AxialError {
            get {
                return this.axialErrorField;
            }
            set {
                this.axialErrorField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public double RadialError {
            get {
                return this.radialErrorField;
            }
            set {
                this.radialErrorField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public double TangentialError {
            get {
                return this.tangentialErrorField;
            }
            set {
                this.tangentialErrorField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public int NumberOfMeasuredPoints {
            get {
                return this.numberOfMeasuredPointsField;
            }
            set {
                this.numberOfMeasuredPointsField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public double MeasuredRadius {
            get {
                return this.measuredRadiusField;
            }
            set {
                this.measuredRadiusField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public double MeasuredLength {
            get {
                return this.measuredLengthField;
            }
            set {
                this.measuredLengthField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Offset {
            get {
                return this.offsetField;
            }
            set {
                this.offsetField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public ProbeDataTipVectorCompensation VectorCompensation {
            get {
                return this.vectorCompensationField;
            }
            set {
                this.vectorCompensationField = value;
            }
        }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.17929")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
    public partial class ProbeDataTipVectorCompensation {

        private ProbeDataTipVectorCompensationTransform transformField;

        private string[] vectorErrorsField;

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public ProbeDataTipVectorCompensationTransform Transform {
            get {
                return this.transformField;
            }
            set {
                this.transformField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlArrayAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        [System.Xml.Serialization.XmlArrayItemAttribute("VectorError", Form = System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable = false)]
        public string[] VectorErrors {
            get {
                return this.vectorErrorsField;
            }
            set {
                this.vectorErrorsField = value;
            }
        }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.17929")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
    public partial class ProbeDataTipVectorCompensationTransform {

        private string originField;

        private string xVectorField;

        private string yVectorField;

        private string zVectorField;

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Origin {
            get {
                return this.originField;
            }
            set {
                this.originField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string XVector {
            get {
                return this.xVectorField;
            }
            set {
                this.xVectorField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string YVector {
            get {
                return this.yVectorField;
            }
            set {
                this.yVectorField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string ZVector {
            get {
                return this.zVectorField;
            }
            set {
                this.zVectorField = value;
            }
        }
    }
}

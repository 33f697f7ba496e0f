// Classes of Schema\TableCalData.xsd (rotary table calibration file), in the form xsd.exe writes
// them. The enums of the same schema are in ToolTable.cs.
namespace NCLiteCore.Schema.Table
{
    using System.Xml.Serialization;

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.17929")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="", IsNullable=false)]
    public partial class RotaryTables
    {

        private RotaryTablesRotaryTable[] rotaryTableField;

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("RotaryTable", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public RotaryTablesRotaryTable[] RotaryTable
        {
            get
            {
                return this.rotaryTableField;
            }
            set
            {
                this.rotaryTableField = value;
            }
        }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.17929")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public partial class RotaryTablesRotaryTable
    {

        private MachineSpindleType spindleTypeField;

        private MachineAxesType axisIDField;

        private System.DateTime calibrationTimeField;

        private Settings settingsField;

        private RotaryTablesRotaryTableReporting reportingField;

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("SpindleType", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public MachineSpindleType SpindleTypeValue
        {
            get
            {
                return this.spindleTypeField;
            }
            set
            {
                this.spindleTypeField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public MachineAxesType AxisID
        {
            get
            {
                return this.axisIDField;
            }
            set
            {
                this.axisIDField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public System.DateTime CalibrationTime
        {
            get
            {
                return this.calibrationTimeField;
            }
            set
            {
                this.calibrationTimeField = value;
            }
        }

        /// <remarks/>
        public Settings Settings
        {
            get
            {
                return this.settingsField;
            }
            set
            {
                this.settingsField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public RotaryTablesRotaryTableReporting Reporting
        {
            get
            {
                return this.reportingField;
            }
            set
            {
                this.reportingField = value;
            }
        }

        /// <summary>
        /// The spindle of this entry as the program's spindle enum; it reads and writes the
        /// serialised SpindleType element. Sub maps to Sub, every other spindle to Main.
        /// </summary>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public Utilities.eSpindleType SpindleType
        {
            get
            {
                return (this.spindleTypeField == MachineSpindleType.Sub) ? Utilities.eSpindleType.Sub : Utilities.eSpindleType.Main;
            }
            set
            {
                this.spindleTypeField = (value == Utilities.eSpindleType.Sub) ? MachineSpindleType.Sub : MachineSpindleType.Main;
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
    public partial class Settings
    {

        private SettingsArtifactTool artifactToolField;

        private double feedRateField;

        private double prehitField;

        private double safeHeightField;

        private string usedWorkOffsetField;

        private string positionsField;

        private int pointsPerSphereField;

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public SettingsArtifactTool ArtifactTool
        {
            get
            {
                return this.artifactToolField;
            }
            set
            {
                this.artifactToolField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public double FeedRate
        {
            get
            {
                return this.feedRateField;
            }
            set
            {
                this.feedRateField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public double Prehit
        {
            get
            {
                return this.prehitField;
            }
            set
            {
                this.prehitField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public double SafeHeight
        {
            get
            {
                return this.safeHeightField;
            }
            set
            {
                this.safeHeightField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string UsedWorkOffset
        {
            get
            {
                return this.usedWorkOffsetField;
            }
            set
            {
                this.usedWorkOffsetField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Positions
        {
            get
            {
                return this.positionsField;
            }
            set
            {
                this.positionsField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public int PointsPerSphere
        {
            get
            {
                return this.pointsPerSphereField;
            }
            set
            {
                this.pointsPerSphereField = value;
            }
        }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.17929")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public partial class SettingsArtifactTool
    {

        private string centerField;

        private string stemVectorField;

        private double radiusField;

        private string rotaryABCField;

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Center
        {
            get
            {
                return this.centerField;
            }
            set
            {
                this.centerField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string StemVector
        {
            get
            {
                return this.stemVectorField;
            }
            set
            {
                this.stemVectorField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public double Radius
        {
            get
            {
                return this.radiusField;
            }
            set
            {
                this.radiusField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string RotaryABC
        {
            get
            {
                return this.rotaryABCField;
            }
            set
            {
                this.rotaryABCField = value;
            }
        }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.17929")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public partial class RotaryTablesRotaryTableReporting
    {

        private AxisInfo axisInfoField;

        private Sphere[] spheresField;

        /// <remarks/>
        public AxisInfo AxisInfo
        {
            get
            {
                return this.axisInfoField;
            }
            set
            {
                this.axisInfoField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlArrayAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        [System.Xml.Serialization.XmlArrayItemAttribute("Sphere", Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=false)]
        public Sphere[] Spheres
        {
            get
            {
                return this.spheresField;
            }
            set
            {
                this.spheresField = value;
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
    public partial class AxisInfo
    {

        private string rotateCenterField;

        private string rotateVectorField;

        private double rotateRadiusField;

        private string circleCenterField;

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string RotateCenter
        {
            get
            {
                return this.rotateCenterField;
            }
            set
            {
                this.rotateCenterField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string RotateVector
        {
            get
            {
                return this.rotateVectorField;
            }
            set
            {
                this.rotateVectorField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public double RotateRadius
        {
            get
            {
                return this.rotateRadiusField;
            }
            set
            {
                this.rotateRadiusField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string CircleCenter
        {
            get
            {
                return this.circleCenterField;
            }
            set
            {
                this.circleCenterField = value;
            }
        }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.17929")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public partial class Sphere
    {

        private double angleField;

        private string centerField;

        private double radiusField;

        private double formErrorField;

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public double Angle
        {
            get
            {
                return this.angleField;
            }
            set
            {
                this.angleField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Center
        {
            get
            {
                return this.centerField;
            }
            set
            {
                this.centerField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public double Radius
        {
            get
            {
                return this.radiusField;
            }
            set
            {
                this.radiusField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public double FormError
        {
            get
            {
                return this.formErrorField;
            }
            set
            {
                this.formErrorField = value;
            }
        }
    }
}

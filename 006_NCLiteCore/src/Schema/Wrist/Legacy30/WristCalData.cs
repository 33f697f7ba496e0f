// Classes of Schema\legacy30\WristCalData.xsd (wrist head calibration files of version 3.0), in
// the form xsd.exe writes them. The 3.0 wrist entry has no SpindleType; the axis enum of this
// schema is in MachineAxesType.cs. Files of this format are only read and handed to
// WristCalDataUtils.Migrate.
namespace NCLiteCore.Schema.Wrist.Legacy30
{
    using System.Xml.Serialization;

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.17929")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="", IsNullable=false)]
    public partial class WristHead
    {

        private WristHeadWrist[] wristField;

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("Wrist", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public WristHeadWrist[] Wrist
        {
            get
            {
                return this.wristField;
            }
            set
            {
                this.wristField = value;
            }
        }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.17929")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public partial class WristHeadWrist
    {

        private MachineAxesType axisIDField;

        private System.DateTime calibrationTimeField;

        private Settings settingsField;

        private WristHeadWristReporting reportingField;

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
        public WristHeadWristReporting Reporting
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
    public partial class WristHeadWristReporting
    {

        private AxisInfo axisInfoField;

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
    }
}

using System.Xml.Serialization;

namespace NCLiteCore.Schema.Probe {
	[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.17929")]
	[System.SerializableAttribute()]
	[System.Diagnostics.DebuggerStepThroughAttribute()]
	[System.ComponentModel.DesignerCategoryAttribute("code")]
	[System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
	[System.Xml.Serialization.XmlRootAttribute(Namespace = "", IsNullable = false)]
	public class Settings {
		private SettingsArtifactTool artifactToolField;

		private string usedWorkOffsetField;

		private double feedRateField;

		private double preHitField;

		/// <remarks/>
		[System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
		public SettingsArtifactTool ArtifactTool {
			get {
				return this.artifactToolField;
			}
			set {
				this.artifactToolField = value;
			}
		}

		/// <remarks/>
		[System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
		public string UsedWorkOffset {
			get {
				return this.usedWorkOffsetField;
			}
			set {
				this.usedWorkOffsetField = value;
			}
		}

		/// <remarks/>
		[System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
		public double FeedRate {
			get {
				return this.feedRateField;
			}
			set {
				this.feedRateField = value;
			}
		}

		/// <remarks/>
		[System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
		public double PreHit {
			get {
				return this.preHitField;
			}
			set {
				this.preHitField = value;
			}
		}
	}

	[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.17929")]
	[System.SerializableAttribute()]
	[System.Diagnostics.DebuggerStepThroughAttribute()]
	[System.ComponentModel.DesignerCategoryAttribute("code")]
	[System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
	public class SettingsArtifactTool {
		private string centerField;

		private double radiusField;

		private string stemVectorField;

		private string rotaryABCField;

		/// <remarks/>
		[System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
		public string Center {
			get {
				return this.centerField;
			}
			set {
				this.centerField = value;
			}
		}

		/// <remarks/>
		[System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
		public double Radius {
			get {
				return this.radiusField;
			}
			set {
				this.radiusField = value;
			}
		}

		/// <remarks/>
		[System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
		public string StemVector {
			get {
				return this.stemVectorField;
			}
			set {
				this.stemVectorField = value;
			}
		}

		/// <remarks/>
		[System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
		public string RotaryABC {
			get {
				return this.rotaryABCField;
			}
			set {
				this.rotaryABCField = value;
			}
		}
	}
}

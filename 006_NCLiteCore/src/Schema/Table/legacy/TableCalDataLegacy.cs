using System;
using System.IO;
using System.Globalization;
using System.Xml.Serialization;

namespace NCLiteCore.Schema.Table.legacy
{
	#region Supporting Classes

	[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.17929")]
	[System.SerializableAttribute()]
	[System.Diagnostics.DebuggerStepThroughAttribute()]
	[System.ComponentModel.DesignerCategoryAttribute("code")]
	[XmlRootAttribute(ElementName = "Sphere_0", Namespace = "", IsNullable = false)]
	public class Sphere {

		private string valueField;

		/// <remarks/>
		[System.Xml.Serialization.XmlAttributeAttribute()]
		public string value {
			get {
				return this.valueField;
			}
			set {
				this.valueField = value;
			}
		}
	}

	[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.17929")]
	[System.SerializableAttribute()]
	[System.Diagnostics.DebuggerStepThroughAttribute()]
	[System.ComponentModel.DesignerCategoryAttribute("code")]
	public class Spheres {

		private Sphere sphere_0Field;

		private Sphere sphere_1Field;

		private Sphere sphere_2Field;

		private Sphere sphere_3Field;

		private Sphere sphere_4Field;

		private Sphere sphere_5Field;

		private Sphere sphere_6Field;

		private Sphere sphere_7Field;

		private Sphere sphere_8Field;

		private Sphere sphere_9Field;

		private Sphere sphere_10Field;

		private Sphere sphere_11Field;

		private int numOfSpheresField;

		/// <remarks/>
		public Sphere Sphere_0 {
			get {
				return this.sphere_0Field;
			}
			set {
				this.sphere_0Field = value;
			}
		}

		/// <remarks/>
		public Sphere Sphere_1 {
			get {
				return this.sphere_1Field;
			}
			set {
				this.sphere_1Field = value;
			}
		}

		/// <remarks/>
		public Sphere Sphere_2 {
			get {
				return this.sphere_2Field;
			}
			set {
				this.sphere_2Field = value;
			}
		}

		/// <remarks/>
		public Sphere Sphere_3 {
			get {
				return this.sphere_3Field;
			}
			set {
				this.sphere_3Field = value;
			}
		}

		/// <remarks/>
		public Sphere Sphere_4 {
			get {
				return this.sphere_4Field;
			}
			set {
				this.sphere_4Field = value;
			}
		}

		/// <remarks/>
		public Sphere Sphere_5 {
			get {
				return this.sphere_5Field;
			}
			set {
				this.sphere_5Field = value;
			}
		}

		/// <remarks/>
		public Sphere Sphere_6 {
			get {
				return this.sphere_6Field;
			}
			set {
				this.sphere_6Field = value;
			}
		}

		/// <remarks/>
		public Sphere Sphere_7 {
			get {
				return this.sphere_7Field;
			}
			set {
				this.sphere_7Field = value;
			}
		}

		/// <remarks/>
		public Sphere Sphere_8 {
			get {
				return this.sphere_8Field;
			}
			set {
				this.sphere_8Field = value;
			}
		}

		/// <remarks/>
		public Sphere Sphere_9 {
			get {
				return this.sphere_9Field;
			}
			set {
				this.sphere_9Field = value;
			}
		}

		/// <remarks/>
		public Sphere Sphere_10 {
			get {
				return this.sphere_10Field;
			}
			set {
				this.sphere_10Field = value;
			}
		}

		/// <remarks/>
		public Sphere Sphere_11 {
			get {
				return this.sphere_11Field;
			}
			set {
				this.sphere_11Field = value;
			}
		}

		/// <remarks/>
		[System.Xml.Serialization.XmlAttributeAttribute()]
		public int NumOfSpheres {
			get {
				return this.numOfSpheresField;
			}
			set {
				this.numOfSpheresField = value;
			}
		}
	}

	[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.17929")]
	[System.SerializableAttribute()]
	[System.Diagnostics.DebuggerStepThroughAttribute()]
	[System.ComponentModel.DesignerCategoryAttribute("code")]
	[XmlRootAttribute(ElementName = "A", Namespace = "", IsNullable = false)]
	public class Axis {

		private Spheres sphereDataField;

		private AxisTable tableField;

		private string calibratedTimeField;

		/// <remarks/>
		[System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
		public Spheres SphereData {
			get {
				return this.sphereDataField;
			}
			set {
				this.sphereDataField = value;
			}
		}

		/// <remarks/>
		[System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
		public AxisTable Table {
			get {
				return this.tableField;
			}
			set {
				this.tableField = value;
			}
		}

		/// <remarks/>
		[System.Xml.Serialization.XmlAttributeAttribute()]
		public string CalibratedTime {
			get {
				return this.calibratedTimeField;
			}
			set {
				this.calibratedTimeField = value;
			}
		}
	}

	[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.17929")]
	[System.SerializableAttribute()]
	[System.Diagnostics.DebuggerStepThroughAttribute()]
	[System.ComponentModel.DesignerCategoryAttribute("code")]
	[System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
	public class AxisTable {

		private string centerField;

		private string normalField;

		private string isClockwiseField;

		private string actualRadiusField;

		private string nominalPointField;

		private string actualPointField;

		private string nominalNormalField;

		private string actualNormalField;

		/// <remarks/>
		[System.Xml.Serialization.XmlAttributeAttribute()]
		public string Center {
			get {
				return this.centerField;
			}
			set {
				this.centerField = value;
			}
		}

		/// <remarks/>
		[System.Xml.Serialization.XmlAttributeAttribute()]
		public string Normal {
			get {
				return this.normalField;
			}
			set {
				this.normalField = value;
			}
		}

		/// <remarks/>
		[System.Xml.Serialization.XmlAttributeAttribute()]
		public string IsClockwise {
			get {
				return this.isClockwiseField;
			}
			set {
				this.isClockwiseField = value;
			}
		}

		/// <remarks/>
		[System.Xml.Serialization.XmlAttributeAttribute()]
		public string ActualRadius {
			get {
				return this.actualRadiusField;
			}
			set {
				this.actualRadiusField = value;
			}
		}

		/// <remarks/>
		[System.Xml.Serialization.XmlAttributeAttribute()]
		public string NominalPoint {
			get {
				return this.nominalPointField;
			}
			set {
				this.nominalPointField = value;
			}
		}

		/// <remarks/>
		[System.Xml.Serialization.XmlAttributeAttribute()]
		public string ActualPoint {
			get {
				return this.actualPointField;
			}
			set {
				this.actualPointField = value;
			}
		}

		/// <remarks/>
		[System.Xml.Serialization.XmlAttributeAttribute()]
		public string NominalNormal {
			get {
				return this.nominalNormalField;
			}
			set {
				this.nominalNormalField = value;
			}
		}

		/// <remarks/>
		[System.Xml.Serialization.XmlAttributeAttribute()]
		public string ActualNormal {
			get {
				return this.actualNormalField;
			}
			set {
				this.actualNormalField = value;
			}
		}
	}

	[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.17929")]
	[System.SerializableAttribute()]
	[System.Diagnostics.DebuggerStepThroughAttribute()]
	[System.ComponentModel.DesignerCategoryAttribute("code")]
	[System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
	[System.Xml.Serialization.XmlRootAttribute(Namespace = "", IsNullable = false)]
	public class RotaryTable {

		private Axis aField;

		private Axis bField;

		private Axis cField;

		private int fileVersionField;

		/// <remarks/>
		public Axis A {
			get {
				return this.aField;
			}
			set {
				this.aField = value;
			}
		}

		/// <remarks/>
		public Axis B {
			get {
				return this.bField;
			}
			set {
				this.bField = value;
			}
		}

		/// <remarks/>
		public Axis C {
			get {
				return this.cField;
			}
			set {
				this.cField = value;
			}
		}

		/// <remarks/>
		[System.Xml.Serialization.XmlAttributeAttribute()]
		public int FileVersion {
			get {
				return this.fileVersionField;
			}
			set {
				this.fileVersionField = value;
			}
		}
	}

	[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.17929")]
	[System.SerializableAttribute()]
	[System.Diagnostics.DebuggerStepThroughAttribute()]
	[System.ComponentModel.DesignerCategoryAttribute("code")]
	[System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
	[System.Xml.Serialization.XmlRootAttribute(Namespace = "", IsNullable = false)]
	public class NewDataSet {

		private RotaryTable itemField;

		/// <remarks/>
		[System.Xml.Serialization.XmlElementAttribute("RotaryTable")]
		public RotaryTable Item {
			get {
				return this.itemField;
			}
			set {
				this.itemField = value;
			}
		}
	}
	#endregion

	public class TableCalData {
		public static RotaryTables Migrate(string pathToXsd, RotaryTable table) {
			RotaryTables newTable = new RotaryTables();
			newTable.RotaryTable = new Schema.Table.RotaryTablesRotaryTable[4];
			
			Axis[] axies =  new Axis[] { table.A, table.B, table.C };
			Schema.Table.MachineAxesType[] types = new Schema.Table.MachineAxesType[] { Schema.Table.MachineAxesType.A, Schema.Table.MachineAxesType.B, Schema.Table.MachineAxesType.C };

			int i = 0;
			foreach (Axis axis in axies) {
				Schema.Table.RotaryTablesRotaryTable t = null;
				if (axis != null) {
					t = Schema.Table.TableCalData.Create(pathToXsd);
					MigrateAxis(t, Utilities.eSpindleType.Main, axis, types[i]);
				}
				newTable.RotaryTable[i++] = t;
			}
			return newTable;
		}

		private static Schema.Table.RotaryTablesRotaryTable MigrateAxis(Schema.Table.RotaryTablesRotaryTable table, Utilities.eSpindleType spindleType, Axis axis, Schema.Table.MachineAxesType axisID) {
			table.SpindleType = spindleType;
			table.AxisID = axisID;
			table.CalibrationTime = Utilities.NCConvert.CSVToDateTime(axis.CalibratedTime);
			table.Reporting.AxisInfo.CircleCenter = axis.Table.Center;
			table.Reporting.AxisInfo.RotateCenter = axis.Table.ActualPoint;
			table.Reporting.AxisInfo.RotateRadius = double.Parse(axis.Table.ActualRadius, CultureInfo.InvariantCulture);
			table.Reporting.AxisInfo.RotateVector = axis.Table.ActualNormal;
			table.Reporting.Spheres = new Schema.Table.Sphere[axis.SphereData.NumOfSpheres];
			Sphere[] spheres = GetSpheres(axis.SphereData);
			for (int i = 0; i < axis.SphereData.NumOfSpheres; ++i) {
				string[] values = spheres[i].value.Split(' ');
				table.Reporting.Spheres[i] = new Schema.Table.Sphere();
				table.Reporting.Spheres[i].Angle = double.Parse(values[0], CultureInfo.InvariantCulture);
				table.Reporting.Spheres[i].Center = String.Join(" ", values, 1, 3); // join x, y, z into one value, the token.
				table.Reporting.Spheres[i].Radius = double.Parse(values[4], CultureInfo.InvariantCulture);
				table.Reporting.Spheres[i].FormError = double.Parse(values[5], CultureInfo.InvariantCulture);
			}
			return table;
		}

		private static Sphere[] GetSpheres(Spheres spheres) {
			int count = spheres.NumOfSpheres;
			Sphere[] retval = new Sphere[count];
			if (count > 0) { retval[0] = spheres.Sphere_0; }
			if (count > 1) { retval[1] = spheres.Sphere_1; }
			if (count > 2) { retval[2] = spheres.Sphere_2; }
			if (count > 3) { retval[3] = spheres.Sphere_3; }
			if (count > 4) { retval[4] = spheres.Sphere_4; }
			if (count > 5) { retval[5] = spheres.Sphere_5; }
			if (count > 6) { retval[6] = spheres.Sphere_6; }
			if (count > 7) { retval[7] = spheres.Sphere_7; }
			if (count > 8) { retval[8] = spheres.Sphere_8; }
			if (count > 9) { retval[9] = spheres.Sphere_9; }
			if (count > 10) { retval[10] = spheres.Sphere_10; }
			if (count > 11) { retval[11] = spheres.Sphere_11; }
			return retval;
		}
	}
}

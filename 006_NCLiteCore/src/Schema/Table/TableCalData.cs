/*
 * Builds rotary table calibration records from the built-in default XML data, and translates axis
 * identifiers between the schema's axis type and the machine axis enum by member name.
 */
using System.IO;
using System.Xml.Serialization;
using GlobalResource;
using Utilities;

namespace NCLiteCore.Schema.Table {
	public class TableCalData {
		/// <summary>
		/// Each call deserialises the defaults again, so the returned entry is a new object not
		/// shared with any other entry.
		/// </summary>
		public static RotaryTablesRotaryTable Create(string pathToXsd) {
			return LoadDefault(pathToXsd).RotaryTable[0];
		}

		public static RotaryTables LoadDefault(string pathToXsd) {
			Stream data = new MemoryStream(StringRes.DEFAULT_TABLE_CAL_DATA);
			XMLUtilities.Validate(data, pathToXsd);
			XmlSerializer deserializer = new XmlSerializer(typeof(RotaryTables));
			RotaryTables tables = (RotaryTables)deserializer.Deserialize(data);
			data.Close();
			return tables;
		}


		public static Utilities.MachineAxesEnum Convert(MachineAxesType type) {
			return (Utilities.MachineAxesEnum)System.Enum.Parse(typeof(Utilities.MachineAxesEnum), type.ToString());
		}									
		public static					  MachineAxesType Convert(Utilities.MachineAxesEnum type) {
			return (MachineAxesType)System.Enum.Parse(typeof(MachineAxesType), type.ToString());
		}
	}
}

/*
 * Keeps one in-memory set of rotary table calibration records, one per axis and spindle type, and
 * moves it between the calibration command, an XML file and a statistics report. LoadFile fills
 * the set from disk and converts old-format files on the way. SetTableInfo copies a finished
 * calibration into the set, starting from built-in defaults and adding an entry when none matches.
 * GetTableInfo and the rotate getters read it back. Every lookup goes through GetAxis, and nothing
 * reaches disk until SaveFile is called.
 */
using System;
using System.IO;
using System.Text;
using Utilities;
using GlobalResource;
using NCLiteCore.Commands.CalibrationCommand;
using System.Xml.Serialization;
using System.Windows.Forms;
using NCLiteCore.Stastistics;
using LogFileOutput = Utilities.LogFileOutput;

namespace NCLiteCore.Schema.Table
{
	public class TableCalDataProvider
	{
		/// <summary>
		/// Calibration file read by LoadFile and timestamped by GetFileTime; SaveFile writes to a
		/// path the caller gives.
		/// </summary>
		private string strFileName = NCGUtility.PublicDocPath + ConstantDef.PCD_CALIBRATION_ROTARY_TABLE_FILE;
		/// <summary>
		/// Schema for the current format, also handed on whenever default records are created.
		/// </summary>
		private string pathToXsd = NCGUtility.AppInstalledFolder + ConstantDef.PCD_TABLE_CAL_DATA_SCHEMA;
		/// <summary>
		/// Schema for the old format, tried only when the current schema rejects the file.
		/// </summary>
		private string pathToLegacyXsd = NCGUtility.AppInstalledFolder + ConstantDef.PCD_TABLE_CAL_DATA_SCHEMA_LEGACY;


		/// <summary>
		/// Null until LoadFile succeeds or SetTableInfo creates defaults; slots in RotaryTable may
		/// be null, and lookups skip them.
		/// </summary>
		private RotaryTables m_tables;


		private const int NOT_FOUND = -1;


		/// <summary>
		/// Shows the error and asks the application to exit, but returns normally, so LoadFile
		/// still finishes and reports false.
		/// </summary>
		private void HandleCorruptDatFile() {
			MessageBox.Show(StringRes.ERROR_FAILE_CORRUPT_FILE,
					 "Error",
					 MessageBoxButtons.OK,
					 MessageBoxIcon.Error);

			// terminate this app
			Application.Exit();

		} // HandleCorruptDatFile

		/// <summary>
		/// Returns the initial calibration time constant when no file exists, the same value that
		/// marks a table as uncalibrated.
		/// </summary>
		public DateTime GetFileTime() {

			if (File.Exists(strFileName)) {
				return File.GetLastWriteTime(strFileName);
			}
			return GlobalConstParameters.DateTime_InitCalibration;
		}



		/// <summary>
		/// Returns false without touching m_tables when the file is missing. The current schema is
		/// tried first, then the old schema, whose data is migrated into the current layout. A file
		/// that matches neither counts as corrupt. Only IOException is caught here.
		/// </summary>
		public bool LoadFile() {
			bool status = true;
			if (!File.Exists(strFileName)) {
				return false;
			}
			try {
				using (InvariantCultureContext InvariantCulture = new InvariantCultureContext()) {
					using (FileStream file = new FileStream(strFileName, FileMode.Open)) {
						if (XMLUtilities.Validate(file, this.pathToXsd)) {
							XmlSerializer serializer = new XmlSerializer(typeof(RotaryTables));
							m_tables = (RotaryTables)serializer.Deserialize(file);
						} else if (XMLUtilities.Validate(file, this.pathToLegacyXsd)) {
							XmlSerializer serializer = new XmlSerializer(typeof(legacy.RotaryTable));
							legacy.RotaryTable legacyRotaryTable = (legacy.RotaryTable)serializer.Deserialize(file);
							m_tables = legacy.TableCalData.Migrate(this.pathToXsd, legacyRotaryTable);
						} else {
							HandleCorruptDatFile();
							status = false;
						}
					}
				}
			}
			catch (IOException ex) {
				status = false;
				LogFileOutput.Bugout.CreateException(ex);
			}
			return status;
		}


		/// <summary>
		/// Writes the whole set to the given path, replacing any existing file; any exception is
		/// logged and gives false.
		/// </summary>
		public bool SaveFile(string filepath) {
			bool returnStatus = false;

			try {
				using (InvariantCultureContext InvariantCulture = new InvariantCultureContext()) {
					using (FileStream file = new FileStream(filepath, FileMode.Create)) {
						XmlSerializer serializer = new XmlSerializer(typeof(RotaryTables));
						serializer.Serialize(file, m_tables);
					}
				}
				returnStatus = true;
			} catch (Exception x) {
				Console.WriteLine("TableCalData provider exception : " + x.StackTrace);
				LogFileOutput.Bugout.CreateException(x);
				return returnStatus;
			}

			return returnStatus;
		}
		/// <summary>
		/// Builds a statistics report from the current set and writes it to the given path;
		/// failures are logged and give false.
		/// </summary>
		public bool SaveStatisticsFile(string filepath) {
			bool returnStatus = false;

			try {
				using (InvariantCultureContext InvariantCulture = new InvariantCultureContext()) {
					TableCalibrationStatistics calStats = new TableCalibrationStatistics(m_tables);
					calStats.OutputFile(filepath);
				}
				returnStatus = true;
			} catch (Exception x) {
				Console.WriteLine("TableCalData provider exception : " + x.StackTrace);
				LogFileOutput.Bugout.CreateException(x);
				return returnStatus;
			}

			return returnStatus;
		}

		/// <summary>
		/// Linear search for the first non-null entry whose axis and spindle type both match;
		/// returns NOT_FOUND when nothing is loaded or nothing matches.
		/// </summary>
		private int GetAxis(MachineAxesEnum axis, eSpindleType spindleType) {
			int iAxis = NOT_FOUND;

			if (m_tables == null) {
				return iAxis;
			}

			for (int i = 0; i < m_tables.RotaryTable.Length; ++i) {
				if (m_tables.RotaryTable[i] != null && TableCalData.Convert(axis) == m_tables.RotaryTable[i].AxisID && (int)spindleType == (int)m_tables.RotaryTable[i].SpindleType) {
					return i;
				}
			} // for i

			return iAxis;
		}

		/// <summary>
		/// With no data loaded, the built-in defaults become the set. With no matching entry, a new
		/// one is added and given the spindle type. Always returns true.
		/// </summary>
		public bool SetTableInfo(MachineAxesEnum axis, eSpindleType spindleType, CommandRotTableCalibration cmd) {
			if (m_tables == null) {
				m_tables = TableCalData.LoadDefault(this.pathToXsd);
			}

			int iAxis = GetAxis(axis, spindleType);
			if (iAxis < 0) {
				iAxis = InsertTable();
				m_tables.RotaryTable[iAxis].SpindleType = spindleType;
			}
			// The entry's AxisID is written here from cmd.AxisID, and later lookups find the entry
			// under that axis.
			StoreTableCalibrationResults(m_tables.RotaryTable[iAxis], cmd);
			StoreTableCalibrationSettings(m_tables.RotaryTable[iAxis], cmd);
			return true;
		}

		/// <summary>
		/// Replaces any earlier sphere list with one Sphere per position; each m_sphereData row
		/// holds angle, centre X, Y, Z, radius and form error in columns 0 to 5.
		/// </summary>
		private void StoreTableCalibrationResults(RotaryTablesRotaryTable table, CommandRotTableCalibration cmd) {
			if (null == table.Reporting) {
				table.Reporting = new RotaryTablesRotaryTableReporting();
			}
			if (null == table.Reporting.AxisInfo) {
				table.Reporting.AxisInfo = new AxisInfo();
			}
			table.Reporting.AxisInfo.CircleCenter = NCConvert.VectorToString(cmd.m_circleCenter);
			table.Reporting.AxisInfo.RotateRadius = cmd.ActualRadius;
			table.Reporting.AxisInfo.RotateVector = NCConvert.VectorToString(cmd.ActualNormal);
			table.Reporting.AxisInfo.RotateCenter = NCConvert.VectorToString(cmd.ActualMeasurePoint);
			table.CalibrationTime = cmd.CalibrateTime;
			table.AxisID = TableCalData.Convert(cmd.AxisID);

			table.Reporting.Spheres = new Sphere[cmd.NumPositions];
			for (int i = 0; i < cmd.NumPositions; ++i) {
				// all values are separated by space
				table.Reporting.Spheres[i] = new Sphere();
				table.Reporting.Spheres[i].Angle = cmd.m_sphereData[i, 0];
				string strCenter;
				strCenter = NCConvert.VectorToString(cmd.m_sphereData[i,1], cmd.m_sphereData[i, 2], cmd.m_sphereData[i, 3]);
				table.Reporting.Spheres[i].Center = strCenter;
				table.Reporting.Spheres[i].Radius = cmd.m_sphereData[i, 4];
				table.Reporting.Spheres[i].FormError = cmd.m_sphereData[i, 5];
			}
		}

		/// <summary>
		/// The stored position list is rebuilt from the two sweep angles and the position count,
		/// not taken from the spheres.
		/// </summary>
		private void StoreTableCalibrationSettings(RotaryTablesRotaryTable table, CommandRotTableCalibration cmd) {
			if (null == table.Settings) {
				table.Settings = new Settings();
			}
			if (null == table.Settings.ArtifactTool) {
				table.Settings.ArtifactTool = new SettingsArtifactTool();
			}
			table.Settings.ArtifactTool.Center = NCConvert.VectorToString(cmd.SphereToolCenter);
			table.Settings.ArtifactTool.Radius = cmd.SphereToolRadius;
			table.Settings.ArtifactTool.RotaryABC = NCConvert.VectorToString(cmd.SphereToolTableAngle);
			table.Settings.ArtifactTool.StemVector = NCConvert.VectorToString(cmd.SphereToolVector);
			table.Settings.FeedRate = cmd.MotionParams.m_moveSpeed;
			table.Settings.Prehit = cmd.MotionParams.m_prehit;
			table.Settings.PointsPerSphere = cmd.NumSpherePoints;
			table.Settings.Positions = this.ComputePositions(cmd.Sweeps[0], cmd.Sweeps[1], cmd.NumPositions);
			table.Settings.SafeHeight = cmd.ClearancePlaneHeight;
			table.Settings.UsedWorkOffset = cmd.WorkOffset.gName;
		}

		/// <summary>
		/// Builds the space-separated list of table angles. A sweep of 0 or 360 degrees counts as a
		/// full turn: start 0, end 360, npos 4 gives interval 90 and "0 90 180 270". Otherwise both
		/// ends are included: start 0, end 90, npos 4 gives interval 30 and "0 30 60 90".
		/// </summary>
		private string ComputePositions(double startAngle, double endAngle, int npos) {
			double interval = 0;
			if (Math.Abs(endAngle - startAngle) < 1e-3 || Math.Abs(Math.Abs(endAngle - startAngle) - 360.0) < 1e-3) {
				interval = 360.0 / npos;
                endAngle = startAngle + (npos - 1) * interval;
            } else {
    			interval = (endAngle - startAngle) / (npos - 1);
			}
            string strPositions = string.Empty;
			for (int i = 0; i < npos; ++i) {
				double angle = startAngle + interval * i;
				strPositions += angle.ToString();
				// No space is added after the last angle, so in the examples above the
				// list ends without a separator.
				if (i < npos - 1) {
					strPositions += " ";
				}
			} // for i

			return strPositions;
		}
		/// <summary>
		/// Gives the stored time only when the entry exists and every listed position has a sphere;
		/// otherwise gives the initial calibration time.
		/// </summary>
		public void GetTableCalibrationTime(MachineAxesEnum axis, eSpindleType spindleType, out DateTime dTime) {
			int iAxis = GetAxis(axis, spindleType);
			dTime = GlobalConstParameters.DateTime_InitCalibration;
			if (iAxis >= 0) {
				RotaryTablesRotaryTable table = m_tables.RotaryTable[iAxis];
				if (IsTableCalibrated(table)) {
					dTime = table.CalibrationTime;
				}
			}
		}

		/// <summary>
		/// A table counts as calibrated only when its time is later than the initial calibration
		/// time.
		/// </summary>
		public bool IsTableCalibrated(MachineAxesEnum axis, eSpindleType spindleType) {
			DateTime dTime;
			GetTableCalibrationTime(axis, spindleType, out dTime);
			if (dTime.CompareTo(GlobalConstParameters.DateTime_InitCalibration) <= 0) {
				return false;
			}
			return true;
		}

		/// <summary>
		/// Compares the sphere count with the number of angles in Positions: "0 90 180 270" with
		/// four spheres counts as calibrated, with three it does not.
		/// </summary>
		private bool IsTableCalibrated(RotaryTablesRotaryTable table) {
			bool bCalibrated = false;
			if (table != null && table.Reporting.Spheres.Length > 0) {
				// we need to see if all positions are calibrated.
				string[] positions = table.Settings.Positions.Trim().Split(' ');
				if (table.Reporting.Spheres.Length == positions.Length) {
					// all points have been measured.
					bCalibrated = true;
				}
			}
			return bCalibrated;
		}

		/// <summary>
		/// The nominal pivot and axis direction come from the machine's enabled axis mapped to this
		/// axis; if several match, the last one wins. The rotation sense comes from the machine
		/// axis definition. Returns false when nothing is loaded or no entry matches.
		/// </summary>
		public bool GetTableInfo(MachineAxesEnum axis, eSpindleType spindleType, CommandRotTableCalibration cmd) {

			if (m_tables == null) {
				return false;
			}

			int iAxis = GetAxis(axis, spindleType);
			if (iAxis >= 0) {
				cmd.AxisID = axis;
				Utilities.Kinematics.AxisDef[] definedAxis = Core.MachineManager.DefinedAxes;
				for (int i = 0; i < definedAxis.Length; ++i) {
					if (definedAxis[i].AxisEnabled && definedAxis[i].MaptoNCGAxisID == axis) {
						cmd.NominalMeasurePoint = definedAxis[i].PivotXYZ;
						cmd.NominalNormal = definedAxis[i].RotationIJK;
					}
				}
				Utilities.Kinematics.AxisDef aDef = Core.MachineManager.GetMachineAxis(axis);
				cmd.IsClockwise = (aDef.RotateDirection == RotaryDirection.ClockWise);

				RestoreTableCalibrationResults(cmd, m_tables.RotaryTable[iAxis]);
				RestoreTableCalibrationSettings(cmd, m_tables.RotaryTable[iAxis]);
			}
			return (iAxis >= 0);
		}

		private void RestoreTableCalibrationResults(CommandRotTableCalibration cmd, RotaryTablesRotaryTable table) {
			cmd.m_circleCenter = NCConvert.StringToVector(table.Reporting.AxisInfo.CircleCenter);
			cmd.ActualRadius = table.Reporting.AxisInfo.RotateRadius;
			// ActualNormal and m_planeNormal receive the same parsed vector.
			cmd.ActualNormal = cmd.m_planeNormal = NCConvert.StringToVector(table.Reporting.AxisInfo.RotateVector);
			cmd.ActualMeasurePoint = NCConvert.StringToVector(table.Reporting.AxisInfo.RotateCenter);
			cmd.CalibrateTime = GlobalConstParameters.DateTime_InitCalibration;
			
			if (this.IsTableCalibrated(table)) {
				cmd.CalibrateTime = table.CalibrationTime;
			}
			cmd.NumPositions = table.Reporting.Spheres.Length;
			cmd.m_sphereData = new double[cmd.NumPositions, 6];
			for (int i = 0; i < cmd.NumPositions; ++i) {
				Sphere s = table.Reporting.Spheres[i];
				double[] center = new double[3];
				center = DataParseUtil.ToPCDPoint(s.Center);
				cmd.m_sphereData[i, 0] = s.Angle;
				cmd.m_sphereData[i, 1] = center[0];
				cmd.m_sphereData[i, 2] = center[1];
				cmd.m_sphereData[i, 3] = center[2];
				cmd.m_sphereData[i, 4] = s.Radius;
				cmd.m_sphereData[i, 5] = s.FormError;
			}
		}

		/// <summary>
		/// Sweeps come from the first and last stored angle, so "0 90 180 270" gives 0 and 270 with
		/// 4 positions. ComputePositions(0, 270, 4) then yields interval 90 and the same list
		/// again.
		/// </summary>
		private void RestoreTableCalibrationSettings(CommandRotTableCalibration cmd, RotaryTablesRotaryTable table) {
			cmd.SphereToolCenter = NCConvert.StringToVector(table.Settings.ArtifactTool.Center);
			cmd.SphereToolRadius = table.Settings.ArtifactTool.Radius;
			cmd.SphereToolTableAngle = NCConvert.StringToVector(table.Settings.ArtifactTool.RotaryABC);
			cmd.SphereToolVector = NCConvert.StringToVector(table.Settings.ArtifactTool.StemVector);
			cmd.MotionParams.m_moveSpeed = table.Settings.FeedRate;
			cmd.MotionParams.m_prehit = table.Settings.Prehit;
			string[] positions = table.Settings.Positions.Split(' ');
			bool dummy = true;
			cmd.Sweeps[0] = NCConvert.StringToDouble(positions[0], ref dummy);
			cmd.Sweeps[1] = NCConvert.StringToDouble(positions[positions.Length - 1], ref dummy);
			cmd.NumPositions = positions.Length;
			cmd.NumSpherePoints = table.Settings.PointsPerSphere;
			cmd.ClearancePlaneHeight = table.Settings.SafeHeight;
			cmd.WorkOffset.gName = table.Settings.UsedWorkOffset;
		}

		/// <summary>
		/// rotvec is always replaced by a new array, which stays at zeros when no entry matches and
		/// false is returned.
		/// </summary>
		public bool GetRotateVector(MachineAxesEnum axis, eSpindleType spindleType, ref double[] rotvec) {
			bool res = false;
			int iAxis = GetAxis(axis, spindleType);
			rotvec = new double[3];
			if (iAxis >= 0) {
				RotaryTablesRotaryTable table = m_tables.RotaryTable[iAxis];
				rotvec = NCConvert.StringToVector(table.Reporting.AxisInfo.RotateVector);
				res = true;
			}
			return res;
		}

		/// <summary>
		/// Follows the same pattern as GetRotateVector, but for the rotation centre.
		/// </summary>
		public bool GetRotateCenter(MachineAxesEnum axis, eSpindleType spindleType, ref double[] rotcenter) {
			bool res = false;
			int iAxis = GetAxis(axis, spindleType);
			rotcenter = new double[3];
			if (iAxis >= 0) {
				RotaryTablesRotaryTable table = m_tables.RotaryTable[iAxis];
				rotcenter = NCConvert.StringToVector(table.Reporting.AxisInfo.RotateCenter);
				res = true;
			}
			return res;
		}

		/// <summary>
		/// Reuses the first null slot, otherwise grows the array by one, and fills the slot with a
		/// fresh default entry; m_tables must already be set.
		/// </summary>
		private int InsertTable() {
			int insertAt = -1;

			for (int j = 0; j < m_tables.RotaryTable.Length; ++j) {
				if (m_tables.RotaryTable[j] == null) {
					insertAt = j;
					break;
				}
			} // for j

			if (insertAt == -1) {
				RotaryTablesRotaryTable[] newRotaryTable = m_tables.RotaryTable;
				int iNew = m_tables.RotaryTable.Length;
				Array.Resize<RotaryTablesRotaryTable>(ref newRotaryTable, m_tables.RotaryTable.Length + 1);
				m_tables.RotaryTable = newRotaryTable;
				insertAt = iNew;
			}
			m_tables.RotaryTable[insertAt] = TableCalData.Create(this.pathToXsd);
			return insertAt;
		}
	}
}

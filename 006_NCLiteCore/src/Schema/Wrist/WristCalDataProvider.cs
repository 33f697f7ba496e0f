/*
 * Keeps one in-memory set of wrist head calibration records, one per axis and spindle type, and
 * moves it between the wrist calibration command, an XML file and a statistics report. LoadFile
 * fills the set from disk and converts 3.0 files on the way. SetTableInfo copies a finished
 * calibration into the set, starting from the built-in defaults and adding an entry when none
 * matches. GetWrist reads one record back. Nothing reaches disk until SaveFile is called.
 */
using System;
using System.IO;
using System.Xml.Serialization;
using Utilities;
using Utilities.LogFileOutput;
using GlobalResource;
using NCLiteCore.Commands.CalibrationCommand;
using NCLiteCore.Stastistics;

namespace NCLiteCore.Schema.Wrist
{
    public class WristCalDataProvider
    {
        /// <summary>
        /// Calibration file read by LoadFile; SaveFile writes to a path the caller gives.
        /// </summary>
        private string strFileName = NCGUtility.PublicDocPath + ConstantDef.PCD_CALIBRATION_WRIST_FILE;
        /// <summary>
        /// Schema for the current format, also handed on whenever default records are created.
        /// </summary>
        private string pathToXsd = NCGUtility.AppInstalledFolder + ConstantDef.PCD_WRIST_CAL_DATA_SCHEMA;
        /// <summary>
        /// Schema for the 3.0 format, tried only when the current schema rejects the file.
        /// </summary>
        private string pathToLegacy30Xsd = NCGUtility.AppInstalledFolder + ConstantDef.PCD_WRIST_CAL_DATA_SCHEMA_30LEGACY;

        /// <summary>
        /// Null until LoadFile succeeds or SetTableInfo creates defaults; slots in Wrist may be
        /// null, and lookups skip them.
        /// </summary>
        private WristHead m_wristHead;

        private const int NOT_FOUND = -1;

        public WristCalDataProvider()
        {
        }

        /// <summary>
        /// Returns false without touching the loaded set when the file is missing or matches
        /// neither schema. The current schema is tried first, then the 3.0 schema, whose data is
        /// migrated into the current layout.
        /// </summary>
        public bool LoadFile()
        {
            bool status = true;
            if (!File.Exists(strFileName))
            {
                return false;
            }
            try
            {
                using (InvariantCultureContext InvariantCulture = new InvariantCultureContext())
                {
                    using (FileStream file = new FileStream(strFileName, FileMode.Open, FileAccess.Read))
                    {
                        if (XMLUtilities.Validate(file, this.pathToXsd))
                        {
                            XmlSerializer serializer = new XmlSerializer(typeof(WristHead));
                            m_wristHead = (WristHead)serializer.Deserialize(file);
                        }
                        else if (XMLUtilities.Validate(file, this.pathToLegacy30Xsd))
                        {
                            XmlSerializer serializer = new XmlSerializer(typeof(Legacy30.WristHead));
                            Legacy30.WristHead legacyWristHead = (Legacy30.WristHead)serializer.Deserialize(file);
                            m_wristHead = Legacy30.WristCalDataUtils.Migrate(this.pathToXsd, legacyWristHead);
                        }
                        else
                        {
                            Bugout.WriteFile(DebugLevels.Error, "Wrist calibration file does not match any schema: " + strFileName);
                            status = false;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                status = false;
                Bugout.CreateException(ex);
            }
            return status;
        }

        /// <summary>
        /// Writes the whole set to the given path, replacing any existing file; any exception is
        /// logged and gives false.
        /// </summary>
        public bool SaveFile(string filepath)
        {
            bool returnStatus = false;
            try
            {
                using (InvariantCultureContext InvariantCulture = new InvariantCultureContext())
                {
                    using (FileStream file = new FileStream(filepath, FileMode.Create))
                    {
                        XmlSerializer serializer = new XmlSerializer(typeof(WristHead));
                        serializer.Serialize(file, m_wristHead);
                    }
                }
                returnStatus = true;
            }
            catch (Exception x)
            {
                Console.WriteLine("WristCalData provider exception : " + x.StackTrace);
                Bugout.CreateException(x);
            }
            return returnStatus;
        }

        /// <summary>
        /// Builds a statistics report from the current set and writes it to the given path;
        /// failures are logged and give false.
        /// </summary>
        public bool SaveStatisticsFile(string filepath)
        {
            bool returnStatus = false;
            try
            {
                using (InvariantCultureContext InvariantCulture = new InvariantCultureContext())
                {
                    WristCalibrationStatistics calStats = new WristCalibrationStatistics(m_wristHead);
                    calStats.OutputFile(filepath);
                }
                returnStatus = true;
            }
            catch (Exception x)
            {
                Console.WriteLine("WristCalData provider exception : " + x.StackTrace);
                Bugout.CreateException(x);
            }
            return returnStatus;
        }

        /// <summary>
        /// Returns the record of the given axis and spindle, or null when nothing is loaded or
        /// nothing matches. The record is the provider's own object, so edits to it are saved by
        /// the next SaveFile.
        /// </summary>
        public WristHeadWrist GetWrist(MachineAxesEnum axis, eSpindleType spindleType)
        {
            int iWrist = GetWristIndex(axis, spindleType);
            if (iWrist < 0)
            {
                return null;
            }
            return m_wristHead.Wrist[iWrist];
        }

        /// <summary>
        /// With no data loaded, the built-in defaults become the set. With no matching entry, a
        /// new one is added for the axis and spindle. Always returns true.
        /// </summary>
        public bool SetTableInfo(MachineAxesEnum axis, eSpindleType spindleType, CommandWristHeadCalibration cmd)
        {
            if (m_wristHead == null)
            {
                m_wristHead = WristCalData.LoadDefault(this.pathToXsd);
            }

            int iWrist = GetWristIndex(axis, spindleType);
            if (iWrist < 0)
            {
                iWrist = InsertWrist();
                m_wristHead.Wrist[iWrist].SpindleType = ToXSDType(spindleType);
                m_wristHead.Wrist[iWrist].AxisID = WristCalData.Convert(axis);
            }
            StoreWristCalibrationResults(m_wristHead.Wrist[iWrist], cmd);
            StoreWristCalibrationSettings(m_wristHead.Wrist[iWrist], cmd);
            return true;
        }

        /// <summary>
        /// Linear search for the first non-null entry whose axis and spindle type both match.
        /// </summary>
        private int GetWristIndex(MachineAxesEnum axis, eSpindleType spindleType)
        {
            if (m_wristHead == null || m_wristHead.Wrist == null)
            {
                return NOT_FOUND;
            }

            // The stored axis is converted to the machine enum (every schema axis has a
            // counterpart there), so an axis the schema does not know simply matches nothing.
            MachineSpindleType spindle = ToXSDType(spindleType);
            for (int i = 0; i < m_wristHead.Wrist.Length; ++i)
            {
                if (m_wristHead.Wrist[i] != null && WristCalData.Convert(m_wristHead.Wrist[i].AxisID) == axis && m_wristHead.Wrist[i].SpindleType == spindle)
                {
                    return i;
                }
            }
            return NOT_FOUND;
        }

        /// <summary>
        /// Reuses the first null slot, otherwise grows the array by one, and fills the slot with a
        /// fresh default entry; m_wristHead must already be set.
        /// </summary>
        private int InsertWrist()
        {
            int insertAt = NOT_FOUND;
            WristHeadWrist[] wrists = m_wristHead.Wrist ?? new WristHeadWrist[0];

            for (int j = 0; j < wrists.Length; ++j)
            {
                if (wrists[j] == null)
                {
                    insertAt = j;
                    break;
                }
            }

            if (insertAt == NOT_FOUND)
            {
                insertAt = wrists.Length;
                Array.Resize<WristHeadWrist>(ref wrists, wrists.Length + 1);
            }
            m_wristHead.Wrist = wrists;
            m_wristHead.Wrist[insertAt] = WristCalData.Create(this.pathToXsd);
            return insertAt;
        }

        /// <summary>
        /// Stores the fitted rotation centre, axis direction and radius and the calibration time.
        /// </summary>
        private void StoreWristCalibrationResults(WristHeadWrist wrist, CommandWristHeadCalibration cmd)
        {
            if (null == wrist.Reporting)
            {
                wrist.Reporting = new WristHeadWristReporting();
            }
            if (null == wrist.Reporting.AxisInfo)
            {
                wrist.Reporting.AxisInfo = new AxisInfo();
            }
            CalibrationResults results = new CalibrationResults(wrist);
            results.RotateCenter = cmd.m_circleCenter;
            results.RotateVector = cmd.m_planeNormal;
            results.RotateRadius = cmd.ActualRadius;
            wrist.CalibrationTime = cmd.CalibrateTime;
        }

        /// <summary>
        /// Stores the artifact, motion, clearance and work offset settings and the list of wrist
        /// angles measured, in the order LoadCalibrationData of the command reads them back.
        /// </summary>
        private void StoreWristCalibrationSettings(WristHeadWrist wrist, CommandWristHeadCalibration cmd)
        {
            if (null == wrist.Settings)
            {
                wrist.Settings = new Settings();
            }
            if (null == wrist.Settings.ArtifactTool)
            {
                wrist.Settings.ArtifactTool = new SettingsArtifactTool();
            }
            CalibrationSettings settings = new CalibrationSettings(wrist);
            settings.ArtifactCenter = cmd.SphereToolCenter;
            settings.StemVector = cmd.SphereToolVector;
            settings.ArtifactRadius = cmd.SphereToolRadius;
            settings.RotaryABC = cmd.SphereToolTableAngles;
            settings.FeedRate = cmd.MotionParams.m_moveSpeed;
            settings.Prehit = cmd.MotionParams.m_prehit;
            settings.SafeHeight = cmd.ClearancePlaneHeight;
            settings.UsedWorkOffset = cmd.WorkOffset.gName;
            settings.Positions = cmd.WristAngleList.ToArray();
            settings.PointsPerSphere = cmd.NumPointsPerSphere;
        }

        /// <summary>
        /// The schema knows two spindles: Sub maps to Sub, every other spindle to Main.
        /// </summary>
        private static MachineSpindleType ToXSDType(eSpindleType spindleType)
        {
            return (spindleType == eSpindleType.Sub) ? MachineSpindleType.Sub : MachineSpindleType.Main;
        }
    }
}

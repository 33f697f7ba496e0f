/*
 * Gives access to wrist head calibration data. Static helpers load the embedded default document
 * and convert between the two axis enums by member name. CalibrationSettings and
 * CalibrationResults each wrap one WristHeadWrist, editing it in place and converting stored point
 * and array strings on each access.
 */
using System;
using System.IO;
using System.Xml.Serialization;
using Utilities;
using GlobalResource;

namespace NCLiteCore.Schema.Wrist
{
    public class WristCalData
    {
        /// <summary>
        /// Returns the first Wrist of a freshly loaded default. It throws when the default holds no
        /// Wrist element.
        /// </summary>
        public static WristHeadWrist Create(String pathToXsd)
        {
            return LoadDefault(pathToXsd).Wrist[0];
        }

        /// <summary>
        /// Every call deserializes the embedded default into a new WristHead, so callers can edit
        /// the result without affecting later calls.
        /// </summary>
        public static WristHead LoadDefault(String pathToXsd)
        {
            MemoryStream mStream = new MemoryStream(StringRes.DEFAULT_MACHINE_WRIST_CAL_DATA);
            XMLUtilities.Validate(mStream, pathToXsd);
            XmlSerializer serial = new XmlSerializer(typeof(WristHead));
            WristHead data = (WristHead)serial.Deserialize(mStream);
            mStream.Close();
            return data;
        }

        /// <summary>
        /// Maps a member to the member of the same name in the other enum. Enum.Parse throws
        /// ArgumentException when the target enum has no member with that name.
        /// </summary>
        public static MachineAxesEnum Convert(MachineAxesType type)
        {
            return (MachineAxesEnum)Enum.Parse(typeof(MachineAxesEnum), type.ToString());
        }

        public static MachineAxesType Convert(MachineAxesEnum type)
        {
            return (MachineAxesType)Enum.Parse(typeof(MachineAxesType), type.ToString());
        }    
    }

    /// <summary>
    /// Edits the Settings and Settings.ArtifactTool of the wrist passed to the constructor, in
    /// place. The parameterless constructor leaves m_wristData null, so every property then throws
    /// NullReferenceException.
    /// </summary>
    public class CalibrationSettings
    {
        private WristHeadWrist m_wristData;

        public CalibrationSettings()
        {
        }

        public CalibrationSettings(WristHeadWrist wrist)
        {
            m_wristData = wrist;
        }

        public double[] ArtifactCenter
        {
            get { return DataParseUtil.ToPCDPoint(m_wristData.Settings.ArtifactTool.Center); }
            set { m_wristData.Settings.ArtifactTool.Center = DataParseUtil.ToXSDPoint(value); }
        }
        public double[] StemVector
        {
            get { return DataParseUtil.ToPCDPoint(m_wristData.Settings.ArtifactTool.StemVector); }
            set { m_wristData.Settings.ArtifactTool.StemVector = DataParseUtil.ToXSDPoint(value); }
        }
        public double ArtifactRadius
        {
            get { return m_wristData.Settings.ArtifactTool.Radius; }
            set { m_wristData.Settings.ArtifactTool.Radius = value; }
        }
        public double[] RotaryABC
        {
            get { return DataParseUtil.ToPCDPoint(m_wristData.Settings.ArtifactTool.RotaryABC); }
            set { m_wristData.Settings.ArtifactTool.RotaryABC = DataParseUtil.ToXSDPoint(value); }
        }
        public double FeedRate
        {
            get { return m_wristData.Settings.FeedRate; }
            set { m_wristData.Settings.FeedRate = value; }
        }
        public double Prehit
        {
            get { return m_wristData.Settings.Prehit; }
            set { m_wristData.Settings.Prehit = value; }
        }
        public double SafeHeight
        {
            get { return m_wristData.Settings.SafeHeight; }
            set { m_wristData.Settings.SafeHeight = value; }
        }
        public String UsedWorkOffset
        {
            get { return m_wristData.Settings.UsedWorkOffset; }
            set { m_wristData.Settings.UsedWorkOffset = value; }
        }
        public double[] Positions
        {
            // Positions is stored as one string and converted as a whole array, not as a
            // three-value point.
            get { return DataParseUtil.ToPCDArray(m_wristData.Settings.Positions); }
            set { m_wristData.Settings.Positions = DataParseUtil.ToXSDArray(value); }
        }
        public int PointsPerSphere
        {
            get { return m_wristData.Settings.PointsPerSphere; }
            set { m_wristData.Settings.PointsPerSphere = value; }
        }
    }

    /// <summary>
    /// Reads and writes Reporting.AxisInfo of the given wrist in place. The same null rule as
    /// CalibrationSettings applies to the parameterless constructor.
    /// </summary>
    public class CalibrationResults
    {
        private WristHeadWrist m_wristData;

        public CalibrationResults()
        {
        }

        public CalibrationResults(WristHeadWrist wrist)
        {
            m_wristData = wrist;
        }

        public double[] RotateCenter
        {
            get { return DataParseUtil.ToPCDPoint(m_wristData.Reporting.AxisInfo.RotateCenter); }
            set { m_wristData.Reporting.AxisInfo.RotateCenter = DataParseUtil.ToXSDPoint(value); }
        }
        public double[] RotateVector
        {
            get { return DataParseUtil.ToPCDPoint(m_wristData.Reporting.AxisInfo.RotateVector); }
            set { m_wristData.Reporting.AxisInfo.RotateVector = DataParseUtil.ToXSDPoint(value); }
        }
        public double RotateRadius
        {
            get { return m_wristData.Reporting.AxisInfo.RotateRadius; }
            set { m_wristData.Reporting.AxisInfo.RotateRadius = value; }
        }
    }
}

/*
 * Holds one probe calibration document in memory and exposes it through small wrapper classes.
 * InitialDefault fills the document from embedded data, LoadData fills it from disk and migrates
 * legacy 3.0 files, and AllocateTipsData gives it a fresh tip array. SaveData and
 * SaveStatisticsData write it out. initDataAccessFrame must run once a document exists; it builds
 * probeDef and one TipParameters per tip. Each wrapper keeps a reference to the same ProbeData
 * object and reads or writes it directly, so edits show up on the next save. Point and array
 * values are stored in the document as strings and are converted to and from double arrays by
 * DataParseUtil on every access.
 */
using System;
using System.IO;
using System.Xml.Serialization;
using System.Collections.Generic;

using NCLiteCore.Schema.Probe;
using NCLiteCore.Stastistics;

using Utilities;
using Utilities.LogFileOutput;

using GlobalResource;

namespace NCLiteCore.Schema
{
	/// <summary>
	/// ProbeDataProvider class.(For integration)
	/// </summary>
	public class ProbeDataProvider
	{
		/// <summary>
		/// Null until initDataAccessFrame runs, and replaced rather than updated by each later
		/// call.
		/// </summary>
		public DefinitionParameters probeDef;
        /// <summary>
        /// Holds one entry per element of the document's Tips array at the time initDataAccessFrame
        /// ran, and entry i is bound to tip i. AllocateTipsData changes the tip count without
        /// resizing this array.
        /// </summary>
        public TipParameters[] tips;

		/// <summary>
		/// The calibration document itself. InitialDefault and LoadData replace it as a whole, and
		/// every wrapper built in initDataAccessFrame holds a reference to it.
		/// </summary>
		private ProbeData m_probeData;

        /// <summary>
        /// Schema for the current file format, also handed to the legacy migration.
        /// </summary>
        private string m_pathToXsd = NCGUtility.AppInstalledFolder + ConstantDef.PCD_PROBE_DATA_SCHEMA;
        /// <summary>
        /// Schema for the legacy 3.0 format, tried only after the current schema rejects a file.
        /// </summary>
        private string m_pathToLegacy30Xsd = NCGUtility.AppInstalledFolder + ConstantDef.PCD_PROBE_DATA_SCHEMA_30LEGACY;

		public ProbeDataProvider()
		{
		}

        /// <summary>
        /// Returns false when an exception is thrown and logged through Bugout. m_probeData is
        /// replaced only when the embedded data passes the current schema check.
        /// </summary>
        public bool InitialDefault()
        {
            bool result = false;
            try
            {
                MemoryStream mStream = new MemoryStream(StringRes.DEFAULT_PROBE_DATA);
                if(XMLUtilities.Validate(mStream, m_pathToXsd))
                {
                    //Deserialize
                    XmlSerializer serial = new XmlSerializer(typeof(ProbeData));
                    m_probeData = (ProbeData)serial.Deserialize(mStream);
                }
                mStream.Close();
                result = true;
            }
            catch(Exception ex)
            {
                result = false;
                Bugout.CreateException(ex);
            }

            return result;
        }

        /// <summary>
        /// Call this after m_probeData holds a document with a Tips array, and call it again after
        /// any of InitialDefault, LoadData or AllocateTipsData. Assigning a ref parameter to a
        /// field copies the reference, so the wrappers keep the ProbeData object and the tip count
        /// that existed at this call.
        /// </summary>
        public void initDataAccessFrame()
        {
            probeDef = new DefinitionParameters(ref m_probeData);
            tips = new TipParameters[m_probeData.Tips.Length];
            for(int i=0; i< m_probeData.Tips.Length; ++i)
            {
                // A new TipParameters starts bound to tip 0 because its index field still holds
                // its default value. The next line rebinds it, with its nested settings and vector
                // compensation wrappers, to tip i.
                tips[i] = new TipParameters(ref m_probeData);
                tips[i].SetActiveTipIndex(i);
            }
        }

        /// <summary>
        /// Replaces every tip with an empty one that already has the nested objects the wrapper
        /// properties dereference: Settings, Settings.ArtifactTool, VectorCompensation and its
        /// Transform. Requires m_probeData to be non-null, and keeps Definition as it was. A count
        /// of 0 leaves an empty Tips array.
        /// </summary>
        public void AllocateTipsData(int numberoftips)
        {
            m_probeData.Tips = new ProbeDataTip[numberoftips];
            for (int i = 0; i < numberoftips; ++i)
            {
                m_probeData.Tips[i] = new ProbeDataTip();
                m_probeData.Tips[i].Settings = new Probe.Settings();
                m_probeData.Tips[i].Settings.ArtifactTool = new Probe.SettingsArtifactTool();

                // reset the transition value otherwise it may trigger wrong array expansion (the value should be empty, but not null)
                m_probeData.Tips[i].Offset = String.Empty;

                // Add the reset 03/03/2014 for 3.0.2 beta 3
                m_probeData.Tips[i].VectorCompensation = new ProbeDataTipVectorCompensation();
                m_probeData.Tips[i].VectorCompensation.Transform = new ProbeDataTipVectorCompensationTransform();
                // A null map makes the VectorErrors getter return null for this tip, not an empty
                // array.
                m_probeData.Tips[i].VectorCompensation.VectorErrors = null;
            }
        }

        /// <summary>
        /// Returns true only when the file passed one of the two schemas and was deserialized. A
        /// missing file, a file neither schema accepts, or an exception all return false and leave
        /// m_probeData as it was.
        /// </summary>
        public bool LoadData(string pathtofile)
        {
            bool result = false;
            try
            {
                if (!File.Exists(pathtofile))
                {
                    Bugout.WriteFile(DebugLevels.ProgramDebug, "Probe file is not found.");
                    // Besides the debug log, the missing path is reported through InfoManager.
                    NCGUtility.InfoManager.AddInformation(StringRes.ERR_FMT_NOT_FOUND_PROBE_FILE, pathtofile);
                    return result;
                }

                using (new InvariantCultureContext())
                {
                    using (FileStream fileStream = new FileStream(pathtofile, FileMode.Open, FileAccess.Read))
                    {
                        // check the version of current Probe data
                        if (XMLUtilities.Validate(fileStream, m_pathToXsd))
                        {
                            //Deserialize Current Format
                            XmlSerializer serialCur = new XmlSerializer(typeof(ProbeData));
                            m_probeData = (ProbeData)serialCur.Deserialize(fileStream);
                            result = true;
                        }
                        // check the version of legacy 3.0 Probe data
                        else
                            if (XMLUtilities.Validate(fileStream, m_pathToLegacy30Xsd))
                            {
                                //Deserialize Legacy 3.0 Format
                                XmlSerializer serial30 = new XmlSerializer(typeof(Probe.Legacy30.ProbeData));
                                Probe.Legacy30.ProbeData legacyData30 = (Probe.Legacy30.ProbeData)serial30.Deserialize(fileStream);

                                // Builds a current-format ProbeData from the legacy object, and
                                // only that result is kept.
                                m_probeData = Probe.Legacy30.ProbeDataUtils.Migrate(m_pathToXsd,legacyData30);
                                result = true;
                            }
                    }
                }
            }
            catch (Exception ex)
            {
                // The error is printed and logged, and the caller sees only the false result.
                Console.WriteLine(ex.Message);
                Bugout.CreateException(ex);
            }

            return result;
        }

        /// <summary>
        /// FileMode.Create truncates any existing file, so the whole in-memory document replaces
        /// it. Nothing is returned, and exceptions are only printed and logged, so callers cannot
        /// tell a failed save from a good one.
        /// </summary>
        public void SaveData(string filepath)
        {
            try
            {
                using (new InvariantCultureContext())
                {
                    using (FileStream fileStream = new FileStream(filepath, FileMode.Create, FileAccess.Write))
                    {
                        XmlSerializer serialCur = new XmlSerializer(typeof(ProbeData));
                        serialCur.Serialize(fileStream, m_probeData);
                    }
                }

            }
            catch(Exception ex)
            {
                Console.WriteLine("ProbeCalDataProvider.SaveData exception : " + ex.StackTrace);
                Bugout.CreateException(ex);
            }
        }

        /// <summary>
        /// Hands the current document to ProbeCalibrationStatistics, which writes the file. An
        /// exception only prints its stack trace to the console; it is not passed to Bugout and
        /// nothing is returned.
        /// </summary>
        public void SaveStatisticsData(string filepath)
        {

            try
            {
                using (new InvariantCultureContext())
                {
                    ProbeCalibrationStatistics outPut = new ProbeCalibrationStatistics(m_probeData);
                    outPut.OutputFile(filepath);
                }
            }
            catch(Exception ex)
            {
                Console.WriteLine("ProbeCalDataProvider.SaveStatisticsData exception : " + ex.StackTrace);
            }
        }

        /// <summary>
        /// Exposes the probe-wide Definition element of the ProbeData object given at construction.
        /// It keeps editing that object even after the provider's m_probeData is replaced.
        /// </summary>
        public class DefinitionParameters
        {
            private ProbeData m_probeData;

            public DefinitionParameters(ref ProbeData prbdata)
            {
                m_probeData = prbdata;
            }
            
            public eProbeType ProbeModel
            {
                // DataParseUtil converts the type in both directions, so callers work with
                // eProbeType while the document keeps its schema type.
                get { return DataParseUtil.ToPCDType(m_probeData.Definition.Type); }
                set { m_probeData.Definition.Type = DataParseUtil.ToXSDType(value); }
            }
            public int Pocket
            {
                get { return m_probeData.Definition.Pocket; }
                set { m_probeData.Definition.Pocket = value; }
            }
            public string Instruction
            {
                get { return m_probeData.Definition.Instruction; }
                set { m_probeData.Definition.Instruction = value; }
            }
            public double NominalRadius
            {
                get { return m_probeData.Definition.NominalRadius; }
                set { m_probeData.Definition.NominalRadius = value; }
            }
            public double NominalLength
            {
                get { return m_probeData.Definition.NominalLength; }
                set { m_probeData.Definition.NominalLength = value; }
            }
        }

        /// <summary>
        /// Reads and writes Settings.ArtifactTool of the tip chosen by m_activetipIndex. Every
        /// access indexes Tips again, so an out-of-range index throws only when a property is used.
        /// Array values are parsed from stored strings, so changing a returned array leaves the
        /// document unchanged; assign the property to store a change.
        /// </summary>
        public class ArtifactTool
        {
            private ProbeData m_probeData;
            private int m_activetipIndex;

            public void SetActiveTipIndex(int index)
            {
                this.m_activetipIndex = index;
            }

            public ArtifactTool(ref ProbeData prbdata,int index)
            {
                m_probeData = prbdata;
                m_activetipIndex = index;
            }
                

            public double[] Center
            {
                get { return DataParseUtil.ToPCDPoint(m_probeData.Tips[m_activetipIndex].Settings.ArtifactTool.Center); }
                set { m_probeData.Tips[m_activetipIndex].Settings.ArtifactTool.Center = DataParseUtil.ToXSDPoint(value); }
            }
            public double[] Vector
            {
                // Vector maps to the StemVector element.
                get { return DataParseUtil.ToPCDPoint(m_probeData.Tips[m_activetipIndex].Settings.ArtifactTool.StemVector); }
                set { m_probeData.Tips[m_activetipIndex].Settings.ArtifactTool.StemVector = DataParseUtil.ToXSDPoint(value); }
            }
            public double Radius
            {
                get { return m_probeData.Tips[m_activetipIndex].Settings.ArtifactTool.Radius; }
                set { m_probeData.Tips[m_activetipIndex].Settings.ArtifactTool.Radius = value; }
            }
            public double[] RotaryABC
            {
                get { return DataParseUtil.ToPCDPoint(m_probeData.Tips[m_activetipIndex].Settings.ArtifactTool.RotaryABC); }
                set { m_probeData.Tips[m_activetipIndex].Settings.ArtifactTool.RotaryABC = DataParseUtil.ToXSDPoint(value); }
            }
        }

        /// <summary>
        /// Per-tip Settings wrapper whose artifact field is a nested ArtifactTool for the same tip.
        /// Change the tip through this class so that both indexes move together.
        /// </summary>
        public class Settings
        {
            private ProbeData m_probeData;
            private int m_activetipIndex;

            public ArtifactTool artifact;

            public Settings(ref ProbeData prbdata,int index)
            {
                m_probeData = prbdata;
                m_activetipIndex = index;
                artifact = new ArtifactTool(ref prbdata,index);
            }

            public void SetActiveTipIndex(int index)
            {
                this.m_activetipIndex = index;
                // Without this call, artifact would keep reading the previous tip.
                this.artifact.SetActiveTipIndex(index);
            }
            
            public string UsedWorkOffset
            {
                get { return m_probeData.Tips[m_activetipIndex].Settings.UsedWorkOffset; }
                set { m_probeData.Tips[m_activetipIndex].Settings.UsedWorkOffset = value; }
            }
            public double FeedRate
            {
                get { return m_probeData.Tips[m_activetipIndex].Settings.FeedRate; }
                set { m_probeData.Tips[m_activetipIndex].Settings.FeedRate = value; }
            }
            public double Prehit
            {
                // Prehit maps to the PreHit element.
                get { return m_probeData.Tips[m_activetipIndex].Settings.PreHit; }
                set { m_probeData.Tips[m_activetipIndex].Settings.PreHit = value; }
            }
        }
        /// <summary>
        /// Reads and writes the origin and the X, Y and Z vectors stored under one tip's
        /// VectorCompensation.Transform. Each value is kept as a string and converted on every
        /// access.
        /// </summary>
        public class Transform
        {
            private ProbeData m_probeData;
            private int m_activetipIndex;

            public Transform(ref ProbeData prbdata, int index)
            {
                m_probeData = prbdata;
                m_activetipIndex = index;
            }

            public void SetActiveTipIndex(int index)
            {
                this.m_activetipIndex = index;
            }


            public double[] Origin
            {
                get { return DataParseUtil.ToPCDPoint(m_probeData.Tips[m_activetipIndex].VectorCompensation.Transform.Origin); }
                set { m_probeData.Tips[m_activetipIndex].VectorCompensation.Transform.Origin = DataParseUtil.ToXSDPoint(value); }
            }
            public double[] XVector
            {
                get { return DataParseUtil.ToPCDPoint(m_probeData.Tips[m_activetipIndex].VectorCompensation.Transform.XVector); }
                set { m_probeData.Tips[m_activetipIndex].VectorCompensation.Transform.XVector = DataParseUtil.ToXSDPoint(value); }
            }
            public double[] YVector
            {
                get { return DataParseUtil.ToPCDPoint(m_probeData.Tips[m_activetipIndex].VectorCompensation.Transform.YVector); }
                set { m_probeData.Tips[m_activetipIndex].VectorCompensation.Transform.YVector = DataParseUtil.ToXSDPoint(value); }
            }
            public double[] ZVector
            {
                get { return DataParseUtil.ToPCDPoint(m_probeData.Tips[m_activetipIndex].VectorCompensation.Transform.ZVector); }
                set { m_probeData.Tips[m_activetipIndex].VectorCompensation.Transform.ZVector = DataParseUtil.ToXSDPoint(value); }
            }
            
        }
        /// <summary>
        /// Gives per-tip access to the vector error map and, through transform, to its Transform
        /// element. SetActiveTipIndex keeps both on the same tip.
        /// </summary>
        public class VectorCompensation
        {
            private ProbeData m_probeData;
            private int m_activetipIndex;

            public Transform transform;
            
            public VectorCompensation(ref ProbeData prbdata, int index)
            {
                m_probeData = prbdata;
                m_activetipIndex = index;
                transform = new Transform(ref prbdata,index);
            }

            public void SetActiveTipIndex(int index)
            {
                this.m_activetipIndex = index;
                this.transform.SetActiveTipIndex(index);
            }

            /// <summary>
            /// DataParseUtil parses each stored string into numbers: the first three form the
            /// direction key and the fourth is the error value. For example, an entry parsing to
            /// {0, 0, 1, 0.002} becomes key {0, 0, 1} with value 0.002. New arrays are built on
            /// every read, so write edits back through the setter.
            /// </summary>
            public KeyValuePair<double[],double>[] VectorErrors
            {
                get
                {
                    if(m_probeData.Tips[m_activetipIndex].VectorCompensation.VectorErrors == null)
                        return null;

                    int maplength = m_probeData.Tips[m_activetipIndex].VectorCompensation.VectorErrors.Length;

                    KeyValuePair<double[], double>[] vectorMap = new KeyValuePair<double[],double>[maplength];
                    for(int i=0; i < maplength; ++i)
                    {
                        double[] errorVector    = DataParseUtil.ToPCDArray(m_probeData.Tips[m_activetipIndex].VectorCompensation.VectorErrors[i]);
                        double[] direction      = new double[3] { errorVector[0], errorVector[1], errorVector[2] };
                        // An entry that parses to fewer than four numbers throws
                        // IndexOutOfRangeException here.
                        double errValue         = errorVector[3];
                        vectorMap[i]            = new KeyValuePair<double[], double>(direction, errValue);

                    }
                    return vectorMap;
                }
                set
                {
                    // Null and empty input both clear the map, so reading it back returns null.
                    if (value == null || value.Length == 0)
                        m_probeData.Tips[m_activetipIndex].VectorCompensation.VectorErrors = null;
                    else
                    {
                        int counter = value.Length;
                        m_probeData.Tips[m_activetipIndex].VectorCompensation.VectorErrors = new string[counter];
                        for (int i = 0; i < counter; ++i)
                        {
                            KeyValuePair<double[], double> errVector    = value[i];
                            // Each entry stores the key followed by the value; for example, key
                            // {1, 0, 0} with value -0.001 becomes {1, 0, 0, -0.001}. Only
                            // 3-element keys produce the four-number layout that the getter reads
                            // back.
                            double[] xyzArray       = new double[errVector.Key.Length + 1];
                            errVector.Key.CopyTo(xyzArray,0);
                            xyzArray[errVector.Key.Length] =  errVector.Value;
                            m_probeData.Tips[m_activetipIndex].VectorCompensation.VectorErrors[i] = DataParseUtil.ToXSDArray(xyzArray);
                        }
                    }
                }
            }

            /// <summary>
            /// handle the new data type.
            /// </summary>
            /// <param name="vMap"></param>
            public void SetVectorErrorMap(VectorError[] vMap)
            {
                // Unlike the VectorErrors setter, null or empty input returns early and leaves the
                // tip's existing map untouched.
                if (vMap == null || vMap.Length < 1)
                    return;
                int counter = vMap.Length;
                // A non-empty map replaces the old one completely, and entries are written in
                // input order.
                m_probeData.Tips[m_activetipIndex].VectorCompensation.VectorErrors = new string[counter];

                int index = 0;
                foreach (VectorError v in vMap)
                {
                    double[] vecError = new double[4];
                    vecError[0] = v.I;
                    vecError[1] = v.J;
                    vecError[2] = v.K;
                    vecError[3] = v.Error;
                    // Each entry is always four numbers in I, J, K, Error order, passed through
                    // GlobalUtility.FormatStatValue with 6 before conversion. The getter reads it
                    // back with I, J, K as the key.
                    m_probeData.Tips[m_activetipIndex].VectorCompensation.VectorErrors[index] = DataParseUtil.ToXSDArray(GlobalUtility.FormatStatValue(vecError,6));
                    ++index;
                }
            }
        }

        /// <summary>
        /// Wrapper for one tip: it exposes the tip's own fields directly and reaches its Settings
        /// and VectorCompensation through nested wrappers.
        /// </summary>
        public class TipParameters
        {
            private ProbeData m_probeData;
            private int m_activetipIndex;

            public Settings settings;
            public VectorCompensation vectorComp;

            public TipParameters(ref ProbeData prbdata)
            {
                m_probeData = prbdata;

                // m_activetipIndex is still 0 here, so both nested wrappers start on tip 0 until
                // SetActiveTipIndex is called.
                settings = new Settings(ref prbdata,m_activetipIndex);
                vectorComp = new VectorCompensation(ref prbdata,m_activetipIndex);
            }

            /// <summary>
            /// Moves this wrapper and all nested wrappers to another tip. The index is not checked
            /// against Tips.Length.
            /// </summary>
            public void SetActiveTipIndex(int index)
            {
                this.m_activetipIndex = index;
                this.settings.SetActiveTipIndex(index);
                this.vectorComp.SetActiveTipIndex(index);
            }
        
            public DateTime CalibrationTime
            {
                get { return m_probeData.Tips[m_activetipIndex].CalibrationTime; }
                set { m_probeData.Tips[m_activetipIndex].CalibrationTime = value; }
            }
            public double PrimaryAxisAngle
            {
                get { return m_probeData.Tips[m_activetipIndex].PrimaryAngle; }
                set { m_probeData.Tips[m_activetipIndex].PrimaryAngle = value; }
            }
            public Probe.MachineSpindleType TipSpindleType
            {
                get { return m_probeData.Tips[m_activetipIndex].SpindleType; }
                set { m_probeData.Tips[m_activetipIndex].SpindleType = value; }
            }
            public double SecondaryAxisAngle
            {
                get { return m_probeData.Tips[m_activetipIndex].SecondaryAngle; }
                set { m_probeData.Tips[m_activetipIndex].SecondaryAngle = value; }
            }
            public CalType ProbeCalType
            {
                // DataParseUtil converts between the caller's CalType and the schema's type.
                get { return DataParseUtil.ToPCDType(m_probeData.Tips[m_activetipIndex].CalType); }
                set { m_probeData.Tips[m_activetipIndex].CalType = DataParseUtil.ToXSDType(value); }
            }
            public bool UseVectorComp
            {
                get { return m_probeData.Tips[m_activetipIndex].UseVectorComp; }
                set { m_probeData.Tips[m_activetipIndex].UseVectorComp = value; }
            }
            public double FormError
            {
                get { return m_probeData.Tips[m_activetipIndex].FormError; }
                set { m_probeData.Tips[m_activetipIndex].FormError = value; }
            }
            public double AxialError
            {
                get { return m_probeData.Tips[m_activetipIndex].AxialError; }
                set { m_probeData.Tips[m_activetipIndex].AxialError = value; }
            }
            public double RadialError
            {
                get { return m_probeData.Tips[m_activetipIndex].RadialError; }
                set { m_probeData.Tips[m_activetipIndex].RadialError = value; }
            }
            public double TangentialError
            {
                get { return m_probeData.Tips[m_activetipIndex].TangentialError; }
                set { m_probeData.Tips[m_activetipIndex].TangentialError = value; }
            }
            public int NumberOfMeasuredPoints
            {
                get { return m_probeData.Tips[m_activetipIndex].NumberOfMeasuredPoints; }
                set { m_probeData.Tips[m_activetipIndex].NumberOfMeasuredPoints = value; }
            }
            public double MeasuredRadius
            {
                get { return m_probeData.Tips[m_activetipIndex].MeasuredRadius; }
                set { m_probeData.Tips[m_activetipIndex].MeasuredRadius = value; }
            }
            public double MeasuredLength
            {
                get { return m_probeData.Tips[m_activetipIndex].MeasuredLength; }
                set { m_probeData.Tips[m_activetipIndex].MeasuredLength = value; }
            }
            public double[] MeasuredOffset
            {
                // Stored in the tip's Offset string, which AllocateTipsData sets to String.Empty.
                get { return DataParseUtil.ToPCDPoint(m_probeData.Tips[m_activetipIndex].Offset); }
                set { m_probeData.Tips[m_activetipIndex].Offset = DataParseUtil.ToXSDPoint(value); }
            }
        }
    }
}

/*
 * Holds one probe's definition and its list of tip records, and maps wrist angles to tip offsets.
 * LoadProbeFile first tries the ProbeDataProvider format through LoadProbeData(path). If that
 * fails, it parses the XML layout, upgrading files that have no version, and rewrites the result
 * with SaveProbeFile; all saving goes through m_dataProvider. GetTip returns a stored tip when the
 * angle and type match exactly. Otherwise it builds a virtual tip, either by interpolating between
 * bracketing calibrated tips against the wrist calibration, or by rotating the first stored tip
 * about m_wristaxisVector. m_TipObjects and m_CurrentTipObj are shared by all these paths, and
 * init must run before the wrist paths because they read wrist and axisID.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Xml;

using Utilities;
using Utilities.LogFileOutput;
using Utilities.Kinematics;
using NCLiteCore.Schema;
using NCLiteCore.Schema.Wrist;
using NCLiteCore.MathRoutines;
using NCLiteCore.Commands;
using NCLiteCore.Commands.CalibrationCommand;
using GlobalResource;

namespace NCLiteCore
{
    /// <summary>
    /// Tips are identified by AngleLocation plus TipCalType, and angles are always compared with
    /// exact double equality, so 90 and 90.0000001 count as different tips.
    /// </summary>
    public class TipManager
    {

        /// <summary>
        /// Tip records in the order they were loaded or inserted; AddTipObject inserts a new tip
        /// between neighbouring angles, which keeps an ascending list ascending. Every load
        /// replaces this list with a new one, so a list obtained earlier from GetAllTips no longer
        /// reflects later loads.
        /// </summary>
        private List<TipObject> m_TipObjects = new List<TipObject>();
        /// <summary>
        /// Null until a file loads in provider format or SaveProbeData creates a default one; while
        /// it is null SaveTipsData and LoadTipsData return false and do nothing.
        /// </summary>
        private ProbeDataProvider m_dataProvider;
        private string m_sProbeFile = string.Empty;       
        /// <summary>
        /// Tip handed out by GetDefaultTip; set by activation, adding and loading, and cleared by
        /// initTipList. It can hold a virtual tip that was never stored in m_TipObjects.
        /// </summary>
        private TipObject m_CurrentTipObj;
        private eProbeType m_eProbeType;
        private DateTime m_dtCalibrated = GlobalConstParameters.DateTime_InitCalibration;
        private int m_nPocketNumber = -1;
        private double m_feedRate,m_prehit;
        private double m_artifactRadius, m_pivotDistance, m_definedLength;
        private double[] m_artifactCenter = new double[3];
        private string m_workoffsetname = string.Empty;
        private string m_instructions = string.Empty;
        private string m_strFileName = string.Empty;
        private CalType m_CurrentCalType;
        private CommandWristHeadCalibration m_cmdWristHeadCal = null;
        private WristCalDataProvider wristDataProvider = new WristCalDataProvider();
        private MachineAxesEnum axisID = MachineAxesEnum.NONE;
        /// <summary>
        /// Read from the WristAxisInfo element of version 4 and later files; both this and
        /// m_wristaxisVector are exposed only through copying properties.
        /// </summary>
        private double[] m_wristheadPos = new double[3];
        /// <summary>
        /// Axis about which rotated and interpolated tips are turned; CheckWristAxisVector replaces
        /// it with a unit machine axis whenever its length is not exactly 1 on a mill-turn machine.
        /// </summary>
        private double[] m_wristaxisVector = new double[3];
        private double m_wristaxisRadius;
        private double m_definedRadius;
        /// <summary>
        /// Wrist calibration record looked up by axisID and spindle type; null until init or
        /// isWristCalibrated finds one. WristAxisShift and CreateVirtualTip build their settings
        /// and results from it.
        /// </summary>
        private WristHeadWrist wrist;
        /// <summary>
        /// Folder prefix that load and save join directly to a bare file name to form the full
        /// path.
        /// </summary>
        string _consFolderPath = NCGUtility.PublicDocPath + ConstantDef.PCD_PROBE_FOLDER;

        public TipManager()
        {
            // Negative infinity in every coordinate marks the artifact center as not yet read;
            // LoadArtifact overwrites it and GetArtifactSettingsFromOldFile hands it out
            // unchanged.
            m_artifactCenter = new double[3] { double.NegativeInfinity, double.NegativeInfinity, double.NegativeInfinity };
        }
       
        /// <summary>
        /// Builds a lightweight copy holding only the probe definition fields and one tip; measured
        /// wrist tips and motion parameters are not carried over.
        /// </summary>
        public TipManager Clone()
        {
            TipManager newTipManager = new TipManager();
            newTipManager.DefinedLength = DefinedLength;
            newTipManager.FileName = FileName;
            newTipManager.PocketNumber = PocketNumber;
            newTipManager.DefinedTipRadius = DefinedTipRadius;
            newTipManager.ProbeInstruction = ProbeInstruction;
            newTipManager.ModelType = ModelType;
            // Only a ProbeRadCal tip with UseVectorComp set is carried over. The same TipObject
            // instance goes into the copy, so later edits to that tip show in both managers.
            TipObject defaultTip = GetSpecialTypeFullCalTip(CalType.ProbeRadCal);
            newTipManager.AddTipObject(defaultTip);
            return newTipManager;
        }

        /// <summary>
        /// Resolves the wrist axis and its calibration record; it must run before interpolated tips
        /// or WristAxisShift are used, since both read wrist and axisID.
        /// </summary>
        public void init()
        {
            // The wrist file is loaded only on machines with at least one wrist; GetWrist is still
            // called otherwise and may leave wrist null, which isWristCalibrated retries later.
            if ((Core.MachineManager).NumWrists > 0)
            {
                wristDataProvider.LoadFile();
            }
            (Core.MachineManager).GetWristAxis(ref axisID);
            var spindleType = (Core.GlobalManager).SaveSpindleType;
            wrist = wristDataProvider.GetWrist(axisID, spindleType);
        }

        /// <summary>
        /// Clears the tips and resets feed rate and prehit from GlobalManager before reloading
        /// FileName. A file without MotionParameters therefore gets global values rather than the
        /// previous probe's.
        /// </summary>
        public void ReloadProbe()
        {
            initTipList();
            LoadProbeFile(FileName);
        }

        /// <summary>
        /// Resets calibration time, tips and current tip, and seeds feed rate and prehit from the
        /// global settings; the probe definition fields are left as they were.
        /// </summary>
        public void initTipList()
        {
            m_dtCalibrated = GlobalConstParameters.DateTime_InitCalibration;
            m_TipObjects.Clear();
            m_CurrentTipObj = null;
            GlobalManager gm = Core.GlobalManager;
            m_prehit = gm.PreHit;
            m_feedRate = gm.TraverseFeedRate;
        }

        /// <summary>
        /// Among tips with UseVectorComp set, finds the one whose AngleLocation is nearest
        /// currTip's. Because the comparison is strict, the first of equally near tips wins.
        /// Example: such tips at 0 and 90 with currTip at 50 give differences 50 and 40, so the 90
        /// tip is returned. closestTip is left untouched when false is returned.
        /// </summary>
        public bool FindCompensatedTip(TipObject currTip, ref TipObject closestTip)
        {
            bool retVal = false;
            if (m_TipObjects.Count < 1)
                return false;

            // Starting bound for the search, so a tip whose angle differs by 1000 or more is never
            // chosen.
            double minValue = 1000;
            for (int i = 0; i < m_TipObjects.Count; ++i)
            {
                TipObject tipObj = m_TipObjects[i] as TipObject;
                if (tipObj.UseVectorComp)
                {
                    double diff = Math.Abs(tipObj.AngleLocation - currTip.AngleLocation);
                    if (diff < minValue)
                    {
                        retVal = true;
                        minValue = diff;
                        closestTip = tipObj;
                    }
                }
            }
            return retVal;
        }


        /// <summary>
        /// Must be set before LoadArtifactTool(CalType.WristCal) for the wrist artifact settings to
        /// reach a command; without it LoadArtifact reads only center, radius and work offset.
        /// </summary>
        public void SetWristHeadCommand(CommandWristHeadCalibration cmd)
        {
            m_cmdWristHeadCal = cmd;
        }

        /// <summary>
        /// Both accessors copy, so callers never alias m_wristheadPos. The setter's value must have
        /// no more than three elements, since Array.CopyTo throws when the destination is too
        /// short.
        /// </summary>
        public double[] WristHeadPosition
        {
            get
            {
                double[] retVal = new double[3];
                m_wristheadPos.CopyTo(retVal, 0);
                return retVal;
            }

            set
            {
                value.CopyTo(m_wristheadPos, 0);
            }
        }

        public double[] WristAxisVector
        {
            get
            {
                double[] retVal = new double[3];
                m_wristaxisVector.CopyTo(retVal, 0);
                return retVal;
            }

            set
            {
                value.CopyTo(m_wristaxisVector, 0);
            }
        }

        /// <summary>
        /// Queried from the machine on every read; false when no wrist axis is reported.
        /// CreateVirtualTip and CreateRotatedTip turn true into a factor of -1 on their rotation
        /// angles.
        /// </summary>
        public bool isWristAxisClockWise
        {
            get
            {
                bool retVal = false;
                MachineManager mm = Core.MachineManager;
                MachineAxesEnum axisID = MachineAxesEnum.NONE;
                if (mm.GetWristAxis(ref axisID))
                {
                    retVal = mm.IsRotInClockWise(axisID);
                }
                return retVal;
            }
        }

        public double WristAxisRotateRadius
        {
            get
            {
                return m_wristaxisRadius;
            }
            set
            {
                m_wristaxisRadius = value;
            }
        }

        /// <summary>
        /// Replacing the provider does not clear the cached wrist, so a wrist found through the old
        /// provider keeps being used.
        /// </summary>
        public WristCalDataProvider WristProvider
        {
            get
            {
                return wristDataProvider;
            }
            set
            {
                wristDataProvider = value;
            }
        }
        #region Properties

        /// <summary>
        /// Offset from the wrist rotate center to the artifact center, with the component along the
        /// wrist axis forced to 0. The axis is taken as axisID's distance from RAXIS. Example:
        /// distance 1 gives first = 2 and second = 0, so components 2 and 0 are artifact minus
        /// center and component 1 is 0. Any distance outside 0 to 2 returns null.
        /// </summary>
        private double[] WristAxisShift
        {
            get
            {
                CalibrationSettings settings = new CalibrationSettings(wrist);
                CalibrationResults results = new CalibrationResults(wrist);
                double[] retVal = new double[3];
                double[] center = results.RotateCenter;
                double[] artifactCenter = settings.ArtifactCenter;
                int nWristAxisType = (int)axisID - (int)MachineAxesEnum.RAXIS;
                if (nWristAxisType < 0 || nWristAxisType > 2)
                {
                    return null;
                }
                int first = (nWristAxisType + 1) % 3;
                int second = (nWristAxisType + 2) % 3;
                retVal[first] = artifactCenter[first] - center[first];
                retVal[second] = artifactCenter[second] - center[second];
                retVal[nWristAxisType] = 0;
                return retVal;
            }
        }
        public CalType ProbeCalType
        {
            get { return m_CurrentCalType; }
            set { m_CurrentCalType = value; }
        }

        public string FileName
        {
            get { return m_strFileName; }
            set 
            { 
                m_strFileName = value; 
            }
        }

        /// <summary>
        /// Outside lathe mode, or with no file name, every probe counts as matching. Otherwise the
        /// spindle encoded in the file name (1 for a sub-spindle file, else 0) is compared against
        /// the integer value of the saved spindle type.
        /// </summary>
        public bool IsTipMatchSpindle()
        {
            MachineManager machineManager = Core.MachineManager;
            if (String.IsNullOrEmpty(m_strFileName) || machineManager.ControlModel != eControlModel.LatheMode)
                return true;

            int probeSpindleType = SpindleUntity.IsSubSpindleProbeFile(m_strFileName) ? 1 : 0;
            eSpindleType currentType = Core.GlobalManager.SaveSpindleType;

            return probeSpindleType == (int)currentType;
        }

        /// <summary>
        /// True only when a wrist record exists with both Settings and Reporting present. The
        /// record is looked up lazily and cached in wrist.
        /// </summary>
        public bool isWristCalibrated
        {
            get 
            {
                var spindleType = (Core.GlobalManager).SaveSpindleType;
                // A probe file that belongs to the other spindle looks up that spindle's wrist
                // instead of the saved spindle's.
                if (!IsTipMatchSpindle())
                    spindleType = (Core.GlobalManager).SaveSpindleType == eSpindleType.Main ? eSpindleType.Sub : eSpindleType.Main;

                // The lookup runs only while wrist is null, so once a record is cached the spindle
                // choice above has no further effect.
                if (wrist == null) 
                    wrist = wristDataProvider.GetWrist(axisID, spindleType);
                if (wrist == null)
                {
                    //workaround for R activated case
                    wristDataProvider.LoadFile();
                    wrist = wristDataProvider.GetWrist(axisID, spindleType);
                }
                return wrist != null && wrist.Settings != null && wrist.Reporting != null;
            }
        }

        /// <summary>
        /// True as soon as any tip reports IsCalibrated, whatever its calibration type; false for
        /// an empty list.
        /// </summary>
        public bool isTipCalibrated
        {
            get
            {
                if (m_TipObjects.Count > 0)
                {
                    IEnumerator ie = m_TipObjects.GetEnumerator();
                    while (ie.MoveNext())
                    {
                        if ((ie.Current as TipObject).IsCalibrated)
                            return true;
                    }
                }
                return false;
            }
        }
        public eProbeType ModelType
        {
            get { return m_eProbeType; }
            set { m_eProbeType = value; }
        }
        public int PocketNumber
        {
            get { return m_nPocketNumber; }
            set { m_nPocketNumber = value; }
        }
        public double FeedRate
        {
            get { return m_feedRate; }
            set { m_feedRate = value; }
        }
        public double PreHit
        {
            get { return m_prehit; }
            set { m_prehit = value; }
        }
        public string ProbeInstruction
        {
            get { return m_instructions; }
            set { m_instructions = value; }
        }
        /// <summary>
        /// Refreshed from the machine manager on every read; if no manager is available, the last
        /// value read is returned.
        /// </summary>
        public double PivotDistance
        {
            get 
            {
                MachineManager mm = Core.MachineManager;
                if (mm != null)
                {
                    m_pivotDistance = mm.PivotDistance;
                }
                return m_pivotDistance; 
            }
        } 
        public double DefinedTipRadius
        {
            get { return m_definedRadius; }
            set { m_definedRadius = value; }
        }

        public double DefinedLength
        {
            get { return m_definedLength; }
            set { m_definedLength = value; }
        }

        /// <summary>
        /// Returns the current tip's NominalLength, not an average over tips, or 0 when no tip is
        /// current.
        /// </summary>
        public double NominalAverageLength
        {
            get
            {
                if (m_CurrentTipObj != null)
                    return m_CurrentTipObj.NominalLength;
                else
                    return 0;
            }
        }

        /// <summary>
        /// Mean length of the measured offset vectors of WristCal tips only. Example: two such tips
        /// with offset lengths 100 and 102 give 101; with no WristCal tips the result is 0.
        /// </summary>
        public double ActualAveragelength
        {
            get
            {
                double retLength = 0;
                int number = 0;
                foreach (TipObject tipObj in m_TipObjects)
                {
                    if (tipObj.TipCalType == CalType.WristHead)
                    {
                        retLength += MathRoutines.NCMath.Length(3, tipObj.Probe_Offset_Measured);
                        ++number;
                    }
                }
                if (number > 0)
                {
                    retLength /= number;
                }
                return retLength;
            }
        }


        #endregion Properties

        #region DataInteraction


        /// <summary>
        /// Predicate type that FindTip applies to each tip in turn.
        /// </summary>
        public delegate bool func(TipObject tipObj);

        /// <summary>
        /// Returns the first tip in list order that satisfies criteria, or null when none does or
        /// the list is empty. GetWristTip and GetSpecialTypeFullCalTip supply their criteria as
        /// lambdas.
        /// </summary>
        public TipObject FindTip(func criteria)
        {
            TipObject retVal = null;
            if (m_TipObjects.Count > 0)
            {
                IEnumerator ie = m_TipObjects.GetEnumerator();
                
                while (ie.MoveNext())
                {
                    TipObject tipObj = ie.Current as TipObject;
                    if (criteria(tipObj))
                    {
                        retVal = tipObj;
                        break;
                    }
                }
            }
            return retVal;
 
        }
        /// <summary>
        /// Fills the caller's arrays with the measured offsets of the WristCal tips at 0 and 90,
        /// falling back to -90 when no 90 tip exists. The arrays must hold at least three elements,
        /// and they are left untouched when false is returned.
        /// </summary>
        private bool GetTheOffsets0_90Angles(ref double[] offsets0, ref double[] offsets1)
        {
            bool retVal = false;
            double angle = 0;
            TipObject tip0 = GetWristTip(angle);
            TipObject tip90 = GetWristTip(angle + 90);            
            if (tip0 != null)
            {
                if( tip90 == null )
                {
                    tip90 = GetWristTip(angle - 90);
                }
                
                if( tip90 != null )
                {
                    tip0.Probe_Offset_Measured.CopyTo(offsets0, 0);
                    tip90.Probe_Offset_Measured.CopyTo(offsets1, 0);
                    retVal = true;
                }
            }
            return retVal;
        }

        /// <summary>
        /// Returns all zeros when either wrist tip is missing; otherwise returns the pivot offsets
        /// derived from the two measured offsets.
        /// </summary>
        public double[] ComputeTheOffsetsWith0_90Angles()
        {
            double[] retOffsets = new double[3] { 0,0,0}; 
            double[] offset0 = new double[3];
            double[] offset90 = new double[3];
            if (GetTheOffsets0_90Angles(ref offset0, ref offset90))
            {
                retOffsets = ComputeThePivotOffsetsWith0_90Angles(offset0, offset90);
            }
            return retOffsets;
        }
        /// <summary>
        /// Estimates a pivot offset from two tip offsets taken a quarter turn apart. Only two
        /// components are set, and the third stays 0. Example with VIndex 1 and nonWristIndex 2:
        /// offsets (0,-100,5) and (0,-3,-98) give maxValue 100, absDeltaV |5+98| = 103 and
        /// absDeltaNonW |-100+3| = 97. The result is component 2 = (97-103)/2 = -3 and component 1
        /// = -(100-(103+97)/2) = 0.
        /// </summary>
        public double[] ComputeThePivotOffsetsWith0_90Angles(double[] tipoffset0, double[] tipoffset1)
        {
            double[] results = new double[3] { 0, 0, 0 };
            int wxIndex = Core.MachineManager.GetWristAxisIndex();            
            // A negative index means the machine reported no usable wrist axis, so the zero vector
            // is returned.
            if( wxIndex < 0 )
            {
                //bad wrist axis index
                return results;
            }
            
            // The wrist axis index is read as a MeasurementFace. X faces select component 1 as
            // VIndex, Y faces select component 2, and anything else selects component 0.
            MeasurementFace wristAxisType = (MeasurementFace)wxIndex;
            int nonWristIndex;
            int VIndex;
            if (wristAxisType == MeasurementFace.XPlus || wristAxisType == MeasurementFace.XMinus)
            {
                VIndex = 1;
            }
            else if (wristAxisType == MeasurementFace.YPlus || wristAxisType == MeasurementFace.YMinus)
            {
                VIndex = 2;
            }
            else
            {
                VIndex = 0;
            }
            // nonWristIndex is the component after VIndex, cycling, so VIndex 2 gives 0.
            nonWristIndex = (VIndex + 1) % 3;
            int thirdIndex = (VIndex + 2) % 3;

            double[] diffOffset = new double[3];
            // Both differences are taken as absolute values below, so the order of the two offsets
            // does not affect the result.
            MathRoutines.NCMath.vminus(3, tipoffset0, tipoffset1, ref diffOffset);
            double value0 = Math.Abs(tipoffset0[VIndex]);
            double value1 = Math.Abs(tipoffset1[VIndex]);
            double maxValue = value0 > value1 ? value0 : value1;
            double absDeltaV = Math.Abs(diffOffset[nonWristIndex]);
            double absDeltaNonW = Math.Abs(diffOffset[VIndex]);
            results[nonWristIndex] = (absDeltaNonW - absDeltaV) / 2;
            results[VIndex] = -1 * (maxValue - (absDeltaV + absDeltaNonW) / 2);
            return results;
        }

        /// <summary>
        /// On success, fills the probe definition and then the tips from the provider, and that
        /// order matters because LoadTipsData needs the allocated provider. On failure the provider
        /// is dropped, so later saves build a fresh default one.
        /// </summary>
        public bool LoadProbeData(string prbFullPath)
        {
            m_dataProvider = new ProbeDataProvider();
            bool retVal = m_dataProvider.LoadData(prbFullPath);
            if (retVal)
            {
                m_dataProvider.initDataAccessFrame();
                LoadProbeData();
                LoadTipsData();
            }
            else
            {
                m_dataProvider = null;
            }
            return retVal;
        }

        /// <summary>
        /// Returns true when the probe and its tips were read from strName in the probe folder. A
        /// file in the XML layout is read and then saved back through SaveProbeFile in the provider
        /// format.
        /// </summary>
        public bool LoadProbeFile(string strName)
        {
            bool retVal = false;

            string strFile = _consFolderPath + strName;
            try
            {
                retVal = File.Exists(strFile);
                if (!retVal)
                {
                    // When the named file is missing, an empty 1.CAL is created in the folder
                    // unless one is there, and false is returned; m_strFileName keeps its previous
                    // value.
                    strFile = _consFolderPath + "1.CAL";//common name for new Tip 
                    if (!File.Exists(strFile))
                    {
                        FileStream fsWrite = File.Create(strFile);
                        fsWrite.Close();
                    }
                    return false;
                }
                m_strFileName = strName;
                // m_strFileName is set first so that the rewrite at the end saves under the same
                // name.
                if (LoadProbeData(strFile))
                    return true;

                FileStream fs = new FileStream(strFile, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
                System.Xml.XmlDocument xmlDoc = new System.Xml.XmlDocument();
                // With no resolver, Load does not fetch external resources named by the file.
                xmlDoc.XmlResolver = null;
                xmlDoc.Load(fs);
                fs.Close();

                //get the root node of the document
                System.Xml.XmlElement xmlRoot = Utilities.XMLUtilities.GetRootElement(xmlDoc, "PROBE");
                if (xmlRoot == null)
                    return retVal;

                int  fileFormat = 0,tipCount=0;
                string strTemp = string.Empty;
                // Tips from any earlier load are discarded; the new list is filled only from the
                // Tips section below.
                m_TipObjects = new List<TipObject>(); // have to clear all tips
                // A file without a FileVersion attribute is handed, via its TIP1 element, to
                // TipObject.ConvertOldFormat, which produces a replacement document. From then on
                // it is read as version 2.
                if (!Utilities.XMLUtilities.GetAttribute(xmlDoc, xmlRoot, "FileVersion", out fileFormat))
                {
                    System.Xml.XmlElement xmlElem1 = Utilities.XMLUtilities.GetElement((System.Xml.XmlDocument)xmlDoc, (System.Xml.XmlNode)xmlRoot, "TIP1");
                    TipObject tipO = new TipObject(this);
                    System.Xml.XmlDocument xmlDocT = null;
                    tipO.ConvertOldFormat(xmlDoc, xmlElem1, out xmlDocT);
                    xmlDoc = xmlDocT;
                    fileFormat = 2;
                }
                //get the root node of the document
                xmlRoot = Utilities.XMLUtilities.GetRootElement(xmlDoc, "PROBE");
                if (xmlRoot == null)
                    return false;
                //Get ProbeData
                if (Utilities.XMLUtilities.GetElementValue(xmlDoc, xmlRoot, "CalType", "Value", out strTemp))
                {
                    // Text that is not an eProbeType name falls back to Length_axis; the field
                    // keeps its old value when the element is absent.
                    if (Enum.IsDefined(typeof(eProbeType), strTemp))
                        m_eProbeType = (eProbeType)Enum.Parse(typeof(eProbeType), strTemp);
                    else
                        m_eProbeType = eProbeType.Length_axis;
                }

                // Version gates: ProbeType is read from version 3, WristAxisInfo from version 4 on
                // wrist machines only, and ProbeLength from version 6. A converted old file at
                // version 2 gets none of them and a defined length of -1.
                if(( fileFormat > 2 ) && Utilities.XMLUtilities.GetElementValue(xmlDoc, xmlRoot, "ProbeType", "Value", out strTemp))
                {
                    // Text that is not a CalType name makes Enum.Parse throw, which ends the load
                    // through the catch below with false.
                    m_CurrentCalType = (CalType)Enum.Parse(typeof(CalType), strTemp);
                }

                if (Core.MachineManager.NumWrists > 0 && fileFormat > 3 )
                {
                    System.Xml.XmlElement xmlElem1 = Utilities.XMLUtilities.GetElement((System.Xml.XmlDocument)xmlDoc, (System.Xml.XmlNode)xmlRoot, "WristAxisInfo");
                    if (xmlElem1 != null)
                    {
                        XMLUtilities.GetElementValue((System.Xml.XmlDocument)xmlDoc, (System.Xml.XmlNode)xmlElem1, "HeadPosition", "Value", ref m_wristheadPos);
                        XMLUtilities.GetElementValue((System.Xml.XmlDocument)xmlDoc, (System.Xml.XmlNode)xmlElem1, "AxisVector", "Value", ref m_wristaxisVector);
                        XMLUtilities.GetElementValue((System.Xml.XmlDocument)xmlDoc, (System.Xml.XmlNode)xmlElem1, "RotateRadius", "Value", out m_wristaxisRadius);
                    }
                }

                Utilities.XMLUtilities.GetElementValue(xmlDoc, xmlRoot, "PocketNumber", "Value", out m_nPocketNumber);

                if (fileFormat > 5)
                {
                    Utilities.XMLUtilities.GetElementValue((System.Xml.XmlDocument)xmlDoc, (System.Xml.XmlNode)xmlRoot, "ProbeLength", "Value", out m_definedLength);
                }
                else
                {
                    m_definedLength = -1;
                }

                // Motion parameters, work offset, instruction and all tips are read only when a
                // MotionParameters element exists; otherwise the tip list stays empty.
                System.Xml.XmlElement xmlSubElem = Utilities.XMLUtilities.GetElement(xmlDoc, xmlRoot, "MotionParameters");
                if (xmlSubElem != null)
                {
                    Utilities.XMLUtilities.GetElementValue(xmlDoc, xmlSubElem, "FeedRate", "Value", out m_feedRate);
                    Utilities.XMLUtilities.GetElementValue(xmlDoc, xmlSubElem, "PreHit", "Value", out m_prehit);

                    Utilities.XMLUtilities.GetElementValue(xmlDoc, xmlRoot, "UsedWorkOffset", "Value", out m_workoffsetname);
                    Utilities.XMLUtilities.GetElementValue(xmlDoc, xmlRoot, "Instruction", "Value", out m_instructions);

                    Utilities.XMLUtilities.GetElementValue(xmlDoc, xmlRoot, "Tips", "Count", out tipCount);
                    xmlSubElem = Utilities.XMLUtilities.GetElement(xmlDoc, xmlRoot, "Tips");
                    // Tip elements are named Tip0 to Tip(Count-1), and a missing one is skipped,
                    // so the list can be shorter than Count. The angle is taken from the
                    // AngleLocate attribute on each element.
                    for (int j = 0; j < tipCount; j++)
                    {
                        TipObject tipObj = new TipObject(this);
                        String key = string.Format("Tip{0}", j);
                        System.Xml.XmlElement element = Utilities.XMLUtilities.GetElement(xmlDoc, xmlSubElem, key);
                        if (element != null)
                        {
                            double angle = 0;
                            Utilities.XMLUtilities.GetElementValue((System.Xml.XmlDocument)xmlDoc, (System.Xml.XmlNode)xmlSubElem, key, "AngleLocate", out angle);
                            tipObj.AngleLocation = angle;
                            tipObj.Load(xmlDoc, element, fileFormat);
                            m_TipObjects.Add(tipObj);
                        }                        
                    }
                }
                // m_dataProvider is null here because the provider load failed. SaveProbeFile
                // therefore writes through a newly created default provider, replacing the XML
                // file with the provider format.
                SaveProbeFile();
                //after load the current probe file, need to resave it ( convert to new format )
                retVal = true;
            }
            catch (Exception exp)
            {
                // Any failure is logged and reported as false; tips already added to the new list
                // stay in place.
                retVal = false;
                Utilities.LogFileOutput.Bugout.WriteException(exp);
                Utilities.LogFileOutput.Bugout.CreateException(exp);
            }


            return retVal;
        }

        /// <summary>
        /// Reads the artifact sphere settings stored for toolType in the current probe file. It
        /// returns false when no file name is set, the file is missing, or it has no FileVersion or
        /// ArtifactToolSettings.
        /// </summary>
        public bool LoadArtifactTool(CalType toolType)
        {
            bool retVal = false;
            if (string.IsNullOrEmpty(m_strFileName))
                return retVal;

            string strFile = NCGUtility.PublicDocPath + ConstantDef.PCD_PROBE_FOLDER+m_strFileName;
            retVal = File.Exists(strFile);
            if (!retVal)
                return retVal;

            FileStream fs = new FileStream(strFile, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
            System.Xml.XmlDocument xmlDoc = new System.Xml.XmlDocument();
            xmlDoc.XmlResolver = null;
            xmlDoc.Load(fs);
            fs.Close();

            //get the root node of the document
            System.Xml.XmlElement xmlRoot = Utilities.XMLUtilities.GetRootElement(xmlDoc, "PROBE");
            if (xmlRoot == null)
                return false;

            int fileFormat = 0;
            // Unlike LoadProbeFile, a file without a version is not converted here and simply
            // yields false.
            if (!Utilities.XMLUtilities.GetAttribute(xmlDoc, xmlRoot, "FileVersion", out fileFormat))
            {
                return false;
            }

            XmlElement xmlSubElem = XMLUtilities.GetElement(xmlDoc, xmlRoot, "ArtifactToolSettings");
            if (xmlSubElem == null)
                return false;

            retVal = LoadArtifact(xmlDoc, xmlSubElem, toolType);
             
            return retVal;
        }

        /// <summary>
        /// Reads the subsection named after the CalType. Center, radius and work offset go into
        /// this manager; for WristCal with a command attached, the remaining settings go into that
        /// command.
        /// </summary>
        private bool LoadArtifact(System.Xml.XmlDocument xmlDoc, XmlElement subElem, CalType type)
        {
            //start load
            //out Artifct Setting

            try
            {
                XmlElement xmlElem = XMLUtilities.GetElement(xmlDoc, subElem, type.ToString());
                if (xmlElem == null)
                    return false;

                // A missing Center leaves the negative-infinity marker from the constructor in
                // place.
                XMLUtilities.GetElementValue(xmlDoc, xmlElem, "Center", "Value", ref m_artifactCenter);               
                XMLUtilities.GetElementValue(xmlDoc, xmlElem, "Radius", "Value", out m_artifactRadius);
                XMLUtilities.GetElementValue(xmlDoc, xmlElem, "UsedWorkOffset", "Value", out m_workoffsetname);

                if (type == CalType.WristHead)
                {
                    if (m_cmdWristHeadCal != null)
                    {
                        m_artifactCenter.CopyTo(m_cmdWristHeadCal.m_circleCenter, 0);
                        m_cmdWristHeadCal.SphereToolRadius = m_artifactRadius;

                        double[] Vector = new double[3];
                        // MotionParams is replaced before reading, so speed and prehit missing
                        // from the file take that object's defaults rather than earlier values.
                        m_cmdWristHeadCal.MotionParams = new MotionParameters();
                        double value;
                        if (XMLUtilities.GetElementValue(xmlDoc, xmlElem, "FeedRate", "Value", out value))
                        {
                            m_cmdWristHeadCal.MotionParams.m_moveSpeed = value;
                        }

                        if (XMLUtilities.GetElementValue(xmlDoc, xmlElem, "Prehit", "Value", out value))
                        {
                            m_cmdWristHeadCal.MotionParams.m_prehit = value;
                        }

                        string strValue;
                        if( XMLUtilities.GetElementValue( xmlDoc,xmlElem,"AxisID","Value",out strValue))
                        {
                            // Text that is not a MachineAxesEnum name throws and returns false
                            // through the catch, leaving the settings applied so far on the
                            // command.
                            m_cmdWristHeadCal.AxisID = (MachineAxesEnum)Enum.Parse(typeof(MachineAxesEnum), strValue);
                        }
                        if (XMLUtilities.GetElementValue(xmlDoc, xmlElem, "Vector", "Value", ref Vector))
                        {
                            m_cmdWristHeadCal.SphereToolVector = Vector;
                        }

                        if (XMLUtilities.GetElementValue(xmlDoc, xmlElem, "SafeHeight", "Value", out value))
                        {
                            m_cmdWristHeadCal.ClearancePlaneHeight = value;
                        }

                        List<double> wristAngles = new List<double>();

                        if (XMLUtilities.GetElementValue(xmlDoc, xmlElem, "WristAngles", ref wristAngles))
                        {
                            m_cmdWristHeadCal.WristAngleList = wristAngles;
                        }

                        int numPoints = 0 ;
                        if (XMLUtilities.GetElementValue(xmlDoc, xmlElem, "NumArtifactPoints", "Value", out numPoints))
                        {
                            m_cmdWristHeadCal.NumPointsPerSphere = numPoints;
                        }

                        // Levels[0] receives the upper angle and Levels[1] the lower angle; each
                        // is left unchanged when absent.
                        if (XMLUtilities.GetElementValue(xmlDoc, xmlElem, "UpperAngle", "Value", out value))
                        {
                            m_cmdWristHeadCal.Levels[0] = value;
                        }
                        if (XMLUtilities.GetElementValue(xmlDoc, xmlElem, "LowerAngle", "Value", out value))
                        {
                            m_cmdWristHeadCal.Levels[1] = value;
                        }
                    }
                }
            }
            catch (System.Exception exp)
            {
                Bugout.CreateException(exp);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Gives a copy of the artifact center, so the caller cannot alter m_artifactCenter; before
        /// any artifact load every coordinate is negative infinity.
        /// </summary>
        public void GetArtifactSettingsFromOldFile(out double[] center, out double radius, out string wko)
        {
            center = new double[3];
            m_artifactCenter.CopyTo(center, 0);
            radius = m_artifactRadius;
            wko = m_workoffsetname;
        }

        /// <summary>
        /// Finds the tip stored at exactly this angle and, if none exists and createIfNull is set,
        /// builds a virtual one. The built tip is returned but not stored; it is null only when the
        /// list is empty.
        /// </summary>
        public TipObject GetTip(double i_RotateAngle, bool createIfNull)
        {
            TipObject retObject = null, radTip = null;
            foreach (TipObject tip in m_TipObjects)
            {
                if (i_RotateAngle == tip.AngleLocation)
                {
                    if (tip.TipCalType == CalType.WristHead)
                        retObject = tip;
                    else if (tip.TipCalType == CalType.ProbeRadCal)
                        radTip = tip;
                }
            }
            // A ProbeRadCal tip at the same angle takes precedence over a WristCal tip there.
            if (radTip != null)
            {
                retObject = radTip;
            }
            if ((retObject == null) & createIfNull)
            {
                // Interpolation is tried only with at least two tips and a valid wrist
                // calibration. When it finds no bracketing pair, no calibrated tip for the radius
                // or no wrist tip at the first calibration position it fails, and the first stored
                // tip is rotated instead.
                if (this.m_TipObjects.Count > 1 && isWristCalibrated)
                {
                    if (!CreateVirtualTip(i_RotateAngle, ref retObject))
                    {
                        CreateRotatedTip(i_RotateAngle, ref retObject);
                    }
                }
                else
                {
                    CreateRotatedTip(i_RotateAngle, ref retObject);
                }
            }
            return retObject;
        }

        /// <summary>
        /// Returns the tip with exactly this angle and type, and sets index to the slot where a new
        /// tip at this angle would keep the list ascending, or -1 to append. Example: angles 0, 90,
        /// 180 and a request for 45 give index 1, because 0 &lt; 45 &lt; 90; a request for 270
        /// gives -1. The scan stops at an exact match.
        /// </summary>
        public TipObject GetTip(double i_RotateAngle, CalType calType, ref int index)
        {
            index = -1;
            TipObject retTipObj = null;
            double oldAngle = -10000;
            for(int i = 0; i< m_TipObjects.Count; ++i)
            {                
                TipObject tipObj = m_TipObjects[i];
                if (i_RotateAngle > oldAngle && i_RotateAngle < tipObj.AngleLocation)
                {
                    index = i;
                }
                oldAngle = tipObj.AngleLocation;
                if (i_RotateAngle == tipObj.AngleLocation && tipObj.TipCalType == calType)
                {
                    retTipObj = tipObj;
                    break;
                }                
            }
            return retTipObj;
        }


        /// <summary>
        /// Returns the live list, not a copy, so callers can change the manager's tips through it.
        /// </summary>
        public List<TipObject> GetAllTips()
        {
            return m_TipObjects;
        }
        /// <summary>
        /// Builds a new list on each call; the TipObjects inside are shared with the manager.
        /// </summary>
        public List<TipObject> GetAllWristTips()
        {
            List<TipObject> wristTips = new List<TipObject>();
            foreach (TipObject obj in m_TipObjects)
            {
                if (obj.TipCalType == CalType.WristHead)
                    wristTips.Add(obj);
            }
            return wristTips;
        }
        /// <summary>
        /// Removes only the first tip at this angle, of any type. The break right after Remove is
        /// needed because continuing the foreach over a changed list would throw.
        /// </summary>
        bool RemoveTip(double i_RotateAngle)
        {
            bool retVal = false;
            foreach (TipObject tip in m_TipObjects)
            {
                if (i_RotateAngle == tip.AngleLocation)
                {
                    this.m_TipObjects.Remove(tip);
                    retVal = true;
                    break;
                }
            }
            return retVal;
        }

        /// <summary>
        /// The returned tip, which may be virtual and unstored, becomes the one GetDefaultTip hands
        /// out from now on.
        /// </summary>
        public TipObject ActivateTipObject(double i_RotateAngle)
        {
            TipObject retTip = GetTip(i_RotateAngle, true);
            m_CurrentTipObj = retTip;
            return retTip;
        }

        /// <summary>
        /// Places DefinedLength along the machine's probe direction. The face value modulo 3 picks
        /// the component, and a quotient of 0 makes it negative. Example: a face value of 4 gives
        /// (0, +L, 0), and 2 gives (0, 0, -L); MeasurementFace.NEGATIVE leaves all zeros.
        /// </summary>
        public bool GetProbeDirectionOffset(ref double[] offset)
        {
            bool retVal = false;
            offset = new double[3];
            MeasurementFace probeOri = Core.MachineManager.ProbeDirection;
            if (probeOri != MeasurementFace.NEGATIVE)
            {
                int index = (int)probeOri % 3;
                double dir = (int)probeOri / 3 == 0 ? -1 : 1;
                offset[index] = dir * this.DefinedLength;
            }
            return retVal;
        }

        /// <summary>
        /// On a mill-turn machine, reads the wrist axis counter and returns, or builds, the tip for
        /// that angle; otherwise, or without a wrist axis, it returns the default tip.
        /// </summary>
        public TipObject GetCurrentOrientationTip()
        {
            MachineManager machine = Core.MachineManager;
            if (!machine.isMillTurn())
                return GetDefaultTip();

            double wristAngle = 0;
            MachineAxesEnum wxIndex = MachineAxesEnum.NONE;
            if (machine.GetWristAxis(ref wxIndex))
            {
                MachineAxes axes = new MachineAxes();
                machine.GetCounters(ref axes);
                axes.GetAxis((int)wxIndex, ref wristAngle);
                Console.WriteLine("wrist angle used to create tip is " + wristAngle);
                return GetSpecificOrientationTip(wristAngle);
            }
            return GetDefaultTip();
        }
        /// <summary>
        /// Machines that are not mill-turn ignore the angle and always get the default tip.
        /// </summary>
        public TipObject GetSpecificOrientationTip(double angle)
        {
            if (!Core.MachineManager.isMillTurn())
                return GetDefaultTip();

            return GetTip(angle, true);
        }

        /// <summary>
        /// Returns the current tip if one is set. Otherwise it caches the first tip that is
        /// calibrated and not NoneCal, or the last tip in the list when none qualifies. An empty
        /// list gets a new default TipObject, which is added and made current.
        /// </summary>
        public TipObject GetDefaultTip()
        {
            if (this.m_CurrentTipObj != null)
            {
                return m_CurrentTipObj;
            }
            if (Core.MachineManager.NumWrists <= 0 && m_TipObjects.Count > 0)
            {
                Console.WriteLine("something wrong!! You are using a wrist probe in a no wrist machine!!");
            }
            if (m_TipObjects.Count > 0)//can not use && isCalibrated , because no cal type is 0
            {
                TipObject retTip = m_TipObjects[0];
                for (int i = 0; i < m_TipObjects.Count; ++i)
                {
                    retTip = m_TipObjects[i];
                    if (retTip.IsCalibrated && retTip.TipCalType != CalType.NONE)
                        break;
                }
                m_CurrentTipObj = retTip;
            }
            else
            {
                m_CurrentTipObj = new TipObject(this);
                m_TipObjects.Add(m_CurrentTipObj);
            }


            return m_CurrentTipObj;
        }

	        /// <summary>
	        /// Prefers the ProbeRadCal tip with UseVectorComp, then the ArtifactCal one, and
	        /// returns null when neither exists; CreateVirtualTip reads its measured radius, and
	        /// fails on null.
	        /// </summary>
	        public TipObject GetCalibratedTip()
	        {
                TipObject retTip = null;
                retTip = GetSpecialTypeFullCalTip(CalType.ProbeRadCal);
                if( retTip == null )
                {
                    retTip = GetSpecialTypeFullCalTip(CalType.ArtifactCal);
                }
                return retTip;
	        }

            /// <summary>
            /// Exact-angle match among WristCal tips only.
            /// </summary>
            public TipObject GetWristTip(double wristAngle)
            {
                func anony = (TipObject tipObj) => { return tipObj.TipCalType == CalType.WristHead && tipObj.AngleLocation == wristAngle; };
                return FindTip(anony);
            }


            /// <summary>
            /// First tip of the given type that has UseVectorComp set.
            /// </summary>
            public TipObject GetSpecialTypeFullCalTip(CalType type)
            {
                func anony = (TipObject tipObj) => { return tipObj.TipCalType == type && tipObj.UseVectorComp; };
                return FindTip(anony);
            }
        #endregion DataInteraction
	    #region DataPersistence

        /// <summary>
        /// On mill-turn machines the tip is merged by angle and type. Otherwise it overwrites slot
        /// 0, which requires a non-empty list.
        /// </summary>
        public void AddOrReplace( TipObject tip )
        {
            MachineManager mm = Core.MachineManager;
            if( mm.isMillTurn() )
            {
                AddTipObject( tip,true );
                return; 
            }
            m_TipObjects[0] = tip;
        }

        /// <summary>
        /// Removes only the first NoneCal tip; the break avoids continuing an enumeration over a
        /// list that has just changed.
        /// </summary>
        public void ClearNoneTip()
        {
            foreach (TipObject currobj in this.m_TipObjects)
            {
                if (currobj.TipCalType == CalType.NONE)
                {
                    this.m_TipObjects.Remove(currobj);
                    break;
                }
            }
        }


        /// <summary>
        /// Merges tipObj by angle and type. A new stored tip is inserted at the ascending slot
        /// GetTip finds, and a matching tip is removed when replacement is wanted, with the new one
        /// appended at the end. Errors are logged and swallowed, leaving the list as it was at the
        /// point of failure.
        /// </summary>
        public void AddTipObject(TipObject tipObj , bool bReplaceExistingTip = true)
        {
            int index = -1;
            try
            {
                m_CurrentTipObj = GetTip(tipObj.AngleLocation, tipObj.TipCalType , ref index);
                if (m_CurrentTipObj == null)
                { 
                    if (!tipObj.isVirtualTip)
                    {
                        if (index >= 0)
                        {
                            this.m_TipObjects.Insert(index, tipObj);

                        }
                        else
                        {
                            this.m_TipObjects.Add(tipObj);
                        }
                    }
                    else 
                    {
                        // A virtual tip is only flagged here and never added to the list, though
                        // it still becomes the current tip.
                        CreateVirtualTip(ref tipObj);
                    }

                    m_CurrentTipObj = tipObj;
                }
                else
                {
                    // With replacement off, both tips stay in the list and m_CurrentTipObj keeps
                    // pointing at the older one.
                    if (bReplaceExistingTip)
                    {
                        this.m_TipObjects.Remove(m_CurrentTipObj);
                    }
                    this.m_TipObjects.Add(tipObj);
                }
            }
            catch (Exception e)
            {
                Bugout.WriteFile(DebugLevels.Error, "TipManager AddTipObject exception : " + e.Message);
                Console.WriteLine(e.Message);
                Utilities.LogFileOutput.Bugout.CreateException(e);
            }

        }

        /// <summary>
        /// Ascending order by AngleLocation, with null tips sorted before any real tip; List.Sort
        /// passes its first element as y.
        /// </summary>
        public static int CompareByWristAngle(TipObject y, TipObject x)
        {
            if (x == null)
            {
                if (y == null)
                    return 0;
                else
                    return 1;
            }
            else
            {
                if (y == null)
                    return -1;
                else
                    return (y.AngleLocation.CompareTo(x.AngleLocation));
            }
        }
        /// <summary>
        /// Picks two calibrated tips without UseVectorComp to interpolate or extrapolate from, and
        /// returns false when fewer than two such tips exist.
        /// Example with tips at 0, 90 and 180: angle 120 gives 90 and 180; angle -10 gives 0 and
        /// 90; angle 200 gives 180 and then 90, so tip1 is always the end nearest the angle.
        /// </summary>
        private bool GetBracketingTips(double wristAngle, ref TipObject tip1, ref TipObject tip2)
        {
            if (m_TipObjects.Count < 2)
            {
                return false;
            }
            List<TipObject> tips = new List<TipObject>();
            foreach (TipObject tipObj in m_TipObjects)
            {
                // Tips used for vector compensation and uncalibrated tips are left out of the
                // bracketing set.
                if (!tipObj.UseVectorComp && tipObj.IsCalibrated)
                {
                    tips.Add(tipObj);
                }
            }
            tips.Sort(CompareByWristAngle);
            int nUsedTipCount = tips.Count;
            if (nUsedTipCount < 2)
            {
                return false;
            }
            if (wristAngle <= tips[0].AngleLocation)
            {
                tip1 = tips[0];
                tip2 = tips[1];
                return true;
            }
            if (wristAngle > tips[nUsedTipCount - 1].AngleLocation)
            {
                tip1 = tips[nUsedTipCount - 1];
                tip2 = tips[nUsedTipCount - 2];
                return true;
            }
            // An angle equal to an inner tip's angle matches the lower pair first. Example: angle
            // 90 gives tip1 at 0 and tip2 at 90.
            for (int i = 1; i < tips.Count; ++i)
            {
                tip1 = tips[i - 1];
                tip2 = tips[i];
                double wristAngle1 = tip1.AngleLocation;
                double wristAngle2 = tip2.AngleLocation;
                if (wristAngle1 <= wristAngle && wristAngle <= wristAngle2)
                {
                    break;
                }
                
            }
            return true;
        }
        void CreateVirtualTip(ref TipObject NewTip)
        {
            NewTip.isVirtualTip = true;
        }
        /// <summary>
        /// Builds a tip for an unmeasured wrist angle. Errors are interpolated between bracketing
        /// tips, the nominal offset is tip1's rotated about the wrist axis, and the measured offset
        /// is rebuilt from the wrist rotate center, rotate radius and the tip at the first
        /// calibration position. It returns false when that reference tip, a bracketing pair or
        /// a GetCalibratedTip tip for the measured radius is absent.
        /// </summary>
        private bool CreateVirtualTip(double wristAngle, ref TipObject newTip)
        {
            bool retVal = true;
            TipObject tip1 = new TipObject(this);
            TipObject tip2 = new TipObject(this);
            if (!GetBracketingTips(wristAngle, ref tip1, ref tip2))
            {
                return false;
            }
            // When the angle equals tip1's, the stored tip itself is returned, not a copy.
            if (wristAngle == tip1.AngleLocation)
            {
                newTip = tip1;
            }
            else
            {
                newTip = new TipObject(this);
                // The virtual tip takes the newer of the two calibration times.
                if (tip1.CalibrationTime > tip2.CalibrationTime)
                {
                    newTip.CalibrationTime = tip1.CalibrationTime;
                }
                else
                {
                    newTip.CalibrationTime = tip2.CalibrationTime;
                }
                newTip.TipCalType = tip1.TipCalType;
                newTip.isVirtualTip = true;
                newTip.NumberOfMeasuredPoints = 0;
                newTip.AngleLocation = wristAngle;
                newTip.NominalLength = tip1.NominalLength;
                newTip.Radius_Nominal = tip1.Radius_Nominal;

                //measurement radius is independent of angle
                TipObject calibratedTip = GetCalibratedTip();
                if (calibratedTip == null)
                {
                    return false;
                }
                newTip.Radius_Measured = calibratedTip.Radius_Measured;
                // Axial, radial and tangential errors each come from LinearInerpolate over the two
                // bracketing angles and their values.
                newTip.Axial_Error = MathRoutines.NCMath.LinearInerpolate(wristAngle, tip1.AngleLocation, tip2.AngleLocation, tip1.Axial_Error, tip2.Axial_Error);
                newTip.Radial_Error = MathRoutines.NCMath.LinearInerpolate(wristAngle, tip1.AngleLocation, tip2.AngleLocation, tip1.Radial_Error, tip2.Radial_Error);
                newTip.Tangential_Error = MathRoutines.NCMath.LinearInerpolate(wristAngle, tip1.AngleLocation, tip2.AngleLocation, tip1.Tangential_Error, tip2.Tangential_Error);

                //new nominal
                double clockwise = this.isWristAxisClockWise ? -1 : 1;
                double angleDelta = wristAngle - tip1.AngleLocation;
                double[] newNominal = new double[3];

                //new tip nominal is just tip 1 (defined length and orientation) rotated about wrist axis
                CheckWristAxisVector();
                // Example: tip1 at 0 and a requested 45 rotate tip1's nominal offset by 45 about
                // m_wristaxisVector, or by -45 on a clockwise axis.
                MathRoutines.NCMath.RotateVector3D(tip1.Probe_Offset_Nominal, this.m_wristaxisVector, angleDelta * clockwise, ref newNominal);
                newTip.Probe_Offset_Nominal = newNominal;


                //now compute measured tip. The tip at 0 needs to be make a reference circle for computing tangential error very carefully
                double[] globals = new double[] { -WristAxisShift[0], -WristAxisShift[1], -WristAxisShift[2] };
                double theta = 0;

                double[] wristProbeVector = new double[3] { 0, 0, 1 };
                double[] toolRadialVector = new double[3] { 1, 0, 0 };
                double[] normalVector = new double[3];
                double[] wristToAxisVector = new double[3];
                double[] crossVector = new double[3];
                double[] tip1Measured = new double[3];
                double[] tip1Wrist = new double[3];
                double[] wristCenter = new double[3];

                // Settings give the artifact center and calibration positions; results give the
                // rotate vector, rotate center and rotate radius of the wrist.
                NCLiteCore.Schema.Wrist.CalibrationSettings settings = new NCLiteCore.Schema.Wrist.CalibrationSettings(this.wrist);
                NCLiteCore.Schema.Wrist.CalibrationResults results = new NCLiteCore.Schema.Wrist.CalibrationResults(this.wrist);
                results.RotateVector.CopyTo(normalVector, 0);

                settings.ArtifactCenter.CopyTo(wristCenter, 0);

                //point the wrist is pivoting around
                results.RotateCenter.CopyTo(tip1Wrist, 0);

                //should already be an artifact measurement at position 0


                theta = settings.Positions[0];

                TipObject tip_0 = GetWristTip(theta);

                // Returning here leaves newTip as the partly filled object; GetTip then replaces
                // it with a rotated tip.
                if (tip_0 == null)//If not found tip at angle 0. We should not create a virtual tip.
                {
                    retVal = false;
                    return retVal;
                }

                // rotated by the amount the tip is off and at the same distance on the wristplane to get point on a circle on the tip plane around wrist axis
                double newWristAngle = newTip.AngleLocation + newTip.Tangential_Error;
                double diffAngle = newWristAngle - tip_0.AngleLocation;

                MathRoutines.NCMath.vminus(3, tip_0.Probe_Offset_Measured, wristCenter, ref tip1Measured);
                // The vector from the reference tip's center-relative offset to the rotate center
                // sets the frame's x direction once it is flattened into the plane normal to the
                // rotate vector.
                MathRoutines.NCMath.vminus(3, tip1Wrist, tip1Measured, ref wristToAxisVector);

                //project onto normal to wrist axis ( so that probeVector is perpendicular to wristVector)
                MathRoutines.NCMath.VectorProjectPlane(normalVector, wristToAxisVector, ref wristToAxisVector);

                //normalize wristVector
                MathRoutines.NCMath.normalize(3, ref wristToAxisVector);

                //compute unit vector perpendicular to both unit normal and wristVector and use as 2nd axis to create a transform to put probe vector on wristToAxisVector circle
                MathRoutines.NCMath.cross(normalVector, wristToAxisVector, ref crossVector);
                MathRoutines.NCMath.normalize(3, ref crossVector);
                //normalize
                MathRoutines.NCMath.normalize(3, ref normalVector);
                MathRoutines.Transform wristTransform = new NCLiteCore.MathRoutines.Transform();

                //transform with xaxis on wristvector, y axis on crossvector, and zaxis on normalvector ( wrist axis)
                wristTransform.Set(tip1Wrist, wristToAxisVector, crossVector, normalVector);

                //now compute the positoin of the other tip measured position and store it in a tipobj
                double radius = results.RotateRadius;
                double[] upos = new double[3];

                //we're working in the tool space with the nominal point at ( radius-toollength)
                MathRoutines.NCMath.delta(upos, (radius), toolRadialVector, ref upos);//extend the tool from the rotation point

                MathRoutines.NCMath.delta(upos, newTip.Axial_Error, wristProbeVector, ref upos);//extend the tool for the axial error

                MathRoutines.NCMath.RotateVector3D(upos, wristProbeVector, diffAngle * clockwise, ref upos);//rotate the tool around the wrist axis

                upos.CopyTo(newNominal, 0);//this is the nominal position to be stored in the tipobject

                // The unit direction of the rotated point is the direction along which the radial
                // error is added.
                MathRoutines.NCMath.normalize(3, ref newNominal);

                MathRoutines.NCMath.delta(upos, newTip.Radial_Error, newNominal, ref upos);//move the tool the nominal offset + the radial error

                //transform the xyz point into its place on the tool space
                wristTransform.aaback(true, upos, ref upos);

                //disalign the point to get x,y,z in the original nominal direction
                MathRoutines.NCMath.vminus(3, upos, wristCenter, ref upos);
                newTip.Probe_Offset_Measured = upos;//store to the tipobj

            }
            newTip.isVirtualTip = true;
            return retVal;
        }

        /// <summary>
        /// On mill-turn machines, a wrist axis vector whose length is not exactly 1.0, including an
        /// unset zero vector, is replaced by the unit vector of the machine's wrist axis. Example:
        /// index 2 gives (0,0,1). An index outside 0 to 2 throws.
        /// </summary>
        private void CheckWristAxisVector()
        {
            MachineManager machine = Core.MachineManager;
            if (machine.isMillTurn() && MathRoutines.NCMath.Length(3, m_wristaxisVector) != 1.0)
            {
                int index = machine.GetWristAxisIndex();
                if (index < 0 || index > 2)
                {
                    throw new Exception("Couldn't determine Wrist rotation axis");
                }
                m_wristaxisVector[0] = m_wristaxisVector[1] = m_wristaxisVector[2] = 0;
                m_wristaxisVector[index] = 1;
            }
        }
        /// <summary>
        /// Builds a tip by rotating the first stored tip, whatever its angle or type, about the
        /// wrist axis; its errors and measured radius are copied unchanged. An empty list gives
        /// null.
        /// </summary>
        private void CreateRotatedTip(double wristAngle, ref TipObject newTip)
        {
            if (this.m_TipObjects.Count < 1)
            {
                newTip = null;
                return;
            }
            TipObject tip = this.m_TipObjects[0];
            double diffAngle = wristAngle - tip.AngleLocation;//compare to first tip

            MachineManager machine = Core.MachineManager;
            // A zero angle difference, or a machine that is not mill-turn, returns the stored
            // first tip itself, so changes to the result change that tip.
            if (diffAngle == 0 || !machine.isMillTurn())
            {
                newTip = tip;
                return;
            }

            CheckWristAxisVector();

            newTip = new TipObject(this);
            newTip.CalibrationTime = tip.CalibrationTime;
            newTip.TipCalType = tip.TipCalType;
            newTip.isVirtualTip = true;
            newTip.NumberOfMeasuredPoints = 0;
            newTip.AngleLocation = wristAngle;
            newTip.NominalLength = tip.NominalLength;
            newTip.Radius_Nominal = tip.Radius_Nominal;
            newTip.Radius_Measured = tip.Radius_Measured;

            //don't change any of the tip errors

            newTip.Axial_Error = tip.Axial_Error;
            newTip.Radial_Error = tip.Radial_Error;
            newTip.Tangential_Error = tip.Tangential_Error;

            //new nominal
            //index doesn't matter , rotational
            double clockwise = this.isWristAxisClockWise ? -1 : 1;

            double[] newNominal = new double[3];
            double[] nominalOffset = new double[3];

            //new tip nominal is just tip 1 (defined length and orientation) rotated about wrist axis
            if (tip.IsCalibrated)
            {
                tip.Probe_Offset_Nominal.CopyTo(nominalOffset, 0);
            }
            else
            {
                this.GetProbeDirectionOffset(ref nominalOffset);
            }
            MathRoutines.NCMath.RotateVector3D(nominalOffset, this.m_wristaxisVector, diffAngle * clockwise, ref newNominal);
            newTip.Probe_Offset_Nominal = newNominal;

            //probably don't use this case at all, but its the same as nominals. default/uncal probes would be at origin.
            if (tip.IsCalibrated)
            {
                tip.Probe_Offset_Measured.CopyTo(nominalOffset, 0);
            }
            else
            {
                this.GetProbeDirectionOffset(ref nominalOffset);
            }
            MathRoutines.NCMath.RotateVector3D(nominalOffset, this.m_wristaxisVector, diffAngle * clockwise, ref newNominal);
            newTip.Probe_Offset_Measured = newNominal;
        }


	    #endregion DataPersistence

        #region ProbeData

        public bool SaveKinematics(bool bSavetoFile)
        {
            return false;
        }

        /// <summary>
        /// Resizes the provider's tip slots to the current count and writes each tip into its slot
        /// in list order. With bSavetoFile, it also writes the probe file and a statistics file
        /// whose path ReportManager derives from the file name. It returns false only when no
        /// provider exists.
        /// </summary>
        public bool SaveTipsData(bool bSavetoFile)
        {
            bool retVal = false;
            if (m_dataProvider == null)
                return retVal;

            m_dataProvider.AllocateTipsData(m_TipObjects.Count);
            m_dataProvider.initDataAccessFrame();

            if (m_TipObjects.Count > 0)
            {
                for (int i = 0; i < m_TipObjects.Count; ++i)
                {
                    m_TipObjects[i].SaveTipData(ref m_dataProvider.tips[i]);
                }
            }

            retVal = true;
            if (bSavetoFile)
            {
                string strPathName = this._consFolderPath+m_strFileName;
                m_dataProvider.SaveData(strPathName);
                ReportManager report = Core.ReportManager;
                string statFile = report.get_StatCalibrationFilePath(m_strFileName);                
                m_dataProvider.SaveStatisticsData( statFile );
            }
            return retVal;
        }

        /// <summary>
        /// Replaces the tip list with one TipObject per provider slot; the last slot loaded becomes
        /// the current tip, and an empty provider leaves the current tip unchanged.
        /// </summary>
        public bool LoadTipsData()
        {

            bool retVal = false;
            if (m_dataProvider == null)
                return retVal;
            m_TipObjects = new List<TipObject>();
            for (int i = 0; i < m_dataProvider.tips.Length; ++i)
            {
                TipObject tipObj = new TipObject(this);
                tipObj.LoadTipData(ref m_dataProvider.tips[i]);
                m_TipObjects.Add(tipObj);
                m_CurrentTipObj = tipObj;
            }
            retVal = true;
            return retVal; 
        }

        /// <summary>
        /// Copies the probe definition fields into the provider, creating a default provider first
        /// if none exists; with bSavetoFile it writes the file at once.
        /// </summary>
        public bool SaveProbeData(bool bSavetoFile)
        {
            if (m_dataProvider == null)
            {
                m_dataProvider = new ProbeDataProvider();
                m_dataProvider.InitialDefault();
            }
            m_dataProvider.initDataAccessFrame();
            m_dataProvider.probeDef.Instruction = this.m_instructions;
            m_dataProvider.probeDef.NominalLength = this.m_definedLength;
            m_dataProvider.probeDef.NominalRadius = this.m_definedRadius;
            m_dataProvider.probeDef.Pocket = m_nPocketNumber;
            m_dataProvider.probeDef.ProbeModel = this.m_eProbeType;

            if (bSavetoFile)
            {
                string strPathName = this._consFolderPath + m_strFileName;
                m_dataProvider.SaveData(strPathName);

            }
            return true;
        }

        /// <summary>
        /// Copies the provider's probe definition into the manager's fields; it returns false and
        /// changes nothing when no provider is loaded.
        /// </summary>
        public bool LoadProbeData()
        {
            bool retVal = false;
            if (m_dataProvider == null)
                return retVal;

            m_instructions = m_dataProvider.probeDef.Instruction;
            m_definedLength = m_dataProvider.probeDef.NominalLength;
            m_definedRadius = m_dataProvider.probeDef.NominalRadius;
            m_nPocketNumber = m_dataProvider.probeDef.Pocket;
            m_eProbeType = m_dataProvider.probeDef.ProbeModel;
            retVal = true;

            return retVal;
        }

        /// <summary>
        /// The definition is copied without writing, and the tips are then written together with it
        /// in one file write. SaveProbeData must come first because it creates the provider that
        /// SaveTipsData needs. Exceptions are logged and give false.
        /// </summary>
        public bool SaveProbeFile()
        {
            bool retVal = false;
            try
            {
                SaveProbeData( false );
                SaveTipsData( true );
                retVal = true;                
            }
            catch (System.Exception e)
            {
                retVal = false;
                Utilities.LogFileOutput.Bugout.WriteException(e);
                Utilities.LogFileOutput.Bugout.CreateException(e);
            }
            return retVal;
        }

        #endregion       
    }
}

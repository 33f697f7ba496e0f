/*
 * Keeps one set of probing and calibration defaults in fields and mirrors them to one per-user XML
 * file. The file has a DefaultSettings root holding a Settings element (FileVersion,
 * ManualPointsMode, ActiveSpindle) and one ProbeSetting element per spindle, each with a probe
 * file name and a CalibrationSettings subtree that has one child per calibration kind. Every load
 * and save rereads the whole file through ReadDefaultRoot, edits the tree and rewrites it through
 * SaveXmlDocToFile, so no document is cached between calls. Callers set properties before a save
 * and read them after a load. Older files are rebuilt empty or, at version 5, restructured.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Collections;
using System.Xml;
using System.IO;

using Utilities;
using GlobalResource;
using LogFileOutput = Utilities.LogFileOutput;

namespace NCLiteCore
{
    /// <summary>
    /// Field values persist between calls on one instance. Every calibration kind overwrites the
    /// shared fields (Center, ABC, Diameter, WorkOffset, FeedRate, Prehit). Fields belonging to
    /// only one kind keep whatever an earlier load or assignment left in them.
    /// </summary>
    public class DefaultSetting
    {
        #region public function
        /// <summary>
        /// Persisted per spindle. SaveDefaultProbe writes it to the ProbeSetting of
        /// Core.GlobalManager.SaveSpindleType and LoadProbeFileInfo reads it back. In files before
        /// version 6 it sits on Settings instead.
        /// </summary>
        public string LastUsedProbeFileName
          {
              get { return m_lastProbefileName; }
              set { m_lastProbefileName = value; }
          }

        /// <summary>
        /// Stored as the ManualPointsMode attribute of Settings, independent of spindle, and
        /// written only by SaveDefaultProbe.
        /// </summary>
        public Boolean LastManualPointsMode
        {
            get { return m_ManualPointsMode; }
            set { m_ManualPointsMode = value; }
        }

        public double PrehitDistance
        {
            get { return m_prehitDistance; }
            set { m_prehitDistance = value; }
        }

        public double FeedRate
        {
            get { return m_feedRate; }
            set { m_feedRate = value; }
        }

        /// <summary>
        /// The getter hands out the internal three-element array, so changes made through it alter
        /// the settings directly. The setter copies into that array instead of replacing it. A
        /// shorter source leaves the trailing elements as they were, and a longer one makes CopyTo
        /// throw.
        /// </summary>
        public double[] ArtifactCenter
        {
            get { return m_centerLocation; }
            set { value.CopyTo(m_centerLocation, 0); }
        }

        /// <summary>
        /// Same copy-in behaviour as ArtifactCenter. It is read back for Probe and Tool only from
        /// files above version 4, and for the other kinds from files above version 2.
        /// </summary>
        public double[] ABCAngles
        {
            get { return m_abcAngles; }
            set { value.CopyTo(m_abcAngles, 0); }
        }

        public double ArtifactDiameter
        {
            get { return m_diam; }
            set { m_diam = value; }
        }

        public string WorkOffsetName
        {
            get { return m_wkoName; }
            set { m_wkoName = value; }
        }

        /// <summary>
        /// Holds the (MachineAxesEnum)(-1) sentinel until set. The wrist angle load and save use it
        /// to pick a per-axis child element, and a RotaryAxis load overwrites it from the file.
        /// </summary>
        public MachineAxesEnum AxisID
        {
            get { return m_axId; }
            set { m_axId = value; }
        }

        /// <summary>
        /// Same copy-in behaviour as ArtifactCenter; persisted for WristAngle and RotaryAxis only.
        /// </summary>
        public double[] ArtifactVector
        {
            get { return m_artifactVector; }
            set { value.CopyTo(m_artifactVector, 0); }
        }

        /// <summary>
        /// Saved under RotaryAxisAngle in the WristAngle section and under RotaryTableAngle in the
        /// RotaryAxis section, so the two kinds share this field but not the element name.
        /// </summary>
        public double TableAngle
        {
            get { return m_tableAngle; }
            set { m_tableAngle = value; }
        }

        public double SafeHeight
        {
            get { return m_safeHeight; }
            set { m_safeHeight = value; }
        }

        /// <summary>
        /// The getter exposes the live list. The setter clears it and copies each element of the
        /// given list, so later edits to the caller's list don't reach these settings.
        /// </summary>
        public List<double> AngleList
        {
            get { return m_angleList; }
            set
            {
                m_angleList.Clear();
                if (true == (value.Count > 0))
                {
                    IEnumerator Iter = value.GetEnumerator();
                    while (Iter.MoveNext())
                    {
                        // The non-generic enumerator yields boxed objects, so each item is unboxed
                        // back to double.
                        double angle = (double)(Iter.Current);
                        m_angleList.Add(angle);
                    }
                }
            }
        }

        /// <summary>
        /// Written as NumberOfPointsPerAngle for both WristAngle and RotaryAxis, through the double
        /// overload.
        /// </summary>
        public int NumberOfPointsPerSphere
        {
            get { return m_numPointsPerSphere; }
            set { m_numPointsPerSphere = value; }
        }

        /// <summary>
        /// UpperAngle, LowerAngle, NumberOfPositions, StartAngle, EndAngle, CalTableCenter and
        /// CalTableVector are persisted only in the WristAngle section.
        /// </summary>
        public double UpperAngle
        {
            get { return m_upperAngle; }
            set { m_upperAngle = value; }
        }

        public double LowerAngle
        {
            get { return m_lowerAngle; }
            set { m_lowerAngle = value; }
        }

        public int NumberOfPositions
        {
            get { return m_numberOfPositions; }
            set { m_numberOfPositions = value; }
        }
        public double StartAngle
        {
            get { return m_startAngle; }
            set { m_startAngle = value; }
        }
        public double EndAngle
        {
            get { return m_endAngle; }
            set { m_endAngle = value; }
        }

        /// <summary>
        /// Same copy-in behaviour as ArtifactCenter; stored as TableCenter.
        /// </summary>
        public double[] CalTableCenter
        {
            get { return m_calTableCenter; }
            set { value.CopyTo(m_calTableCenter, 0); }
        }

        public double[] CalTableVector
        {
            get { return m_calTableVector; }
            set { value.CopyTo(m_calTableVector, 0); }
        }
        /// <summary>
        /// Stored as CalibratedTime in the WristAngle section only.
        /// </summary>
        public DateTime CalibratedTime
        {
            get { return m_calTime; }
            set { m_calTime = value; }
        }
        #endregion

        #region private member variable
        /// <summary>
        /// Fixed when the instance is created. Every read, write and delete here uses this one
        /// path, and a newly built root records it as its Name attribute.
        /// </summary>
        string m_fileFullName = Utilities.NCGUtility.LocalUserPath + ConstantDef.PCD_DEFAULT_SETTING_FILE_NAME;
        /// <summary>
        /// Version written into rebuilt files. Loads accept older versions with smaller field sets.
        /// Saves rebuild any file below this number, except that SaveDefaultSpindle restructures a
        /// version 5 file in place.
        /// </summary>
        int m_fileVersion = 6;

        String m_lastProbefileName = "";        /// The last used probe file name.
        Boolean m_ManualPointsMode = false;     /// Last used state of the Manual Points Mode parameter.

        double[] m_centerLocation = new double[3];
        double[] m_abcAngles = new double[3];
        String m_wkoName = String.Empty;
        /// <summary>
        /// The cast -1 serves as the "no axis chosen" value that LoadCalDefault and SaveCalDefault
        /// compare against.
        /// </summary>
        MachineAxesEnum m_axId = (MachineAxesEnum)(-1);
        double m_diam;
        double m_feedRate;
        double m_prehitDistance;
        double[] m_artifactVector = new double[3];
        double m_tableAngle;
        double m_safeHeight;
        List<double> m_angleList = new List<double>();
        int m_numPointsPerSphere;
        double m_upperAngle;
        double m_lowerAngle;
        int m_numberOfPositions = 1;
        double m_startAngle;
        double m_endAngle;
        double[] m_calTableCenter = new double[3];
        double[] m_calTableVector = new double[3];
        DateTime m_calTime = GlobalConstParameters.DateTime_InitCalibration;
        #endregion

        public DefaultSetting()
        {
        }

        #region private function
        /// <summary>
        /// FileMode.Create truncates an existing file, so each save replaces the whole file with
        /// the in-memory tree. FileShare.ReadWrite lets other handles open the file while it is
        /// written.
        /// </summary>
        private void SaveXmlDocToFile(XmlDocument xmlDoc)
        {
            using (FileStream XmlStream = new FileStream(m_fileFullName, FileMode.Create,
                                                         FileAccess.Write, FileShare.ReadWrite))
            {
                xmlDoc.Save(XmlStream);
            }
        }
        /// <summary>
        /// Builds an empty version-6 tree: declaration, comment, a DefaultSettings root carrying
        /// the file path as Name, and a Settings child with FileVersion. It has no ProbeSetting or
        /// CalibrationSettings, so a spindle lookup finds nothing until SaveDefaultProbe or
        /// SaveDefaultSpindle appends one. Always returns true.
        /// </summary>
        private bool CreateDefaultRoot(out XmlDocument xmlDoc, out XmlElement rootElem)
        {
            xmlDoc = new XmlDocument();
            xmlDoc.PreserveWhitespace = true;
            XmlDeclaration newDec = xmlDoc.CreateXmlDeclaration("1.0", System.Text.Encoding.Unicode.EncodingName, "yes");
            xmlDoc.AppendChild(newDec);
            XmlComment newComm = xmlDoc.CreateComment("NC Gage Default Data.");
            xmlDoc.AppendChild(newComm);
            rootElem = xmlDoc.CreateElement("DefaultSettings");
            XMLUtilities.AddAttribute(xmlDoc, rootElem, "Name", m_fileFullName, true);
            xmlDoc.AppendChild(rootElem);
            XmlElement subElem = XMLUtilities.CreateElement(xmlDoc, rootElem, "Settings");
            XMLUtilities.AddAttribute(xmlDoc, subElem, "FileVersion", m_fileVersion, true);
            return true;
        }

        /// <summary>
        /// Opens and parses the file and reports its FileVersion. Returns false when the file is
        /// missing or has no DefaultSettings root. Any exception while reading, including malformed
        /// XML, is logged and the file is deleted. The next save then starts from a fresh root, and
        /// later loads report false.
        /// </summary>
        public bool ReadDefaultRoot(out XmlDocument xmlDoc, out XmlElement rootElem, out int verNumber)
        {
            xmlDoc = null;
            rootElem = null;
            verNumber = 0;
            try
            {
                if (false == File.Exists(m_fileFullName))
                {
                    return false;   // if file doesn't exist.
                }
                using (FileStream fileStream = new FileStream(m_fileFullName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
                {
                    xmlDoc = new XmlDocument();
                    xmlDoc.Load(fileStream);
                    fileStream.Close();
                }

                rootElem = xmlDoc.GetRootElement("DefaultSettings");

                XmlElement subElem = xmlDoc.GetElement(rootElem, "Settings");
                XMLUtilities.GetAttribute(xmlDoc, subElem, "FileVersion", out verNumber);

                return rootElem != null;
            }
            catch (Exception ex)
            {
                LogFileOutput.Bugout.CreateException(ex);

                File.Delete(m_fileFullName);
                return false;
            }
        }

        /// <summary>
        /// Fills the fields for one calibration kind from the file, which must be readable and at
        /// least version 2. Returns false when the section or the kind's element is missing, or on
        /// any exception. Fields read before a failure keep their new values. With CalType.None it
        /// only checks the file and returns true.
        /// </summary>
        public bool LoadCalDefault(CalType type)
        {
            try
            {
                bool ret = false;
                // The using scope is disposed on every return inside it, including the early ones.
                using (new InvariantCultureContext())
                {
                    XmlDocument xmlDoc;
                    XmlElement rootElem;
                    int verNumber;
                    ret = ReadDefaultRoot(out xmlDoc, out rootElem, out verNumber);
                    if (false == ret || verNumber < 2)
                        return false;


                    if (type != CalType.NONE)
                    {
                        XmlElement calSet = null;
                        XmlElement calElem;
                        // CalibrationSettings is taken from the current spindle's ProbeSetting
                        // when one matches. Otherwise it is taken from directly under the root,
                        // which is the version 5 layout that SaveDefaultSpindle moves away from.
                        if (ReadDefaultProbe(Core.GlobalManager.SaveSpindleType, xmlDoc, out calElem))
                            calSet = xmlDoc.GetElement(calElem, "CalibrationSettings");
                        else
                            calSet = xmlDoc.GetElement(rootElem, "CalibrationSettings");
                        if (calSet == null)
                            return false;

                        XmlElement calData = xmlDoc.GetElement(calSet, type.ToString());
                        if (calData != null)
                        {
                            #region Get Elements
                            switch (type)
                            {
                                case CalType.Probe:
                                case CalType.Tool:
                                    xmlDoc.GetElementValue(calData, "Center", "Value", ref m_centerLocation);
                                    // Probe and tool ABC angles are read only from files above
                                    // version 4; older files leave m_abcAngles unchanged.
                                    if (verNumber > 4)
                                        xmlDoc.GetElementValue(calData, "ABC", "Value", ref m_abcAngles);
                                    xmlDoc.GetElementValue(calData, "Diameter", "Value", out m_diam);
                                    xmlDoc.GetElementValue(calData, "WorkOffset", "Value", out m_wkoName);
                                    xmlDoc.GetElementValue(calData, "FeedRate", "Value", out m_feedRate);
                                    xmlDoc.GetElementValue(calData, "Prehit", "Value", out m_prehitDistance);
                                    break;
                                case CalType.WristAngle:
                                    // With an axis chosen, the wrist data sits in a child of
                                    // WristAngle named after that axis, and a missing child fails
                                    // the load. With the sentinel, values are read straight from
                                    // the WristAngle element.
                                    if (m_axId != (MachineAxesEnum)(-1))
                                    {
                                        calData = xmlDoc.GetElement(calData, m_axId.ToString());
                                        if (calData == null)
                                            return false;
                                    }
                                    xmlDoc.GetElementValue(calData, "CalibratedTime", "Value", ref m_calTime);
                                    xmlDoc.GetElementValue(calData, "Center", "Value", ref m_centerLocation);
                                    // WorkOffset is read only from files above version 4, and ABC
                                    // only from files above version 2.
                                    if (verNumber > 4)
                                        xmlDoc.GetElementValue(calData, "WorkOffset", "Value", out m_wkoName);
                                    if (verNumber > 2)
                                        xmlDoc.GetElementValue(calData, "ABC", "Value", ref m_abcAngles);
                                    xmlDoc.GetElementValue(calData, "Diameter", "Value", out m_diam);
                                    xmlDoc.GetElementValue(calData, "FeedRate", "Value", out m_feedRate);
                                    xmlDoc.GetElementValue(calData, "Prehit", "Value", out m_prehitDistance);
                                    xmlDoc.GetElementValue(calData, "ArtifactVector", "Value", ref m_artifactVector);
                                    xmlDoc.GetElementValue(calData, "RotaryAxisAngle", "Value", out m_tableAngle);
                                    xmlDoc.GetElementValue(calData, "NumberOfPointsPerAngle", "Value", out m_numPointsPerSphere);
                                    xmlDoc.GetElementValue(calData, "UpperAngle", "Value", out m_upperAngle);
                                    xmlDoc.GetElementValue(calData, "LowerAngle", "Value", out m_lowerAngle);
                                    xmlDoc.GetElementValue(calData, "SafeHeight", "Value", out m_safeHeight);
                                    xmlDoc.GetElementValue(calData, "NumberOfPositions", "Value", out m_numberOfPositions);
                                    xmlDoc.GetElementValue(calData, "StartAngle", "Value", out m_startAngle);
                                    xmlDoc.GetElementValue(calData, "EndAngle", "Value", out m_endAngle);
                                    xmlDoc.GetElementValue(calData, "TableCenter", "Value", ref m_calTableCenter);
                                    xmlDoc.GetElementValue(calData, "TableVector", "Value", ref m_calTableVector);
                                    break;
                                case CalType.RotaryTable:
                                    String str;
                                    xmlDoc.GetElementValue(calData, "AxisID", "Value", out str);
                                    // The axis name is parsed first and replaces m_axId, which
                                    // changes the child a later WristAngle load or save uses. A
                                    // missing or unknown name throws before any other field of
                                    // this kind is touched, and the load returns false.
                                    m_axId = (MachineAxesEnum)Enum.Parse(typeof(MachineAxesEnum), str);
                                    xmlDoc.GetElementValue(calData, "Center", "Value", ref m_centerLocation);
                                    if (verNumber > 4)
                                        xmlDoc.GetElementValue(calData, "WorkOffset", "Value", out m_wkoName);
                                    if (verNumber > 2)
                                        xmlDoc.GetElementValue(calData, "ABC", "Value", ref m_abcAngles);
                                    xmlDoc.GetElementValue(calData, "Diameter", "Value", out m_diam);
                                    xmlDoc.GetElementValue(calData, "FeedRate", "Value", out m_feedRate);
                                    xmlDoc.GetElementValue(calData, "Prehit", "Value", out m_prehitDistance);
                                    xmlDoc.GetElementValue(calData, "ArtifactVector", "Value", ref m_artifactVector);
                                    xmlDoc.GetElementValue(calData, "RotaryTableAngle", "Value", out m_tableAngle);
                                    xmlDoc.GetElementValue(calData, "SafeHeight", "Value", out m_safeHeight);
                                    int countTemp = 0;
                                    // The stored count tells the list reader how many angles to
                                    // take. SaveCalDefault writes it from m_angleList.Count.
                                    xmlDoc.GetElementValue(calData, "WristAngleCount", "Value", out countTemp);
                                    xmlDoc.GetElementValue(calData, "WristAngleList", "Value", ref m_angleList, countTemp);
                                    xmlDoc.GetElementValue(calData, "NumberOfPointsPerAngle", "Value", out m_numPointsPerSphere);
                                    break;
                            }
                            #endregion
                        }
                        else
                            return false;
                    }
                }
                // Reaching here means the file was read and any requested kind was found, so ret
                // is true.
                return ret;
            }
            catch (Exception ex)
            {
                LogFileOutput.Bugout.WriteFile(LogFileOutput.DebugLevels.Debug, "--DefaultSettings.cs >> LoadCalDefault() --");
                LogFileOutput.Bugout.WriteException(ex);
                LogFileOutput.Bugout.CreateException(ex);
                return false;
            }
        }

        /// <summary>
        /// Writes one calibration kind into the CalibrationSettings of the ProbeSetting for
        /// Core.GlobalManager.SaveSpindleType, then rewrites the file. A missing or pre-version-6
        /// file is first replaced by an empty root, discarding its content. With no matching
        /// ProbeSetting it returns without saving, so SaveDefaultProbe or SaveDefaultSpindle must
        /// have created one first. With CalType.None the file is saved as read or rebuilt.
        /// Exceptions are logged, not rethrown.
        /// </summary>
        public void SaveCalDefault(CalType type)
        {
            try
            {
                using (new InvariantCultureContext())
                {
                    XmlDocument xmlDoc;
                    XmlElement rootElem;
                    int verNumber;
                    if (false == ReadDefaultRoot(out xmlDoc, out rootElem, out verNumber) || verNumber < m_fileVersion)
                    {
                        CreateDefaultRoot(out xmlDoc, out rootElem);
                    }


                    if (type != CalType.NONE)
                    {
                        XmlElement calElem;
                        if (!ReadDefaultProbe(Core.GlobalManager.SaveSpindleType, xmlDoc, out calElem))
                            return;
                        XmlElement calSet = xmlDoc.GetElement(calElem, "CalibrationSettings", true);
                        XmlElement calData = xmlDoc.GetElement(calSet, type.ToString(), true);

                        #region Save Elements
                        // Each kind writes its full field set regardless of the version the values
                        // were loaded from, since the file is version 6 by this point.
                        switch (type)
                        {
                            case CalType.Probe:
                            case CalType.Tool:
                                xmlDoc.ReplaceElementAttribute(calData, "Center", "Value", m_centerLocation, 3);
                                xmlDoc.ReplaceElementAttribute(calData, "ABC", "Value", m_abcAngles, 3);
                                xmlDoc.ReplaceElementAttribute(calData, "Diameter", "Value", m_diam);
                                xmlDoc.ReplaceElementAttribute(calData, "WorkOffset", "Value", m_wkoName);
                                xmlDoc.ReplaceElementAttribute(calData, "FeedRate", "Value", m_feedRate);
                                xmlDoc.ReplaceElementAttribute(calData, "Prehit", "Value", m_prehitDistance);
                                break;
                            case CalType.WristAngle:
                                // Without a chosen axis no wrist data is written, but the file is
                                // still saved below.
                                if (m_axId == (MachineAxesEnum)(-1))
                                    break;
                                calData = xmlDoc.GetElement(calData, m_axId.ToString(), true);
                                xmlDoc.ReplaceElementAttribute(calData, "CalibratedTime", "Value", m_calTime);
                                xmlDoc.ReplaceElementAttribute(calData, "Center", "Value", m_centerLocation, 3);
                                xmlDoc.ReplaceElementAttribute(calData, "ABC", "Value", m_abcAngles, 3);
                                xmlDoc.ReplaceElementAttribute(calData, "Diameter", "Value", m_diam);
                                xmlDoc.ReplaceElementAttribute(calData, "WorkOffset", "Value", m_wkoName);
                                xmlDoc.ReplaceElementAttribute(calData, "FeedRate", "Value", m_feedRate);
                                xmlDoc.ReplaceElementAttribute(calData, "Prehit", "Value", m_prehitDistance);
                                xmlDoc.ReplaceElementAttribute(calData, "ArtifactVector", "Value", m_artifactVector, 3);
                                xmlDoc.ReplaceElementAttribute(calData, "RotaryAxisAngle", "Value", m_tableAngle);
                                xmlDoc.ReplaceElementAttribute(calData, "SafeHeight", "Value", m_safeHeight);
                                // Integer counts go through the double overload; LoadCalDefault
                                // reads them back into int fields.
                                xmlDoc.ReplaceElementAttribute(calData, "NumberOfPointsPerAngle", "Value", (double)m_numPointsPerSphere);
                                xmlDoc.ReplaceElementAttribute(calData, "UpperAngle", "Value", m_upperAngle);
                                xmlDoc.ReplaceElementAttribute(calData, "LowerAngle", "Value", m_lowerAngle);
                                xmlDoc.ReplaceElementAttribute(calData, "NumberOfPositions", "Value", (double)m_numberOfPositions);
                                xmlDoc.ReplaceElementAttribute(calData, "StartAngle", "Value", m_startAngle);
                                xmlDoc.ReplaceElementAttribute(calData, "EndAngle", "Value", m_endAngle);
                                xmlDoc.ReplaceElementAttribute(calData, "TableCenter", "Value", m_calTableCenter, 3);
                                xmlDoc.ReplaceElementAttribute(calData, "TableVector", "Value", m_calTableVector, 3);
                                break;
                            case CalType.RotaryTable:
                                // The axis is stored by enum name, matching the Enum.Parse in
                                // LoadCalDefault.
                                xmlDoc.ReplaceElementAttribute(calData, "AxisID", "Value", m_axId.ToString());
                                xmlDoc.ReplaceElementAttribute(calData, "Center", "Value", m_centerLocation, 3);
                                xmlDoc.ReplaceElementAttribute(calData, "WorkOffset", "Value", m_wkoName);
                                xmlDoc.ReplaceElementAttribute(calData, "ABC", "Value", m_abcAngles, 3);
                                xmlDoc.ReplaceElementAttribute(calData, "Diameter", "Value", m_diam);
                                xmlDoc.ReplaceElementAttribute(calData, "FeedRate", "Value", m_feedRate);
                                xmlDoc.ReplaceElementAttribute(calData, "Prehit", "Value", m_prehitDistance);
                                xmlDoc.ReplaceElementAttribute(calData, "ArtifactVector", "Value", m_artifactVector, 3);
                                xmlDoc.ReplaceElementAttribute(calData, "RotaryTableAngle", "Value", m_tableAngle);
                                xmlDoc.ReplaceElementAttribute(calData, "SafeHeight", "Value", m_safeHeight);
                                xmlDoc.ReplaceElementAttribute(calData, "WristAngleCount", "Value", (double)m_angleList.Count);
                                xmlDoc.ReplaceElementAttribute(calData, "WristAngleList", "Value", m_angleList);
                                xmlDoc.ReplaceElementAttribute(calData, "NumberOfPointsPerAngle", "Value", (double)m_numPointsPerSphere);
                                break;
                        }
                        #endregion
                    }
                    SaveXmlDocToFile(xmlDoc);
                }
            }
            catch (Exception ex)
            {
                LogFileOutput.Bugout.WriteFile(LogFileOutput.DebugLevels.Debug, "--DefaultSettings.cs >> SaveCalDefault() --");
                LogFileOutput.Bugout.WriteException(ex);
                LogFileOutput.Bugout.CreateException(ex);
            }
        }

        /// <summary>
        /// Returns the first ProbeSetting anywhere in the document whose Spindle attribute names
        /// spindleType. A blank Spindle counts as Mill, except for the INSP OEM. There a blank
        /// element is skipped when several ProbeSetting elements exist, and returned for any
        /// requested spindle when it is the only one. For example, with INSP and a single
        /// ProbeSetting lacking Spindle, a request for TableProbe returns it. An unparsable Spindle
        /// name throws out to the caller.
        /// </summary>
        private bool ReadDefaultProbe(eSpindleType spindleType, XmlDocument xmlDoc, out XmlElement spindleElement)
        {
            spindleElement = null;
            XmlNodeList nodeList = xmlDoc.GetElementsByTagName("ProbeSetting");
            foreach (XmlNode node in nodeList)
            {
                XmlElement elem = (XmlElement)node;
                if (elem != null)
                {
                    String bindSpindle;
                    XMLUtilities.GetAttribute(xmlDoc, elem, "Spindle", out bindSpindle);
                    eSpindleType extractSpindle;
                    if (NCGUtility.OEM == eOEMType.INSP)
                    {
                        // processing for backward compatibility
                        if (true == string.IsNullOrEmpty(bindSpindle))
                        {                          
                            if (nodeList.Count > 1)
                                continue; // nodeList.Count > 1 跟 我們的 default setting 可以 support 多種 spindle type.
                            else if (nodeList.Count == 1)
                            {
                                // (相容問題) 在這個資料檔中，若只有一個 spindle probe data, 則使用此data.
                                spindleElement = elem;
                                return true;
                            }
                        }

                        // Reached for INSP only with a non-blank Spindle, since a blank one either
                        // continues or returns above.
                        extractSpindle = (eSpindleType)Enum.Parse(typeof(eSpindleType), bindSpindle);
                    }
                    else
                        extractSpindle = string.IsNullOrEmpty(bindSpindle) ? eSpindleType.Mill :
                                                                             (eSpindleType)Enum.Parse(typeof(eSpindleType), bindSpindle);
                    if (extractSpindle == spindleType)
                    {
                        spindleElement = elem;
                        return true;
                    }
                }
            }
            return false;
        }
        /// <summary>
        /// Records ManualPointsMode on Settings and the last probe file name on the current
        /// spindle's ProbeSetting. When none matches, it appends a new ProbeSetting at the end of
        /// the root. A missing or pre-version-6 file is rebuilt first, so its calibration data is
        /// dropped. Exceptions are logged, not rethrown.
        /// </summary>
        public void SaveDefaultProbe()
        {
            try
            {
                using (new InvariantCultureContext())
                {
                    XmlDocument xmlDoc;
                    XmlElement rootElem;
                    int verNumber;
                    if (false == ReadDefaultRoot(out xmlDoc, out rootElem, out verNumber) || verNumber < m_fileVersion)
                    {
                        CreateDefaultRoot(out xmlDoc, out rootElem);
                    }

                    XmlElement xmlMain = xmlDoc.GetElement(rootElem, "Settings", true);
                    if (null != xmlMain)
                        XMLUtilities.ReplaceAttribute(xmlDoc, xmlMain, "ManualPointsMode", m_ManualPointsMode);

                    eSpindleType type = Core.GlobalManager.SaveSpindleType;
                    XmlElement probeElem;
                    if (ReadDefaultProbe(type, xmlDoc, out probeElem))
                    {
                        // Rewriting Spindle for INSP gives an explicit name to a blank element
                        // that was matched through the single-element rule in ReadDefaultProbe.
                        if (eOEMType.INSP == NCGUtility.OEM)
                            XMLUtilities.ReplaceAttribute(xmlDoc, probeElem, "Spindle", type.ToString());
                        XMLUtilities.ReplaceAttribute(xmlDoc, probeElem, "ProbeFileName", m_lastProbefileName);
                    }
                    else
                    {
                        XmlElement newProbeElem = xmlDoc.CreateElement("ProbeSetting");
                        rootElem.AppendChild(newProbeElem);
                        XMLUtilities.AddAttribute(xmlDoc, newProbeElem, "Spindle", type.ToString(), true);
                        XMLUtilities.AddAttribute(xmlDoc, newProbeElem, "ProbeFileName", m_lastProbefileName, true);
                    }
                    SaveXmlDocToFile(xmlDoc);
                }
            }
            catch (Exception ex)
            {
                LogFileOutput.Bugout.WriteFile(LogFileOutput.DebugLevels.Debug, "--DefaultSettings.cs >> SaveDefaultProbe() --");
                LogFileOutput.Bugout.WriteException(ex);
                LogFileOutput.Bugout.CreateException(ex);
            }
        }
        /// <summary>
        /// Stores activeSpindle as the ActiveSpindle attribute of Settings and brings the file to
        /// version 6. Files below version 6 other than version 5 are rebuilt empty. A version 5
        /// file is restructured: its probe file name moves from Settings into a new ProbeSetting
        /// for Core.GlobalManager.SaveSpindleType, and its root-level CalibrationSettings moves
        /// under that element. Exceptions are not caught here.
        /// </summary>
        public void SaveDefaultSpindle(eSpindleType activeSpindle)
        {
            using (new InvariantCultureContext())
            {
                XmlDocument xmlDoc;
                XmlElement rootElem;
                int verNumber;
                Boolean validData = ReadDefaultRoot(out xmlDoc, out rootElem, out verNumber);
                eSpindleType spindleType = Core.GlobalManager.SaveSpindleType;
                if (!validData || (verNumber < m_fileVersion && verNumber != 5))
                {
                    CreateDefaultRoot(out xmlDoc, out rootElem);
                }
                else if (validData && verNumber == 5 && verNumber < m_fileVersion)
                {
                    // The probe file name written below comes from m_lastProbefileName, not from
                    // the attribute being removed. LoadProbeFileInfo must therefore have read it
                    // from this version 5 file beforehand, or the name is lost.
                    Console.WriteLine(m_lastProbefileName);
                    // Split probe information from settings 
                    foreach (XmlNode n in xmlDoc.GetElementsByTagName("Settings"))
                    {
                        n.Attributes.RemoveNamedItem("ProbeFileName");
                    }
                    XmlElement xmlMain = xmlDoc.GetElement(rootElem, "Settings", true);
                    if (null != xmlMain)
                        XMLUtilities.ReplaceAttribute(xmlDoc, xmlMain, "FileVersion", m_fileVersion);

                    XmlNode settingsNode = xmlDoc.SelectSingleNode("DefaultSettings/Settings");
                    XmlElement newProbeElem = xmlDoc.CreateElement("ProbeSetting");
                    // Inserting right after Settings keeps Settings first and the new ProbeSetting
                    // ahead of the other root children.
                    xmlDoc.DocumentElement.InsertAfter(newProbeElem, settingsNode);
                    XMLUtilities.AddAttribute(xmlDoc, newProbeElem, "Spindle", spindleType.ToString(), true);
                    XMLUtilities.AddAttribute(xmlDoc, newProbeElem, "ProbeFileName", m_lastProbefileName, true);

                    // The deep import gives a copy of the calibration subtree for the new parent.
                    // The original is then removed from the root, so only the spindle-level copy
                    // remains, which is where LoadCalDefault and SaveCalDefault look first.
                    XmlNode oldcalibration = xmlDoc.ImportNode(xmlDoc.SelectSingleNode("DefaultSettings/CalibrationSettings"), true);
                    newProbeElem.AppendChild(oldcalibration);
                    XmlElement docElem = xmlDoc.DocumentElement;
                    XmlNode oldnode = xmlDoc.SelectSingleNode("DefaultSettings/CalibrationSettings");
                    docElem.RemoveChild(oldnode);
                }

                // Only the first ProbeSetting under the root is taken here.
                XmlElement probeElem = xmlDoc.GetElement(rootElem, "ProbeSetting", true);
                if (probeElem != null)
                {
                    // INSP keeps one ProbeSetting per spindle, keyed by SaveSpindleType, and adds
                    // one with an empty file name for a spindle not yet listed. Other OEMs keep
                    // one element whose Spindle is overwritten with activeSpindle, the value
                    // LoadProbeFileInfo later reads back for them.
                    if (eOEMType.INSP == NCGUtility.OEM)
                    {
                        XmlElement elem;
                        if (ReadDefaultProbe(spindleType, xmlDoc, out elem))
                        {
                            XMLUtilities.ReplaceAttribute(xmlDoc, elem, "Spindle", spindleType.ToString());
                            XMLUtilities.ReplaceAttribute(xmlDoc, elem, "ProbeFileName", m_lastProbefileName);
                        }
                        else
                        {
                            XmlElement newProbeElem = xmlDoc.CreateElement("ProbeSetting");
                            rootElem.AppendChild(newProbeElem);
                            XMLUtilities.AddAttribute(xmlDoc, newProbeElem, "Spindle", spindleType.ToString(), true);
                            XMLUtilities.AddAttribute(xmlDoc, newProbeElem, "ProbeFileName", string.Empty, true);
                        }
                    }
                    else
                        XMLUtilities.ReplaceAttribute(xmlDoc, probeElem, "Spindle", activeSpindle.ToString());
                }

                // The variable is reused for Settings; ActiveSpindle here is the value
                // LoadDefaultSpindle returns.
                probeElem = xmlDoc.GetElement(rootElem, "Settings", true);
                if (probeElem != null)
                    XMLUtilities.ReplaceAttribute(xmlDoc, probeElem, "ActiveSpindle", activeSpindle.ToString());
                SaveXmlDocToFile(xmlDoc);
            }
        }
        /// <summary>
        /// Loads ManualPointsMode and the probe file name. From version 6 the name comes from the
        /// ProbeSetting of a chosen spindle. If none matches, the name is cleared and false is
        /// returned. Files up to version 5 keep the name on Settings. Exceptions are logged and
        /// give false.
        /// </summary>
        public Boolean LoadProbeFileInfo(eSpindleType type = eSpindleType.Mill)
        {
            try
            {
                using (new InvariantCultureContext())
                {
                    XmlDocument xmlDoc;
                    XmlElement rootElem;
                    int verNumber;
                    if (false == ReadDefaultRoot(out xmlDoc, out rootElem, out verNumber))
                        return false;

                    XmlElement probeSet = xmlDoc.GetElement(rootElem, "Settings");
                    if (probeSet != null && verNumber > 0)
                        xmlDoc.GetAttribute(probeSet, "ManualPointsMode", ref m_ManualPointsMode);

                    // For INSP the spindle is TableProbe when that was requested and Mill for any
                    // other request. For other OEMs the argument is ignored and the first
                    // ProbeSetting's Spindle is used, blank meaning Mill. For example, a non-INSP
                    // file whose first ProbeSetting has Spindle="TableProbe" yields TableProbe
                    // even for type Mill.
                    eSpindleType spindleType = eSpindleType.Mill;
                    if (verNumber > 5)
                    {
                        XmlElement probeSetting = xmlDoc.GetElement(rootElem, "ProbeSetting");
                        if (NCGUtility.OEM == eOEMType.INSP)
                        {
                            if (type == eSpindleType.TableProbe)
                                spindleType = eSpindleType.TableProbe;
                        }
                        else if (probeSetting != null && verNumber > 0)
                        {
                            String strType;
                            xmlDoc.GetAttribute(probeSetting, "Spindle", out strType);
                            spindleType = string.IsNullOrEmpty(strType) ? eSpindleType.Mill: (eSpindleType)Enum.Parse(typeof(eSpindleType), strType);
                        }

                        XmlElement probeElem;
                        if (ReadDefaultProbe(spindleType, xmlDoc, out probeElem))
                        {
                            xmlDoc.GetAttribute(probeElem, "ProbeFileName", out m_lastProbefileName);
                            return true;
                        }
                        else
                        {
                            m_lastProbefileName = string.Empty;
                            return false;
                        }
                    }
                    else
                        xmlDoc.GetAttribute(probeSet, "ProbeFileName", out m_lastProbefileName);
                    return true;
                }
            }
            catch (Exception e)
            {
                LogFileOutput.Bugout.CreateException(e);
                Console.WriteLine(e.Message);
                return false;
            }
        }

        /// <summary>
        /// Returns the ActiveSpindle recorded by SaveDefaultSpindle. It gives Mill and false when
        /// the file, root or attribute is missing or the attribute is blank. It reads the file
        /// itself, recomputing the same path and ignoring FileVersion. Nothing is caught, so a
        /// malformed file or unknown spindle name throws to the caller and the file is not deleted.
        /// </summary>
        public Boolean LoadDefaultSpindle(out eSpindleType spindleType)
        {
            spindleType = eSpindleType.Mill;
            using (new InvariantCultureContext())
            {
                string fileFullName = Utilities.NCGUtility.LocalUserPath + ConstantDef.PCD_DEFAULT_SETTING_FILE_NAME;
                if (!File.Exists(fileFullName))           //if file doesn't exist.
                    return false;

                XmlDocument xmlDoc = new XmlDocument();
                using (FileStream fileStream = new FileStream(fileFullName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
                {
                    xmlDoc.Load(fileStream);
                    fileStream.Close();
                }

                // Takes the first DefaultSettings element anywhere in the document.
                XmlElement rootElem = (XmlElement)xmlDoc.GetElementsByTagName("DefaultSettings")[0];
                if (rootElem != null)
                {
                    XmlElement probeSet = xmlDoc.GetElement(rootElem, "Settings");
                    String strType;
                    if (xmlDoc.GetAttribute(probeSet, "ActiveSpindle", out strType) && !string.IsNullOrEmpty(strType))
                    {
                        spindleType = (eSpindleType)Enum.Parse(typeof(eSpindleType), strType);
                        return true;
                    }
                }
            }
            return false;
        }
        #endregion
    }
}

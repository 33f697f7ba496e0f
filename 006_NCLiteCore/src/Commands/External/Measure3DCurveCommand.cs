/*
 * Measures a planned probing path that is read from an exchange file through a QGearDataProvider.
 * The loaded Gear3DPath list (_PathData) is flattened into _probingList, one ProbingData per probe
 * object, each paired with the most recent rotate object. BuildExecutionQueue then queues the
 * motion. Compute waits until m_pointBuffer holds m_numPointsToMeasure hits and then starts
 * ProcessMeasuredResult on a background thread. That method compensates each hit, hands the points
 * back to their paths in list order, saves the paths and writes a result file. Buffer index i,
 * _probingList[i] and the running order of points across paths must all describe the same hit, so
 * a path must be loaded (Execute, LoadPathData or Load) before measuring.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Utilities;
using Utilities.Kinematics;
using Utilities.LogFileOutput;
using System.Globalization;
using System.Xml;
using System.Diagnostics;
using NCLiteCore.ExecuteManager;
using NCLiteCore.MathRoutines;
using GlobalResource;
using Utilities.ExternalFile;
using Utilities.ExternalFile.QuindosGear;
using Utilities.ExternalFile.QGear;


namespace NCLiteCore.Commands.External
{
    /// <summary>
    /// Command that measures a list of probe points from an external path file, with no learn or
    /// copy-to-nominal support.
    /// </summary>
    public class Measure3DCurveCommand : CommandFeature
    {
        #region properties
        /// <summary>
        /// Folder joined by plain concatenation in front of a FileName that has no backslash; set
        /// in the constructor.
        /// </summary>
        private string _SourceFilePath;
        public string SourceFilePath
        {
            get {return _SourceFilePath;}
            set {_SourceFilePath = value;}
        }

        /// <summary>
        /// Folder the time-stamped result name is appended to by plain concatenation, so it is used
        /// exactly as built in the constructor.
        /// </summary>
        private string _TargetResultPath;
        public string TargetResultPath
        {
            get { return _TargetResultPath; }
            set { _TargetResultPath = value; }
        }

        /// <summary>
        /// Name plus extension of the last loaded path file, with no folder; also persisted in XML
        /// and used to build the result name.
        /// </summary>
        private string m_fileName;
        public string FileName
        {
            get { return m_fileName; }
            set { m_fileName = value; }
        }

        /// <summary>
        /// Null until a file or XML is loaded. Its order fixes the order of _probingList and of the
        /// measured points handed back to each path.
        /// </summary>
        private List<Gear3DPath> _PathData;
        public List<Gear3DPath> PathData { get { return _PathData; } }

        #endregion

        #region class member

        public class ProbingDataCollection : List<ProbingData> 
        {
            public ProbingDataCollection()
                : base()
            {}
        }
        
        /// <summary>
        /// One probe hit: its nominal point and vector are copied into private arrays at
        /// construction, so later edits to the path objects do not change it. The getters return
        /// those arrays themselves, not copies.
        /// </summary>
        public class ProbingData
        {
            #region member
            private PathRotate _RotateCommand;
            private PathProbe _ProbeCommand;
            double _rotaryAngle;
            string _id;
            string _featureid;
            double _compValue;

            double[] _ijk = new double[3];
            double[] _xyz = new double[3];
            double[] _spinIJK = new double[3];
            double[] _measuredxyz = new double[3];
            #endregion

            #region constructor
            /// <summary>
            /// The rotary angle is always taken from ABC[axisIndex], 2 by default, whatever the
            /// machine's table index is.
            /// </summary>
            public ProbingData(string featureId, PathRotate rot,PathProbe prb ,int axisIndex=2)
            {
                _RotateCommand = rot;
                _ProbeCommand = prb;
                _rotaryAngle = rot.ABC[axisIndex];
                prb.IJK.CopyTo(_ijk, 0);
                prb.XYZ.CopyTo(_xyz, 0);
                _id = prb.ID;
                _featureid = featureId;
            }

            /// <summary>
            /// Used when no rotate object has been seen yet, so the hit is treated as taken at
            /// table angle 0.
            /// </summary>
            public ProbingData(string featureId, PathProbe prb) 
            {
                _ProbeCommand = prb;
                _rotaryAngle = 0;
                prb.IJK.CopyTo(_ijk, 0);
                prb.XYZ.CopyTo(_xyz, 0);
                _id = prb.ID;
                _featureid = featureId;
            }
            #endregion

            #region public method
            public double GetRotaryAngle()
            {
                return _rotaryAngle;
            }

            public double[] GetProbingVector()
            {
                return _ijk;
            }

            public double[] GetProbingPoint()
            {
                return _xyz;
            }

            public string GetID()
            {
                return _id;
            }

            public string GetFeatureID()
            {
                return _featureid;
            }
            public double GetCompensationValue() { return _compValue; }

            public void SetRotatedVector(double[] ijk)
            {
                ijk.CopyTo(_spinIJK, 0);    
            }

            public void SetMeasuredPoint(double[] xyz)
            {
                xyz.CopyTo(_measuredxyz, 0);
            }
            public void SetCompensationValue(double val) { _compValue = val; }

            public double[] GetMeasuredPoint ()
            {
                return _measuredxyz;
            }
            #endregion
        }

        /// <summary>
        /// Table-axis data, filled only on machines with more than three axes. Otherwise it keeps
        /// its defaults: TableCenter at the machine origin (StartLearn builds the feature origin
        /// from it) and both indices 0.
        /// </summary>
        public class MachineData
        {
            public double[] TableCenter { get; set; } = new double[3];
            public MachineAxesEnum AxisType { get; set; }
            public int WristIndex { get; set; }
            public int TableIndex { get; set; }
            public RotaryDirection TableRotaryDirection { get; set; }
        }
        #endregion

        #region member
        /// <summary>
        /// Read by every transform step that indexes the table axis (TableIndex) or uses the table
        /// centre.
        /// </summary>
        private MachineData _machineData = new MachineData();
        private ProbingDataCollection _probingList = new ProbingDataCollection(); 
        private QGearDataProvider _provider = new QGearDataProvider();
        #endregion
        #region constructor
        /// <summary>
        /// m_numPointsToMeasure starts at -1 to mark that no path is loaded, which makes
        /// ComputeGeometry return false until initialProbingDataList runs.
        /// </summary>
        public Measure3DCurveCommand(ref NCLiteCore.ExecuteManager.ExecuteManagerClass executeManager, int commandID, CommandType ctype, TipObject tip)
            : base(ref executeManager, commandID, tip)
        {
            m_numPointsToMeasure = -1;
            m_currentLearnPoint = -1;
            m_commandType = ctype;

            // include table data
            MachineManager mm = Core.MachineManager;
            if (mm.IsAxesMoreThan3Machine)
            {
                MachineAxesEnum tableAxis = (MachineAxesEnum)(-1);
                mm.GetTableAxis(ref tableAxis);
                _machineData.AxisType = tableAxis;
                _machineData.WristIndex = mm.GetWristAxisIndex();
                _machineData.TableIndex = mm.GetTableAxisIndex();
                RotaryDirection tableRotaryDirection = RotaryDirection.Positive;
                mm.GetTableAxisRotDirection(ref tableRotaryDirection);
                _machineData.TableRotaryDirection = tableRotaryDirection;
                RotaryAxisData rData = mm.GetRotaryAxisFromMachine(tableAxis);
                _machineData.TableCenter = rData.AxisDef.PivotXYZ;
            }

            //Output
            _SourceFilePath = NCGUtility.PublicDocPath + ConstantDef.PCD_DATA_EXCHANGE + ConstantDef.PCD_DATA_EXCHANGE_IN;
            _TargetResultPath = NCGUtility.PublicDocPath + ConstantDef.PCD_DATA_EXCHANGE + ConstantDef.PCD_DATA_EXCHANGE_OUT;
        }
        #endregion
        #region Learn method
        public override bool Learn(int step)
        {
            // no learn for 3D Curve
            return false;
        }

        #endregion

        #region Clone

        /// <summary>
        /// Creates a new 3D curve command through the programs manager and copies the file
        /// settings, clearance and motion settings and the report into it. The loaded paths are
        /// copied through their XML form (Save then Load), so the clone has its own path objects,
        /// measured points and probing list.
        /// </summary>
        public override Command Clone()
        {
            Measure3DCurveCommand newCommand = Core.ProgramsManager.CreateCommand(Type, false, false, m_tip) as Measure3DCurveCommand;
            CloneCommand(newCommand);

            newCommand.SourceFilePath = this.SourceFilePath;
            newCommand.TargetResultPath = this.TargetResultPath;
            newCommand.FileName = this.FileName;
            newCommand.LocalClearancePlaneInUse = this.LocalClearancePlaneInUse;
            newCommand.LocalClearancePlaneHeight = this.LocalClearancePlaneHeight;
            newCommand.PrehitDistance = this.PrehitDistance;
            newCommand.SearchDistance = this.SearchDistance;

            if (_PathData != null)
            {
                newCommand._PathData = new List<Gear3DPath>();
                XmlDocument xmlDoc = new XmlDocument();
                XmlElement xmlPath = xmlDoc.CreateElement("Feature");
                xmlDoc.AppendChild(xmlPath);
                foreach (Gear3DPath path in _PathData)
                {
                    xmlPath.RemoveAll();
                    path.Save(xmlDoc, xmlPath);
                    Gear3DPath copy = new Gear3DPath();
                    copy.Load(xmlDoc, xmlPath);
                    newCommand._PathData.Add(copy);
                }
                newCommand.initialProbingDataList();
            }

            newCommand.CloneReport(m_report);
            return newCommand;
        }

        #endregion

        #region CopytoNominal

        public override void CopyLearnedToNominal()
        {
            // not supported
        }

        #endregion

        public override bool BuildExecutionQueue(bool suspendAfter, bool finding)
        {
            // Get current position
            if (suspendAfter)
            {
                InitializeLastPosition();
            }

            // Reset flag
            m_isMeasured = false;

            SetPartTransform();

            return BuildMeasurePath(suspendAfter, finding);

        }

        /// <summary>
        /// Mirrors the angle and wraps it into 0..360, e.g. 90 gives 270.
        /// </summary>
        private double ConvertToShortestRotary(double targetAngle)
        {
            double newAngle = NCMath.MapAngle0To360(360 - targetAngle);
            return newAngle;
        }
        
        /// <summary>
        /// Builds three points on the probe line through the nominal point: the prehit offset along
        /// the vector, the search point the search distance past the surface against the vector,
        /// and the retract offset. It queues a prehit measure followed by a retract move and
        /// returns the move request's result.
        /// </summary>
        private int CreateMeasure(double[] probingXYZ, double[] probingIJK, double prehit, double search, double retract, string subFeature, string objId)
        {
            double[] prehitpt = new double[3];
            NCMath.delta(probingXYZ, prehit, probingIJK, ref prehitpt);

            double[] searchpt = new double[3];            
            NCMath.delta(probingXYZ, -1 * search, probingIJK, ref searchpt);
            
            double[] retractpt = new double[3];
            NCMath.delta(probingXYZ, retract, probingIJK, ref retractpt);

            CreatePrehitMeasureRequest(prehitpt, searchpt, false, subFeature, objId);
            return CreateMoveRequest(retractpt, subFeature, objId);
               
        }

        /// <summary>
        /// Queues the loaded paths object by object, in the same order initialProbingDataList
        /// walks them, so the hits arrive in probing-list order. A Move object becomes a move to
        /// its point. A Rotate object turns the rotary table to its C angle mirrored by
        /// ConvertToShortestRotary, which is the table angle ProcessMeasuredResult compensates
        /// with (-angle); machines without a rotary table skip it. A Probe object becomes a prehit
        /// measure from the path's prehit distance to its search distance past the point,
        /// followed by the retract move (CreateMeasure). Points are taken in part coordinates, as
        /// BuildExecutionQueue has just reset the feature transform through SetPartTransform.
        /// With suspendAfter a suspend ends the queue. A 3D curve has no finding pass, so finding
        /// changes nothing. Returns false, with nothing queued, when no probe point is loaded.
        /// </summary>
        private bool BuildMeasurePath(bool suspendAfter, bool finding)
        {
            if (_PathData == null || m_numPointsToMeasure < 1)
            {
                return false;
            }

            bool hasRotaryTable = Core.MachineManager.IsAxesMoreThan3Machine;
            int tag_start = -1;
            int tag_end = -1;

            foreach (Gear3DPath path in _PathData)
            {
                string featureId = path.FeatureName;
                foreach (IPathObject obj in path.PathObjects)
                {
                    if (obj.PathType == ePathType.Move)
                    {
                        tag_end = CreateMoveRequest((obj as PathMove).XYZ, featureId, obj.ID);
                        if (tag_start < 0)
                        {
                            tag_start = tag_end;
                        }
                    }
                    else if (obj.PathType == ePathType.Rotate)
                    {
                        if (hasRotaryTable)
                        {
                            double tableAngle = ConvertToShortestRotary((obj as PathRotate).ABC[2]);
                            tag_end = CreateMoveRotaryTableRequest(_machineData.AxisType, tableAngle, featureId, obj.ID);
                            if (tag_start < 0)
                            {
                                tag_start = tag_end;
                            }
                        }
                    }
                    else if (obj.PathType == ePathType.Probe)
                    {
                        PathProbe probe = obj as PathProbe;
                        tag_end = CreateMeasure(probe.XYZ, probe.IJK, path.PrehitDistance, path.SearchDistance,
                            path.RetractDistance, featureId, probe.ID);
                        if (tag_start < 0)
                        {
                            // Tags are handed out one after another, and CreateMeasure queues the
                            // measure just before the retract move whose tag it returns.
                            tag_start = tag_end - 1;
                        }
                    }
                }
            }

            if (suspendAfter)
            {
                tag_end = CreateSuspendRequest();
                if (tag_start < 0)
                {
                    tag_start = tag_end;
                }
            }

            ExecuteQueue(tag_start, tag_end, CommandStatus.Measuring, true);
            return true;
        }

        /// <summary>
        /// Rebuilds the part transform for the given rotary angles, clears the feature transform
        /// and copies the part transform into m_transform. Any later compensation therefore runs in
        /// that rotated frame with no feature offset, and whatever m_transform held before is
        /// overwritten.
        /// </summary>
        public void SpinPartTransform(double[] abc) {
            BuildPartTransform(abc);
            m_featureTransform.Reset();
            m_partTransform.CopyTo(ref m_transform);
        }

        /// <summary>
        /// Returning true while the buffer is still short lets the caller keep collecting hits.
        /// Only a full buffer triggers the geometry step and a final status.
        /// </summary>
        public override bool Compute(bool learning)
        {
            if (m_numPointsInBuffer < m_numPointsToMeasure)
            {
                return true;
            }
            bool result = ComputeGeometry(false);
            if (!result)
            {
                m_status = CommandStatus.Failure;
                return result;
            }
            m_status = CommandStatus.Done;
            return result;

        }

        #region ComputeGeometry
        /// <summary>
        /// Returns as soon as the worker thread is started, so true means processing has begun, not
        /// that the result file exists.
        /// </summary>
        public override bool ComputeGeometry(bool learning)
        {
            if (m_numPointsToMeasure < 0)
            {
                return false;
            }
            SetPartTransform();

            Thread threadProcessMeasureData = null;
            NCGUtility.CreateThread(ref threadProcessMeasureData,
                                        ProcessMeasuredResult,
                                        "Process Gear data",
                                        CultureInfo.CurrentUICulture,
                                        CultureInfo.CurrentCulture);
            
            if (!learning)
            {
                m_isMeasured = true;
            }
            return true;
        }

        /// <summary>
        /// Runs on its own thread. The first pass compensates every buffered hit; the second pass
        /// assigns the compensated points to the paths. Both take the tip radius from the
        /// calibrated tip, not from m_tip.
        /// </summary>
        private void ProcessMeasuredResult() {
            NCGUtility.IncremetalThread();
            TipObject calibTool = Core.TipManager.GetCalibratedTip();
            double toolRadius = calibTool.Radius_Measured;

            double[] rawPt = new double[3];
            int idx;
            // Buffer index i is used directly as the _probingList index, so hits must arrive in
            // probing-list order.
            for (int i = 0; i < m_pointBuffer.NumberPoints; i++)
            {
                ProbingData pdata = _probingList[i];
                m_pointBuffer.GetUncompedPoint(i, ref rawPt);
                double rotVal = pdata.GetRotaryAngle();
                
                double[] ijk = pdata.GetProbingVector();
                double[] abc = new double[3];
                // Only the table axis is set, to the negative of the recorded angle: a hit taken
                // at a table angle of 30 is compensated with a transform built for -30.
                abc[_machineData.TableIndex] = -1 * rotVal;
                SpinPartTransform(abc);
                // Compensation uses the nominal probing vector of the planned hit, not a measured
                // one.
                m_pointBuffer.CompensatePoint(i, ijk);
                double[] xyz = new double[3];
                m_pointBuffer.GetCompedPoint(i, ref xyz);

                double[] prbPoint = pdata.GetProbingPoint();
                double[] compPoint = xyz;
                pdata.SetMeasuredPoint(compPoint);

                // Every hit records the same value, the measured radius of the calibrated tip.
                pdata.SetCompensationValue(toolRadius);
            }

            // idx runs across all paths, so each path takes the next NumberofMeasuredPoints
            // entries. Example: paths with 3 and 2 points take entries 0–2 and 3–4. If the list
            // runs out, a log line is written and that path keeps fewer points.
            idx = 0;
            for (int i = 0; i < _PathData.Count; i++)
            {
                Gear3DPath pathData = _PathData[i];
                string featureId = pathData.FeatureName;
                // Locate probing data
                pathData.MeasuredPoints = new MeasuredDataCollection();
                for (int j = 0; j < pathData.NumberofMeasuredPoints; j++)
                {
                    if (idx < _probingList.Count)
                    {
                        ProbingData pdata = _probingList[idx++];
                        IDataResult pResult = new GearMeasurePoint(pdata.GetMeasuredPoint(), toolRadius);
                        pResult.ID = pdata.GetID();
                        pResult.IJK = pdata.GetProbingVector();
                        pathData.MeasuredPoints.Add(pResult);
                    }
                    else { Bugout.WriteFile(DebugLevels.Command, "[3D Curve]The number of measured points in 3D path is more than the number of points in probing list[{0}].", idx); }
                }
            }

            // Save Result
            string fileName, extName;
            // Without a known file name, no result is written, but the buffer and probing list are
            // still cleared below.
            if (GetFileName(m_fileName, out fileName, out extName)) 
            {
                // update path object
                _provider.SavePathObjects(GearType.Gear, _PathData, true);

                // The original extension is dropped: "gear.xml" becomes "gear_" plus a
                // yyyyMMddHHmmss stamp (24-hour clock) plus ".XMRF".
                string path = fileName + "_" + DateTime.Now.ToString("yyyyMMddHHmmss") + ".XMRF";
                path = _TargetResultPath + path;
                if (SavePathData(path))
                {
                    Bugout.WriteFile(DebugLevels.Command, "[3D Curve] Result file is created successfully at {0}", path);
                }
            }

            // Clear also empties _probingList, so another run needs a new load to rebuild the list
            // before its indices line up with the buffer again.
            m_numPointsInBuffer = 0;
            m_pointBuffer.Reset();
            Clear();
            NCGUtility.DecrementalThread();
        }

        #endregion

        /// <param name="xyz">The nominal measured point coord in feature system</param>
        /// <param name="compXyz">compesated measured point coord</param>
        public bool CompensatePoint(string featureID, string objectID, double[] xyz, out double[] compXyz)
        {
            // Looks up the hit with matching feature and object IDs and compensates xyz with that
            // hit's table angle and vector. When nothing matches, it returns false with compXyz as
            // an unchanged copy of xyz.
            bool isok = false;
            compXyz = new double[3];
            xyz.CopyTo(compXyz, 0);
            if (_probingList != null && _probingList.Count > 0) 
            {
               // The first matching entry wins; later duplicates with the same IDs are ignored.
               System.Collections.IEnumerator it = _probingList.GetEnumerator();
               while ( it.MoveNext()) {
                   ProbingData prb = (it.Current as ProbingData);
                   if (prb.GetFeatureID() == featureID && prb.GetID() == objectID) 
                   {
                       SetPartTransform();
                       // update probing data
                       double[] angle = { 0, 0, 0 };
                       // This lookup uses the recorded angle as stored, with its sign unchanged,
                       // unlike the negated angle used in ProcessMeasuredResult.
                       angle[_machineData.TableIndex] = prb.GetRotaryAngle();
                       SpinPartTransform(angle);                                              
                       double[] vector = prb.GetProbingVector();
                       // A one-point buffer keeps the shared m_pointBuffer untouched. m_cmd ties
                       // it to this command so compensation can use this command's transform.
                       CommandPointBuffer pntBuf = new CommandPointBuffer()
                       {
                            m_cmd = this
                       };
                       pntBuf.AddPoint(xyz, angle, vector, m_tip);
                       pntBuf.CompensatePoint(0, vector);
                       pntBuf.GetCompedPoint(0, ref compXyz);
                       isok = true;
                       break;
                    
                   }                  
               }
            }
            return isok;
        }

        /// <summary>
        /// Splits at the last backslash and the last dot: "C:\\data\\gear.xml" gives "gear" and
        /// ".xml", and "gear" gives "gear" and an empty extension. Returns false only for null or
        /// empty input. Forward slashes are not treated as separators.
        /// </summary>
        private bool GetFileName(string fullpath, out string fname, out string fext) 
        {            
            fname = fext = string.Empty;
            if (string.IsNullOrEmpty(fullpath)) { return false; }
            string tmp;

            if (fullpath.LastIndexOf("\\") > 0)
            {
                tmp = fullpath.Substring(fullpath.LastIndexOf("\\") + 1);
            }
            else {
                tmp = fullpath;
            }
            if (tmp.LastIndexOf(".") < 0)
            {
                fname = tmp;
                return true;
            }
            fext = tmp.Substring(tmp.LastIndexOf("."));
            fname = tmp.Substring(0, tmp.LastIndexOf("."));
            return true;
        }

        /// <summary>
        /// Spins the part transform to the angle, places the feature origin at point and expresses
        /// vector in that feature frame. m_transform and the feature transform are left changed.
        /// </summary>
        private double[] CalculateCompVector(double rotAngle, double[] point, double[]vector)
        {

            double[] compVec = new double[3] { 0, 0, 0 };
            double[] abc = new double[3] { 0, 0, 0 };
            abc[_machineData.TableIndex] = rotAngle;
            SpinPartTransform(abc);

            BuildFeatureTransform(point);
            PartToFeature(false, vector, ref compVec);                      

            return compVec;
        }

        /// <summary>
        /// Steps back from the surface point against the probe vector by the tip radius to reach
        /// the tip centre.
        /// </summary>
        private double[] CalculateBacktoRubyCenter(double tipRadius, double[] point, double[] vector)
        {
            double[] center = new double[3];
            NCMath.delta(point, -1 * tipRadius, vector, ref center); // calculate ruby center

            return center;
        }   


        #region Interface implementation
        /// <summary>
        /// The buffer is reset because a rapid execution may have resized it. The feature origin is
        /// the table centre converted from machine to part coordinates.
        /// </summary>
        public override bool StartLearn()
        {              

            GetLearnOffset();
            CommonStartLearn(); 
            m_numPointsInBuffer = 0;
            m_pointBuffer.Reset(); // buffer size was changed in ExecuteRapid phase

            double[] prbOrigin = new double[3];
            MachineToPart(true, _machineData.TableCenter, ref prbOrigin);

            BuildFeatureTransform(prbOrigin);
            TriggerUI();          
            return true;
        }

        /// <summary>
        /// Forces rapid mode and always requests a suspend after the queue, so the last position is
        /// captured first.
        /// </summary>
        public override bool LearnMeasure()
        {
            GetLearnOffset();
            m_measMode = MeasurementMode.RAPID; // handle by initilization

            return BuildExecutionQueue(true,false);
        }

        public override bool Execute(bool suspendAfter)
        {
            if (suspendAfter)
            {
                // retrieve offset from command manager
                GetLearnOffset();
            }
            m_measMode = MeasurementMode.RAPID; // handle by initilization
            
            bool isok = false;

            // resolte the path file name
            string path = (FileName != null && FileName.Contains("\\")) ? FileName : SourceFilePath + FileName;

            if (!string.IsNullOrEmpty(FileName)) 
            {
                isok = LoadPathData(path);
            }

            // No queue is built if the name is empty or loading fails, and false goes back to the
            // caller.
            if (isok) 
            {
                BuildExecutionQueue(suspendAfter, false);
            }

            return isok;

        }

        /// <summary>
        /// Uses the program's clearance plane when it is active, otherwise the safe height.
        /// Clearance use is turned on in both cases.
        /// </summary>
        public override void SetLearnClearancePlane()
        {
            Core.ProgramsManager.ClearancePlaneForCommand(this, ref m_clearancePlane);
            if (!m_clearancePlane.ClearancePlaneUse)
            {
                m_clearancePlane.Height = GetSafeHeight();
            }
            m_useClearancePlane = true;
        }

        #endregion

        /// <summary>
        /// A fresh provider drops any previously loaded file. The probing list is rebuilt only when
        /// path objects are obtained, but m_fileName is updated whenever the file itself loads.
        /// </summary>
        public bool LoadPathData(string fullPath) 
        {
            _provider = new QGearDataProvider();

            bool ok = _provider.LoadDataFile(fullPath);
            if (ok)
            {                
                ok = _provider.GetPathObjects(GearType.Gear, out _PathData);
                if (ok) { initialProbingDataList(); }

                string fname;
                string fext;
                if (GetFileName(fullPath, out fname, out fext))
                {                    
                    m_fileName = fname + fext; 
                }
            }

            return ok;
        }

        public bool SavePathData(string fullPath)
        {
            return _provider.SaveDataFile(fullPath);
        }

        #region xml methods
        protected override void SaveCommons(XmlDocument xmlDoc, XmlNode xmlParent) 
        {
            base.SaveCommons(xmlDoc, xmlParent);                        
            XmlElement xmlTmp = null;
            
            //local clearance
            xmlTmp = xmlDoc.CreateElement("LocalClearance");
            // Local clearance state and height are written as attributes of their own element, in
            // the form LoadCommons reads back.
            xmlParent.AppendChild(xmlTmp);
            XMLUtilities.AddAttribute(xmlDoc, xmlTmp, "Active", m_localClearancePlane, true);
            XMLUtilities.AddAttribute(xmlDoc, xmlTmp, "Height", m_localClearanceHeight, true);

            //work offset
            xmlTmp = xmlDoc.CreateElement("WorkOffset");
            xmlParent.AppendChild(xmlTmp);
            XMLUtilities.AddAttribute(xmlDoc, xmlTmp, "Name", m_workOffset.gName, true);
            // The work offset is stored as all nine machine axes.
            double[] gArray = new double[9];
            m_workOffset.gAxes.GetAxes(ref gArray);
            XMLUtilities.AddAttribute(xmlDoc, xmlTmp, "Value", gArray, true, 9);

            //motion
            xmlTmp = xmlDoc.CreateElement("Motion");
            xmlParent.AppendChild(xmlTmp);
            XMLUtilities.AddAttribute(xmlDoc, xmlTmp, "Prehit", m_motion.m_prehit, true);

            //Tip
            if (m_tip != null)
            {
                // The tip is stored by angle location and restored later through the tip manager.
                xmlTmp = XMLUtilities.CreateElement(xmlDoc, xmlParent, "Tip", "Value", m_tip.AngleLocation);
            }

            // The file name is written here and again under "File" in Save; both hold m_fileName.
            xmlTmp = xmlDoc.CreateElement("FileName");
            xmlParent.AppendChild(xmlTmp);
            XMLUtilities.AddAttribute(xmlDoc, xmlTmp, "Name", FileName, true);
        }

        protected override void LoadCommons(XmlDocument xmlDoc, XmlElement xmlParent)
        {
            // Starts from a new report, so report settings from before the load are discarded.
            m_report = new ReportParameters();
            string strTmp = "";
            XmlElement xmlTmp = null;

            //mandatory
            XMLUtilities.GetAttribute(xmlDoc, xmlParent, "DisplayName", out m_dispName);
            XMLUtilities.GetAttribute(xmlDoc, xmlParent, "UsedFeatureIndex", out m_FeatureIndex);
            XMLUtilities.GetElementValue(xmlDoc, xmlParent, "LocalClearance", "Active", out m_localClearancePlane);
            XMLUtilities.GetElementValue(xmlDoc, xmlParent, "LocalClearance", "Height", out m_localClearanceHeight);
            XMLUtilities.GetElementValue(xmlDoc, xmlParent, "Comment", "Context", out m_strComment);

            //work offset
            xmlTmp = XMLUtilities.GetElement(xmlDoc, xmlParent, "WorkOffset");
            if (xmlTmp != null)
            {
                if (XMLUtilities.GetAttribute(xmlDoc, xmlTmp, "Name", out strTmp))
                {
                    m_workOffset.gName = strTmp;
                }
                double[] gArray = new double[9];
                if (XMLUtilities.GetAttribute(xmlDoc, xmlTmp, "Value", ref gArray, 9))
                {
                    MachineAxes m = new MachineAxes(gArray);
                    m.CopyTo(ref m_workOffset.gAxes);
                }
            }

            //motion
            XMLUtilities.GetElementValue(xmlDoc, xmlParent, "Motion", "Prehit", out m_motion.m_prehit);

            //Tip
            double tipLocation = 0;
            // The tip is reactivated only when a tip value was stored.
            if (XMLUtilities.GetElementValue(xmlDoc, xmlParent, "Tip", "Value", out tipLocation))
            {
                m_tip = Core.TipManager.ActivateTipObject(tipLocation);
            }

            xmlTmp = XMLUtilities.GetElement(xmlDoc, xmlParent, "FileName");
            if (xmlTmp != null)
            {
                if (XMLUtilities.GetAttribute(xmlDoc, xmlTmp, "Name", out strTmp))
                {
                    FileName = strTmp;
                }
            }
        }

        

        /// <summary>
        /// The path features are written only when paths are loaded, one "Feature" element per path
        /// in list order, so Load restores the same order.
        /// </summary>
        public override void Save(XmlDocument xmlDoc, XmlNode xmlParent)
        {
            SaveCommons(xmlDoc, xmlParent);
            XmlElement xmlMid = null;

            //File
            xmlMid = xmlDoc.CreateElement("File");
            xmlParent.AppendChild(xmlMid);
            XMLUtilities.AddAttribute(xmlDoc, xmlMid, "Name", m_fileName, true);

            //QGear
            if (_PathData != null && _PathData.Count > 0)
            {
                xmlMid = xmlDoc.CreateElement("Measure3DPath");
                xmlParent.AppendChild(xmlMid);

                //QGear - Features
                XmlElement xmlFeaturesList = xmlDoc.CreateElement("Features");
                xmlMid.AppendChild(xmlFeaturesList);

                for (int i = 0; i < _PathData.Count; i++)
                {
                    //QGear - Features - Feature
                    xmlMid = xmlDoc.CreateElement("Feature");
                    xmlFeaturesList.AppendChild(xmlMid);

                    _PathData[i].Save(xmlDoc, xmlMid);
                }
            }
        }

        /// <summary>
        /// Loaded paths are appended to any already in _PathData rather than replacing them.
        /// </summary>
        public override void Load(XmlDocument xmlDoc, XmlElement xmlParent)
        {

            LoadCommons(xmlDoc, xmlParent); //Load the commands and the feature params.

            //Everything inside here needs to be optional for backwards compatibility  

            XmlElement xmlMid = null;

            //File
            xmlMid = XMLUtilities.GetElement(xmlDoc, xmlParent, "File");
            XMLUtilities.GetAttribute(xmlDoc, xmlMid, "Name", out m_fileName);

            //Gear Path, If exist
            if (_PathData == null) { _PathData = new List<Gear3DPath>(); }

            xmlMid = XMLUtilities.GetElement(xmlDoc, xmlParent, "Measure3DPath");
            if (xmlMid != null) { xmlMid = XMLUtilities.GetElement(xmlDoc, xmlMid, "Features"); }

            XmlNodeList xmlNodeList = xmlMid != null ? xmlMid.GetElementsByTagName("Feature") : null;
            if (xmlNodeList != null && xmlNodeList.Count > 0)
            {
                for (int i = 0; i < xmlNodeList.Count; i++)
                {
                    Gear3DPath gearPath = new Gear3DPath();
                    XmlElement element = xmlNodeList[i] as XmlElement;
                    gearPath.Load(xmlDoc, element);
                    _PathData.Add(gearPath);

                }
                // init probing data list
                initialProbingDataList();
            }
        }

        /// <summary>
        /// Walks every path object in order and creates one ProbingData per probe. rt is not reset
        /// between paths: a probe that opens a path with no rotate of its own takes the last rotate
        /// of the previous path. Example: [ROTATE 30, PROBE, PROBE] gives two hits at 30.
        /// </summary>
        private void initialProbingDataList()
        {
            PathRotate rt = null;
            PathProbe pr = null;
            ProbingData pd = null;
            _probingList.Clear();
            for (int i = 0; i < _PathData.Count; i++) 
            {
                Gear3DPath path = _PathData[i];
                IEnumerator<IPathObject> k = path.PathObjects.GetEnumerator();
                string featId = path.FeatureName;
                while (k.MoveNext()) 
                {
                    IPathObject obj = k.Current;
                    if (obj.PathType == ePathType.Rotate)
                    {
                        rt = obj as PathRotate;
                        continue;
                    }
                    else if (obj.PathType == ePathType.Probe) 
                    {
                        pr = obj as PathProbe;
                        if (rt != null)
                        {
                            pd = new ProbingData(featId, rt, pr);
                        }
                        else 
                        {
                            pd = new ProbingData(featId, pr);
                        }
                        _probingList.Add(pd);
                    }                    
                }
            }
            // The number of probe hits becomes the number of points Compute waits for.
            if (_probingList != null) { m_numPointsToMeasure = _probingList.Count; }
        }

        /// <summary>
        /// Clears base state and the probing list but leaves _PathData and m_numPointsToMeasure as
        /// they are.
        /// </summary>
        public override void Clear()
        {
            base.Clear();
            _probingList.Clear();
            GC.Collect();
        }
        #endregion
    }
}

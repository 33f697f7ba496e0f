/*
 * Holds the state and behaviour shared by every probing measurement command: nominal and measured
 * feature geometry, a work offset read from the active one, and three transforms (machine to part
 * in m_partTransform, part to feature in m_featureTransform, and the feature frame in machine
 * coordinates in m_transform). A measurement face is turned by DetermineAxes into major, minor and
 * third axis indices. Those indices then drive the 2D and 3D angle conversions, the default report
 * axes and the position error, so the matching DetermineAxes call must come before them. Report
 * settings live in m_report: they are built with defaults on demand, read from XML, evaluated into
 * tolerance counts and turned into report lines. Deviation helpers turn measured results into
 * values for tool offset and rotary work offset updates, using the current program and the global
 * machine manager.
 */
using System;
using System.Xml;
using System.Collections.Generic;
using Utilities;
using Utilities.EventArgs;
using NCLiteCore;
using NCLiteCore.MathRoutines;
using Utilities.LogFileOutput;
using Utilities.Kinematics;
using NCLiteCore.Features;


namespace NCLiteCore.Commands
{
    /// <summary>
    /// Derived commands set m_commandType, m_nominal and m_actual, and override the virtual queries
    /// such as IsReportOK, NeedReported, IsFeature and the MeasuredUsable family. The base versions
    /// of those queries all answer false, so a command that overrides nothing never reports and
    /// never offers measured axes.
    /// </summary>
    public abstract class Command
    {
        /// <summary>
        /// Signature of the callback stored in hTriggerPointEventHandler; TriggerUIWithArgs raises
        /// it with the arguments it is given.
        /// </summary>
        public delegate void TriggerCommandUI(CommandArgs args);

        protected string m_dispName = string.Empty;
        protected  CommandType m_commandType = CommandType.PCD_NONE;
        /// <summary>
        /// When left as None, CategoryType answers with m_commandType instead, so only commands
        /// that belong to a wider group (DIMENSION, CONSTRUCTION, ELEMENT and so on) need to set
        /// it.
        /// </summary>
        protected  CommandType m_categoryType = CommandType.PCD_NONE;
        protected  CommandType m_createdType = CommandType.PCD_NONE;                 
        /// <summary>
        /// IsExecuted decides between actual and nominal geometry in the height-distance helpers: a
        /// referenced command that has not executed always supplies its nominal point and normal.
        /// </summary>
        public abstract bool Execute(bool suspendAfter);
        public abstract Command Clone();
        public abstract bool IsExecuted { get; }
        protected CommandStatus saveStatus;
        /// <summary>
        /// Neighbours in the command chain; the base class only stores them and never follows them
        /// itself.
        /// </summary>
        protected Command _prevCmd;
        protected Command _nextCmd;
        protected int m_commandID;
        protected string m_strComment = string.Empty;
        protected FailureReason m_reason;
        protected TipObject m_tip;
        protected ToolOffset m_toolOffset;
        protected CommandStatus m_status;
        protected DiameterType m_IDOD;
        protected ReportParameters m_report;
        protected eSpindleType m_SpindleType;
        protected ErrorCode m_errMsg = ErrorCode.NOT_AVAILBLE;

        /// <summary>
        /// Nominal and measured geometry of the feature. Both stay null in the base class, so a
        /// derived command must create them before any nominal or actual property, LoadCommons or
        /// the height-distance methods are used, as all of these read them directly.
        /// </summary>
        protected NCLiteCore.Features.FeatureBase m_nominal;
        protected NCLiteCore.Features.FeatureBase m_actual;

        /// <summary>
        /// Filled from the global active work offset by the constructor and refreshed from the
        /// machine by GetLearnOffset; its ABC values are added to the commanded rotary angles in
        /// BuildPartTransform and its per-axis values to rotary update angles.
        /// </summary>
        protected WorkOffsets m_workOffset = new WorkOffsets();
        protected double m_positionError;
        protected double m_formError;
        /// <summary>
        /// Written and read back as the UsedFeatureIndex attribute by SaveCommons and LoadCommons.
        /// </summary>
        protected int m_FeatureIndex=1;
        protected string m_formErrorName = GlobalResource.StringRes.FORM_Default;
        /// <summary>
        /// Axis indices 0, 1 and 2 for the major, minor and third axes. The defaults give X, Y, Z
        /// order until DetermineAxes recomputes them from a face, and every 2D angle conversion
        /// reads whatever values are current.
        /// </summary>
        protected int m_major;
        protected double[] m_firstPoint = new double[3];
        protected double[] m_secondPoint = new double[3];
        protected int m_minor = 1;
        protected int m_third = 2;
        /// <summary>
        /// Machine axis of the clearance plane; set by the parameterless DetermineAxes from the
        /// clearance plane face.
        /// </summary>
        protected MachineAxesEnum m_clearAxis;
        protected double[] m_nominalABC = new double[3];
        protected double[] m_actualABC = new double[3];
        protected double m_nominalStartAngle;
        protected double m_nominalIncludeAngle;
        /// <summary>
        /// Set by BuildPartTransform; while it is false, GetTransform hands back a newly
        /// constructed Transform instead of m_transform.
        /// </summary>
        protected bool m_transformBuilt;
        public TriggerCommandUI hTriggerPointEventHandler;
        /// <summary>
        /// Replaced in the constructor by the global default face for the tip whenever a
        /// GlobalManager exists.
        /// </summary>
        protected MeasurementFace m_face = MeasurementFace.ZPlus;
        /// <summary>
        /// Unit vectors along the machine axes chosen as major, minor and third; DetermineAxes
        /// rewrites all three, and the third one carries m_thirdSign.
        /// </summary>
        protected double[] m_majorAxis = new double[3];
        protected double[] m_minorAxis = new double[3];
        protected double[] m_thirdAxis = new double[3];
        /// <summary>
        /// DetermineAxes resets the major and minor signs to 1 on every call and sets the third
        /// sign to -1 only for faces after Z_PLUS in the enum.
        /// </summary>
        protected int m_majorSign = 1;
        protected int m_minorSign = 1;
        protected int m_thirdSign = 1;                

        protected NCLiteCore.Features.FeaturePlane m_clearancePlane = new NCLiteCore.Features.FeaturePlane();

        protected double[] m_NominalVectorAngles = new double[2];

        /// <summary>
        /// Rows appended after a RunoutCenterline entry when report lines are generated, in list
        /// order.
        /// </summary>
        protected List<RunoutInfo> m_runoutInfoList = new List<RunoutInfo>();

        protected CylinderClearancePlaneData m_cylinderClearancePlane = new CylinderClearancePlaneData();
        /// <summary>
        /// Corner line directions stored as 2D direction vectors in the current major/minor frame;
        /// StartCornerAngle and EndCornerAngle convert them to and from angles.
        /// </summary>
        protected double[] m_firstLineDir = new double[3];
        protected double[] m_secondLineDir = new double[3];

        protected double[] m_firstLineNormal = new double[3];
        protected double[] m_secondLineNormal = new double[3];

        /// <summary>
        /// Running tolerance tallies: IncreaseTolCheck adds to them and ResetTolChecks sets both
        /// back to zero.
        /// </summary>
        protected int m_numTolChecked;
        protected int m_numTolFailed;

        protected double[,] m_offset=new double[2,2];

        /// <summary>
        /// Axis measurement settings. m_AxisEnterValue is a signed distance along the feature
        /// normal, and a value of zero is taken by UpdateMeasuredSurface to mean that no distance
        /// has been entered yet.
        /// </summary>
        protected bool m_useAxisMeasurement = false;
        protected bool m_useFeatureForAxisMeasurement = false;
        protected double m_AxisEnterValue = 0.0;

        /// <summary>
        /// Display name of the command used as reference for axis measurement; it is looked up by
        /// name in the current program each time it is needed.
        /// </summary>
        protected string m_dependentFeature = null;

        protected double m_MeasurementHeight = 0d;

        protected List<MeasuredPoint> m_hitPoints;

        protected double[] m_translatePoint = new double[3];
        protected double[] m_rotAngles = new double[3];
        protected double[] m_wristAngles = new double[3];
        /// <summary>
        /// m_partTransform maps between machine and part coordinates, m_featureTransform between
        /// part and feature coordinates, and m_transform places the feature frame in machine
        /// coordinates.
        /// </summary>
        public NCLiteCore.MathRoutines.Transform m_partTransform = new NCLiteCore.MathRoutines.Transform();
        public NCLiteCore.MathRoutines.Transform m_featureTransform = new NCLiteCore.MathRoutines.Transform();
        public NCLiteCore.MathRoutines.Transform m_transform = new NCLiteCore.MathRoutines.Transform();

        public FeatureFrameOriginType m_featureFrameOrigin=FeatureFrameOriginType.Machine;
        public double[] m_teachInPartCoords = new double[3];
        public double[] m_teachInRotatedWork = new double[3];


        /// <summary>
        /// Replaced with a new empty list on every BuildReportParameters call, so it holds only the
        /// evaluations made since the last build.
        /// </summary>
        protected List<EvaluationStruct> m_evaluationParametersList = new List<EvaluationStruct>();


        /// <summary>
        /// The global manager picks the default face for the given tip before that face is copied
        /// into m_face and the clearance plane. The default axis vectors below match the 0, 1, 2
        /// index defaults until DetermineAxes runs.
        /// </summary>
        protected Command( int commandID, TipObject tip)
        {
            m_commandID = commandID;
            m_tip = tip;

            GlobalManager gm = Core.GlobalManager;

            if (gm != null)
            {
                gm.SetDefaultFace(tip);
                m_face = gm.DefaultFace;
            }

            m_clearancePlane.Face = m_face;
            m_clearancePlane.Height = 0.0;
           

            m_majorAxis = new double[] {1.0,0.0,0.0};
            m_minorAxis = new double[] {0.0,1.0,0.0};
            m_thirdAxis = new double[] {0.0,0.0,1.0};

            // Fills this command's own WorkOffsets instance from the active work offset at
            // creation time; later updates come only through the WorkOffset setter or
            // GetLearnOffset.
            Core.GlobalManager.ActiveWorkOffset.CopyTo(ref m_workOffset);

            NCLiteCore.MathRoutines.NCMath.zeroVector(3, ref m_translatePoint);
            NCLiteCore.MathRoutines.NCMath.zeroVector(3, ref m_rotAngles);

            m_featureFrameOrigin = FeatureFrameOriginType.Machine;
          
        }

        /// <summary>
        /// Copies only the base-level settings a clone shares with its source: comment, face and
        /// clearance plane. Geometry, reports and transforms are left to the derived Clone to copy.
        /// </summary>
        protected void CloneCommand(Command target)
        {
            target.Comment = this.Comment;

            target.Face = this.Face;
            target.ClearancePlaneFace = this.ClearancePlaneFace;
            target.ClearancePlaneHeight = this.ClearancePlaneHeight;
            

        }

        /// <summary>
        /// Every error is logged to the global ErrorManager, tagged with this command's display
        /// name. Only non-informational errors overwrite Reason, so a later information message
        /// cannot hide an earlier failure.
        /// </summary>
        protected void AddError(ErrorLevel level, FailureReason reason)
        {
            Core.ErrorManager.AddError(level, reason, this.DisplayName.ToString());

            if (level != ErrorLevel.Info)
                this.Reason = reason;
        }

        /// <summary>
        /// Returns the stored list itself, not a copy; it stays null until a derived command
        /// assigns it.
        /// </summary>
        public virtual List<MeasuredPoint> HitPoints
        {
            get
            {
                return m_hitPoints;
            }
        }

        public WorkOffsets WorkOffset
        {
            get
            {
                return m_workOffset;
            }
            set
            {
                value.CopyTo(ref m_workOffset);
            }
        }

        public Command PrevCommand
        {
            get
            {
                return _prevCmd;
            }
            set
            {
                this._prevCmd = value;
            }
        }

        public Command NextCommand
        {
            get
            {
                return _nextCmd;
            }
            set
            {
                this._nextCmd = value;
            }
        }

        public FailureReason Reason
        {
            get
            {
                return m_reason;
            }
            set
            {
                m_reason = value;
            }
        }

        public CommandType Type
        {
            get
            {
                return m_commandType;
            }
        }

        /// <summary>
        /// Example: a command that never set a category, such as a plain PLANE, reports PLANE here.
        /// </summary>
        public CommandType CategoryType
        {
            get
            {
                CommandType categoryType = m_categoryType;

                if (categoryType == CommandType.PCD_NONE)
                    categoryType = m_commandType;

                return categoryType;
            }
        }

        public CommandType CreatedType
        {
            get
            {
                return m_createdType;
            }
        }

        public int ID
        {
            get
            {
                return m_commandID;
            }
        }

        public string DisplayName
        {
            get
            {
                return m_dispName;
            }
            set
            {
                m_dispName = value;
            }
        }

        public TipObject  Tip
        {
            get
            {
                // When no tip was given, one is resolved lazily on mill-turn machines from the
                // current wrist axis angle read from the machine counters, and then cached in
                // m_tip. On other machines, or when no wrist axis is reported, the property
                // returns null.
                if ( m_tip == null)
                {
                    MachineManager mm = Core.MachineManager;

                    if (mm.isMillTurn())
                    {
                        // Sentinel value that GetWristAxis replaces when the machine has a wrist
                        // axis.
                        MachineAxesEnum wristAxis = (MachineAxesEnum)(-1);

                        if (mm.GetWristAxis(ref wristAxis))
                        {
                            double curAngle = 0.0;
                            Utilities.Kinematics.MachineAxes machAxes = new Utilities.Kinematics.MachineAxes();
                            mm.GetCounters(ref machAxes);

                            // The wrist axis enum value is used directly as the index into the
                            // machine counters.
                            machAxes.GetAxis((int)wristAxis, ref curAngle);

                            TipManager tipManager = Core.TipManager;

                            m_tip = tipManager.GetTip(curAngle, true);
                        }
                    }
                }

                return m_tip;
            }
            set
            {
                m_tip = value;
            }
        }

        public ErrorCode ErrorMessage
        {
            get
            {
                return m_errMsg;
            }
        }

        public string Comment
        {
            get
            {
                return m_strComment;
            }
            set
            {
                m_strComment = value;
            }
        }

        public string FormErrorName
        {
            get
            {
                return m_formErrorName;
            }
        }

        public double FormError
        {
            get
            {
                return m_formError;
            }
            set
            {
                m_formError = value;
            }
        }

        public double PositionError
        {
            get
            {
                return m_positionError;
            }
            set
            {
                m_positionError = value;
            }
        }

        public bool IsConstruction
        {
            get
            {
                switch (this.Type)
                {
                    case CommandType.PCD_Construct_Point:
                    case CommandType.PCD_Construct_Line:
                    case CommandType.CONSTRUCT_PLANE:
                        return true;

                    default:
                        return false;
                }
            }
        }

        /// <summary>
        /// Sorts command types into surface-like and point-like groups; any type not listed, for
        /// example MOVE_ROTARY_AXES, stays NONE.
        /// </summary>
        public FeatureBasicType BasicType
        {
            get
            {
                FeatureBasicType type = FeatureBasicType.None;
                switch (this.Type)
                {
                    case CommandType.PCD_Cylinder:
                    case CommandType.PCD_Cylinder_Bore:
                    case CommandType.PCD_Cylinder_Boss:
                    case CommandType.PCD_Construct_Cylinder:
                    case CommandType.SPHERE:
                    case CommandType.PCD_Plane:
                    case CommandType.PCD_Line:
                    case CommandType.TORUS:
                    case CommandType.COMMENT:
                    case CommandType.PCD_Dimension_Angle:
                    case CommandType.FLATNESS:
                    case CommandType.PCD_Circle:
                    case CommandType.PCD_Circle_Bore:
                    case CommandType.PCD_Circle_Boss:
                    case CommandType.PCD_Circle_Shaft:
                    case CommandType.PCD_Construct_Circle:
                    case CommandType.GROOVE:
                    case CommandType.PCD_Construct_Line:
                    case CommandType.CONSTRUCT_PLANE:
                        type = FeatureBasicType.Line_Type;
                        break;

                    case CommandType.PCD_Corner:
                    case CommandType.PCD_Corner_Inside:
                    case CommandType.PCD_Corner_Outside:
                    case CommandType.PCD_Point:
                    case CommandType.SLOT:
                    case CommandType.STUD:
                    case CommandType.PROJECT_POINT:
                    case CommandType.PCD_Dimension_Distance:
                    case CommandType.WIDTH:
                    case CommandType.LENGTH:
                    case CommandType.STARTPLUSINCLUDENORMALANGLE:
                    case CommandType.ARC:
                    case CommandType.PCD_Construct_Point:
                        type = FeatureBasicType.Point_Type;
                        break;

                }

                return type;
            }
        }

        public CommandStatus Status
        {
            get
            {
                return m_status;
            }
            set
            {
                // Besides storing the status, the setter echoes the new status and the display
                // name to the console on every change.
                m_status = value;

                System.Console.WriteLine( value.ToString() );
                System.Console.WriteLine( this.DisplayName);
            }
        }

        public int FeatureTypeUsedIndex
        {
            get
            {
                return m_FeatureIndex;
            }
            set
            {
                m_FeatureIndex = value;
            }
        }

        public DiameterType IDOD
        {
            get
            {
                return m_IDOD;
            }
            set
            {
                m_IDOD = value;
            }
        }

        public eSpindleType SelectedSpindle
        {
            get
            {
                return m_SpindleType;
            }
            set
            {
                m_SpindleType = value;
            }
        }

        // Given that the measurement may need to move, this method gives the measurement point
        // expected after such movement.
        public virtual double[] NominalMeasurePoint
        {
            get
            {
                // Returns a fresh copy, so callers may change the result without affecting
                // m_nominal.Position.
                double[] val = new double[3];

                m_nominal.Position.CopyTo(val, 0);

                return val;
            }

            set
            {
                m_nominal.Position = value;
            }
        }

        // This method gives the actual point from measurement history
        public virtual double[] ActualMeasurePoint
        {
            get
            {
                double[] val = new double[3];

                m_actual.Position.CopyTo(val, 0);

                return val;
            }

            set
            {
                m_actual.Position = value;
            }
        }

        public double MeasurementHeight
        {
            set
            {
                m_MeasurementHeight = value;
            }
            get
            {
                return m_MeasurementHeight;
            }
        }

        public bool FeatureIsReferencedForAxisMeasurement
        {
            set
            {
                m_useFeatureForAxisMeasurement = value;
                // Clearing the flag also clears the referenced feature name, so a later enable
                // must set the reference again.
                if (!value)
                {
                    m_dependentFeature = string.Empty;
                }
            }

            get
            {
                return m_useFeatureForAxisMeasurement;
            }
        }

        public bool ReportHeight
        {
            get
            {
                return m_useAxisMeasurement;
            }
        }

        public double Reporting3DDistance
        {
            set
            {
                m_AxisEnterValue = value;
            }

            get
            {
                return m_AxisEnterValue;
            }
        }

        public string ReferencedFeatureForAxisMeasurement
        {
            set
            {
                m_dependentFeature = value;
            }

            get
            {
                return m_dependentFeature;
            }
        }

        /// <summary>
        /// Computes a new point by moving the actual position targetDistance along the actual
        /// normal through NCMath.delta; the result goes into a newly allocated array.
        /// </summary>
        public double[] ApplyHeightDistanceto3Axes(double targetDistance)
        {
            double[] measurePoint = new double[3];
            double computedHeightDistance = targetDistance;
            NCMath.delta(m_actual.Position, computedHeightDistance, m_actual.Normal, ref measurePoint);

            return measurePoint;
        }

        /// <summary>
        /// Signed distance from this command's point to a referenced feature, measured along the
        /// probe direction in part coordinates. Plane-like references are intersected with the
        /// probe line, and other references are projected onto that line. The sign tells on which
        /// side of the reference the point lies.
        /// </summary>
        public double ComputeHeightDistance(Command referencedCmd, bool isNominal)
        {
            // The isNominal flag picks the reference geometry, but a reference that has not
            // executed falls back to its nominal point and normal just below.
            double[] referenceMeasurePoint = isNominal ? referencedCmd.NominalMeasurePoint : referencedCmd.ActualMeasurePoint;
            double[] referenceNormal = isNominal ? referencedCmd.NominalNormal : referencedCmd.ActualNormal;

            if (!referencedCmd.IsExecuted)
            {
                referenceMeasurePoint = referencedCmd.NominalMeasurePoint;
                referenceNormal = referencedCmd.NominalNormal;
            }

            // The target is this command's actual point once it has executed and its nominal point
            // otherwise, whatever isNominal says.
            double[] targetMeasurePoint = new double[3];
            this.NominalMeasurePoint.CopyTo(targetMeasurePoint, 0);

            if (IsExecuted)
            {
                this.ActualMeasurePoint.CopyTo(targetMeasurePoint, 0);
            }

            double[] probeVec_Part = GetProbeVectorInPartCoordinates();
            double[] projPoint = new double[3];


            // PLANE and FLATNESS references are intersected with the probe line through the target
            // point; for any other type the reference point is projected onto that line.
            if (referencedCmd.Type == CommandType.PCD_Plane || referencedCmd.Type == CommandType.FLATNESS)
            {
                NCMath.PlaneLineIntersection(probeVec_Part, targetMeasurePoint, referenceNormal, referenceMeasurePoint, ref projPoint);
            }
            else
            {
                NCMath.PointProjectLine3D(targetMeasurePoint, probeVec_Part, referenceMeasurePoint, ref projPoint);
            }

            double[] vecFromTargetPointToProj = new double[3];

            // The vector from the projection back to the target is compared with the probe
            // direction. Example: a target 3 units from the projection in the probe direction
            // gives +3, and the same distance the other way gives -3.
            NCMath.vminus(3, targetMeasurePoint, projPoint, ref vecFromTargetPointToProj);

            double angleBetweenDirectionAndVec = NCMath.AngleBetween3D(vecFromTargetPointToProj, probeVec_Part);

            double computedHeightDistance = NCMath.PointPointDistance(targetMeasurePoint, projPoint) * (angleBetweenDirectionAndVec < 90 ? 1 : -1);

            return computedHeightDistance;
        }

        /// <summary>
        /// After measurement, adjusts m_actual.Position by one of two methods and returns the
        /// result. With a referenced feature, the probe line is intersected with that feature's
        /// actual plane. Without one, the point is shifted along the actual normal so that its
        /// signed height matches the entered distance.
        /// </summary>
        public double[] UpdateMeasuredSurface()
        {
            double[] measurePoint = m_actual.Position;
            double[] probeVec_Part = GetProbeVectorInPartCoordinates();

            if (m_useFeatureForAxisMeasurement)
            {
                // The reference is found by display name in the current program; if it is not
                // there or has not executed, the measured position is kept unchanged.
                Command referencedCmd = ProgramsManager.GetCurrentProgram().GetCommand(m_dependentFeature);

                if (referencedCmd != null && referencedCmd.IsExecuted)
                {
                  
                    NCMath.PlaneLineIntersection(probeVec_Part, m_actual.Position, referencedCmd.ActualNormal, referencedCmd.ActualMeasurePoint, ref measurePoint);
                    m_actual.Position = measurePoint;
                }
            }
            else
            {
                double[] prevMeasurePoint = new double[3];
                this.ActualMeasurePoint.CopyTo(prevMeasurePoint, 0);

                NCMath.PointProjectLine3D(prevMeasurePoint, m_actual.Normal, m_actual.Position, ref measurePoint);

                double[] vecToSurface = new double[3];
                NCMath.vminus(3, prevMeasurePoint, measurePoint, ref vecToSurface);

                // The signed height uses the same rule as ComputeHeightDistance: positive when the
                // offset points along the probe direction, negative otherwise.
                double angleBetweenDirectionAndVec = NCMath.AngleBetween3D(vecToSurface, probeVec_Part);

                double computeHeightDistance = NCMath.PointPointDistance(prevMeasurePoint, measurePoint);
                computeHeightDistance = computeHeightDistance * (angleBetweenDirectionAndVec < 90 ? 1 : -1);

                // A non-zero entered value moves the point along the actual normal by the
                // difference. Example: entered 5.0 and computed 4.8 give a shift of 0.2. Zero
                // means nothing was entered, so the computed height is stored as the entered value
                // and the position is kept.
                if (m_AxisEnterValue != 0.0)
                {
                    double deltaDistance = m_AxisEnterValue - computeHeightDistance;
                    NCMath.delta(m_actual.Position, deltaDistance, m_actual.Normal, ref measurePoint);
                }
                else
                {
                    m_AxisEnterValue = computeHeightDistance;
                    measurePoint = m_actual.Position;
                }


                m_actual.Position = measurePoint;
            }
            return measurePoint;
        }

        // Same as above for constructed features; used to display proper construction of constructed features.
        public virtual double[] NominalConstructionPoint
        {
            get
            {
                double[] val = new double[3];
                m_nominal.Position.CopyTo(val, 0);

                // Only non-construction commands with axis measurement enabled are adjusted; all
                // others get a plain copy of the nominal position.
                if (m_useAxisMeasurement && !this.IsConstruction)
                {
                    if (m_useFeatureForAxisMeasurement)
                    {
                        // If there is no current program or the referenced name is not found, the
                        // unadjusted nominal position is returned.
                        Program program = ProgramsManager.GetCurrentProgram();

                        if (program != null)
                        {
                            Command refCmd = program.GetCommand(m_dependentFeature);

                            if (refCmd != null)
                            {
                                // Point-like types (POINT, SLOT, STUD, PROJECT_POINT) intersect
                                // their own normal line with the referenced plane; all other types
                                // project their point onto that plane.
                                if (this.m_commandType == CommandType.PCD_Point || this.m_commandType == CommandType.SLOT || this.m_commandType == CommandType.STUD || this.m_commandType == CommandType.PROJECT_POINT)
                                {
                                    NCMath.PlaneLineIntersection(this.NominalNormal, this.NominalMeasurePoint, refCmd.NominalNormal, refCmd.NominalMeasurePoint, ref val);
                                }
                                else
                                {
                                    NCMath.PointProjectPlane(refCmd.NominalMeasurePoint, refCmd.NominalNormal, this.NominalMeasurePoint, ref val);
                                }
                            }
                        }
                    }
                    else
                    {
                        // Without a referenced feature, the point is pushed along this command's
                        // nominal normal by the entered distance.
                        double distanceVal = m_AxisEnterValue;
                        NCMath.delta(val, distanceVal, this.NominalNormal, ref val);
                    }
                }

                return val;
            }
        }

        // Same as above for constructed features; used to display proper construction of constructed features.
        public virtual double[] ActualConstructionPoint
        {
            get
            {
                double[] val = new double[3];
                m_actual.Position.CopyTo(val, 0);

                // Mirrors NominalConstructionPoint, using the actual geometry of both this command
                // and the referenced one.
                if (m_useAxisMeasurement && !this.IsConstruction)
                {
                    if (m_useFeatureForAxisMeasurement)
                    {
                        Program program = ProgramsManager.GetCurrentProgram();

                        if (program != null)
                        {
                            Command refCmd = program.GetCommand(m_dependentFeature);

                            if (refCmd != null)
                            {
                                if (this.m_commandType == CommandType.PCD_Point || this.m_commandType == CommandType.SLOT || this.m_commandType == CommandType.STUD || this.m_commandType == CommandType.PROJECT_POINT)
                                {
                                    NCMath.PlaneLineIntersection(this.ActualNormal, this.ActualMeasurePoint, refCmd.ActualNormal, refCmd.ActualMeasurePoint, ref val);
                                }
                                else
                                {
                                    NCMath.PointProjectPlane(refCmd.ActualMeasurePoint, refCmd.ActualNormal, this.ActualMeasurePoint, ref val);
                                }
                            }
                        }
                    }
                    else
                    {
                        double distanceVal = m_AxisEnterValue;
                        NCMath.delta(val, distanceVal, this.ActualNormal, ref val);
                    }

                }

                return val;
            }
        }

        // The measurement point defined by the 3-axis normals and nominal values.
        public virtual double[] NominalReportPoint
        {
           
            get
            {
                double[] val = new double[3];

                m_nominal.Position.CopyTo(val, 0);

                if (m_useAxisMeasurement)
                {
                    double nomDistanceVal = m_AxisEnterValue;

                    if (m_useFeatureForAxisMeasurement)
                    {
                        Program program = ProgramsManager.GetCurrentProgram();

                        if (program != null)
                        {
                            Command refCmd = program.GetCommand(m_dependentFeature);
                        }
                    }
                }

                return val;
            }

            set 
            { 
                
            }
        }

        

        // Same as above for the actual values.
        public virtual double[] ActualReportPoint
        {
            get
            {
                double[] val = new double[3];

                m_actual.Position.CopyTo(val, 0);

                // With axis measurement on, the reported point is the actual position moved along
                // the actual normal. The distance is the entered value or, when the referenced
                // feature exists in the current program, the signed height computed against that
                // feature.
                if (m_useAxisMeasurement)
                {
                    double distanceVal = m_AxisEnterValue;

                    if (m_useFeatureForAxisMeasurement)
                    {
                        Program program = ProgramsManager.GetCurrentProgram();

                        if (program != null)
                        {
                            Command refCmd = program.GetCommand(m_dependentFeature);

                            if (refCmd != null)
                            {
                                // With isNominal false the referenced command's actual geometry is
                                // used, unless it has not executed, in which case its nominal
                                // geometry is.
                                distanceVal = ComputeHeightDistance(refCmd, false);
                            }
                        }
                    }

                    val = ApplyHeightDistanceto3Axes(distanceVal);
                }

                return val;
            }
        }

        public double[] NominalABC
        {
            get
            {
                // ABC getters return copies, and setters copy the caller's values into the stored
                // array, so neither side shares storage.
                double[] val = new double[3];

                m_nominalABC.CopyTo(val, 0);

                return val;
            }

            set
            {
                value.CopyTo(m_nominalABC, 0);
            }
        }

        public double[] ActualABC
        {
            get
            {
                double[] val = new double[3];

                m_actualABC.CopyTo(val, 0);

                return val;
            }

            set
            {
                value.CopyTo(m_actualABC, 0);
            }
        }

        public double[] NominalNormal
        {
            get
            {
                return m_nominal.Normal;
            }
            set
            {
                m_nominal.Normal = value;
            }
        }

        public double[] ActualNormal
        {
            get
            {
                return m_actual.Normal;
            }
            set
            {
                m_actual.Normal = value;
            }
        }


        /// <summary>
        /// Always zero, because the nominal normal is the reference from which ActualAlign is
        /// measured.
        /// </summary>
        public double NominalAlign
        {
            get
            {
                return 0.0;
            }
        }

        public double ActualAlign
        {
            get
            {
                // Angle in degrees between the nominal and actual normals, taken from their dot
                // product; both normals are expected to be unit length. Values at or beyond ±1 are
                // clamped to 0 or 180 so DAcos never sees an out-of-range cosine. Example: a dot
                // product of 0.99985 gives about 1 degree.
                double cosAngle = NCMath.dot(3, m_nominal.Normal, m_actual.Normal);

                if (cosAngle >= 1)
                {
                    return 0;
                }
                else if (cosAngle <= -1)
                {
                    return 180;
                }
                return NCMath.DAcos(cosAngle);
            }

        }
             

        public virtual double[] NominalDirection
        {

            get
            {
                return m_nominal.Axis;
            }
            set
            {
                m_nominal.Axis = value;
            }
        }

        public virtual double[] ActualDirection
        {
            get
            {
                return m_actual.Axis;
            }
            set
            {
                m_actual.Axis = value;
            }
        }


        /// <summary>
        /// The 2D vectors share storage with NominalDirection and ActualDirection (the feature
        /// Axis), so setting a 2D direction angle also changes the direction.
        /// </summary>
        public virtual double[] Actual2DVector
        {
            get
            {
                return m_actual.Axis;
            }
            set
            {
                m_actual.Axis = value;
            }
        }

        public virtual double[] Nominal2DVector
        {
            get
            {
                return m_nominal.Axis;
            }
            set
            {
                m_nominal.Axis = value;
            }
        }
              
        public double NominalRadius
        {
            get
            {
                return m_nominal.Radius;
            }
            set
            {
                m_nominal.Radius = value;
            }
        }

        public double ActualRadius
        {
            get
            {
                return m_actual.Radius;
            }
            set
            {
                m_actual.Radius = value;
            }
        }

        public double NominalDiameter
        {
            get
            {
                return m_nominal.Diameter;
            }
            set
            {
                m_nominal.Diameter = value;
            }
        }

        public double NominalWidth
        {
            get
            {
                return m_nominal.Width;
            }
            set
            {
                m_nominal.Width = value;
            }
        }
                

        public double ActualWidth
        {
            get
            {
                return m_actual.Width;
            }
            set
            {
                m_actual.Width = value;
            }
        }


        public double ActualDiameter
        {
            get
            {
                return m_actual.Diameter;
            }
            set
            {
                m_actual.Diameter = value;
            }
        }

        public virtual double NominalAngle
        {
            get
            {
                return m_nominal.Angle;
            }
            set
            {
                m_nominal.Angle = value;
            }
        }

        public double ActualAngle
        {
            get
            {
                return m_actual.Angle;
            }
            set
            {
                m_actual.Angle = value;
            }
        }
        public double NominalAngleStart
        {
            get
            {
                return m_nominalStartAngle;
            }
            set
            {
                m_nominalStartAngle = value;
                // Also stores the angle as the first corner line direction, using the axes current
                // at that moment, so the start angle and StartCornerAngle stay in step.
                this.StartCornerAngle = value;
            }
        }

        public double NominalIncludeAngle
        {
            get
            {
                return m_nominalIncludeAngle;
            }
            set
            {
                m_nominalIncludeAngle = value;
            }
        }

        public double ActualAngleStart
        {
            get
            {
                double nominalAngleStart, actualAngleStart;

                nominalAngleStart = m_nominalStartAngle;
                // The actual start angle is unwrapped relative to the nominal. Example: nominal 10
                // and actual 355 differ by 345, which is above 180, so -5 is returned.
                actualAngleStart = this.Convert2DVectorToAngle(m_actual.Axis);

                if (actualAngleStart - nominalAngleStart > 180.0)
                {
                    actualAngleStart -= 360.0;
                }
                else if (actualAngleStart - nominalAngleStart < -180.0)
                {
                    actualAngleStart += 360.0;
                }

                return actualAngleStart;
            }
        }        

        /// <summary>
        /// Pushes nominal values from a report back into the command; m_report must already exist,
        /// because Clone is called on it. The X and Y nominals replace the first two point
        /// coordinates while Z is kept, and the Z nominal becomes the entered axis distance.
        /// </summary>
        public virtual void UpdateNominals(ReportParameters report)
        {
            if (report != null )
            {
                m_report.Clone(report);

                EvaluationStruct axis=report.getX();
                EvaluationStruct vector=report.getY();
                EvaluationStruct vector_1 = report.getZ();

                this.NominalMeasurePoint = new double[] { axis.m_nominal, vector.m_nominal, this.NominalMeasurePoint[2] };
                this.Reporting3DDistance = vector_1.m_nominal;

                EvaluationStruct align = report.getAngle();

                // One angle nominal feeds both the 2D direction and NominalAngle, so the two
                // always agree after this call.
                this.Nominal2DDirectionAngle = align.m_nominal;
                this.NominalAngle = align.m_nominal;

                EvaluationStruct diameter = report.getD();
                this.NominalDiameter = diameter.m_nominal;

                EvaluationStruct startAngle = report.getStartAngle();
                this.StartCornerAngle = startAngle.m_nominal;

                EvaluationStruct width = report.getWidth();
                this.NominalWidth = width.m_nominal;

                // Copies the report's axis selection into the default axis object for this command
                // type, so new commands of the same type pick it up.
                ReportAxesManager.ReportAxisObject axisObj;
                Core.ReportAxesManager.getAxisObjectByType(this.m_commandType, out axisObj);
                ReportAxisListClass list = report.ReportAxis;
                axisObj.UpdateAxesDefault(ref list);
              }
        }

        public ReportParameters ToleranceParameters
        {
            get
            {
                // Default report settings are created first if none exist, so the getter never
                // returns null.
                this.BuildReportParameters();
                return m_report;
            }

            set
            {
                // Any assignment marks the program as changed before the new settings are copied
                // into m_report.
                Core.GlobalManager.SetDirty();

                m_report.Clone(value);

                EvaluationStruct replace_Axes = null;

                if ( this.m_nominal != null )
                {
                    double[] point = this.NominalReportPoint;

                    replace_Axes = value.getX();
                    if (replace_Axes.m_usedforcmd)
                    {
                        point[(int)MachineAxesEnum.X] = replace_Axes.m_nominal;
                    }

                    replace_Axes = value.getY();
                    if (replace_Axes.m_usedforcmd)
                    {
                        point[(int)MachineAxesEnum.Y] = replace_Axes.m_nominal;
                    }

                    replace_Axes = value.getZ();
                    if (replace_Axes.m_usedforcmd)
                    {
                        point[(int)MachineAxesEnum.Z] = replace_Axes.m_nominal;
                    }

                    this.NominalReportPoint = point;

                    // Diameter is overwritten only when its tolerance entry is marked as used by
                    // this command; width, direction angle and start angle below are always taken
                    // from the report.
                    replace_Axes = value.getD();
                    if (replace_Axes.m_usedforcmd)
                    {
                        this.NominalDiameter = replace_Axes.m_nominal;
                    }

                    replace_Axes = value.getWidth();
                    this.NominalWidth = replace_Axes.m_nominal;

                    replace_Axes = value.getAngle();
                    this.Nominal2DDirectionAngle = replace_Axes.m_nominal;

                    replace_Axes = value.getStartAngle();
                    this.NominalAngleStart = replace_Axes.m_nominal;
                }                
            }
        }

        public int NumTolChecked
        {
            get
            {
                return m_numTolChecked;
            }
            set
            {
                m_numTolChecked = value;
            }
        }


        public int NumTolFailed
        {
            get
            {
                return m_numTolFailed;
            }
            set
            {
                m_numTolFailed = value;
            }
        }

        public virtual MeasurementFace Face
        {
            get
            {
                return m_face;
            }
            set
            {
                m_face = value;
            }
        }

        public MeasurementFace ClearancePlaneFace
        {
            get
            {
                return m_clearancePlane.Face;
            }
            set
            {
                m_clearancePlane.Face = value;
            }
        }

        public CylinderClearancePlaneData CylinderClearancePlane
        {
            get
            {
                return m_cylinderClearancePlane;
            }
        }

        public double ClearancePlaneHeight
        {
            get
            {
                return m_clearancePlane.Height;
            }
            set
            {
                m_clearancePlane.Height = value;
            }
        }

        public virtual double StartCornerAngle
        {
            get
            {
                // Both corner angles convert through the current major/minor axes, so a face
                // change between setting and reading an angle changes the value read back.
                return this.Convert2DVectorToAngle(m_firstLineDir);
            }
            set
            {
                this.ConvertAngleTo2DVector(value, ref m_firstLineDir);
            }
        }

        public virtual double EndCornerAngle
        {
            get
            {
                return this.Convert2DVectorToAngle(m_secondLineDir);
            }
            set
            {
                this.ConvertAngleTo2DVector(value, ref m_secondLineDir);
            }
        }

        public virtual double Nominal2DDirectionAngle
        {
            get
            {
                // Converts the nominal 2D vector to an angle in the current major/minor frame; the
                // setter goes the other way and stores a new vector.
                return this.Convert2DVectorToAngle(this.Nominal2DVector);
            }
            set
            {
                double[] val = new double[3];

                this.ConvertAngleTo2DVector(value, ref val);
                this.Nominal2DVector = val;
            }
        }

        public virtual double Actual2DDirectionAngle
        {
            get
            {
                // The actual angle is unwrapped relative to the nominal. Example: nominal 10 and
                // actual 350 give 340, which is above 180, so -10 is returned.
                double nomAngle = this.Convert2DVectorToAngle(this.Nominal2DVector);
                double actualAngle = this.Convert2DVectorToAngle(this.Actual2DVector);

                if (actualAngle - nomAngle > 180.0)
                {
                    actualAngle -= 360.0;
                }
                else if (actualAngle - nomAngle < -180.0)
                {
                    actualAngle += 360.0;
                }

                return actualAngle;
            }
            set
            {
                double[] val = new double[3];

                this.ConvertAngleTo2DVector(value, ref val);
                this.Actual2DVector = val;
            }
        }

        public int ValidAxis
        {
            get
            {
                // Returns the index of the third axis, the axis along the face normal after
                // DetermineAxes.
                return m_third;
            }
        }

        public double[] TranslatePoint
        {
            get
            {
                // Frame parameters are copied both ways, so the command's arrays are never shared
                // with callers.
                double[] val = new double[3];

                m_translatePoint.CopyTo(val,0);

                return val;
            }
            set
            {
                value.CopyTo(m_translatePoint, 0);
            }
         }

        public double[] RotAngles
        {
            get
            {
                double[] val = new double[3];

                m_rotAngles.CopyTo(val, 0);

                return val;
            }
            set
            {
                value.CopyTo(m_rotAngles, 0);
            }
        }

        public double[] WristAngles
        {
            get
            {
                double[] val = new double[3];

                m_wristAngles.CopyTo(val, 0);

                return val;
            }
            set
            {
                value.CopyTo(m_wristAngles, 0);
            }
        }


        public FeatureFrameOriginType FeatureFrameType
        {
            set
            {
                m_featureFrameOrigin = value;
            }

            get
            {
                return m_featureFrameOrigin;
            }
        }

        public double[] TeachInPartCoords
        {
            get
            {
                double[] val = new double[3];

                m_teachInPartCoords.CopyTo(val, 0);

                return val;
            }
            set
            {
                value.CopyTo(m_teachInPartCoords, 0);
            }
        }

        public double[] TeachInRotatedWork
        {
          get
          {
                double[] val = new double[3];

                m_teachInRotatedWork.CopyTo(val, 0);

                return val;
            }
           set
            {
                value.CopyTo(m_teachInRotatedWork, 0);
            }
        }

        protected virtual void BuildReportParameters()
        {
            // The evaluation list is cleared on every call, but default report settings are
            // created only when m_report is null. Settings that were loaded or assigned are
            // therefore never replaced by defaults.
            m_evaluationParametersList = new List<EvaluationStruct>(); 

            if (m_report == null)
            {               
                ReportAxesManager.ReportAxisObject axisObj;
                // Gives the default on/off state of each report item for this command type.
                Core.ReportAxesManager.getAxisObjectByType(this.m_commandType, out axisObj);    // Get default axes settings of this command.
                ReportAxisListClass list = new ReportAxisListClass();
                MachineManager machineManager = Core.MachineManager;

                // X, Y and Z defaults depend on the face measured in part coordinates rather than
                // only on the command-type defaults.
                list.ReportX = ReportDefaultAxisAvailable(MachineAxesEnum.X);
                list.ReportY = ReportDefaultAxisAvailable(MachineAxesEnum.Y);
                list.ReportZ = ReportDefaultAxisAvailable(MachineAxesEnum.Z);

                list.ReportD = axisObj.checkAxisDefault(ExpressionType.D);
                list.ReportALIGN = axisObj.checkAxisDefault(ExpressionType.ALIGN);
                list.ReportFORM = axisObj.checkAxisDefault(ExpressionType.FORM);
                list.ReportANGLE = axisObj.checkAxisDefault(ExpressionType.ANGLE);
                list.ReportSTARTANGLE = axisObj.checkAxisDefault(ExpressionType.STARTANGLE);
                list.ReportDISTBETWEEN = axisObj.checkAxisDefault(ExpressionType.DISTBETWEEN);
                list.ReportWIDTH = axisObj.checkAxisDefault(ExpressionType.WIDTH);

                // An angle-to-axis item is on only when the type default allows it and the face
                // does not exclude that direction.
                list.ReportAngleToX = axisObj.checkAxisDefault(ExpressionType.ANGLETOX) && ReportDefaultAnglesAvailable(DirectionType.X);
                list.ReportAngleToY = axisObj.checkAxisDefault(ExpressionType.ANGLETOY) && ReportDefaultAnglesAvailable(DirectionType.Y);
                list.ReportAngleToZ = axisObj.checkAxisDefault(ExpressionType.ANGLETOZ) && ReportDefaultAnglesAvailable(DirectionType.Z);

                list.ReportPOSITION = axisObj.checkAxisDefault(ExpressionType.POSITION);
                list.ReportPARALLELISM = axisObj.checkAxisDefault(ExpressionType.Parallelism);
                list.ReportPERPENDICULARITY = axisObj.checkAxisDefault(ExpressionType.Perpendicularity);
                list.ReportCONCENTRICITY = axisObj.checkAxisDefault(ExpressionType.Concentricity);
                list.ReportCylindricity = axisObj.checkAxisDefault(ExpressionType.Cylindricity);

                // The new settings get default angle tolerances before they are used anywhere.
                m_report = new ReportParameters(list);
                m_report.ResetAngleToleranceDefaults();
            }
        }

        public List<EvaluationStruct> GetReportParametersList()
        {
            // Returns whatever the BuildReportParameters in use put into the list; the base
            // version leaves it empty.
            this.BuildReportParameters();

            return m_evaluationParametersList;
        }

        public void DoEvaluationWork()
        {
            this.BuildReportParameters();
        }

        /// <summary>
        /// Resets the tolerance counts (m_numTolChecked and m_numTolFailed).
        /// </summary>
        public void ResetTolChecks()
        {
            m_numTolChecked = 0;
            m_numTolFailed = 0;
        }

        /// <summary>
        /// Evaluates one nominal/actual pair, records it, and counts it toward the tallies only
        /// when it is used by the command, reported, and has a real band (minus below plus).
        /// Example: tolerances -0.05/+0.05 on nominal 10.00 with actual 10.07 count as one check;
        /// whether it also counts as a failure depends on m_outoftol.
        /// </summary>
        protected void EvaluateParameter(ref EvaluationStruct target, double pNom, double pActual, bool m_usedforcmd = true)
        {
            GlobalUtility.getEvaluation(ref target, pNom, pActual);
            target.m_usedforcmd = m_usedforcmd;
            m_evaluationParametersList.Add(target);

            if (target.m_usedforcmd && target.m_isReported && target.m_minusTol < target.m_plusTol)
                IncreaseTolCheck(target);
        }

        protected void EvaluateFormParameter( )
        {
            // Form error is evaluated against a nominal of zero under the command's form name, and
            // it counts toward the tallies only when its plus tolerance is positive.
            EvaluationStruct thisform = m_report.getForm();
            m_report.FormErrorName = this.FormErrorName;
            GlobalUtility.getEvaluation(ref thisform, 0.0, this.FormError);
            thisform.FormTitle = this.FormErrorName;      
            m_evaluationParametersList.Add(thisform);

            if (thisform.m_usedforcmd && thisform.m_isReported && thisform.m_plusTol > 0)
                this.IncreaseTolCheck(thisform);
        }

        /// <summary>
        /// Position error is twice the radial offset in the plane of the major and minor axes of
        /// the face measured in part coordinates. Example: offsets of 0.03 and 0.04 on those axes
        /// give 2 × 0.05 = 0.10. The DetermineAxes call here changes m_major and m_minor for later
        /// conversions too.
        /// </summary>
        protected void EvaluatePositionParameter( double[] xy )
        {           
            EvaluationStruct positionErr = m_report.getPosition();
            MeasurementFace face = CaculateWorkFaceInPartForReport();
            DetermineAxes(face);

            this.PositionError = 2.0 * Math.Sqrt(xy[this.m_major] * xy[this.m_major] + xy[this.m_minor] * xy[this.m_minor]);
            GlobalUtility.getEvaluation(ref positionErr, 0.0, this.PositionError);
            m_evaluationParametersList.Add(positionErr);

            if (positionErr.m_usedforcmd && positionErr.m_isReported && positionErr.m_plusTol > 0)
                this.IncreaseTolCheck(positionErr);
        }

        protected void IncreaseTolCheck(EvaluationStruct error)
        {
            // Every call adds a check, and a non-zero out-of-tolerance flag also adds a failure.
            m_numTolChecked++;

            if (error.m_outoftol != 0)
                m_numTolFailed++;
        }

        protected virtual void GetLearnOffset()
        {            
            // Reloads the offset values from the machine for the offset name already stored, then
            // replaces the command's work offset with them.
            WorkOffsets _workoffset = new WorkOffsets();
            _workoffset.gName = this.m_workOffset.gName;
            Core.MachineManager.GetMachineWorkOffset(_workoffset.gName, ref _workoffset.gAxes );
            //Here copy the whole gName as well as gAxes;
            _workoffset.CopyTo(ref this.m_workOffset);
            System.Console.WriteLine("NCLiteCore.Commands.Command.GetLearnOffset()  " + this.m_workOffset.gName + " : " + this.m_workOffset.gAxes.AxesString);
        }

               
        //Checks if this command depends on another command.
        public virtual bool HasDependent( Command target )
        {
            return false;
        }

        //Passes back the MoveRotaryAxes command that applies to this command.
        public virtual void GetMoveRotaryAxesCommand( out CommandMoveRotaryAxes moveRotaryAxesCmd )
        {
            moveRotaryAxesCmd = null;
            return;
        }

        public virtual bool IsFeature()
        {
            return false;
        }

        public virtual bool IsDiemension()
        {
            return false;
        }

        public virtual bool NeedReported()
        {
            return false;
        }

        public virtual bool IsDefineRotaryAxes()
        {
            return false;
        }

        public virtual bool IsSupportConstructAngle()
        {
            // True for point-like types and for PLANE; every other surface type is excluded.
            return this.BasicType == FeatureBasicType.Point_Type || this.Type == CommandType.PCD_Plane;
        }

        public bool IsSupportConcentricity()
        {
            return this.CategoryType == CommandType.PCD_Cylinder || this.Type == CommandType.SPHERE || this.Type == CommandType.CONSTRUCT_PLANE || this.Type == CommandType.GROOVE;
        }

        public bool IsSupportConstructCylinder()
        {
            return this.CategoryType == CommandType.PCD_Cylinder || this.Type == CommandType.GROOVE || this.Type == CommandType.SPHERE;
        }
        

        public virtual void GetTransform(out NCLiteCore.MathRoutines.Transform xform)
        {
            // Returns a copy of m_transform once a transform has been built, otherwise a newly
            // constructed Transform; both are written to the debug output.
            xform = new NCLiteCore.MathRoutines.Transform();

            if (m_transformBuilt)
            {
                m_transform.CopyTo(ref xform);
            }

            NCMath.DebugTransform("==== GetTransform returning " + DisplayName, xform);
            NCMath.DebugTransform("==== GetTransform m_transform is " + DisplayName, m_transform);
        }

        public virtual void Save(XmlDocument xmlDoc, XmlNode xmlParent)
        {
            // The base Save writes only the common attributes and elements, which the base Load
            // reads back through LoadCommons.
            this.SaveCommons(xmlDoc, xmlParent);
        }

        public virtual void Load(XmlDocument xmlDoc, XmlElement xmlParent)
        {
            this.LoadCommons(xmlDoc, xmlParent);
        }

        protected virtual void LoadCommons(XmlDocument xmlDoc, XmlElement xmlParent)
        {
            // Starts from an empty ReportParameters. Because m_report is then non-null,
            // BuildReportParameters will not apply defaults later, and LoadReportParameters can
            // fill it in.
            m_report = new ReportParameters();
            XMLUtilities.GetAttribute(xmlDoc, xmlParent, "DisplayName", out this.m_dispName);
            XMLUtilities.GetAttribute(xmlDoc, xmlParent, "UsedFeatureIndex", out this.m_FeatureIndex);

            //Gets and sets the nominal normal of the loaded command
            double[] normals = new double[3];
            // The nominal normal is overwritten only when a Normal element with a Nominal value
            // exists; m_nominal must already be created.
            if (XMLUtilities.GetElementValue(xmlDoc, xmlParent, "Normal", "Nominal", ref normals))
            {
                this.m_nominal.Normal = normals;
            }

            XMLUtilities.GetElementValue(xmlDoc, xmlParent, "Comment", "Context", out this.m_strComment);
        }

        protected virtual void SaveCommons(XmlDocument xmlDoc, XmlNode xmlParent)
        {
            XmlElement xmlElement = null;

            // Commands that report get default report settings created before anything is written.
            if (this.NeedReported())
            {
                if (m_report == null)
                    this.BuildReportParameters();
            }

            // Attribute and element names here must match those read in LoadCommons: DisplayName,
            // UsedFeatureIndex, Normal/Nominal and Comment/Context.
            XMLUtilities.AddAttribute(xmlDoc, (XmlElement)xmlParent, "DisplayName", this.m_dispName, true);
            XMLUtilities.AddAttribute(xmlDoc, (XmlElement)xmlParent, "UsedFeatureIndex", this.m_FeatureIndex, true);

            // Commands without nominal geometry write no Normal element, and LoadCommons then
            // keeps whatever normal the command already has.
            if (this.m_nominal != null)
            {                
                xmlElement = xmlDoc.CreateElement("Normal");
                xmlParent.AppendChild(xmlElement);

                //Nominal for Normal
                XMLUtilities.AddAttribute(xmlDoc, xmlElement, "Nominal", this.NominalNormal, true, 3);
            }

            xmlElement = xmlDoc.CreateElement("Comment");
            xmlParent.AppendChild(xmlElement);
            XMLUtilities.AddAttribute(xmlDoc, xmlElement, "Context", this.m_strComment, true);
        }

        public virtual void XmlOutput(XmlDocument xmlDoc, XmlNode xmlNode) { }

        protected void AdjustAngleForRotaryAxis(ref double val, MachineAxesEnum axis, bool isClockwise)
        {
            //adjust the angle from a zero-based coordinate to machine tool notation.

            double rAngle = 0.0;

            // Changes a zero-based angle into machine notation. A counter-clockwise axis negates
            // the angle, Cy is shifted by 90 degrees, and the result is wrapped once toward
            // 0..360. Example: 30 degrees on a counter-clockwise Cy axis becomes -30, then -120,
            // then 240.
            if (axis == MachineAxesEnum.A)
            {
                rAngle = 0.0;
            }
            else if (axis == MachineAxesEnum.B)
            {
                rAngle = 90.0;
            }
            else
            {
                rAngle = 0.0;
            }

            if (!isClockwise)
            {
                val = val * -1.0;
            }

            val = val - rAngle;

            if (val < 0)
            {
                val = val + 360;
            }

            if (val > 360)
            {
                val = val - 360.0;                
            }
        }

        // only called for rotary axes
        protected void MapOffsetToRange(ref double val, MachineAxesEnum axis)
        {
            // The value is left unchanged when the machine has no tables or when both axis limits
            // are zero. An out-of-range value is shifted by one turn and kept only if it then
            // fits. Examples: with limits -180..180, 200 becomes 160; with limits 0..360, -10
            // becomes 350.
            MachineManager mManager = Core.MachineManager;

            if (mManager.GetActiveModel().NumTables > 0)
            {
                RotaryAxisData rData = mManager.GetRotaryAxisFromMachine(axis);

                double min = rData.AxisDef.NegtiveLimit;
                double max = rData.AxisDef.PlusLimit;

                if (min == 0 && max == 0)
                {
                    return;
                }

                if (val < min || val > max)
                {
                    double wval = val;

                    if (wval < min)
                    {
                        wval += 360.0;
                    }
                    if (wval >= max)
                    {
                        wval -= 360.0;
                    }

                    if (wval >= min && wval <= max)
                    {
                        val = wval;
                    }
                }
            }
        }

        public bool GenerateReportLines(out LineInfo[] s, int width)
        {
            bool reportReady = false;

            // Builds fixed-width text lines: feature name, optional comment, a header with every
            // ReportTitle, then one field per enabled item. A command that does not report gets a
            // single-entry array and true.
            if (this.IsReportOK())
            {
                this.BuildReportParameters();
                // Fields are formatted from a separate ReportParameters filled from m_report,
                // while the enabled flags are read from m_report itself.
                ReportParameters _Report = new ReportParameters();
                _Report.Clone(this.m_report);

                ExpressionType[] typeList = null;

                ReportTitle[] titleList = null;

                // Enum.GetNames lists names in order of their underlying values, so the header
                // columns follow that order.
                string[] names = Enum.GetNames(typeof(ReportTitle));
                titleList = new ReportTitle[names.Length];

                for (int i = 0; i < names.Length; ++i)
                {
                    ReportTitle enumValue = (ReportTitle)Enum.Parse(typeof(ReportTitle), names[i]);
                    titleList[i] = enumValue;
                }

                // The order of these checks fixes the order of the report rows, from the X, Y, Z
                // positions down to cylindricity.
                List<ExpressionType> type = new List<ExpressionType>();
                if (m_report != null)
                {
                    if (m_report.ReportAxis.ReportX)
                    {
                        type.Add(ExpressionType.X);
                    }
                    if (m_report.ReportAxis.ReportY)
                    {
                        type.Add(ExpressionType.Y);
                    }
                    if (m_report.ReportAxis.ReportZ)
                    {
                        type.Add(ExpressionType.Z);
                    }
                    if (m_report.ReportAxis.ReportD)
                    {
                        type.Add(ExpressionType.D);
                    }
                    if (m_report.ReportAxis.ReportALIGN)
                    {
                        type.Add(ExpressionType.ALIGN);
                    }
                    if (m_report.ReportAxis.ReportSTARTANGLE)
                    {
                        type.Add(ExpressionType.STARTANGLE);
                    }
                    if (m_report.ReportAxis.ReportANGLE)
                    {
                        type.Add(ExpressionType.ANGLE);
                    }                    
                    if (m_report.ReportAxis.ReportWIDTH)
                    {
                        type.Add(ExpressionType.WIDTH);
                    }
                    if (m_report.ReportAxis.ReportDISTBETWEEN)
                    {
                        type.Add(ExpressionType.DISTBETWEEN);
                    }
                    if (m_report.ReportAxis.ReportFORM)
                    {
                        type.Add(ExpressionType.FORM);
                    }

                    if ( m_report.ReportAxis.ReportAngleToX )
                    {
                        type.Add( ExpressionType.ANGLETOX );
                    }
                    if ( m_report.ReportAxis.ReportAngleToY )
                    {
                        type.Add( ExpressionType.ANGLETOY );
                    }
                    if ( m_report.ReportAxis.ReportAngleToZ )
                    {
                        type.Add( ExpressionType.ANGLETOZ );
                    }
                    if ( m_report.ReportAxis.ReportPOSITION )
                    {
                        type.Add( ExpressionType.POSITION );
                    }
                    if ( m_report.ReportAxis.ReportPARALLELISM )
                    {
                        type.Add( ExpressionType.Parallelism );
                    }
                    if ( m_report.ReportAxis.ReportPERPENDICULARITY )
                    {
                        type.Add( ExpressionType.Perpendicularity );
                    }
                    if ( m_report.ReportAxis.ReportCONCENTRICITY )
                    {
                        type.Add( ExpressionType.Concentricity );
                    }
                    if ( m_report.ReportAxis.ReportRunoutCenterline )
                    {
                        type.Add( ExpressionType.RunoutCenterline );
                    }
                    if ( m_report.ReportAxis.ReportCylindricity )
                    {
                        type.Add( ExpressionType.Cylindricity );
                    }
                }

                typeList = type.ToArray();

                List<LineInfo> lineInfoList = new List<LineInfo>();

                string name = this.DisplayName;
                
                //Insert Name//
                lineInfoList.Add(GlobalUtility.Add_FeatureInfo(name));

                //Insert Comment//
                if (!string.IsNullOrEmpty(this.Comment))
                {
                    lineInfoList.Add(GlobalUtility.Add_FeatureComment(this.Comment));
                }

                lineInfoList.Add(GlobalUtility.Add_Header(titleList, width));

                reportReady = this.ReportAxes(_Report, ref lineInfoList, typeList, titleList, width);

                // The array is one entry longer than the lines built, and every entry is blanked
                // first, so the final entry is always empty.
                s = new LineInfo[lineInfoList.Count + 1];               
                this.InitializeArray( ref s );
               
                lineInfoList.ToArray().CopyTo(s, 0);
            }
            else
            {
                s = new LineInfo[1];
                reportReady = true;
            }

            return reportReady;

        }

        protected bool ReportAxes(ReportParameters report, ref List<LineInfo> lineInfoList, ExpressionType[] typeList, ReportTitle[] titleList, int width)
        {
            // Refreshes the major, minor and third indices from m_face, replacing whatever an
            // earlier DetermineAxes call set.
            this.DetermineAxes();
            ExpressionType majorAxisType = GetAxisType(m_major);
            ExpressionType minorAxisType = GetAxisType(m_minor);
            ExpressionType thirdAxisType = GetAxisType(m_third);
            ExpressionType majorVectorType = VectorType(m_major);
            ExpressionType minorVectorType = VectorType(m_minor);
            ExpressionType thirdVectorType = VectorType(m_third);

            bool shouldReportAxis = true;//should report X,Y and Z in this report;
            bool shouldReportVector = true;//should report the X, Y and Z vectors in this report;

            //count Axis and Vector
            int axisCount = 0;
            int vectorCount = 0;
            for (int i = 0; i < typeList.Length; ++i)
            {
                if (typeList[i] == ExpressionType.X || typeList[i] == ExpressionType.Y || typeList[i] == ExpressionType.Z)
                {
                    axisCount++;
                }
                if (typeList[i] == ExpressionType.I || typeList[i] == ExpressionType.J || typeList[i] == ExpressionType.K)
                {
                    vectorCount++;
                }
            }
            // Requesting all three axes, or all three vectors, turns off the per-axis matching,
            // and those entries then go through the general path in list order.
            if (axisCount > 2)
            {
                shouldReportAxis = false;
            }
            if (vectorCount > 2)
            {
                shouldReportVector = false;
            }

            for (int i = 0; i < typeList.Length; ++i)
            {
                if (shouldReportAxis)
                {
                    if (typeList[i] == ExpressionType.X || typeList[i] == ExpressionType.Y || typeList[i] == ExpressionType.Z)
                    {
                        // Major, minor and third are X, Y and Z in some order, so every axis entry
                        // matches one branch and is added under its own type.
                        if (typeList[i] == majorAxisType)
                        {
                            lineInfoList.Add(GlobalUtility.Add_field(majorAxisType, titleList, report, width));
                        }
                        else if (typeList[i] == minorAxisType)
                        {
                            lineInfoList.Add(GlobalUtility.Add_field(minorAxisType, titleList, report, width));
                        }
                        else if (typeList[i] == thirdAxisType)
                        {
                            lineInfoList.Add(GlobalUtility.Add_field(thirdAxisType, titleList, report, width));
                        }
                        continue;
                    }
                }
                if (shouldReportVector)
                {
                    if (typeList[i] == ExpressionType.I || typeList[i] == ExpressionType.J || typeList[i] == ExpressionType.K)
                    {
                        if (typeList[i] == majorVectorType)
                        {
                            lineInfoList.Add(GlobalUtility.Add_field(majorVectorType, titleList, report, width));
                        }
                        else if (typeList[i] == minorVectorType)
                        {
                            lineInfoList.Add(GlobalUtility.Add_field(minorVectorType, titleList, report, width));
                        }
                        else if (typeList[i] == thirdVectorType)
                        {
                            lineInfoList.Add(GlobalUtility.Add_field(thirdVectorType, titleList, report, width));
                        }
                        continue;
                    }
                }

                // Entries that are neither axes nor vectors get a plain field, and a
                // RunoutCenterline entry is followed by the runout table.
                lineInfoList.Add(GlobalUtility.Add_field(typeList[i], titleList, report, width));
                if ( typeList[i] == ExpressionType.RunoutCenterline )
                {
                    AddRunoutInfoList( lineInfoList, m_runoutInfoList, width );
                }
            }

            return true;
        }

        protected void AddRunoutInfoList( List<LineInfo> lineInfoList, List<RunoutInfo> runoutInfoList, int width )
        {
            // A header is always written; an empty runout list therefore produces the header
            // alone.
            lineInfoList.Add( GlobalUtility.RunoutDeviationList_Add_Header( width ) );
            foreach ( RunoutInfo rInfo in runoutInfoList )
            {
                lineInfoList.Add( GlobalUtility.RunoutDeviationList_Add_Line( rInfo, width ) );
            }
        }

        public void CloneReport( ReportParameters src )
        {
            // Replaces m_report with a new instance filled from src, so later changes to src do
            // not reach this command through this call.
            m_report = new ReportParameters();
            this.m_report.Clone( src );
        }

        public bool Report(out List<ReportLine> s)
        {
            // Structured-line version of GenerateReportLines. It returns false with an empty list
            // when the report has no axes for display, and true with an empty list for commands
            // that do not report.
            if (this.IsReportOK())
            {
                this.BuildReportParameters();
                ReportParameters _Report = new ReportParameters();
                _Report.Clone(this.m_report);
                if (!_Report.CheckAxesForDisplay)
                {
                    s = new List<ReportLine>();
                    return false;
                }

                string[] names = Enum.GetNames(typeof(ReportTitle));
                ReportTitle[] titleList = new ReportTitle[names.Length];

                for (int i = 0; i < names.Length; ++i)
                {
                    ReportTitle enumValue = (ReportTitle)Enum.Parse(typeof(ReportTitle), names[i]);
                    titleList[i] = enumValue;
                }


                s = new List<ReportLine>();


                string name = this.DisplayName;
                GlobalUtility.CreateLine(s, FeatureReportLineType.FEATURE_INFO, name);

                if (!string.IsNullOrEmpty(this.Comment))
                {
                    GlobalUtility.CreateLine(s, FeatureReportLineType.Comment, this.Comment);
                }

                GlobalUtility.CreateHeader(s, titleList);

                return this.ReportAxes(_Report, ref s, titleList);
            }
            else
            {
                s = new List<ReportLine>();
                return true;
            }
        }

        public virtual bool IsReportOK()
        {
            return false;
        }

        protected bool ReportAxes(ReportParameters report, ref List<ReportLine> s, ReportTitle[] titleList)
        {
            // Applies the same selection rules as the text version, but the types come from the
            // report's own list instead of a fixed order.
            ExpressionType[] typeList = report.ReportAxis.getAllReportType().ToArray();
            this.DetermineAxes();
            ExpressionType majorAxisType = GetAxisType(m_major);
            ExpressionType minorAxisType = GetAxisType(m_minor);
            ExpressionType thirdAxisType = GetAxisType(m_third);
            ExpressionType majorVectorType = VectorType(m_major);
            ExpressionType minorVectorType = VectorType(m_minor);
            ExpressionType thirdVectorType = VectorType(m_third);

            bool shouldReportAxis = true;//should report X,Y and Z in this report;
            bool shouldReportVector = true;//should report the X, Y and Z vectors in this report;

            //count Axis and Vector
            int axisCount = 0;
            int vectorCount = 0;
            for (int i = 0; i < typeList.Length; ++i)
            {
                if (typeList[i] == ExpressionType.X || typeList[i] == ExpressionType.Y || typeList[i] == ExpressionType.Z)
                {
                    axisCount++;
                }
                if (typeList[i] == ExpressionType.I || typeList[i] == ExpressionType.J || typeList[i] == ExpressionType.K)
                {
                    vectorCount++;
                }
            }
            if (axisCount > 2)
            {
                shouldReportAxis = false;
            }
            if (vectorCount > 2)
            {
                shouldReportVector = false;
            }

            for (int i = 0; i < typeList.Length; ++i)
            {
                if (shouldReportAxis)
                {
                    if (typeList[i] == ExpressionType.X || typeList[i] == ExpressionType.Y || typeList[i] == ExpressionType.Z)
                    {
                        if (typeList[i] == majorAxisType)
                        {
                            GlobalUtility.CreateAxis(s, majorAxisType, titleList, report);
                        }
                        else if (typeList[i] == minorAxisType)
                        {
                            GlobalUtility.CreateAxis(s, minorAxisType, titleList, report);
                        }
                        else if (typeList[i] == thirdAxisType)
                        {
                            GlobalUtility.CreateAxis(s, thirdAxisType, titleList, report);
                        }
                        continue;
                    }
                }
                if (shouldReportVector)
                {
                    if (typeList[i] == ExpressionType.I || typeList[i] == ExpressionType.J || typeList[i] == ExpressionType.K)
                    {
                        if (typeList[i] == majorVectorType)
                        {
                            GlobalUtility.CreateAxis(s, majorVectorType, titleList, report);
                        }
                        else if (typeList[i] == minorVectorType)
                        {
                            GlobalUtility.CreateAxis(s, minorVectorType, titleList, report);
                        }
                        else if (typeList[i] == thirdVectorType)
                        {
                            GlobalUtility.CreateAxis(s, thirdVectorType, titleList, report);
                        }
                        continue;
                    }
                }

                GlobalUtility.CreateAxis(s, typeList[i], titleList, report);
                if (typeList[i] == ExpressionType.RunoutCenterline)
                {
                    GlobalUtility.CreateRunoutReportInfo( s, m_runoutInfoList );
                }
            }

            return true;
        }

        public void CloseCommand()
        {
            // Any status other than INSPECTING_COMPLETE or NOT_INSPECTED becomes
            // LEARNING_COMPLETE, and the global learning command is always cleared.
            if (Status != CommandStatus.Done && Status != CommandStatus.NOT_INSPECTED)
                Status = CommandStatus.LEARNING_COMPLETE;

            Core.ProgramsManager.LearningCommand = null;
        }

        public void DetermineAxes(MeasurementFace face)
        {
            // FROM_TIP is treated as Z_PLUS. The third axis is the face normal axis, and major and
            // minor follow it in cyclic order (X, Y, Z as 0, 1, 2). X faces give major Y, minor Z,
            // third X; Y faces give major Z, minor X, third Y; Z faces and any other value give
            // major X, minor Y, third Z.
            if (face == MeasurementFace.FROM_TIP)
                face = MeasurementFace.ZPlus;


            if (face == MeasurementFace.XMinus || face == MeasurementFace.XPlus)
            {
                m_major = (int)MachineAxesEnum.Y;
            }
            else if (face == MeasurementFace.YMinus || face == MeasurementFace.YPlus)
            {
                m_major = (int)MachineAxesEnum.Z;
            }
            else
            {
                m_major = (int)MachineAxesEnum.X;
            }

            m_minor = (m_major + 1) % 3;
            m_third = (m_major + 2) % 3;

            this.m_majorSign = this.m_minorSign = 1;

            // Faces after Z_PLUS in the enum flip the third sign, so the third axis vector points
            // along the negative machine direction for those faces.
            if (face > MeasurementFace.ZPlus)
            {
                m_thirdSign = -1;
            }
            else
            {
                m_thirdSign = 1;
            }

            // Off-diagonal entries are cleared and diagonal entries set to 1, then the third sign
            // is applied, leaving three signed unit vectors along the chosen machine axes.
            m_majorAxis[this.m_minor] =
                 m_majorAxis[this.m_third] =
                 m_minorAxis[this.m_third] =
                 m_minorAxis[this.m_major] =
                 m_thirdAxis[this.m_major] =
                 m_thirdAxis[this.m_minor] =
                 0.0;

            m_majorAxis[this.m_major] =
                m_minorAxis[this.m_minor] =
                m_thirdAxis[this.m_third] =
                1.0;

            m_thirdAxis[this.m_third] = this.m_thirdSign;
        }

        protected void DetermineAxes()
        {
            DetermineAxes(m_face);

            // The clearance axis follows the clearance plane face; X faces and any other value,
            // including FROM_TIP, give X.
            if (m_clearancePlane.Face == MeasurementFace.ZMinus || m_clearancePlane.Face == MeasurementFace.ZPlus)
            {
                m_clearAxis = MachineAxesEnum.Z;
            }
            else if (m_clearancePlane.Face == MeasurementFace.YPlus || m_clearancePlane.Face == MeasurementFace.YMinus)
            {
                m_clearAxis = MachineAxesEnum.Y;
            }
            else
            {
                m_clearAxis = MachineAxesEnum.X;
            }

        }

        // For derived classes, must get face to be used for determining face of measure in part coords
        public virtual MeasurementFace CaculateWorkFaceInPartForReport()
        {
            MeasurementFace rtnFace = MeasurementFace.FROM_TIP;

            // FROM_TIP is returned as it is. Otherwise the third axis vector of m_face is carried
            // from feature to part coordinates as a direction and classified, so the result
            // depends on the current m_featureTransform.
            if (m_face == MeasurementFace.FROM_TIP)
            {
                return rtnFace;
            }

            this.DetermineAxes();

            double[] tAxis = new double[3];

            m_thirdAxis.CopyTo(tAxis, 0);

            NCMath.normalize(3, ref tAxis);

            this.FeatureToPart(false, tAxis, ref tAxis);

            return this.CaculateWorkFaceByThirdAxis(tAxis);
        }

        public virtual MeasurementFace CaculateWorkFaceByThirdAxis(double[] thirdAxis)
        {
            MeasurementFace rtnFae = (MeasurementFace)(-1);
            // Chooses the face whose axis component exceeds 0.9 in size, testing X, then Y, then
            // Z. A tilted vector such as (0.6, 0, 0.8) matches none and returns -1 cast to
            // MeasurementFace.
            if (thirdAxis[(int)MachineAxesEnum.X] > 0.9)
            {
                rtnFae = MeasurementFace.XPlus;
            }
            else if (thirdAxis[(int)MachineAxesEnum.X] < -0.9)
            {
                rtnFae = MeasurementFace.XMinus;
            }
            else if (thirdAxis[(int)MachineAxesEnum.Y] > 0.9)
            {
                rtnFae = MeasurementFace.YPlus;
            }
            else if (thirdAxis[(int)MachineAxesEnum.Y] < -0.9)
            {
                rtnFae = MeasurementFace.YMinus;
            }
            else if (thirdAxis[(int)MachineAxesEnum.Z] > 0.9)
            {
                rtnFae = MeasurementFace.ZPlus;
            }
            else if (thirdAxis[(int)MachineAxesEnum.Z] < -0.9)
            {
                rtnFae = MeasurementFace.ZMinus;
            }

            return rtnFae;
        }

        protected virtual bool ReportDefaultAxisAvailable(MachineAxesEnum axis)
        {
            bool rtnBool = false;

            MachineManager _machineManager = Core.MachineManager;
            // On machines with a wrist, a missing tip or a tip angle that is not a multiple of 90
            // degrees means no axis can be ruled out, so every axis is offered. Example: a tip at
            // 45 degrees leaves remainder 45; tips at 0, 90 or 180 go on to the face test.
            if (_machineManager.NumWrists > 0)
            {
                if (m_tip == null)
                {
                    return true;
                }

                if (Math.Abs(m_tip.AngleLocation) % 90 != 0)
                {
                    return true;
                }
            }

            MeasurementFace thisFace = this.CaculateWorkFaceInPartForReport();

            // A face that cannot be determined offers every axis.
            if (thisFace == MeasurementFace.FROM_TIP || thisFace == (MeasurementFace)(-1))
            {
                return true;
            }
            

            // Lines and planes report only the axis along the face normal, ANGLE_BETWEEN reports
            // all three, and every other command reports the two axes lying in the face. Example:
            // a CYLINDER measured on Z_PLUS reports X and Y but not Z.
            switch (axis)
            {
                case MachineAxesEnum.X:
                    if (this.m_commandType == CommandType.PCD_Line || this.m_commandType == CommandType.PCD_Plane)
                    {
                        if (thisFace == MeasurementFace.XMinus || thisFace == MeasurementFace.XPlus)
                        {
                            rtnBool = true;
                        }
                    }
                    else if (this.m_commandType == CommandType.PCD_Dimension_Angle)
                    {
                        rtnBool = true;
                    }
                    else
                    {
                        if (thisFace != MeasurementFace.XMinus && thisFace != MeasurementFace.XPlus)
                        {
                            rtnBool = true;
                        }
                    }
                    break;

                case MachineAxesEnum.Y:
                    if (this.m_commandType == CommandType.PCD_Line || this.m_commandType == CommandType.PCD_Plane)
                    {
                        if (thisFace == MeasurementFace.YMinus || thisFace == MeasurementFace.YPlus)
                        {
                            rtnBool = true;
                        }
                    }
                    else if (this.m_commandType == CommandType.PCD_Dimension_Angle)
                    {
                        rtnBool = true;
                    }
                    else
                    {
                        if (thisFace != MeasurementFace.YMinus && thisFace != MeasurementFace.YPlus)
                        {
                            rtnBool = true;
                        }
                    }
                    break;

                case MachineAxesEnum.Z:
                    if (this.m_commandType == CommandType.PCD_Line || this.m_commandType == CommandType.PCD_Plane)
                    {
                        if (thisFace == MeasurementFace.ZMinus || thisFace == MeasurementFace.ZPlus)
                        {
                            rtnBool = true;
                        }
                    }
                    else if (this.m_commandType == CommandType.PCD_Dimension_Angle)
                    {
                        rtnBool = true;
                    }
                    else
                    {
                        if (thisFace != MeasurementFace.ZMinus && thisFace != MeasurementFace.ZPlus)
                        {
                            rtnBool = true;
                        }
                    }
                    break;
            }

            return rtnBool;
        }

        protected virtual bool ReportDefaultAnglesAvailable(DirectionType direction)
        {
            int major = 0;
            int minor = 1;
            int third = 2;

            // Gets the axis indices for the command's face from AxesUtility, then offers the angle
            // to every direction except the one whose integer value equals the minor index.
            AxesUtility.DetermineAxes(Face, out major, out minor, out third);
            return (minor != (int)direction);
        }

        public void UpdateReportAxes()
        {
            DetermineAxes();
        }

        protected void InitializeArray(ref LineInfo[] lineArray)
        {
            // Resets every entry to colour level 0 and an empty text before lines are copied in.
            for (int i = 0; i < lineArray.Length; i++)
            {
                lineArray[i].clrLevel = 0;
                lineArray[i].LineText = string.Empty;
            }
        }

        protected ExpressionType GetAxisType(int axis)
        {
            // Any index other than 0 or 1 maps to Z, and VectorType below follows the same rule.
            if (axis == 0)
            {
                return ExpressionType.X;
            }
            else if (axis == 1)
            {
                return ExpressionType.Y;
            }
            else
            {
                return ExpressionType.Z;
            }
        }

        protected ExpressionType VectorType(int axis)
        {
            if (axis == 0)
            {
                return ExpressionType.I;
            }
            else if (axis == 1)
            {
                return ExpressionType.J;
            }
            else
            {
                return ExpressionType.K;
            }
        }

        public void TriggerUI()
        {
            CommandArgs args = new CommandArgs(CommandArgsType.TriggerUI);
            TriggerUIWithArgs(args);
        }

        public void TriggerUIWithArgs(CommandArgs args)
        {
            // Nothing happens when no handler is attached.
            if (hTriggerPointEventHandler != null)
            {
                hTriggerPointEventHandler(args);
            }
        }

        public virtual bool MeasuredUsableX()
        {
            return false;
        }

        public virtual bool MeasuredUsableY()
        {
            return false;
        }

        public virtual bool MeasuredUsableZ()
        {
            return false;
        }

        public virtual bool MeasuredUsableA()
        {
            return false;
        }

        public virtual bool MeasuredUsableB()
        {
            return false;
        }

        public virtual bool MeasuredUsableC()
        {
            return false;
        }

        public virtual bool DefinesPointInFace(MeasurementFace face)
        {
            return false;
        }

        public virtual bool DefinesLineInFace(MeasurementFace face)
        {
            return false;
        }

        public virtual double[] Nominal3DVectorAngles
        {
            get
            {
                return m_NominalVectorAngles;
            }
            set
            {
                value.CopyTo( m_NominalVectorAngles, 0 );
            }
        }

        protected void ConvertAngleToFeatureVector(double angle, ref double[] vector)
        {
            VectorConvert.ConvertAngleToFeatureVector( angle, ref vector );
        }        

        protected double ConvertFeatureVectorToAngle(double[] vector)
        {
            return VectorConvert.ConvertFeatureVectorToAngle(vector);
        }

        protected void ConvertAngleTo2DVector(double angle, ref double[] vector)
        {
            // Both 2D conversions use the current axis indices and signs, so they must follow the
            // DetermineAxes call for the intended face.
            VectorConvert.ConvertAngleTo2DVector( angle, ref vector, m_major, m_minor, m_third, m_majorSign, m_minorSign );
        }

        public double Convert2DVectorToAngle(double[] vector)
        {
            return VectorConvert.Convert2DVectorToAngle( vector, m_major, m_minor, m_third, m_majorSign, m_minorSign );
        }

        protected void ConvertAnglesTo3DVector(double[] angles, ref double[] vector)
        {
            // angles[0] is the elevation toward the third axis and angles[1] the direction within
            // the major/minor plane. Example on Z_PLUS: (0, 45) gives (0.7071, 0.7071, 0). An
            // elevation of 90 gives the third-axis vector, because the in-plane ratio is forced to
            // zero near |sin| = 1.
            this.DetermineAxes();

            vector[m_third] = m_thirdSign * NCMath.DSin(angles[0]);

            double ratio = 0.0;

            if ( Math.Abs(vector[m_third]) < 0.999999 )
            {
                ratio = Math.Sqrt(1.0 - vector[m_third] * vector[m_third]);
            }

            vector[m_major] = m_majorSign * ratio * NCMath.DCos(angles[1]);
            vector[m_minor] = m_minorSign * ratio * NCMath.DSin(angles[1]);
        }

        protected void ConvertAnglesTo3DVectorZAxis(double[] angles, ref double[] vector)
        {
            // Same construction fixed to machine Z, ignoring the face and signs, and the result is
            // normalized.
            vector[(int)MachineAxesEnum.Z] = NCMath.DSin(angles[0]);

            double ratio = 0.0;

            if ( Math.Abs(vector[(int)MachineAxesEnum.Z]) < 0.999999 )
            {
                ratio = Math.Sqrt(1.0 - vector[(int)MachineAxesEnum.Z] * vector[(int)MachineAxesEnum.Z]);
            }

            vector[(int)MachineAxesEnum.X] = ratio * NCMath.DCos(angles[1]);
            vector[(int)MachineAxesEnum.Y] = ratio * NCMath.DSin(angles[1]);

            NCMath.normalize(3, ref vector);
        }

        protected void Convert3DVectorToAngles(double[] vector, ref double[] angles)
        {
            double[] tvector = new double[3];
            // Works on a copy, so the caller's vector is not changed. The vector should be unit
            // length, because its dot product with the third axis is passed straight to DAcos.
            vector.CopyTo(tvector, 0);

            this.DetermineAxes();

            double dval = NCMath.DAcos(NCMath.dot(3, m_thirdAxis, tvector));

            // Example on Z_PLUS: (0.7071, 0.7071, 0) is 90 degrees from the third axis, giving
            // elevation 0 and azimuth 45; (0, 0, 1) gives elevation 90 and azimuth 0.
            angles[0] = (90.0 - dval);

            // A vector with almost no component in the major/minor plane has no defined direction
            // there, so its azimuth is set to 0, as it is when the vector is within 0.000001
            // degrees of the third axis.
            bool zeroHelper = Math.Abs(NCMath.dot(3, m_majorAxis, tvector)) < 0.0001 && Math.Abs(NCMath.dot(3, m_minorAxis, tvector)) < 0.0001;

            if ( Math.Abs(dval) < 0.000001 || zeroHelper)
            {
                angles[1] = 0;
            }
            else
            {                
                angles[1] = NCMath.DAtan2(tvector[m_minor] * m_minorSign, tvector[m_major] * m_majorSign);

                // An azimuth that is a full turn within rounding is folded to 0.
                if (Math.Abs( angles[1] - 360.0 ) < 0.000001)
                {
                    angles[1] = 0;
                }
            }
        }

        protected void Convert3DVectorToAnglesZAxis(double[] vector, ref double[] angles)
        {
            double[] tvector = new double[3];
            vector.CopyTo(tvector, 0);

            // Normalized first, so any non-zero length works. Example: (0, 0, 2) gives elevation
            // 90 and azimuth 0.
            NCMath.normalize(3, ref tvector);

            double dval = NCMath.DAcos(tvector[(int)MachineAxesEnum.Z]);

            angles[0] = (90.0 - dval); 
            
            if (Math.Abs(dval) < 0.000001)
            {
                angles[1] = 0;
            }
            else
            {
                angles[1] = NCMath.DAtan2(tvector[(int)MachineAxesEnum.Y], tvector[(int)MachineAxesEnum.X]);
            }
        }        

        public virtual void CheckForThingsToDo() { }

        public void MachineToPart(bool isPoint, double[] inPoint, ref double[] outPoint)
        {
            // Frame changes between machine, part and feature coordinates. Callers pass isPoint
            // false for directions such as normals and probe vectors, and true for positions.
            m_partTransform.aaforw(isPoint, inPoint, ref outPoint);
        }

        public void PartToMachine(bool isPoint, double[] inPoint, ref double[] outPoint)
        {
            m_partTransform.aaback(isPoint, inPoint, ref outPoint);
        }

        public void PartToFeature(bool isPoint, double[] inPoint, ref double[] outPoint)
        {
            m_featureTransform.aaforw(isPoint, inPoint, ref outPoint);
        }

        public void FeatureToPart(bool isPoint, double[] inPoint, ref double[] outPoint)
        {
            m_featureTransform.aaback(isPoint, inPoint, ref outPoint);
        }

        public void MachineToFeature(bool isPoint, double[] inPoint, ref double[] outPoint)
        {
            // Machine to feature goes through part coordinates via a temporary, so both
            // m_partTransform and m_featureTransform must already be set.
            double[] temp = new double[3];

            this.MachineToPart(isPoint, inPoint, ref temp);
            this.PartToFeature(isPoint, temp, ref outPoint);
        }

        public void FeatureToMachine(bool isPoint, double[] inPoint, ref double[] outPoint)
        {
            double[] temp = new double[3];

            // The reverse chain applies the inverse maps in the opposite order: feature to part,
            // then part to machine.
            this.FeatureToPart(isPoint, inPoint, ref temp);
            this.PartToMachine(isPoint, temp, ref outPoint);
        }

        //Returns the deviation used to update the tool offset for this command.
        //Diameter based commands use the diameter deviation, width based commands the width deviation,
        //distance commands the distance deviation; other features use the deviation of the actual point
        //along the nominal normal in a temporary feature coordinate system.
        public double GetDeviationInNormalForUpdateTool()
        {
            double deviationInZForUpdateTool = 0.0;

            // Diameter, width, distance, angle-between and construction commands use size
            // differences, and the listed types flip the sign. Example in this branch: nominal
            // diameter 20.00 and actual 20.05 give +0.05, or -0.05 for a sphere, groove, slot or
            // angle-between command.
            if (this.CategoryType == CommandType.DIMENSION || this.Type == CommandType.PCD_Dimension_Distance || this.Type == CommandType.WIDTH || this.Type == CommandType.PCD_Dimension_Angle || this.CategoryType == CommandType.PCD_Constructed_Feature)
            {
                bool needOpositeSign = (this.Type == CommandType.SPHERE || this.Type == CommandType.GROOVE || this.Type == CommandType.PCD_Dimension_Distance
                                        || this.Type == CommandType.SLOT || this.Type == CommandType.PCD_Dimension_Angle);
                if (this.CategoryType == CommandType.DIMENSION || this.CategoryType == CommandType.PCD_Constructed_Feature || this.Type == CommandType.PCD_Dimension_Angle)
                {
                    deviationInZForUpdateTool = needOpositeSign ? (this.NominalDiameter - this.ActualDiameter) : (this.ActualDiameter - this.NominalDiameter);
                }
                else if (this.Type == CommandType.PCD_Dimension_Distance || this.Type == CommandType.WIDTH)
                {
                    // WIDTH uses actual minus nominal width, while DISTANCE is in the flipped list
                    // and uses nominal minus actual.
                    deviationInZForUpdateTool = needOpositeSign ? (this.NominalWidth - this.ActualWidth) : (this.ActualWidth - this.NominalWidth);
                }
            }
            else if (this.CategoryType == CommandType.DISTANCE_BETWEEN)
            {
                // Every DISTANCE_BETWEEN category command is expected to be a CommandDistance
                // here; the deviation is actual minus nominal distance.
                NCLiteCore.Commands.ConstructedFeature.CommandDistance distanceCmd = this as NCLiteCore.Commands.ConstructedFeature.CommandDistance;
                deviationInZForUpdateTool = distanceCmd.ActualDistanceBetween - distanceCmd.NominalDistanceBetween;
            }
            else
            {
                double[] actualPointInFeatureCoordSys = new double[3];

                try
                {
                    // A temporary frame is built at the nominal point with Z along the nominal
                    // normal, and the actual point is expressed in it. This replaces
                    // m_featureTransform. Example: normal (0, 0, 1) and actual 0.02 below nominal
                    // give Z = -0.02 and a deviation of +0.02.
                    this.BuildTempFeatureTransformForCaculation(NominalMeasurePoint, NominalNormal);
                    this.PartToFeature(true, ActualMeasurePoint, ref actualPointInFeatureCoordSys);

                }
                catch (Exception ex)
                {
                    // A failure while building the frame or converting the point is logged and not
                    // passed on. The zero vector stays, so the deviation is 0 unless the branch
                    // below replaces it.
                    Bugout.CreateException( ex );
                    Console.WriteLine("GetDeviationInZForUpdateTool" + ex.StackTrace);

                    Bugout.WriteException( ex );
                }

                //Array index only indicates the axis number in feature coordinates, no need to consider about its sign
                int adjustSign = 1;
                // Component 2 (feature Z) is used unless the branch below picks another.
                int indexIn3Axis = 2;               
                MachineManager machManager=Core.MachineManager;               

                Bugout.WriteFile( DebugLevels.Important, "<Tool update> OEM={0}, hasSubspindle={1}", NCGUtility.OEM.ToString(), machManager.HasSubSpindle);
                Bugout.WriteFile( DebugLevels.Important, "<Tool update> feature name={0}", DisplayName);

                // Applies only for one OEM type on mill-turn machines with more than three axes.
                // The component and sign then come from the wrist angle and the feature's face,
                // using the rotary command that applies to this command.
                if (NCGUtility.OEM == eOEMType.MICRON && machManager.IsAxesMoreThan3Machine && machManager.isMillTurn())
                {
                    CommandMoveRotaryAxes rotaryAngleCommand = ProgramsManager.GetCurrentProgram().getRotaryAxesDefByCommand( this );
                    // The rotary command's tip and part transform are set first, so its probe
                    // vector can be expressed in machine coordinates.
                    rotaryAngleCommand.SetProbeTipInWristAngle();
                    rotaryAngleCommand.SetPartTransform();
                    double[] probeVec = rotaryAngleCommand.GetProbeVectorInPartCoordinates();
                    rotaryAngleCommand.PartToMachine(false, probeVec, ref probeVec);

                    Bugout.WriteFile( DebugLevels.Important, "<Tool update> Move rotary probe vector under machine coord={0}", probeVec );
                    
                    // if the machine has a sub spindle, the compensation direction is reversed when probing towards it

                    if (machManager.HasSubSpindle)
                    {
                        double[] baseVec = new double[3] { 0.0, 0.0, -1.0 };
                        // The dot product with (0, 0, -1) is positive exactly when the probe
                        // vector has a negative machine Z component.
                        if (NCMath.dot(3, probeVec, baseVec) > 0)
                        {
                            adjustSign = -1;
                        }
                        Bugout.WriteFile( DebugLevels.Important, "<Tool update> compDir={0}", adjustSign);
                    }


                    // check if we are in vector angle
                    double dWristAngle = 0.0;
                    if (rotaryAngleCommand.GetWristAxisAngle(out dWristAngle))
                    {
                        MeasurementFace featureFace = WorkFaceUtility.GetFace(this.NominalNormal);

                        // Example at wrist ±90 on face Z_PLUS: component 0 is used and the sign is
                        // negated once.
                        if (dWristAngle == 90 || dWristAngle == -90)//in vector angle, so depending on the rotary face, index 0 or index 1 was adjusted
                        {
                            if (featureFace == MeasurementFace.ZMinus || featureFace == MeasurementFace.ZPlus)
                            {
                                indexIn3Axis = 0;
                                adjustSign = featureFace == MeasurementFace.ZPlus ? -1 * adjustSign : adjustSign;
                            }
                            else if (featureFace == MeasurementFace.XMinus || featureFace == MeasurementFace.XPlus)
                            {
                                indexIn3Axis = 2;
                                adjustSign = featureFace == MeasurementFace.XMinus ? -1 * adjustSign : adjustSign;
                            }
                            else//y_MINUS or y_PLUS
                            {
                                indexIn3Axis = 1;
                                adjustSign = featureFace == MeasurementFace.YPlus ? -1 * adjustSign : adjustSign;
                            }
                        }
                        else if (dWristAngle == 0 || dWristAngle == 180 || dWristAngle == -180)
                        {
                            if (featureFace == MeasurementFace.ZMinus || featureFace == MeasurementFace.ZPlus)
                            {
                                indexIn3Axis = 2;
                            }
                            else if (featureFace == MeasurementFace.XMinus || featureFace == MeasurementFace.XPlus)
                            {
                                indexIn3Axis = 0;
                                adjustSign = featureFace == MeasurementFace.XMinus ? -1 * adjustSign : adjustSign;
                            }
                            else//y_MINUS or y_PLUS
                            {
                                indexIn3Axis = 1;
                                if (dWristAngle == 0)
                                {
                                    adjustSign = featureFace == MeasurementFace.YMinus ? -1 * adjustSign : adjustSign;
                                }
                                else
                                {
                                    adjustSign = featureFace == MeasurementFace.YPlus ? -1 * adjustSign : adjustSign;
                                }
                            }
                        }
                        // When the wrist angle is known, the vector becomes nominal minus actual
                        // in part coordinates, replacing the feature-frame value. Wrist angles
                        // other than those listed keep index 2 and the sign chosen so far.
                        NCMath.vminus(3, NominalMeasurePoint, ActualMeasurePoint, ref actualPointInFeatureCoordSys);
                    } 
                }
                // The chosen component is negated and multiplied by the sign to give the
                // deviation.
                deviationInZForUpdateTool = (-1.0) * actualPointInFeatureCoordSys[indexIn3Axis] * adjustSign;
            }

            return deviationInZForUpdateTool;
        }

        private void BuildTempFeatureTransformForCaculation(double[] origin, double[] zAxis)
        {
            // Builds an orthonormal frame at origin with Z along zAxis and stores it in
            // m_featureTransform. Whichever of machine X or Y is closer to perpendicular to zAxis
            // seeds the cross products, so they never collapse to zero. Example: zAxis (1, 0, 0)
            // uses Y, giving X = Y×Z = (0, 0, -1) and Y = Z×X = (0, 1, 0).
            double[] newX = new double[3];
            double[] newY = new double[3];

            newX[0] = 1.0;
            newY[1] = 1.0;

            if (System.Math.Abs(NCMath.dot(3, newX, zAxis)) < System.Math.Abs(NCMath.dot(3, newY, zAxis)))
            {
                NCMath.cross(zAxis, newX, ref newY);
                NCMath.cross(newY, zAxis, ref newX);
            }
            else
            {
                NCMath.cross(newY, zAxis, ref newX);
                NCMath.cross(zAxis, newX, ref newY);
            }

            NCMath.normalize(3, ref newX);
            NCMath.normalize(3, ref newY);
            NCMath.normalize(3, ref zAxis);

            this.m_featureTransform.Set(origin, newX, newY, zAxis);
        }

        public double[] GetProbeVectorInPartCoordinates()
        {
            // Unit probe direction in part coordinates. The nominal probe offset is negated once
            // always, and once more when the measured length is negative, so only a negative
            // length keeps the offset's own direction. Example: offset (0, 0, 50) with a positive
            // length gives (0, 0, -1). m_tip and m_partTransform must be set.
            double[] temp = new double[3];

            m_tip.Probe_Offset_Nominal.CopyTo(temp, 0);

            if (m_tip.Measured_Length < 0.0)
            {
                NCMath.dscale(3, -1, ref temp);
            }
            NCMath.dscale(3, -1, ref temp);

            NCMath.normalize(3, ref temp);

            this.MachineToPart(false, temp, ref temp);

            return temp;
        }

        // build the transform from part coords to machine from the three rotary angles in internal coordinates.
        // The offsets are updated when the machine finishes moving, so the rotary angles at probing
        // are held on to and passed in to this routine.
        public bool BuildPartTransform(double[] rotaryAngles)
        {
            MachineManager mm = Core.MachineManager;

            // first calulate the machine coords, and then call the kinematics engine with those coord
            double[] mcoords = new double[3];

            // The machine rotary coordinates are the held angles plus the work offset's ABC
            // values. Example: commanded B 90 with offset B 0.5 gives 90.5.
            mcoords[0] = rotaryAngles[0] + m_workOffset.gAxes.ABC[0];
            mcoords[1] = rotaryAngles[1] + m_workOffset.gAxes.ABC[1];
            mcoords[2] = rotaryAngles[2] + m_workOffset.gAxes.ABC[2];

            bool rc = mm.GetPartTransform(mcoords, m_workOffset.gAxes, ref this.m_partTransform);
            // The built flag is set whatever the kinematics call returned, and that result is
            // passed back to the caller.
            m_transformBuilt = true;

            return rc;
        }

        protected void BuildTransformOnMachine(ref NCLiteCore.MathRoutines.Transform xform)
        {
            // build transform of the tool on the machine

            double[] origin = new double[3];
            // Tool frame in machine coordinates at the zero origin. Z is the probe vector taken to
            // part and back to machine coordinates. Y starts at machine Y, with the wrist axis's
            // entry also set to 1, and X = Y × Z.
            double[] Xaxis = new double[3];
            double[] Yaxis = new double[3]{0.0,1.0,0.0};
            double[] Zaxis = new double[3];
            
            Zaxis = GetProbeVectorInPartCoordinates();
            NCMath.normalize(3, ref Zaxis);
            PartToMachine(false, Zaxis, ref Zaxis);
            MachineManager mm = Core.MachineManager;

            MachineAxesEnum wristAxis = MachineAxesEnum.B;

            if (mm.GetWristAxis(ref wristAxis))
            {
                // The wrist axis becomes an index by its distance from Bx in the enum.
                int idx = (int)wristAxis - (int)MachineAxesEnum.A;
                Yaxis[idx] = 1;
            }

            // Xaxis = Yaxis cross Zaxis
            NCMath.cross(Yaxis, Zaxis, ref Xaxis);
            NCMath.normalize(3, ref Xaxis);
            NCMath.normalize(3, ref Yaxis);
            NCMath.normalize(3, ref Zaxis);

            xform.Set(origin, Xaxis, Yaxis, Zaxis);
        }
        
        protected void BuildTmpFeatureTransformBasedMachineCoords(double[] origin, ref NCLiteCore.MathRoutines.Transform xform)
        {
            //Create a temporary Feature Transform;
            xform = new NCLiteCore.MathRoutines.Transform();

            double[] Xaxis = new double[3];
            double[] Yaxis = new double[3];
            double[] Zaxis = new double[3];

            Xaxis[0] = 1.0;
            Yaxis[1] = 1.0;
            Zaxis = GetProbeVectorInPartCoordinates();

            if (System.Math.Abs(NCMath.dot(3, Xaxis, Zaxis)) < System.Math.Abs(NCMath.dot(3, Yaxis, Zaxis)))
            {
                NCMath.cross(Zaxis, Xaxis, ref Yaxis);
                NCMath.cross(Yaxis, Zaxis, ref Xaxis);
            }
            else
            {
                NCMath.cross(Yaxis, Zaxis, ref Xaxis);
                NCMath.cross(Zaxis, Xaxis, ref Yaxis);
            }

            NCMath.normalize(3, ref Xaxis);
            NCMath.normalize(3, ref Yaxis);
            NCMath.normalize(3, ref Zaxis);

            xform.Set(origin, Xaxis, Yaxis, Zaxis);
        }

        protected virtual void BuildFeatureTransformBasedMachineCoords(double[] origin)
        {
            //Create Feature Transform and Feature Normal Transform
            double[] Xaxis = new double[3];
            double[] Yaxis = new double[3];
            double[] Zaxis = new double[3];

            // m_featureTransform gets the probe-vector frame at origin in part coordinates. Then
            // the origin and axes are mapped to machine coordinates for m_transform. The feature
            // transform has to be set before the axes are converted in place below.
            Xaxis[0] = 1.0;
            Yaxis[1] = 1.0;
            Zaxis = GetProbeVectorInPartCoordinates();

            if (System.Math.Abs(NCMath.dot(3, Xaxis, Zaxis)) < System.Math.Abs(NCMath.dot(3, Yaxis, Zaxis)))
            {
                NCMath.cross(Zaxis, Xaxis, ref Yaxis);
                NCMath.cross(Yaxis, Zaxis, ref Xaxis);
            }
            else
            {
                NCMath.cross(Yaxis, Zaxis, ref Xaxis);
                NCMath.cross(Zaxis, Xaxis, ref Yaxis);
            }

            NCMath.normalize(3, ref Xaxis);
            NCMath.normalize(3, ref Yaxis);
            NCMath.normalize(3, ref Zaxis);

            m_featureTransform.Set(origin, Xaxis, Yaxis, Zaxis);

            double[] temp = new double[3];
            PartToMachine(true, origin, ref temp);

            PartToMachine(false, Xaxis, ref Xaxis);
            PartToMachine(false, Yaxis, ref Yaxis);
            PartToMachine(false, Zaxis, ref Zaxis);
            m_transform.Set(temp, Xaxis, Yaxis, Zaxis);
        }

        protected virtual void BuildFeatureTransform(double[] origin)
        {
            //Create Feature Transform and Feature Normal Transform
            double[] Xaxis = new double[3];
            double[] Yaxis = new double[3];
            double[] Zaxis = new double[3];
            // On machines with more than three axes, Z is the probe vector, X the rotary command's
            // primary direction, and Y = Z × X. Other machines use the machine axes. If no rotary
            // command applies, the method returns without changing either transform.
            if (Core.MachineManager.IsAxesMoreThan3Machine)
            {
                CommandMoveRotaryAxes cmd;
                GetMoveRotaryAxesCommand(out cmd);
                if (cmd == null)
                {
                    System.Console.WriteLine("*****NCLiteCore.Commands.Command.BuildFeatureTransform(double[])*** is null!");
                    return;
                }
                Zaxis = GetProbeVectorInPartCoordinates();
                cmd.GetPrimaryDirection().CopyTo(Xaxis, 0);
                NCMath.cross(Zaxis, Xaxis, ref Yaxis);
            }
            else
            {
                Xaxis[0] = 1.0;
                Yaxis[1] = 1.0;
                Zaxis[2] = 1.0;
            }

            NCMath.normalize(3, ref Xaxis);
            NCMath.normalize(3, ref Yaxis);
            NCMath.normalize(3, ref Zaxis);

            m_featureTransform.Set(origin, Xaxis, Yaxis, Zaxis);

            // The same frame is then placed in machine coordinates for m_transform by converting
            // the origin as a point and the axes as directions.
            double[] temp = new double[3];
            PartToMachine(true, origin, ref temp);

            PartToMachine(false, Xaxis, ref Xaxis);
            PartToMachine(false, Yaxis, ref Yaxis);
            PartToMachine(false, Zaxis, ref Zaxis);
            m_transform.Set(temp, Xaxis, Yaxis, Zaxis);
        }

        public CommandMoveRotaryAxes NextMoveRotaryAxes
        {
            get
            {
                // Walks the rotary commands in program order and returns the one after the command
                // that applies to this one, matched by display name. It returns the first rotary
                // command when none applies, and null when the applying one is last or the list is
                // empty.
                CommandMoveRotaryAxes nextAxes=null;
                Program program=NCLiteCore.ProgramsManager.GetCurrentProgram();
                CommandMoveRotaryAxes curAxes = program.getRotaryAxesDefByCommand(this);
                List<Command> list = program.getCommandsByType(CommandType.PCD_MOVE_ROTARY_AXES);
                bool isNext = false;

                foreach (Command item in list)
                {
                    CommandMoveRotaryAxes _cmd = item as CommandMoveRotaryAxes;
                    if (isNext || curAxes == null)
                    {
                        nextAxes = _cmd;
                        break;
                    }
                    if (_cmd.DisplayName == curAxes.DisplayName)
                    {
                        isNext = true;
                    }
                }
                return nextAxes;
            }
        }

        public CommandMoveRotaryAxes RotaryAxisDef
        {
            get
            {
                Program program = NCLiteCore.ProgramsManager.GetCurrentProgram();
                CommandMoveRotaryAxes defaultMoveRotaryAxesCmd = program.getRotaryAxesDefByCommand(this);
                // When this command is not found in the current program by its display name, the
                // program's last rotary definition is returned in place of the lookup result.
                Command conductCommand = program.GetCommand(this.DisplayName);

                if (conductCommand == null)
                {
                    defaultMoveRotaryAxesCmd = program.getLastRTAxesDef();
                }

                return defaultMoveRotaryAxesCmd;
            }
        }

        public bool TransformBuilt
        {
            get
            {
                return m_transformBuilt;
            }
            set
            {
                m_transformBuilt = value;
            }
        }


        protected bool LoadReportParameters(XmlDocument xmlDoc, XmlElement xmlParent)
        {
            // Reads tolerances from the Report child into m_report, which LoadCommons must have
            // created. A loaded file version of 0 reads nothing, and false is returned only when
            // the Report element is missing.
            if (ProgramsManager.LoadedFileVersion > 0)
            {

                bool IsEnabled;
                XmlElement Report = XMLUtilities.GetElement(xmlDoc, xmlParent, "Report");

                if (Report == null)
                {
                    return false;
                }

                // Position and distance-between commands have no X, Y or Z entries. For other
                // commands the Enabled flags are read only above version 214, while plus and minus
                // tolerances are read for every version.
                if ( m_commandType != CommandType.POSITION && m_commandType != CommandType.DISTANCE_BETWEEN )
                {
                    if ( ProgramsManager.LoadedFileVersion > 214 && XMLUtilities.GetElementValue( xmlDoc, Report, "X", "Enabled", out IsEnabled ) )
                    {
                        m_report.ReportAxis.ReportX = IsEnabled;
                    }
                    XMLUtilities.GetElementValue( xmlDoc, Report, "X", "plusTol", out this.m_report.getX().m_plusTol );
                    XMLUtilities.GetElementValue( xmlDoc, Report, "X", "minTol", out this.m_report.getX().m_minusTol );

                    if ( ProgramsManager.LoadedFileVersion > 214 && XMLUtilities.GetElementValue( xmlDoc, Report, "Y", "Enabled", out IsEnabled ) )
                    {
                        m_report.ReportAxis.ReportY = IsEnabled;
                    }
                    XMLUtilities.GetElementValue( xmlDoc, Report, "Y", "plusTol", out this.m_report.getY().m_plusTol );
                    XMLUtilities.GetElementValue( xmlDoc, Report, "Y", "minTol", out this.m_report.getY().m_minusTol );

                    if ( ProgramsManager.LoadedFileVersion > 214 && XMLUtilities.GetElementValue( xmlDoc, Report, "Z", "Enabled", out IsEnabled ) )
                    {
                        m_report.ReportAxis.ReportZ = IsEnabled;
                    }
                    XMLUtilities.GetElementValue( xmlDoc, Report, "Z", "plusTol", out this.m_report.getZ().m_plusTol );
                    XMLUtilities.GetElementValue( xmlDoc, Report, "Z", "minTol", out this.m_report.getZ().m_minusTol );
                }

                // Diameter tolerances apply to dimension and construction commands, angle-between
                // and cones.
                if (this.m_categoryType == CommandType.DIMENSION || this.m_categoryType == CommandType.PCD_Constructed_Feature || this.m_commandType == CommandType.PCD_Dimension_Angle || this.m_commandType == CommandType.CONE)
                {
                    if (ProgramsManager.LoadedFileVersion > 214 &&
                        XMLUtilities.GetElementValue(xmlDoc, Report, "D", "Enabled", out IsEnabled))
                    {
                        m_report.ReportAxis.ReportD = IsEnabled;
                    }
                    XMLUtilities.GetElementValue(xmlDoc, Report, "D", "plusTol", out this.m_report.getD().m_plusTol);
                    XMLUtilities.GetElementValue(xmlDoc, Report, "D", "minTol", out this.m_report.getD().m_minusTol);
                }

                if (this.m_categoryType == CommandType.DIMENSION || this.m_categoryType == CommandType.ELEMENT || this.m_categoryType == CommandType.PCD_Constructed_Feature || this.m_commandType == CommandType.PCD_Corner || this.m_commandType == CommandType.PCD_Plane || this.m_commandType == CommandType.PCD_Dimension_Angle)
                {
                    // Form is read only above version 214 and never for CONSTRUCT_PLANE, in which
                    // case the form flags and tolerances keep their previous values.
                    if (ProgramsManager.LoadedFileVersion > 214 && this.m_commandType != CommandType.CONSTRUCT_PLANE)
                    {
                        if (XMLUtilities.GetElementValue(xmlDoc, Report, "Form", "Enabled", out IsEnabled))
                        {
                            m_report.ReportAxis.ReportFORM = IsEnabled;
                        }
                        XMLUtilities.GetElementValue(xmlDoc, Report, "Form", "plusTol", out this.m_report.getForm().m_plusTol);
                        XMLUtilities.GetElementValue(xmlDoc, Report, "Form", "minTol", out this.m_report.getForm().m_minusTol);
                    }
                }

                // Angle tolerances cover element and angular categories plus the listed single
                // types.
                if (this.m_categoryType == CommandType.ELEMENT || this.m_categoryType == CommandType.ANGULAR || this.m_commandType == CommandType.PCD_Web || this.m_commandType == CommandType.PCD_Pocket || this.m_commandType == CommandType.PCD_Dimension_Distance ||
                    this.m_commandType == CommandType.POSITION ||
                    this.m_commandType == CommandType.PCD_Dimension_Parallelism ||
                    this.m_commandType == CommandType.PCD_Dimension_Perpendicularity ||
                    this.m_commandType == CommandType.LENGTH ||
                    this.m_commandType == CommandType.STARTPLUSINCLUDENORMALANGLE ||
                    this.m_commandType == CommandType.ARC ||
                    this.m_commandType == CommandType.PCD_Corner)
                {
                    if (ProgramsManager.LoadedFileVersion > 214 &&
                        XMLUtilities.GetElementValue(xmlDoc, Report, "Angle", "Enabled", out IsEnabled))
                    {
                        m_report.ReportAxis.ReportANGLE = IsEnabled;
                    }
                    XMLUtilities.GetElementValue(xmlDoc, Report, "Angle", "plusTol", out this.m_report.getAngle().m_plusTol);
                    XMLUtilities.GetElementValue(xmlDoc, Report, "Angle", "minTol", out this.m_report.getAngle().m_minusTol);
                }

                // Start angle is read only for the angular category.
                if (this.m_categoryType == CommandType.ANGULAR)
                {
                    if (ProgramsManager.LoadedFileVersion > 214 && XMLUtilities.GetElementValue(xmlDoc, Report, "StartAngle", "Enabled", out IsEnabled))
                    {
                        m_report.ReportAxis.ReportSTARTANGLE = IsEnabled;
                    }
                    XMLUtilities.GetElementValue(xmlDoc, Report, "StartAngle", "plusTol", out this.m_report.getStartAngle().m_plusTol);
                    XMLUtilities.GetElementValue(xmlDoc, Report, "StartAngle", "minTol", out this.m_report.getStartAngle().m_minusTol);
                }

                if (this.m_categoryType == CommandType.ELEMENT || this.m_categoryType == CommandType.PCD_Constructed_Feature || this.m_commandType == CommandType.PCD_Plane)
                {
                    // Align entries exist only in files from version 12 onwards.
                    if (ProgramsManager.LoadedFileVersion >= 12)
                    {
                        if (ProgramsManager.LoadedFileVersion > 214 && XMLUtilities.GetElementValue(xmlDoc, Report, "Align", "Enabled", out IsEnabled))
                        {
                            m_report.ReportAxis.ReportALIGN = IsEnabled;
                        }
                        XMLUtilities.GetElementValue(xmlDoc, Report, "Align", "plusTol", out this.m_report.getAlign().m_plusTol);
                        XMLUtilities.GetElementValue(xmlDoc, Report, "Align", "minTol", out this.m_report.getAlign().m_minusTol);

                        //Old Align value has deprecated, new AngleToX, Y and Z are to be used.
                        if (ProgramsManager.LoadedFileVersion > 234)
                        {
                            // Above version 234 a loaded Align flag is turned into per-axis angle
                            // flags from the face defaults and then cleared, so only AngleToX,
                            // AngleToY and AngleToZ remain in use.
                            if ( m_report.ReportAxis.ReportALIGN )
                            {
                                m_report.ReportAxis.ReportAngleToX = ReportDefaultAnglesAvailable( DirectionType.X );
                                m_report.ReportAxis.ReportAngleToY = ReportDefaultAnglesAvailable( DirectionType.Y );
                                m_report.ReportAxis.ReportAngleToZ = ReportDefaultAnglesAvailable( DirectionType.Z );
                            }
                            else
                            {
                                m_report.ReportAxis.ReportAngleToX = m_report.ReportAxis.ReportAngleToY = m_report.ReportAxis.ReportAngleToZ = false;
                            }                           
                            
                            m_report.ReportAxis.ReportALIGN = false;
                        }
                    }
                }

                // For these types explicit AngleToX, AngleToY and AngleToZ entries follow and
                // override the flags derived from Align above.
                if ( m_categoryType == CommandType.PCD_Constructed_Feature || m_commandType == CommandType.PCD_Plane || this.m_commandType == CommandType.CONE || m_commandType == CommandType.PCD_Construct_Point )
                {
                    if ( ProgramsManager.LoadedFileVersion > 234)
                    {
                        if ( XMLUtilities.GetElementValue( xmlDoc, Report, "AngleToX", "Enabled", out IsEnabled ) )
                        {
                            m_report.ReportAxis.ReportAngleToX = IsEnabled;
                        }
                        XMLUtilities.GetElementValue( xmlDoc, Report, "AngleToX", "plusTol", out this.m_report.getAngleToX().m_plusTol );
                        XMLUtilities.GetElementValue( xmlDoc, Report, "AngleToX", "minTol", out this.m_report.getAngleToX().m_minusTol );

                        if ( XMLUtilities.GetElementValue( xmlDoc, Report, "AngleToY", "Enabled", out IsEnabled ) )
                        {
                            m_report.ReportAxis.ReportAngleToY = IsEnabled;
                        }
                        XMLUtilities.GetElementValue( xmlDoc, Report, "AngleToY", "plusTol", out this.m_report.getAngleToY().m_plusTol );
                        XMLUtilities.GetElementValue( xmlDoc, Report, "AngleToY", "minTol", out this.m_report.getAngleToY().m_minusTol );

                        if ( XMLUtilities.GetElementValue( xmlDoc, Report, "AngleToZ", "Enabled", out IsEnabled ) )
                        {
                            m_report.ReportAxis.ReportAngleToZ = IsEnabled;
                        }
                        XMLUtilities.GetElementValue( xmlDoc, Report, "AngleToZ", "plusTol", out this.m_report.getAngleToZ().m_plusTol );
                        XMLUtilities.GetElementValue( xmlDoc, Report, "AngleToZ", "minTol", out this.m_report.getAngleToZ().m_minusTol );
                    }
                }

                // Position tolerances are read only for dimensions, above version 235.
                if ( this.m_categoryType == CommandType.DIMENSION && ProgramsManager.LoadedFileVersion > 235 )
                {
                    if ( XMLUtilities.GetElementValue( xmlDoc, Report, "Position", "Enabled", out IsEnabled ) )
                    {
                        m_report.ReportAxis.ReportPOSITION = IsEnabled;
                    }
                    XMLUtilities.GetElementValue( xmlDoc, Report, "Position", "plusTol", out this.m_report.getPosition().m_plusTol );
                    XMLUtilities.GetElementValue( xmlDoc, Report, "Position", "minTol", out this.m_report.getPosition().m_minusTol );
                }

                // Width applies to web, pocket and distance commands, and DistanceBetween, which only
                // CommandDistance writes, to distance commands.
                if (this.m_commandType == CommandType.PCD_Web || this.m_commandType == CommandType.PCD_Pocket || this.m_commandType == CommandType.PCD_Dimension_Distance)
                {
                    if (ProgramsManager.LoadedFileVersion > 214 && XMLUtilities.GetElementValue(xmlDoc, Report, "Width", "Enabled", out IsEnabled))
                    {
                        m_report.ReportAxis.ReportWIDTH = IsEnabled;
                    }
                    XMLUtilities.GetElementValue(xmlDoc, Report, "Width", "plusTol", out this.m_report.getWidth().m_plusTol);
                    XMLUtilities.GetElementValue(xmlDoc, Report, "Width", "minTol", out this.m_report.getWidth().m_minusTol);
                }

                if (this.m_commandType == CommandType.PCD_Dimension_Distance)
                {
                    if (ProgramsManager.LoadedFileVersion > 214 && XMLUtilities.GetElementValue(xmlDoc, Report, "DistanceBetween", "Enabled", out IsEnabled))
                    {
                        m_report.ReportAxis.ReportDISTBETWEEN = IsEnabled;
                    }
                    XMLUtilities.GetElementValue(xmlDoc, Report, "DistanceBetween", "plusTol", out this.m_report.getDistanceBetween().m_plusTol);
                    XMLUtilities.GetElementValue(xmlDoc, Report, "DistanceBetween", "minTol", out this.m_report.getDistanceBetween().m_minusTol);
                }

                // Parallelism, perpendicularity and concentricity are read only above version 236,
                // each for its own command type.
                if ( this.m_commandType == CommandType.PCD_Dimension_Parallelism && ProgramsManager.LoadedFileVersion > 236 )
                {
                    if ( XMLUtilities.GetElementValue( xmlDoc, Report, "Parallelism", "Enabled", out IsEnabled ) )
                    {
                        m_report.ReportAxis.ReportPARALLELISM = IsEnabled;
                    }
                    XMLUtilities.GetElementValue( xmlDoc, Report, "Parallelism", "plusTol", out m_report.getParallelism().m_plusTol );
                    XMLUtilities.GetElementValue( xmlDoc, Report, "Parallelism", "minTol", out m_report.getParallelism().m_minusTol );
                }

                if ( this.m_commandType == CommandType.PCD_Dimension_Perpendicularity && ProgramsManager.LoadedFileVersion > 236 )
                {
                    if ( XMLUtilities.GetElementValue( xmlDoc, Report, "Perpendicularity", "Enabled", out IsEnabled ) )
                    {
                        m_report.ReportAxis.ReportPERPENDICULARITY = IsEnabled;
                    }
                    XMLUtilities.GetElementValue( xmlDoc, Report, "Perpendicularity", "plusTol", out m_report.getPerpendicularity().m_plusTol );
                    XMLUtilities.GetElementValue( xmlDoc, Report, "Perpendicularity", "minTol", out m_report.getPerpendicularity().m_minusTol );
                }

                if ( this.m_commandType == CommandType.PCD_Location_Concentricity && ProgramsManager.LoadedFileVersion > 236 )
                {
                    if ( XMLUtilities.GetElementValue( xmlDoc, Report, "Concentricity", "Enabled", out IsEnabled ) )
                    {
                        m_report.ReportAxis.ReportCONCENTRICITY = IsEnabled;
                    }
                    XMLUtilities.GetElementValue( xmlDoc, Report, "Concentricity", "plusTol", out m_report.getConcentricity().m_plusTol );
                    XMLUtilities.GetElementValue( xmlDoc, Report, "Concentricity", "minTol", out m_report.getConcentricity().m_minusTol );
                }

                // Runout to centreline is read only for grooves, above version 240.
                if ( this.m_commandType == CommandType.GROOVE && ProgramsManager.LoadedFileVersion > 240 )
                {
                    if ( XMLUtilities.GetElementValue( xmlDoc, Report, "RunoutCenterline", "Enabled", out IsEnabled ) )
                    {
                        m_report.ReportAxis.ReportRunoutCenterline = IsEnabled;
                    }
                    XMLUtilities.GetElementValue( xmlDoc, Report, "RunoutCenterline", "plusTol", out m_report.getRunoutCenterline().m_plusTol );
                    XMLUtilities.GetElementValue( xmlDoc, Report, "RunoutCenterline", "minTol", out m_report.getRunoutCenterline().m_minusTol );
                }

                if ( this.m_categoryType == CommandType.PCD_Constructed_Feature || this.m_commandType == CommandType.CONE )
                {
                    if ( ProgramsManager.LoadedFileVersion > 240 )
                    {
                        if ( XMLUtilities.GetElementValue( xmlDoc, Report, "Cylindricity", "Enabled", out IsEnabled ) )
                        {
                            m_report.ReportAxis.ReportCylindricity = IsEnabled;
                        }
                        XMLUtilities.GetElementValue( xmlDoc, Report, "Cylindricity", "plusTol", out m_report.getCylindricity().m_plusTol );
                        XMLUtilities.GetElementValue( xmlDoc, Report, "Cylindricity", "minTol", out m_report.getCylindricity().m_minusTol );
                    }
                }

                if (m_categoryType == CommandType.DIMENSION || m_categoryType == CommandType.PCD_Constructed_Feature)
                {
                    // ISO limits-and-fits settings are read for dimensions and constructions other
                    // than CONSTRUCT_PLANE and CONE, above version 12. Enum.Parse throws if a
                    // stored class or grade name is not a member of its enum, which stops the
                    // load; a command whose Save writes no ISO settings keeps the defaults.
                    if(ProgramsManager.LoadedFileVersion>12 && m_commandType!=CommandType.CONSTRUCT_PLANE && m_commandType!=CommandType.CONE)
                    {
                        string m_isoClass = "";
                        string m_isoGrade = "";
                        XMLUtilities.GetElementValue(
                            xmlDoc,
                            Report,
                            "ISOSettings",
                            "useISO",
                            out this.m_report.useISOLimitsandFits);
                        if (XMLUtilities.GetElementValue(
                            xmlDoc,
                            Report,
                            "ISOSettings",
                            "ISOClass",
                            out m_isoClass))
                        m_report.isoClass = (ISO_TOL.ISO_TOL_CLASS)Enum.Parse(
                            typeof(ISO_TOL.ISO_TOL_CLASS),
                            m_isoClass);
                        if (XMLUtilities.GetElementValue(
                            xmlDoc,
                            Report,
                            "ISOSettings",
                            "ISOGrade",
                            out m_isoGrade))
                        m_report.isoGrade = (ISO_TOL.ISO_TOL_GRADE)Enum.Parse(
                            typeof(ISO_TOL.ISO_TOL_GRADE),
                            m_isoGrade);

                    }
                }
            }

            return true;
        }

        public MeasurementFace GetRotaryAxisWorkFace(MachineAxesEnum axisId)
        {
            // Maps each rotary axis to the positive face of its rotation axis; any other axis
            // value gives -1 cast to MeasurementFace.
            MeasurementFace wokeFace = (MeasurementFace)(-1);
            switch(axisId)
            {
                case MachineAxesEnum.A:
                    wokeFace = MeasurementFace.XPlus;
                    break;
                case MachineAxesEnum.B:
                    wokeFace = MeasurementFace.YPlus;
                    break;
                case MachineAxesEnum.C:
                    wokeFace = MeasurementFace.ZPlus;
                    break;
            }
            return wokeFace;
        }

        public MachineAxesEnum GetRotaryAxis(MeasurementFace face)
        {
            // Inverse mapping: both signs of a face give the same rotary axis, and FROM_TIP or
            // unknown faces give -1.
            MachineAxesEnum axis = (MachineAxesEnum)(-1);
            switch(face)
            {
                case MeasurementFace.XMinus:
                case MeasurementFace.XPlus:
                    axis = MachineAxesEnum.A;
                    break;
                case MeasurementFace.YMinus:
                case MeasurementFace.YPlus:
                    axis = MachineAxesEnum.B;
                    break;
                case MeasurementFace.ZMinus:
                case MeasurementFace.ZPlus:
                    axis = MachineAxesEnum.C;
                    break;
            }
            return axis;
        }

        /// <summary>
        /// get the projected position of this command in the rotated angle of the given command
        /// </summary>
        /// <param name="cmd"></param>
        /// <param name="projectedPos"></param>
        public void GetProjectedPosition( Command cmd, out double[] projectedPos )
        {
            // The probe vector comes from the rotary command that applies to this command, which
            // must exist whenever cmd is given. A null cmd, or one that is neither a
            // FEATURE-category command nor a PLANE, leaves the zero vector.
            projectedPos = new double[ 3 ];
            CommandMoveRotaryAxes moveRTAxisCmd = ProgramsManager.GetCurrentProgram().getRotaryAxesDefByCommand( this );

            if ( cmd != null )
            {
                double[] snapMeasuredProbeVector = moveRTAxisCmd.GetProbeVectorInPartCoordinates();
                if ( cmd.CategoryType == CommandType.PCD_Category_Point )
                {
                    // FEATURE-category commands use this actual point and the probe vector as a
                    // line together with cmd's actual point.
                    NCMath.PointProjectLine3D( this.ActualMeasurePoint, snapMeasuredProbeVector, cmd.ActualMeasurePoint, ref projectedPos );
                    return;
                }
                else if ( cmd.Type == CommandType.PCD_Plane )
                {
                    // For a PLANE, this actual point is projected onto the plane through cmd's
                    // actual point, with the probe vector as the plane normal.
                    NCMath.PointProjectPlane( cmd.ActualMeasurePoint, snapMeasuredProbeVector, this.ActualMeasurePoint, ref projectedPos );
                }
            }
        }

        public bool IsSurfaceFeature()
        {
            CommandMoveRotaryAxes moveRTAxisCmd = ProgramsManager.GetCurrentProgram().getRotaryAxesDefByCommand( this );
            double[] faceVec = new double[] { 0.0, 0.0, 1.0 };

            // Planes and flatness always count. A LINE counts only when the dot product of its
            // nominal normal with +Z reaches 1, meaning +Z to within rounding, and every other
            // type returns false.
            if ( m_commandType == CommandType.PCD_Line )
            {
                if ( NCMath.dot(3, faceVec, this.NominalNormal) >= 1.0 )
                {
                    return true;
                }
            }
            else if ( m_commandType == CommandType.FLATNESS || m_commandType == CommandType.PCD_Plane )
            {
                return true;
            }

            return false;
        }

        protected bool GetWorkOffsetRotaryUpdateAngle( MachineAxesEnum axisId, CommandMoveRotaryAxes rotaryCmd, bool isTargetMachine, double[] featureNormal, out double angle )
        {
            // Snaps the feature normal, expressed in zero-rotary coordinates, to a quarter turn
            // about the given axis and returns it as a work offset angle. If isTargetMachine is
            // set, the current work offset for the axis is added. The sum is then mapped into the
            // axis limits, and the method always returns true.
            angle = 0.0;
            MeasurementFace wokeFace = (MeasurementFace)(-1);
            // Each rotary axis is paired with the negative face of its rotation axis. An axis not
            // listed leaves the face at -1, so no case below matches and the angle stays 0.
            switch( axisId )
            {
                case MachineAxesEnum.A:
                    wokeFace = MeasurementFace.XMinus;
                    break;
                case MachineAxesEnum.B:
                    wokeFace = MeasurementFace.YMinus;
                    break;
                case MachineAxesEnum.C:
                    wokeFace = MeasurementFace.ZMinus;
                    break;
            }

            MachineManager machineManager = Core.MachineManager;
            Utilities.Kinematics.MachineAxes rotaryAngles = new Utilities.Kinematics.MachineAxes();
            double rotAngle = 0.0;
            if ( rotaryCmd != null )
            {
                rotaryCmd.getRotaryAngleByAxis( axisId, out rotAngle );
                rotaryAngles.ABC = rotaryCmd.RotAngles;
                Console.WriteLine( "<Update work offset> MoveRotaryAxes angle of axis {0} is {1}", axisId.ToString(), rotAngle );
            }

            KinematicsModel kinematicsModel = machineManager.GetActiveModel();
            bool isClockwise = false;

            isClockwise = ( machineManager.GetRotaryAxisFromMachine( axisId ).AxisDef.RotateDirection == RotaryDirection.ClockWise );

            Utilities.Kinematics.MachineAxes cncAngles = this.WorkOffset.gAxes;

            Utilities.Kinematics.MachineAxes temp = new Utilities.Kinematics.MachineAxes( featureNormal[0], featureNormal[1], featureNormal[2], rotaryAngles.A, rotaryAngles.B, rotaryAngles.C, 0.0, 0.0, 0.0 );
            Utilities.Kinematics.MachineAxes outAnges = new Utilities.Kinematics.MachineAxes();
            // The normal and the rotary command's angles go through ConvertCNCToZero with this
            // command's work offset, giving the normal as it would be with the rotary axes at
            // zero.
            kinematicsModel.ConvertCNCToZero( temp, cncAngles, false, ref outAnges );

            Console.WriteLine( "<Update work offset> Feature Normal:({0}, {1}, {2})", featureNormal[0], featureNormal[1], featureNormal[2] );
            Bugout.WriteFile( DebugLevels.Important, "<Update work offset> Feature Normal: {0}", featureNormal );
            Console.WriteLine( "<Update work offset> Rotary Angles:({0}, {1}, {2})", rotaryAngles.ABC[0], rotaryAngles.ABC[1], rotaryAngles.ABC[2] );
            Bugout.WriteFile( DebugLevels.Important, "<Update work offset> Rotary Angles: {0}", rotaryAngles.ABC );
            Console.WriteLine( "<Update work offset> Transformed Feature Normal (Zero rotary coordinates):({0}, {1}, {2})", outAnges.XYZ[0], outAnges.XYZ[1], outAnges.XYZ[2] );
            Bugout.WriteFile( DebugLevels.Important, "<Update work offset> Transformed Feature Normal (Zero rotary coordinates): {0}", outAnges.XYZ );
            double workAngle = 0.0;
            double angleToXandY, angleToXandZ;

            switch (wokeFace)
            {
                // For X_MINUS the X–Z angle gives the quadrant, and the sign of the X–Y angle
                // chooses between +90 and -90.
                case MeasurementFace.XMinus:
                    {
                        angleToXandY = Math.Atan2(outAnges.XYZ[2], outAnges.XYZ[0]) * 180 / Math.PI;
                        angleToXandZ = Math.Atan2(outAnges.XYZ[1], outAnges.XYZ[0]) * 180 / Math.PI;

                        if (angleToXandY > -45 && angleToXandY <= 45)
                        {
                            workAngle = 0;
                        }
                        else if (angleToXandY > 45 && angleToXandY <= 135 && angleToXandZ >= 0.0)
                        {
                            workAngle = -90;
                        }
                        else if (angleToXandY > 45 && angleToXandY <= 135 && angleToXandZ < 0.0)
                        {
                            workAngle = 90;
                        }
                        else if ((angleToXandY > 135 && angleToXandY <= 180) || (angleToXandY <= -135 && angleToXandY > -180))
                        {
                            workAngle = 180;
                        }
                        else if (angleToXandY <= -45 && angleToXandY > -135 && angleToXandZ >= 0.0)
                        {
                            workAngle = 90;
                        }
                        else if (angleToXandY <= -45 && angleToXandY > -135 && angleToXandZ < 0.0)
                        {
                            workAngle = -90;
                        }
                        break;
                    }
                case MeasurementFace.YMinus:
                    {
                        // Example on Y_MINUS: a converted normal (0.02, 0.9998, 0) gives about
                        // 88.9 degrees, which lies in 45..135 and snaps to 90. With
                        // isTargetMachine and an offset of 1.5, the result is 91.5 before range
                        // mapping.
                        angleToXandZ = Math.Atan2(outAnges.XYZ[1], outAnges.XYZ[0]) * 180 / Math.PI;

                        if (angleToXandZ > -45 && angleToXandZ <= 45)
                        {
                            workAngle = 0;
                        }
                        else if (angleToXandZ > 45 && angleToXandZ <= 135)
                        {
                            workAngle = 90;
                        }
                        else if ((angleToXandZ > 135 && angleToXandZ <= 180) || (angleToXandZ <= -135 && angleToXandZ > -180))
                        {
                            workAngle = 180;
                        }
                        else if (angleToXandZ <= -45 && angleToXandZ > -135)
                        {
                            workAngle = -90;
                        }
                        break;
                    }
                case MeasurementFace.ZMinus:
                    {
                        // Z_MINUS is the X–Y plane a C table turns, so a normal lying along Y snaps to -90.
                        angleToXandY = Math.Atan2(outAnges.XYZ[1], outAnges.XYZ[0]) * 180 / Math.PI;

                        if (angleToXandY > -45 && angleToXandY <= 45)
                        {
                            workAngle = 0;
                        }
                        else if (angleToXandY > 45 && angleToXandY <= 135)
                        {
                            workAngle = -90;
                        }
                        else if ((angleToXandY > 135 && angleToXandY <= 180) || (angleToXandY <= -135 && angleToXandY > -180))
                        {
                            workAngle = 180;
                        }
                        else if (angleToXandY < -45 && angleToXandY > -135)
                        {
                            workAngle = 90;
                        }
                        break;
                    }
            }
            angle = workAngle;
            double offsetInBeigningOfCycle = 0;
            // The axis offset in effect at the start of the cycle is added only for the target
            // machine.
            if (isTargetMachine)
            {
                WorkOffset.gAxes.GetAxis(axisId, ref offsetInBeigningOfCycle);
                angle += offsetInBeigningOfCycle;
            }
            MapOffsetToRange(ref angle, axisId);
            return true;
        }

        /// <summary>
        /// This method return the updated work offset for any given feature normal, but not only the angle.
        /// For 2-dimentional 180 degree rotary axes, it will calculate the angle accumulated by these axes.
        /// </summary>
        /// <param name="axisId"></param>
        /// <param name="rotaryCmd"></param>
        /// <param name="isTargetMachine"></param>
        /// <param name="featureNormal"></param>
        /// <param name="angle"></param>
        /// <returns></returns>
        protected bool GetWorkOffsetRotaryUpdateAngleByStackedAxes( MachineAxesEnum axisId, CommandMoveRotaryAxes rotaryCmd, bool isTargetMachine, double[] featureNormal, out double angle )
        {
            // Handles two stacked rotary tables. The normal is converted with ConvertCNCToZero
            // against default-constructed work angles, then rotated about the other table by that
            // table's commanded angle before an angle is read off. For the non-dominant axis the
            // angle is snapped relative to the other table's angle, and direction handling, work
            // offset addition and range mapping finish the value.
            angle = 0.0;
            MeasurementFace wokeFace = (MeasurementFace)(-1);
            switch ( axisId )
            {
                case MachineAxesEnum.A:
                    wokeFace = MeasurementFace.XMinus;
                    break;
                case MachineAxesEnum.B:
                    wokeFace = MeasurementFace.YMinus;
                    break;
                case MachineAxesEnum.C:
                    wokeFace = MeasurementFace.ZMinus;
                    break;
            }

            MachineManager machineManager = Core.MachineManager;
            Utilities.Kinematics.MachineAxes rotaryAngles = new Utilities.Kinematics.MachineAxes();
            double rotAngle = 0.0;
            if ( rotaryCmd != null )
            {
                rotaryCmd.getRotaryAngleByAxis( axisId, out rotAngle );
                rotaryAngles.ABC = rotaryCmd.RotAngles;
                Console.WriteLine( "<Update work offset> MoveRotaryAxes angle is {0}", rotAngle );
            }
            double rotAngleInBeginning = rotAngle;
            if ( rotAngleInBeginning < 0 )
            {
                rotAngleInBeginning += 360;
            }

            // A normal whose angle to +Z is below 0.001 degrees is treated as already aligned, and
            // the current rotary angle, mapped into range, is recorded as the angle at this point.
            if ( NCMath.DAcos( featureNormal[((int)MachineAxesEnum.Z)] ) < 0.001 )
            {
                MapOffsetToRange( ref rotAngle, axisId );
                angle = rotAngle;
                Console.WriteLine( "<Update work offset> Plane is already aligned. the current rotary angle is {0}", angle );
            }

            KinematicsModel kinematicsModel = machineManager.GetActiveModel();
            bool isClockwise = ( machineManager.GetRotaryAxisFromMachine( axisId ).AxisDef.RotateDirection == RotaryDirection.ClockWise );

            Utilities.Kinematics.MachineAxes temp = new Utilities.Kinematics.MachineAxes();
            Utilities.Kinematics.MachineAxes transformedWorkAngles = new Utilities.Kinematics.MachineAxes( featureNormal[0], featureNormal[1], featureNormal[2], rotaryAngles.A, rotaryAngles.B, rotaryAngles.C, 0.0, 0.0, 0.0 );
            Utilities.Kinematics.MachineAxes outAnges = new Utilities.Kinematics.MachineAxes();
            Console.WriteLine("<Update work offset> Feature normal: {0}", transformedWorkAngles.XYZDisplayString);
            kinematicsModel.ConvertCNCToZero( transformedWorkAngles, temp, false, ref outAnges );
            Console.WriteLine("<Update work offset> Feature normal (ConvertCNCToZero): {0}", outAnges.XYZDisplayString);

            Utilities.Kinematics.AxisDef axisDef;
            if ( machineManager.GetDominatAxis( out axisDef ) )
            {
                MachineAxesEnum othAxesEnum;
                // Finds the other table of the pair and its commanded angle, which is left at 0
                // when no rotary command is given.
                machineManager.GetTheOtherTable( axisDef.MaptoNCGAxisID, out othAxesEnum );
                RotaryAxisData anothAxesData = machineManager.GetRotaryAxisFromMachine( othAxesEnum );
                double themachAngles = 0.0;
                if ( rotaryCmd != null )
                {
                    rotaryCmd.getRotaryAngleByAxis( othAxesEnum, out themachAngles );
                }

                double[] target = new double[3];
                double[] target_b = new double[3];

                // p is -1 when the other table rotates clockwise, so its commanded angle is
                // applied in the opposite sense.
                int p = anothAxesData.AxisDef.RotateDirection == RotaryDirection.ClockWise ? -1 : 1;

                double[] tempVect = new double[3];
                double[] vecInMachine = outAnges.XYZ;

                NCMath.normalize( 3, ref vecInMachine );
                // Set when the converted normal is parallel to the other table's axis; for the
                // non-dominant axis such a normal forces the angle to 0 at the end.
                bool isZeroVecInTable = false;
                if ( axisDef.MaptoNCGAxisID == MachineAxesEnum.A )
                {
                    if ( othAxesEnum == MachineAxesEnum.C )
                    {
                        tempVect = new double[] { 0.0, 0.0, 1.0 };
                        isZeroVecInTable = NCMath.IsParallel( 3, tempVect, vecInMachine );
                        double angleToZFound = NCMath.DAtan2( outAnges.X, outAnges.Y );
                        // The first argument picks the axis index about which the normal is
                        // rotated: 2 for a C table about Z here, 1 when the other table is Cy.
                        NCMath.RotateVector2D( 2, outAnges.XYZ, p * themachAngles, ref target );
                        Console.WriteLine( "C coordinate angle:{0}, C display Angle:{1}", angleToZFound, themachAngles );
                        Console.WriteLine( "Face Normal under machine coordinate: ({0})", outAnges.XYZDisplayString );
                        Console.WriteLine( "Face Normal rotated: ({0}, {1}, {2})", target[0], target[1], target[2] );
                        Bugout.WriteFile( DebugLevels.Important, "C coordinate angle:{0}, C display Angle:{1}", angleToZFound, themachAngles );
                        Bugout.WriteFile( DebugLevels.Important, "Face Normal under machine coordinate: ({0})", outAnges.XYZDisplayString );
                        Bugout.WriteFile( DebugLevels.Important, "Face Normal rotated: ({0}, {1}, {2})", target[0], target[1], target[2] );
                    }
                    else if ( othAxesEnum == MachineAxesEnum.B )
                    {
                        tempVect = new double[] { 0.0, 1.0, 0.0 };
                        isZeroVecInTable = NCMath.IsParallel( 3, tempVect, vecInMachine );
                        NCMath.RotateVector2D( 1, outAnges.XYZ, p * themachAngles, ref target );
                    }

                    tempVect = new double[] { 1.0, 0.0, 0.0 };
                    // If the rotated normal is not parallel to machine X, the angle comes from its
                    // Y and Z components; if it is, the angle is 0. On clockwise axes, angles
                    // above 180 become 360 minus the angle and all others are negated: 270 becomes
                    // 90, and 30 becomes -30.
                    if ( !NCMath.IsParallel( 3, tempVect, target ) )
                    {
                        angle = NCMath.DAtan2( target[1], target[2] );
                        Console.WriteLine("A coordinate angle: {0}", angle);
                        if ( isClockwise )
                        {
                            if ( 360 - angle < 180 )
                            {
                                angle = System.Math.Abs( 360 - angle );
                            }
                            else
                            {
                                angle = -1 * angle;
                            }
                        }
                        Console.WriteLine("A coordinate angle transformed: {0}", angle);
                        Bugout.WriteFile( DebugLevels.Important, "A coordinate angle transformed: {0}", angle );
                    }
                    else
                    {
                        angle = 0.0;
                    }
                }
                else if ( axisDef.MaptoNCGAxisID == MachineAxesEnum.C )
                {
                    if ( othAxesEnum == MachineAxesEnum.B )
                    {
                        tempVect = new double[] { 0.0, 0.0, 1.0 };
                        isZeroVecInTable = NCMath.IsParallel( 3, tempVect, vecInMachine );
                        NCMath.RotateVector2D( 2, outAnges.XYZ, p * themachAngles, ref target );
                    }
                    else if ( othAxesEnum == MachineAxesEnum.A )
                    {
                        tempVect = new double[] { 1.0, 0.0, 0.0 };
                        isZeroVecInTable = NCMath.IsParallel( 3, tempVect, vecInMachine );
                        NCMath.RotateVector2D( 0, outAnges.XYZ, p * themachAngles, ref target );
                    }
                    // With a dominant Cx table the angle comes from the X and Z components, and a
                    // normal parallel to machine Y gives 0.
                    tempVect = new double[] { 0.0, 1.0, 0.0 };
                    if ( !NCMath.IsParallel( 3, tempVect, target ) )
                    {
                        angle = NCMath.DAtan2( target[0], target[2] );
                    }
                    else
                    {
                        angle = 0.0;
                    }
                }
                // The angle of the converted normal in the face plane is snapped to the quarter
                // turn nearest the other table's commanded angle. Example: a normal angle of 10
                // with a commanded angle of 100 gives a difference of 90, which lies in 45..135,
                // so the angle becomes 100.
                if ( axisId != axisDef.MaptoNCGAxisID )
                {
                    this.DetermineAxes( wokeFace );
                    double temp_angle = Convert2DVectorToAngle( outAnges.XYZ );
                    double temp_angle_2 = Convert2DVectorToAngle( target );
                    angle = temp_angle - temp_angle_2;

                    Console.WriteLine( ".............Feature Name: {0}   --- C axis is upper table output...............", (this.DisplayName) );
                    Console.WriteLine( "Nominal Angle: {0}, Actual Angle: {1}, Current Angle: {2}", temp_angle, temp_angle_2, themachAngles );
                    Console.WriteLine( "D-Value of nominal and actual: {0}, D-Value with current angle: {1}", angle, angle - themachAngles );
                    Bugout.WriteFile( DebugLevels.Important, ".............Feature Name: {0}   --- C axis is upper table output..............",  this.DisplayName );
                    Bugout.WriteFile( DebugLevels.Important, "Nominal Angle: {0}, Actual Angle: {1}, Current Angle: {2}",  temp_angle, temp_angle_2, themachAngles );
                    Bugout.WriteFile( DebugLevels.Important, "D-Value of nominal and actual: {0}, D-Value with current angle: {1}", angle, angle - themachAngles );

                    double dTotalDiff = ( themachAngles - temp_angle );
                    if ( dTotalDiff <= 45 && dTotalDiff >= -45 )
                    {
                        angle = ( temp_angle );
                    }
                    else if ( dTotalDiff > 45 && dTotalDiff <= 135 )
                    {
                        angle = ( temp_angle + 90 );
                    }
                    else if ( dTotalDiff > 135 && dTotalDiff <= 225 )
                    {
                        angle = ( temp_angle + 180 );
                    }
                    else if ( dTotalDiff > 225 && dTotalDiff <= 315 )
                    {
                        angle = ( temp_angle + 270 );
                    }
                    else if ( dTotalDiff < -45 && dTotalDiff >= -135 )
                    {
                        angle = ( temp_angle - 90 );
                    }
                    else if ( dTotalDiff < -135 && dTotalDiff >= -225 )
                    {
                        angle = ( temp_angle - 180 );
                    }
                    else if ( dTotalDiff < -225 && dTotalDiff >= -315 )
                    {
                        angle = ( temp_angle - 270 );
                    }
                    if ( isZeroVecInTable )
                    {
                        angle = 0.0;
                    }
                }
            }
            else
            {
                // Without a dominant axis, the angle is read straight from the feature normal in
                // the plane of the axis's face.
                this.DetermineAxes( wokeFace );
                angle = Convert2DVectorToAngle( featureNormal );
            }

            // The same rule used above for clockwise axes is applied here to counter-clockwise
            // ones: angles above 180 become 360 minus the angle, and all others are negated.
            if ( !isClockwise )
            {
                if ( 360 - angle < 180 )
                {
                    angle = System.Math.Abs( 360 - angle );
                }
                else
                {
                    angle = -1 * angle;
                }
            }

            double offsetInBeigningOfCycle = 0.0;

            // As in the single-axis version, the work offset at the start of the cycle is added
            // only for the target machine, before the range mapping.
            if ( isTargetMachine )
            {
                WorkOffset.gAxes.GetAxis( axisId, ref offsetInBeigningOfCycle );
                angle = angle + offsetInBeigningOfCycle;
            }

            MapOffsetToRange( ref angle, axisId );

            return true;
        }
    }
}

/*
 * Measures a probed plane, converts its normal through the active kinematics model, and derives
 * angles for the two table rotary axes. It then maps the angles into each axis's travel range and
 * writes them into a named work offset. The constructor reads both table axes from the active
 * model. The dominant axis becomes the lower axis and the other table axis the upper one. Their
 * positions in the machine axis list decide the order of RotationAngle1, RotationAngle2 and the
 * incoming offset array. ComputeGeometry runs only after base.ComputeGeometry succeeds, and
 * UpdateWorkOffset writes only once the command status is Finished.
 */
using System;
using NCLiteCore.MathRoutines;
using Utilities;
using Utilities.Kinematics;
using LogFileOutput = Utilities.LogFileOutput;

namespace NCLiteCore.Commands.SetWorkOffsetCommand
{
    /// <summary>
    /// .Summary:
    ///     CommandSetAngleFromPlane MachineCoordinatesn中，通过探测平面取得工作偏置；
    ///     且传感器不是水平放置。Unknow Angle.
    /// </summary>
    public class CommandSetAngleFromPlane : CommandPlane
    {
      
        /// <summary>
        /// The lower axis is the machine's dominant axis and the upper axis is the other table
        /// axis, both taken in the constructor. The angle fields first hold counter readings, then
        /// ComputeGeometry overwrites them with computed, range-mapped values.
        /// </summary>
        private MachineAxesEnum m_lowerAxis;
        private MachineAxesEnum m_upperAxis;
        private double m_lowerAngle;
        private double m_upperAngle;
        /// <summary>
        /// Rotary axis direction vectors and pivot points, filled in by the constructor from the
        /// active model.
        /// </summary>
        private double[] m_lowerVector = new double[3];
        private double[] m_lowerPoint = new double[3];
        private double[] m_upperVector = new double[3];
        private double[] m_upperPoint = new double[3];
        /// <summary>
        /// Filled in by the constructor from the model's clockwise setting for each axis.
        /// </summary>
        private bool m_lowerClockwise = true;
        private bool m_upperClockwise = true;
        /// <summary>
        /// Indices of the two axes in the machine axis list; they keep 3 and 4 if the constructor
        /// finds no matching enabled axis. Comparing them decides which axis is the first rotation
        /// angle and which slot of the offset array belongs to which axis.
        /// </summary>
        private int m_lowerPosition = 3;
        private int m_upperPosition = 4;
        private NCLiteCore.MathRoutines.Transform m_xform = new NCLiteCore.MathRoutines.Transform();

        public CommandSetAngleFromPlane(ref NCLiteCore.ExecuteManager.ExecuteManagerClass executeManager, int commandID, Utilities.CommandType ctype,TipObject tip)
            : base(ref executeManager, commandID, ctype,tip)
        {
            //WorkOffset
            MachineManager mm = Core.MachineManager;
            KinematicsModel pActiveModel = mm.GetActiveModel();

            m_lowerAxis = mm.MachineDominantAxis;
            mm.GetTheOtherTable(m_lowerAxis, out m_upperAxis);
            pActiveModel.GettRotaryAxisVector(m_lowerAxis, ref m_lowerVector);
            pActiveModel.GetRotaryAxisPivotXYZ(m_lowerAxis, ref m_lowerPoint);

            pActiveModel.GettRotaryAxisVector(m_upperAxis, ref m_upperVector);
            pActiveModel.GetRotaryAxisPivotXYZ(m_upperAxis, ref m_upperPoint);

            m_upperClockwise = pActiveModel.GetClockwise(m_upperAxis);
            m_lowerClockwise = pActiveModel.GetClockwise(m_lowerAxis);

            AxisDef[] axes = mm.Axes;
            // Only enabled axes of kinematics type RotationAroundZ are matched; if several match
            // the same axis, the last index wins.
            for (int index = 0; index < axes.Length; index++)
            {
                AxisDef pAxis = axes[index];
                if (pAxis.AxisEnabled && pAxis.KinematicsType == AxisType.rotary_table)
                {
                    if (pAxis.MaptoNCGAxisID == m_lowerAxis)
                    {
                        m_lowerPosition = index;
                    }
                    else if (pAxis.MaptoNCGAxisID == m_upperAxis)
                    {
                        m_upperPosition = index;
                    }
                }
            }

            m_SkewedLearning = false;
        }

        //============================================================
        #region methods override.
        public override void ClearManualSteps()
        {
            // Rebuilds the learning steps and restarts learning, then resets the nominal normal to
            // m_thirdAxis so the new measurement starts from that direction.
            SetLearningSteps();
            StartLearn();
            NominalNormal = m_thirdAxis;
        }

        /// <summary>
        /// Always reports the clearance height as acceptable, whether learning or not.
        /// </summary>
        public override bool ClearanceHeightOkay(bool learning) { return true; }

        protected override void SetLearningPointNumbers(
            ref int numLevels, ref int pointsPerLevel)
        {
            // The point layout comes from the inherited level and per-level counts, not from the
            // caller's values.
            numLevels = m_numLevels;
            pointsPerLevel = m_pointsPerLevel;
        }

        /// <summary>
        /// .Description:
        ///     设置参谋平面
        /// .Title:
        ///     SetLearnClearancePlane
        /// .Argument:
        ///     none.
        /// .Return:
        ///     none.
        /// </summary>
        public override void SetLearnClearancePlane()
        {
            //参谋平面
            m_clearancePlane.Height = GetSafeHeight();
            // Both the plane's own flag and the command's flag are turned on.
            m_clearancePlane.ClearancePlaneUse = true;
            m_useClearancePlane = true;
        }

        public override bool ComputeGeometry(bool learning)
        {
            // A failure in the base geometry stops here, before any counters are read.
            if (!base.ComputeGeometry(learning))
            {
                return false;
            }
            // ComputePlane resets the part transform to none and sets the nominal normal from
            // machine Z.
            ComputePlane();

            MachineManager mm = Core.MachineManager;
            MachineAxes counters = new MachineAxes();
            // The counters give the current rotary positions. They are the result when the probe
            // is already normal, and the source of the displayed upper angle.
            mm.GetCounters(ref counters);

            counters.GetAxis((int)(m_lowerAxis), ref m_lowerAngle);
            counters.GetAxis((int)(m_upperAxis), ref m_upperAngle);

            LogFileOutput.Bugout.WriteFile(LogFileOutput.DebugLevels.Debug2,
                "[SetWOPlane] Machine lower Angle: {0}, uppler Angle:{1}", m_lowerAngle, m_upperAngle);

            // Copies with 360 added once when negative, e.g. -30 becomes 330; values below -360
            // stay negative. Only the upper copy is used below.
            double now_m_lowerAngle = m_lowerAngle;
            double now_m_upperAngle = m_upperAngle;
            if (now_m_lowerAngle < 0)
            {
                now_m_lowerAngle = now_m_lowerAngle + 360.0;
            }
            if (now_m_upperAngle < 0)
            {
                now_m_upperAngle = now_m_upperAngle + 360.0;
            }

            //判断当前的探针是否垂直物体表面
            if (NCMath.DAcos(ActualNormal[m_third]) < 0.001)  
            {
                MapOffsetToRange(ref m_lowerAngle, m_lowerAxis);
                MapOffsetToRange(ref m_upperAngle, m_upperAxis);
                LogFileOutput.Bugout.WriteFile(LogFileOutput.DebugLevels.Debug2,
                    "[SetWOPlane] Return Mapped lower Angle: {0}, uppler Angle:{1}", m_lowerAngle, m_upperAngle);
                return true;
            }

            KinematicsModel pActiveModel = mm.GetActiveModel();
            MachineAxes curPosSrc = new MachineAxes();
            // The measured normal fills the linear slots and the current A, B and C counters fill
            // the rotary slots. ConvertCNCToZero then converts this through the active model, and
            // the result in curPosCNCSrc drives everything below.
            MachineAxes curPosCNC = new MachineAxes(ActualNormal[0], ActualNormal[1], ActualNormal[2], counters.A, counters.B, counters.C, 0, 0, 0);
            MachineAxes curPosCNCSrc = new MachineAxes();
            pActiveModel.ConvertCNCToZero(curPosCNC, curPosSrc, false, ref curPosCNCSrc);
            LogFileOutput.Bugout.WriteFile(LogFileOutput.DebugLevels.Debug2, "[SetWOPlane]Plane vector under machine coordinates:{0}", curPosCNCSrc.XYZ);
            //得到当前的向量, 而不是原点向量

            double upAngle = 0;
            AxisDef dominantAxis;
            if (mm.GetDominatAxis(out dominantAxis))
            {
                RotaryAxisData ad = mm.GetRotaryAxisFromMachine(dominantAxis.MaptoNCGAxisID);

                //判断主动轴的方向
                bool dominantDirection = ad.AxisDef.RotateDirection == RotaryDirection.ClockWise ? true : false;

                //得到另一个轴从底轴到最高轴方向顺序
                MachineAxesEnum upTableAxisName;
                mm.GetTheOtherTable(dominantAxis.MaptoNCGAxisID, out upTableAxisName);
                RotaryAxisData otherAxis = mm.GetRotaryAxisFromMachine(upTableAxisName);

                double dispUpAngle = now_m_upperAngle;

                double[] upVector = new double[3];
                // A clockwise upper axis rotates the normal by the negative displayed angle,
                // otherwise by the positive one.
                int upAxisDirection = otherAxis.AxisDef.RotateDirection == RotaryDirection.ClockWise ? -1 : 1;
                if (dominantAxis.MaptoNCGAxisID == MachineAxesEnum.A)
                {
                    // With A dominant, the normal is rotated about Z (index 2) when C is the upper
                    // axis and about Y (index 1) when B is. For any other upper axis, upVector
                    // stays all zero.
                    if (upTableAxisName == MachineAxesEnum.C)
                    {
                        //deal around C Axis vector rotation
                        double temp_angle = NCMath.DAtan2(curPosCNCSrc.X, curPosCNCSrc.Y);
                        NCMath.RotateVector2D(2, curPosCNCSrc.XYZ, upAxisDirection * dispUpAngle, ref upVector);
                        Console.WriteLine("C coordinate angle:{0}, C display Angle:{1}", temp_angle, dispUpAngle);
                        Console.WriteLine("Face Normal under machine coordinate: ({0})", curPosCNCSrc.XYZDisplayString);
                        Console.WriteLine("Face Normal rotated: ({0}, {1}, {2})", upVector[0], upVector[1], upVector[2]);

                        LogFileOutput.Bugout.WriteFile(LogFileOutput.DebugLevels.Debug2,
                            "C coordinate angle:{0}, C display Angle:{1}", temp_angle, dispUpAngle);
                        LogFileOutput.Bugout.WriteFile(LogFileOutput.DebugLevels.Debug2,
                            "Face Normal under machine coordinate: ({0})", curPosCNCSrc.XYZDisplayString);
                        LogFileOutput.Bugout.WriteFile(LogFileOutput.DebugLevels.Debug2,
                            "Face Normal rotated: ({0}, {1}, {2})", upVector[0], upVector[1], upVector[2]);
                    }
                    else if (upTableAxisName == MachineAxesEnum.B)
                    {
                        NCMath.RotateVector2D(1, curPosCNCSrc.XYZ, upAxisDirection * dispUpAngle, ref upVector);
                    }
                    // The lower A angle is the direction of the rotated normal in the Y-Z plane.
                    upAngle = NCMath.DAtan2(upVector[1], upVector[2]);
                    Console.WriteLine("A coordinate angle: {0}", upAngle);
                    // For a clockwise dominant axis, values above 180 become 360 minus the value
                    // (200 gives 160), and all others are negated (30 gives -30).
                    if (dominantDirection == true)
                    {
                        if (360.0 - upAngle < 180.0)
                        {
                            upAngle = System.Math.Abs(360.0 - upAngle);
                        }
                        else
                        {
                            upAngle = -1 * upAngle;
                        }
                    }
                    Console.WriteLine("A coordinate angle transformed: {0}", upAngle);
                    LogFileOutput.Bugout.WriteFile(LogFileOutput.DebugLevels.Debug2,
                        "A coordinate angle transformed: {0}", upAngle);
                }
                else if (dominantAxis.MaptoNCGAxisID == MachineAxesEnum.B)
                {
                    // With B dominant, the normal is rotated about Z (index 2) when C is the upper
                    // axis and about X (index 0) when A is, and the lower angle
                    // is the rotated normal's direction in the X-Z plane.
                    if (upTableAxisName == MachineAxesEnum.C)
                    {
                        NCMath.RotateVector2D(2, curPosCNCSrc.XYZ, upAxisDirection * dispUpAngle, ref upVector);
                    }
                    else if (upTableAxisName == MachineAxesEnum.A)
                    {
                        NCMath.RotateVector2D(0, curPosCNCSrc.XYZ, upAxisDirection * dispUpAngle, ref upVector);
                    }
                    upAngle = NCMath.DAtan2(upVector[0], upVector[2]);
                }

                DetermineAxes(m_face);

                // nominalAngle comes from the unrotated normal; actualAngle is only printed and
                // logged.
                double nominalAngle = Convert2DVectorToAngle(curPosCNCSrc.XYZ);
                double actualAngle = Convert2DVectorToAngle(upVector);

                Console.WriteLine(".............Feature Name: {0}   --- C axis is upper table output...............", DisplayName);
                Console.WriteLine("Nominal Angle: {0}, Actual Angle: {1}, Current Angle: {2}", nominalAngle, actualAngle, dispUpAngle);
                
                LogFileOutput.Bugout.WriteFile(LogFileOutput.DebugLevels.Debug2,
                    ".............Feature Name: {0}   --- C axis is upper table output...............", DisplayName);
                LogFileOutput.Bugout.WriteFile(LogFileOutput.DebugLevels.Debug2,
                     "Nominal Angle: {0}, Actual Angle: {1}, Current Angle: {2}", nominalAngle, actualAngle, dispUpAngle);

                // Snaps the upper angle to nominalAngle plus the multiple of 90 nearest the
                // displayed angle. Displayed 100 with nominal 10 gives a difference of 90, so 100;
                // displayed 60 gives 50, also 100. Exactly ±45 stays in the zero band. A
                // difference beyond ±315 matches no band and keeps the counter value, e.g.
                // displayed 350 with nominal 5.
                double addAngle = dispUpAngle - nominalAngle;
                if (addAngle <= 45 && addAngle >= -45)
                {
                    m_upperAngle = nominalAngle;
                }
                else if (addAngle > 45 && addAngle <= 135)
                {
                    m_upperAngle = nominalAngle + 90;
                }
                else if (addAngle > 135 && addAngle <= 225)
                {
                    m_upperAngle = nominalAngle + 180;
                }
                else if (addAngle > 225 && addAngle <= 315)
                {
                    m_upperAngle = nominalAngle + 270;
                }
                else if (addAngle < -45 && addAngle >= -135)
                {
                    m_upperAngle = nominalAngle - 90;
                }
                else if (addAngle < -135 && addAngle >= -225)
                {
                    m_upperAngle = nominalAngle - 180;
                }
                else if (addAngle < -225 && addAngle >= -315)
                {
                    m_upperAngle = nominalAngle - 270;
                }
            }

            // The lower angle always comes from upAngle here, not from the counter.
            m_lowerAngle = upAngle;

            LogFileOutput.Bugout.WriteFile(LogFileOutput.DebugLevels.Debug2,
                     "[SetWOPlane] Adjusted -> lower Angle: {0}, uppler Angle:{1}", m_lowerAngle, m_upperAngle);

            // Both angles are mapped into their axis travel ranges before being kept;
            // UpdateWorkOffset maps the values it receives again.
            MapOffsetToRange(ref m_lowerAngle, m_lowerAxis);
            MapOffsetToRange(ref m_upperAngle, m_upperAxis);

            LogFileOutput.Bugout.WriteFile(LogFileOutput.DebugLevels.Debug2,
                     "[SetWOPlane] Mapped to machine limits -> lower Angle: {0}, uppler Angle:{1}", m_lowerAngle, m_upperAngle);
            return true;
        }

        /// <summary>
        /// Picks the two components in the upper axis's rotation plane (A: Y,Z; B: X,Z; C: X,Y) and
        /// takes their atan2 as the upper angle. It rotates the normal by that angle about the same
        /// axis, and the lower angle is measured on the rotated vector. An axis outside A, B and C
        /// leaves both indices at 0.
        /// </summary>
        private void CaculateTheAngles(double[] upNormal)
        {
            int index = 0, i = 0, j = 0;
            switch (m_upperAxis)
            {
                case MachineAxesEnum.A:
                    i=1;j=2;index = 0;
                    break;
                case MachineAxesEnum.B:
                    i = 0; j = 2; index = 1;
                    break;
                case MachineAxesEnum.C:
                    i = 0; j = 1; index = 2;
                    break;
            }
            m_upperAngle = NCMath.DAtan2(upNormal[i], upNormal[j]);
            double[] vec = new double[3];
            NCMath.RotateVector2D(index, upNormal, m_upperAngle, ref vec);
            CaculateTheLowerAngle(vec);
        }

        /// <summary>
        /// The lower angle is the atan2 of the two components in the lower axis's plane, using the
        /// same axis-to-component pairs.
        /// </summary>
        private void CaculateTheLowerAngle(double[] lowNormal)
        {
            int i = 0, j = 0;
            switch (m_lowerAxis)
            {
                case MachineAxesEnum.A:
                    i = 1; j = 2; 
                    break;
                case MachineAxesEnum.B:
                    i = 0; j = 2; 
                    break;
                case MachineAxesEnum.C:
                    i = 0; j = 1; 
                    break;
            }
            m_lowerAngle = NCMath.DAtan2(lowNormal[i], lowNormal[j]);
        }

        /// <summary>
        /// Writes nothing and returns false unless the command has finished.
        /// </summary>
        public override bool UpdateWorkOffset(string gName, double[] wof)
        {
            if (m_status == CommandStatus.Done)
            {
                // Every axis starts at -1e20; only the two rotary axes are replaced before the
                // offset is passed on.
                MachineAxes wofTemp = new MachineAxes(-1e20, -1e20, -1e20, -1e20, -1e20, -1e20, -1e20, -1e20, -1e20);
                double axis1 = wof[0];
                double axis2 = wof[1];
                // wof[0] belongs to whichever table axis comes first in the machine axis list and
                // wof[1] to the other, matching RotationAngle1 and RotationAngle2. Each value is
                // mapped into its own axis range before it is set.
                if (m_lowerPosition < m_upperPosition)
                {
                    MapOffsetToRange(ref axis1, m_lowerAxis);
                    MapOffsetToRange(ref axis2, m_upperAxis);

                    wofTemp.SetAxis((int)m_lowerAxis, axis1);
                    wofTemp.SetAxis((int)m_upperAxis, axis2);

                }
                else
                {
                    MapOffsetToRange(ref axis1, m_upperAxis);
                    MapOffsetToRange(ref axis2, m_lowerAxis);
                    wofTemp.SetAxis((int)m_upperAxis, axis1);
                    wofTemp.SetAxis((int)m_lowerAxis, axis2);
                }
                // The offset is stored under gName through the machine manager.
                Core.MachineManager.SetMachineWorkOffset(gName, wofTemp);
                return true;
            }
            return false;
        }
         
        /// <summary>
        /// The angle of the table axis listed first in the machine axes. If both positions are
        /// equal, RotationAngle1 and RotationAngle2 both address the upper angle.
        /// </summary>
        public double RotationAngle1
        {
            get
            {
                if (m_lowerPosition < m_upperPosition)
                {
                    return m_lowerAngle;
                }
                else
                {
                    return m_upperAngle;
                }
            }
            set
            {
                if (m_lowerPosition < m_upperPosition)
                {
                    m_lowerAngle = value;
                }
                else
                {
                    m_upperAngle = value;
                }
            }
        }

        /// <summary>
        /// The angle of the table axis listed second; it uses the reverse comparison of
        /// RotationAngle1.
        /// </summary>
        public double RotationAngle2
        {
            get
            {
                if (m_lowerPosition > m_upperPosition)
                {
                    return m_lowerAngle;
                }
                else
                {
                    return m_upperAngle;
                }
            }
            set
            {
                if (m_lowerPosition > m_upperPosition)
                {
                    m_lowerAngle = value;
                }
                else
                {
                    m_upperAngle = value;
                }
            }
        }
        #endregion

        //============================================================
        #region methods overrided.
        protected override void GetLearnOffset()
        {
            // Learning starts from a freshly constructed WorkOffsets copied into m_workOffset.
            WorkOffsets woi = new WorkOffsets();
            woi.CopyTo(ref m_workOffset);
        }
        protected override void EndMove(double[] point, ref int tag_end)
        {
            // The move request carries two empty strings, and its returned tag goes back through
            // tag_end.
            tag_end = CreateMoveRequest(point, "", "");
        }

        public override string FinalGuideMessage
        {
            get
            {
                return GlobalResource.StringRes.MSG_GO_MEASURE_EXECUTE;
            }
        }
        public override void SetPartTransform()
        {
            // The part transform is set to none, so geometry stays in machine coordinates, as
            // BuildFeatureTransform also uses.
            SetPartTransformAsNone();
        }

        protected override void BuildFeatureTransform(double[] origin)
        {
            BuildFeatureTransformBasedMachineCoords(origin);
        }
        /// <summary>
        /// Empty override: nothing is done to the probe tip for the wrist angle.
        /// </summary>
        public override void SetProbeTipInWristAngle()
        {
        }
        #endregion

        //============================================================
        #region 私有方法.
        private void ComputePlane()
        {
            // Machine Z unit vector. SetPartTransform must run before MachineToPart so that the
            // conversion uses the transform set to none.
            double[] x = new double[] { 0, 0, 1 };
            SetPartTransform();
            MachineToPart(false, x, ref x);
            m_nominal.Normal = x;
            double[] lengthVector = new double[3];
            // GetOtherAxes fills m_lengthVector from the nominal normal; its second result goes to
            // a local and is discarded.
            GetOtherAxes(m_nominal.Normal, ref m_lengthVector, ref lengthVector);
        }
        #endregion
    }
}

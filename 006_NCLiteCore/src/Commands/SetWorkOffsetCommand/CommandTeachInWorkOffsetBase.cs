/*
 * Sets work offsets from probed geometry. AbstractSetRotaryAxis works in machine coordinates with
 * a single learn point. After a completed measurement it writes one rotary angle into the named
 * work offset: in the machine, in the current program and, when that offset is active, in the
 * global manager. CommandSet3AxesSphereWorkOffset measures a sphere in three-axis mode in machine
 * coordinates, sets a clearance plane above the sphere top, and hands the offset write to
 * UpdateWorkOffsetAction once complete.
 */
using System;
using Utilities.Kinematics;
using Utilities;
using GlobalResource;
using NCLiteCore.ExecuteManager;
using NCLiteCore.MathRoutines;

namespace NCLiteCore.Commands.SetWorkOffsetCommand
{
    //========================================================================
    /// <summary>
    /// This abstract class is derived from CommandSphere because in the version of NC released in 
    /// 2016 we have to target the spheres only fixture zero command. Derived type is base
    /// for 3-axes sphere and 5-axes sphere work offset setting.
    /// Eventually this should be changed to inherit from CommandFixtureZero and we should use the
    /// boss sphere support on the rotary simultaneously..
    /// </summary>
    public abstract class AbstractSetRotaryAxis : AbstractCommandRotaryMeasure
    {
        public AbstractSetRotaryAxis(ref ExecuteManagerClass executeManager, int commandID, Utilities.CommandType ctype, TipObject tip)
            : base(ref executeManager, commandID, ctype, tip)
        {
        }

        public override void SetPartTransform()
        {
            SetPartTransformAsNone(); //work in machine coordinates
        }

        protected override void BuildFeatureTransform(double[] origin)
        {
            // Feature frames are built from machine coordinates, matching the empty part
            // transform.
            BuildFeatureTransformBasedMachineCoords(origin);
        }

        public override void SetLearnClearancePlane()
        {
            m_useClearancePlane = false; // for now, just drive down regardless of height
        }

        /// <summary>
        /// If the workoffset is zero, work with machine coordinates until learn time
        /// </summary>
        protected override void GetLearnOffset()
        {
                // An empty offset keeps learned points in machine coordinates.
                WorkOffsets wo = new WorkOffsets();
                wo.CopyTo(ref m_workOffset);
        }

        //------------------------------
        //  Update Work Offset
        //------------------------------
        public override bool UpdateWorkOffset(string gName, double[] wof)
        {
            // Writes only after a completed measurement; otherwise returns false with nothing
            // changed.
            if (m_status == CommandStatus.Done)
            {
                // Only the first entry of wof is used, as the rotary angle.
                double b = wof[0];

                // Every axis starts at -1e+20, and only the rotary table axis is set below.
                MachineAxes axes = new MachineAxes(   //to cache new offset ... the command later updates the transform
                    -1e+20,
                    -1e+20,
                    -1e+20,
                    -1e+20,
                    -1e+20,
                    -1e+20,
                    -1e+20,
                    -1e+20,
                    -1e+20);

                MachineManager mm = Core.MachineManager;

                // only accept value between 0 and 360 degree
                b = NCMath.MapAngle0To360(b);
                // The axis enum value is the index into MachineAxes; MapOffsetToRange may adjust
                // the 0..360 angle further for this axis.
                int digit = (int)m_rotaryTableAxis;
                MapOffsetToRange(ref b, m_rotaryTableAxis);
                axes.SetAxis(digit, b);

                // update the active workoffset of the machine
                if (mm.SetMachineWorkOffset(gName, axes) != ErrorCode.ok)
                    return false;

                // Update work offset in program manager
                {
                    WorkOffsets workOffset = new WorkOffsets();
                    workOffset.gName = gName;
                    workOffset.gAxes = axes;
                    // The program copy gets the same name and axes as the machine write.
                    ProgramsManager.GetCurrentProgram().UpdateWorkOffset(workOffset);

                    // also update the global manager
                    GlobalManager gm = Core.GlobalManager;
                    // The global active offset changes only when one exists and has the same name.
                    if (gm.ActiveWorkOffset != null && gName == gm.ActiveWorkOffset.gName)
                        gm.ChangeActiveWorkOffset(workOffset);
                }

                return true;
            }
            return false;
        }

        public override CommandTestFailure TestParameters(CommandTestStage stage)
        {
            // No parameters are checked; any stage passes.
            return CommandTestFailure.OK;
        }

        public override void Trigger()
        {
            // The tip is set for the current wrist angle before the base trigger uses it.
            SetProbeTipInCurrentWristAngle();
            base.Trigger();
        }

        #region guideMessage from set rotary work offset
        public override string FinalGuideMessage
        {
              get
            {
                return StringRes.MSG_GO_MEASURE_EXECUTE;
            }
        }
        #endregion // guideMessage

        public override bool StartLearn()
        {
            GetLearnOffset();
            CommonStartLearn();
            m_currentLearnPoint = 0;
            // A single learn point is collected.
            m_totalLearnPoints = 1;
            TriggerUI();
            return true;
        }

        public override Command Clone()
        {
            // Returns this same instance, so the clone and its source share all state.
            return this;
        }

        public override void CopyLearnedToNominal()
        {
        }
    }

    public class CommandSet3AxesSphereWorkOffset : CommandSphere
    {
        public CommandSet3AxesSphereWorkOffset(ref ExecuteManagerClass executeManager, int commandID, Utilities.CommandType ctype, TipObject tip)
            : base(ref executeManager, commandID, ctype, tip)
        {
            // Fixes the measurement to three-axis mode for the lifetime of the instance.
            m_measMode = MeasurementMode.Three_Axes;
        }

        public override bool UpdateWorkOffset(string gName, double[] wof)
        {
            if (m_status == CommandStatus.Done)
            {
                // The offset write is delegated only after completion; otherwise false is
                // returned.
                return UpdateWorkOffsetAction(gName, wof);
            }
            else
                return false;
        }

        public override void Trigger()
        {
            // The tip is set for the current wrist angle before the base trigger uses it.
            SetProbeTipInWristAngle();
            base.Trigger();
        }

        public override void SetProbeTipInWristAngle()
        {
            SetProbeTipInCurrentWristAngle();
        }

        protected override void BuildFeatureTransform(double[] origin)
        {
            BuildFeatureTransformBasedMachineCoords(origin);
        }

        /// <summary>
        /// If the workoffset is zero, work with machine coordinates until learn time
        /// </summary>
        protected override void GetLearnOffset()
        {
                // An empty offset keeps learned points in machine coordinates.
                WorkOffsets wo = new WorkOffsets();
                wo.CopyTo(ref m_workOffset);
        }

        /// <summary>
        /// items may "latch" into subtool depending on axes
        /// as the flag values must be seen by execute manager before scripts are
        /// calculated
        /// 
        /// Changes to this will affect:
        /// a. string concatonation into parameter strings (e.g. master_OD170,
        ///    master_ID20, etc. used in HTML reports)
        /// b. comm "guidance" messages to users (e.g. use sphere in +Z direction" vs.
        ///    use sphere on table"
        /// </summary>
        public override void SetPartTransform()
        {
            SetPartTransformAsNone();   //"use sphere on -Z"
        }

        /// <summary>
        /// wait for the command to clear this
        /// </summary>
        public override void SetLearnClearancePlane()
        {
            double[] Direction = new double[3];
            m_tip.NormalVector.CopyTo(Direction, 0);    // this is pointing "down" in -Z
            // Height is the top center projected onto the tip normal, plus prehit; e.g. normal
            // (0,0,-1), top at Z 100 and prehit 2 give -100 + 2 = -98.
            m_clearancePlane.Height = NCMath.dot(3, Direction, m_topCenterPt)+m_motion.m_prehit;
            m_clearancePlane.ClearancePlaneUse = true;
            m_useClearancePlane = true;
        }

        public override bool ClearanceHeightOkay(bool learning)
        {
            // Always true, so the clearance height never blocks learning or measuring.
            return true;
        }

        #region guideMessage from 3axes wrist
        public override string FinalGuideMessage
        {
              get
            {
                return StringRes.MSG_GO_MEASURE_EXECUTE;
            }
        }
        #endregion // guideMessage
    }
    //========================================================================
}

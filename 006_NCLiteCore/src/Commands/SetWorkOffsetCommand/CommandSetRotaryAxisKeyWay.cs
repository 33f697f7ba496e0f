/*
 * Sets the rotary-axis work offset from a keyway, reusing CommandKeyway's measuring in machine
 * coordinates with no part transform. It behaves like the flat command: learning starts from an
 * empty work offset and uses no clearance plane, the clearance height comes from the start
 * position, and the table returns to its start angle. UpdateWorkOffset, only when the command is
 * done, writes the measured angle to the rotary table axis of the named offset. It then updates
 * the current program and, when the names match, the active offset.
 */
using System;
using NCLiteCore.MathRoutines;
using GlobalResource;
using Utilities;
using Utilities.Kinematics;

namespace NCLiteCore.Commands.SetWorkOffsetCommand
{
    public class CommandSetRotaryAxisKeyWay
		: CommandKeyway
    {		

        #region Constructors

        public CommandSetRotaryAxisKeyWay(ref ExecuteManager.ExecuteManagerClass executeManager, int commandID, CommandType ctype, TipObject tip)
            : base(ref executeManager, commandID, ctype, tip)
        {            
            m_measMode = MeasurementMode.Fast;            
        
        }

        #endregion Constructors      
  
        public override bool ClearanceHeightOkay(bool learning)
        {
            // The clearance height is never rejected for this command.
            return true;            
        }

        public override void SetPartTransform()
        {
            SetPartTransformAsNone();
        }

        protected override void BuildFeatureTransform(double[] origin)
        {            
            BuildFeatureTransformBasedMachineCoords(origin);
        }

        protected override void GetLearnOffset()
        {
            // A fresh WorkOffsets is copied in, so learning runs against an empty offset.
            WorkOffsets workOffset = new WorkOffsets();
            workOffset.CopyTo(ref m_workOffset);
        }

        public override bool UpdateWorkOffset(string gName, double[] wof)
        {			
            // Nothing is written unless the last measurement left the command done; otherwise
            // false is returned.
            if (m_status == CommandStatus.Done)
            {
                var offset = wof[0];
                // All nine axes start at -1E+20, and only the rotary table axis is filled in
                // below.
                MachineAxes axesOffset = new MachineAxes(-1E+20, -1E+20, -1E+20, -1E+20, -1E+20, -1E+20, -1E+20, -1E+20, -1E+20);
                MachineManager mManager = Core.MachineManager;
                // The angle goes through MapAngle0To360, then MapOffsetToRange for the rotary
                // table axis.
                offset = NCMath.MapAngle0To360(offset);
                var intRotAxis = (int)m_rotaryTableAxis;
                MapOffsetToRange(ref offset, m_rotaryTableAxis);

                axesOffset.SetAxis(intRotAxis, offset);
                ErrorCode status = mManager.SetMachineWorkOffset(gName, axesOffset);
                // The program and the active offset are updated only after the machine accepts the
                // offset.
                if (status == ErrorCode.ok)
                {
                    WorkOffsets workoffset = new WorkOffsets();
                    workoffset.gName = gName;
                    workoffset.gAxes = axesOffset;
                    //update the local program
                    Program lprog = ProgramsManager.GetCurrentProgram();
                    lprog.UpdateWorkOffset(workoffset);

                    //check if original NCLite workoffset was changed
                    GlobalManager gManager = Core.GlobalManager;
                    if (gManager.ActiveWorkOffset != null)
                    {
                        // The active offset is replaced only when its name matches the one just
                        // written.
                        if (gName == gManager.ActiveWorkOffset.gName)
                        {
                            gManager.ChangeActiveWorkOffset(workoffset);
                        }
                    }

                    return true;
                }
                else
                {
                    return false;
                }
            }
            else
            {
                return false; /* need to set wof */
            }
        }
       
        public override CommandTestFailure TestParameters(CommandTestStage stage)
        {
            CommandTestFailure fstatus = CommandTestFailure.OK;

            // The prehit angle is tested first; if it passes, the dominant-angle result is
            // returned.
            fstatus = TestPrehitAngle();
            if (fstatus != CommandTestFailure.OK)
            {
                return fstatus;
            }

            return TestDominateAngle();          
        }

        public override void Trigger()
        {
            // The tip is chosen for the current wrist angle before the base trigger runs.
            SetProbeTipInCurrentWristAngle();

            base.Trigger();
        }

        public override string FinalGuideMessage
        {
            get
            {
                return StringRes.MSG_GO_MEASURE_EXECUTE;
            }
        }

        public override Command Clone()
        {
            return this;
        }
        public override void SetLearnClearancePlane()
        {
            // No clearance plane is used while learning.
            m_useClearancePlane = false;
        }

        protected override double GetClearanceHeightInFeatureCoord()
        {
            double[] safePosition = new double[3];
            // The clearance height is the start position's third coordinate in feature
            // coordinates.
            PartToFeature(true, m_startPosition, ref safePosition);
            return safePosition[2];
        }

        protected override bool NeedEndAngle(out double endAngle)
        {
            // The table is sent back to its start angle after measuring.
            endAngle = m_startAngle;
            return true;
        }

        protected override bool IsNeedBackToCenterAngle()
        {
            return true;
        }
    }
}

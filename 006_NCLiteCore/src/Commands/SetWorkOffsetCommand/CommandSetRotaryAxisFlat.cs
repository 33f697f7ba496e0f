/*
 * Sets the rotary-axis work offset from a measured flat, reusing CommandFlat's measuring in
 * machine coordinates with no part transform. Learning starts from an empty work offset and uses
 * no clearance plane, and after measuring the table returns to its start angle. Once the command
 * is done, UpdateWorkOffset writes the measured angle into the rotary table axis of the named
 * offset on the machine. It then copies the offset into the current program and, when the names
 * match, into the active offset.
 */
using System;
using NCLiteCore.MathRoutines;
using GlobalResource;
using Utilities;
using Utilities.Kinematics;

namespace NCLiteCore.Commands.SetWorkOffsetCommand
{
    public class CommandSetRotaryAxisFlat 
		: CommandFlat
    {
		public CommandSetRotaryAxisFlat(ref ExecuteManager.ExecuteManagerClass executeManager, int commandID, CommandType ctype, TipObject tip)
            : base(ref executeManager, commandID, ctype, tip)
        {			
            m_measMode = MeasurementMode.Fast;
        }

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
            // A fresh WorkOffsets is copied in, so learning runs against an empty offset rather
            // than the active one.
            WorkOffsets workOffset = new WorkOffsets();
            workOffset.CopyTo(ref m_workOffset);
        }

        public override bool UpdateWorkOffset(string gName, double[] wof)
        {			
            // The offset is written only when a finished measurement has left the command done.
            // Any other status returns false and sends nothing to the machine.
            if (m_status == CommandStatus.Done)
            {
                var offset = wof[0];
                // All nine axes start at -1E+20; only the rotary table axis is given a value
                // below.
                MachineAxes axesOffset = new MachineAxes(-1E+20, -1E+20, -1E+20, -1E+20, -1E+20, -1E+20, -1E+20, -1E+20, -1E+20);
                MachineManager mManager = Core.MachineManager;
                // The angle is passed through MapAngle0To360 and then MapOffsetToRange for the
                // rotary table axis before it is stored.
                offset = NCMath.MapAngle0To360(offset);
                var intRotAxis=(int)m_rotaryTableAxis;

                MapOffsetToRange(ref offset, m_rotaryTableAxis);

                axesOffset.SetAxis(intRotAxis, offset);
                ErrorCode status = mManager.SetMachineWorkOffset(gName, axesOffset);
                // The program and the active offset are updated only after the machine accepts the
                // new offset.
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
                        // The active offset is replaced only when it is the offset just written.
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
            // The prehit angle is checked before the dominant angle, and the first failure is
            // returned.
            fstatus = TestPrehitAngle();
            if (fstatus != CommandTestFailure.OK)
            {
                return fstatus;
            }          

            fstatus = TestDominateAngle();

            if (fstatus != CommandTestFailure.OK)
            {
                return fstatus;
            }          

            return fstatus;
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
            // The clearance height is the third coordinate of the start position in feature
            // coordinates.
            PartToFeature(true, m_startPosition, ref safePosition);
            return safePosition[2];
        }

        protected override bool NeedEndAngle(out double endAngle)
        {
            // Returning true with the start angle sends the table back to where it began once
            // measuring ends.
            endAngle = m_startAngle;
            return true;
        }

        protected override bool IsNeedBackToCenterAngle()
        {
            return true;
        }
    }
}

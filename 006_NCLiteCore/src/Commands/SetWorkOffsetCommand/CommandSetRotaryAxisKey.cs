/*
 * Sets the rotary-axis work offset from a key on a rotary table, reusing CommandKey's measuring in
 * machine coordinates with no part transform. Learning asks for two jogged positions, one at each
 * side of the key. The position current when SetLearnClearancePlane runs is kept in
 * m_safepositionMCS, and GetClearanceHeightInFeatureCoord later measures its height along the tip
 * normal. UpdateWorkOffset writes the measured angle to the rotary axis only, then updates the
 * current program and, when the names match, the active offset. After measuring, the table turns
 * to the nominal key angle.
 */
using System;
using NCLiteCore.MathRoutines;
using GlobalResource;
using Utilities;
using Utilities.Kinematics;

namespace NCLiteCore.Commands.SetWorkOffsetCommand
{
    public class CommandSetRotaryAxisKey 
		: CommandKey
    {
        /// <summary>
        /// Safe position captured during learning and read back by
        /// GetClearanceHeightInFeatureCoord.
        /// </summary>
        protected double[] m_safepositionMCS = new double[3];
        public CommandSetRotaryAxisKey(ref ExecuteManager.ExecuteManagerClass executeManager, int commandID, CommandType ctype, TipObject tip)
            : base(ref executeManager, commandID, ctype, tip)
        {            
            m_measMode = MeasurementMode.Fast;
            // Two learn prompts replace the base ones; each asks the operator to align the probe
            // and place it at one side of the key.
            m_learningMessages = new string[2];
            m_learnPointType = new LearnPointType[2];
            m_learningMessages[0] = StringRes.MSG_KEY_POSITION_ALIGN + StringRes.MSG_KEY_POSITION_SIDE; 
            m_learnPointType[0] = LearnPointType.Move;
            m_learningMessages[1] = StringRes.MSG_KEY_POSITION_ALIGN + StringRes.MSG_KEY_POSITION_SIDE2; 
            m_learnPointType[1] = LearnPointType.Move;
        }


        public override bool StartLearn()
        {
            bool retVal = base.StartLearn();
            // The count is set after the base call so two learn points override whatever the base
            // chose.
            m_totalLearnPoints = 2;
            return retVal;
        }



        public override void SetLearnClearancePlane()
        {
            //Get current position and call it safeposition
            double[] point = new double[3];
            double[] offset = new double[3];
            // The current position becomes the safe position and is passed through
            // FeatureToMachine before it is stored.
            GetCurrentPosition(ref point, ref offset);
            point.CopyTo(m_safepositionMCS, 0);
            FeatureToMachine(true, m_safepositionMCS, ref m_safepositionMCS);
            double[] thirdAxis = m_tip.NormalVector;
            MachineToFeature(false, thirdAxis, ref thirdAxis);
            NCMath.normalize(3, ref thirdAxis);
            // The plane height is the current position projected onto the tip normal, after that
            // normal is converted to feature coordinates and normalised. Example: normal (0,0,1)
            // and a position with Z 80 give a height of 80.
            m_clearancePlane.Height = NCMath.dot(3, thirdAxis, point);
            // The plane is tied to the tool face, so it follows the probe direction rather than a
            // machine axis.
            m_clearancePlane.Face = MeasurementFace.TOOL;
            m_useClearancePlane = true;

        }

        public override void SetPartTransform()
        {
            SetPartTransformAsNone();
        }

        protected override void BuildFeatureTransform(double[] origin)
        {            
            BuildFeatureTransformBasedMachineCoords(origin);
        }

        protected override double GetClearanceHeightInFeatureCoord()
        {
            double[] thirdAxis = m_tip.NormalVector;
            double[] directionPointMCS = new double[3];
            // A zero vector passed through FeatureToMachine gives the feature origin in machine
            // coordinates.
            FeatureToMachine(true, directionPointMCS, ref directionPointMCS);
            NCMath.normalize(3, ref thirdAxis);
            // The height is the distance from the feature origin to the safe position along the
            // tip normal: the dot product with the safe position minus the dot product with the
            // origin, for example 120 - 40 = 80. The value is also stored in m_clearancePlane.
            m_clearancePlane.Height = (NCMath.dot(3, thirdAxis, m_safepositionMCS) - NCMath.dot(3, thirdAxis, directionPointMCS));
            return m_clearancePlane.Height;
        }

        public override bool ClearanceHeightOkay(bool learning)
        {
            // The clearance height is never rejected for this command.
            return true;
        }

        protected override void GetLearnOffset()
        {
            WorkOffsets workOffset = new WorkOffsets();
            // Learning runs against an empty work offset rather than the active one.
            workOffset.CopyTo(ref m_workOffset);
        }

        public override bool UpdateWorkOffset(string gName, double[] wof)
        {			
            // The offset is written only when a finished measurement has left the command done;
            // otherwise false is returned.
            if (m_status == CommandStatus.Done)
            {
                var offset = wof[0];
                // Every axis starts at -1E+20, and only the rotary table axis gets the measured
                // angle.
                MachineAxes axesOffset = new MachineAxes(-1E+20, -1E+20, -1E+20, -1E+20, -1E+20, -1E+20, -1E+20, -1E+20, -1E+20);
                MachineManager mManager = Core.MachineManager;
                offset = NCMath.MapAngle0To360(offset);
                var intRotAxis = (int)m_rotaryTableAxis;

                // The wrapped angle is fitted to the rotary table axis range before it is stored.
                MapOffsetToRange(ref offset, m_rotaryTableAxis);

                axesOffset.SetAxis(intRotAxis, offset);

                ErrorCode status = mManager.SetMachineWorkOffset(gName, axesOffset);
                // The local program and the active offset change only after the machine accepts
                // the offset.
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
                        // Only the active offset with the same name is replaced.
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

            // After the prehit and dominant-angle checks pass, the rotary angle test decides the
            // result for this stage.
            return TestRotaryAngle(stage);
        }

        public override void Trigger()
        {
            SetProbeTipInCurrentWristAngle();
            
            base.Trigger();
        }

        public override string FinalGuideMessage
        {
            get
            {
                return StringRes.MSG_GO_EXECUTE_KEY;
            }
        }

        public override Command Clone()
        {
            return this;
        }

        protected override bool NeedEndAngle(out double endAngle)
        {
            // The table turns to the nominal key angle rather than back to the start angle.
            endAngle = m_nominal.Angle;
            return true;
        }

        protected override bool IsNeedBackToCenterAngle()
        {
            return true;
        }
    }

}

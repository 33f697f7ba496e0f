/*
 * Teaches one point from the live machine position and, when run, queues a safe first move and a
 * second move. Learning stores the read point as the actual position and builds the part and
 * feature transforms from it. Running builds a two-request queue, optionally ending with a
 * suspend, and clears m_moveCompleted. Compute then reports completion only after that flag is set
 * again. The nominal position is saved and loaded as one three-value XML element.
 */
using System;
using System.Windows.Forms;
using System.Xml;
using Utilities;
using Utilities.EventArgs;
using GlobalResource;
using Utilities.Kinematics;
using NCLiteCore.Features;
using NCLiteCore.MathRoutines;
using NCLiteCore.ExecuteManager;

namespace NCLiteCore.Commands.Move
{
	public class CommandMovePoint : CommandFeature
	{
		/// <summary>
		/// The command type always ends as MOVE_POINT, whatever ctype is passed. The monitor runs
		/// while this step is in use.
		/// </summary>
		public CommandMovePoint(ref ExecuteManagerClass executeManager, int commandID, CommandType ctype, TipObject tip)
			: base(ref executeManager, commandID, tip)
		{
			m_nominal = new FeaturePoint();
			m_actual = new FeaturePoint();
			m_commandType = ctype;
			m_numPointsInBuffer = 0;
			m_pointsPerLevel = 1;
			m_numLevels = 1;
			m_commandType = CommandType.PCD_Move_Point;
			m_status = CommandStatus.NEED_LEARN;
			m_currentLearnPoint = -1;
			m_totalLearnPoints = 0;
			m_learningMessages = new string[1];
			m_learningMessages[0] = StringRes.MSG_LEARN_MOVE_POINT;

			m_learnPointType = new LearnPointType[1];
			m_learnPointType[0] = LearnPointType.LEARN_POINT_NOT_TRIGGER;
			m_needMonitorRunning = true;

		}

		public override bool StartLearn()
		{
			GetLearnOffset();
			
            CommonStartLearn();
			m_currentLearnPoint = 0;
			m_totalLearnPoints = 1;
			TriggerUI();
			return true;
		}

		public override CommandTestFailure TestParameters(CommandTestStage stage)
        {
            return CommandTestFailure.OK;
        }

		public override void SetLearnClearancePlane()
		{
			// Unlike the clearance steps, learning here runs with the clearance plane on.
			m_useClearancePlane = true;
		}

		public override bool LearnMeasure()
		{
			TriggerUI();
			return false;
		}

		public override bool Learn(int step)
		{
			m_learningStep = step;

			// Only step 0 queues the counter read. For any step, the status becomes Learning
			// after that, so the read point is computed as a learn step.
			if (step == 0)
			{
				int cmdID = CreateReadCounterRequest(false);
				m_executeManager.Execute(cmdID, cmdID);
			}
			m_status = CommandStatus.Learning;
			return true;
		}

		public override bool ComputeGeometry(bool learning)
		{
			return true;
		}

		public override bool Compute(bool learning)
		{
			if (learning)
			{
				// no points have been selected
				if (m_numPointsInBuffer < 1)
					return false;
				double[] pnt = new double[3];
				m_pointBuffer.GetUncompedPoint(0, ref pnt);

				// The read point becomes the actual position. SetPartTransform runs first, then
				// BuildFeatureTransform is built from this point.
				m_actual.Position = pnt;

				// Set up the transform 
                SetPartTransform();

				// transform the nominal position "point" by the transform 
				BuildFeatureTransform(pnt);

				m_numPointsInBuffer = 0;
				m_pointBuffer.Reset();

				CopyLearnedToNominal();
				m_status = CommandStatus.Done;

				CommandArgs args = new CommandArgs(CommandArgsType.COMMAND_FINISH_COMPUTING);
				TriggerUIWithArgs(args);
			}
			else
			{
				// Outside learning, completion depends on m_moveCompleted, which
				// BuildExecutionQueue clears when it sends its moves. Until the flag is set again,
				// Compute returns false.
				if (m_moveCompleted == false)
					return false;

				m_status = CommandStatus.Done;
			}
			return true;
		}

		public override void CopyLearnedToNominal()
		{
			m_nominal.Position = m_actual.Position;
		}

		public override bool BuildExecutionQueue(bool suspendAfter, bool finding)
        {
            if (suspendAfter)
                InitializeLastPosition();

			// The part and feature transforms are rebuilt from the nominal position on every run,
			// not only during learning.
			SetPartTransform();
			
            // transform the nominal position point by the transform 
			BuildFeatureTransform(m_nominal.Position);

            // get current position
			double[] nominalMeasurePoint = new double[3];
            double[] finalPos = new double[3];
            double[] currentPosition = new double[3];
            double[] safePos = new double[3];
			GetCurrentPosition(ref currentPosition, ref finalPos);
			
            // The first move depends on the current Z. At or below 0 it rises straight to Z 0
            // keeping X and Y, so (100, 50, -20) gives (100, 50, 0). Above 0 it keeps Z and moves
            // X and Y to 0, so (100, 50, 30) gives (0, 0, 30).
            if (currentPosition[2] <= 0)
			{
				safePos[0] = currentPosition[0];
				safePos[1] = currentPosition[1];
				safePos[2] = 0;
			}
			else
			{
				safePos[0] = 0;
				safePos[1] = 0;
				safePos[2] = currentPosition[2];
			}
			int cmd1ID = CreateMoveRequest(safePos, "", "");
			int cmd2ID = CreateMoveRequest(nominalMeasurePoint, "", "");

			// With suspendAfter, the last id passed to Execute becomes the suspend request.
			if (suspendAfter)
            {
                cmd2ID = CreateSuspendRequest();
            }
            m_numPointsInBuffer = 0;
            m_pointBuffer.Reset();

			// If the first request cannot be created, nothing is executed, and the step finishes
			// at once with COMPLETED and the finish notice. Otherwise it stays Measuring
			// until Compute sees m_moveCompleted.
			if (cmd1ID < 0) // there's a failure to create a request
			{
                m_status = CommandStatus.Done;
                CommandArgs args = new CommandArgs(CommandArgsType.COMMAND_FINISH_COMPUTING);
                TriggerUIWithArgs(args);
            }
			else
			{
				m_moveCompleted = false;
				
                m_status = CommandStatus.Measuring;
				
                m_executeManager.Execute(cmd1ID, cmd2ID);
			}
            return true;
        }

		public override bool Execute(bool suspend)
        {
			if (suspend)
				GetLearnOffset();
	        return (BuildExecutionQueue(suspend, false));
        }

		public override Command Clone()
		{
			CommandFeature cmd = (CommandFeature) Core.ProgramsManager.CreateCommand(Type, false, false, m_tip);
			// Only the measure point and the comment are copied into the new command.
			cmd.NominalMeasurePoint = this.NominalMeasurePoint;
			cmd.Comment = this.Comment;
			return (Command)cmd;
		}

		public override void Save(System.Xml.XmlDocument xmlDoc, System.Xml.XmlNode xmlParent)
		{
			SaveCommons(xmlDoc, xmlParent);

			// save the measure point
			XmlElement xmlCategory = null;
			xmlCategory = xmlDoc.CreateElement("Position");
			xmlParent.AppendChild(xmlCategory);
			XMLUtilities.AddAttribute(xmlDoc, xmlCategory, "value", (double[])m_nominal.Position, true, 3);
		}

		public override void Load(System.Xml.XmlDocument xmlDoc, System.Xml.XmlElement xmlParent)
		{
			LoadCommons(xmlDoc, xmlParent);

			// read in the measurement point
			double[] pnt = new double[3];
			// A missing Position element leaves the current nominal position.
			if (XMLUtilities.GetElementValue(xmlDoc, (System.Xml.XmlNode)xmlParent, "Position", "value", ref pnt))
			{
				m_nominal.Position = pnt;
			}
		}

		public override string FinalGuideMessage
		{
			get { return (StringRes.MSG_OK_TO_SAVE); }
		}
	}
}

/*
 * Teaches a position and rotary table angles from the machine, then moves to that position with a
 * height-aware retract and rotates the enabled rotary axes. LearnMeasure drives Learn(10), which
 * checks the clearance and face before reading counters. Compute stores the point and its A/B/C
 * angles as nominal values. BuildExecutionQueue queues the approach moves, one rotate request per
 * enabled axis and an optional suspend, then clears m_RotTableCompleted and runs everything as one
 * queue. Compute reports completion only once that flag is set again. Save and Load keep the name,
 * feature index, angles, enable flags and safe position in XML.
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
using System.Collections.Generic;

namespace NCLiteCore.Commands.Move
{
	public class CommandMoveRotaryTable : CommandFeature
	{
		/// <summary>
		/// One flag per rotary axis, indexes 0 to 2; only flagged axes get a rotate request.
		/// </summary>
		bool[] m_axesEnable = new bool[3];

		public bool[] RotAxesEnable
		{
			get { return m_axesEnable; }
			// The setter copies into the existing array, so later changes to the caller's array do
			// not reach it. An array longer than three throws.
			set { value.CopyTo(m_axesEnable, 0); }
		}

		public double RotarySpeed
		{
			get { return m_motion.m_rotationSpeed; }
			set { m_motion.m_rotationSpeed = value; }
		}

		public CommandMoveRotaryTable(ref ExecuteManagerClass executeManager, int commandID, CommandType ctype, TipObject tip)
			: base(ref executeManager, commandID, tip)
		{
			m_commandType = ctype;
			m_nominal = new FeaturePoint();
			// Learning starts at point 0 of 1 and carries two messages.
			m_currentLearnPoint = 0;
			m_totalLearnPoints = 1;
			m_learningMessages = new string[2];
			m_learningMessages[0] = StringRes.MSG_FEATURE_FRAME_LEARN1;
			m_learningMessages[1] = StringRes.PCD_ADD_COMMAND;
			m_learnPointType = new LearnPointType[1];
			m_learnPointType[0] = LearnPointType.LEARN_POINT_NOT_TRIGGER;
			m_needMonitorRunning = true;
		}

		public override bool StartLearn()
		{
			GetLearnOffset();
			
            CommonStartLearn();
			m_learningStep = 0;
			m_currentLearnPoint = 0;
			TriggerUI();
			return true;
		}

		public override bool LearnMeasure()
		{
			// Measuring maps to step 10, the only step that reads the machine.
			return Learn(10);
		}

		public override CommandTestFailure TestParameters(CommandTestStage stage)
        {
            return CommandTestFailure.OK;
		}

		public override void SetLearnClearancePlane()
		{
			m_useClearancePlane = false;
		}

		public override bool Learn(int step)
		{
			m_learningStep = step;	// record the learning step
			m_status = CommandStatus.Learning;

			DetermineAxes();
			// DetermineAxes runs first, so ClearanceAndFaceOkay checks the current axes. If that
			// check fails, nothing is queued, and false returns with the status already learning.
			if (!ClearanceAndFaceOkay())
				return false;

			int cmdID = -1;
			int cmdID2 = -1;
			if (step == 10)
			{
				// One read-counter request is used as both the first and the last id.
				cmdID = cmdID2 = CreateReadCounterRequest(false);
				m_executeManager.Execute(cmdID, cmdID2);
			}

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
				double[] abc = new double[3];
				m_pointBuffer.GetUncompedPoint(0, ref pnt);
				m_pointBuffer.GetABC(0, ref abc);
				// The learned point and its A/B/C angles become the nominal values. The UI is told
				// before the buffer is emptied.
				NominalMeasurePoint = pnt;
				NominalABC = abc;
				m_status = CommandStatus.Done;
				CommandArgs args = new CommandArgs(CommandArgsType.COMMAND_FINISH_COMPUTING);
				TriggerUIWithArgs(args);

				m_numPointsInBuffer = 0;
				m_pointBuffer.Reset();
			}
			else
			{
				// return false if we need more coordinates
				if (m_RotTableCompleted == false)
					return false;

                if (m_status == CommandStatus.Measuring)
                {
                    m_status = CommandStatus.Done;
                }
				m_numPointsInBuffer = 0;
				m_pointBuffer.Reset();
			}
			return true;
		}

		public override void CopyLearnedToNominal()
		{
		}

		public override bool Execute(bool suspend)
        {
			if (suspend)
				GetLearnOffset();
	        return (BuildExecutionQueue(suspend, false));
        }

		public override bool BuildExecutionQueue(bool suspendAfter, bool finding)
		{
            if (suspendAfter)
                InitializeLastPosition();

			int cmd1ID = -1;
			int cmd2ID = -1;
            double[] transformedPoint = new double[3];
			// A working copy of the nominal position, so changing its Z for the retract leaves the
			// nominal untouched.
			NCMath.vcopy(3, m_nominal.Position, ref transformedPoint);

			bool emergencyWayUp = false;
			// move up to safe position
            double safeHeight = transformedPoint[2];
            double startHeight = safeHeight;
			MachineManager mgr = Core.MachineManager;
			if (mgr.IsConnected())
			{
				MachineAxes counters = new MachineAxes();
				mgr.GetCounters(ref counters);
				// The current height in part terms is counter Z plus the tip offset Z (measured if
				// the tip is calibrated, nominal otherwise) minus the work offset Z. For example,
				// a counter of 120, a tip offset of -20 and a work offset of 30 give 70.
				startHeight = counters.Z;

				TipObject preferTip = m_tip;
				if (preferTip != null)
				{
					double[] tipOffset = new double[3];
					if (m_tip.IsCalibrated)
					{
						tipOffset = preferTip.Probe_Offset_Measured;
					}
					else
					{
						tipOffset = preferTip.Probe_Offset_Nominal;
					}
					startHeight += tipOffset[2];
				}
				else
				{
					emergencyWayUp = true;
				}
				if (m_workOffset != null)
				{
					startHeight -= m_workOffset.gAxes.Z;
				}
				else
				{
					emergencyWayUp = true;
				}
			}
			else
			{
				// If the machine is not connected, or the tip or the work offset is missing, the
				// start height cannot be found, so emergencyWayUp is set.
				emergencyWayUp = true;
			}
			if (emergencyWayUp)
			{
				// Without a known start height, the queue is a single direct move to the point
				// with no separate retract.
				cmd1ID = cmd2ID = CreateMoveRequest(transformedPoint, "", "");
			}
			else
			{
				// Above the target height, the probe moves across at its current height and then
				// down. A start of 70 and a target of 50 give (x, y, 70), then (x, y, 50).
				// Otherwise Z alone rises to the target height first, then the point move follows.
				if (startHeight > safeHeight)
				{
					double zValue = transformedPoint[2];
					transformedPoint[2] = startHeight;
					cmd1ID = CreateMoveRequest(transformedPoint, "", "");
					transformedPoint[2] = zValue;
					cmd2ID = CreateMoveRequest(transformedPoint, "", "");
				}
				else
				{
					cmd1ID = CreateOneAxisMoveRequest(MachineAxesEnum.Z, safeHeight);
					cmd2ID = CreateMoveRequest(transformedPoint, "", "");
				}
				// If only the first request failed, the queue starts at the second.
				if ((cmd1ID < 0) && (cmd2ID > 0))
					cmd1ID = cmd2ID;
			}

			m_RotTableMoveNumber = 0;
			// Each enabled axis gets one rotate request to its angle in m_rotAngles. Axis indexes
			// 0, 1 and 2 are cast to enum values 6, 7 and 8. cmd2ID follows the last request, so
			// the queue ends after the rotations.
			for (int axis = 0; axis < 3; axis++)
			{
				if (m_axesEnable[axis])
				{
					MachineAxesEnum number = (MachineAxesEnum)(axis + 6);
					cmd2ID = CreateRotateAxisRequest(number, m_rotAngles[axis]); 
				}
			}

			// The suspend is created last, so it ends the queue after any rotations.
			if (suspendAfter)
            {
                cmd2ID = CreateSuspendRequest();
            }

			// Cleared before executing, so Compute keeps returning false until the flag is set
			// again.
			m_RotTableCompleted = false;

			ExecuteQueue(cmd1ID, cmd2ID, CommandStatus.Measuring, true);

			return true;
		}

		/// <summary>
		/// Virtual so a derived step can build a different request per axis. This one passes empty
		/// strings for the last two arguments.
		/// </summary>
		protected virtual int CreateRotateAxisRequest(MachineAxesEnum axis, double target)
		{
			return (CreateMoveRotaryTableRequest(axis, target, "", ""));
		}

		public override Command Clone()
		{
			CommandMoveRotaryTable cmd = (CommandMoveRotaryTable)Core.ProgramsManager.CreateCommand(Type, false, false, m_tip);
			CloneCommand(cmd);
			cmd.RotAngles = this.m_rotAngles;
			// The enable flags go through the setter, so they are copied into the clone's own
			// array.
			cmd.RotAxesEnable = this.m_axesEnable;
			cmd.NominalMeasurePoint = this.NominalMeasurePoint;
			return (Command)cmd;
		}

		public void MakeTransform(double[] zeroPoint, double[] rotaryAngles)
		{
			bool transformBuilt = m_transformBuilt;
		}

		public override void Save(System.Xml.XmlDocument xmlDoc, System.Xml.XmlNode xmlParent)
		{
			// No SaveCommons call here. The name and feature index are written as attributes on
			// the step's node instead.
			XMLUtilities.AddAttribute(xmlDoc, (XmlElement)xmlParent, "DisplayName", this.DisplayName, true);
			XMLUtilities.AddAttribute(xmlDoc, (XmlElement)xmlParent, "UsedFeatureIndex", this.m_FeatureIndex, true);

			XmlElement xmlCategory = null;

			xmlCategory = xmlDoc.CreateElement("Rotation");
			xmlParent.AppendChild(xmlCategory);
			XMLUtilities.AddAttribute(xmlDoc, xmlCategory, "value", this.RotAngles, true, 3);
			XMLUtilities.AddAttribute(xmlDoc, xmlCategory, "Enable", RotAxesEnable, true, 3);

			xmlCategory = xmlDoc.CreateElement("SafePosition");
			xmlParent.AppendChild(xmlCategory);
			XMLUtilities.AddAttribute(xmlDoc, xmlCategory, "value", (double[])m_nominal.Position, true, 3);
		}

		public override void Load(System.Xml.XmlDocument xmlDoc, System.Xml.XmlElement xmlParent)
		{
			XmlElement xmlCategory = null;
            double[] dd = new double[3];
			XMLUtilities.GetAttribute(xmlDoc, xmlParent, "DisplayName", out m_dispName);
			XMLUtilities.GetAttribute(xmlDoc, xmlParent, "UsedFeatureIndex", out m_FeatureIndex);

			// Load reads the same layout Save writes, and the angles and enable flags each read
			// three values.
			xmlCategory = XMLUtilities.GetElement(xmlDoc, (System.Xml.XmlNode)xmlParent, "Rotation");
            XMLUtilities.GetAttribute(xmlDoc, xmlCategory, "value", ref dd, 3);
			RotAngles = dd;
			bool[] ee = new bool[3];
            XMLUtilities.GetAttribute(xmlDoc, xmlCategory, "Enable", ref ee, 3);
            RotAxesEnable = ee;

            // The safe position becomes the nominal position that BuildExecutionQueue moves to.
            xmlCategory = XMLUtilities.GetElement(xmlDoc, (System.Xml.XmlNode)xmlParent, "SafePosition");
			XMLUtilities.GetAttribute(xmlDoc, xmlCategory, "value", ref dd, 3);
			m_nominal.Position = dd;
		}

		public override string FinalGuideMessage
		{
			get { return (GlobalResource.StringRes.MSG_OK_TO_SAVE); }
		}
	}
}

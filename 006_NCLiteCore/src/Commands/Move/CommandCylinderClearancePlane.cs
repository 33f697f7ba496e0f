/*
 * Records a cylindrical clearance from two live machine positions, one giving a height and one a
 * diameter. StartLearn sets up two learning points with a message each, and Learn(0) queues a
 * counter read. Compute waits until both points are buffered, then takes one coordinate from each,
 * using axis indexes from DetermineAxes. Running the step queues no motion and only marks it
 * completed. The height and diameter are saved and loaded as two XML elements.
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
	public class CommandCylinderClearancePlane : CommandFeature
	{
		/// <summary>
		/// Two non-triggered points, in order: height first, then diameter, matching the order of
		/// the two messages.
		/// </summary>
		public CommandCylinderClearancePlane(ref ExecuteManagerClass executeManager, int commandID, CommandType ctype, TipObject tip)
			: base(ref executeManager, commandID, tip)
		{
			m_categoryType = CommandType.PCD_Category_Clearance;
			m_commandType = ctype;
			m_nominal = new FeaturePlane();
			m_currentLearnPoint = -1;
			m_totalLearnPoints = 0;
			m_learningMessages = new string[2];
			m_learningMessages[0] = StringRes.MSG_LEARN_CYLINDER_CLEARANCE_PLANE_HEIGHT;
			m_learningMessages[1] = StringRes.MSG_LEARN_CYLINDER_CLEARANCE_PLANE_DIAMETER;

			m_learnPointType = new LearnPointType[2];
			m_learnPointType[0] = LearnPointType.LEARN_POINT_NOT_TRIGGER;
			m_learnPointType[1] = LearnPointType.LEARN_POINT_NOT_TRIGGER;
			m_needMonitorRunning = false;
		}

		/// <summary>
		/// Returns the height last stored by Compute or Load.
		/// </summary>
		public override double GetSafeHeight()
		{
			return (m_cylinderClearancePlane.Height);
		}

		public override bool StartLearn()
		{
			GetLearnOffset();
			
            CommonStartLearn();
			m_currentLearnPoint = 0;
			// Both points must be taught before Compute accepts them.
			m_totalLearnPoints = 2;
			TriggerUI();
			return true;
		}

		public override bool LearnMeasure()
		{
			TriggerUI();
			return false;
		}

		public override CommandTestFailure TestParameters(CommandTestStage stage)
        {
            return CommandTestFailure.OK;
        }

		public override void SetLearnClearancePlane()
		{
			// Learning this step runs with m_useClearancePlane off.
			m_useClearancePlane = false;
		}

		public override bool Learn(int step)
		{
			m_learningStep = step;
			m_status = CommandStatus.Learning;

			// Only step 0 starts a counter read, as a one-request queue. Other steps just return
			// true.
			if (step == 0)
			{
				int cmdID = CreateReadCounterRequest(false);
				m_executeManager.Execute(cmdID, cmdID);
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
				// DetermineAxes runs before the point count is checked, so m_third and m_major
				// come from the current axes on every call.
				DetermineAxes();

				// With only one point buffered, Compute returns false and keeps the buffer, so the
				// second point can be added.
				if (m_numPointsInBuffer < 2)
					return false;
				double[] pnt = new double[3];
				m_pointBuffer.GetUncompedPoint(0, ref pnt);
				// Point 0 gives the height and point 1 the diameter, each taken as is from one
				// coordinate. For example, if m_third is 2 and m_major is 0, the points (5, 0, 40)
				// and (30, 0, 12) give a height of 40 and a diameter of 30.
				m_cylinderClearancePlane.Height = pnt[m_third];

				m_pointBuffer.GetUncompedPoint(1, ref pnt);
				m_cylinderClearancePlane.Diameter = pnt[m_major];

				// Emptying the buffer makes the next learn need two fresh points.
				m_numPointsInBuffer = 0;
				m_pointBuffer.Reset();

				CommandArgs args = new CommandArgs(CommandArgsType.COMMAND_FINISH_COMPUTING);
				TriggerUIWithArgs(args);
			}
			m_status = CommandStatus.Done;
			return true;
		}

		public override void CopyLearnedToNominal()
		{
		}

		public override bool BuildExecutionQueue(bool suspendAfter, bool finding)
        {
			// No motion is queued; the step only marks itself done.
			m_status = CommandStatus.Done;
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
			CommandFeature cmd = (CommandFeature)Core.ProgramsManager.CreateCommand(Type, false, false, m_tip);
			cmd.Comment = this.Comment;
			// The clone gets the comment, height and diameter only.
			cmd.CylinderClearancePlane.Height = (double)m_cylinderClearancePlane.Height;
			cmd.CylinderClearancePlane.Diameter = (double)m_cylinderClearancePlane.Diameter;
			return (Command)cmd;
		}

		public override void Save(System.Xml.XmlDocument xmlDoc, System.Xml.XmlNode xmlParent)
		{
			SaveCommons(xmlDoc, xmlParent);

			XmlElement xmlCategory = null;

			xmlCategory = xmlDoc.CreateElement("CylinderClearancePlane");

			// Create Clearance Plane element for storing parameters

			// Clearance Plane Height
			xmlCategory = xmlDoc.CreateElement("Height");
			// Height and Diameter are appended directly under the step's node, under the names
			// Load looks for.
			xmlParent.AppendChild(xmlCategory);
			XMLUtilities.AddAttribute(xmlDoc, xmlCategory, "Value", (double)m_cylinderClearancePlane.Height, true);

			// Clearance Plane Diameter
			xmlCategory = xmlDoc.CreateElement("Diameter");
			xmlParent.AppendChild(xmlCategory);
			XMLUtilities.AddAttribute(xmlDoc, xmlCategory, "Value", (double)m_cylinderClearancePlane.Diameter, true);
		}

		public override void Load(System.Xml.XmlDocument xmlDoc, System.Xml.XmlElement xmlParent)
		{
			LoadCommons(xmlDoc, xmlParent);

			double cpheight;
			// Each value is read on its own, and a missing element leaves that value unchanged.
			if (XMLUtilities.GetElementValue(xmlDoc, (System.Xml.XmlNode)xmlParent, "Height", "Value", out cpheight))
			{
				m_cylinderClearancePlane.Height = (double)cpheight;
			}

			double cpdiameter;
			if (XMLUtilities.GetElementValue(xmlDoc, (System.Xml.XmlNode)xmlParent, "Diameter", "Value", out cpdiameter))
			{
				m_cylinderClearancePlane.Diameter = (double)cpdiameter;
			}
		}

		public override string FinalGuideMessage
		{
			get { return (StringRes.MSG_OK_TO_SAVE); }
		}

	}
}

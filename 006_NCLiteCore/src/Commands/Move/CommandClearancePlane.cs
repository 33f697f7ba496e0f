/*
 * Records a flat clearance height from one live machine position and keeps it for later retracts.
 * StartLearn sets up learning for one point and prompts the operator. Learn(0) queues one counter
 * read. Once a point is in m_pointBuffer, Compute turns it into a height and a nominal position,
 * then tells the UI that computing is finished. Running the step queues no motion and only marks
 * it completed. Save and Load keep the face, height and nominal position as three sibling XML
 * elements under the step's node.
 */
using System;
using System.Windows.Forms;
using System.Threading;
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
	public class CommandClearancePlane : CommandFeature
	{
		/// <summary>
		/// Learning takes one non-triggered point, and the monitor is not needed while it runs.
		/// </summary>
		public CommandClearancePlane(ref ExecuteManagerClass executeManager, int commandID, CommandType ctype, TipObject tip)
			: base(ref executeManager, commandID, tip)
		{
			m_commandType = ctype;
			m_nominal = new FeaturePlane();
			m_categoryType = CommandType.PCD_Clearance_Plane;
			m_currentLearnPoint = -1;
			m_totalLearnPoints = 0;
			m_learningMessages = new string[1];
			m_learningMessages[0] = StringRes.MSG_LEARN_CLEARANCE_PLANE;

			m_learnPointType = new LearnPointType[1];
			m_learnPointType[0] = LearnPointType.LEARN_POINT_NOT_TRIGGER;
			m_needMonitorRunning = false;
		}

		/// <summary>
		/// Returns the height last stored by Compute or Load.
		/// </summary>
		public override double GetSafeHeight()
		{
			return (m_clearancePlane.Height);
		}

		/// <summary>
		/// The learn offset is fetched before the common learn setup. The counters then show point
		/// 0 of 1, so the UI prompts with the single learning message.
		/// </summary>
		public override bool StartLearn()
		{
			GetLearnOffset();
			
            CommonStartLearn();

			m_currentLearnPoint = 0;
			m_totalLearnPoints = 1;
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
			m_status = CommandStatus.Measuring;

			// Only step 0 reads the machine. It passes the same id as first and last request, so
			// the queue holds just that read. Any other step returns true without work.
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
				// With no buffered point nothing is learned, and the status stays EXECUTING.
				if (m_numPointsInBuffer < 1)
					return false;
				double[] pnt = new double[3];
				m_pointBuffer.GetUncompedPoint(0, ref pnt);

                // dot the surface normal with the measured point
                double[] vec = m_tip.NormalVector;
                m_transform.aaforw(false, vec, ref vec);

                // record the dot product as the height above the part
                m_clearancePlane.Height = NCMath.dot(3, vec, pnt);
				m_nominal.Position = pnt;

				// Emptying the buffer makes a later learn start fresh instead of reusing this
				// point.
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
			// A suspended run refreshes the learn offset first.
			if (suspend)
				GetLearnOffset();
			return (BuildExecutionQueue(suspend, false));
        }

		public override Command Clone()
		{
			CommandFeature cmd = (CommandFeature) Core.ProgramsManager.CreateCommand(Type, false, false, m_tip);
			cmd.Comment = this.Comment;
			// Only the comment and the height are copied into the new command.
			cmd.ClearancePlaneHeight = (double) m_clearancePlane.Height;
			return (Command) cmd;
		}

		public override void Save(System.Xml.XmlDocument xmlDoc, System.Xml.XmlNode xmlParent)
		{
			SaveCommons(xmlDoc, xmlParent);

			XmlElement xmlCategory = null;

			// Create Clearance Plane element for storing parameters

			// Clearance Plane Face
			xmlCategory = xmlDoc.CreateElement("ClearancePlane");
			xmlParent.AppendChild(xmlCategory);
			XMLUtilities.AddAttribute(xmlDoc, xmlCategory, "Face", m_clearancePlane.Face.ToString(), true);

			// Clearance Plane Height
			xmlCategory = xmlDoc.CreateElement("Height");
			xmlParent.AppendChild(xmlCategory);
			XMLUtilities.AddAttribute(xmlDoc, xmlCategory, "Value", (double)m_clearancePlane.Height, true);

			// Nominal value of the clearance plane
			xmlCategory = xmlDoc.CreateElement("TipPos");
			xmlParent.AppendChild(xmlCategory);
			XMLUtilities.AddAttribute(xmlDoc, xmlCategory, "Nominal", (double[])m_nominal.Position, true, 3);
		}

		public override void Load(System.Xml.XmlDocument xmlDoc, System.Xml.XmlElement xmlParent)
		{
			LoadCommons(xmlDoc, xmlParent);
            string tmpstr = "";

			// Each element is optional, and a missing one leaves the current value. The Face text
			// must be a MeasurementFace name, or Enum.Parse throws.
			if (XMLUtilities.GetElementValue(xmlDoc, (System.Xml.XmlNode)xmlParent, "ClearancePlane", "Face", out tmpstr))
			{
				m_clearancePlane.Face = (MeasurementFace)Enum.Parse(typeof(MeasurementFace), tmpstr);
                this.Face = m_clearancePlane.Face;
			}


			string localeDecSep = Thread.CurrentThread.CurrentCulture.NumberFormat.NumberDecimalSeparator;
			double cpheight;
			if (XMLUtilities.GetElementValue(xmlDoc, (System.Xml.XmlNode)xmlParent, "Height", "Value", out cpheight))
			{
                m_clearancePlane.Height = (double)cpheight;
			}

			// TipPos is read only when the loaded file version is above 242. Otherwise the current
			// nominal position is kept.
			if (ProgramsManager.LoadedFileVersion > 242)
			{
				// Load the part nominal position
				double[] part_pos = new double[3];
				if (XMLUtilities.GetElementValue(xmlDoc, (System.Xml.XmlNode)xmlParent, "TipPos", "Nominal", ref part_pos))
				{
					this.m_nominal.Position = part_pos;
				}
			}
		}

		public override string FinalGuideMessage
		{
			get { return (StringRes.MSG_OK_TO_SAVE); }
		}

        protected override void SetWorkFace()
        {
        }
	}
}

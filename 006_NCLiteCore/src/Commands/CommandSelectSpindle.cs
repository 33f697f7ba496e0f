/*
 * Provides a command that measures nothing and only switches the active spindle, plus a small
 * holder for cylinder clearance data. The learn, geometry and transform steps either do nothing or
 * report success without work. BuildExecutionQueue, which Execute also runs, writes the chosen
 * spindle to the machine monitor and marks the command complete. Compute only checks that the
 * active work offset was completed. The selected spindle and the display settings go to XML under
 * fixed names and come back from them, so Save and Load must stay in step.
 */
using System;
using System.Xml;

using Utilities;
using GlobalResource;
using NCLiteCore.ISO_TOL;
using NCLiteCore.Features;

namespace NCLiteCore.Commands
{
	public class CommandSelectSpindle : CommandFeature
	{

        public CommandSelectSpindle(ref NCLiteCore.ExecuteManager.ExecuteManagerClass executeManager, int commandID, CommandType ctype, TipObject tip):
            base(ref executeManager, commandID, tip)
		{
			m_commandType = ctype;
		}


		/// <summary>
		/// Returns false, so no learn sequence is started for this command.
		/// </summary>
		public override bool StartLearn()
		{
			return(false);
		}

		public override bool LearnMeasure()
		{
			return true;
		}


		public override CommandTestFailure TestParameters(CommandTestStage stage)
		{
            return CommandTestFailure.OK;
		}


		public override void SetLearnClearancePlane()
		{
			//never use clearance plane
			m_useClearancePlane = false;
		}


		public override void SetPartTransform()
		{
			//nothing to do since select spindle does not measure 
			//so there is no Part Transformation
		}


		public override void SetProbeTipInWristAngle()
		{
			//for a selection spindle point, we never need the probe
			//in the wrist angle
		}


		public override bool Learn(int step)
		{
			//This is a trivial operation for the select spindle command
			return true;
		}

		public override bool ComputeGeometry(bool learning)
		{
			return true;
		}


		/// <summary>
		/// Completion depends only on m_activeWorkOffsetCompleted; when that is false, the status
		/// is left as it was and false is returned.
		/// </summary>
		public override bool Compute(bool learning)
		{
			//must have a good NC to operate command
			if (! m_activeWorkOffsetCompleted)
				return false;

			m_status = CommandStatus.Done;

			return true;

		}


		public override void CopyLearnedToNominal()
		{
			//command was never learned so we cannot convert learn data to nominal
		}

		/// <summary>
		/// This is where the selection takes effect: m_SpindleType is sent to the machine monitor
		/// and the command is marked complete. suspendAfter and finding are not used.
		/// </summary>
		public override bool BuildExecutionQueue(bool suspendAfter, bool finding)     
		{
			
			NCLiteCore.Core.MachineManager.WriteActiveSpindleToMonitor (m_SpindleType);

			m_status = CommandStatus.Done;

			return true;

		}

		public override bool Execute(bool suspend)
		{
			//we always use the full learn sequence to execute a command
			return (BuildExecutionQueue(suspend, false));
		}


		/// <summary>
		/// The copy is created through the programs manager with the same Type and tip; the
		/// selected spindle is then set on it explicitly.
		/// </summary>
		public override Command Clone()
		{
			CommandFeature selecSpindleCommand;

			//Create the command of the approptiate type
			selecSpindleCommand = Core.ProgramsManager.CreateCommand(Type, false, false, m_tip) as CommandFeature;

			selecSpindleCommand.SelectedSpindle = this.m_SpindleType;

			return selecSpindleCommand;
		}


		// XML ////////////////////////////////////////////////////////////////////////


		public override void Save(XmlDocument xmlDoc, XmlNode xmlParent)
		{
			// DisplayName and UsedFeatureIndex go on the parent element, and the spindle goes as
			// an int on a child element SelectedSpindle; Load reads these same names.
			XMLUtilities.AddAttribute(xmlDoc, (XmlElement)xmlParent, "DisplayName", this.DisplayName, true);
			XMLUtilities.AddAttribute(xmlDoc, (XmlElement)xmlParent, "UsedFeatureIndex", this.m_FeatureIndex, true);

			XmlElement elem = null;

			elem = xmlDoc.CreateElement("SelectedSpindle");
			xmlParent.AppendChild(elem);
			XMLUtilities.AddAttribute(xmlDoc, elem, "name", (int)(m_SpindleType), true);
		}


        public override void Load(XmlDocument xmlDoc, XmlElement xmlParent)
		{
			// -1 is only a placeholder: when the "name" attribute is absent, m_SpindleType keeps
			// its previous value.
			int eSpindle = -1;
			XmlElement elem = null;

			XMLUtilities.GetAttribute(xmlDoc, xmlParent, "DisplayName", out m_dispName);
			XMLUtilities.GetAttribute(xmlDoc, xmlParent, "UsedFeatureIndex", out m_FeatureIndex);

			elem = XMLUtilities.GetElement(xmlDoc, xmlParent, "SelectedSpindle");
			if (XMLUtilities.GetAttribute(xmlDoc, elem, "name", out eSpindle) == true)
			{
				// A C# cast accepts any int, so the number written by Save comes back as the same
				// enum value.
				m_SpindleType = (eSpindleType) eSpindle;
			}

		}
        
		public override string FinalGuideMessage
		{
			get
			{
				return GlobalResource.StringRes.PCD_MSG_LEARNING;
			}
		}
	}

	/// <summary>
	/// Plain holder for a height and a diameter, both 0 until set; the setters store any value
	/// unchanged.
	/// </summary>
	public class CylinderClearancePlaneData
	{
		private double	m_height, m_diameter;

		public double Height
		{
			set
			{
				m_height = value;
			}
			get
			{
				return m_height;
			}
		}
		public double Diameter
		{
			set
			{
				m_diameter = value;
			}
			get
			{
				return m_diameter;
			}
		}

		public CylinderClearancePlaneData()
		{
			
		}
	}
}

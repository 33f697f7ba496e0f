/*
 * Shared base for angle-between constructions. It holds the nominal and actual angle, marks the
 * command as a dimension, and provides abort, report naming and XML report output; deriving
 * classes compute the angle itself.
 */
using System.Xml;
using Utilities;
using NCLiteCore.MathRoutines;
using GlobalResource;
namespace NCLiteCore.Commands.ConstructedFeature
{
	public abstract class CommandConstructAngle : ConstructCommand
	{
		protected double m_NominalangleBetween;
		protected double m_ActualangleBetween;
		public double NominalAngleBetween
		{
			get
			{
				return m_NominalangleBetween;
			}
			set
			{
				m_NominalangleBetween = value;
			}
		}
		public double ActualAngleBetween
		{
			get
			{
				return m_ActualangleBetween;
			}
			set
			{
				m_ActualangleBetween = value;
			}
		}
		public CommandConstructAngle(int commandID, TipObject tip)
			: base(commandID, tip)
		{
			// Every deriving class starts with the ANGLE_BETWEEN type unless it sets another.
			m_commandType = Utilities.CommandType.PCD_Dimension_Angle;
		}

		public override bool IsDiemension()
		{
			return true;
		}
		
		public override void Abort()
		{
			m_NominalangleBetween = 0.0;
			m_ActualangleBetween = 0.0;
			// Abort drops both features, clears both angles, and returns the command to INITIATING
			// with creation incomplete.
			m_Features.Clear();
			m_status = CommandStatus.Empty;
			m_isCreationCompleted = false;
		}
        
		public override CommandTestFailure TestParameters(CommandTestStage stage)
		{
			return CommandTestFailure.OK;
		}
		
		#region Report Related
		public override string ReportCommandName
		{
			get
			{
				return string.Format(StringRes.PCD_REPORT_NAME_FORMAT, this.DisplayName, FirstCommand.DisplayName, SecondCommand.DisplayName);
			}
		}
		protected override bool ReportDefaultAxisAvailable(MachineAxesEnum axis)
		{
			return false;
		}
		#endregion
		
		#region Xml 
		public override void XmlOutput(XmlDocument xmlDoc, XmlNode xmlNode)
		{
			// Angles are written as stored, with the report's angle tolerances and both feature
			// names, under CMM_ANGLE.
			XMLUtilities.AddLocationOutput(xmlDoc, xmlNode, Utilities.PCDObjectTypes.CMM_ANGLE, "Angle", DisplayName, m_NominalangleBetween, m_ActualangleBetween,
				                               m_report.getAngle().m_plusTol, m_report.getAngle().m_minusTol, FirstCommand.DisplayName, SecondCommand.DisplayName);
		}
        
        public override bool NeedReported()
        {
            return true;
        }
		#endregion
	}
}

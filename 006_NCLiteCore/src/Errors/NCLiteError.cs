/*
 * Turns an error level, a failure reason and a caller's text into one display string. ToString
 * adds a short level prefix, and BuildString chooses by reason among three forms: the text alone,
 * the text with a localized explanation after a dash, or a localized message only.
 */
using System;

namespace NCLiteCore.Errors
{
	using System.Windows.Forms;
	using Utilities;
	using Utilities.CommandDef;

	public class NCLiteError
	{
		/// <summary>
		/// Public and writable, so changing the level or reason after construction changes the next
		/// ToString result.
		/// </summary>
		public ErrorLevel m_level;
		public FailureReason m_reason;
		string m_errorString;

		public NCLiteError(ErrorLevel level, FailureReason reason, string errorString)
		{
			m_level = level;
			m_errorString = errorString;
			m_reason = reason;
		}

		public override string ToString()
		{
			string theString = "";
			// None yields no prefix, and a level that is not listed also leaves the prefix empty.
			// Example: level Error with reason Math_Error and text "Fit" gives "[E] Fit - "
			// followed by MSG_MATHERROR.
			switch (m_level)
			{
				case ErrorLevel.None:
					theString = String.Empty;
					break;
				case ErrorLevel.Warning:
					theString = "[W] ";
					break;
				case ErrorLevel.Error:
					theString = "[E] ";
					break;
				case ErrorLevel.Fatal:
					theString = "[F] ";
					break;
				case ErrorLevel.Info:
					theString = "[I] ";
					break;

			}
			theString += this.BuildString();
			return theString;
		}

		/// <summary>
		/// A null text behaves as empty when concatenated. Reasons that append a message then give
		/// just " - " and the message, while reasons that return the text alone return null, which
		/// ToString appends as nothing.
		/// </summary>
		public string BuildString()
		{
			string tmpstr = "";
			switch (m_reason)
			{
				case FailureReason.MachineManager_Lock_Object_Time_Out:
				case FailureReason.ArgumentNull:
				case FailureReason.ArgumentWrong:
				case FailureReason.AxisInPosition_TimeOut:
				case FailureReason.OemPositionNotSet:
				case FailureReason.ProbeRotateError:
				case FailureReason.Busy_Error:
					tmpstr = m_errorString;
					break;

				case FailureReason.NotEnoughPoints:
					tmpstr = m_errorString + " - " + GlobalResource.StringRes.MSG_NOTENOUGHPOINTS;
					break;

				case FailureReason.MathError:
					tmpstr = m_errorString + " - " + GlobalResource.StringRes.MSG_MATHERROR;
					break;
				case FailureReason.BeyondLimits:
					tmpstr = m_errorString;
					break;
				case FailureReason.BadClearancePlane:
					tmpstr = m_errorString + " - " + GlobalResource.StringRes.MSG_INVALIDCLEARANCEPLANE;
					break;
				case FailureReason.BadClearanceHeight:
					tmpstr = m_errorString + " - " + GlobalResource.StringRes.MSG_INVALIDCLEARANCEHEIGHT;
					break;
				case FailureReason.InitialCalibrationXYPositionError:
					// The calibration message is filled with the jog tolerance, formatted by the
					// global manager, and the current measurement unit, so its wording follows the
					// active unit setting.
					string max = String.Format(GlobalResource.StringRes.MSG_BAD_CALIBRATION_POSITION, Core.GlobalManager.FormatValue(GlobalConstParameters.CalibrationJogTolerance, true), Core.GlobalManager.MeasurementUnit);
					tmpstr = m_errorString + " - " + max;
					break;
				case FailureReason.ConsistedFeaturesNotExecuted:
					tmpstr = m_errorString + " - " + GlobalResource.StringRes.MSG_CONSISTED_FEATURE_NOT_LEARNED;
					break;
				case FailureReason.LocalClearancePlaneNotSupportForArcLearn:
					tmpstr = m_errorString + " - " + GlobalResource.StringRes.MSG_LOCAL_CLEARANCE_PLANE_NOT_SUPPORT_FOR_ARCLEARN;
					break;
				case FailureReason.SphereUpperAngleNot90Degree:
					tmpstr = m_errorString + " - " + GlobalResource.StringRes.MSG_SPHERE_UPPER_ANGLE_NOT_90DEGREE;
					break;
				case FailureReason.InitialCalibrationHeightError:
					tmpstr = m_errorString + " - " + GlobalResource.StringRes.MSG_BAD_CALIBRATION_HEIGHT;
					break;
				case FailureReason.InitialCalibrationHeightErrorTooHigh:
					tmpstr = m_errorString + " - " + GlobalResource.StringRes.MSG_BAD_CALIBRATION_HEIGHT_TOO_HIGH;
					break;
				case FailureReason.RoughAlignmentNotClose2TargetAngle:
					tmpstr = m_errorString + " - " + GlobalResource.StringRes.WARN_ROUGH_ALIGN_NOT_CLOSE_2TARGET;
					break;
				case FailureReason.Warn_WristAngle_Not_In_Recommond_Range:
					tmpstr = m_errorString + " - " + GlobalResource.StringRes.WARN_BAD_WRIST_ANGLE_CALIBRATION;
					break;
				case FailureReason.NotSupportProbeDirectionInSetWorkOffset:
					tmpstr = m_errorString + " - " + GlobalResource.StringRes.WARN_NOT_SUPPORT_PROBE_DIRECTION_IN_SET_WORK_OFFSET;
					break;
				case FailureReason.Warn_Match_3Axis:
					tmpstr = m_errorString + " - " + GlobalResource.StringRes.MSG_ERROR_ROTARY_SEARCH_FAILED;
					break;
				case FailureReason.NotSupportWristAnlgeForShaftNow:
					tmpstr = m_errorString + " - " + GlobalResource.StringRes.MSG_PARAM_BAD_WRIST_FOR_SHAFT;
					break;
				case FailureReason.ProbeMustBeAtRotaryTableCenterline:
					tmpstr = m_errorString + " - " + GlobalResource.StringRes.WARN_MSG_PROBE_AT_CENTERLINE;
					break;
				case FailureReason.ProbeAngle_NoW_Axis:
					// This reason ignores the caller's text and returns only the localized
					// message.
					tmpstr = GlobalResource.StringRes.MSG_W_POSITION_WRONG_UNDER_MOVE_AXES;
					break;
				case FailureReason.OK:
					tmpstr = string.Empty;
					break;
				default:
					// Reasons not listed fall back to the caller's text unchanged.
					tmpstr = m_errorString;
					break;
			}
			return tmpstr;
		}
	}
}

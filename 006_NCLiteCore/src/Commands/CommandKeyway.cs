/*
 * Measures a keyway (an indentation) on the rotary table through the shared rotary measurement
 * flow, supplying the slot geometry. The tip radius is subtracted from the half width when a width
 * becomes an included angle, and added back when an angle becomes a width, the reverse of the
 * protruding key. After the base geometry, the first touched point, moved into part coordinates,
 * becomes the keyway's position. The clearance check fails when the safe height lies above the
 * command's clearance plane.
 */
using System;
using NCLiteCore.ExecuteManager;
using Utilities;
using Utilities.LogFileOutput;
using Utilities.EventArgs;
using GlobalResource;
using NCLiteCore.Features;
using NCLiteCore.MathRoutines;

namespace NCLiteCore.Commands
{
	/// <summary>
	/// CommandKeyway is the implementation of the ICommand Interface, which encapsulates all
	/// behavior needed to learn one command sequence of a keyway (indentation) measurement. 
	/// <br>This class is responsible for building the execution queue and computing features.</br>
	/// </summary>
	public class CommandKeyway : AbstractCommandRotaryMeasure
	{
        #region initializing
        /// <summary>
        /// Construct a CommandKeyway using the specifed initilization data.
        /// </summary>
        /// <param name="executeManager">execution manager</param>
        /// <param name="commandID">command ID number</param>
        /// <param name="ctype">command type</param>
        /// <param name="tip">the probe tip</param>
        public CommandKeyway(ref ExecuteManagerClass executeManager, int commandID, CommandType ctype, TipObject tip)
            : base(ref executeManager, commandID, ctype, tip)
        {
            m_categoryType = CommandType.PCD_Keyway;
            m_createdType = CommandType.CT_ROTARYFLANK; 

			m_nominal = new FeatureKeyWay();
			m_actual = new FeatureKeyWay();
            m_learningMessages = new string[1];
            m_learnPointType = new LearnPointType[1];
            m_learningMessages[0] = StringRes.MSG_KEYWAY_LEARN;
            m_learnPointType[0] = LearnPointType.LT_ROTARY;

        }
        #endregion

        #region method override

        /// <summary>
        /// Compute the actual feature (Xc, Yc, Angle, and Width) after successful measurement.
        /// </summary>
		public override bool ComputeGeometry(bool learning)
		{
            // inherited from AbstractRotaryMeasure
			if (!base.ComputeGeometry(learning))
				return false;

            // The base call has set the angle and width. The first buffered point's uncompensated
            // position is converted from feature to part coordinates in place and stored as the
            // actual position.
            double[] uncompedPt = new double[3];
            m_pointBuffer.GetUncompedPoint(0, ref uncompedPt);
            FeatureToPart(true, uncompedPt, ref uncompedPt);
            m_actual.Position = uncompedPt;
            return true;
		}

        /// <summary>
        /// Compute include angle within search
        /// </summary>
        protected override double CaculateIncludeAngle(double distanceTip2TableCenter)
        {
            // Half the width minus the tip radius, over the distance, is the sine of half the
            // included angle. Width 20, tip radius 2 and distance 100 give 2 * asin(0.08), about
            // 9.18 degrees.
            return 2 * NCMath.DAsin((m_width / 2 - m_tip.Radius_Measured) / distanceTip2TableCenter);
        }


        /// <summary>
        /// Compute Width within search
        /// </summary>
        protected override double CaculateWidth(double includeAngle)
        {
            // The distance is read afresh rather than from the stored field. 9.18 degrees at
            // distance 100 and tip radius 2 gives back 2 * (8 + 2) = 20.
            double distanceTip2TableCenter = getDistanceToTableCenter();
            return Math.Abs(2 * (distanceTip2TableCenter * NCMath.DSin(includeAngle/2) + m_tip.Radius_Measured));
        }

        /// <summary>
        /// Ensure that the CHeight for keyway command is lower then the clearance plane.
        /// </summary>
        public override bool ClearanceHeightOkay(bool learning)
        {
            double clHeight = GetSafeHeight();
            FeaturePlane clPlane = new FeaturePlane();
            Core.ProgramsManager.ClearancePlaneForCommand(this, ref clPlane);
            // Equal heights pass. A safe height above the plane sets the error status and records
            // SAFETY_UNSAFE_LEVEL, whatever the learning argument.
            if(clHeight > clPlane.Height)
            {
                m_status = CommandStatus.Failure;
                AddError(ErrorLevel.Error, FailureReason.SAFETY_UNSAFE_LEVEL);
                return false;
			}
            return true;
        }
        /// <summary>
        /// Set which clearance plane to use
        /// </summary>
        public override void SetLearnClearancePlane()
        {
            //Keyway use general PRS clearance plane
            Core.ProgramsManager.ClearancePlaneForCommand(this, ref m_clearancePlane);
            m_useClearancePlane = true;
        }
          #endregion

    } // end of class
} // end of namespace

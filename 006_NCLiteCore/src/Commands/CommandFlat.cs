/*
 * Measures a flat on a rotary-table part through the shared rotary measurement flow, supplying
 * only the flat's own geometry: the chord relation between the flat's width and the table angle it
 * spans at the probe tip's distance from the table center. The constructor sets the feature types
 * and one learn prompt. The two helpers turn a width into an included angle for the search and an
 * angle back into a width after measuring, and neither uses the tip radius.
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
	/// CommandFlat is the implementation of the ICommand Interface, which encapsulates all
	/// behavior needed to learn one command sequence of a surface measurement. 
	/// <br>This class is responsible for building the execution queue and computing features.</br>
	/// </summary>
	public class CommandFlat : AbstractCommandRotaryMeasure
	{
        #region initializing
        /// <summary>
        /// Construct a CommandFlat using the specified initialization data.
        /// </summary>
        /// <param name="commandID">command ID number</param>
        /// <param name="executeManager">execution manager</param>
        /// <param name="ctype">ID</param>
        /// <param name="tip">the probe tip</param>
        public CommandFlat(ref ExecuteManagerClass executeManager, int commandID, CommandType ctype, TipObject tip)
            : base(ref executeManager, commandID, ctype, tip)
        {
            // A flat is learned from a single rotary point, so the prompt array and the point-type
            // array each hold one entry.
            m_categoryType = CommandType.PCD_Flat;
            m_createdType = CommandType.CT_ROTARYFLANK;
            m_nominal = new FeatureFlat();
            m_actual = new FeatureFlat();
            m_learningMessages = new string[1];
            m_learnPointType = new LearnPointType[1];
            m_learningMessages[0] = StringRes.MSG_FLAT_LEARN;
            m_learnPointType[0] = LearnPointType.LT_ROTARY;
        }
        #endregion

        #region help functions
        /// <summary>
        /// Compute include angle within search
        /// </summary>
        protected override double CaculateIncludeAngle(double distanceTip2TableCenter)
        {
            // Half the width over the tip-to-center distance is taken as the sine of half the
            // included angle: width 20 at distance 100 gives 2 * asin(0.1), about 11.48 degrees.
            return 2 * NCMath.DAsin(m_width / 2 / distanceTip2TableCenter);
        }


        /// <summary>
        /// Compute Width within search
        /// </summary>
        protected override double CaculateWidth(double includeAngle)
        {
            // This is the inverse of CaculateIncludeAngle, but it reads the stored
            // m_distanceTip2TableCenter rather than a parameter, so that field must be current.
            // 11.48 degrees at distance 100 gives back a width of about 20.
            return Math.Abs(2 * m_distanceTip2TableCenter * NCMath.DSin(includeAngle / 2));
        }
        #endregion

        #region method override


        /// <summary>
        /// Set which clearance plane to use
        /// </summary>
        public override void SetLearnClearancePlane()
        {
            // Flat use general PRS clearance plane
            Core.ProgramsManager.ClearancePlaneForCommand(this, ref m_clearancePlane);
            m_useClearancePlane = true;
        }

      #endregion

    } // end of class
} // end of namespace

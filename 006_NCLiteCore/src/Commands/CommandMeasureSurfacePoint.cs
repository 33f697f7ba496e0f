/*
 * Sets up a command that measures one surface point at one level. The constructor fixes the
 * category and created type and gives the command new nominal and actual point features.
 * Manual-points mode in the core decides whether that point is measured along a direction or
 * synthesized. It also decides which guide message goes with the point.
 */
using Utilities;
using NCLiteCore;

namespace NCLiteCore.Commands
{
    /// <summary>
    /// Command that inherits from CommandPoint.
    /// This command takes measurements for a surface point,
    /// either as a manually measured point or as a synthesized one.
    /// </summary>
    public class CommandMeasureSurfacePoint : CommandPoint
    {
        public CommandMeasureSurfacePoint(ref NCLiteCore.ExecuteManager.ExecuteManagerClass executeManager, int commandID, CommandType ctype, TipObject tip)
            : base(ref executeManager, commandID, ctype, tip)
        {
            m_categoryType = CommandType.PCD_Measured_Feature;
            m_createdType = CommandType.CNC_MEASURE_POINT_MOVE;

            // Set the feature pointers 
            m_nominal = new NCLiteCore.Features.FeaturePoint();
            m_actual = new NCLiteCore.Features.FeaturePoint();

            // set as a surface point
            m_commandType = ctype;

            // learn state variables
            m_numPointsToMeasure = 1;
            m_numPointsInBuffer = 0;
            m_pointsPerLevel = 1;
            m_numLevels = 1;
            // -1 means no learn point has been taken yet; the first point taken is index 0.
            m_currentLearnPoint = -1;
            m_totalLearnPoints = 0;
            // Both arrays are sized from m_numPointsToMeasure, so index 0 is the only slot filled
            // below; raising the point count also needs entries for the extra slots.
            m_learningMessages = new string[m_numPointsToMeasure];
            m_learnPointType = new LearnPointType[m_numPointsToMeasure];
            if (NCLiteCore.Core.ManualPoints())
            {

                m_learningMessages[0] = GlobalResource.StringRes.MSG_POINT_MEASURE;
                m_learnPointType[0] = LearnPointType.DIRECTIONAL;
            }
            else
            {
                m_learningMessages[0] = GlobalResource.StringRes.MSG_SKEWED_POINT_POS1;
                m_learnPointType[0] = LearnPointType.SYNTHESIZED;
            }
        }
    }
}

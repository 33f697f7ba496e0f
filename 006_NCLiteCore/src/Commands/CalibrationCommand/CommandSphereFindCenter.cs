/*
 * Sphere calibration variant for finding the sphere centre: it shows its own final guide message
 * and gives a fixed search distance for probing estimation.
 */
using NCLiteCore.Features;
namespace NCLiteCore.Commands.CalibrationCommand
{
    /// <summary>
    /// Summary description for CommandSphereFindCenter.
    /// </summary>
    public class CommandSphereFindCenter : CommandSphereCalibration
    {
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="executeManager">Queue Manager</param>
        /// <param name="commandID">Command ID</param>
        /// <param name="ctype">Sphere Align command type</param>
        /// <param name="tip">tip object</param>

        public CommandSphereFindCenter(ref NCLiteCore.ExecuteManager.ExecuteManagerClass executeManager, int commandID, Utilities.CommandType ctype, TipObject tip)
            : base(ref executeManager, commandID, ctype, tip)
        {
        }

        /// <summary>
        /// Final Guide Message
        /// </summary>
        public override string FinalGuideMessage { get { return GlobalResource.StringRes.MSG_SPHERE_CAL_FIND_CENTER; } }
        
        /// <summary>
        /// Returns search distance for event probe.
        /// </summary>
        /// <returns></returns>
        protected override double GetSearchDistanceForOnProbingEstimation()
        {
            // Returns the search distance field from the base class as it stands, without
            // computing a distance from the sphere geometry.
            return m_searchDistance;
        }

    }
}

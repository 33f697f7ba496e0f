/*
 * Base for probe calibration commands: it fixes the part transform to none, sets the probe tip at
 * the current wrist angle, and gives subclasses a TipManager and a three-element learned-center
 * buffer.
 */
namespace NCLiteCore.Commands.CalibrationCommand
{
    using NCLiteCore.ExecuteManager;
    using Utilities;

    public abstract class CommandCalibration : CommandFeature
    {
        protected const double ZCheckRange = 25.0;
        /// <summary>
        /// Each command gets its own TipManager, exposed through ProbeObject.
        /// </summary>
        protected TipManager m_probeObj = new TipManager();
        protected double[] m_learnCenter = new double[3];

        public CommandCalibration(ref ExecuteManagerClass executeManager, int commandID, TipObject tip)
            : base(ref executeManager, commandID, tip)
        {
        }

        public override void SetPartTransform()
        {
            SetPartTransformAsNone();
        }

        public override void SetProbeTipInWristAngle()
        {
            SetProbeTipInCurrentWristAngle();
        }

        public TipManager ProbeObject
        {
            get
            {
                return m_probeObj;
            }
        }
    }
}

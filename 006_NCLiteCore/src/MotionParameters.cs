/*
 * Motion settings of one feature command: travel, finding, rotary measuring and rotation speeds,
 * prehit distance and prehit angle. Public fields, because callers pass them by out/ref to the XML
 * readers. A feature command builds one from the global settings (GlobalManager) when it is
 * created and copies values into its own object through CommandFeature.MotionParams.
 */

namespace NCLiteCore
{
    /// <summary>
    /// Motion parameters of a feature command.
    /// </summary>
    public class MotionParameters
    {
        /// <summary>Prehit distance: the probe starts probing this far before the nominal point.</summary>
        public double m_prehit;

        /// <summary>Prehit angle of rotary measuring, in degrees.</summary>
        public double m_prehitAngle;

        /// <summary>Traverse feed rate.</summary>
        public double m_moveSpeed;

        /// <summary>Feed rate while searching (finding) the surface.</summary>
        public double m_findingSpeed;

        /// <summary>Rotation speed of a rotary axis while it measures.</summary>
        public double m_RotaryMeasureSpeed;

        /// <summary>Rotation speed of a rotary axis while it moves.</summary>
        public double m_rotationSpeed;

        /// <summary>
        /// All values start at zero; the creating command fills them in.
        /// </summary>
        public MotionParameters()
        {
        }
    }
}

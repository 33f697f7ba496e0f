/*
 * Base for probe calibration commands: it fixes the part transform to none, sets the probe tip at
 * the current wrist angle, and gives subclasses a TipManager and a three-element learned-center
 * buffer.
 */
namespace NCLiteCore.Commands.CalibrationCommand
{
    using System.Xml;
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

        /// <summary>
        /// Writes the common settings, then the artefact's nominal centre, about which a run
        /// calibrates, with the learned centre (whose height the ring's BuildExecutionQueue scans
        /// at) and the nominal diameter, which Load reads back.
        /// </summary>
        public override void Save(XmlDocument xmlDoc, XmlNode xmlParent)
        {
            SaveCommons(xmlDoc, xmlParent);
            XmlElement xmlChild = XMLUtilities.CreateElement(xmlDoc, xmlParent, "Center");
            XMLUtilities.AddAttribute(xmlDoc, xmlChild, "Nominal", m_nominal.Position, true, 3);
            XMLUtilities.AddAttribute(xmlDoc, xmlChild, "Learned", m_learnCenter, true, 3);
            XMLUtilities.CreateElement(xmlDoc, xmlParent, "Diameter", "Nominal", m_nominal.Diameter);
        }

        /// <summary>
        /// Reads what Save writes; a missing element leaves the current value.
        /// </summary>
        public override void Load(XmlDocument xmlDoc, XmlElement xmlParent)
        {
            LoadCommons(xmlDoc, xmlParent);
            double[] pos = new double[3];
            if (XMLUtilities.GetElementValue(xmlDoc, xmlParent, "Center", "Nominal", ref pos))
            {
                m_nominal.Position = pos;
            }
            XMLUtilities.GetElementValue(xmlDoc, xmlParent, "Center", "Learned", ref m_learnCenter);
            double diameter = 0.0;
            if (XMLUtilities.GetElementValue(xmlDoc, xmlParent, "Diameter", "Nominal", out diameter))
            {
                m_nominal.Diameter = diameter;
            }
        }
    }
}

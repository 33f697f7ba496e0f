/*
 * Builds the statistics XML for a wrist-head calibration from the WristHead object given at
 * construction. CreateDocument overrides the CalibrationStatistics base: it makes a WristHead
 * root, hands that root to MachineStatics, then adds one Wrist element per wrist. Each Wrist
 * element holds its identity fields, the probe Settings and a Reporting section. The layout
 * matches the rotary-table document, except that Reporting carries only three axis values and no
 * sphere list.
 */
using System.Xml;
using System.Text;

using NCLiteCore.Schema.Wrist;

using XMLUtilities = Utilities.XMLUtilities;

namespace NCLiteCore.Stastistics
{
    //====================================================================================
    public class WristCalibrationStatistics : CalibrationStatistics
    {
        /// <summary>
        /// Set once in the constructor and walked on every CreateDocument call; if it is null,
        /// CreateDocument throws when it reaches the Wrist list.
        /// </summary>
        private WristHead _wristData;

        //--------------------------------------------------------------------------------
        public WristCalibrationStatistics(WristHead wristData)
        {
            _wristData = wristData;
        }

        //--------------------------------------------------------------------------------
        protected override XmlDocument CreateDocument()
        {
            XmlDocument myXmlDocument = new XmlDocument();
            // With whitespace preserved, saving adds no indentation, so the output holds only the
            // nodes built here.
            myXmlDocument.PreserveWhitespace = true;
            // The encoding attribute is the display name of Encoding.Unicode, and the document is
            // marked standalone.
            XmlDeclaration da = myXmlDocument.CreateXmlDeclaration
                    ("1.0", System.Text.Encoding.Unicode.EncodingName, "yes");
            // The declaration is appended before the root element because it must be the
            // document's first node.
            myXmlDocument.AppendChild(da);
            XmlElement appElement = myXmlDocument.CreateElement("WristHead");
            myXmlDocument.AppendChild(appElement);

            MachineStatics machineStatics = new MachineStatics();
            // MachineStatics receives the root before any Wrist element exists, so its content
            // comes first.
            machineStatics.AppendTo(myXmlDocument, appElement);

            // Wrists are written in list order; an empty list leaves only the MachineStatics
            // content under the root.
            foreach (WristHeadWrist wrist in _wristData.Wrist)
            {
                XmlElement wristElem = XMLUtilities.CreateElement(myXmlDocument, appElement, "Wrist");

                // Identity fields use plain ToString, not FormatStatValue.
                XMLUtilities.CreateElement(myXmlDocument, wristElem, "SpindleType", "Value", wrist.SpindleType.ToString());
                XMLUtilities.CreateElement(myXmlDocument, wristElem, "AxisID", "Value", wrist.AxisID.ToString());
                XMLUtilities.CreateElement(myXmlDocument, wristElem, "CalibrationTime", "Value", wrist.CalibrationTime.ToString());

                XmlElement settingsElem = XMLUtilities.CreateElement(myXmlDocument, wristElem, "Settings");
                Settings settings = wrist.Settings;
                XmlElement artifactTool = XMLUtilities.CreateElement(myXmlDocument, settingsElem, "ArtifactTool");

                // Numeric settings all go through FormatStatValue with the same argument 6,
                // matching the table document.
                XMLUtilities.CreateElement(myXmlDocument, artifactTool, "Center", "Value", GlobalUtility.FormatStatValue(settings.ArtifactTool.Center, 6));
                XMLUtilities.CreateElement(myXmlDocument, artifactTool, "StemVector", "Value", GlobalUtility.FormatStatValue(settings.ArtifactTool.StemVector, 6));
                XMLUtilities.CreateElement(myXmlDocument, artifactTool, "Radius", "Value", GlobalUtility.FormatStatValue(settings.ArtifactTool.Radius, 6));
                XMLUtilities.CreateElement(myXmlDocument, artifactTool, "RotaryABC", "Value", GlobalUtility.FormatStatValue(settings.ArtifactTool.RotaryABC, 6));

                XMLUtilities.CreateElement(myXmlDocument, settingsElem, "FeedRate", "Value", GlobalUtility.FormatStatValue(settings.FeedRate, 6));
                XMLUtilities.CreateElement(myXmlDocument, settingsElem, "Prehit", "Value", GlobalUtility.FormatStatValue(settings.Prehit, 6));
                XMLUtilities.CreateElement(myXmlDocument, settingsElem, "SafeHeight", "Value", GlobalUtility.FormatStatValue(settings.SafeHeight, 6));
                // UsedWorkOffset and PointsPerSphere are passed as they are, without formatting.
                XMLUtilities.CreateElement(myXmlDocument, settingsElem, "UsedWorkOffset", "Value", settings.UsedWorkOffset);
                XMLUtilities.CreateElement(myXmlDocument, settingsElem, "Positions", "Value", GlobalUtility.FormatStatValue(settings.Positions, 6));
                XMLUtilities.CreateElement(myXmlDocument, settingsElem, "PointsPerSphere", "Value", settings.PointsPerSphere);

                XmlElement reportingElem = XMLUtilities.CreateElement(myXmlDocument, wristElem, "Reporting");

                WristHeadWristReporting reporting = wrist.Reporting;
                XmlElement axisInfoElem = XMLUtilities.CreateElement(myXmlDocument, reportingElem, "AxisInfo");
                // Only RotateCenter, RotateVector and RotateRadius are written; unlike the table
                // document, there is no CircleCenter and no Spheres section.
                XMLUtilities.CreateElement(myXmlDocument, axisInfoElem, "RotateCenter", "Value", GlobalUtility.FormatStatValue(reporting.AxisInfo.RotateCenter, 6));
                XMLUtilities.CreateElement(myXmlDocument, axisInfoElem, "RotateVector", "Value", GlobalUtility.FormatStatValue(reporting.AxisInfo.RotateVector, 6));
                XMLUtilities.CreateElement(myXmlDocument, axisInfoElem, "RotateRadius", "Value", GlobalUtility.FormatStatValue(reporting.AxisInfo.RotateRadius, 6));
            }

            return myXmlDocument;
        }
    }
}

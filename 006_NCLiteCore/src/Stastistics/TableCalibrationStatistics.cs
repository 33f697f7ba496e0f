/*
 * Builds the statistics XML for a rotary-table calibration from the RotaryTables object given at
 * construction. CreateDocument overrides the CalibrationStatistics base: it makes a RotaryTables
 * root, hands that root to MachineStatics, then adds one RotaryTable element per table. Each table
 * element holds its identity fields, the probe Settings and a Reporting section with the fitted
 * axis and one Sphere element per sphere reading. Each leaf goes through
 * XMLUtilities.CreateElement with the key "Value" and its text, and numbers pass through
 * GlobalUtility.FormatStatValue first.
 */
using System.Xml;
using System.Text;

using NCLiteCore.Schema.Table;

using XMLUtilities = Utilities.XMLUtilities;

namespace NCLiteCore.Stastistics
{
    //====================================================================================
    public class TableCalibrationStatistics : CalibrationStatistics
    {
        /// <summary>
        /// Set once in the constructor and walked on every CreateDocument call; if it is null,
        /// CreateDocument throws when it reaches the RotaryTable list.
        /// </summary>
        private RotaryTables _rotaryTables;

        //--------------------------------------------------------------------------------
        public TableCalibrationStatistics(RotaryTables rotaryTables)
        {
            _rotaryTables = rotaryTables;
        }

        //--------------------------------------------------------------------------------
        protected override XmlDocument CreateDocument()
        {
            XmlDocument myXmlDocument = new XmlDocument();
            // With whitespace preserved, XmlDocument adds no indentation when the document is
            // saved, so the output holds exactly the nodes built here.
            myXmlDocument.PreserveWhitespace = true;
            // The encoding attribute takes the EncodingName of Encoding.Unicode, the display name
            // of the UTF-16 encoding, and the document is marked standalone.
            XmlDeclaration da = myXmlDocument.CreateXmlDeclaration
                    ("1.0", System.Text.Encoding.Unicode.EncodingName, "yes");
            // The declaration is appended before the root because XML allows it only as the first
            // node of the document.
            myXmlDocument.AppendChild(da);
            XmlElement appElement = myXmlDocument.CreateElement("RotaryTables");
            myXmlDocument.AppendChild(appElement);

            // MachineStatics gets the root before any table is added, so whatever it appends comes
            // ahead of the RotaryTable elements.
            MachineStatics machineStatics = new MachineStatics();
            machineStatics.AppendTo(myXmlDocument, appElement);

            // Tables are written in list order; an empty list leaves the root holding only what
            // MachineStatics added.
            foreach (RotaryTablesRotaryTable rotary in _rotaryTables.RotaryTable)
            {
                XmlElement rotaryTable = XMLUtilities.CreateElement(myXmlDocument, appElement, "RotaryTable");

                // Identity fields use plain ToString rather than FormatStatValue, so their text
                // follows each type's default formatting.
                XMLUtilities.CreateElement(myXmlDocument, rotaryTable, "SpindleType", "Value", rotary.SpindleType.ToString());
                XMLUtilities.CreateElement(myXmlDocument, rotaryTable, "AxisID", "Value", rotary.AxisID.ToString());
                XMLUtilities.CreateElement(myXmlDocument, rotaryTable, "CalibrationTime", "Value", rotary.CalibrationTime.ToString());

                XmlElement settingsElem = XMLUtilities.CreateElement(myXmlDocument, rotaryTable, "Settings");
                Settings settings = rotary.Settings;
                XmlElement artifactTool = XMLUtilities.CreateElement(myXmlDocument, settingsElem, "ArtifactTool");

                // Every numeric value, whether a point, vector or scalar, is formatted with the
                // same second argument 6, so all fields in the file share one format.
                XMLUtilities.CreateElement(myXmlDocument, artifactTool, "Center", "Value", GlobalUtility.FormatStatValue(settings.ArtifactTool.Center, 6));
                XMLUtilities.CreateElement(myXmlDocument, artifactTool, "StemVector", "Value", GlobalUtility.FormatStatValue(settings.ArtifactTool.StemVector, 6));
                XMLUtilities.CreateElement(myXmlDocument, artifactTool, "Radius", "Value", GlobalUtility.FormatStatValue(settings.ArtifactTool.Radius, 6));
                XMLUtilities.CreateElement(myXmlDocument, artifactTool, "RotaryABC", "Value", GlobalUtility.FormatStatValue(settings.ArtifactTool.RotaryABC, 6));

                XMLUtilities.CreateElement(myXmlDocument, settingsElem, "FeedRate", "Value", GlobalUtility.FormatStatValue(settings.FeedRate, 6));
                XMLUtilities.CreateElement(myXmlDocument, settingsElem, "Prehit", "Value", GlobalUtility.FormatStatValue(settings.Prehit, 6));
                XMLUtilities.CreateElement(myXmlDocument, settingsElem, "SafeHeight", "Value", GlobalUtility.FormatStatValue(settings.SafeHeight, 6));
                // UsedWorkOffset and PointsPerSphere are passed unchanged, without
                // FormatStatValue.
                XMLUtilities.CreateElement(myXmlDocument, settingsElem, "UsedWorkOffset", "Value", settings.UsedWorkOffset);
                XMLUtilities.CreateElement(myXmlDocument, settingsElem, "Positions", "Value", GlobalUtility.FormatStatValue(settings.Positions, 6));
                XMLUtilities.CreateElement(myXmlDocument, settingsElem, "PointsPerSphere", "Value", settings.PointsPerSphere);

                XmlElement reportingElem = XMLUtilities.CreateElement(myXmlDocument, rotaryTable, "Reporting");

                // Reporting holds results rather than inputs, and is kept apart from Settings
                // under its own element.
                RotaryTablesRotaryTableReporting reporting = rotary.Reporting;
                XmlElement axisInfoElem = XMLUtilities.CreateElement(myXmlDocument, reportingElem, "AxisInfo");
                XMLUtilities.CreateElement(myXmlDocument, axisInfoElem, "RotateCenter", "Value", GlobalUtility.FormatStatValue(reporting.AxisInfo.RotateCenter, 6));
                XMLUtilities.CreateElement(myXmlDocument, axisInfoElem, "RotateVector", "Value", GlobalUtility.FormatStatValue(reporting.AxisInfo.RotateVector, 6));
                XMLUtilities.CreateElement(myXmlDocument, axisInfoElem, "RotateRadius", "Value", GlobalUtility.FormatStatValue(reporting.AxisInfo.RotateRadius, 6));
                // CircleCenter is written only for rotary tables; the wrist document has no such
                // element.
                XMLUtilities.CreateElement(myXmlDocument, axisInfoElem, "CircleCenter", "Value", GlobalUtility.FormatStatValue(reporting.AxisInfo.CircleCenter, 6));

                XmlElement spheresElem = XMLUtilities.CreateElement(myXmlDocument, reportingElem, "Spheres");

                // Spheres are written in list order, one Sphere element each; an empty list leaves
                // an empty Spheres element.
                foreach (Sphere sphere in rotary.Reporting.Spheres)
                {
                    XmlElement sphereElem = XMLUtilities.CreateElement(myXmlDocument, spheresElem, "Sphere");

                    XMLUtilities.CreateElement(myXmlDocument, sphereElem, "Angle", "Value", GlobalUtility.FormatStatValue(sphere.Angle, 6));
                    XMLUtilities.CreateElement(myXmlDocument, sphereElem, "Center", "Value", GlobalUtility.FormatStatValue(sphere.Center, 6));
                    XMLUtilities.CreateElement(myXmlDocument, sphereElem, "Radius", "Value", GlobalUtility.FormatStatValue(sphere.Radius, 6));
                    XMLUtilities.CreateElement(myXmlDocument, sphereElem, "FormError", "Value", GlobalUtility.FormatStatValue(sphere.FormError, 6));
                }
            }

            return myXmlDocument;
        }
    }
}

/*
 * Builds the probe calibration document that CalibrationStatistics.OutputFile saves. The ProbeData
 * root holds the machine identity block, the probe definition and a Tips list. Each Tip carries
 * its settings, error values, measured radius and length, offset and vector compensation. Numbers
 * and vectors go through FormatStatValue with six places, enums and times use ToString, and a few
 * values go to CreateElement unchanged.
 */
using System;
using System.Text;
using System.Xml;
using NCLiteCore.Schema.Probe;
using Utilities;

namespace NCLiteCore.Stastistics
{
    public class ProbeCalibrationStatistics : CalibrationStatistics
    {
        /// <summary>
        /// Read only when CreateDocument runs, so changes made after construction still appear in
        /// the output.
        /// </summary>
        private ProbeData _probeData;

        public ProbeCalibrationStatistics(ProbeData probeData)
        {
            _probeData = probeData;
        }

        protected override XmlDocument CreateDocument()
        {
            XmlDocument doc = new XmlDocument();
            // With whitespace preserved, Save writes the nodes as built and adds no indentation.
            doc.PreserveWhitespace = true;

            // The encoding text in the declaration is the display name of the UTF-16 Encoding
            // object.
            XmlDeclaration declarationNode = doc.CreateXmlDeclaration("1.0", Encoding.Unicode.EncodingName, "yes");
            doc.AppendChild(declarationNode);

            XmlElement root = doc.CreateElement("ProbeData");
            doc.AppendChild(root);

            MachineStatics machine = new MachineStatics();
            // The machine block becomes the root's first child, ahead of Definition and Tips.
            machine.AppendTo(doc, root);

            // <Definition>
            //
            XmlElement definition = XMLUtilities.CreateElement(doc, root, "Definition");

            // Definition is read without a null check, so it must be set before the document is
            // built.
            ProbeDataDefinition datadefinition = _probeData.Definition;
            XMLUtilities.CreateElement(doc, definition, "Type", "Value", datadefinition.Type.ToString());
            XMLUtilities.CreateElement(doc, definition, "Pocket", "Value", datadefinition.Pocket.ToString());
            XMLUtilities.CreateElement(doc, definition, "Instruction", "Value", datadefinition.Instruction.ToString());
            XMLUtilities.CreateElement(doc, definition, "NominalRadius", "Value", datadefinition.NominalRadius.ToString());
            XMLUtilities.CreateElement(doc, definition, "NominalLength", "Value", datadefinition.NominalLength.ToString());

            // <Tips>
            //
            XmlElement tips = XMLUtilities.CreateElement(doc, root, "Tips");

            // A null Tips list throws, and an empty one leaves an empty Tips element.
            foreach (ProbeDataTip tip in _probeData.Tips)
            {
                XmlElement tipElement = XMLUtilities.CreateElement(doc, tips, "Tip");
                XMLUtilities.CreateElement(doc, tipElement, "CalibrationTime", "Value", tip.CalibrationTime.ToString());
                XMLUtilities.CreateElement(doc, tipElement, "PrimaryAngle", "Value", GlobalUtility.FormatStatValue(tip.PrimaryAngle, 6));
                XMLUtilities.CreateElement(doc, tipElement, "CalType", "Value", tip.CalType.ToString());

                // <Settings>
                //
                XmlElement settings = XMLUtilities.CreateElement(doc, tipElement, "Settings");

                // Settings and its ArtifactTool are also read without null checks.
                Settings set = tip.Settings;
                // <ArtifactTool>
                //
                XmlElement artifactTool = XMLUtilities.CreateElement(doc, settings, "ArtifactTool");

                XMLUtilities.CreateElement(doc, artifactTool, "Center", "Value", GlobalUtility.FormatStatValue(set.ArtifactTool.Center, 6));
                XMLUtilities.CreateElement(doc, artifactTool, "StemVector", "Value", GlobalUtility.FormatStatValue(set.ArtifactTool.StemVector, 6));
                XMLUtilities.CreateElement(doc, artifactTool, "Radius", "Value", GlobalUtility.FormatStatValue(set.ArtifactTool.Radius, 6));
                XMLUtilities.CreateElement(doc, artifactTool, "RotaryABC", "Value", GlobalUtility.FormatStatValue(set.ArtifactTool.RotaryABC, 6));
                // </ArtifactTool>

                XMLUtilities.CreateElement(doc, settings, "FeedRate", "Value", GlobalUtility.FormatStatValue(set.FeedRate, 6));
                XMLUtilities.CreateElement(doc, settings, "Prehit", "Value", GlobalUtility.FormatStatValue(set.PreHit, 6));
                // UsedWorkOffset, UseVectorComp and NumberOfMeasuredPoints are passed to
                // CreateElement without FormatStatValue.
                XMLUtilities.CreateElement(doc, settings, "UsedWorkOffset", "Value", set.UsedWorkOffset);
                // </Settings>

                XMLUtilities.CreateElement(doc, tipElement, "UseVectorComp", "Value", tip.UseVectorComp);
                XMLUtilities.CreateElement(doc, tipElement, "FormError", "Value", GlobalUtility.FormatStatValue(tip.FormError, 6));
                XMLUtilities.CreateElement(doc, tipElement, "AxialError", "Value", GlobalUtility.FormatStatValue(tip.AxialError, 6));
                XMLUtilities.CreateElement(doc, tipElement, "RadialError", "Value", GlobalUtility.FormatStatValue(tip.RadialError, 6));
                XMLUtilities.CreateElement(doc, tipElement, "TangentialError", "Value", GlobalUtility.FormatStatValue(tip.TangentialError, 6));
                XMLUtilities.CreateElement(doc, tipElement, "NumberOfMeasuredPoints", "Value", tip.NumberOfMeasuredPoints);
                XMLUtilities.CreateElement(doc, tipElement, "MeasuredRadius", "Value", GlobalUtility.FormatStatValue(tip.MeasuredRadius, 6));
                XMLUtilities.CreateElement(doc, tipElement, "MeasuredLength", "Value", GlobalUtility.FormatStatValue(tip.MeasuredLength, 6));
                XMLUtilities.CreateElement(doc, tipElement, "Offset", "Value", GlobalUtility.FormatStatValue(tip.Offset, 6));

                // <VectorCompensation>
                //
                XmlElement vecComp = XMLUtilities.CreateElement(doc, tipElement, "VectorCompensation");

                // VectorCompensation itself must be non-null; only its parts are checked below.
                ProbeDataTipVectorCompensation vectorComp = tip.VectorCompensation;

                // <Transform>
                //
                XmlElement compTransform = XMLUtilities.CreateElement(doc, vecComp, "Transform");
                // The Transform element is always written, but it gets children only when the
                // transform and all four of its vectors are present; otherwise it stays empty.
                if (vectorComp.Transform != null)
                {
                    ProbeDataTipVectorCompensationTransform transform = vectorComp.Transform;
                    if (transform.Origin != null &&
                        transform.XVector != null &&
                        transform.YVector != null &&
                        transform.ZVector != null)
                    {
                        XMLUtilities.CreateElement(doc, compTransform, "Origin", "Value", GlobalUtility.FormatStatValue(transform.Origin, 6));
                        XMLUtilities.CreateElement(doc, compTransform, "XVector", "Value", GlobalUtility.FormatStatValue(transform.XVector, 6));
                        XMLUtilities.CreateElement(doc, compTransform, "YVector", "Value", GlobalUtility.FormatStatValue(transform.YVector, 6));
                        XMLUtilities.CreateElement(doc, compTransform, "ZVector", "Value", GlobalUtility.FormatStatValue(transform.ZVector, 6));
                    }
                }
                // </Transform>

                // <VectorErrors>
                //
                if (vectorComp.VectorErrors != null && vectorComp.VectorErrors.Length > 0)
                {
                    // Unlike Transform, VectorErrors is left out entirely when the list is null or
                    // empty; each entry is a string formatted to six places.
                    XmlElement comps = XMLUtilities.CreateElement(doc, vecComp, "VectorErrors");

                    foreach (string error in vectorComp.VectorErrors)
                    {
                        XMLUtilities.CreateElement(doc, comps, "VectorError", "Value", GlobalUtility.FormatStatValue(error, 6));
                    }
                }
                // </VectorErrors>

                // </VectorCompensation>
            }

            // Only the document is built here; saving is left to OutputFile.
            return doc;
        }
    }
}

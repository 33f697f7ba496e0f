/*
 * Reads and writes a flat name/value map as an XML file of Node elements, each with Name and Value
 * attributes, under a Nodes root. Both methods log errors through Bugout instead of throwing.
 * Callers therefore get an empty or partial map, or an unchanged file, rather than an exception.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using Utilities.LogFileOutput;

namespace Utilities.OEMInstallation.RegistryInfo
{
    public class XmlRegistryFile
    {
        //<Nodes>
        //    <Node Name="pin_colorBack" Value="255" />
        //</Nodes>
        public static Dictionary<string, string> Read(string xmlPath)
        {
            Dictionary<string, string> regValues = new Dictionary<string, string>();

            // A missing file gives an empty map, never null.
            if (!File.Exists(xmlPath))
            {
                return regValues;
            }
            XmlDocument doc = new XmlDocument();
            // With no XmlResolver, no external DTD or entity is fetched while loading.
            doc.XmlResolver = null;
            try
            {
                doc.Load(xmlPath);

                XmlNodeList nodes = doc.SelectNodes("/Nodes/Node");
                if (nodes != null)
                {
                    foreach (XmlNode node in nodes)
                    {
                        // Nodes lacking either attribute are skipped; a repeated Name keeps the
                        // last Value.
                        if (node.Attributes["Name"] != null && node.Attributes["Value"] != null)
                        {
                            regValues[node.Attributes["Name"].Value] = node.Attributes["Value"].Value;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Bugout.CreateException(ex);
            }
            return regValues;
        }

        public static void Save(Dictionary<string, string> registryMaps, string xmlPath)
        {
            try
            {
                XmlDocument xmlDocument = new XmlDocument();
                xmlDocument.CreateXmlDeclaration("1.0", "utf-8", "yes");

                XmlNode xmlNodes = xmlDocument.CreateElement("Nodes");

                // Writes one Node per entry, in the dictionary's enumeration order. The whole file
                // is replaced, so entries not in registryMaps are dropped.
                foreach (KeyValuePair<string, string> regValue in registryMaps)
                {
                    XmlNode xmlNode = xmlDocument.CreateElement("Node");
                    xmlNodes.AppendChild(xmlNode);

                    XmlAttribute nameAttribute = xmlDocument.CreateAttribute("Name");
                    nameAttribute.Value = regValue.Key;
                    xmlNode.Attributes.Append(nameAttribute);

                    XmlAttribute valueAttribute = xmlDocument.CreateAttribute("Value");
                    valueAttribute.Value = regValue.Value;
                    xmlNode.Attributes.Append(valueAttribute);
                }
                xmlDocument.AppendChild(xmlNodes);

                xmlDocument.Save(xmlPath);
            }
            catch(Exception ex)
            {
                Bugout.CreateException(ex);
            }
        }
    }
}

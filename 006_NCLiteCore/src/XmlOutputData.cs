/*
 * Writes the current program's measured results to an XML file and can turn such a file into CSV.
 * XMLOutput first builds the declaration and comment header, then an ExecutionTransaction root
 * stamped with the current time. It adds the machine identity block and a PartData element, then
 * lets each command in the program's chain append its own nodes before saving. XmlToCSV runs the
 * file through a stylesheet kept beside it and deletes the XML once the CSV is written.
 */
using System;
using System.Text;
using System.Xml;
using System.Xml.Xsl;
using GlobalResource;
using System.Reflection;
using System.IO;
using NCLiteCore.Commands;
using Utilities;
using Utilities.LogFileOutput;

namespace NCLiteCore
{
    public class XmlOutputData
    {
        /// <summary>
        /// Element names and attribute values written into the Command element that
        /// CreateTraceField builds.
        /// </summary>
        internal const string UNIT = "Unit";
        internal const string TRACE_FIELD = "Trace Field";
        internal const string COMMAND = "Command";
        internal const string TYPE = "Type";

        // global settings       
        internal const string SPINDLE_TYPE = "Spindle Type";        
        /// <summary>
        /// Spindle labels written in place of the enum name for one OEM type.
        /// </summary>
        internal const string FIRST = "First";
        internal const string SECOND = "Second";

        public XmlOutputData()
        {
        }

        private XmlDocument CreateXmlHeader()
        {
            XmlDocument tempDoc = new XmlDocument();
            // With whitespace preserved, Save writes the nodes as built and adds no indentation.
            tempDoc.PreserveWhitespace = true;

            XmlDeclaration xmldecl = tempDoc.CreateXmlDeclaration("1.0", "UTF-8", "yes");
            tempDoc.AppendChild(xmldecl);

            XmlComment xmlcomment = tempDoc.CreateComment("NC Gage XML output File.");
            tempDoc.AppendChild(xmlcomment);

            return tempDoc;
        }

        private XmlNode CreateProgramHeader(XmlDocument xmlDoc, string lastexectime)
        {
            XmlNode xmlNdProgram = xmlDoc.CreateElement("ExecutionTransaction");
            XMLUtilities.AddAttribute(xmlDoc, (XmlElement)xmlNdProgram, "DateTime", lastexectime, true);
            // A document accepts only one root element, so this runs once per document.
            xmlDoc.AppendChild(xmlNdProgram);

            return xmlNdProgram;
        }

        /// <summary>
        /// Adds a Command element of type Trace Field, preceded by a comment, holding a string
        /// field for the spindle type and a real field for the report unit.
        /// </summary>
        private XmlElement CreateTraceField(XmlDocument xmlDoc, XmlNode root, string name)
        {
            XmlComment xcTrace = xmlDoc.CreateComment(TRACE_FIELD);
            root.AppendChild(xcTrace);

            XmlElement xeCommand = XMLUtilities.CreateElement(xmlDoc, root, COMMAND, TYPE, TRACE_FIELD);
            
            // spindle type
            //
            XmlElement xedf = XMLUtilities.AddDataField(xmlDoc, xeCommand, PCDDataTypes.pcdSTRING, SPINDLE_TYPE);

            string curSpindleType=string.Empty;

            if (NCGUtility.OEM == eOEMType.Torlalor)
            {
                // For that OEM, Clockwise is written as First and every other spindle type as
                // Second; all other OEMs get the enum name.
                curSpindleType = Core.GlobalManager.SaveSpindleType == eSpindleType.Main ? FIRST : SECOND;
            }
            else
            {
                curSpindleType = Core.GlobalManager.SaveSpindleType.ToString();
            }

            XMLUtilities.AddProperty(xmlDoc, xedf, "Value", curSpindleType);

            xedf = XMLUtilities.AddDataField(xmlDoc, xeCommand, PCDDataTypes.pcdREAL, UNIT);
            XMLUtilities.AddProperty(xmlDoc, xedf, "Value", Core.GlobalManager.ReportUnit.ToString());


            return xeCommand;
        }



        private void XMLOutput(Program prg, string filename)
        {
            XmlDocument tempDoc = CreateXmlHeader();
            // The declaration must come before the root element, so the header is built first.
            XmlNode xmlNdProgram = CreateProgramHeader(tempDoc, DateTimeUtility.FileDateTimeNow());

            var machineStatics = new Stastistics.MachineStatics();
            machineStatics.AppendTo(tempDoc, (XmlElement)xmlNdProgram);

            XMLUtilities.CreateElement(tempDoc, xmlNdProgram, "PartData", "PartName", prg.Name);

            // Walks the chain from command 0 until NextCommand is null, each command appending its
            // own output under the root; if GetCommand(0) returns null, no command output is
            // written.
            // An evaluation pass first builds every command's report settings, which each
            // command's output reads.
            Core.ProgramsManager.DoEvaluationWork(null);
            Command cmd = prg.GetCommand(0);
            for (; cmd != null; cmd = cmd.NextCommand)
            {
                cmd.XmlOutput(tempDoc, xmlNdProgram);
            }
            // FileMode.Create replaces an existing file, and ReadWrite sharing lets other
            // processes open it while it is being written.
            using (FileStream xmlSteam = new FileStream(filename, FileMode.Create, FileAccess.Write,FileShare.ReadWrite))
            {
                tempDoc.Save(xmlSteam);
                xmlSteam.Close();
            }

        }

        /// <summary>
        /// Exports the current program's results to the given XML file.
        /// </summary>
        public void ExportToXML(string filepath)
        {
            // Uses whatever program is current at the moment of the call.
            Program prg = ProgramsManager.GetCurrentProgram();
            XMLOutput(prg, filepath);
        }
        /// <summary>
        /// This will transform the input xml file into a csv
        /// file beside it using the default extensible stylesheet
        /// language transform file, then delete the xml file
        /// </summary>
        /// <param name="xmlFilePath">The xml filename</param>
        public void XmlToCSV(string xmlFilePath)
        {
            // Copies the default stylesheet into the target folder as csv.xsl only when none
            // exists there, so a csv.xsl already in that folder is used instead. The CSV takes the
            // XML file's name with a .csv extension.
            string path = Path.GetDirectoryName(xmlFilePath);

            string defXsltPath = GetXSLLocation();
            string csvXsltPath = path + "\\csv.xsl";

            string csvFilePath = Path.ChangeExtension(xmlFilePath, ".csv");

            try
            {
                if (!File.Exists(csvXsltPath))
                {
                    File.Copy(defXsltPath, csvXsltPath);
                }

                XmlDocument starting = new XmlDocument();
                // With no resolver, loading the XML fetches no external entities or DTDs.
                starting.XmlResolver = null;
                starting.Load(xmlFilePath);

                XslCompiledTransform initial = new XslCompiledTransform();
                initial.Load(csvXsltPath);

                using (XmlTextWriter csvFile = new XmlTextWriter(csvFilePath, Encoding.UTF8))
                {
                    initial.Transform(starting, null, csvFile);

                    csvFile.Close();
                }

                // Deletion is the last step in the try, so if any earlier step fails the XML file
                // stays and the exception is passed to Bugout.
                if (File.Exists(xmlFilePath))
                {
                    File.Delete(xmlFilePath);
                }
            }
            catch (Exception ex)
            {
                Bugout.WriteException(ex);
                Bugout.CreateException(ex);
            }
        }
        /// <summary>
        /// Gets the location of the application xsl file
        /// </summary>
        /// <returns>string: the path to the currently applied xsl file</returns>
        private string GetXSLLocation()
        {
            // The default stylesheet sits in an XSLT folder beside the executable.
            return GetCurrentDir() + "\\XSLT\\" + ConstantDef.PCD_CSV_XSLT;
        }
        /// <summary>
        /// Gets the current directory for the application
        /// </summary>
        /// <returns></returns>
        private string GetCurrentDir()
        {
            // Uses the entry assembly's folder, so the result does not depend on the working
            // directory.
            return Path.GetDirectoryName(Assembly.GetEntryAssembly().Location);
        }
    }
}

/*
 * Base for calibration reports: a subclass builds the XmlDocument, and OutputFile saves it to the
 * named file, replacing any existing one.
 */
using System.IO;
using System.Xml;

namespace NCLiteCore.Stastistics
{
    public abstract class CalibrationStatistics : ICalibrationStatistics
    {
        protected abstract XmlDocument CreateDocument();

        public void OutputFile(string fileName)
        {
            XmlDocument doc = CreateDocument();

            using (FileStream xmlStream = new FileStream(fileName, FileMode.Create, FileAccess.Write, FileShare.ReadWrite))
            {
                doc.Save(xmlStream);
            }
        }
    }
}

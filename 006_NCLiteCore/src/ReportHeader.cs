/*
 * Holds the header fields for a report: program name, measurement unit, comment and logo path, as
 * plain get/set properties with no checks.
 */
using Utilities;

namespace NCLiteCore
{
    /// <summary>
    /// Nothing is set at construction, so the string properties read null until assigned.
    /// </summary>
    public class ReportHeader
    {
        private string lprgName;
        private MeasurementUnits lunit;
        private string lcomment;
        private string llogofilePath;

        public string ProgramName
        {
            get { return lprgName; }
            set { this.lprgName = value; }
        }

        public MeasurementUnits ProgramUnit
        {
            get { return lunit; }
            set { this.lunit = value; }
        }

        public string ProgramComment
        {
            get { return lcomment; }
            set { this.lcomment = value; }
        }

        public string LogoPath
        {
            get { return llogofilePath; }
            set { this.llogofilePath = value; }
        }
    }
}

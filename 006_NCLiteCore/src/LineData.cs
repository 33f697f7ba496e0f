/*
 * Holds one report entry: an eDataType tag and line number, plus either output text or a list of
 * ReportLine items.
 */
using System.Collections.Generic;
using Utilities;

namespace NCLiteCore
{
    public class LineData
    {
        public eDataType dataType;
        public string OutputText;
        public List<ReportLine> rlCommand;
        public int numOfLine;
        
       
        /// <summary>
        /// Text form: rlCommand stays null here.
        /// </summary>
        public LineData(eDataType type, string output, int numLine)
        {
            dataType = type;
            OutputText = output;
            numOfLine = numLine;
        }
        /// <summary>
        /// List form: OutputText stays null, and the list is stored by reference, not copied.
        /// </summary>
        public LineData(eDataType type, List<ReportLine> rl, int numLine)
        {
            dataType = type;
            rlCommand = rl;
            numOfLine =numLine;
        }
        /// <summary>
        /// Neither OutputText nor rlCommand is set, so both read null.
        /// </summary>
        public LineData(eDataType type, int numLine)
        {
            dataType = type;
            numOfLine = numLine;
        }

    }
}

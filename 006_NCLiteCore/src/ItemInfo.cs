/*
 * Holds the list of report lines belonging to one item.
 */
using System.Collections.Generic;
using Utilities;

namespace NCLiteCore
{
    public struct ItemInfo
    {
        public List<ReportLine> reportLine;
    }
}

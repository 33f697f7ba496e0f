/*
 * Indexes into NCGUtility.XMLELEMENTS and NCGUtility.XMLATTRIBS, the element and attribute names
 * of a report format description: a ROW element lists the report rows and a COL element the
 * columns; each row or column child carries a VISIBLE attribute and each column an INDEX attribute
 * (its position). The order of the members is the order of the names in those arrays.
 */

namespace NCLiteCore
{
    /// <summary>
    /// Element names of a report format, as indexes into NCGUtility.XMLELEMENTS.
    /// </summary>
    public enum XML_ELEMENTS
    {
        /// <summary>The element that lists the report rows.</summary>
        ROW = 0,
        /// <summary>The element that lists the report columns.</summary>
        COL = 1,
    }

    /// <summary>
    /// Attribute names of a report format, as indexes into NCGUtility.XMLATTRIBS.
    /// </summary>
    public enum XML_ATTRIBS
    {
        /// <summary>Whether a row or column is shown.</summary>
        VISIBLE = 0,
        /// <summary>Position of a column.</summary>
        INDEX = 1,
    }
}

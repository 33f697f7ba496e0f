/*
 * Indexes into NCGUtility.XMLELEMENTS and NCGUtility.XMLATTRIBS: the row and column sections of a
 * report format and the attributes of their entries.
 */
namespace Utilities
{
    public enum XML_ELEMENTS
    {
        ROW = 0,
        COL = 1,
    }

    public enum XML_ATTRIBS
    {
        VISIBLE = 0,
        INDEX = 1,
    }
}

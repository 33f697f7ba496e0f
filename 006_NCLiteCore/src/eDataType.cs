/*
 * Lists the kinds of data item, such as name, unit and logo.
 */
namespace NCLiteCore
{
    public enum eDataType
    {
        eName, eUnit, eLogo, eComment, eCommandItem,
        eDateTime, eSpaceLine,
        eSpindle

    };
}

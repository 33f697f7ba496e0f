/*
 * Lathe PLC address subscript with a single entry for the B positioning offset.
 */
namespace CtrlrInterface.OkumaI
{
    public enum Lathe_Subscript_PLCAddress : int
    {
        BPositioningOffset = 1484
    }
}

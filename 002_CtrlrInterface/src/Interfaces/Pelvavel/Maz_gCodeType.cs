/*
 * Selects the machining center or lathe G-code set, numbered from 0.
 */
namespace CtrlrInterface.Interfaces.Pelvavel
{
    public enum Maz_gCodeType : int
    {
        MachiningCenter = 0,    // Machining center
        Lathe = 1               // Lathe
    };
}

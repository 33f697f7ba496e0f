/*
 * Callback through which a wizard page tells its form whether its input lets the wizard go on.
 */
namespace LicenseModelLib.UserControls
{
    public delegate void eventTrigger(bool bOkay);
}

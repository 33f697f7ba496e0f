namespace CtrlrInterface.Interfaces.Pelvavel
{
    /// <summary>
    /// Values 0 to 3 select the tool tilt macro variant and must match the controller's numbering.
    /// </summary>
    public enum Maz_ttpcMacType : int
    {
        Basic = 0x00,               // Tool tilt product call common macro No. 4 regulation - Basic version
        ToolTilt = 0x01,            // Tool tilt product call common macro No. 4 regulation - Tool tilt
        Mixture = 0x02,             // Tool tilt product call common macro No. 4 regulation - Mixture type
        TableTilt = 0x03            // Tool tilt product call common macro No. 4 regulation - Table tilt type
    };
}

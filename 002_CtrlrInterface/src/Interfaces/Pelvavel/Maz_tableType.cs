namespace CtrlrInterface.Interfaces.Pelvavel
{
    using System;

    public enum Maz_tableType : int
    {
        RotaryTable = 0,    // Rotary table
        IndexTable = 1,     // Index table
        TiltTable = 2       // Tilt table
    };
}

/*
 * Enums for the on-screen keyboard: how far operand entry has got, how decimal places are handled,
 * font size, which keyboard layout is shown, and the states S0 to SX of its input state machine.
 */
using System.Linq;

namespace KeyBoard
{
    public enum OperandType
    {
        O0 = 0, // No Operand has input yet    (Entry = 0.000, Main = 0.000)
        O1 = 1, // Start from O3                (Entry = 20.000, Main = 0.000)
        O2 = 2, // Start from O6                (Entry = 123.540, Main = 0.000)
        Unknown = 3
    }

    public enum EntryMode
    {
        Standard = 0, // In this mode, the correct decimal place has SetActiveDecimal
        Numeric = 1,  // In this mode, the correct decimal place will not SetActiveDecimal
    }

    public enum FontMode 
    {
        Small = 0,
        Middle = 1,
        Big =2,
    }

    public enum KbType
    { 
        /// <summary>
        /// None is -1, outside the zero-based range of the three layouts.
        /// </summary>
        None = -1,
        Full = 0,
        Num = 1,
        Cal = 2
    }

    public enum OpState
    {
        S0 = 0,
        S1 = 1,
        S2 = 2,
        S3 = 3,
        S4 = 4,
        S5 = 5,
        S6 = 6,
        S7 = 7,
        S8 = 8,
        S9 = 9,
        S10 = 10,
        S11 = 11,
        S12 = 12,
        S13 = 13,
        SX = 14

    }
}

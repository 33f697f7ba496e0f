/*
 * Kind of licence control stored in the memory-system and licence files. The name (not the
 * number) is written to the files and read back with Enum.Parse.
 */
namespace Utilities.License
{
    public enum LicCtrlType
    {
        /// <summary>No trial control recorded.</summary>
        None,
        /// <summary>A full licence without trial limits.</summary>
        License,
        /// <summary>Trial limited to a number of days.</summary>
        eForDays,
        /// <summary>Trial limited to a number of starts.</summary>
        eForTimes,
        /// <summary>Trial valid until a fixed date and time.</summary>
        eUntilDateTime,
        /// <summary>Trial without end.</summary>
        eForever,
    }
}

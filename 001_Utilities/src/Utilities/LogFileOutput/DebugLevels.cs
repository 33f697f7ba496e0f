/*
 * Categories of diagnostic output. Each member is one bit of Bugout.m_debugLevel (set from the -d
 * command-line switch), so "-d33" (1 + 32) logs general and error entries. Bit value 8 is not a
 * category: WriteFileTimer needs it in the mask on top of the entry's own bit. PersonalUse is
 * written whatever the mask holds.
 *
 * Older code spelled the same categories in other ways; they map as follows:
 *   Error      <- ERROR, Errors, ErrorLevel, eERROR, ERROR_ONLY, BugError
 *   Warning    <- Issue, Warn
 *   Information<- Info, MESSAGE, Output, BASIC, Basic
 *   Important  <- Major, Production, Minimal, Level1, L1, LEVEL1_SubroutineName, Support1
 *   Debug      <- Debug1, INTERMEDIATE, MID, Medium, Detail, kDetail, DETAILEDMSG, Support2
 *   Debug2     <- Low, Minor, NotImportant, Verbose, eTRACE, Info_full_trace, EXTENDED_DETAILEDMSG,
 *                 DebugAll, L4, kTemp, Sensitive, DLPOINADBUG, Frequent, Infrequent
 *   Command    <- API_COMMAND, DL_COMMAND_DETAILS, DL_CommandOutput, Execute, Probe
 *   ProgramDebug <- PROGRAM_FLOW, DIAGNOSTIC_LOGIC_FLOW_OUTPUT
 *   CtrlrInterfaceLevel1 <- Iface, Interface
 *   Record_Interface <- Record_Insight, REMOTE_INTERFACE
 *   GageLogFile <- FILE_ONLY
 *   PersonalUse <- WriteToAll
 */
namespace Utilities.LogFileOutput
{
    /// <summary>
    /// One bit per category, tested by Bugout as (m_debugLevel &amp; (uint)level) != 0.
    /// </summary>
    public enum DebugLevels : uint
    {
        /// <summary>General program output ("Gen").</summary>
        DebugEnabled = 0x00000001,
        /// <summary>Traffic with the machine control ("Mach").</summary>
        MachineIO = 0x00000002,
        /// <summary>Probe point compensation ("Comp").</summary>
        PointCompensation = 0x00000004,
        /// <summary>Geometry fitting and the math routines; bit 16 also switches on math debugging.</summary>
        GeomFit = 0x00000010,
        /// <summary>Failures.</summary>
        Error = 0x00000020,
        /// <summary>Problems that do not stop the operation.</summary>
        Warning = 0x00000040,
        /// <summary>Normal progress messages.</summary>
        Information = 0x00000080,
        /// <summary>Few, important steps of an operation.</summary>
        Important = 0x00000100,
        /// <summary>Debug detail.</summary>
        Debug = 0x00000200,
        /// <summary>Fine-grained trace.</summary>
        Debug2 = 0x00000400,
        /// <summary>Commands sent to and executed by the machine interface.</summary>
        Command = 0x00000800,
        /// <summary>Controller interface, first level.</summary>
        CtrlrInterfaceLevel1 = 0x00001000,
        /// <summary>Controller interface, detailed level.</summary>
        CtrlrInterfaceLevel2 = 0x00002000,
        /// <summary>Record of every call through the controller vendor interface.</summary>
        Record_Interface = 0x00004000,
        /// <summary>Input and output data of the measuring algorithms.</summary>
        AlgorithmData = 0x00008000,
        /// <summary>Entries meant for the gauge log file.</summary>
        GageLogFile = 0x00010000,
        /// <summary>Behaviour specific to a machine builder.</summary>
        OEM = 0x00020000,
        /// <summary>Test drivers and simulators.</summary>
        test = 0x00040000,
        /// <summary>Program flow of the measuring program.</summary>
        ProgramDebug = 0x00080000,
        /// <summary>Start, end and state of worker threads.</summary>
        DbgLevelThreadState = 0x00100000,
        /// <summary>Always written, whatever the mask holds.</summary>
        PersonalUse = 0x80000000,
    }
}

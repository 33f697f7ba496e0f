/*
 * Declares the kinds of command argument and two delegate shapes, one taking any number of objects
 * and one taking none.
 */
using System;

namespace Utilities.EventArgs
{
    public enum CommandArgsType
    {
        None,
        UpdateInput,
        ManualTrigger,
        UpdateValidAxes,
        // Spellings the core uses for this enumeration.
        Blink,
        CA_COMPUTE_SIMPLE,
        COMMAND_FINISH_COMPUTING,
        CommandCompleted,
        SETFRAMEROTATIONPOINT,
        TriggerUI,
        UpdateStartPosition,
        LEARNING_ABORTED,
        Type1,
    }
}

namespace Utilities
{
    public delegate void ParamMethodInvoker(params object[] obj);

    public delegate void SetMethodInvoker();
}

/*
 * Names four stages of a command test, numbered 0 to 3.
 */
namespace Utilities
{
    #region CommandTestStage enumeration
    public enum CommandTestStage
    {
        SetWorkOffsetStart,
        LearnCommand,
        ExecuteCommand,
        SaveCommand
    };
    #endregion
}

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
        SaveCommand,
        // Spellings the core uses for this enumeration.
        ADDING,
        AfterOptimization,
        BeforeLearn,
        BeforeOptimization,
        CMD_INITIAL,
        COMPUTE,
        CTS_EXECUTE,
        CTS_Execution,
        CTS_Learned,
        CTS_Learning,
        CTS_ONLEARN,
        CTS_TEACH,
        EXECUTE_AAREBORER_STAGE,
        EXECUTE_STAGE,
        Execute,
        Finish_Learning,
        InExecuteMode,
        InFeatureEditDlg,
        InLearnMode,
        LEAN,
        LEARN,
        LEARN_COMPLETED,
        LEARN_MEASURE_STAGE,
        LearnMeasure,
        LearnNoSuspend,
        RSpace,
        Start_Learning,
        Start_Measuring,
        TEST_SETUP,
        Validate,
        WORKOFFSET,
        beforeMeasure,
        preCompute,
        preLearn,
    };
    #endregion
}

namespace CtrlrInterface.Interfaces
{
    using CtrlrInterface.Interfaces.Controller;

    /// <summary>
    /// A controller seen through its API: common variables, kinematics, the monitor macro program,
    /// the NC unit state, tool offsets and work offsets. BaseMachine keeps one of these in m_ctrlr.
    /// </summary>
    public interface IController : ICommonVariables, IKinematics, IMacroProgram, INCU, IToolOffsets, IWorkOffsets
    {
    }
}

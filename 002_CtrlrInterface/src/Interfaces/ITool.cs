namespace CtrlrInterface.Interfaces
{
    /// <summary>
    /// The tool part of a machine. The tool offset members themselves are declared on IMachine
    /// (GetToolOffset, SetToolOffset, GetCurrentTool, ...); this interface marks the machines that offer them.
    /// </summary>
    public interface ITool
    {
    }
}

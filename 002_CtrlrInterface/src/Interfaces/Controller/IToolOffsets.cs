using Utilities;
using Utilities.SupportInterface;

namespace CtrlrInterface.Interfaces.Controller
{

    /// <summary>
    /// Tool offset access on the controller, selected by memory type and pocket number.
    /// </summary>
    public interface IToolOffsets
    {
        /// <summary>
        /// Gets the current loaded tool offset.
        /// </summary>
        /// <param name="toolnumber">The current tool number loaded.</param>
        /// <returns>True if the current tool offset number was retrieved, false if otherwise.</returns>
        bool GetCurrentTool(ref int toolnumber);

        /// <summary>
        /// Gets the tool offset given the pocket number.
        /// </summary>
        /// <param name="mt">The memory type of the tool offset.</param>
        /// <param name="tofsData">The values of the tool offset&geometric/wear component.</param>
        /// <returns>True if obtain the tool offset values sucessfully, false if otherwise.</returns>
        bool GetToolOffset(MemoryType mt, ref ToolOffsetData tofsData);

        /// <summary>
        /// Sets the tool offset value in the control.
        /// </summary>
        /// <param name="pocketNumber">The pocket number of the tool.</param>
        /// <param name="toolOffsetType">The offset type to be retrived.</param>
        /// <param name="value">The "retrived" value to be set in control with.</param>
        /// <returns>True if tool offsets were set, false if otherwise.</returns>
        bool SetToolOffset(MemoryType mt, int pocketNumber, ToolOffsetType toolOffsetType, double value, int turret=0);

        /// <summary>
        /// Gets the memory type offset B/C for tool offset write/read.
        /// </summary>
        /// <param name="mt">The tool offset type.</param>
        /// <returns>True if get successful, false otherwise.</returns>
        bool GetToolOffsetMemoryType(ref MemoryType mt);

        /// <summary>
        /// These overloads convert between enum values and the controller's integer codes in both
        /// directions.
        /// </summary>
        int Convert(ToolOffsetType offsetType);
        int Convert(MemoryType memType);
        MemoryType Convert(int memtype);

        short GetToolEntryCount();
    }
}

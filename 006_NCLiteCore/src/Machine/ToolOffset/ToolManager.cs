/*
 * Reads and writes the offsets of one tool in the machine's tool offset table. The tool is fixed
 * when the manager is made; the offset container passed in names the entry (tool offset number,
 * turret, Mazatrol entry). Reads and writes go through the core's MachineManager to the machine
 * interface, and the offset memory type is the one of the machine definition.
 */
using Utilities;
using Utilities.SupportInterface;

namespace NCLiteCore.Machine.ToolOffset
{
    /// <summary>
    /// Tool offset access for one tool through the machine manager.
    /// </summary>
    public class ToolManager : IToolOffset
    {
        private int m_toolNumber;

        /// <summary>
        /// Makes a manager for the given tool.
        /// </summary>
        /// <param name="toolNumber">Number of the tool whose offsets are read and written.</param>
        public ToolManager(int toolNumber)
        {
            m_toolNumber = toolNumber;
        }

        /// <summary>
        /// Layout of the controller's tool offset memory (A, B, C/CD ...), from the machine
        /// definition; it decides which offset container fits the table.
        /// </summary>
        public MemoryType OffsetMemoryType
        {
            get { return Core.MachineManager.GetToolOffsetMemoryType(); }
        }

        /// <summary>
        /// Fills the container with the tool's current offsets read from the machine. Returns
        /// false when the read fails or the machine is not connected.
        /// </summary>
        public bool GetToolOffset(eToolTableType tableType, ref ToolOffsetData tofsData)
        {
            return Core.MachineManager.GetToolOffset(tableType, ref tofsData);
        }

        /// <summary>
        /// Writes the container's value to the given offset of the tool on the machine. Returns
        /// false when a connected write fails.
        /// </summary>
        public bool SetToolOffset(eToolTableType tableType, ToolOffsetType target, ToolOffsetData tofsData)
        {
            return Core.MachineManager.UpdateToolOffset(tableType, target, tofsData);
        }
    }
}

/*
 * Holds a tool number with its dd and dl values, and declares reading and writing tool offsets by
 * tool table type.
 */
namespace NCLiteCore
{
	public struct ToolOffset
	{
		public string toolNumber;
		public double dd;
		public double dl;
	}
}

namespace NCLiteCore.Machine.ToolOffset
{
	public interface IToolOffset
	{
		bool GetToolOffset(Utilities.eToolTableType tableType, ref Utilities.SupportInterface.ToolOffsetData tofsData);
		bool SetToolOffset(Utilities.eToolTableType tableType, Utilities.ToolOffsetType target, Utilities.SupportInterface.ToolOffsetData tofsData);
	}
}

// Stand-in for the Okuma THINC lathe data API (Okuma.CLDATAPI, an assembly of the control's API,
// which cannot be had here). Only the classes and members the project's lathe driver calls are
// present; they read and write the plain in-memory state of one control (NCMemory.Lathe), so a
// value written can be read back.
using System;

namespace Okuma.CLDATAPI.Enumerations
{
    public enum SubSystemEnum { Lathe, Mcs }
    public enum AxisIndex1Enum { VirtualR1AxisBInPCSMill }
    public enum AxisIndex4Enum { ShiftedAxisXInLatheSubSystem, VirtualR1AxisYInMillSubSystem, AxesZInLatheSubSystem, AxisCInLatheAndMillSubSystem }
    public enum AxisIndex6Enum { ShiftedAxisXInLatheSubSystem, AxisZInLatheSubSystem, AxisCInLatheSubSystem, ShiftedAxisXInMachineCoord, AxisYInMachineCoord, AxisZInMachineCoord }
    public enum ToolCuttingPositionEnum { Default }
    public enum ToolEdgeEnum { Default }
    public enum ToolOffsetAxisIndexEnum { AxisZInToolOffsetCoord }
    public enum ToolWearOffsetAxisIndexEnum { AxisZInToolOffsetCoord }
    public enum IOTypeEnum { SystemInput, SystemOutput }
    public enum OnOffStateEnum { Off, On }
    public enum BitsEnum { Bit0 = 0, Bit1, Bit2, Bit3, Bit4, Bit5, Bit6, Bit7, Bit8, Bit9, Bit10, Bit11, Bit12, Bit13, Bit14, Bit15 }
}

namespace Okuma.CLDATAPI.DataAPI
{
    using Okuma.CLDATAPI.Enumerations;
    using Okuma;

    public class CMachine
    {
        public void Init() { NCMemory.Lathe.Initialized = true; }
        public void Close() { NCMemory.Lathe.Initialized = false; }
        public int GetOperationUnitSystemDisplay() { return NCMemory.Lathe.UnitSystem; }
    }

    public class CVariables
    {
        public double GetCommonVariableValue(int number) { return NCMemory.Lathe.Get(NCMemory.Lathe.Variables, number); }
        public void SetCommonVariableValue(int number, double value) { NCMemory.Lathe.Set(NCMemory.Lathe.Variables, number, value); }
    }

    public class CAxis
    {
        private SubSystemEnum m_subSystem = SubSystemEnum.Lathe;

        /// <summary>
        /// SetSubSystem only stores the value, and no member of this stub reads it, so positions
        /// come from the same table whichever subsystem is set. On the real control, the call
        /// changes which subsystem later axis reads address.
        /// </summary>
        public void SetSubSystem(SubSystemEnum subSystem) { m_subSystem = subSystem; }
        public double GetActualPositionMachineCoord(AxisIndex6Enum axis) { return NCMemory.Lathe.Get(NCMemory.Lathe.Positions, (int)axis); }
        public double GetActualPositionProgramCoord(AxisIndex1Enum axis) { return NCMemory.Lathe.Get(NCMemory.Lathe.Positions, 100 + (int)axis); }
    }

    public class CWorkpiece
    {
        public double GetZeroOffset(AxisIndex4Enum axis) { return NCMemory.Lathe.Get(NCMemory.Lathe.ZeroOffsets, Tuple.Create(NCMemory.Lathe.CurrentZeroOffset, (int)axis)); }
        public void SetZeroOffset(AxisIndex4Enum axis, double value) { NCMemory.Lathe.Set(NCMemory.Lathe.ZeroOffsets, Tuple.Create(NCMemory.Lathe.CurrentZeroOffset, (int)axis), value); }
    }

    public class CTools
    {
        private readonly SubSystemEnum m_subSystem;

        public CTools(SubSystemEnum subSystem) { m_subSystem = subSystem; }

        public int GetCurrentToolNumber() { return NCMemory.Lathe.CurrentTool; }

        public double GetToolOffset(int tool, ToolOffsetAxisIndexEnum axis, ToolEdgeEnum edge, ToolCuttingPositionEnum position)
        {
            return NCMemory.Lathe.Get(NCMemory.Lathe.ToolOffsets, Tuple.Create(m_subSystem + "Offset" + axis, tool));
        }

        public void SetToolOffset(int tool, ToolOffsetAxisIndexEnum axis, ToolEdgeEnum edge, ToolCuttingPositionEnum position, double value)
        {
            NCMemory.Lathe.Set(NCMemory.Lathe.ToolOffsets, Tuple.Create(m_subSystem + "Offset" + axis, tool), value);
        }

        public double GetToolWearOffset(int tool, ToolWearOffsetAxisIndexEnum axis, ToolEdgeEnum edge, ToolCuttingPositionEnum position)
        {
            return NCMemory.Lathe.Get(NCMemory.Lathe.ToolOffsets, Tuple.Create(m_subSystem + "Wear" + axis, tool));
        }

        public void SetToolWearOffset(int tool, ToolWearOffsetAxisIndexEnum axis, ToolEdgeEnum edge, ToolCuttingPositionEnum position, double value)
        {
            NCMemory.Lathe.Set(NCMemory.Lathe.ToolOffsets, Tuple.Create(m_subSystem + "Wear" + axis, tool), value);
        }
    }

    public class CProgram
    {
        public string GetActiveProgramName() { return NCMemory.Lathe.ProgramName; }
        public string GetExecuteBlock() { return NCMemory.Lathe.ExecuteBlock; }
    }

    public class CSpec
    {
        public string GetMachineSerialNumber() { return NCMemory.Lathe.SerialNumber; }
    }

    public class CIO
    {
        public OnOffStateEnum GetBitIO(IOTypeEnum type, short address, BitsEnum bit)
        {
            bool on;
            lock (NCMemory.Lathe)
            {
                NCMemory.Lathe.Bits.TryGetValue(Tuple.Create((int)type, (int)address, (int)bit), out on);
            }
            return on ? OnOffStateEnum.On : OnOffStateEnum.Off;
        }
    }
}

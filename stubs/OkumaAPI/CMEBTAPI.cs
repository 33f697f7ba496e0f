// Stand-in for the Okuma THINC remote machining-centre API (Okuma.CMEBTAPI) (an assembly of the control's API, which cannot be had
// here). Only the classes and members the project's Okuma drivers call are present; they read and
// write the plain in-memory state of one control (NCMemory), so a value written can be read back.
using System;

namespace Okuma.CMEBTAPI.Enumerations
{
    public enum AxisIndexEnum { X = 0, Y, Z, W, A, B, C, U, V }
    public enum ExecuteBlockTypeEnum { ExtraBlockNormal, MdiBlock }
    public enum IOTypeEnum { Input, Output }
    public enum OnOffStateEnum { OFF, ON }
    public enum BitsEnum { Bit0 = 0, Bit1, Bit2, Bit3, Bit4, Bit5, Bit6, Bit7, Bit8, Bit9, Bit10, Bit11, Bit12, Bit13, Bit14, Bit15 }
    public enum FileReadModeEnum { Cache }
}

namespace Okuma.CMEBTAPI
{
    using Okuma.CMEBTAPI.Enumerations;
    using Okuma;

    /// <summary>
    /// Base of the data classes: the control they work on.
    /// </summary>
    public abstract class CDataBase : IDisposable
    {
        internal readonly NCMemory m_nc;

        internal CDataBase(NCMemory nc)
        {
            m_nc = nc;
        }

        public void Dispose()
        {
        }
    }

    public class CMachine : CDataBase
    {
        public CMachine(CMachineConnection connection) : base(connection.Memory) { }

        public void Init() { m_nc.Initialized = true; }
        public void Close() { m_nc.Initialized = false; }
        public int GetOperationUnitSystemDisplay() { return m_nc.UnitSystem; }
    }

    public class CVariables : CDataBase
    {
        public CVariables(CMachineConnection connection) : base(connection.Memory) { }

        public double GetCommonVariableValue(int number) { return m_nc.Get(m_nc.Variables, number); }
        public void SetCommonVariableValue(int number, double value) { m_nc.Set(m_nc.Variables, number, value); }
    }

    public class CAxis : CDataBase
    {
        public CAxis(CMachineConnection connection) : base(connection.Memory) { }

        public double GetActualPositionMachineCoord(AxisIndexEnum axis) { return m_nc.Get(m_nc.Positions, (int)axis); }
    }

    public class CWorkpiece : CDataBase
    {
        public CWorkpiece(CMachineConnection connection) : base(connection.Memory) { }

        public int GetCurrentZeroOffsetNumber() { return m_nc.CurrentZeroOffset; }
        public int GetMaxZeroOffset() { return m_nc.MaxZeroOffsets; }
        public double GetZeroOffset(int number, AxisIndexEnum axis) { return m_nc.Get(m_nc.ZeroOffsets, Tuple.Create(number, (int)axis)); }
        public void SetZeroOffset(int number, AxisIndexEnum axis, double value) { m_nc.Set(m_nc.ZeroOffsets, Tuple.Create(number, (int)axis), value); }
    }

    public class CTools : CDataBase
    {
        public CTools(CMachineConnection connection) : base(connection.Memory) { }

        public int GetCurrentToolNumber() { return m_nc.CurrentTool; }
        public int GetMaxTools() { return m_nc.MaxTools; }
        public double GetToolLengthOffset(int tool) { return m_nc.Get(m_nc.ToolOffsets, Tuple.Create("Length", tool)); }
        public void SetToolLengthOffset(int tool, double value) { m_nc.Set(m_nc.ToolOffsets, Tuple.Create("Length", tool), value); }
        public double GetToolLengthWearOffset(int tool) { return m_nc.Get(m_nc.ToolOffsets, Tuple.Create("LengthWear", tool)); }
        public void SetToolLengthWearOffset(int tool, double value) { m_nc.Set(m_nc.ToolOffsets, Tuple.Create("LengthWear", tool), value); }
        public double GetCutterRCompOffset(int tool) { return m_nc.Get(m_nc.ToolOffsets, Tuple.Create("Radius", tool)); }
        public void SetCutterRCompOffset(int tool, double value) { m_nc.Set(m_nc.ToolOffsets, Tuple.Create("Radius", tool), value); }
        public double GetCutterRCompWearOffset(int tool) { return m_nc.Get(m_nc.ToolOffsets, Tuple.Create("RadiusWear", tool)); }
        public void SetCutterRCompWearOffset(int tool, double value) { m_nc.Set(m_nc.ToolOffsets, Tuple.Create("RadiusWear", tool), value); }
    }

    public class CProgram : CDataBase
    {
        public CProgram(CMachineConnection connection) : base(connection.Memory) { }

        public string GetActiveProgramName() { return m_nc.ProgramName; }
        public string GetExecuteBlock(ExecuteBlockTypeEnum type) { return m_nc.ExecuteBlock; }
        public void SelectMainProgram(string mainFile, string subFile, string program, FileReadModeEnum mode) { m_nc.SelectMainProgram(mainFile, subFile, program); }
    }

    public class COptionalParameter : CDataBase
    {
        public COptionalParameter(CMachineConnection connection) : base(connection.Memory) { }

        /// <summary>
        /// As in the local data API of this stub, the word lands in the common-variable table under
        /// the negated number, a table the real control keeps separate.
        /// </summary>
        public void SetNCOptionalParameterWord(int number, int value) { m_nc.Set(m_nc.Variables, -number, value); }
    }

    public class CSpec : CDataBase
    {
        public CSpec(CMachineConnection connection) : base(connection.Memory) { }

        public string GetMachineSerialNumber() { return m_nc.SerialNumber; }
    }

    public class CIO : CDataBase
    {
        public CIO(CMachineConnection connection) : base(connection.Memory) { }

        public OnOffStateEnum GetBitIO(IOTypeEnum type, short address, BitsEnum bit)
        {
            bool on;
            lock (m_nc)
            {
                m_nc.Bits.TryGetValue(Tuple.Create((int)type, (int)address, (int)bit), out on);
            }
            return on ? OnOffStateEnum.ON : OnOffStateEnum.OFF;
        }
    }

    /// <summary>
    /// Connection to a remote control; the data classes are created on it.
    /// </summary>
    public class CMachineConnection
    {
        private readonly string m_address;
        private bool m_connected = false;

        /// <summary>
        /// Port, user and key are ignored, and the address only selects an in-memory control,
        /// matched without regard to case and shared by every connection to it. Connect below
        /// always succeeds without any network traffic, whereas the real class opens a link to the
        /// control at that address and can fail.
        /// </summary>
        public CMachineConnection(string address, object port, string user, string key)
        {
            m_address = address;
        }

        internal NCMemory Memory { get { return NCMemory.Remote(m_address); } }

        public bool Connected { get { return m_connected; } }

        public void Connect()
        {
            m_connected = true;
            Memory.Initialized = true;
        }
    }
}

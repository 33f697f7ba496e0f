/*
 * Connects to an Okuma controller through the CMEBTAPI library for the BaseMachine framework, and
 * reads or sets positions, units, work and tool offsets, tool data, probe I/O bits and the serial
 * number. Connect parses an "address:port" string, opens one CMachineConnection and builds a set
 * of API objects on it. Many methods first check m_bConnected and return false without it. Moving
 * an axis and changing the active work offset are not direct API calls: parameters are written
 * into common variables above m_InteractiveVariablesBase, then a command code goes into base plus
 * 7. Exceptions are caught per call and passed to ProcessException, which clears m_bConnected on a
 * SocketException so guarded calls fail until Connect succeeds again.
 */
using Utilities.LogFileOutput;
using Utilities.Kinematics;
using Okuma.CMEBTAPI;
using Okuma.CMEBTAPI.Enumerations;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Net.Sockets;
using System.Threading;
using Utilities;
using Utilities.EventArgs;
using Utilities.MachineDefinition;
using static Utilities.NCGUtility;
using Utilities.SupportInterface;

namespace CtrlrInterface.OkumaI
{
    /// <summary>
    /// Adapts the Okuma API to the BaseMachine contract. It holds one connection and the API
    /// objects built on it, and uses base-class state such as m_bConnected, m_axesMap,
    /// m_InteractiveVariablesBase and m_monitorMacro.
    /// </summary>
    public class OkumaRemoteInterface : Interfaces.BaseMachine
    {
        
        /// <summary>
        /// Every API object below is constructed on this single connection. InitMachine creates it
        /// once and reuses it on later Connect calls while it is non-null. Destroy disposes it
        /// after the objects that depend on it and sets it to null, so the next InitMachine builds
        /// a new one.
        /// </summary>
        private CMachineConnection m_connection;

        /// <summary>
        /// These handles stay null until InitMachine sees Connected true, and then they are all
        /// created together in one block.
        /// </summary>
        private CMachine m_machineObj;

        private CVariables m_variablesObj;

        private CAxis m_axisObj;

        private CIO m_ioObj;

        private CProgram m_programObj;

        private CWorkpiece m_workPieceObj;

        private CTools m_toolsObj;

        private CSpec m_spec; //specs

        private COptionalParameter m_OptionalParameter;

        /// <summary>
        /// LoadMonitorProgram passes these names to SelectMainProgram. The constructor replaces
        /// m_programName whenever a machine definition exists, so the "O7000" default only holds
        /// without one.
        /// </summary>
        protected String m_programFileName = "okumamonitor.min";

        protected String m_subProgramFileName = "okumamonitor.ssb";

        protected String m_programName = "O7000";


        /// <summary>
        /// Copies settings from the machine definition when one exists: the monitor macro, the
        /// variable and settings bases, and nine axis map entries with indexes 0 to 8. The macro
        /// also sets the program name, so macro 7000 gives "O7000". Without a definition the
        /// base-class defaults stay.
        /// </summary>
        public OkumaRemoteInterface()
        {
            MachineDef machineDef = MachineAPI.MachineDef;
            if (machineDef != null)
            {
                this.m_monitorMacro = machineDef.MonitorMacro;
                m_programName = "O" + m_monitorMacro.ToString();
                this.m_InteractiveVariablesBase = machineDef.VariablesBase;
                this.m_PersistedSettingsBase = machineDef.SettingsBase;
                for (short i = 0; i < 9; i = (short)(i + 1))
                {
                    // Each entry holds a 1-based controller axis index, and 0 or less means no
                    // axis. Later code subtracts 1 before casting to AxisIndexEnum, so an entry of
                    // 4 selects enum value 3.
                    this.m_axesMap[(int)i] = machineDef.AxesOffset(i);
                }
            }
            Bugout.WriteFile(DebugLevels.OEM, "OkumaRemoteInterface ", false);
        }

        /// <summary>
        /// Expects "address:port" with at least one character before the colon, such as "cnc:5000".
        /// If the colon is missing or at index 0, or the port is not an integer, it returns false
        /// before any connection attempt.
        /// </summary>
        private bool InitMachine(string cstr)
        {
            bool flag = false;
            int num = cstr.IndexOf(':');
            if (num > 0)
            {
                this.m_ipaddr = cstr.Substring(0, num);
                bool portOk;
                // The parsed port is kept in m_iport, but the connection below is built from the
                // address alone.
                this.m_iport = NCConvert.StringToInt(cstr.Substring(num + 1), out portOk);
                if (!portOk)
                {
                    return false;

                }
            }
            else
            {
                return false;
            }


            try
            {
                string oemProductName = OEMBehavior.ProductName();
                string okumaEncryptionKey = EncryptionKeyManager.GetOKUMAEncryptionKey();
                // The connection is created only when none exists, so a repeated Connect reuses
                // the existing object and just calls Connect on it again.
                if (this.m_connection == null)
                {
                    this.m_connection = new CMachineConnection(this.m_ipaddr, null, oemProductName, okumaEncryptionKey);
                }

                if (this.m_connection != null)
                {
                    this.m_connection.Connect();
                }
                Bugout.WriteFile(DebugLevels.OEM, "OkumaInterface connected: " + this.m_connection.Connected.ToString(), false);
                // The API objects are built only on a live connection. If Connected stays false,
                // the flag stays false without an exception, and the handles keep whatever they
                // held before.
                if (this.m_connection.Connected)
                {
                    this.m_machineObj = new CMachine(this.m_connection);
                    this.m_variablesObj = new CVariables(this.m_connection);
                    this.m_axisObj = new CAxis(this.m_connection);
                    this.m_ioObj = new CIO(this.m_connection);
                    this.m_programObj = new CProgram(this.m_connection);
                    this.m_workPieceObj = new CWorkpiece(this.m_connection);
                    this.m_toolsObj = new CTools(this.m_connection);
                    Bugout.WriteFile(DebugLevels.OEM, "OkumaInterface new machine object OK", false);
                    this.m_OptionalParameter = new COptionalParameter(this.m_connection);
                    Bugout.WriteFile(DebugLevels.OEM, "OptionalParameterObj Init OK", false);
                    this.m_spec = new CSpec(this.m_connection);
                    Bugout.WriteFile(DebugLevels.OEM, "specObj Init OK", false);
                    flag = true;

                }
            }
            catch (Exception ex) { ProcessException(ex);
                // Any failure, including one from the product name or key lookup, is logged
                // through ProcessException and also reported through InfoManager, and the method
                // returns false.
                InfoManager.AddInformation(GlobalResource.StringRes.MSG_FAILED_TO_CONNECT + " :  : " + ex.Message);
            }
            return flag;
        }

        /// <summary>
        /// Writes one common variable; MoveAxis and SetActiveWorkOffset send their requests this
        /// way. It returns true only when the API call returns without throwing. The variable
        /// number is a short widened to int, so numbers above 32767 cannot be passed.
        /// </summary>
        protected override bool WriteMacroVariableDbl(short macNumber, double dval)
        {
            if (!this.m_bConnected)
            {
                return false;
            }
            bool flag = false;
            try
            {
                this.m_variablesObj.SetCommonVariableValue((int)macNumber, dval);
                flag = true;
                Bugout.WriteFile(DebugLevels.OEM, string.Format(" WriteMacroVariable index={0} double={1} workDone={2}", macNumber, dval, flag), false);

            }

            catch (Exception ex)
            {
                ProcessException(ex);
            }

            return flag;
        }

        /// <summary>
        /// If the read throws, val keeps its incoming value and the method returns false.
        /// </summary>
        protected override bool ReadMacroVariableDbl(short macNumber, ref double val)
        {
            if (!this.m_bConnected)
            {
                return false;
            }
            bool flag = false;
            try
            {
                val = this.m_variablesObj.GetCommonVariableValue((int)macNumber);
                flag = true;
                Bugout.WriteFile(DebugLevels.OEM, string.Format(" ReadMacroVariableiable index={0} double={1} workDone={2}", macNumber, val, flag), false);
            }
            catch (Exception ex)
            {
                ProcessException(ex);
            }

            return flag;
        }

        /// <summary>
        /// venderCode and userPwd are not used. On success m_bConnected is set and InitDROThread
        /// runs. On failure m_bConnected is false and no DRO thread is started.
        /// </summary>
        public override bool Connect(string cstr, string venderCode = "", string userPwd = "")
        {
            if (InitMachine(cstr))
            {
                this.m_bConnected = true;
                InitDROThread();
            }
            else
            {
                this.m_bConnected = false;
            }

            Bugout.WriteFile(DebugLevels.OEM, string.Format("OkumaInterface::Connected? :{0} ", this.m_bConnected), false);
            return this.m_bConnected;
        }

        public override bool Disconnect()
        {
            return true;
        }

        /// <summary>
        /// Disposes every API object that exists, with the connection last. The last three go
        /// through an IDisposable cast, so each is disposed only if its type implements the
        /// interface. m_bConnected is not changed here.
        /// </summary>
        public override bool Destroy()
        {
            if (this.m_machineObj != null)
            {
                this.m_machineObj.Dispose();
            }
            if (this.m_variablesObj != null)
            {
                this.m_variablesObj.Dispose();
            }
            if (this.m_axisObj != null)
            {
                this.m_axisObj.Dispose();
            }
            if (this.m_ioObj != null)
            {
                this.m_ioObj.Dispose();
            }
            if (this.m_programObj != null)
            {
                this.m_programObj.Dispose();
            }
            if (this.m_workPieceObj != null)
            {
                this.m_workPieceObj.Dispose();
            }
            if (this.m_toolsObj != null)
            {
                this.m_toolsObj.Dispose();
            }
            IDisposable disposable = (object)this.m_OptionalParameter as IDisposable;
            if (disposable != null) { disposable.Dispose(); }
            disposable = (object)this.m_spec as IDisposable;
            if (disposable != null) { disposable.Dispose(); }
            disposable = (object)this.m_connection as IDisposable;
            if (disposable != null) { disposable.Dispose(); }
            this.m_connection = null;
            return true;
        }

        /// <summary>
        /// Maps the controller's unit-system display code to a unit and a factor. For example, code
        /// 2 gives mm with factor 0.001 and code 5 gives Inch with 0.0001. The result is stored in
        /// m_droUnit as well as returned.
        /// </summary>
        public override bool GetUnit(ref MeasurementUnit unit)
        {
            if (!this.m_bConnected)
            {
                return false;
            }
            bool flag = false;
            unit = new MeasurementUnit();
            double num = 1.0;
            MeasurementUnits none = MeasurementUnits.mm;
            int operationUnitSystemDisplay = -1;
            try
            {
                operationUnitSystemDisplay = this.m_machineObj.GetOperationUnitSystemDisplay();
                flag = true;
            }
            catch (Exception ex)
            {
                ProcessException(ex);

            }
            // If the API call throws, the code stays -1 and falls to default, which also covers
            // codes above 6. In that case the unit is mm with factor 1.0, the same as code 0, but
            // the method returns false and m_droUnit is still overwritten.
            switch (operationUnitSystemDisplay)
            {
                case 0:
                    num = 1.0;
                    none = MeasurementUnits.mm;
                    break;
                case 1:
                    num = 0.01;
                    none = MeasurementUnits.mm;
                    break;
                case 2:
                    num = 0.001;
                    none = MeasurementUnits.mm;
                    break;
                case 3:
                    num = 0.0001;
                    none = MeasurementUnits.mm;
                    break;
                case 4:
                    num = 1.0;
                    none = MeasurementUnits.Inch;
                    break;
                case 5:
                    num = 0.0001;
                    none = MeasurementUnits.Inch;
                    break;
                case 6:
                    num = 1E-05;
                    none = MeasurementUnits.Inch;
                    break;
                default:
                    flag = false;
                    break;
            }
            unit = new MeasurementUnit(none, num);
            this.m_droUnit = unit;
            Bugout.WriteFile(DebugLevels.OEM, string.Format("OkumaInterface::GetUnit] ret= [{0}] unit [{1}] factor [{2}]", flag, unit.unit, unit.unitFactor), false);
            return flag;
        }

        /// <summary>
        /// Reads actual positions in machine coordinates. X, Y and Z always come from the X, Y and
        /// Z indices. A, B and C are read only when map entries 6, 7 and 8 are positive; otherwise
        /// they keep the MachineAxes defaults. If a read throws, the values read so far stay in the
        /// ref argument and false is returned.
        /// </summary>
        public override bool ReadPosition(ref MachineAxes axes)
        {
            if (!this.m_bConnected)
            {
                return false;
            }
            bool flag = false;
            try
            {
                axes = new MachineAxes();
                axes.X = this.m_axisObj.GetActualPositionMachineCoord(AxisIndexEnum.X);
                axes.Y = this.m_axisObj.GetActualPositionMachineCoord(AxisIndexEnum.Y);
                axes.Z = this.m_axisObj.GetActualPositionMachineCoord(AxisIndexEnum.Z);
                int num = (int)this.m_axesMap[6] - 1;
                if (num >= 0)
                {
                    axes.A = this.m_axisObj.GetActualPositionMachineCoord((AxisIndexEnum)num);
                }
                num = (int)this.m_axesMap[7] - 1;
                if (num >= 0)
                {
                    axes.B = this.m_axisObj.GetActualPositionMachineCoord((AxisIndexEnum)num);
                }
                num = (int)this.m_axesMap[8] - 1;
                if (num >= 0)
                {
                    axes.C = this.m_axisObj.GetActualPositionMachineCoord((AxisIndexEnum)num);
                }
                flag = true;
            }
            catch (Exception ex)
            {
                ProcessException(ex);
            }
            Bugout.WriteFile(DebugLevels.OEM, string.Format(" Read Position succeed: {0} and returning {1}", flag, axes.XYZDisplayString), false);
            return flag;
        }

        public override bool GetActiveWorkOffset(ref string gcode)
        {
            if (!this.m_bConnected)
            {
                return false;
            }
            bool flag = false;
            try
            {
                // The number is returned as plain digits without an H prefix. SetActiveWorkOffset
                // and SetWorkOffset strip every H, so both forms can be passed back to them.
                gcode = this.m_workPieceObj.GetCurrentZeroOffsetNumber().ToString();
                flag = true;
            }
            catch (Exception ex)
            {
                ProcessException(ex);
            }
            Bugout.WriteFile(DebugLevels.OEM, string.Format("Get Current work offset succeed: {0} and returning work offset H {1}", flag, gcode), false);
            return flag;
        }

        public override bool SetActiveWorkOffset(string gcode)
        {
            bool flag = false;
            Bugout.WriteFile(DebugLevels.OEM, string.Format("Active Work offset {0}", gcode), false);
            bool bok;
            // Every 'H' is removed before parsing, so "H12" and "12" both give 12. There is no
            // m_bConnected check here; WriteMacroVariableDbl provides it.
            int num = NCConvert.StringToInt(gcode.Replace("H", "").Trim(), out bok);
            if (!bok)
            {
                return false;
            }
            Bugout.WriteFile(DebugLevels.OEM, string.Format("Active Work offset {0}", num), false);
            // The offset number goes into base plus 8 first, then command code 30 goes into base
            // plus 7. The command is only written if the number was stored. If parsing fails,
            // nothing is sent.
            flag = WriteMacroVariableDbl((short)(this.m_InteractiveVariablesBase + 8), (double)num);
            if (flag)
            {
                flag = WriteMacroVariable((short)(this.m_InteractiveVariablesBase + 7), 30);
            }
            Bugout.WriteFile(DebugLevels.OEM, string.Format("Active Work offset Request: H{0}", num), false);
            return flag;
        }
        public override bool GetWorkOffset(string gcode, ref MachineAxes axes)
        {
            if (!this.m_bConnected)
            {
                return false;
            }
            bool flag = false;
            axes = new MachineAxes();
            // A machine-offset query, as decided by CheckIsMachineWorkOffsetQuery, succeeds at
            // once with the freshly built axes and no controller read.
            if (CheckIsMachineWorkOffsetQuery(gcode))
            {
                Bugout.WriteFile(DebugLevels.OEM, string.Format("All 0 value returned for machine work offset Query"), false);
                return true;
            }
            // Other codes must start with 'H' and have at least one more character, such as "H3".
            // A bare "3" is rejected here, although SetWorkOffset accepts it.
            if (gcode == null || gcode.Length < 2 || gcode.IndexOf('H') != 0)
            {
                Bugout.WriteFile(DebugLevels.OEM, "gcode wasn't valid");
                return false;
            }
            try
            {
                axes = new MachineAxes();
                bool bok;
                int args_port = NCConvert.StringToInt(gcode.Replace("H", "").Trim(), out bok);
                axes.X = m_workPieceObj.GetZeroOffset(args_port, AxisIndexEnum.X);
                axes.Y = m_workPieceObj.GetZeroOffset(args_port, AxisIndexEnum.Y);
                axes.Z = m_workPieceObj.GetZeroOffset(args_port, AxisIndexEnum.Z);
                // A, B and C follow the same 1-based map rule as in ReadPosition, and an unmapped
                // axis keeps its default.
                int actual = (int)this.m_axesMap[6] - 1;
                if (actual >= 0)
                {
                    axes.A = m_workPieceObj.GetZeroOffset(args_port, (AxisIndexEnum)actual);
                }
                actual = (int)this.m_axesMap[7] - 1;
                if (actual >= 0)
                {
                    axes.B = m_workPieceObj.GetZeroOffset(args_port, (AxisIndexEnum)actual);
                }
                actual = (int)this.m_axesMap[8] - 1;
                if (actual >= 0)
                {
                    axes.C = m_workPieceObj.GetZeroOffset(args_port, (AxisIndexEnum)actual);
                }
                flag = true;
            }
            catch (Exception ex)
            {
                ProcessException(ex);
            }
            Bugout.WriteFile(DebugLevels.OEM, string.Format("Get work offset {0} succeed: {1} and returning {2}", gcode, flag, axes.XYZDisplayString), false);
            return flag;
        }

        /// <summary>
        /// Writes each axis of the offset separately. An axis is skipped when its value is
        /// -1000000.0 or lower, or when its map entry is not positive, so a caller can change only
        /// some axes. Map entries 0 to 2 only gate X, Y and Z, which always use the X, Y and Z
        /// indices. If one write throws, the axes already written stay changed and false is
        /// returned.
        /// </summary>
        public override bool SetWorkOffset(string gcode, MachineAxes axes)
        {
            if (!this.m_bConnected)
            {
                return false;
            }
            bool flag = false;
            try
            {
                bool bok;
                int args_port = NCConvert.StringToInt(gcode.Replace("H", "").Trim(), out bok);
                if (axes.X > -1000000.0 && this.m_axesMap[0] > 0)
                {
                    double x = axes.X;
                    m_workPieceObj.SetZeroOffset(args_port, AxisIndexEnum.X, x);
                }
                if (axes.Y > -1000000.0 && this.m_axesMap[1] > 0)
                {
                    double y = axes.Y;
                    m_workPieceObj.SetZeroOffset(args_port, AxisIndexEnum.Y, y);
                }
                if (axes.Z > -1000000.0 && this.m_axesMap[2] > 0)
                {
                    double z = axes.Z;
                    m_workPieceObj.SetZeroOffset(args_port, AxisIndexEnum.Z, z);
                }
                if (axes.A > -1000000.0 && this.m_axesMap[6] > 0)
                {
                    double num = axes.A;
                    m_workPieceObj.SetZeroOffset(args_port, (AxisIndexEnum)(this.m_axesMap[6] - 1), num);
                }
                if (axes.B > -1000000.0 && this.m_axesMap[7] > 0)
                {
                    double num = axes.B;
                    m_workPieceObj.SetZeroOffset(args_port, (AxisIndexEnum)(this.m_axesMap[7] - 1), num);
                }
                if (axes.C > -1000000.0 && this.m_axesMap[8] > 0)
                {
                    double num = axes.C;
                    m_workPieceObj.SetZeroOffset(args_port, (AxisIndexEnum)(this.m_axesMap[8] - 1), num);
                }
                flag = true;
            }
            catch (Exception ex)
            {
                ProcessException(ex);
            }
            Bugout.WriteFile(DebugLevels.OEM, string.Format("SetWorkOffset succeed: {0} ", flag), false);
            return flag;
        }

        /// <summary>
        /// Reads one offset type for a tool number once ToolNumberOK accepts it. A type outside the
        /// four handled cases leaves value unchanged but still returns true.
        /// </summary>
        private bool GetToolOffset(ushort pocketNumber, ToolOffsetType type, ref double value)
        {
            if (!this.m_bConnected)
            {
                return false;
            }
            bool flag = false;
            if (!this.ToolNumberOK(pocketNumber))
            {
                return false;
            }
            int num = (int)pocketNumber;
            try
            {
                switch (type)
                {
                    case ToolOffsetType.WearLength:
                        value = m_toolsObj.GetToolLengthWearOffset(num);
                        break;
                    case ToolOffsetType.GeoRadius:
                        value = m_toolsObj.GetCutterRCompOffset(num);
                        break;
                    case ToolOffsetType.GeoLength:
                        value = m_toolsObj.GetToolLengthOffset(num);
                        break;
                    case ToolOffsetType.WearRadius:
                        value = m_toolsObj.GetCutterRCompWearOffset(num);
                        break;
                }
                flag = true;
            }
            catch (Exception ex)
            {
                ProcessException(ex);
            }
            Bugout.WriteFile(DebugLevels.OEM, string.Format("UpdateToolOffset {0}, type is {1},value is {2}", pocketNumber, type, value), false);
            return flag;
        }
        /// <summary>
        /// The first read, GeoLength, goes into GeomLength and the second, WearLength, into
        /// WearLength; both radius values are set to 0.0. Returns true only if both reads succeed.
        /// tofsData must be a ToolOffsetTypeB, or the cast throws InvalidCastException. tableType
        /// is not used.
        /// </summary>
        public override bool GetToolOffset(eToolTableType tableType, ref ToolOffsetData tofsData)
        {
            double wearlen = 0.0;
            double radius = 0.0;
            bool rad = GetToolOffset(tofsData.toolOffsetNumber, ToolOffsetType.GeoLength, ref wearlen);
            bool len = GetToolOffset(tofsData.toolOffsetNumber, ToolOffsetType.WearLength, ref radius);
            ToolOffsetTypeB tofs = (ToolOffsetTypeB)tofsData;
            tofs.GeomLength = wearlen;
            tofs.WearLength = radius;
            tofs.GeomRadius = tofs.WearRadius = 0.0;

            return rad && len;
        }

        /// <summary>
        /// Writes tofsData.Value into the single offset kind chosen by type. An unlisted type
        /// writes nothing but still returns true.
        /// </summary>
        public override bool SetToolOffset(eToolTableType tableType, ToolOffsetType type, ToolOffsetData tofsData)
        {
            if (!this.m_bConnected)
            {
                return false;
            }
            bool flag = false;
            int portNum = tofsData.toolOffsetNumber;
            if (!this.ToolNumberOK((ushort)portNum))
            {
                return false;
            }
            try
            {
                switch (type)
                {
                    case ToolOffsetType.WearLength:
                        m_toolsObj.SetToolLengthWearOffset(portNum, tofsData.Value);
                        break;
                    case ToolOffsetType.GeoRadius:
                        m_toolsObj.SetCutterRCompOffset(portNum, tofsData.Value);
                        break;
                    case ToolOffsetType.GeoLength:
                        m_toolsObj.SetToolLengthOffset(portNum, tofsData.Value);
                        break;
                    case ToolOffsetType.WearRadius:
                        m_toolsObj.SetCutterRCompWearOffset(portNum, tofsData.Value);
                        break;
                }
                flag = true;
            }
            catch (Exception ex)
            {
                ProcessException(ex);
            }
            Bugout.WriteFile(DebugLevels.OEM, string.Format("UpdateToolOffset {0}, type is {1},value is {2}", portNum, type, tofsData.Value), false);
            return flag;
        }

        public override bool GetCurrentTool(ref int pocketNumber)
        {
            if (!this.m_bConnected)
            {
                return false;
            }
            bool flag = false;
            try
            {
                // If the read throws, pocketNumber keeps its incoming value.
                pocketNumber = m_toolsObj.GetCurrentToolNumber();
                flag = true;
            }
            catch (Exception ex)
            {
                ProcessException(ex);
            }
            Bugout.WriteFile(DebugLevels.OEM, string.Format("Get Current Tool succeed: {0} and returning pocket number {1}", flag, pocketNumber), false);
            return flag;
        }

        /// <summary>
        /// GetMaxTools must return without throwing for the method to report success.
        /// GetMachineSettings copies the value into m_toolMaxNumber.
        /// </summary>
        protected bool GetToolNumber(ref int num)
        {
            if (!this.m_bConnected)
            {
                return false;
            }
            bool flag = false;
            try
            {
                num = m_toolsObj.GetMaxTools();
                num = 100;
                flag = true;
            }
            catch (Exception ex)
            {
                ProcessException(ex);
            }
            Bugout.WriteFile(DebugLevels.OEM, string.Format("Get Tool number succeed: {0} and returning tool number {1}", flag, num), false);
            return flag;
        }

        /// <summary>
        /// Sends nothing to the controller. It only sets the cached move and measure speeds to
        /// -100.0, and it returns true whenever connected.
        /// </summary>
        public override bool ResetCnc()
        {
            if (!this.m_bConnected)
            {
                return false;
            }
            this.m_lastMoveSpeed = -100.0;
            this.m_lastMeasureSpeed = -100.0;
            bool flag = true;
            Bugout.WriteFile(DebugLevels.OEM, string.Format("Reset cnc succeed: {0} ", flag), false);
            return flag;
        }

        /// <summary>
        /// Sets optional parameter word 11 to 0, then selects the monitor program as the main
        /// program in cache read mode. If the first call throws, the program is not selected.
        /// </summary>
        public override bool LoadMonitorProgram()
        {
            if (!m_bConnected)
            {
                return false;
            }
            bool flag = false;
            try
            {
                m_OptionalParameter.SetNCOptionalParameterWord(11, 0);
                m_programObj.SelectMainProgram(this.m_programFileName, this.m_subProgramFileName, this.m_programName, FileReadModeEnum.Cache);
                flag = true;
            }
            catch (Exception ex)
            {
                ProcessException(ex);
            }
            Bugout.WriteFile(DebugLevels.OEM, string.Format("Load Monitor succeed: {0}", flag), false);
            return flag;
        }

        /// <summary>
        /// In slave mode it reports true without a query, but only while connected. Otherwise
        /// "running" means the normal extra block is non-empty and the MDI block, with spaces
        /// removed and upper-cased, is not "RTMDI". For example, an MDI block " rt mdi " counts as
        /// not running. Any exception returns false.
        /// </summary>
        public override bool IsMonitorRunning()
        {
            if (!this.m_bConnected)
            {
                return false;
            }
            if (this.m_slaveMode)
            {
                return true;
            }
            bool result = false;
            try
            {
                string activeExtraBlock = this.m_programObj.GetExecuteBlock(ExecuteBlockTypeEnum.ExtraBlockNormal);
                activeExtraBlock = activeExtraBlock.Replace(" ", "").ToUpper();
                string activeMDIBlock = m_programObj.GetExecuteBlock(ExecuteBlockTypeEnum.MdiBlock);
                activeMDIBlock = activeMDIBlock.Replace(" ", "").ToUpper();
                if ((!activeExtraBlock.Equals(string.Empty)) && (!activeMDIBlock.Equals("RTMDI")))
                {

                    Bugout.WriteFile(DebugLevels.Warning, "IsMonitorRunning true!!!");
                    result = true;
                }

            }
            catch (Exception ex)
            {
                ProcessException(ex);
            }
            return result;
        }
        
        /// <summary>
        /// Frame 1 of the new stack trace is the method that called ProcessException, so the log
        /// names the failing method rather than this helper. A SocketException clears m_bConnected,
        /// and the guarded methods then return false until Connect succeeds again. Other exceptions
        /// leave the connection state alone.
        /// </summary>
        private void ProcessException(Exception ex)
        {
            StackTrace st = new StackTrace(true);
            StackFrame sf = st.GetFrame(1);
            if(ex is SocketException)
            {
                m_bConnected = false;
            }
            Bugout.WriteFile(DebugLevels.OEM, "Exception : " + ex.Message + " At Method: " + sf.GetMethod().Name, false);            
        }

        /// <summary>
        /// Compares the active main program name with the monitor macro number. Every 'O' becomes a
        /// space before trimming, so "o7000" becomes "7000" and matches macro 7000. Slave mode
        /// returns true without a query, and there is no m_bConnected guard.
        /// </summary>
        public override bool CheckMonitorProgram()
        {
            if (this.m_slaveMode)
            {
                return true;
            }
            bool result = false;
            try
            {
                string activeProg = this.m_programObj.GetActiveProgramName();
                activeProg = activeProg.ToUpper();
                activeProg = activeProg.Replace('O', ' ');
                activeProg = activeProg.Trim();
                Bugout.WriteFile(DebugLevels.OEM, string.Format("CheckMonitorProgram : {0} ", activeProg));
                if (activeProg == m_monitorMacro.ToString())
                {
                    result = true;
                }
                else
                {
                    Bugout.WriteFile(DebugLevels.Warning, "CheckMonitorProgram : false, Program other than Monitor is current main m_programObj");
                }
            }
            catch (Exception ex)
            {
                ProcessException(ex);
            }
            return result;
        }

        /// <summary>
        /// Reads how many work offsets the controller reports; GetMachineSettings uses it. number
        /// keeps its incoming value on failure.
        /// </summary>
        private bool GetWorkOffsetNumber(ref int number)
        {
            bool flag = false;
            try
            {
                number = m_workPieceObj.GetMaxZeroOffset();
                flag = true;
            }
            catch (Exception ex)
            {
                ProcessException(ex);
            }
            Bugout.WriteFile(DebugLevels.OEM, string.Format("Get work offset number {0}", number), false);
            return flag;
        }

        /// <summary>
        /// Moves one of X, Y or Z by sending a full X, Y, Z target. The target goes through
        /// MMToUnits, the speed is set through SetMoveSpeed, and the current position is read and
        /// converted the same way, so the two other axes keep their present values. Any other axis
        /// id returns false after the speed has already been set.
        /// </summary>
        public override bool MoveAxis(MachineAxesEnum axisId, double value, double speed)
        {
            bool flag = true;
            MMToUnits(ref value);
            flag = SetMoveSpeed(speed);
            if (!flag)
            {
                return false;
            }
            double x = 0.0;
            double y = 0.0;
            double z = 0.0;
            MachineAxes machineAxes = new MachineAxes();
            flag = GetPosition(ref machineAxes);
            if (!flag)
            {
                return false;
            }
            MMToUnits(ref machineAxes);
            x = machineAxes.X;
            y = machineAxes.Y;
            z = machineAxes.Z;
            if (axisId == MachineAxesEnum.X)
            {
                x = value;
                flag = true;
            }
            else if (axisId == MachineAxesEnum.Y)
            {
                y = value;
                flag = true;
            }
            else if (axisId == MachineAxesEnum.Z)
            {
                z = value;
                flag = true;
            }
            else
            {
                return false;
            }
            if (!flag)
            {
                return false;
            }
            flag = false;

            Bugout.WriteFile(DebugLevels.OEM, string.Format("MoveAxis {0},{1},{2} one m_axisObj {3}", new object[]
			{
				x,
				y,
				z,
				axisId.ToString()
			}), false);
            // With a base of 500, this writes 508, 509 and 510 for X, Y and Z, then 26 into 507.
            // The && chain stops at the first failed write, so the command code is written only
            // after all three coordinates are stored.
            if (WriteMacroVariableDbl((short)(this.m_InteractiveVariablesBase + 8), x) && WriteMacroVariableDbl((short)(this.m_InteractiveVariablesBase + 9), y) && WriteMacroVariableDbl((short)(this.m_InteractiveVariablesBase + 10), z) && WriteMacroVariable((short)(this.m_InteractiveVariablesBase + 7), 26))
            {
                flag = true;
            }
            return flag;
        }

        /// <summary>
        /// Fills sysInfo in order: type "okuma", unit, work offset count, then tool offset count.
        /// It returns false at the first failed step, leaving sysInfo partly filled.
        /// ReadRotTableCenter runs last and true is returned after it.
        /// </summary>
        public override bool GetMachineSettings(ref MachineSysInfo sysInfo)
        {
            if (!this.m_bConnected)
            {
                return false;
            }
            int value = 0;
            int value2 = 0;
            sysInfo.cnctype = "okuma";
            MeasurementUnit unit = new MeasurementUnit();
            if (!GetUnit(ref unit))
            {
                return false;
            }
            sysInfo.unit = unit.unit;
            if (!GetWorkOffsetNumber(ref value2))
            {
                return false;
            }
            sysInfo.exgNumber = value2;
            if (!GetToolNumber(ref value))
            {
                return false;
            }
            sysInfo.toolOffsetnumber = value;
            m_toolMaxNumber = (short)value;
            ReadRotTableCenter(ref sysInfo);
            return true;
        }

        /// <summary>
        /// Calls the base DROLoop directly.
        /// </summary>
        public override void DoDRO()
        {
            DROLoop();
        }

        /// <summary>
        /// Reads one I/O bit: ON gives 1 and any other state gives 0. bitnum is cast straight to
        /// BitsEnum; DecodePMC keeps it within 0 to 7.
        /// </summary>
        protected bool ReadPMCBit(IOTypeEnum type, short addr, short bitnum, ref short bit)
        {
            bool result = false;
            try
            {
                bool  v = m_ioObj.GetBitIO(type, addr, (BitsEnum)bitnum)==OnOffStateEnum.ON;
                bit = (short)(v ? 1 : 0);
                result = true;
            }
            catch (Exception ex)
            {
                ProcessException(ex);
            }
            Bugout.WriteFile(DebugLevels.OEM, string.Format("ReadPMCBit {0}.{1} : {2}", addr, bitnum, bit), false);
            return result;
        }

        /// <summary>
        /// Parses a bit address such as "IX12.3H". IX means input and QX output; the digits before
        /// the dot are the address (12). The first character after the dot must be 0 to 7 and is
        /// the bit (3), and an optional H or L sets bhilo true or false. "qx5.2l" upper-cases to
        /// Output, 5, 2, false. Without a suffix, bhilo keeps its incoming value and the result is
        /// still true.
        /// </summary>
        protected bool DecodePMC(string stg, ref IOTypeEnum type, ref short addr, ref short bitnum, ref bool bhilo)
        {
            bool result = false;
            string stg2 = stg.ToUpper();
            if (stg2.Length != 0)
            {
                // An empty char array makes TrimStart remove leading whitespace.
                stg2 = stg2.TrimStart(new char[0]);

                {
                    // Substring(0, 2) throws if the upper-cased string has one character. Only
                    // callers that guarantee at least 2 characters avoid that, as CheckProbeSeated
                    // does with its minimum length of 6.
                    switch (stg2.Substring(0, 2))
                    {
                        case "QX":////String started with QX
                             type = IOTypeEnum.Output;
                            result = true;
                            break;
                        case "IX":///String started with IX
                            type = IOTypeEnum.Input;
                            result = true;
                            break;
                    }
                    
                    if (result)/// QX or IX
                    {
                        //Load Address
                        stg2 = stg2.Remove(0, 2).TrimStart(new char[0]);
                        string[] split = new string[2];
                        split = stg2.Split(new char[] { '.' });
                        // StringToShort both parses and overwrites result, so an address that does
                        // not parse returns false. A string with no dot, such as "IX12", gives one
                        // piece and also returns false.
                        addr = NCConvert.StringToShort(split[0], ref result);
                        if (!result)
                        {
                            return false;
                        }
                        if (split.Length < 2 || split[1].Length == 0)
                        {
                            return false;
                        }
                        //Load Bit
                        string split2 = split[1];
                        // Only the first character is the bit, so "IX12.10H" reads bit 1, then
                        // sees '0' instead of H or L and leaves bhilo unchanged.
                        if ('0' <= split2[0] && split2[0] < '8')
                        {
                            bitnum = NCConvert.StringToShort(split2[0].ToString(), ref result);
                            if (!result)
                            {
                                return false;
                            }
                            split2 = split2.Remove(0, 1).TrimStart(new char[0]);///Remove the first element
                            if (split2.Length > 0 && split2[0] == 'H') {   bhilo = true; result = true;}
                            else if(split2.Length > 0 && split2[0]=='L') { bhilo = false; result = true;}
                        }
                        else
                        {
                            return false;
                        }
                    }
                    
                }
            }
            
            return result;
        }
        /// <summary>
        /// Reports probe seating from one decoded I/O bit. seated is written only when decoding and
        /// reading both succeed. With an H suffix, bit 1 means not seated and 0 means seated. With
        /// L, or no suffix since hi starts false, the sense is reversed, so "IX12.3L" with bit 1
        /// gives seated true.
        /// </summary>
        public override bool CheckProbeSeated(string ProbeBitString, ref bool seated)
        {           
            bool result = false;
            IOTypeEnum ptype = IOTypeEnum.Input;
            short addr = 0;
            short bitnum = 0;
            bool hi = false;
            bool state = true;
            string stg2 = ProbeBitString;
            if (stg2 != null)
            {
                if(stg2.Length>=6)
                {
                    // The shared mutex is held across both the decode and the I/O read, so the
                    // read cannot interleave with other users of the lock. It is released on every
                    // path that reaches line 912. A string shorter than 6 characters, or a null
                    // string, never takes the lock and returns false with seated unchanged.
                    Interfaces.BaseMachine.gMutex.WaitOne();
                 if (DecodePMC(ProbeBitString, ref ptype, ref addr, ref bitnum, ref hi))
                 {
                     short bit = 0;
                     result = ReadPMCBit(ptype, addr, bitnum, ref bit);
                     if (result)
                     {
                         if ((bit & 1) == 1){state = false;}
                         else {state = true;}
                         if (!hi) { state = !state; }
                         seated = state;
                     }
                 }
                    Interfaces.BaseMachine.gMutex.ReleaseMutex();
                }
                
            }
            return result;
        }
        /// <summary>
        /// Takes the second space-separated token of the spec string, so "M 12345" gives "12345".
        /// If the string has no space, the index throws inside the try, false is returned, and
        /// serialnumber keeps the whole unsplit string. Errors are logged directly rather than
        /// through ProcessException, so a SocketException here does not clear m_bConnected.
        /// </summary>
        public override bool GetMachineSerialNumber(out string serialnumber)
        {
            bool resultado = false;
            serialnumber = "";
            try
            {
                
                serialnumber = m_spec.GetMachineSerialNumber();
                serialnumber = serialnumber.Split(new char[] { ' ' })[1];
                resultado = true;
            }
            catch(Exception e)
            {
                Bugout.WriteFile(DebugLevels.OEM, e.StackTrace);
            }
            Bugout.WriteFile(DebugLevels.OEM, string.Format("GetMachineSerialNumber : {0} ", serialnumber));
            return resultado;
        }
        

    }//Class
}

/*
 * Connects an Okuma controller to the BaseMachine contract by wrapping the Okuma data and command
 * API objects that the constructor creates in a fixed order. Connect marks the interface
 * connected, and starts the DRO thread, only when the constructor set m_bAPIInitOK. Many methods
 * return false until m_bConnected is set. Positions, work offsets and tool offsets are read and
 * written straight through the API objects. Moves and active work offset changes are instead
 * written to common variables at m_InteractiveVariablesBase plus a fixed slot.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Utilities.LogFileOutput;
using System.Threading;
using Utilities;
using static Utilities.NCGUtility;
using CtrlrInterface.Interfaces;
using Utilities.EventArgs;
using GlobalResource;

using Okuma.CMDATAPI.DataAPI;
using Okuma.CMDATAPI.Enumerations;
using Utilities.Kinematics;
using SupportInterface = Utilities.SupportInterface;

namespace CtrlrInterface.OkumaI
{
    public class OkumaInterface : BaseMachine
    {
        /// <summary>
        /// Okuma machine object that the constructor creates and initialises first; Destroy calls
        /// Close on it when it exists.
        /// </summary>
        CMachine m_machine;
        /// <summary>
        /// Set only after every API object in the constructor was created without an exception;
        /// Connect reads it to decide whether the connection succeeded.
        /// </summary>
        protected bool m_bAPIInitOK;
        CVariables variablesObj;
        CAxis axisObj;
        CWorkpiece workPiece;
        CTools tools;
        Okuma.CMCMDAPI.CommandAPI.CProgram m_CommandAPI_ProgramObj;
        COptionalParameter m_OptionalParameter;
        CProgram programObj;
        CSpec m_spec;

        /// <summary>
        /// Program file, subprogram file and program name passed to SelectMainProgram in
        /// LoadMonitorProgram; when a machine definition exists, m_programName becomes "O" plus the
        /// monitor macro number.
        /// </summary>
        protected string m_programFileName = "okumamonitor.min";
        protected string m_subProgramFileName = "okumamonitor.ssb";
        protected string m_programName = "O7000";

        public OkumaInterface()
        {
            // Machine definition values override the defaults; when MachineDef is null,
            // m_programName stays "O7000" and the variable bases and axis map keep the values they
            // already hold.
            MachineDef mdef = MachineAPI.MachineDef;
            if (mdef != null) 
            {
                m_monitorMacro = mdef.MonitorMacro;
                m_programName = "O" + m_monitorMacro.ToString();
                m_InteractiveVariablesBase = mdef.VariablesBase;
                m_PersistedSettingsBase = mdef.SettingsBase;
                // Fills axis map slots 0 through 8. An entry of 0 marks an axis as absent, and for
                // A, B and C an entry n selects controller axis index n - 1 when reading and
                // writing positions and offsets.
                for (short index = 0; index < 9; index++)
                {
                    m_axesMap[index] = mdef.AxesOffset(index);
                }
            }
            // Each object is followed by a log line, so the last logged step shows how far
            // creation got. An exception stops the remaining creations, leaves m_bAPIInitOK false
            // and reports the failure through InfoManager instead of leaving the constructor.
            try
            {
                m_machine = new CMachine();
                Bugout.WriteFile(DebugLevels.Important,"OkumaInterface new machine OK");
                m_machine.Init();
                Bugout.WriteFile(DebugLevels.Important, "OkumaInterface Init OK");
                variablesObj = new CVariables();
                Bugout.WriteFile(DebugLevels.Important, "variablesObj Init OK");
                axisObj = new CAxis();
                Bugout.WriteFile(DebugLevels.Important, "axisObj Init OK");
                workPiece = new CWorkpiece();
                Bugout.WriteFile(DebugLevels.Important,"workPieceObj Init OK");
                tools = new CTools();
                Bugout.WriteFile(DebugLevels.Important, "toolsObj Init OK");
                m_CommandAPI_ProgramObj = new Okuma.CMCMDAPI.CommandAPI.CProgram();
                Bugout.WriteFile(DebugLevels.Important, "CommandAPI_ProgramObj Init OK");
                programObj = new CProgram();
                Bugout.WriteFile(DebugLevels.Important, "programObj Init OK");
                m_OptionalParameter = new COptionalParameter();
                Bugout.WriteFile(DebugLevels.Important, "OptionalParameterObj Init OK");
                m_spec = new CSpec();
                Bugout.WriteFile(DebugLevels.Important, "specObj Init OK");
                m_bAPIInitOK = true;

            }
            catch (Exception ex)
            {
                Bugout.WriteFile(DebugLevels.Important, ex.Message);
                InfoManager.AddInformation(StringRes.MSG_FAILED_TO_CONNECT + " : " + ex.Message);
            }

        }
        /// <summary>
        /// Writes one common variable through CVariables. Returns false without touching the
        /// controller when not connected, and turns any API exception into a logged false result.
        /// </summary>
        protected override bool WriteMacroVariableDbl(short macNumber, double dval)
        {
            if (!m_bConnected)
            {
                return false;
            }
            bool success = false;
            try
            {
                variablesObj.SetCommonVariableValue(macNumber, dval);
                success = true;
                Bugout.WriteFile(DebugLevels.Important, String.Format(" WriteMacroVariable index={0} double={1} workDone={2}", macNumber, dval, success));
            }
            catch (Exception e)
            {
                Bugout.WriteFile(DebugLevels.Important, e.Message);
            }
            return success;
        }

        /// <summary>
        /// Reads one common variable into val; on failure val keeps the caller's value and the
        /// method returns false.
        /// </summary>
        protected override bool ReadMacroVariableDbl(short macNumber, ref double val)
        {
            if (!m_bConnected)
            {
                return false;
            }
            bool success = false;
            try
            {
                val = variablesObj.GetCommonVariableValue(macNumber);
                success = true;
                Bugout.WriteFile(DebugLevels.Important, String.Format(" ReadMacroVariableiable index={0} double={1} workDone={2}", macNumber, val, success));
            }
            catch (Exception e)
            {
                Bugout.WriteFile(DebugLevels.Important, e.Message);
            }
            return success;
        }
        /// <summary>
        /// The connection string, vendor code and password are not used; the result depends only on
        /// whether the constructor created the API objects, and the DRO thread is started only on
        /// success.
        /// </summary>
        public override bool Connect(string cstr, string venderCode = "", string userPwd = "")
        {
            if (m_bAPIInitOK)
            {
                m_bConnected = true;
                InitDROThread();
            }
            else
                m_bConnected = false;
            Bugout.WriteFile(DebugLevels.Important, String.Format("OkumaInterface::Connected? :{0} ", m_bConnected));
            return m_bConnected;
        }
        /// <summary>
        /// Nothing is released here; Destroy is the method that closes the machine object.
        /// </summary>
        public override bool Disconnect()
        {
            return true;
        }
        public override bool Destroy()
        {
            if (m_machine != null)
                m_machine.Close();
            return true;
        }
        /// <summary>
        /// Maps the controller's unit system code to a unit and a scale factor and caches the
        /// result in m_droUnit. For example, code 2 gives millimetres with factor 0.001 and code 5
        /// gives inches with factor 0.0001. If the API call throws, reported stays -1 and falls to
        /// the default branch: the method returns false but still stores millimetres with factor 1
        /// in unit and m_droUnit.
        /// </summary>
        public override bool GetUnit(ref MeasurementUnit unit)
        {
            if (!m_bConnected)
            {
                return false;
            }
            bool success = false;
            unit = new MeasurementUnit();

            double factor = 1;
            MeasurementUnits myUnits = MeasurementUnits.mm;
            int reported = -1;
            try
            {
                reported = m_machine.GetOperationUnitSystemDisplay();
            }
            catch (Exception e)
            {
                Bugout.WriteFile(DebugLevels.Important, String.Format("OkumaInterface::GetUnit exception {0}", e.Message));
            }
            success = true;
            switch (reported)
            {
                case 0:
                    factor = 1.0;
                    myUnits = MeasurementUnits.mm;
                    break;
                case 1:
                    factor = 0.01;
                    myUnits = MeasurementUnits.mm;
                    break;
                case 2:
                    factor = 0.001;
                    myUnits = MeasurementUnits.mm;
                    break;
                case 3:
                    factor = 0.0001;
                    myUnits = MeasurementUnits.mm;
                    break;
                case 4:
                    myUnits = MeasurementUnits.Inch;
                    factor = 1.0;
                    break;
                case 5:
                    factor = 0.0001;
                    myUnits = MeasurementUnits.Inch;
                    break;
                case 6:
                    factor = 0.00001;
                    myUnits = MeasurementUnits.Inch;
                    break;
                default:
                    success = false;
                    break;
            }
            unit = new MeasurementUnit(myUnits, factor);
            m_droUnit = unit;
            Bugout.WriteFile(DebugLevels.Important, String.Format("OkumaInterfacel::GetUnit] ret= [{0}] unit [{1}] factor [{2}]", success, unit.unit, unit.unitFactor));
            return success;

        }

        /// <summary>
        /// Reads machine coordinates for X, Y and Z directly, and for A, B and C only when their
        /// map entry is positive, using entry minus 1 as the controller axis index. For example, an
        /// A entry of 4 reads axis index 3, while an entry of 0 leaves A at its default.
        /// </summary>
        public override bool ReadPosition(ref MachineAxes axes)
        {
            if (!m_bConnected)
            {
                return false;
            }
            bool success = false;
            try
            {
                axes = new MachineAxes();
                axes.X = axisObj.GetActualPositionMachineCoord(AxisIndexEnum.X);
                axes.Y = axisObj.GetActualPositionMachineCoord(AxisIndexEnum.Y);
                axes.Z = axisObj.GetActualPositionMachineCoord(AxisIndexEnum.Z);
                int index = m_axesMap[(int)MachineAxesEnum.A] - 1;
                if (index >= 0)
                    axes.A = axisObj.GetActualPositionMachineCoord((AxisIndexEnum)index);
                index = m_axesMap[(int)MachineAxesEnum.B] - 1;
                if (index >= 0)
                    axes.B = axisObj.GetActualPositionMachineCoord((AxisIndexEnum)index);
                index = m_axesMap[(int)MachineAxesEnum.C] - 1;
                if (index >= 0)
                    axes.C = axisObj.GetActualPositionMachineCoord((AxisIndexEnum)index);
                success = true;
            }
            catch (Exception e)
            {
                Bugout.WriteFile(DebugLevels.Important, e.Message);
            }
            // An exception after some reads leaves axes holding only the values read before the
            // failure, and the method returns false.
            Bugout.WriteFile(DebugLevels.Important, String.Format("Get Position succeed: {0} and returning {1}", success, axes.XYZDisplayString));
            return success;

        }

        /// <summary>
        /// Returns the active zero offset number as plain digits with no "H" prefix, for example 3
        /// becomes "3".
        /// </summary>
        public override bool GetActiveWorkOffset(ref string gcode)
        {
            if (!m_bConnected)
            {
                return false;
            }
            bool success = false;
            try
            {
                gcode = workPiece.GetCurrentZeroOffsetNumber().ToString();
                success = true;
            }
            catch (Exception e)
            {
                Bugout.WriteFile(DebugLevels.Important, e.Message);
            }
            Bugout.WriteFile(DebugLevels.Important, String.Format("Get Current work offset succeed: {0} and returning work offset H {1}", success, gcode));
            return success;
        }

        /// <summary>
        /// Rather than calling the work offset API, signals the change through interactive
        /// variables. The offset number goes into base + 8, then 30.0 into base + 7, and the second
        /// write happens only if the first succeeded. For example "H5" strips to "5" and writes 5.0
        /// then 30.0. A string that does not parse returns false before anything is written.
        /// </summary>
        public override bool SetActiveWorkOffset(string gcode)
        {
            bool success = false;
            Bugout.WriteFile(DebugLevels.Important, String.Format("Active Work offset {0}", gcode));
            bool convert;
            int workNumber = NCConvert.StringToInt(gcode.Replace("H", "").Trim(), out convert);
            if (!convert)
            {
                return false;
            }
            Bugout.WriteFile(DebugLevels.Important, String.Format("Active Work offset {0}", workNumber));
            success = WriteMacroVariableDbl((short)(m_InteractiveVariablesBase + 8), (double)workNumber);
            if (success)
            {
                success = WriteMacroVariable((short)(m_InteractiveVariablesBase + 7), 30.0);
            }
            Bugout.WriteFile(DebugLevels.Important, String.Format("Active Work offset Request: H{0}", workNumber));
            return success;

        }

        /// <summary>
        /// A query recognised by CheckIsMachineWorkOffsetQuery returns true with all axes at zero,
        /// before any format check. Otherwise the code must start with "H" and have at least one
        /// more character, for example "H12". Rotary axes follow the same axis map rule as
        /// ReadPosition.
        /// </summary>
        public override bool GetWorkOffset(string gcode, ref MachineAxes axes)
        {
            if (!m_bConnected)
            {
                return false;
            }
            bool success = false;
            axes = new MachineAxes();
            if (CheckIsMachineWorkOffsetQuery(gcode))
            {
                Bugout.WriteFile(DebugLevels.Important, String.Format("All 0 value returned for machine work offset Query"));
                return true;
            }
            
            if (gcode == null || gcode.Length < 2 || gcode.IndexOf('H') != 0)
            {
                Bugout.WriteFile(DebugLevels.Important, "gcode wasn't valid");
                return false;
            }
            try
            {
                axes = new MachineAxes();
                bool convert;
                int workNumber = NCConvert.StringToInt(gcode.Replace("H", "").Trim(), out convert);
                axes.X = workPiece.GetZeroOffset(workNumber, AxisIndexEnum.X);
                axes.Y = workPiece.GetZeroOffset(workNumber, AxisIndexEnum.Y);
                axes.Z = workPiece.GetZeroOffset(workNumber, AxisIndexEnum.Z);
                int index = m_axesMap[(int)MachineAxesEnum.A] - 1;
                if (index >= 0)
                    axes.A = workPiece.GetZeroOffset(workNumber, (AxisIndexEnum)index);
                index = m_axesMap[(int)MachineAxesEnum.B] - 1;
                if (index >= 0)
                    axes.B = workPiece.GetZeroOffset(workNumber, (AxisIndexEnum)index);
                index = m_axesMap[(int)MachineAxesEnum.C] - 1;
                if (index >= 0)
                    axes.C = workPiece.GetZeroOffset(workNumber, (AxisIndexEnum)index);
                success = true;
            }
            catch (Exception e)
            {
                Bugout.WriteFile(DebugLevels.Important, e.Message);
            }
            Bugout.WriteFile(DebugLevels.Important, Thread.CurrentThread.Name);
            Bugout.WriteFile(DebugLevels.Important, String.Format("Get work offset {0} succeed: {1} and returning {2}", gcode, success, axes.XYZDisplayString));
            return success;

        }

        /// SetWorkOffset
        public override bool SetWorkOffset(string gcode, MachineAxes axes)
        {
            // precondition is that all axes given are in machine native units 
            // return [ok]

            if (!m_bConnected)
            {
                return false;
            }
            bool success = false;
            try
            {
                // Every "H" is removed before parsing, so "H2" and "2" both select offset 2; a
                // null code throws inside the try and the method returns false.
                bool convert;
                int workNumber = NCConvert.StringToInt(gcode.Replace("H", "").Trim(), out convert);
                Bugout.WriteFile(DebugLevels.Debug2, "<Okuma  Interface> Set work offset - target XYZ values {0}", axes.XYZ);
                Bugout.WriteFile(DebugLevels.Debug2, "<Okuma  Interface> Set work offset - target ABC values {0}", axes.ABC);
                // An axis value of -1000000.0 or less counts as not given and is skipped, so
                // callers can update only some axes; each axis also needs a positive map entry.
                // For example X = 12.5 with map entry 1 is written, while B = -1000000.0 leaves
                // the controller's B offset unchanged.
                if (axes.X > -1000000.0 && m_axesMap[(int)MachineAxesEnum.X] > 0)
                {
                    double val = axes.X;
                    workPiece.SetZeroOffset(workNumber, AxisIndexEnum.X, val);
                }
                if (axes.Y > -1000000.0 && m_axesMap[(int)MachineAxesEnum.Y] > 0)
                {
                    double val = axes.Y;
                    workPiece.SetZeroOffset(workNumber, AxisIndexEnum.Y, val);
                }
                if (axes.Z > -1000000.0 && m_axesMap[(int)MachineAxesEnum.Z] > 0)
                {
                    double val = axes.Z;
                    workPiece.SetZeroOffset(workNumber, AxisIndexEnum.Z, val);
                }
                // Rotary axes are written to controller axis index map entry - 1, the same index
                // GetWorkOffset reads them back from.
                if (axes.A > -1000000.0 && m_axesMap[(int)MachineAxesEnum.A] > 0)
                {
                    double val = axes.A;
                    workPiece.SetZeroOffset(workNumber, (AxisIndexEnum)(m_axesMap[(int)MachineAxesEnum.A] - 1), val);
                }
                if (axes.B > -1000000.0 && m_axesMap[(int)MachineAxesEnum.B] > 0)
                {
                    double val = axes.B;
                    workPiece.SetZeroOffset(workNumber, (AxisIndexEnum)(m_axesMap[(int)MachineAxesEnum.B] - 1), val);
                }
                if (axes.C > -1000000.0 && m_axesMap[(int)MachineAxesEnum.C] > 0)
                {
                    double val = axes.C;
                    workPiece.SetZeroOffset(workNumber, (AxisIndexEnum)(m_axesMap[(int)MachineAxesEnum.C] - 1), val);
                }
                // An exception part way through leaves the axes already written changed on the
                // controller, and the method returns false.
                success = true;
            }
            catch (Exception e)
            {
                Bugout.WriteFile(DebugLevels.Important, e.Message);
            }
            Bugout.WriteFile(DebugLevels.Important, String.Format("SetWorkOffset succeed: {0} ", success));
            return success;
        }

        /// <summary>
        /// Reads one tool offset value after the connection and ToolNumberOK checks, using
        /// pocketNumber directly as the API tool number. A type outside the four handled cases
        /// leaves value unchanged but still returns true.
        /// </summary>
        private bool GetToolOffset(ushort pocketNumber, ToolOffsetType type, ref double value)
        {
            if (!m_bConnected)
            {
                return false;
            }
            bool success = false;
            if (!ToolNumberOK(pocketNumber))
            {
                return false;
            }

            int toolNumber = (int)pocketNumber;
            try
            {
                switch (type)
                {
                    case ToolOffsetType.WearLength:
                        value = tools.GetToolLengthWearOffset(toolNumber);
                        break;
                    case ToolOffsetType.GeoRadius:
                        value = tools.GetCutterRCompOffset(toolNumber);
                        break;
                    case ToolOffsetType.GeoLength:
                        value = tools.GetToolLengthOffset(toolNumber);
                        break;
                    case ToolOffsetType.WearRadius:
                        value = tools.GetCutterRCompWearOffset(toolNumber);
                        break;
                }
                success = true;
            }
            catch (Exception e)
            {
                Bugout.WriteFile(DebugLevels.Important, e.Message);
            }
            Bugout.WriteFile(DebugLevels.Important, String.Format("GetToolOffset pocket is {0}, type is {1},value is {2} result is {3}", pocketNumber, type.ToString(), value, success));
            return success;
        }

        /// <summary>
        /// Fills only the length fields from the controller; both radius fields are set to 0.0
        /// because their locals are never read into. Returns true only when both length reads
        /// succeed, and tableType is not used.
        /// </summary>
        public override bool GetToolOffset(eToolTableType tableType, ref SupportInterface.ToolOffsetData tofsData)
        {
            double geomLen = 0.0;
            double wearLen = 0.0;
            double geomRad = 0.0;
            double wearRad = 0.0;
            bool success1 = GetToolOffset(tofsData.toolOffsetNumber, ToolOffsetType.GeoLength, ref geomLen);
            bool success2 = GetToolOffset(tofsData.toolOffsetNumber, ToolOffsetType.WearLength, ref wearLen);
            SupportInterface.ToolOffsetTypeB typeB = (SupportInterface.ToolOffsetTypeB)tofsData;
            typeB.GeomLength = geomLen;
            typeB.WearLength = wearLen;
            typeB.GeomRadius = geomRad;
            typeB.WearRadius = wearRad;
            return (success1 && success2);
        }

        /// <summary>
        /// Writes tofsData.Value into the one offset kind selected by type; tableType is not used.
        /// The tool number passes the same ToolNumberOK check as the read path, and a type outside
        /// the four cases writes nothing but returns true.
        /// </summary>
        public override bool SetToolOffset(eToolTableType tableType, ToolOffsetType type, SupportInterface.ToolOffsetData tofsData)
        {
            // default result is active tool geometry (active, geometryi, offset)
            if (!m_bConnected)
            {
                return false;
            }
            bool success = false;
            int toolnumberI = (int)tofsData.toolOffsetNumber;
            if (!ToolNumberOK((ushort)toolnumberI))
            {
                return false;
            }
            try
            {
                switch (type)
                {
                    case ToolOffsetType.WearLength:
                        tools.SetToolLengthWearOffset(toolnumberI, tofsData.Value);
                        break;
                    case ToolOffsetType.GeoRadius:
                        tools.SetCutterRCompOffset(toolnumberI, tofsData.Value);
                        break;
                    case ToolOffsetType.GeoLength:
                        tools.SetToolLengthOffset(toolnumberI, tofsData.Value);
                        break;
                    case ToolOffsetType.WearRadius:
                        tools.SetCutterRCompWearOffset(toolnumberI, tofsData.Value);
                        break;
                }
                success = true;
            }
            catch (Exception e)
            {
                Bugout.WriteFile(DebugLevels.Important, e.Message);
            }

            Bugout.WriteFile(DebugLevels.Important, String.Format("UpdateToolOffset {0}, type is {1},value is {2}", toolnumberI, type.ToString(), tofsData.Value));
            return success;
        }

        /// <summary>
        /// Reports the controller's current tool number through pocketNumber; on failure the
        /// caller's value is left as it was and the failure is logged.
        /// </summary>
        public override bool GetCurrentTool(ref int pocketNumber)
        {
            if (!m_bConnected)
            {
                return false;
            }
            bool success = false;
            try
            {
                pocketNumber = tools.GetCurrentToolNumber();
                success = true;
            }
            catch (Exception e)
            {
                Bugout.WriteFile(DebugLevels.Important, e.Message);
            }
            Bugout.WriteFile(DebugLevels.Important, String.Format("Get Current Tool succeed: {0} and returning pocket number {1}", success, pocketNumber));
            return success;
        }
        /// <summary>
        /// Returns the maximum tool count from the API rather than a single tool's number;
        /// GetMachineSettings stores it as both the tool offset count and m_toolMaxNumber.
        /// </summary>
        protected bool GetToolNumber(ref int num)
        {
            if (!m_bConnected)
            {
                return false;
            }
            bool success = false;
            try
            {
                num = tools.GetMaxTools();
                success = true;
            }
            catch (Exception e)
            {
                Bugout.WriteFile(DebugLevels.Important, e.Message);
            }
            Bugout.WriteFile(DebugLevels.Important, String.Format("Get Tool number succeed: {0} and returning tool number {1}", success, num));
            return success;
        }
        public override bool ResetCnc()
        {
            if (!m_bConnected)
            {
                return false;
            }
            // reset fed and jog speed 
            m_lastMoveSpeed = -100.0;
            m_lastMeasureSpeed = -100.0;
            // No controller call is made, so the method succeeds whenever the interface is
            // connected.
            bool success = true;
            Bugout.WriteFile(DebugLevels.Important, String.Format("Reset cnc succeed: {0} ", success));
            return success;
        }
        public override bool isSlaveMonitorRunning()
        {
            // Always return true as okuma is communicating with master through D variables
            return true;
        }
        /// <summary>
        /// Clears optional parameter word 11, then selects the monitor program as the main program
        /// from the file and program names held in the fields, in repeatable read mode. If either
        /// API call throws, the method returns false.
        /// </summary>
        public override bool LoadMonitorProgram()
        {
            if (!m_bConnected)
            {
                return false;
            }
            bool success = false;
            try
            {
                m_OptionalParameter.SetNCOptionalParameterWord(11, 0);
                m_CommandAPI_ProgramObj.SelectMainProgram(m_programFileName, m_subProgramFileName, m_programName, Okuma.CMCMDAPI.Enumerations.FileReadModeEnum.Repeatable);
                success = true;
            }
            catch (Exception e)
            {
                Bugout.WriteFile(DebugLevels.Important, e.Message);
            }
            Bugout.WriteFile(DebugLevels.Important, String.Format("Load Monitor succeed: {0}", success));

            return success;
        }
        /// <summary>
        /// In slave mode returns true without asking the controller. Otherwise the monitor counts
        /// as running when the executing main program block is not blank once spaces are removed,
        /// and the subprogram block, uppercased with spaces removed, is not "RTMDI". For example, a
        /// subprogram block of "rt mdi" becomes "RTMDI" and gives false.
        /// </summary>
        public override bool IsMonitorRunning()
        {
            if (!m_bConnected)
            {
                return false;
            }
            if (m_slaveMode) // Okuma's slave can only ever be monitor
            {
                return true;
            }
            bool success = false;
            try
            {
                string subProgramName = programObj.GetExecuteBlock(ExecuteBlockTypeEnum.SubProgram);
                subProgramName = subProgramName.Replace(" ", "").ToUpper();
                if (!(programObj.GetExecuteBlock(ExecuteBlockTypeEnum.MainProgram).Replace(" ", "").Equals(string.Empty)) && !subProgramName.Equals("RTMDI"))
                {
                    Bugout.WriteFile(DebugLevels.Debug2, "IsMonitorRunning true!!!");
                    success = true;
                }
            }
            catch (Exception ex)
            {
                Bugout.WriteFile(DebugLevels.Debug2, "IsMonitorRunning false" + ex.Message);
                return success;
            }

            return success;
        }
        /// <summary>
        /// Compares the active program name with the monitor macro number: "o7000" is uppercased to
        /// "O7000", each "O" becomes a space, and trimming leaves "7000", which must equal
        /// m_monitorMacro as text. It does not check m_bConnected, and an API exception gives
        /// false.
        /// </summary>
        public override bool CheckMonitorProgram()
        {
            if (m_slaveMode) // okuma isn't configurable
            {
                return true;
            }
            bool success = false;
            try
            {
                string mainProgramName = programObj.GetActiveProgramName();
                mainProgramName = mainProgramName.ToUpper();
                // Every letter O is replaced, not only the leading one, so an O inside the name
                // leaves a space there and cannot match a plain number.
                mainProgramName = mainProgramName.Replace('O', ' ');
                mainProgramName = mainProgramName.Trim();
                Bugout.WriteFile(DebugLevels.Important, String.Format("CheckMonitorProgram : {0} ", mainProgramName));
                if (mainProgramName == m_monitorMacro.ToString())
                {
                    success = true;
                }
                else
                {
                    Bugout.WriteFile(DebugLevels.Debug2, "CheckMonitorProgram : false, Program other than Monitor is current main program");
                }
            }
            catch (Exception ex)
            {
                Bugout.WriteFile(DebugLevels.Debug2, "CheckMonitorProgram " + ex.Message);
            }
            return success;
        }
        /// <summary>
        /// Reads the maximum number of zero offsets for GetMachineSettings. It does not check the
        /// connection itself, and the caller's value is kept on failure.
        /// </summary>
        private bool GetWorkOffsetNumber(ref int number)
        {
            bool success = false;
            try
            {
                number = workPiece.GetMaxZeroOffset();
                success = true;
            }
            catch (Exception e)
            {
                Bugout.WriteFile(DebugLevels.Important, e.Message);
            }
            Bugout.WriteFile(DebugLevels.Important, String.Format("Okuma interface Get work offset number {0}", number));
            return success;
        }
        /// <summary>
        /// Moves one linear axis by writing a full X, Y, Z target. The speed is set first, the
        /// current position is read and converted with MMToUnits like the target value, and one
        /// coordinate is replaced. The three values then go to base + 8, 9 and 10, followed by 26.0
        /// to base + 7. For example, moving Z to 50 from (10, 20, 0) writes 10, 20, 50 and then
        /// 26.0. Axes other than X, Y and Z return false.
        /// </summary>
        public override bool MoveAxis(MachineAxesEnum axisId, double value, double speed)
        {
            bool success = true;

            MMToUnits(ref value);

            success = SetMoveSpeed(speed);
            if (!success)
                return false;
            double newX = 0;
            double newY = 0;
            double newZ = 0;
            MachineAxes olAxes = new MachineAxes();
            success = GetPosition(ref olAxes);
            if (!success)
                return false;
            MMToUnits(ref olAxes);
            newX = olAxes.X;
            newY = olAxes.Y;
            newZ = olAxes.Z;
            switch (axisId)
            {
                case MachineAxesEnum.X:
                    newX = value;
                    success = true;
                    break;
                case MachineAxesEnum.Y:
                    newY = value;
                    success = true;
                    break;
                case MachineAxesEnum.Z:
                    newZ = value;
                    success = true;
                    break;
                default:
                    return false;
            }

            if (!success)
                return false;
            success = false;
            Bugout.WriteFile(DebugLevels.Important, string.Format("MoveAxis {0},{1},{2} one axis {3}", newX, newY, newZ, axisId.ToString()));
            // The && chain stops at the first failed write, so base + 7 is written only after all
            // three target coordinates are in place.
            if (WriteMacroVariableDbl(
                                    (short)(m_InteractiveVariablesBase + 8),
                                    newX) &&
                WriteMacroVariableDbl(
                                    (short)(m_InteractiveVariablesBase + 9),
                                    newY) &&
                WriteMacroVariableDbl(
                                    (short)(m_InteractiveVariablesBase + 10),
                                    newZ) &&
                WriteMacroVariable(
                                    (short)(m_InteractiveVariablesBase + 7),
                                    26.0))
            {
                success = true;
            }

            return success;

        }
        /// <summary>
        /// Fills sysInfo in a fixed order: units, work offset count, tool count, then rotary table
        /// centre. It returns false at the first failed step, which leaves later fields unset. The
        /// ReadRotTableCenter result does not affect the return value.
        /// </summary>
        public override bool GetMachineSettings(ref MachineSysInfo sysInfo)
        {
            if (!m_bConnected)
            {
                return false;
            }
            int toolNum = 0;
            int offsetCount = 0;
            sysInfo.cnctype = "okuma";
            MeasurementUnit unit = new MeasurementUnit();
            if (!GetUnit(ref unit))
                return false;
            sysInfo.unit = unit.unit;

            if (!GetWorkOffsetNumber(ref offsetCount))
                return false;
            sysInfo.exgNumber = offsetCount;

            if (!GetToolNumber(ref toolNum))
                return false;

            sysInfo.toolOffsetnumber = toolNum;
            m_toolMaxNumber = (short)toolNum;
            ReadRotTableCenter(ref sysInfo);

            return true;
        }

        /// <summary>
        /// Takes the second space-separated token of the controller's serial number string, for
        /// example "ABC 12345" gives "12345". With no space the index throws, the method returns
        /// false and serialnumber keeps the full string.
        /// </summary>
        public override bool GetMachineSerialNumber(out string serialnumber)
        {
            //Serail number just for project checking
            bool success = false;
            serialnumber = "";
            try
            {
                serialnumber = m_spec.GetMachineSerialNumber();
                serialnumber = serialnumber.Split(' ')[1];
                success = true;
            }
            catch (Exception e)
            {
                Bugout.WriteFile(DebugLevels.Important, e.StackTrace);
            }
            Bugout.WriteFile(DebugLevels.Important, String.Format("GetMachineSerialNumber : {0} ", serialnumber));
            return success;
        }

        public override void DoDRO()
        {
            DROLoop();
        }

        /// <summary>
        /// Reads one input or output bit through a new CIO object created for each call and reports
        /// it as 1 for On and 0 otherwise; bitnum is cast directly to BitsEnum.
        /// </summary>
        protected bool ReadPMCBit(IOTypeEnum type, short addr, short bitnum, ref short bit)
        {
            bool success = false;
            try
            {
                CIO IO = new CIO();

                OnOffStateEnum val = IO.GetBitIO(type, addr, (BitsEnum)bitnum);
                bit = (short)((val == OnOffStateEnum.On) ? 1 : 0);
                success = true;
            }
            catch (Exception e)
            {
                Bugout.WriteFile(DebugLevels.Important, e.Message);
            }
            Bugout.WriteFile(DebugLevels.Important, String.Format("Okuma interface ReadPMCBit {0}.{1} : {2}", addr, bitnum, bit));

            return success;
        }

        /// <summary>
        /// Parses a probe bit string made of a two-letter prefix, an address, a dot, a bit digit
        /// and a level letter. For example "IX12.3H" gives Input, address 12, bit 3 and bhilo true,
        /// and "QX 4.0L" gives Output, address 4, bit 0 and bhilo false. Only the prefixes QX and
        /// IX, bit digits 0 to 7 and the letters H and L are accepted; otherwise the method returns
        /// false.
        /// </summary>
        protected bool DecodePMC(string stg, ref IOTypeEnum type, ref short addr,
            ref short bitnum, ref bool bhilo)
        {
            bool success = false;
            string stgU = stg.ToUpper();
            if (stgU.Length > 0)
            {
                // TrimStart with a null array removes leading white space, so " IX12.3H" decodes
                // the same as "IX12.3H"; the prefix check needs at least two characters, and
                // CheckProbeSeated only passes strings of six or more.
                stgU = stgU.TrimStart((char[])null);
                switch (stgU.Substring(0, 2))
                {
                    case "QX":
                        // TypeEnum 1 means OutPut
                        type = IOTypeEnum.Output;
                        success = true;
                        break;
                    case "IX":
                        // TypeEnum 0 means Input
                        type = IOTypeEnum.Input;
                        success = true;
                        break;
                    default:
                        break;
                }

                if (success)
                {
                    stgU = stgU.Remove(0, 2).TrimStart((char[])null);

                    string[] parts = new string[2];
                    parts = stgU.Split('.');

                    addr = NCConvert.StringToShort(parts[0], ref success);
                    if (!success)
                        return false;
                    // success is reset before each later step, so the method returns true only
                    // once the level letter has been recognised.
                    success = false;
                    string part2 = parts[1];
                    if ((part2[0] >= '0') && (part2[0] < '8'))
                    {
                        bitnum = NCConvert.StringToShort(part2[0].ToString(), ref success);
                        if (!success)
                            return false;
                        success = false;
                        // The bit digit is removed and any blanks after it skipped, so "3 H" also
                        // yields H.
                        part2 = part2.Remove(0, 1).TrimStart((char[])null);

                        if (part2[0] == 'H')
                        {
                            bhilo = true;
                            success = true;
                        }
                        else if (part2[0] == 'L')
                        {
                            bhilo = false;
                            success = true;
                        }

                    }
                }
            }
            return success;
        }

        /// <summary>
        /// Only strings of at least 6 characters are decoded, for example "IX12.3H". The mutex
        /// covers both decoding and the bit read, so reads do not interleave with other holders of
        /// gMutex.
        /// </summary>
        public override bool CheckProbeSeated(string ProbeBitString, ref bool seated)
        {
            // default behavior is real PMC address

            bool success = false;
            // A string that is null, shorter than six characters or fails to decode returns false
            // and leaves seated unchanged.
            IOTypeEnum type = IOTypeEnum.Input;
            short addr = 0, bitnum = 0;
            bool hilo = false;
            bool bSeatedState = true;

            if (ProbeBitString != null && ProbeBitString.Length >= 6)
            {
                // The mutex is released in finally, so an exception in decoding or reading cannot
                // leave gMutex held.
                gMutex.WaitOne();
                try
                {
                    if (DecodePMC(ProbeBitString, ref type, ref addr, ref bitnum, ref hilo))
                    {
                        short val16 = 0;
                        success = ReadPMCBit(type, addr, bitnum, ref val16);
                        if (success)
                        {
                            // A bit that is on gives false and a bit that is off gives true; an L
                            // level then inverts the result. So with H the probe counts as seated
                            // when the bit is off, and with L when it is on. For example,
                            // "IX12.3L" with the bit on gives seated true.
                            if ((val16 & 0x01) == 1)
                                bSeatedState = false;
                            else
                                bSeatedState = true;
                            if (!hilo)
                                bSeatedState = !bSeatedState;
                            seated = bSeatedState;
                        }
                    }
                }
                finally
                {
                    gMutex.ReleaseMutex();
                }
            }
            return success;
        }
    }
}

/*
 * Adapts a lathe-subsystem machine controller to the shared BaseMachine contract by wrapping the
 * controller's data API (CLDATAPI) and command API (CLCMDAPI) objects. The constructor creates
 * every API object once and records success in m_bAPIInitOK. Connect only marks the interface
 * connected and starts the DRO thread when that succeeded, and most other methods return false
 * early while m_bConnected is false. Reads and writes of positions, work offsets, tool offsets,
 * macro variables and units catch API exceptions, log them and report failure through a bool
 * return instead of throwing. Monitor-program checks compare the controller's active program
 * against m_monitorMacro, and probe checks decode an I/O bit string and read that bit while
 * holding gMutex.
 */
using System;
using Utilities.Kinematics;
using Utilities;
using System.Runtime;
using Utilities.LogFileOutput;
using Utilities.SupportInterface;
using Utilities.EventArgs;
using Okuma.CLCMDAPI.CommandAPI;
using System.Threading;
using Okuma.CLDATAPI.DataAPI;
using GlobalResource;
using Okuma.CLDATAPI.Enumerations;

namespace CtrlrInterface.OkumaI
{
    public class OkumaMultusVTMThincInterface : Interfaces.BaseMachine
    {
        /// <summary>
        /// Shared machine object: initialised in the constructor, queried for the unit display code
        /// in GetUnit and closed in Destroy.
        /// </summary>
        Okuma.CLDATAPI.DataAPI.CMachine m_machine;
        /// <summary>
        /// Set to true only after every API object in the constructor has been created without an
        /// exception; Connect uses this flag as its only test.
        /// </summary>
        protected bool m_bAPIInitOK;
        Okuma.CLDATAPI.DataAPI.CVariables m_variablesObj;
        Okuma.CLDATAPI.DataAPI.CAxis m_axisObj;
        Okuma.CLDATAPI.DataAPI.CWorkpiece m_workPieceObj;
        /// <summary>
        /// Tool table accessor bound to the lathe subsystem, used for reading and writing tool
        /// offsets; GetCurrentTool creates its own separate instance instead.
        /// </summary>
        Okuma.CLDATAPI.DataAPI.CTools m_toolsObj;
        /// <summary>
        /// The command-side program object selects the monitor program, while the data-side object
        /// below only reads the active program name and the executing block.
        /// </summary>
        Okuma.CLCMDAPI.CommandAPI.CProgram m_cmdProgramObj;
        Okuma.CLDATAPI.DataAPI.CProgram m_dataProgramObj;
        Okuma.CLDATAPI.DataAPI.CSpec m_spec;

        //these are Okuma specific constants
        protected string m_programFileName = "okumamonitor.min";
        protected string m_subProgramFileName = "okumamonitor.ssb";
        /// <summary>
        /// Default value only; the constructor overwrites it from m_monitorMacro.
        /// </summary>
        protected string m_programName = "O7000";


        public OkumaMultusVTMThincInterface()
            : base()
        {
            // m_monitorMacro is read after base() has run; for example a value of 7000 gives
            // "O7000", the same number that CheckMonitorProgram later compares against once it
            // strips the letter O.
            m_programName = "O" + m_monitorMacro.ToString();

            // The first exception stops the remaining creations, so later fields stay null and
            // m_bAPIInitOK stays false; the message is logged and also shown to the user through
            // the info manager.
            try
            {
                m_machine = new Okuma.CLDATAPI.DataAPI.CMachine();
                Bugout.WriteFile(DebugLevels.Debug, "OkumaMillTurnInterface new machine OK", false);
                // Init runs on the machine object before any of the other data API objects are
                // constructed.
                m_machine.Init();
                Bugout.WriteFile(DebugLevels.Debug, "OkumaMillTurnInterface Init OK", false);
                m_variablesObj = new Okuma.CLDATAPI.DataAPI.CVariables();
                Bugout.WriteFile(DebugLevels.Debug, "variablesObj Init OK", false);
                m_axisObj = new Okuma.CLDATAPI.DataAPI.CAxis();
                Bugout.WriteFile(DebugLevels.Debug, "axisObj Init OK", false);
                m_workPieceObj = new Okuma.CLDATAPI.DataAPI.CWorkpiece();
                Bugout.WriteFile(DebugLevels.Debug, "workPieceObj Init OK", false);
                m_toolsObj = new Okuma.CLDATAPI.DataAPI.CTools(Okuma.CLDATAPI.Enumerations.SubSystemEnum.Lathe);
                Bugout.WriteFile(DebugLevels.Debug, "toolsObj Init OK", false);
                m_cmdProgramObj = new Okuma.CLCMDAPI.CommandAPI.CProgram();
                Bugout.WriteFile(DebugLevels.Debug, "prgObj Init OK", false);
                m_dataProgramObj = new Okuma.CLDATAPI.DataAPI.CProgram();
                Bugout.WriteFile(DebugLevels.Debug, "programObj Init OK", false);
                m_spec = new Okuma.CLDATAPI.DataAPI.CSpec();
                Bugout.WriteFile(DebugLevels.Debug, "specObj Init OK", false);
                m_bAPIInitOK = true;
            }
            catch (Exception e)
            {
                Bugout.WriteFile(DebugLevels.Debug, e.Message, false);
                Utilities.NCGUtility.InfoManager.AddInformation(StringRes.MSG_FAILED_TO_CONNECT + " : " + e.Message);
            }
        }

        #region Inherited Functions

        /// <summary>
        /// The connection string, vendor code and password are ignored; the result depends only on
        /// whether the constructor finished creating the API objects.
        /// </summary>
        public override bool Connect(string cstr, string venderCode = "", string userPwd = "")
        {            
            if (m_bAPIInitOK)
            {
                m_bConnected = true; // no meaning for this console

                // The DRO thread starts only on a successful connect, so a failed API
                // initialisation never starts position polling.
                InitDROThread();
            }
            else
            {
                m_bConnected = false;
            }
            Bugout.WriteFile(DebugLevels.Debug, string.Format("OkumaMillTurnInterface::Connected? :{0} ", m_bConnected), false);
            return GetConnected();
        }

        /// <summary>
        /// Leaves m_bConnected unchanged and always reports success; the controller objects are
        /// released only by Destroy.
        /// </summary>
        public override bool Disconnect()
        {
            return true;		
        }

        public override bool GetConnected()
        {
            bool bConn = m_bConnected;
            Bugout.WriteFile(DebugLevels.Debug, string.Format("OkumaMillTurnInterface::GetConnected? :{0} ", bConn), false);
            return (bConn);		
        }

        /// <summary>
        /// Closes the machine object if the constructor got far enough to create it, and returns
        /// true in every case.
        /// </summary>
        public override bool Destroy()
        {
            if (m_machine != null)
            {
                m_machine.Close();
            }
            return true;
        }

        /// <summary>
        /// Maps the controller's unit display code to a unit and scale factor: codes 0 to 3 give
        /// Inch with factors 1.0, 0.01, 0.001 and 0.0001; codes 4 to 6 give mm with 1.0, 0.0001 and
        /// 0.00001. For example, code 2 yields Inch with factor 0.001. Any other code, including
        /// the -1 that remains when the API call throws, returns false but still stores Inch with
        /// factor 1.0.
        /// </summary>
        public override bool GetUnit(ref MeasurementUnit unit)
        {
            if (!m_bConnected) return false;
            bool ret = false;
            unit = new MeasurementUnit();
            double unitFactor = 1.0;
            MeasurementUnits thisUnit = MeasurementUnits.Inch;
            int u = -1;
            try
            {
                u = m_machine.GetOperationUnitSystemDisplay();                
            }
            catch (Exception e)
            {
                Bugout.WriteFile(DebugLevels.Debug, string.Format("OkumaMillTurnInterface::GetUnit exception {0}", e.Message), false);
            }

            ret = true;
            switch (u)
            {
                case 0:
                    unitFactor = 1.0;
                    thisUnit = MeasurementUnits.Inch;
                    break;
                case 1:
                    unitFactor = 0.01;
                    thisUnit = MeasurementUnits.Inch;
                    break;
                case 2:
                    unitFactor = 0.001;
                    thisUnit = MeasurementUnits.Inch;
                    break;
                case 3:
                    unitFactor = 0.0001;
                    thisUnit = MeasurementUnits.Inch;
                    break;
                case 4:
                    unitFactor = 1.0;
                    thisUnit = MeasurementUnits.mm;
                    break;
                case 5:
                    unitFactor = 0.0001;
                    thisUnit = MeasurementUnits.mm;
                    break;
                case 6:
                    unitFactor = 0.00001;
                    thisUnit = MeasurementUnits.mm;
                    break;
                default:
                    ret = false;
                    break;
            }
            unit = new MeasurementUnit(thisUnit, unitFactor);
            // m_droUnit is overwritten on every call, including calls that return false, so it
            // always holds the last unit computed here.
            m_droUnit = unit;
            Bugout.WriteFile(DebugLevels.Debug, string.Format("OkumaMillTurnInterfacel::GetUnit] ret= [{0}] unit [{1}] factor [{2}]", ret, unit.unit, unit.unitFactor), false);
            return ret;
        }

        /// <summary>
        /// Fills sysInfo in a fixed order: unit, work offset count (always 10), then tool count
        /// (always 1000), stopping at the first failure and leaving sysInfo partly filled. After
        /// those succeed, m_toolMaxNumber is set to the tool count and the table center is read,
        /// and the result of that read does not affect the return value.
        /// </summary>
        public override bool GetMachineSettings(ref MachineSysInfo sysInfo)
        {
            if (!m_bConnected) return false;
            int toolNum = 0;
            int exgNum = 0;

            sysInfo.cnctype = "OKUMA";
            MeasurementUnit u = new MeasurementUnit();
            if (!GetUnit(ref u)) return false;
            sysInfo.unit = u.unit;


            if (!GetNumWorkOffsets(ref exgNum)) return false;
            sysInfo.exgNumber = exgNum;

            if (!GetToolNumber(ref toolNum)) return false;
            sysInfo.toolOffsetnumber = toolNum;


            // assume the same number as toolOffsets per tool
            m_toolMaxNumber = (short)toolNum;

            // Read table center
            ReadRotTableCenter(ref sysInfo);
            return true;
        }

        /// <summary>
        /// Writes a common variable through the variables object; an API exception is logged and
        /// turns into a false return instead of propagating.
        /// </summary>
        protected override bool WriteMacroVariableDbl(short macNumber, double dval)
        {
            if (!m_bConnected) return false;
            bool bRet = false;
            try
            {
                m_variablesObj.SetCommonVariableValue(macNumber, dval);
                bRet = true;
                Bugout.WriteFile(DebugLevels.Debug, string.Format(" WriteMacroVariable index={0} double={1} workDone={2}", macNumber, dval, bRet), false);
            }
            catch (Exception e)
            {
                Bugout.WriteFile(DebugLevels.Debug, e.Message, false);
            }
            return bRet;
        }

        /// <summary>
        /// Reads a common variable; on an exception val keeps whatever value the caller passed in
        /// and the method returns false.
        /// </summary>
        protected override bool ReadMacroVariableDbl(short macNumber, ref double val)
        {
            if (!m_bConnected) return false;
            bool bRet = false;
            try
            {
                val = m_variablesObj.GetCommonVariableValue(macNumber);
                bRet = true;
                Bugout.WriteFile(DebugLevels.Debug, string.Format(" ReadMacroVariableiable index={0} double={1} workDone={2}", macNumber, val, bRet), false);
            }
            catch (Exception e)
            {
                Bugout.WriteFile(DebugLevels.Debug, e.Message, false);
            }
            return bRet;
        }

        /// <summary>
        /// Tries the machine-coordinate X, Y, Z, B, C read first and falls back to the lathe X, Z,
        /// C read only when the first read fails. In the fallback, Y and B stay at their
        /// MachineAxes defaults.
        /// </summary>
        public override bool ReadPosition(ref MachineAxes axes)
        {
            bool bRet = false;

            bRet = ReadPosition_XYZBC(ref axes);

            if (!bRet)
            {
                bRet = ReadPosition_XZC(ref axes);
            }
            
            Bugout.WriteFile(DebugLevels.Debug, string.Format("Get Position succeed: {0} and returning {1}", bRet, axes.AxesString), false);
            return bRet;
        }

        private bool ReadPosition_XZC(ref MachineAxes axes)
        {
            if (!m_bConnected) return false;
            bool bRet = false;
            try
            {
                // A fresh MachineAxes replaces the caller's object, so any axis not read here
                // keeps its default value instead of a stale one.
                axes = new MachineAxes();
                axes.X = m_axisObj.GetActualPositionMachineCoord(AxisIndex6Enum.ShiftedAxisXInLatheSubSystem);
                axes.Z = m_axisObj.GetActualPositionMachineCoord(AxisIndex6Enum.AxisZInLatheSubSystem);
                axes.C = m_axisObj.GetActualPositionMachineCoord(AxisIndex6Enum.AxisCInLatheSubSystem);
                bRet = true;
            }
            catch (Exception e)
            {
                Bugout.WriteFile(DebugLevels.Debug, e.Message, false);
            }
            return bRet;
        }

        private bool ReadPosition_XYZBC(ref MachineAxes axes)
        {
            if (!m_bConnected) return false;
            bool bRet = false;
            try
            {
                axes = new MachineAxes();

                // The values were previously taken from the PCS subsystem.  The PCS coords are changing as
                // the machine is moved, so they are being replaced with better. valid MCS coords


                m_axisObj.SetSubSystem(SubSystemEnum.Mcs);
                // SetSubSystem(Mcs) changes the shared m_axisObj before these reads, and that
                // setting stays on the object after the method returns.
                axes.X = m_axisObj.GetActualPositionMachineCoord(AxisIndex6Enum.ShiftedAxisXInMachineCoord);
                axes.Y = m_axisObj.GetActualPositionMachineCoord(AxisIndex6Enum.AxisYInMachineCoord);
                axes.Z = m_axisObj.GetActualPositionMachineCoord(AxisIndex6Enum.AxisZInMachineCoord);
                axes.C = m_axisObj.GetActualPositionMachineCoord(AxisIndex6Enum.AxisCInLatheSubSystem);
                // B is the only axis read in program coordinates, and the value is multiplied by
                // 10 before it is stored; for example, a reading of 4.5 is stored as 45.
                axes.B = m_axisObj.GetActualPositionProgramCoord(AxisIndex1Enum.VirtualR1AxisBInPCSMill) * 10;
                Bugout.WriteFile(DebugLevels.Debug, string.Format("Get Machine Coords Position succeed: {0} and returning {1}", bRet, axes.AxesString), false);
                bRet = true;
            }
            catch (Exception e)
            {
                Bugout.WriteFile(DebugLevels.Debug, e.Message, false);
            }
            return bRet;
        }

        /// <summary>
        /// Returns a fixed count of 10 with true and does not query the controller; the connection
        /// flag is not checked here.
        /// </summary>
        private bool GetNumWorkOffsets(ref int number)
        {

            bool bRet = false;
            try
            {
                number = 10;
                bRet = true;
            }
            catch (Exception e)
            {
                Bugout.WriteFile(DebugLevels.Debug, e.Message, false);
            }
            Bugout.WriteFile(DebugLevels.Debug, string.Format("Okuma interface Get work offset number {0}", number), false);

            return bRet;
        }

        /// <summary>
        /// Strips every "H" and surrounding spaces before converting, so "H3" becomes 3. The number
        /// is written as a double to m_InteractiveVariablesBase + 8, and only if that write
        /// succeeds is 30.0 written to m_InteractiveVariablesBase + 7. Any text that fails to
        /// convert returns false before anything is written.
        /// </summary>
        public override bool SetActiveWorkOffset(string gcode)
        {

            bool bRet = false;
            //clear to remove all leading 0's
            Bugout.WriteFile(DebugLevels.Debug, string.Format("Active Work offset {0}", gcode), false);

            bool bConv;
            int gnum = NCConvert.StringToInt(gcode.Replace("H", "").Trim(), out bConv);
            if (!bConv) return false;
            Bugout.WriteFile(DebugLevels.Debug, string.Format("Active Work offset {0}", gnum), false);
            // There is no connection check in this method itself; WriteMacroVariableDbl returns
            // false when not connected, which also skips the second write.
            bRet = WriteMacroVariableDbl((short)(m_InteractiveVariablesBase + 8), gnum);
            if (bRet) bRet = WriteMacroVariable((short)(m_InteractiveVariablesBase + 7), 30.0);
          
            Bugout.WriteFile(DebugLevels.Debug, string.Format("Active Work offset Request: H{0}", gnum), false);

            return bRet;
        }

        /// <summary>
        /// Reads the currently active zero offsets for X, Y, Z and C regardless of the gcode
        /// argument, which is only logged. It copies them into the caller's existing axes object,
        /// so B and other fields keep whatever they held before.
        /// </summary>
        public override bool GetWorkOffset(string gcode, ref MachineAxes axes)
        {
            if (!m_bConnected) return false;
            bool bRet = false;
            try
            {
                MachineAxes macAxes = new MachineAxes();
                macAxes.X = m_workPieceObj.GetZeroOffset(AxisIndex4Enum.ShiftedAxisXInLatheSubSystem);
                macAxes.Y = m_workPieceObj.GetZeroOffset(AxisIndex4Enum.VirtualR1AxisYInMillSubSystem);
                macAxes.Z = m_workPieceObj.GetZeroOffset(AxisIndex4Enum.AxesZInLatheSubSystem);
                macAxes.C = m_workPieceObj.GetZeroOffset(AxisIndex4Enum.AxisCInLatheAndMillSubSystem);
           
                axes.X = macAxes.X;
                axes.Y = macAxes.Y;
                axes.Z = macAxes.Z;
                axes.C = macAxes.C;

                Bugout.WriteFile(DebugLevels.Debug, string.Format("Get Work Offset succeed: {0} and returning {1}", bRet, axes.AxesString), false);
                bRet = true;
            }
            catch (Exception e)
            {
                Bugout.WriteFile(DebugLevels.Debug, e.Message, false);
            }
     
            Bugout.WriteFile(DebugLevels.Debug, Thread.CurrentThread.Name, false);
            Bugout.WriteFile(DebugLevels.Debug, string.Format("Get work offset {0} succeed: {1} and returning {2}", gcode, bRet, axes.AxesString), false);
            return bRet;
        }

        /// <summary>
        /// Writes X, Y, Z and C zero offsets, using m_axesMap entries 0, 1, 2 and 8 respectively.
        /// An axis is skipped when its value is -1E6 or lower or its map entry is not positive. The
        /// gcode argument is not used. An exception on a later axis leaves the earlier axes already
        /// written but returns false.
        /// </summary>
        public override bool SetWorkOffset(string gcode, MachineAxes axes)
        {
            if (!m_bConnected) return false;
            bool bRet = false;
            try
            {
                // Machine co-ordinates
                Bugout.WriteFile(DebugLevels.Information, "<Okuma MT Interface> Set work offset - target XYZ values {0}", axes.XYZ);
                Bugout.WriteFile(DebugLevels.Information, "<Okuma MT Interface> Set work offset - target ABC values {0}", axes.ABC);
                
                if (axes.X > -1E6 && m_axesMap[0] > 0)
                {
                    double wloffX = axes.X;
                    m_workPieceObj.SetZeroOffset(AxisIndex4Enum.ShiftedAxisXInLatheSubSystem, wloffX);
                }

                if (axes.Y > -1E6 && m_axesMap[1] > 0)
                {
                    double wloffY = axes.Y;
                    m_workPieceObj.SetZeroOffset(AxisIndex4Enum.VirtualR1AxisYInMillSubSystem, wloffY);
                }

                if (axes.Z > -1E6 && m_axesMap[2] > 0)
                {
                    double wloffZ = axes.Z;
                    m_workPieceObj.SetZeroOffset(AxisIndex4Enum.AxesZInLatheSubSystem, wloffZ);
                }

                if (axes.C > -1E6 && m_axesMap[8] > 0)
                {
                    double wloffC = axes.C;
                    m_workPieceObj.SetZeroOffset(AxisIndex4Enum.AxisCInLatheAndMillSubSystem, wloffC);
                }


                bRet = true;
            }
            catch (Exception e)
            {
                Bugout.WriteFile(DebugLevels.Debug, e.Message, false);
            }
            Bugout.WriteFile(DebugLevels.Debug, string.Format("SetWorkOffset succeed: {0} ", bRet), false);
            return bRet;
        }

        /// <summary>
        /// Validates the pocket with ToolNumberOK and reads only the Z-axis wear or geometry offset
        /// with default edge and cutting position. Any other offset type leaves value untouched yet
        /// still returns true.
        /// </summary>
        private bool GetToolOffset(ushort pocketNumber, ToolOffsetType type, ref double value)
        {
            if (!m_bConnected) return false;
            bool bRet = false;

            if (!ToolNumberOK(pocketNumber)) return false; 

            int toolNum = pocketNumber;

            try
            {
                switch (type)
                {
                    case ToolOffsetType.WearLength:
                        value = m_toolsObj.GetToolWearOffset(toolNum, ToolWearOffsetAxisIndexEnum.AxisZInToolOffsetCoord, ToolEdgeEnum.Default, ToolCuttingPositionEnum.Default);
                        break;
                    case ToolOffsetType.GeoLength:
                        value = m_toolsObj.GetToolOffset(toolNum, ToolOffsetAxisIndexEnum.AxisZInToolOffsetCoord, ToolEdgeEnum.Default, ToolCuttingPositionEnum.Default);
                        break;
                    default:
                        break;
                }
                bRet = true;
            }
            catch (Exception e)
            {
                Bugout.WriteFile(DebugLevels.Debug, e.Message, false);
            }
            Bugout.WriteFile(DebugLevels.Debug, string.Format("Get ToolOffset {0}, type is {1},value is {2}", pocketNumber, type.ToString(), value), false);
            return bRet;
        }

        #region IToolInteractiveI
        /// <summary>
        /// Reads geometry and then wear length for the same offset number and zeroes both radius
        /// fields. The result is true only when both reads succeed; a failed read contributes 0.0
        /// for its field. The tableType argument is not used.
        /// </summary>
        public override bool GetToolOffset(eToolTableType tableType, ref ToolOffsetData tofsData)
        {
            double geom = 0.0, wear = 0.0;
            bool ret1 = GetToolOffset(tofsData.toolOffsetNumber, ToolOffsetType.GeoLength, ref geom);
            bool ret2 = GetToolOffset(tofsData.toolOffsetNumber, ToolOffsetType.WearLength, ref wear);
            ToolOffsetTypeB tofsData2 = (ToolOffsetTypeB)tofsData;
            tofsData2.GeomLength = geom;
            tofsData2.WearLength = wear;
            tofsData2.GeomRadius = 0.0;
            tofsData2.WearRadius = 0.0;
            return ret1 && ret2;
        }

        /// <summary>
        /// The type argument, not a field of tofsData, selects whether the Z-axis wear or geometry
        /// offset is written. Any other type writes nothing but still returns true, and tableType
        /// is not used.
        /// </summary>
        public override bool SetToolOffset(eToolTableType tableType, ToolOffsetType type, ToolOffsetData tofsData)
        {
            if (!m_bConnected) return false;
            bool bRet = false;
            int toolNum = tofsData.toolOffsetNumber;

            if (!ToolNumberOK((ushort)toolNum)) return false;

            try
            {
                switch (type)
                {
                    case ToolOffsetType.WearLength:
                        m_toolsObj.SetToolWearOffset(toolNum, ToolWearOffsetAxisIndexEnum.AxisZInToolOffsetCoord, ToolEdgeEnum.Default, ToolCuttingPositionEnum.Default, tofsData.Value);
                        break;
                    case ToolOffsetType.GeoLength:
                        m_toolsObj.SetToolOffset(toolNum, ToolOffsetAxisIndexEnum.AxisZInToolOffsetCoord, ToolEdgeEnum.Default, ToolCuttingPositionEnum.Default, tofsData.Value);
                        break;
                    default:
                        break;
                }
                bRet = true;
            }
            catch (Exception e)
            {
                Bugout.WriteFile(DebugLevels.Debug, e.Message, false);
            }
            Bugout.WriteFile(DebugLevels.Debug, string.Format("UpdateToolOffset {0}, type is {1},value is {2}", toolNum, type.ToString(), tofsData.Value), false);
            return bRet;
        }

        /// <summary>
        /// Creates a new lathe-subsystem CTools on each call instead of using m_toolsObj; on
        /// failure pocketNumber keeps the caller's value.
        /// </summary>
        public override bool GetCurrentTool(ref int pocketNumber)
        {
            if (!m_bConnected) return false;
            bool bRet = false;
            try
            {
                CTools tool = new CTools(SubSystemEnum.Lathe);
                pocketNumber = tool.GetCurrentToolNumber();
                bRet = true;
            }
            catch (Exception e)
            {
                Bugout.WriteFile(DebugLevels.Debug, e.Message, false);
            }
            Bugout.WriteFile(DebugLevels.Debug, string.Format("Get Current Tool succeed: {0} and returning pocket number {1}", bRet, pocketNumber), false);
            return bRet;
        }

        /// <summary>
        /// Reports a fixed 1000 when connected without querying the controller; GetMachineSettings
        /// copies this value into both sysInfo.toolOffsetnumber and m_toolMaxNumber.
        /// </summary>
        protected bool GetToolNumber(ref int num)
        {
            if (!m_bConnected) return false;
            bool bRet = false;
            try
            {
                num = 1000;
                bRet = true;
            }
            catch (Exception e)
            {
                Bugout.WriteFile(DebugLevels.Debug, e.Message, false);
            }
            Bugout.WriteFile(DebugLevels.Debug, string.Format("Get Tool number succeed: {0} and returning tool number {1}", bRet, num), false);
            return bRet;
        }

        #endregion

        /// <summary>
        /// Sends nothing to the controller; it only sets the last move and last measure speeds to
        /// -100 and reports success while connected.
        /// </summary>
        public override bool ResetCnc()
        {
            if (!m_bConnected) return false;
            m_lastMoveSpeed = -100;
            m_lastMeasureSpeed = -100;
            bool bRet = true;
            Bugout.WriteFile(DebugLevels.Debug, string.Format("Reset cnc succeed: {0} ", bRet), false);
            return bRet;
        }

        /// <summary>
        /// Selects the monitor main program from the .min file together with its .ssb subprogram
        /// file, passing an empty third argument and the name built in the constructor.
        /// </summary>
        public override bool LoadMonitorProgram()
        {
            if (!m_bConnected) return false;
            bool bRet = false;
            try
            {
                m_cmdProgramObj.SelectMainProgram(m_programFileName, m_subProgramFileName, "",m_programName);
                bRet = true;
            }
            catch (Exception e)
            {
                Bugout.WriteFile(DebugLevels.Debug, e.Message, false);
            }
            Bugout.WriteFile(DebugLevels.Debug, string.Format("Load Monitor succeed: {0}", bRet), false);

            return bRet;
        }

        /// <summary>
        /// Check whether running macro program or not.
        /// </summary>
        public override bool IsMonitorRunning()
        {
            // In slave mode the monitor is reported as running without querying the controller.
            if (!m_bConnected) return false;
            if (m_slaveMode) return true;

            bool monProgrunning = false;

            try
            {
                // The program counts as running whenever the executing block still has text after
                // all spaces are removed, so a block made only of spaces counts as idle. An
                // exception returns false.
                if (!m_dataProgramObj.GetExecuteBlock().Replace(" ","").Equals(String.Empty))
                {
                    Bugout.WriteFile(DebugLevels.Information, "IsMonitorRunning true!!!", false);
                    monProgrunning = true;
                }              
            }
            catch (Exception e)
            {
                Bugout.WriteFile(DebugLevels.Information, "IsMonitorRunning false" + e.Message, false);
                return false;
            }
            return monProgrunning;
        }

        /// <summary>
        /// This check neither tests the connection flag nor returns early when disconnected; only
        /// slave mode short-circuits it. Every 'O' is replaced by a space, not just the leading
        /// one, so "O7000" trims to "7000" and matches an m_monitorMacro of 7000, while "O7O00"
        /// becomes "7 00" and does not match.
        /// </summary>
        public override bool CheckMonitorProgram()
        {
            if (m_slaveMode) return true;

            bool bRet = false;

            try
            {
                string active = m_dataProgramObj.GetActiveProgramName();
                active = active.ToUpper();
                active = active.Replace('O', ' ');
                active = active.Trim();
                Bugout.WriteFile(DebugLevels.Debug, string.Format("CheckMonitorProgram : {0} ", active), false);
                //check for specific argument in the program name to determine whether Monitor program or other program is loaded
                if (active == m_monitorMacro.ToString())
                {
                    bRet = true;
                }
                else
                {
                    Bugout.WriteFile(DebugLevels.Information, "CheckMonitorProgram : false, Program other than Monitor is current main program", false);
                }
            }
            catch (Exception e)
            {
                Bugout.WriteFile(DebugLevels.Information, "CheckMonitorProgram " + e.Message, false);
            }
            return bRet;
        }

        /// <summary>
        /// Runs the base class DRO loop on the calling thread.
        /// </summary>
        public override void DoDRO()
        {
            DROLoop();
        }
        
        /// <summary>
        /// Creates a new CIO for each read and casts the bit number directly to BitsEnum. On
        /// success, bit is 1 for On and 0 otherwise; on an exception bit keeps its previous value
        /// and the method returns false.
        /// </summary>
        protected bool ReadPMCBit(IOTypeEnum type, short addr, short bitnum, ref short bit)
        {
            bool b = false;
            try
            {
                CIO io = new CIO();
                OnOffStateEnum val = io.GetBitIO(type, addr, (BitsEnum)bitnum);
                bit = (short)((val == OnOffStateEnum.On) ? 1 : 0);
                b = true;
            }
            catch (Exception e)
            {
                // Display message
                Bugout.WriteFile(DebugLevels.Debug, e.Message, false);
            }
            Bugout.WriteFile(DebugLevels.Debug, string.Format("Okuma interface ReadPMCBit {0}.{1} : {2}", addr, bitnum, bit), false);
            return b;
        }

        /// <summary>
        /// Parses strings such as "IX12.3H". The prefix QX selects SystemOutput and IX selects
        /// SystemInput, the text before the dot is the address, and the first character after the
        /// dot must be a bit digit from 0 to 7. The next character must be H (bhilo true) or L
        /// (bhilo false). It returns true only when every part parses, so "IX12.3H" gives
        /// SystemInput, address 12, bit 3 and bhilo true.
        /// </summary>
        protected bool DecodePMC(string stg, ref IOTypeEnum type, ref short addr, ref short bitnum, ref bool bhilo)
        {
            bool b = false;
            string V = stg.ToUpper();
            if (V.Length > 0)
            {
                V = V.TrimStart();

                switch (V.Substring(0, 2))
                {
                    case "QX":
                        type = IOTypeEnum.SystemOutput;
                        b = true;
                        break;
                    case "IX":
                        type = IOTypeEnum.SystemInput;
                        b = true;
                        break;
                    default:
                        break;
                }
                if (b)
                {
                    V = V.Remove(0, 2).TrimStart();
                    string[] arr = V.Split('.');

                    // b is reused as the conversion result and is reset to false before each later
                    // step, so only a final H or L can set it back to true.
                    addr = NCConvert.StringToShort(arr[0], ref b);
                    if (!b) return false;
                    b = false;
                    string temp = arr[1];
                    // the bit number is just one character
                    if ('0' <= temp[0] && temp[0] < '8')
                    {
                        bitnum = NCConvert.StringToShort(temp[0].ToString(), ref b);
                        if (!b) return false;
                        b = false;
                        temp = temp.Remove(0, 1).TrimStart();
                        if (temp[0] == 'H')
                        {
                            bhilo = true;
                            b = true;
                        }
                        else if (temp[0] == 'L')
                        {
                            bhilo = false;
                            b = true;
                        }
                    }
                }
            }


            return b;
        }

        /// <summary>
        /// Strings shorter than six characters are skipped without taking the mutex. gMutex is held
        /// across both decoding and the I/O read and is released in finally even if these throw. A
        /// raw bit of 1 first gives not-seated, and an L suffix inverts that, so with H a 0 bit
        /// means seated and with L a 1 bit means seated. The seated value is assigned only after a
        /// successful read; otherwise the caller's value stays unchanged.
        /// </summary>
        public override bool CheckProbeSeated(string ProbeBitString, ref bool seated)
        {
            bool bRet = false;
            IOTypeEnum type = IOTypeEnum.SystemInput;
            short addr = 0;
            short bitnum = 0;
            short bit = 0;
            bool bhilo = false, seatedVal = true;

            // need at least "QX0.1L" or "IX0.1H" to check
            if (ProbeBitString != null && ProbeBitString.Length >= 6)
            {
                gMutex.WaitOne();
                try
                {
                if (DecodePMC(ProbeBitString, ref type, ref addr, ref bitnum, ref bhilo))
                {
                    bRet = ReadPMCBit(type, addr, bitnum, ref bit);
                    if (bRet)
                    {
                        // check seated
                        if (((bit & 0x1) == 1))
                            seatedVal = false;
                        else
                            seatedVal = true;

                        // check if we have to inverse based on how the probe is wired
                        if (bhilo == false)
                            seatedVal = !(seatedVal);

                        seated = seatedVal;
                    }
                }
                }
                finally
                {
                    gMutex.ReleaseMutex();
                }
            }
            return bRet;
        }

        /// <summary>
        /// Keeps the second space-separated token of the controller's serial number string; for
        /// example, "SN 12345" yields "12345". If there is no second token, the index throws,
        /// serialnumber keeps the whole unsplit string and the method returns false after logging
        /// the stack trace.
        /// </summary>
        public override bool GetMachineSerialNumber(out string serialnumber)
        {
            bool bRet = false;
            serialnumber = "";

            try
            {
                serialnumber = m_spec.GetMachineSerialNumber();
                serialnumber = serialnumber.Split(' ')[1];
                bRet = true;
            }
            catch (Exception e)
            {              
                Bugout.WriteFile(DebugLevels.Debug, e.StackTrace, false);                
            }
            Bugout.WriteFile(DebugLevels.Debug, string.Format("GetMachineSerialNumber : {0} ", serialnumber), false);

            return bRet;
        }
        #endregion
    }
}

/*
 * Wraps the native PelvavelApi library behind the controller interfaces. Each public method calls
 * one or a few exported functions, passes the return code to m_apiError and turns it into a bool,
 * int or R result. A Connect variant must run first to fill the handle and register the cache
 * functions. GetUnit then reads the unit into m_unit and calls GetMachineInfo, which builds
 * m_RotaryAxes; the later axis, kinematics and pivot queries read that model instead of the
 * controller. Many calls are paced by CallPelvavelAPIInterval, several retry while the native call
 * reports a timeout, and values sent to the controller are scaled to integers by to_Pelvavel_Value
 * according to m_unit.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Text;
using System.Text.RegularExpressions;
using System.Security;
using System.Security.Permissions;

using Utilities;

using Utilities.MachineData;
using Utilities.Settings;
using Utilities.SupportInterface;

using CtrlrInterface.Interfaces.Controller;

using Utilities.Kinematics;

using System.Threading;
using Utilities.LogFileOutput;

namespace CtrlrInterface.Interfaces.Pelvavel
{
    public partial class NTIF : IController,
                        IMacroProgram,
                        ICommonVariables,
                        INCU,
                        IToolOffsets,
                        IWorkOffsets,
                        IKinematics
    {

        /// <summary>
        /// Byte width of one axis name. Get_All_Axes returns names in fixed slots of this size, and
        /// it is also the starting capacity of the StringBuilder buffers given to Get_Axis_Name and
        /// Get_Machine_Type.
        /// </summary>
        private const int MAX_LENGTH_AXIS_NAME = 4;
        /// <summary>
        /// Connection handle passed to most native calls. It is 0 until a Connect variant that
        /// takes no handle argument succeeds, because those variants write the new handle into this
        /// field.
        /// </summary>
        private ushort hPelvavelApi;
        /// <summary>
        /// Number of extra attempts made after a call returns MAZERR_TIMEOUT, so with 10 one
        /// request can run up to 11 times. Each Connect variant replaces it with the configured
        /// value when test settings are enabled and load.
        /// </summary>
        private int API_Retry_Times = 10;
        /// <summary>
        /// Machine unit written directly by Get_Machine_Unit inside GetUnit, where 1 means inch. It
        /// stays -1 until then, and to_Pelvavel_Value treats every value other than 0, including
        /// -1, with the inch scale.
        /// </summary>
        private short m_unit = -1;
        /// <summary>
        /// This and m_settingsBase are kept only to be passed unchanged to Register_Cache_Functions
        /// after each successful connect.
        /// </summary>
        private ushort m_varBase;
        private ushort m_settingsBase;
        /// <summary>
        /// Axis and rotary model built by GetMachineInfo. Its runtime type follows the machine
        /// type: MazMixed, MazToolTilt, MazTableTilt or the base class. While it is null,
        /// GetNcAxes, GetMazMachine, GetControlledAxes and GetKinematicCenter return false.
        /// </summary>
        private MazRotaryAxisBase m_RotaryAxes;
        /// <summary>
        /// Machine type read by Get_Machine_Type. It selects the model class in GetMachineInfo and
        /// the mappings in GetMachineType and GetControlledAxes, and it holds the enum's default
        /// value until GetMachineInfo runs.
        /// </summary>
        private Maz_ttpcMacType m_RotaryAxisType;
        /// <summary>
        /// Number of axis slots reported by Get_All_Axes. GetAllAxes sizes its status buffer at 16
        /// bytes and its name buffer at 16 × 4 = 64 bytes from it.
        /// </summary>
        private const int MAZ_AXISMAX = 16;
        private KinematicsMachineAxes _kineAxes = null;
        /// <summary>
        /// Set from outside and read only inside this class. SetWorkOffset looks up AxesItems at
        /// the same position as each work offset value to decide whether that axis is a rotary
        /// table; when this is null, no axis counts as rotary.
        /// </summary>
        public KinematicsMachineAxes KineAxes
        {
            private get { return _kineAxes; }
            set { _kineAxes = value; }
        }

        /// <summary>
        /// Every ExaminekMazReturn call in this class goes through this object, and handlers added
        /// with SetErrorReportHandler are registered on it. UploadProgram also asks it for the code
        /// and message text of a result.
        /// </summary>
        MazAPIAcknowledge m_apiError = new MazAPIAcknowledge();

        /// <summary>
        /// Time of the latest paced call of any kind. ReadWrite pacing also uses it as its own
        /// lastTime slot.
        /// </summary>
        private DateTime _lastAPICallin = DateTime.Now;

        /// <summary>
        /// Kind of pacing. CallPelvavelAPIInterval maps each kind to its own interval setting, and
        /// the callers pair each kind with its own lock and timestamp.
        /// </summary>
        enum eIntervalType { Read, Write, ReadWrite };
        /// <summary>
        /// _lockObj with _lastAPICallin paces ReadWrite calls, _lockReadObj with _lastRead paces
        /// reads, and _lockSetObj with _lastWrite paces writes. Calls of one kind therefore wait
        /// only on calls of the same kind.
        /// </summary>
        private object _lockObj = new object();
        private object _lockReadObj = new object();
        private object _lockSetObj = new object();
        private DateTime _lastRead = DateTime.Now;
        private DateTime _lastWrite = DateTime.Now;
        /// <summary>
        /// Read once when the instance is created, before the constructor body runs. If loading
        /// fails, CallPelvavelAPIInterval keeps its 10 ms default for every kind for the life of
        /// the instance.
        /// </summary>
        private bool _LoadNTIFSetting = NTIFSettings.ReadSettings();
        /// <summary>
        /// Last status seen by GetRunningStatus, so its status line is logged only when the value
        /// changes. It starts at the enum's default value.
        /// </summary>
        private Utilities.MachineData.Pelvavel.RunStatus _SavedStatus;

        #region DllImport
        /// <summary>
        /// Opens a connection with the address, port and timeout and writes the new handle into
        /// FlibHndl. Callers treat a return of 0 as success.
        /// </summary>
        [DllImport("PelvavelApi.dll", EntryPoint = "Connect", SetLastError = true, CharSet = CharSet.Auto, CallingConvention = CallingConvention.StdCall)]
       private static extern int MazConnect(
         ref ushort FlibHndl,
           [MarshalAs(UnmanagedType.LPStr)] string ipaddress,
           ushort port,
           ushort timeout);

        /// <summary>
        /// Connect with a vendor code, an application name and a password added.
        /// </summary>
        [DllImport("PelvavelApi.dll", EntryPoint = "Connect_s", SetLastError = true, CharSet = CharSet.Auto, CallingConvention = CallingConvention.StdCall)]
        private static extern int MazConnect_s(
            ref ushort FlibHndl,
            [MarshalAs(UnmanagedType.LPStr)] string ipaddress,
            ushort port,
            ushort timeout,
            [MarshalAs(UnmanagedType.LPStr)] string vendorCode,
            [MarshalAs(UnmanagedType.LPStr)] string appName,
            [MarshalAs(UnmanagedType.LPStr)] string userPassword);

        /// <summary>
        /// Connect with only a vendor code added.
        /// </summary>
        [DllImport("PelvavelApi.dll", EntryPoint = "Connect_sp", SetLastError = true, CharSet = CharSet.Auto, CallingConvention = CallingConvention.StdCall)]
        private static extern int MazConnect_sp(
            ref ushort FlibHndl,
            [MarshalAs(UnmanagedType.LPStr)] string ipaddress,
            ushort port,
            ushort timeout,
            [MarshalAs(UnmanagedType.LPStr)] string vendorCode);

        [DllImport("PelvavelApi.dll", EntryPoint = "Disconnect", SetLastError = true, CharSet = CharSet.Auto, CallingConvention = CallingConvention.StdCall)]
        private static extern int MazDisconnect(ushort FlibHndl);

        [DllImport("PelvavelApi.dll", SetLastError = true, CharSet = CharSet.Auto, CallingConvention = CallingConvention.StdCall)]
        private static extern int Get_Tool_Offset_Memory_Type(ushort FlibHndl, ref short type);

        [DllImport("PelvavelApi.dll", SetLastError = true, CharSet = CharSet.Auto, CallingConvention = CallingConvention.StdCall)]
        private static extern int Get_Current_Tool(ushort FlibHndl, ref int toolno);

        /// <summary>
        /// Each of the four buffers holds one entry per tool slot. GetToolList passes 32-entry
        /// arrays and reads entry i of every buffer as one tool.
        /// </summary>
        [DllImport("PelvavelApi.dll", SetLastError = true, CharSet = CharSet.Auto, CallingConvention = CallingConvention.StdCall)]
        private static extern int Get_Tool_List(
            ushort FlibHndl,
            short head,
            int unit,
            int offsetNumber,
            [In, Out, MarshalAs(UnmanagedType.LPArray)] byte[] name,
            [In, Out, MarshalAs(UnmanagedType.LPArray)] byte[] part,
            [In, Out, MarshalAs(UnmanagedType.LPArray, ArraySubType=UnmanagedType.U4)] uint[] nominal,
            [In, Out, MarshalAs(UnmanagedType.LPArray)] byte[] suffix);

        [DllImport("PelvavelApi.dll", SetLastError = true, CharSet = CharSet.Auto, CallingConvention = CallingConvention.StdCall)]
        private static extern int Get_Tool_Offset(ushort FlibHndl, short head, int unit, int memtype, int offsetNumber,
                                                    ref double geoLength, ref double wearLength, ref double geoRadius, ref double wearRadius);

        [DllImport("PelvavelApi.dll", SetLastError = true, CharSet = CharSet.Auto, CallingConvention = CallingConvention.StdCall)]
        private static extern int Get_Tool_Offset_XYZR(ushort FlibHndl, short head, int unit, int memtype, int offsetNumber,
                                                            ref double geoX, ref double wearX, ref double geoY, ref double wearY,
                                                            ref double geoZ, ref double wearZ, ref double geoR, ref double wearR);

        [DllImport("PelvavelApi.dll", SetLastError = true, CharSet = CharSet.Auto, CallingConvention = CallingConvention.StdCall)]
        private static extern int Set_Tool_Offset(ushort FlibHndl, short head, int unit, int memtype,
            int offsetNumber, int toolOffsetType, int value);

        [DllImport("PelvavelApi.dll", SetLastError = true, CharSet = CharSet.Auto, CallingConvention = CallingConvention.StdCall)]
        private static extern int Get_Tool_Data(ushort FlibHndl, short head, int unit, int offsetNumber, int toolEntryNumber,
                                                   ref double lengthA, ref double lengthB, ref double diam, ref double wearX, ref double wearY, ref double wearZ, ref double toolsetX, ref double toolsetZ);

        [DllImport("PelvavelApi.dll", SetLastError = true, CharSet = CharSet.Auto, CallingConvention = CallingConvention.StdCall)]
        private static extern int Set_Tool_Data(ushort FlibHndl, short head, int unit, int offsetNumber, int toolEntryNumber,
                                                int toolOffsetType, int value, short timeout, short connectTimeout);

        /// <summary>
        /// Unlike the other queries, this one takes no handle.
        /// </summary>
        [DllImport("PelvavelApi.dll", SetLastError = true, CharSet = CharSet.Auto, CallingConvention = CallingConvention.StdCall)]
        private static extern int Get_Total_Number_Of_Axes(ref int noaxes);

        [DllImport("PelvavelApi.dll", SetLastError = true, CharSet = CharSet.Auto, CallingConvention = CallingConvention.StdCall)]
        private static extern int Get_Nc_Axes(ushort FlibHndl, ref int noaxes);

        [DllImport("PelvavelApi.dll", SetLastError = true, CharSet = CharSet.Auto, CallingConvention = CallingConvention.StdCall)]
        private static extern int Get_Controller_Type(ushort FlibHndl, ref byte type);

        [DllImport("PelvavelApi.dll", SetLastError = true, CharSet = CharSet.Auto, CallingConvention = CallingConvention.StdCall)]
        private static extern int Get_Machine_Type(ushort FlibHndl, ref byte ttpcMacType, ref byte gcodeType, ref byte tableType, StringBuilder headaxisname);

        /// <summary>
        /// Ansi marshaling fills the StringBuilder with single-byte text. Callers give it a
        /// capacity of MAX_LENGTH_AXIS_NAME.
        /// </summary>
        [DllImport("PelvavelApi.dll", SetLastError = true, CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        private static extern int Get_Axis_Name(ushort FlibHndl, int iaxis, [MarshalAs(UnmanagedType.LPStr)] StringBuilder name);

        [DllImport("PelvavelApi.dll", SetLastError = true, CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        private static extern int Get_Distance_To_Go(ushort FlibHndl, int unit, int axesSize, [MarshalAs(UnmanagedType.LPArray, ArraySubType = UnmanagedType.I2, SizeConst = 5)]short[] axesMap, [MarshalAs(UnmanagedType.LPArray, ArraySubType = UnmanagedType.R8, SizeConst = 5)]double[] counters);

        [DllImport("PelvavelApi.dll", SetLastError = true, CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        private static extern int Get_Positions(ushort FlibHndl, int unit, int axesSize,
            [MarshalAs(UnmanagedType.LPArray, ArraySubType = UnmanagedType.I2, SizeConst = 5)]short[] axesMap,
            [MarshalAs(UnmanagedType.LPArray, ArraySubType = UnmanagedType.R8, SizeConst = 5)]double[] curPos,
            [MarshalAs(UnmanagedType.LPArray, ArraySubType = UnmanagedType.R8, SizeConst = 5)]double[] macPos,
            [MarshalAs(UnmanagedType.LPArray, ArraySubType = UnmanagedType.R8, SizeConst = 5)]double[] buffer,
            [MarshalAs(UnmanagedType.LPArray, ArraySubType = UnmanagedType.R8, SizeConst = 5)]double[] remain);

        [DllImport("PelvavelApi.dll", SetLastError = true, CharSet = CharSet.Auto, CallingConvention = CallingConvention.StdCall)]
        private static extern int Get_Machine_Unit(ushort FlibHndl, ref short unit);

        /// <summary>
        /// Single-value read. ReadMacroVariableDbl passes the same address as both top and end.
        /// </summary>
        [DllImport("PelvavelApi.dll", SetLastError = true, CharSet = CharSet.Auto, CallingConvention = CallingConvention.StdCall)]
        private static extern int Get_Macro_Variable(ushort FlibHndl, short head, short cmnVarTop, short cmnVarEnd,
            ref double mcrData);

        /// <summary>
        /// This overload shares its C# name with the single-value read, but EntryPoint binds it to
        /// the Get_Macro_Variables export. The compiler picks the export from the argument types,
        /// so a double[] argument reaches this one.
        /// </summary>
        [DllImport("PelvavelApi.dll", EntryPoint = "Get_Macro_Variables", SetLastError = true, CharSet = CharSet.Auto, CallingConvention = CallingConvention.StdCall)]
        private static extern int Get_Macro_Variable(ushort FlibHndl, short head, short cmnVarTop, short cmnVarEnd,
            [Out, MarshalAs(UnmanagedType.LPArray, SizeConst = 10)] double[] mcrData);

        /// <summary>
        /// Writes one address. The two overloads below share the name but are bound by EntryPoint
        /// to exports that write one value across a range and an array across a range.
        /// </summary>
        [DllImport("PelvavelApi.dll", SetLastError = true, CharSet = CharSet.Auto, CallingConvention = CallingConvention.StdCall)]
        private static extern int Set_Macro_Variable(ushort FlibHndl, short head, short addr, double mcrData);

        [DllImport("PelvavelApi.dll", EntryPoint = "Set_Constant_Macro_Variables", SetLastError = true, CharSet = CharSet.Auto, CallingConvention = CallingConvention.StdCall)]
        private static extern int Set_Macro_Variable(ushort FlibHndl, short head, short cmnVarTop, short cmnVarEnd,
            double mcrData);

        [DllImport("PelvavelApi.dll", EntryPoint = "Set_Macro_Variables", SetLastError = true, CharSet = CharSet.Auto, CallingConvention = CallingConvention.StdCall)]
        private static extern int Set_Macro_Variable(ushort FlibHndl, short head, short cmnVarTop, short cmnVarEnd,
            double[] mcrData);

        [DllImport("PelvavelApi.dll", SetLastError = true, CharSet = CharSet.Auto, CallingConvention = CallingConvention.StdCall)]
        private static extern int Get_Num_Work_Offsets(ushort FlibHndl, ref short offsets);

        [DllImport("PelvavelApi.dll", SetLastError = true, CharSet = CharSet.Auto, CallingConvention = CallingConvention.StdCall)]
        private static extern int Get_Active_Work_Offset(ushort FlibHndl, int head, ref bool IsExtended, ref short offset);

        [DllImport("PelvavelApi.dll", SetLastError = true, CharSet = CharSet.Auto, CallingConvention = CallingConvention.StdCall)]
        private static extern int Get_Work_Offset(ushort FlibHndl, int unit, int axesSize,
            [MarshalAs(UnmanagedType.LPArray, SizeConst = 5)] short[] axesMap,
            int wkoType, short offset, //wkoType: 1:Base 2:Extended 3:Absolute
            [In, Out, MarshalAs(UnmanagedType.LPArray, SizeConst=5)]double[] workvals);

        /// <summary>
        /// Values arrive as integers already scaled by to_Pelvavel_Value, unlike Get_Work_Offset,
        /// which returns doubles.
        /// </summary>
        [DllImport("PelvavelApi.dll", SetLastError = true, CharSet = CharSet.Auto, CallingConvention = CallingConvention.StdCall)]
        private static extern int Set_Work_Offset(ushort FlibHndl, int unit, int axesSize,
                                                    [MarshalAs(UnmanagedType.LPArray, SizeConst = 5)] short[] axesMap,
                                                    bool IsExtended, short offset,
                                                    [MarshalAs(UnmanagedType.LPArray, SizeConst = 5)] int[] workvals);

        /// <summary>
        /// The file name comes before the directory here. UploadProgram takes path first and swaps
        /// the two when it calls this.
        /// </summary>
        [DllImport("PelvavelApi.dll", SetLastError = true, CharSet = CharSet.Auto, CallingConvention = CallingConvention.StdCall)]
        private static extern int Upload_Program(
            ushort FlibHndl,
            [MarshalAs(UnmanagedType.LPStr)] string filename,
            [MarshalAs(UnmanagedType.LPStr)] string dir,
            short overwrite);

        [DllImport("PelvavelApi.dll", SetLastError = true, CharSet = CharSet.Auto, CallingConvention = CallingConvention.StdCall)]
        private static extern int Get_Running_Status(ushort FlibHndl, ushort head, ref short num);

        [DllImport("PelvavelApi.dll", SetLastError = true, CharSet = CharSet.Auto, CallingConvention = CallingConvention.StdCall)]
        private static extern int Get_Current_Program(ushort FlibHndl, ushort head, ref int progno);

        /// <summary>
        /// Registered with head 0 after each successful connect. Disconnect removes the
        /// registration before the handle is closed.
        /// </summary>
        [DllImport("PelvavelApi.dll", SetLastError = true, CharSet = CharSet.Auto, CallingConvention = CallingConvention.StdCall)]
        private static extern int Register_Cache_Functions(ushort FlibHndl, ushort head, ushort varBase, ushort settingsBase);

        [DllImport("PelvavelApi.dll", SetLastError = true, CharSet = CharSet.Auto, CallingConvention = CallingConvention.StdCall)]
        private static extern int Unregister_Cache_Functions(ushort FlibHndl);

        [DllImport("PelvavelApi.dll", SetLastError = true, CharSet = CharSet.Auto, CallingConvention = CallingConvention.StdCall)]
        private static extern int Get_Kinematic_Center(ushort FlibHndl, int unit,
            [MarshalAs(UnmanagedType.LPArray, SizeConst = 3)] double[] center,
            [MarshalAs(UnmanagedType.LPArray, SizeConst = 3)] double[] offsets);

        [DllImport("PelvavelApi.dll", SetLastError = true, CharSet = CharSet.Auto, CallingConvention = CallingConvention.StdCall)]
        private static extern int Get_Pivot_Length(ushort FlibHndl, int unit, ref double pivotLength);

        [DllImport("PelvavelApi.dll", SetLastError = true, CharSet = CharSet.Auto, CallingConvention = CallingConvention.StdCall)]
        private static extern int Get_Alarm_Status(ushort FlibHndl, ref bool alarms);

        [DllImport("PelvavelApi.dll", SetLastError = true, CharSet = CharSet.Auto, CallingConvention = CallingConvention.StdCall)]
        private static extern int Get_MacSerialNumber(ushort FlibHndl, ref long num);

        [DllImport("PelvavelApi.dll", SetLastError = true, CharSet = CharSet.Auto, CallingConvention = CallingConvention.StdCall)]
        private static extern int Get_Running_Mode(ushort FlibHndl, ushort head, ref short num);

        [DllImport("PelvavelApi.dll", SetLastError = true, CharSet = CharSet.Auto, CallingConvention = CallingConvention.StdCall)]
        private static extern int Get_Running_Program(ushort FlibHndl, ushort head, ref long num);

        [DllImport("PelvavelApi.dll", SetLastError = true, CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        private static extern int Get_All_Axes(ushort FlibHndl, [In, Out, MarshalAs(UnmanagedType.LPArray)]byte[] status,
            [In, Out, MarshalAs(UnmanagedType.LPArray)] byte[] axisname);

        [DllImport("PelvavelApi.dll", SetLastError = true, CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        private static extern int Get_Rot_Axis_Comp(ushort FlibHndl, int unit, ref int rotAxisNo1st, [MarshalAs(UnmanagedType.LPArray, ArraySubType = UnmanagedType.R8, SizeConst = 3)]double[] offset1st,
            ref int rotAxisNo2nd, [MarshalAs(UnmanagedType.LPArray, ArraySubType = UnmanagedType.R8, SizeConst = 3)]double[] offset2nd,
            [MarshalAs(UnmanagedType.LPArray, ArraySubType = UnmanagedType.R8, SizeConst = 3)]double[] offsetComp1st,
            [MarshalAs(UnmanagedType.LPArray, ArraySubType = UnmanagedType.R8, SizeConst = 3)]double[] offsetComp2nd,
            ref double offsetCompHeightTtpc, ref double runoutB, ref double distanceB, ref double offsetRunoutB, ref double offsetDistanceB,
            [MarshalAs(UnmanagedType.LPArray, ArraySubType = UnmanagedType.R8, SizeConst = 3)]double[] rotTableCenter,
            [MarshalAs(UnmanagedType.LPArray, ArraySubType = UnmanagedType.R8, SizeConst = 3)]double[] upSurfTiltTable,
            [MarshalAs(UnmanagedType.LPArray, ArraySubType = UnmanagedType.R8, SizeConst = 3)]double[] rotTiltTable,
            [MarshalAs(UnmanagedType.LPArray, ArraySubType = UnmanagedType.R8, SizeConst = 3)]double[] rotTable2nd);

        /// <summary>
        /// Used by GetAxisLimits and CheckCAxisOnMillingSpindle; the parameter value comes back in
        /// byteData.
        /// </summary>
        [DllImport("PelvavelApi.dll", SetLastError = true, CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        private static extern int Get_Ranged_Param(ushort FlibHndl, int id, short type, short address, short bitnum, 
            ref short dtype, ref short input, ref long byteData);

        [DllImport("PelvavelApi.dll", SetLastError = true, CharSet = CharSet.Auto, CallingConvention = CallingConvention.StdCall)]
        private static extern int Get_Version(ushort FlibHndl, ref short majorver, ref short minorver, ref short releasever, ref short buildver);

        [DllImport("PelvavelApi.dll", SetLastError = true, CharSet = CharSet.Auto, CallingConvention = CallingConvention.StdCall)]
        private static extern int Get_Tool_Data_Num(ushort FlibHndl, short head, ref long num);
        #endregion

        /// <summary>
        /// Stores the bases for Register_Cache_Functions and leaves the handle at 0 and the unit at
        /// -1. A connect and then GetUnit must follow before scaled values and the axis model
        /// reflect the machine.
        /// </summary>
        public NTIF(ushort varBase, ushort settingsBase)
        {
            hPelvavelApi = 0;
            m_varBase = varBase;
            m_settingsBase = settingsBase;
            m_unit = -1;
        }

        /// <summary>
        /// The finalizer only logs the handle; it does not call Disconnect, so the connection has
        /// to be closed through Disconnect.
        /// </summary>
        ~NTIF()
        {
            Bugout.WriteFile(
                DebugLevels.CtrlrInterfaceLevel1, "NTIF destructor Handle: " + hPelvavelApi.ToString(), false);
        }

        /// <summary>
        /// Paced as a read against _lastRead. The count comes back as a long and is cast to short,
        /// so a value above 32767 wraps: 40000 becomes -25536. The value is returned even when the
        /// call fails, and in that case it is 0 unless the native side wrote to it.
        /// </summary>
        public short GetToolEntryCount()
        {
            this.CallPelvavelAPIInterval(ref _lockReadObj, ref _lastRead, eIntervalType.Read);
            long numberOfEntry = 0;
            int retVal = Get_Tool_Data_Num(this.hPelvavelApi, 0, ref numberOfEntry);
            this.m_apiError.ExaminekMazReturn(retVal, "Get_Tool_Data_Num");
            Bugout.WriteFile(DebugLevels.CtrlrInterfaceLevel1, "NTIF Get_Tool_Data_Num: " + numberOfEntry + ", retVal: " + retVal, false);
            return (short)numberOfEntry;
        }

        /// <summary>
        /// Adds the handler to m_apiError by reference.
        /// </summary>
        public void SetErrorReportHandler(ref EventHandler errReportHandle)
        {
            m_apiError.AddReportErrorHandle(ref errReportHandle);
        }

        #region Agent Call_in and Interval Control
        /// <summary>
        /// Setting this moves all three pacing timestamps at once, so the next read, write and
        /// ReadWrite call each wait until their interval has passed from the given time. A time
        /// further in the past than the interval lets the next calls run at once.
        /// </summary>
        public DateTime LastAPICallin
        {
            get { return this._lastAPICallin; }
            set
            {
                this._lastAPICallin = value;
                this._lastRead = value;
                this._lastWrite = value;
            }
        }

        /// <summary>
        /// Blocks the caller until the interval in milliseconds has passed since lastTime, then
        /// stamps lastTime. lastTime is passed by ref so that the caller's field is updated. For
        /// example, with a 10 ms interval and a last call 4 ms ago, the caller sleeps 6 ms. A
        /// fraction is truncated, so 5.7 ms left gives a 5 ms sleep.
        /// </summary>
        private void CallPelvavelAPIInterval(ref object lockObj, ref DateTime lastTime, eIntervalType etype)
        {
            // This 10 ms default is used when settings did not load, and also for any kind the
            // switch does not match.
            int interval = 10;

            if (_LoadNTIFSetting)
            {
                switch (etype)
                {
                    case eIntervalType.Read:
                        {
                            interval = NTIFSettings.GetInterval;
                            break;
                        }
                    case eIntervalType.Write:
                        {
                            interval = NTIFSettings.SetInterval;
                            break;
                        }
                    case eIntervalType.ReadWrite:
                        {
                            interval = NTIFSettings.GetSetInterval;
                            break;
                        }
                    default:
                        break;
                }
            }

            // The check, the sleep and the stamp all run under one lock, so two threads of the
            // same kind cannot both see an old timestamp and call the controller together.
            lock (lockObj)
            {
                int minLimit = interval;
                DateTime end = DateTime.Now;
                // The total elapsed time is read, so an elapsed 1.003 s gives 1003 and needs no wait.
                double diffMilli = end.Subtract(lastTime).TotalMilliseconds;
                if (diffMilli < minLimit)
                {
                    // The lock is held while sleeping, so other callers of the same kind wait
                    // for their own turn after this pause.
                    Thread.Sleep((int)(minLimit - diffMilli));
                }
                //update the time
                lastTime = end = DateTime.Now;
                // Every kind stamps this, so it always holds the latest paced call of any kind.
                this._lastAPICallin = end;
                // A ReadWrite call also stamps the read and write timestamps, so a read or write
                // right after it waits a full interval. Read and write calls do not stamp each
                // other.
                if (etype == eIntervalType.ReadWrite)
                {
                    this._lastRead = DateTime.Now;
                    this._lastWrite = DateTime.Now;
                }
            }
        }
        #endregion

        #region INCU
        /// <summary>
        /// No pacing and no handle. The result is true when the code is 0.
        /// </summary>
        public bool GetTotalNumberOfAxes(ref int totalAxes)
        {
            int retVal = Get_Total_Number_Of_Axes(ref totalAxes);
            m_apiError.ExaminekMazReturn(retVal, "Get_Total_Number_Of_Axes");
            return (retVal == 0) ? true : false;
        }

        /// <summary>
        /// Counts the entries that GetAllAxes marked valid in the cached list, without calling the
        /// controller. For example, 5 valid slots out of 16 give 5. Before GetMachineInfo has built
        /// the model, this returns false with 0.
        /// </summary>
        public bool GetNcAxes(ref int NcAxes)
        {
            NcAxes = 0;
            if (m_RotaryAxes != null && m_RotaryAxes.MazAxisList != null)
            {
                foreach (Maz_Axis aAxis in m_RotaryAxes.MazAxisList)
                {
                    if (aAxis.IsMazValid == true)
                        NcAxes++;
                }
                return true;
            }
            return false;
        }

        /// <summary>
        /// The name is copied from the buffer whatever the return code is.
        /// </summary>
        public bool GetAxisName(int iAxis, ref string name)
        {
            StringBuilder sAxisName = new StringBuilder(MAX_LENGTH_AXIS_NAME);
            int retVal = Get_Axis_Name(hPelvavelApi, iAxis, sAxisName);
            m_apiError.ExaminekMazReturn(retVal, "Get_Axis_Name");
            name = sAxisName.ToString();
            return (retVal == 1) ? true : false;
        }

        /// <summary>
        /// Gives the connect timeout used unless test settings replace it. Every path through it
        /// yields 2.
        /// </summary>
        private ushort GetDefaultMachineTimeout()
        {
            ushort timeout = 2; // default timeout
            MachineDef mc = MachineAPI.MachineDef;
            if (mc != null)
            {
                if (mc.CtrlrType == tagControllerType.pelvavelSmoothMachiningCenter || mc.CtrlrType == tagControllerType.pelvavelSmoothMachiningCenterVTC || mc.CtrlrType == tagControllerType.pelvavelSmoothMultiTasking)
                {
                    timeout = 2;
                }
            }

            return timeout;
        }

        /// <summary>
        /// Takes the default timeout, lets enabled test settings replace it, then connects into
        /// hPelvavelApi. Only a successful connect goes on to register the cache functions.
        /// </summary>
        public bool Connect(string ipaddr, int port)
        {
            ushort timeout = GetDefaultMachineTimeout();

            // Settings are re-read on each connect only when SettingEnabled is set. If reading
            // fails, the default timeout and the current retry count stay in force.
            if (NTIFSettings.SettingEnabled == true)
            {
                bool retVal = NTIFSettings.ReadSettings();
                if (retVal == true)
                {
                    timeout = (ushort)(NTIFSettings.ConnectTimeout);
                    this.API_Retry_Times = NTIFSettings.APIRetryTimes;
                }
                Bugout.WriteFile(DebugLevels.CtrlrInterfaceLevel1, "[NTIF]TestSetting is enabled for Connect, Timeout={0}, api retry = {1}", timeout, this.API_Retry_Times);
            }

            // The port is cast to ushort, so a value above 65535 wraps; 65536 becomes 0.
            int retVal1 = MazConnect(ref this.hPelvavelApi, ipaddr, (ushort)port, timeout);
            m_apiError.ExaminekMazReturn(retVal1, "MazConnect");
            bool result = (retVal1 == 0) ? true : false;
            Bugout.WriteFile(DebugLevels.CtrlrInterfaceLevel1,
                string.Format("MazConnect Handle: {0}, Address: {1}:{2}, timeout: {3}", this.hPelvavelApi, ipaddr, port, timeout), false);
            // The registration uses head 0 and the constructor's bases. Its return code does not
            // change the result.
            if (result)
            {
                int retVal2 = Register_Cache_Functions(this.hPelvavelApi, 0, m_varBase, m_settingsBase);
            }
            return result;
        }

        /// <summary>
        /// Routes to the handle overload with the field itself, so the new handle lands in
        /// hPelvavelApi.
        /// </summary>
        public bool Connect_s(string ipaddr, int port, string vendorCode, string appName, string userPwd)
        {
            return Connect_s(ref hPelvavelApi, ipaddr, port, vendorCode, appName, userPwd);
        }

        /// <summary>
        /// This overload writes to the caller's handle variable, which allows a connection that
        /// does not replace hPelvavelApi. The cache functions are still registered with this
        /// instance's bases.
        /// </summary>
        public bool Connect_s(ref ushort handle, string ipaddr, int port, string vendorCode, string appName, string userPwd)
        {
            ushort timeout = GetDefaultMachineTimeout();

            if (NTIFSettings.SettingEnabled == true)
            {
                bool retVal = NTIFSettings.ReadSettings();
                if (retVal == true)
                {
                    timeout = (ushort)(NTIFSettings.ConnectTimeout);
                    this.API_Retry_Times = NTIFSettings.APIRetryTimes;
                }
                Bugout.WriteFile(DebugLevels.CtrlrInterfaceLevel1, "[NTIF]TestSetting is enabled for Connect_s, Timeout={0}, api retry={1}", timeout, this.API_Retry_Times);
            }

            int retVal1 = MazConnect_s(ref handle, ipaddr, (ushort)port, timeout, vendorCode, appName, userPwd);
            m_apiError.ExaminekMazReturn(retVal1, "MazConnect_s");
            bool result = (retVal1 == 0) ? true : false;
            // The password is logged as asterisks, while the vendor code and application name are
            // logged as given.
            Bugout.WriteFile(DebugLevels.CtrlrInterfaceLevel1,
                string.Format("MazConnect_s Handle:{0}, Address:{1}:{2}, VendorCode: {3}, APPNAME: {4}, PWD: {5}, timeout: {6}", handle, ipaddr, port, vendorCode, appName, "******", timeout), false);
            if (result)
            {
                int retVal2 = Register_Cache_Functions(handle, 0, m_varBase, m_settingsBase);
            }
            return result;
        }

        /// <summary>
        /// Routes to the handle overload with the field, so hPelvavelApi receives the new handle.
        /// </summary>
        public bool Connect_sp(string ipaddr, int port, string vendorCode)
        {
            return Connect_sp(ref hPelvavelApi, ipaddr, port, vendorCode);
        }

        /// <summary>
        /// Same flow as Connect_s with only a vendor code. The handle goes to the caller's variable
        /// and the cache functions are registered on success.
        /// </summary>
        public bool Connect_sp(ref ushort handle, string ipaddr, int port, string vendorCode)
        {
            ushort timeout = GetDefaultMachineTimeout();

            if (NTIFSettings.SettingEnabled == true)
            {
                bool retVal = NTIFSettings.ReadSettings();
                if (retVal == true)
                {
                    timeout = (ushort)(NTIFSettings.ConnectTimeout);
                    this.API_Retry_Times = NTIFSettings.APIRetryTimes;
                }
                Bugout.WriteFile(DebugLevels.CtrlrInterfaceLevel1, "[NTIF]TestSetting is enabled for Connect_sp, Timeout={0}, api retry={1}", timeout, this.API_Retry_Times);
            }

            int retVal1 = MazConnect_sp(ref handle, ipaddr, (ushort)port, timeout, vendorCode);
            m_apiError.ExaminekMazReturn(retVal1, "MazConnect_sp");
            bool result = (retVal1 == 0) ? true : false;
            Bugout.WriteFile(DebugLevels.CtrlrInterfaceLevel1,
                string.Format("MazConnect_sp Handle: {0}, Address: {1}:{2}, VendorCode: {3}, timeout: {4}", handle, ipaddr, port, vendorCode, timeout), false);
            if (result)
            {
                int retVal2 = Register_Cache_Functions(handle, 0, m_varBase, m_settingsBase);
            }
            return result;
        }

        public bool Disconnect()
        {
            return Disconnect(this.hPelvavelApi);
        }

        /// <summary>
        /// The cache functions are unregistered first, while the handle is still open, and their
        /// return code is not checked. The result comes from MazDisconnect alone, and the handle
        /// field keeps its old value afterwards.
        /// </summary>
        public bool Disconnect(ushort handle)
        {
            // Unregister current instance of the cache functions as we are done with it
            Unregister_Cache_Functions(handle);
            int retVal = MazDisconnect(handle);
            bool result = (retVal == 0) ? true : false;
            return result;
        }

        /// <summary>
        /// Maps type codes 0, 1 and 2 to specific names. Any other code, including the 255 left
        /// when the call does not write, becomes "pelvavel". The name is set even when the call
        /// fails.
        /// </summary>
        public bool GetControllerType(ref string ctrlr)
        {
            byte type = 255;
            int retVal = Get_Controller_Type(this.hPelvavelApi, ref type);
            m_apiError.ExaminekMazReturn(retVal, "Get_Controller_Type");
            if (type == 0)
                ctrlr = "pelvavelMATRIX";
            else if (type == 1)
                ctrlr = "pelvavelSMART";
            else if (type == 2)
                ctrlr = "pelvavelSmooth";
            else
                ctrlr = "pelvavel";
            return (retVal == 0) ? true : false;

        }

        /// <summary>
        /// get the machine type from the machine
        /// </summary>
        public bool GetMachineType(ref string mt)
        {
            // Reads only the type cached by GetMachineInfo. Mixture gives "T", and TableTilt and
            // Basic give "M". For ToolTilt and any other value, mt keeps what the caller passed
            // in, and the method still returns true.
            if (m_RotaryAxisType == Maz_ttpcMacType.Mixture)
                mt = "T";
            else if (m_RotaryAxisType == Maz_ttpcMacType.TableTilt)
                mt = "M";
            else if (m_RotaryAxisType == Maz_ttpcMacType.Basic)
                mt = "M";

            return true;
        }

        /// <summary>
        /// Reads the machine type, builds the matching model class, fills it through the
        /// PopulateAxesParameters overload for that class, then loads the 16 axis slots into it.
        /// The model is stored in m_RotaryAxes before GetAllAxes runs, because GetAllAxes appends
        /// to that stored object.
        /// </summary>
        public bool GetMachineInfo()
        {
            Bugout.WriteFile(DebugLevels.CtrlrInterfaceLevel1, "Pelvavel-GetMachineInfo", false);
            byte ttpcMacType = 255;
            byte gCodeType = 255;
            byte tableType = 255;
            StringBuilder headAxisName = new StringBuilder(MAX_LENGTH_AXIS_NAME);

            int retVal = Get_Machine_Type(hPelvavelApi, ref ttpcMacType, ref gCodeType, ref tableType, headAxisName);
            m_apiError.ExaminekMazReturn(retVal, "Get_Machine_Type");
            // On failure the previous type and model are left as they were.
            if (retVal != 0)
                return false;
            Bugout.WriteFile(DebugLevels.CtrlrInterfaceLevel1,
                "Pelvavel-Get_Machine_Type return {0}, ttpcMacType={1}, gcodeType={2}, tableType={3}, headAxisName={4}", retVal, ttpcMacType.ToString(), gCodeType.ToString(), tableType.ToString(), headAxisName.ToString());
            // Enum.Parse accepts a numeric string even when the number has no named member and
            // returns that raw value. An unknown type code therefore reaches the default case
            // below instead of throwing.
            m_RotaryAxisType = (Maz_ttpcMacType)Enum.Parse(typeof(Maz_ttpcMacType), ttpcMacType.ToString());
            Maz_gCodeType gCodeType1 = (Maz_gCodeType)Enum.Parse(typeof(Maz_gCodeType), gCodeType.ToString());
            Maz_tableType tableType1 = (Maz_tableType)Enum.Parse(typeof(Maz_tableType), tableType.ToString());
            Bugout.WriteFile(DebugLevels.CtrlrInterfaceLevel1, "Pelvavel-PopulateAxesParameters", false);
            // Each case builds its model, fills it and then stores it. The default case also takes
            // unknown codes and logs the value it found.
            switch (m_RotaryAxisType)
            {
                case Maz_ttpcMacType.Mixture:
                    MazMixed millTurnObj = new MazMixed(gCodeType1, tableType1, headAxisName.ToString());
                    retVal = PopulateAxesParameters(ref millTurnObj);
                    Bugout.WriteFile(DebugLevels.CtrlrInterfaceLevel1, "Pelvavel-PopulateAxesParameters is {0}", retVal);
                    m_RotaryAxes = millTurnObj;
                    break;

                case Maz_ttpcMacType.ToolTilt:
                    MazToolTilt toolObj = new MazToolTilt(gCodeType1, tableType1);
                    retVal = PopulateAxesParameters(ref toolObj);
                    m_RotaryAxes = toolObj;
                    break;

                case Maz_ttpcMacType.TableTilt:
                    MazTableTilt tableObj = new MazTableTilt(gCodeType1, tableType1);
                    retVal = PopulateAxesParameters(ref tableObj);
                    m_RotaryAxes = tableObj;
                    break;

                case Maz_ttpcMacType.Basic:
                default:
                    MazRotaryAxisBase vrxObj = new MazRotaryAxisBase(gCodeType1, tableType1);
                    retVal = PopulateAxesParameters(ref vrxObj);
                    m_RotaryAxes = vrxObj;
                    Bugout.WriteFile(
                       DebugLevels.CtrlrInterfaceLevel1, "[Pelvavel-GetMachineInfo] unknown MacType is found. Known type value is (0,1,2,3,6) however, m_RotaryAxisType={0}", m_RotaryAxisType.ToString());
                    break;
            }

            // If filling failed, m_RotaryAxes has already been replaced, but its axis list has not
            // been loaded.
            if (retVal != 0)
                return false;
            Bugout.WriteFile(DebugLevels.CtrlrInterfaceLevel1, "Pelvavel-GetAllAxes", false);
            // Passes the field by ref, so the stored model's list receives the axes.
            retVal = GetAllAxes(ref m_RotaryAxes);
            return (retVal == 0) ? true : false;
        }

        /// <summary>
        /// Reads status and names for 16 slots in one call and appends one Maz_Axis per slot to
        /// axesObj.MazAxisList. The call's code is returned for the caller to check.
        /// </summary>
        public int GetAllAxes(ref MazRotaryAxisBase axesObj)
        {
            byte[] axesStatus = new byte[MAZ_AXISMAX];
            byte[] axesName = new byte[MAZ_AXISMAX * MAX_LENGTH_AXIS_NAME];
            int retVal = Get_All_Axes(hPelvavelApi, axesStatus, axesName);
            this.m_apiError.ExaminekMazReturn(retVal, "Get_All_Axes");
            Bugout.WriteFile(DebugLevels.CtrlrInterfaceLevel1, "[Pelvavel] GetAllAxes - API returns {0}", retVal);
            // The loop covers all 16 slots even when the call failed, so the list gains 16 entries
            // on each call. Calling this twice on the same object leaves 32 entries.
            for (int i = 0; i < MAZ_AXISMAX; i++)
            {
                Maz_Axis aAxis = new Maz_Axis();
                // Bit 0 of the status byte marks the slot valid, and bit 1 marks it rotary;
                // otherwise it is linear. For example, 0x03 is a valid rotary axis, 0x01 is a
                // valid linear axis and 0x02 is an invalid rotary axis.
                aAxis.IsMazValid = ((axesStatus[i] & 0x01) > 0) ? true : false;
                aAxis.MazAxisType = ((axesStatus[i] & 0x02) > 0) ? Maz_AxisType.Rotary : Maz_AxisType.Linear;
                // Axis numbers are one-based, so slot 0 is axis 1; GetControlledAxes compares them
                // with the rotary indexes.
                aAxis.MazAxisNo = i + 1;
                byte[] name = new byte[MAX_LENGTH_AXIS_NAME];
                // Slot i occupies bytes i×4 through i×4+3 of the shared buffer, so slot 2 is read
                // from bytes 8 to 11.
                Buffer.BlockCopy(axesName, (i * MAX_LENGTH_AXIS_NAME), name, 0, MAX_LENGTH_AXIS_NAME);
                aAxis.MazAxisName = ConvertToString(name);
                // Starts at zero. GetControlledAxes may replace it with a copy of a table center.
                aAxis.CenterOffset = new double[3];
                axesObj.MazAxisList.Add(aAxis);
                Bugout.WriteFile(DebugLevels.CtrlrInterfaceLevel1, "Pelvavel-GetAllAxes 1-based Axis No. = {0}, AxisName={1}, IsMazValid = {2}", aAxis.MazAxisNo, aAxis.MazAxisName, aAxis.IsMazValid.ToString());
            }

            return retVal;
        }

        /// <summary>
        /// Builds the name one byte at a time and keeps only ASCII letters and digits. Null
        /// padding, spaces and punctuation are dropped, so 'C','-','2',0 gives "C2" and a slot of
        /// only padding gives an empty string. Bytes above 127 decode as '?' under ASCII encoding
        /// and are dropped as well.
        /// </summary>
        private string ConvertToString(byte[] name)
        {
            string result = string.Empty;
            Regex re = new Regex(@"[^a-zA-Z0-9]");
            for (int i = 0; i < name.Length; i++)
            {
                string unicodeString = Encoding.ASCII.GetString(name, i, 1);
                if (!re.IsMatch(unicodeString))
                {
                    result += unicodeString;
                }
            }

            return result;
        }

        /// <summary>
        /// One Get_Rot_Axis_Comp call in the current unit fills many outputs, and only some are
        /// stored: the height (index 2) of the first rotary offset, the XY of the second rotary
        /// offset, the B values, the pivot compensation and two table centers. Values are stored
        /// even when the call fails, and the code is returned for GetMachineInfo to check. m_unit
        /// has to be read first, and GetUnit does that before it calls GetMachineInfo.
        /// </summary>
        public int PopulateAxesParameters(ref MazMixed millturnObj)
        {
            int rotAxisNo1st = 0, rotAxisNo2nd = 0;
            double offsetCompBToffset = 0;
            double runoutB = 0, distanceB = 0, offsetRunoutB = 0, offsetDistanceB = 0;
            double[] offset1st_H = new double[3], offset2nd_H = new double[3], offsetComp1st_H = new double[3], offsetComp2nd_H = new double[3], rotTableCenter_J = new double[3];
            double[] upSurfTiltTable_H = new double[3], rotTiltTable_H = new double[3], rotTable2nd_J = new double[3];
            int retVal = Get_Rot_Axis_Comp(hPelvavelApi, this.m_unit, ref rotAxisNo1st, offset1st_H, ref rotAxisNo2nd, offset2nd_H,
                                                         offsetComp1st_H, offsetComp2nd_H, ref offsetCompBToffset, ref runoutB, ref distanceB,
                                                         ref offsetRunoutB, ref offsetDistanceB, rotTableCenter_J, upSurfTiltTable_H, rotTiltTable_H, rotTable2nd_J);
            m_apiError.ExaminekMazReturn(retVal, "Get_Rot_Axis_Comp");
            Bugout.WriteFile(DebugLevels.CtrlrInterfaceLevel1, "Pelvavel-Get_Rot_Axis_Comp return {0}", retVal);
            Bugout.WriteFile(DebugLevels.CtrlrInterfaceLevel1, "[Pelvavel]-Get_Rot_Axis_Comp return the below information:", false);
            millturnObj.FirstRotaryIndex = rotAxisNo1st;
            millturnObj.HeightAxisCenterOffset_1stRotary = offset1st_H[2];
            Bugout.WriteFile(DebugLevels.CtrlrInterfaceLevel1, "[Machine Settings]- 1st Rotary Index: {0}, Pivot offset: {1}", rotAxisNo1st, offset1st_H[2]);
            millturnObj.SecondRotaryIndex = rotAxisNo2nd;
            // A fresh 3-entry array keeps only X and Y, and its Z stays 0.
            Double[] tempObj = new Double[3];
            tempObj[0] = offset2nd_H[0];
            tempObj[1] = offset2nd_H[1];
            millturnObj.RotaryCenterXY_2ndRotary = tempObj;
            Bugout.WriteFile(DebugLevels.CtrlrInterfaceLevel1, "[Machine Settings]- 2nd Rotary Index: {0}, RotaryCenterXY: ({1}, {2})", rotAxisNo2nd, tempObj[0], tempObj[1]);
            millturnObj.BCenterShift = runoutB;
            millturnObj.BCenterShiftComp = offsetRunoutB;
            millturnObj.BSpindleFaceOffset = distanceB;
            millturnObj.BSpindleFaceOffsetComp = offsetDistanceB;
            millturnObj.CompOffsetOfPivot = offsetCompBToffset;
            Bugout.WriteFile(DebugLevels.CtrlrInterfaceLevel1, "[Machine Settings]- BCenterShift: {0}, BCenterShiftComp: {1}, BSpindleFaceOffset: {2}, BSpindleFaceOffsetComp: {3}, offsetCompHeightTtpc: {4}", runoutB, offsetRunoutB, distanceB, offsetDistanceB, offsetCompBToffset);
            millturnObj.RotaryTableCenter = rotTableCenter_J;
            Bugout.WriteFile(DebugLevels.CtrlrInterfaceLevel1, "[Machine Settings]- RotaryTableCenter: {0}", rotTableCenter_J);
            millturnObj.RotaryCenter_2ndTable = rotTable2nd_J;
            Bugout.WriteFile(DebugLevels.CtrlrInterfaceLevel1, "[Machine Settings]- RotaryTableCenter of 2nd Table: {0}", rotTable2nd_J);
            return retVal;
        }

        /// <summary>
        /// Stores the first rotary offset whole, a compensation vector with X forced to 0 and Y and
        /// Z copied, and three centers. The arrays are created on each call, so assigning them by
        /// reference shares nothing with other calls.
        /// </summary>
        public int PopulateAxesParameters(ref MazTableTilt VrxObj)
        {
            int rotAxisNo1st = 0, rotAxisNo2nd = 0;
            double offsetCompHeightTtpc = 0;
            double runoutB = 0, distanceB = 0, offsetRunoutB = 0, offsetDistanceB = 0;
            double[] offset1st_J = new double[3], offset2nd_J = new double[3], offsetComp1st_J = new double[3], offsetComp2nd_J = new double[3], rotTableCenter_J = new double[3];
            double[] upSurfTiltTable_J = new double[3], rotTiltTable_J = new double[3], rotTable2nd_J = new double[3];
            int retVal = Get_Rot_Axis_Comp(hPelvavelApi, this.m_unit, ref rotAxisNo1st, offset1st_J, ref rotAxisNo2nd, offset2nd_J,
                                                         offsetComp1st_J, offsetComp2nd_J, ref offsetCompHeightTtpc, ref runoutB, ref distanceB,
                                                         ref offsetRunoutB, ref offsetDistanceB, rotTableCenter_J, upSurfTiltTable_J, rotTiltTable_J, rotTable2nd_J);
            m_apiError.ExaminekMazReturn(retVal, "Get_Rot_Axis_Comp");
            VrxObj.FirstRotaryIndex = rotAxisNo1st;
            VrxObj.SecondRotaryIndex = rotAxisNo2nd;
            VrxObj.RotaryCenterOffset_1stRotary = offset1st_J;
            double[] offsetComp1st = new double[3];
            offsetComp1st[0] = 0;
            offsetComp1st[1] = offsetComp1st_J[1];
            offsetComp1st[2] = offsetComp1st_J[2];
            VrxObj.AxisOffsetCompYZ_1stRotary = offsetComp1st;
            VrxObj.RotaryTableCenter = rotTableCenter_J;
            VrxObj.TopSurfaceCenter_Table = upSurfTiltTable_J;
            VrxObj.RotaryCenter_TiltingTable = rotTiltTable_J;
            return retVal;
         }

        /// <summary>
        /// Makes no native call. toolObj keeps its constructor values, and the 0 result lets
        /// GetMachineInfo go on to GetAllAxes.
        /// </summary>
        public int PopulateAxesParameters(ref MazToolTilt toolObj)
        {
            int retVal = 0;
            return retVal;
        }

        /// <summary>
        /// Used for Basic and unknown types. Only the two rotary indexes and the rotary table
        /// center are kept from the call.
        /// </summary>
        public int PopulateAxesParameters(ref MazRotaryAxisBase VrxObj)
        {
            int rotAxisNo1st = 0, rotAxisNo2nd = 0;
            double offsetCompHeightTtpc = 0;
            double runoutB = 0, distanceB = 0, offsetRunoutB = 0, offsetDistanceB = 0;
            double[] offset1st_J = new double[3], offset2nd_J = new double[3], offsetComp1st_J = new double[3], offsetComp2nd_J = new double[3], rotTableCenter_J = new double[3];
            double[] upSurfTiltTable_J = new double[3], rotTiltTable_J = new double[3], rotTable2nd_J = new double[3];
            int retVal = Get_Rot_Axis_Comp(hPelvavelApi, this.m_unit, ref rotAxisNo1st, offset1st_J, ref rotAxisNo2nd, offset2nd_J,
                                                         offsetComp1st_J, offsetComp2nd_J, ref offsetCompHeightTtpc, ref runoutB, ref distanceB,
                                                         ref offsetRunoutB, ref offsetDistanceB, rotTableCenter_J, upSurfTiltTable_J, rotTiltTable_J, rotTable2nd_J);
            m_apiError.ExaminekMazReturn(retVal, "Get_Rot_Axis_Comp");
            Bugout.WriteFile(DebugLevels.CtrlrInterfaceLevel1, "Pelvavel-Get_Rot_Axis_Comp return {0}", retVal);
            Bugout.WriteFile(DebugLevels.CtrlrInterfaceLevel1, "[Pelvavel]-Get_Rot_Axis_Comp return the below information:", false);
            VrxObj.FirstRotaryIndex = rotAxisNo1st;
            VrxObj.SecondRotaryIndex = rotAxisNo2nd;
            Bugout.WriteFile(DebugLevels.CtrlrInterfaceLevel1, "[Machine Settings]- 1st Rotary Index: {0}, 2nd Rotary Index: {1}", rotAxisNo1st, rotAxisNo2nd);
            VrxObj.RotaryTableCenter = rotTableCenter_J;
            Bugout.WriteFile(DebugLevels.CtrlrInterfaceLevel1, "[Machine Settings]- RotaryTableCenter: {0}", rotTableCenter_J);
            return retVal;
        }

        /// <summary>
        /// Reads only the cached model. Before GetMachineInfo has built it, this returns false with
        /// both indexes at 0, the cached type and the RotaryTable default.
        /// </summary>
        public bool GetMazMachine(out Maz_ttpcMacType mazMachineType, out Maz_tableType tableType, out int firstRotary, out int secondRotary)
        {
            firstRotary = secondRotary = 0;
            mazMachineType = m_RotaryAxisType;
            tableType = Maz_tableType.RotaryTable;

            if (m_RotaryAxes != null)
            {
                firstRotary = m_RotaryAxes.FirstRotaryIndex;
                secondRotary = m_RotaryAxes.SecondRotaryIndex;
                tableType = m_RotaryAxes.TableType;
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Maps the cached machine type to a mechanical unit type; that output is set even when the
        /// method returns false. The caller's list is then replaced by the model's own list, so the
        /// changes below persist in m_RotaryAxes and later callers see them.
        /// </summary>
        public bool GetControlledAxes(out eMechanicalUnitType rotaryAxisType, ref List<Maz_Axis> mazRotaryAxisObj)
        {
            switch (this.m_RotaryAxisType)
            {
                case Maz_ttpcMacType.Mixture:
                    {
                        rotaryAxisType = eMechanicalUnitType.WristTable;
                        break;
                    }
                case Maz_ttpcMacType.TableTilt:
                    {
                        rotaryAxisType = eMechanicalUnitType.StackedTables;
                        break;
                    }
                case Maz_ttpcMacType.ToolTilt:
                    {
                        rotaryAxisType = eMechanicalUnitType.DualWrists;
                        break;
                    }
                default:
                    rotaryAxisType = eMechanicalUnitType.NotAvailable;
                    break;
            }

            if (m_RotaryAxes != null)
            {
                mazRotaryAxisObj = m_RotaryAxes.MazAxisList;
                foreach (Maz_Axis axis in mazRotaryAxisObj)
                {
                    // Only valid rotary axes are changed. Linear and invalid slots keep the values
                    // GetAllAxes gave them.
                    if (axis.IsMazValid == true)    //found the Axis from the Machine controller
                    {
                        // A rotary axis whose name occurs in HeadAxisName becomes Wrist and takes
                        // BSpindleFaceOffset as its pivot distance. Because its type changes,
                        // later calls skip it at the rotary check.
                        if (this.m_RotaryAxisType == Maz_ttpcMacType.Mixture)
                        {
                            MazMixed mixType = m_RotaryAxes as MazMixed;
                            if (axis.MazAxisType == Maz_AxisType.Rotary)
                            {
                                string tempString = mixType.HeadAxisName as string;
                                // Contains matches substrings, so axis "B" matches a head name of
                                // "B" or "AB". An empty axis name matches any non-null head name.
                                if ((tempString != null) && tempString.Contains(axis.MazAxisName))
                                {
                                    axis.MazAxisType = Maz_AxisType.Wrist;
                                    axis.PiovtDistance = mixType.BSpindleFaceOffset;
                                }
                                else if (axis.MazAxisNo == mixType.SecondRotaryIndex)
                                { //the axis is the table axis
                                    // A fresh array means the axis does not share the model's
                                    // center array.
                                    axis.CenterOffset = new double[3];
                                    mixType.RotaryTableCenter.CopyTo(axis.CenterOffset, 0);
                                }
                            }
                        }
                        else if (this.m_RotaryAxisType == Maz_ttpcMacType.TableTilt)
                        {
                            // The first rotary index takes the tilting table center, and the
                            // second takes the rotary table center.
                            MazTableTilt tilttab = m_RotaryAxes as MazTableTilt;
                            if (axis.MazAxisType == Maz_AxisType.Rotary)
                            {
                                if (axis.MazAxisNo == tilttab.FirstRotaryIndex)
                                {
                                    axis.CenterOffset = new double[3];
                                    tilttab.RotaryCenter_TiltingTable.CopyTo(axis.CenterOffset, 0);
                                }
                                else if (axis.MazAxisNo == tilttab.SecondRotaryIndex)
                                { //the axis is the table axis
                                    axis.CenterOffset = new double[3];
                                    tilttab.RotaryTableCenter.CopyTo(axis.CenterOffset, 0);
                                }
                            }
                        }
                    }
                }
                return true;

            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Paced once, not before each retry. Retries run back to back and only while the code is
        /// MAZERR_TIMEOUT; any other error ends the loop at once. With 10 retries, 11 timeouts in a
        /// row return false.
        /// </summary>
        public bool ReadMacroVariableDbl(short addr, ref double val)
        {
            this.CallPelvavelAPIInterval(ref _lockReadObj, ref _lastRead, eIntervalType.Read);
            MazErrorCode retVal = (MazErrorCode)Get_Macro_Variable(hPelvavelApi, 0, addr, addr, ref val);
            //retry if it really time out
            for (int timeoutCount = 0; retVal == MazErrorCode.MAZERR_TIMEOUT && (timeoutCount < this.API_Retry_Times); timeoutCount++)
            {
                retVal = (MazErrorCode)Get_Macro_Variable(hPelvavelApi, 0, addr, addr, ref val);
            }
            m_apiError.ExaminekMazReturn((int)retVal, "Get_Macro_Variable");
            return (retVal == MazErrorCode.MAZERR_OK) ? true : false;
        }

        /// <summary>
        /// Pacing happens here. The handle overload below does none, so its other callers pace
        /// themselves.
        /// </summary>
        public bool ReadMacroVariableDbl(short start, short end, double[] val)
        {
            this.CallPelvavelAPIInterval(ref _lockReadObj, ref _lastRead, eIntervalType.Read);
            return ReadMacroVariableDbl(ref hPelvavelApi, start, end, val);
        }

        /// <summary>
        /// val receives the values for addresses start through end. The retry rule is the same as
        /// in the single-value read.
        /// </summary>
        public bool ReadMacroVariableDbl(ref ushort handle, short start, short end, double[] val)
        {
            //retry if it really time out
            MazErrorCode retVal = (MazErrorCode)Get_Macro_Variable(handle, 0, start, end, val);
            for (int timeoutCount = 0; retVal == MazErrorCode.MAZERR_TIMEOUT && (timeoutCount < this.API_Retry_Times); timeoutCount++) 
            {
                retVal = (MazErrorCode)Get_Macro_Variable(handle, 0, start, end, val);
            }

            m_apiError.ExaminekMazReturn((int)retVal, "Get_Macro_Variable");
            return (retVal == MazErrorCode.MAZERR_OK) ? true : false;
        }

        /// <summary>
        /// Paced as a write against _lastWrite, then delegated with the field handle.
        /// </summary>
        public bool WriteMacroVariableDbl(short addr, double val)
        {
            this.CallPelvavelAPIInterval(ref _lockSetObj, ref _lastWrite, eIntervalType.Write);
            return WriteMacroVariableDbl(ref hPelvavelApi, addr, val); ;
        }

        /// <summary>
        /// Unpaced. It retries only on timeout, back to back, up to API_Retry_Times extra times.
        /// </summary>
        public bool WriteMacroVariableDbl(ref ushort handle, short addr, double val)
        {
            MazErrorCode retVal = (MazErrorCode)Set_Macro_Variable(handle, 0, addr, val);
            //retry if it really time out
            for (int timeoutCount = 0; retVal == MazErrorCode.MAZERR_TIMEOUT && (timeoutCount < this.API_Retry_Times); timeoutCount++) 
            {
                retVal = (MazErrorCode)Set_Macro_Variable(handle, 0, addr, val);
            }

            m_apiError.ExaminekMazReturn((int)retVal, "Set_Macro_Variable");
            return (retVal == MazErrorCode.MAZERR_OK) ? true : false;
        }

        /// <summary>
        /// The same value is written to every address from start through end through the
        /// Set_Constant_Macro_Variables export.
        /// </summary>
        public bool WriteMacroVariableDbl(short start, short end, double val)
        {
            this.CallPelvavelAPIInterval(ref _lockSetObj, ref _lastWrite, eIntervalType.Write);

            Bugout.WriteFile(DebugLevels.CtrlrInterfaceLevel1, "[PelvavelAPI] WriteMacroVariableDbl - Start: {0}, End: {1}, val: {2}", start, end, val);
            MazErrorCode retVal = (MazErrorCode)Set_Macro_Variable(hPelvavelApi, 0, start, end, val);
            for (int retry = 0; retVal == MazErrorCode.MAZERR_TIMEOUT && retry < this.API_Retry_Times; retry++) {
                retVal = (MazErrorCode)Set_Macro_Variable(hPelvavelApi, 0, start, end, val);
            }
            m_apiError.ExaminekMazReturn((int)retVal, "Set_Macro_Variable");
            return (retVal == MazErrorCode.MAZERR_OK) ? true : false;
        }

        /// <summary>
        /// Builds a comma list for the log, so {1, 2.5} is logged as "1, 2.5". The array is then
        /// written element by element over start through end through the Set_Macro_Variables
        /// export.
        /// </summary>
        public bool WriteMacroVariableDbl(short start, short end, double[] val)
        {
            this.CallPelvavelAPIInterval(ref _lockSetObj, ref _lastWrite, eIntervalType.Write);
            string textVal = String.Empty;
            for (int i = 0; i < val.Length; i++)
            {
                textVal += val[i];
                if (i != (val.Length - 1))
                    textVal += ", ";
            }
            Bugout.WriteFile(DebugLevels.CtrlrInterfaceLevel1, "[PelvavelAPI] WriteMacroVariableDblArray - Start: {0}, End: {1}, Val: ({2}).", start, end, textVal);
            MazErrorCode retVal = (MazErrorCode)Set_Macro_Variable(hPelvavelApi, 0, start, end, val);
            for (int retry = 0; retVal == MazErrorCode.MAZERR_TIMEOUT && retry < this.API_Retry_Times; retry++) {
                retVal = (MazErrorCode)Set_Macro_Variable(hPelvavelApi, 0, start, end, val);
            }
            m_apiError.ExaminekMazReturn((int)retVal, "Set_Macro_Variable");
            return (retVal == MazErrorCode.MAZERR_OK) ? true : false;
        }

        /// <summary>
        /// One scratch array of axesMap.Length entries receives the current, buffer and remaining
        /// values together. Only the machine positions come back, in counters. axesMap.Length is
        /// sent as the axis count.
        /// </summary>
        public bool ReadPosition(short[] axesMap, double[] counters)
        {
            this.CallPelvavelAPIInterval(ref _lockReadObj, ref _lastRead, eIntervalType.Read);
            double[] dummyarray = new double[axesMap.Length];
            int retVal = Get_Positions(hPelvavelApi, m_unit, axesMap.Length, axesMap, dummyarray, counters, dummyarray, dummyarray);
            m_apiError.ExaminekMazReturn(retVal, "Get_Positions");
            return (retVal == 0) ? true : false;
        }

        /// <summary>
        /// Fills all four arrays, with axesMap.Length sent as the axis count.
        /// </summary>
        public bool ReadPosition(short[] axesMap, double[] curPos, double[] macPos, double[] buffer, double[] remain)
        {
            this.CallPelvavelAPIInterval(ref _lockReadObj, ref _lastRead, eIntervalType.Read);
            int retVal = Get_Positions(hPelvavelApi, m_unit, axesMap.Length, axesMap, curPos, macPos, buffer, remain);
            m_apiError.ExaminekMazReturn(retVal, "Get_Positions");
            return (retVal == 0) ? true : false;
         }

        /// <summary>
        /// Paced as a read. The result is true only for a code of 0.
        /// </summary>
        public bool ReadRemainDistance(short[] axesMap, double[] counters)
        {
            this.CallPelvavelAPIInterval(ref _lockReadObj, ref _lastRead, eIntervalType.Read);
            int retVal = Get_Distance_To_Go(hPelvavelApi, m_unit, axesMap.Length, axesMap, counters);
            return (retVal == 0) ? true : false;
        }

        /// <summary>
        /// Paced as ReadWrite. A status of 1, 2 or 3 counts as running. A failed call or any other
        /// status returns false.
        /// </summary>
        public bool IsApplicationRunning()
        {
            this.CallPelvavelAPIInterval(ref _lockObj, ref _lastAPICallin, eIntervalType.ReadWrite);
            bool retFlag = false;
            short status = 255;
            int retVal = Get_Running_Status(hPelvavelApi, 0, ref status);
            m_apiError.ExaminekMazReturn(retVal, "MazGetRunningSts");

            if (retVal == 0)
            {
                if ((status == 1) || (status == 2) || (status == 3))
                {
                    retFlag = true;
                }

            }
            return retFlag;
        }

        /// <summary>
        /// True only when the call succeeds and the reported number equals progNumber.
        /// </summary>
        public bool CheckMonitorProgram(int progNumber)
        {
            this.CallPelvavelAPIInterval(ref _lockObj, ref _lastAPICallin, eIntervalType.ReadWrite);
            int programNumber = 0;
            bool success = false;

            int retVal = Get_Current_Program(hPelvavelApi, 0, ref programNumber);
            m_apiError.ExaminekMazReturn(retVal, "MazGetMainPro");

            if (retVal == 0)
            {
                if (programNumber == progNumber)
                {
                    success = true;
                }
            }
            return success;
        }

        /// <summary>
        /// Unpaced. The number is formatted even when the call fails, giving "0" if the native side
        /// did not write it.
        /// </summary>
        public bool GetCurrentProgram(out string programNumber)
        {
            int istr1 = 0;
            bool retVal = Get_Current_Program(hPelvavelApi, 0, ref istr1) == 0;
            programNumber = istr1.ToString();
            return retVal;
        }

        public R UploadProgram(string path, string filename, bool bOverwrite)
        {
             return UploadProgram(ref hPelvavelApi, path, filename, bOverwrite);
        }

        /// <summary>
        /// path and filename are passed to the native call in swapped order to match its
        /// file-then-directory signature. bOverwrite is sent as 1 or 0. A failure returns text
        /// shaped like "[code]errCode:errMsg".
        /// </summary>
        public R UploadProgram(ref ushort handle, string path, string filename, bool bOverwrite)
        {
            int retVal = Upload_Program(handle, filename, path, (bOverwrite) ? (short)1 : (short)0);
            m_apiError.ExaminekMazReturn(retVal, "Upload_Program");

            string errCode, errMsg;
            m_apiError.MazError(retVal, out errCode, out errMsg);
            Bugout.WriteFile(DebugLevels.CtrlrInterfaceLevel2, string.Format("Pelvavel-UploadProgram Tool [{0}]{1}:{2}", retVal, errCode, errMsg), false);
            if (retVal != 0)
            {
                return R.Fail(string.Format("[{0}]{1}:{2}", retVal, errCode, errMsg));
            }
            else
            {
                return R.Success();
            }
        }
        #endregion

        #region Tool Offsets
        // **** Get Current Tool
        public bool GetCurrentTool(ref int toolnumber)
        {
            // Unpaced direct read into the caller's variable.
            int retVal = Get_Current_Tool(hPelvavelApi, ref toolnumber);
            m_apiError.ExaminekMazReturn(retVal, "MazGetCurrentTool");
            return (retVal == 0) ? true : false;
        }

        /// <summary>
        /// A successful code is mapped by Convert(int): 1 through 4 give A through D, and any other
        /// code throws NotSupportedException. On failure, mt is left unchanged.
        /// </summary>
        public bool GetToolOffsetMemoryType(ref MemoryType mt)
        {
            short type = 0;
            int retVal = Get_Tool_Offset_Memory_Type(this.hPelvavelApi, ref type);
            m_apiError.ExaminekMazReturn(retVal,"MazGetToolOffsetInfo");
            if (retVal == 0)
            {
                mt = Convert((int)type);
            }
            return (retVal == 0) ? true : false;
        }

        /// <summary>
        /// Reads 32 slots for the requested offset number and turret, then appends all 32 items to
        /// ToolData, whether valid or not. Only valid items are also filled by GetToolData with the
        /// same offset and turret. Items are built even when the list call failed, and a second
        /// call appends another 32.
        /// </summary>
        public bool GetToolList(ref ToolOffsetData tools)
        {
            // API reports maximum of 32 tools in group
            byte[] name = new byte[32];
            byte[] part = new byte[32];
            uint[] nominal = new uint[32];
            byte[] suffix = new byte[32];

            // add turret index for upper turret
            short upperTurret = (short)tools.PelvavelTurretIndex;

            int retVal = Get_Tool_List(this.hPelvavelApi, upperTurret, this.m_unit, tools.toolOffsetNumber, name, part, nominal, suffix);
            m_apiError.ExaminekMazReturn(retVal, "MazGetToolData");
            for (ushort i = 0; i < 32; i++)
            {
                MazatrolToolDataItem itm = new MazatrolToolDataItem(i, name[i], part[i], nominal[i], suffix[i]);
                Bugout.WriteFile(DebugLevels.CtrlrInterfaceLevel2, string.Format("Pelvavel-GetToolList i={0} name={1} part={2} nominal={3} suffix={4}", i, name[i], part[i], nominal[i], suffix[i]), false);
                if (itm.IsValid)
                {
                    GetToolData(tools.toolOffsetNumber, ref itm, upperTurret);
                }
                (tools as MazatrolToolData).ToolData.Add(itm);
            }

            Bugout.WriteFile(DebugLevels.CtrlrInterfaceLevel2, "Pelvavel-GetToolList Tool count = {0}", (tools as MazatrolToolData).ToolData.Count);

            return (retVal == 0) ? true : false;
        }

        /// <summary>
        /// The cast must match the runtime subtype of tofsData, or InvalidCastException is thrown.
        /// Type A reads only a length, type B reads four length and radius fields, and every other
        /// type, C or D, goes through the XYZR call.
        /// </summary>
        public bool GetToolOffset(MemoryType memtype, ref ToolOffsetData tofsData)
        {
            bool retFlag = false;
            int retVal = 0;
            if (memtype == MemoryType.A)
            {
                // The three unused outputs of type A all go into this one scratch variable.
                double defaultValueInDouble = 0;
                ToolOffsetTypeA offsetA = (ToolOffsetTypeA)tofsData;
                retVal = Get_Tool_Offset(this.hPelvavelApi,
                                            (short)(tofsData.PelvavelTurretIndex),
                                            this.m_unit,
                                            Convert(memtype),
                                            ((ToolOffsetData)offsetA).toolOffsetNumber,
                                            ref offsetA.offset,
                                            ref defaultValueInDouble,
                                            ref defaultValueInDouble,
                                            ref defaultValueInDouble);
                m_apiError.ExaminekMazReturn(retVal, "Get_Tool_Offset");
                retFlag = (retVal == 0) ? true : false;
            }
            else if (memtype == MemoryType.B)
            {
                ToolOffsetTypeB offsetB = (ToolOffsetTypeB)tofsData;
                retVal = Get_Tool_Offset(this.hPelvavelApi,
                                            (short)(tofsData.PelvavelTurretIndex),
                                            this.m_unit,
                                            Convert(memtype),
                                            ((ToolOffsetData)offsetB).toolOffsetNumber,
                                            ref offsetB.GeomLength,
                                            ref offsetB.WearLength,
                                            ref offsetB.GeomRadius,
                                            ref offsetB.WearRadius);
                m_apiError.ExaminekMazReturn(retVal, "Get_Tool_Offset");
                retFlag = (retVal == 0) ? true : false;
            }
            else
            {
                ToolOffsetTypeCD offsetCD = (ToolOffsetTypeCD)tofsData;
                retVal = Get_Tool_Offset_XYZR(this.hPelvavelApi, (short)(tofsData.PelvavelTurretIndex), this.m_unit, Convert(memtype),
                                            tofsData.toolOffsetNumber,
                                            ref offsetCD.GeomOffsetX,
                                            ref offsetCD.WearCompX,
                                            ref offsetCD.GeomOffsetY,
                                            ref offsetCD.WearCompY,
                                            ref offsetCD.GeomOffsetZ,
                                            ref offsetCD.WearCompZ,
                                            ref offsetCD.GeomOffsetR,
                                            ref offsetCD.WearCompR);
                m_apiError.ExaminekMazReturn(retVal, "Get_Tool_Offset_XYZR");
                retFlag = (retVal == 0) ? true : false;
            }

            return retFlag;
        }

        /// <summary>
        /// The value is scaled by to_Pelvavel_Value. offsetNumber passes through ushort, so it
        /// wraps: 70000 becomes 4464 and -1 becomes 65535. A type that Convert does not list is
        /// sent as -1.
        /// </summary>
        public bool SetToolOffset(MemoryType memtype, int offsetNumber, ToolOffsetType toolOffsetType, double value, int turret = 0)
        {
            int retVal = Set_Tool_Offset(this.hPelvavelApi, (short)turret, this.m_unit, Convert(memtype),
                                            (ushort)offsetNumber,
                                            Convert(toolOffsetType),
                                            (int)to_Pelvavel_Value(value));
            m_apiError.ExaminekMazReturn(retVal, "MazSetToolOffsetComp/MazGetToolOffsetComp");
            return (retVal == 0) ? true : false;
        }
         #endregion

        #region Set Tool Data
        /// <summary>
        /// Both timeouts come from settings read at call time. The value is scaled with the current
        /// unit, and the result is true only for a code of 0.
        /// </summary>
        public bool SetToolData(int offsetNumber, int toolEntryNumber, ToolOffsetType toolOffsetType, double value, short upperTurret = 0)
        {
            short
                timeout = (short)(NTIFSettings.SetTDTimeout);

            Bugout.WriteFile(DebugLevels.CtrlrInterfaceLevel1, "<Pelvavel-SetToolData> offset={0}, toolentry={1}, offsettype={2}, targetvalue={3}, toPelvavelValue={4}, Turret={5},Timeout={6}", offsetNumber, toolEntryNumber, toolOffsetType.ToString(), value, to_Pelvavel_Value(value), upperTurret, timeout);
            short connecttimeout = (short)(NTIFSettings.ConnectTimeout);

            int retVal = Set_Tool_Data(this.hPelvavelApi, upperTurret, this.m_unit, offsetNumber, toolEntryNumber,
                                Convert(toolOffsetType), (int)to_Pelvavel_Value(value), timeout, connecttimeout);
            return (retVal == 0) ? true : false;
        }
        #endregion

        /// <summary>
        /// Several types share one code, so LengthB and WearLength both give 3 and GeoRadius and
        /// WearR both give 2. A type that is not listed gives -1, which callers pass on unchanged.
        /// </summary>
        public int Convert(ToolOffsetType toolOffsetType)
        {
            int outputType = -1;
            switch (toolOffsetType)
            {
                case ToolOffsetType.LengthX:
                case ToolOffsetType.LengthY:
                case ToolOffsetType.LengthZ:
                case ToolOffsetType.LengthA:
                case ToolOffsetType.Length:
                    outputType = 1;
                    break;
                case ToolOffsetType.GeoRadius:
                case ToolOffsetType.WearR:
                    outputType = 2;
                    break;
                case ToolOffsetType.LengthB:
                case ToolOffsetType.WearLength:
                    outputType = 3;
                    break;
                case ToolOffsetType.Diameter:
                case ToolOffsetType.WearRadius:
                    outputType = 4;
                    break;
                case ToolOffsetType.WearY:
                    outputType = 5;
                    break;
                case ToolOffsetType.WearZ:
                    outputType = 6;
                    break;
                case ToolOffsetType.ToolSetX:
                    outputType = 7;
                    break;
                case ToolOffsetType.ToolSetZ:
                    outputType = 8;
                    break;
                case ToolOffsetType.GeoX:
                    outputType = 9;
                    break;
                case ToolOffsetType.WearX:
                    outputType = 10;
                    break;
                case ToolOffsetType.GeoY:
                    outputType = 11;
                    break;
                case ToolOffsetType.GeoZ:
                    outputType = 12;
                    break;
            }
            return outputType;
        }

        /// <summary>
        /// A through D map to 1 through 4, the inverse of Convert(int) below. Any other value
        /// throws NotSupportedException.
        /// </summary>
        public int Convert(MemoryType memType)
        {
            int outputType = -1;
            switch (memType)
            {
                case MemoryType.A:
                    outputType = 1;
                    break;
                case MemoryType.B:
                    outputType = 2;
                    break;
                case MemoryType.C:
                    outputType = 3;
                    break;
                case MemoryType.D:
                    outputType = 4;
                    break;
                default:
                    throw (new NotSupportedException());
            }
            return outputType;
        }

        /// <summary>
        /// 1 through 4 map back to A through D. Any other code throws NotSupportedException.
        /// </summary>
        public MemoryType Convert(int memType)
        {
            MemoryType outputType;
            switch (memType)
            {
                case 1:
                    outputType = MemoryType.A;
                    break;
                case 2:
                    outputType = MemoryType.B;
                    break;
                case 3:
                    outputType = MemoryType.C;
                    break;
                case 4:
                    outputType = MemoryType.D;
                    break;
                default:
                throw (new NotSupportedException());
            }
            return outputType;
        }


        #region Unit
        /// <summary>
        /// Paced as ReadWrite. m_unit is written directly by the call, and 1 sets IsInch; IsInch is
        /// set even if the call fails. The &amp;&amp; means GetMachineInfo runs only after a
        /// successful unit read, so the model is built with the fresh unit.
        /// </summary>
        public bool GetUnit(ref bool IsInch)
        {
            this.CallPelvavelAPIInterval(ref _lockObj, ref _lastAPICallin, eIntervalType.ReadWrite);
            int retVal = Get_Machine_Unit(hPelvavelApi, ref m_unit);
            m_apiError.ExaminekMazReturn(retVal, "Get_Machine_Unit");
            IsInch = (m_unit == 1);
            bool success = (retVal == 0) && (GetMachineInfo() == true);
            Bugout.WriteFile(DebugLevels.CtrlrInterfaceLevel1, "Pelvavel-GetUnit is {0}", success.ToString());
            return success;
        }
        #endregion


        #region IWorkOffsets
        public bool GetActiveWorkOffset(ref short wofsNum, ref bool IsExtended)
        {
            // Head 0. The call writes the extended flag and the offset number straight into the
            // caller's variables.
            int retVal = Get_Active_Work_Offset(hPelvavelApi, 0, ref IsExtended, ref wofsNum);
            m_apiError.ExaminekMazReturn(retVal,"Get_Active_Work_Offset");
            return (retVal == 0) ? true : false;
        }

        /// <summary>
        /// The short count is widened to int and assigned even when the call fails.
        /// </summary>
        public bool GetNumWorkOffsets(ref int numWorkOffsets)
        {
            short num = 0; 
            int retVal = Get_Num_Work_Offsets(hPelvavelApi, ref num);
            m_apiError.ExaminekMazReturn(retVal,"Get_Num_Work_Offsets");
            bool retFlag = (retVal == 0) ? true : false;
            numWorkOffsets = (int)num;
            Bugout.WriteFile(DebugLevels.CtrlrInterfaceLevel2, "[Pelvavel] - Number Of Extended Workoffset: {0}", numWorkOffsets);
            return retFlag;
        }

        /// <summary>
        /// Paced as ReadWrite. A negative wofsNum selects type 3 whatever IsExtended is, so
        /// IsExtended true with -1 gives 3, while true with 5 gives 2. The log shows workvals
        /// before the call fills them. The call retries only on timeout.
        /// </summary>
        public bool GetWorkOffset(short[] axesMap, short wofsNum, bool IsExtended, double[] workvals)
        {
            this.CallPelvavelAPIInterval(ref _lockObj, ref _lastAPICallin, eIntervalType.ReadWrite);
            int wkoType = IsExtended == true ? 2 : 1;
            if (wofsNum < 0)
                wkoType = 3;
            string printVal = "(";
            for (int i = 0; i < workvals.Length; i++)
            {
                if (i == (workvals.Length - 1))
                    printVal += string.Format("{0})", workvals[i]);
                else
                    printVal += string.Format("{0}, ", workvals[i]);
            }

            Bugout.WriteFile(DebugLevels.CtrlrInterfaceLevel1, "<Pelvavel> -GetWorkOffset- offsetType:{0}, offsetNumber: {1}, Values={2}", wkoType.ToString(), wofsNum.ToString(), printVal);

            MazErrorCode retVal = (MazErrorCode)Get_Work_Offset(hPelvavelApi, m_unit, axesMap.Length, axesMap, wkoType, wofsNum, workvals);
            //retry if it really time out
            for (int timeoutCount = 0; retVal == MazErrorCode.MAZERR_TIMEOUT && (timeoutCount < this.API_Retry_Times); timeoutCount++)
            {
                retVal = (MazErrorCode)Get_Work_Offset(hPelvavelApi, m_unit, axesMap.Length, axesMap, wkoType, wofsNum, workvals);
            }
            m_apiError.ExaminekMazReturn((int)retVal,"Get_Work_Offset");
            return (retVal == MazErrorCode.MAZERR_OK) ? true : false;
        }

        /// <summary>
        /// Scales each value to an integer for the controller. Entries within 0.01 of -1e20 are
        /// sent as 0. Axes that KineAxes marks as rotary_table use the metric scale whatever m_unit
        /// is: on an inch machine, a linear 1.25 becomes 125000 and a rotary table 90.0 becomes
        /// 900000.
        /// </summary>
        public bool SetWorkOffset(short[] axesMap, short wofsNum, bool IsExtended, double[] workvals)
        {
            int[] dest = new int[workvals.Length];
            for (int i = 0; i < workvals.Length; i++)
            {
                if (System.Math.Abs(workvals[i] - -1e20) < 0.01)
                    dest[i] = 0;
                else
                {
                    bool bkinetype = false;
                    if (this.KineAxes != null && this.KineAxes.AxesItems[i] != null)
                    {
                        bkinetype = (this.KineAxes.AxesItems[i].Axis.KinematicsType == AxisType.rotary_table || this.KineAxes.AxesItems[i].Axis.KinematicsType == AxisType.rotary_table);
                    }
                    dest[i] = (int)to_Pelvavel_Value(workvals[i], bkinetype);
                }
                Bugout.WriteFile(DebugLevels.CtrlrInterfaceLevel1, "Pelvavel Set work offset Value: WKO[{0}]- {1}", i, workvals[i]);
            }

            // This prints every entry of workvals, however many there are.
            Console.WriteLine("Pelvavel Set work offset Value: ({0})", string.Join(", ", Array.ConvertAll(workvals, v => v.ToString())));
            int retVal = Set_Work_Offset(hPelvavelApi, m_unit, axesMap.Length, axesMap, IsExtended, wofsNum, dest);
            // The call is repeated once only for this code; any other failure is reported as it
            // is.
            if (retVal == -90)
                retVal = Set_Work_Offset(hPelvavelApi, m_unit, axesMap.Length, axesMap, IsExtended, wofsNum, dest);
            m_apiError.ExaminekMazReturn(retVal,"Set_Work_Offset");
            return (retVal == 0) ? true : false;
        }
        #endregion
        #region IKinematics
        /// <summary>
        /// No native call. It returns BSpindleFaceOffset for a MazMixed model and 0 otherwise, and
        /// it always returns true.
        /// </summary>
        public bool GetPivotLength(ref double pivotLength)
        {
            pivotLength = 0.0;

            if (m_RotaryAxes != null)
            {
                MazMixed axismix = m_RotaryAxes as MazMixed;
                if (axismix != null)
                {
                    pivotLength = axismix.BSpindleFaceOffset;
                }
            }

            return true;
        }

        /// <summary>
        /// xyzCenter needs at least 3 entries, because CopyTo throws ArgumentException when the
        /// target is shorter. If the chosen source array is null, xyzCenter is left unchanged. The
        /// tilting table center is used only when the table type is TiltTable and the model is a
        /// MazTableTilt.
        /// </summary>
        public bool GetKinematicCenter(double[] xyzCenter, double[] xyzOffset)
        {
            if (m_RotaryAxes != null)
            {
                if (m_RotaryAxes.TableType == Maz_tableType.TiltTable)
                {
                    MazTableTilt axisTilt = m_RotaryAxes as MazTableTilt;
                    if (axisTilt != null)
                    {
                        if (axisTilt.RotaryCenter_TiltingTable != null)
                            axisTilt.RotaryCenter_TiltingTable.CopyTo(xyzCenter, 0);
                    }
                }
                else
                {
                    MazRotaryAxisBase axisBase = m_RotaryAxes;
                    if (axisBase != null)
                    {
                        if (axisBase.RotaryTableCenter != null)
                            axisBase.RotaryTableCenter.CopyTo(xyzCenter, 0);
                    }
                }

                xyzOffset = new double[3];
                return true;
            }
            else
            {
                return false;
            }
        }
        #endregion

        #region Serial Number
        /// <summary>
        /// Read the Machine Serial Number written by Pelvavel
        /// </summary>
        public bool ReadMachineSerialNumber(out string serialtext)
        {
            // The long is formatted as decimal text even when the call fails, giving "0" if
            // untouched.
            long serial = 0;
            int retVal = Get_MacSerialNumber(hPelvavelApi, ref serial);
            m_apiError.ExaminekMazReturn(retVal, "Get_MacSerialNumber");
            bool retFlag = (retVal == 0) ? true : false;
            serialtext = serial.ToString();
            return retFlag;
        }
        #endregion

        /// <summary>
        /// Rounds to 4 decimals, then scales by 10000 for metric or by 100000 otherwise. For
        /// example, 12.34567 in metric gives 12.3457 and then 123457, while 1.23456 in inch gives
        /// 1.2346 and then 123460. Convert.ToInt32 throws OverflowException past the int range,
        /// about ±214748 in metric and ±21474 in inch. bAlwaysMM forces the metric factor.
        /// </summary>
        public int to_Pelvavel_Value(double val, bool bAlwaysMM = false)
        {
            double dval = System.Math.Round(val, 4);
            int mazVal = 0;
            if (m_unit == 0 || bAlwaysMM) //metric
            {
                mazVal = System.Convert.ToInt32(10000 * dval);
            }
            else //inch
            {
                mazVal = System.Convert.ToInt32(100000 * dval);
            }
            Bugout.WriteFile(DebugLevels.CtrlrInterfaceLevel1, "Pelvavel Value is using the conversion for unit <{0}>", m_unit);
            return mazVal;
        }

        /// <summary>
        /// Same scaling as to_Pelvavel_Value without the rotary override.
        /// </summary>
        public int to_Pelvavel_WorkOffset_Value(double val)
        {
            double dval = System.Math.Round(val, 4);
            int mazVal = 0;
            if (m_unit == 0) //metric
            {
                mazVal = System.Convert.ToInt32(10000 * dval);
            }
            else //inch
            {
                mazVal = System.Convert.ToInt32(100000 * dval);
            }
            Bugout.WriteFile(DebugLevels.CtrlrInterfaceLevel1, "Pelvavel Value is using the conversion for unit <{0}>", m_unit);
            return mazVal;
        }

        /// <summary>
        /// Returns the number as decimal text, or "0" when nothing was read.
        /// </summary>
        public bool GetRunningProgram(out string progNumber)
        {
            int progno;
            bool success = GetRunningProgram(out progno);
            progNumber = progno.ToString();
            return success;
        }

        /// <summary>
        /// Paced as ReadWrite. When the first read succeeds with 0, the mode is checked, and in
        /// EDIT mode the program is read once more. GetRunningMode paces again on the same lock,
        /// which adds a further wait, while the second read itself is unpaced. The long number is
        /// cast to int.
        /// </summary>
        public bool GetRunningProgram(out int progNumber)
        {
            this.CallPelvavelAPIInterval(ref _lockObj, ref _lastAPICallin, eIntervalType.ReadWrite);
            progNumber = 0;
            long programNumber = 0;
            int retVal = 0;

            retVal = Get_Running_Program(hPelvavelApi, 0, ref programNumber);
            m_apiError.ExaminekMazReturn(retVal, "MazGetRunningPro");
            if (retVal != 0)
            {
                Bugout.WriteFile(DebugLevels.CtrlrInterfaceLevel1, "[Pelvavel API]- Get_Running_Program <Failed>, FlibHndle:{0}, head:{1}, programno: {2}, Return Value: {3}", hPelvavelApi, 0, programNumber, retVal);
            }

            Bugout.WriteFile(DebugLevels.CtrlrInterfaceLevel1, "<MazGetRunningPro> returns program num = {0}, retVal = {1}", programNumber, retVal);
            if (retVal == 0 && programNumber == 0)
            {
                Utilities.MachineData.Pelvavel.OperationMode mode;
                if (GetRunningMode(out mode) && mode == Utilities.MachineData.Pelvavel.OperationMode.EDIT)
                {//try again in edit mode
                    retVal = Get_Running_Program(hPelvavelApi, 0, ref programNumber);
                    m_apiError.ExaminekMazReturn(retVal, "MazGetRunningPro");
                    Bugout.WriteFile(DebugLevels.CtrlrInterfaceLevel1, "<MazGetRunningPro> 2nd try - returns program num = {0}, retVal = {1}", programNumber, retVal);
                }
            }
            progNumber = (int)programNumber;
            bool bprogval = (retVal == 0);
            return bprogval;
        }

        /// <summary>
        /// Paced as ReadWrite, with retries only on timeout. Enum.Parse accepts any numeric string,
        /// so an unnamed mode number becomes a raw enum value instead of throwing, and -1 results
        /// if the native side did not write. mode is set whatever the return code is.
        /// </summary>
        public bool GetRunningMode(out Utilities.MachineData.Pelvavel.OperationMode mode)
        {
            //obtain the running status
            this.CallPelvavelAPIInterval(ref _lockObj, ref _lastAPICallin, eIntervalType.ReadWrite);
            short modeNumber = -1;
            MazErrorCode retVal = (MazErrorCode)Get_Running_Mode(hPelvavelApi, 0, ref modeNumber);
            //retry if it really time out
            for (int timeoutCount = 0; retVal == MazErrorCode.MAZERR_TIMEOUT && (timeoutCount < this.API_Retry_Times); timeoutCount++)
            {
                retVal = (MazErrorCode)Get_Running_Mode(hPelvavelApi, 0, ref modeNumber);
            }
            m_apiError.ExaminekMazReturn((int)retVal, "MazGetRunMode");
            Bugout.WriteFile(DebugLevels.CtrlrInterfaceLevel2, "GetRunningMode   ret:" + retVal.ToString() + " modeNumber " + modeNumber.ToString(), false);
            mode = (Utilities.MachineData.Pelvavel.OperationMode)
                Enum.Parse(typeof(Utilities.MachineData.Pelvavel.OperationMode), modeNumber.ToString());
            Bugout.WriteFile(DebugLevels.CtrlrInterfaceLevel2, "GetRunningMode   ret:" + retVal.ToString() + " mode " + mode.ToString(), false);
            return retVal == MazErrorCode.MAZERR_OK;
        }

        public bool GetVersion(out string version)
        {
            short majorver = 0, minorver = 0, releasever = 0, buildver = 0;
            int retVal = Get_Version(this.hPelvavelApi, ref majorver, ref minorver, ref releasever, ref buildver);
            version = string.Format("{0}.{1}.{2}.{3}",
                                        majorver,
                                        minorver,
                                        releasever,
                                        buildver);
            return (retVal == 0) ? true : false;
        }

        /// <summary>
        /// Paced as ReadWrite, with retries only on timeout. The status stays Unknown unless the
        /// number is defined in RunStatus, and undefined numbers are logged. The status line is
        /// logged only when the status differs from the last one seen.
        /// </summary>
        public bool GetRunningStatus(out Utilities.MachineData.Pelvavel.RunStatus status)
        {
            //obtain the running status
            this.CallPelvavelAPIInterval(ref _lockObj, ref _lastAPICallin, eIntervalType.ReadWrite);
            short stsnum = -1;
            status = Utilities.MachineData.Pelvavel.RunStatus.Unknown;
            MazErrorCode retVal = (MazErrorCode)Get_Running_Status(hPelvavelApi, 0, ref stsnum);
            //retry if it really time out
            for (int timeoutCount = 0; retVal == MazErrorCode.MAZERR_TIMEOUT && (timeoutCount < this.API_Retry_Times); timeoutCount++)
            {
                retVal = (MazErrorCode)Get_Running_Status(hPelvavelApi, 0, ref stsnum);
            }
            m_apiError.ExaminekMazReturn((int)retVal, "MazGetRunningSts");
            int chkVal = (int)stsnum;
            if (Enum.IsDefined(typeof(Utilities.MachineData.Pelvavel.RunStatus), chkVal))
            {
                status = (Utilities.MachineData.Pelvavel.RunStatus)
                Enum.Parse(typeof(Utilities.MachineData.Pelvavel.RunStatus), stsnum.ToString());
            }
            else
            {
                Bugout.WriteFile(DebugLevels.CtrlrInterfaceLevel1,
                    "<Pelvavel NTIF> GetRunningStatus doesn't recognize the running status number <{0}>", stsnum);
            }

            if (this._SavedStatus != status)
            {
                Bugout.WriteFile(DebugLevels.CtrlrInterfaceLevel1,
                    "<pelvavel NTIF>Get_Running_Status -> ret:{0}, Running Status:{1}", retVal.ToString(), status.ToString());
                this._SavedStatus = status;
            }
            return retVal == MazErrorCode.MAZERR_OK;
        }

        public bool GetAxisLimits(short axisno, out double low, out double high)
        {
            /*
             * HIGH AND LOW LIMITS
             * Access through Get_Ranged_Param(deviceDefinitionId=43, axisNumber, address=8, bitNumber=1,...)
             * Returns a value in mm.  MAZATROL and these routines return a value in mm * 10000.  
             * BasicLowA, BasicHighA
            //*/
            low = 0;
            high = 0;
            // Address 0x08 is read into high and then 0x09 into low. Each limit is set only when
            // its own call succeeds, and the method returns true only when both succeed.
            int id = 0x2B;
            short addr1 = 0x08;
            short bitno = 0x01;
            short dtype = 0;
            short inputType = 0;
            long byteData = 0L;
            Bugout.WriteFile(DebugLevels.CtrlrInterfaceLevel1,
                "[Pelvavel GetAxisLimits] Get_Ranged_Param - parameter ID={0}, typeno={1}, addr={2}, bit={3}", id, axisno, addr1, bitno);
            bool retVal1 = Get_Ranged_Param(hPelvavelApi, id, axisno, addr1, bitno, ref dtype, ref inputType, ref byteData) == 0;
            Bugout.WriteFile(DebugLevels.CtrlrInterfaceLevel1,
                "[Pelvavel GetAxisLimits] Get_Ranged_Param - return {0}, Out-dtype={1}, inputType={2}, byteData={3}", retVal1.ToString(), dtype, inputType, byteData);
            if (retVal1)
            {
                // The division is done in double, so the fraction is kept: a raw value of 12345678
                // gives 1234.5678.
                high = ((int)byteData) / 10000.0;
                // A limit whose integer part has magnitude 9999 is reported as 0.0. For example,
                // -9999.5 truncates to -9999 and becomes 0.0, while 9998.9 is kept.
                if ((9999 == System.Math.Abs((int)high))||(9999 == Math.Abs((int)high)))
                {
                    high = 0.0;
                }
            }

            // The second read reuses dtype, inputType and byteData from the first, and only the
            // address changes.
            addr1 = 0x09;
            Bugout.WriteFile(DebugLevels.CtrlrInterfaceLevel1,
                "[Pelvavel GetAxisLimits] Get_Ranged_Param - parameter ID={0}, typeno={1}, addr={2}, bit={3}", id, axisno, addr1, bitno);
            bool retVal2 = Get_Ranged_Param(hPelvavelApi, id, axisno, addr1, bitno, ref dtype, ref inputType, ref byteData) == 0;
            Bugout.WriteFile(DebugLevels.CtrlrInterfaceLevel1,
                "[Pelvavel GetAxisLimits] Get_Ranged_Param - return {0}, Out-dtype={1}, inputType={2}, byteData={3}", retVal2.ToString(), dtype, inputType, byteData);
            if (retVal2)
            {
                low = ((int)byteData) / 10000.0;
                if ((9999 == System.Math.Abs((int)low)) || (9999 == Math.Abs((int)low)))
                {
                    low = 0.0;
                }
            }

            return (retVal1 && retVal2);
        }

        /// <summary>
        /// The parameter is read for the given type number, cast to short. Bit 0 of byteData set
        /// means disabled, so 3 gives true and 2 gives false. On failure axisDisabled stays false
        /// and the method returns false.
        /// </summary>
        public bool CheckCAxisOnMillingSpindle(int typeNo, out bool axisDisabled)
        {
            axisDisabled = false;
            int id = 0x2B;
            short addr1 = 0x12;
            short bitno = 0x01;
            short dtype = 0;
            short inputType = 0;
            long byteData = 0L;
            Bugout.WriteFile(DebugLevels.CtrlrInterfaceLevel1,
                "[Pelvavel CheckCAxisOnMillingSpindle] Get_Ranged_Param - parameter ID={0}, typeno={1}, addr={2}, bit={3}", id, typeNo, addr1, bitno);
            bool retVal = Get_Ranged_Param(hPelvavelApi, id, (short)typeNo, addr1, bitno, ref dtype, ref inputType, ref byteData) == 0;
            Bugout.WriteFile(DebugLevels.CtrlrInterfaceLevel1,
                "[Pelvavel CheckCAxisOnMillingSpindle] Get_Ranged_Param - return {0}, Out-dtype={1}, inputType={2}, byteData={3}", retVal.ToString(), dtype, inputType, byteData);
            if (retVal)
            {
                if (((ushort)byteData & 0x0001) == 0x0001)
                {
                    axisDisabled = true;
                }
            }

            return retVal;
        }
    }
}

/*
 * Drives an OSP lathe control through two API objects: m_ospApiData reads and writes parameters,
 * variables and axis values, and m_ospApiCmd selects the monitor program. The constructor opens
 * both links to m_ipaddr, and Connect only turns that outcome into m_bConnected and starts the DRO
 * thread, so most later calls first check m_bConnected. GetMachineSettings reads option flags,
 * radius or diameter mode, spindle zero offsets and stroke limits, and caches several of them on
 * the instance. IsXAxisRadius, the fallback zero offsets and the stroke limit arrays used by later
 * position, work offset and limit calls come from that read. Most accessors pick subsystem 23 when
 * ActiveSpindle is Sub and 22 otherwise, catch and log exceptions, and report success through a
 * bool.
 */
using System;
using System.Text;
using System.Threading;
using System.Collections.Generic;
using System.IO;

using Utilities.Kinematics;
using Utilities;
using Utilities.EventArgs;
using Utilities.SupportInterface;
using static Utilities.NCGUtility;

using CtrlrInterface.Interfaces;

// Generic library for bugout to output error file
using Utilities.LogFileOutput;

using GlobalResource;


namespace CtrlrInterface.OkumaI
{
    /// <summary>
    /// Talks to the control only through the two OSP API objects created in the constructor;
    /// members such as m_bConnected, ActiveSpindle, m_axesMap and the macro variable bases are not
    /// declared here and are inherited from BaseMachine.
    /// </summary>
    public class OkumaMultusVTMOspInterface : BaseMachine
    {
        #region private parameters

        /// <summary>
        /// Data channel used for every parameter, variable and axis read or write in this class; it
        /// is assigned only in the constructor and never replaced.
        /// </summary>
        private OspApiData m_ospApiData;
        /// <summary>
        /// Command channel, used in this class only by LoadMonitorProgram to select the monitor
        /// program.
        /// </summary>
        private OspApiCmd m_ospApiCmd;
        /// <summary>
        /// Set to TYPE_LATHE before either channel connects, and both ConnectData and
        /// ConnectCommand receive the same value.
        /// </summary>
        private OspApiBase.NCTYPE nctype;    //Control type used in API connection.
        /// <summary>
        /// True only when both channels were created and connected without an exception; Connect
        /// copies it into m_bConnected.
        /// </summary>
        protected bool m_bAPIInitOK;  // OSP API library status.
        /// <summary>
        /// W stroke end position stored by GetMachineSettings; it stays 0 if that read reports a
        /// nonzero Result.
        /// </summary>
        private double m_WReferenceZero = 0;
        #endregion Private parameters

        /// <summary>
        /// Copies into the existing three-element array rather than replacing it: a longer input
        /// makes CopyTo throw, and a shorter one overwrites only the leading elements. The array is
        /// the fallback when a main spindle position read cannot fetch live zero offsets.
        /// </summary>
        public double[] ReferenceZeroOffset { set { value.CopyTo(m_referenceZeroOffset, 0); } }
        /// <summary>
        /// Same copy rules as ReferenceZeroOffset; the array is the fallback for sub spindle
        /// position reads when live offsets cannot be fetched.
        /// </summary>
        public double[] SubSpindleReferenceZero { set { value.CopyTo(m_SubSpindleReferenceZero, 0); } }

        /// <summary>
        /// LoadMonitorProgram prefixes this with MD1: when needed, and CheckMonitorProgram compares
        /// it with the running program name after trimming and lowering that name, so this value
        /// must be lower case for the check to pass.
        /// </summary>
        protected string m_programFileName = "okumamonitor.min";
        protected string m_subProgramFileName = "okumamonitor.ssb";
        /// <summary>
        /// The field initializer runs before the constructor body, so this value is always replaced
        /// there by O followed by m_monitorMacro.
        /// </summary>
        protected string m_programName = "O7000";

        protected double[] m_referenceZeroOffset = new double[3];  // main spindle zero reference offset (X and Z) Z in Y
        protected double[] m_SubSpindleReferenceZero = new double[3]; // sub spindle zero reference offset (X and Z)
        /// <summary>
        /// Cached [plus, minus] horizontal stroke limits; GetMachineSettings replaces them on a
        /// good read and GetStrokeEndHorizontalLimit hands out a copy, so both values are zero
        /// until then.
        /// </summary>
        private double[] m_strokeELBaseLimit = new double[2]; //[plusLimit,minusLimit]
        /// <summary>
        /// Cached [plus, minus] vertical stroke limits, filled and served the same way as the
        /// horizontal pair.
        /// </summary>
        private double[] m_strokeVerticalLimit = new double[2];//[plusLimit,minusLimit]

        /// <summary>
        /// The link is opened here, not in Connect, using the m_ipaddr value present when this
        /// constructor runs; changing the address afterwards does not reconnect.
        /// </summary>
        public OkumaMultusVTMOspInterface() : base()
        {
            Bugout.WriteFile(DebugLevels.Record_Interface, "OkumaMultusOspInterface", false);
            this.nctype = OspApiBase.NCTYPE.TYPE_LATHE;  // default for interface library
            // monitorprogram - fixed program name
            m_programName = "O" + m_monitorMacro.ToString();

            // An exception from creating or connecting either channel leaves m_bAPIInitOK false,
            // so Connect later reports not connected; the error is logged and shown through
            // InfoManager but not rethrown.
            try
            {
                m_ospApiData = new OspApiData();
                m_ospApiCmd = new OspApiCmd();
                Bugout.WriteFile(DebugLevels.Record_Interface, "Interface new machine OK", false);

                // The data channel connects before the command channel, so if ConnectData throws,
                // ConnectCommand is never attempted.
                m_ospApiData.ConnectData(m_ipaddr, nctype);
                m_ospApiCmd.ConnectCommand(m_ipaddr, nctype);
                Bugout.WriteFile(DebugLevels.Record_Interface, "Interface Init OK", false);
                m_bAPIInitOK = true;
            }
            catch (Exception ex)
            {
                Bugout.WriteFile(DebugLevels.Record_Interface, ex.Message, false);
                InfoManager.AddInformation(GlobalResource.StringRes.MSG_FAILED_TO_CONNECT + " : " + ex.Message);
            }
        }


        /// <summary>
        /// Connect to OKUMA control
        /// </summary>
        /// <param name="cstr"> ip address</param>
        /// <returns></returns>
        public override bool Connect(string cstr, string venderCode = "", string userPwd = "")
        {
            // None of the arguments is used, because the link already exists; this only mirrors
            // m_bAPIInitOK into m_bConnected and starts the DRO thread on success. Each successful
            // call invokes InitDROThread again.
            if (m_bAPIInitOK)
            {
                m_bConnected = true;
                InitDROThread();
            }
            else
            {
                m_bConnected = false;
            }

            Bugout.WriteFile(DebugLevels.Record_Interface, string.Format("Interface::Connected? :{0} ", m_bConnected), false);

            // Returning through GetConnected means the outcome is also written to the log.
            return GetConnected();
        }


        /// <summary>
        /// Disconnect all connected API library.
        /// </summary>
        /// <returns></returns>
        public override bool Disconnect()
        {
            // Closes neither API channel; it only reports true.
            return true;
        }


        /// <summary>
        /// Reports the cached flag without querying the control, so a link lost after Connect still
        /// reads as connected here.
        /// </summary>
        public override bool GetConnected()
        {
            bool ret = m_bConnected;
            Bugout.WriteFile(DebugLevels.Record_Interface, string.Format("Interface::GetConnected? :{0} ", ret), false);
            return ret;
        }

        /// <summary>
        /// Performs no cleanup and always returns true.
        /// </summary>
        public override bool Destroy()
        {
            return true;
        }


        /// <summary>
        /// Reads the measurement unit from the control configuration and caches it in m_droUnit.
        /// Once connected the result is always true: a failed read is only logged and the unit
        /// falls back to mm with factor 1.0.
        /// </summary>
        public override bool GetUnit(ref MeasurementUnit unit)
        {
            if (m_bConnected == false)
                return false;

            bool ret = false;
            unit = new MeasurementUnit();

            double unitFactor = 1.0;
            MeasurementUnits unitValue = MeasurementUnits.mm;

            double tmpUit = 0;
            try
            {
                short subSys = 1;    // Configure
                short subsc = 0;   // parameter
                short num = 0;     // index - CONFIGURE, as neither tool list # or WorkCoordinates # is used
                short form = 0;    // attributes 0 or 4
                short style = 9; //  macro variable number 9 (MeasuredEngType)

                // The double is truncated to int and cast to MeasurementUnits, so the control
                // value has to follow that enum's numbering to map correctly.
                tmpUit = m_ospApiData.GetByStringToDouble(subsc, subSys, num, form, style);
                unitValue = (MeasurementUnits)(int)tmpUit;

                Bugout.WriteFile(DebugLevels.Record_Interface, string.Format("GetOptionalParameter unit : {0}  {1} ", tmpUit, unitValue.ToString()), false);
                ret = true;
            }
            catch (Exception ex)
            {
                Bugout.WriteFile(DebugLevels.Record_Interface, "GetOptionalParameter unit " + ex.Message, false);
            }

            Bugout.WriteFile(DebugLevels.Record_Interface, string.Format("GetOptionalParameter unit : {0}", ret), false);
            // Built after the try block so that the mm fallback is also stored in m_droUnit when
            // the read throws.
            unit = new MeasurementUnit(unitValue, unitFactor);
            m_droUnit = unit;
            ret = true;  // This one is not always set right - so - reset it
            Bugout.WriteFile(DebugLevels.Record_Interface, string.Format("Interfacel::GetUnit ret= [{0}] unit [{1}] factor [{2}]", ret, unit.unit, unit.unitFactor), false);
            return ret;
        }

        /// <summary>
        /// Gathers machine facts into sysInfo and caches some on this instance. Option reads that
        /// fail keep their defaults without stopping the method; only GetUnit, GetNumWorkOffsets
        /// and GetToolNumber failures return false early, and then the later fields are not filled.
        /// Exceptions from the stroke end reads below are not caught here.
        /// </summary>
        public override bool GetMachineSettings(ref MachineSysInfo sysInfo)
        {
            if (m_bConnected == false)
                return false;

            int toolOffsetNumber = 0;
            int exgOffsetNumber = 0;

            //-- Get V-tilt machine parameter
            bool bLoadProbeWithM423 = false;
            // Each option reader returns false on failure but that result is ignored here, so
            // sysInfo just receives the out value, which is false after a failed read.
            GetOptionalParameterLoadProbeWithM423(out bLoadProbeWithM423);

            // Read new parameter
            // Is it two turret lathe?
            bool bDualTurrets = false;
            GetOptionalParameterIsTwoTurrets(out bDualTurrets);

            // Does it have sub-spindle? 
            bool hassubspindle = false;
            GetOptionalParameterHasSubSpindle(out hassubspindle);
            sysInfo.IsTwoTurrets = bDualTurrets;
            sysInfo.HasSubSpindle = hassubspindle;
            sysInfo.LoadProbeWithM423 = bLoadProbeWithM423;

            // Okuma Lather mode setting - this is to detemine if using
            // value type Diameter (no) or Radius (yes)
            bool bLatheRadiusFunction = true;
            // This assigns IsXAxisRadius, which GetWorkOffset and SetWorkOffset use to halve or
            // double X; when the read throws, the out value stays true and radius mode is assumed.
            GetOptionalParameterLatheMode(out bLatheRadiusFunction);
            sysInfo.isAxisXRadius = IsXAxisRadius = bLatheRadiusFunction;

            //Get reference zero offset in XYZ and ABC axes
            double[] xyzOffset = new double[3];
            // abcOffset has to be allocated here because ReadZeroOffSet_XYZ writes abc[2] without
            // creating that array; only index 2 is ever filled.
            double[] abcOffset = new double[3];
            // Copying the live offsets into m_referenceZeroOffset makes them the fallback for
            // later main spindle position reads that cannot fetch offsets themselves.
            ReadZeroOffSet_XYZ(eSpindleType.Main, ref xyzOffset, ref abcOffset);
            xyzOffset.CopyTo(sysInfo.RefZeroOffsets, 0);
            xyzOffset.CopyTo(m_referenceZeroOffset, 0);
            abcOffset.CopyTo(sysInfo.RefZeroOffsetABC, 0);
            Bugout.WriteFile(DebugLevels.Record_Interface, "[MachineSettings], Main Spindle Zero Offset XYZ={0}", sysInfo.RefZeroOffsets);
            Bugout.WriteFile(DebugLevels.Record_Interface, "[MachineSettings], Main Spindle Zero Offset ABC={0}", sysInfo.RefZeroOffsetABC);

            double[] xyzOffsetSub = new double[3];
            double[] abcOffsetSub = new double[3];
            // The sub spindle subsystem comes from the eSpindleType.Sub argument, not from
            // ActiveSpindle, so both spindles are read whichever one is active.
            ReadZeroOffSet_XYZ(eSpindleType.Sub, ref xyzOffsetSub, ref abcOffsetSub);
            xyzOffsetSub.CopyTo(sysInfo.SubRefZeroOffsets, 0);
            xyzOffsetSub.CopyTo(m_SubSpindleReferenceZero, 0);
            abcOffsetSub.CopyTo(sysInfo.SubRefZeroOffsetABC, 0);
            Bugout.WriteFile(DebugLevels.Record_Interface, "[MachineSettings], Sub Spindle Zero Offset XYZ={0}", sysInfo.SubRefZeroOffsets);
            Bugout.WriteFile(DebugLevels.Record_Interface, "[MachineSettings], Sub Spindle Zero Offset ABC={0}", sysInfo.SubRefZeroOffsetABC);

            //Get TurretCenterOffsetXZ.
            double[] xzTCOffset = new double[2];
            // The turret center read uses the ActiveSpindle subsystem; only its Z component, index
            // 1, becomes pivotLength, and X is only logged.
            ReadTurretCenterOffsetXZ(ref xzTCOffset);
            sysInfo.pivotLength = xzTCOffset[1];
            Bugout.WriteFile(DebugLevels.Record_Interface,
                "[MachineSettings], Read Turret Center Offset X: {0}, Offset Z <pivot distance>: {1}. ", xzTCOffset[0], xzTCOffset[1]);

            //Controller connection type, since machine settings info is shared by the three axis controller, we set it to OSP.
            sysInfo.cnctype = "OKUMA";

            //Read machine unit
            MeasurementUnit unitLocal = new MeasurementUnit();
            // GetUnit returns false only when not connected, which the check at the top of this
            // method already excludes.
            if (GetUnit(ref unitLocal) == false)
            {
                return false;
            }
            sysInfo.unit = unitLocal.unit;
            Bugout.WriteFile(DebugLevels.Record_Interface, "[MachineSettings], Machine Unit: {0}", unitLocal.unit.ToString());


            //Get total number of work offsets.
            if (GetNumWorkOffsets(ref exgOffsetNumber) == false)
            {
                return false;
            }
            // A control whose option flags are all unset still yields 1 work offset here.
            sysInfo.exgNumber = exgOffsetNumber;
            Bugout.WriteFile(DebugLevels.Record_Interface, "[MachineSettings], Total number of work offset: {0}", exgOffsetNumber);

            //Get total number of tool offsets. The return result should not greater than 999.
            if (GetToolNumber(ref toolOffsetNumber) == false)
            {
                return false;
            }
            sysInfo.toolOffsetnumber = toolOffsetNumber;
            // The count is narrowed to short for m_toolMaxNumber; values above 32767 would wrap
            // under this unchecked cast.
            m_toolMaxNumber = (short)toolOffsetNumber;
            Bugout.WriteFile(DebugLevels.Record_Interface, "[MachineSettings], Total tool number: {0}", toolOffsetNumber);

            //Get machine name.
            GetMachineName(out sysInfo.machineName);
            // The bool from GetMachineName is ignored; on failure machineName is the empty string
            // that method assigns.
            Bugout.WriteFile(DebugLevels.Record_Interface, "[MachineSettings], Machine Name ID: {0}", sysInfo.machineName);

            //Get controller tool offset memory type.
            sysInfo.toolOffsetMemoryType = MemoryType.FromControl; // keep this to read and write the tool list

            //Get controller decimalPlaces.
            int controlDecimal;
            // On a failed read, decimalPlaces keeps whatever sysInfo already held, not the default
            // 4 placed in the out value.
            if (GetControlTolerance(out controlDecimal))
            {
                sysInfo.decimalPlaces = controlDecimal;
            }

            //Get rotary table center
            ReadRotTableCenter(ref sysInfo);

            // wPosRefZero is logged even after a failed read; GetWAxisStrokeEnd assigns it before
            // checking Result, so it is always defined.
            double wPosRefZero;
            if (GetWAxisStrokeEnd(out wPosRefZero))
            {
                m_WReferenceZero = wPosRefZero;
            }
            Bugout.WriteFile(DebugLevels.Record_Interface, "[MachineSettings], W stroke end reference zero at W={0}", wPosRefZero);

            // Both out variables are reused for the vertical read below; after a failed read the
            // cached arrays and sysInfo keep their earlier values and only the log shows the
            // partial numbers.
            double plusLimit, minusLimit = 0;
            if (GetStrokeELBasePositionLimit(out plusLimit, out minusLimit))
            {
                m_strokeELBaseLimit = new double[2] { plusLimit, minusLimit };
                m_strokeELBaseLimit.CopyTo(sysInfo.HorizontalStrokeLimitation, 0);
            }
            Bugout.WriteFile(DebugLevels.Record_Interface, "[MachineSettings], the limit of StrokeEL Base Position is [{0}, {1}]", minusLimit, plusLimit);

            // GetStrokeELVerticalPositionLimit resets both outs to 0 first, so after a failed read
            // the log shows zeros or only a plus value.
            if (GetStrokeELVerticalPositionLimit(out plusLimit, out minusLimit))
            {
                m_strokeVerticalLimit = new double[2] { plusLimit, minusLimit };
                m_strokeVerticalLimit.CopyTo(sysInfo.VerticalAxisLimitation, 0);
            }
            Bugout.WriteFile(DebugLevels.Record_Interface, "[MachineSettings], the limit of StrokeEL Vertical Position is [{0}, {1}]", minusLimit, plusLimit);

            string apiVersion;
            // sysInfo.version is left untouched when the API version call throws.
            if (GetVersion(out apiVersion))
            {
                sysInfo.version = apiVersion;
            }

            return true;
        }

        /// <summary>
        /// Is probe loaded by M423 (true) or M420(false)
        /// </summary>
        /// <param name="isLoadProbeWithM423"></param>
        /// <returns></returns>
        public bool GetOptionalParameterLoadProbeWithM423(out bool isLoadProbeWithM423)
        {
            // A raw value of 0 from this configuration item means M423; any other value means
            // M420. On an exception the out value stays false and the method returns false.
            bool ret = false;
            int iTmp = 0;
            isLoadProbeWithM423 = false; // default is M420
            try
            {
                int style = 9;  // the value defined by Okuma, 9 means MeasuredEngType
                int subSystem = 1, subScript = 0, index = 10, form = 2;
                iTmp = (int)m_ospApiData.GetByStringToDouble((short)subScript, (short)subSystem, (short)index, (short)form, (short)style);  // return double need to be changed to int
                isLoadProbeWithM423 = (iTmp == 0) ? true : false;

                Bugout.WriteFile(DebugLevels.Record_Interface, string.Format("GetOptionalParameterLoadProbeWithM423 : {0} ", iTmp), false);

                ret = true;
            }
            catch (Exception ex)
            {
                Bugout.WriteFile(DebugLevels.Record_Interface, "GetOptionalParameterLoadProbeWithM423 " + ex.Message, false);
            }

            Bugout.WriteFile(DebugLevels.Record_Interface, string.Format("GetOptionalParameterLoadProbeWithM423 : {0}", ret), false);
            return ret;
        }

        /// <summary>
        /// Does it has sub spindle?
        /// </summary>
        /// <param name="hasSubSpindle"></param>
        /// <returns></returns>
        public bool GetOptionalParameterHasSubSpindle(out bool hasSubSpindle)
        {
            // A raw value of 0 means a sub spindle is present; any other value, or a failed read,
            // gives false.
            bool ret = false;
            int iTmp = 0;
            hasSubSpindle = false;
            try
            {
                int o = 2;
                int p = 14; // 14 is settings
                int q = 3;
                int s = 1;  // s is the style - 1 is array
                iTmp = (int)m_ospApiData.GetByStringToDouble((short)p, (short)o, (short)q, (short)s, 9);  // return double need to be changed to int

                hasSubSpindle = (iTmp == 0) ? true : false;

                Bugout.WriteFile(DebugLevels.Record_Interface, string.Format("GetOptionalParameterHasSubSpindle : {0} ", iTmp), false);
                ret = true;
            }
            catch (Exception ex)
            {
                Bugout.WriteFile(DebugLevels.Record_Interface, "GetOptionalParameterIsG13HasSubSpindle " + ex.Message, false);
            }

            Bugout.WriteFile(DebugLevels.Record_Interface, string.Format("GetOptionalParameterHasSubSpindle : {0}", ret), false);
            return ret;
        }

        /// <summary>
        /// GetOptionalParameterIsTwoTurrets -determines if a horizontal turret exists on machine
        /// </summary>
        /// <param name="isTwoTurrets">boolean output: signals a presence of a horizontal turret</param>
        /// <returns>true if translation is successful; otherwise false.</returns>
        public bool GetOptionalParameterIsTwoTurrets(out bool isTwoTurrets)
        {
            // Here a raw value of exactly 1 means two turrets, the opposite sense from the sub
            // spindle flag; 0 or any other value gives false.
            bool ret = false;
            int iTmp = 0;
            isTwoTurrets = false;
            try
            {
                int o = 2;
                int p = 14; // 14 is settings
                int q = 1;
                int s = 0;  // s is the style
                iTmp = (int)m_ospApiData.GetByStringToDouble((short)p, (short)o, (short)q, (short)s, 9);  // return double need to be changed to int

                Bugout.WriteFile(DebugLevels.Record_Interface, string.Format("GetOptionalParameterIsTwoTurrets : {0} ", iTmp), false);
                isTwoTurrets = (iTmp == 1) ? true : false;
                ret = true;
            }
            catch (Exception ex)
            {
                Bugout.WriteFile(DebugLevels.Record_Interface, "GetOptionalParameterIsTwoTurrets " + ex.Message, false);
            }

            Bugout.WriteFile(DebugLevels.Record_Interface, string.Format("GetOptionalParameterIsTwoTurrets : {0}", ret), false);
            return ret;
        }


        #region Cnc Interface  - private

        /// <summary>
        /// Write variable value which type is string to NC side.
        /// </summary>
        /// <param name="macNumber">variable index</param>
        /// <param name="strval">value string</param>
        /// <returns></returns>
        protected override bool WriteMacroVariableString(short macNumber, string strval)
        {
            // The variable is written in the subsystem of ActiveSpindle, so the same macNumber
            // addresses a different set after switching spindle. Example: macNumber 101 is stored
            // as a string at subscript 100 of index 4001; macNumber must be at least 1 to get a
            // non-negative subscript.
            if (m_bConnected == false)
                return false;

            bool ret = false;
            try
            {
                short tmpFlag = ActiveSpindle == eSpindleType.Sub ? (short)23 : (short)22;
                int majorIndex = 4001;
                short subScriptIndex = (short)(macNumber - 1);  // start index from 0-1999
                short minorIndex = 0;
                short type = 3;  // 0=double 1=int 2=long 3=string

                m_ospApiData.SetByString((short)tmpFlag, (short)majorIndex, subScriptIndex, minorIndex, (short)type, strval);
                ret = true;

                Bugout.WriteFile(DebugLevels.Record_Interface, string.Format(" WriteMacroVariable index={0} string={1} workDone={2}", macNumber, strval, ret), false);
            }
            catch (Exception ex)
            {
                Bugout.WriteFile(DebugLevels.Record_Interface, ex.Message, false);
            }
            return ret;
        }

        /// <summary>
        /// Read variable value which type is string to NC side.
        /// </summary>
        /// <param name="macNumber">variable index</param>
        /// <param name="strval">returned value</param>
        /// <returns></returns>
        protected override bool ReadMacroVariableString(short macNumber, ref string strval)
        {
            // Mirrors WriteMacroVariableString in subsystem choice and index mapping; strval keeps
            // the caller's value when the read throws.
            if (m_bConnected == false)
                return false;

            bool ret = false;
            try
            {
                short tmpFlag = ActiveSpindle == eSpindleType.Sub ? (short)23 : (short)22;
                int majorIndex = 4001;
                short subScriptIndex = (short)(macNumber - 1);  // start index from 0-1999
                short minorIndex = 0;
                short type = 3;  // 0=double 1=int 2=long 3=string

                strval = m_ospApiData.GetByString((short)tmpFlag, (short)majorIndex, subScriptIndex, minorIndex, (short)type);
                ret = true;

                Bugout.WriteFile(DebugLevels.Record_Interface, string.Format(" ReadMacroVariableiable index={0} string={1} workDone={2}", macNumber, strval, ret), false);
            }
            catch (Exception ex)
            {
                Bugout.WriteFile(DebugLevels.Record_Interface, ex.Message, false);
            }
            return ret;
        }



        /// <summary>
        /// Write picked value which type is double to NC side.
        /// </summary>
        /// <param name="macNumber">variable index</param>
        /// <param name="dval">value</param>
        /// <returns></returns>
        protected override bool WriteMacroVariableDbl(short macNumber, double dval)
        {
            // The value is formatted with the invariant culture. The reader parses it
            // back with NCConvert.StringToDouble.
            string strVal = dval.ToString(System.Globalization.CultureInfo.InvariantCulture);
            // Example: 12.5 is sent as the string 12.5 even where the local culture writes a
            // comma, so the control always sees a decimal point.
            return WriteMacroVariableString(macNumber, strVal);
        }

        /// <summary>
        /// Read variable value which type is double from NC side.
        /// </summary>
        /// <param name="macNumber">variable index</param>
        /// <param name="val">returned value</param>
        /// <returns></returns>
        protected override bool ReadMacroVariableDbl(short macNumber, ref double val)
        {
            // val is assigned even when the read fails, so callers must check the returned bool
            // before using it.
            string strVal = string.Empty;
            bool ret = ReadMacroVariableString(macNumber, ref strVal);
            val = Utilities.NCConvert.StringToDouble(strVal);
            return ret;
        }


        /// <summary>
        /// Read zero offset of machine ZX axes.
        /// </summary>
        /// <param name="xz">X and Z zero offset</param>
        /// <returns></returns>
        private bool ReadZeroOffSet_XZ(ref double[] xz)
        {
            // Reads items 0 and 1 of index 3636 in the ActiveSpindle subsystem. xz is replaced
            // before any read, so the log after the catch can index it even after a failed read.
            if (m_bConnected == false)
                return false;

            bool ret = false;
            try
            {
                xz = new double[2];

                // Query control for zero offsets for X,Z axes
                // xz[0]= X offset,xz[1]= Z offset

                short tmpFlag = ActiveSpindle == eSpindleType.Sub ? (short)23 : (short)22;
                int majorIndex = 3636;
                short subScriptIndex = 0;
                short minorIndex = 3;  // type system parameters
                xz[0] = m_ospApiData.GetByStringToDouble((short)tmpFlag, (short)majorIndex, subScriptIndex, 0, minorIndex);
                xz[1] = m_ospApiData.GetByStringToDouble((short)tmpFlag, (short)majorIndex, subScriptIndex, 1, minorIndex);
                ret = true;
            }
            catch (Exception ex)
            {
                Bugout.WriteFile(DebugLevels.Record_Interface, ex.Message, false);
            }

            Bugout.WriteFile(DebugLevels.Record_Interface, string.Format("ReadZeroOffSet_XYZ succeed: {0} and returning {1}, {2}", ret, xz[0], xz[1]), false);
            return ret;
        }

        /// <summary>
        /// Same shape as ReadZeroOffSet_XZ but reads index 3302 with style 2; xz[1] becomes
        /// pivotLength in GetMachineSettings.
        /// </summary>
        private bool ReadTurretCenterOffsetXZ(ref double[] xz)
        {
            if (m_bConnected == false)
                return false;

            bool ret = false;
            try
            {
                xz = new double[2];
                // Query control for turret center offsets for X,Z axes
                // xz[0]= X offset,xz[1]= Z offset
                short tmpFlag = ActiveSpindle == eSpindleType.Sub ? (short)23 : (short)22;
                int majorIndex = 3302;
                short subScriptIndex = 0;
                short minorIndex = 2;  // type system parameters
                xz[0] = m_ospApiData.GetByStringToDouble((short)tmpFlag, (short)majorIndex, subScriptIndex, 0, minorIndex);
                xz[1] = m_ospApiData.GetByStringToDouble((short)tmpFlag, (short)majorIndex, subScriptIndex, 1, minorIndex);
                ret = true;
            }
            catch (Exception ex)
            {
                Bugout.WriteFile(DebugLevels.Record_Interface, ex.Message, false);
            }

            Bugout.WriteFile(DebugLevels.Record_Interface, string.Format("ReadZeroOffSet_XYZ succeed: {0} and returning {1}, {2}", ret, xz[0], xz[1]), false);
            return ret;
        }

        /// <summary>
        /// Queries nothing from the control: it reports zero centers for both spindles and still
        /// marks them as read from the controller, so callers treat the zeros as valid values.
        /// </summary>
        protected override bool ReadRotTableCenter(ref MachineSysInfo sysInfo)
        {
            // Rotation center of main and sub spindle.
            double[] mainSpindleCenter = new double[3] { 0.0, 0.0, 0.0 };
            double[] subSpindleCenter = new double[3] { 0.0, 0.0, 0.0 };
            // the Rotary Center is not be read from the controller.
            double[] rotationPoint = new double[3] { 0, 0, 0 }; // not applicable to vtm as it does not have a rotating dial table for measurement
            sysInfo.RotationSettings = new RotationSettings(true, mainSpindleCenter, subSpindleCenter);
            sysInfo.RotationSettings.RotationCenterSubSpindle = rotationPoint;
            sysInfo.RotationSettings.ReadOKFromController = true;
            return true;
        }


        /// <summary>
        /// Read raw machine position and store it into <c>MachineAxes</c>
        /// </summary>
        /// <param name="axes">raw machine position</param>
        /// <returns></returns>
        public override bool ReadPosition(ref MachineAxes axes)
        {
            // Tries the XYZBC read first; if it returns false, for example when the control
            // answers the X item with a nonzero Result, the XZBC read rebuilds axes from scratch.
            bool ret = false;

            ret = ReadPosition_XYZBC(ref axes);
            if (ret == false)
                ret = ReadPosition_XZBC(ref axes);

            Bugout.WriteFile(DebugLevels.Record_Interface, string.Format("Get Position succeed: {0} and returning {1}", ret, axes.AxesString), false);
            return ret;
        }


        /// <summary>
        /// Read Position for cyderex   XZCB   added in for cyderex
        /// </summary>
        /// <param name="axes"></param>
        /// <returns></returns>
        private bool ReadPosition_XZBC(ref MachineAxes axes)
        {
            // Two-axis read: X and Z come from items 0 and 1 of index 3004, Y is forced to 0, and
            // offsets are removed per spindle. Here X loses the full zero offset, whereas the
            // XYZBC path subtracts half of it; for example, on the main spindle X 150 with offset
            // 40 gives 110.
            if (m_bConnected == false)
                return false;

            bool ret = false;
            try
            {
                axes = new MachineAxes();

                short tmpFlag = ActiveSpindle == eSpindleType.Sub ? (short)23 : (short)22;
                short majorIndex = 3004;
                short subIndex = 0;
                short style = 3;
                double[] xzOffset = new double[3];
                double[] roffset = new double[3];

                Bugout.WriteFile(DebugLevels.Record_Interface, "------------------------ Beginning of T mode of 'ReadPosition_XZBC' OSP -------------------------- ", false);

                axes.X = m_ospApiData.GetByStringToDouble((short)tmpFlag, majorIndex, subIndex, 0, style);
                axes.Y = 0.0;
                axes.Z = m_ospApiData.GetByStringToDouble((short)tmpFlag, majorIndex, subIndex, 1, style);
                Bugout.WriteFile(DebugLevels.Record_Interface, "ReadPosition_XZBC OSP coordinate XYZ(mm) = {0} ", axes.XYZ);

                // Only a value strictly above 0 selects style 18; zero or a negative value selects
                // style 20. The XYZBC path uses the same switch.
                double value = m_ospApiData.GetByStringToDouble(2, 903, 35, 11, 8);  // flag = m3 to determind the rotary value. PLC index 903[11]
                if (value > 0.0)
                {
                    axes.B = m_ospApiData.GetByStringToDouble((short)tmpFlag, 3056, subIndex, 0, 18);  // style = 18 - B-axis mach pos
                }
                else
                {
                    axes.B = m_ospApiData.GetByStringToDouble((short)tmpFlag, 3056, subIndex, 0, 20);  // style = 20 - Cs-axis real position
                }
                Bugout.WriteFile(DebugLevels.Record_Interface, "ReadPosition_XZBC OSP coordinate B(degree) = {0}, PLC G11={1} ", axes.B, value);

                // The raw amount is divided by 1000 before it is subtracted; for example a raw
                // 2500 removes 2.5 from B.
                axes.B -= m_ospApiData.GetByStringToDouble(2, 2904, 1484, 0, 8) / 1000.0; // - offset #7[3]
                Bugout.WriteFile(DebugLevels.Record_Interface, "ReadPosition_XZBC OSP coordinate B(degree) = {0} (Remove positioning offset)", axes.B);

                style = 17;
                // C comes from item 2 with style 17 and is later reduced by roffset[2], the C zero
                // offset.
                axes.C = m_ospApiData.GetByStringToDouble((short)tmpFlag, majorIndex, subIndex, 2, style);
                Bugout.WriteFile(DebugLevels.Record_Interface, "ReadPosition_XZBC OSP Rotary C (SettingUnitAngleA) = {0} with MachineCoords ", axes.C);

                if (ActiveSpindle == eSpindleType.Main)
                {
                    Bugout.WriteFile(DebugLevels.Record_Interface, string.Format("ReadPosition_XZBC active spindle is : {0} and axis B value is: {1}", ActiveSpindle.ToString(), axes.B), false);

                    // main spindle
                    if (!ReadZeroOffSet_XYZ(eSpindleType.Main, ref xzOffset, ref roffset))
                    {
                        // After a failed offset read, roffset keeps whatever the failed read left
                        // in it, which is zero unless that read reached the C item.
                        m_referenceZeroOffset.CopyTo(xzOffset, 0);
                    }

                    axes.X = axes.X - xzOffset[0];
                    axes.Z = axes.Z - xzOffset[2];
                    axes.C = axes.C - roffset[2];
                    Bugout.WriteFile(DebugLevels.Record_Interface, "ReadPosition_XYZBC main Spindle XYZ = ({0}) ", axes.XYZ);
                    Bugout.WriteFile(DebugLevels.Record_Interface, "ReadPosition_XYZBC main Spindle C = {0} ", axes.C);
                }
                else if (ActiveSpindle == eSpindleType.Sub)
                {
                    // sub spindle
                    axes.B = 180d - axes.B;

                    // B was mirrored just above, so 30 becomes 150. Z is measured from the offset
                    // back toward the spindle: Z 20 with offset 300 gives 280, while X still
                    // subtracts the offset directly.
                    if (!ReadZeroOffSet_XYZ(eSpindleType.Sub, ref xzOffset, ref roffset))
                    {
                        m_SubSpindleReferenceZero.CopyTo(xzOffset, 0);
                    }

                    axes.C = axes.C - roffset[2];
                    axes.X = axes.X - xzOffset[0];
                    axes.Z = xzOffset[2] - axes.Z;
                    Bugout.WriteFile(DebugLevels.Record_Interface, "ReadPosition_XZBC sub Spindle ...XYZ position = ({0})", axes.XYZ);

                    // Read W-axis
                    double wMachPos;
                    // W is read only for the sub spindle; GetCurrentStrokeEndPosition yields false
                    // and 0 for any other spindle, and its bool is ignored here.
                    GetCurrentStrokeEndPosition(out wMachPos);
                    axes.W = wMachPos;
                    Bugout.WriteFile(DebugLevels.Record_Interface, "ReadPosition_XZBC sub Spindle ...W position (remove offset) = {0}", axes.W);
                }

                ret = true;
                Bugout.WriteFile(DebugLevels.Record_Interface, string.Format("ReadPosition_XZBC succeed: {0} and returning {1}, ", ret, axes.XYZDisplayString), false);
            }
            catch (Exception ex)
            {
                Bugout.WriteFile(DebugLevels.Record_Interface, ex.Message, false);
            }

            Bugout.WriteFile(DebugLevels.Record_Interface, "------------------------ End of T mode of 'ReadPosition_XZBC' OSP -------------------------- ", false);
            return ret;
        }



        /// <summary>
        /// Has no try block and no connection check; the wrapper further down supplies both. It
        /// returns false only when the X read at item 4 leaves a nonzero Result, which is what
        /// sends ReadPosition to the XZBC path.
        /// </summary>
        private bool ReadPosition_XYZBC(eSpindleType curSpindle, ref MachineAxes axes)
        {
            // connection is checked in the parent function

            axes = new MachineAxes();
            double[] xyzNCOffset = new double[3];
            double[] abcNCOffset = new double[3];

            short tmpFlag = curSpindle == eSpindleType.Sub ? (short)23 : (short)22;
            short majorIndex = 3004;
            short subIndex = 0;
            short style = 3;

            Bugout.WriteFile(DebugLevels.Record_Interface, "------------------------ Beginning of 'ReadPosition_XYZBC' OSP -------------------------- ", false);

            axes.X = m_ospApiData.GetByStringToDouble((short)tmpFlag, majorIndex, subIndex, 4, style);
            if (m_ospApiData.Result != 0)
            {
                return false;
            }

            axes.Y = m_ospApiData.GetByStringToDouble((short)tmpFlag, majorIndex, subIndex, 5, style);
            axes.Z = m_ospApiData.GetByStringToDouble((short)tmpFlag, majorIndex, subIndex, 6, style);

            Bugout.WriteFile(DebugLevels.Record_Interface, "ReadPosition_XYZBC OSP (mm) XYZ = {0} ", axes.XYZ);

            double value = m_ospApiData.GetByStringToDouble(2, 903, 35, 11, 8);  // flag = m3 to determind the rotary value.
            if (value > 0.0)
            {
                axes.B = m_ospApiData.GetByStringToDouble((short)tmpFlag, 3056, subIndex, 0, 18);  // style = 18 - B-axis mach pos
            }
            else
            {
                axes.B = m_ospApiData.GetByStringToDouble((short)tmpFlag, 3056, subIndex, 0, 20);  // 20 - Cs axes
            }
            Bugout.WriteFile(DebugLevels.Record_Interface, "ReadPosition_XYZBC OSP (mm) B = {0}, PLC G11={1} ", axes.B, value);

            axes.B -= m_ospApiData.GetByStringToDouble(2, 2904, 1484, 0, 8) / 1000.0; // - offset #7[3]
            Bugout.WriteFile(DebugLevels.Record_Interface, "ReadPosition_XZBC OSP coordinate B(degree) = {0} (Remove positioning offset)", axes.B);

            // C uses item 2 with style 17; the style 3 read just after only feeds a log line and
            // never changes axes.
            axes.C = m_ospApiData.GetByStringToDouble((short)tmpFlag, majorIndex, subIndex, 2, 17);
            Bugout.WriteFile(DebugLevels.Record_Interface, "ReadPosition_XYZBC OSP (SettingUnitAngleA) C = {0} with MachineCoords ", axes.C);

            double temp = m_ospApiData.GetByStringToDouble((short)tmpFlag, majorIndex, subIndex, 2, 3);
            Bugout.WriteFile(DebugLevels.Record_Interface, "ReadPosition_XYZBC OSP (mmUnitSystem) C = {0} with MachineCoords -- temp test", temp);


            if (curSpindle == eSpindleType.Main)
            {
                // main spindle
                if (!ReadZeroOffSet_XYZ(eSpindleType.Main, ref xyzNCOffset, ref abcNCOffset))
                {
                    // Falls back to the cached main offsets; abcNCOffset is not restored, so C
                    // uses whatever the failed read left there.
                    m_referenceZeroOffset.CopyTo(xyzNCOffset, 0);
                }

                // xyzNCOffset[0] radius..
                axes.X = axes.X - xyzNCOffset[0] * 0.5;
                // X above subtracts half of the offset: X 120 with offset 200 gives 20. Y and Z
                // subtract their full offsets.
                axes.Y = axes.Y - xyzNCOffset[1]; 
                axes.Z = axes.Z - xyzNCOffset[2];
                axes.C = axes.C - abcNCOffset[2];
                Bugout.WriteFile(DebugLevels.Record_Interface, "ReadPosition_XYZBC main Spindle XYZ = ({0}) ", axes.XYZ);
                Bugout.WriteFile(DebugLevels.Record_Interface, "ReadPosition_XYZBC main Spindle C = {0} ", axes.C);
            }
            else if (curSpindle == eSpindleType.Sub)
            {
                // sub spindle
                axes.B = 180-axes.B;

                if (!ReadZeroOffSet_XYZ(eSpindleType.Sub, ref xyzNCOffset, ref abcNCOffset))
                {
                    // Override zero setting for sub spindle
                    m_SubSpindleReferenceZero.CopyTo(xyzNCOffset, 0);
                    Bugout.WriteFile(DebugLevels.Record_Interface, "ReadPosition_XYZBC use stored zeroOffset of XYZ = ({0})", xyzNCOffset);
                }
                // The sub spindle keeps the halved X offset but flips Y and Z: Y 10 with offset 50
                // gives 40.
                axes.X = axes.X - xyzNCOffset[0]*0.5;
                axes.Y = xyzNCOffset[1] - axes.Y;
                axes.Z = xyzNCOffset[2] - axes.Z;
                axes.C = axes.C - abcNCOffset[2];

                Bugout.WriteFile(DebugLevels.Record_Interface, "ReadPosition_XYZBC sub Spindle XYZ position = ({0}) ", axes.XYZ);
                Bugout.WriteFile(DebugLevels.Record_Interface, "ReadPosition_XYZBC sub Spindle C position = {0} ", axes.C);
                // Read W-axis
                double wMachPos;
                // Sub spindle W is the stroke end position with the W zero offset removed, read
                // for the active spindle.
                GetCurrentStrokeEndPosition(out wMachPos);
                axes.W = wMachPos;
                Bugout.WriteFile(DebugLevels.Record_Interface, string.Format("ReadPosition_XYZBC Sub Spinde --- axis B value is: {0}, W (remove offset)={1}", axes.B, axes.W), false);
            }
            Bugout.WriteFile(DebugLevels.Record_Interface, "------------------------ End of 'ReadPosition_XYZBC' OSP -------------------------- ", false);
            // Returns true even when the Y, Z, B or C reads went wrong, because only the X read's
            // Result is checked.
            return true;
        }


        /// <summary>
        /// Read Position size XYZCB
        /// </summary>
        /// <param name="axes"></param>
        /// <returns></returns>
        private bool ReadPosition_XYZBC(ref MachineAxes axes)
        {
            // Passes ActiveSpindle as the spindle and catches what the inner read throws; axes can
            // be left partly filled after such an exception.
            if (m_bConnected == false)
                return false;

            bool ret = false;
            try
            {
                ret = ReadPosition_XYZBC(this.ActiveSpindle, ref axes);
            }
            catch (Exception ex)
            {
                Bugout.WriteFile(DebugLevels.Record_Interface, ex.Message, false);
            }
            Bugout.WriteFile(DebugLevels.Record_Interface, string.Format("ReadPosition_XYZBC succeed: {0} and returning {1}", ret, axes.XYZDisplayString), false);
            return ret;
        }


        /// <summary>
        /// Read number of work offsets.
        /// </summary>
        /// <param name="number"></param>
        /// <returns></returns>
        private bool GetNumWorkOffsets(ref int number)
        {
            // Checks option flags from the largest count down and stops at the first one equal to
            // 1: 100, then 50, then 10, otherwise 1. A non-numeric flag makes Convert.ToInt32
            // throw, which returns false and leaves number as the caller passed it. No connection
            // check is made.
            bool ret = false;
            try
            {
                // Query control for machine type & export machine parameters
                // index  1906, sub-script 57 (machine identification bits)
                string val = m_ospApiData.GetByString(0, 1906, 57, 0, 8);
                if (!string.IsNullOrEmpty(val) && 1 == Convert.ToInt32(val))
                {
                    number = 100;
                    Bugout.WriteFile(DebugLevels.Record_Interface, string.Format("Okuma interface Get work offset number {0}", number), false);
                    return true;
                }

                // 50 systems if exists...
                val = m_ospApiData.GetByString(14, 2, 5, 5, 8);
                if (!string.IsNullOrEmpty(val) && 1 == Convert.ToInt32(val))
                {
                    number = 50;
                    Bugout.WriteFile(DebugLevels.Record_Interface, string.Format("Okuma interface Get work offset number {0}", number), false);
                    return true;
                }

                // 10 systems if exists....
                val = m_ospApiData.GetByString(14, 2, 5, 4, 8);
                if (!string.IsNullOrEmpty(val) && 1 == Convert.ToInt32(val))
                {
                    number = 10;
                    Bugout.WriteFile(DebugLevels.Record_Interface, string.Format("Okuma interface Get work offset number {0}", number), false);
                    return true;
                }

                number = 1;
                ret = true;
            }
            catch (Exception ex)
            {
                Bugout.WriteFile(DebugLevels.Record_Interface, ex.Message, false);
            }

            Bugout.WriteFile(DebugLevels.Record_Interface, string.Format("Okuma interface Get work offset number {0}", number), false);
            return ret;
        }

        /// <summary>
        /// Example: H05 parses to 5, which is written to m_InteractiveVariablesBase + 8; only if
        /// that write succeeds is 30.0 written to m_InteractiveVariablesBase + 7. A code that does
        /// not parse returns false before anything is written.
        /// </summary>
        public override bool SetActiveWorkOffset(string gcode)
        {
            bool ret = false;
            Bugout.WriteFile(DebugLevels.Record_Interface, string.Format("Active Work offset {0}", gcode), false);

            bool validFormat;
            int offset = Utilities.NCConvert.StringToInt(gcode.Replace("H", "").Trim(), out validFormat);
            if (!validFormat)
            {
                return false;
            }

            Bugout.WriteFile(DebugLevels.Record_Interface, string.Format("Active Work offset {0}", offset), false);
            ret = WriteMacroVariableDbl((short)(m_InteractiveVariablesBase + 8), offset);
            if (ret)
            {
                ret = WriteMacroVariable((short)(m_InteractiveVariablesBase + 7), 30.0);  // work offset change request
            }

            Bugout.WriteFile(DebugLevels.Record_Interface, string.Format("Active Work offset Request: H{0}", offset), false);
            return ret;
        }


        /// <summary>
        /// Does not query the control; it always returns false with an empty code.
        /// </summary>
        public override bool GetActiveWorkOffset(ref string gcode)
        {
            gcode = string.Empty;
            return false;
        }

        /// <summary>
        /// The first character of gcode is dropped and the rest parsed, so H3 reads subscript 2 of
        /// index 3468. Items 0, 5, 1 and 18 give X, Y, Z and B, and C uses item 2 with style 17. In
        /// diameter mode the stored X is halved, so 50 comes back as 25.
        /// </summary>
        public override bool GetWorkOffset(string gcode, ref MachineAxes axes)
        {
            if (m_bConnected == false)
                return false;

            bool ret = false;
            try
            {
                axes = new MachineAxes();
                short tmpFlag = ActiveSpindle == eSpindleType.Sub ? (short)23 : (short)22;
                short majorIndex = 3468;
                short subIndex = (short)(Utilities.NCConvert.StringToInt(gcode.Substring(1)) - 1);
                short style = 3;

                axes.X = m_ospApiData.GetByStringToDouble((short)tmpFlag, majorIndex, subIndex, 0, style);
                axes.X = IsXAxisRadius ? axes.X : axes.X / 2.0;
                axes.Y = m_ospApiData.GetByStringToDouble((short)tmpFlag, majorIndex, subIndex, 5, style);
                axes.Z = m_ospApiData.GetByStringToDouble((short)tmpFlag, majorIndex, subIndex, 1, style);
                axes.C = m_ospApiData.GetByStringToDouble((short)tmpFlag, majorIndex, subIndex, 2, 17);
                axes.B = m_ospApiData.GetByStringToDouble((short)tmpFlag, majorIndex, subIndex, 18, style);
                ret = true;
            }
            catch (Exception ex)
            {
                Bugout.WriteFile(DebugLevels.Record_Interface, ex.Message, false);
            }

            Bugout.WriteFile(DebugLevels.Record_Interface, System.Threading.Thread.CurrentThread.Name, false);
            Bugout.WriteFile(DebugLevels.Record_Interface, string.Format("Get work offset {0} succeed: {1} and returning {2}", gcode, ret, axes.AxesString), false);
            return ret;
        }

        /// <summary>
        /// Writes each axis separately, skipping any value at or below -1e+06 or whose m_axesMap
        /// entry is not positive, so a large negative value leaves that axis untouched. The
        /// subscript comes from gcode.Substring(1) as in GetWorkOffset, so both address the same
        /// offset. An exception partway leaves the earlier axes already written.
        /// </summary>
        public override bool SetWorkOffset(string gcode, MachineAxes axes)
        {
            if (m_bConnected == false)
                return false;

            bool ret = false;
            try
            {
                bool validFormat;
                int offset = Utilities.NCConvert.StringToInt(gcode.Replace("H", "").Trim(), out validFormat);

                short tmpFlag = ActiveSpindle == eSpindleType.Sub ? (short)23 : (short)22;
                short majorIndex = 3468;
                short subIndex = (short)(Utilities.NCConvert.StringToInt(gcode.Substring(1)) - 1);
                short style = 3;

                Bugout.WriteFile(DebugLevels.Record_Interface, "<Okuma OSP Interface> Set work offset - target XYZ values {0}", axes.XYZ);
                Bugout.WriteFile(DebugLevels.Record_Interface, "<Okuma OSP Interface> Set work offset - target ABC values {0}", axes.ABC);

                // okuma's way to write diameter is to write the diameter value, rather than double the diameter value to have a radius value
                if (axes.X > -1e+06 && m_axesMap[0] > 0)
                {
                    // Inverse of GetWorkOffset: in diameter mode 25 is stored as 50, which
                    // GetWorkOffset halves back to 25.
                    double XValue = IsXAxisRadius ? axes.X : axes.X * 2.0; // NOTE 2.0x preserves the diameter
                    m_ospApiData.SetByStringByDouble((short)tmpFlag, majorIndex, subIndex, 0, style, XValue);
                }
                if (axes.Y > -1e+06 && m_axesMap[1] > 0)
                {
                    var tempY = axes.Y;
                    m_ospApiData.SetByStringByDouble((short)tmpFlag, majorIndex, subIndex, 5, style, tempY);
                }
                if (axes.Z > -1e+06 && m_axesMap[2] > 0)
                {
                    var tempZ = axes.Z;
                    m_ospApiData.SetByStringByDouble((short)tmpFlag, majorIndex, subIndex, 1, style, tempZ);
                }
                if (axes.B > -1e+06 && m_axesMap[7] > 0)
                {
                    var tempB = axes.B;
                    // B is written to item 18 (BA axis), the item GetWorkOffset reads it from.
                    m_ospApiData.SetByStringByDouble((short)tmpFlag, majorIndex, subIndex, 18, style, tempB);
                }
                if (axes.C > -1e+06 && m_axesMap[8] > 0)
                {
                    var tempC = axes.C;
                    m_ospApiData.SetByStringByDouble((short)tmpFlag, majorIndex, subIndex, 2, 17, tempC);
                }
                ret = true;
            }
            catch (Exception ex)
            {
                Bugout.WriteFile(DebugLevels.Record_Interface, ex.Message, false);
            }

            Bugout.WriteFile(DebugLevels.Record_Interface, string.Format("SetWorkOffset succeed: {0} ", ret), false);
            return ret;
        }

        /// <summary>
        /// Get tool offset by TRW tool offset type.
        /// </summary>
        /// <param name="pocketNumber"></param>
        /// <param name="type"></param>
        /// <param name="value"></param>
        /// <returns></returns>
        private bool GetToolOffset(ushort pocketNumber, ToolOffsetType type, ref double value)
        {
            // Pocket 1 maps to subscript 0. Only WearZ (index 3803) and GeoZ (index 3616) are
            // read; any other type leaves value unchanged and still returns true.
            if (m_bConnected == false)
                return false;

            bool ret = false;
            if (this.ToolNumberOK(pocketNumber) == false)
                return false;

            int offset = pocketNumber;

            try
            {
                // Query control for tool offset value

                short tmpFlag = ActiveSpindle == eSpindleType.Sub ? (short)23 : (short)22;
                short majorIndex = 0;
                short style = 3;
                short subIndex = (short)(offset - 1);
                short minorIndex = 3;

                switch (type)
                {
                    case ToolOffsetType.WearZ:
                        majorIndex = 3803;
                        value = m_ospApiData.GetByStringToDouble((short)tmpFlag, majorIndex, subIndex, style, minorIndex);
                        break;
                    case ToolOffsetType.GeoZ:
                        majorIndex = 3616;
                        value = m_ospApiData.GetByStringToDouble((short)tmpFlag, majorIndex, subIndex, style, minorIndex);
                        break;
                }
                ret = true;
            }
            catch (Exception ex)
            {
                Bugout.WriteFile(DebugLevels.Record_Interface, ex.Message, false);
            }

            Bugout.WriteFile(DebugLevels.Record_Interface, string.Format("Get ToolOffset {0}, type is {1},value is {2}", pocketNumber, type.ToString(), value), false);
            return ret;
        }

        /// <summary>
        /// Get tool offset value by tool table type( may be CONTROL_TOOL_TABLE or PROBE_TOOL_TABLE).
        /// </summary>
        /// <param name="tableType"></param>
        /// <param name="tofsData"></param>
        /// <returns></returns>
        public override bool GetToolOffset(eToolTableType tableType, ref ToolOffsetData tofsData)
        {
            // Both reads always run because & does not short-circuit, and the result is true only
            // if both succeed. Radii are set to 0 because only lengths are read from the control.
            double l = 0, r = 0;
            bool ret1 = this.GetToolOffset(tofsData.toolOffsetNumber, ToolOffsetType.GeoZ, ref l);

            bool ret = this.GetToolOffset(tofsData.toolOffsetNumber, ToolOffsetType.WearZ, ref r);

            ToolOffsetTypeB toolOffsetTypeB = (ToolOffsetTypeB)tofsData;
            toolOffsetTypeB.GeomLength = l;
            toolOffsetTypeB.WearLength = r;
            toolOffsetTypeB.GeomRadius = 0;  // for longitudinal axis
            toolOffsetTypeB.WearRadius = 0;

            return (ret1 & ret);
        }


        /// <summary>
        /// Only WearZ writes to the control; GeoZ and every other type return true without writing.
        /// The subscript is toolOffsetNumber - 1, after ToolNumberOK accepts the number.
        /// </summary>
        public override bool SetToolOffset(eToolTableType tableType, ToolOffsetType type, ToolOffsetData tofsData)
        {
            if (m_bConnected == false)
                return false;

            bool ret = false;

            int offset = tofsData.toolOffsetNumber;

            if (this.ToolNumberOK((ushort)offset) == false)
                return false;

            try
            {
                short tmpFlag = ActiveSpindle == eSpindleType.Sub ? (short)23 : (short)22;
                short majorIndex = 0;
                short style = 3;
                short subIndex = (short)(offset - 1);
                short minorIndex = 3;
                switch (type)
                {
                    case ToolOffsetType.WearZ:
                        majorIndex = 3803;
                        m_ospApiData.SetByStringByDouble((short)tmpFlag, majorIndex, subIndex, style, minorIndex, tofsData.Value);
                        break;
                    case ToolOffsetType.GeoZ:
                        break;  //  reserved for vmt - don't allow geometry sets
                }

                ret = true;
            }
            catch (Exception ex)
            {
                Bugout.WriteFile(DebugLevels.Record_Interface, ex.Message, false);
            }
            Bugout.WriteFile(DebugLevels.Record_Interface, string.Format("UpdateToolOffset {0}, type is {1},value is {2}", offset, type.ToString(), tofsData.Value), false);
            return ret;
        }


        /// <summary>
        /// Get current tool offset number.
        /// </summary>
        /// <param name="pocketNumber"></param>
        /// <returns></returns>
        public override bool GetCurrentTool(ref int pocketNumber)
        {
            // The value is read as a double and truncated to int; pocketNumber keeps the caller's
            // value when the read throws.
            if (m_bConnected == false)
                return false;

            bool ret = false;
            try
            {
                short tmpFlag = ActiveSpindle == eSpindleType.Sub ? (short)23 : (short)22;  // = 0 for main & 1 for sub:
                short majorIndex = 2095;  // the dashboard tool #
                short subIndex = 0;
                short styleIndex = 0;
                short minorIndex = 9;
                pocketNumber = (int)m_ospApiData.GetByStringToDouble((short)tmpFlag, majorIndex, subIndex, styleIndex, minorIndex);

                ret = true;
            }
            catch (Exception ex)
            {
                Bugout.WriteFile(DebugLevels.Record_Interface, ex.Message, false);
            }

            Bugout.WriteFile(DebugLevels.Record_Interface, string.Format("Get Current Tool succeed: {0} and returning pocket number {1}", ret, pocketNumber), false);
            return ret;
        }


        /// <summary>
        /// Read tool number.
        /// </summary>
        /// <param name="num"></param>
        /// <returns></returns>
        protected bool GetToolNumber(ref int num)
        {
            // Reads the tool count in the ActiveSpindle subsystem and truncates it to int;
            // GetMachineSettings stores the result in m_toolMaxNumber.
            if (m_bConnected == false)
                return false;

            bool ret = false;
            try
            {
                //Query control for tool number

                short tmpFlag = this.ActiveSpindle == eSpindleType.Sub ? (short)23 : (short)22;
                short majorIndex = 2253;
                short subIndex = 0;
                short style = 4;
                short minorIndex = 8;
                num = (int)m_ospApiData.GetByStringToDouble((short)tmpFlag, majorIndex, subIndex, style, minorIndex);
                ret = true;
            }
            catch (Exception ex)
            {
                Bugout.WriteFile(DebugLevels.Record_Interface, ex.Message, false);
            }

            Bugout.WriteFile(DebugLevels.Record_Interface, string.Format("Get Tool number succeed: {0} and returning tool number {1}", ret, num), false);

            return ret;
        }

        /// <summary>
        /// Reset CNC - to stop the monitor
        /// </summary>
        /// <returns></returns>
        public override bool ResetCnc()
        {
            // Sends nothing to the control: when connected it only sets the cached last move and
            // measure speeds to -100 and returns true.
            if (m_bConnected == false)
                return false;

            m_lastMoveSpeed = -100;
            m_lastMeasureSpeed = -100;

            bool ret = true;

            Bugout.WriteFile(DebugLevels.Record_Interface, string.Format("Reset cnc succeed: {0} ", ret), false);
            return ret;
        }

        /// <summary>
        /// Load monitor program
        /// </summary>
        /// <returns></returns>
        public override bool LoadMonitorProgram()
        {
            // Example: okumamonitor.min becomes MD1:okumamonitor.min, while a name already
            // starting with MD1 in any case is left as is. The sub program file fills both sub
            // program arguments of SelectMainProgramL, with m_programName as the program to run.
            if (m_bConnected == false)
                return false;

            bool ret = false;
            try
            {
                // Load and initialize monitor program...
                // use MD1 bus for program files...  

                string prog = m_programFileName; // "okumamonitor.min"
                string prog2 = m_subProgramFileName;  // "okumamonitor.ssb"


                if (prog.ToUpper().StartsWith("MD1") == false)
                {
                    prog = "MD1:" + prog;   //  Where "MD1" is the program "file path" for monitor program to be loaded
                }

                if (prog2.ToUpper().StartsWith("MD1") == false)
                {
                    prog2 = "MD1:" + prog2;   //  Where "MD1" is the program "file path" for monitor program to be loaded
                }

                m_ospApiCmd.SelectMainProgramL(prog, prog2, prog2, m_programName, 0);  // all parameters  - most complete code execution

                ret = true;
            }
            catch (Exception ex)
            {
                Bugout.WriteFile(DebugLevels.Record_Interface, ex.Message, false);
            }

            Bugout.WriteFile(DebugLevels.Record_Interface, string.Format("Load Monitor succeed: {0}", ret), false);
            return ret;
        }


        /// <summary>
        /// Determines if monitor program is running
        /// </summary>
        /// <returns></returns>
        public override bool IsMonitorRunning()
        {
            // Running means the value read truncates to exactly 1; any other value, or an
            // exception, gives false.
            if (m_bConnected == false)
                return false;

            bool ret = false;
            try
            {
                short tmpFlag = ActiveSpindle == eSpindleType.Sub ? (short)23 : (short)22;  // = 0 for main & 1 for sub:
                int majorIndex = 1901;
                int subIndex = 0;
                int styleIndex = 0;
                short minorIndex = 8;

                double runFlag;
                runFlag = m_ospApiData.GetByStringToDouble((short)tmpFlag, (short)majorIndex, (short)subIndex, (short)styleIndex, minorIndex);
                ret = (int)runFlag == 1;
            }
            catch (Exception ex)
            {
                Bugout.WriteFile(DebugLevels.Record_Interface, "IsMonitorRunning Exception" + ex.Message, false);
            }

            Bugout.WriteFile(DebugLevels.Record_Interface, "IsMonitorRunning : " + ret.ToString(), false);
            return ret;
        }


        /// <summary>
        /// Determines if monitor program is correct for Spira Pro with 5axes mode and Okuma XZBC.
        /// </summary>
        /// <returns></returns>
        public override bool CheckMonitorProgram()
        {
            // In slave mode the check passes without querying the control. Otherwise the running
            // program name is trimmed, lowered and compared with m_programFileName, so
            // OKUMAMONITOR.MIN matches the default name but MD1:okumamonitor.min does not. There
            // is no connection check; a failed read returns false.
            if (m_slaveMode == true)
                return true;

            bool ret = false;
            string prog = string.Empty;
            try
            {
                short majorIndex = 5004;  // name of running program
                short tmpFlag = ActiveSpindle == eSpindleType.Sub ? (short)23 : (short)22;  // = 0 for main & 1 for sub:
                short subIndex = 0;
                short styleIndex = 0;
                short minorIndex = 9;

                prog = m_ospApiData.GetByString((short)tmpFlag, majorIndex, subIndex, styleIndex, minorIndex);
                StringBuilder sb = new StringBuilder();

                sb.Append("<Input>");
                sb.Append(string.Format("majorIndex {0}", majorIndex));
                sb.Append(string.Format("subSystem {0}", tmpFlag));
                sb.Append(string.Format("subScript {0}", subIndex));
                sb.Append(string.Format("minorIndex {0}", styleIndex));
                sb.Append(string.Format("style {0}", minorIndex));

                sb.Append("<Output>");
                sb.Append(string.Format("CheckMonitorProgram ProgramName {0}", prog));
                Bugout.WriteFile(DebugLevels.Record_Interface, sb.ToString(), false);

                ret = (prog.Trim().ToLower().Equals(this.m_programFileName));
            }
            catch (Exception ex)
            {
                Bugout.WriteFile(DebugLevels.Record_Interface, "CheckMonitorProgram " + ex.Message, false);
            }

            Bugout.WriteFile(DebugLevels.Record_Interface, string.Format("CheckMonitorProgram : {0}", ret), false);
            return ret;
        }


        /// <summary>
        /// Automatic DRO
        /// </summary>
        public override void DoDRO()
        {
            // Calls the inherited DROLoop directly on the calling thread.
            DROLoop();
        }


        /// <summary>
        /// Not supported here: returns false and leaves seated unchanged.
        /// </summary>
        public override bool CheckProbeSeated(string ProbeBitString, ref bool seated)
        {
            return false;
        }

        /*********************Machine settings***************************************/


        /// <summary>
        /// Get machine identification string
        /// </summary>
        /// <returns></returns>
        private string GetMachineID()
        {
            // Returns the raw identification string, expected as model and serial separated by a
            // space; it catches nothing, so both callers wrap it in try.
            short p = 14;  // system parameters
            short q = 5916;  // MACHINE_IDENTIFICATION
            short r = 0;
            short s = 0;  // style
            short attri = 9;
            return m_ospApiData.GetByString(p, q, r, s, attri);
        }

        public override bool GetMachineSerialNumber(out string serialnumber)
        {
            bool ret = false;
            serialnumber = "";
            try
            {
                // The serial is the second space-separated token; a string without a space throws
                // on [1], which returns false with serialnumber still holding the full ID, and two
                // consecutive spaces give an empty serial.
                serialnumber = GetMachineID();

                Bugout.WriteFile(DebugLevels.Record_Interface, string.Format("[Machine Settings] Machine ID : {0}", serialnumber), false);

                serialnumber = serialnumber.Split(' ')[1];// like "<model> <serial>"

                Bugout.WriteFile(DebugLevels.Record_Interface, string.Format("[Machine Settings] GetMachineSerialNumber: {0} ", serialnumber), false);

                ret = true;
            }
            catch (Exception ex)
            {
                Bugout.WriteFile(DebugLevels.Record_Interface, "GetMachineSerialNumber " + ex.Message, false);
            }

            return ret;
        }


        /// <summary>
        /// Takes the first space-separated token; unlike the serial, an ID without spaces still
        /// yields the whole string as the name.
        /// </summary>
        protected override bool GetMachineName(out string name)
        {
            bool ret = false;
            name = string.Empty;
            try
            {
                name = GetMachineID();

                name = name.Split(' ')[0];  // just the machine type

                Bugout.WriteFile(DebugLevels.Record_Interface, string.Format("GetMachineName : {0} ", name), false);
                ret = true;
            }
            catch (Exception ex)
            {
                Bugout.WriteFile(DebugLevels.Record_Interface, "GetMachineName " + ex.Message, false);
            }

            Bugout.WriteFile(DebugLevels.Record_Interface, string.Format("GetMachineName : {0}", ret), false);
            return ret;
        }

        protected override bool SetMeasureRotarySpeed(double MeasureSpeed)
        {
            // Goes through the string write path, so the value lands in the variable set of the
            // current ActiveSpindle at m_PersistedSettingsBase + 24.
            bool ret = WriteMacroVariableDbl((short)(m_PersistedSettingsBase + 24), MeasureSpeed);
            Bugout.WriteFile(DebugLevels.Record_Interface, string.Format("[Okuma OSP]  SetMeasureRotarySpeed {0}={1}", m_PersistedSettingsBase + 24, MeasureSpeed), false);
            return ret;
        }


        protected override bool SetRotarySpeed(double AngularSpeed)
        {
            // Same path as the measure speed, at m_PersistedSettingsBase + 6.
            bool ret = WriteMacroVariableDbl((short)(m_PersistedSettingsBase + 6), AngularSpeed);
            Bugout.WriteFile(DebugLevels.Record_Interface, string.Format("[Okuma OSP]  SetRotarySpeed {0}={1}", m_PersistedSettingsBase + 6, AngularSpeed), false);
            return ret;
        }

        /// <summary>
        /// The monitor receives 0 for Main and 1 for any other spindle at m_PersistedSettingsBase +
        /// 25. The write itself goes to the variable set of the current ActiveSpindle, so whether
        /// it runs before or after ActiveSpindle changes decides which set gets it.
        /// </summary>
        public override bool WriteActiveSpindleToMonitor(eSpindleType spindle)
        {
            //  spindle = 0 is the main spindle - spindle = 1 is the sub spindle...
            bool ret = WriteMacroVariableDbl((short)(m_PersistedSettingsBase + 25), (spindle == eSpindleType.Main ? 0 : 1));
            Bugout.WriteFile(DebugLevels.Record_Interface, string.Format("Write Active Spindle {0} : {1}", m_PersistedSettingsBase + 25, spindle.ToString()), false);
            return ret;
        }

        /// <summary>
        /// A raw value of 1 means Sub; anything else, or a failed read, gives Main. The subsystem
        /// is fixed and does not depend on ActiveSpindle.
        /// </summary>
        public override bool GetMachineSpindle(out eSpindleType spindle)
        {
            bool ret = false;
            spindle = eSpindleType.Main;
            try
            {
                int majorIndex = 1207;
                short subIndex = 5;  // macro command subsystem
                short subscriptIndex = 0;  // subscript index
                short minorIndex = 0;
                short styleIndex = 9;  // style is attribute.
                int iTmp = (int)m_ospApiData.GetByStringToDouble((short)subIndex, (short)majorIndex, (short)subscriptIndex, (short)minorIndex, (short)styleIndex);  // return double need to be changed to int

                spindle = iTmp == 1 ? eSpindleType.Sub : eSpindleType.Main;

                Bugout.WriteFile(DebugLevels.Record_Interface, string.Format("GetActiveSpindle : {0} ", iTmp), false);
                ret = true;
            }
            catch (Exception ex)
            {
                Bugout.WriteFile(DebugLevels.Record_Interface, "GetActiveSpindle " + ex.Message, false);
            }

            Bugout.WriteFile(DebugLevels.Record_Interface, string.Format("GetActiveSpindle : {0}", ret), false);
            return ret;
        }

        /// <summary>
        /// Read zero offset {X,Y,Z} and C of controller
        /// </summary>
        /// <param name="spindle"></param>
        /// <param name="xyz"></param>
        /// <param name="abc"></param>
        /// <returns></returns>
        private bool ReadZeroOffSet_XYZ(eSpindleType spindle, ref double[] xyz, ref double[] abc)
        {
            // xyz is replaced by a new array ordered X, Y, Z from items 0, 5 and 1. abc is not
            // replaced: only abc[2], the C offset from item 2 with style 17, is written, so
            // callers must pass an abc array of at least three elements, and the logs after the
            // catch index it too.
            if (m_bConnected == false)
                return false;

            bool ret = false;
            try
            {
                xyz = new double[3];
                short tmpFlag = spindle == eSpindleType.Sub ? (short)23 : (short)22;
                int majorIndex = 3636;
                short subIndex = 0;
                short minorIndex = 3;  // type system parameters
                xyz[0] = m_ospApiData.GetByStringToDouble((short)tmpFlag, (short)majorIndex, subIndex, 0, minorIndex);
                xyz[1] = m_ospApiData.GetByStringToDouble((short)tmpFlag, (short)majorIndex, subIndex, 5, minorIndex);
                xyz[2] = m_ospApiData.GetByStringToDouble((short)tmpFlag, (short)majorIndex, subIndex, 1, minorIndex);

                minorIndex = 17;
                abc[2] = m_ospApiData.GetByStringToDouble((short)tmpFlag, (short)majorIndex, subIndex, 2, minorIndex);
                ret = true;
            }
            catch (Exception ex)
            {
                Bugout.WriteFile(DebugLevels.Record_Interface, ex.Message, false);
            }

            Bugout.WriteFile(DebugLevels.Record_Interface, "[System Parameter 2] ZeroOffSet of XYZ (mm) = ({0})", xyz);
            Bugout.WriteFile(DebugLevels.Record_Interface, "[System Parameter 2] ZeroOffSet of C (SettingUnitAngleA) = {0}", abc[2]);
            return ret;
        }

        /// <summary>
        /// Read zero offset {W} of controller
        /// </summary>
        /// <param name="w"></param>
        /// <returns></returns>
        private bool ReadZeroOffSet_W(ref double w)
        {
            // Reads item 3 with style 2; w keeps the caller's value when the read throws, and
            // GetCurrentStrokeEndPosition subtracts it from the raw W position.
            if (m_bConnected == false)
                return false;

            bool ret = false;
            try
            {
                short tmpFlag = 22;  // always read w zero offset value from main spindle
                int majorIndex = 3636;
                short subIndex = 0;
                short minorIndex = 2;  // type system parameters
                w = m_ospApiData.GetByStringToDouble((short)tmpFlag, (short)majorIndex, subIndex, 3, minorIndex);

                Bugout.WriteFile(DebugLevels.Record_Interface, "[System Parameter 2] ZeroOffSet of W (SettingUnit) is {0}", w);
                ret = true;
            }
            catch (Exception ex)
            {
                Bugout.WriteFile(DebugLevels.Record_Interface, ex.Message, false);
            }

            return ret;
        }

        /// <summary>
        /// GetOptionalParameterLatheMode - determines Diameter or Radius mach value to be used
        /// </summary>
        /// <param name="isRadius">boolean output: true = Radius, false = Diameter </param>
        /// <returns>true if translation is successful; otherwise false.</returns>
        public bool GetOptionalParameterLatheMode(out bool isRadius)
        {
            // A raw value of 1 means radius and anything else diameter; radius is assumed when the
            // read throws.
            bool ret = false;
            int iTmp = 1;  // initial value is Radius
            isRadius = true;
            try
            {
                int o = 1;
                int p = 0;
                int q = 59;  // 59 - lathe - REPORT AXIS AS DIAMETER
                int s = 3;
                int attri = 8;
                iTmp = (int)m_ospApiData.GetByStringToDouble((short)p, (short)o, (short)q, (short)s, (short)attri);  // return double need to be changed to int

                isRadius = iTmp == 1;
                Bugout.WriteFile(DebugLevels.Record_Interface, string.Format("GetOptionalParameter LatheMode : {0} (0: Diameter, 1: Radius)", iTmp), false);
                ret = true;
            }
            catch (Exception ex)
            {
                Bugout.WriteFile(DebugLevels.Record_Interface, "GetOptionalParameter LatheMode" + ex.Message, false);
            }

            Bugout.WriteFile(DebugLevels.Record_Interface, string.Format("GetOptionalParameterLatheMode : {0}", ret), false);
            return ret;
        }



        /// <summary>
        /// Uses subsystem 0 and checks m_ospApiData.Result instead of catching, so an exception
        /// from the read reaches GetMachineSettings and its caller. position is assigned before the
        /// check and holds the raw value even when false is returned.
        /// </summary>
        private bool GetWAxisStrokeEnd(out double position)
        {
            short tmpFlag = 0;
            short majorIndex = 3636;
            short subIndex = 0;
            short style = 2;
            position = m_ospApiData.GetByStringToDouble((short)tmpFlag, majorIndex, subIndex, 3, style);

            if (m_ospApiData.Result != 0)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Plus limit from index 3984 and minus from 3985, both item 3 with style 2 in subsystem
        /// 23. It stops at the first nonzero Result, so plusLimit may already hold a value when
        /// false is returned; exceptions are not caught here.
        /// </summary>
        private bool GetStrokeELBasePositionLimit(out double plusLimit, out double minusLimit)
        {
            plusLimit = 0;
            minusLimit = 0;

            short tmpFlag = 23;
            short majorIndex = 3984;
            short subIndex = 0;
            short style = 2;

            plusLimit = m_ospApiData.GetByStringToDouble((short)tmpFlag, majorIndex, subIndex, 3, style);
            if (m_ospApiData.Result != 0)
            {
                return false;
            }

            majorIndex = 3985;
            minusLimit = m_ospApiData.GetByStringToDouble((short)tmpFlag, majorIndex, subIndex, 3, style);
            if (m_ospApiData.Result != 0)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Same pattern as the base limits, reading indexes 3986 and 3987 at item 1 with style 3.
        /// </summary>
        private bool GetStrokeELVerticalPositionLimit(out double plusLimit, out double minusLimit)
        {
            plusLimit = 0;
            minusLimit = 0;

            short tmpFlag = 23;
            short majorIndex = 3986;
            short subIndex = 0;
            short style = 3;

            plusLimit = m_ospApiData.GetByStringToDouble((short)tmpFlag, majorIndex, subIndex, 1, style);
            if (m_ospApiData.Result != 0)
            {
                return false;
            }

            majorIndex = 3987;
            minusLimit = m_ospApiData.GetByStringToDouble((short)tmpFlag, majorIndex, subIndex, 1, style);
            if (m_ospApiData.Result != 0)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Hands back a copy of the cached [plus, minus] pair so callers cannot change the cache;
        /// it is all zeros until GetMachineSettings reads the limits.
        /// </summary>
        public override bool GetStrokeEndHorizontalLimit(out double[] limit)
        {
            limit = new double[2];
            m_strokeELBaseLimit.CopyTo(limit, 0);
            return true;
        }

        /// <summary>
        /// Copy of the cached vertical [plus, minus] pair, zeros until GetMachineSettings reads it.
        /// </summary>
        public override bool GetStrokeEndVerticalLimit(out double[] limit)
        {
            limit = new double[2];
            m_strokeVerticalLimit.CopyTo(limit, 0);
            return true;
        }

        /// <summary>
        /// GetControlTolerance
        /// </summary>
        /// <param name="decimalPlace">output: current decimal place from machine.</param>
        /// <returns>true if translation is successful; otherwise false.</returns>
        public bool GetControlTolerance(out int decimalPlace)
        {
            // The raw value is truncated through int; 0 gives 3 decimal places and any other value
            // keeps 4. An exception returns false with 4 in the out value.
            decimalPlace = 4; // default use 4; 
            try
            {
                short o = 2;
                short p = 14;  // system parameter
                short q = 19;  // MACRO_DECIMAL_POINT
                short r = 0;  // subscript index
                short attri = 8;
                double indexTemp = (int)m_ospApiData.GetByStringToDouble((short)p, (short)o, (short)q, (short)r, (short)attri);  // return double need to be changed to int

                if (0.0 == indexTemp)
                {
                    decimalPlace = 3;
                }

                Bugout.WriteFile(DebugLevels.Record_Interface, string.Format("Macro Decimal Places : {0} ", indexTemp), false);
                return true;
            }
            catch (Exception ex)
            {
                Bugout.WriteFile(DebugLevels.Record_Interface, "Macro Decimal Places " + ex.Message, false);
            }
            return false;
        }


        /// <summary>
        /// Only the sub spindle has a W reading here; any other spindle returns false with 0.
        /// Example: a raw position of 350 with a W zero offset of 50 gives 300; if the offset read
        /// fails, the raw value is returned and the result is still true.
        /// </summary>
        public override bool GetCurrentStrokeEndPosition(out double strokeEndPosition)
        {
            strokeEndPosition = 0;

            if (this.ActiveSpindle != eSpindleType.Sub)
            {
                return false;
            }

            try
            {
                short tmpFlag = ActiveSpindle == eSpindleType.Sub ? (short)23 : (short)22;  // = 0 for main & 1 for sub:
                short majorIndex = 3004;  // stroke end position
                short subIndex = 0;
                short styleIndex = 2;
                strokeEndPosition = this.m_ospApiData.GetByStringToDouble((short)tmpFlag, majorIndex, subIndex, 3, styleIndex);
                Bugout.WriteFile(DebugLevels.Record_Interface, "GetCurrentStrokeEndPosition position = {0}", strokeEndPosition);

                // The stroke end position is still return mean stroke machine position which has offset
                double w0 = 0;
                if (ReadZeroOffSet_W(ref w0))
                {
                    strokeEndPosition = strokeEndPosition - w0;
                }
                return true;
            }
            catch (Exception ex)
            {
                Bugout.WriteFile(DebugLevels.Record_Interface, "[Error] GetCurrentStrokeEndPosition: {0}", ex.Message);
            }

            return false;
        }

        /// <summary>
        /// Reads the same current position; no separate expected value exists for this control.
        /// </summary>
        public override bool GetExpectedStrokeEndPosition(out double strokeEndPosition)
        {
            return this.GetCurrentStrokeEndPosition(out strokeEndPosition);
        }

        /// <summary>
        /// GetVersion of Okuma API
        /// </summary>
        /// <param name="version"></param>
        /// <returns></returns>
        public override bool GetVersion(out string version)
        {
            // version is the empty string when the API call throws.
            try
            {
                version = m_ospApiData.GetVersion();
                Bugout.WriteFile(DebugLevels.Record_Interface, string.Format("API Version : {0} ", version), false);
                return true;
            }
            catch (Exception ex)
            {
                version = string.Empty;
                Bugout.WriteFile(DebugLevels.Record_Interface, string.Format("Fail to Get API Version : {0} ", ex.Message), false);
            }
            return false;
        }

        /// <summary>
        /// Copies a macro file on the local file system, not through the OSP API, so it needs no
        /// connection. A relative controlPath is placed under the embedded macro folder, a rooted
        /// one is used as given, an empty one keeps the default folder, and missing folders are
        /// created.
        /// </summary>
        public override R UploadMacroProgram(string filepath, string filename, string controlPath, bool overwrite)
        {
            string destinationPath = ConstantDef.EMBEDDED_INSTALL_PATH + ConstantDef.EMBEDDED_MACRO_FOLDER;

            string srcFile = Path.Combine(filepath, filename);
            if (!string.IsNullOrWhiteSpace(controlPath))
            {
                if (!Path.IsPathRooted(controlPath))
                {
                    // push into destinationPath
                    destinationPath = Path.Combine(destinationPath, controlPath);
                    if (!Directory.Exists(destinationPath))
                    {
                        Bugout.WriteFile(DebugLevels.Record_Interface, "destinationPath " + destinationPath + "  not found.", true);
                        DirectoryUtils.CreateDirectoryRecursive(destinationPath);
                    }
                }
                else
                {
                    destinationPath = controlPath;  // is an absolute path.
                    if (!Directory.Exists(destinationPath))
                    {
                        Bugout.WriteFile(DebugLevels.Record_Interface, "destinationPath " + destinationPath + "  not found.", true);
                        DirectoryUtils.CreateDirectoryRecursive(destinationPath);
                    }
                }

            }

            string destFile = Path.Combine(destinationPath, filename);

            Bugout.WriteFile(DebugLevels.Record_Interface, "UploadMacroProgram " + srcFile + " to " + destFile, true);
            if (!File.Exists(srcFile))
            {
                Bugout.WriteFile(DebugLevels.Record_Interface, srcFile + " no found.", true);
                return R.Fail(srcFile + " no found.");
            }

            // The non-short-circuit | evaluates both sides; the copy runs when the target is
            // missing or overwrite is true, while an existing file with overwrite false is left
            // alone and success is still reported. File.Copy exceptions are not caught, and the
            // existence check after copying only logs.
            if (!File.Exists(destFile) | overwrite)
            {
                string dr = Path.GetDirectoryName(destFile);
                if (!Directory.Exists(dr))
                {
                    DirectoryUtils.CreateDirectoryRecursive(dr);
                }
                File.Copy(srcFile, destFile, overwrite: true);
                if (!File.Exists(destFile))
                {
                    Bugout.WriteFile(DebugLevels.Record_Interface, "UploadMacroProgram copy ERROR： " + srcFile + " to " + destFile + " ", true);
                }
                Bugout.WriteFile(DebugLevels.Record_Interface, "UploadMacroProgram successfully " + srcFile + " to " + destFile + " ", true);

            }

            return R.Success();
        }
        #endregion Cnc Interface  - public
    }
}

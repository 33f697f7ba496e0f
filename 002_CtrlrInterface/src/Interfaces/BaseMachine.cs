/*
 * Drives a controller-resident monitor program by writing numbered macro variables. Each command
 * first writes its parameters to slots at m_InteractiveVariablesBase plus an NTIFOffset, then
 * writes an opcode to OPCODEI; persistent settings go to slots at m_PersistedSettingsBase.
 * Completion is polled by reading back OPCODEI, LAST_OP and CMD_STATUS. Connect parses the
 * address, opens the link through a derived Connect(), stores a random sentry value and starts a
 * DRO thread. DROLoop, when a DoDRO override runs it, keeps a mutex-guarded deque of at most 25
 * recent positions, watches the sentry for monitor restarts and turns probe seat changes into
 * latched hit points and approach vectors.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using Utilities.LogFileOutput;
using System.Threading;
using Utilities;
using Utilities.Kinematics;
using Utilities.MachineDefinition;
using Utilities.EventArgs;
using Utilities.MachineObject;
using SupportInterface = Utilities.SupportInterface;

namespace CtrlrInterface.Interfaces
{
    /// <summary>
    /// Machine Class
    /// Components must contstruct lower level objects and use event handlers
    /// to communicate between objects.
    /// </summary>
    public abstract class BaseMachine : AbstractMachine, IMachine, IMachinePosition, IMachineWorkOffset, ITool, ISamplPosition, IPhysicalMachine, IPCDMonitor
    {
        #region Internal Members

        /// <summary>
        /// Holds the system information last assembled by GetMachineSettings, which GetMySysInfo
        /// returns. It stays a default instance until GetMachineSettings gets through every query.
        /// </summary>
        protected MachineSysInfo MysysInfo = new MachineSysInfo();
        protected bool m_slaveMode;
        protected int m_iport;
        protected string m_ipaddr;
        protected string m_vendorCode;
        protected string m_appName;
        protected string m_userPwd;
        protected int m_monitorMacro;
        protected bool m_supportManualPoint = false;
        /// <summary>
        /// Controller link used for macro, position, work offset, unit and program queries. A
        /// derived class must assign it before those calls are used; SetWorkOffset returns false
        /// while it is null.
        /// </summary>
        protected IController m_ctrlr = null;

        /// <summary>
        /// Base of the interactive slots: command targets, OPCODEI, LAST_OP, CMD_STATUS and the
        /// slave status and name are all this value plus an NTIFOffset. The 100 remains only when
        /// MachineAPI.MachineDef is null; otherwise the constructor replaces it.
        /// </summary>
        protected int m_InteractiveVariablesBase = 100;
        /// <summary>
        /// Base of the persisted slots that hold the unit code, sentry, pocket number, probing and
        /// G68 settings. The constructor replaces it under the same rule as the interactive base.
        /// </summary>
        protected int m_PersistedSettingsBase = 600;
        /// <summary>
        /// Address string that UpdateDroFifo hands to CheckProbeSeated; the constructor replaces it
        /// with the machine definition's ProbeBit.
        /// </summary>
        protected string m_ProbeBitString = "X0004.7 H";
        protected tagControllerType m_ctrlrType = tagControllerType.none;

        /// <summary>
        /// Current machine make.
        /// </summary>
        protected eControlModel m_oem;
        /// <summary>
        /// Set to the construction time's long time string, which gives each instance a label.
        /// </summary>
        public string TAG;

        // Probe trigger status bits
        protected const int TRIGGERED = 1;
        /// <summary>
        /// Bits of m_ProbeTriggerStatus. TRIGGERED (1) latches a detected hit, and ARMED (2) lets
        /// CheckProbeTriggered examine DRO points at all. INTARMED (8) records that the newest
        /// point showed the probe seated, so the next unseated point counts as a hit. SEATED (4) is
        /// cleared whenever a seated point arrives.
        /// </summary>
        protected const int ARMED = 2;
        protected const int SEATED = 4;
        protected const int INTARMED = 8;

        protected const string DONEBUTTON = "PMC Bit Definition for Done Button Here";
        protected const int STARTDELAY = 1;
        /// <summary>
        /// DRO_UPDATE_MSEC becomes m_lInterval when the DRO thread starts. DROLoop uses m_lInterval
        /// as its wait timeout.
        /// </summary>
        protected const int DRO_UPDATE_MSEC = 200;
        /// <summary>
        /// DROSIZE caps the DRO deque at 25 points. MINVECLEN (0.05) is the least distance an
        /// earlier seated point must lie from the hit point to define the approach vector.
        /// </summary>
        protected const int DROSIZE = 25;
        protected const double MINVECLEN = 0.05;
        protected const int WAIT_OBJECT_0 = 0;

        /// <summary>
        /// The two handles DROLoop waits on; InitDROThread creates m_DROEventHandle. When either
        /// one is signalled, the loop resets it and zeroes its timeout count.
        /// </summary>
        protected IntPtr m_DROEventHandle;
        protected IntPtr m_hDROReset;
        /// <summary>
        /// Wait timeout in milliseconds for DROLoop. A negative value ends the loop at its next
        /// pass, and zero makes it pass -1 to the wait call.
        /// </summary>
        protected int m_lInterval;
        protected bool m_bDoneButton;
        protected Thread DROThread;
        /// <summary>
        /// Bit set made from the probe constants. Zero means UpdateDroFifo stores points without
        /// reading the seat signal. Measure, SearchMeasure, PrehitMeasure and
        /// ResetMuanualPointStatus zero it; ArmManualProbe adds bits.
        /// </summary>
        protected long m_ProbeTriggerStatus;
        /// <summary>
        /// The DRO point at which CheckProbeTriggered detected the hit; GetLastHitPosition returns
        /// it while TRIGGERED is set.
        /// </summary>
        protected DroNProbe m_LastPoint;
        /// <summary>
        /// Unit approach vector computed together with m_LastPoint; GetLastProbingVector returns it
        /// while TRIGGERED is set.
        /// </summary>
        protected LASTVECTOR m_LastVector;

        /// <summary>
        /// Static, so every BaseMachine instance in the process shares this one mutex. It
        /// serialises access to m_DroPoints between the DRO thread and callers such as GetPosition
        /// and ArmManualProbe.
        /// </summary>
        protected static Mutex gMutex = new Mutex();
        #endregion

        /// <summary>
        /// Get System Information 
        /// </summary>
        public MachineSysInfo GetMySysInfo()
        {
            return this.MysysInfo;
        }

        #region Abstract Calls
        public abstract bool Disconnect();
        public abstract bool SetToolOffset(eToolTableType tableType, ToolOffsetType type, SupportInterface.ToolOffsetData tofsData);
        public abstract bool GetToolOffset(eToolTableType tableType, ref SupportInterface.ToolOffsetData toolOffsets);
        public abstract bool GetCurrentTool(ref int pocketNumber);
        public abstract bool LoadMonitorProgram();
        public abstract bool ResetCnc();
        #endregion

        #region DEBUG Section
        /// <summary>
        /// Last variable number and value logged by ReadMacroVariable. A read that repeats both is
        /// not logged again, so a variable polled in a loop only logs its changes.
        /// </summary>
        int debugMacNumber = 0;
        double debugValue = 0;

        /// <summary>
        /// The same suppression for GetCmdStatus, keyed on the CMD_STATUS address and the last
        /// value read.
        /// </summary>
        int debugCmdNumber = 0;
        int debugCmdRet = 0;

        #endregion

        #region Constructor
        /// <summary>
        /// DRO history. UpdateDroFifo pushes each sample at the front and pops from the back beyond
        /// DROSIZE, so index 0 is the newest reading and higher indexes are older.
        /// </summary>
        protected deque<DroNProbe> m_DroPoints = new deque<DroNProbe>();

        protected readonly long[] PmcDataTypeSize = new long[3] { 1, 2, 4 };

        /// <summary>
        /// Reads address, port, vendor, monitor macro and both variable bases from
        /// MachineAPI.MachineDef; when that is null, the field defaults stay. With UseMacroVar set,
        /// the bases come from NTIFSettings after ReadSettings; otherwise they come from the
        /// definition's VariablesBase and SettingsBase. The loop fills m_axesMap with each axis'
        /// offset for indexes below max_axis.
        /// </summary>
        public BaseMachine()
            : base()
        {
            this.TAG = DateTime.Now.ToLongTimeString();

            MachineDef machineDef = MachineAPI.MachineDef;
            if (machineDef != null)
            {
                m_ipaddr = machineDef.IpAddress;
                m_iport = machineDef.Port;
                this.m_oem = machineDef.CtrlrVendor;
                this.m_monitorMacro = machineDef.MonitorMacro;
                Bugout.WriteFile(DebugLevels.Important, "Monitor macro program number base is {0}", m_monitorMacro);

                Utilities.Settings.NTIFSettings.ReadSettings();
                m_InteractiveVariablesBase = (machineDef.UseMacroVar) ? Utilities.Settings.NTIFSettings.MKLclAddress : machineDef.VariablesBase;
                m_PersistedSettingsBase = (machineDef.UseMacroVar) ? Utilities.Settings.NTIFSettings.MKCmnAddress : machineDef.SettingsBase;
                m_ProbeBitString = machineDef.ProbeBit;

                for (short i = 0; i < (short)MachineAxesEnum.max_axis; ++i)
                {
                    this.m_axesMap[i] = machineDef.AxesOffset(i);
                }
            }

            // Only UpdateDroFifo sets this flag afterwards, when the sentry slot no longer matches
            // m_sentryValue.
            this.m_sentryError = false;
        }
        #endregion

        #region Telnet Session Operations

        /// <summary>
        /// Derived classes open the actual controller link here. The base returns false, so
        /// Connect(string, ...) fails unless this is overridden.
        /// </summary>
        protected virtual bool Connect()
        {
            return false;
        }

        /// <summary>
        /// Accepts "host:port" or "host port", since spaces become colons. With a separator after
        /// at least one character, host and port replace m_ipaddr and m_iport. With no separator,
        /// or with ":8193" (separator at index 0), the constructor's values stay. A non-numeric
        /// port returns false before any connection attempt. Example: "cnc01 8193" gives host
        /// "cnc01", port 8193.
        /// </summary>
        public virtual bool Connect(string cstr, string venderCode = "",
            string userPwd = "")
        {
            bool bRet = false;
            bool isi = false;

            cstr = cstr.Replace(' ', ':');
            int pos = cstr.IndexOf(':');

            if (pos > 0)
            {
                m_ipaddr = cstr.Substring(0, pos);
                m_iport = NCConvert.StringToInt(cstr.Substring(pos + 1), out isi);

                if (!isi) return false;
            }

            try
            {
                // Stored before the derived Connect() runs so that an override can read them.
                m_vendorCode = venderCode;
                m_userPwd = userPwd;

                bRet = this.Connect();

                // Create a random unique value between 1 and 10,000 and write it to the monitors persisted data
                // memory.  The monitor will then return it in the status thread so that other programs can 
                // detect an unexpected restart...
                if (bRet)
                {
                    // Set before the sentry write because WriteMacroVariable returns false while
                    // m_bConnected is clear.
                    this.m_bConnected = true;
                    if (NCGUtility.OEM != eOEMType.eSelvotro)
                    {
                        // Up to three attempts to store a random value in the persisted
                        // SENTRY_CHECK slot; a failed write resets it to 0 so the next attempt
                        // draws again. If m_sentryValue is already nonzero from an earlier
                        // connect, no attempt runs and the old value stays. The whole step is
                        // skipped for one OEM type, checked through NCGUtility.OEM.
                        for (short attempts = 0; attempts < 3; attempts++)
                        {
                            if (this.m_sentryValue == 0)
                            {
                                System.Random ran = new Random();
                                this.m_sentryValue = ran.Next(1, 10000);
                                if (WriteMacroVariable((short)(this.m_PersistedSettingsBase + (int)NTIFOffset.SENTRY_CHECK),
                                                                    this.m_sentryValue))
                                    break;
                                Bugout.WriteFile(DebugLevels.Important, "Writing Sentry Value failed");
                                this.m_sentryValue = 0;

                            }
                        }
                    }
                }

                if (bRet)
                {
                    // The DRO thread starts only after the sentry is stored, followed by a
                    // half-second sleep before returning.
                    bRet = InitDROThread();
                    Thread.Sleep(500);
                }
            }
            catch (Exception ex)
            {
                // Exceptions are logged and swallowed; bRet keeps whatever value it had when the
                // throw happened.
                Bugout.WriteException(ex);
                Bugout.CreateException(ex);
            }

            // The outcome is written back to m_bConnected. A failed DRO thread start therefore
            // leaves the machine marked disconnected even though the controller link opened.
            return (m_bConnected = bRet);
        }

        #endregion

        #region Macro Variable Access for CMM application

        public virtual bool DisconnectMonitor()
        {
            return false;
        }

        /// <summary>
        /// The base has no string macro access: both string methods return false unless overridden.
        /// </summary>
        protected virtual bool WriteMacroVariableString(short macNumber, string strval)
        {
            return false;
        }

        protected virtual bool ReadMacroVariableString(short macNumber, ref string strval)
        {
            return false;
        }

        /// <summary>
        /// Forwards to m_ctrlr only while connected. Every macro write in this class ends here and
        /// every macro read ends in ReadMacroVariableDbl, so overriding these two changes the
        /// transport for all slot access.
        /// </summary>
        protected virtual bool WriteMacroVariableDbl(short macNumber, double dval)
        {
            bool bRet = false;
            if (this.m_bConnected)
            {
                bRet = m_ctrlr.WriteMacroVariableDbl(macNumber, dval);
            }
            return bRet;
        }

        /// <summary>
        /// When not connected, val is left as passed and false is returned.
        /// </summary>
        protected virtual bool ReadMacroVariableDbl(short macNumber, ref double val)
        {
            bool bRet = false;
            if (this.m_bConnected)
            {
                bRet = m_ctrlr.ReadMacroVariableDbl(macNumber, ref val);
            }
            return bRet;
        }

        /// <summary>
        /// Refuses while disconnected, then writes and logs every call. Integer opcodes passed here
        /// are widened to double.
        /// </summary>
        public virtual bool WriteMacroVariable(short macNumber, double val)
        {
            if (!this.m_bConnected)
            {
                return false;
            }

            bool bRet = WriteMacroVariableDbl(macNumber, val);

            Bugout.WriteFile(DebugLevels.Information,
                string.Format("[BaseMachine] WriteMacroVariable var={0} double={1} ",
                                    macNumber, val), false);

            return bRet;
        }

        /// <summary>
        /// Behaves exactly like WriteMacroVariable; only the log prefix differs.
        /// </summary>
        public virtual bool WriteMonitorControlVariable(short macNumber, double val)
        {
            if (!this.m_bConnected)
            {
                return false;
            }

            bool bRet = WriteMacroVariableDbl(macNumber, val);

            Bugout.WriteFile(DebugLevels.Information,
                string.Format("BaseMachine WriteMacroVariable var={0} double={1} ",
                                    macNumber, val), false);

            return bRet;
        }

        /// <summary>
        /// Each element must be a boxed KeyValuePair&lt;int, double&gt;, otherwise the cast throws.
        /// Keys are cast to short, so numbers above 32767 wrap. Writing continues past failures,
        /// and the result is that of the last write only. An empty list returns false.
        /// </summary>
        public virtual bool WriteMacroVariableBlock(ArrayList varList)
        {
            bool bRet = false;

            if (!this.m_bConnected)
            {
                return false;
            }
            else
            {
                if (varList.Count > 0)
                {
                    IEnumerator en = varList.GetEnumerator();
                    while (en.MoveNext())
                    {
                        KeyValuePair<int, double> kp = (KeyValuePair<int, double>)en.Current;
                        short varname = (short)kp.Key;
                        double val = kp.Value;
                        bRet = WriteMacroVariableDbl(varname, val);

                        Bugout.WriteFile(DebugLevels.Information,
                            string.Format(" WriteMacroVariable var={0} double={1} ", varname, val), false);
                    }
                }
            }

            return bRet;
        }

        /// <summary>
        /// Numbers of four or more digits whose decimal text starts with 9 count as protected
        /// custom programs. For example, 9001 and 95000 qualify. 900 has only three digits and does
        /// not, and negative numbers never do because their text begins with '-'.
        /// </summary>
        private bool isProtectedCustomProgram(int runNum) 
        {
            string runnum = runNum.ToString();
            if (runnum.Length > 3 && runnum.StartsWith("9"))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Matches the monitor macro number plus 1, 2, 5, 6, 7 or 8, and the custom range above;
        /// plus 3 and plus 4 are not in the set. With m_monitorMacro 8000, 8001 and 8006 return
        /// true, while 8003 returns false and is logged.
        /// </summary>
        public virtual bool isSlaveApplicationRunning(int runNum)
        {
            bool running = false;

            // Slave programs, as well as custom programs starting with 9
            if ((runNum == m_monitorMacro + 1) || (runNum == m_monitorMacro + 2) ||
                (runNum == m_monitorMacro + 5) || (runNum == m_monitorMacro + 6) ||
                (runNum == m_monitorMacro + 7) || (runNum == m_monitorMacro + 8) ||
                isProtectedCustomProgram(runNum)
                )
            {
                running = true;
            }
            else
            {
                Bugout.WriteFile(DebugLevels.Important,
                    "<isSlaveProgramRunning> DCM monitor number ={0}, Running program number={1}",
                    m_monitorMacro + 1, runNum);
            }

            return running;
        }

        /// <summary>
        /// Reads a double and rounds half away from zero: 2.5 gives 3, -2.5 gives -3, 2.49 gives 2.
        /// val is assigned even when the read fails, in which case it comes from dval's initial 0.
        /// </summary>
        protected bool ReadMacroVariable(int macNumber, ref int val)
        {
            if (!this.m_bConnected)
            {
                return false;
            }

            double dval = 0;

            bool bRet = ReadMacroVariableDbl((short)macNumber, ref dval);

            val = (int)(dval + ((dval < 0.0) ? -0.5 : 0.5));

            // don't flood the debug file with the heartbeat macro...
            if ((debugMacNumber != macNumber) || (debugValue != dval))
            {
                debugMacNumber = macNumber;
                debugValue = dval;

                Bugout.WriteFile(DebugLevels.Information,
                    string.Format(" ReadMacroVariable var={0} double={1} -> round={2}",
                                        macNumber, dval, val), false);
            }

            return bRet;
        }

        /// <summary>
        /// Program names live in the slot as numbers. The slot is read through ReadMacroVariable
        /// and the rounded integer becomes text, so an empty slot yields "0".
        /// </summary>
        protected bool ReadProgramNameVariable(int macNumber, ref string strVal)
        {
            if (!this.m_bConnected)
            {
                return false;
            }

            bool bRet = false;

            if (!bRet)
            {
                int val = 0;
                bRet = ReadMacroVariable(macNumber, ref val);
                strVal = val.ToString();
            }

            Bugout.WriteFile(DebugLevels.Information,
                string.Format(" ReadMacroVariable var={0} string={1}",
                                    macNumber, strVal), false);

            return bRet;
        }

        #endregion

        #region Initialize

        /// <summary>
        /// Case-insensitive match against GlobalConstParameters.CounterName. GetWorkOffset treats a
        /// match as a connection check and returns all-zero axes without querying the controller.
        /// Null input returns false.
        /// </summary>
        protected bool CheckIsMachineWorkOffsetQuery(string gcode)
        {
            if (gcode == null)
            {
                Bugout.WriteFile(DebugLevels.Information, "gcode wasn't valid");
                return false;
            }

            bool isValid = false;
            isValid = gcode.ToUpper() == GlobalConstParameters.CounterName.ToUpper();

            Bugout.WriteFile(DebugLevels.Information,
                string.Format("CtrlrInterface.Interfaces.BaseInterface.CheckIsMachineWorkOffsetQuery({0}) ret = {1}",
                                    gcode, isValid),
                false);

            return isValid;
        }

        /// <summary>
        /// Clears the range [start, end) to 0.0 and then stores -100 in both last-speed fields. The
        /// long bounds are cast to short before use.
        /// </summary>
        public virtual bool InitializeData(long start, long end)
        {
            bool bRet = InitMacroVariables((short)start, (short)end, 0.0);

            this.m_lastMoveSpeed = -100.0;
            this.m_lastMeasureSpeed = -100.0;

            return bRet;
        }

        /// <summary>
        /// Zeroes the handshake slots in this order: CMD_STATUS, LAST_OP, OPCODEI, then the slave
        /// program name. No write result is checked, and the method returns true in every case.
        /// </summary>
        public virtual bool ResetMonitorProgram()
        {
            this.PutCmdStatus(0);
            this.PutLastOp(0);
            this.PutOpcodei(0);

            CleanSlaveProgram();

            return true;
        }

        /// <summary>
        /// After this, CheckExecuteProgramForSlaveMode reads "0" and reports that no program is
        /// waiting.
        /// </summary>
        public virtual bool CleanSlaveProgram()
        {
            if (!this.m_bConnected)
            {
                return false;
            }

            WriteMacroVariableDbl(
                (short)(m_InteractiveVariablesBase + (int)NTIFOffset.SLAVE_PROGRAM_NAME),
                0.0);

            return true;
        }

        /// <summary>
        /// End is exclusive, and the loop stops at the first failed write: start 100, end 105
        /// writes 100 through 104. When start is not below end, nothing is written and false is
        /// returned, but the range is still logged as cleared.
        /// </summary>
        public virtual bool InitMacroVariables(short start, short end, double value)
        {
            bool bRet = false;

            for (long i = start; i < end; i++)
            {
                bRet = WriteMacroVariable((short)i, value);
                if (!bRet)
                    break;
            }

            Bugout.WriteFile(DebugLevels.Important,
                "The Macro Variables ({0} ~ {1}) are cleared to {2}. ",
                    start, end, value);

            return bRet;
        }

        public virtual bool GetConnected()
        {
            return m_bConnected;
        }

        /// <summary>
        /// Return true if there is not operation in progress.
        /// </summary>
        public virtual bool IsExecutionCompleted(ref Int64 lastop)
        {
            // Also returns false when LAST_OP cannot be read.
            bool retValue = false;

            if (this.GetLastOp(ref lastop))
            {
                // Greater than zero just mean the last operation is happened.
                // It just return success, not means the operation was success... 
                // the cmdStatus will be updated for that.
                if (lastop > 0)
                {
                    retValue = true;
                }
                else
                {
                    retValue = false;
                }
            }

            return retValue;
        }

        /// <summary>
        /// Machine ready.
        /// </summary>
        public virtual bool IsMachineReady()
        {
            // Ready means OPCODEI reads zero or below. A positive value, such as an opcode just
            // written by Move, makes this false, and so does a failed read.
            Int64 opcode = -1;

            return (this.GetOpcodei(ref opcode) && (opcode <= 0));
        }
        #endregion

        #region Cancel Function
        /// <summary>
        /// Make the monitor to cancel the current task.
        /// </summary>
        public virtual bool PutOpcodei(Int64 newVal)
        {
            // Every command in this class is issued by writing OPCODEI, and writing 0, as
            // ResetMonitorProgram does, clears it. The Int64 is narrowed to int.
            if (!this.m_bConnected) return false;

            return WriteMacroVariable((short)(this.m_InteractiveVariablesBase + (int)NTIFOffset.OPCODEI), (int)newVal);
        }

        /// <summary>
        /// Just to write 0 to the last operation, because the sample monitor don't implement this.
        /// </summary>
        public virtual bool PutLastOp(Int64 newVal)
        {
            // A 0 written here is what IsExecutionCompleted later reads as not completed.
            if (!this.m_bConnected) return false;

            return WriteMacroVariable((short)(this.m_InteractiveVariablesBase + (int)NTIFOffset.LAST_OP), (int)newVal);
        }

        /// <summary>
        /// Get last operation result to deternmine complete.
        /// </summary>
        public virtual bool GetLastOp(ref Int64 val)
        {
            if (!this.m_bConnected) return false;

            bool bret = false;
            int tempVal = 0;

            // The address is narrowed to short and widened back, matching the short addresses used
            // on the write side.
            bret = ReadMacroVariable(
                (int)(short)(this.m_InteractiveVariablesBase + (int)NTIFOffset.LAST_OP),
                ref tempVal);

            Bugout.WriteFile(DebugLevels.Information,
                "get_LastOp read variable {0} and is returning {1}",
                (this.m_InteractiveVariablesBase + (int)NTIFOffset.LAST_OP), bret);

            val = tempVal;

            return bret;
        }

        public virtual bool GetCmdStatus(ref Int64 val)
        {
            if (!this.m_bConnected) return false;

            bool bret = false;
            int tempVal = 0;

            bret = ReadMacroVariable(
                (int)(short)(this.m_InteractiveVariablesBase + (int)NTIFOffset.CMD_STATUS),
                ref tempVal);

            // Logs only when the address or value differs from the previous call.
            if ((this.debugCmdNumber != (m_InteractiveVariablesBase + (int)NTIFOffset.CMD_STATUS)) ||
                    (this.debugCmdRet != tempVal))
            {
                this.debugCmdNumber = m_InteractiveVariablesBase + (int)NTIFOffset.CMD_STATUS;
                this.debugCmdRet = tempVal;
                Bugout.WriteFile(DebugLevels.Information,
                    "get_CmdStatus read variable [{0} = {1}] and is returning {2}",
                    (this.m_InteractiveVariablesBase + (int)NTIFOffset.CMD_STATUS), tempVal, bret);
            }

            val = tempVal;

            return bret;
        }

        public virtual bool PutCmdStatus(Int64 newVal)
        {
            if (!this.m_bConnected) return false;

            return WriteMacroVariable((short)(this.m_InteractiveVariablesBase + (int)NTIFOffset.CMD_STATUS), (int)newVal);
        }

        #endregion

        #region GeometryStartup
        /// <summary>
        /// Set CMM Speed.
        /// </summary>
        protected bool SetMoveSpeed(double speed)
        {
            // The caller's speed is cached before conversion, while CMM_SPEED receives the value
            // after MMToUnits. Move, MoveAxis and the measure methods call this before writing any
            // target.
            m_lastMoveSpeed = speed;

            MMToUnits(ref speed);

            bool bRet = WriteMacroVariableDbl(
                (short)(this.m_InteractiveVariablesBase + (int)NTIFOffset.CMM_SPEED),
                speed);

            Bugout.WriteFile(DebugLevels.Information, "  SetMoveSpeed {0}", speed);
            return bRet;
        }

        /// <summary>
        /// Accepts the speed without writing anything and reports success.
        /// </summary>
        protected bool SetMeasureSpeed(double MeasureSpeed)
        {
            return true;
        }

        /// <summary>
        /// The speed is written as given; MoveRotaryAxis has already applied MMToUnits before
        /// calling.
        /// </summary>
        protected virtual bool SetRotarySpeed(double AngularSpeed)
        {
            bool bRet = WriteMacroVariableDbl(
                (short)(this.m_InteractiveVariablesBase + (int)NTIFOffset.CMM_ROT_SPEED),
                AngularSpeed);
            Bugout.WriteFile(DebugLevels.Information, "  SetRotarySpeed {0}", AngularSpeed);
            return bRet;
        }

        /// <summary>
        /// Returns true without writing, so MeasureRotary goes straight on to
        /// WriteRotaryMeasureValues unless this is overridden.
        /// </summary>
        protected virtual bool SetMeasureRotarySpeed(double MeasureSpeed)
        {
            return true;
        }

        public virtual bool SetUnit(MeasurementUnits unit)
        {
            // Metric is stored as code 21 (G21) and anything else as 20 (G20). That code, not the
            // enum, goes to the persisted unit variable.
            m_lastUnit = (uint)(unit == MeasurementUnits.mm ? 21 : 20);

            bool bRet = WriteMacroVariableDbl(
                (short)(this.m_PersistedSettingsBase + (int)NTIFOffset.UNIT_CODE),
                this.m_lastUnit);

            Bugout.WriteFile(DebugLevels.Information, "  SetUnit G{0}", unit);

            return bRet;
        }

        /// <summary>
        /// Slave mode makes CheckMonitorProgram and IsMonitorRunning succeed without asking the
        /// controller. It also makes ExitMonitor refuse and lets SuspendMonitor refuse while the
        /// slave program executes.
        /// </summary>
        public virtual void SetSlaveMode(bool slaveMode)
        {
            m_slaveMode = slaveMode;
        }

        /// <summary>
        /// The hit count goes to ProbeHits, and the range goes to ProbeRange only if the first
        /// write worked. Both results are discarded, so the caller cannot see a failure.
        /// </summary>
        public virtual void SetProbing(UInt32 numHits, double rangeCheck)
        {
            if (!this.m_bConnected) return;

            bool bRet = WriteMacroVariable(
                (short)(this.m_PersistedSettingsBase + (int)NTIFOffset.ProbeHits),
                (int)numHits);
            if (bRet)
            {
                WriteMacroVariable(
                    (short)(this.m_PersistedSettingsBase + (int)NTIFOffset.ProbeRange),
                    rangeCheck);
            }
        }

        /// <summary>
        /// The change may have no effect if less than none of the mode (monitor or slave) are not running.
        /// </summary>
        public virtual bool ChangeSlaveStateVariableValue(SlaveState state)
        {
            if (!this.m_bConnected) return false;

            bool bRet =
                WriteMacroVariable((short)(this.m_InteractiveVariablesBase + (int)NTIFOffset.SLAVE_PROGRAM_STATUS),
                (int)state);

            // For EXIT, SuspendMonitor also runs. In slave mode it rereads the status slot, which
            // now holds EXIT rather than EXECUTE, so the suspend opcode is written. The return
            // value reflects only the status write.
            if (state == SlaveState.EXIT)
            {
                this.SuspendMonitor();
            }

            return bRet;
        }

        protected virtual bool GetSlaveStatus(ref int rvs)
        {
            return this.ReadMacroVariable(
                (int)(short)(this.m_InteractiveVariablesBase + (int)NTIFOffset.SLAVE_PROGRAM_STATUS),
                ref rvs);
        }

        protected virtual bool GetSlaveProgram(ref string rvp)
        {
            return this.ReadProgramNameVariable(
                (int)(short)(this.m_InteractiveVariablesBase + (int)NTIFOffset.SLAVE_PROGRAM_NAME),
                ref rvp);
        }

        /// <summary>
        /// Check slave status and, if waiting, return the slave program name.
        /// </summary>
        public virtual bool CheckExecuteProgramForSlaveMode(ref string programName)
        {
            // programName is cleared first. A name is read only while the status slot equals NONE,
            // and "0" or an empty name turns the result false. When the status read succeeds with
            // any other state, the method returns true with an empty name, so callers must also
            // test the name.
            if (!this.m_bConnected) return false;

            int status = 0;
            programName = string.Empty;

            bool bRet = this.GetSlaveStatus(ref status);
            if (bRet && (status == (int)SlaveState.NONE))
            {
                bRet = GetSlaveProgram(ref programName);
                if ((programName == "0") || string.IsNullOrEmpty(programName))
                    bRet = false;
            }

            Bugout.WriteFile(DebugLevels.Information,
                    string.Format("Check Execute Program For Direct Connect Mode {0}",
                        programName), false);

            return bRet;
        }

        /// <summary>
        /// Returns the newest DRO point, not a fresh controller read.
        /// </summary>
        public virtual bool GetCounters(ref MachineAxes axes)
        {
            return this.GetPosition(ref axes);
        }

        protected virtual bool ReadLastHitValues(ref double x, ref double y, ref double z,
           ref double a, ref double b, ref double c,
           ref double u, ref double v, ref double w)
        {
            // Reads X, Y, Z, A, B and C in that order and stops at the first failure, leaving
            // later outputs as passed in. u, v and w are never read, and only the X, Y and Z reads
            // are logged.
            bool bRet = ReadMacroVariableDbl((short)(m_InteractiveVariablesBase +
                (int)NTIFOffset.LAST_HIT_MPOS_X), ref x);
            Bugout.WriteFile(DebugLevels.Information,
                "  Read X Hit ({0}) = {1} ret={2}",
                    (m_InteractiveVariablesBase + (int)NTIFOffset.LAST_HIT_MPOS_X), x, bRet);

            if (bRet)
                bRet = ReadMacroVariableDbl((short)(m_InteractiveVariablesBase +
                    (int)NTIFOffset.LAST_HIT_MPOS_Y), ref y);
            Bugout.WriteFile(DebugLevels.Information,
                "  Read Y Hit ({0}) = {1} ret={2}",
                    (m_InteractiveVariablesBase + (int)NTIFOffset.LAST_HIT_MPOS_Y), y, bRet);

            if (bRet)
                bRet = ReadMacroVariableDbl((short)(m_InteractiveVariablesBase +
                    (int)NTIFOffset.LAST_HIT_MPOS_Z), ref z);
            Bugout.WriteFile(DebugLevels.Information,
                "  Read Z Hit ({0}) = {1} ret={2}",
                    (m_InteractiveVariablesBase + (int)NTIFOffset.LAST_HIT_MPOS_Z), z, bRet);

            if (bRet)
                bRet = ReadMacroVariableDbl((short)(m_InteractiveVariablesBase +
                   (int)NTIFOffset.LAST_HIT_MPOS_A), ref a);

            if (bRet)
                bRet = ReadMacroVariableDbl((short)(m_InteractiveVariablesBase +
                   (int)NTIFOffset.LAST_HIT_MPOS_B), ref b);

            if (bRet)
                bRet = ReadMacroVariableDbl((short)(m_InteractiveVariablesBase +
                   (int)NTIFOffset.LAST_HIT_MPOS_C), ref c);

            return bRet;
        }

        /// <summary>
        /// While TRIGGERED is set, this returns the DRO point captured at the hit. Otherwise it
        /// reads the monitor's LAST_HIT slots and converts the linear axes with UnitsToMM, leaving
        /// A, B and C unconverted. U, V and W stay 0 because ReadLastHitValues does not fill them.
        /// axes is replaced even when a read failed.
        /// </summary>
        public virtual bool GetLastHitPosition(ref MachineAxes axes)
        {
            bool bRet = false;
            if ((this.m_ProbeTriggerStatus & TRIGGERED) == TRIGGERED)
            {
                m_LastPoint.axes.CopyTo(ref axes);
                bRet = true;
            }
            else
            {
                double x = 0.0, y = 0.0, z = 0.0;
                double a = x, b = x, c = x, u = x, v = x, w = x;

                // We have to retrieve the machine axes
                bRet = ReadLastHitValues(ref x, ref y, ref z, ref a, ref b, ref c, ref u, ref v, ref w);

                UnitsToMM(ref x);
                UnitsToMM(ref y);
                UnitsToMM(ref z);
                UnitsToMM(ref u);
                UnitsToMM(ref v);
                UnitsToMM(ref w);

                axes = new MachineAxes(x, y, z, a, b, c, u, v, w);
            }

            Bugout.WriteFile(DebugLevels.Information, "Last hit position {0}", axes.AxesString);

            return bRet;
        }

        public virtual bool GetPosition(ref MachineAxes axes)
        {
            bool bRet = false;

            // Starting from zeros means an empty DRO deque yields zero axes and false.
            axes = new MachineAxes();
            axes.X = 0.0;
            axes.Y = 0.0;
            axes.Z = 0.0;
            axes.A = 0.0;
            axes.B = 0.0;
            axes.C = 0.0;
            axes.U = 0.0;
            axes.V = 0.0;
            axes.W = 0.0;

            // Only fetching the front point happens under gMutex; copying it into axes happens
            // after the release.
            if (m_DroPoints.Count > 0)
            {
                gMutex.WaitOne();
                DroNProbe current = m_DroPoints.Front();
                gMutex.ReleaseMutex();
                current.axes.CopyTo(ref axes);

                Bugout.WriteFile(DebugLevels.Information, "  Returning x:{0}y:{1}z:{2}", axes.X, axes.Y, axes.Z);

                bRet = true;
            }

            return bRet;
        }

        /// <summary>
        /// Fills the kinematics axes from the DRO overload and leaves them untouched on failure.
        /// </summary>
        public virtual bool GetPosition(KinematicsMachineAxes axes)
        {
            MachineAxes current = new MachineAxes();
            if (this.GetPosition(ref current))
            {
                axes.SetValue(current);
                return true;
            }

            return false;
        }
        /// <summary>
        /// Both GetAllPositions overloads report failure in the base without touching their
        /// arguments.
        /// </summary>
        public virtual bool GetAllPositions(ref MachineAxes curpos, ref MachineAxes macpos, ref MachineAxes buffer, ref MachineAxes remain)
        {
            return false;
        }
        public virtual bool GetAllPositions(KinematicsMachineAxes curpos, KinematicsMachineAxes macPos,
            KinematicsMachineAxes buffer, KinematicsMachineAxes remain)
        {
            return false;
        }

        /// <summary>
        /// Direct controller read through m_axesMap, the same mapping used for work offsets. A new
        /// MachineAxes is built from the array only on success, while UnitsToMM runs in either
        /// case. UpdateDroFifo calls this for every sample the DRO thread takes.
        /// </summary>
        public virtual bool ReadPosition(ref MachineAxes axes)
        {
            double[] positions = new double[(int)MachineAxesEnum.max_axis];
            bool bRet = this.m_ctrlr.ReadPosition(this.m_axesMap, positions);
            if (bRet)
            {
                axes = new MachineAxes(positions);
            }

            this.UnitsToMM(ref axes);

            return bRet;
        }

        /// <summary>
        /// Uses the main spindle when no spindle is active and includes every axis the machine
        /// definition lists as available, each set to defaultValue.
        /// </summary>
        protected KinematicsMachineAxes CreateKinematicsMachineAxes(double defaultValue = 0.0)
        {
            AxisDef[] availableAxes = MachineAPI.MachineDef.GetAvailableAxis().ToArray();
            return new KinematicsMachineAxes(this.ActiveSpindle == eSpindleType.None ? eSpindleType.Main : this.ActiveSpindle, availableAxes, defaultValue);
        }

        /// <summary>
        /// Get position by the kinematic machine axes.
        /// </summary>
        public virtual bool ReadPosition(KinematicsMachineAxes axes)
        {
            MachineAxes machineAxes = new MachineAxes();
            if (this.ReadPosition(ref machineAxes))
            {
                axes.SetValue(machineAxes);
                return true;
            }

            return false;
        }

        /// <summary>
        /// Get Remaining distance to move(sitance to go).
        /// </summary>
        public virtual bool ReadRemainDistance(ref MachineAxes axes)
        {
            return false;
        }

        /// <summary>
        /// Get Remaining distance to move(sitance to go).
        /// </summary>
        public virtual bool ReadRemainDistance(KinematicsMachineAxes axes)
        {
            return false;
        }
        /// <summary>
        /// While TRIGGERED is set, returns the unit vector stored by CheckProbeTriggered and true.
        /// Otherwise it writes (0, 0, 1) and returns false, the opposite sign of the (0, 0, -1)
        /// fallback CheckProbeTriggered stores.
        /// </summary>
        public virtual bool GetLastProbingVector(ref Utilities.MachineDefinition.MachineVector vector)
        {
            bool bRet = false;
            if ((this.m_ProbeTriggerStatus & TRIGGERED) == TRIGGERED)
            {
                vector.I = m_LastVector.i;
                vector.J = m_LastVector.j;
                vector.K = m_LastVector.k;
                bRet = true;
            }
            else
            {
                double i = 0.0, j = 0.0, k = 1.0;

                vector.I = i;
                vector.J = j;
                vector.K = k;
            }

            return bRet;
        }

        /// <summary>
        /// Gets the current op code from memory.
        /// </summary>
        public virtual bool GetOpcodei(ref Int64 val)
        {
            if (!this.m_bConnected) return false;

            int lval = 0;
            bool bRet = ReadMacroVariable((int)(short)(this.m_InteractiveVariablesBase + (int)NTIFOffset.OPCODEI),
                  ref lval);
            val = lval;

            return bRet;
        }

        /// <summary>
        /// Movement done
        /// </summary>
        public virtual bool GetProbingDone()
        {
            return false;
        }

        /// <summary>
        /// Reset movement done flag
        /// </summary>
        public virtual bool SetProbingDone(bool bDone)
        {
            return true;
        }

        public virtual bool GetMachineSerialNumber(out string serialnumber)
        {
            serialnumber = String.Empty;
            return false;
        }

        #endregion

        #region GeometryMovements
        /// <summary>
        /// Writes the X, Y and Z targets, then RAPID_MOVE_REQUEST. Each step runs only if the
        /// previous one succeeded, so the opcode is never issued after a failed target write.
        /// </summary>
        protected virtual bool WriteMoveValues(double x, double y, double z)
        {
            bool bRet = WriteMacroVariableDbl(
                (short)(this.m_InteractiveVariablesBase + (int)NTIFOffset.MOVE_POSX), x);

            if (bRet)
                bRet = WriteMacroVariableDbl(
                    (short)(this.m_InteractiveVariablesBase + (int)NTIFOffset.MOVE_POSY), y);

            if (bRet)
                bRet = WriteMacroVariableDbl(
                    (short)(this.m_InteractiveVariablesBase + (int)NTIFOffset.MOVE_POSZ), z);

            if (bRet)
                bRet = WriteMacroVariable(
                    (short)(this.m_InteractiveVariablesBase + (int)NTIFOffset.OPCODEI),
                    (int)NTIFOpCodes.RAPID_MOVE_REQUEST);

            return bRet;
        }

        /// <summary>
        /// X, Y and Z pass through MMToUnits here, while the speed is converted inside
        /// SetMoveSpeed. The other axes in axes are ignored. The speed is written first, and the
        /// move is not sent if that write fails.
        /// </summary>
        public virtual bool Move(MachineAxes axes, double speed)
        {
            double x = axes.X;
            double y = axes.Y;
            double z = axes.Z;

            // convert units 
            MMToUnits(ref x);
            MMToUnits(ref y);
            MMToUnits(ref z);

            bool bRet = false;

            Bugout.WriteFile(DebugLevels.Information,
                        "before TESTBUSY check in Move", false);

            // Only write speed if we have to ...
            bRet = SetMoveSpeed(speed);

            if (bRet)
            {
                bRet = WriteMoveValues(x, y, z);
            }

            Bugout.WriteFile(DebugLevels.Information,
                "Move to ({0},{1},{2}), Speed = {3}", x, y, z, speed);

            return bRet;
        }

        /// <summary>
        /// The same slots as WriteMoveValues, chained with &amp;&amp; so a failure stops the rest,
        /// ending in SINGLE_AXIS_MOVE_REQUEST.
        /// </summary>
        protected virtual bool WriteAxisValues(double x, double y, double z)
        {
            bool bRet = false;

            if (WriteMacroVariableDbl((short)(
                this.m_InteractiveVariablesBase + (int)NTIFOffset.MOVE_POSX),
                x) &&
            WriteMacroVariableDbl((short)(
                this.m_InteractiveVariablesBase + (int)NTIFOffset.MOVE_POSY),
                y) &&
            WriteMacroVariableDbl((short)(
                this.m_InteractiveVariablesBase + (int)NTIFOffset.MOVE_POSZ),
                z) &&
            WriteMacroVariable(
                (short)(
                this.m_InteractiveVariablesBase + (int)NTIFOffset.OPCODEI),
                        (int)NTIFOpCodes.SINGLE_AXIS_MOVE_REQUEST))
            {
                bRet = true;
            }

            return bRet;


        }

        /// <summary>
        /// The speed is written first. The current position is then read so the two axes not moved
        /// keep their present values. Example: at (10, 20, 30), MoveAxis(Y, 5, speed) sends X 10, Y
        /// 5, Z 30 after conversion. Only X, Y and Z are accepted; any other axis returns false
        /// after the speed has already been written.
        /// </summary>
        public virtual bool MoveAxis(MachineAxesEnum axisId, double value, double speed)
        {
            bool bRet = true;

            // Only write speed if we have to ...
            bRet = SetMoveSpeed(speed);
            if (!bRet) return bRet;

            double x = 0.0;
            double y = 0.0;
            double z = 0.0;
           
            MachineAxes tempaxis = new MachineAxes();
            bRet = ReadPosition(ref tempaxis);
            if (!bRet) return bRet;
                       
            x = tempaxis.X;
            MMToUnits(ref x);

            y = tempaxis.Y;
            MMToUnits(ref y);

            z = tempaxis.Z;
            MMToUnits(ref z);    
            
            if (axisId == MachineAxesEnum.X)
            {
                x = value;
                MMToUnits(ref x);
                bRet = true;
            }
            else if (axisId == MachineAxesEnum.Y)
            {
                y = value;
                MMToUnits(ref y);
                bRet = true;
            }
            else if (axisId == MachineAxesEnum.Z)
            {
                z = value;
                MMToUnits(ref z);
                bRet = true;
            }
            else
            {
                return false;
            }

            if(!bRet) return bRet;

            Bugout.WriteFile(DebugLevels.Information,
                "MoveAxis {0},{1},{2} one axis {3}", (double)x, (double)y, (double)z, axisId.ToString());

            return this.WriteAxisValues(x, y, z);
        }

        /// <summary>
        /// Each angle goes to MOVE_POSX plus the axis' distance from A: A uses the MOVE_POSX slot,
        /// B the next and C the one after. An id below A is not written. The rotary slots not
        /// requested then get 9999, and the opcode is written last only if every write succeeded.
        /// Example: AxisID1 B and AxisID2 C fill those two slots, and the A slot gets 9999.
        /// </summary>
        public bool MoveRotaryAxis(int opcode, MachineAxesEnum AxisID1, double Angle1, MachineAxesEnum AxisID2, double Angle2, double speed)
        {
            bool bRet = false;

            MMToUnits(ref speed);

            // Only write speed if we have to ...
            bRet = SetRotarySpeed(speed);

            if (bRet && ((int)AxisID1 >= (int)MachineAxesEnum.A))
            {
                bRet = WriteMacroVariableDbl(
                    (short)(m_InteractiveVariablesBase + (int)NTIFOffset.MOVE_POSX + (int)AxisID1 - (int)MachineAxesEnum.A),
                    Angle1);
            }

            if (bRet && ((int)AxisID2 >= (int)MachineAxesEnum.A))
            {
                bRet = WriteMacroVariableDbl(
                    (short)(m_InteractiveVariablesBase + (int)NTIFOffset.MOVE_POSX + (int)AxisID2 - (int)MachineAxesEnum.A),
                    Angle2);
            }

            int i = 0;
            int startID = (int)MachineAxesEnum.A;
            List<MachineAxesEnum> temp = new List<MachineAxesEnum>();
            // Collects those of the three axes from A onward that are neither AxisID1 nor AxisID2.
            // Enum.Parse turns the numeric text back into the enum member with that value.
            while (i < 3)
            {
                if (((int)AxisID1 == (startID + i)) || ((int)AxisID2 == (startID + i)))
                {
                    ++i;
                    continue;
                }

                MachineAxesEnum value = (MachineAxesEnum)Enum.Parse(typeof(MachineAxesEnum), Convert.ToString(startID + i));
                temp.Add(value);
                ++i;
            }

            i = 0;
            foreach (MachineAxesEnum axis in temp)
            {
                if (bRet && ((int)axis >= (int)MachineAxesEnum.A))
                {
                    bRet = WriteMacroVariableDbl(
                        (short)(m_InteractiveVariablesBase + (int)NTIFOffset.MOVE_POSX + (int)axis - (int)MachineAxesEnum.A),
                        9999);
                }
            }

            if (bRet)
            {
                bRet = WriteMacroVariable(
                        (short)(m_InteractiveVariablesBase + (int)NTIFOffset.OPCODEI),
                        (int)opcode);
            }

            return bRet;
        }

        public virtual bool MoveWrist(MachineAxesEnum AxisID1, double Angle1, MachineAxesEnum AxisID2, double Angle2, double speed)
        {
            int opcode = (int)NTIFOpCodes.TSEARCH_WRIST;
            return MoveRotaryAxis(opcode, AxisID1, Angle1, AxisID2, Angle2, speed);
        }

        /// <summary>
        /// Move a rotary table to desired angle with speed
        /// </summary>
        /// <param name="AxisID"></param>
        /// <param name="Angle"></param>
        public virtual bool MoveRotaryTable(MachineAxesEnum AxisID, double Angle, double AngularSpeed)
        {
            int opcode = (int)NTIFOpCodes.TSEARCH_TABLE;
            // NONE and 0 fill the second axis pair; MoveRotaryAxis writes only ids at or above A.
            return MoveRotaryAxis(opcode, AxisID, Angle, MachineAxesEnum.NONE, 0, AngularSpeed);
        }

        /// <summary>
        /// Search Move a rotary table to desired angle with speed
        /// </summary>
        /// <param name="AxisID"></param>
        /// <param name="Angle"></param>
        public virtual bool SearchMoveRotaryTable(MachineAxesEnum AxisID, double Angle, double AngularSpeed)
        {
            int opcode = (int)NTIFOpCodes.SEARCH_TABLE;
            return MoveRotaryAxis(opcode, AxisID, Angle, MachineAxesEnum.NONE, 0, AngularSpeed);
        }
        #endregion

        #region GeometryMeasurements
        /// <summary>
        /// Measure target followed by MOVE_RETRACT, with the same stop-at-first-failure chain as
        /// the move writers.
        /// </summary>
        protected virtual bool WriteMeasureValues(double x, double y, double z)
        {
            bool bRet = WriteMacroVariableDbl(
                (short)(this.m_InteractiveVariablesBase + (int)NTIFOffset.MOVE_POSX), x);

            if (bRet)
                bRet = WriteMacroVariableDbl(
                    (short)(this.m_InteractiveVariablesBase + (int)NTIFOffset.MOVE_POSY), y);

            if (bRet)
                bRet = WriteMacroVariableDbl(
                    (short)(this.m_InteractiveVariablesBase + (int)NTIFOffset.MOVE_POSZ), z);

            if (bRet)
                bRet = WriteMacroVariable(
                    (short)(this.m_InteractiveVariablesBase + (int)NTIFOffset.OPCODEI),
                        (int)NTIFOpCodes.MOVE_RETRACT);

            return bRet;
        }

        /// <summary>
        /// Reuses the MOVE_POSX and MOVE_POSY slots for the G and P values of a work offset
        /// request, then writes INPUT_WRK_OFFST.
        /// </summary>
        protected virtual bool WriteSetActiveWorkOffsetValues(double rvg, double rvp)
        {
            bool bRet = WriteMacroVariableDbl(
                (short)(this.m_InteractiveVariablesBase + (int)NTIFOffset.MOVE_POSX), rvg);

            if (bRet)
                bRet = WriteMacroVariableDbl(
                    (short)(this.m_InteractiveVariablesBase + (int)NTIFOffset.MOVE_POSY), rvp);

            if (bRet)
                bRet = WriteMacroVariable(
                    (short)(this.m_InteractiveVariablesBase + (int)NTIFOffset.OPCODEI),
                        (int)NTIFOpCodes.INPUT_WRK_OFFST);

            return bRet;
        }

        /// <summary>
        /// Zeroing m_ProbeTriggerStatus first puts the DRO thread back on its plain-position
        /// branch. It also makes GetLastHitPosition and GetLastProbingVector fall back to the
        /// monitor slots and defaults instead of the DRO latch. retractSpeed is what gets written
        /// as the move speed.
        /// </summary>
        public virtual bool Measure(MachineAxes axes, double retractSpeed)
        {
            double x = axes.X;
            double y = axes.Y;
            double z = axes.Z;

            // convert units 
            MMToUnits(ref x);
            MMToUnits(ref y);
            MMToUnits(ref z);

            bool bRet = false;

            Bugout.WriteFile(DebugLevels.Information,
                "before TESTBUSY check in Move", false);

            // Clear out the last probe triggered staus...  
            this.m_ProbeTriggerStatus = 0;

            // Only write speed if we have to ...
            bRet = SetMoveSpeed(retractSpeed);

            if (bRet)
            {
                bRet = WriteMeasureValues(x, y, z);
            }

            Bugout.WriteFile(DebugLevels.Information,
                "Measure {0},{1},{2}", x, y, z);

            return bRet;
        }

        /// <summary>
        /// The measure target (MX, MY, MZ) goes to the MOVE slots before the prehit point (PX, PY,
        /// PZ) goes to the SEARCH slots, although the parameters list the prehit point first.
        /// PHIT_MOVE_RETRACT follows only if all six writes worked.
        /// </summary>
        protected virtual bool WritePrehitMeasureValues(double PX, double PY, double PZ, double MX, double MY, double MZ)
        {
            bool bRet = WriteMacroVariableDbl(
                (short)(this.m_InteractiveVariablesBase + (int)NTIFOffset.MOVE_POSX), MX);

            if (bRet)
                bRet = WriteMacroVariableDbl(
                    (short)(this.m_InteractiveVariablesBase + (int)NTIFOffset.MOVE_POSY), MY);

            if (bRet)
                bRet = WriteMacroVariableDbl(
                    (short)(this.m_InteractiveVariablesBase + (int)NTIFOffset.MOVE_POSZ), MZ);

            if (bRet)
                bRet = WriteMacroVariableDbl(
                    (short)(this.m_InteractiveVariablesBase + (int)NTIFOffset.SEARCH_POSX), PX);

            if (bRet)
                bRet = WriteMacroVariableDbl(
                  (short)(this.m_InteractiveVariablesBase + (int)NTIFOffset.SEARCH_POSY), PY);

            if (bRet)
                bRet = WriteMacroVariableDbl(
                  (short)(this.m_InteractiveVariablesBase + (int)NTIFOffset.SEARCH_POSZ), PZ);

            if (bRet)
                bRet = WriteMacroVariable(
                  (short)(this.m_InteractiveVariablesBase + (int)NTIFOffset.OPCODEI),
                        (int)NTIFOpCodes.PHIT_MOVE_RETRACT);

            return bRet;
        }

        /// <summary>
        /// Same slot layout as the prehit writer, ending in SEARCH_MOVE_RETRACT instead.
        /// </summary>
        protected virtual bool WriteSearchMeasureValues(double PX, double PY, double PZ,
                                            double MX, double MY, double MZ)
        {
            bool bRet = WriteMacroVariableDbl(
                (short)(this.m_InteractiveVariablesBase + (int)NTIFOffset.MOVE_POSX), MX);

            if (bRet)
                bRet = WriteMacroVariableDbl(
                    (short)(this.m_InteractiveVariablesBase + (int)NTIFOffset.MOVE_POSY), MY);

            if (bRet)
                bRet = WriteMacroVariableDbl(
                    (short)(this.m_InteractiveVariablesBase + (int)NTIFOffset.MOVE_POSZ), MZ);

            if (bRet)
                bRet = WriteMacroVariableDbl(
                    (short)(this.m_InteractiveVariablesBase + (int)NTIFOffset.SEARCH_POSX), PX);

            if (bRet)
                bRet = WriteMacroVariableDbl(
                  (short)(this.m_InteractiveVariablesBase + (int)NTIFOffset.SEARCH_POSY), PY);

            if (bRet)
                bRet = WriteMacroVariableDbl(
                  (short)(this.m_InteractiveVariablesBase + (int)NTIFOffset.SEARCH_POSZ), PZ);

            if (bRet)
                bRet = WriteMacroVariable(
                  (short)(this.m_InteractiveVariablesBase + (int)NTIFOffset.OPCODEI),
                        (int)NTIFOpCodes.SEARCH_MOVE_RETRACT);

            return bRet;
        }
        /// <summary>
        /// Like PrehitMeasure, but issues the search opcode. Both convert all six coordinates,
        /// clear the probe status and write the speed before any target.
        /// </summary>
        public virtual bool SearchMeasure(MachineAxes prehitaxes, MachineAxes axes, double movespeed)
        {
            Bugout.WriteFileTimer(DebugLevels.Information, "In RotarySearchMeasure");

            double PX = prehitaxes.X;
            double PY = prehitaxes.Y;
            double PZ = prehitaxes.Z;

            double MX = axes.X;
            double MY = axes.Y;
            double MZ = axes.Z;

            // convert units 
            MMToUnits(ref PX);
            MMToUnits(ref PY);
            MMToUnits(ref PZ);

            MMToUnits(ref MX);
            MMToUnits(ref MY);
            MMToUnits(ref MZ);

            bool bRet = false;

            // Clear out the last probe triggered staus...  
            this.m_ProbeTriggerStatus = 0;
           
            // Only write speed if we have to ...
            bRet = SetMoveSpeed(movespeed);

            if (bRet)
            {
                bRet = WriteSearchMeasureValues(PX, PY, PZ, MX, MY, MZ);
            }

            Bugout.WriteFile(DebugLevels.Information,
                "RotarySearchMeasure {0},{1},{2} -> {3},{4},{5}  ", PX, PY, PZ, MX, MY, MZ);
            return bRet;
        }

        public virtual bool PrehitMeasure(MachineAxes prehitaxes, MachineAxes axes, double movespeed)
        {
            double PX = prehitaxes.X;
            double PY = prehitaxes.Y;
            double PZ = prehitaxes.Z;

            double MX = axes.X;
            double MY = axes.Y;
            double MZ = axes.Z;

            // convert units 
            MMToUnits(ref PX);
            MMToUnits(ref PY);
            MMToUnits(ref PZ);

            MMToUnits(ref MX);
            MMToUnits(ref MY);
            MMToUnits(ref MZ);

            bool bRet = false;

            // Clear out the last probe triggered staus...  
            this.m_ProbeTriggerStatus = 0;

            // Only write speed if we have to ...
            bRet = SetMoveSpeed(movespeed);

            if (bRet)
            {
                bRet = WritePrehitMeasureValues(PX, PY, PZ, MX, MY, MZ);
            }

            Bugout.WriteFile(DebugLevels.Information,
                "PrehitMeasure {0},{1},{2} -> {3},{4},{5}", PX, PY, PZ, MX, MY, MZ);

            return bRet;
        }
        #endregion

        #region Circular prehit measurement
        public virtual bool CircularPrehitMeasure(MachineAxes currentpos, MachineAxes prehitpos, MachineAxes axes, double movespeed, double measurespeed)
        {
            return false;
        }
        #endregion Circlular pre hit measurment

        #region Rotary Measurement
        /// <summary>
        /// Measure Rotary (wtaxi) Axis at given angle; 
        /// </summary>
        /// <param name="angle"></param>
        public virtual bool MeasureRotary(MachineAxesEnum axisid, double angle, double angularSpeed, bool bSearch)
        {
            bool bRet = false;
            // Only the angular speed goes through MMToUnits; the angle is written unchanged.
            // SetMeasureRotarySpeed does nothing in the base.
            MMToUnits(ref angularSpeed);

            // measurement speed only potentially depends on machine axes making the movement
            bRet = SetMeasureRotarySpeed(angularSpeed);

            if (bRet)
            {
                bRet = WriteRotaryMeasureValues(axisid, angle, bSearch);
            }

            Bugout.WriteFile(DebugLevels.Information,
                "Measure Rotary Axis {0} at Angle {1} With Speed {2}", axisid.ToString(), angle, angularSpeed);

            return bRet;
        }

        #endregion

        #region Probe Control

        /// <summary>
        /// If the requested probe is already the current tool, 9998 is written to POCKET_NUMBER in
        /// place of its number; in both cases FETCH_TOOL follows. Example: current 12 and request
        /// 12 writes 9998, request 5 writes 5. A failed GetCurrentTool writes nothing and returns
        /// false.
        /// </summary>
        public virtual bool LoadProbe(UInt16 toolNumber)
        {
            bool bRet = false;
            int iVal = -1;

            if (GetCurrentTool(ref iVal))
            {
                if (iVal == toolNumber)
                {
                    Bugout.WriteFile(DebugLevels.Information,
                        "Probe has been Loaded. Only enable it", false);

                    toolNumber = 9998;
                }

                bRet = WriteMacroVariableDbl(
                            (short)(this.m_PersistedSettingsBase + (int)NTIFOffset.POCKET_NUMBER),
                            toolNumber);

                if (bRet)
                {
                    bRet = WriteMacroVariable(
                        (short)(this.m_InteractiveVariablesBase + (int)NTIFOffset.OPCODEI),
                                    (int)NTIFOpCodes.FETCH_TOOL);
                }
            }

            Bugout.WriteFile(DebugLevels.Information, "Load Probe : {0}", bRet);

            return bRet;
        }

        /// <summary>
        /// The stylus angle reuses the MOVE_POSX slot, then ROTATE_STYLUS is written.
        /// </summary>
        protected virtual bool WriteProbeRotationValues(double angle)
        {
            bool bRet = false;

            bRet = WriteMacroVariableDbl(
                  (short)(this.m_InteractiveVariablesBase + (int)NTIFOffset.MOVE_POSX), angle);

            if (bRet)
                bRet = WriteMacroVariable(
                  (short)(this.m_InteractiveVariablesBase + (int)NTIFOffset.OPCODEI),
                        (int)NTIFOpCodes.ROTATE_STYLUS);

            return bRet;
        }

        public virtual bool ProbeRotation(double angle)
        {
            Bugout.WriteFile(DebugLevels.Information,
                   "before TESTBUSY check in Probe Rotation", false);

            bool bRet = WriteProbeRotationValues(angle);

            Bugout.WriteFile(DebugLevels.Information,
                "Probe Rotation Request {0}", angle);

            return bRet;
        }

        public virtual bool EnableProbe()
        {
            Bugout.WriteFile(DebugLevels.Information,
                   "before TESTBUSY check in Enable Probe", false);

            // Enable takes its opcode from eOPCode, while DisableProbe uses NTIFOpCodes; both end
            // up as integers in OPCODEI.
            bool bRet = WriteMacroVariable(
                    (short)(this.m_InteractiveVariablesBase + (int)NTIFOffset.OPCODEI),
                        (int)eOPCode.TACTIVATE_PROBE_PARAMETERS);

            Bugout.WriteFile(DebugLevels.Information, "Enable Probe");
            return bRet;
        }

        public virtual bool DisableProbe()
        {
            Bugout.WriteFile(DebugLevels.Information,
                    "before TESTBUSY check in Disable Probe", false);

            bool bRet = WriteMacroVariable(
                    (short)(this.m_InteractiveVariablesBase + (int)NTIFOffset.OPCODEI),
                        (int)NTIFOpCodes.DISABLE_PROBE);

            Bugout.WriteFile(DebugLevels.Information, "Disable Probe");

            return bRet;
        }
        #endregion

        #region 3D Alignment

        /// <summary>
        /// Plane 1 selects ZX, 0 selects YZ, and every other value selects XY. The plane, majorVal,
        /// minorVal and rotationVal go to the persisted G68_PLANE, G68_ORIGIN, G68_PRIMARY_ROTATION
        /// and G68_SECONDARY_ROTATION slots. All three values pass through MMToUnits. The first
        /// failed write returns false, and later slots keep their older contents.
        /// </summary>
        public virtual bool SetG68(int plane, double majorVal, double minorVal, double rotationVal)
        {
            int planeData = (int)NTIFOpCodes.PLANE_XY;

            if (plane == 1)
                planeData = (int)NTIFOpCodes.PLANE_ZX;
            else if (plane == 0)
                planeData = (int)NTIFOpCodes.PLANE_YZ;

            MMToUnits(ref majorVal);
            MMToUnits(ref minorVal);
            MMToUnits(ref rotationVal);

            if (!WriteMacroVariable(
                (short)(this.m_PersistedSettingsBase + (int)NTIFOffset.G68_PLANE),
                    planeData))
            {
                return false;
            }

            if (!WriteMacroVariableDbl(
                (short)(this.m_PersistedSettingsBase + (int)NTIFOffset.G68_ORIGIN),
                    majorVal))
            {
                return false;
            }

            if (!WriteMacroVariableDbl(
                (short)(this.m_PersistedSettingsBase + (int)NTIFOffset.G68_PRIMARY_ROTATION),
                    minorVal))
            {
                return false;
            }

            if (!WriteMacroVariableDbl(
                (short)(this.m_PersistedSettingsBase + (int)NTIFOffset.G68_SECONDARY_ROTATION),
                    rotationVal))
            {
                return false;
            }

            return true;
        }

        #endregion

        #region System Operation

        /// <summary>
        /// Delegates to SetWorkOffset with no other step.
        /// </summary>
        public virtual bool UpdateWorkOffset(string gCode, MachineAxes axes)
        {
            return SetWorkOffset(gCode, axes);
        }

        /// <summary>
        /// Make monitor exit(dismiss).
        /// </summary>
        public virtual bool ExitMonitor()
        {
            // Refused while disconnected or in slave mode. Both speed caches are reset to -100
            // even if the exit write then fails.
            if (!this.m_bConnected || this.m_slaveMode) return false;

            this.m_lastMoveSpeed = -100.0;
            this.m_lastMeasureSpeed = -100.0;

            bool bret = WriteMacroVariable(
                (short)(m_InteractiveVariablesBase + (int)NTIFOffset.OPCODEI),
                (int)NTIFOpCodes.PROGRAM_EXIT);

            Bugout.WriteFile(DebugLevels.Important, "<ExitMonitor> writes OP code to macro end.");
            return bret;
        }

        public virtual bool SuspendMonitor()
        {
            if (!this.m_bConnected) return false;

            // In slave mode a suspend is refused while the slave status reads EXECUTE. If that
            // read fails, status stays 0 and the suspend goes ahead.
            if (m_slaveMode)
            {
                int status = 0;
                this.ReadMacroVariable(
                    (int)(short)(this.m_InteractiveVariablesBase + (int)NTIFOffset.SLAVE_PROGRAM_STATUS),
                    ref status);
                if (status == (int)SlaveState.EXECUTE)
                {
                    return false;
                }
            }

            bool bret = WriteMacroVariable(
                               (short)(this.m_InteractiveVariablesBase + (int)NTIFOffset.OPCODEI),
                               (int)NTIFOpCodes.PROGRAM_SUSPEND);

            this.m_lastMoveSpeed = -100.0;
            this.m_lastMeasureSpeed = -100.0;

            Bugout.WriteFile(DebugLevels.Important,
                             "<SuspendMonitor> writes OP code (slave status) to macro end.");

            return bret;
        }

        /// <summary>
        /// Uses the same persisted POCKET_NUMBER slot as LoadProbe but writes no opcode, so it only
        /// records the number.
        /// </summary>
        public virtual bool WriteCurrentPocketToMonitor(UInt16 pocketNumber)
        {
            bool bRet = WriteMacroVariableDbl(
                (short)(this.m_PersistedSettingsBase + (int)NTIFOffset.POCKET_NUMBER),
                pocketNumber);

            Bugout.WriteFile(DebugLevels.Information,
                "Write Current Pocket To Monitor {0} : {1}",
                    (m_PersistedSettingsBase + (int)NTIFOffset.POCKET_NUMBER),
                    pocketNumber);

            return bRet;
        }

        protected bool m_sentryError = false;  // indicates to DRO thread that monitor was restarted unexpectedly...
        /// <summary>
        /// Value stored in SENTRY_CHECK at connect. While it is 0, UpdateDroFifo skips the restart
        /// comparison.
        /// </summary>
        protected int m_sentryValue = 0;
        /// <summary>
        /// Returns the flag UpdateDroFifo sets; no method in this class clears it after
        /// construction.
        /// </summary>
        public virtual bool SentryError()
        {
            return this.m_sentryError;
        }

        /// <summary>
        /// This function check probe signal to find whether it has been seated or not.
        /// </summary>
        /// <param name="ProbeBitString">probe bit address</param>
        public virtual bool CheckProbeSeated(string ProbeBitString, ref bool seated)
        {
            // The base reports failure, and UpdateDroFifo then stores no points while any probe
            // status bit is set.
            return false;
        }

        /// <summary>
        /// probeStatus receives the status as it was before this call. Unless armSet includes
        /// ARMED, the last hit point and vector are reset and TRIGGERED and INTARMED are cleared.
        /// armSet is then ORed in, which never removes a bit, so an ARMED set earlier survives a
        /// call with 0. The DRO history is emptied under gMutex so trigger detection starts from
        /// fresh points.
        /// </summary>
        protected bool ArmManualProbe(long armSet, ref long probeStatus)
        {
            bool retValue = true;

            Bugout.WriteFile(DebugLevels.Information,
                        "ArmManualProbe", false);

            probeStatus = this.m_ProbeTriggerStatus;

            if ((armSet & ARMED) == 0)
            {
                m_LastPoint = new DroNProbe();
                m_LastVector.i = 0.0;
                m_LastVector.j = 0.0;
                m_LastVector.k = 0.0;
                this.m_ProbeTriggerStatus &= ~TRIGGERED;
                this.m_ProbeTriggerStatus &= ~INTARMED;
            }

            this.m_ProbeTriggerStatus |= armSet;

            gMutex.WaitOne();
            m_DroPoints.Clear();
            gMutex.ReleaseMutex();

            return retValue;
        }
            
        /// <summary>
        /// Checks the latest DRO points for a probe trigger and, when found,
        /// stores the hit point and the approach vector.
        /// </summary>
        public virtual bool CheckProbeTriggered()
        {
            // Called by UpdateDroFifo while gMutex is held. A hit is the newest point showing the
            // probe unseated while INTARMED is set, meaning the previous check saw it seated.
            bool bRet = false;

            // Don't look if we have't set up correct..
            if ((this.m_ProbeTriggerStatus & ARMED) != ARMED)
            {
                // Without ARMED, the latch and internal arm are dropped, so no hit can be
                // reported.
                this.m_ProbeTriggerStatus &= ~TRIGGERED;
                this.m_ProbeTriggerStatus &= ~INTARMED;
                return false;
            }

            // Let's don't duplicate our effort...
            if ((this.m_ProbeTriggerStatus & TRIGGERED) == TRIGGERED)
            {
                // The latch holds until ArmManualProbe or a zeroed status clears TRIGGERED, so
                // later calls keep returning true without rescanning.
                return true;
            }

            DroNProbe front = null;
            if (m_DroPoints.Count > 0)
            {
                front = m_DroPoints.Front();
            }
            else  // NO Data 
            {
                return false;
            }

            // Seated-to-unseated between two consecutive samples is the hit condition.
            if (!front.bProbeSeated && ((this.m_ProbeTriggerStatus & INTARMED) == INTARMED))
            {

                Bugout.WriteFile(DebugLevels.Information, "point detected", false);
                this.m_ProbeTriggerStatus &= ~INTARMED;
                this.m_ProbeTriggerStatus |= TRIGGERED;

                double current_x = front.axes.X;
                double current_y = front.axes.Y;
                double current_z = front.axes.Z;

                double vec_x = 0.0;
                double vec_y = 0.0;
                double vec_z = 0.0;

                double vec_len = 0.0;


                // Scans older points from the newest back and takes the first seated one at least
                // MINVECLEN away. Example: hit at (10, 0, 0) and seated point at (9.9, 0, 0) give
                // a difference of (0.1, 0, 0) and length 0.1, which passes.
                for (Int64 i = 1; i < this.m_DroPoints.Count; ++i)
                {
                    DroNProbe previous = (DroNProbe)this.m_DroPoints[(int)i];
                    if (previous.bProbeSeated)
                    {
                        vec_x = current_x - previous.axes.X;
                        vec_y = current_y - previous.axes.Y;
                        vec_z = current_z - previous.axes.Z;

                        vec_len = Math.Sqrt((vec_x * vec_x) + (vec_y * vec_y) + (vec_z * vec_z));

                        if (vec_len >= MINVECLEN)
                        {
                            bRet = true;

                            break;
                        }
                    }
                }

                // Fallback when no seated point is far enough away or the distance is exactly
                // zero: (0, 0, 1) with length 1, stored negated as (0, 0, -1). Every triggered
                // path therefore returns true.
                if ((bRet == false) || (vec_len == 0.0))
                {
                    vec_len = 1;
                    vec_x = 0.0;
                    vec_y = 0.0;
                    vec_z = 1.0;

                    bRet = true;
                }

                // Negating and dividing by the length gives a unit vector from the hit point
                // toward the earlier seated point; the example above stores (-1, 0, 0).
                m_LastVector.i = -(vec_x) / vec_len;
                m_LastVector.j = -(vec_y) / vec_len;
                m_LastVector.k = -(vec_z) / vec_len;

                m_LastPoint = front;
            }

            
            // INTARMED follows the newest point: a seated point arms the next check, and an
            // unseated one disarms it, which also clears it right after a hit.
            if (front.bProbeSeated)
            {
                // Clear the seated flag and indicate ready...
                this.m_ProbeTriggerStatus &= ~SEATED;
                this.m_ProbeTriggerStatus |= INTARMED;

                Bugout.WriteFile(DebugLevels.Information, "Internally Armed", false);
            }
            else
            {
                this.m_ProbeTriggerStatus &= ~INTARMED;

                Bugout.WriteFile(DebugLevels.Information, "Internally Disarmed", false);
            }

            return bRet;

        }

        /// <summary>
        /// Takes one DRO sample. The sentry slot is compared before the position result is checked,
        /// so a restart is noticed even when the position read fails. With a zero status, the point
        /// is pushed without a seat check. Otherwise the seat signal is read, and the point is
        /// pushed and tested for a trigger only when that read succeeds. Both branches trim the
        /// deque to DROSIZE under gMutex.
        /// </summary>
        protected virtual bool UpdateDroFifo()
        {
            bool bRet = false;
            DroNProbe current = new DroNProbe();

            MachineAxes position = new MachineAxes();
            bool positionRead = this.ReadPosition(ref position);
            position.CopyTo(ref current.axes);

            // Read and check our sentry value to see if the monitor's been restarted...
            int sentryVal = 0;
            if ((this.m_sentryValue > 0) && ReadMacroVariable((int)(short)(this.m_PersistedSettingsBase +
                            (int)NTIFOffset.SENTRY_CHECK), ref sentryVal) && (sentryVal != this.m_sentryValue))
            {
                Bugout.WriteFile(DebugLevels.Information, "Sentry Check Value changed, setting sentry error flag", false);
                this.m_sentryError = true;
            }

            if (!positionRead) return false;

            if (this.m_ProbeTriggerStatus == 0)
            {
                gMutex.WaitOne();
                this.m_DroPoints.Push_front(current);
                while (this.m_DroPoints.Count > DROSIZE)
                {
                    this.m_DroPoints.Pop_back();
                }
                gMutex.ReleaseMutex();
                bRet = true;
            }
            else
            {
                bool seated = false;
                bRet = CheckProbeSeated(this.m_ProbeBitString, ref seated);

                if (seated)
                {
                    current.bProbeSeated = true;
                }
                else
                {
                    current.bProbeSeated = false;
                }

                if (bRet)
                {
                    gMutex.WaitOne();
                    this.m_DroPoints.Push_front(current);
                    while (this.m_DroPoints.Count > DROSIZE)
                    {
                        this.m_DroPoints.Pop_back();
                    }
                    CheckProbeTriggered();
                    gMutex.ReleaseMutex();
                }
            }
            return bRet;

        }


        /// <summary>
        /// In order to improve DRO performance, updating position in another thread.
        /// In this Thread, we will always need machine axes.
        /// </summary>
        protected bool InitDROThread()
        {
            // Creates an event named "DROEvent" with no security attributes, manual reset and
            // initially unsignalled. The thread receives the caller's UI culture and the 200 ms
            // interval before it starts.
            bool bRet = false;

            string name = "DROEvent";
            this.m_DROEventHandle = Win32API.CreateEvent(System.IntPtr.Zero, true, false, name);
            if (this.m_DROEventHandle != System.IntPtr.Zero)
            {

                this.DROThread = new Thread(StartDROThread);
                this.DROThread.CurrentUICulture = Thread.CurrentThread.CurrentUICulture;
                Console.WriteLine("Focas_StartDROThread() Current Culture: {0}", Thread.CurrentThread.CurrentUICulture.ToString());
                this.DROThread.Name = "Focas StartDROThread (baseInterface.cs)";
                if (this.DROThread != null)
                {
                    this.m_lInterval = DRO_UPDATE_MSEC;
                    bRet = true;
                    this.DROThread.Start();
                }
            }
            else
            {
                // Carry on without the DRO thread if the event cannot be created.
                bRet = true;
            }

            return bRet;
        }

        /// <summary>
        /// Thread body: counts itself in through NCGUtility, runs DoDRO and always counts itself
        /// out in finally; exceptions are logged rather than propagated. DoDRO is empty in the
        /// base, so the thread ends at once unless an override supplies a loop such as DROLoop.
        /// </summary>
        private void StartDROThread()
        {
            try
            {
                NCGUtility.IncremetalThread();

                Bugout.LogThread("[BaseMachine]StartDROThread");

                Bugout.WriteFile(DebugLevels.Information,
                    "StartDROThread",
                    false);

                this.DoDRO();

                Console.WriteLine("VMI Ctrlr StartDoThread> DRO thread killed !\n");

                this.DROThread.Join(500);
            }
            catch (Exception th)
            {
                Bugout.CreateException(th);
            }
            finally
            {
                NCGUtility.DecrementalThread();
            }
        }

        public virtual void DoDRO()
        {
        }

        /// <summary>
        /// Waits on the DRO event and the reset handle with m_lInterval as the timeout. It runs
        /// until NCGUtility.ApplicationRunning turns false or m_lInterval goes negative.
        /// </summary>
        protected virtual void DROLoop()
        {
            try
            {
                Bugout.WriteFile(DebugLevels.Information,
                    "DRO Loop",
                    false);

                uint dwEvent;
                int timeOutCounter = 0;
                IntPtr[] handles = new IntPtr[2];
                handles[0] = this.m_DROEventHandle;
                handles[1] = this.m_hDROReset;

                Bugout.WriteFile(DebugLevels.Important,
                            "##### Focas.DoDro Thread Started " + Thread.CurrentThread.ManagedThreadId + " " + Thread.CurrentThread.Name);

                Console.WriteLine("DRO> DRO Thread Started ...[%x] \n", m_DROEventHandle);

                while (NCGUtility.ApplicationRunning)
                {
                    int intTimeOut;
                    if (this.m_lInterval < 0)
                    {
                        Console.WriteLine("DRO> DRO Event: killed \n");
                        break;
                    } // if
                    else
                    {
                        if (this.m_lInterval == 0)// no wait
                        {
                            intTimeOut = -1;
                        }
                        else
                        {
                            intTimeOut = this.m_lInterval;
                        }
                        dwEvent = Win32API.WaitForMultipleObjects(2, handles, false, intTimeOut);
                    }

                    // WaitForMultipleObjects returns WAIT_OBJECT_0 plus the signalled index, so 0
                    // is the DRO event and 1 the reset handle. Timeouts and failures fall to the
                    // last branch.
                    if (dwEvent == 0)
                    {
                        Win32API.ResetEvent(this.m_DROEventHandle);
                        timeOutCounter = 0;
                    }
                    else if (dwEvent == 1)
                    {
                        Win32API.ResetEvent(this.m_hDROReset);
                        timeOutCounter = 0;
                    }
                    else
                    {
                        // Post-increment means the first timeout only raises the count to 1, and
                        // the second finds 1, refreshes and returns it to 0. A refresh therefore
                        // happens on every second consecutive timeout, and a signal on either
                        // handle restarts that count. Each timeout pass ends with a 100 ms sleep.
                        if (timeOutCounter++ >= 1)
                        {
                            timeOutCounter = 0;

                            this.m_bDoneButton = false;

                            this.UpdateDroFifo();
                        }

                        Thread.Sleep(100);
                    }
                } // while loop terminates when application closes...

                Bugout.WriteFile(DebugLevels.Important,
                            "##### Focas.DoDro Thread Is Ending " + Thread.CurrentThread.ManagedThreadId + " " + Thread.CurrentThread.Name);
                Console.WriteLine("DRO is aborted...");
            }
            catch (Exception th)
            {
                Bugout.CreateException(th);
            }
        }

        #endregion

        #region 3D Alignment

        /// <summary>
        /// The base reports a zero offset as success.
        /// </summary>
        public virtual bool GetAxisOffset(out double offsetValue)
        {
            offsetValue = 0.0;

            return true;
        }
        #endregion

        #region ManualMeasurement

        /// <summary>
        /// The first call with 0 resets the hit point, vector, TRIGGERED and INTARMED. The second
        /// ORs in ARMED, after which the DRO thread reads the seat signal for every sample and
        /// CheckProbeTriggered can latch a hit. Both calls empty the DRO history.
        /// </summary>
        public virtual bool ManualMeasure()
        {
            long probeStatus = 0;

            ArmManualProbe(0, ref probeStatus);
            return ArmManualProbe(ARMED, ref probeStatus);
        }

        /// <summary>
        /// Zeroing drops ARMED along with every other bit, returning the DRO thread to its
        /// plain-position branch.
        /// </summary>
        public virtual bool ResetMuanualPointStatus()
        {
            this.m_ProbeTriggerStatus = 0;
            return true;
        }
        #endregion

        #region Tool Offset

        // MachineErrors
        protected Utilities.ErrorCode m_machineError = Utilities.ErrorCode.ok;
        public Utilities.ErrorCode MachineError { get { return m_machineError; } set { m_machineError = value; } }

        public bool SupportManualPoint
        {
            get
            {
                return false;
            }
        }
        #endregion

        #region Work Offset

        public virtual bool GetWorkOffsetZero(ref MachineAxes axes)
        {
            axes = new MachineAxes();
            return false;
        }

        /// <summary>
        /// axes is reset first, so the disconnected, connection-check and failed-decode exits all
        /// leave zero or default axes. Controller values arrive in m_axesMap order and are
        /// converted with UnitsToMM whatever bret is.
        /// </summary>
        public virtual bool GetWorkOffset(string gcode, ref MachineAxes axes)
        {
            if (!m_bConnected) return false;

            double[] data = new double[(int)MachineAxesEnum.max_axis];
            short element = 0;
            bool addelement = false;
            bool bret = false;

            Bugout.WriteFile(DebugLevels.Information,
                string.Format("GetWorkOffset {0}", gcode), false);

            axes = new MachineAxes();

            // This is just used to verify our connection...
            if (this.CheckIsMachineWorkOffsetQuery(gcode))
            {
                Bugout.WriteFile(DebugLevels.Information,
                    string.Format("All 0 value returned for machine work offset Query"), false);
                return true;
            }

            // GetOffsetNumber yields an element number plus addelement; as SetActiveWorkOffset
            // shows, addelement marks the element as a P number under G54.1.
            if (!GetOffsetNumber(gcode, ref addelement, ref element))
            {
                Bugout.WriteFile(DebugLevels.Information, "Offset decode failed:offset is " + gcode, false);
                return false;
            }

            bret = this.m_ctrlr.GetWorkOffset(this.m_axesMap, element, addelement, data);

            Bugout.WriteFile(DebugLevels.Information,
                            string.Format("WorkOffset {0} ret {1} WorkOffset {2} {3} {4}",
                            gcode, bret, data[0], data[1], data[2]));

            axes = new MachineAxes(data);
            this.UnitsToMM(ref axes);

            return bret;
        }

        /// <summary>
        /// Set a Work coordinates offset axes on relevant axes entries.
        /// </summary>
        public virtual bool SetWorkOffset(string gcode, MachineAxes axes)
        {
            // Needs only m_ctrlr; unlike GetWorkOffset it does not test m_bConnected.
            if (this.m_ctrlr == null) return false;

            bool addelement = false;
            short element = 0;

            if (!GetOffsetNumber(gcode, ref addelement, ref element))
                return false;

            // The copy zeroes entries for axes that are unmapped (map value 0 or below) or whose
            // value is exactly -1e20, and the copy is what reaches the controller. m_axesMap
            // itself stays intact.
            short[] mapCopy = new short[this.m_axesMap.Length];
            this.m_axesMap.CopyTo(mapCopy, 0);

            for (int i = 0; i < (int)MachineAxesEnum.max_axis; ++i)
            {
                if ((this.m_axesMap[i] <= 0) || (axes.All[i] == -1e20))
                {
                    mapCopy[i] = 0;
                }
            }

            // Converts the caller's axes object before its All array is sent.
            this.MMToUnits(ref axes);
            return this.m_ctrlr.SetWorkOffset(mapCopy, element, addelement, axes.All);
        }

        public virtual bool GetWorkOffsetZero(KinematicsMachineAxes axes)
        {
            return false;
        }

        public virtual bool GetWorkOffset(string gcode, KinematicsMachineAxes axes)
        {
            return false;
        }

        public virtual bool SetWorkOffset(string gcode, KinematicsMachineAxes axes)
        {
            return false;
        }

        /// <summary>
        /// Request an active work offset.
        /// </summary>
        /// <param name="gcode">The work offset to activate.</param>
        public virtual bool SetActiveWorkOffset(string gcode)
        {
            // With addElement the G value stays 54.1 and the element goes out as P; otherwise the
            // element is the G value and P is 0. Example: element 3 with addElement sends G54.1
            // P3, and element 55 without it sends G55 P0.
            bool addElement = false;

            short element = 0;
            bool bRet = GetOffsetNumber(gcode, ref addElement, ref element);
            if (!bRet) return false;
            double rvg = 54.1;
            int rvp = 0;

            if (addElement)
            {
                rvp = element;
            }
            else
            {
                rvg = element;
            }

            // The return value reflects whether the offset name was decoded and the request was
            // written.
            bRet = WriteSetActiveWorkOffsetValues(rvg, rvp);

            Bugout.WriteFile(DebugLevels.Information,
                string.Format("Active Work offset Request: G{0} P{1}", rvg, rvp), false);

            return bRet;
        }

        /// <summary>
        /// Extended offsets come back as "G54.1P" plus the number with no space, and others as "G"
        /// plus the number: num 3 extended gives "G54.1P3", num 55 gives "G55". gcode is set even
        /// when the controller call failed.
        /// </summary>
        public virtual bool GetActiveWorkOffset(ref string gcode)
        {
            if (!m_bConnected) return false;

            short num = 0;
            bool isex = false;
            bool bRet = m_ctrlr.GetActiveWorkOffset(ref num, ref isex);

            if (isex)
            {
                gcode = string.Format("G54.1P{0}", num);
                return bRet;
            }

            gcode = string.Format("G{0}", num);

            return bRet;
        }

        #endregion

        #region Tool Offset

        /// <summary>
        /// Returns m_toolMaxNumber and reports success in every case.
        /// </summary>
        public virtual bool GetToolOffsetNumber(ref int number)
        {
            number = this.m_toolMaxNumber;
            return true;
        }

        /// <summary>
        /// Check whether the monitor program is running on the machine
        /// </summary>
        public virtual bool CheckMonitorProgram()
        {
            // Slave mode answers true without asking the controller.
            if (m_slaveMode)
                return true;

            return m_ctrlr.CheckMonitorProgram(m_monitorMacro);
        }
        #endregion

        #region Advanced

        /// <summary>
        /// Maps the controller's metric flag to mm or Inch and sets unitFactor to 1. unit is
        /// untouched when the query fails.
        /// </summary>
        public virtual bool GetUnit(ref MeasurementUnit unit)
        {
            bool isMilli = false;
            bool bRet = false;

            if (this.m_ctrlr.GetUnit(ref isMilli))
            {
                if (isMilli)
                {
                    unit.unit = MeasurementUnits.mm;
                }
                else
                {
                    unit.unit = MeasurementUnits.Inch;
                }
                unit.unitFactor = 1;

                bRet = true;
            }

            return bRet;
        }

        /// <summary>
        /// Clears out any current machine error conditions that a subclass may be holding..
        /// </summary>
        public virtual void ClearMachineError()
        {
            // default is to do nothing...
        }
        public virtual bool Destroy()
        {
            return true;
        }

        /// <summary>
        /// Check if the monitor is running or not.
        /// </summary>
        public virtual bool IsMonitorRunning()
        {
            // The controller must first report the application running. Slave mode then answers
            // true directly; otherwise the controller must confirm the monitor macro program.
            if (m_ctrlr.IsApplicationRunning())
            {
                if (m_slaveMode)
                    return true;

                return m_ctrlr.CheckMonitorProgram(m_monitorMacro);
            }

            return false;
        }

        public virtual bool isSlaveMonitorRunning()
        {
            return true;
        }
        #endregion

        #region MachineProperty
        /// <summary>
        /// Both checks run even when the first fails, so memtype is still filled. The result is
        /// false when no tool above 0 is in the spindle or the memory type query fails.
        /// </summary>
        protected bool GetToolSettings(ref MemoryType memtype)
        {
            bool bRet = true;

            int cuttool = -1;
            if (!GetCurrentTool(ref cuttool) || cuttool <= 0)
            {
                Bugout.WriteFile(DebugLevels.Information, "Unable to obtain active tool number in the spindle.");

                bRet = false;

            }

            if (!m_ctrlr.GetToolOffsetMemoryType(ref memtype))
            {
                bRet = false;
            }

            return bRet;
        }

        protected virtual void SetNumberOfExtendedWorkoffset(int numOfext)
        {
        }

        /// <summary>
        /// A failed unit read returns false before anything else, and a successful one is cached in
        /// m_droUnit. The result is true only when the extended offset count was read and every
        /// later query, from kinematic centre through machine type, succeeded; the tool settings
        /// and version calls do not affect it. sysInfo may already hold rotation settings and pivot
        /// length when a later query fails, while MysysInfo is replaced only at the very end.
        /// </summary>
        public virtual bool GetMachineSettings(ref MachineSysInfo sysInfo)
        {
            bool bRet = false;
            MeasurementUnit unit = new MeasurementUnit();
            if (!GetUnit(ref unit))
                return false;
            this.m_droUnit = unit;

            Bugout.WriteFile(DebugLevels.Information,
                    "[Machine settings] - Machine Unit: {0}", unit.ToString());

            ArrayList readWCS = new ArrayList();
            readWCS.Clear();

            for (int i = 54; i < 60; ++i)
            {
                readWCS.Add("G" + i.ToString());
            }

            int exgNumber = 0;
            // The count also goes to SetNumberOfExtendedWorkoffset, which is empty in the base.
            if (m_ctrlr.GetNumWorkOffsets(ref exgNumber))
            {
                Bugout.WriteFile(DebugLevels.Information,
                    "[Machine settings] - Number Of Extended Workoffset: {0}", exgNumber);
                this.SetNumberOfExtendedWorkoffset(exgNumber);

                for (int i = 1; i <= exgNumber; ++i)
                {
                    readWCS.Add("G54.1 P" + i.ToString());
                }

                bRet = true;
            }

            MemoryType memType = MemoryType.None;
            GetToolSettings(ref memType);
            this.m_memoryType = memType;
            Bugout.WriteFile(DebugLevels.Information,
                "[Machine settings] - Tool Settings MemoryType: {0}", memType.ToString());

            double[] kinCenter = new double[3];
            double[] kinOffset = new double[3];
            if (m_ctrlr.GetKinematicCenter(kinCenter, kinOffset))
            {
                sysInfo.RotationSettings = new Utilities.EventArgs.RotationSettings(true, kinCenter, kinOffset);
                Bugout.WriteFile(DebugLevels.Information,
                    "[Machine settings] - Kinematics Center: {0}", kinCenter);
                Bugout.WriteFile(DebugLevels.Information,
                    "[Machine settings] - Kinematics Offset Center: {0}", kinOffset);
            }
            else
            {
                return false;
            }

            double pivotLength = 0;
            if (this.m_ctrlr.GetPivotLength(ref pivotLength))
            {
                Bugout.WriteFile(DebugLevels.Information,
                    "[Machine settings] - Pivot Length: {0}", pivotLength);

                sysInfo.pivotLength = pivotLength;
            }
            else
            {
                return false;
            }

            int maxAxisNumber = 0;
            int maxNCAxis = 0;

            if (!m_ctrlr.GetTotalNumberOfAxes(ref maxAxisNumber))
            {
                return false;
            }

            Bugout.WriteFile(DebugLevels.Information,
                        "[Machine settings] - Total Number of Axes: {0}", maxAxisNumber);

            if (!m_ctrlr.GetNcAxes(ref maxNCAxis))
            {
                return false;
            }

            Bugout.WriteFile(DebugLevels.Information,
                "[Machine settings] - NC Axes: {0}", maxNCAxis);


            string cncString = "";
            if (!m_ctrlr.GetControllerType(ref cncString))
            {
                return false;
            }

            Bugout.WriteFile(DebugLevels.Information,
                "[Machine settings] - Controller Type: {0}", cncString);

            string mtString = "";
            if (!m_ctrlr.GetMachineType(ref mtString))
            {
                return false;
            }

            Bugout.WriteFile(DebugLevels.Information,
                "[Machine settings] - Machine Type: {0}", mtString);


            string version = string.Empty;
            GetVersion(out version);
            Bugout.WriteFile(DebugLevels.Information, string.Format("[Machine settings] - API Version : {0} ", version), false);

            sysInfo.cnctype = cncString;
            sysInfo.exgNumber = exgNumber;
            sysInfo.toolOffsetnumber = this.m_toolMaxNumber;
            sysInfo.toolOffsetMemoryType = memType;
            sysInfo.unit = unit.unit;
            sysInfo.mttype = mtString;
            sysInfo.max_axis = maxAxisNumber;
            sysInfo.control_axes = maxNCAxis;
            sysInfo.is_iSeries = false;
            sysInfo.directory = "No Directory";
            sysInfo.version = version;
            this.MysysInfo = sysInfo;

            return bRet;
        }

        protected virtual bool ReadRotTableCenter(ref MachineSysInfo sysInfo)
        {
            // Marks the rotation settings as not read from the controller and reports failure;
            // sysInfo.RotationSettings must already exist.
            sysInfo.RotationSettings.ReadOKFromController = false;
            return false;
        }

        protected virtual bool GetMachineName(out string name)
        {
            name = string.Empty;
            return false;
        }
        #endregion

        #region Macro Variable Access

        /// <summary>
        /// The angle goes to the rotary slot for AxisID (A in MOVE_POSX, B next, C after) and the
        /// search flag into the SEARCH_POSZ slot; MEASURE_ROTARY_AXIS follows only if both writes
        /// worked. CleanUnusedRotaryAxes runs after the opcode whatever bRet is.
        /// </summary>
        protected virtual bool WriteRotaryMeasureValues(MachineAxesEnum AxisID, double angle, bool bSearch)
        {
            int op_code = bSearch ? -1 : 1; // If true (-1 = BSEARCH, 1 = MEASURE)

            bool bRet = WriteMacroVariableDbl(
                (short)(this.m_InteractiveVariablesBase + (int)NTIFOffset.MOVE_POSX + (int)AxisID - (int)MachineAxesEnum.A),
                angle);

            if (bRet)
            {
                bRet = WriteMacroVariable(
                    (short)(this.m_InteractiveVariablesBase + (int)NTIFOffset.SEARCH_POSZ),
                      op_code);
            }

            if (bRet)
            {
                bRet = WriteMacroVariable(
                    (short)(this.m_InteractiveVariablesBase + (int)NTIFOffset.OPCODEI),
                            (int)NTIFOpCodes.MEASURE_ROTARY_AXIS);
            }

            CleanUnusedRotaryAxes(AxisID);

            return bRet;
        }

        /// <summary>
        /// Writes 9999 into the slots of the two axes among A, B and C other than AxisID; for B,
        /// that means the A and C slots. The write results are discarded.
        /// </summary>
        protected void CleanUnusedRotaryAxes(MachineAxesEnum AxisID)
        {
            int i = 0;
            int startID = (int)MachineAxesEnum.A;
            List<MachineAxesEnum> temp = new List<MachineAxesEnum>();
            while (i < 3)
            {
                if ((int)AxisID == (startID + i))
                {
                    ++i;
                    continue;
                }

                MachineAxesEnum value = (MachineAxesEnum)Enum.Parse(typeof(MachineAxesEnum), Convert.ToString(startID + i));
                temp.Add(value);
                ++i;
            }

            i = 0;
            foreach (MachineAxesEnum axis in temp)
            {
                if ((int)axis >= (int)MachineAxesEnum.A)
                {
                    WriteMacroVariableDbl(
                        (short)(m_InteractiveVariablesBase + (int)NTIFOffset.MOVE_POSX + (int)axis - (int)MachineAxesEnum.A),
                        9999);
                }
            }
        }
        #endregion

        #region Functions added for Twin table machines
        public void SetActiveSpindle(eSpindleType spindle)
        {
            this.ActiveSpindle = spindle;
        }

        public virtual bool WriteActiveSpindleToMonitor(eSpindleType spindle)
        {
            return false;
        }

        public virtual bool WriteSentryToMonitor()
        {
            return false;
        }

        public virtual bool GetMachineSpindle(out eSpindleType spindle)
        {
            spindle = eSpindleType.Main;
            return false;
        }

        public virtual bool GetStrokeEndHorizontalLimit(out double[] limit)
        {
            limit = new double[] { 0, 0 };
            return false;
        }

        public virtual bool GetStrokeEndVerticalLimit(out double[] limit)
        {
            limit = new double[] { 0, 0 };
            return false;
        }

        public virtual bool GetCurrentStrokeEndPosition(out double strokeEndPosition)
        {
            strokeEndPosition = 0.0;
            return false;
        }

        public virtual bool GetExpectedStrokeEndPosition(out double strokeEndPosition)
        {
            strokeEndPosition = 0.0;
            return false;
        }

        protected eSpindleType ActiveSpindle { get; set; }

        protected bool IsXAxisRadius { get; set; }
        #endregion

        #region Functions added for getting CNC System Information for analysis

        public virtual bool GetVersion(out string version)
        {
            version = string.Empty;
            return false;
        }

        public virtual bool GetMachineState(ref MachineState state)
        {
            return false;
        }

        public virtual bool GetCNCProgramStatus(ref CNCProgram programObj)
        {
            return false;
        }

        public virtual bool GetWorkOffsetStatus(ref CNCWorkoffset workoffset)
        {
            return false;
        }

        public virtual bool GetCurrentToolStatus(ref CNCToolInfo table)
        {
            return false;
        }

        /// <summary>
        /// A number that fails to parse becomes 0, and values outside the short range wrap when
        /// cast, so "40000" reads variable -25536. The value comes back as the double's default
        /// ToString text.
        /// </summary>
        public virtual bool ReadMacroVariable(string varString, out string val)
        {
            val = String.Empty;
           
            if (!this.m_bConnected)
                return false;

            int iVarString = 0;
            double dval = 0;
            Int32.TryParse(varString, out iVarString);
            short macNumber = (short)iVarString;
            bool bRet = ReadMacroVariableDbl((short)(macNumber), ref dval);
            val = dval.ToString();

            Bugout.WriteFile(DebugLevels.Information,
                string.Format(" ReadMacroVariable var={0} double={1} ",
                                    macNumber, val), false);

            return bRet;
        }

        public virtual bool ReadMacroVariableBlock(int startAddress, int endAddress, ref double[] values)
        {            
            return false;
        }

        public virtual bool ReadMacroVariableSingle(int startAddress, ref double values)
        {
            return false;
        }

        /// <summary>
        /// With an empty list, the persisted MONITOR_STATUS to MONITOR_ERROR range is read.
        /// Otherwise the first and last entries' Variable numbers set the range, and entries in
        /// between are not consulted. The array holds |end - start| + 1 values, so 610 to 615 gives
        /// six. On success the list is rebuilt as consecutive entries from start. The base
        /// ReadMacroVariableBlock returns false, which leaves the list unchanged.
        /// </summary>
        public virtual bool GetMonitorVariableStatus(ref ArrayList values)
        {
            bool ret = false;
            int start = m_PersistedSettingsBase + (int)NTIFOffset.MONITOR_STATUS;
            int end = m_PersistedSettingsBase + (int)NTIFOffset.MONITOR_ERROR;

            if (values.Count > 0)
            {
                // Entries must be ControlVariable: for any other type the as cast yields null and
                // reading Variable throws.
                start = (values[0] as ControlVariable).Variable;
                end = (values[values.Count - 1] as ControlVariable).Variable;
            }

            double[] val = new double[Math.Abs(end - start) + 1];
            ret = ReadMacroVariableBlock(start, end, ref val);

            if (ret)
            {
                values.Clear();
                for (int i = 0; i < val.Length; i++)
                {
                    ControlVariable temp =
                    new ControlVariable(start + i, val[i]);

                    values.Add(temp);
                }
            }

            return ret;
        }
        #endregion

        #region Interface Playback Functions
        /// <summary>
        /// The playback and engineering-mode methods report failure in the base until a derived
        /// class overrides them.
        /// </summary>
        public virtual R UploadMacroProgram(string filepath, string filename, string controlPath, bool overwrite)
        {
            return R.Fail("Not Implemented");
        }

        public virtual int CheckDegreeIndex(MachineAxesEnum axis)
        {
            return 0;
        }

        public virtual bool StartSamplingPosition(List<byte> axes, int maxSamplingPoints)
        {
            Bugout.WriteFile(DebugLevels.Information, "StartSamplingPosition", true);
            return false;
        }

        public virtual bool ReadSamplingPosition(out long data_num, out List<SamplData> smpl_data)
        {
            data_num = 0;
            smpl_data = new List<SamplData>();

            return false;
        }

        public virtual bool EndSamplingPosition()
        {
            return false;
        }

        public virtual R<List<string>> GetToolSummary(ref int toolNumber)
        {
            return R.Fail<List<string>>("Not Implemented");
        }

        #endregion

        #region Engineering Mode
        public virtual R<AddressOffsetAxisValues> ReadPositionInCurrentWorkOffset()
        {
            return R.Fail<AddressOffsetAxisValues>("Not Implemented");
        }
        #endregion
    }
}

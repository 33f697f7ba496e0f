/*
 * Drives a machine controller through a TcpMachineClient, exposing it through the FocasInterface
 * contract. Each command draws a fresh rolling tag, converts millimetre lengths and speeds to
 * machine units, sets any speed on the client, sends the request and records an opcode in
 * m_lastOP. Callers then poll IsExecutionCompleted. It consumes one response, stores the hit
 * position for probing commands, and reports the same opcode through commFuncToOpcode.
 * GetLastHitPosition then returns that hit in millimetres. Many low-level Cnc* calls and status
 * queries never touch the client and return fixed or random values.
 */
using CtrlrInterface.Simulator;
using Utilities.LogFileOutput;
using Utilities.Kinematics;
using System;
using System.Collections;
using System.Collections.Generic;
using Utilities;
using Utilities.ToolData;
using Utilities.MachineDefinition;
using Utilities.EventArgs;
using Utilities.SupportInterface;
using MachineObject = Utilities.MachineObject;

namespace CtrlrInterface.Focas
{
    /// <summary>
    /// Fields such as m_bConnected, m_lastUnit, m_droUnit, m_axesMap and m_toolMaxNumber are
    /// inherited rather than declared here. This class sets them so that base-class logic sees the
    /// machine's state.
    /// </summary>
    public class FocasTest : FocasInterface, IFocasInterfaceEthernet, IFocasCommonFunctions
    {
        #region Fields

        /// <summary>
        /// Every remote command and query goes through this one client. Init creates it and Connect
        /// opens it.
        /// </summary>
        protected TcpMachineClient m_tcpMachine;
        /// <summary>
        /// Holds the error code of the last failed response seen by IsExecutionCompleted, or
        /// whatever PutCmdStatus stored. A later successful response does not clear it.
        /// </summary>
        protected int m_CmdStatus;
        /// <summary>
        /// Opcode of the last command sent. The numbers match commFuncToOpcode, so a caller can
        /// compare what it sent with the lastOp reported on completion.
        /// </summary>
        protected int m_lastOP;
        /// <summary>
        /// Kept in machine units as decoded from a response. Conversion to millimetres happens only
        /// when GetLastHitPosition hands it out.
        /// </summary>
        protected MachineAxes m_lastHitPosition;
        protected Utilities.MachineDefinition.MachineVector m_LastHitVector;
        /// <summary>
        /// Cleared when a probing command is sent and set when a probing response is decoded. While
        /// it is false, GetLastHitPosition and GetLastProbingVector report failure instead of
        /// returning an older hit.
        /// </summary>
        protected bool m_probeDone;
        protected MeasurementUnit m_unit;
        /// <summary>
        /// Rolling request tag advanced by tag(). Its values run from 1 to MAX_TAG and then wrap
        /// back to 1.
        /// </summary>
        private int m_tag;
        private const int MAX_TAG = 16382;
        /// <summary>
        /// Probing feed in millimetre units. Each call converts a local copy, so this stored value
        /// stays the same whatever unit the machine uses.
        /// </summary>
        private double m_measurespeed = 500;
        /// <summary>
        /// One generator shared by the status queries, so successive calls return varying values.
        /// </summary>
        private Random rd = new Random();

        #endregion

        #region Constructor Destructor

        /// <summary>
        /// Both constructors end in Init. Only the second passes needDRO on to the base class.
        /// </summary>
        public FocasTest(tagControllerType type) { Init(type); }
        public FocasTest(bool needDRO, tagControllerType type)
            : base(needDRO)
        {
            // Shared setup, so both constructors leave the object in the same state.
            Init(type);
        }

        /// <summary>
        /// Releasing the object only closes the link, returning Disconnect's result.
        /// </summary>
        public override bool Destroy()
        {
            return Disconnect();
        }

        #endregion

        #region Init
        /// <summary>
        /// Builds the client and empty hit buffers before any command can run. Probing reads before
        /// the first hit therefore find valid objects rather than null.
        /// </summary>
        private void Init(tagControllerType type)
        {
            Bugout.WriteFile(DebugLevels.Debug2, "Constructing a CFocasTest object");
            m_tcpMachine = new TcpMachineClient();
            m_lastHitPosition = new MachineAxes();
            m_LastHitVector = new Utilities.MachineDefinition.MachineVector();
            m_unit = new MeasurementUnit();
            // A three-entry axis map with every entry 1. GetWorkOffset later adds m_axesMap[0],
            // which is 1, to its logged base address.
            short[] tmp = new short[] { 1, 1, 1 };
            SetAxesMap(3, tmp);

            // Manual points are switched off for this controller type only. Other types keep the
            // base-class setting.
            if (type == tagControllerType.pathfinderLType)
            {
                m_supportManualPoint = false;
            }
        }
        /// <summary>
        /// The start and end arguments are not used. The call resets both cached last speeds to
        /// -100 and always returns true.
        /// </summary>
        public override bool InitializeData(long start,long end)
        {
            bool ret=true;
            m_lastMoveSpeed = -100;
            m_lastMeasureSpeed = -100;
            return ret;
        }
        #endregion

        #region connection

        /// <summary>
        /// Colons become spaces before the client sees the string, so "host:port" is passed as
        /// "host port". An already open link is reused without reconnecting.
        /// </summary>
        public override bool Connect(string connstr, string venderCode = "", string userPwd = "")
        {
            bool retval = false;
            string tcpip = connstr.Replace(':', ' ');

            try
            {
                bool sessionAllowed = false;
                // The licence status is only written to the log at Error level. It does not stop
                // the connection attempt.
                NCGUtility.IsLicenseRunning(ref sessionAllowed);
                Bugout.WriteFile(DebugLevels.Error, "Licensing status is {0}", sessionAllowed.ToString());

                if (m_tcpMachine.IsConnected())
                {
                    retval = true;
                }
                else
                {
                    if (m_tcpMachine.Connect(tcpip) == ErrorCode.ok)
                        retval = true;
                }

                if (retval == true)
                {
                    Bugout.WriteFile(DebugLevels.Debug2, "Connected");
                }
            }
            catch (Exception ex)
            {
                Bugout.WriteException(ex);
                Bugout.CreateException(ex);
            }
            // m_bConnected takes the final result. SetProbing and PutOpcodei check this flag
            // rather than asking the client.
            return (this.m_bConnected = retval);
        }
        /// <summary>
        /// Asks the client directly, so this can report false after the link drops even though
        /// m_bConnected is still true.
        /// </summary>
        public override bool GetConnected()
        {
            return m_tcpMachine.IsConnected();
        }
        /// <summary>
        /// Returns true once the client's disconnect completes without an exception.
        /// </summary>
        public override bool Disconnect()
        {
            bool retval = false; ;
            try
            {
                m_tcpMachine.Disconnect();
                Bugout.WriteFile(DebugLevels.Debug2, "Disconnect");
                retval = true;
            }
            catch (Exception ex)
            {
                Bugout.WriteException(ex);
                Bugout.CreateException(ex);
            }
            return retval;
        }

        #endregion

        #region WriteMacro Var

        /// <summary>
        /// A macro write succeeds only when the client answers ok. Each write uses a fresh tag.
        /// </summary>
        protected override bool WriteMacroVariableDbl(short macNumber, double dval)
        {
            bool retval = false;
            if (m_tcpMachine.WriteCncVar(tag(), macNumber, dval) == ErrorCode.ok)
                retval = true;
            return retval;
        }

        protected override bool ReadMacroVariableDbl(short macNumber, ref double val)
        {
            // Zeroed first, so a failed read hands back 0 rather than the caller's old value.
            val = 0;
            if (m_tcpMachine.ReadCncVar(tag(), macNumber, ref val) == ErrorCode.ok)
            {
                return true;
            }
            return false;
        }

        #endregion

        #region SetProbing
        /// <summary>
        /// Only the touch count reaches the client. rangeCheck is not used, and the call does
        /// nothing while m_bConnected is false.
        /// </summary>
        public override void SetProbing(uint numHits, double rangeCheck)
        {
            if (!m_bConnected) return;
            m_tcpMachine.TouchNumber = numHits;
        }

        #endregion

        #region SetUnit
        public override bool SetUnit(MeasurementUnits unit)
        {
            bool retval = false;
            // Millimetres map to 21 and anything else to 20. For example, MeasurementUnits.mm
            // gives m_lastUnit 21 and sends "G21". m_lastUnit is updated even if the send then
            // fails.
            this.m_lastUnit = (uint)(unit == MeasurementUnits.mm ? 21 : 20);
            if (m_tcpMachine.SetUnit(tag(), "G" + m_lastUnit) == ErrorCode.ok)
            {
                retval = true;
            }
            return retval;
        }

        #endregion

        #region Measure prehitMeasure searchMeasure Move MoveAxis

        /// <summary>
        /// The opcode 7 matches commFuncToOpcode for CommFunc.measure. retractSpeed is not used.
        /// </summary>
        public override bool Measure(MachineAxes axes, double retractSpeed)
        {
            bool retval = false;

            m_lastOP = 7;
            // Cleared before sending, so the hit from an earlier probe cannot be read while this
            // one is pending.
            m_probeDone = false;

            // Copies the field so the conversion below leaves m_measurespeed in millimetre units.
            double measurespeed = m_measurespeed;

            this.MMToUnits(ref axes);
            this.MMToUnits(ref measurespeed);

            // The measure command carries only axes, so the feed must be set on the client before
            // sending it.
            m_tcpMachine.SetMeasureSpeed(measurespeed);
            if (m_tcpMachine.Measure(tag(), axes) == ErrorCode.ok)
                retval = true;
            Bugout.WriteFile(DebugLevels.Debug2,
                              "Measure {0},{1},{2}", axes.X, axes.Y, axes.Z);
            return retval;
        }

        /// <summary>
        /// Opcode 22. The approach leg uses movespeed and the probing leg uses the measure feed,
        /// and both are set on the client before the command.
        /// </summary>
        public override bool PrehitMeasure(MachineAxes prehitaxes, MachineAxes targetaxes,
                                    double movespeed)
        {
            bool retval = false;

            m_lastOP = 22;
            m_probeDone = false;

            double measurespeed = m_measurespeed;

            this.MMToUnits(ref movespeed);
            this.MMToUnits(ref measurespeed);
            this.MMToUnits(ref targetaxes);
            this.MMToUnits(ref prehitaxes);

            m_tcpMachine.SetMoveSpeed(movespeed);
            m_tcpMachine.SetMeasureSpeed(measurespeed);
            if (m_tcpMachine.PrehitMeasure(tag(), prehitaxes, targetaxes) == ErrorCode.ok)
                retval = true;
            Bugout.WriteFile(DebugLevels.Debug2,
                               "PrehitMeasure {0},{1},{2} -> {3},{4},{5}",
                               prehitaxes.X, prehitaxes.Y, prehitaxes.Z, targetaxes.X, targetaxes.Y, targetaxes.Z);
            return retval;

        }

        /// <summary>
        /// Same flow as PrehitMeasure, but it sends a search measure. The log text reuses the
        /// PrehitMeasure label.
        /// </summary>
        public override bool SearchMeasure(MachineAxes prehitaxes, MachineAxes targetaxes,
                                  double movespeed)
        {
            bool retval = false;

            // Recorded as 61 here, matching what commFuncToOpcode reports for
            // CommFunc.searchMeasure when the response arrives.
            m_lastOP = 61;
            m_probeDone = false;

            double measurespeed = m_measurespeed;

            this.MMToUnits(ref movespeed);
            this.MMToUnits(ref measurespeed);
            this.MMToUnits(ref targetaxes);
            this.MMToUnits(ref prehitaxes);

            m_tcpMachine.SetMoveSpeed(movespeed);
            m_tcpMachine.SetMeasureSpeed(measurespeed);
            if (m_tcpMachine.SearchMeasure(tag(), prehitaxes, targetaxes) == ErrorCode.ok)
                retval = true;
            Bugout.WriteFile(DebugLevels.Debug2,
                               "PrehitMeasure {0},{1},{2} -> {3},{4},{5}",
                               prehitaxes.X, prehitaxes.Y, prehitaxes.Z, targetaxes.X, targetaxes.Y, targetaxes.Z);
            return retval;

        }

        /// <summary>
        /// Opcode 2. Moving does not touch m_probeDone, so the last hit stays readable after a
        /// move.
        /// </summary>
        public override bool Move(MachineAxes axes, double speed)
        {
            bool retval = false;
            m_lastOP = 2;

            this.MMToUnits(ref axes);
            this.MMToUnits(ref speed);

            Bugout.WriteFile(DebugLevels.Debug2,
                              "Move {0},{1},{2}", axes.X, axes.Y, axes.Z);
            m_tcpMachine.SetMoveSpeed(speed);
            if (m_tcpMachine.Move(tag(), axes) == ErrorCode.ok)
                retval = true;
            return retval;
        }

        /// <summary>
        /// Opcode 26. The single-axis target is converted as a length, just like the speed.
        /// </summary>
        public override bool MoveAxis(MachineAxesEnum axisId, double value, double speed)
        {
            bool retval = false;
            m_lastOP = 26;

            this.MMToUnits(ref value);
            this.MMToUnits(ref speed);

            Bugout.WriteFile(DebugLevels.Debug2,
                              "MoveAxis AxisId: {0} Value: {1}",
                              axisId, value);
            m_tcpMachine.SetMoveSpeed(speed);
            if (m_tcpMachine.MoveOneAxis(tag(), axisId, value) == ErrorCode.ok)
                retval = true;
            return retval;
        }

        /// <summary>
        /// Opcode 62. Only AngularSpeed goes through MMToUnits, and Angle is sent as given.
        /// </summary>
        public override bool SearchMoveRotaryTable(MachineAxesEnum AxisID, double Angle, double AngularSpeed)
        {
            bool retval = false;
            m_lastOP = 62;
            this.MMToUnits(ref AngularSpeed);

            Bugout.WriteFile(DebugLevels.Debug2,
                              "SearchMoveRotaryTable AxisId: {0} angle: {1}  speed {2}",
                              AxisID, Angle, AngularSpeed);
            m_tcpMachine.SetRotarySpeed(AngularSpeed);
            if (m_tcpMachine.SearchMoveRotaryTable(tag(), AxisID, Angle) == ErrorCode.ok)
                retval = true;
            return retval;
        }

        /// <summary>
        /// Opcode 53. The angle is sent as given and the speed is set as a rotary speed.
        /// </summary>
        public override bool MoveRotaryTable(MachineAxesEnum AxisID, double Angle, double AngularSpeed)
        {
            bool retval = false;
            m_lastOP = 53;
            this.MMToUnits(ref AngularSpeed);

            Bugout.WriteFile(DebugLevels.Debug2,
                              "MoveRotaryTable AxisId: {0} angle: {1}  speed {2}",
                              AxisID, Angle, AngularSpeed);
            m_tcpMachine.SetRotarySpeed(AngularSpeed);
            if (m_tcpMachine.MoveRotaryTable(tag(), AxisID, Angle) == ErrorCode.ok)
                retval = true;
            return retval;
        }

        /// <summary>
        /// Opcode 54. A successful measureRotary response is one of those IsExecutionCompleted
        /// decodes into m_lastHitPosition. bSearch is not used.
        /// </summary>
        public override bool MeasureRotary(MachineAxesEnum AxisID, double Angle, double AngularSpeed, bool bSearch)
        {
            bool retval = false;
            m_lastOP = 54;
            this.MMToUnits(ref AngularSpeed);

            Bugout.WriteFile(DebugLevels.Debug2,
                              "MeasureRotary AxisId: {0} angle: {1}  speed {2}",
                              AxisID, Angle, AngularSpeed);
            m_tcpMachine.SetRotarySpeed(AngularSpeed);
            if (m_tcpMachine.MeasureRotary(tag(), AxisID, Angle) == ErrorCode.ok)
                retval = true;
            return retval;
        }

        /// <summary>
        /// Opcode 6. The wrist speed is set as the rotary speed before both axis angles are sent in
        /// one request.
        /// </summary>
        public override bool MoveWrist(MachineAxesEnum AxisID1, double Angle1,
                               MachineAxesEnum AxisID2, double Angle2, double speed)
        {
            bool retval = false;
            m_lastOP = 6;
            this.MMToUnits(ref speed);

            Bugout.WriteFile(DebugLevels.Debug2,
                              "Move Wrist AxisId1: {0} angle1: {1}  AxisId2: {2} angle1: {3} speed {4} ",
                              AxisID1, Angle1, AxisID2, Angle2, speed);
            m_tcpMachine.SetRotarySpeed(speed);
            if (m_tcpMachine.MoveWrist(tag(), AxisID1, Angle1, AxisID2, Angle2) == ErrorCode.ok)
                retval = true;
            return retval;
        }
        #endregion

        #region ManualMeasure LoadProbe EnableProbe DisableProbe ProbeRotation
        /// <summary>
        /// Opcode 50 has no entry in commFuncToOpcode. Manual-measure responses are picked up by
        /// CheckProbeTriggered, which also records the probing vector.
        /// </summary>
        public override bool ManualMeasure()
        {
            bool retval = false;
            m_lastOP = 50;
            m_probeDone = false;
            if (m_tcpMachine.ManualMeasure(tag()) == ErrorCode.ok)
                retval = true;
            return retval;
        }

        /// <summary>
        /// Opcode 21. The result is logged before it is returned.
        /// </summary>
        public override bool LoadProbe(ushort toolNumber)
        {
            bool retval = false;
            m_lastOP = 21;
            if (m_tcpMachine.LoadProbe(tag(), toolNumber) == ErrorCode.ok)
                retval = true;
            Bugout.WriteFile(DebugLevels.Debug2,
                              "Load Probe : {0}", retval.ToString());
            return retval;
        }
        public override bool EnableProbe()
        {
            // Opcode 24 matches CommFunc.enableProbe in commFuncToOpcode.
            m_lastOP = 24;
            return m_tcpMachine.EnableProbe(tag()) == ErrorCode.ok;
        }
        public override bool DisableProbe()
        {
            // Opcode 1 matches CommFunc.probeDisable.
            m_lastOP = 1;
            return m_tcpMachine.DisableProbe(tag()) == ErrorCode.ok;
        }
        /// <summary>
        /// Returns true without contacting the client.
        /// </summary>
        public override bool WriteCurrentPocketToMonitor(ushort pocketNumber)
        {
            return true; ;
        }
        /// <summary>
        /// Opcode 25. The probe turns at a fixed 300, converted like the other speeds, whatever
        /// feed is set elsewhere.
        /// </summary>
        public override bool ProbeRotation(double angle)
        {
            bool retval = false;
            m_lastOP = 25;

            double rotatespeed = 300;
            this.MMToUnits(ref rotatespeed);

            m_tcpMachine.SetRotarySpeed(rotatespeed);
            if (m_tcpMachine.RotProbe(tag(), angle) == ErrorCode.ok)
                retval = true;
            Bugout.WriteFile(DebugLevels.Debug2,
                              "Probe Rotation Request {0}", angle);

            return retval;
        }

        #endregion

        #region GetInfo
        /// <summary>
        /// Apart from the unit read first, the reported settings are fixed: 48 exchange positions,
        /// 60 tool offsets, memory type B, five axes with three controlled.
        /// </summary>
        public override bool GetMachineSettings(ref MachineSysInfo sysInfo)
        {
            bool retval = true;
            int curtool = -1;
            m_toolMaxNumber = 60;
            // Reads the unit first so that sysInfo.unit below reflects the machine, not a default;
            // the settings are reported as failed when the unit cannot be read.
            retval = this.GetUnit(ref m_unit);
            // The current tool is read here, but its value is not placed in sysInfo.
            this.GetCurrentTool(ref curtool);
            sysInfo.exgNumber = (ushort)48;
            sysInfo.toolOffsetnumber = (ushort)m_toolMaxNumber;
            sysInfo.toolOffsetMemoryType = MemoryType.B;
            sysInfo.unit = m_unit.unit;
            sysInfo.cnctype = "fanuc ";
            sysInfo.mttype = "Test";
            sysInfo.max_axis = 5;
            sysInfo.control_axes = 3;

            // Fills the rotary table centre into sysInfo. Its outcome does not change the returned
            // result.
            this.ReadRotTableCenter(ref sysInfo);

            return retval;
        }
        /// <summary>
        /// Read-only queries here pass -1 as the tag instead of calling tag(), so they do not
        /// advance the rolling counter.
        /// </summary>
        public override bool GetUnit(ref MeasurementUnit unit)
        {
            Bugout.WriteFile(DebugLevels.Debug2, "GetUnit");
            MeasurementUnits measure_unit = MeasurementUnits.mm;
            // Retries every 10 ms until the simulator answers successfully, and gives up with
            // false after ten failed reads, so a machine that never replies does not hang the
            // caller.
            int attempts = 0;
            while (m_tcpMachine.GetUnit(-1, ref measure_unit) != ErrorCode.ok)
            {
                if (++attempts == 10)
                    return false;
                System.Threading.Thread.Sleep(0x0A);
            }
            // The scale is 1.0 for either unit. The unit also becomes m_droUnit for display
            // readouts.
            unit = new MeasurementUnit(measure_unit, 1.0);

            m_droUnit = unit;
            Bugout.WriteFile(DebugLevels.Debug2, "GetUnit {0}", unit.unit);

            return true;
        }

        /// <summary>
        /// Counters and position come from the same request, both through GetPosition.
        /// </summary>
        public override bool GetCounters(ref MachineAxes axes)
        {
            return GetPosition(ref axes);
        }
        public override bool ReadPosition(ref MachineAxes axes)
        {
            return GetPosition(ref axes);
        }
        /// <summary>
        /// The client returns machine units. These are converted to millimetres only when the read
        /// succeeds, otherwise axes is left as the client left it.
        /// </summary>
        public override bool GetPosition(ref MachineAxes axes)
        {
            bool retval = false;
            if (m_tcpMachine.GetPosition(tag(), ref axes) == ErrorCode.ok)
            {
                this.UnitsToMM(ref axes);

                Bugout.WriteFile(DebugLevels.Debug2,
                                 "GetPosition {0},{1},{2}", axes.X, axes.Y, axes.Z);
                retval = true;
            }
            return retval;
        }
        /// <summary>
        /// Fills the caller's axes from the stored hit and converts those axes. m_lastHitPosition
        /// itself stays in machine units.
        /// </summary>
        public override bool GetLastHitPosition(ref MachineAxes axes)
        {
            bool retval = false;
            if (m_probeDone)
            {
                m_lastHitPosition.CopyTo(ref axes);
                this.UnitsToMM(ref axes);
                retval = true;
            }
            return retval;
        }
        /// <summary>
        /// Reports the locally recorded opcode, not a value read from the machine.
        /// </summary>
        public override bool GetLastOp(ref Int64 op)
        {
            bool retval = false;
            op = m_lastOP;
            return retval;
        }
        /// <summary>
        /// Whatever newVal holds, m_lastOP becomes QUIESCENT. IsMachineReady requires that state.
        /// </summary>
        public override bool PutLastOp(Int64 newVal)
        {
            m_lastOP = (int)NCGOPCODE.QUIESCENT;
            return true;
        }
        /// <summary>
        /// Reads the remote opcode. val is left unchanged when the read fails.
        /// </summary>
        public override bool GetOpcodei(ref Int64 val)
        {
            bool retval = false;
            Int64 data = 0;
            if (m_tcpMachine.GetOpcodei(-1, ref data) == ErrorCode.ok)
            {
                retval = true;
                val = data;
            }
            return retval;
        }
        /// <summary>
        /// Reports success whenever Connect last succeeded. newVal is not sent anywhere.
        /// </summary>
        public override bool PutOpcodei(Int64 newVal)
        {
            if (!m_bConnected) return false;
            return true;
        }
        /// <summary>
        /// The status lives only in m_CmdStatus. IsExecutionCompleted writes it on failures, and
        /// these two methods read and write it directly.
        /// </summary>
        public override bool GetCmdStatus(ref Int64 val)
        {
            bool retval = true;
            val = (Int64)m_CmdStatus;
            return retval;
        }
        public override bool PutCmdStatus(Int64 newVal)
        {
            bool retval = true;
            m_CmdStatus = (int)newVal;
            return retval;
        }
        /// <summary>
        /// Readiness needs both the local m_lastOP and the remote opcode to be QUIESCENT. For
        /// example, after Move sets m_lastOP to 2, this stays false until PutLastOp resets it, even
        /// if the machine is idle.
        /// </summary>
        public override bool IsMachineReady()
        {
            bool retval = false;
            if (m_lastOP == (int)NCGOPCODE.QUIESCENT)
            {
                Int64 opcode = -1;
                retval = GetOpcodei(ref opcode) && opcode == (int)NCGOPCODE.QUIESCENT;
            }

            return retval;
        }
        /// <summary>
        /// Handles one response per call and returns false when none is available. For example, an
        /// ok prehitMeasure response stores the hit, sets m_probeDone, reports lastOp 22 and
        /// returns true.
        /// </summary>
        public override bool IsExecutionCompleted(ref Int64 lastOp)
        {
            bool retval = false;
            ErrorCode error;
            MachineMsg msg = new MachineMsg();
            if (!m_tcpMachine.GetResponse(ref msg))
                return false;
            error = msg.GetResponseCode();
            if (error == ErrorCode.ok)
            {
                // Only these four probing commands carry a hit position to decode.
                if (msg.Command == CommFunc.measure
                    || msg.Command == CommFunc.prehitMeasure
                    || msg.Command == CommFunc.measureRotary
                    || msg.Command == CommFunc.searchMeasure)
                {
                    msg.DecodeAxes(ref m_lastHitPosition);
                    m_probeDone = true;
                }
                retval = true;
                lastOp = commFuncToOpcode(msg.Command);
                Console.WriteLine("Tag" + msg.Tag + " Cmd " + msg.Command);
            }
            else if (error == ErrorCode.Failed_to_execute_command)
            {
                m_CmdStatus = (int)ErrorCode.Failed_to_execute_command;
            }
            else if (error == ErrorCode.path_obstructed)
            {
                m_CmdStatus = (int)ErrorCode.path_obstructed;
            }
            else if (error == ErrorCode.point_not_found)
            {
                m_CmdStatus = (int)ErrorCode.point_not_found;
            }
            return retval;
        }
        public override bool CheckExecuteProgramForSlaveMode(ref String programName)
        {
            Bugout.WriteFile(DebugLevels.Debug2, "CheckExecuteProgramForSlaveMode");
            bool retval = false;
            // Starts empty, so a failed query leaves no program name. GetMonitorVariableStatus
            // relies on that.
            programName = "";
            if (m_tcpMachine.CheckExecuteProgramForSlaveMode(-1, ref programName) == ErrorCode.ok)
                retval = true;

            Bugout.WriteFile(DebugLevels.Debug2,
                             "CheckExecuteProgramForSlaveMode : {0}", programName);
            return retval;
        }
        public override bool ChangeSlaveStateVariableValue(Utilities.SlaveState state)
        {
            bool retval = false;
            if (m_tcpMachine.ChangeSlaveStateVariableValue(tag(), state) == ErrorCode.ok)
                retval = true;
            return retval;
        }
        #endregion

        #region Tool GetSetToolOffset
        /// <summary>
        /// The pocket number comes from the client. It is logged whether or not the read succeeded.
        /// </summary>
        public override bool GetCurrentTool(ref int pocketNumber)
        {
            Bugout.WriteFile(DebugLevels.Debug2, "GetCurrentTool");
            bool retval = false;
            if (m_tcpMachine.GetCurrentTool(-1, ref pocketNumber) == ErrorCode.ok)
                retval = true;
            Bugout.WriteFile(DebugLevels.Debug2,
                             "GetCurrentTool pocket number is : {0}", pocketNumber);
            return retval;
        }
        public override bool GetToolOffset(eToolTableType tableType, ref Utilities.SupportInterface.ToolOffsetData tofsData)
        {
            Bugout.WriteFile(DebugLevels.Debug2, "CFocas GetToolOffset");
            bool retval = false;
            // Offset numbers rejected by ToolNumberOK fail before any request is sent.
            if (!ToolNumberOK(tofsData.toolOffsetNumber))
                return false;

            // For this type the four values are read straight into the object's fields.
            if (tofsData is Utilities.SupportInterface.ToolOffsetTypeB)
            {
                Utilities.SupportInterface.ToolOffsetTypeB type_b = (Utilities.SupportInterface.ToolOffsetTypeB)tofsData;
                int tmpToolOffsetNumber = type_b.toolOffsetNumber;

                if (m_tcpMachine.GetToolOffset(-1, tmpToolOffsetNumber,
                                    ref type_b.GeomLength, ref type_b.WearLength,
                                    ref type_b.GeomRadius, ref type_b.WearRadius) == ErrorCode.ok)
                {
                    retval = true;
                }
                // Conversion to millimetres runs whether or not the read succeeded.
                this.UnitsToMM(ref tofsData);
            }
            else if (tofsData is Utilities.SupportInterface.FanucToolOffsetTypeB)
            {
                Utilities.SupportInterface.FanucToolOffsetTypeB fanuc_offset = (Utilities.SupportInterface.FanucToolOffsetTypeB)tofsData;
                int tmpToolOffsetNumber = fanuc_offset.toolOffsetNumber;
                double tmpGeometryLength = 0;
                double tmpWearLength = 0;
                double tmpGeometryRadius = 0;
                double tmpWearRadius = 0;

                if (m_tcpMachine.GetToolOffset(-1, tmpToolOffsetNumber,
                                    ref tmpGeometryLength, ref tmpWearLength,
                                    ref tmpGeometryRadius, ref tmpWearRadius) == ErrorCode.ok)
                {
                    fanuc_offset.GeomRadius = tmpGeometryRadius;
                    fanuc_offset.WearRadius = tmpWearRadius;
                    retval = true;
                }
                this.UnitsToMM(ref tofsData);
            }
            else
            {
                // Any other offset type is refused without a request.
                Bugout.WriteFile(DebugLevels.Error, "FocasTest Error: NCGage Simulator Only support tool offset update for Type A and B.");
                return false;
            }

            return retval;
        }

        public override bool SetToolOffset(eToolTableType tableType, ToolOffsetType type, ToolOffsetData tofsData)
        {
            Bugout.WriteFile(DebugLevels.Debug2, "CFocas SetToolOffset");
            bool retval = false;
            if (!ToolNumberOK(tofsData.toolOffsetNumber)) return false;

            // The value is converted inside tofsData itself, so the log line below shows the
            // machine-unit value.
            this.MMToUnits(ref tofsData.Value);
            if (m_tcpMachine.UpdateToolOffset(-1, (int)tofsData.toolOffsetNumber, type, tofsData.Value) == ErrorCode.ok)
                retval = true;
            Bugout.WriteFile(DebugLevels.Debug2,
                              "SetToolOffset T{0}{1} toolOffset value={2} ret={3}",
                              tofsData.toolOffsetNumber, type.ToString(), tofsData.Value, retval);

            return retval;
        }

        #endregion

        #region GetSetWorkOffset
        public override bool GetWorkOffset(String gcode, ref MachineAxes axes)
        {
            Bugout.WriteFile(DebugLevels.Debug2, "CFocas GetWorkOffset {0}", gcode);
            bool retval = false;
            short offsetIndex = 0;
            // Axes are reset first, so the machine-offset path and any early return hand back
            // fresh axes.
            axes = new MachineAxes();

            if (CheckIsMachineWorkOffsetQuery(gcode))
            {
                Bugout.WriteFile(DebugLevels.Debug2, "All 0 value returned for machine work offset Query");
                return true;
            }

            // A code must start with 'G' and have at least three characters; null is rejected here
            // too.
            if (gcode == null || gcode.Length < 3 || gcode.IndexOf('G') != 0)
            {
                Bugout.WriteFile(DebugLevels.Debug2, "gcode wasn't valid");
                return false;
            }

            if (gcode != "")
            {
                offsetIndex = GetOffsetIndex(gcode);
            }
            else
            {
                return false;// Only Query Single Offset Supported now 
            }

            Bugout.WriteFile(DebugLevels.Debug2,
                              "offset Number is " + offsetIndex.ToString());

            // The address is worked out only for the range check and the log. For example, index 2
            // gives 0x1464 + 0x14 * 2 = 0x148C. Any index below 0 or at or above 305 returns
            // false.
            int tmpAddr = 0;
            if (offsetIndex >= 0 && offsetIndex < 6)
                tmpAddr = 0x1464 + 0x14 * offsetIndex;
            else if (offsetIndex >= 6 && offsetIndex < 54)
                tmpAddr = 0x1B58 + 0x14 * (offsetIndex - 6);
            else if (offsetIndex >= 54 && offsetIndex < (305))
                tmpAddr = 0x36B0 + 0x14 * (offsetIndex - 6);
            else
                return false;

            Bugout.WriteFile(DebugLevels.Debug2,
                              "work addr base is " + tmpAddr.ToString());
            Bugout.WriteFile(DebugLevels.Debug2,
                              "work x addr base is " + (tmpAddr + m_axesMap[0]).ToString());

            // The values come from the client, keyed by the G-code string rather than the address
            // above.
            if (m_tcpMachine.GetWorkOffset(tag(), gcode, ref axes) == ErrorCode.ok)
            {
                retval = true;
                this.UnitsToMM(ref axes);
            }
            return retval;
        }
        public override bool GetActiveWorkOffset(ref String gcode)
        {
            // Always reports G58 without asking the machine.
            gcode = "G58";
            return true;
        }

        /// <summary>
        /// Update and set follow the same path.
        /// </summary>
        public override bool UpdateWorkOffset(String gCode, MachineAxes axes)
        {
            return SetWorkOffset(gCode, axes);
        }

        public override bool SetWorkOffset(String gcode, MachineAxes axes)
        {
            // Codes whose offset base is below 1 are refused.
            if ((short)GetOffsetBase(gcode) < 1)//can't set machine offset
                return false;

            this.MMToUnits(ref axes);

            // The axes are passed from C down to X, the reverse of the usual order.
            if (m_tcpMachine.SetWorkOffset(tag(), gcode,
                                            axes.C, axes.B, axes.A, axes.Z, axes.Y, axes.X)
                 != ErrorCode.ok)
            {
                return false;
            }
            return true;
        }

        public override bool SetActiveWorkOffset(String gcode)
        {
            bool retval = false;
            // Opcode 30 matches CommFunc.activeWorkOffset.
            m_lastOP = 30;
            if (m_tcpMachine.ActiveWorkOffset(tag(), gcode) == ErrorCode.ok)
                retval = true;

            return retval;
        }

        /// <summary>
        /// The values are sent without unit conversion. A successful call blocks the calling thread
        /// for three seconds before returning. Neither this method nor SetWorkOffset sets m_lastOP.
        /// </summary>
        public override bool SetG68(int plane, double majorVal, double minorVal, double rotationVal)
        {
            if (m_tcpMachine.SetG68(tag(), plane, majorVal, minorVal, rotationVal)
               != ErrorCode.ok)
            {
                return false;
            }
            System.Threading.Thread.Sleep(3000);
            return true;
        }

        #endregion

        #region Monitor

        /// <summary>
        /// Both monitor-program checks report success without contacting the client.
        /// </summary>
        public override bool CheckMonitorProgram()
        {
            return true;
        }
        public override bool LoadMonitorProgram()
        {
            return true;
        }
        /// <summary>
        /// A failed status query counts as not running.
        /// </summary>
        public override bool IsMonitorRunning()
        {
            bool isrunning = false;
            if (m_tcpMachine.GetMonitorRunningStatus(-1, ref isrunning) != ErrorCode.ok)
                isrunning = false;
            Bugout.WriteFile(DebugLevels.Debug2,
                             "Focas Test >>IsMonitorRunning {0}", isrunning.ToString());
            return isrunning;
        }
        /// <summary>
        /// Both monitor commands succeed only when the client answers ok.
        /// </summary>
        public override bool SuspendMonitor()
        {
            bool retval = false;
            if (m_tcpMachine.SuspendMonitor(tag()) == ErrorCode.ok)
                retval = true;
            return retval;
        }
        public override bool ExitMonitor()
        {
            bool retval = false;
            if (m_tcpMachine.ExitMonitor(tag()) == ErrorCode.ok)
                retval = true;
            return retval;
        }
        #endregion

        #region Misc Command

        /// <summary>
        /// Succeeds only when the client accepts the reset.
        /// </summary>
        public override bool ResetCnc()
        {
            bool retval = false;
            if (m_tcpMachine.ResetCnc(tag()) == ErrorCode.ok)
                retval = true;
            return retval;
        }

        #endregion

        /// <summary>
        /// Always fails and leaves data untouched.
        /// </summary>
        public override bool ReadPMC(
                short adr_type,
                short data_type,
                short start_no,
                long count,
                ref int[] data)
        {
            return false;
        }

        /// <summary>
        /// Always reports the probe as seated.
        /// </summary>
        public override bool CheckProbeSeated(string ProbeBitString, ref bool seated)
        {
            seated = true;

            return true;
        }

        #region WriteProbeTriggered
        /// <summary>
        /// Only a manual-measure response counts as a trigger; any other response, or none, returns
        /// false. X, Y and Z become the hit position, and U, V and W become the probing vector.
        /// </summary>
        public override bool CheckProbeTriggered()
        {
            bool hit = false;
            MachineMsg msg = new MachineMsg();
            if (m_tcpMachine.GetResponse(ref msg)
                && msg.Command == CommFunc.manualmeasure)
            {
                MachineAxes axes = new MachineAxes();
                msg.DecodeAxes(ref axes);
                MachineAxes myPos = new MachineAxes(axes.X, axes.Y, axes.Z);
                Utilities.MachineDefinition.MachineVector myVector = new Utilities.MachineDefinition.MachineVector(axes.U, axes.V, axes.W);
                myPos.CopyTo(ref m_lastHitPosition);
                myVector.CopyTo(ref m_LastHitVector);
                // Sets the same flag the programmed probing commands use, so GetLastHitPosition
                // works after a manual hit too.
                m_probeDone = true;
                hit = true;
            }
            return hit;
        }

        /// <summary>
        /// The vector is only set by CheckProbeTriggered. After other probes this returns whatever
        /// vector was last stored there.
        /// </summary>
        public override bool GetLastProbingVector(ref Utilities.MachineDefinition.MachineVector vector)
        {
            bool retval = false;
            if (m_probeDone)
            {
                m_LastHitVector.CopyTo(ref vector);
                retval = true;
            }
            return retval;
        }
        #endregion

        #region private
        /// <summary>
        /// tag() will return a tag for a function.  increments tag value.  tag = 0 is a warning
        ///   and will cause focas to skip over queuing messages
        /// </summary>
        protected int tag()
        {
            // The pre-increment makes the first tag 1. After 16382, m_tag becomes 16383, which
            // exceeds MAX_TAG, and resets to 1, so 0 is never produced.
            if (++m_tag > MAX_TAG)
                m_tag = 1;
            return (m_tag);
        }
        /// <summary>
        /// Maps a response's command back to the opcodes the senders store in m_lastOP. Commands
        /// not listed, such as manualmeasure, give -1.
        /// </summary>
        private Int64 commFuncToOpcode(CommFunc cf)
        {
            Int64 op;
            switch (cf)
            {
                case CommFunc.probeDisable: op = 1; break;
                case CommFunc.move: op = 2; break;
                case CommFunc.moveWrist: op = 6; break;
                case CommFunc.moveRotary: op = 53; break;
                case CommFunc.measure: op = 7; break;
                case CommFunc.loadProbe: op = 21; break;
                case CommFunc.prehitMeasure: op = 22; break;
                case CommFunc.searchMeasure: op = 61; break;
                case CommFunc.enableProbe: op = 24; break;
                case CommFunc.rotProbe: op = 25; break;
                case CommFunc.moveOneAxis: op = 26; break;
                case CommFunc.activeWorkOffset: op = 30; break;
                case CommFunc.updateWorkOffset: op = 35; break;
                case CommFunc.setG68: op = 36; break;
                case CommFunc.measureRotary: op = 54; break;
                case CommFunc.searchMoveRotaryTable: op = 62; break;
                default: op = -1; break;
            }

            return op;
        }
        #endregion

        #region not implemented

        /// <summary>
        /// Returns ok with handle 0 without opening anything.
        /// </summary>
        public short CncAllclibhndl3(String ipaddr, ushort port, out ushort handle)
        {
            handle = 0;
            return (short)ErrorCode.ok;
        }
        internal override bool GetCtrlrLibHandle(out ushort handle)
        {
            // A fixed handle is reported as success.
            handle = 12345;
            return true;
        }
        /// <summary>
        /// These download wrappers route to the version 3 and version 4 calls below, which all
        /// return ok without transferring data.
        /// </summary>
        internal override short CncStartDownload()
        {
            return CncDwnstart3(0);
        }
        internal override short CncDownload(ref int n, char[] lf)
        {
            return CncDownload3(ref n, lf);
        }
        internal override short CncEndDownload()
        {
            return CncDwnend3();
        }
        internal override short CncStartDownload2(string path)
        {
            return CncDwnstart4(0, path);
        }
        internal override short CncDownload2(ref int n, char[] lf)
        {
            return CncDownload4(ref n, lf);
        }
        internal override short CncEndDownload2()
        {
            return CncDwnend4();
        }
        internal override short AllocatesLibraryHandle(out ushort handle)
        {
            // Uses the inherited address and port, but the call it reaches ignores them.
            return CncAllclibhndl3(this.m_ipaddr, (ushort)this.m_iport, out handle);
        }
        public short CncFreelibhndl(ushort handle)
        {
            return (short)ErrorCode.ok;
        }

        public short CncSysinfo(out string cncType, out string mtType, out string axes, out int maxAxis, out int addInfo)
        {
            // PadRight(1) on a one-character string leaves a single space.
            cncType = (" ").PadRight(1);
            mtType = (" ").PadRight(1);
            axes = (" ").PadRight(1);
            maxAxis = 0;
            addInfo = 0;
            return (int)ErrorCode.ok;
        }
        public short CncReset()
        {
            return (short)ErrorCode.ok;
        }
        public short CncRewindF()
        {
            return (short)ErrorCode.ok;
        }
        public short CncGetfigure(Int16 opt, out Int16 maxValidFigs, Int16[] decFigIn, Int16[] decFigOut)
        {
            maxValidFigs = (short)0;
            return (short)ErrorCode.ok;
        }
        public short CncModal(Int16 type, Int16 block, out Byte g_data)
        {
            g_data = (Byte)0;
            return (short)ErrorCode.ok;
        }
        /// <summary>
        /// Writes three fixed names, so the caller's array needs at least three slots.
        /// </summary>
        public short CncRdaxisname(ref short a, ref String[] axes)
        {
            a = 3;
            axes[0] = "X";
            axes[1] = "Y";
            axes[2] = "Z";
            return (short)ErrorCode.ok;
        }
        public short CncRdprgnum(ref int progNum)
        {
            progNum = 0;
            return (short)ErrorCode.ok;
        }
        public short CncRdRunningprgnum(out int progNum)
        {
            progNum = 0;
            return (short)ErrorCode.ok;
        }
        public short CncStatinfo(out FocasODBST state)
        {
            state = new FocasODBST();
            return (short)ErrorCode.ok;
        }

        public short CncRdtofs(Int16 toolNum, Int16 b, Int16 c, out double dim)
        {
            // Always reports zero for the offset.
            dim = (short)0.0;
            return (int)ErrorCode.ok;
        }
        public short CncWrtofs(Int16 toolNum, Int16 b, Int16 c, double dim)
        {
            return (int)ErrorCode.ok;
        }
        public short CncRdtofsinfo(out Int16 use_no, out Int16 ofs_type)
        {
            // Both outputs are 0.
            const int toolTypeC = 0; 
            Int16 toolNum = (Int16)toolTypeC;
            Int16 t = (Int16)toolTypeC;
            ofs_type = (Int16)t;
            use_no = toolNum; 
            return (short)ErrorCode.ok;
        }
        public short CncRdzofs(Int16 offNum, ref double[] values)
        {
            int i = 0;
            // Clears nine entries, so the array must hold at least nine.
            for (i = 0; i < 9; i++)
                values[i] = 0.0;
            return (short)ErrorCode.ok;
        }
        public short CncWrzofs(Int16 offNum, double[] values)
        {
            return (short)ErrorCode.ok;
        }
        public short CncRdParam(Int16 addr, ref Int32[] value)
        {
            return (short)ErrorCode.ok;
        }
        public short CncRdParam(Int16 addr, ref double value)
        {
            // Fixed parameter answers: 0.001 for double reads and 3 for integer reads; the array
            // overload leaves value untouched.
            value = 0.001;
            return (short)ErrorCode.ok;
        }
        public short CncRdParam(Int16 addr, ref Int32 value)
        {
            value = 3;
            return (short)ErrorCode.ok;
        }
        public short CncWrParam(Int16 addr, double value)
        {
            return (short)ErrorCode.ok;
        }
        public short CncRdzofsinfo(out Int16 exWorkOffsetNumber)
        {
            // Fanuc control always use extended work offset.
            exWorkOffsetNumber = 48;
            return (short)ErrorCode.ok;
        }
        public short CncAlarm(ref UInt16 bufData)
        {
            // Reports no alarm and no detailed error.
            bufData = 0;
            return (short)ErrorCode.ok;
        }
        public short CncGetdtailerr(ref Int16 err_dtno, ref Int16 err_no)
        {
            err_dtno = 0;
            err_no = 0;
            return (short)ErrorCode.ok;
        }
        public short CncSearch(short progNumber)
        {
            return (short)ErrorCode.ok;
        }
        public short CncDelete(short progNumber)
        {
            return (short)ErrorCode.ok;
        }
        public short CncDownload3(ref int n, char[] lf)
        {
            return (short)ErrorCode.ok;
        }
        public short CncDwnstart3(short a)
        {
            return (short)ErrorCode.ok;
        }

        public short CncDownload4(ref int n, char[] lf)
        {
            return (short)ErrorCode.ok;
        }
        public short CncDwnstart4(Int16 a, String uploadDir)
        {
            return (short)ErrorCode.ok;
        }
        public short CncDwnend4()
        {
            return (short)ErrorCode.ok;
        }
        public short CncDwnend3()
        {
            return (short)ErrorCode.ok;
        }

        /// <summary>
        /// Reports a fixed directory name.
        /// </summary>
        public short CncRdpdfcurdir(Int16 dir_kind, ref String currentDirectory)
        {
            currentDirectory = "One Directory";
            return (short)ErrorCode.ok;
        }

        #endregion

        #region get serial number
        public override bool GetMachineSerialNumber(out String serialnumber)
        {
            serialnumber = String.Empty;

            // Reads at most 32 ASCII characters from the test file. For example, "ABC123\r\n"
            // fills the buffer with NULs after the text, so Trim stops at the trailing NULs. The
            // three Replace calls then leave "ABC123".
            string testConfigFile = Utilities.TestSetting.TestDirectory + "SerialNumberTest.txt";
            if (System.IO.File.Exists(testConfigFile))
            {
                try
                {
                    System.IO.StreamReader stmReader = new System.IO.StreamReader(testConfigFile, System.Text.Encoding.ASCII);
                    char[] buffer = new char[32];
                    stmReader.Read(buffer, 0, buffer.Length);
                    stmReader.Close();

                    string snTxt = new String(buffer);
                    serialnumber = snTxt.Trim().Replace("\0", String.Empty).Replace("\r", String.Empty).Replace("\n", String.Empty);
                }
                catch { }
            }

            // An empty or missing result falls back to a fixed serial, so this always returns
            // true.
            if (String.IsNullOrEmpty(serialnumber))
                serialnumber = "SimTest123456";
            return true;
        }
        #endregion

        /// <summary>
        /// For Simulation Mode always return true
        /// </summary>
        public override bool isSlaveMonitorRunning()
        {
            return true;
        }

        #region spindle
        /// <summary>
        /// The spindle type is logged and reported only when the client answers ok.
        /// </summary>
        public override bool GetMachineSpindle(out eSpindleType spindle)
        {
            bool result = false;

            if (m_tcpMachine.GetMachineSpindle(-1, out spindle) == ErrorCode.ok)
            {
                Bugout.WriteFile(DebugLevels.Debug2,
                        "GetMachineSpindle {0}", spindle.ToString());
                result = true;
            }

            return result;
        }

        /// <summary>
        /// Only a wrist spindle has a stroke end. It is the W value of the current position in
        /// millimetres.
        /// </summary>
        public override bool GetCurrentStrokeEndPosition(out double strokeEndPosition)
        {
            strokeEndPosition = 0;
            if (this.ActiveSpindle != eSpindleType.Wrist)
                return false;

            MachineAxes axes = new MachineAxes();
            bool retval = GetPosition(ref axes);
            if (retval)
            {
                strokeEndPosition = axes.W;
            }
            return retval;
        }
        /// <summary>
        /// Expected and current stroke end are the same reading.
        /// </summary>
        public override bool GetExpectedStrokeEndPosition(out double strokeEndPosition)
        {
            return GetCurrentStrokeEndPosition(out strokeEndPosition);
        }
        #endregion

        #region machine state
        public override bool GetMachineState(ref MachineObject.MachineState state)
        {
            // The upper bound is exclusive, so the state is one of 0 to 3.
            state.machineState = (eMachineState)rd.Next(0, 4);
            return true;
        }
        #endregion

        #region program
        public override bool GetCNCProgramStatus(ref MachineObject.CNCProgram programObj)
        {
            // Numbers run from 1000 to 9998, giving a main program such as "O1234".
            programObj.MainProgram = "O" + rd.Next(1000, 9999).ToString();
            programObj.RunningProgram = rd.Next(1000, 9999).ToString();
            return true;
        }
        #endregion

        #region work offset
        public override bool GetWorkOffsetStatus(ref MachineObject.CNCWorkoffset workoffset)
        {
            // Gives a code from "G54.P0" to "G54.P9".
            workoffset.CurrentWorkoffset = "G54.P" + rd.Next(0, 10).ToString();
            return true;
        }
        #endregion

        #region tool table
        public override bool GetCurrentToolStatus(ref MachineObject.CNCToolInfo table)
        {
            // The pocket runs from 0 to 99, with wear at a tenth of it. For example, pocket 25
            // gives 2.5, 3.5 and 4.5 on each of X, Y, Z and R.
            int pnum = rd.Next(0, 100);
            table.PocketNo = "T" + pnum.ToString();
            double wear = pnum * 0.1;
            Utilities.ToolData.ToolTable tj = table.ToolinSpindle;
            tj.WearX.UpdateToolWear(wear, wear + 1, wear + 2);
            tj.WearY.UpdateToolWear(wear, wear + 1, wear + 2);
            tj.WearZ.UpdateToolWear(wear, wear + 1, wear + 2);
            tj.WearR.UpdateToolWear(wear, wear + 1, wear + 2);
            bool isModified;
            // Writes the updated table back into the spindle tool. isModified is not used.
            table.ToolinSpindle.SetToolTable(tj, out isModified);
            return true;
        }
        #endregion

        #region work offset zero type
        public override bool GetWorkOffsetZero(ref MachineAxes axes)
        {
            // Reports zero offsets without asking the machine.
            axes = new MachineAxes();
            return true;
        }
        #endregion

        #region machine variables
        public override bool GetMonitorVariableStatus(ref ArrayList values)
        {
            // Without input, the two variables are the persisted base plus 27 and plus 28.
            // Otherwise only the first and last variable numbers are kept. For example, 500, 501
            // and 502 become 500 and 502.
            int start = m_PersistedSettingsBase + 27;
            int end = m_PersistedSettingsBase + 28;
            if (values.Count > 0)
            {
                start = (values[0] as ControlVariable).Variable;
                end = (values[values.Count - 1] as ControlVariable).Variable;
            }
            string pgmName = String.Empty;
            this.CheckExecuteProgramForSlaveMode(ref pgmName);
            // Both variables get 1 when a slave program name comes back and 0 otherwise, including
            // when the query fails.
            double isIdle = String.IsNullOrEmpty(pgmName) ? 0 : 1;
            values.Clear();
            ControlVariable var = new ControlVariable(start, isIdle);
            values.Add(var);
            var = new ControlVariable(end, isIdle);
            values.Add(var);

            return true;
        }
        #endregion

        #region check degree
        public override int CheckDegreeIndex(MachineAxesEnum axis)
        {
            // The answer depends only on the OEM type, whichever axis is passed.
            if (NCGUtility.OEM == eOEMType.eNBB)
            {
                return 1;
            }
            else
            {
                return 0;
            }
        }
        #endregion
    }
}

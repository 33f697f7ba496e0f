/*
 * Sends machine commands and queries to a remote controller program as single text lines over a
 * socket, and reads the replies back through the same socket object. Connect parses a "host port"
 * string, opens the socket and checks it up to three times, and every later call needs that
 * socket. Most calls build a MachineMsg from a CommFunc code, the caller's tag and a
 * space-separated argument string, send its encoding, and return ok when the send succeeds. Query
 * calls then read the matching value from the socket. Move speed, rotary speed and touch number
 * are stored in fields and added to later motion messages, so they must be set first. Numbers are
 * written with the invariant culture.
 */
using System;
using CommonTypes = Utilities;

using System.Collections.Generic;
using Utilities.Kinematics;
using Utilities;
using Utilities.LogFileOutput;
using GlobalResource;
namespace CtrlrInterface.Simulator
{
    /// <summary>
    /// Client side implementation of controller interface.
    /// Probing and Machine state management is done by this component.
    /// The messaging between client and server uses TCP and socket communication.  
    /// </summary>
    public class TcpMachineClient
    {

        /// <summary>
        /// Connection text passed to the last Connect call, kept with the host and port that
        /// Connect splits from it.
        /// </summary>
        string m_ConnectString;
        string m_ipaddr;
        int m_iport;
        MachineErrors m_MachineError;
        string m_ProgramStart;
        string m_MacroStart;
        string m_PersistedMacroStart;
        double m_moveSpeed;
        double m_touchSpeed;
        double m_rotarySpeed;
        double[] m_lastHitPosition = new double[9];
        double[] m_lastProbingVector = new double[3];
        bool m_hitFlag;
        int m_ReqDisconnect;
        /// <summary>
        /// Sent as the touch count in each measuring message, so it must be set through TouchNumber
        /// before the measure call that should use it.
        /// </summary>
        uint m_touchNumber = 1;   // so if not set, default is return when touched first time
        MySocket m_pSocket;
        MachineMessageQueue m_Cmds;
        short[] m_axesMap = new short[9];
        /// <summary>
        /// Every double sent to the remote side is formatted with this, so 1.5 is always written as
        /// "1.5" and never "1,5", whatever the local culture is.
        /// </summary>
        System.IFormatProvider m_provider =
            System.Globalization.CultureInfo.InvariantCulture;

        enum MultiToolType { Standard, PelvavelEIA, MazatrolSmooth};

        /// <summary>
        /// Constructor
        /// </summary>
        public TcpMachineClient()
        {
            m_moveSpeed = 0.0;
            m_touchSpeed = 0.0;
            m_rotarySpeed = 0.0;
            m_MachineError = MachineErrors.none;

            m_ProgramStart = "";
            m_MacroStart = "";
            m_PersistedMacroStart = "";


            for (short i = 0; i < 9; i++)
            {
                m_lastHitPosition[i] = 0.0;
            }
            m_hitFlag = false;

            m_lastProbingVector[0] = 0.0;
            m_lastProbingVector[1] = 0.0;
            m_lastProbingVector[2] = 1.0;

            m_Cmds = new MachineMessageQueue();
            m_pSocket = null;

            string testKeepWarning = m_ProgramStart + m_MacroStart + m_PersistedMacroStart;
            if (m_moveSpeed!=0 || m_touchSpeed!=0 || m_rotarySpeed!=0|| m_MachineError!= MachineErrors.none || 
                m_hitFlag == true || (m_ReqDisconnect!=0))
            { }
        }

        /// <summary>
        /// Disconnect is also called here, so a client that is dropped without an explicit
        /// Disconnect still sends the disconnect line and closes its socket when it is finalized.
        /// </summary>
        ~TcpMachineClient()
        {
            Disconnect();
        }

        /// <summary>
        /// This method is used to open connection to remote pc where
        /// macro recevier program is running.
        /// </summary>
        /// <param name="connstg"></param>
        /// <returns></returns>
        public ErrorCode Connect(string connstg)
        {
            // The result stays at failure unless one of the connection checks below finds the
            // socket connected.
            CommonTypes.ErrorCode r = CommonTypes.ErrorCode.Failed_to_execute_command;

            // An existing live socket is reused and ok is returned without parsing connstg again.
            // A dead one is closed before a new one is made.
            if (m_pSocket != null)
            {
                if (m_pSocket.Connected)
                {
                    return CommonTypes.ErrorCode.ok;
                }
                m_pSocket.Disconnect();
            }

            m_ConnectString = connstg;
            // connstg must be "host port" separated by one space. Without a second token,
            // context[1] throws IndexOutOfRangeException, and a port that is not a number makes
            // int.Parse throw FormatException.
            string[] context = m_ConnectString.Split(' ');
            m_ipaddr = context[0];
            m_iport = int.Parse(context[1]);

            m_ReqDisconnect = 0; // clear the terminate flag

            m_pSocket = new MySocket(m_ipaddr, m_iport);
            // Connected is checked up to three times, with a 200 ms sleep after each miss, so a
            // failing connection gives up after about 600 ms.
            int tryCount = 3;
            while (tryCount != 0)
            {
                if (m_pSocket.Connected)
                {
                    r = CommonTypes.ErrorCode.ok;
                    break;
                }
                else
                {
                    tryCount--;
                    System.Threading.Thread.Sleep(200);
                }
            }
            // A socket that never connected is disconnected here, but it stays in m_pSocket, so
            // IsConnected reports false and the next Connect replaces it.
            if (r != CommonTypes.ErrorCode.ok)
            {
                m_pSocket.Disconnect();
            }
            return r;
        }

        /// <summary>
        /// This method is used to terminate the connection to the
        /// NT CCS-Okuma .
        /// </summary>
        /// <returns></returns>
        public ErrorCode Disconnect()
        {
            // After a successful send of the disconnect request, the 5 second sleep blocks the
            // caller before the socket is closed. When the socket is not connected it is closed at
            // once.
            if (m_pSocket != null)
            {
                if (m_pSocket.Connected)
                {
                    //Request termination of the socket connection.
                    if (m_pSocket.SendLine("99 9999 Disconnect"))
                    {
                        // give a little time for remote application to disconnect and terminate in an orderly fashion
                        System.Threading.Thread.Sleep(5000);
                    }
                }
                // deleting the pointer should terminate the tcpip socket comm
                m_pSocket.Disconnect();
                // Clearing the field makes IsConnected false and makes the next Connect build a
                // new socket. Methods that use m_pSocket without a null check throw after this.
                m_pSocket = null;
            }
            return ErrorCode.ok;
        }

        public bool IsConnected()
        {
            bool retval = false;
            if (m_pSocket != null && m_pSocket.Connected)
            {
                retval = true;
            }
            return retval;
        }

        /// <summary>
        /// No request is sent. Whatever counters the socket already holds are copied into axes. The
        /// method returns true even when there is no socket and axes is left untouched.
        /// </summary>
        public bool GetCounters(ref MachineAxes axes)
        {
            if (m_pSocket != null)
            {
                m_pSocket.GetCounters(ref axes);
            }
            return true;
        }

        /// <summary>
        /// Like most methods below, this needs a socket from Connect, because m_pSocket is used
        /// without a null check.
        /// </summary>
        public ErrorCode GetStatus(int tag, ref int status)
        {
            CommonTypes.ErrorCode r = CommonTypes.ErrorCode.Failed_to_execute_command;
            MachineMsg msg = new MachineMsg(CommFunc.status, tag, "");
            if (m_pSocket.SendLine(msg.Encode()))
            {
                r = CommonTypes.ErrorCode.ok;
            }
            // The status is read from the socket even when the send failed, so status may hold an
            // older value while the method returns failure.
            m_pSocket.GetStatus(ref status);
            return r;
        }

        /// <summary>
        /// Unlike most queries this checks for a missing socket. It returns ok when either the send
        /// or the read succeeds.
        /// </summary>
        public ErrorCode GetMonitorRunningStatus(int tag, ref bool isRunning)
        {
            CommonTypes.ErrorCode r = CommonTypes.ErrorCode.Failed_to_execute_command;

            MachineMsg msg = new MachineMsg(CommFunc.getMonitorRunningStatus, tag, "");
            if (m_pSocket != null && m_pSocket.SendLine(msg.Encode()))
            {
                r = CommonTypes.ErrorCode.ok;
            }
            if (m_pSocket != null && m_pSocket.GetMonitorRunningStatus(ref isRunning))
            {
                r = CommonTypes.ErrorCode.ok;
            }
            return r;
        }

        public ErrorCode GetUnit(int tag, ref MeasurementUnits unit)
        {
            CommonTypes.ErrorCode r = CommonTypes.ErrorCode.Failed_to_execute_command;
            long Rval = -1;
            MachineMsg msg = new MachineMsg(CommFunc.inchMMStatus, tag, "");
            if (m_pSocket.SendLine(msg.Encode()))
            {
                r = CommonTypes.ErrorCode.ok;
            }
            // The reply is read only after a successful send. A reply of 0 maps to mm and any
            // other value to Inch, so 1 gives Inch. If the read fails, unit is left as it was and
            // the result is failure.
            if (r == CommonTypes.ErrorCode.ok)
            {
                if (m_pSocket.GetUnit(ref Rval))
                {
                    unit = (Rval == 0) ? MeasurementUnits.mm : MeasurementUnits.Inch;
                    r = CommonTypes.ErrorCode.ok;
                }
                else
                {
                    r = CommonTypes.ErrorCode.Failed_to_execute_command;
                }
            }
            return r;
        }

        public ErrorCode GetCurrentTool(int tag, ref int toolPocket)
        {
            CommonTypes.ErrorCode r = CommonTypes.ErrorCode.Failed_to_execute_command;
            int pocket = -1;
            MachineMsg msg = new MachineMsg(CommFunc.getCurrentTool, tag, "");
            if (m_pSocket.SendLine(msg.Encode()))
            {
                r = CommonTypes.ErrorCode.ok;
            }
            // A negative pocket leaves toolPocket unchanged, yet the result can still be ok from
            // the send. Callers cannot tell a missing tool from a real pocket by the return code
            // alone.
            if (m_pSocket.GetCurrentTool(ref pocket))
            {
                if (pocket > -1)
                {
                    toolPocket = pocket;
                    r = CommonTypes.ErrorCode.ok;
                }
            }
            return r;
        }

        public ErrorCode CheckExecuteProgramForSlaveMode(int tag, ref string programName)
        {
            CommonTypes.ErrorCode r = CommonTypes.ErrorCode.Failed_to_execute_command;

            string name = "";
            // programName is cleared before the query, so a failed read or an empty reply leaves
            // it as an empty string.
            programName = "";
            MachineMsg msg = new MachineMsg(CommFunc.checkExecuteProgramForSlaveMode, tag, "");
            if (m_pSocket.SendLine(msg.Encode()))
            {
                r = CommonTypes.ErrorCode.ok;
            }
            if (m_pSocket.CheckExecuteProgramForSlaveMode(ref name))
            { // name is empty string "" if nothing running
                if (name != "")
                {  // should be an actual program name
                    programName = name;
                    r = CommonTypes.ErrorCode.ok;
                }
            }
            return r;
        }

        /// <summary>
        /// The result is ok if either the send or the read succeeds, so ok does not prove that val
        /// was updated.
        /// </summary>
        public ErrorCode GetOpcodei(int tag, ref long val)
        {
            CommonTypes.ErrorCode r = CommonTypes.ErrorCode.Failed_to_execute_command;
            MachineMsg msg = new MachineMsg(CommFunc.getOpcodei, tag, "");
            if (m_pSocket.SendLine(msg.Encode()))
            {
                r = CommonTypes.ErrorCode.ok;
            }
            if (m_pSocket.GetOpcodei(ref val))
            {
                r = CommonTypes.ErrorCode.ok;
            }
            return r;
        }

        public ErrorCode GetLastOp(int tag, ref long val)
        {
            CommonTypes.ErrorCode r = CommonTypes.ErrorCode.Failed_to_execute_command;
            MachineMsg msg = new MachineMsg(CommFunc.getLastOp, tag, "");
            if (m_pSocket.SendLine(msg.Encode()))
            {
                r = CommonTypes.ErrorCode.ok;
            }
            if (m_pSocket.GetLastOp(ref val))
            {
                r = CommonTypes.ErrorCode.ok;
            }
            return r;
        }

        public ErrorCode GetPosition(int tag, ref MachineAxes axes)
        {
            // The position query starts from NO_LOCATE rather than the general failure code. The
            // return value of the socket read is ignored, so only the send decides the result.
            CommonTypes.ErrorCode r = CommonTypes.ErrorCode.NO_LOCATE;
            MachineMsg msg = new MachineMsg(CommFunc.getPosition, tag, "");
            if (m_pSocket.SendLine(msg.Encode()))
            {
                r = CommonTypes.ErrorCode.ok;
            }
            m_pSocket.GetPosition(ref axes);
            return r;
        }
        /// <summary>
        /// No request is sent and there is no null check. The value is whatever W axis reading the
        /// socket currently holds.
        /// </summary>
        public double GetWAxis()
        {
            return m_pSocket.GetWAxis();
        }

        public ErrorCode GetWorkOffset(int tag, string gcode, ref MachineAxes axes)
        {
            CommonTypes.ErrorCode r = CommonTypes.ErrorCode.Failed_to_execute_command;
            string updateFsWorkOffsetParams = "";
            // The remote side receives the converted work offset code followed by one space, for
            // example "G55 " for "G55".
            updateFsWorkOffsetParams = Convert2SiemenseWorkOffset(gcode) + " ";

            MachineMsg msg = new MachineMsg(CommFunc.getWorkOffset, tag, updateFsWorkOffsetParams);
            if (m_pSocket.SendLine(msg.Encode()))
            {
                r = CommonTypes.ErrorCode.ok;
            }
            m_pSocket.GetWorkOffset(ref axes);
            return r;
        }

        public ErrorCode GetToolOffset(int tag, int toolNum, ref double geoLength, ref double wearLength, ref double geoRadius, ref double wearRadius)
        {
            CommonTypes.ErrorCode r = CommonTypes.ErrorCode.Failed_to_execute_command;
            // The tool-offset commands use the same CommFunc and differ only in this leading type
            // number: 0 Standard, 1 PelvavelEIA, 2 MazatrolSmooth. The enum order is part of the
            // message format.
            int toolOffsetType = (int)MultiToolType.Standard;
            string args;
            args = String.Format("{0} {1} ", toolOffsetType, toolNum);
            MachineMsg msg = new MachineMsg(CommFunc.toolOffset, tag, args);
            if (m_pSocket.SendLine(msg.Encode()))
            {
                r = CommonTypes.ErrorCode.ok;
            }
            // The four lengths and radii are filled by the socket from its latest tool offset
            // reply. The read's own success is not reflected in the result.
            m_pSocket.GetToolOffset(ref geoLength, ref wearLength, ref geoRadius, ref wearRadius);
            return r;
        }

        public CommonTypes.ErrorCode GetPelvavelEIAToolOffset(int tag, int toolNum, out Dictionary<ToolOffsetType, double> toolValues)
        {
            CommonTypes.ErrorCode r = CommonTypes.ErrorCode.Failed_to_execute_command;
            int toolOffsetType = (int)MultiToolType.PelvavelEIA;
            string args;
            args = String.Format("{0} {1} ", toolOffsetType, toolNum);
            MachineMsg msg = new MachineMsg(CommFunc.toolOffset, tag, args);
            if (m_pSocket.SendLine(msg.Encode()))
            {
                r = CommonTypes.ErrorCode.ok;
            }
            m_pSocket.GetPelvavelEIAToolOffset(out toolValues);
            return r;
        }
       
        public CommonTypes.ErrorCode GetMazatrolToolOffset(int tag, int toolNum, out List<Utilities.SupportInterface.MazatrolToolDataItem> items)
        {
            CommonTypes.ErrorCode r = CommonTypes.ErrorCode.Failed_to_execute_command;
            // items is given an empty list first, but the out argument of the socket call below
            // replaces it with whatever the socket returns.
            items = new List<Utilities.SupportInterface.MazatrolToolDataItem>();
            int toolOffsetType = (int)MultiToolType.MazatrolSmooth;
            string args;
            args = String.Format("{0} {1} ", toolOffsetType, toolNum);
            MachineMsg msg = new MachineMsg(CommFunc.toolOffset, tag, args);
            if (m_pSocket.SendLine(msg.Encode()))
            {
                r = CommonTypes.ErrorCode.ok;
            }
            m_pSocket.GetMazatrolToolOffset(out items);
            return r;
        }

        public CommonTypes.ErrorCode UpdateToolOffset(int tag, int toolNum, ToolOffsetType type, double value)
        {
            // Standard and PelvavelEIA updates send -1 as the entry number. Only
            // UpdateMazatrolToolOffset sends a caller-given entry.
            CommonTypes.ErrorCode r = CommonTypes.ErrorCode.Failed_to_execute_command;
            int toolOffsetType = (int)MultiToolType.Standard;
            int entryNum = -1;
            // The value is formatted with m_provider, so the decimal point stays "." under any
            // locale.
            string args = String.Format(m_provider, "{0} {1} {2} {3} {4}", toolOffsetType, toolNum, type.ToString(), value, entryNum);
            
            // As an example, tool 5 with value 1.25 gives "0 5 <type name> 1.25 -1", where the
            // third token is the ToolOffsetType member name.
            MachineMsg msg = new MachineMsg(CommFunc.updateToolOffset, tag, args);
            if (m_pSocket.SendLine(msg.Encode()))
            {
                r = CommonTypes.ErrorCode.ok;
            }
            return r;

        }

        public CommonTypes.ErrorCode UpdatePelvavelEIAToolOffset(int tag, int toolNum, ToolOffsetType type, double value)
        {
            CommonTypes.ErrorCode r = CommonTypes.ErrorCode.Failed_to_execute_command;
            int toolOffsetType = (int)MultiToolType.PelvavelEIA;
            int entryNum = -1;
            string args = String.Format(m_provider, "{0} {1} {2} {3} {4}", toolOffsetType, toolNum, type.ToString(), value, entryNum);
            
            MachineMsg msg = new MachineMsg(CommFunc.updateToolOffset, tag, args);
            if (m_pSocket.SendLine(msg.Encode()))
            {
                r = CommonTypes.ErrorCode.ok;
            }
            return r;
        }
        public CommonTypes.ErrorCode UpdateMazatrolToolOffset(int tag, int toolNum, ToolOffsetType type, double value, int entryNum)
        {
            CommonTypes.ErrorCode r = CommonTypes.ErrorCode.Failed_to_execute_command;
             int toolOffsetType = (int)MultiToolType.MazatrolSmooth;           
            // Same five-field layout as the other update calls, with type number 2 and the
            // caller's entry number in the last field.
            string args = String.Format(m_provider, "{0} {1} {2} {3} {4}", toolOffsetType, toolNum, type.ToString(), value, entryNum);
           
            MachineMsg msg = new MachineMsg(CommFunc.updateToolOffset, tag, args);
            if (m_pSocket.SendLine(msg.Encode()))
            {
                r = CommonTypes.ErrorCode.ok;
            }
            return r;
        }
        public bool GetResponse(ref MachineMsg msg)
        {
            // Returns false when there is no socket. Otherwise the socket decides whether a
            // response is waiting and fills msg.
            return m_pSocket == null ? false : m_pSocket.GetResponse(ref msg);
        }

        /// <summary>
        /// Only the request is sent. seated is not written here, and the result reflects the send
        /// alone.
        /// </summary>
        public ErrorCode CheckProbeSeated(int tag, string args, ref long seated)
        {
            //Check if the probe is currently seated so that skewed features can be measured
            CommonTypes.ErrorCode r = CommonTypes.ErrorCode.NO_LOCATE;
            MachineMsg msg = new MachineMsg(CommFunc.checkProbeSeated, tag, args);
            if (m_pSocket.SendLine(msg.Encode()))
            {
                r = CommonTypes.ErrorCode.ok;
            }
            return r;
        }

        public ErrorCode PutLastOp(int tag, long Val)
        {
            CommonTypes.ErrorCode r = CommonTypes.ErrorCode.Failed_to_execute_command;
            // The value goes out as its plain decimal digits, and the 50 ms sleep after the send
            // delays the caller before it returns.
            MachineMsg msg = new MachineMsg(CommFunc.putlastop, tag, Val.ToString());
            
            if (m_pSocket.SendLine(msg.Encode()))
            {
                r = CommonTypes.ErrorCode.ok;
            }
            System.Threading.Thread.Sleep(50);
            return r;

        }

        /// <summary>
        /// Unlike most commands this returns failure at once when there is no socket, instead of
        /// throwing.
        /// </summary>
        public ErrorCode ResetCnc(int tag)
        {
            CommonTypes.ErrorCode r = CommonTypes.ErrorCode.NO_LOCATE;
            if (m_pSocket == null)
            {
                return CommonTypes.ErrorCode.Failed_to_execute_command;
            }
            MachineMsg msg = new MachineMsg(CommFunc.resetCnc, tag, "");
            if (m_pSocket.SendLine(msg.Encode()))
            {
                r = CommonTypes.ErrorCode.ok;
            }
            // The 50 ms pause comes before ClearResponse, and the same send, pause and clear order
            // is used by SuspendMonitor and ExitMonitor.
            System.Threading.Thread.Sleep(50);
            m_pSocket.ClearResponse();
            return r;
        }

        /// <summary>
        /// tag parameter will stop the monitor
        /// </summary>
        /// <param name="tag"></param>
        /// <returns></returns>
        public ErrorCode SuspendMonitor(int tag)
        {
            CommonTypes.ErrorCode r = CommonTypes.ErrorCode.NO_LOCATE;
            if (m_pSocket == null)
            {
                return CommonTypes.ErrorCode.Failed_to_execute_command;
            }
            MachineMsg msg = new MachineMsg(CommFunc.suspendMonitor, tag, "");
            if (m_pSocket.SendLine(msg.Encode()))
            {
                r = CommonTypes.ErrorCode.ok;
            }
            System.Threading.Thread.Sleep(50);
            m_pSocket.ClearResponse();
            return r;
        }

        /// <summary>
        /// tag parameter will cause the remote application to exit - this parameter
        /// is the for the execute monitor loop
        /// </summary>
        /// <param name="tag"></param>
        /// <returns></returns>
        public ErrorCode ExitMonitor(int tag)
        {
            // Both the send and ClearResponse are guarded, so this can be called after Disconnect
            // without throwing. It then returns NO_LOCATE.
            CommonTypes.ErrorCode r = CommonTypes.ErrorCode.NO_LOCATE;
            MachineMsg msg = new MachineMsg(CommFunc.exitMonitor, tag, "");
            if (m_pSocket != null && m_pSocket.SendLine(msg.Encode()))
            {
                r = CommonTypes.ErrorCode.ok;
            }
            System.Threading.Thread.Sleep(50);
            if (m_pSocket != null)
            {
                m_pSocket.ClearResponse();
            }
            return r;
        }

        /// <summary>
        /// The speed is only stored. It is written into later Move, MoveOneAxis, PrehitMeasure and
        /// SearchMeasure messages. No request is sent here, and any value is accepted.
        /// </summary>
        public bool SetMoveSpeed(double speed)
        {
            this.m_moveSpeed = speed;
            return true;
        }

        public bool SetMeasureSpeed(double speed)
        {
            this.m_touchSpeed = speed;
            return true;
        }

        /// <summary>
        /// Stored for RotProbe, the rotary table calls and MoveWrist, which add it as their last
        /// argument.
        /// </summary>
        public ErrorCode SetRotarySpeed(double AngularSpeed)
        {
            m_rotarySpeed = AngularSpeed;
            return CommonTypes.ErrorCode.ok;
        }

        public ErrorCode PrehitMeasure(int tag, MachineAxes prehitaxes, MachineAxes targetaxes)
        {
            CommonTypes.ErrorCode r = CommonTypes.ErrorCode.NO_LOCATE;
            string args = "";
            // m_touchSpeed is set to 250 here, so the touch speed sent is 250 whatever
            // SetMeasureSpeed stored earlier.
            this.m_touchSpeed = 250;
            // Fields follow in this order: prehit axes, move speed, target axes, touch speed,
            // touch number, then a literal 0. With the default touch number the tail reads "250 1
            // 0 ".
            args = prehitaxes.AxesXYZString + m_moveSpeed.ToString(m_provider) + " " + targetaxes.AxesXYZString + " " + m_touchSpeed.ToString(m_provider) + " " + m_touchNumber.ToString() + " 0 ";
            MachineMsg msg = new MachineMsg(CommFunc.prehitMeasure, tag, args);
            if (m_pSocket.SendLine(msg.Encode()))
            {
                r = CommonTypes.ErrorCode.ok;
            }
            return r;
        }
        /// <summary>
        /// Builds the same argument layout as PrehitMeasure and also forces a touch speed of 250.
        /// Only the CommFunc code differs.
        /// </summary>
        public ErrorCode SearchMeasure(int tag, MachineAxes prehitaxes, MachineAxes targetaxes)
        {
            CommonTypes.ErrorCode r = CommonTypes.ErrorCode.NO_LOCATE;
            string args = "";
            this.m_touchSpeed = 250;
            
            args = prehitaxes.AxesXYZString + m_moveSpeed.ToString(m_provider) + " " + targetaxes.AxesXYZString + " " + m_touchSpeed.ToString(m_provider) + " " + m_touchNumber.ToString() + " 0 ";
            MachineMsg msg = new MachineMsg(CommFunc.searchMeasure, tag, args);
            if (m_pSocket.SendLine(msg.Encode()))
            {
                r = CommonTypes.ErrorCode.ok;
            }
            return r;
        }
        /// <summary>
        /// Sends the manual measure request with no arguments. The result reflects only the send.
        /// </summary>
        public ErrorCode ManualMeasure(int tag)
        {
            CommonTypes.ErrorCode r = CommonTypes.ErrorCode.NO_LOCATE;
            string args = "";           
            MachineMsg msg = new MachineMsg(CommFunc.manualmeasure, tag, args);
            if (m_pSocket.SendLine(msg.Encode()))
            {
                r = CommonTypes.ErrorCode.ok;
            }
            return r;
        }

        /// <summary>
        /// Write-only. The value is kept until it is set again and is used by every later measure
        /// message.
        /// </summary>
        public uint TouchNumber
        {
            set { m_touchNumber = value; }
        }

        public ErrorCode Measure(int tag, MachineAxes axes)
        {
            CommonTypes.ErrorCode r = CommonTypes.ErrorCode.NO_LOCATE;            
            string args = "";
            this.m_touchSpeed = 250;
            // A single-target measure: axes, touch speed 250, touch number, then a literal 0, with
            // no move speed.
            args = axes.AxesXYZString + m_touchSpeed.ToString(m_provider) + " " + m_touchNumber.ToString() + " 0 ";
            MachineMsg msg = new MachineMsg(CommFunc.measure, tag, args);
            if (m_pSocket.SendLine(msg.Encode()))
            {
                r = CommonTypes.ErrorCode.ok;
            }
            return r;
        }
        public ErrorCode Move(int tag, MachineAxes axes)
        {
            CommonTypes.ErrorCode r = CommonTypes.ErrorCode.NO_LOCATE;
            string args = "";
            args = axes.AxesXYZString + m_moveSpeed.ToString(m_provider);
            MachineMsg msg = new MachineMsg(CommFunc.move, tag, args);
            if (m_pSocket.SendLine(msg.Encode()))
            {
                r = CommonTypes.ErrorCode.ok;
            }
            return r;
        }
        public ErrorCode MoveOneAxis(int Tag, MachineAxesEnum AxisId, double target)
        {
            CommonTypes.ErrorCode r = CommonTypes.ErrorCode.NO_LOCATE;
            string args = "";
            // The axis travels as its MachineAxesEnum name, then the target and the stored move
            // speed, for example "<axis> 12.5 <move speed>".
            args = AxisId.ToString() + " " + target.ToString(m_provider) + " " + m_moveSpeed.ToString(m_provider);
            MachineMsg msg = new MachineMsg(CommFunc.moveOneAxis, Tag, args);
            if (m_pSocket.SendLine(msg.Encode()))
            {
                r = CommonTypes.ErrorCode.ok;
            }
            return r;
        }



        public ErrorCode RotProbe(int tag, double Angle1)
        {
            CommonTypes.ErrorCode r = CommonTypes.ErrorCode.Failed_to_execute_command;
            string args = "";
            // The angle and the stored rotary speed are sent. With no earlier SetRotarySpeed call
            // the speed field is 0.
            args = Angle1.ToString(m_provider) + " " + m_rotarySpeed.ToString(m_provider);
            MachineMsg msg = new MachineMsg(CommFunc.rotProbe, tag, args);

            if (m_pSocket.SendLine(msg.Encode()))
            {
                r = CommonTypes.ErrorCode.ok;
            }
            return r;
        }

        public ErrorCode SetUnit(int tag, string unit)
        {
            CommonTypes.ErrorCode r = CommonTypes.ErrorCode.Failed_to_execute_command;

            // The unit text is sent exactly as given, with no check or conversion.
            MachineMsg msg = new MachineMsg(CommFunc.setUnit, tag, unit);
            if (m_pSocket.SendLine(msg.Encode()))
            {
                r = CommonTypes.ErrorCode.ok;
            }
            return r;
        }
        public ErrorCode LoadProbe(int tag, ushort toolNumber)
        {
            CommonTypes.ErrorCode r = CommonTypes.ErrorCode.Failed_to_execute_command;
            string args = "";
            // The tool number is sent as plain digits and is the only argument.
            args = toolNumber.ToString();

            MachineMsg msg = new MachineMsg(CommFunc.loadProbe, tag, args);
            if (m_pSocket.SendLine(msg.Encode()))
            {
                r = CommonTypes.ErrorCode.ok;
            }
            return r;
        }
        public ErrorCode EnableProbe(int tag)
        {
            CommonTypes.ErrorCode r = CommonTypes.ErrorCode.Failed_to_execute_command;
            string args = "";

            MachineMsg msg = new MachineMsg(CommFunc.enableProbe, tag, args);
            if (m_pSocket.SendLine(msg.Encode()))
            {
                r = CommonTypes.ErrorCode.ok;
            }
            return r;
        }
        public ErrorCode DisableProbe(int tag)
        {
            CommonTypes.ErrorCode r = CommonTypes.ErrorCode.Failed_to_execute_command;
            string args = "";

            MachineMsg msg = new MachineMsg(CommFunc.probeDisable, tag, args);
            if (m_pSocket.SendLine(msg.Encode()))
            {
                r = CommonTypes.ErrorCode.ok;
            }
            return r;
        }

        public ErrorCode ActiveWorkOffset(int tag, string gcode)
        {
            CommonTypes.ErrorCode r = CommonTypes.ErrorCode.Failed_to_execute_command;
            string args = "";
            // Only the converted code is sent, without the trailing space that GetWorkOffset adds.
            args = Convert2SiemenseWorkOffset(gcode);

            MachineMsg msg = new MachineMsg(CommFunc.activeWorkOffset, tag, args);
            if (m_pSocket.SendLine(msg.Encode()))
            {
                r = CommonTypes.ErrorCode.ok;
            }
            return r;
        }

        public ErrorCode ChangeSlaveStateVariableValue(int tag, SlaveState state)
        {
            CommonTypes.ErrorCode r = CommonTypes.ErrorCode.Failed_to_execute_command;
            string args = "";
            // The state travels as its underlying integer value, not its name.
            args = ((int)state).ToString();

            MachineMsg msg = new MachineMsg(CommFunc.changeSlaveStateVariableValue, tag, args);
            if (m_pSocket.SendLine(msg.Encode()))
            {
                r = CommonTypes.ErrorCode.ok;
            }
            return r;
        }

        public ErrorCode SearchMoveRotaryTable(int tag,  MachineAxesEnum AxisId, double angle1)
        {
            CommonTypes.ErrorCode r = CommonTypes.ErrorCode.Failed_to_execute_command;
            string args = "";
            // Layout is axis name, angle, a literal 0, then rotary speed. MoveRotaryTable and
            // MeasureRotary build the same string and differ only in the CommFunc code.
            args = AxisId.ToString() + " " + angle1.ToString(m_provider) + " " + "0" + " " + m_rotarySpeed.ToString(m_provider);
            MachineMsg msg = new MachineMsg(CommFunc.searchMoveRotaryTable, tag, args);

            if (m_pSocket.SendLine(msg.Encode()))
            {
                r = CommonTypes.ErrorCode.ok;
            }
            return r;
        }

        public ErrorCode MoveRotaryTable(int tag,  MachineAxesEnum AxisId, double angle1)
        {
            CommonTypes.ErrorCode r = CommonTypes.ErrorCode.Failed_to_execute_command;
            string args = "";
            args = AxisId.ToString() + " " + angle1.ToString(m_provider) + " " + "0" + " " + m_rotarySpeed.ToString(m_provider);
            MachineMsg msg = new MachineMsg(CommFunc.moveRotary, tag, args);

            if (m_pSocket.SendLine(msg.Encode()))
            {
                r = CommonTypes.ErrorCode.ok;
            }
            return r;
        }
        public ErrorCode MeasureRotary(int tag, MachineAxesEnum AxisId, double angle1)
        {
            CommonTypes.ErrorCode r = CommonTypes.ErrorCode.Failed_to_execute_command;
            string args = "";
            args = AxisId.ToString() + " " + angle1.ToString(m_provider) + " " + "0" + " " + m_rotarySpeed.ToString(m_provider);
            MachineMsg msg = new MachineMsg(CommFunc.measureRotary, tag, args);
            if (m_pSocket.SendLine(msg.Encode()))
            {
                r = CommonTypes.ErrorCode.ok;
            }
            return r;
        }
        public ErrorCode MoveWrist(int tag, MachineAxesEnum AxisId1, double Angle1, MachineAxesEnum AxisId2, double Angle2)
        {
            CommonTypes.ErrorCode r = CommonTypes.ErrorCode.Failed_to_execute_command;
            string args = "";
            // "N" tells the remote side that this wrist axis is not used. It replaces the name of
            // MachineAxesEnum.NONE.
            string axis1 = "N";
            string axis2 = "N";
            if (AxisId1 != MachineAxesEnum.NONE)
            {
                axis1 = AxisId1.ToString();
            }
            if (AxisId2 != MachineAxesEnum.NONE)
            {
                axis2 = AxisId2.ToString();
            }
            // As an example, with only the first axis used the string becomes "<axis1> 30 N 0
            // <rotary speed>", so the angle for an unused axis is still sent.
            args = axis1 + " " + Angle1.ToString(m_provider) + " " + axis2 + " " + Angle2.ToString(m_provider) + " " + m_rotarySpeed.ToString(m_provider);
            MachineMsg msg = new MachineMsg(CommFunc.moveWrist, tag, args);
            if (m_pSocket.SendLine(msg.Encode()))
            {
                r = CommonTypes.ErrorCode.ok;
            }
            return r;
        }
        public ErrorCode SetG68(int tag, int plane, double majorVal, double minorVal, double rotationVal)
        {
            CommonTypes.ErrorCode r = CommonTypes.ErrorCode.Failed_to_execute_command;
            string args = "";
            // The plane goes out as an integer and the three values in invariant culture, in the
            // order major, minor, rotation.
            args = plane.ToString() + " " + majorVal.ToString(m_provider) + " " + minorVal.ToString(m_provider) + " " + rotationVal.ToString(m_provider);
            MachineMsg msg = new MachineMsg(CommFunc.setG68, tag, args);
            if (m_pSocket.SendLine(msg.Encode()))
            {
                r = CommonTypes.ErrorCode.ok;
            }
            return r;
        }
        public ErrorCode SetWorkOffset(int tag, string gcode, double rz, double ry, double rx, double dz, double dy, double dx)
        {
            CommonTypes.ErrorCode r = CommonTypes.ErrorCode.Failed_to_execute_command;
             string updateFsWorkOffsetParams = "";
            bool persistentOffset = true;
            // Values go out in the order rz ry rx dz dy dx after the converted code, and the
            // persistence flag is always 1 because persistentOffset is fixed to true.
            updateFsWorkOffsetParams = Convert2SiemenseWorkOffset(gcode) + " " + rz.ToString(m_provider) + " " + ry.ToString(m_provider) + " " + rx.ToString(m_provider) + " " + dz.ToString(m_provider) + " " + dy.ToString(m_provider) + " " + dx.ToString(m_provider) + " " + (persistentOffset ? 1 : 0).ToString();
            MachineMsg msg = new MachineMsg(CommFunc.updateWorkOffset, tag, updateFsWorkOffsetParams);
            
            if (m_pSocket.SendLine(msg.Encode()))
            {
                r = CommonTypes.ErrorCode.ok;
            }
            // Like PutLastOp, the caller waits 50 ms after the send before the result is returned.
            System.Threading.Thread.Sleep(50);
            return r;
        }

        /// <summary>
        /// Index 0 to 3 map to G54 to G57, and higher indexes map to 501 plus the index. Index 1
        /// gives "G55" and index 6 gives "G507".
        /// </summary>
        protected string Convert2SiemenseWorkOffset(string gcode)
        {
            string workOffsetStr = "";
            short Gnum = GetOffsetNumber(gcode);
            if (Gnum < 4)
            {
                workOffsetStr = "G" + (54 + Gnum).ToString();
            }
            else
            {
                workOffsetStr = "G" + (501 + Gnum).ToString();
            }
            return workOffsetStr;
        }

        /// <summary>
        /// The return value is a zero-based index for Convert2SiemenseWorkOffset. It stays 0, which
        /// is G54, for the counter name and for any text the branches below do not convert.
        /// </summary>
        protected short GetOffsetNumber(string gcode)
        {
            short offset = 0;
            int trueOffset = -1;
            // The input is uppercased first, so "g55" and "G55" are treated the same. A null gcode
            // throws here.
            gcode = gcode.ToUpper();
            
                
                if (gcode.IndexOf("G54.1") != -1)
                {
                    bool cnvError = false;
                    trueOffset = NCConvert.StringToInt(gcode.Replace("G54.1", "").Replace('P', ' ').Trim(), out cnvError);
                    if (!cnvError || (trueOffset >= 1 && trueOffset <= 300))
                    {
                        // The extended offset number is shifted by 5, so P1 becomes index 6 and
                        // then "G507" after conversion, while P2 becomes index 7 and "G508".
                        offset = (short)(trueOffset + 6 - 1);
                    }
                }
                else if (gcode.ToUpper() != GlobalConstParameters.CounterName.ToUpper())
                {
                    bool cnvError = false;
                    // Everything after the first character is parsed, so "G56" gives 56, which
                    // becomes index 2 and converts back to "G56".
                    trueOffset = NCConvert.StringToInt(gcode.Substring(1).Trim(), out cnvError);
                    if (cnvError)
                    {
                        offset = (short)(trueOffset - 54);
                    }
                }
           
                return offset;
        }

        /// <summary>
        /// This function allows writing value to a macrovariable.
        /// </summary>
        /// <param name="tag"></param>
        /// <param name="Index"></param>
        /// <param name="val"></param>
        public ErrorCode WriteCncVar(int tag, int Index, double val)
        {
            CommonTypes.ErrorCode r = CommonTypes.ErrorCode.Failed_to_execute_command;
            string args = "";
            // Sends the variable index and the value followed by a trailing space, for example
            // "100 2.5 ".
            args = Index.ToString() + " " + val.ToString(m_provider) + " ";
            MachineMsg msg = new MachineMsg(CommFunc.writeVariable, tag, args);
            if (m_pSocket.SendLine(msg.Encode()))
            {
                r = CommonTypes.ErrorCode.ok;
            }
            return r;
        }

        /// <summary>
        /// This function allows to read value from a macrovariable.
        /// </summary>
        /// <param name="tag"></param>
        /// <param name="Index"></param>
        /// <param name="pVar"></param>
        public ErrorCode ReadCncVar(int tag, int Index, ref double pVar)
        {

            CommonTypes.ErrorCode r = CommonTypes.ErrorCode.Failed_to_execute_command;
            MachineMsg msg = new MachineMsg(CommFunc.readVariable, tag, Index.ToString());
            
            if (m_pSocket.SendLine(msg.Encode()))
            {
                r = CommonTypes.ErrorCode.ok;
            }
            // The value is read from the socket for this index even when the send failed. ok from
            // either step makes the method succeed.
            if (m_pSocket.GetMacroVarible(Index,ref pVar))
            {
                r = CommonTypes.ErrorCode.ok;
            }
            return r;
        }

        /// <summary>
        /// This function fetches Spindle direction and speed.
        /// </summary>
        /// <param name="tag"></param>
        /// <param name="spindle"></param>
        /// <returns></returns>
        public ErrorCode GetMachineSpindle(int tag, out eSpindleType spindle)
        {
            CommonTypes.ErrorCode r = CommonTypes.ErrorCode.Failed_to_execute_command;
            // The spindle defaults to None, so a missing socket or a failed read reports None.
            spindle = eSpindleType.None;

           
            if (m_pSocket != null)
            {
                int returnVal = -1;
                MachineMsg msg = new MachineMsg(CommFunc.machineSpindle, tag, "");
                if (m_pSocket.SendLine(msg.Encode()))
                {
                    r = CommonTypes.ErrorCode.ok;
                }
                // returnVal keeps its initial -1, so the result becomes ok only through the send
                // above.
                if (m_pSocket.GetMachineSpindle(ref spindle))
                {
                    if (returnVal > -1)
                    {
                        r = CommonTypes.ErrorCode.ok;
                    }
                }
            }
            return r;
        }


  

        public ErrorCode GetMachineState(int tag, out eMachineState state)
        {
            CommonTypes.ErrorCode r = CommonTypes.ErrorCode.Failed_to_execute_command;
            // The state defaults to Alarm, so a missing socket or a failed read reports Alarm with
            // a failure result.
            state = eMachineState.Alarm;
            if (m_pSocket != null)
            {
                int returnVal = -1;
                // The machine state is requested through the getCommandStatus code. As in
                // GetMachineSpindle, only the send can make the result ok.
                MachineMsg msg = new MachineMsg(CommFunc.getCommandStatus, tag, "");
                if (m_pSocket.SendLine(msg.Encode()))
                {
                    r = CommonTypes.ErrorCode.ok;
                }
                if (m_pSocket.GetMachineState(ref state))
                {
                    if (returnVal > -1)
                    {
                        r = CommonTypes.ErrorCode.ok;
                    }
                }
            }
            return r;
        }
    }
}

/*
 * Drives a CNC controller through an IMachine handle that a subclass creates. It queues commands,
 * tracks when they finish, and raises events for results, errors, positions and machine state.
 * Callers queue commands with AddCommand. A processing thread reconnects when the link drops and
 * sends the head of m_cmdList through execute. Commands listed in the callback map are then held
 * in m_receiveList until the monitor reports them done, after which hResponseCallback is raised.
 * ProcessImmediateCommand instead runs a command at once on the caller's thread. Each successful
 * connect starts two 500 ms pollers, one for axis positions and one for machine, program, work
 * offset and tool state.
 */
using GlobalResource;
using Utilities.LogFileOutput;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Runtime.Remoting.Messaging;
using System.Threading;


using Utilities.Kinematics;
using System.Linq;
using CtrlrInterface.Interfaces;
using Utilities;
using Utilities.MachineDefinition;

using Utilities.CommandDef;
using Utilities.EventArgs;
using Utilities.MachineObject;

namespace CtrlrInterface.CommMechanism
{
    /// <summary>
    /// CNC communication base class for processing command and checking running status
    /// </summary>
    public abstract class BaseComm:Comm
    {
        
        private const int m_timerPeriodAsDueTime = 350;

        /// <summary>
        /// To handle execute(send/receive) command 
        /// </summary>
        protected Thread thread_ProcessCommandList;

        /// <summary>
        /// Type of the CNC
        /// </summary>
        protected tagControllerType m_econtroltype;

        #region command map list

        /// <summary>
        /// A list of commands will be executed immediately
        /// </summary>
        protected List<eCommand> m_immediatecmdsmap;

        /// <summary>
        /// A list of commands need to be cached and queued.
        /// </summary>
        protected List<eCommand> m_callbackcmdsmap;

        #endregion


        /// <summary>
        /// used for the test, keep track of the start time
        /// </summary>
        protected DateTime startTime;

        /// <summary>
        /// Test the connection is success
        /// </summary>
        protected bool IsInitialized;

        #region member object

        /// <summary>
        /// Variable to hold location information
        /// </summary>
        protected KinematicsMachineAxes m_CurrentLocation;

        /// <summary>
        /// Variable to hold location information
        ///            
        /// </summary>
        protected KinematicsMachineAxes m_DistanceToGo;

        /// <summary>
        ///  Variable to hold location information
        /// 
        /// </summary>
        protected KinematicsMachineAxes m_Buffer;

        /// <summary>
        /// Variable to hold location information
        ///            
        /// </summary>
        protected KinematicsMachineAxes m_MachineLocation;

        /// <summary>
        /// Spindle that the position sets are built for. It is None until SetActiveSpindleType is
        /// called. While it is None, the VNL spindle check in ProcessingCommand is skipped and
        /// CreateKinematicsMachineAxes uses the enum's zero value.
        /// </summary>
        protected eSpindleType ActiveSpindle{ get; set;}

        protected bool m_CnnStatus = false;

        /// <summary>
        /// Machine definition read from MachineAPI.MachineDef in the constructor. It supplies the
        /// connection string, vendor code and password for Connect, the axis list for every
        /// KinematicsMachineAxes, and the variable bases used by ZeroUsedVariables.
        /// </summary>
        protected MachineDef m_machinedef;
        
        /// <summary>
        /// Controller handle returned by CreateControlHandle; every controller call in this class
        /// goes through it. Some members check it for null first. Others, such as SetUnit,
        /// GetMachineSpindle and the state listeners, call it directly and so need a handle to
        /// exist.
        /// </summary>
        protected IMachine m_control;

        /// <summary>
        /// Request queue. AddCommand appends at the tail, and ProcessRequestCommand takes only the
        /// head in each 200 ms cycle. A failed send or a negative command status read back from the
        /// controller empties it.
        /// </summary>
        protected CmdList m_cmdList = new CmdList();

        /// <summary>
        /// Commands that were sent and are listed in the callback map wait here with status
        /// executing until the monitor reports them finished. Only the head is checked in each
        /// cycle, so they complete in the order they were sent.
        /// </summary>
        protected CmdList m_receiveList = new CmdList();

        protected TimerCallback m_callback = null;
        
        protected TimerCallback m_statusUpdate = null;

        protected MeasurementUnit m_currentUnit = new MeasurementUnit();

        #endregion

        #region create machine handle

        /// <summary>
        /// Called from the BaseComm constructor, so an override runs before the derived constructor
        /// body. It can rely only on derived field initializers and on m_machinedef, which is
        /// assigned just before the call.
        /// </summary>
        public abstract IMachine CreateControlHandle(MachineDef def);
        #endregion

        #region Thread define
        /// <summary>
        /// Connection flag. The processing thread writes it from GetConnected on each cycle, and
        /// ConnectMachine sets it true. GetCnnStatus reads it, and the position poller reads only
        /// while GetCnnStatus is true.
        /// </summary>
        protected bool b_isthreadconnected = false;

        /// <summary>
        /// Loop condition for ProcessingCommand and for the retry loop in ConnectMachine. Destroy
        /// clears it to stop the thread, and IsRequestProbing reports false once it is cleared.
        /// </summary>
        protected bool b_threadRequest = true;

        protected bool b_threadcallback = true;

        /// <summary>
        /// Set by ForceUpdatingCounter. The position poller then sends one notification even when
        /// nothing moved, and clears the flag again.
        /// </summary>
        protected bool b_forceUpdatingCounter = false;

        /// <summary>
        /// Loop flag for Timer_LocationRequest; it is volatile because RaiseTimer writes it from
        /// another thread.
        /// </summary>
        private volatile bool m_bLocationRequest = true;

        private Thread m_LocationRequest;

        /// <summary>
        /// Tag of the last head message logged by ProcessRequestCommand, so a message that stays at
        /// the head across many cycles is logged once. It starts at 0, so a first message with tag
        /// 0 is not logged.
        /// </summary>
        private int testCurrentTag;

        /// <summary>
        /// Thread that runs StartRunningEventPool. RaiseTimer starts and stops it together with the
        /// position poller.
        /// </summary>
        private Thread m_RunningEventPoolThread;

        /// <summary>
        /// Loop flag for StartRunningEventPool; it is volatile because RaiseTimer clears it from
        /// another thread.
        /// </summary>
        private volatile bool m_bRunningEventPool = true;


        /// <summary>
        /// Lets ListenMachineState raise the offline state once per disconnection instead of every
        /// 500 ms. It is cleared as soon as the controller reports connected again.
        /// </summary>
        private volatile bool _hasOfflineStatusAcknowledged = false;


        #region event delegate

        /// <summary>
        /// Raised through SendResponse on the processing thread whenever a queued command finishes,
        /// fails or is aborted by a controller error.
        /// </summary>
        public event EventHandler hResponseCallback;

        /// <summary>
        /// Raised through ReportMessage for connection progress, probing failures and command
        /// failures. The error level ranges from Info to Fatal.
        /// </summary>
        public event EventHandler hErrorReport;

        /// <summary>
        /// Event: notification of the current axes positions
        /// </summary>
        public event EventHandler hPositionNotification;


        /// <summary>
        /// Raised once per successful connect when GetMachineSettings fills a MachineSysInfo; a
        /// failed read reports an error instead.
        /// </summary>
        public event EventHandler hMachineSysInfoCallback;


        /// <summary>
        /// Raised by the state listener thread after every successful GetMachineState read, about
        /// every 500 ms. It is also raised once with an offline state when the controller
        /// disconnects.
        /// </summary>
        public event MachineStateEventHandler hMachineStateEvent = null;


          /// <summary>
          /// Raised on the state listener thread after every successful GetCNCProgramStatus read,
          /// whether or not the program state changed.
          /// </summary>
          public event ProgramStatusEventHandler hProgramStatusEvent = null;


          /// <summary>
          /// Raised on the state listener thread after every successful GetWorkOffsetStatus read,
          /// whether or not the offset changed.
          /// </summary>
          public event WorkoffsetChangeEventHandler hWorkoffsetChangeEvent = null;


          /// <summary>
          /// Raised on the state listener thread after every successful GetCurrentToolStatus read,
          /// whether or not the tool changed.
          /// </summary>
          public event ToolChangeEventHandler hToolChangeEvent = null;

          /// <summary>
          /// Raised by the processing thread with the CmdMsg itself. This happens when a request is
          /// sent, when a send fails, and when a command completes in the receive queue.
          /// </summary>
          public event ObjectExecutionStatusHandler hObjectExecutionEvent = null;

        #endregion

        
        #endregion

        #region custom event list
        //BaseMachineEventArgs with delegate
        private Dictionary<string, BaseMachineEventArgs> m_lastEventArgs = new Dictionary<string, BaseMachineEventArgs>();
        private delegate void DelegateCallback(BaseMachineEventArgs e);

        /// <summary>
        /// Defines the Delegate EventHandler.
        /// </summary>
        private List<EventCallback> m_eventPool = new List<EventCallback>();

        /// <summary>
        /// Executing Event Hanlder
        /// </summary>
        private class EventCallback
        {
            #region Member declaration

            public CtrlrInterface.CommMechanism.BaseComm.DelegateCallback eventHandler;

            public BaseMachineEventArgs eventArgs;

            #endregion

            #region Properties section

            public bool IsStarted
            { get; set; }

            public bool IsCompleted
            { get; set; }

            #endregion

            #region Constructors section

            /// <summary>
            /// Constructor of Class EventCallback.
            /// </summary>
            /// <param name="hndl"></param>
            /// <param name="e"></param>
            public EventCallback(CtrlrInterface.CommMechanism.BaseComm.DelegateCallback hndl, BaseMachineEventArgs e)
            {
                this.eventHandler = hndl;
                this.IsStarted = false;
                this.IsCompleted = false;
                this.eventArgs = e;
            }

            #endregion
        }
        #endregion


        /// <summary>
        /// constructor of BaseComm
        /// </summary>
        public BaseComm()
        {
            // The command maps are built first. Each one ends with the subclass's DefineAdditional
            // hook, so those overrides also run before the derived constructor body.
            DefineImmediateCmdMap();
            DefineCallbackCmdMap();
            IsInitialized = false;
            startTime = DateTime.Now;
            // m_machinedef must be set before CreateControlHandle receives it and before
            // InitPosition reads its axis list.
            m_machinedef = MachineAPI.MachineDef;
            m_control = CreateControlHandle(m_machinedef);
            // ActiveSpindle is reset before InitPosition, which reads it through
            // CreateKinematicsMachineAxes.
            ActiveSpindle = eSpindleType.None;
            // Builds the four cached position sets that Timer_LocationRequest compares against
            // when deciding whether to notify.
            InitPosition();
            // Registers one reusable args object per state event type; the listener thread passes
            // these same objects on every pass.
            RegisiterEventArgsDictionary();
        }

        /// <summary>
        /// destructor of BaseComm
        /// </summary>
        ~BaseComm()
        {
            // The finalizer disconnects first, only when a handle exists: DisconnectMachine
            // throws when the handle is null, which would end the process on this thread.
            if (m_control != null)
                DisconnectMachine();
            // ReleaseCtrlrLibHandle runs here as well as at the end of ProcessingCommand, so an
            // override can be called twice.
            ReleaseCtrlrLibHandle();

            // Waits at most 500 ms for the processing thread, and the finalizer goes on whether or
            // not that thread has ended.
            if (thread_ProcessCommandList != null && thread_ProcessCommandList.IsAlive)
                thread_ProcessCommandList.Join(500);

            // Stops both polling threads, each with its own 500 ms wait.
            RaiseTimer(false);
        }


        /// <summary>
        /// release KMOTION_Cs.dll
        /// </summary>
        protected virtual void ReleaseCtrlrLibHandle()
        {
        }

        public virtual void EndExecutionThread()
        {
        }

        #region command pool

        /// <summary>
        /// collection commands will be executed immediately
        /// </summary>
        private void DefineImmediateCmdMap()
        {
            #region defines map pool of mediate
            
            // A new list replaces any earlier one. Lookups scan it in order and stop at the first
            // match, so a duplicate entry changes nothing.
            m_immediatecmdsmap = new List<eCommand>();

            //Get Active Work Offset Cordinate            
            m_immediatecmdsmap.Add( eCommand.getcurrentworkoffset);

            //Get work offset
            m_immediatecmdsmap.Add(eCommand.getworkoffset);

            //Get Tool ID, Offset
            m_immediatecmdsmap.Add(eCommand.getToolOffset);

            //GetToolOffsetNumber
            m_immediatecmdsmap.Add(eCommand.getToolOffsetNumber);

            //Update current work offset via specified axes
            m_immediatecmdsmap.Add(eCommand.updateworkoffset);

            //Update ToolOffset
            m_immediatecmdsmap.Add(eCommand.updateToolOffset);

            //Write Macro variable
            m_immediatecmdsmap.Add(eCommand.writeVariable);

            //Current position
            m_immediatecmdsmap.Add(eCommand.getcounters);

            //Exit monitor program
            m_immediatecmdsmap.Add(eCommand.exitmonitor);

            //Set WorkOffSet
            m_immediatecmdsmap.Add(eCommand.setworkoffset);

            m_immediatecmdsmap.Add(eCommand.setg68);

            //Get unit
            m_immediatecmdsmap.Add(eCommand.getUnit);

            //Get Current Master Tool Number
            m_immediatecmdsmap.Add(eCommand.getCurrentTool);

            //Check Execute Program For SlaveMode
            m_immediatecmdsmap.Add(eCommand.checkExecuteProgramForSlaveMode);

            //Change Slave State Command variable's value
            m_immediatecmdsmap.Add(eCommand.changeSlaveStateVariableValue);

            //Get axis offset
            m_immediatecmdsmap.Add(eCommand.ReadAxisOffset);

            //Write block Macro variable
            m_immediatecmdsmap.Add(eCommand.writeVariableBlock);

            //Get WorkOffset Zero
            m_immediatecmdsmap.Add(eCommand.getworkoffsetShift);

            //Read Macro variable
            m_immediatecmdsmap.Add(eCommand.readVariable);

            //Read block Macro variable
            m_immediatecmdsmap.Add(eCommand.readVariableBlock);

            //MonitorVariableStatus
            m_immediatecmdsmap.Add(eCommand.PCDVariableStatus);

            //UploadMacroProgram
            m_immediatecmdsmap.Add(eCommand.uploadMacroProgram);

            //WriteControlVariable
            m_immediatecmdsmap.Add(eCommand.writeControlVariable);
            // The subclass appends its own immediate types after the base entries.
            DefineAdditionalImmediateCmds();

            #endregion
        }
        #endregion

        #region Define callback map pool
        private void DefineCallbackCmdMap()
        {
            #region define comand pool
            // Commands of these types stay in m_receiveList after they are sent, until completion
            // is read back from the monitor. Any other type leaves the queues as soon as execute
            // succeeds.
            m_callbackcmdsmap = new List<eCommand>();

            //Move
            m_callbackcmdsmap.Add(eCommand.move);

            //moves the axis according to the axes
            m_callbackcmdsmap.Add(eCommand.moveaxis);

            //AutoCenter
            m_callbackcmdsmap.Add(eCommand.setAutoCenter);

            //Measure
            m_callbackcmdsmap.Add(eCommand.measure);

            //PrehitMeasure
            m_callbackcmdsmap.Add(eCommand.prehitmeasure);

            //Search Measure
            m_callbackcmdsmap.Add(eCommand.searchMeasure);

            //CircularProbing
            m_callbackcmdsmap.Add(eCommand.circularprehitmeasure);

            //Set active work offset
            m_callbackcmdsmap.Add(eCommand.activeworkoffset);

            //MoveRotaryTable
            m_callbackcmdsmap.Add(eCommand.moverotarytable);

            //Probe Rotation
            m_callbackcmdsmap.Add(eCommand.rotprobe);

            //Disable probe
            m_callbackcmdsmap.Add(eCommand.disableprobe);

            //Enable Probe
            m_callbackcmdsmap.Add(eCommand.enableprobe);

            //Load Probe
            m_callbackcmdsmap.Add(eCommand.loadprobe);

            //MeasureRotary
            m_callbackcmdsmap.Add(eCommand.measureRotary);

            //MoveWrist
            m_callbackcmdsmap.Add(eCommand.movewrist);

            //SearchMoveRotaryTable
            m_callbackcmdsmap.Add(eCommand.searchMoveRotaryTable);

            //Manual measure: completes in CheckManualCommand once the probe has triggered
            m_callbackcmdsmap.Add(eCommand.manualmeasure);

            // Subclass callback types are appended after the base entries.
            DefineAdditionalCallbackCmds();
            #endregion
        }
        #endregion


        #region virtual Member

        #region Command execution

        protected abstract void DefineAdditionalImmediateCmds();

        protected abstract void DefineAdditionalCallbackCmds();

        /// <summary>
        /// Decides whether ProcessRequestCommand must wait for a running monitor and a ready
        /// machine before sending. In this version only manualmeasure is sent without waiting; a
        /// subclass can widen that.
        /// </summary>
        protected virtual bool IsNeedMonitorRunning(eCommand cmdType)
        {
            bool isNeedMonitorRunning = true;
            if (cmdType == eCommand.manualmeasure)
                isNeedMonitorRunning = false;

            return isNeedMonitorRunning;
        }

        #endregion

        #region get status

        /// <summary>
        ///  Connection status with CNC
        /// </summary>
        /// <returns></returns>
        public bool GetCnnStatus()
        {
            // True only when the processing thread last saw the controller connected and a handle
            // exists. The position poller skips its reads while this is false.
            return b_isthreadconnected && m_control != null;
        }
        #endregion


        /// <summary>
        /// True while the processing thread is still requested and either queue holds a command.
        /// This lets a caller tell whether requests are still outstanding.
        /// </summary>
        public bool IsRequestProbing()
        {
            bool bRet = false;

            if (b_threadRequest)
            {
                // && binds tighter than ||, so this reads as receive list non-empty, or request
                // list non-empty, each with its own null check.
                if (m_receiveList != null && m_receiveList.GetCount() > 0 || m_cmdList != null && m_cmdList.GetCount() > 0)
                    bRet = true;
            }
            return bRet;
        }

        protected bool GetUnit(ref MeasurementUnit unit)
        {
            return m_control.GetUnit(ref unit);
        }

        /// <summary>
        /// Reads the axis counters into the given MachineAxes through the handle's GetCounters.
        /// </summary>
        protected bool GetProbeLocation(ref MachineAxes axes)
        {
            return m_control.GetCounters(ref axes);
        }

        protected bool GetProbeLocation(KinematicsMachineAxes axes)
        {
            // The explicit cast throws InvalidCastException when the handle does not implement
            // IMachinePosition. The position poller's fallback uses this overload to fill the
            // machine location.
            return ((IMachinePosition)m_control).GetPosition(axes);
        }

        /// <summary>
        /// Method to request remaining distance in the current motion.
        /// </summary>
        /// <param name="axes">Holds remaining distance in the current motion.</param>
        /// <returns>Remaining distance in the current motion.</returns>
        public bool GetRemainDistance(ref MachineAxes axes)
        {
            // Same cast rule as the other IMachinePosition readers; the remaining distance comes
            // back through the ref argument.
            return ((IMachinePosition)m_control).ReadRemainDistance(ref axes);
        }

        protected bool GetRemainDistance(KinematicsMachineAxes axes)
        {
            // Used by the position poller's fallback to fill the distance-to-go set.
            return ((IMachinePosition)m_control).ReadRemainDistance(axes);
        }


        /// <summary>
        /// Method to get all buffered motion distance
        /// </summary>
        /// <param name="axes">Holds buffer motion distance</param>
        /// <returns>distance in current queue motion.</returns>
        protected bool GetBufferDistance(ref MachineAxes axes)
        {
            // One throwaway object fills the three unused ref slots, so all three outputs land in
            // it. Only the third slot, the buffered distance, reaches the caller.
            MachineAxes dummy = new MachineAxes();
            return ((IMachinePosition)m_control).GetAllPositions(ref dummy, ref dummy, ref axes, ref dummy);
        }

        protected bool GetBufferDistance(KinematicsMachineAxes axes)
        {
            // Same pattern, with one KinematicsMachineAxes built for the current axis set filling
            // the three unused positions.
            KinematicsMachineAxes dumb = CreateKinematicsMachineAxes();
            return ((IMachinePosition)m_control).GetAllPositions(dumb, dumb, axes, dumb);
        }


        /// <summary>
        /// Get the Active Work Offset from controller
        /// </summary>
        /// <param name="gCode">G code for current task</param>
        /// <param name="axes">Offset value of x, y, z</param>
        /// <returns></returns>
        protected bool GetActiveWorkOffset(ref String gCode, ref MachineAxes axes)
        {
            bool bResult = false;
            string gValue = "";
            if (((IMachineWorkOffset)m_control).GetWorkOffset(gValue, ref axes))
                bResult = true;

            return bResult;
        }

        /// <summary>
        /// The as-cast yields null when the handle does not implement IPhysicalMachine, and the
        /// call then throws NullReferenceException. SetProbing, SentryError, ClearMachineError and
        /// several execute cases have the same precondition.
        /// </summary>
        public void SetSlaveMode(bool slaveMode)
        {
            (m_control as IPhysicalMachine).SetSlaveMode(slaveMode);
        }

        /// <summary>
        /// Forwards the hit count and range check to the handle, under the same IPhysicalMachine
        /// precondition.
        /// </summary>
        public void SetProbing(uint numHits, double rangeCheck)
        {
            (m_control as IPhysicalMachine).SetProbing(numHits, rangeCheck);
        }

        public void SetUnit(MeasurementUnits unit)
        {
            m_control.SetUnit(unit);
        }
        #endregion

        #region nonvirtual function
        /// <summary>
        /// Fills a fresh ResponseArgs from the message through CopyTo and raises hResponseCallback.
        /// The event runs synchronously on the calling thread, so subscriber work delays that
        /// thread.
        /// </summary>
        protected void SendResponse(CmdMsg msg)
        {
            ResponseArgs e = new ResponseArgs();
            msg.CopyTo(ref e.cmdinfo);
            InvokeResponseCallback(e);
        }

        /// <summary>
        /// Packs level, reason and text into ErrorReportArgs and raises hErrorReport synchronously
        /// on the calling thread.
        /// </summary>
        protected void ReportMessage(ErrorLevel errLevel, FailureReason errReason, string msg)
        {
            ErrorReportArgs e = new ErrorReportArgs();
            e.errmsg = msg;
            e.warningLevel = errLevel;
            e.Reason = errReason;
            InvokeErrorReport(e);
        }

        /// <summary>
        /// InitProcessing runs first, so a subclass can prepare before the thread is created.
        /// ProcessingCommand is handed to NCGUtility.CreateThread with the current UI and
        /// formatting cultures.
        /// </summary>
        public void StartProcessing()
        {
            InitProcessing();
            NCGUtility.CreateThread(ref thread_ProcessCommandList, ProcessingCommand, "BaseComm ProcessingCommand", CultureInfo.CurrentUICulture, CultureInfo.CurrentCulture);
        }

        /// <summary>
        /// Empty by default; StartProcessing calls it before creating the processing thread.
        /// </summary>
        protected virtual void InitProcessing()
        {
        }

        /// <summary>
        /// Empties both queues without sending any responses. CheckCommandErrorStatus uses it on a
        /// controller abort, and Destroy uses it at shutdown.
        /// </summary>
        public void CleanCmdQueues()
        {
            m_receiveList.RemoveAll();
            m_cmdList.RemoveAll();
        }

        /// <summary>
        /// Call IMachine's WriteCurrentPocketToMonitor method to write the pocket number to KMoveX
        /// </summary>
        /// <returns>Return false if writing to KMove's variable failed</returns>
        public bool WriteCurrentPocketToMonitor(UInt16 pocketNumber)
        {
            // Returns false when no handle exists; otherwise returns the handle's result.
            bool bRet = false;
            if (m_control != null)
            {
                bRet = m_control.WriteCurrentPocketToMonitor(pocketNumber);
            }
            return bRet;
        }

        public void ResetControl()
        {
            // The control reset is sent only when a handle exists and CheckMonitorProgram passes.
            if (m_control != null && m_control.CheckMonitorProgram())
                m_control.ResetCnc();
        }

        public void LoadMonitor()
        {
            if (m_control != null)
                m_control.LoadMonitorProgram();
        }

        /// <summary>
        /// The log line is written even when there is no handle.
        /// </summary>
        public void ResetMonitor()
        {
            if (m_control != null)
                m_control.ResetMonitorProgram();

            Bugout.WriteFile(DebugLevels.Information, "ResetMonitor called");
          
        }

        public bool SentryError()
        {
            return (m_control as IPhysicalMachine).SentryError();
        }

        public void ClearMachineError()
        {
            (m_control as IPhysicalMachine).ClearMachineError();
        }

        /// <summary>
        /// Shutdown order matters. The queues are emptied so the processing thread finds no work,
        /// and the pollers are stopped. The processing thread is then asked to stop and given up to
        /// 1 s. Only after that are the monitor and control reset and the handle destroyed.
        /// </summary>
        public void Destroy()
        {
            
            CleanCmdQueues();
            RaiseTimer(false);

            if (thread_ProcessCommandList != null && thread_ProcessCommandList.IsAlive)
            {
                // The processing loop and ConnectMachine's retry loop both see this at their next
                // condition check.
                b_threadRequest = false;
                // Join returns after at most 1 s whether or not the thread has ended, and shutdown
                // continues either way.
                thread_ProcessCommandList.Join(1000);
            }

            if (m_control != null)
            {
                // For Okuma the monitor and control resets are skipped, and only the handle is
                // destroyed.
                if (NCGUtility.OEM != eOEMType.eOkuma)
                {
                    ResetMonitor();
                    Bugout.WriteFile(DebugLevels.Information, "[BaseComm] Reset Monitor to clear the macro variables to 0. and reset control.");

                    ResetControl();
                    Bugout.WriteFile(DebugLevels.Information, "[BaseComm] After ResetControl MonitorX.");                    
                }

                m_control.Destroy();
            }
        }

        public void SetCtrlrType(tagControllerType type)
        {
            m_econtroltype = type;
        }

        /// <summary>
        /// Appends without checking the command type. The processing thread sends it once it
        /// reaches the head, and the console line shows the new queue length.
        /// </summary>
        public void AddCommand(CmdMsg msg)
        {
            this.m_cmdList.Add(msg);
            System.Console.WriteLine($"BaseComm.cs - Add motion request ({msg.getMessageID()} - {msg.Tag}), m_cmdList={this.m_cmdList.GetCount()}");
        }

        /// <summary>
        /// Linear scan comparing the message type with each listed type. Returns false for a null
        /// message or an unset map. ProcessRequestCommand does not consult this map.
        /// </summary>
        public bool LookupImmediateMap(CmdMsg msg)
        {
            if (m_immediatecmdsmap != null && msg !=null)
            {
                for (int i = 0; i < m_immediatecmdsmap.Count; i++)
                {
                    if (m_immediatecmdsmap[i].Equals(msg.Type))
                        return true;
                }
            }
            return false;

        }

        /// <summary>
        /// Same scan over the callback map. ProcessRequestCommand uses it after a successful
        /// execute to decide whether the message waits in m_receiveList.
        /// </summary>
        public bool LookupCallbackMap(CmdMsg msg)
        {
            if (m_callbackcmdsmap != null && msg !=null)
            {
                for (int i = 0; i < m_callbackcmdsmap.Count; i++)
                {
                    if (m_callbackcmdsmap[i].Equals(msg.Type))
                        return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Makes the next position poll notify even if nothing changed.
        /// </summary>
        public void ForceUpdatingCounter()
        {
            this.b_forceUpdatingCounter = true;
        }

        /// <summary>
        /// Requires the monitor program to be both present and running, and returns false without a
        /// handle. ProcessingCommand calls the handle's IsMonitorRunning directly, so overriding
        /// this does not change the processing checks.
        /// </summary>
        public virtual bool IsMonitorRunning()
        {
            bool isMonitorRunning = false;
            if (m_control != null && m_control.CheckMonitorProgram() && m_control.IsMonitorRunning())
                isMonitorRunning = true;

            return isMonitorRunning;
        }

        /// <summary>
        /// Returns the handle's answer, or false with a log line when no handle exists.
        /// </summary>
        public virtual bool IsSlaveMonitorRunning()
        {
            if (m_control != null)
            {
                return m_control.isSlaveMonitorRunning();
            }
            else
            {
                Bugout.WriteFile(DebugLevels.Information, "<BaseComm.cs> IsSlaveMonitorRunning return False");
                return false;
            }
        }

        /// <summary>
        /// Dispatches one message to the handle by its type. Parameters is an object[] with a fixed
        /// slot layout per type. Inputs are unboxed by position, and outputs are written back into
        /// the same array for the caller to read afterwards. A type with no case leaves ret false,
        /// so the message is marked failed. A slot holding the wrong type makes its cast throw.
        /// </summary>
        protected bool execute(IMachine ctrlrHandle, ref CmdMsg msg)
        {
            // Without a handle, the message is left untouched and false is returned.
            if (ctrlrHandle == null) return false;

            bool ret = false;

            switch (msg.Type)
            {
                #region Monitor

                case eCommand.exitmonitor:
                    ret = ctrlrHandle.ExitMonitor();
                    break;

                case eCommand.suspendmonitor:
                    ret = ctrlrHandle.SuspendMonitor();
                    break;

                #endregion

                #region Get state
                case eCommand.getposition:
                    // Only getposition tolerates a null Parameters. In that case ret stays false
                    // and the message is marked failed.
                    if (msg.Parameters != null)
                    {
                        // The as-cast gives null if slot 0 holds something else, and the handle
                        // then receives null.
                        MachineAxes axes = ((object[])msg.Parameters)[0] as MachineAxes;
                        ret = ((IMachinePosition)ctrlrHandle).GetPosition(ref axes);
                        ((object[])msg.Parameters)[0] = axes;
                    }
                    break;

                case eCommand.getcounters:
                    {
                        // Slot 0 holds a MachineAxes that ReadPosition fills and that is stored
                        // back. Parameters must not be null for this type.
                        MachineAxes axes = ((object[])msg.Parameters)[0] as MachineAxes;
                        ret = ((IMachinePosition)ctrlrHandle).ReadPosition(ref axes);
                        ((object[])msg.Parameters)[0] = axes;
                    }
                    break;

                #endregion

                #region Motion

                case eCommand.move:
                    {
                        // Slots: [0] target MachineAxes, [1] boxed double speed.
                        MachineAxes axes = (MachineAxes)((object[])msg.Parameters)[0];
                        double speed = (double)((object[])msg.Parameters)[1];
                        NCGUtility.InfoManager.AddBasicInformation("{0} - Moving to {1}, Speed is {2}", msg.getMessageID(), axes.XYZDisplayString, speed);
                        ret = ctrlrHandle.Move(axes, speed);       
                    }
                    break;

                case eCommand.moveaxis:
                    {
                        // Slots: [0] MachineAxesEnum axis, [1] position and [2] speed as boxed
                        // doubles. moverotarytable and searchMoveRotaryTable use the same layout.
                        MachineAxesEnum type = (MachineAxesEnum)((object[])msg.Parameters)[0];
                        double position = (double)((object[])msg.Parameters)[1];
                        double speed = (double)((object[])msg.Parameters)[2];
                        NCGUtility.InfoManager.AddBasicInformation("Moving Axis {0} to {1}, Speed is {2}", type, position, speed);
                        ret = ctrlrHandle.MoveAxis(type, position, speed);
                    }
                    break;

                case eCommand.moverotarytable:
                    {
                        MachineAxesEnum type = (MachineAxesEnum)((object[])msg.Parameters)[0];
                        double position = (double)((object[])msg.Parameters)[1];
                        double speed = (double)((object[])msg.Parameters)[2];
                        NCGUtility.InfoManager.AddBasicInformation("{0} - Rotating to {1}, Speed is {2}", msg.getMessageID(), position, speed);
                        ret = ctrlrHandle.MoveRotaryTable(type, position, speed);
                    }
                    break;
                case eCommand.searchMoveRotaryTable:
                    {
                        MachineAxesEnum type = (MachineAxesEnum)((object[])msg.Parameters)[0];
                        double position = (double)((object[])msg.Parameters)[1];
                        double speed = (double)((object[])msg.Parameters)[2];
                        ret = ctrlrHandle.SearchMoveRotaryTable(type, position, speed);
                    }
                    break;
                case eCommand.measureRotary:
                    {
                        // Slots: [0] axis, [1] angle and [2] speed as doubles, [3] a boxed bool
                        // passed as measureAway.
                        MachineAxesEnum type = (MachineAxesEnum)((object[])msg.Parameters)[0];
                        double Angle = (double)((object[])msg.Parameters)[1];
                        double Speed = (double)((object[])msg.Parameters)[2];
                        bool measureAway = (bool)((object[])msg.Parameters)[3];
                        ret = (ctrlrHandle as IPhysicalMachine).MeasureRotary(type, Angle, Speed, measureAway);
                    }
                    break;
                case eCommand.movewrist:
                    {
                        // Slots: [0] main axis, [1] its position, [2] auxiliary axis, [3] its
                        // position, [4] speed.
                        MachineAxesEnum type_Main = (MachineAxesEnum)((object[])msg.Parameters)[0];
                        double Pos_Main = (double)((object[])msg.Parameters)[1];

                        MachineAxesEnum type_Aux = (MachineAxesEnum)((object[])msg.Parameters)[2];
                        double Pos_Aux = (double)((object[])msg.Parameters)[3];
                        double speed = (double)((object[])msg.Parameters)[4];
                        ret = (ctrlrHandle as IPhysicalMachine).MoveWrist(type_Main,Pos_Main,type_Aux,Pos_Aux,speed);
                    }
                    break;
                #endregion

                #region Measure

                case eCommand.measure:
                    {
                        // Slots: [0] target MachineAxes, [1] speed. The hit position is read
                        // later, when ProcessReceiveCommand sees the command complete.
                        MachineAxes axes = (MachineAxes)((object[])msg.Parameters)[0];
                        double speed = (double)((object[])msg.Parameters)[1];
                        NCGUtility.InfoManager.AddBasicInformation("{0} - Probing {1}", msg.getMessageID(), axes.XYZDisplayString);
                        ret = ctrlrHandle.Measure(axes, speed);
                    }
                    break;

                case eCommand.searchMeasure:
                    {
                        // Slots: [0] prehit point, [1] target point, [2] speed. As with measure,
                        // the hit position is read back on completion.
                        MachineAxes prehitPoint = (MachineAxes)((object[])msg.Parameters)[0];
                        MachineAxes Targetpoint = (MachineAxes)((object[])msg.Parameters)[1];
                        double speed = (double)((object[])msg.Parameters)[2];

                        NCGUtility.InfoManager.AddBasicInformation("Search Prehit to {0}, Speed is {1}", prehitPoint.XYZDisplayString,speed);
                        NCGUtility.InfoManager.AddBasicInformation("Search Target {0} ", Targetpoint.XYZDisplayString);
                        ret = (ctrlrHandle as IPhysicalMachine).SearchMeasure(prehitPoint, Targetpoint, speed);
                    }
                    break;

                case eCommand.prehitmeasure:
                    {
                        // Same three-slot layout as searchMeasure, logged as a move followed by a
                        // probe.
                        MachineAxes prehitPoint = (MachineAxes)((object[])msg.Parameters)[0];
                        MachineAxes measurePoint = (MachineAxes)((object[])msg.Parameters)[1];
                        double speed = (double)((object[])msg.Parameters)[2];

                        NCGUtility.InfoManager.AddBasicInformation("{0} - Moving to {1}, Speed is {2}", msg.getMessageID(), prehitPoint.XYZDisplayString, speed);
                        NCGUtility.InfoManager.AddBasicInformation("{0} - Probing {1}", msg.getMessageID(), measurePoint.XYZDisplayString);
                        ret = (ctrlrHandle as IPhysicalMachine).PrehitMeasure(prehitPoint, measurePoint, speed);
                    }

                    break;

                case eCommand.circularprehitmeasure:
                    {
                        // Slots: [0] start point, [1] arc centre, [2] end point, [3] radius, [4]
                        // speed. ProcessReceiveCommand's hit-position read does not include this
                        // type.
                        MachineAxes FromPoint = (MachineAxes)((object[])msg.Parameters)[0];
                        MachineAxes ArcCentre = (MachineAxes)((object[])msg.Parameters)[1];
                        MachineAxes ToPoint = (MachineAxes)((object[])msg.Parameters)[2];
                        double Rad = (double)((object[])msg.Parameters)[3];
                        double speed = (double)((object[])msg.Parameters)[4];
                        ret = (ctrlrHandle as IPhysicalMachine).CircularPrehitMeasure(FromPoint, ArcCentre, ToPoint, Rad, speed);
                    }

                    break;

                #endregion

                #region Work Offset

                case eCommand.activeworkoffset:
                    {
                        // Slot 0 is converted with ToString, so any object naming the work offset
                        // is accepted; a null slot throws.
                        string value = ((object[])msg.Parameters)[0].ToString();
                        NCGUtility.InfoManager.AddBasicInformation("Setting Active Work Offset {0}", value);
                        ret = ctrlrHandle.SetActiveWorkOffset(value);
                    }
                    break;

                case eCommand.updateworkoffset:
                    {
                        String value = ((object[])msg.Parameters)[0].ToString();
                        // Slots: [0] offset name via ToString, [1] MachineAxes. The log line reads
                        // axes.AxesString before the call, so a slot 1 that is not a MachineAxes
                        // throws there.
                        MachineAxes axes = ((object[])msg.Parameters)[1] as MachineAxes;
                        NCGUtility.InfoManager.AddBasicInformation("Updating Work Offset {0}, Axes Is {1}", value, axes.AxesString);
                        ret = ctrlrHandle.UpdateWorkOffset(value, axes);

                    }
                    break;

                case eCommand.setworkoffset:
                    {
                        // Same slots as updateworkoffset, but sent through
                        // IMachineWorkOffset.SetWorkOffset and without a log line.
                        string value = ((object[])msg.Parameters)[0].ToString();
                        MachineAxes axes = ((object[])msg.Parameters)[1] as MachineAxes;
                        ret = ((IMachineWorkOffset)ctrlrHandle).SetWorkOffset(value, axes);
                    }
                    break;

                case eCommand.getworkoffsetShift:
                    {
                        // Slot 0 carries a MachineAxes that receives the work offset zero and is
                        // stored back.
                        MachineAxes axes = ((object[])msg.Parameters)[0] as MachineAxes;
                        ret = ((IMachineWorkOffset)ctrlrHandle).GetWorkOffsetZero(ref axes);
                        ((object[])msg.Parameters)[0] = axes;                        
                    }
                    break;

                case eCommand.getcurrentworkoffset:
                    {
                        // Slot 0 is both input and output: its text is passed by ref and replaced
                        // with the active offset name the handle returns.
                        string value = ((object[])msg.Parameters)[0].ToString();
                        ret = ctrlrHandle.GetActiveWorkOffset(ref value);
                        ((object[])msg.Parameters)[0] = value; 
                    }
                    break;

                case eCommand.getworkoffset:
                    {
                        // Slot 0 names the offset to read, and slot 1 receives its axes.
                        string workOffsetCoordinate = ((object[])msg.Parameters)[0].ToString();
                        MachineAxes axes = ((object[])msg.Parameters)[1] as MachineAxes;
                        ret = ((IMachineWorkOffset)ctrlrHandle).GetWorkOffset(workOffsetCoordinate, ref axes);
                        ((object[])msg.Parameters)[1] = axes; 
                    }
                    break;

                case eCommand.writeWorkOffsetToMonitor:
                    break;
                #endregion

                #region Unit
                case eCommand.getUnit:
                    {
                        // A fresh MeasurementUnit is read, and only its unit field is stored in
                        // slot 0, only on success. A failed read leaves the caller's value in
                        // place.
                        MeasurementUnit unit = new MeasurementUnit();
                        ret = ctrlrHandle.GetUnit(ref unit);

                        if (ret)
                            ((object[])msg.Parameters)[0] = unit.unit;
                    }
                    break;
                case eCommand.setUnit:
                    break;
                #endregion

                #region Tool Offset
                case eCommand.getCurrentTool:
                    {
                        // toolId starts at -1 and is written to slot 0 whatever the result, so a
                        // failed read shows -1 unless the handle changed it.
                        int toolId = -1;
                        ret = ctrlrHandle.GetCurrentTool(ref toolId);
                        ((object[])msg.Parameters)[0] = toolId;
                    }
                    break;

                case eCommand.getToolOffset:
                    {
                        // Slots: [0] eToolTableType, [1] ToolOffsetData, passed by ref and stored
                        // back.
                        eToolTableType toolTableType = (eToolTableType)((object[])msg.Parameters)[0];
                        Utilities.SupportInterface.ToolOffsetData data = (Utilities.SupportInterface.ToolOffsetData)((object[])msg.Parameters)[1];
                        ret = ctrlrHandle.GetToolOffset(toolTableType, ref data);
                        ((object[])msg.Parameters)[1] = data;
                        Bugout.WriteFile(DebugLevels.Information, "<BaseComm.cs> execute gettooloffset tabletype:{0},tofsdata:{1},ctl:{2}", toolTableType,data.toolOffsetNumber.ToString(),ctrlrHandle.ToString());
                    }
                    break;

                case eCommand.getToolOffsetNumber:
                {
                    // Starts at 0 and is written to slot 0 whatever the result.
                    int offsetNumber = 0;
                    ret = ctrlrHandle.GetToolOffsetNumber(ref offsetNumber);
                    ((object[])msg.Parameters)[0] = offsetNumber;
                }
                break;
                
                case eCommand.updateToolOffset:
                    {
                        // Slots: [0] table type, [1] ToolOffsetType, [2] ToolOffsetData holding
                        // the offset number and value to write.
                        eToolTableType toolTableType = (eToolTableType)((object[])msg.Parameters)[0];
                        ToolOffsetType type = (ToolOffsetType)((object[])msg.Parameters)[1];
                        Utilities.SupportInterface.ToolOffsetData data = (Utilities.SupportInterface.ToolOffsetData)((object[])msg.Parameters)[2];
                        NCGUtility.InfoManager.AddBasicInformation("UpdateToolOffset {0}, type is {1},value is {2}", data.toolOffsetNumber, type.ToString(), data.Value);
                        ret = ctrlrHandle.SetToolOffset(toolTableType, type, data);
                    }
                    break;

                #endregion

                #region Read Macro
                case eCommand.readVariable:
                    {                        
                        // Slot 0 is the variable name as a string. Slot 1 receives the value text,
                        // which is null if the handle leaves it unset.
                        string parameter = (string)((object[])msg.Parameters)[0];
                        string val =null;
                        ret = ctrlrHandle.ReadMacroVariable(parameter, out val);

                        ((object[])msg.Parameters)[1] = val;                        
                    }
                    break;
                case eCommand.readVariableBlock:
                    {
                        // Slots 0 and 1 must be boxed shorts, and slot 2 receives an ArrayList of
                        // boxed doubles.
                        short startVar = (short)((object[])msg.Parameters)[0];
                        short endVar = (short)((object[])msg.Parameters)[1];

                        // The array size is the absolute difference plus one, whichever way round
                        // the bounds are. Start 500 and end 509 give 10 entries, and 509 to 500
                        // also give 10. The shorts are widened to int before subtracting, so the
                        // difference cannot overflow.
                        double[] val = new double[Math.Abs(endVar - startVar) + 1];
                        ret = ctrlrHandle.ReadMacroVariableBlock(startVar,endVar, ref val);

                        // The values are copied into an ArrayList so the result can sit in an
                        // object slot as a list of boxed doubles.
                        ArrayList valList = new ArrayList();

                        for (int i = 0; i < val.Length; i++)
                            valList.Add(val[i]);

                        ((object[])msg.Parameters)[2] = valList;  
                    }
                    break;

                #endregion

                #region Write Macro
                case eCommand.writeVariableBlock:
                    {
                        // Slot 0 is an ArrayList handed over as it is.
                        ArrayList parameter = (ArrayList)((object[])msg.Parameters)[0];
                        ret = ctrlrHandle.WriteMacroVariableBlock(parameter);
                    }
                    break;

                case eCommand.writeVariable:
                    {
                        // Unboxing needs the exact type: slot 0 must hold a boxed short and slot 1
                        // a boxed double. A boxed int index such as 500 throws
                        // InvalidCastException. writeControlVariable follows the same rule.
                        short index = (short)((object[])msg.Parameters)[0];
                        double dataValue = (double)((object[])msg.Parameters)[1];
                        NCGUtility.InfoManager.AddBasicInformation("Write Variable {0}, value is {1}", index, dataValue);
                        ret = ctrlrHandle.WriteMacroVariable(index, dataValue);
                    }
                    break;

                #endregion

                #region CNC
                case eCommand.checkExecuteProgramForSlaveMode:
                    {
                        // Slot 0 receives the error text, which stays empty when the handle gives
                        // none.
                        string errorMsg = ""; 
                        ret = ctrlrHandle.CheckExecuteProgramForSlaveMode(ref errorMsg);
                        ((object[])msg.Parameters)[0] = errorMsg;
                    }
                    break;

                case eCommand.changeSlaveStateVariableValue:
                    {
                        // Slot 0 is the new SlaveState.
                        SlaveState newState = (SlaveState)((object[])msg.Parameters)[0];
                        ret = ctrlrHandle.ChangeSlaveStateVariableValue(newState);
                    }
                    break;

                case eCommand.setg68:
                    {
                        // Slots: [0] boxed int mode, then [1] abscissa, [2] ordinate and [3] angle
                        // as doubles.
                        int mode = (int)((object[])msg.Parameters)[0];
                        double abscissa = (double)((object[])msg.Parameters)[1];
                        double ordinate = (double)((object[])msg.Parameters)[2];
                        double angle = (double)((object[])msg.Parameters)[3];

                        ret = ctrlrHandle.SetG68(mode, abscissa, ordinate, angle);
                    }
                    break;

                #endregion

                #region Probe Ext Controller

                case eCommand.enableprobe:
                    NCGUtility.InfoManager.AddBasicInformation("Enabling Probe");
                    ret = (ctrlrHandle as IPhysicalMachine).EnableProbe();
                    break;

                case eCommand.disableprobe:
                    NCGUtility.InfoManager.AddBasicInformation("Disabling Probe");
                    ret = (ctrlrHandle as IPhysicalMachine).DisableProbe();
                    break;

                case eCommand.loadprobe:
                    {
                        // Slot 0 must be a boxed UInt16; a boxed int throws.
                        UInt16 pocketNumber = (UInt16)((object[])msg.Parameters)[0];
                        NCGUtility.InfoManager.AddBasicInformation("Loading Probe, Tool Number Is {0}", pocketNumber);
                        ret = ctrlrHandle.LoadProbe(pocketNumber);
                    }
                    break;

                case eCommand.rotprobe:
                    {
                        // Slot 0 is the angle as a boxed double.
                        double angle = (double)((object[])msg.Parameters)[0];
                        ret = ctrlrHandle.ProbeRotation(angle);
                    }
                    break;

                case eCommand.manualmeasure:
                    ret = ctrlrHandle.ManualMeasure();
                    // Emptying the receive list drops every command still waiting for completion,
                    // with no responses. When the send succeeded, ProcessRequestCommand then adds
                    // this manualmeasure to the empty list, so it is the only entry
                    // CheckManualCommand sees.
                    m_receiveList.RemoveAll();
                    break;

                #endregion


                #region Sentry
                case eCommand.ReadAxisOffset:
                    {
                        double result = 0;
                        // Slot 0 receives the axis offset as a double.
                        ret = (ctrlrHandle as IPhysicalMachine).GetAxisOffset(out result);
                        ((object[])msg.Parameters)[0] = result;
                    }
                    break;
                #endregion                             

                #region Monitor control
                case eCommand.PCDVariableStatus:
                    {
                        ArrayList monitor_variable = ((object[])msg.Parameters)[0] as ArrayList;
                        // The handle must implement IPCDMonitor. Slot 0 is an ArrayList passed by
                        // ref and stored back.
                        ret = (ctrlrHandle as IPCDMonitor).GetMonitorVariableStatus(ref monitor_variable);
                        ((object[])msg.Parameters)[0] = monitor_variable;                        

                    }
                    break;
                case eCommand.uploadMacroProgram:
                    {
                        // Slots: [0] name, [1] content, [2] overwrite flag, [3] path, [4] receives
                        // the error message. The call itself takes the path before the overwrite
                        // flag.
                        string name = (string)((object[])msg.Parameters)[0];
                        string programContent = (string)((object[])msg.Parameters)[1];
                        bool overwrite = (bool)((object[])msg.Parameters)[2];
                        string programPath = (string)((object[])msg.Parameters)[3];

                        R ret_type = (ctrlrHandle as IPCDMonitor).UploadMacroProgram(name,
                            programContent, programPath, overwrite);
                        ((object[])msg.Parameters)[4] = ret_type.ErrorMessage;
                        // IsSuccess from the returned R becomes the return value.
                        ret = ret_type.IsSuccess;
                        msg.Result = ret_type.IsSuccess ? ErrorCode.ok : (ErrorCode)ErrorCode.Failed_to_uploade_macro_program;
                    }
                    break;

                case eCommand.writeControlVariable:
                    {
                        short index = (short)((object[])msg.Parameters)[0];
                        double value = (double)((object[])msg.Parameters)[1];
                        NCGUtility.InfoManager.AddBasicInformation("[BaseComm]-execute Write Monitor control Variable {0}, value is {1}",
                            index, value);
                        ret = ctrlrHandle.WriteMonitorControlVariable(index, value);
                    }
                    break;
                #endregion

                case eCommand.disconnectMonitor:
                    NCGUtility.InfoManager.AddBasicInformation("Disconnect Monitor connection");
                    // disconnectMonitor is in neither base map, so when sent from the request
                    // queue it is removed right after execute succeeds.
                    ret = ctrlrHandle.DisconnectMonitor();
                    break;
               
            }
            // A successfully sent command is marked pending here, and callers then set it to
            // executing or completed. On failure the status becomes error with
            // Failed_to_execute_command.
            msg.Status = eExecuteStatus.pending;
            if (!ret)
            {
                msg.Status = eExecuteStatus.error;
                msg.Result = ErrorCode.Failed_to_execute_command;
            }
            else
            {
                msg.Result = ErrorCode.ok;
            }
            return ret;
        }
        #endregion

        #region Private

        /// <summary>
        /// Connect with machine
        /// </summary>
        /// <returns></returns>
        protected bool ConnectMachine()
        {
            // Counts failed attempts; it feeds both the message text and the give-up limit.
            int count = 0;
            // Starts true, so if the loop never runs because the thread is stopping or the
            // application is ending, the method returns true without connecting.
            bool controllerTypeAndDriverTypeAreMatch = true;

            Bugout.WriteFile(DebugLevels.Error, "BaseComm connect machine");

            NCGUtility.InfoManager.AddInformation(StringRes.MSG_ATTEMPT_CONNECT_MACHINE_CTLTYPE_ADDR,
                m_machinedef.CtrlrType.ToString(), m_machinedef.CnnString);

            // Each pass tries once. The loop also ends as soon as b_threadRequest is cleared or
            // the application stops.
            while (count >= 0 && b_threadRequest && NCGUtility.ApplicationRunning)
            {
                if (m_control.Connect(m_machinedef.CnnString, m_machinedef.VenderCode, m_machinedef.NCGagePwd))
                {
                    b_isthreadconnected = true;
                    controllerTypeAndDriverTypeAreMatch = true;
                    ReportMessage(ErrorLevel.Info, FailureReason.None, StringRes.MSG_CONNECTED);
                    // The pollers start right after a connect, before the machine settings are
                    // read. On a reconnect, any poller still running is kept.
                    RaiseTimer(true);
                    Bugout.WriteFile(DebugLevels.Error, "BaseComm Get Machine Settings");
                    MachineSysInfo  info = new MachineSysInfo();
                    if (m_control.GetMachineSettings(ref info))
                    {
                        InvokeMachineSysInfoCallback(info);
                    }
                    else
                    { 
                        ReportMessage(ErrorLevel.Error, FailureReason.GetLastHitPositionFailed, StringRes.ERROR_FAILE__ACQUIRE_MACHINE_CONFIG_INFORMATION);
                    }
                    NCGUtility.InfoManager.AddInformation(StringRes.MSG_CONNECTED_TO_MACHINE_TYPE, m_machinedef.CtrlrType.ToString());

                    // For Okuma the loop ends here, so ZeroUsedVariables is not run.
                    if (NCGUtility.OEM == eOEMType.eOkuma)
                        break;

                    // For other OEMs, the used variable ranges are passed to InitializeData after
                    // each connect.
                    ZeroUsedVariables();

                    break;
                }
                else
                {
                    // One second passes between attempts.
                    Thread.Sleep(1000);
                    count++;
                    // count reaches 11 on the eleventh failure, so there are 11 attempts over
                    // about 11 s. Failures 1 to 10 each report an Error with their number, and the
                    // eleventh reports Fatal and gives up.
                    if (count > 10)
                    {
                        NCGUtility.InfoManager.AddInformation(StringRes.MSG_FAILED_TO_CONNECT);
                        ReportMessage(ErrorLevel.Fatal, FailureReason.CtrlrConnectionFailed, string.Format(StringRes.MSG_STOP_CHECK_RESTART, NCGUtility.OEMBehavior.ProductName()));                        
                        break;
                    }
                    else
                        ReportMessage(ErrorLevel.Error, FailureReason.CtrlrConnectionFailed, StringRes.ERROR_FAILE_CONNECTED + count.ToString());

                    // The return value is false while the attempts fail; a later retry that
                    // connects sets it back to true.
                    controllerTypeAndDriverTypeAreMatch = false;
                }
            }
            // True after a connect and false after giving up. While still disconnected,
            // ProcessingCommand calls this again on its next cycle, starting a new round of
            // attempts.
            return controllerTypeAndDriverTypeAreMatch;            
        }

        protected bool DisconnectMachine()
        {
            bool ret = false;
            if (m_control != null)
                ret = m_control.Disconnect();
            else
            {
                throw new Exception("Failed to disconnect with machine, handle is not available.");
              
            }
            return ret;
        }
        #endregion

        /// <summary>
        /// Thread method for command processing.
        /// </summary>
        private void ProcessingCommand()
        {
            try
            {
                // Paired with DecrementalThread in the finally block, which runs however the
                // thread ends.
                NCGUtility.IncremetalThread();
                Bugout.LogThread("[BaseComm]ProcessingCommand");
                bool isProcessingOk = false;
                int errorCount = 0;

                // The loop also ends if the handle is null, and each pass ends with a 200 ms
                // sleep.
                while (b_threadRequest && m_control != null && NCGUtility.ApplicationRunning)
                {
                    if (NCGUtility.OEM == eOEMType.eVNL)
                    {
                        // GetMachineSpindle is called only when a spindle is active. A mismatch is
                        // reported once, because errorCount blocks the repeat on later cycles. It
                        // is reset once the spindles match again or no spindle is active.
                        if ((ActiveSpindle != eSpindleType.None) && (ActiveSpindle != GetMachineSpindle()))
                        {
                            if (errorCount == 0)
                            {
                                Bugout.WriteFile(DebugLevels.Information, "<ProcessingCommand> {0}", string.Format(GlobalResource.StringRes.WARN_ACTIVE_SPINDLE_NOT_MATCH_MACHINE, NCGUtility.OEMBehavior.ProductName()));
                                ReportMessage(ErrorLevel.Error, FailureReason.VNLSpindleNotMatch,
                                             string.Format(StringRes.WARN_ACTIVE_SPINDLE_NOT_MATCH_MACHINE, NCGUtility.OEMBehavior.ProductName()));
                                errorCount++;
                            }
                        }
                        else
                        {
                            errorCount = 0;
                        }
                    }

                    // The connection state is re-read from the controller each cycle and published
                    // for GetCnnStatus.
                    b_isthreadconnected = m_control.GetConnected();

                    if (b_isthreadconnected)
                    {
                        // Read once per cycle and passed down, so both queue steps see the same
                        // monitor state.
                        bool isMonitorRunning = m_control.IsMonitorRunning();

                        // A controller-side command error is read only while the monitor runs.
                        // Otherwise processing continues as if no error occurred.
                        if (isMonitorRunning)
                            isProcessingOk = CheckCommandErrorStatus();
                        else
                            isProcessingOk = true;

                        // can't retrieve commad's export status unless the monitor program is running
                        if (isProcessingOk && m_receiveList != null && m_receiveList.GetCount() > 0)
                        {
                            // Runs only when no abort was flagged this cycle; after an abort, both
                            // queues are already empty.
                            isProcessingOk = ProcessReceiveCommand(isMonitorRunning);
                            if (!isProcessingOk)
                                System.Console.WriteLine("[BaseComm.cs]Error in ProcessReceiveCommand");
                        }

                        // Checked whatever the receive step returned, so a request can be sent in
                        // the same cycle that a receive command finished. Its result replaces
                        // isProcessingOk.
                        if (m_cmdList != null && m_cmdList.GetCount() > 0)
                        {
                            isProcessingOk = ProcessRequestCommand(isMonitorRunning);
                            if (!isProcessingOk)
                                System.Console.WriteLine("[BaseComm.cs]Error in ProcessRequestCommand");
                        }
                    }
                    else
                    {
                        Bugout.WriteFile(DebugLevels.Error, "BaseComm try to connect machine");
                        // While disconnected, each cycle enters ConnectMachine, which tries up to
                        // 11 times before returning.
                        isProcessingOk = ConnectMachine();
                        // IsInitialized turns true on the first successful connect, and nothing
                        // here sets it back to false.
                        if (isProcessingOk && !this.IsInitialized)
                            this.IsInitialized = true;
                    }

                    Thread.Sleep(200);
                }

                // Reached only when the loop ends normally; an exception skips it.
                ReleaseCtrlrLibHandle();
                Bugout.WriteFile(DebugLevels.Information, "##### BaseComm.ProcessingCommand Thread is Ending " + Thread.CurrentThread.ManagedThreadId.ToString() + " " + Thread.CurrentThread.Name);
            }
            catch (Exception ex)
            {
                // The exception is logged, the finally block runs, and the loop is not re-entered.
                Bugout.CreateException(ex);
            }
            finally
            {
                NCGUtility.DecrementalThread();
            }

        }

        /// <summary>
        /// Reads the controller's command status, where a negative value marks the current command
        /// as aborted. It then fails the head of the receive queue, empties both queues, and writes
        /// 0 back so the same abort is not handled again next cycle. Returns true when the read
        /// fails or the value is zero or positive.
        /// </summary>
        private bool CheckCommandErrorStatus()
        {
            bool ret = true;
            long lastop = 0;
            ErrorCode error = ErrorCode.ok;

            if (m_control.GetCmdStatus(ref lastop))
            {
                if (lastop < 0)
                {
                    // Negative codes outside the three listed cases still abort and flush the
                    // queues, but the message goes out with ErrorCode.ok and no report is
                    // made.
                    switch (lastop)
                    {
                        case (long)eManualProbingError.PointNotFound:
                            ReportMessage(ErrorLevel.Warning, FailureReason.PointNotFoundError,
                                           StringRes.ERROR_POINT_NOT_FOUND);
                            error = ErrorCode.point_not_found;
                            break;

                        case (long)eManualProbingError.Pathobstruction:
                            ReportMessage(ErrorLevel.Warning, FailureReason.PathObstructedError,
                                           StringRes.ERROR_PATH_OBSTRUCTION);
                            error = ErrorCode.path_obstructed;
                            break;

                        case (long)eManualProbingError.DeviationRangeProbingError:
                            ReportMessage(ErrorLevel.Warning, FailureReason.OutofMultiTouchDeviationRange,
                                           StringRes.ERROR_OUT_MULTI_TOUCH_DEVIATION_RANGE);
                            error = ErrorCode.out_multitouch_deviationRange;
                            break;
                    }

                    // Only the head gets an error response; the rest of both queues is dropped
                    // without responses. Example: a status equal to PointNotFound produces a
                    // warning report and a head response carrying point_not_found.
                    CmdMsg error_msg = m_receiveList.GetHead();
                    if (error_msg != null)
                    {
                        error_msg.Status = eExecuteStatus.error;
                        error_msg.Result = error;
                        SendResponse(error_msg);
                    }

                    CleanCmdQueues();
                    m_control.PutCmdStatus(0);
                    ret = false;
                }
            }
            return ret;
        }


        #region Thread work
        /// <summary>
        /// Handles only the head of m_receiveList per call. A manualmeasure is checked by
        /// CheckManualCommand. Any other executing command completes when the monitor reports
        /// execution completed: probing types first read their hit position, then the last-op is
        /// reset and the message is removed, answered and announced. Returns false only when a
        /// completion step fails.
        /// </summary>
        private bool ProcessReceiveCommand(bool isMonitorRunning)
        {
            long lastMonitorOperation = 0;
            bool ret = true;

            CmdMsg msg = m_receiveList.GetHead();
            if (msg != null)
            {
                if (msg.Status == eExecuteStatus.executing)
                {
                    // A manualmeasure is finished when the probe triggers, not when the monitor
                    // reports completion.
                    if (msg.Type == eCommand.manualmeasure)
                        ret = this.CheckManualCommand(msg);
                    else
                    {
                        // The probing-done value is read and, when true, written back true through
                        // SetProbingDone.
                        if (isMonitorRunning && m_control.GetProbingDone())
                        {
                            m_control.SetProbingDone(true);
                        }

                        // Until the monitor reports completion nothing happens, and the head stays
                        // in place to be checked again next cycle.
                        if (isMonitorRunning && m_control.IsExecutionCompleted(ref lastMonitorOperation))
                        {
                            // The enum's numeric value is compared with the last-op code. A
                            // mismatch is only logged; the head is still treated as completed.
                            long m = (int)msg.Type;
                            if (lastMonitorOperation != m)
                            {
                                string mismatchmsg = "Mismatch ops msgOp = " + msg.Type.ToString() + " tag = " +
                                      msg.Tag.ToString() + " lastOp = " + lastMonitorOperation.ToString();
                                System.Console.WriteLine(mismatchmsg);
                                Bugout.WriteFile(DebugLevels.Error, mismatchmsg);
                            }
                            // Only the probing commands carry a hit position back. A failed read
                            // aborts the message here and leaves it in the receive queue, and the
                            // last-op is cleared before the flow returns.
                            if (msg.Type == eCommand.measure || msg.Type == eCommand.searchMeasure ||
                                msg.Type == eCommand.prehitmeasure || msg.Type == eCommand.measureRotary)
                            {
                                MachineAxes MeasureLocation = new MachineAxes();

                                if (m_control.GetLastHitPosition(ref MeasureLocation))
                                {
                                    // The hit point is copied into msg.RetAxes so the response
                                    // carries it.
                                    MeasureLocation.CopyTo(ref msg.RetAxes);
                                    NCGUtility.InfoManager.AddBasicInformation("Received Position {0}", MeasureLocation.AxesString);
                                }
                                else
                                {
                                    NCGUtility.InfoManager.AddBasicInformation("{0} - Probing Error.", msg.getMessageID());
                                    msg.Status = eExecuteStatus.error;
                                    msg.Result = ErrorCode.Failed_to_get_last_hit_position;
                                    SendResponse(msg);
                                    ReportMessage(ErrorLevel.Warning, FailureReason.GetLastHitPositionFailed, StringRes.ERROR_FAILE_GET_LAST_HIT_POSITION);
                                    if (lastMonitorOperation != 0)
                                        m_control.PutLastOp(0);
                                    ret = false;
                                    return ret;
                                }
                            }

                            // The last-op is reset to 0 once consumed, and only when it was
                            // non-zero.
                            if (lastMonitorOperation != 0)
                                m_control.PutLastOp(0);

                            msg.Status = eExecuteStatus.completed;
                            msg.Result = ErrorCode.ok;
                            // The message is removed before the response and event, so handlers
                            // see the queue without it.
                            m_receiveList.Remove(msg);
                            System.Console.WriteLine(string.Format("BaseComm.cs - remove Command from receive list ({0}, {1}, {2})", msg.Type, msg.Status, msg.Result));
                            SendResponse(msg);
                            NCGUtility.InfoManager.AddBasicInformation("{0} - done.", msg.getMessageID());
                            InvokeObjectExecutionChangeEvent(msg);
                            Bugout.WriteFile(DebugLevels.Error, string.Format("BaseComm ProcessReceiveCommand: {0}, {1}, {2} ", msg.Status, msg.Result, msg.Type));
                        }
                    }
                }
                else
                {
                    // A head that is not executing is dropped with no response or event.
                    // ProcessRequestCommand marks entries executing before adding them here.
                    m_receiveList.Remove(msg);
                    System.Console.WriteLine(string.Format("BaseComm.cs - remove unpending Command from receive list ({0}, {1}, {2}), m_receiveList={3}", msg.getMessageID(), msg.Type, msg.Status, this.m_receiveList.GetCount()));
                }
            }
            return ret;
        }

        /// <summary>
        /// Returns true while the probe has not triggered, leaving the message at the head for the
        /// next cycle. On trigger it resets the last-op and reads the hit position and probing
        /// vector. It answers with both, or with Failed_to_get_last_manual_point if either read
        /// fails, and removes the message in both cases.
        /// </summary>
        internal bool CheckManualCommand(CmdMsg msg)
        {
            bool isCommandResponseSucess = true;
            if (m_control.CheckProbeTriggered())
            {
                //Check if it's manual command. Set found manual point to last operation.
                m_control.PutLastOp(0);
                msg.Status = eExecuteStatus.completed;
                msg.Result = ErrorCode.ok;

                MachineAxes MeasureLoaction = new MachineAxes();
                MachineVector vector = new MachineVector();

                // && short-circuits, so the vector is read only after the position read succeeded.
                if (m_control.GetLastHitPosition(ref MeasureLoaction) &&
                    m_control.GetLastProbingVector(ref vector))
                {
                    MeasureLoaction.CopyTo(ref msg.RetAxes);
                    vector.CopyTo(ref msg.RetVector);
                    SendResponse(msg);
                }
                else
                {
                    msg.Status = eExecuteStatus.error;
                    msg.Result = ErrorCode.Failed_to_get_last_manual_point;
                    SendResponse(msg);
                    ReportMessage(ErrorLevel.Warning, FailureReason.GetLastHitPositionFailed, StringRes.ERROR_FAILE_GET_LAST_MANUAL_POINT);
                    isCommandResponseSucess = false;
                }

                m_receiveList.Remove(msg);

                // The handle is cast to ManualPointProbingMode only when it reports manual point
                // support. The explicit cast throws if the handle is not that type.
                if (this.m_control.SupportManualPoint)
                    ((ManualPointProbingMode)this.m_control).ResetManualPointStatus();
            }
            return isCommandResponseSucess;
        }
        
        /// <summary>
        /// Tries to send only the head of m_cmdList. It returns true without sending while the
        /// monitor or machine is not ready for a type that needs them, or while a moveaxis finds
        /// the receive queue busy. On a send, callback types move to m_receiveList as executing,
        /// and every sent message leaves m_cmdList. On a failed send, the message is answered as
        /// failed and the whole request queue is emptied.
        /// </summary>
        private bool ProcessRequestCommand(bool isMonitorRunning)
        {
            bool ret = true;
            if (m_cmdList != null && m_cmdList.GetCount() > 0)
            {
                CmdMsg msg = m_cmdList.GetHead();
                if (msg == null)
                    return false;
                // Logs the head only when its tag differs from the last one logged.
                if (testCurrentTag != msg.Tag)
                {
                    System.Console.WriteLine("The current motion request ----{0}-{1}, {2}, {3}", 
                        msg.Type,msg.Tag,msg.Status,msg.Result);
                    Bugout.WriteFile(DebugLevels.Information, "The current motion request ----{0}-{1}, {2}, {3}",
                        msg.Type, msg.Tag, msg.Status, msg.Result);

                    testCurrentTag = msg.Tag;
                }


                bool bMonitorRunningRequired =IsNeedMonitorRunning(msg.Type);
                // Machine readiness is read every cycle, even for a type that does not need it.
                bool bMachineReady = m_control.IsMachineReady();
                string teststring =string.Format("Process RC0 {0},{1},{2}",bMonitorRunningRequired,isMonitorRunning,bMachineReady);
                Bugout.WriteFile(DebugLevels.Error, teststring);

                // Example: a measure with the monitor stopped fails this test, so nothing is sent
                // and true is returned; it is tried again next cycle. A manualmeasure passes
                // whatever the monitor state.
                if ( !bMonitorRunningRequired
                    || (bMonitorRunningRequired & isMonitorRunning & bMachineReady))
                {
                    // A moveaxis waits at the head until no command awaits completion, and
                    // everything queued behind it waits too.
                    if (msg.Type == eCommand.moveaxis && m_receiveList != null && m_receiveList.GetCount() > 0)
                        return true;

                    if(execute(m_control, ref msg))
                    {
                        if (LookupCallbackMap(msg))
                        {
                            // ProcessReceiveCommand acts only on executing entries and drops any
                            // head with another status.
                            msg.Status = eExecuteStatus.executing;
                            m_receiveList.Add(msg);
                            System.Console.WriteLine($"BaseComm.cs - Add motion request to receive list ({msg.getMessageID()} - {msg.Tag}), m_receiveList={this.m_receiveList.GetCount()}");
                        }

                        // The removal comes after the receive-list add, so a callback message is
                        // never outside both queues.
                        m_cmdList.Remove(msg);
                        System.Console.WriteLine($"BaseComm.cs - Remove a request ({msg.getMessageID()} - {msg.Tag}), m_cmdList={this.m_cmdList.GetCount()}");

                        InvokeObjectExecutionChangeEvent(msg);
                    }
                    else
                        if (msg.Type == eCommand.suspendmonitor)
                        {
                            m_cmdList.Remove(msg);
                            System.Console.WriteLine($"BaseComm.cs - Remove a request ({msg.getMessageID()} - {msg.Tag}), m_cmdList={this.m_cmdList.GetCount()}");
                        }
                    else
                    {
                        NCGUtility.InfoManager.AddBasicInformation("{0} - failed", msg.getMessageID());
                        ret = false;
                        msg.Status = eExecuteStatus.error;
                        msg.Result = ErrorCode.Failed_to_execute_command;
                        InvokeObjectExecutionChangeEvent(msg);
                        SendResponse(msg);
                        ReportMessage(ErrorLevel.Warning, FailureReason.GetLastHitPositionFailed, 
                            string.Format(GlobalResource.StringRes.ERROR_FAILE_EXECUTE_COMMAND,msg.Type.ToString()));
                        // Only the request queue is emptied; commands already in m_receiveList
                        // keep waiting for completion.
                        m_cmdList.RemoveAll();
                        System.Console.WriteLine("[BaseComm] Remove all commands in <CmdList=0>");
                    }
                }
            }
            return ret;
        }

        /// <summary>
        ///Process immediate cmd
        /// </summary>
        /// <param name="msg"></param>
        /// <returns></returns>
        public bool ProcessImmediateCommand(ref CmdMsg msg)
        {
            bool bStatus = false;
            if (m_control != null)
            {
                bStatus = execute(m_control, ref msg);
                if (bStatus)
                    msg.Status = eExecuteStatus.completed;
                else
                    msg.Status = eExecuteStatus.error;
            }
            return bStatus;
        }

        #endregion
        #region Timer function

        /// <summary>
        /// Starts or stops the position-polling and state-listening threads together. Stopping
        /// waits up to 500 ms for each thread. Starting again, as each reconnect does, keeps a
        /// thread that is still running and starts a new one only in place of one that has ended.
        /// </summary>
        protected void RaiseTimer(bool bOn)
        {
            if (bOn) // start the probe location polling thread:
            {
                // The flags are set true before the alive checks, so a thread still running after
                // a timed-out stop simply carries on and is not duplicated.
                m_bLocationRequest = true;
                m_bRunningEventPool = true;
                if (m_LocationRequest == null || !m_LocationRequest.IsAlive)
                    NCGUtility.CreateThread(ref m_LocationRequest, Timer_LocationRequest, "BaseComm Timer_LocationRequest", CultureInfo.CurrentUICulture, CultureInfo.CurrentCulture);

                if (m_RunningEventPoolThread == null || !m_RunningEventPoolThread.IsAlive)
                    NCGUtility.CreateThread(ref m_RunningEventPoolThread, StartRunningEventPool, "BaseComm StartRunningEventPool", CultureInfo.CurrentUICulture, CultureInfo.CurrentCulture);

            }
            else // end the probe location polling thread:
            {
                if (m_LocationRequest != null && m_LocationRequest.IsAlive)
                {
                    m_bLocationRequest = false;
                    // Join returns after 500 ms at most; a thread still inside a controller call
                    // keeps running past it.
                    m_LocationRequest.Join(500);
                }

                if (m_RunningEventPoolThread != null && m_RunningEventPoolThread.IsAlive)
                {
                    m_bRunningEventPool = false;
                    m_RunningEventPoolThread.Join(500);
                }
            }

        }
        #endregion

        /// <summary>
        /// Builds a position set for the machine's available axes and the active spindle, using the
        /// enum's zero value when no spindle is active. All position caches and poll buffers come
        /// from here, so they share one axis layout.
        /// </summary>
        private KinematicsMachineAxes CreateKinematicsMachineAxes()
        {
            AxisDef[] machineAxes = m_machinedef.GetAvailableAxis().ToArray();
            return new KinematicsMachineAxes(ActiveSpindle == eSpindleType.None ? default(eSpindleType) : ActiveSpindle, machineAxes);
        }

        /// <summary>
        /// Every 500 ms while connected, reads current, machine, distance-to-go and buffered
        /// positions into fresh sets. It raises hPositionNotification only when any set differs
        /// from its cached value or an update was forced, then updates the caches. An exception
        /// ends the polling until RaiseTimer starts it again.
        /// </summary>
        public void Timer_LocationRequest()
        {
            try
            {
                NCGUtility.IncremetalThread();
                Bugout.LogThread("[BaseComm]Timer_LocationRequest");
                while (m_bLocationRequest && NCGUtility.ApplicationRunning)
                {
                    if (GetCnnStatus())
                    {
                        KinematicsLocationArgs evt = new KinematicsLocationArgs();
                        KinematicsMachineAxes currentLocation = CreateKinematicsMachineAxes();
                        KinematicsMachineAxes machineLocation = CreateKinematicsMachineAxes();
                        KinematicsMachineAxes distanceToGo = CreateKinematicsMachineAxes();
                        KinematicsMachineAxes buffer = CreateKinematicsMachineAxes();
                        // Arguments go in the order current, machine, buffer, distance to go. If
                        // the combined read fails, three separate reads fill the machine,
                        // remaining and buffer sets, and the current set stays as created.
                        if (!((IMachinePosition)m_control).GetAllPositions(currentLocation, machineLocation, buffer, distanceToGo))
                        {
                            GetProbeLocation(machineLocation);
                            GetRemainDistance(distanceToGo);
                            GetBufferDistance(buffer);
                        }
                        // Example: if only the remaining distance changed, !m_DistanceToGo.Equals
                        // is true, and one notification carries all four sets.
                        if (b_forceUpdatingCounter || !m_CurrentLocation.Equals(currentLocation) || !m_MachineLocation.Equals(machineLocation) || !m_DistanceToGo.Equals(distanceToGo) || !m_Buffer.Equals(buffer))
                        {
                            b_forceUpdatingCounter = false;
                            // Subscribers receive clones rather than the poll's working sets.
                            evt.Axes = (KinematicsMachineAxes)machineLocation.Clone();
                            evt.WKAxes = (KinematicsMachineAxes)currentLocation.Clone();
                            evt.RemainAxes = (KinematicsMachineAxes)distanceToGo.Clone();
                            evt.BufferAxes = (KinematicsMachineAxes)buffer.Clone();
                            InvokePositionNotification(evt);

                            // The caches are updated only after the notification has been raised.
                            m_CurrentLocation.SetValue(currentLocation);
                            m_MachineLocation.SetValue(machineLocation);
                            m_DistanceToGo.SetValue(distanceToGo);
                            m_Buffer.SetValue(buffer);
                        }
                    }

                    Thread.Sleep(500);
                }
            }
            catch (Exception ex)
            {
                Bugout.WriteException(ex);
            }
            finally
            {
                NCGUtility.DecrementalThread();
            }
        }
        #region properties

        /// <summary>
        /// False when no handle exists; otherwise the handle's own answer.
        /// </summary>
        public bool SupportManualPoint
        {
            get
            {
                bool bSupported = false;
                if (m_control != null)
                {
                    bSupported = m_control.SupportManualPoint;
                }
                return bSupported;
            }
        }

        public virtual bool GetMachineSerialNumber(out string serialnumber)
        {
            return m_control.GetMachineSerialNumber(out serialnumber);            
        }
        #endregion

        /// <summary>
        /// Replaces all four caches with new sets built for the current spindle and axis list.
        /// </summary>
        private void InitPosition()
        {
            m_CurrentLocation = CreateKinematicsMachineAxes();
            m_MachineLocation = CreateKinematicsMachineAxes();
            m_Buffer = CreateKinematicsMachineAxes();
            m_DistanceToGo = CreateKinematicsMachineAxes();
        }

        /// <summary>
        /// ActiveSpindle must change before InitPosition, which builds the caches from it; the
        /// handle is told last.
        /// </summary>
        public void SetActiveSpindleType(eSpindleType spindle)
        {
            ActiveSpindle = spindle;
            InitPosition();
            m_control.SetActiveSpindle(spindle);
        }

        public void WriteActiveSpindleToMonitor(eSpindleType spindle)
        {
            m_control.WriteActiveSpindleToMonitor(spindle);
        }

        public void WriteSentryToMonitor()
        {
            m_control.WriteSentryToMonitor();
        }

        /// <summary>
        /// The VNL check in ProcessingCommand calls this each cycle. The handle's out value is
        /// returned whatever the call itself reports.
        /// </summary>
        public eSpindleType GetMachineSpindle()
        {
            eSpindleType ret = eSpindleType.None;
            m_control.GetMachineSpindle(out ret);
            return ret;
        }

        /// <summary>
        /// This and the following stroke-end and version readers forward straight to the handle
        /// with no null check.
        /// </summary>
        public bool GetStrokeEndHorizontalLimit(out double[] limit)
        {
            return m_control.GetStrokeEndHorizontalLimit(out limit);            
        }

        public bool GetStrokeEndVerticalLimit(out double[] limit)
        {
            return m_control.GetStrokeEndVerticalLimit(out limit);
        }

        public bool GetCurrentStrokeEndPosition(out double strokeEndPosition)
        {
            return m_control.GetCurrentStrokeEndPosition(out strokeEndPosition);
        }

        public bool GetExpectedStrokeEndPosition(out double strokeEndPosition)
        {
            return m_control.GetExpectedStrokeEndPosition(out strokeEndPosition);
        }

        public bool GetApiVersion(out String version)
        {
            return m_control.GetVersion(out version);
        }

        #region eventInvocation

        /// <summary>
        /// Each invoker checks for subscribers and raises its event synchronously on the calling
        /// thread. The EventHandler events pass this as sender; the state events below pass only
        /// the args.
        /// </summary>
        protected void InvokeErrorReport(ErrorReportArgs e)
        {
            if(hErrorReport != null)
                hErrorReport(this ,e);
        }


        protected void InvokeResponseCallback(ResponseArgs e)
        {
            if (hResponseCallback != null)
                hResponseCallback(this, e);
        }

        protected void InvokePositionNotification(KinematicsLocationArgs e)
        {
            if (hPositionNotification != null)
                hPositionNotification(this, e);
        }

        protected void InvokeMachineSysInfoCallback(MachineSysInfo e)
        {
            if (hMachineSysInfoCallback != null)
                hMachineSysInfoCallback(this, e);            
        }

        /// <summary>
        /// The state invokers are called from the listener thread, so their subscribers run there.
        /// </summary>
        protected void InvokeMachineStateEvent(MachineStateArgs e)
        {
            if (hMachineStateEvent != null)
                hMachineStateEvent(e);
        }

        protected void InvokeProgramStatusEvent(ProgramStatusArgs e)
        {
            if (hProgramStatusEvent != null)
                hProgramStatusEvent(e);
        }

        protected void InvokeWorkOffsetChangeEvent(WorkoffsetChangeArgs e)
        {
            if (hWorkoffsetChangeEvent != null)
                hWorkoffsetChangeEvent(e);
        }

        protected void InvokeToolChangeEvent(ToolChangeArgs e)
        {
            if (hToolChangeEvent != null)
                hToolChangeEvent(e);
        }

        protected void InvokeObjectExecutionChangeEvent(CmdMsg e)
        {
            if (hObjectExecutionEvent != null)
                hObjectExecutionEvent(e);
        }

        #endregion

        #region state event management

        /// <summary>
        /// Keys are the args types' names from Type.ToString. Clearing first lets the method run
        /// again without Add throwing on duplicate keys.
        /// </summary>
        private void RegisiterEventArgsDictionary()
        {
            if (m_lastEventArgs.Count > 0)
                m_lastEventArgs.Clear();
            m_lastEventArgs.Add(typeof(MachineStateArgs).ToString(), new MachineStateArgs());
            m_lastEventArgs.Add(typeof(ProgramStatusArgs).ToString(), new ProgramStatusArgs());
            m_lastEventArgs.Add(typeof(WorkoffsetChangeArgs).ToString(),new WorkoffsetChangeArgs());
            m_lastEventArgs.Add(typeof(ToolChangeArgs).ToString(),new ToolChangeArgs());
        }

        /// <summary>
        /// Finds the args by comparing tp.ToString with each key, and returns null for a type that
        /// was never registered.
        /// </summary>
        private BaseMachineEventArgs LookforArgsInDictionary(Type tp)
        {
            BaseMachineEventArgs args = null;
            foreach (KeyValuePair<string,BaseMachineEventArgs> pair in m_lastEventArgs)
            {
                if (pair.Key == tp.ToString())
                {
                    args = pair.Value;
                    break;
                }
            }
            return args;
        }

        private void UpdateEventArgs(string key, BaseMachineEventArgs args)
        {
            foreach (KeyValuePair<string, BaseMachineEventArgs> pair in m_lastEventArgs)
            {
                if (pair.Key == key)
                {
                    //can't change the value of the KeyValuePair<string, BaseMachineEventArgs>, It's readonly;
                    break;
                }
            }
        }

        /// <summary>
        /// Search delegate Handle from Event Pool
        /// </summary>
        /// <param name="hndle"></param>
        /// <returns></returns>
        private EventCallback GetEvent(DelegateCallback hndle)
        {
            EventCallback EventCB = null;
            EventCallback[] copyPool = new EventCallback[m_eventPool.Count];
            m_eventPool.CopyTo(copyPool, 0);
            IEnumerator ie = copyPool.GetEnumerator();

            while (ie.MoveNext())
            {
                EventCallback ecb = ie.Current as EventCallback;
                if (ecb.eventHandler == hndle)
                {
                    EventCB = ecb;
                    break;
                }
            }

            return EventCB;
        }

        /// <summary>
        /// Calls the four listeners in a fixed order every 500 ms with their registered args
        /// objects. An exception from one skips the rest of that pass but is logged, and the loop
        /// continues. The thread ends when RaiseTimer(false) clears the flag or the application
        /// stops.
        /// </summary>
        private void StartRunningEventPool()
        {
            NCGUtility.IncremetalThread();
            Bugout.LogThread("[BaseComm]StartRunningEventPool");
            try
            {
                while (m_bRunningEventPool && NCGUtility.ApplicationRunning)
                {
                    try
                    {
                        Bugout.WriteFile(DebugLevels.Information, "[BaseComm] ListenMachineState");
                        this.ListenMachineState(LookforArgsInDictionary(typeof(MachineStateArgs)));

                        Bugout.WriteFile(DebugLevels.Information, "[BaseComm] ListenProgram");
                        this.ListenProgram(LookforArgsInDictionary(typeof(ProgramStatusArgs)));

                        Bugout.WriteFile(DebugLevels.Information, "[BaseComm] ListenWorkOffset");
                        this.ListenWorkOffset(LookforArgsInDictionary(typeof(WorkoffsetChangeArgs)));

                        Bugout.WriteFile(DebugLevels.Information, "[BaseComm] ListenTool");
                        this.ListenTool(LookforArgsInDictionary(typeof(ToolChangeArgs)));
                    }
                    catch (Exception ex)
                    {
                        Bugout.WriteException(ex);
                    }

                    Thread.Sleep(500);
                }
            }
            finally
            {
                NCGUtility.DecrementalThread();
            }
        }


        private void CreateEventPool()
        {
            m_eventPool.Clear();
            
            DelegateCallback mStateHd = new DelegateCallback(this.ListenMachineState);            
            m_eventPool.Add(new EventCallback(mStateHd, LookforArgsInDictionary(typeof(MachineStateArgs))));

            DelegateCallback cncStateHd = new DelegateCallback(this.ListenProgram);            
            m_eventPool.Add(new EventCallback(cncStateHd, LookforArgsInDictionary(typeof(ProgramStatusArgs))));

            DelegateCallback wkOffsetHd = new DelegateCallback(this.ListenWorkOffset);            
            m_eventPool.Add(new EventCallback(wkOffsetHd, LookforArgsInDictionary(typeof(WorkoffsetChangeArgs))));

            DelegateCallback toolHd = new DelegateCallback(this.ListenTool);            
            m_eventPool.Add(new EventCallback(toolHd,LookforArgsInDictionary(typeof(ToolChangeArgs))));    
        }

        private void UpdateEventState(DelegateCallback currentHandler,bool bCompleted)
        {
            foreach (EventCallback entry in m_eventPool)
            {
                if (entry.eventHandler == currentHandler)
                {
                    entry.IsCompleted = bCompleted;
                    entry.IsStarted = false;
                    break;
                }
            }
        }

        private bool IsEventPoolRunningCompleted()
        {
            foreach (EventCallback entry in m_eventPool)
            {
                if (!entry.IsCompleted)
                    return false;
            }
            return true;
        }

        /// <param name="currentEvent"></param>
        /// <returns></returns>
        private bool CallNextEvent(DelegateCallback currentEvent, out DelegateCallback nextEvent,out BaseMachineEventArgs e)
        {
            nextEvent = null;
            e = null;
            bool bNext = false;
            bool bSwitch = false;
            int i = 0;

            foreach (EventCallback entry in m_eventPool)
            {
                if (entry == null && m_eventPool.Count > 0)
                {
                    m_eventPool.RemoveAt(i);                   
                    continue;
                }

                i++;

                //if current handle is null that means it's beginning of calling 
                if (currentEvent == null)
                {
                    nextEvent = entry.eventHandler;
                    e = entry.eventArgs;
                    bNext = true;
                    break;
                }
                else
                    if (bSwitch)
                    {
                        nextEvent = entry.eventHandler;
                        e = entry.eventArgs;
                        bNext = true;
                        break;
                    }


                if (entry.eventHandler == currentEvent)
                {
                    if (i == m_eventPool.Count)//current hand is last one in event pool
                    {
                        bNext = false;
                        break;
                    }
                        

                    bSwitch = true;
                }
            }

            return bNext;
        }

        /// <param name="eventHandler"></param>
        private void CallEvent(DelegateCallback eventHandler,BaseMachineEventArgs e)
        {            
            eventHandler.BeginInvoke(e,new AsyncCallback(Completed), null);
        }

        /// <param name="result"></param>
        private void Completed(IAsyncResult result)
        {
            AsyncResult ar = (AsyncResult)result;
            DelegateCallback dc = (DelegateCallback)ar.AsyncDelegate;

            dc.EndInvoke(result);
            UpdateEventState(dc, true);
        }

        /// <summary>
        /// Check the state change.
        /// Cnc is connected but Monitor doesn't exist 
        /// </summary>
        /// <param name="e"></param>
        private void ListenMachineState(BaseMachineEventArgs e)
        {
            // While disconnected, the args get a fresh MachineState marked offline and the event
            // is raised once. The state read and event are then skipped until the connection
            // returns.
            if(!m_control.GetConnected())
            {
                if(!_hasOfflineStatusAcknowledged)
                {
                    _hasOfflineStatusAcknowledged = true;
                    MachineStateArgs args = e as MachineStateArgs ;
                    MachineState tmp = new MachineState();
                    args.state = tmp;
                    tmp.machineState = Utilities.eMachineState.offline;

                    this.InvokeMachineStateEvent(args);
                }
                return;
            }

            // Cleared on reconnect so the next disconnection is announced again.
            _hasOfflineStatusAcknowledged = false;
            
            MachineStateArgs machineargs = e as MachineStateArgs;
            Utilities.MachineObject.MachineState machineState = machineargs.state;

            // The stored state is passed by ref. If the controller flags an update, the state is
            // kept in the args and acknowledged through StatusAcknowledged. The event is raised
            // after every successful read.
            if (m_control.GetMachineState(ref machineState))
            {
                if (machineState.StateUpdated)
                {
                    machineargs.state = machineState;
                    machineState.StatusAcknowledged();
                }

                this.InvokeMachineStateEvent(machineargs);
            }
        }

        /// <summary>
        /// Process ProbeState request
        /// </summary>
        /// <param name="e"></param>
        private void ListenProgram(BaseMachineEventArgs e)
        {
            // Same read, store, acknowledge and raise pattern as ListenMachineState, applied to
            // the CNC program status and without the offline handling.
            ProgramStatusArgs state = e as ProgramStatusArgs;
            CNCProgram pProgram = state.cncProgram;
            if (m_control.GetCNCProgramStatus(ref pProgram))
            {
                if (pProgram.StateUpdated)
                {
                    state.cncProgram = pProgram;
                    pProgram.StatusAcknowledged();
                }
                InvokeProgramStatusEvent(state);
            }
        }

        /// <summary>
        /// Process WorkOffsetChange state request
        /// </summary>
        /// <param name="e"></param>
        private void ListenWorkOffset(BaseMachineEventArgs e)
        {
            // Same pattern for the work offset status.
            WorkoffsetChangeArgs state = e as WorkoffsetChangeArgs;
            CNCWorkoffset workOffsetInfo = state.MachineWorkoffset;
            if (m_control.GetWorkOffsetStatus(ref workOffsetInfo))
            {
                if (workOffsetInfo.StateUpdated)
                {
                    state.MachineWorkoffset = workOffsetInfo;
                    workOffsetInfo.StatusAcknowledged();
                }
                InvokeWorkOffsetChangeEvent(state);
            }
        }

        /// <summary>
        /// Process ToolChange state request
        /// </summary>
        /// <param name="e"></param>
        private void ListenTool(BaseMachineEventArgs e)
        {
            // Same pattern for the current tool status.
            ToolChangeArgs state = e as ToolChangeArgs;
            CNCToolInfo tool = state.ToolInfo;
            if (m_control.GetCurrentToolStatus(ref tool))
            {
                if (tool.StateUpdated)
                {
                    state.ToolInfo = tool;
                    tool.StatusAcknowledged();
                }
                this.InvokeToolChangeEvent(state);
            }
        }

        #endregion

        public virtual bool GetRotaryAxisDegreeIndex(MachineAxesEnum axisType, out int degreeIndex)
        {
            degreeIndex = this.m_control.CheckDegreeIndex(axisType);

            return false;
        }

        #region To capture position and variable
        /// <summary>
        /// Passes three ranges to InitializeData: VariablesBase to VariablesBase + 23, then
        /// SettingsBase to SettingsBase + 10, and SettingsBase + 12 to SettingsBase + 26. Example:
        /// with VariablesBase 100 and SettingsBase 200, the calls are (100, 123), (200, 210) and
        /// (212, 226), so 211 is not passed. The settings ranges are sent only when the first call
        /// succeeds.
        /// </summary>
        public bool ZeroUsedVariables()
        {
            bool bRet = m_control.InitializeData(m_machinedef.VariablesBase, 23 + m_machinedef.VariablesBase);
            if (bRet)
            {
                bRet = m_control.InitializeData(m_machinedef.SettingsBase, 10 + m_machinedef.SettingsBase);
                bRet = m_control.InitializeData(12 + m_machinedef.SettingsBase, 26 + m_machinedef.SettingsBase);
            }
            return bRet;
        }

        /// <summary>
        /// Forwards to the handle and returns its R result unchanged.
        /// </summary>
        public R<AddressOffsetAxisValues> ReadPositionInCurrentWorkOffset()
        {
            return m_control.ReadPositionInCurrentWorkOffset();
        }

        /// <summary>
        /// Read 100 poing list of sampling point collected by pcd
        /// </summary>
        /// <param name="data_num"></param>
        /// <param name="smpl_data"></param>
        /// <returns></returns>
        public bool ReadSamplingPosition(out long data_num, out List<SamplData> smpl_data)
        {
            // Forwards to the handle; both out values come from it.
            return m_control.ReadSamplingPosition(out data_num,out smpl_data);
        }

        /// <summary>
        /// Start collecting sampling data from KMove
        /// </summary>
        /// <param name="axis"></param>
        /// <param name="maxSamplingPoints"></param>
        /// <returns></returns>
        public bool StartSamplingPosition(List<Byte> axis, int maxSamplingPoints)
        {
            // Forwards the axis list and point limit to the handle.
            return m_control.StartSamplingPosition(axis,maxSamplingPoints);
        }

        /// <summary>
        /// End position sampling mode.
        /// </summary>
        /// <returns></returns>
        public bool EndSamplingPosition()
        {
            // Forwards to the handle and returns its result.
            return m_control.EndSamplingPosition();
        }

        /// <summary>
        /// Get data from current tool offset table.
        /// </summary>
        /// <param name="toolNumber"></param>
        /// <returns></returns>
        public R<List<string>> GetToolSummary(ref int toolNumber)
        {
            // toolNumber is passed by ref, so the handle can change the caller's value.
            return this.m_control.GetToolSummary(ref toolNumber);
        }
        #endregion
    }
}

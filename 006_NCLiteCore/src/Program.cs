/*
 * Keeps a program's commands in a List that is mirrored by PrevCommand/NextCommand links, so
 * position lookups and backward walks along the links must agree; every add, insert and remove
 * updates both. Execute records a start and end index and starts ThreadExecuteCommands on its own
 * thread. That thread walks the range and carries the latest work offset and clearance plane into
 * each command. When it starts mid-program it first replays the probe and rotary setup, then waits
 * on each command and reports progress through PostProgramExecutingEvent. Save writes one Command
 * element per command, and Load rebuilds them through ProgramsManager.CreateCommand while
 * m_isLoadingProgram keeps the dirty flag untouched.
 */
using Utilities;
using EventUtilities = Utilities.EventArgs;
using System;
using System.Threading;
using System.Collections.Generic;
using System.Xml;
using System.Globalization;
using System.IO;

using NCLiteCore.MathRoutines;
using NCLiteCore.Errors;
using NCLiteCore.Commands;
using NCLiteCore.Commands.ConstructedFeature;
using NCLiteCore.Commands.Move;
using Utilities.Kinematics;
using Utilities.LogFileOutput;
using NCLiteCore.Features;
using GlobalResource;
using LogFileOutput = Utilities.LogFileOutput;

namespace NCLiteCore
{
    public class Program
    {
        /// <summary>
        /// Worker thread running ThreadExecuteCommands; Execute aborts and replaces it when it is
        /// still alive while no run is flagged.
        /// </summary>
        private System.Threading.Thread procThread = null;
        private string m_prgComment;

        /// <summary>
        /// Command the worker thread is handling. During a mid-program start it briefly holds the
        /// replayed probe or rotary command instead of the one at the current index.
        /// CheckForThingsToDo reads it.
        /// </summary>
        private Command m_CurrentCommand = null;
        #region Debug and trouble shooting support
        /// <summary>
        /// Range handed from Execute to ThreadExecuteCommands. The thread advances m_iStart as
        /// commands finish, so after a run it holds the index where execution stopped.
        /// </summary>
        int m_iStart;
        int m_iEnd;
        #endregion

        public delegate void ProgramEventHandler(Utilities.EventArgs.CommonEventArgs e);

        public ProgramEventHandler programEventHandler;

        /// <summary>
        /// While the DCM loop supervisor runs, events go to it and the programEventHandler delegate
        /// is not called. Otherwise the delegate, if set, is invoked synchronously on the calling
        /// thread, which during a run is the worker thread.
        /// </summary>
        private void PostProgramExecutingEvent(Utilities.EventArgs.CommandExecutingArgs eventArgs)
        {
            if (DCMLoopSupervisor.DCMRunning)
            {
                DCMLoopSupervisor.TriggerProgramExecutionEvent(eventArgs);
            }
            else
            {
                if (programEventHandler != null)
                {
                    programEventHandler(eventArgs);
                }
            }
        }

        /// <summary>
        /// True while Load rebuilds the list; the single-argument AddCommand then skips SetDirty,
        /// so loading a file does not mark it modified.
        /// </summary>
        private bool m_isLoadingProgram = false;
        /// <summary>
        /// The ordered commands. Positions in this class are indices into this list, and each
        /// entry's PrevCommand/NextCommand links are kept to match this order.
        /// </summary>
        private List<Command> m_commandList = new List<Command>();
        private string m_name = "";
        private CommandTypeMgr[] m_typeMgr = new CommandTypeMgr[17];
        protected FeaturePlane m_clearancePlane = new FeaturePlane();
        protected Transform m_transform = new Transform();
        protected WorkOffsets m_workOffset = new WorkOffsets();

        private string m_lastExecTime;

        /// <summary>
        /// Report form setting for the current run; Execute resets it to NONE at the start of every
        /// run.
        /// </summary>
        private eGlobalReportFF m_globalReportFFOverride;
        private string m_globalReportFFName = "";

        /// <summary>
        /// Run flag. The worker thread sets it before its loop and clears it when the loop ends or
        /// an exception is caught, and Stop clears it. The loop tests it before every command and
        /// during every wait.
        /// </summary>
        private bool _programExecuting = false;

        public bool Executing
        {
            get { return _programExecuting; }
        }

        public void SetExecutingStatus(bool bExecuting)
        {
            _programExecuting = bExecuting;
        }

        /// <summary>
        /// The name is written to the ref argument only in OVERRIDE mode; in any other mode the
        /// caller's string is left as passed.
        /// </summary>
        public eGlobalReportFF GetGlobalReportFF(ref string name)
        {
            if (m_globalReportFFOverride == eGlobalReportFF.OVERRIDE)
            {
                name = m_globalReportFFName;
            }
            return m_globalReportFFOverride;
        }
        /// <summary>
        /// The name is stored only with OVERRIDE, so switching to NONE keeps the old override name
        /// in the field, though GetGlobalReportFF no longer hands it out.
        /// </summary>
        public void SetGlobalReportFF(eGlobalReportFF val, string name)
        {
            if (val == eGlobalReportFF.OVERRIDE)
            {
                m_globalReportFFName = name;
            }
            m_globalReportFFOverride = val;
        }
        public void ClearGlobalReportFF()
        {
            SetGlobalReportFF(eGlobalReportFF.NONE, "");
        }
        /// <summary>
        /// Text set by the worker thread when its loop ends normally; it stays null until such a
        /// run has finished.
        /// </summary>
        public string LastExecuteTime
        {
            get { return m_lastExecTime; }
        }

        public Program()
        { }

        /// <summary>
        /// Returns the smallest positive number that no command whose CategoryType equals featType
        /// uses as FeatureTypeUsedIndex. Each outer pass scans the whole list for the current
        /// candidate, and a hit moves on to the next candidate. Example: with category numbers 1, 2
        /// and 4 in use, candidates 1 and 2 are found and 3 is not, so 3 is returned and the gap is
        /// reused. An empty list gives 1.
        /// </summary>
        private int GetTypeIndex(CommandType featType)
        {
            int cnt = 1;
            int size = m_commandList.Count;

            if (size == 0)
                return cnt;

            bool bFound = false;

            #region while
            while(true)
            {
                for (int i = 0; i < size; i++)
                {
                    Command command = GetCommand(i);
                    if (command != null)
                    {
                        if (featType == command.CategoryType)
                        {
                            if (command.FeatureTypeUsedIndex == cnt)
                            {
                                bFound = true;
                                break;
                            }
                        }
                    }
                }
                if (!bFound)
                    break;
                cnt++;
                bFound = false;
            }
            #endregion
            return cnt;
        }

        /// <summary>
        /// Position of the first command whose CategoryType equals featType, or -1 for an empty
        /// list or no match.
        /// </summary>
        private int GetCommandTypeIndex(CommandType featType)
        {
            int cnt = -1;
            int size = m_commandList.Count;

            if (size == 0)
                return cnt;

            for (int i = 0; i < size; i++)
            {
                Command command = GetCommand(i);
                if (command != null)
                {
                    if (featType == command.CategoryType)
                    {
                        cnt = i;
                        break;
                    }
                }
            }
            return cnt;
        }

        /// <summary>
        /// Returns the last command in the list. Null if none found.
        /// </summary>
        public Command LastCommand
        {
            get
            {
                if (CommandsCount > 0)
                    return m_commandList[CommandsCount - 1];
                else
                    return null;
            }
        }

        /// <summary>
        /// The name of the program.
        /// </summary>
        public string Name
        {
            get
            {
                return m_name;
            }
            // Keeps only the text after the last backslash, then passes that name without its
            // extension to the report manager when one exists. Example: "DIR\PART1.M" stores
            // "PART1.M" and sets the report name "PART1". A backslash at position 0 is not
            // stripped, because only positions above 0 are cut.
            set
            {
                string tValue = value;
                int backslashCount = tValue.LastIndexOf(@"\");

                if (backslashCount > 0)
                {
                    tValue = tValue.Substring(backslashCount + 1);
                }
                m_name = tValue;

                ReportManager rptMgr = Core.ReportManager;
                string baseFileName = Path.GetFileNameWithoutExtension(tValue);
                if (rptMgr != null)
                {
                    rptMgr.SetNakedReportName(baseFileName);
                }
            }
        }

        /// <summary>
        /// Built by plain concatenation, so any separator between folder and name has to come from
        /// ProgramFolder.
        /// </summary>
        public string FullPath
        {
            get
            {
                return ProgramsManager.ProgramFolder + m_name;
            }
        }

        /// <summary>
        /// The all available commands for this program.
        /// </summary>
        public List<Command> CommandList
        {
            // Returns the live list. Adding or removing through it skips the Prev/Next linking and
            // the SetDirty call that AddCommand and RemoveCommand perform.
            get
            {
                return m_commandList;
            }
        }

        public string Comment
        {
            get { return m_prgComment; }
            set { m_prgComment = value; }
        }

        public Command CurrentCommand
        {
            get { return m_CurrentCommand; }
            set { m_CurrentCommand = value; }
        }

        /// <summary>
        /// Returns true only when the current command is a feature, a construct feature or a
        /// ConstructCommand and still reports RESPONSE_PENDING after its own CheckForThingsToDo.
        /// Other command types are not asked and give false.
        /// </summary>
        public bool CheckForThingsToDo()
        {
            bool bRetVal = false;
            Command curCmd = m_CurrentCommand;

            if((curCmd is CommandFeature)
                || (curCmd is ConstructCommandFeature)
                || curCmd.Type == CommandType.PCD_Update_Work_Offset_With_Features)
            {
                curCmd.CheckForThingsToDo();

                if (curCmd.Status == CommandStatus.RESPONSE_PENDING)
                {
                    bRetVal = true;
                }
            }
            return bRetVal;
        }

        /// <summary>
        /// Only features whose status is EXECUTING or PROBING are aborted. The Executing flag is
        /// left as it is; Stop is what clears it.
        /// </summary>
        public void Abort()
        {
            Console.WriteLine("Aborting Program");

            foreach (Command cmd in m_commandList)
            {
                CommandFeature feat = cmd as CommandFeature;
                if (feat != null)
                {
                    #region---Abort all feature commands  ---
                    if (feat.Status == CommandStatus.Measuring || feat.Status == CommandStatus.Measuring)
                    {
                        feat.Abort();
                    }
                    #endregion
                }
            }
        }

        /// <summary>
        /// Calls Clear on every feature command; other commands are left unchanged.
        /// </summary>
        public void Clear()
        {
            foreach (Command cmd in m_commandList)
            {
                CommandFeature feat = cmd as CommandFeature;
                if (feat != null)
                {
                    feat.Clear();
                }
            }
        }

        /// <summary>
        /// Builds each feature's queue in list order and returns false at the first feature whose
        /// build fails, so later features stay unbuilt.
        /// </summary>
        public bool BuildExecutionQueue()
        {
            foreach (Command cmd in m_commandList)
            {
                CommandFeature feat = cmd as CommandFeature;
                if (feat != null)
                {
                    if (feat.BuildExecutionQueue(false, false) == false)
                        return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Clears the run flag only. The worker thread sees it at its next loop test or wait poll,
        /// so the command in progress is not interrupted by this call.
        /// </summary>
        public void Stop()
        {
            SetExecutingStatus(false);
        }

        /// <summary>
        /// Stores the range for the worker thread and starts a thread only when no run is flagged;
        /// during an active run the range is kept and the call still returns true. A thread that is
        /// alive but unflagged is aborted and given up to 100 ms to end. CreateThread then receives
        /// ThreadExecuteCommands and the caller's current UI culture and culture.
        /// </summary>
        public bool Execute(int iStart, int iEnd)
        {
            // Clearing here means a report form override set before Execute does not carry into
            // the run.
            ClearGlobalReportFF();

            GlobalManager globalMgr = Core.GlobalManager;
            if (!Executing)
            {
                this.m_iStart = iStart;
                this.m_iEnd = iEnd;
                #region ">>> 4.0 Release - thread needs to be shutdown if not running."
                //stop the thread in case it is running
                if (procThread != null && procThread.IsAlive)
                {
                    procThread.Abort();
                    procThread.Join(100);
                    procThread = null;
                }
                #endregion
                NCGUtility.CreateThread(ref procThread,
                                new ThreadStart(this.ThreadExecuteCommands),
                                "Program Thread ExecuteCommands(Program.cs)",
                                CultureInfo.CurrentUICulture,
                                CultureInfo.CurrentCulture);

                Console.WriteLine("Program_ThreadExecuteCommands ---- Start from program screen.");

            }
            return true;
        }

        /// <summary>
        /// Search commands backwards from the given command until finding a CLP command, then copy it to the plane
        /// referenced in the parameters. If not found, no clearance plane is in use.
        /// </summary>
        /// <param name="command">command to start the search from</param>
        /// <param name="plane">clearance plane to be filled in</param>
        public bool ClearancePlaneForCommand(CommandFeature command, ref FeaturePlane plane)
        {
            #region --- Set the plane of clearance plane   ----
            bool bRes = false;
            int index = GetCommandIndex(command);
            // A command not in the list makes the search start after the last command, so the last
            // clearance plane in the program is used.
            if (index < 0)
                index = m_commandList.Count;

            // Cleared first so a failed search leaves the plane unused; Face and Height keep
            // whatever they held.
            plane.ClearancePlaneUse = false;
            while (index > 0)
            {
                index--;
                Command preCommand = m_commandList[index];
                // Matches by runtime class rather than by the Type value. The starting command
                // itself is never examined, because the index is decremented before each read.
                if (preCommand is CommandClearancePlane)
                {
                    plane.Face = ((CommandClearancePlane)preCommand).ClearancePlaneFace;
                    plane.Height = ((CommandClearancePlane)preCommand).ClearancePlaneHeight;

                    plane.ClearancePlaneUse = true;
                    bRes = true;
                    break;
                }
            }
            #endregion
            return bRes;
        }

        /// <summary>
        /// Execute all commands listed in the indices vector member.
        /// </summary>
        public void ThreadExecuteCommands()
        {
            GlobalManager globalMgr = Core.GlobalManager;
            MachineManager machMgr = Core.MachineManager;
            int start = m_iStart;
            int end = m_iEnd;
            #region ---try---
            try
            {
		        // When no feature or construct feature lies in the range, every work offset,
		        // clearance plane, probe and rotary step below is skipped, and the commands run
		        // with their stored values.
		        bool CNCInstruction = CheckExecutePartNeedMotion(start, end);   //确定是否有机床操作，如果有的话则走完整NCG编程流程

                //1. We need a changeable and valid CLP and WKO to do move/measure.

                //(1)Direct execute program from the middle, the CLP command may not be found because this command
                //   can placed anywhere so the m_iStart value can't guarantee for the searching range, so we need to
                //   global declaration for CLP and WKO and once we searching, the result is gone.
                //(2)We also need to cache the original WKO so that when we are seraching the Move command, if we find the WKO
                //   command, we can save the pre-status of current WKO. When the Move command is executed, we can switch back
                //   the WKO. and after the execute of the Move command, we need switch again for the other measure command.

                NCGUtility.IncremetalThread();
                // Replaced for each command and reused after the loop for the closing event. It
                // stays null when the loop never runs, and then no closing event is posted.
                EventUtilities.CommandExecutingArgs eventArgs = null;
                Console.WriteLine("ThreadExecuteCommands Start Run!");

                LogFileOutput.Bugout.WriteFile(DebugLevels.Debug, "##### Program.ThreadExecuteCommands Thread Started " + Thread.CurrentThread.ManagedThreadId.ToString() + " " + Thread.CurrentThread.Name);
                // Set only when a command's Execute returns false for a reason other than
                // licensing or being a construct type; it chooses which closing event is sent.
                bool processFailed = false;     //failed status while processing the commands

                globalMgr.InitLastCommandPostion();

                #region--------- initialize m_clearancePlane/m_workOffset  ---
                // Offset handed to every command that is not a work offset command. A run starting
                // at index 0 begins with a new WorkOffsets, so commands before the program's first
                // work offset command receive that default until one is executed.
                WorkOffsets pre_commandWKO = new WorkOffsets();
                // For a mid-range start, the clearance plane and work offset in force at m_iStart
                // are found by scanning backwards from it. The commands that set them may lie
                // before the range and would otherwise never run.
                if (m_iStart != 0 && CNCInstruction)
                {
                    CommandFeature valueCLP = SearchEffectiveCLP(m_iStart) as CommandFeature;
                    m_clearancePlane.Face = valueCLP.ClearancePlaneFace;
                    m_clearancePlane.Height = valueCLP.ClearancePlaneHeight;

                    m_clearancePlane.ClearancePlaneUse = true;

                    CommandFeature valueWKO = SearchEffectiveWKO(m_iStart) as CommandFeature;
                    globalMgr.ActiveWorkOffset = valueWKO.WorkOffset;
                    pre_commandWKO = valueWKO.WorkOffset;
                    // The offset's axes are requested from the machine by name through the ref
                    // argument, so the run uses the machine's current values rather than those
                    // saved in the command.
                    machMgr.GetMachineWorkOffset(pre_commandWKO.gName, ref pre_commandWKO.gAxes);
                }
                #endregion

                // Test hook for DCM mode: the configured number of milliseconds is slept before
                // the run is flagged.
                if (DCMLoopSupervisor.DCMRunning && TestSetting.TestEnabled)
                {
                    int sleepTime = TestSetting.ReadTestSettingInt();
                    LogFileOutput.Bugout.WriteFile(DebugLevels.Debug, "[DCM Mode]TestSetting is enabled before executing the program. The sleep time is {0} milli-seconds.", sleepTime.ToString());
                    Thread.Sleep(sleepTime);
                }

                SetExecutingStatus(true);       //the Executing variable only can be set before relay 
                // True for a pass that ran a replayed probe or rotary command in place of the
                // command at m_iStart. Such a pass does not advance m_iStart, so the real command
                // runs on a later pass.
                bool bOperateTableCommand = false;
                // A start at 0 needs no replay: bReleayCond is false and both reset flags are
                // true, so the replay block never runs. From any other start, bReleayCond is true
                // and both reset flags are false. Example on a machine with more than three axes
                // whose program has rotary axes, starting at 5 with a feature: pass one runs the
                // probe found from 5 backwards, pass two the MoveRotationAxes found from 5
                // backwards, and pass three the feature itself.
                bool bIngoreLastCmd = m_iStart == 0;
                bool bReleayCond = !bIngoreLastCmd;
                bool bReleayReset = bIngoreLastCmd;
                bool bMaxRotaryReset = bIngoreLastCmd;

                while (m_iStart <= m_iEnd && Executing == true && NCGUtility.ApplicationRunning)       /* If the operator hits Abort, changes screens or quits program, the execution of the thread will be flagged for abort. */
                {
                    bOperateTableCommand = false;
                    int executeCommandIndex = m_iStart;
                    Command command = GetCommand(executeCommandIndex);
                    if (command == null)
                        throw new Exception("Command is not found in ThreadExecuteCommands()!");
                    // The status is reset before Execute so a COMPLETED left from an earlier run
                    // or replay pass is not carried into this one.
                    command.Status = CommandStatus.NOT_QUEUED;
                    m_CurrentCommand = command;

                    if (CNCInstruction)
                    {
                        #region  ---Enable Probe and rotary axes when start is not 0---
                        // Probe step. If the command at the index is itself a probe select, it is
                        // not replaced and simply runs; either way bReleayReset becomes true. On a
                        // machine with three axes or fewer, bMaxRotaryReset is set true at the
                        // same time, so no rotary step follows.
                        if (bReleayCond)
                        {
                            if (!bReleayReset)
                            {
                                if (command.Type != CommandType.PCD_Select_Probe)
                                {
                                    command = SearchEffectiveProbe(executeCommandIndex, true);           //查找从起始index到最开始的指令内能生效的Probe
                                    command.Status = CommandStatus.NOT_QUEUED;
                                    m_CurrentCommand = command;
                                    bOperateTableCommand = true;
                                }
                                bReleayReset = true;
                                bMaxRotaryReset = Core.MachineManager.IsAxesMoreThan3Machine ? false : true;
                            }
                            else if (!bMaxRotaryReset)
                            {
                                // Rotary step. It runs only on machines with more than three axes
                                // whose current program, from ProgramsManager.GetCurrentProgram,
                                // contains a MoveRotationAxes command. A command at the index that
                                // is already MoveRotationAxes runs unchanged. Both flags become
                                // true, so replay ends after this pass.
                                if (Core.MachineManager.IsAxesMoreThan3Machine
                                    && (ProgramsManager.GetCurrentProgram().HasRotaryAxes))
                                {
                                    if (command.Type != CommandType.PCD_MOVE_ROTARY_AXES)
                                    {
                                        command = SearchEffectiveMoveRotaryAxes(executeCommandIndex);
                                        command.Status = CommandStatus.NOT_QUEUED;
                                        m_CurrentCommand = command;
                                        bOperateTableCommand = true;
                                    }
                                }
                                bReleayReset = true;
                                bMaxRotaryReset = true;
                            }
                        }
                        // Replay stays active until both steps have been taken; after that the
                        // flags no longer change.
                        bReleayCond = (bReleayReset && bMaxRotaryReset) ? false : true;
                        #endregion
                    }
                    eventArgs = new EventUtilities.CommandExecutingArgs(command.DisplayName);

                    if (CNCInstruction)
                    {
                        // Every feature gets its part transform and probe tip wrist angle set
                        // before the work offset and clearance plane below are assigned.
                        if (command is CommandFeature)
                        {

                            (command as CommandFeature).SetPartTransform();
                            (command as CommandFeature).SetProbeTipInWristAngle();
                        }

                        #region ---If this is a work offset command then assign the new work offset values
                        //If this is a work offset command then assign the new work offset values
                        if (command.Type == CommandType.PCD_Select_Work_Offset)
                        {
                            // The executed work offset command becomes active and its axes are
                            // refreshed from the machine. That refreshed offset is what the else
                            // branch hands to later commands, so list order decides which offset
                            // each command uses.
                            globalMgr.ActiveWorkOffset = command.WorkOffset;
                            pre_commandWKO = command.WorkOffset;
                            machMgr.GetMachineWorkOffset(pre_commandWKO.gName, ref pre_commandWKO.gAxes);
                        }
                        else
                        {
                            //Otherwise use the values from the previous work offset command
                            command.WorkOffset = pre_commandWKO;
                        }
                        #endregion

                        //If this is a CLP command then set member variable - otherwise use the old setting
                        if (command.Type == CommandType.PCD_Clearance_Plane
                            || command.Type == CommandType.PCD_Cylinder_Clearance_Plane)
                        {
                            // A clearance plane command replaces the plane for everything after
                            // it, and features copy face, height and use flag from the latest one.
                            // In a run from 0, features before any clearance plane command receive
                            // the fields of the plane as first constructed.
                            m_clearancePlane.Face = command.ClearancePlaneFace;
                            m_clearancePlane.Height = command.ClearancePlaneHeight;

                            m_clearancePlane.ClearancePlaneUse = true;
                        }
                        else if (command is CommandFeature)
                        {
                            ((CommandFeature)command).ClearancePlaneFace = m_clearancePlane.Face;
                            ((CommandFeature)command).ClearancePlaneHeight = m_clearancePlane.Height;
                            ((CommandFeature)command).ClearancePlaneUse = m_clearancePlane.ClearancePlaneUse;
                        }
                    }

                    Console.WriteLine("Executing {0} ...", command.DisplayName);
                    LogFileOutput.Bugout.WriteFile(DebugLevels.Important, String.Format("Executing {0} ...", command.DisplayName));
                    // Unlicensed types are not executed at all and fall into the failure branch
                    // with bExecuted false.
                    bool bExecuted = IsTypeLicensed(command.Type) ? command.Execute(false) : false;
                    ErrorManager errMgr = Core.ErrorManager;
                    if (bExecuted)
                    {
                        #region---show this command is executing   ---
                        // The first event reports the status Execute left; the one after the wait
                        // reports the final status.
                        eventArgs.ExecutingStatus = command.Status;
                        LogFileOutput.Bugout.WriteFile(DebugLevels.Debug, "Start executing the command <{0}>, status is {1}", command.DisplayName, command.Status.ToString());
                        PostProgramExecutingEvent(eventArgs);

                        // Polls every 200 ms until the command completes. It also leaves on
                        // application shutdown, on Stop, on cancellation, in DCM mode when the
                        // slave monitor has stopped, or when the status is still RESPONSE_PENDING
                        // or NOT_QUEUED. That last check comes before the sleep, so such a command
                        // is not waited on, and the current error text, if any, goes into the
                        // event.
                        while ((command.Status != CommandStatus.Done) && (NCGUtility.ApplicationRunning) && Executing)
                        {
                            #region---Command.Status =  RESPONSE_PENDING || NOT_QUEUED    ---
                            if (command.Status == CommandStatus.RESPONSE_PENDING || command.Status == CommandStatus.NOT_QUEUED)
                            {
                                if (errMgr.GetCurrentError() == null)
                                {
                                    //command queued but no execution actually happen
                                    break;
                                }
                                eventArgs.MessageText = errMgr.GetCurrentError().ToString();
                                break;
                            }
                            #endregion

                            #region---Command.Status = CANCELLED       ---
                            if (command.Status == CommandStatus.CANCELLED)
                            {
                                break;
                            }
                            #endregion

                            LogFileOutput.Bugout.WriteFile(DebugLevels.Debug, "[Execute Program] {0} is {1}", command.DisplayName, command.Status.ToString());
                            System.Threading.Thread.Sleep(200);

                            #region---Command.Status = COMPLETED   ---
                            if (command.Status == CommandStatus.Done)
                            {
                                LogFileOutput.Bugout.WriteFile(DebugLevels.Debug, "The execution of command {0} is completed.", command.DisplayName);
                                Console.WriteLine("----------------Command ({0}) is executed completely", command.DisplayName);
                                break;
                            }
                            #endregion

                            #region ---Check monitor is running
                            LogFileOutput.Bugout.WriteFile(DebugLevels.Debug, "[DCM Check] Check the running of slave monitor when executing the command <{0}>", command.DisplayName);
                            bool bIsMonitorRunning = machMgr.CheckSlaveMonitorRunning();

                            // In DCM mode a stopped slave monitor ends the command. The machine is
                            // cleaned and its execution thread ended, the supervisor is told the
                            // slave is not running, the monitor is initialised again, and the
                            // event carries the cancel message.
                            if (DCMLoopSupervisor.DCMRunning && (!bIsMonitorRunning))
                            {
                                machMgr.CleanMachine();
                                machMgr.EndExecutionThread();

                                DCMLoopSupervisor.DCMInstance.SetStatusToControl(SlaveState.NotRunning);

                                machMgr.InitMonitor();
                                eventArgs.MessageText = StringRes.MSG_CANCEL_PRG_EXEC;
                                LogFileOutput.Bugout.WriteFile(DebugLevels.Debug, "Machine is reset. Measurement Routine is stopped at the Command {0}, SlaveMode: {1}, Monitor Running: {2}",
                                    command.DisplayName, DCMLoopSupervisor.DCMRunning, bIsMonitorRunning);
                                break;
                            }
                            #endregion
                        }

                        // A failed event ends the whole run here. processFailed stays false, so
                        // the closing event after the loop takes the completed path.
                        if (eventArgs.IsFailed)
                        {
                            LogFileOutput.Bugout.WriteFile(DebugLevels.Debug, "[Execute Program] {0} is failed. Event Message: {1}", command.DisplayName, eventArgs.MessageText);
                            break;
                        }

                        eventArgs.ExecutingStatus = command.Status;
                        PostProgramExecutingEvent(eventArgs);       //show this command is completed
                        LogFileOutput.Bugout.WriteFile(DebugLevels.Debug, command.DisplayName + command.Status.ToString());
                        #endregion
                    }
                    else  //command execution failed
                    {
                        LogFileOutput.Bugout.WriteFile(DebugLevels.Debug, "NCLiteCore.Program.ThreadExecuteCommands() error happen");

                        #region---Unlicensed commands are cancelled and skipped   ---
                        // Licence failure: the command is marked CANCELLED and skipped. For a
                        // replayed command m_iStart is kept, so the real command still runs on the
                        // next pass; otherwise the index moves on.
                        if (!IsTypeLicensed(command.Type))
                        {
                            command.Status = CommandStatus.CANCELLED;
                            if (bOperateTableCommand)
                            {
                                continue;
                            }
                            m_iStart++;
                            continue;
                        }
                        #endregion

                        #region---Construct commands show their status and execution goes on   ---
                        // A construct command whose Execute returns false does not end the run.
                        // Its status is reported and the next command follows, with the same
                        // replay rule as above.
                        if (command.Type == CommandType.PCD_Update_Work_Offset_With_Features || command.Type == CommandType.PCD_G68_Rotate_Coordinate)
                        {
                            eventArgs.ExecutingStatus = command.Status;
                            PostProgramExecutingEvent(eventArgs);
                            if (bOperateTableCommand)
                            {
                                continue;
                            }
                            m_iStart++;
                            continue;
                        }
                        #endregion

                        #region---Any other failure stops the program   ---
                        // Any other false return ends the run and marks it failed; the error
                        // manager's current error, when present, becomes the event message.
                        processFailed = true;

                        if (errMgr.GetCurrentError() == null)
                        {
                            //command queued but no execution actually happend
                            break;
                        }

                        eventArgs.MessageText = errMgr.GetCurrentError().ToString();
                        LogFileOutput.Bugout.WriteFile(DebugLevels.Debug, "NCLiteCore.Program.ThreadExecuteCommands() error is " + eventArgs.MessageText);
                        break;
                        #endregion
                    }
                    // Replay passes leave the index where it is, so the command at m_iStart still
                    // runs on the next pass.
                    if (!bOperateTableCommand)
                    {
                        LogFileOutput.Bugout.WriteFile(DebugLevels.Debug, "[Execute Program] {0} is done. Move to next command <index = {1}, last command index = {2}", command.DisplayName, m_iStart, m_iEnd);
                        m_iStart++;
                    }
                }

                // Time and date of the run's end in current-culture short formats. It is written
                // only when the loop exits normally, not when an exception reaches the catch.
                m_lastExecTime = String.Format("{0} {1}", DateTime.Now.ToShortTimeString(), DateTime.Now.ToShortDateString());

                if (!processFailed)
                {
                    #region---Show successfully message for ---
                    // The closing event reuses the last command's args with status NOT_QUEUED.
                    // IsLastCommand is set only when the whole range ran and the run was not
                    // stopped; a stop adds the cancel message instead.
                    if (eventArgs != null)
                    {
                        eventArgs.ExecutingStatus = CommandStatus.NOT_QUEUED;
                        if (m_iStart > m_iEnd && Executing)
                        {
                            eventArgs.IsLastCommand = true;
                            LogFileOutput.Bugout.WriteFile(DebugLevels.Debug, "[DCM Check] NCG program has finished execution on the control.");
                        }
                        if (!Executing)
                        {
                            eventArgs.MessageText = StringRes.MSG_CANCEL_PRG_EXEC;
                        }
                        PostProgramExecutingEvent(eventArgs);
                    }

                    #endregion
                }
                else
                {
                    // A failed run closes with status RESPONSE_PENDING instead of NOT_QUEUED.
                    if (eventArgs != null)
                    {
                        eventArgs.ExecutingStatus = CommandStatus.RESPONSE_PENDING;
                        PostProgramExecutingEvent(eventArgs);
                        LogFileOutput.Bugout.WriteFile(DebugLevels.Debug, "##### Program.ThreadExecuteCommands Thread : Command execute return false " + Thread.CurrentThread.ManagedThreadId.ToString() + " " + Thread.CurrentThread.Name);
                    }
                }

                SetExecutingStatus(false);
            }
            #endregion
            #region ---catch---
            catch (Exception e)
            {
                // Any exception clears the run flag, including the ThreadAbortException raised
                // when Execute aborts this thread. The runtime rethrows a ThreadAbortException at
                // the end of the catch block, and the finally block still runs.
                LogFileOutput.Bugout.WriteFile(DebugLevels.Debug, "NCLiteCore.Program.ThreadExecuteCommands() catch exception!");
                LogFileOutput.Bugout.CreateException(e);

                SetExecutingStatus(false);
                if (e is System.Threading.ThreadAbortException)
                {
                    LogFileOutput.Bugout.WriteFile(DebugLevels.Debug, "##### Program.ThreadExecuteCommands Thread Is Ending Abnormally " + Thread.CurrentThread.ManagedThreadId.ToString() + " " + Thread.CurrentThread.Name);
                }
                Console.WriteLine(e.Message);
                LogFileOutput.Bugout.WriteException(e);
            }
            #endregion
            #region ---finally---
            finally
            {
                // Runs on every exit path. It forces a collection and suspends the monitor when
                // both monitor checks report it running. It then ends the machine's execution
                // thread and gives back the thread count taken in the try block.
                GC.Collect();
                GC.WaitForPendingFinalizers();

                bool bIsMonitorRunning = machMgr.CheckSlaveMonitorRunning();

                if (machMgr.IsMonitorRunning() && bIsMonitorRunning)
                {
                    machMgr.SuspendMonitor();
                    LogFileOutput.Bugout.WriteFile(DebugLevels.Debug, "Suspend monitor at Thread execute commands");
                }
                machMgr.EndExecutionThread();
                NCGUtility.DecrementalThread();
            }
            #endregion

        }

        /// <summary>
        /// Returns the current status of the program execution. Which is the status 
        /// of the first command in the command list that is not completed.
        /// </summary>
        public CommandStatus ProgramExecutionStatus
        {
            get
            {
                // Returns the status of the first command that is not COMPLETED, so one unfinished
                // command early in the list decides the result; an empty list reports COMPLETED.
                foreach (Command cmd in m_commandList)
                {
                    if (cmd.Status != CommandStatus.Done)
                        return cmd.Status;
                }
                return CommandStatus.Done;
            }
        }

        /// <summary>
        /// The number of commands in this program.
        /// </summary>
        public int CommandsCount
        {
            get
            {
                if (m_commandList != null)
                    return m_commandList.Count;
                else
                    return 0;
            }
        }

        /// <summary>
        /// Matches by Type and FeatureTypeUsedIndex, not by reference, so a different object with
        /// the same type and number counts as present. Example: with a MeasureBore numbered 2 in
        /// the list, another MeasureBore numbered 2 is reported as found, and AddCommand refuses
        /// it.
        /// </summary>
        public bool IsCommandInList(Command command)
        {
            bool bFind = false;


            foreach (Command cmd in m_commandList)
            {
                if (command.Type == cmd.Type && command.FeatureTypeUsedIndex == cmd.FeatureTypeUsedIndex)
                {
                    LogFileOutput.Bugout.WriteFile(DebugLevels.Debug, "[Program] find the same command in program, type={0}, typeId = {1}", cmd.Type.ToString(), cmd.FeatureTypeUsedIndex);

                    bFind = true;
                    break;
                }
            }
            return bFind;

        }

        /// <summary>
        /// Updates every work offset command whose offset name equals wko.gName. For X, Y and Z, a
        /// value of exactly -1e20 in wko keeps the command's current axis, and any other value
        /// replaces it; the other axes of the merge come from a new MachineAxes. wko's axes are
        /// overwritten with the merge and wko is assigned to the command. Returns true when at
        /// least one command matched.
        /// </summary>
        public bool UpdateWorkOffset(WorkOffsets wko)
        {
            bool bRetVal = false;
            foreach (Command cmd in m_commandList)
            {
                if (cmd.Type == CommandType.PCD_Select_Work_Offset && ((CommandSelectWorkOffset)cmd).WorkOffset.gName == wko.gName)
                {
                    MachineAxes gAxes = new MachineAxes();
                    gAxes.X = wko.gAxes.X == -1e20 ? ((CommandSelectWorkOffset)cmd).WorkOffset.gAxes.X : wko.gAxes.X;
                    gAxes.Y = wko.gAxes.Y == -1e20 ? ((CommandSelectWorkOffset)cmd).WorkOffset.gAxes.Y : wko.gAxes.Y;
                    gAxes.Z = wko.gAxes.Z == -1e20 ? ((CommandSelectWorkOffset)cmd).WorkOffset.gAxes.Z : wko.gAxes.Z;

                    wko.gAxes = gAxes;
                    ((CommandSelectWorkOffset)cmd).WorkOffset = wko;
                    bRetVal = true;
                }
            }
            return bRetVal;
        }

        /// <summary>
        /// Adds a command to the end of the list.
        /// </summary>
        public bool AddCommand(Command cmd)
        {
            // Appends unless IsCommandInList finds an equal command, linking the old last command
            // and the new one both ways. A duplicate returns false and changes nothing.
            bool res = false;

            if (!IsCommandInList(cmd))
            {
                if (m_commandList.Count > 0)
                {
                    Command end = m_commandList[CommandsCount - 1];
                    end.NextCommand = cmd;
                    cmd.PrevCommand = end;
                    cmd.NextCommand = null;
                }
                else
                {
                    cmd.PrevCommand = null;
                    cmd.NextCommand = null;
                }
                m_commandList.Add(cmd);
                // Skipped during Load so reading a file does not mark the program modified.
                if (!m_isLoadingProgram)
                    Core.GlobalManager.SetDirty();
                res = true;
            }

            return res;
        }

        /// <summary>
        /// Inserts a command at the given index, or adds it to the end of the list if the index is beyond it.
        /// </summary>
        public bool AddCommand(Int32 Index, Command cmd)
        {
            // An Index below Count inserts before the command now at Index, subject to
            // IsInsertAllowed. An Index at or above Count appends without that check. A duplicate
            // or a refused insert returns false and changes nothing. Example: with 3 commands,
            // Index 1 links the new command between entries 0 and 1, while Index 3 or 7 appends.
            // This overload marks the program dirty even while loading.
            bool res = false;

            if (!IsCommandInList(cmd))
            {
                if ((Index + 1) <= m_commandList.Count)
                {
                    if (IsInsertAllowed(cmd, Index))
                    {
                        Command command = null;
                        Command preCommand = null;
                        // At index 0 the new command becomes the head, so only its forward link
                        // and the old head's back link are set.
                        if (Index - 1 < 0)
                        {
                            command = m_commandList[Index];
                            cmd.NextCommand = command;
                            command.PrevCommand = cmd;
                        }
                        else
                        {
                            command = m_commandList[Index];
                            preCommand = m_commandList[Index - 1];
                            cmd.PrevCommand = preCommand;
                            cmd.NextCommand = command;
                            command.PrevCommand = cmd;
                            preCommand.NextCommand = cmd;
                        }
                        m_commandList.Insert(Index, cmd);
                        res = true;
                        Core.GlobalManager.SetDirty();
                    }

                }
                else
                {
                    if (m_commandList.Count > 0)
                    {
                        Command end = m_commandList[CommandsCount - 1];
                        end.NextCommand = cmd;
                        cmd.PrevCommand = end;
                        cmd.NextCommand = null;
                    }
                    m_commandList.Add(cmd);
                    res = true;
                    Core.GlobalManager.SetDirty();
                }
            }
            return res;
        }

        /// <summary>
        /// Placement rule for inserting before position i_nlocation. Work offset commands may go
        /// anywhere, clearance plane commands anywhere but the head, and MoveRotationAxes anywhere.
        /// Any other command needs a clearance plane command somewhere from index 1 up to
        /// i_nlocation - 1; the loop never looks at index 0. Example: in [WKO, CLP, Probe], a
        /// feature may be inserted at 2, because index 1 is a CLP, but not at 1. Null or negative
        /// input is refused.
        /// </summary>
        private bool IsInsertAllowed(Command i_cmd, Int32 i_nlocation)
        {
            if (i_cmd == null || i_nlocation < 0)
                return false;

            if (i_cmd.Type != CommandType.PCD_Select_Work_Offset
                && i_cmd.Type != CommandType.PCD_Clearance_Plane
                && i_cmd.Type != CommandType.PCD_Cylinder_Clearance_Plane)
            {
                if (i_cmd.Type == CommandType.PCD_MOVE_ROTARY_AXES)
                {
                    return true;
                }
                if (i_nlocation > 1)
                {
                    while (--i_nlocation > 0)
                    {
                        Command preCommand = GetCommand(i_nlocation);
                        if (preCommand != null)
                        {
                            if (preCommand.Type == CommandType.PCD_Clearance_Plane
                                || preCommand.Type == CommandType.PCD_Cylinder_Clearance_Plane)
                                return true;
                        }
                    }
                }
            }
            else
            {
                if (i_cmd.Type == CommandType.PCD_Select_Work_Offset)
                {
                    return true;
                }
                else if (i_nlocation > 0)
                {
                    if (i_cmd.Type == CommandType.PCD_Clearance_Plane
                        || i_cmd.Type == CommandType.PCD_Cylinder_Clearance_Plane)
                        return true;
                }
            }
            return false;
        }

        #region ---4.0 Allow WorkOffset/Probe/CLP---
        /// <summary>
        /// Work offset, probe and spindle select commands may not be copied, and null is refused;
        /// every other command may be copied.
        /// </summary>
        public bool IsCopyAllowed(Command cmd)
        {
            if (cmd == null)
                return false;
            if (cmd.Type == CommandType.PCD_Select_Work_Offset
                || cmd.Type == CommandType.PCD_Select_Probe
                || cmd.Type == CommandType.PCD_Select_Spindle
                )
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Null counts as removable. A work offset command at the head stays unless it is the only
        /// command or another work offset command follows it; one elsewhere may go. A clearance
        /// plane command at index 1 follows the same rule with clearance planes. A probe select may
        /// go only when it is last or another probe select follows it. A spindle select may go
        /// unless a probe select follows it. All other types may go.
        /// </summary>
        public bool IsRemoveAllowed(Command cmd)
        {
            if (cmd == null)
                return true;
            if (cmd.Type == CommandType.PCD_Select_Work_Offset)
            {
                Command nextCommand = null;
                int cmdIndex = GetCommandIndex(cmd);
                if (cmdIndex != 0)
                    return true;

                nextCommand = GetCommand(cmdIndex + 1);
                if (nextCommand == null)
                    return true;
                if (nextCommand.Type == CommandType.PCD_Select_Work_Offset)
                    return true;
            }

            else if (cmd.Type == CommandType.PCD_Clearance_Plane
                    || cmd.Type == CommandType.PCD_Cylinder_Clearance_Plane)
            {
                Command nextCommand = null;
                int cmdIndex = GetCommandIndex(cmd);
                if (cmdIndex != 1)
                    return true;

                nextCommand = GetCommand(cmdIndex + 1);
                if (nextCommand == null)
                    return true;
                if (nextCommand.Type == CommandType.PCD_Clearance_Plane
                    || nextCommand.Type == CommandType.PCD_Cylinder_Clearance_Plane)
                    return true;
            }

            else if (cmd.Type == CommandType.PCD_Select_Probe)
            {
                Command nextCommand = null;
                int cmdIndex = GetCommandIndex(cmd);
                nextCommand = GetCommand(cmdIndex + 1);
                if (nextCommand == null || nextCommand.Type == CommandType.PCD_Select_Probe)
                    return true;
            }
            else if (cmd.Type == CommandType.PCD_Select_Spindle)
            {
                Command nextCommand = null;
                int cmdIndex = GetCommandIndex(cmd);
                nextCommand = GetCommand(cmdIndex + 1);
                if (nextCommand != null && nextCommand.Type == CommandType.PCD_Select_Probe)
                    return false;
                return true;
            }
            else
                return true;
            return false;
        }
        #endregion
        #region ---4.0 ins position allow command insert before wko/probe---
        /// <summary>
        /// Scans backwards from pos itself and stops at the first work offset command.
        /// </summary>
        public Command SearchEffectiveWKO(int pos)
        {
            Command cmdWKO = null;
            while (pos >= 0)
            {
                cmdWKO = GetCommand(pos);
                if (cmdWKO.Type == CommandType.PCD_Select_Work_Offset)
                {
                    break;
                }
                pos--;
            }
            return cmdWKO;
        }

        /// <summary>
        /// Same backward scan from pos, stopping at either clearance plane type.
        /// </summary>
        public Command SearchEffectiveCLP(int pos)
        {
            Command cmdCLP = null;
            while (pos >= 0)
            {
                cmdCLP = GetCommand(pos);
                if (cmdCLP.Type == CommandType.PCD_Clearance_Plane
                    || cmdCLP.Type == CommandType.PCD_Cylinder_Clearance_Plane)
                {
                    break;
                }
                pos--;
            }
            return cmdCLP;
        }

        /// <summary>
        /// Searches backwards from the given command till the last
        /// command select work offset; returns null if not found
        /// </summary>
        /// <param name="cmd">command to search for a work offset</param>
        /// <returns></returns>
        public Command SearchWorkOffsetForCommand(Command cmd)
        {
            // Follows PrevCommand links from cmd itself, so a work offset command passed in is its
            // own result; null starts from the last command in the list.
            Command wokCmd = null;
            if (cmd == null)
                cmd = m_commandList[CommandsCount - 1];

            while (cmd != null)
            {
                if (cmd.Type == CommandType.PCD_Select_Work_Offset)
                {
                    wokCmd = cmd;
                    break;
                }
                cmd = cmd.PrevCommand;
            }
            return wokCmd;
        }

        /// <summary>
        /// Searches the current program for a work offset command
        /// @param insertAfter command after which command is to be inserted
        /// @param targetCommand command to insert
        /// @return true if the commands are identlical
        /// </summary>
        public bool IsWorkOffsetOK(Command insertedafter, Command targetcmd)
        {
            // Refuses at once when the insert point is itself a work offset command. Otherwise
            // both commands must trace back through PrevCommand to work offset commands that
            // compare Equal. When either side has none, only a probe select target is accepted.
            bool bRetVal = false;
            if (insertedafter.Type == CommandType.PCD_Select_Work_Offset)
            {
                return bRetVal;//can't insert work offset command before work offset command
            }
            Command sourceWKOCmd = SearchWorkOffsetForCommand(insertedafter);
            Command targetWKOCmd = SearchWorkOffsetForCommand(targetcmd);
            if (sourceWKOCmd != null && targetWKOCmd != null)
            {
                CommandSelectWorkOffset srcWKOCmd = sourceWKOCmd as CommandSelectWorkOffset;
                CommandSelectWorkOffset tarWKOCmd = targetWKOCmd as CommandSelectWorkOffset;

                if (srcWKOCmd.Equals(tarWKOCmd))
                    bRetVal = true;
            }
            else
            {
                if (targetcmd.Type == CommandType.PCD_Select_Probe)//4.0 workoffset can insert before probe
                {
                    bRetVal = true;
                }
            }
            return bRetVal;
        }

        /// <summary>
        /// Searches backwards from the given command till the last
        /// command select probe; returns null if not found
        /// </summary>
        /// <param name="cmd">command to search for a probe</param>
        /// <returns></returns>
        public Command SearchProbeForCommand(Command cmd)
        {
            Command prbCmd = null;
            if (cmd == null)
                cmd = m_commandList[CommandsCount - 1];

            while (cmd != null)
            {
                if (cmd.Type == CommandType.PCD_Select_Probe)
                {
                    prbCmd = cmd;
                    break;
                }
                cmd = cmd.PrevCommand;
            }

            return prbCmd;
        }

        /// <summary>
        /// Searches the current program for a probe command
        /// @param insertAfter command after which command is to be inserted
        /// @param targetCommand command to insert
        /// @return true if the commands are identlical
        /// </summary>
        public bool IsProbeOK(Command insertedafter, Command targetcmd)
        {
            // A probe select placed right after another probe select is accepted when nothing, or
            // another probe select, follows the insert point. Otherwise both commands must trace
            // back to probe select commands that compare Equal, and a missing probe on either side
            // refuses.
            bool bRetVal = false;
            if ((insertedafter.Type == CommandType.PCD_Select_Probe) && (targetcmd.Type == CommandType.PCD_Select_Probe))   //4.0 commandselectprobe can be insert into another commandselectprobe's next position
            {
                Command next = insertedafter.NextCommand;
                if (next == null || next.Type == CommandType.PCD_Select_Probe)
                {
                    bRetVal = true;
                    return bRetVal;
                }
            }

            Command sourcePRBCmd = SearchProbeForCommand(insertedafter);
            Command targetPRBCmd = SearchProbeForCommand(targetcmd);
            if (sourcePRBCmd != null && targetPRBCmd != null)
            {
                CommandSelectProbe srcPRBCmd = sourcePRBCmd as CommandSelectProbe;
                CommandSelectProbe tarPRBCmd = targetPRBCmd as CommandSelectProbe;

                if (srcPRBCmd.Equals(tarPRBCmd))
                    bRetVal = true;
            }
            return bRetVal;
        }
        #endregion

        //search whether there is a feature command between start and end
        public bool CheckExecutePartNeedMotion(int start, int end)
        {
            // Returns true when any command from start through end is a feature or construct
            // feature. The do/while always examines start, even when start is greater than end.
            bool result = false;
            int index = start;
            do
            {
                Command command = m_commandList[index];
                if (command is CommandFeature
                    || command is ConstructCommandFeature)
                {
                    result = true;
                    break;
                }
                index++;
            } while (index <= end);
            return result;
        }
        /// <summary>
        /// Search backward from the given command till we find the last
        /// command select clearance plane    4.0    ---
        /// @param cmd the command to search for a clearance plane
        /// @return return a FeaturePlane , which can hold a clearance plane parameter, null if not found
        /// </summary>
        public FeaturePlane SearchClearancePlaneForCommand(Command cmd)
        {
            // Walks back from cmd itself, or from the last command for null. When a clearance
            // plane command is found, returns a new FeaturePlane holding its face and height with
            // use set; otherwise returns null.
            FeaturePlane plane = null;
            Command clpCmd = null;
            if (cmd == null)
                cmd = m_commandList[CommandsCount - 1];

            while (cmd != null)
            {
                if (cmd.Type == CommandType.PCD_Clearance_Plane
                    || cmd.Type == CommandType.PCD_Cylinder_Clearance_Plane)
                {
                    clpCmd = cmd;
                    break;
                }
                cmd = cmd.PrevCommand;
            }

            if (clpCmd != null)
            {
                plane = new FeaturePlane();
                plane.Face = ((CommandClearancePlane)clpCmd).ClearancePlaneFace;
                plane.Height = ((CommandClearancePlane)clpCmd).ClearancePlaneHeight;
                plane.ClearancePlaneUse = true;
            }

            return plane;
        }
        /// <summary>
        /// Search backward from the given command till we find the last
        /// command select clearance plane
        /// @param cmd the command to search for a clearance plane
        /// @return return a CommandSelectClearancePlane,if not found, return null
        /// </summary>
        public Command SearchEffectiveClearancePlane(Command cmd)
        {
            // Null, work offset and probe select commands give null without searching; otherwise
            // the walk back includes cmd itself.
            Command command = null;
            if (cmd == null)
                return command;
            if (cmd.Type == CommandType.PCD_Select_Work_Offset || cmd.Type == CommandType.PCD_Select_Probe)
                return command;

            while (cmd != null)
            {
                if (cmd.Type == CommandType.PCD_Clearance_Plane
                    || cmd.Type == CommandType.PCD_Cylinder_Clearance_Plane)
                {
                    command = cmd;
                    break;
                }
                cmd = cmd.PrevCommand;
            }
            return command;
        }

        /// <summary>
        /// Searches the current program for a 'bigger' clearance plane
        /// </summary>
        public bool IsClearancePlaneOK(Command insertedafter, Command targetcmd)//4.0
        {
            // Decides whether target fits after insertedafter, judged by clearance plane.
            // Move-to-calibration and clearance plane features always fit. Other features fit when
            // a plane is in force at the insert point and their GetSafeHeight value is at most its
            // height: with a plane height of 50, a value of 30 fits and 60 does not. With no
            // plane, only a probe select fits. A ConstructCommand that is not a CommandFeature
            // always fits, and anything else does not.
            bool bRetVal = false;
            FeaturePlane sourceCLPPlane = SearchClearancePlaneForCommand(insertedafter);
            CommandFeature targetCLPCmd = targetcmd as CommandFeature;
            if (targetCLPCmd != null)//4.0 clp allow insert
            {
                if (targetCLPCmd.Type == CommandType.PCD_Move_Point
                    || targetCLPCmd.Type == CommandType.PCD_Clearance_Plane
                    || targetCLPCmd.Type == CommandType.PCD_Cylinder_Clearance_Plane)
                {
                    bRetVal = true;
                }
                else if (sourceCLPPlane != null)
                {
                    if (targetCLPCmd.GetSafeHeight() <= sourceCLPPlane.Height)
                        bRetVal = true;
                }
                else if (targetcmd.Type == CommandType.PCD_Select_Probe)//4.0 CLP can insert before probe
                {
                    bRetVal = true;
                }
            }
            else if(targetcmd is ConstructCommand)
            {
                bRetVal = true;
            }
            return bRetVal;
        }

        /// <summary>
        /// Reads the height from the clearance plane command found by SearchEffectiveCLP scanning
        /// back from cmdIndex.
        /// </summary>
        public double GetEffectiveCLPHeight(int cmdIndex)
        {
            return (SearchEffectiveCLP(cmdIndex) as CommandFeature).ClearancePlaneHeight;
        }
        /// <summary>
        /// Check whether the tool number (PocketNumber) has been attached to a command SelectProbe
        /// </summary>
        /// <returns>if found a command SelectProbe, return true, else return false</returns>
        public bool IsToolNumberAttachedToProbe(int pocket)
        {
            // Compares against each probe select's ProbeObject.PocketNumber and stops at the first
            // match.
            bool bRetVal = false;
            foreach (Command cmd in m_commandList)
            {
                if (cmd.Type == CommandType.PCD_Select_Probe)
                {
                    if (((CommandSelectProbe)cmd).ProbeObject.PocketNumber == pocket)
                    {
                        bRetVal = true;
                        break;
                    }
                }
            }
            return bRetVal;
        }
        /// <summary>
        /// Search commands and find one of the given type
        /// </summary>
        /// <param name="cmdType">type of command to search for</param>
        /// <param name="bSequence">starting from first command to last</param>
        /// <returns>command found in list; null if not found</returns>
        private Command SearchCommand(CommandType cmdType, bool bSequence)
        {
            // Whole-list search; the index overload sets the direction.
            return SearchCommand(0, cmdType, bSequence);
        }
        /// <summary>
        /// Starts from startCmd's list position, found by reference.
        /// </summary>
        private Command SearchCommand(Command startCmd, CommandType cmdType, bool bSequence)
        {

            int index = GetCommandIndex(startCmd);
            return SearchCommand(index, cmdType, bSequence);

        }
        /// <summary>
        /// With bSequence, the scan runs forward from startIndex and returns the first match.
        /// Without it, the scan runs backward from the last command down to startIndex and returns
        /// the last match. Null when nothing matches.
        /// </summary>
        private Command SearchCommand(int startIndex, CommandType cmdType, bool bSequence)
        {
            Command searchedCmd = null;
            int cmdCnt = m_commandList.Count;

            if (bSequence)
            {
                for (int i = startIndex; i < cmdCnt; i++)
                {
                    Command cmd = m_commandList[i];
                    if (cmd.Type == cmdType)
                    {
                        searchedCmd = cmd;
                        break;
                    }
                }
            }
            else
            {
                for (int i = (cmdCnt - 1); i >= startIndex; i--)
                {
                    Command cmd = m_commandList[i];
                    if (cmd.Type == cmdType)
                    {
                        searchedCmd = cmd;
                        break;
                    }
                }
            }
            return searchedCmd;
        }
        /// <summary>
        /// returns the last command select probe in the list; null if not found
        /// </summary>
       public CommandSelectProbe getLastProbe()
        {
            // Backward search over the whole list, so the probe select nearest the end is
            // returned.
            Command searchedCmd = SearchCommand(CommandType.PCD_Select_Probe, false);
            if (searchedCmd != null)
            {
                return searchedCmd as CommandSelectProbe;
            }
            else
                return null;
        }
        /// <summary>
        /// Searches commands in command list backwards from position to the first 
        /// command select probe
        /// </summary>
        /// <param name="pos">
        /// position in m_commandlist from which to search backwards
        /// </param>
        /// <returns>command found (if nothing found return null)</returns>
        public Command SearchEffectiveProbe(int pos, bool probeCommandOnly)//4.0  active probe may be stand probe or mill turn probe or millturn master probe
        {
            // Scans backwards from pos itself. On a mill-turn machine with probeCommandOnly false,
            // a RotateMasterTool or RotateTable command also ends the search and is returned.
            Command cmdProbe = null;
            while (pos >= 0)
            {
                cmdProbe = GetCommand(pos);
                if ((Core.MachineManager.isMillTurn()
                        && (!probeCommandOnly)
                        && (cmdProbe.Type == CommandType.PCD_ROTATE_HEAD || cmdProbe.Type == CommandType.PCD_Table_Rotation))
                    || (cmdProbe.Type == CommandType.PCD_Select_Probe))
                    break;
                pos--;
            }
            return cmdProbe;
        }

        /// <summary>
        /// returns the last command select probe seen - null if not found
        /// </summary>
        public Command getLastProbe(bool probeCommandOnly)
        {
            // Backward search starting from the last command.
            return SearchEffectiveProbe(CommandsCount-1, probeCommandOnly);

        }

        /// <summary>
        /// Search backward from a position in the command queue to
        /// find a move rotary axes command
        /// </summary>
        /// <param name="pos">position in queue to start search</param>
        /// <returns>command found (if nothing found return null)</returns>
        public Command SearchEffectiveMoveRotaryAxes(int pos)
        {
            // Scans backwards from pos itself and stops at the first MoveRotationAxes.
            Command cmdMoveRotaryAxes = null;
            while (pos >= 0)
            {
                cmdMoveRotaryAxes = GetCommand(pos);
                if (cmdMoveRotaryAxes.Type == CommandType.PCD_MOVE_ROTARY_AXES)
                    break;
                pos--;
            }
            return cmdMoveRotaryAxes;
        }

        /// <summary>
        /// returns the pocket number of the tool by examining the 
        /// effective probe
        /// </summary>
        public int GetEffectiveProbePocket(int cmdIndex)
        {
            // Returns -1 when the command found is not a probe select.
            CommandSelectProbe cmdSelTool = SearchEffectiveProbe(cmdIndex, true) as CommandSelectProbe;
            if (cmdSelTool != null)
                return cmdSelTool.ProbeObject.PocketNumber;
            else
                return -1;
        }          
        

        /// <summary>
        /// determines whether command can be inserted after cmdIndex (before cmdIndex+1)
        /// iterates through commands before and after insert point to determine if ok
        /// </summary>
        /// <param name="insertafter">command after which target is to be inserted</param>
        /// <param name="target">command to insert</param>
        /// <returns>true if allowed</returns>
        public bool IsFittingPositionForCommand(Command insertafter, Command target)
        {
            // Rejects null input. Walking back from insertafter, which is included, placement
            // fails when any of those commands reports target through HasDependent. Walking
            // forward from the command after insertafter, it fails when target reports any of them
            // through HasDependent. Both walks follow the Prev/Next links.
            bool bRetVal = true;
            if (target == null || insertafter == null)
                return false;
            
            //iterate from insert point back to start to command list
            Command cmdIter = insertafter;
            while (cmdIter != null)
            {
               if (cmdIter.HasDependent(target))
                {
                    bRetVal = false;
                    break;
                }
                cmdIter = cmdIter.PrevCommand;
            }
            if (bRetVal)
            {
                //iterate from insert point to last command in list
                cmdIter = insertafter.NextCommand;
                while (cmdIter != null)
                {
                    if (target.HasDependent(cmdIter))
                    {
                        bRetVal = false;
                        break;
                    }
                    cmdIter = cmdIter.NextCommand;
                }
            }
            return bRetVal;
        }

 
        /// <summary>
        /// Nearest earlier command with the same Type as cmd, found by index; null when cmd is
        /// first, absent, or has no earlier match.
        /// </summary>
        private Command getPreCommandWithType(Command cmd)
        {
            Command retCmd = null;
            int cmdIndex = GetCommandIndex(cmd);
            while (--cmdIndex >= 0)
            {
                Command theCommand = GetCommand(cmdIndex);
                if (theCommand != null && theCommand.Type == cmd.Type)
                {
                    retCmd = theCommand;
                    break;
                }
            }
            return retCmd;
        }

        /// <summary>
        /// Clears the list of commands - without closing explicitely open files.
        /// </summary>
        public void RemoveAll()
        {
            // Only the list is cleared; the removed commands keep their Prev/Next links, and the
            // program is not marked dirty.
            m_commandList.Clear();
        }

        /// <summary>
        /// Removes the given commands from the execution list.
        /// </summary>
        public bool RemoveCommand(Command command)
        {
            // Removal goes by display name, so the first command with that name is removed even
            // when it is a different object.
            return RemoveCommand(command.DisplayName);
        }

        /// <summary>
        /// Removes the first command whose display name compares equal with the culture-sensitive
        /// CompareTo, once IsRemoveAllowed agrees; a refusal returns false. The neighbours are then
        /// linked to each other. Removing inside the foreach works only because the loop breaks
        /// right after it. A removed work offset command resets the active work offset to a new
        /// empty WorkOffsets.
        /// </summary>
        public bool RemoveCommand(string strDispName)
        {
            bool res = false;
            if (CommandsCount > 0)
            {
                foreach (Command cmd in m_commandList)
                {
                    if (cmd.DisplayName.CompareTo(strDispName) == 0)
                    {
                        #region"---4.0 Only allow remove selected commands---"
                        if (!IsRemoveAllowed(cmd))
                            return false;
                        #endregion
                        Command preCommand = cmd.PrevCommand;
                        Command nextCommand = cmd.NextCommand;
                        if (preCommand != null)
                        {
                            preCommand.NextCommand = nextCommand;
                        }
                        if (nextCommand != null)
                        {
                            nextCommand.PrevCommand = preCommand;
                        }
                        m_commandList.Remove(cmd);
                        Core.GlobalManager.SetDirty();
                        if (cmd.Type == CommandType.PCD_Select_Work_Offset)
                        {
                            WorkOffsets emptyWorkOffset = new WorkOffsets();
                            Core.GlobalManager.ChangeActiveWorkOffset(emptyWorkOffset);
                        }
                        res = true;
                        break;
                    }
                }
            }
            return res;

        }

        /// <summary>
        /// Returns the index in the command list of the command requested.
        /// Inverse of GetCommand.
        /// 
        /// @return -1 if the command isn't found otherwise a non-negative integer.
        /// </summary>
        public int GetCommandIndex(string cmdText)
        {
            // Looks the command up by display name first, then returns its position found by
            // reference.
            Command cmd = GetCommand(cmdText);
            if (cmd != null)
                return GetCommandIndex(cmd);
            else
                return -1;
        }

        /// <summary>
        /// Reference comparison; -1 when the command is absent.
        /// </summary>
        public int GetCommandIndex(Command command)
        {
            int cnt = -1;
            foreach (Command cmd in m_commandList)
            {
                cnt++;
                if (cmd == command)
                {
                    return cnt;
                }
            }
            return -1;
        }

        /// <summary>
        /// Get the command index as the biggest oene of its command array
        /// </summary>
        /// <param name="command"></param>
        /// <returns></returns>
        public int GetDependentIndex(Command command)
        {
            // For a ConstructCommand, returns the highest list position among the commands it
            // holds, ignoring members that are not in this program. For any other command, returns
            // its own position. Example: a construct using commands at 2 and 7 gives 7. Null, or
            // no member found, gives -1.
            int nRetVal = -1;
            int nIndex = -1;
            if (command == null)
                return nRetVal;

            //if command is Contruct command, we need to check all comamnd list inside
            // this command
            if (command is ConstructCommand)
            {
                ConstructCommand constructCommand = command as ConstructCommand;
                if (constructCommand != null)
                {
                    foreach (Command cmd in constructCommand.CommandList)
                    {
                        if (cmd != null)
                        {
                            nIndex = GetCommandIndex(cmd);
                            if (nRetVal < nIndex)
                                nRetVal = nIndex;
                        }
                    }
                }
            }
            else
            {
                nRetVal = GetCommandIndex(command);
            }

            return nRetVal;
        }

        /// <summary>
        /// Returns the given command given the index.
        /// </summary>
        /// <param name="index"></param>
        /// <returns></returns>
        public Command GetCommand(int index)
        {
            // Walks the list to position index; a negative or too-large index gives null rather
            // than an exception.
            int cnt = -1;
            Command retCommand = null;
            foreach (Command cmd in m_commandList)
            {
                cnt++;
                if (cnt == index)
                {
                    retCommand = cmd;
                    break;
                }
            }
            return retCommand;
        }

        /// <summary>
        /// Returns the given command given the display name.
        /// </summary>
        public Command GetCommand(string strDispName)
        {
            // An empty name never matches; otherwise the first command whose display name compares
            // equal is returned.
            Command retCommand = null;
            if (strDispName == "")
                return retCommand;

            foreach (Command cmd in m_commandList)
            {
                if (cmd.DisplayName.CompareTo(strDispName) == 0)
                {
                    retCommand = cmd;
                    break;
                }
            }
            return retCommand;
        }

        /// <summary>
        /// Returns the previous command from the given one.
        /// Null if this is the first command.
        /// </summary>
        public Command GetPrevCommand(Command cmd)
        {
            // Null for the first command or for one not in the list.
            Command retVal = null;
            int idx = this.GetCommandIndex(cmd);
            if (idx > 0)
                retVal = GetCommand(idx - 1);

            return retVal;
        }
        #region--------- Implementatin of CommandName   ---
        /// <summary>
        /// Also stores the chosen number in cmd.FeatureTypeUsedIndex, so call it before AddCommand.
        /// IsCommandInList compares that number, and GetTypeIndex skips it for the next command of
        /// the same category.
        /// </summary>
        public string get_CommandName(Command cmd)
        {
            int index = 0;
            string str = getFeatureDisplayName(cmd.Type, out index);
            cmd.FeatureTypeUsedIndex = index;

            return str;
        }

        /// <summary>
        /// The number is unique within the category, while the name uses the exact type. Example:
        /// with a MeasureBore numbered 1 in the list, a new MeasureBoss in the same circle category
        /// gets 2 and the name PCD_NAME_CIRCLE + "2" + PCD_NAME_BOSS.
        /// </summary>
        public string getFeatureDisplayName(CommandType featType, out int index)
        {
            index = GetTypeIndex(getCategoryType(featType));
            return CreateName(featType, index);
        }
        /// <summary>
        /// Returns the category of feature - combines into a single category based on conceptual
        /// design.  Also sorts the measurable categories
        /// </summary>
        /// <param name="featType"></param>
        /// <returns></returns>
        private CommandType getCategoryType(CommandType featType)
        {
            // Groups related types into one numbering category. Types without a case, and those
            // mapped to themselves, keep their own type as the category.
            CommandType type = featType;
            switch (featType)
            {
                case CommandType.PCD_Circle_Bore: 
                case CommandType.PCD_Circle_Boss: 
                case CommandType.PCD_Circle_Shaft:
                    type = CommandType.PCD_Circle;
                    break;
                case CommandType.PCD_Cone_Inside:
                case CommandType.PCD_Cone_Outside:
                    type = CommandType.PCD_Cone;
                    break;
                case CommandType.PCD_Corner_Inside:
                case CommandType.PCD_Corner_Outside:
                    type = CommandType.PCD_Corner;
                    break;
                case CommandType.PCD_Cylinder_Bore:
                case CommandType.PCD_Cylinder_Boss:
                    type = CommandType.PCD_Cylinder;
                    break;
                case CommandType.PCD_Line:
                    type = CommandType.PCD_Category_Line;
                    break;
                case CommandType.PCD_Point:
                case CommandType.PCD_Skewed_Point:
                    type = CommandType.PCD_Category_Point;
                    break;
                case CommandType.PCD_Clearance_Plane:
                case CommandType.PCD_Cylinder_Clearance_Plane:
                    type = CommandType.PCD_Category_Clearance;
                    break;
                case CommandType.PCD_Construct_Point:
                case CommandType.PCD_Construct_Line:
                case CommandType.PCD_Construct_Circle:
                case CommandType.PCD_Construct_Cylinder:
                    type = CommandType.PCD_Constructed_Feature;
                    break;
                case CommandType.PCD_Keyway:
                    type = CommandType.PCD_Keyway;
                    break;
                case CommandType.PCD_Key:
                    type = CommandType.PCD_Key;
                    break;
                case CommandType.PCD_Flat:
                    type = CommandType.PCD_Flat;
                    break;
                case CommandType.PCD_Curve3D:
                    type = CommandType.PCD_Curve3D;
                    break;
                default:
                    break;
            }

            return type;

        }

        /// <summary>
        /// Name built from resource strings plus the per-category number. Calibration commands and
        /// the spindle select get a fixed name without a number; MMMachine and types not listed
        /// give an empty string.
        /// </summary>
        private string CreateName(CommandType featType, int cmdIndex)
        {
            int iIndex = cmdIndex;//feature type index
            string retVal = "";
            switch (featType)
            {
                case CommandType.PCD_Circle_Bore:
                    retVal = StringRes.PCD_NAME_CIRCLE + iIndex.ToString() + StringRes.PCD_NAME_BORE;
                    break;
                case CommandType.PCD_Circle_Boss:
                    retVal = StringRes.PCD_NAME_CIRCLE + iIndex.ToString() + StringRes.PCD_NAME_BOSS;
                    break;
                case CommandType.PCD_Circle_Shaft:
                    retVal = StringRes.PCD_NAME_CIRCLE + iIndex.ToString() + StringRes.PCD_NAME_SHAFT;
                    break;
                case CommandType.PCD_Construct_Circle:
                    retVal = StringRes.PCD_NAME_CIRCLE + iIndex.ToString() + StringRes.PCD_NAME_CIRCLE_CONSTRUCTED;
                    break;
                case CommandType.PCD_Construct_Cylinder:
                    retVal = StringRes.PCD_CYLINDER + iIndex.ToString() + StringRes.PCD_NAME_CIRCLE_CONSTRUCTED;
                    break;
                case CommandType.PCD_Plane:
                    retVal = StringRes.PCD_PLANE + iIndex.ToString() ;
                    break;
                case CommandType.PCD_Point:
                case CommandType.PCD_Skewed_Point:
                    retVal = StringRes.PCD_MSG_POINT.ToUpper() + iIndex.ToString() ;
                    break;
                case CommandType.PCD_Construct_Point:
                    retVal = StringRes.PCD_MSG_POINT.ToUpper() + iIndex.ToString() + StringRes.PCD_NAME_CIRCLE_CONSTRUCTED;
                    break;
                case CommandType.PCD_Line:
                    retVal = StringRes.LINE_FEATURE.ToUpper() + iIndex.ToString() ;
                    break;
                case CommandType.PCD_Construct_Line:
                    retVal = StringRes.LINE_FEATURE.ToUpper() + iIndex.ToString() + StringRes.PCD_NAME_CIRCLE_CONSTRUCTED;
                    break;
                case CommandType.PCD_Cylinder_Bore:
                    retVal = StringRes.PCD_CYLINDER + iIndex.ToString() + StringRes.PCD_NAME_BORE;
                    break;
                case CommandType.PCD_Cylinder_Boss:
                    retVal = StringRes.PCD_CYLINDER + iIndex.ToString() + StringRes.PCD_NAME_BOSS;
                    break;
                case CommandType.PCD_Cone_Inside:
                    retVal = StringRes.PCD_CONE + iIndex.ToString() + StringRes.PCD_NAME_INSIDE;
                    break;
                case CommandType.PCD_Cone_Outside:
                    retVal = StringRes.PCD_CONE + iIndex.ToString() + StringRes.PCD_NAME_OUTSIDE;
                    break;
                case CommandType.PCD_Web:
                    retVal = StringRes.PCD_WEB + iIndex.ToString() ;
                    break;
                case CommandType.PCD_Pocket:
                    retVal = StringRes.PCD_MSG_POCKET.ToUpper() + iIndex.ToString() ;
                    break;
                case CommandType.PCD_Corner_Outside:
                    retVal = StringRes.PCD_CORNER + iIndex.ToString() + StringRes.PCD_NAME_OUTSIDE;
                    break;
                case CommandType.PCD_Corner_Inside:
                    retVal = StringRes.PCD_CORNER + iIndex.ToString() + StringRes.PCD_NAME_INSIDE;
                    break;
                case CommandType.PCD_Sphere_Outside:
                    retVal = StringRes.MSG_SPHERE.ToUpper() + iIndex.ToString() ;
                    break;
                case CommandType.PCD_Keyway:
                    retVal = StringRes.PCD_KEYWAY + iIndex.ToString() ;
                    break;
                case CommandType.PCD_Key:
                    retVal = StringRes.PCD_KEY.ToUpper() + iIndex.ToString() ;
                    break;
                case CommandType.PCD_Flat:
                    retVal = StringRes.PCD_FLAT + iIndex.ToString() ;
                    break;
                case CommandType.PCD_Curve3D:
                    retVal = StringRes.PCD_CURVE + iIndex.ToString();
                    break;
                case CommandType.PCD_Sphere_Calibration:
                    retVal = StringRes.PCD_TITLE_SPHERE_CALIBRATION;
                    break;
                case CommandType.PCD_Ring_Calibration:
                    retVal = StringRes.PCD_TITLE_RING_CALIBRATION;
                    break;
                case CommandType.PCD_RotTable_Calibration:
                    retVal = StringRes.PCD_ROTTABLE_CALIBRATION;
                    break;
                case CommandType.PCD_MILLTURN_FIND_SPHERE_CENTER:
                    retVal = StringRes.PCD_TITLE_MILL_TURN_PRB_CAL;
                    break;
                case CommandType.PCD_Move_Point:
                    retVal = StringRes.PCD_MOVE + iIndex.ToString();
                    break;
                case CommandType.PCD_Table_Rotation:
                    retVal = StringRes.PCD_ROTATE_TABLE + iIndex.ToString();
                    break;
                case CommandType.PCD_ROTATE_HEAD:
                    retVal = StringRes.PCD_ROTATE_HEAD + iIndex.ToString();
                    break;
                case CommandType.PCD_Clearance_Plane:
                    retVal = StringRes.PCD_CLEARANCE_PLANE.ToUpper() + iIndex.ToString() ;
                    break;
                case CommandType.PCD_Cylinder_Clearance_Plane:
                    retVal = StringRes.PCD_CYLINDER_CLEARANCE_PLANE + iIndex.ToString();
                    break;

                case CommandType.PCD_Select_Work_Offset:
                    retVal = StringRes.PCD_WORK_OFFSET + iIndex.ToString();
                    break;
                case CommandType.PCD_Select_Probe:
                    retVal = StringRes.PCD_PROBE + iIndex.ToString() ;
                    break;

                case CommandType.PCD_Dimension_Angle:
                    retVal = StringRes.PCD_ANGLE + iIndex.ToString();
                    break;
                case CommandType.PCD_Dimension_Parallelism:
                    retVal = StringRes.PCD_MSG_PARALLELISM.ToUpper() + iIndex.ToString() ;
                    break;
                case CommandType.PCD_Dimension_Perpendicularity:
                    retVal = StringRes.PCD_MSG_PERPENDICULARITY.ToUpper() + iIndex.ToString() ;
                    break;
                case CommandType.PCD_Dimension_Distance:
                    retVal = StringRes.PCD_NAME_DISTANCE + iIndex.ToString() ;
                    break;
                case CommandType.PCD_Location_Concentricity:
                    retVal =  StringRes.PCD_MSG_CONCENTRICITY.ToUpper() + iIndex.ToString() ;
                    break;
                case CommandType.PCD_Update_Work_Offset_With_Features:
                    retVal = StringRes.PCD_NAME_UPDATE_WORK_OFFSET + iIndex.ToString();
                    break;
                case CommandType.PCD_G68_Rotate_Coordinate:
                    retVal = StringRes.PCD_NAME_G68 + iIndex.ToString();
                    break;
                case CommandType.PCD_Write_Variable:
                    retVal = StringRes.PCD_NAME_WRITE_VAR + iIndex.ToString();
                    break;
                case CommandType.PCD_Update_Tool_Length:
                    retVal = StringRes.PCD_TITLE_UPDATE_TOOL_OFFSET + iIndex.ToString();
                    break;
                case CommandType.PCD_MOVE_ROTARY_AXES:
                    retVal = StringRes.PCD_MOVE_ROTARY_AXES + iIndex.ToString();
                    break;
                case CommandType.PCD_Select_Spindle:
                    retVal = StringRes.PCD_STRING_ACTIVE_SPINDLE;
                    break;
                case CommandType.MMMachine:
                default:
                    break;
            }
            return retVal;
        }
        #endregion
        /// <summary>
        /// true if this program has a work offset activated
        /// </summary>
        public bool HasWorkOffset
        {
            get
            {
                bool bRetvalue = false;
                if (SearchCommand(CommandType.PCD_Select_Work_Offset, true) != null)
                    bRetvalue = true;
                return bRetvalue;
            }
        }

        /// <summary>
        /// True when any spindle select command exists; Load checks it so a spindle select is added
        /// only once.
        /// </summary>
        public bool HasSpindle
        {
            get
            {
                bool bRetvalue = false;
                if (SearchCommand(CommandType.PCD_Select_Spindle, true) != null)
                    bRetvalue = true;
                return bRetvalue;
            }
        }

        /// <summary>
        /// True when any MoveRotationAxes command exists; the worker thread reads it through the
        /// current program when deciding on the rotary replay step.
        /// </summary>
        public bool HasRotaryAxes
        {
            get
            {
                bool bRetvalue = false;
                if (SearchCommand(CommandType.PCD_MOVE_ROTARY_AXES, true) != null)
                    bRetvalue = true;
                return bRetvalue;
            }
        }

        /// <summary>
        /// true if this program has a clearance plane
        /// </summary>
        public bool HasClearancePlane
        {
            get
            {
                bool bRetvalue = false;
                if (SearchCommand(CommandType.PCD_Clearance_Plane, true) != null)
                    bRetvalue = true;
                return bRetvalue;
            }
        }

        /// <summary>
        /// true if this program has a probe
        /// </summary>
        public bool HasProbe
        {
            get
            {
                bool bRetvalue = false;
                if (SearchCommand(CommandType.PCD_Select_Probe, true) != null)
                    bRetvalue = true;
                return bRetvalue;
            }
        }

        /// <summary>
        /// Returns the index of the last probe select. The loop also stops at 0, so 0 is returned
        /// when none exists or the list is empty.
        /// </summary>
        private int getLastProbeIndex()
        {
            int idx = m_commandList.Count;
            while (idx > 0)
            {
                idx--;
                if ((GetCommand(idx)).Type == CommandType.PCD_Select_Probe)
                    break;
            }
            return idx;
        }
        /// <summary>
        /// Checks whether the machine rotary axes are at the positions of the last rotary axes definition
        /// and, for a sub-spindle, whether the stroke end position is unchanged.
        /// </summary>
        /// <param name="errMsg"></param>
        /// <returns></returns>
        public bool CheckTableNotUnderCurMoveRotaryAxes(out string errMsg)
        {
            // Returns true at once on machines with three axes or fewer. Otherwise the machine
            // counters, less the A, B and C work offset of the last rotary axes definition, are
            // compared per machine rotary axis with that definition's angles. Each axis's distance
            // from A_AXIS indexes both arrays. Example: definition angle 45, offset 10, counter 55
            // gives 55 - 10 = 45, which matches. Without a definition the expected angles are all
            // 0 and nothing is subtracted.
            errMsg = string.Empty;
            if (!Core.MachineManager.IsAxesMoreThan3Machine)
                return true;

            //get rotary axes done commands, and check if the rot axes position are same with machine.
            CommandMoveRotaryAxes moveRTAxesDef = getLastRTAxesDef();

            bool bWorkOffsetOK = true;
            MachineAxes machPosNoWKO = new MachineAxes();
            Core.MachineManager.GetCounters(ref machPosNoWKO);
            if (moveRTAxesDef != null)
            {
                machPosNoWKO.A -= moveRTAxesDef.WorkOffset.gAxes.A;
                machPosNoWKO.B -= moveRTAxesDef.WorkOffset.gAxes.B;
                machPosNoWKO.C -= moveRTAxesDef.WorkOffset.gAxes.C;
            }

            //if wrong, report error
            double[] rtAngles = new double[3];
            double strokeEndPosition = 0.0;

            if (moveRTAxesDef != null)
            {
                moveRTAxesDef.RotAngles.CopyTo(rtAngles, 0);
                strokeEndPosition = moveRTAxesDef.StrokeEndPosition;
            }

            MachineManager machMgr = Core.MachineManager;
            List<RotaryAxisData> rotAxes = new List<RotaryAxisData>();
            machMgr.GetRotaryAxesFromMachine(out rotAxes);
            for (int i = 0; i < rotAxes.Count; i++)
            {
                RotaryAxisData rtAxesData = rotAxes[i];

                int rtAxesIndex = rtAxesData.AxisName - MachineAxesEnum.A;

                // The first mismatch logs the expected and current angle and ends the check with
                // the table position message.
                if (!NCMath.CheckRotAnglesSame(rtAngles[rtAxesIndex], machPosNoWKO.ABC[rtAxesIndex]))
                {
                    Utilities.LogFileOutput.Bugout.WriteFile(Utilities.LogFileOutput.DebugLevels.Important, "Expected Machine Rotary Axes {0} Angle is: {1}, Current Angle is: {2}.",
                        rtAxesData.AxisName, rtAngles[rtAxesIndex], machPosNoWKO.ABC[rtAxesIndex]);

                    bWorkOffsetOK = false;
                    break;
                }
            }

            if (!bWorkOffsetOK)
            {
                errMsg = StringRes.MSG_TABLE_WRONG_POS_UNDER_FFM;
            }
            else if (Core.GlobalManager.IsSubSpindle)
            {
                //for sub-spindle, need check if main or sub spindle is flipped through checking strokeendposition value.
                double curStrokeEndPosition = machMgr.GetCurrentStrokeEndPosition();
                LogFileOutput.Bugout.WriteFile(DebugLevels.Debug, "[CheckTableNotUnderCurMoveRotaryAxes] NCG Program used StrokeEnd = {0}, Current StrokeEnd={1}.",
                    strokeEndPosition, curStrokeEndPosition);
                // The sub-spindle check runs only when all angles matched; a different stroke end
                // position gives its own message.
                if (!NCMath.CheckDoubleClosetoSame(strokeEndPosition, curStrokeEndPosition))
                {
                    bWorkOffsetOK = false;
                    errMsg = StringRes.MSG_W_POSITION_WRONG_UNDER_MOVE_AXES;
                }                
            }

            return bWorkOffsetOK;

        }

        /// <summary>
        /// Check measure feature is allowed---in multiaxis, a work offset is needed and the rotary axes definition
        /// must be followed by a clearance plane
        /// </summary>
        /// <param name="cmdToSearchFrom"></param>
        /// <returns></returns>
        public bool isMeasureFeatureAllowed(Command cmdToSearchFrom = null)
        {
            // On machines with more than three axes, measuring needs a work offset command and a
            // rotary axes definition whose next command is in the clearance plane category. The
            // definition is the one before cmdToSearchFrom, or the last in the program when none
            // is given. On other machines, a work offset command and a CommandSelectClearancePlane
            // anywhere in the list are enough, in any order.
            bool bMeasureAllowed = false;

            if (Core.MachineManager.IsAxesMoreThan3Machine)
            {
                if (this.HasWorkOffset)
                {
                    CommandMoveRotaryAxes rotAxesDef;
                    if (cmdToSearchFrom != null)
                    {
                        rotAxesDef = getRotaryAxesDefByCommand(cmdToSearchFrom);
                    }
                    else
                    {
                        rotAxesDef = getLastRTAxesDef();
                    }
                    if (rotAxesDef != null)
                    {

                        if (rotAxesDef.NextCommand != null && rotAxesDef.NextCommand.CategoryType == CommandType.PCD_Category_Clearance)
                            bMeasureAllowed = true;
                    }
                }
            }
            else
            {
                if (this.HasWorkOffset && SearchCommand(CommandType.PCD_Clearance_Plane, true) != null)
                    bMeasureAllowed = true;
            }

            return bMeasureAllowed;
        }

        /// <summary>
        /// Gets a list of feature commands from the current location backwards in the queue
        /// to the last move rotary axes command
        /// </summary>
        /// <param name="Command">command from which to start search</param>
        /// <returns>list of of feature commands</returns>
        public List<Command> GetBlockFeaturesBefore(Command cmd)
        {
            // Starts at cmd's position, or at the last command when IsCommandInList finds no
            // command of the same type and number. It walks back collecting commands that are both
            // features and surface features, and the first MoveRotationAxes ends the walk. The
            // result runs from nearest to farthest.
            List<Command> cmdList = new List<Command>();

            // start with last command in list
            int cnt = CommandList.Count;
            if (IsCommandInList(cmd))
            {
                cnt = GetCommandIndex(cmd);
            }
            else
            {
                cnt = GetCommandIndex(LastCommand);
            }
            for (int i = cnt; i >= 0; --i)
            {
                Command command = GetCommand(i);
                if (command.IsFeature() && command.IsSurfaceFeature())
                {
                    cmdList.Add(command);
                }
                else if (command.Type == CommandType.PCD_MOVE_ROTARY_AXES)
                {
                    break;
                }
            }

            return cmdList;
        }

        public bool Save(XmlDocument xmlDoc, XmlNode xmlParent)
        {
            // Writes the count and comment as attributes on xmlParent, then the global settings,
            // then one Command child per command carrying its type name, which Load parses back
            // with Enum.Parse. Any exception is logged and gives false, leaving whatever elements
            // were already appended.
            bool result = false;

            try
            {
                XMLUtilities.AddAttribute(xmlDoc, xmlParent as XmlElement, "CommandCount", CommandsCount, true);
                XMLUtilities.AddAttribute(xmlDoc, xmlParent as XmlElement, "Comment", Comment, true);
                Core.GlobalManager.Save(xmlDoc, xmlParent, true);

                for (int i = 0; i < this.CommandsCount; ++i)
                {
                    Command cmd = GetCommand(i);
                    if (cmd is CommandFeature)
                    {
                        //every command feature should be update its speed values before being saved
                        (cmd as CommandFeature).UpdateMotionSpeed();
                    }
                    XmlElement commandElement = xmlDoc.CreateElement("Command");
                    xmlParent.AppendChild(commandElement);
                    XMLUtilities.AddAttribute(xmlDoc, commandElement, "CommandType", cmd.Type.ToString(), true);
                    cmd.Save(xmlDoc, commandElement);
                }
                result = true;
            }
            catch (Exception ex)
            {
                Bugout.WriteException(ex);
                Console.WriteLine("Save Program --- Failed.");
                Bugout.CreateException(ex);
            }

            return result;
        }       

        /// <summary>
        /// The comment attribute is read only for file versions above 6; older versions give an
        /// empty string.
        /// </summary>
        public string LoadComment(XmlDocument xmlDoc, XmlElement xmlParent, int versionNumber)
        {
            string myComment = string.Empty;
            if (versionNumber > 6)
            {
                XMLUtilities.GetAttribute(xmlDoc, xmlParent, "Comment", out myComment);
            }
            return myComment;
        }

        public bool Load(XmlDocument xmlDoc, XmlElement xmlParent)
        {
            // Set first so AddCommand does not mark the program dirty; every return path sets it
            // back to false.
            m_isLoadingProgram = true;
            bool result = false;

            ErrorManager errMgr = Core.ErrorManager;

            try
            {
                var globalMgr = Core.GlobalManager;
                var progMgr = Core.ProgramsManager;
                // Files above version 213 carry global settings. A failed load of them throws, and
                // the outer catch turns that into a critical error and a false result.
                if (ProgramsManager.LoadedFileVersion > 213)
                {
                    result = globalMgr.Load(xmlDoc, xmlParent, true);

                    if (!result)
                    {
                        m_isLoadingProgram = false;
                        throw new NCGException(ExceptionReason.ProgramSerializationError, StringRes.ERROR_PROGRAM_USE_DIFFERENT_UNIT);
                    }
                }


                #region---Add comment field into program  ---
                if (ProgramsManager.LoadedFileVersion > 6)
                {
                    XMLUtilities.GetAttribute(xmlDoc, xmlParent, "Comment", out m_prgComment);
                }
                #endregion
                #region---Read command count from the program  ---
                int num = 0;
                if (ProgramsManager.LoadedFileVersion > 10)
                    XMLUtilities.GetAttribute(xmlDoc, xmlParent, "CommandCount", out num);
                #endregion

                // copy contents
                XmlNodeList commandlist = xmlDoc.GetElementsByTagName("Command");
                // Counts work offset commands. The Command elements above come from
                // XmlDocument.GetElementsByTagName, which searches the whole document, not only
                // below xmlParent. A second work offset command ends the load with false and keeps
                // the commands added so far.
                int wko_cmd_cnt = 0;
                TipManager tipMgr = Core.TipManager;
                MachineManager machMgr = Core.MachineManager;
                foreach (XmlNode cmdnode in commandlist)
                {
                    XmlElement cmdelem = (XmlElement)cmdnode;
                    if (cmdelem.Name == "Command")
                    {
                        #region"Get the Command Type"
                        string sCmdType = "";
                        XMLUtilities.GetAttribute(xmlDoc, cmdelem, "CommandType", out sCmdType);
                        // The type text written by Save is turned back into the enum value by
                        // name.
                        CommandType cmdType = (CommandType)Enum.Parse(typeof(CommandType), sCmdType);
                        #endregion
                        #region"Creat Subspindle for multi-axis machines"
                        // On machines with more than three axes and a sub spindle, a main spindle
                        // select is created and added before the first probe select when the list
                        // has none yet. HasSpindle is true after that, so later probes add none.
                        if (cmdType == CommandType.PCD_Select_Probe)
                        {
                            if(machMgr.IsAxesMoreThan3Machine && machMgr.HasSubSpindle && !HasSpindle)
                            {
                                Command subSpindle = progMgr.CreateCommand(CommandType.PCD_Select_Spindle, true, false, tipMgr.GetDefaultTip());
                                subSpindle.SelectedSpindle = eSpindleType.Main;
                                subSpindle.DisplayName = get_CommandName(subSpindle);
                                AddCommand(subSpindle);
                            }
                        }

                        // Files using UpdateToolOffset_OLD are loaded as UpdateToolOffset.
                        if (cmdType == CommandType.UpdateToolOffset_OLD)
                        {
                            cmdType = CommandType.PCD_Update_Tool_Length;
                        }
                        #endregion

                        Command currentcommand = progMgr.CreateCommand(cmdType, true, false, tipMgr.GetDefaultTip());

                        try
                        {
                            currentcommand.Load(xmlDoc, cmdelem);

                            if (currentcommand.Type == CommandType.PCD_Select_Work_Offset)
                            {
                                wko_cmd_cnt++;
                                if (wko_cmd_cnt > 1)
                                {
                                    m_isLoadingProgram = false;
                                    return false;
                                }
                                var selWKOCmd = currentcommand as CommandSelectWorkOffset;
                                // With a named offset and a connected machine, the saved axes are
                                // replaced by the machine's current values for that name, and that
                                // offset is made active.
                                if (selWKOCmd.WorkOffset.gName != "" && machMgr.IsConnected())
                                {
                                    MachineAxes savedWorkOffsetTo = new MachineAxes();
                                    machMgr.GetMachineWorkOffset(selWKOCmd.WorkOffset.gName, ref savedWorkOffsetTo);
                                    WorkOffsets wko = new WorkOffsets();
                                    savedWorkOffsetTo.CopyTo(ref wko.gAxes);
                                    wko.gName = selWKOCmd.WorkOffset.gName;
                                    selWKOCmd.WorkOffset = wko;

                                    globalMgr.ChangeActiveWorkOffset(selWKOCmd.WorkOffset);
                                }
                            }
                            else if (currentcommand.Type == CommandType.PCD_Select_Probe)
                            {
                                // A loaded probe select replaces Core.TipManager with its
                                // ProbeObject, whose tip the commands after it take.
                                Core.SetTipManager((currentcommand as CommandSelectProbe).ProbeObject);
                                tipMgr = Core.TipManager;
                            }
                            else if (currentcommand.Type == CommandType.PCD_Select_Spindle)
                            {
                                // A spindle select stores its spindle type in the global manager
                                // and has the machine manager apply it.
                                CommandSelectSpindle selSpindle = currentcommand as CommandSelectSpindle;
                                Core.GlobalManager.SaveSpindleType = selSpindle.SelectedSpindle;
                                machMgr.SetSpindleType();
                            }
                        }
                        catch (NCGException e)
                        {
                            // A command that fails to load with NCGException is reported as a
                            // failure and skipped, and loading goes on with the next element.
                            Bugout.WriteException(e);
                            Bugout.CreateException(e);
                            string msg = String.Format(StringRes.MSG_ERR_SERIALIZATION, sCmdType, currentcommand.DisplayName, e.Message);
                            errMgr.AddError(ErrorLevel.Fatal, FailureReason.SerializationError, msg);
                            Console.WriteLine("  Serialization Error: " + e);
                            continue;
                        }
                        // AddCommand drops a command with the same type and number as one already
                        // loaded, without reporting it; InitializeAfterSerialization runs after
                        // the add either way.
                        AddCommand(currentcommand);
                        #region"---4.0 Initialize command related to part at the end of load---"
                        if (currentcommand is CommandFeature)
                        {
                            (currentcommand as CommandFeature).InitializeAfterSerialization();//put Initialization in the end of the load command list
                        }
                        #endregion
                    }
                }
                result = true;
                #region ---catch---
            }
            catch (NCGException e)
            {
                // An NCGException from outside the per-command block, such as the global settings
                // one, is recorded as a critical error and gives false.
                Bugout.WriteException( e);
                Bugout.CreateException(e);
                string msg = String.Format(StringRes.MSG_SERIALIZATION_PROBLEM, e.Message);
                errMgr.AddError(ErrorLevel.Fatal, FailureReason.SerializationError, msg);
                Console.WriteLine(msg);
                result = false;
            }
            finally
            {
                m_isLoadingProgram = false;
            }
            #endregion
            m_isLoadingProgram = false;
            return result;
        }

        /// <summary>
        /// Get the last 'DefineRotaryAxes' command in list from the end.
        /// </summary>
        /// <returns></returns>
        public CommandMoveRotaryAxes getLastRTAxesDef()
        {
            // Walks back from the last command and returns the first that reports
            // IsDefineRotaryAxes, cast to CommandMoveRotaryAxes.
            int cmdIndex = m_commandList.Count;
            while (--cmdIndex >= 0)
            {
                Command cmd = m_commandList[cmdIndex];
                if (cmd.IsDefineRotaryAxes())
                {
                    return cmd as CommandMoveRotaryAxes;
                }
            }
            return null;
        }
        public CommandMoveRotaryAxes getRotaryAxesDefByCommand(Command target)
        {
            // Walks PrevCommand from target itself looking for MoveRotationAxes. When none lies
            // before it, the last definition in the whole list is used instead, which may lie
            // after target.
            if (target == null)
                return null;
            Command cmd = target;
            while (cmd != null)
            {
                if (cmd.Type == CommandType.PCD_MOVE_ROTARY_AXES)
                {
                    break;
                }
                cmd = cmd.PrevCommand;
            }
            if (cmd != null)
                return cmd as CommandMoveRotaryAxes;

            return this.getLastRTAxesDef();
        }

        private bool IsTypeLicensed(CommandType type)
        {
            // Below function level T60 a type must be enabled individually; at T60 or above every
            // type counts as licensed.
            bool bRetVal = true;
            if (Utilities.NCGUtility.FunctionLevel < LicensePack.AdvancedPack && !Utilities.NCGUtility.CommandTypeEnabled(type))
            {
                bRetVal = false;
            }
            return bRetVal;
        }
        /// <summary>
        /// Removes any preceeding path and file extensions to return 
        /// the program without extension - ie PROGRAM1.M
        /// returns simply PROGRAM1
        /// </summary>
        /// <returns>the program name without any path or file extension</returns>
        public string GetNameWithoutExtension()
        {
            // Cuts everything up to the last backslash and from the last dot on. Example:
            // "DIR\A.B.M" gives "A.B".
            string res = m_name;
            if (res.Contains(@"\"))
            {
                int pos = res.LastIndexOf(@"\");
                res = res.Substring(pos + 1);
            }
            if (res.Contains("."))
            {
                int pos = res.LastIndexOf(".");
                res = res.Substring(0, pos);
            }
            return res;
        }

        /// <summary>
        /// Get all commands filtered by the command type.
        /// </summary>
        /// <param name="cmdType"></param>
        /// <returns></returns>
        public List<Command> getCommandsByType(CommandType cmdType)
        {
            // Exact Type match in list order; null entries are skipped.
            List<Command> theCmds = new List<Command>();
            for (int i = 0; i < CommandList.Count; i++)
            {
                Command cmd = CommandList[i];
                if (cmd != null)
                {
                    if (cmdType == cmd.Type)
                        theCmds.Add(cmd);
                }
            }
            return theCmds;
        }

        /// <summary>
        /// Get the work offset command's offset value.
        /// </summary>
        public WorkOffsets ProgramWorkOffset
        {
            get
            {
                // A new WorkOffsets when the program has no work offset command.
                WorkOffsets ret = new WorkOffsets();
                Command cmdWKO = GetEffectiveWKO();
                if (cmdWKO != null)
                    ret = cmdWKO.WorkOffset;
                return ret;
            }
        }

        /// <summary>
        /// Get the first command with the WKO type in the list.
        /// </summary>
        public Command GetEffectiveWKO()
        {

            // Takes the first work offset command by category, not the one in force at a
            // particular position.
            int cmdIndex = GetCommandTypeIndex(CommandType.PCD_Select_Work_Offset);
            Command cmdWKO = null;
            if (cmdIndex != -1)
                cmdWKO = GetCommand(cmdIndex);
            return cmdWKO;
        }

    }
}

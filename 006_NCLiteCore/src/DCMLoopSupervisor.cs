/*
 * Runs the supervised mode in which a host application chooses the part program and the machine
 * monitor carries out the run. CheckDCMRunning is meant to be called repeatedly with a timestamp
 * the caller keeps. Each call that clears its time gate reads the program name the host set and
 * checks the file exists. It then loads the file, checks the W axis stroke and probe calibration,
 * and starts execution. Static flags, the last started program ID and static delegate fields are
 * shared with the UI, and the delegates report detection, loading, errors and execution progress.
 */
using System;
using System.Text;
using System.IO;
using Utilities.LogFileOutput;
using Utilities;
using Utilities.EventArgs;
using GlobalResource;
using NCLiteCore.Errors;
using Utilities.Kinematics;
using LogFileOutput = Utilities.LogFileOutput;

namespace NCLiteCore
{
    /// <summary>
    /// DCMLoopSupervisor class runs DCM,
    /// it integrates with special host application. 
    /// It uses public variable to communicate with host application
    /// </summary>
    public class DCMLoopSupervisor : IDisposable
    {
        #region Fields
        // Singlton
        static DCMLoopSupervisor _instance;

        // Events
        public delegate void DCMProgramExecutionEvent(CommandExecutingArgs e);
        /// <summary>
        /// Static delegate fields rather than events, so any code can replace or invoke them. Each
        /// post method checks for null before calling.
        /// </summary>
        public static DCMProgramExecutionEvent DCMProgramExecution;
        public delegate void DCMProgramLoadedEvent(CommonEventArgs e);
        public static DCMProgramLoadedEvent DCMProgramLoaded;
        public delegate void DCMErrorMessageEvent(ErrorReportArgs e);
        public static DCMErrorMessageEvent DCMErrorMessage;
        public delegate void DCMDetectProgramEvent();
        public static DCMDetectProgramEvent DCMDetectProgram;

        // Supervisor running
        static bool _StartDCMMode = false;
        /// <summary>
        /// Set true when a host program is detected. It is cleared by any posted error, by a failed
        /// execution start and by the last command's execution event.
        /// </summary>
        public static bool _HasRunningProgram = false;
        /// <summary>
        /// Holds the extension-qualified file name of the last program whose execution started, and
        /// is cleared by EnableDCMRunning when the current program's name differs.
        /// </summary>
        static string _dcmProgramID = string.Empty;
        #endregion

        #region Properties
        public static bool DCMRunning { get { return _StartDCMMode; } }
        public static bool HasRunningProgram { 
            get { return _HasRunningProgram; }
            set { _HasRunningProgram = value; }
        }
        public static string DCMProgramID { get { return _dcmProgramID; } }
        #endregion

        #region Constructor
        /// <summary>
        /// Constructing an object is what makes DCMInstance usable. Calling DCMInstance before any
        /// construction throws.
        /// </summary>
        public DCMLoopSupervisor()
        {
            _instance = this ;
        }
        #endregion

        #region Post Event Function
        private void PostErrorMessageEvent(string errMsg)
        {
            // Every reported error also ends the running-program state, so callers never have to
            // clear the flag separately after a failure.
            _HasRunningProgram = false;
            ErrorReportArgs args = new ErrorReportArgs();
            args.errmsg = errMsg;
            if (DCMErrorMessage != null)
            {
                DCMErrorMessage(args);
            }
        }
        private void PostProgramLoadedEvent(string programName)
        {
            CommonEventArgs args = new CommonEventArgs();
            args.TextObject = programName;
            if (DCMProgramLoaded != null)
            {
                DCMProgramLoaded(args);
            }
        }
        public static void TriggerProgramExecutionEvent(CommandExecutingArgs arg)
        {
            // The last command of a run clears the running flag even when DCM mode is off. The
            // handler is only forwarded the event while the mode is on.
            if (arg.IsLastCommand)
                _HasRunningProgram = false;
            if (DCMRunning && DCMProgramExecution != null)
            {
                DCMProgramExecution(arg);
            }
        }
        #endregion

        #region Command Execution Event
        public static DCMLoopSupervisor DCMInstance
        {
            get 
            {
                if (_instance == null)
                {
                    // Throwing here makes a missing construction fail loudly instead of returning
                    // null to every static caller.
                    throw new Exception("DCM instance shouldn't be null.");
                }
                return _instance; 
            }
        }
        #endregion

        #region Functions

        #region < EnableDCMRunning >
        /// <summary>
        /// Enable the DCM loop function
        /// </summary>
        public void EnableDCMRunning(bool bEnabled)
        {
            if (bEnabled)
            {
                // The flag is set before slave mode is entered, so a concurrent CheckDCMRunning or
                // DCMLooping can start polling right away.
                _StartDCMMode = true;
                Core.MachineManager.SetSlaveMode(true);
            }
            else
            {
                // On disable, the flag is cleared first to stop the polling paths. Then the slave
                // state variable is reset to none, slave mode is left and the monitor is killed,
                // in that order.
                _StartDCMMode = false;

                // Reset variable _ncstatus
                SetStatusToControl(SlaveState.NONE);

                // Clear machine state which is saved in MachineManager.
                Core.MachineManager.SetSlaveMode(false);

                Core.MachineManager.KillMonitor();
            }

            // Runs for both enable and disable. The remembered program ID is kept only if it still
            // equals the name of the program loaded in ProgramsManager.
            if (!String.IsNullOrEmpty(_dcmProgramID))
            {
                if (!_dcmProgramID.Equals(ProgramsManager.GetCurrentProgram().Name))
                {
                    _dcmProgramID = String.Empty;
                }
            }
        }
        #endregion

        #region < DCMLooping >
        /// <summary>
        /// DCM loop. 
        /// </summary>
        private void DCMLooping()
        {
            // Registers this loop in the shared thread counter. The matching decrement after the
            // try/catch runs even when the loop ends through an exception.
            NCGUtility.IncremetalThread();
            try
            {
                // Spins without any delay, calling CheckSlaveMonitorRunning until
                // EnableDCMRunning(false) clears the flag.
                while (_StartDCMMode)
                {
                    Core.MachineManager.CheckSlaveMonitorRunning();
                }
            }
            catch (Exception ex)
            {
                Utilities.LogFileOutput.Bugout.CreateException(ex);
            }
            NCGUtility.DecrementalThread();
        }
        #endregion

        #region < CheckDCMRunning>
        /// <summary>
        /// Check DCM monitor running state.
        /// Interval is setable.
        /// </summary>
        /// <param name="prevDateTime">
        /// The reference of last time, it's used to check time interval.</param>
        /// <param name="intervalSeconds">
        /// Seconds of interval .</param>
        public bool CheckDCMRunning(ref DateTime prevDateTime, int intervalSeconds = 2)
        {
            // False is returned when the mode is off, when the time gate is closed, when the host
            // has set no name, or when any check, load or start step fails. True is returned only
            // when execution began.
            bool bStillExecuting = false;
            if (!_StartDCMMode)
                return bStillExecuting;

            try
            {
                DateTime curDateTime = DateTime.Now;
                TimeSpan timeSpan = curDateTime - prevDateTime;
                MachineManager mcmgr = Core.MachineManager;
                // The gate needs a running slave monitor and strictly more than intervalSeconds
                // since prevDateTime. With prev at 10:00:00, interval 2 and now 10:00:03, 3 > 2
                // lets the call proceed; at exactly 10:00:02 it does not.
                if (mcmgr.CheckSlaveMonitorRunning() && timeSpan.TotalSeconds > intervalSeconds)
                {
                    string executeProgramName = string.Empty;
                    // True only when the host-set name is non-blank after trimming. A blank name
                    // skips the block, but prevDateTime is still advanced below.
                    bStillExecuting = GetDCMProgramName(ref executeProgramName);
                    if (bStillExecuting && !String.IsNullOrEmpty(executeProgramName))
                    {
                        /* Error handling - DCM detects a program name from the App, but the program doesn't exist. 
                         * Ask the App to check it. */
                        bStillExecuting = CheckProgramFullPath(ref executeProgramName);
                        if (bStillExecuting == false)
                        {
                            // The fileNotFound state is written so the host can see it, and the
                            // method returns before prevDateTime is updated, so the next call is
                            // not held back by the interval.
                            SetStatusToControl(SlaveState.fileNotFound);
                            PostErrorMessageEvent(StringRes.MSG_PROGRAM_NOT_EXIST);
                            return bStillExecuting;
                        }

                        // is there program running?
                        _HasRunningProgram = true;

                        // fly a DCM event to notify that NC Lite detects a program.
                        if (DCMDetectProgram != null)
                            DCMDetectProgram();

                        // From here the name is the bare host name. It gets the extension appended
                        // just below, so _dcmProgramID and the loaded-event text carry the
                        // extension too.
                        LogFileOutput.Bugout.WriteFile(LogFileOutput.DebugLevels.Important, "[DCMSupervisor]Detect the program <{0}> and execute it.", executeProgramName);

                        // Get NC program name with full path name.
                        executeProgramName = GetProgramFullName(executeProgramName);

                        // Reset variable _ncstatus
                        SetStatusToControl(SlaveState.NONE);

                        // Load DCM program
                        string programFullPath = NCGUtility.PublicDocPath + ConstantDef.PCD_FILE_FOLDER + executeProgramName;
                        // The path is a plain concatenation with no separator added, so the folder
                        // constant has to supply it. For example, name PART1 becomes PublicDocPath
                        // + PCD_FILE_FOLDER + "PART1." + the extension.
                        bStillExecuting = LoadDCMProgram(programFullPath);
                        if (bStillExecuting)
                        {
                            // Execute program
                            mcmgr.SetUnit(Core.GlobalManager.MeasurementUnit);
                            // 20110922 Write Used spindle to the variable.
                            mcmgr.WriteActiveSpindleToMonitor(Core.GlobalManager.SaveSpindleType);
                            LogFileOutput.Bugout.WriteFile(LogFileOutput.DebugLevels.Important,
                                "[DCMSupervisor] Write Used spindle in the program to the variable. {0} ",
                                Core.GlobalManager.SaveSpindleType.ToString());

                            // Posted after loading and before the pre-execution checks, so
                            // listeners see a loaded program even if ExecuteProgram then reports a
                            // stroke or calibration error.
                            PostProgramLoadedEvent(executeProgramName);

                            bStillExecuting = ExecuteProgram();
                            if (bStillExecuting)
                            {
                                _dcmProgramID = executeProgramName;
                                Console.WriteLine("DCM is executing the program - ~~{0}~~", _dcmProgramID);
                            }
                            else
                            {
                                // The schedule program fails, so test has running program.
                                _HasRunningProgram = false;
                            }
                        }
                        else
                        {
                            // Error handling - DCM detects a program name from the App, but the file is not available. 
                            // Show an error message to indicate the file is not available
                            PostErrorMessageEvent(string.Format("{0} {1}", StringRes.PCD_NAME_NOT_AVAILABLE, executeProgramName));
                        }
                    }
                    // Advanced only when the gate opened and the file check did not fail, so the
                    // interval counts from the last handled poll.
                    prevDateTime = curDateTime;
                }
            }
            catch (Exception ex)
            {
                // On any exception the timestamp is still advanced, so a failing poll is retried
                // only after another full interval.
                prevDateTime = DateTime.Now;
                Bugout.WriteException(ex);
                PostErrorMessageEvent(ex.Message);
            }
            return bStillExecuting;
        }
        #endregion

        #region < ExecuteProgram >
        /// <summary>
        /// Execute the program which is loaded in program manager.
        /// </summary>
        /// <returns>The result of the execution.</returns>
        private bool ExecuteProgram()
        {
            // Both pre-checks post an error, which also clears _HasRunningProgram, and return
            // false without sending anything to the machine.
            bool executeResult = false;
            MachineManager monitor = Core.MachineManager;

            // The program can be executed under W axe in stroke.
            bool bInStrokeRange = monitor.IsInStrokeEndRange();
            if (!bInStrokeRange)
            {
                PostErrorMessageEvent(StringRes.MSG_W_POSITION_WRONG_UNDER_MOVE_AXES);
                return executeResult;
            }

            // Check probe calibration before executing program.
            ProgramsManager pgmgr = Core.ProgramsManager;
            if (!pgmgr.CheckProbeCalibrated())
            {
                PostErrorMessageEvent(StringRes.MSG_PROBE_NOT_CALIBRATED);
                return executeResult;
            }

            // If there is no error for checking program,
            // send command to CNC.

            // Clean NC machine in the beginning of the test program.
            monitor.CleanMachine();

            // Init monitor of the machine before the program executes.
            monitor.InitMonitor();

            // Set dimension type.
            monitor.SetUnit(Core.GlobalManager.MeasurementUnit);

            // Execute program which is loaded in program manager.
            Program pdef = ProgramsManager.GetCurrentProgram();
            // Runs the whole loaded program, from command index 0 through CommandsCount - 1. Its
            // result becomes the value CheckDCMRunning reports.
            executeResult = pdef.Execute(0, pdef.CommandsCount - 1);
            return executeResult;
        }
        #endregion

        #region < CheckProgramExist >
        bool CheckProgramFullPath(ref string programName)
        {
            bool bIsProgramExist = false;
            // Builds the same path that CheckDCMRunning later loads from, so the existence check
            // and the load look at one file.
            bIsProgramExist = File.Exists(NCGUtility.PublicDocPath + ConstantDef.PCD_FILE_FOLDER + GetProgramFullName(programName));
            return bIsProgramExist;
        }
        #endregion

        #region < LoadDCMProgram >
        /// <summary>
        /// Load DCM program into memory.
        /// </summary>
        private bool LoadDCMProgram(string programFullPath)
        {
            bool bLoadSuccess = false;
            try
            {
                LogFileOutput.Bugout.WriteFile(LogFileOutput.DebugLevels.Important,
                    "<DCMSupervisor> Load DCM program ({0})",
                    programFullPath);

                ErrorManager errMgr = Core.ErrorManager;

                // clear error list
                errMgr.ResetList();
                // The error list is reset first, so the count read afterwards holds only messages
                // raised while decoding this file.
                bool bDecodeStatus = Core.ProgramsManager.LoadProgram(programFullPath);
                int iCount = errMgr.Count;
                if (iCount > 0)
                {
                    StringBuilder errMsg = new StringBuilder(string.Empty);
                    for (int i=0; i<iCount; i++)
                    {
                        NCLiteError err = errMgr.GetError(i);
                        if(err != null)
                        {
                            if (errMsg.Length > 0)
                                errMsg.Append("\n");
                            errMsg.Append(err.ToString());
                        }
                    }
                    PostErrorMessageEvent(errMsg.ToString());
                }

                // Loading succeeds only when the decoder returns true and logged no errors. A true
                // decode with even one recorded error still counts as failure.
                if (bDecodeStatus && iCount <= 0)
                {
                    bLoadSuccess = true;
                }
            }
            catch (FileNotFoundException ex)
            {
                // Only a missing file is caught here. Any other exception reaches the catch in
                // CheckDCMRunning, which logs it and advances the timestamp.
                Bugout.CreateException(ex);
                bLoadSuccess = false;
            }
            return bLoadSuccess;
        }
        #endregion

        #region <SetStatusToControl>
        /// <summary>
        /// Set state value to monitor variable _ncstatus
        /// </summary>
        public void SetStatusToControl(SlaveState state)
        {
            MachineManager monitor = Core.MachineManager;
            // Writes the given state into the slave-state variable shared with the host through
            // the machine monitor.
            monitor.ChangeSlaveStateVariableValue(state);
        }
        #endregion



        #region < GetDCMProgramName >
        /// <summary>
        /// Get DCM program name from NCSvr
        /// </summary>
        /// <param name="programName">The program name which is getted from NCSvr</param>
        /// <returns>To decide that monitor variable is changed.</returns>
        public bool GetDCMProgramName(ref string programName)
        {
            bool isChange = false;
            // The name comes back through the ref parameter from the machine monitor's slave-mode
            // variable.
            Core.MachineManager.CheckExecuteProgramForSlaveMode(ref programName);
            // Trimming means a name made only of spaces counts as no program, and a padded name
            // like " PART1 " becomes "PART1" before the extension is added.
            programName = programName.Trim();
            if (!String.IsNullOrEmpty(programName))
            {
                isChange = true;
            }
            return isChange;
        }
        #endregion

        private string GetProgramFullName(string programName)
        {
            // Joins the bare name and the extension with a dot. For example, "PART1" with the
            // extension constant becomes "PART1." followed by that extension.
            return string.Format("{0}.{1}", programName, ConstantDef.PCD_FILE_EXTENSION);
        }
        #endregion

        #region < Release memory >
        public void Dispose()
        {
        }
        #endregion
    } // End class
}//End namespace

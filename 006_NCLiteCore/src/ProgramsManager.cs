/*
 * Keeps one current part Program in a static field and builds every Command that goes into it. The
 * program is created on first use by GetCurrentProgram, which locks on the single ProgramsManager
 * instance. A background thread started by StartWorking runs ProgramLoop about every 100 ms. While
 * a program executes, the loop services abort requests and reports a stopped machine monitor.
 * While the slave loop runs, it waits for the slave monitor, and otherwise it lets the command
 * being learned run its checks; every pass also polls the machine's active work offset.
 * CommandOKToLearn, CanInsert and the consistency checks decide which commands may be added and
 * where, while LoadProgram and SaveProgramAs move the program to and from XML under invariant
 * culture. The constructor must run before any static accessor, because GetCurrentProgram locks on
 * the instance it stores.
 */
using System;
using System.IO;
using System.Xml;
using System.Threading;
using System.Text;
using Utilities;
using Utilities.LogFileOutput;
using Utilities.EventArgs;

using System.Windows.Forms;
using System.Collections;
using GlobalResource;
using System.Collections.Generic;
using NCLiteCore.Features;
using System.Resources;
using System.Drawing;
using NCLiteCore.Commands;
using System.Globalization;
using NCLiteCore.Commands.CalibrationCommand;
using NCLiteCore.Commands.Move;
using NCLiteCore.Commands.TeachIn;
using NCLiteCore.Commands.FindSphereTool;
using NCLiteCore.Commands.SetMachine;
using NCLiteCore.Commands.SetWorkOffsetCommand;
using NCLiteCore.Commands.External;
using NCLiteCore.Commands.ConstructedFeature;
using NCLiteCore.Errors;
using NCLiteCore.ExecuteManager;

namespace NCLiteCore
{
    /// <summary>
    /// Only one instance is expected: the constructor stores itself in _instance, and the static
    /// members work through that reference.
    /// </summary>
    public class ProgramsManager
    {
        /// <summary>
        /// Signature of the handler held by ExecuteProgramInSlaveMode; it receives the program
        /// execution arguments.
        /// </summary>
        public delegate void ExecutingForSlaveEvent(Utilities.EventArgs.ProgramExecuteArgs arg);
        /// <summary>
        /// Filled by NCGUtility.CreateThread in StartWorking and joined in StopThread; it stays
        /// null until StartWorking has run.
        /// </summary>
        private Thread m_programThread = null;
        /// <summary>
        /// Running command counter, incremented before each command is built, so the first command
        /// created gets 1. It is never reset, so IDs keep growing across program loads and resets
        /// for the life of this instance.
        /// </summary>
        private int m_currentID;
        /// <summary>
        /// Set through the LearningCommand property. CreateCommand sets it for every new,
        /// non-inserted command, and ProgramLoop reads it only when no program is executing and the
        /// slave loop is not running.
        /// </summary>
        private Command m_learningCommand = null;             // Command currently being learned, used to do command-level checks in background
        /// <summary>
        /// Handed to machineManager.addErrorEvent as an out argument on every executing pass,
        /// raised when the monitor stops, and released when the loop ends.
        /// </summary>
        public event EventHandler MachineErrorReport_Prg;
        public ExecutingForSlaveEvent ExecuteProgramInSlaveMode;
        /// <summary>
        /// Written by StopThread on the caller's thread and read by ProgramLoop on its own thread
        /// at the top of each pass; volatile makes the loop see the change.
        /// </summary>
        private volatile bool m_loop = true;
        /// <summary>
        /// Set by the constructor; if more than one instance were built, the last one would own the
        /// static current program and its lock.
        /// </summary>
        private static ProgramsManager _instance = null;
        /// <summary>
        /// Created in Init; the loop itself reaches the slave supervisor through the static
        /// DCMLoopSupervisor members.
        /// </summary>
        private NCLiteCore.DCMLoopSupervisor _dcmInstance = null;

        //added for generating the out of tolerance commands report in ACQ Manager
        private static Program m_CurrentProgram = null;
        /// <summary>
        /// Both counters are zeroed and recounted at the start of every DoEvaluationWork call, so
        /// they describe only the latest evaluation pass.
        /// </summary>
        private int m_numberOutofTolerance = 0;
        private int m_numberToleranceCheck = 0;

        /// <summary>
        /// FileVersion is written into the root of every saved program. LoadedFileVersion holds the
        /// value read from the last loaded file, or 0 when the attribute is missing, and keeps it
        /// until the next load.
        /// </summary>
        public static int FileVersion = 246;
        public static int LoadedFileVersion = 0;

        /// <summary>
        /// Registers this object as the shared instance; nothing else is set up until Init and
        /// StartWorking are called.
        /// </summary>
        public ProgramsManager()
        {
            _instance = this;
        }
      
        /// <summary>
        /// Clears a debug output file, then creates the slave-loop supervisor.
        /// </summary>
        public void Init()
        {
             // The path is rooted at the current drive. File.Delete does not throw when the file
             // is absent, so a fresh start with no such file is fine.
             System.IO.File.Delete("\\GeomFitBugOut.txt");
            _dcmInstance = new NCLiteCore.DCMLoopSupervisor();
        }

        /// <summary>
        /// Start the Physical Machine Manager and Program Run Thread loop.
        /// </summary>
        public void StartWorking()
        {
            // Logs the culture on the calling thread, which is the culture handed to the new loop
            // thread below.
            Console.WriteLine("ProgramsManager_ProgramLoop() Current Culture: {0}", Thread.CurrentThread.CurrentUICulture.ToString());

            // The loop thread gets the caller's UI and formatting cultures, so messages and
            // numbers formatted inside the loop match those on the starting thread.
            NCGUtility.CreateThread(ref m_programThread, new ThreadStart(ProgramLoop), "ProgramsManager ProgramLoop(ProgramManager.cs)", CultureInfo.CurrentUICulture, CultureInfo.CurrentCulture);
        }
        /// <summary>
        /// Shows whether the rotary axes need to be defined for the current machine.
        /// </summary>
        public static bool NeedDefineRotaryAxes
        {
            get
            {
                // True only for machines reporting more than three axes; three-axis machines never
                // need rotary axes defined.
                if (Core.MachineManager.IsAxesMoreThan3Machine == true)
                {
                    return true;
                }
                return false;
            }
        }
        /// <summary>
        /// ProgramLoop.
        /// This thread function monitors the execution of a part program.
        /// While a program is executing it checks for abort requests and reports a stopped machine monitor.
        /// While the slave process is running it checks that its monitor has started.
        /// Otherwise it lets the command currently being learned do its background checks.
        /// This function updates the work offset when there is a change on the machine.
        /// </summary>
        public void ProgramLoop()
        {
            // The whole loop runs in one try block, so any exception ends the thread for good.
            try
            {
                // Counts this thread as running; both the normal exit path and the catch path
                // decrement it again, keeping the count balanced.
                NCGUtility.IncremetalThread();

                Bugout.WriteFile(DebugLevels.DbgLevelThreadState, "##### ProgramsManager.ProgramLoop Thread Started "
                    + Thread.CurrentThread.ManagedThreadId + " " +
                    Thread.CurrentThread.Name);

                // The managers are fetched once before looping; only the execution manager is
                // fetched again, inside the loop, if it was null.
                GlobalManager globalManager = Core.GlobalManager;

                ExecuteManagerClass theExecutionManager = Core.ExecuteManager;
                MachineManager machineManager = Core.MachineManager;

                // Start of the 15-second work-offset polling interval; CheckWorkOffsetChange moves
                // it forward by reference each time it polls.
                DateTime startTime = DateTime.Now;

                // Passed by reference to CheckDCMRunning together with the value 2, so the
                // supervisor can track time across passes.
                DateTime dcmStartTime = System.DateTime.Now;

                // Ends when StopThread clears m_loop or when the application stops running. Each
                // pass takes exactly one of the three branches below, in priority order: executing
                // program, then slave loop, then learned command.
                while (m_loop && NCGUtility.ApplicationRunning)
                {
                    // if the program is executing
                    if (GetCurrentProgram().Executing)
                    {
                        // Timer-based trace, so this branch does not flood the log even though it
                        // runs about ten times a second.
                        Bugout.WriteFileTimer(DebugLevels.DbgLevelThreadState, "ProgramExecuting is true inside  ProgramLoop");

                        // Runs on every executing pass; the out argument replaces the event's
                        // delegate each time, so the handler set here is the one raised for a
                        // stopped monitor and released after the loop.
                        machineManager.addErrorEvent(out MachineErrorReport_Prg);

                        Bugout.WriteFile(DebugLevels.DbgLevelThreadState, "Program is executing. ProgramLoop calling CheckForThingsToDo");
                        //CheckForThingsToDo() will execute pausing or stopping the main program if there is a abort request from learn part or execute part.
                        if (m_CurrentProgram.CheckForThingsToDo())
                        {
                            // The program is aborted first and then the execution manager, so both
                            // the command sequence and the running execution stop on the same
                            // abort request.
                            m_CurrentProgram.Abort();
                            // The execution manager may not have existed when the loop started, so
                            // it is fetched again here before use.
                            if (theExecutionManager == null)
                            {
                                theExecutionManager = Core.ExecuteManager;
                            }
                            theExecutionManager.Abort();
                        }

                        // report an error if the machine monitor was started but is no longer running
                        if (globalManager.IsMonitorStart == true && !Core.MachineManager.IsMonitorRunning())
                        {
                            // The error is raised only when a handler is attached. Clearing
                            // IsMonitorStart makes it fire once per monitor start; with no handler
                            // the flag stays set and the check repeats on every pass.
                            if (MachineErrorReport_Prg != null)
                            {
                                globalManager.IsMonitorStart = false;
                                ErrorReportArgs errArg = new ErrorReportArgs();
                                errArg.errmsg = StringRes.ERROR_MONITOR_STOPPED;
                                errArg.warningLevel = ErrorLevel.Error;
                                errArg.Reason = FailureReason.MachineError;
                                MachineErrorReport_Prg(this, errArg);
                                Bugout.WriteFile(DebugLevels.DbgLevelThreadState, "*******Monitor stopped in Program manager execution.*********");
                            }
                        }
                    }
                    // else if the slave process is running
                    else if (NCLiteCore.DCMLoopSupervisor.DCMRunning)
                    {
                        // NOTE: do not use System.Windows.Forms.Application.DoEvents() here, but use the Sleep below!
                        if (!NCLiteCore.DCMLoopSupervisor.DCMInstance.CheckDCMRunning(ref dcmStartTime, 2))// skip when DCM monitor is not started yet
                        {
                            // Logged on each pass while the slave monitor has not started yet.
                            Bugout.WriteFile(DebugLevels.DbgLevelThreadState, "[DCM Check] Slave monitor is NOT started yet.... Skip");
                            // Extra wait on top of the 100 ms sleep at the end of the pass, so an
                            // unstarted slave monitor is polled about every 300 ms.
                            Thread.Sleep(200);
                        }
                    }
                    // if the program is currently idle, let the learned feature do its checks
                    else if (m_learningCommand != null)
                    {
                        // Only feature and constructed-feature commands get background checks; any
                        // other learned command, such as a select-probe command, is ignored here.
                        if (m_learningCommand is CommandFeature
                            || m_learningCommand is ConstructCommandFeature)
                        {
                            m_learningCommand.CheckForThingsToDo();
                        }
                    }

                    // Runs on every pass whichever branch was taken, including while a program
                    // executes.
                    CheckWorkOffsetChange(ref startTime);

                    // Paces the loop: without it the loop would spin at full speed on one core.
                    Thread.Sleep(100);
                }
                // Fetched again after the loop, because the loop may have run a long time.
                machineManager = Core.MachineManager;
                // Called only on a normal exit; the exception path below skips it and the
                // error-event release.
                machineManager.EndExecutionThread();
                // The event is released only if a handler is still attached; when no program ever
                // executed, the event is normally still null.
                if (MachineErrorReport_Prg != null)
                {
                    machineManager.releaseErrorEvent(ref MachineErrorReport_Prg);
                }
                Bugout.WriteFile(DebugLevels.DbgLevelThreadState, "##### ProgramsManager.ProgramLoop Thread Is Ending "
                    + Thread.CurrentThread.ManagedThreadId + " " +
                    Thread.CurrentThread.Name);

                // Balances the IncremetalThread call at the top of the thread.
                NCGUtility.DecrementalThread();
            }
            catch (Exception ex)
            {
                // After an exception only the thread count is balanced and the exception recorded;
                // the loop does not restart.
                NCGUtility.DecrementalThread();
                Bugout.CreateException(ex);
            }
        }

        /// <summary>
        /// Polls the machine at most about once per 15 seconds. For example, with startTime
        /// 10:00:00, a pass at 10:00:15.1 has 15.1 s elapsed, which is over 15, so it reads the
        /// offset and moves startTime to 10:00:15.1. Passes up to 10:00:30.1 then do nothing.
        /// </summary>
        private void CheckWorkOffsetChange(ref DateTime startTime)
        {
            DateTime currentDatetime = DateTime.Now;
            TimeSpan passedTimes = currentDatetime - startTime;

            MachineManager machineManger = Core.MachineManager;

            GlobalManager globalManager = Core.GlobalManager;

            if (passedTimes.TotalSeconds > 15)
            {
                //update the work offset in guage if we detect the work offset change on machine 
                WorkOffsets newWorkOffset = new WorkOffsets();

                // Reads back the offset with the same name as the active one, so only its axis
                // values are refreshed; which offset is active never changes here.
                newWorkOffset.gName = globalManager.ActiveWorkOffset.gName;
                // gAxes is filled by reference, and the result is adopted only on ERR_OK; any
                // other code keeps the current active offset.
                if (machineManger.GetMachineWorkOffset(newWorkOffset.gName, ref newWorkOffset.gAxes) == ErrorCode.ok)
                {
                    globalManager.ChangeActiveWorkOffset(newWorkOffset);
                }

                // Moves the interval forward even when the read failed, so a failing machine is
                // polled again only after another 15 seconds.
                startTime = currentDatetime;
            }
        }

        /// <summary>
        /// Creates the reserved program, with a default probe, on first use. The lock stops the
        /// loop thread and the UI from both creating one. CreateProgram stores the new program
        /// before AddDefaultProbe calls back into this method, and Monitor locks are re-entrant, so
        /// that nested call returns the new program instead of recursing.
        /// </summary>
        public static Program GetCurrentProgram()
        {
            lock (_instance)
            {
                if (m_CurrentProgram == null)
                {
                    // Passing true asks CreateProgram to add the default probe, subject to its
                    // default-settings version check.
                    m_CurrentProgram = _instance.CreateProgram(GlobalUtility.ReservedProgramName, true);
                }
            }

            return m_CurrentProgram;
        }

        /// <summary>
        /// Recreates the current program and adds the default probe to it.
        /// </summary>
        public void ResetCurrentProgram()
        {
            // Built without the default probe, then the bore probe file info is loaded and
            // AddDefaultProbe is called directly. A reset therefore always tries to add the probe,
            // whatever version the default settings report. This path does not take the
            // GetCurrentProgram lock.
            m_CurrentProgram = _instance.CreateProgram(GlobalUtility.ReservedProgramName, false);
            Core.DefaultSetting.LoadProbeFileInfo(eSpindleType.BORE);
            AddDefaultProbe();
        }

        /// <summary>
        /// Returns the default program folder in the public documents.
        /// </summary>
        static public string ProgramFolder
        {
            get
            {
                // Plain concatenation; any separator must already be part of one of the two
                // strings.
                return NCGUtility.PublicDocPath + ConstantDef.PCD_FILE_FOLDER;
            }
        }

        /// <summary>
        /// Check if the current program is using this probe or not
        /// </summary>
        /// <param name="i_Probe">The probe to check</param>
        public bool IsProbeUsed(TipManager i_Probe)
        {
            // Returns true on the first SelectProbe command whose probe has the same pocket number
            // and the same file name, compared case-insensitively. An empty program returns false.
            // A probe in the same pocket but loaded from another file counts as unused.
            Program currentProgram = GetCurrentProgram();
            bool isUsed = false;

            IEnumerator itor = currentProgram.CommandList.GetEnumerator();
            while (itor.MoveNext())
            {
                Command command = itor.Current as Command;
                if (command.Type == CommandType.PCD_Select_Probe)
                {
                    if (((CommandSelectProbe)command).ProbeObject != null)
                    {
                        if (i_Probe.PocketNumber == ((CommandSelectProbe)command).ProbeObject.PocketNumber)
                        {
                            // the file name is checked too, so a changed probe file is detected
                            if (String.Compare(i_Probe.FileName,
                                    ((CommandSelectProbe)command).ProbeObject.FileName, true) == 0)
                            {
                                isUsed = true;
                                break;
                            }
                        }
                    }
                }
            }
            return isUsed;
        }
        /// <summary>
        /// Change the probe for the last command which is SelectProbe command
        /// </summary>
        /// <param name="i_NewProbe"></param>
        public void ChangeProbe(TipManager i_NewProbe)
        {
            // Takes the last SelectProbe command found by getLastProbe(true) and swaps its probe
            // only when the pocket numbers match. For example, if the last selected probe is in
            // pocket 3, a new probe for pocket 3 replaces it and one for pocket 4 leaves it
            // unchanged. With no SelectProbe command nothing happens.
            CommandSelectProbe lastCommand = GetCurrentProgram().getLastProbe(true) as CommandSelectProbe;
            if (lastCommand != null)
            {
                if (lastCommand.ProbeObject.PocketNumber == i_NewProbe.PocketNumber)
                {
                    lastCommand.ProbeObject = i_NewProbe;
                }
            }
        }
        /// <summary>
        ///  added for generating the out of tolerance commands report in ACQ Manager
        /// </summary>
        public int OutOfToleranceCommandNumber
        {
            get
            {
                // Number of commands that reported at least one failed tolerance while in Warn
                // status in the last evaluation pass.
                return m_numberOutofTolerance;
            }
        }
        /// <summary>
        /// added for generating tolerance checking summary
        /// </summary>
        public int CheckToleranceCommandNumber
        {
            get
            {
                // Number of commands with at least one tolerance checked in the last evaluation
                // pass; each command counts once, however many tolerances it checks.
                return m_numberToleranceCheck;
            }

        }

        /// <summary>
        /// Evaluates commands in program order up to, but not including, writeCommand; passing null
        /// evaluates every command. For example, with five commands and writeCommand at index 3,
        /// commands 0 to 2 are evaluated. The counters count commands, not individual tolerances.
        /// </summary>
        public void DoEvaluationWork(Command writeCommand)
        {
            Program p = GetCurrentProgram();
            m_numberToleranceCheck = 0;
            m_numberOutofTolerance = 0;
            for (int i = 0; i < p.CommandsCount; i++)
            {
                Command command = p.GetCommand(i);
                if (writeCommand != null && command == writeCommand)
                {
                    break;

                }
                // The tolerance reset comes before evaluation for each command, so NumTolChecked
                // and NumTolFailed read just below are taken after that reset.
                command.ResetTolChecks();
                command.DoEvaluationWork();
                if (command.NumTolChecked > 0) m_numberToleranceCheck++;
                // A command counts as out of tolerance only when both conditions hold: Warn status
                // alone, or failures under another status, are not counted.
                if (command.Status == CommandStatus.Done && command.NumTolFailed > 0) m_numberOutofTolerance++; 
            }
        }

        /// <summary>
        /// Call to see if the command is called out for clearance plane or not
        /// </summary>
        /// <param name="command"></param>
        /// <param name="plane"></param>
        /// <returns></returns>
        public bool ClearancePlaneForCommand(CommandFeature command, ref FeaturePlane plane)
        {
            // Cleared first, so a caller's plane reports no clearance-plane use even when there is
            // no program.
            plane.ClearancePlaneUse = false;
            // Reads the field directly instead of GetCurrentProgram, so no program is created
            // here; the same holds for the next two members.
            if (m_CurrentProgram == null)
            {
                return false;
            }
            return m_CurrentProgram.ClearancePlaneForCommand(command, ref plane);
        }

        /// <summary>
        /// Builds each commands execution queue.
        /// </summary>
        /// <returns>Whether the queueing process was successful or not.</returns>
        public bool CurrentProgramBuildExecutionQueue()
        {
            if (m_CurrentProgram == null)
            {
                return false;
            }
            // Delegates to the program; false without a program.
            return m_CurrentProgram.BuildExecutionQueue();
        }
        /// <summary>
        /// Attribute to return the program execution status.
        /// </summary>
        /// <returns>Program execution status.</returns>
        public CommandStatus CurrentProgramExecutionStatus
        {
            get
            {
                if (m_CurrentProgram == null)
                {
                    // None stands for "no program loaded" as well as whatever the program itself
                    // reports.
                    return CommandStatus.Empty;
                }
                return m_CurrentProgram.ProgramExecutionStatus;
            }
        }
        /// <summary>
        /// Save the comment into the program file.
        /// The programName and the Path
        /// </summary>
        public void SaveProgramComment(string filename, string comment)
        {
            try
            {
                // Read with FileShare.ReadWrite and closed before the same file is reopened for
                // writing below.
                FileStream fs = new FileStream(filename, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
                XmlDocument xmlDoc = new XmlDocument();
                // With no resolver, external DTDs and entities referenced by the file are not
                // fetched while loading.
                xmlDoc.XmlResolver = null;
                xmlDoc.Load(fs);
                //load file completed, close stream
                fs.Close();

                // GetElementsByTagName already matches only elements named Program, so the loop
                // takes the first one in document order.
                XmlNodeList programNodeList = xmlDoc.GetElementsByTagName("Program");
                XmlElement programElem = null;
                foreach (XmlElement node in programNodeList)
                {
                    if (node.Name == "Program")
                    {
                        programElem = node;
                        break;
                    }
                }

                //differentiating the old file version & the new file version
                int programFileVersionNO = 0;
                // When the attribute cannot be read, the version is treated as 0.
                bool canGetFileVersionNO = XMLUtilities.GetAttribute(xmlDoc, programElem, "FileVersion", out programFileVersionNO);
                if (canGetFileVersionNO == false)
                {
                    programFileVersionNO = 0;
                }
                // The comment attribute is replaced only for file versions above 6. For a
                // version-6 or versionless file the document is still written back below, only
                // without the new comment.
                if (programFileVersionNO > 6)
                {
                    XMLUtilities.ReplaceAttribute(xmlDoc, programElem, "Comment", comment);
                }

                // FileMode.Create truncates the file before the whole document is rewritten.
                fs = new FileStream(filename, FileMode.Create, FileAccess.Write, FileShare.ReadWrite);
                xmlDoc.Save(fs);

                fs.Close();
            }
            catch (Exception ex)
            {
                // Failures are logged and recorded but not rethrown, and the method returns
                // nothing, so callers cannot tell that the comment was not saved.
                Bugout.WriteException(ex);
                Bugout.CreateException(ex);
            }
        }
        /// <summary>
        /// to refresh tip calibration information after the probe has calibration interval which when calibration interval has expired.
        /// The current program will be saved in a temporary file first. 
        /// Then it loads the saved program file. 
        /// </summary>
        /// <returns></returns>
        public bool RefreshProbeInfoInCurrentProgram()
        {
            //save current program first
            if (m_CurrentProgram != null)
            {
                // Writes the current program to its own path as a normal save, which also clears
                // the dirty flag when it succeeds, so the reload below rebuilds the program from
                // what was just written.
                this.SaveProgramAs(m_CurrentProgram.FullPath, false);
            }
            // The reload replaces the current program object; references held to the old Program
            // or its commands no longer point at the current program. Without a current program
            // nothing is reloaded and false is returned.
            return m_CurrentProgram != null && LoadProgram(m_CurrentProgram.FullPath);
        }
        /// <summary>
        /// Loads in a program.
        /// </summary>
        /// <param name="fullPath">Full path name of the file to load.</param>
        /// <returns>Whether the load succeeded or not.</returns>
        public bool LoadProgram(string fullPath)
        {
            // Runs the whole load under invariant culture, so numbers written as text with a dot
            // decimal separator parse the same on any Windows culture.
            bool result = false;
            //Since we are reading in values stored as strings, we need to read the value into a double using
            //invariant culture in case it is not using US English format (eg: German (1234,56)).
            using (new Utilities.InvariantCultureContext())
            {
                // All parsing, including command loading inside Program.Load, happens inside the
                // invariant-culture scope.
                result = LoadProgramInDetail(fullPath);
            }

            return result;
        }

        /// <summary>
        /// Loads in a program.
        /// </summary>
        /// <param name="fullPath">Full path name of the file to load.</param>
        /// <returns>Whether the load succeeded or not.</returns>
        private bool LoadProgramInDetail(string fullPath)
        {
            // Stays false on every early exit and on any NCGException.
            bool result = false;
            // Fetched before the try so both catch blocks can report through it.
            ErrorManager theErrorManager = Core.ErrorManager;

            try
            {
                GlobalManager globalManager = Core.GlobalManager;

                // A missing file returns false without adding an error, and the current program is
                // left untouched.
                if (!File.Exists(fullPath))
                {
                    return false;
                }

                // Opened for reading with sharing allowed; the stream is closed once the document
                // has been parsed and the program loaded.
                FileStream fs = new FileStream(fullPath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
                XmlDocument xmlDoc = new XmlDocument();
                xmlDoc.XmlResolver = null;
                xmlDoc.Load(fs);

                // A file whose root is not a Program element returns false, and the current
                // program is not replaced.
                XmlElement progElem = XMLUtilities.GetRootElement(xmlDoc, "Program");
                if (progElem == null)
                {
                    return result;
                }

                string progName;
                // The program name comes from the file's Name attribute, not from the path being
                // loaded.
                XMLUtilities.GetAttribute(xmlDoc, progElem, "Name", out progName);
                //differentiating the old file version & the new file version
                bool canGetFileVersionNO = XMLUtilities.GetAttribute(xmlDoc, progElem, "FileVersion", out LoadedFileVersion);
                // Files without a version attribute are treated as version 0. The static value is
                // set before Load runs and stays set until the next load.
                if (canGetFileVersionNO == false)
                {
                    LoadedFileVersion = 0;
                }

                // Replaces the current program with an empty one without a default probe. From
                // here on the previous program is gone, even if loading fails.
                CreateProgram(progName, false);

                try
                {
                    // Fills the new program from the XML; its return value becomes the result of
                    // the whole load.
                    result = m_CurrentProgram.Load(xmlDoc, progElem);
                }
                catch (NCGException e1)
                {
                    // Only a format error releases the program and adds a damaged-command warning.
                    // Any other NCGException reason raised by Load is swallowed here, leaving
                    // result false and the partly loaded program in place.
                    if (e1.Reason == ExceptionReason.FormatError)
                    {
                        m_CurrentProgram = null;//release the program
                        theErrorManager.AddError(ErrorLevel.Warning, FailureReason.DimensionCommandDamaged, e1.ErrorMessage);
                        fs.Close();

                        Bugout.CreateException(e1);
                        return result;
                    }
                }
                //load file completed, close stream
                fs.Close();

                //a program with features that this machine can not support (such as 5 axes features) is released
                if (CheckProgramOK(m_CurrentProgram) == true)
                {
                    // A program this machine accepts is marked unchanged, since it matches the
                    // file just read.
                    globalManager._isDirty = false;
                }
                else
                {
                    // After release, the next GetCurrentProgram call creates a fresh reserved
                    // program with the default probe.
                    m_CurrentProgram = null;//release the program
                    string warnMsg = string.Format(StringRes.ERROR_5AXES_PRG_NOT_SUPPORT);
                    theErrorManager.AddError(ErrorLevel.Warning, FailureReason.FeatureDamaged, warnMsg);
                }

            }
            catch (NCGException e)
            {
                // Only Fault reasons add a serialization error for the user; every NCGException is
                // recorded and makes the load return false.
                if (e.Reason == ExceptionReason.Fault)
                {
                    Bugout.WriteException(e);
                    Bugout.CreateException(e);
                    string localMsg = string.Format(StringRes.MSG_SERIALIZATION_PROBLEM, e.Message);
                    theErrorManager.AddError(ErrorLevel.Error, FailureReason.SerializationError, localMsg);
                    Console.WriteLine(localMsg);
                }
                Bugout.CreateException(e);
                result = false;
            }
            return result;
        }

        /// <summary>
        /// A program with rotary axes is not supported on a machine with no more than three axes.
        /// </summary>
        /// <param name="prg"></param>
        /// <returns></returns>
        private bool CheckProgramOK(Program prg)
        {
            // A program is rejected only when the machine has three axes or fewer and the program
            // has rotary axes. For example, a rotary-axis program on a three-axis machine gives
            // false, while a five-axis machine accepts any program.
            if (Core.MachineManager.IsAxesMoreThan3Machine == false && prg.HasRotaryAxes == true)
            {
                return false;
            }
            return true;
        }
            /// <summary>
            /// Saves off a program under a new name.
            /// Sets the program as unchanged since the last save.
            /// </summary>
            /// <param name="strName">New name of the program.</param>
            /// <param name="bTempSave">save dimensions to hard disk or not.</param>
            /// <returns>Whether the save succeeded or not.</returns>
            public bool SaveProgramAs(string strName, bool bTempSave)
        {
            // Stays false when Program.Save fails or any exception is thrown.
            bool rv = false;
            try
            {
                //Since we are writing out values to strings, we need to write them using
                //invariant culture so that they are always written out in the same format regardless of the Windows culture.
                using (new Utilities.InvariantCultureContext())
                {
                    // FileMode.Create truncates an existing file at once, and the using block
                    // closes the stream even when an exception is thrown.
                    using (FileStream fs = new FileStream(strName, FileMode.Create, FileAccess.Write, FileShare.ReadWrite))
                    {
                        XmlDocument xmlDoc = new XmlDocument();
                        // Whitespace is kept as written by the command Save methods, so the layout
                        // they produce is not reformatted.
                        xmlDoc.PreserveWhitespace = true;

                        // Add the boilerplate for Xml documents.
                        XmlDeclaration xmldecl = xmlDoc.CreateXmlDeclaration("1.0", Encoding.Unicode.EncodingName, "yes");
                        // The declaration marks the document as standalone.
                        xmlDoc.AppendChild(xmldecl);

                        XmlComment comment = xmlDoc.CreateComment("NC Gage Part Program.");
                        xmlDoc.AppendChild(comment);

                        //
                        // Start document.
                        //
                        XmlNode theRoot = xmlDoc.CreateElement("Program");
                        xmlDoc.AppendChild(theRoot);

                        // Only the file name is stored as the program name, so a file copied to
                        // another folder still loads with a matching name.
                        string name = Path.GetFileName(strName);
                        XMLUtilities.AddAttribute(xmlDoc, (XmlElement)(theRoot), "Name", name, true);

                        //differentiating the old file version & the new file version
                        XMLUtilities.AddAttribute(xmlDoc, (XmlElement)(theRoot), "FileVersion", ProgramsManager.FileVersion, true);

                        // The document is written below even when Program.Save returns false; the
                        // return value reaches the caller and keeps the program marked changed.
                        rv = m_CurrentProgram.Save(xmlDoc, theRoot);

                        xmlDoc.Save(fs);
                    }
                }

                // Temporary and failed saves leave the dirty flag as it was, so the program still
                // counts as changed.
                if (bTempSave == false && rv)
                {
                    GlobalManager globalManager = Core.GlobalManager;
                    globalManager._isDirty = false;
                }

            }
            catch (Exception e)
            {
                // Errors are logged and recorded but not rethrown; the caller sees only the false
                // result.
                Bugout.WriteException(e);
                Console.WriteLine("Save Program --- Failed.");
                Bugout.CreateException(e);
            }

            return rv;
        }
        /// <summary>
        /// Deletes a program.
        /// </summary>
        /// <param name="strName">Program name.</param>
        /// <returns>Whether the deletion succeeded or not.</returns>
        public bool DeleteProgram(String strName)
        {
           return false;
        }

        /// <summary>
        /// Create the program object.
        /// </summary>
        /// <param name="strName">Name of the program.</param>
        /// <returns>The newly create program object.</returns>
        public Program CreateProgram(String strName, bool isAddDefaultProbe)
        {
            // The new program becomes current at once, before its name and probe are set. Only
            // GetCurrentProgram's own null check is protected by its lock.
            m_CurrentProgram = new Program();
            //the thing is in order to support saving program to any path, we need to remove the path part from the name
            //so the path part is in front of the "name"
            int com = strName.LastIndexOf('\\');
            // Strips everything up to the last backslash, so "C:\Parts\a.xml" becomes "a.xml". A
            // name whose only backslash is its first character keeps it, and forward slashes are
            // not treated as separators.
            if (com > 0)
            {
                strName = strName.Substring(com + 1);
            }

            m_CurrentProgram.Name = strName;

            XmlDocument xmldoc = null;
            XmlElement rootElem = null;
            int programVersion = 0;
            // Only the version number from the default settings is used here.
            Core.DefaultSetting.ReadDefaultRoot(out xmldoc, out rootElem, out programVersion);

            MachineManager machineManager = Core.MachineManager;

            // as soon as we have at least version 6, save a probe into the program. 
            if (programVersion >= 6 & isAddDefaultProbe)
            {
                // The default probe is added only when the default settings are at version 6 or
                // later and the caller asked for it.
                AddDefaultProbe();
            }
            
            return m_CurrentProgram;
        }

        /// <summary>
        /// Appends default commands to the current program: a SelectSpindle first, only on machines
        /// with more than three axes and a sub-spindle when the program has no spindle yet, then a
        /// SelectProbe from the last used probe file. Returns true only when the probe file was
        /// found and loaded and its command added.
        /// </summary>
        public bool AddDefaultProbe() 
        { 
            
            TipManager theTipManager = Core.TipManager;
          
            // A separate DefaultSetting is used only to read the default spindle; the probe file
            // name comes from Core.DefaultSetting below.
            DefaultSetting ds = new DefaultSetting();

            // The default tip is handed to both created commands.
            TipObject dt = theTipManager.GetDefaultTip();
            
            MachineManager machineManager = Core.MachineManager;
            GlobalManager globalManager = Core.GlobalManager;
            // When called from CreateProgram, the new program is already stored, so this returns
            // it and the commands go into the new program.
            Program theCurrentProgram = GetCurrentProgram();
            
            // if we have more than three axes and sub spindle we can choose the spindle
            if (machineManager.IsAxesMoreThan3Machine == true
                && (machineManager.HasSubSpindle == true)
                && theCurrentProgram.HasSpindle == false)
            {
                eSpindleType spindle;
                // Only ACQ is kept as loaded; any other stored spindle becomes BORE. When loading
                // fails, SaveSpindleType keeps whatever value it already had.
                if (ds.LoadDefaultSpindle(out spindle))
                {
                    if (spindle == eSpindleType.ACQ)
                    {
                        globalManager.SaveSpindleType = spindle;
                    }
                    else
                    {
                        globalManager.SaveSpindleType = eSpindleType.BORE;
                    }
                }

                // Created as a new, non-inserted command, so CreateCommand names it from the
                // program and makes it the learning command; the probe command created below then
                // replaces it as the learning command.
                CommandSelectSpindle cmdSS = CreateCommand(CommandType.PCD_Select_Spindle, false, false, dt) as CommandSelectSpindle;
                cmdSS.SelectedSpindle = globalManager.SaveSpindleType;

                theCurrentProgram.AddCommand(cmdSS);
            }
         
            // A file name relative to the public probe folder, as the existence check below shows.
            string fulldefaultoutfilename = Core.DefaultSetting.LastUsedProbeFileName;
         
            bool hasLoaded = false;
           
            try
            {
                // if the default probe file exists 
                if (File.Exists(NCGUtility.PublicDocPath + ConstantDef.PCD_PROBE_FOLDER + fulldefaultoutfilename))
                {
                    // and we can load it 
                    if (theTipManager.LoadProbeFile(fulldefaultoutfilename))
                    {
                        // Built like any new command, so this SelectProbe command also becomes the
                        // learning command and uses the next ID.
                        CommandSelectProbe cmdSP = CreateCommand(CommandType.PCD_Select_Probe, false, false, dt) as CommandSelectProbe;
                        cmdSP.ProbeObject = theTipManager;

                        theCurrentProgram.AddCommand(cmdSP);

                        //set dirty flag to false
                        Core.GlobalManager._isDirty = false;
                        // Leaves the program marked unchanged after the default commands are
                        // added, then reports the default tip's calibration time and type.
                        NCGUtility.InfoManager.AddInformation(StringRes.MSG_PROBE_CALI_DATETIME_TYPE,
                            theTipManager.GetDefaultTip().CalibrationTime, theTipManager.GetDefaultTip().TipCalType.ToString());

                        hasLoaded = true;
                    }
                    else
                    {
                        // A probe file that exists but cannot be loaded is only written to the
                        // console, and the method returns false.
                        Console.WriteLine(StringRes.MSG_LOAD_PROBE_FILE_ERROR);
                    }
                }
                else
                {
                    // A missing default probe file is also only written to the console; no
                    // SelectProbe command is added.
                    Console.WriteLine(StringRes.MSG_DEFAULT_PROBE_FILE_NOT_EXIST);
                }

            }
            catch (Exception ex)
            {
                // Exceptions are printed and recorded, not rethrown; the result reflects whether
                // the probe was added before the failure.
                Console.WriteLine(ex.Message);
                Bugout.CreateException(ex);
            }

            return hasLoaded;
        }
   
        /// <summary>
        /// Stops the thread.
        /// </summary>
        public void StopThread()
        {
            // The loop checks the flag once per pass, roughly every 100 ms, or 300 ms while
            // waiting for the slave monitor. The 200 ms sleep and a Join of at most 500 ms
            // therefore usually cover a full pass; Join returns after 500 ms whether or not the
            // thread has ended.
            m_loop = false;
            Thread.Sleep(200);
            m_programThread.Join(500);// profiling monitor might wait .5 seconds up her e
        }

        /// <summary>
        /// Attribute to return the last probe stylus used.
        /// </summary>
        /// <returns>Last probe stylus used (Null if the disk stylus?).</returns>
        public TipObject LastProbeInCurrentProgram
        {
            get
            {
                // Null when there is no program, the program is empty, or no effective probe is
                // found searching back from the last command.
                TipObject result = null;

                if (m_CurrentProgram != null)
                {
                    if (m_CurrentProgram.CommandsCount > 0)
                    {
                        // The search starts at the last command, so the probe in effect at the end
                        // of the program is returned.
                        Command command = m_CurrentProgram.SearchEffectiveProbe(m_CurrentProgram.CommandsCount-1, false);
                        if(command != null)
                        {
                            result = command.Tip;
                        }
                    }
                }
                return result;
            }
        }
        /// <summary>
        /// Attribute for the Leaning Command.
        /// </summary>
        public Command LearningCommand
        {
            // Setting the property only stores the command and logs it; the background loop picks
            // it up on its next idle pass.
            get => m_learningCommand;
            set
            {
                m_learningCommand = value;
                if (m_learningCommand != null)
                {
                    Console.WriteLine("Current Learning command is " + m_learningCommand.Type);
                }
                else
                {
                    Console.WriteLine("Current Learning command is cleared");
                }
            }
        }
        /// <summary>
        /// Function to check if probe calibration is complete or not.
        /// </summary>
        /// <returns>
        /// True if the last SelectProbe command has a probe with a calibrated tip.
        /// </returns>

        public bool CheckProbeCalibrated()
        {
            // May create the reserved program through GetCurrentProgram. True requires a
            // SelectProbe command, a probe object on it and a calibrated tip on that probe.
            Program theCurrentProgram = GetCurrentProgram();
            bool result = false;
            CommandSelectProbe command = theCurrentProgram.getLastProbe(true) as CommandSelectProbe;
            if (command != null && command.ProbeObject != null && command.ProbeObject.GetCalibratedTip() != null)
            {
                result = true;
            }
            return result;
        }

        /// <summary>
        /// Creates a command object.
        /// </summary>
        /// <param name="eType">Type of command object to create.</param>
        /// <param name="isFromLoading">Whether it is being loaded or not..</param>
        /// <param name="isInsertedCommand">Whether it is a dynamically added command.</param>
        /// <param name="tip">Probe in use, needed for e.g. CommandCircle (sphere vs. ring).</param>
        /// <returns>Command object created.</returns>
        public Command CreateCommand(CommandType eType, bool isFromLoading, bool isInsertedCommand, TipObject tip)
        {
            // Incremented before the type is checked, so an unknown type still uses up an ID. For
            // example, with the counter at 7 the next command gets 8 whether or not it is built.
            m_currentID++;

            // extensible - do NOT modify CommandType, ExecuteScheduleFeature, ThreadScheduleFeature, etc...! Or do it in such a way that persistence remains working well.
            Command command = null;
            // Passed by reference to the constructors; any change they make to it affects only
            // this local variable.
            ExecuteManagerClass theExecuteManager = Core.ExecuteManager;
            GlobalManager globalManager = Core.GlobalManager;
            MachineManager machineManager = Core.MachineManager;
            // Each type maps to one command class. IDOD is set here for the measured features: ID
            // for the internal types and OD for the rest. Types without an IDOD assignment keep
            // whatever their constructor sets.
            switch (eType)
            {
                case CommandType.PCD_Circle_Bore:
                    command = new CommandCircle(ref theExecuteManager, m_currentID, CommandType.PCD_Circle_Bore, tip);
                    command.IDOD = DiameterType.ID;
                    break;
                case CommandType.PCD_Circle_Boss:
                    command = new CommandCircle(ref theExecuteManager, m_currentID, CommandType.PCD_Circle_Boss, tip);
                    command.IDOD = DiameterType.OD;
                    break;
                case CommandType.PCD_Circle_Shaft:
                    command = new CommandShaft(ref theExecuteManager, m_currentID, CommandType.PCD_Circle_Shaft, tip);
                    command.IDOD = DiameterType.OD;
                    break;
                case CommandType.PCD_Cone_Inside:
                    // Cone and cylinder share CommandCone; only the type passed in and the ID/OD
                    // setting tell them apart.
                    command = new CommandCone(ref theExecuteManager, m_currentID, CommandType.PCD_Cone_Inside, tip);
                    command.IDOD = DiameterType.ID;
                    break;
                case CommandType.PCD_Cone_Outside:
                    command = new CommandCone(ref theExecuteManager, m_currentID, CommandType.PCD_Cone_Outside, tip);
                    command.IDOD = DiameterType.OD;
                    break;
                case CommandType.PCD_Corner_Inside:
                    command = new CommandCorner(ref theExecuteManager, m_currentID, CommandType.PCD_Corner_Inside, tip);
                    command.IDOD = DiameterType.ID;
                    break;
                case CommandType.PCD_Corner_Outside:
                    command = new CommandCorner(ref theExecuteManager, m_currentID, CommandType.PCD_Corner_Outside, tip);
                    command.IDOD = DiameterType.OD;
                    break;
                case CommandType.PCD_Pocket:
                    command = new CommandPocket(ref theExecuteManager, m_currentID, CommandType.PCD_Pocket, tip);
                    command.IDOD = DiameterType.ID;
                    break;
                case CommandType.PCD_Web:
                    command = new CommandWeb(ref theExecuteManager, m_currentID, CommandType.PCD_Web, tip);
                    command.IDOD = DiameterType.OD;
                    break;
                case CommandType.PCD_Line:
                    command = new CommandLine(ref theExecuteManager, m_currentID, CommandType.PCD_Line, tip);
                    command.IDOD = DiameterType.OD;
                    break;
                case CommandType.PCD_Point:
                    command = new CommandPoint(ref theExecuteManager, m_currentID, CommandType.PCD_Point, tip);
                    command.IDOD = DiameterType.OD;
                    break;
                case CommandType.PCD_Skewed_Point:
                    command = new CommandSkewedPoint(ref theExecuteManager, m_currentID, CommandType.PCD_Skewed_Point, tip);
                    command.IDOD = DiameterType.OD;
                    break;
                case CommandType.PCD_Keyway:
                    command = new CommandKeyway(ref theExecuteManager, m_currentID, CommandType.PCD_Keyway, tip);
                    command.IDOD = DiameterType.OD;
                    break;
                case CommandType.PCD_Key:
                    command = new CommandKey(ref theExecuteManager, m_currentID, CommandType.PCD_Key, tip);
                    command.IDOD = DiameterType.OD;
                    break;
                case CommandType.PCD_Flat:
                    command = new CommandFlat(ref theExecuteManager, m_currentID, CommandType.PCD_Flat, tip);
                    command.IDOD = DiameterType.OD;
                    break;
                case CommandType.PCD_Curve3D:
                    command = new Measure3DCurveCommand(ref theExecuteManager, m_currentID, CommandType.PCD_Curve3D, tip);
                    break;
                case CommandType.PCD_Surface_Point:
                    command = new CommandMeasureSurfacePoint(ref theExecuteManager, m_currentID, CommandType.PCD_Surface_Point, tip);
                    command.IDOD = DiameterType.OD;
                    break;
                case CommandType.PCD_Sphere_Calibration:
                    command = new CommandSphereCalibration(ref theExecuteManager, m_currentID, CommandType.PCD_Sphere_Calibration, tip);
                    break;
                case CommandType.PCD_Sphere_Calibration_FindCenter:
                    command = new CommandSphereFindCenter(ref theExecuteManager, m_currentID, CommandType.PCD_Sphere_Calibration_FindCenter, tip);
                    break;
                case CommandType.PCD_Ring_Calibration:
                    command = new CommandRingCalibration(ref theExecuteManager, m_currentID, CommandType.PCD_Ring_Calibration, tip);
                    break;
                case CommandType.PCD_Ring_Calibration_FindCenter:
                    command = new CommandRingFindCenter(ref theExecuteManager, m_currentID, CommandType.PCD_Ring_Calibration_FindCenter, tip);
                    break;
                //Phase 2: Surface Scanning
                case CommandType.PCD_RotTable_Calibration:
                    command = new CommandRotTableCalibration(ref theExecuteManager, m_currentID, CommandType.PCD_RotTable_Calibration, tip);
                    break;
                //Phase 2: Surface Scanning
                case CommandType.PCD_WRIST_CALIBRATION:
                    command = new CommandWristHeadCalibration(ref theExecuteManager, m_currentID, CommandType.PCD_WRIST_CALIBRATION, tip);
                    break;
                case CommandType.PCD_Set_Three_Axes_Sphere_WKO:
                    command = new CommandSet3AxesSphereWorkOffset(ref theExecuteManager, m_currentID, CommandType.PCD_Set_Three_Axes_Sphere_WKO, tip);
                    command.IDOD = DiameterType.OD;
                    break;
                case CommandType.PCD_Sphere_Outside:
                    command = new CommandSphere(ref theExecuteManager, m_currentID, CommandType.PCD_Sphere_Outside, tip);
                    command.IDOD = DiameterType.OD;
                    break;
                case CommandType.PCD_Plane:
                    command = new CommandPlane(ref theExecuteManager, m_currentID, CommandType.PCD_Plane, tip);
                    command.IDOD = DiameterType.OD;
                    break;
                // Both cylinder types use CommandCylinder, with ID and OD set to match the type.
                case CommandType.PCD_Cylinder_Bore:
                    command = new CommandCylinder(ref theExecuteManager, m_currentID, CommandType.PCD_Cylinder_Bore, tip);
                    command.IDOD = DiameterType.ID;
                    break;
                case CommandType.PCD_Cylinder_Boss:
                    command = new CommandCylinder(ref theExecuteManager, m_currentID, CommandType.PCD_Cylinder_Boss, tip);
                    command.IDOD = DiameterType.OD;
                    break;
                case CommandType.PCD_Move_Point:
                    command = new CommandMovePoint(ref theExecuteManager, m_currentID, CommandType.PCD_Move_Point, tip);
                    break;

                case CommandType.PCD_Clearance_Plane:
                    command = new CommandClearancePlane(ref theExecuteManager, m_currentID, CommandType.PCD_Clearance_Plane, tip);
                    break;

                case CommandType.PCD_Cylinder_Clearance_Plane:
                    command = new CommandCylinderClearancePlane(ref theExecuteManager, m_currentID, CommandType.PCD_Cylinder_Clearance_Plane, tip);
                    break;

                case CommandType.PCD_Select_Work_Offset:
                    command = new CommandSelectWorkOffset(ref theExecuteManager, m_currentID, CommandType.PCD_Select_Work_Offset, tip);
                    break;

                case CommandType.PCD_Select_Probe:
                    command = new CommandSelectProbe(ref theExecuteManager, m_currentID, CommandType.PCD_Select_Probe, tip);
                    break;
                case CommandType.PCD_Update_Tool_Length:
                    // This command and the constructed and measurement-result commands below are
                    // built without the execution manager, from just the ID and the tip.
                    command = new CommandUpdateToolLength(m_currentID, tip);
                    break;
                case CommandType.PCD_SetOneAxis_Work_Offset:
                    command = new CommandSetOneAxisWorkOffset(ref theExecuteManager, m_currentID, CommandType.PCD_SetOneAxis_Work_Offset, tip);
                    break;
                case CommandType.PCD_SetTwoAxes_Bore_Work_Offset:
                    command = new CommandSetTwoAxesBoreWorkOffset(ref theExecuteManager, m_currentID, CommandType.PCD_SetTwoAxes_Bore_Work_Offset, tip);
                    break;
                case CommandType.PCD_SetTwoAxes_Boss_Work_Offset:
                    command = new CommandSetTwoAxesBossWorkOffset(ref theExecuteManager, m_currentID, CommandType.PCD_SetTwoAxes_Boss_Work_Offset, tip);
                    break;
                case CommandType.PCD_SetTwoAxes_IDCorner_Work_Offset:
                    command = new CommandSetTwoAxesIDCornerWorkOffset(ref theExecuteManager, m_currentID, CommandType.PCD_SetTwoAxes_IDCorner_Work_Offset, tip);
                    break;
                case CommandType.PCD_SetTwoAxes_ODCorner_Work_Offset:
                    command = new CommandSetTwoAxesODCornerWorkOffset(ref theExecuteManager, m_currentID, CommandType.PCD_SetTwoAxes_ODCorner_Work_Offset, tip);
                    break;
                case CommandType.PCD_Construct_Point:
                    command = new CommandConstructPoint(m_currentID, tip);
                    break;
                case CommandType.PCD_Dimension_Distance:
                    command = new CommandDistance(m_currentID, tip);
                    break;
                case CommandType.PCD_Location_Concentricity:
                    command = new CommandConcentricity(m_currentID, tip);
                    break;
                case CommandType.PCD_Dimension_Angle:
                    command = new CommandAngleBetween(m_currentID, tip);
                    break;
                case CommandType.PCD_Dimension_Parallelism:
                    command = new CommandParallelism(m_currentID, tip);
                    break;
                case CommandType.PCD_Dimension_Perpendicularity:
                    command = new CommandPerpendicularity(m_currentID, tip);
                    break;
                case CommandType.PCD_Construct_Line:
                    command = new CommandConstructLine(m_currentID, tip);
                    break;
                case CommandType.PCD_Write_Variable:
                    command = new CommandWriteVariable(m_currentID, tip);
                    break;
                case CommandType.PCD_Construct_Circle:
                    command = new CommandConstructCircle(m_currentID, tip);
                    break;
                case CommandType.PCD_Construct_Cylinder:
                    command = new CommandConstructCylinder(m_currentID, tip);
                    break;
                case CommandType.PCD_Update_Work_Offset_With_Features:
                    command = new CommandUpdateWorkOffset(ref theExecuteManager, m_currentID, tip);
                    break;
                case CommandType.PCD_G68_Rotate_Coordinate:
                    command = new CommandG68(ref theExecuteManager, m_currentID, tip);
                    break;
                case CommandType.PCD_Table_Rotation:
                    command = new CommandMoveRotaryTable(ref theExecuteManager, m_currentID, CommandType.PCD_Table_Rotation, tip);
                    break;
                case CommandType.PCD_ROTATE_HEAD:
                    command = new CommandRotateHead(ref theExecuteManager, m_currentID, CommandType.PCD_ROTATE_HEAD, tip);
                    break;

                case CommandType.PCD_Set_Probe_Length:
                    command = new CommandSetProbeLength(ref theExecuteManager, m_currentID, CommandType.PCD_Set_Probe_Length, tip);
                    break;
                case CommandType.PCD_TeachIn_SphereTool:
                    command = new CommandTeachInSphereTool(ref theExecuteManager, m_currentID, CommandType.PCD_TeachIn_SphereTool, tip);
                    break;
                case CommandType.WristHeadTeachInTool:
                    command = new CommandTeachIn3DSphereWithWristHead(ref theExecuteManager, m_currentID, CommandType.WristHeadTeachInTool, tip);
                    break;
                case CommandType.PCD_Set_Tool_Length:
                    command = new CommandSetToolLength(ref theExecuteManager, m_currentID, CommandType.PCD_Set_Tool_Length, tip);
                    break;
                case CommandType.PCD_Set_Angle_Axes_WKO:
                    command = new CommandSetAngleLineWorkOffset(ref theExecuteManager, m_currentID, CommandType.PCD_Set_Angle_Axes_WKO, tip);
                    break;
                case CommandType.PCD_Set_Rotation_Angle_From_Plane:
                    command = new CommandSetAngleFromPlane(ref theExecuteManager, m_currentID, CommandType.PCD_Set_Rotation_Angle_From_Plane, tip);
                    break;
                case CommandType.PCD_Set_One_Axis_To_Mid_Point:
                    command = new CommandSetOneAxisToMidPoint(ref theExecuteManager, m_currentID, CommandType.PCD_Set_One_Axis_To_Mid_Point, tip);
                    break;
                case CommandType.PCD_Set_Rotary_Axis_With_KeyWay:
                    command = new CommandSetRotaryAxisKeyWay(ref theExecuteManager, m_currentID, CommandType.PCD_Set_Rotary_Axis_With_KeyWay, tip);
                    break;
                case CommandType.PCD_Set_Rotary_Axis_With_Key:
                    command = new CommandSetRotaryAxisKey(ref theExecuteManager, m_currentID, CommandType.PCD_Set_Rotary_Axis_With_Key, tip);
                    break;
                case CommandType.PCD_Set_Rotary_Axis_With_Flat:
                    command = new CommandSetRotaryAxisFlat(ref theExecuteManager, m_currentID, CommandType.PCD_Set_Rotary_Axis_With_Flat, tip);
                    break;
                case CommandType.PCD_MOVE_ROTARY_AXES:
                    command = new CommandMoveRotaryAxes(ref theExecuteManager, m_currentID, CommandType.PCD_MOVE_ROTARY_AXES, tip);
                    break;

                //Since we could handle Spindle for three axes machine, so we need to add this code
                case CommandType.PCD_Select_Spindle:
                    command = new CommandSelectSpindle(ref theExecuteManager, m_currentID, CommandType.PCD_Select_Spindle, tip);
                    break;

                // Any type without a case here throws; SelectUnits, which CommandOKToLearn
                // accepts, is among them.
                default:
                    throw new Exception("Unknown Feature Type in CommandManager.cs");
            }
            

            // Commands created while loading skip naming, work-offset setup and the
            // learning-command change, and keep only their ID and tip.
            if (!isFromLoading)
            {
                int commandUsedNumber = 0;
                // The program returns a display name for the type and, through the out argument,
                // the index used for it, which is stored on the command.
                command.DisplayName = GetCurrentProgram().getFeatureDisplayName(eType, out commandUsedNumber);
                command.FeatureTypeUsedIndex = commandUsedNumber;

                if (command is CommandFeature)
                {
                    #region Set the contact mode

                    //when you create a feature command, the command inherits the same work offset used for the last command (including the workoffset name)
                    //this is very important because sometimes user may need to test the same features using different work offsets. If the command doesn't keep the workoffset information,user
                    //will need to re-select the work offsets for every feature, which doesn't make sense!

                    WorkOffsets workOffsetToUse = new WorkOffsets();
                    // A new WorkOffsets is filled from the active one and given to the feature,
                    // together with the current global search distance.
                    globalManager.ActiveWorkOffset.CopyTo(ref workOffsetToUse);
                    (command as CommandFeature).WorkOffset = workOffsetToUse;
                    (command as CommandFeature).SearchDistance = globalManager.SearchDistance;

                    #endregion
                }
                // Inserted commands never become the learning command, so creating one leaves the
                // command being taught, and its background checks, unchanged.
                if (isInsertedCommand == false)
                {
                    LearningCommand = command;
                }
            }

            return command;
        }

        /// <summary>
        /// To check whether new commands can be added to a program
        /// </summary>
        /// <param name="eType">The type of command to be checked</param>
        /// <param name="tip">Tip for the command. The probe could be null</param>
        /// <param name="cmdToSearchFrom">The command in the program to search valid clearance plane and probe</param>
        /// <returns>Whether ok to learn or not</returns>
        public bool CommandOKToLearn(CommandType eType, TipObject tip, Command cmdToSearchFrom = null)
        {
            // True only for a non-null tip that reports itself calibrated; every other check that
            // needs the probe depends on it.
            bool isProbeCalled = ((tip != null) && (tip.IsCalibrated == true)) ? true : false;

            bool isWristCalled = true;              // Asssume ok for all commands without HH
            bool isCylinderCalled = true;           // Assume ok for all except Sphere-Cone

            MachineManager theMachineManager = Core.MachineManager;

            //Phase2 Scanning
            if (isProbeCalled == true && (tip.TipCalType == CalType.RecalCtd))
                isCylinderCalled = false;
            else
                isCylinderCalled = true;

            // The wrist check applies only when the machine has wrists; otherwise it stays true.
            if (theMachineManager.NumWrists > 0)                // Phase2 Scanning
                isWristCalled = Core.TipManager.isWristCalibrated;

            // check if probe is called first
            bool isMeasureFeatureAllowed = false;
            bool isWorkoffsetDefined = false;
            bool isRotaryAxesDefined = true;
            // Without a program, the measure, work-offset and rotary flags stay as initialised.
            // Feature and move commands are then refused, while calibration and setup commands can
            // still pass.
            if (m_CurrentProgram != null)
            {
                isMeasureFeatureAllowed = m_CurrentProgram.isMeasureFeatureAllowed(cmdToSearchFrom);
                isWorkoffsetDefined = m_CurrentProgram.HasWorkOffset;
                // Rotary axes must be defined only on machines with more than three axes;
                // otherwise the flag stays true.
                if (theMachineManager.IsAxesMoreThan3Machine == true)
                {
                    isRotaryAxesDefined = m_CurrentProgram.HasRotaryAxes;
                }
            }

            bool isOKToLearn = false;

            // Any type not listed below, including the constructed commands, returns false.
            switch (eType)
            {
                case CommandType.PCD_Circle_Bore:
                case CommandType.PCD_Circle_Boss:
                case CommandType.PCD_Circle_Shaft:
                case CommandType.PCD_Cylinder_Boss:
                case CommandType.PCD_Cylinder_Bore:
                case CommandType.PCD_Corner_Inside:
                case CommandType.PCD_Corner_Outside:
                case CommandType.PCD_Web:
                case CommandType.PCD_Pocket:
                case CommandType.PCD_Line:
                case CommandType.PCD_Point:
                case CommandType.PCD_Skewed_Point:
                case CommandType.PCD_Keyway:
                case CommandType.PCD_Key:
                case CommandType.PCD_Flat:
                case CommandType.PCD_Plane:
                case CommandType.PCD_Curve3D:
                    // Every condition must hold. For example, a calibrated tip, a calibrated wrist
                    // and an allowed measure but no work offset in the program gives false.
                    isOKToLearn = isProbeCalled
                        && isWristCalled
                        && isMeasureFeatureAllowed
                        && isWorkoffsetDefined;
                    break;
                case CommandType.PCD_Cone_Inside:
                case CommandType.PCD_Cone_Outside:
                case CommandType.PCD_Sphere_Outside:
                    // Cones, cylinders and spheres also refuse a tip whose calibration type is
                    // RecalCtd, through isCylinderCalled.
                    isOKToLearn = isProbeCalled
                        && isWristCalled
                        && isCylinderCalled
                        && isMeasureFeatureAllowed
                        && isWorkoffsetDefined;
                    break;
                case CommandType.PCD_Move_Point:
                case CommandType.PCD_MOVE_ROTARY_AXES:
                    isOKToLearn = isProbeCalled && isWorkoffsetDefined;
                    break;

                case CommandType.PCD_Clearance_Plane:
                case CommandType.PCD_Cylinder_Clearance_Plane:
                    //although we support multiple clearance plan now, but when learning these two commands
                    //it still must check if there is any clearance plan defined
                    isOKToLearn = isProbeCalled && isWorkoffsetDefined 
                        && (theMachineManager.IsAxesMoreThan3Machine?isRotaryAxesDefined:true);
                    break;
                case CommandType.PCD_Sphere_Calibration:
                case CommandType.PCD_Ring_Calibration:
                case CommandType.PCD_Update_Tool_Length:
                case CommandType.PCD_Select_Spindle:
                case CommandType.SelectUnits:
                case CommandType.PCD_Select_Probe:
                case CommandType.PCD_Sphere_Calibration_FindCenter:
                case CommandType.PCD_Ring_Calibration_FindCenter:
                case CommandType.PCD_RotTable_Calibration:
                case CommandType.PCD_WRIST_CALIBRATION:
                    // These calibration and selection commands can always be taught, even with no
                    // program or calibrated tip.
                    isOKToLearn = true;
                    break;

                case CommandType.PCD_Select_Work_Offset:
                case CommandType.PCD_SetOneAxis_Work_Offset:
                case CommandType.PCD_SetTwoAxes_Bore_Work_Offset:
                case CommandType.PCD_SetTwoAxes_Boss_Work_Offset:
                case CommandType.PCD_SetTwoAxes_IDCorner_Work_Offset:
                case CommandType.PCD_SetTwoAxes_ODCorner_Work_Offset:
                case CommandType.PCD_Table_Rotation:
                case CommandType.PCD_ROTATE_HEAD:
                case CommandType.PCD_Set_Probe_Length:
                case CommandType.PCD_Set_Tool_Length:
                case CommandType.PCD_Set_Three_Axes_Sphere_WKO:
                case CommandType.PCD_Set_Angle_Axes_WKO:
                case CommandType.PCD_Set_Rotation_Angle_From_Plane:
                case CommandType.PCD_Set_One_Axis_To_Mid_Point:
                case CommandType.PCD_Set_Rotary_Axis_With_KeyWay:
                case CommandType.PCD_Set_Rotary_Axis_With_Key: 
                case CommandType.PCD_Set_Rotary_Axis_With_Flat:
                    // Setup commands need only a calibrated tip and, where wrists exist, a
                    // calibrated wrist; no work offset is required.
                    isOKToLearn = isProbeCalled && isWristCalled;
                    break;
            }

            return isOKToLearn;
        }

        /// <summary>
        /// To check whether a work offset is required
        /// A work offset is not requested if the second command of the program sets the work offset to center.
        /// </summary>
        public bool IsWorkOffsetRequired()
        {
            // A program without a second command requires a work offset. Otherwise the second
            // command, at index 1, is checked; for example [SelectProbe, SetWorkOffsetToCenter, ...]
            // gives false, and any other second command gives true.
            bool result = false;
            if (m_CurrentProgram.CommandsCount > 1)
            {
                if (m_CurrentProgram.GetCommand(1).Type != CommandType.PCD_Select_Work_Offset)
                {
                    result = true;
                }
            }
            else
            {
                result = true;
            }
            return result;
        }

        //added to check the consistency of constructed command list while patial files being moved around
        public List<Command> CheckProgramConsistency()
        {
            // Collects every constructed command whose referenced commands do not all come before
            // it in the program. An empty list means every constructed command is consistent.
            List<Command> rets = new List<Command>();
            IEnumerator itor = m_CurrentProgram.CommandList.GetEnumerator();
            while (itor.MoveNext())
            {
                Command command = itor.Current as Command;
                if (command.CreatedType == CommandType.PCD_Constructed_Feature)
                {
                    ConstructCommand cc = command as ConstructCommand;

                    bool ret = CheckConstructedCommandConsistency(cc);

                    //if relevant features is behind constructed commands
                    if (ret == false)
                    {
                        rets.Add(command);
                    }
                }
            }
            return rets;

        }
        private bool CheckConstructedCommandConsistency(ConstructCommand cmd)
        {
            // Starts false, so a constructed command with no referenced commands is reported as
            // inconsistent.
            bool ret = false;

            {

                IEnumerator itor = cmd.CommandList.GetEnumerator();
                while (itor.MoveNext())
                {
                    Command lsm = itor.Current as Command;
                    // Null entries are skipped and do not change the result.
                    if (lsm == null)
                        continue;
                    if (lsm != null && (lsm.CreatedType == CommandType.PCD_Constructed_Feature))
                    {
                        ConstructCommand lscmd = lsm as ConstructCommand;
                        // A nested constructed command is checked against its own references only;
                        // its own place relative to the parent is not checked.
                        ret = CheckConstructedCommandConsistency(lscmd);
                    }
                    else
                    {
                        ret = CheckDependentOrder(cmd, lsm);
                    }
                    // Stops at the first failure; otherwise the result is that of the last entry
                    // checked.
                    if (ret == false)
                        break;
                }

            }
            return ret;
        }
        private bool CheckDependentOrder(Command parent, Command dependent)
        {
            bool ret = false;

            // Walks the program from its first command along NextCommand, matching commands by
            // display name rather than by reference. It returns true only if the dependent is met
            // before the parent. For example, with steps A, B, C, parent C and dependent A gives
            // true, while parent A and dependent C stops at A and gives false. A parent that is
            // never found also gives false.
            Command programStep = m_CurrentProgram.GetCommand(0);
            bool meeted = false;
            do
            {
                // String.Compare here is case-sensitive and culture-aware, so names differing only
                // in case do not match.
                if (String.Compare(parent.DisplayName, programStep.DisplayName) == 0)
                {
                    //if the relying command appeared before parent command
                    if (meeted == true)
                    {
                        ret = true;
                    }
                    break;
                }
                if (String.Compare(dependent.DisplayName, programStep.DisplayName) == 0)
                {
                    meeted = true;
                }

                programStep = programStep.NextCommand;
            } while (programStep != null);

            return ret;

        }

        /// <summary>
        /// This function determines if it is okay to insert a command between 2 commands. 
        ///<param name="newCmd"> New command to be inserted</param>
        ///<param name="targetPosition"> Target position after which to insert command</param>
        /// </summary>
        public bool CanInsert(Command newCmd, string targetPosition)
        {
            // Looks up the target command by its position text. A null new command or an unknown
            // position gives false.
            bool okToInsert = false;
            
            Command commandForTargetPosition = m_CurrentProgram.GetCommand(targetPosition); ;
            // if there is a command at that position, make sure the new command can be put in after this position

            if (newCmd != null && commandForTargetPosition != null)
            {
                // Ordinary commands need a clearance plane in effect at the target. Constructed
                // commands instead need all their references at or before the target.
                if (newCmd.CreatedType != CommandType.PCD_Constructed_Feature)
                {
                    // will not be able to insert a feature or construct command before the first efective clearance plane
                    if (m_CurrentProgram.SearchEffectiveClearancePlane(commandForTargetPosition) != null)
                    {
                        okToInsert = true;
                    }
                }
                else
                {
                    ConstructCommand ccmd = newCmd as ConstructCommand;
                    okToInsert = this.CommandAfterDependents(ccmd, commandForTargetPosition);
                }
            }

            return okToInsert;
        }

        /// <summary>
        /// Check position to see if the new construct command can be added
        /// The constructed command will be checked if all relating commands are executed previously
        /// </summary>
        /// <param name="cmd"></param>
        /// <param name="insertafter"></param>
        /// <returns></returns>
        private bool CommandAfterDependents(ConstructCommand cmd, Command insertafter)
        {
            // Starts true, so a constructed command with no references can be inserted anywhere.
            bool ret = true;
            IEnumerator itor = cmd.CommandList.GetEnumerator();
            while (itor.MoveNext())
            {
                Command lsm = itor.Current as Command;
                if (lsm is ConstructCommand)
                {
                    ConstructCommand lscmd = lsm as ConstructCommand;
                    // A nested constructed command must itself satisfy the rule recursively, and
                    // it is then also checked by its own index below like any other reference.
                    ret = CommandAfterDependents(lscmd, insertafter);
                    if (ret == false)
                        break;

                }
                int index = m_CurrentProgram.GetCommandIndex(lsm);
                int limit = m_CurrentProgram.GetCommandIndex(insertafter);

                // A reference at the same index as the target is allowed. For example, with a
                // reference at index 4, inserting after command 4 is fine, while a reference at
                // index 5 refuses it.
                if (index > limit)
                {
                    ret = false;
                    break;
                }
            }
            return ret;
        }

        /// <summary>
        /// This function returns the move rotary axes command in effect for a feature command
        /// </summary>
        /// <param name="featCmd"></param>
        /// <param name="ffcmd"></param>
        /// <returns></returns>
        public bool GetMoveRotaryAxesCommand(Command featCmd, out CommandMoveRotaryAxes ffcmd)
        {
            bool found = false;
            ffcmd = null;
            // Searches backwards from the command just before featCmd for the nearest
            // MoveFeatureToMachineZeroLine.
            for (Command command = featCmd.PrevCommand; command != null; command = command.PrevCommand)
            {
                if (command.Type == CommandType.PCD_MOVE_ROTARY_AXES)
                {
                    ffcmd = command as CommandMoveRotaryAxes;
                    found = true;
                    break;
                }
            }

            // With none found before the feature, falls back to the overload that searches back
            // from the end of the program.
            if (ffcmd == null)
            {
                found = GetMoveRotaryAxesCommand(out ffcmd);
            }

            return found;
        }

        public bool GetMoveRotaryAxesCommand(out CommandMoveRotaryAxes LastCmra)
        {
            bool found = false;
            LastCmra = null;
            // Starts at the last command in CommandList and follows PrevCommand links, so the last
            // MoveFeatureToMachineZeroLine in program order is returned. The program is expected
            // to have at least one command.
            for (Command command = m_CurrentProgram.CommandList[m_CurrentProgram.CommandsCount - 1]; command != null; command = command.PrevCommand)
            {
                if (command.Type == CommandType.PCD_MOVE_ROTARY_AXES)
                {
                    LastCmra = command as CommandMoveRotaryAxes;
                    found = true;
                    break;
                }
            }

            return found;
        }
    }
}

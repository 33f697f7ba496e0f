/*
 * Console start of the core. On launch it checks the licence (a failed check leaves the basic
 * level), builds Core, wires the core's callbacks to lines on standard output, runs Core.Init with
 * this program's own command-line switches, loads the last setup and starts the execute and
 * program loops. It then reads one typed command a line from standard input and runs the core's
 * own entry for that job, printing its result. "help" lists the commands.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Threading;

using GlobalResource;
using LicenseModelLib;
using NCLiteCore;
using NCLiteCore.Commands;
using NCLiteCore.Commands.CalibrationCommand;
using NCLiteCore.Commands.ConstructedFeature;
using NCLiteCore.Commands.FindSphereTool;
using NCLiteCore.Commands.SetMachine;
using NCLiteCore.Commands.SetWorkOffsetCommand;
using NCLiteCore.InterfaceObject;
using NCLiteCore.ISO_TOL;
using NCLiteCore.Schema.Table;
using Utilities;
using Utilities.EventArgs;

using CoreProgram = NCLiteCore.Program;

namespace Start
{
    /// <summary>
    /// Creates the core, sets it going and runs one job per typed command line.
    /// </summary>
    public static class Launcher
    {
        #region Fields
        /// <summary>
        /// Result of the last licence check; false means the basic level is in force.
        /// </summary>
        private static bool m_licenceValid;
        /// <summary>
        /// Seconds to wait for a machine reply, a learn step or a whole run.
        /// </summary>
        private const int STEP_TIMEOUT = 60;
        private const int LEARN_TIMEOUT = 600;
        private const int RUN_TIMEOUT = 900;
        /// <summary>
        /// Width handed to GenerateReportLines for console lines.
        /// </summary>
        private const int REPORT_WIDTH = 12;
        /// <summary>
        /// Statuses in which a command being learned has finished, well or not.
        /// </summary>
        private static readonly HashSet<CommandStatus> m_finished = new HashSet<CommandStatus>
        {
            CommandStatus.Done, CommandStatus.CST_READY_TO_ACCEPT, CommandStatus.Learned, CommandStatus.LEARN_SUCCEEDED,
            CommandStatus.LEARNING_COMPLETE, CommandStatus.Repairable, CommandStatus.Failure, CommandStatus.CANCELLED,
            CommandStatus.Execute
        };

        private const string HELP =
            "commands: probe DIAMETER LENGTH | load FILE | save FILE | learn TYPE [X,Y,Z ...] [nominal X,Y,Z [D]] | construct TYPE NAME [NAME ...] |\n" +
            "          learn options: wko=NAME probe=FILE spindle=NAME shape=web|pocket|step axis=X|Y|Z findcenter=on|off file=NAME method=WithRotation|WithOutRotation |\n" +
            "          run [FIRST LAST] | abort | report | xml FILE | csv FILE | dcm on|off | register | quit" +
            " | keycode | wko NAME | iso FEATURE CLASS GRADE\n" +
            "points X,Y,Z or X,Y,Z,A,B,C (table/wrist turned first); rotary learn options: axis=A|B|C mode=Discrete|MM_FINDER center=X,Y,Z vector=I,J,K radius=R points=N angles=A1,A2,...\n" +
            "construct options: Construct_Point kind=intersection|midpoint|perpendicular; Dimension_Parallelism,\n" +
            "          Dimension_Perpendicularity length=L; G68_Rotate_Coordinate MAJOR MINOR ROTATION;\n" +
            "          Update_Work_Offset_With_Features wko=NAME X=FEATURE Y=FEATURE ... (one per axis);\n" +
            "          Write_Variable FEATURE type=D|X|Y|Z|... var=ADDRESS";

        /// <summary>
        /// Lines typed on standard input, read on their own thread so that a line (abort) can be
        /// taken while a run goes on; lines other than abort typed during a run wait in m_deferred.
        /// </summary>
        private static readonly BlockingCollection<string> m_typed = new BlockingCollection<string>();
        private static readonly Queue<string> m_deferred = new Queue<string>();
        /// <summary>
        /// Message of the last licence check, shown by the key-code dialog.
        /// </summary>
        private static string m_licenceMessage;
        /// <summary>
        /// The last learned command that sets a work offset outside a program (its own
        /// UpdateWorkOffset), or the loaded program's last one, for "wko NAME".
        /// </summary>
        private static CommandFeature m_lastWorkOffsetCommand;
        /// <summary>
        /// The machine error (a warning or worse) the core reported during the current run.
        /// </summary>
        private static volatile ErrorReportArgs m_runMachineError;
        #endregion

        #region Start and stop
        [STAThread]
        public static int Main(string[] args)
        {
            Thread.CurrentThread.CurrentCulture = CultureInfo.InvariantCulture;
            Thread.CurrentThread.CurrentUICulture = CultureInfo.InvariantCulture;

            CheckLicence();

            // Core reads its switches itself (ProcessCommandLine uses the process command line).
            Core core = new Core();
            WireCallbacks();
            core.Init();
            Say("setup", Core.GlobalManager.LoadLastSetup() ? "last setup loaded" : "no last setup, defaults in use");
            Core.ExecuteManager.StartWorking();
            Core.ProgramsManager.StartWorking();
            WaitFor(() => Core.MachineManager.IsConnected(), 20);
            ProgramsManager.GetCurrentProgram();
            Say("ready", "machine " + (Core.MachineManager.IsConnected() ? "connected" : "not connected") + ", data folder " + NCGUtility.PublicDocPath + "; " + HELP);

            new Thread(ReadTyped) { IsBackground = true }.Start();
            string line;
            while ((line = NextLine()) != null)
            {
                line = line.Trim();
                if (line.Length == 0)
                    continue;
                if (line == "quit")
                    break;
                try
                {
                    Dispatch(line.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries));
                }
                catch (Exception ex)
                {
                    Say("error", ex.GetType().Name + ": " + ex.Message + (ex is ArgumentException || ex is InvalidOperationException || ex is TimeoutException ? "" : " (" + Where(ex) + ")"));
                }
                Console.WriteLine("> done: " + line);
            }
            Quit();
            return 0;
        }

        /// <summary>
        /// Sets the licence paths, builds the base model and validates the licence file. On failure
        /// the base model's level is applied, so the basic level is in force.
        /// </summary>
        private static void CheckLicence()
        {
            LicenseModel.MemSystemFileFullPath = NCGUtility.PublicDocPath + "System\\ncsys.dll";
            LicenseModel.LicenseFilePath = NCGUtility.PublicDocPath + ConstantDef.PCD_LIC_FILE_NAME;
            LicenseModel model = new LicenseModel();
            Version ver = typeof(Launcher).Assembly.GetName().Version;
            model.SetApplicationInfo(ver.ToString(2), ver.Build.ToString(), File.GetLastWriteTime(typeof(Launcher).Assembly.Location));
            model.InitBaseModel();
            string msg;
            m_licenceValid = LicenseModel.ValidateLicense(out msg);
            m_licenceMessage = msg;
            if (!m_licenceValid)
            {
                model.InitBaseModel();
                LicenseModel.ResetLicensing();
                Say("licence", "check failed (" + msg + "); basic level in force");
            }
            else
            {
                Say("licence", "valid, level " + NCGUtility.FunctionLevel);
            }
        }

        /// <summary>
        /// Saves the setup (and a recovery copy of a changed program) and ends the core.
        /// </summary>
        private static void Quit()
        {
            if (DCMLoopSupervisor.DCMRunning)
                DCMLoopSupervisor.DCMInstance.EnableDCMRunning(false);
            Core.GlobalManager.SaveDefaultSetupFile();
            Core.GlobalManager.SaveTempFile();
            Core.Destroy();
            NCGUtility.ApplicationRunning = false;
            Say("quit", "setup saved, core destroyed");
        }

        /// <summary>
        /// Every callback the core offers the user interface becomes a line on standard output.
        /// </summary>
        private static void WireCallbacks()
        {
            MachineManager machine = Core.MachineManager;
            machine.hMgr_ProbeLocation = a => Say("position", a.Axes.ToMachineAxes().XYZDisplayString);
            machine.hMgr_ErrorReport = a =>
            {
                Say("machine error", a.warningLevel + " " + a.Reason + " " + a.errmsg);
                if (a.warningLevel != ErrorLevel.None && a.warningLevel != ErrorLevel.Info)
                    m_runMachineError = a;
            };
            Core.ErrorManager.err_mgr_passingerrorhandler = a => Say("error", a.warningLevel + " " + a.Reason + " " + a.errmsg);
            Core.GlobalManager.g_eventMessageDialog = a => Say("message", a.Message);
            DCMLoopSupervisor.DCMProgramLoaded = a => Say("dcm", "program loaded " + a.TextObject);
            DCMLoopSupervisor.DCMDetectProgram = () => Say("dcm", "program named by the control");
            DCMLoopSupervisor.DCMErrorMessage = a => Say("dcm error", a.errmsg);
            DCMLoopSupervisor.DCMProgramExecution = a =>
            {
                Say("dcm", a.CommandText + " " + a.ExecutingStatus + " " + a.MessageText);
                if (a.IsLastCommand)
                    PrintProgramReport(0, CoreProgram_Current().CommandsCount - 1);
            };
        }

        /// <summary>
        /// The first frame of the project's own code in an exception's stack.
        /// </summary>
        private static string Where(Exception ex)
        {
            foreach (string frame in (ex.StackTrace ?? string.Empty).Split('\n'))
            {
                if (frame.Contains("NCLiteCore.") || frame.Contains("Utilities.") || frame.Contains("CtrlrInterface."))
                    return frame.Trim();
            }
            return (ex.StackTrace ?? string.Empty).Split('\n')[0].Trim();
        }

        private static void Say(string what, string text)
        {
            Console.WriteLine("[" + what + "] " + text);
        }
        #endregion

        #region Commands
        private static void Dispatch(string[] w)
        {
            ProgramsManager pm = Core.ProgramsManager;
            // Errors collected earlier have already gone out through the callbacks.
            Core.ErrorManager.ResetList();
            switch (w[0])
            {
                case "load":
                    Need(w, 2, "load FILE");
                    bool loaded = pm.LoadProgram(Path.GetFullPath(string.Join(" ", w, 1, w.Length - 1)));
                    // "wko NAME" then writes from the loaded program's last work-offset command (the
                    // one its run measures), not from one learned before; with none it has none.
                    if (loaded)
                        m_lastWorkOffsetCommand = null;
                    for (int i = 0; loaded && i < CoreProgram_Current().CommandsCount; i++)
                        if (WritesWorkOffset(CoreProgram_Current().GetCommand(i)))
                            m_lastWorkOffsetCommand = (CommandFeature)CoreProgram_Current().GetCommand(i);
                    Say("load", loaded ? "loaded " + CoreProgram_Current().Name + ", " + CoreProgram_Current().CommandsCount + " commands" : "load failed" + Errors());
                    break;
                case "save":
                    Need(w, 2, "save FILE");
                    string file = string.Join(" ", w, 1, w.Length - 1);
                    Say("save", pm.SaveProgramAs(Path.GetFullPath(file), false) ? "saved " + file : "save failed" + Errors());
                    break;
                case "probe":
                    Need(w, 3, "probe DIAMETER LENGTH");
                    DefineProbe(ParseNumber(w[1]), ParseNumber(w[2]));
                    break;
                case "learn":
                    Need(w, 2, "learn TYPE [X,Y,Z ...] [nominal X,Y,Z [DIAMETER]]");
                    Learn(ParseType(w[1]), w);
                    break;
                case "construct":
                    Need(w, 3, "construct TYPE NAME [NAME ...]");
                    Construct(ParseType(w[1]), w);
                    break;
                case "run":
                    Run(w);
                    break;
                case "abort":
                    Core.Abort();
                    Say("abort", "done");
                    break;
                case "report":
                    string rtf;
                    Core.ReportManager.GenerateRTFReport(out rtf, !m_licenceValid);
                    Say("report", File.Exists(rtf) ? "written " + rtf : "not written" + Errors());
                    break;
                case "xml":
                    Need(w, 2, "xml FILE");
                    new XmlOutputData().ExportToXML(Path.GetFullPath(w[1]));
                    Say("xml", "written " + w[1]);
                    break;
                case "csv":
                    Need(w, 2, "csv FILE");
                    string xml = Path.GetFullPath(w[1]);
                    if (!File.Exists(xml))
                        new XmlOutputData().ExportToXML(xml);
                    new XmlOutputData().XmlToCSV(xml);
                    string csv = Path.ChangeExtension(xml, ".csv");
                    Say("csv", File.Exists(csv) ? "written " + csv : "not written");
                    break;
                case "dcm":
                    if (w.Length != 2 || (w[1] != "on" && w[1] != "off"))
                        throw new ArgumentException("usage: dcm on|off");
                    if (w[1] == "on")
                        PrepareMachine();
                    DCMLoopSupervisor.DCMInstance.EnableDCMRunning(w[1] == "on");
                    Say("dcm", DCMLoopSupervisor.DCMRunning ? "on" : "off");
                    break;
                case "register":
                    LicenseModel model = new LicenseModel();
                    model.InitRequestModel();
                    Say("register", model.StartLicensing().ToString());
                    CheckLicence();
                    break;
                case "keycode":
                    string keyError;
                    Say("keycode", LicenseModel.ShowKeyCodeDialog(m_licenceMessage, out keyError).ToString() + keyError);
                    CheckLicence();
                    break;
                case "wko":
                    Need(w, 2, "wko NAME");
                    WriteWorkOffset(w[1]);
                    break;
                case "iso":
                    Need(w, 4, "iso FEATURE CLASS GRADE");
                    ApplyIso(w[1], w[2], w[3]);
                    break;
                case "help":
                    Say("help", HELP);
                    break;
                default:
                    throw new ArgumentException("unknown command '" + w[0] + "'; " + HELP);
            }
        }

        /// <summary>
        /// Gives the probe in use its nominal tip (ball diameter, stylus length straight down), as
        /// the probe set-up does before a first calibration, and saves the probe file.
        /// </summary>
        private static void DefineProbe(double diameter, double length)
        {
            TipManager tm = Core.TipManager;
            if (string.IsNullOrEmpty(tm.FileName))
                tm.FileName = "1." + ConstantDef.PCD_PROBE_EXTENSION;
            tm.DefinedTipRadius = diameter / 2.0;
            tm.DefinedLength = length;
            SetNominalTip(tm.GetDefaultTip(), diameter, length);
            if (!tm.SaveProbeFile())
                throw new InvalidOperationException("probe file " + tm.FileName + " not saved" + Errors());
            // The probe becomes the default one, and the program starts again with it selected.
            Core.DefaultSetting.LastUsedProbeFileName = tm.FileName;
            Core.DefaultSetting.SaveDefaultProbe();
            Core.ProgramsManager.ResetCurrentProgram();
            // Reloading the file gives a calibrated tip its nominal offset from the measured one, so
            // the nominal is set again on the tip now in use.
            SetNominalTip(Core.TipManager.GetDefaultTip(), diameter, length);
            Say("probe", "tip diameter " + diameter + ", length " + length + ", saved as " + tm.FileName + "; new program with this probe");
        }

        private static void SetNominalTip(TipObject tip, double diameter, double length)
        {
            tip.Diameter_Nominal = diameter;
            // The direction is taken from a unit vector, then the length is set on its own, so a
            // length of 0 keeps the direction.
            tip.Probe_Offset_Nominal = new double[] { 0.0, 0.0, -1.0 };
            tip.NominalLength = length;
            // A read of the probe file takes an uncalibrated tip's nominal from its measured
            // offset, so that offset holds the nominal until a calibration measures it.
            if (!tip.IsCalibrated)
                tip.Probe_Offset_Measured = tip.Probe_Offset_Nominal;
        }

        /// <summary>
        /// Creates the command, teaches it at the given points (moving the machine to each one and
        /// triggering), lets it measure, adds it to the program and prints its report.
        /// </summary>
        private static void Learn(CommandType type, string[] w)
        {
            Dictionary<string, string> options = TakeOptions(ref w);
            // "nominal X,Y,Z [DIAMETER]" gives the feature's nominal, as the learn dialog asks it for
            // a calibration artifact.
            List<double[]> points = new List<double[]>();
            double[] nominal = null;
            double diameter = 0.0;
            for (int i = 2; i < w.Length; i++)
            {
                if (w[i] != "nominal")
                {
                    points.Add(ParsePoint(w[i]));
                    continue;
                }
                if (i + 1 >= w.Length || i + 3 < w.Length)
                    throw new ArgumentException("usage: ... nominal X,Y,Z [DIAMETER] (last on the line)");
                nominal = ParsePoint(w[i + 1]);
                if (i + 2 < w.Length)
                    diameter = ParseNumber(w[i + 2]);
                break;
            }
            ProgramsManager pm = Core.ProgramsManager;
            // The first point's axes are turned first, so the command learns with the turned wrist's tip;
            // a command that turns the axes in its run learns with the tip in use before its turn.
            if (points.Count > 0 && type != CommandType.PCD_ROTATE_HEAD && type != CommandType.PCD_Table_Rotation)
                TurnRotaryAxes(points[0], Core.TipManager.GetCurrentOrientationTip());
            TipObject tip = Core.TipManager.GetCurrentOrientationTip();
            // The teach-in sphere tools are created directly by their dialogs, without this check.
            if (type != CommandType.PCD_TeachIn_SphereTool && type != CommandType.WristHeadTeachInTool && !pm.CommandOKToLearn(type, tip))
                throw new InvalidOperationException(type + " cannot be learned now: it needs a calibrated probe, and measured features also a work offset and a clearance plane in the program" + Errors());
            // One point (the top at another wrist angle) adds a pass to the program's last wrist
            // teach-in, as its dialog does between wrist angles; two (stem, top) begin a new one.
            CommandFeature last = null;
            for (int i = CoreProgram_Current().CommandsCount - 1; i >= 0 && last == null && type == CommandType.WristHeadTeachInTool && points.Count == 1; i--)
                last = CoreProgram_Current().GetCommand(i) as CommandTeachIn3DSphereWithWristHead;
            CommandFeature cmd = last ?? pm.CreateCommand(type, false, false, tip) as CommandFeature;
            if (cmd == null)
                throw new ArgumentException(type + " is not a learned command");
            // A further pass is the command being learned again, from its first learning step.
            if (cmd == last)
            {
                cmd.Clear();
                pm.LearningCommand = cmd;
            }
            if (nominal != null)
                cmd.NominalMeasurePoint = nominal;
            if (diameter > 0.0)
                cmd.NominalDiameter = diameter;
            SetRotaryOptions(cmd, options);
            PrepareMachine();
            ApplyLearnOptions(cmd, options);
            if (cmd is CommandPlane)
                ((CommandPlane)cmd).SetLearningSteps();
            // Some commands start their own sequence in StartLearn from where the machine stands,
            // so the machine is at the first point before it is called. Its result (and that of
            // LearnMeasure) is false for commands that have no such step, so the status decides.
            for (int i = 0; i < points.Count; i++)
            {
                MoveTo(points[i], tip);
                if (i == 0)
                    cmd.StartLearn();
                int before = cmd.CurrentLearnPoint;
                if (before < 0 || before >= cmd.TotalLearnPoints)
                {
                    Say("learn", "no learn point pending, moved only");
                    continue;
                }
                cmd.Trigger();
                if (!WaitFor(() => cmd.CurrentLearnPoint != before || cmd.Status == CommandStatus.Failure, STEP_TIMEOUT))
                    throw new TimeoutException("no learn point taken at " + string.Join(",", points[i]));
                // The pointer steps before the core's loop computes the point in the same pass (a
                // rotary measure takes its start position there), so that pass ends first.
                Thread.Sleep(300);
                Say("learn", "point " + cmd.CurrentLearnPoint + " of " + cmd.TotalLearnPoints);
            }
            if (points.Count == 0)
                cmd.StartLearn();
            // The learn window shows its start button only once the type has enough points taught;
            // with a learn point still pending and no start button, nothing is measured.
            if (cmd.CurrentLearnPoint >= 0 && !cmd.ShowStartMeasureButton)
                throw new InvalidOperationException("too few learn points for " + type + ": " + cmd.CurrentLearnPoint + " of its " + cmd.TotalLearnPoints + " taught; next: " + cmd.GuideMessage);
            // As the learn window does, the command tests its taught points before they are measured.
            CommandTestFailure test = cmd.TestParameters(CommandTestStage.preCompute);
            if (test != CommandTestFailure.OK)
                throw new InvalidOperationException(type + " refused: " + test + Errors());
            if (!cmd.LearnMeasure() && HasErrors())
                throw new InvalidOperationException("learn measure failed" + Errors());
            // A learn pass may mark the command Done for an instant before it queues its measuring
            // pass, so a finished status counts only when it still holds a moment later.
            Func<bool> finished = () => m_finished.Contains(cmd.Status);
            if (!WaitFor(() => finished() && !WaitFor(() => !finished(), 0.3), LEARN_TIMEOUT))
                throw new TimeoutException(cmd.DisplayName + " did not complete (" + cmd.Status + ")");
            // A calibration whose fit failed still ends Done; what it reported keeps it from being saved.
            if (cmd.Status == CommandStatus.Failure || cmd.Status == CommandStatus.CANCELLED
                || ((cmd is CommandCalibration || cmd is CommandRotTableCalibration || cmd is CommandWristHeadCalibration) && HasErrors()))
                throw new InvalidOperationException(cmd.DisplayName + " failed: " + cmd.Reason + Errors());
            SetRotaryTargets(cmd);
            bool added = cmd == last || CoreProgram_Current().AddCommand(cmd);
            if (WritesWorkOffset(cmd))
                m_lastWorkOffsetCommand = cmd;
            PrintReport(cmd);
            SaveCalibration(cmd);
            if (!added)
                throw new InvalidOperationException(cmd.Type + " is refused by the program: it holds a " + cmd.Type + " numbered " + cmd.FeatureTypeUsedIndex + " already");
        }

        /// <summary>
        /// Sets on a command about to be learned what its dialog would set, from the learn line's
        /// options: wko=NAME (work offset), probe=FILE (probe file in the PROBE folder),
        /// spindle=NAME, shape=web|pocket|step and axis=X|Y|Z (mid-point work offset),
        /// findcenter=on|off (find-centre calibrations), file=NAME (3D curve path file in the data
        /// folder's DATA EXCHANGE\IN), method=WithRotation|WithOutRotation (how a shaft is
        /// touched). Probe and spindle selections have no learn step: they are
        /// executed, as their dialogs do.
        /// </summary>
        private static void ApplyLearnOptions(CommandFeature cmd, Dictionary<string, string> options)
        {
            NCLiteCore.Commands.SetWorkOffsetCommand.CommandSetOneAxisToMidPoint mid = cmd as NCLiteCore.Commands.SetWorkOffsetCommand.CommandSetOneAxisToMidPoint;
            NCLiteCore.Commands.External.Measure3DCurveCommand curve = cmd as NCLiteCore.Commands.External.Measure3DCurveCommand;
            foreach (KeyValuePair<string, string> o in options)
            {
                string key = o.Key.ToLowerInvariant();
                if (key == "wko" && cmd is CommandSelectWorkOffset)
                {
                    // As in a run, the named offset (with the machine's values) becomes the active
                    // one, which the commands learned after it inherit.
                    WorkOffsets wo = cmd.WorkOffset;
                    wo.gName = o.Value;
                    Core.MachineManager.GetMachineWorkOffset(wo.gName, ref wo.gAxes);
                    Core.GlobalManager.ActiveWorkOffset = wo;
                }
                else if (key == "probe" && cmd is CommandSelectProbe)
                {
                    // The chosen probe gets a probe manager of its own, which becomes the one in
                    // use, as a loaded or run probe selection makes its own; the selections
                    // before it keep theirs.
                    TipManager probe = new TipManager();
                    probe.init();
                    if (!probe.LoadProbeFile(o.Value))
                        throw new ArgumentException("probe file " + o.Value + " not loaded" + Errors());
                    Core.SetTipManager(probe);
                }
                else if (key == "spindle" && cmd is CommandSelectSpindle)
                    cmd.SelectedSpindle = ParseEnum<eSpindleType>(o.Value);
                else if (key == "shape" && mid != null)
                    mid.MidPointShape = ParseEnum<eSetMidPointShape>("e" + o.Value);
                else if (key == "axis" && mid != null)
                    mid.AxisToSet = ParseEnum<MachineAxesEnum>(o.Value);
                else if (key == "findcenter" && (cmd is CommandSphereFindCenter || cmd is CommandRingFindCenter) && (o.Value == "on" || o.Value == "off"))
                    cmd.FindCenter = o.Value == "on";
                else if (key == "method" && cmd is CommandShaft)
                    ((CommandShaft)cmd).RotationMethod = ParseEnum<ShaftMeasureType>(o.Value);
                else if (key == "file" && curve != null)
                {
                    if (!curve.LoadPathData(curve.SourceFilePath + o.Value))
                        throw new ArgumentException("path file " + curve.SourceFilePath + o.Value + " not loaded" + Errors());
                }
                else if (Array.IndexOf(ROTARY_OPTIONS, key) < 0)
                    throw new ArgumentException("option " + o.Key + "=" + o.Value + " does not apply to " + cmd.Type);
            }
            if (mid != null)
                mid.ResetLearning();
            if (cmd is CommandSelectProbe)
            {
                ((CommandSelectProbe)cmd).ProbeObject = Core.TipManager;
                cmd.Execute(true);
            }
            else if (cmd is CommandSelectSpindle)
            {
                cmd.Execute(true);
            }
        }

        /// <summary>
        /// A member of an enumeration by its name or number (case ignored).
        /// </summary>
        private static T ParseEnum<T>(string text) where T : struct
        {
            T value;
            if (!Enum.TryParse(text, true, out value) || !Enum.IsDefined(typeof(T), value))
                throw new ArgumentException("'" + text + "' is not one of " + string.Join(", ", Enum.GetNames(typeof(T))));
            return value;
        }

        /// <summary>
        /// Builds a constructed feature or dimension from named features of the program.
        /// </summary>
        private static void Construct(CommandType type, string[] w)
        {
            Dictionary<string, string> options = TakeOptions(ref w);
            ConstructCommand cmd = Core.ProgramsManager.CreateCommand(type, false, false, Core.TipManager.GetCurrentOrientationTip()) as ConstructCommand;
            if (cmd == null)
                throw new ArgumentException(type + " is not a construction");
            for (int i = 2; i < w.Length; i++)
            {
                if (CoreProgram_Current().GetCommand(w[i]) == null)
                    throw new ArgumentException("no feature named " + w[i] + " in the program");
                cmd.AddFeature(w[i]);
            }
            // The distance kind is the dialog's choice; the start takes the distance in space.
            if (cmd is CommandDistance)
                ((CommandDistance)cmd).DistanceOption = TypeOfDistance.THREE_DIMENSIONAL;
            SetConstructOptions(cmd, w, options);
            if (!cmd.Construct(true))
                throw new InvalidOperationException("construction failed: " + cmd.CommandMessage + Errors());
            CoreProgram_Current().AddCommand(cmd);
            PrintReport(cmd);
        }

        /// <summary>
        /// Executes the program (or a range of it) on the machine and prints each command's report.
        /// </summary>
        private static void Run(string[] w)
        {
            CoreProgram prg = CoreProgram_Current();
            int first = 0, last = prg.CommandsCount - 1;
            if (w.Length == 3)
            {
                first = int.Parse(w[1], CultureInfo.InvariantCulture);
                last = int.Parse(w[2], CultureInfo.InvariantCulture);
            }
            else if (w.Length != 1)
                throw new ArgumentException("usage: run [FIRST LAST]");
            if (first < 0 || last >= prg.CommandsCount || first > last)
                throw new ArgumentException("range " + first + ".." + last + " is outside the program's " + prg.CommandsCount + " commands");
            prg.programEventHandler = e =>
            {
                CommandExecutingArgs a = e as CommandExecutingArgs;
                Say("progress", a != null ? a.CommandText + " " + a.ExecutingStatus + " " + a.MessageText : e.TextObject);
            };
            // A learn can leave a request queued (a boss learn's last retract); the machine's queue is
            // cleaned below, so the commands' queues are cleared too, or the run would wait on it.
            WaitForMachineToStop();
            Core.Clear();
            PrepareMachine();
            m_runMachineError = null;
            int threads = NCGUtility.ThreadCount;
            prg.Execute(first, last);
            bool seen = WaitFor(() => prg.Executing, 5);
            if (seen && !WaitFor(() => !prg.Executing || AbortTyped() || m_runMachineError != null, RUN_TIMEOUT))
                throw new TimeoutException("program still running");
            ErrorReportArgs error = m_runMachineError;
            if (error != null)
            {
                // As the program's window on a machine error: the run stops instead of waiting on
                // the command that failed.
                Core.Abort();
                prg.Stop();
            }
            // The run's thread suspends the monitor on its way out (after an error or an abort
            // too), which drops the replies then due, so the next job waits until it has ended.
            WaitFor(() => NCGUtility.ThreadCount <= threads, STEP_TIMEOUT);
            PrintProgramReport(first, last);
            if (error != null)
                throw new InvalidOperationException("run ended by the machine error: " + error.warningLevel + " " + error.Reason + " " + error.errmsg);
        }

        /// <summary>
        /// The choices the construction dialogs make: the point kind, the evaluation length, the
        /// G68 slots, the features and name of a work-offset update, what a write variable writes.
        /// </summary>
        private static void SetConstructOptions(ConstructCommand cmd, string[] w, Dictionary<string, string> options)
        {
            string value;
            if (cmd is CommandConstructPoint && options.TryGetValue("kind", out value))
                ((CommandConstructPoint)cmd).PointType = value.Equals("perpendicular", StringComparison.OrdinalIgnoreCase)
                    ? TypeOfPointConstruction.PERPENDICULAR_POINT : ParseEnum<TypeOfPointConstruction>(value);
            if (cmd is CommandParallelism && options.TryGetValue("length", out value))
                ((CommandParallelism)cmd).EvaluateLength = ParseNumber(value);
            if (cmd is CommandPerpendicularity && options.TryGetValue("length", out value))
                ((CommandPerpendicularity)cmd).EvaluateLength = ParseNumber(value);
            // The three G68 slots (major, minor, rotation) by position.
            if (cmd is CommandG68)
                ((CommandG68)cmd).AddTargetFeatures(w.Length > 2 ? w[2] : null, w.Length > 3 ? w[3] : null, w.Length > 4 ? w[4] : null);
            CommandUpdateWorkOffset update = cmd as CommandUpdateWorkOffset;
            if (update != null)
            {
                update.ClearFeatures();
                for (int i = 0; i < update.AxisMap.Count; i++)
                {
                    if (options.TryGetValue(update.AxisMap[i].ToString(), out value))
                        update.SetFeature(i, FeatureNamed(value).DisplayName);
                }
                if (options.TryGetValue("wko", out value))
                    update.UpdatedWkoName = value;
            }
            CommandWriteVariable write = cmd as CommandWriteVariable;
            if (write != null)
            {
                if (w.Length > 2)
                    write.SelectedText = w[2];
                if (options.TryGetValue("type", out value))
                    write.DiemensionType = ParseEnum<ExpressionType>(value);
                if (options.TryGetValue("var", out value))
                    write.MacroVariableAddress = short.Parse(value, CultureInfo.InvariantCulture);
            }
        }

        /// <summary>
        /// Whether the command sets a work offset outside a program: it has its own UpdateWorkOffset.
        /// </summary>
        private static bool WritesWorkOffset(Command cmd)
        {
            return cmd is CommandFeature && cmd.GetType().GetMethod("UpdateWorkOffset", new[] { typeof(string), typeof(double[]) }).DeclaringType != typeof(CommandFeature);
        }

        /// <summary>
        /// Writes the result of the last learned (or loaded) work-offset command (point, or angles of
        /// the rotary ones) to the named work offset through the command's own UpdateWorkOffset.
        /// </summary>
        private static void WriteWorkOffset(string name)
        {
            CommandFeature cmd = m_lastWorkOffsetCommand;
            if (cmd == null)
                throw new InvalidOperationException("no work-offset command learned or loaded");
            double[] wof;
            if (cmd is CommandSetAngleFromPlane)
                wof = new[] { ((CommandSetAngleFromPlane)cmd).RotationAngle1, ((CommandSetAngleFromPlane)cmd).RotationAngle2, 0.0 };
            else if (cmd is CommandSetAngleLineWorkOffset)
                wof = new[] { cmd.Actual2DDirectionAngle, 0.0, 0.0 };
            else if (cmd is AbstractCommandRotaryMeasure)
                wof = new[] { cmd.ActualAngle, 0.0, 0.0 };
            else
                wof = cmd.ActualMeasurePoint;
            bool ok = cmd.UpdateWorkOffset(name, wof);
            Say("wko", (ok ? "written " : "not written ") + name + " from " + cmd.Type + " (" + string.Join(", ", wof) + ")" + Errors());
        }

        /// <summary>
        /// Gives a feature's diameter the ISO 286 limits of a class and grade, as the tolerance
        /// dialog does: an upper-case class (H) is a hole, a lower-case one (h) a shaft.
        /// </summary>
        private static void ApplyIso(string name, string isoClass, string grade)
        {
            Command cmd = FeatureNamed(name);
            ReportParameters report = new ReportParameters();
            report.Clone(cmd.ToleranceParameters);
            report.useISOLimitsandFits = true;
            report.isoClass = ParseEnum<ISO_TOL_CLASS>("ISO_TOL_CLASS_" + isoClass);
            report.isoGrade = ParseEnum<ISO_TOL_GRADE>("ISO_TOL_GRADE_IT" + grade);
            report.applyISOTolerance(char.IsUpper(isoClass[0]));
            cmd.ToleranceParameters = report;
            EvaluationStruct d = cmd.ToleranceParameters.getD();
            Say("iso", cmd.DisplayName + " D " + d.m_nominal + " " + isoClass + grade + ": +" + d.m_plusTol + " / " + d.m_minusTol);
        }

        private static void PrintProgramReport(int first, int last)
        {
            CoreProgram prg = CoreProgram_Current();
            for (int i = first; i <= last && i < prg.CommandsCount; i++)
            {
                Command cmd = prg.GetCommand(i);
                PrintReport(cmd);
                SaveCalibration(cmd);
            }
        }
        #endregion

        #region Machine
        /// <summary>
        /// The same preparation the DCM loop makes before a run: clean, start the monitor, set the unit.
        /// </summary>
        private static void PrepareMachine()
        {
            MachineManager mm = Core.MachineManager;
            WaitForMachineToStop();
            mm.CleanMachine();
            mm.InitMonitor();
            mm.SetUnit(Core.GlobalManager.MeasurementUnit);
            Core.GlobalManager.IsMonitorStart = true;
        }

        /// <summary>
        /// Waits, as a user would, for the machine to stop before its queues are cleaned: a learned
        /// command is finished before its last moves (retract, suspend) are, and a clean drops them
        /// while their replies are still on the way, so each later move would be answered by the
        /// one before.
        /// </summary>
        private static void WaitForMachineToStop()
        {
            WaitFor(() => !Core.MachineManager.IsProbing, STEP_TIMEOUT);
        }

        /// <summary>
        /// Moves the machine to a part point through the core's own move request and waits for it.
        /// </summary>
        private static void MoveTo(double[] p, TipObject tip)
        {
            var em = Core.ExecuteManager;
            TurnRotaryAxes(p, tip);
            // With the axes turned, the point is reached with the tip of the turned wrist, taken
            // at its machine angle as a learned rotary-axes move takes it.
            MachineManager mm = Core.MachineManager;
            if (p.Length == 6 && mm.NumWrists > 0)
            {
                int w = mm.GetWristAxisIndex();
                tip = Core.TipManager.GetTip(p[3 + w] + Core.GlobalManager.ActiveWorkOffset.gAxes.ABC[w], true);
            }
            MoveInterfaceObject obj;
            int tag = em.CreateMoveRequest(p, Core.GlobalManager.TraverseFeedRate, out obj, tip, Core.GlobalManager.ActiveWorkOffset, new NCLiteCore.MathRoutines.Transform());
            em.AddToList(obj);
            ErrorCode rc = em.Execute(tag, tag);
            if (rc != ErrorCode.ok && rc != ErrorCode.adding_to_queue)
                throw new InvalidOperationException("move refused: " + rc + Errors());
            if (!WaitFor(() => obj.Status != InterfaceObjectStatus.Pending, STEP_TIMEOUT))
                throw new TimeoutException("move to " + string.Join(",", p) + " not completed");
            if (obj.Status == InterfaceObjectStatus.Error)
                throw new InvalidOperationException("move to " + string.Join(",", p) + " failed: " + obj.ecd + Errors());
        }

        /// <summary>
        /// For a point given as X,Y,Z,A,B,C: turns each rotary axis the machine definition declares
        /// (table or wrist) to its angle through the core's own rotary move request, and waits for it.
        /// </summary>
        private static void TurnRotaryAxes(double[] p, TipObject tip)
        {
            if (p.Length < 6)
                return;
            var em = Core.ExecuteManager;
            foreach (Utilities.Kinematics.AxisDef axis in Core.MachineManager.Axes)
            {
                int k = (int)axis.MaptoNCGAxisID - (int)MachineAxesEnum.A + 3;
                if (!axis.AxisEnabled || k < 3 || k > 5)
                    continue;
                InterfaceObjectClass obj;
                int tag;
                if (axis.KinematicsType == AxisType.rotary_table)
                {
                    MoveRotaryTableInterfaceObject table;
                    tag = em.CreateMoveRotaryTableRequest(axis.MaptoNCGAxisID, p[k], Core.GlobalManager.RotationSpeed, out table, tip, Core.GlobalManager.ActiveWorkOffset, new NCLiteCore.MathRoutines.Transform());
                    obj = table;
                }
                else if (axis.KinematicsType == AxisType.wrist)
                {
                    MoveWristInterfaceObject wrist;
                    tag = em.CreateMoveWristRequest(axis.MaptoNCGAxisID, p[k], MachineAxesEnum.NONE, 0.0, Core.GlobalManager.RotationSpeed, out wrist, tip, Core.GlobalManager.ActiveWorkOffset, new NCLiteCore.MathRoutines.Transform());
                    obj = wrist;
                }
                else
                    continue;
                em.AddToList(obj);
                ErrorCode rc = em.Execute(tag, tag);
                if (rc != ErrorCode.ok && rc != ErrorCode.adding_to_queue)
                    throw new InvalidOperationException("rotary move refused: " + rc + Errors());
                if (!WaitFor(() => obj.Status != InterfaceObjectStatus.Pending, STEP_TIMEOUT))
                    throw new TimeoutException(axis.MaptoNCGAxisID + " to " + p[k] + " not completed");
                if (obj.Status == InterfaceObjectStatus.Error)
                    throw new InvalidOperationException(axis.MaptoNCGAxisID + " to " + p[k] + " failed: " + obj.ecd + Errors());
            }
        }
        #endregion

        #region Rotary options
        /// <summary>
        /// The options SetRotaryOptions takes.
        /// </summary>
        private static readonly string[] ROTARY_OPTIONS = { "axis", "mode", "center", "vector", "radius", "points", "angles" };

        /// <summary>
        /// Sets what the rotary dialogs would set: axis=A|B|C (the table or wrist axis), mode=NAME
        /// (the measurement mode, e.g. Discrete: a learned rotary measure is measured too), and the
        /// sphere artifact center=X,Y,Z, vector=I,J,K, radius=R, points=N (touches per sphere), and
        /// the wrist's angles=A1,A2,...; axis= is also the angle-line work offset's rotary axis.
        /// </summary>
        private static void SetRotaryOptions(CommandFeature cmd, Dictionary<string, string> options)
        {
            string v;
            MachineAxesEnum axis = MachineAxesEnum.NONE;
            if (options.TryGetValue("axis", out v))
                axis = (MachineAxesEnum)Enum.Parse(typeof(MachineAxesEnum), v, true);
            if (options.TryGetValue("mode", out v))
                cmd.MeasMode = (MeasurementMode)Enum.Parse(typeof(MeasurementMode), v, true);
            CommandRotTableCalibration table = cmd as CommandRotTableCalibration;
            CommandWristHeadCalibration wrist = cmd as CommandWristHeadCalibration;
            if (table != null)
            {
                // Without the table axis its rotary moves go to axis NONE and are never answered.
                if (axis == MachineAxesEnum.NONE)
                    throw new ArgumentException("usage: learn RotTable_Calibration axis=A|B|C [nominal X,Y,Z] center=X,Y,Z vector=I,J,K radius=R [points=N]");
                table.AxisID = axis;
                if (options.TryGetValue("center", out v))
                    table.SphereToolCenter = ParsePoint(v);
                if (options.TryGetValue("vector", out v))
                    table.SphereToolVector = ParsePoint(v);
                if (options.TryGetValue("radius", out v))
                    table.SphereToolRadius = ParseNumber(v);
                if (options.TryGetValue("points", out v))
                    table.NumSpherePoints = (int)ParseNumber(v);
            }
            else if (wrist != null)
            {
                if (axis != MachineAxesEnum.NONE)
                    wrist.AxisID = axis;
                if (options.TryGetValue("center", out v))
                    wrist.SphereToolCenter = ParsePoint(v);
                if (options.TryGetValue("vector", out v))
                    wrist.SphereToolVector = ParsePoint(v);
                if (options.TryGetValue("radius", out v))
                    wrist.SphereToolRadius = ParseNumber(v);
                if (options.TryGetValue("angles", out v))
                    wrist.WristAngleList = new List<double>(ParseNumbers(v));
                if (options.TryGetValue("points", out v))
                    wrist.NumPointsPerSphere = (int)ParseNumber(v);
            }
            else if (cmd is AbstractCommandRotaryMeasure && axis != MachineAxesEnum.NONE)
            {
                ((AbstractCommandRotaryMeasure)cmd).TargetRotaryAxis = axis;
            }
            else if (cmd is CommandSetAngleLineWorkOffset)
            {
                // The rotary axis the angle is for, as its dialog would choose; left unset (X),
                // computing the learned line reads a counter outside A, B and C.
                if (axis == MachineAxesEnum.NONE)
                    throw new ArgumentException("usage: learn Set_Angle_Axes_WKO axis=A|B|C EDGE-POINT EDGE-POINT [DIRECTION-POINT]");
                ((CommandSetAngleLineWorkOffset)cmd).RotaryAxis = axis;
            }
        }

        /// <summary>
        /// After a learn, sets the rotary targets its dialog would: a rotary-axes move gets each
        /// rotary axis of the machine at its learned angle (UpdateAxesList), a rotate head (or table
        /// rotation) its learned angles on the machine's wrist (or table) axes.
        /// </summary>
        private static void SetRotaryTargets(CommandFeature cmd)
        {
            CommandMoveRotaryAxes axes = cmd as CommandMoveRotaryAxes;
            NCLiteCore.Commands.Move.CommandMoveRotaryTable turn = cmd as NCLiteCore.Commands.Move.CommandMoveRotaryTable;
            if (axes == null && turn == null)
                return;
            List<RotaryAxisData> list;
            Core.MachineManager.GetRotaryAxesFromMachine(out list);
            double[] learned = cmd.NominalABC;
            bool[] enable = new bool[3];
            foreach (RotaryAxisData axis in list)
            {
                int i = (int)axis.AxisName - (int)MachineAxesEnum.A;
                axis.TargetValue = learned[i];
                enable[i] = axis.AxisDef.KinematicsType == (cmd is CommandRotateHead ? AxisType.wrist : AxisType.rotary_table);
            }
            if (axes != null)
            {
                axes.UpdateAxesList(list);
            }
            else
            {
                turn.RotAngles = learned;
                turn.RotAxesEnable = enable;
            }
        }
        #endregion

        #region Results
        private static void PrintReport(Command cmd)
        {
            Say("result", cmd.DisplayName + " " + cmd.Type + " " + cmd.Status);
            LineInfo[] lines;
            cmd.GenerateReportLines(out lines, REPORT_WIDTH);
            foreach (LineInfo li in lines)
            {
                if (!string.IsNullOrEmpty(li.LineText))
                    Console.WriteLine("  " + li.LineText.TrimEnd());
            }
            // The rotary measures' report rows have no angle; their measured angle and width.
            AbstractCommandRotaryMeasure rm = cmd as AbstractCommandRotaryMeasure;
            if (rm != null && rm.IsMeasured)
                Console.WriteLine("  ANGLE " + rm.ActualAngle.ToString("F4", CultureInfo.InvariantCulture) + " WIDTH " + rm.Width.ToString("F4", CultureInfo.InvariantCulture));
            // The probe length's measured point and the wrist teach-in's sphere centre have no rows
            // either (-Infinity where one wrist angle leaves the centre open).
            string point = cmd is CommandSetProbeLength ? "POINT" : cmd is CommandTeachIn3DSphereWithWristHead ? "CENTER" : null;
            if (point != null)
                Console.WriteLine("  " + point + " " + string.Join(" ", Array.ConvertAll(cmd.ActualMeasurePoint, d => d.ToString("F4", CultureInfo.InvariantCulture))));
        }

        /// <summary>
        /// After a completed calibration its results are kept through the code's own save calls.
        /// </summary>
        private static void SaveCalibration(Command cmd)
        {
            if (cmd.Status != CommandStatus.Done)
                return;
            if (cmd is CommandCalibration)
            {
                Say("calibration", Core.TipManager.SaveProbeFile() ? "probe file saved" : "probe file not saved");
            }
            else if (cmd is CommandRotTableCalibration)
            {
                CommandRotTableCalibration rt = (CommandRotTableCalibration)cmd;
                // Its dialog stamps the calibration; an unstamped table counts as uncalibrated.
                rt.CalibrateTime = DateTime.Now;
                TableCalDataProvider table = new TableCalDataProvider();
                table.LoadFile();
                table.SetTableInfo(rt.AxisID, Core.GlobalManager.SaveSpindleType, rt);
                bool ok = table.SaveFile(NCGUtility.PublicDocPath + ConstantDef.PCD_CALIBRATION_ROTARY_TABLE_FILE)
                    & table.SaveStatisticsFile(Core.ReportManager.get_StatCalibrationFilePath(ConstantDef.PCD_CALIBRATION_ROTARY_TABLE_FILE));
                Core.MachineManager.UpdateActiveModeltoCalibrationData();
                Say("calibration", ok ? "rotary table file saved" : "rotary table file not saved");
            }
            else if (cmd is CommandWristHeadCalibration)
            {
                CommandWristHeadCalibration wc = (CommandWristHeadCalibration)cmd;
                wc.SaveCalibrationData();
                wc.StoreResultsToProbeObject();
                Core.MachineManager.UpdateActiveModeltoCalibrationData();
                Say("calibration", "wrist calibration and probe file saved");
            }
        }

        /// <summary>
        /// Whether the core has collected a warning or worse since the command began.
        /// </summary>
        private static bool HasErrors()
        {
            for (int i = 0; i < Core.ErrorManager.Count; i++)
            {
                NCLiteCore.Errors.NCLiteError e = Core.ErrorManager.GetError(i);
                if (e != null && e.m_level != ErrorLevel.None && e.m_level != ErrorLevel.Info)
                    return true;
            }
            return false;
        }

        /// <summary>
        /// The errors the core has collected since the last call, as text (the list is then emptied).
        /// </summary>
        private static string Errors()
        {
            string text = string.Empty;
            for (int i = 0; i < Core.ErrorManager.Count; i++)
            {
                if (Core.ErrorManager.GetError(i) != null)
                    text += "; " + Core.ErrorManager.GetError(i).ToString();
            }
            Core.ErrorManager.ResetList();
            return text;
        }
        #endregion

        #region Parsing and waiting
        private static CoreProgram CoreProgram_Current()
        {
            return ProgramsManager.GetCurrentProgram();
        }

        /// <summary>
        /// Reads standard input on its own thread until it ends.
        /// </summary>
        private static void ReadTyped()
        {
            string line;
            while ((line = Console.ReadLine()) != null)
                m_typed.Add(line);
            m_typed.CompleteAdding();
        }

        /// <summary>
        /// The next typed line (those typed during a run first), null at the end of the input.
        /// </summary>
        private static string NextLine()
        {
            string line;
            if (m_deferred.Count > 0)
                return m_deferred.Dequeue();
            return m_typed.TryTake(out line, Timeout.Infinite) ? line : null;
        }

        /// <summary>
        /// Takes the lines typed while a run goes on: abort stops the run at once (the run's wait
        /// then sees it end), the others are kept for after the run.
        /// </summary>
        private static bool AbortTyped()
        {
            string line;
            while (m_typed.TryTake(out line))
            {
                if (line.Trim() != "abort")
                {
                    m_deferred.Enqueue(line);
                    continue;
                }
                // The program screen's stop: Abort ends the queued motion, Stop the run's loop,
                // which would otherwise keep waiting on a command held by the guide.
                Core.Abort();
                CoreProgram_Current().Stop();
                Say("abort", "done");
                Console.WriteLine("> done: abort");
            }
            return false;
        }

        private static Command FeatureNamed(string name)
        {
            Command cmd = CoreProgram_Current().GetCommand(name);
            if (cmd == null)
                throw new ArgumentException("no feature named " + name + " in the program");
            return cmd;
        }

        private static void Need(string[] w, int count, string usage)
        {
            if (w.Length < count)
                throw new ArgumentException("usage: " + usage);
        }

        /// <summary>
        /// A command type by its name, with or without the PCD_ prefix (case ignored).
        /// </summary>
        private static CommandType ParseType(string name)
        {
            foreach (string candidate in new[] { name, "PCD_" + name })
            {
                foreach (string n in Enum.GetNames(typeof(CommandType)))
                {
                    if (string.Equals(n, candidate, StringComparison.OrdinalIgnoreCase))
                        return (CommandType)Enum.Parse(typeof(CommandType), n);
                }
            }
            throw new ArgumentException("unknown command type '" + name + "'");
        }

        /// <summary>
        /// Takes the KEY=VALUE words (the choices the program's dialogs would make) out of a
        /// command line's words.
        /// </summary>
        private static Dictionary<string, string> TakeOptions(ref string[] w)
        {
            Dictionary<string, string> options = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            List<string> rest = new List<string>();
            foreach (string word in w)
            {
                int eq = word.IndexOf('=');
                if (eq > 0)
                    options[word.Substring(0, eq)] = word.Substring(eq + 1);
                else
                    rest.Add(word);
            }
            w = rest.ToArray();
            return options;
        }

        private static double ParseNumber(string text)
        {
            double d;
            if (!double.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out d))
                throw new ArgumentException("'" + text + "' is not a number");
            return d;
        }

        private static double[] ParsePoint(string text)
        {
            string[] f = text.Split(',');
            double[] p = new double[f.Length == 6 ? 6 : 3];
            if ((f.Length != 3 && f.Length != 6) || !double.TryParse(f[0], NumberStyles.Float, CultureInfo.InvariantCulture, out p[0])
                || !double.TryParse(f[1], NumberStyles.Float, CultureInfo.InvariantCulture, out p[1])
                || !double.TryParse(f[2], NumberStyles.Float, CultureInfo.InvariantCulture, out p[2]))
                throw new ArgumentException("point '" + text + "' is not X,Y,Z");
            for (int i = 3; i < p.Length; i++)
                p[i] = ParseNumber(f[i]);
            return p;
        }

        /// <summary>
        /// Numbers separated by commas ("1,2,3"), as the options give vectors and angle lists.
        /// </summary>
        private static double[] ParseNumbers(string text)
        {
            string[] f = text.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
            double[] v = new double[f.Length];
            for (int i = 0; i < f.Length; i++)
                v[i] = ParseNumber(f[i]);
            return v;
        }

        private static bool WaitFor(Func<bool> done, double seconds)
        {
            DateTime end = DateTime.Now.AddSeconds(seconds);
            while (!done())
            {
                if (DateTime.Now > end)
                    return false;
                Thread.Sleep(50);
            }
            return true;
        }
        #endregion
    }
}

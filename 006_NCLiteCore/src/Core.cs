/*
 * Builds the application's managers once and keeps them in static fields that other code reaches
 * only through the static getters, so those getters return managers only after a Core has been
 * constructed. Init then loads the saved spindle and probe defaults, parses the command-line
 * switches into static flags, and initializes every manager in a fixed order. The flag getters
 * reflect this run's switches only after Init has run. Abort, Clear and Destroy act on the same
 * shared managers to stop execution, empty queues, or end threads and monitors at shutdown.
 */
using System;
using System.Diagnostics;

using Utilities;
using Utilities.CommandDef;

using NCLiteCore;
using NCLiteCore.Errors;
using NCLiteCore.ExecuteManager;
using NCLiteCore.ReportAxesManager;
using LogFileOutput = Utilities.LogFileOutput;




namespace NCLiteCore
{
    /// <summary>
    /// The core object of NC Lite software
    /// </summary>
    public class Core
    {
        /// <summary>
        /// Local, default setting which will keep the last run setting
        /// </summary>
        private static DefaultSetting   _defaultSetting = null; 
        /// <summary>
        /// ProgramManager where users can program the routines
        /// </summary>
        private static ProgramsManager  _programsManager = null;
        /// <summary>
        /// The object where stores the properity of tips in the plateform 
        /// </summary>
        private static TipManager       _tipManager = null;
        /// <summary>
        /// The object where stores machine properity such configration
        /// </summary>
        protected static MachineManager    _machineManager = null;
        /// <summary>
        /// The object where check the script command and function call.
        /// It handles script call, function call, message printing, user input and more...
        /// </summary>
        private static ExecuteManagerClass   _executeManager = null;
        /// <summary>
        /// The object object which has some object that are Global
        /// for example the ability of enable/disable the "play sound" feature" 
        /// </summary>
        private static GlobalManager       _globalManager = null;
        /// <summary>
        ///  The object object which handles report messages
        /// </summary>
        private static ReportManager        _reportManager = null;
        /// <summary>
        /// The object object which handles error messages
        /// </summary>
        private static ErrorManager         _errorManager = null;
        /// <summary>
        /// The object object which handles report axes
        /// </summary>
        private static NCLiteCore.ReportAxesManager.ReportAxesManager    _reportAxesManager = null;

        /// <summary>
        /// The flag of using manually collected points which simulated from npl file
        /// </summary>
        static bool _manualPoints = false;
        /// <summary>
        /// The flag of if it's run in the special debug mode which
        /// and the program will output the debug message to the debug terminal
        /// </summary>
        static bool _specialDebug = false;
        /// <summary>
        /// The flag of random noise added in the manual point simulation mode
        /// </summary>
        static bool _randomNoiseSimulation = false;
        /// <summary>
        /// The flag of generating spiral points while simulating manual points
        /// If we have 2000 ponts to simulate, we will do this:
        /// (i) takeing half of the maximum distance of the points distribution, namely dR
        /// (ii) creating 2000 points taken from the upper spiral which the distance between points is dR - noise*dR
        /// (iii) creating 2000 points taken from the down spiral which the distance between pints is dR + noise*dR
        /// (iv)conbine (1 + ii + iii) the points.
        /// </summary>
        static int _numSpiralPoints = 0;
        /// <summary>
        /// The flag which sets the number interpolation for Move & Measure and other routines
        /// </summary>
        static int _numInterpolation = 4;  //default is 4
        /// <summary>
        /// The flag which sets the calibration filter so that its standard deviation won't be greater than the value.
        /// If it's greater then 20, then we will consider it as out of calibration.
        /// </summary>
        static int _calibrationFilter = 0;   //default is 0
        /// <summary>
        /// The flag of using thread to move machine for simulation purpose
        /// </summary>
        static bool _movePointsSimulation = false;
        /// <summary>
        ///  The flag of disabling machine-moving-message processing(WndProc(Message &Msg),
        /// Only for debug purpose. It will be removed when code tested
        /// </summary>
        static bool _DisableWndProc = false;
        /// <summary>
        /// Set the PCD command collect flag only when a command line from GUI, which is for QC purpose
        /// </summary>
        static bool _StartPCDCollect = false;
        /// <summary>
        /// The PCD monitor for QC purpose
        /// </summary>
        static PCDMonitor _pcdMonitor = null;
        /// <summary>
        /// The result indicator whether Core starts from Laser Probe Interface or not
        /// </summary>
        public static bool g_isSlaveMode = false;
        /// <summary>
        /// The flag one at the end of the execution, with ObjectCommand as a parameter
        /// </summary>
        /// <param name="objMsg">The ObjectCommand sent to Core at the end of the execution</param>
        public delegate void ObjectExecutionCompletedHandler(CmdMsg objMsg);

        /// <summary>
        /// Only for backward compatibility purpose
        /// If GUI has this object, we use GUI's, otherwise we use the one in Core
        /// </summary>
        private static string _LanguageResource = String.Empty;
        /// <summary>
        /// Holds a language code only when a -l switch matched an entry of Language.Languages;
        /// otherwise it stays empty, which IsLanguageSet reports as not set.
        /// </summary>
        public static string LanguageResource 
        {
            get { return _LanguageResource; }
        }

        #region Initial
        /// <summary>
        /// Process the incoming command-line
        /// </summary>
        private void ProcessCommandLine()
        {
            // Every flag is reset to its default before parsing, so a switch absent from this
            // run's command line leaves the default value. Manual-points mode, which Init restored
            // just before this call, _DisableWndProc and the language code are not reset here.
            _specialDebug = false;
            _movePointsSimulation = false;
            _randomNoiseSimulation = false;
            _StartPCDCollect = false;
            _numSpiralPoints = 0;
            _numInterpolation = 4;
            _calibrationFilter = 0;

            // Logging starts at level 0 and changes only when a -d switch with a numeric suffix is
            // parsed.
            LogFileOutput.Bugout.m_debugLevel = 0;
            // Each argument is tested against the switches in order, and the first match ends its
            // processing with continue. An argument that matches no switch is ignored.
            foreach (string commandLine in Environment.GetCommandLineArgs())
            {
                // These two switches are compared after lowering the whole argument, so any mix of
                // case matches. They must stay before the -d prefix test, which would otherwise
                // take "-dwndmsg" as a debug level.
                if (commandLine.ToLower() == "-pcdnc")
                {
                    // Does not need details desciprotin of this key argument
                    // For QC purpaose only
                    _StartPCDCollect = true;
                    continue;
                }

                if (commandLine.ToLower() == "-dwndmsg")
                {
                    // Does not need details desciprotin of this key argument
                    _DisableWndProc = true;
                    continue;
                }

                // The exact-match switches accept only the all-lower or all-upper spelling, so
                // "-Rn" matches nothing and is ignored. "-dm" is matched exactly further down, so
                // only longer arguments starting with -d reach the debug-level prefix test.
                if (commandLine == "-m" || commandLine == "-M")
                {
                    _manualPoints = true;
                    continue;
                }

                if (commandLine == "-rn" || commandLine == "-RN")
                {
                    _randomNoiseSimulation = true;
                    continue;
                }

                if (commandLine == "-dm" || commandLine == "-DM")
                {
                    NCLiteCore.MathRoutines.NCMath.SetMathDebug(true);
                    continue;
                }

                if (commandLine == "-sd" || commandLine == "-SD")
                {
                    _specialDebug = true;
                    continue;
                }

                if (commandLine == "-mp" || commandLine == "-MP")
                {
                    _movePointsSimulation = true;
                    continue;
                }

                if (commandLine.Length >= 3)
                {
                    // Prefix switch with a numeric suffix. "-sp2000" parses "2000" and sets 2000
                    // spiral points, "-spx" fails to parse and sets 0, and a bare "-sp" keeps the
                    // reset value of 0.
                    if (commandLine.Substring(0, 3) == "-sp" || commandLine.Substring(0, 3) == "-SP")
                    {
                        if (commandLine.Length > 3)
                        {
                            bool result = false;
                            _numSpiralPoints = NCConvert.StringToInt(commandLine.Substring(3), out result);
                            if (!result)
                                _numSpiralPoints = 0;
                        }
                        continue;
                    }
                }

                if (commandLine.Length >= 3)
                {
                    // "-cf15" sets the filter to 15, an unparsable suffix such as "-cfx" sets 10,
                    // and a bare "-cf" keeps 0. Values outside 0 to 40 are replaced by 10 later,
                    // when CalibrationFilter is read.
                    if (commandLine.Substring(0, 3) == "-cf" || commandLine.Substring(0, 3) == "-CF")
                    {
                        if (commandLine.Length > 3)
                        {
                            bool result = false;
                            _calibrationFilter = NCConvert.StringToInt(commandLine.Substring(3), out result);
                            if (!result)
                                _calibrationFilter = 10;
                        }
                        continue;
                    }
                }


                if (commandLine.Length >= 3)
                {
                    // "-in3" sets 3 interpolation points and an unparsable suffix sets 2, while a
                    // bare "-in" keeps the default of 4. NumberInterpolation later forces anything
                    // outside 1 to 6 to 2.
                    if (commandLine.Substring(0, 3) == "-in" || commandLine.Substring(0, 3) == "-IN")
                    {
                        if (commandLine.Length > 3)
                        {
                            bool result = false;
                            _numInterpolation = NCConvert.StringToInt(commandLine.Substring(3), out result);
                            if (!result)
                                _numInterpolation = 2;
                        }
                        continue;
                    }
                }

                // Tested after the exact -dm and -dwndmsg checks, because this two-character
                // prefix would also catch those arguments.
                if (commandLine.Length >= 2)
                {
                    if (commandLine.Substring(0, 2) == "-d" || commandLine.Substring(0, 2) == "-D")
                    {
                        if (commandLine.Length > 2)
                        {
                            uint debuglevel = 0;
                            bool result = false;
                            // The parsed number is cast to uint and stored as the log level; a
                            // failed parse gives level 0.
                            debuglevel = (uint)NCConvert.StringToInt(commandLine.Substring(2), out result);
                            if (!result)
                                debuglevel = 0;
                            LogFileOutput.Bugout.m_debugLevel = debuglevel;
                            // Bit 16 of the level also turns on math debugging. For example,
                            // "-d20" (16 + 4) sets level 20 and enables it, while "-d4" does not.
                            if ((debuglevel & 16u) > 0)
                                NCLiteCore.MathRoutines.NCMath.SetMathDebug(true);
                            
                        }
                        continue;
                    }
                }

                if (commandLine.Length >= 2)
                {
                    if (commandLine.Substring(0, 2) == "-l" || commandLine.Substring(0, 2) == "-L")
                    {
                        // Only a seven-character argument is considered, which leaves a
                        // five-character code after "-l". Any other length, or a code with no
                        // match, leaves the language unchanged.
                        if (commandLine.Length == 7)
                        {
                            string shortName = commandLine.Substring(2).ToUpper();
                            foreach (Language lang in Language.Languages)
                            {
                                // The comparison ignores case, but the stored value is the code
                                // exactly as written in the language list.
                                if (shortName == lang.Code.ToUpper())
                                {
                                    _LanguageResource = lang.Code;
                                    break;
                                }
                            }
                        }
                        continue;
                    }
                }
            }
        }
        /// <summary>
        /// This constructor creates the various objects used in the core,
        /// creates any required files/paths, and loads any file dependent settings.
        /// Note: any calibrations and other required setup must be done after the call to Init()
        /// </summary>
        public Core()
        {
            #region objects creation
            // Managers are created in this order and assigned to static fields. Constructing a
            // second Core therefore replaces every manager that the static getters hand out.
            _defaultSetting = new DefaultSetting();
            _globalManager = new GlobalManager();
            _reportManager = new ReportManager();
            // The machine manager comes from a virtual method so a derived class can supply its
            // own. Because this runs inside the base constructor, an override executes before the
            // derived constructor body and cannot rely on fields that body sets.
            _machineManager = GetNewMachineManager();
            _tipManager = new TipManager();
            _executeManager = new NCLiteCore.ExecuteManager.ExecuteManagerClass();
            _errorManager = new ErrorManager();
            _programsManager = new ProgramsManager();
            _reportAxesManager = new NCLiteCore.ReportAxesManager.ReportAxesManager();

            #endregion
        }
        /// <summary>
        /// Simulator can overrideed this.
        /// </summary>
        /// <returns></returns>
        protected virtual MachineManager GetNewMachineManager()
        {
            // Default machine manager, used when no derived class overrides this method.
            return new MachineManager();
        }
        /// <summary>
        /// Init all the sub manager classes
        /// </summary>
        public virtual void Init()
        {
            #region load default spindle

            eSpindleType spindleType;

            // The saved spindle type replaces the global one only when loading succeeds; otherwise
            // the global manager keeps whatever SaveSpindleType already held.
            if (_defaultSetting.LoadDefaultSpindle(out spindleType))
            {
                _globalManager.SaveSpindleType = spindleType;
            }
            #endregion

            #region load default probe

            
            // The probe file is looked up for the spindle type settled above, so the spindle must
            // be loaded first. On success, the last saved manual-points mode is restored.
            if ( _defaultSetting.LoadProbeFileInfo(_globalManager.SaveSpindleType))
            {
                _manualPoints = _defaultSetting.LastManualPointsMode;
            }
           
            #endregion

            // Parsed after the saved defaults are loaded and before the managers are initialized,
            // so the flags are already set when the managers below are initialized.
            ProcessCommandLine();
            
            // Managers are initialized in this fixed order, and the error list is emptied rather
            // than initialized.
            _machineManager.Init();
            _tipManager.init();
            _globalManager.Init();
            _executeManager.Init();
            _programsManager.Init();
            _errorManager.ResetList();
            _reportAxesManager.init();
            
            // The QC monitor exists only when -pcdnc was given. It takes its settings from the
            // machine manager before it is started, and Destroy disposes it under the same flag.
            if (_StartPCDCollect == true)
            {
                _pcdMonitor = new PCDMonitor();
                _machineManager.LoadPCDSetting(ref _pcdMonitor);
                // Its first query goes to the control, so the monitor starts once the machine is connected.
                new System.Threading.Thread(() =>
                {
                    while (!_machineManager.IsConnected())
                        System.Threading.Thread.Sleep(200);
                    _pcdMonitor.StartMonitor();
                }) { IsBackground = true }.Start();
            }
        }

        /// <summary>
        /// Test if a language resource has been set
        /// </summary>
        /// <returns> returns true if the language string is set </returns>
        public static bool IsLanguageSet
        {
            get
            {
                // Null and empty are both treated as not set.
                if (String.IsNullOrEmpty(_LanguageResource))
                    return false;
                return true;
            }
        }
        #endregion

        #region munualPoints
        /// <summary>
        /// Read _manualPoints
        /// </summary>
        public static bool ManualPoints()
        {
            // Manual points are reported as on only when the machine manager supports them and the
            // flag is set, so the flag alone has no effect on a machine without support.
            return _machineManager.SupportManualPoint && _manualPoints;
        }
        /// <summary>
        /// Set _manualPoints
        /// </summary>
        /// <param name="enable"></param>
        public static void EnableManualPoints(bool enable)
        {
            _manualPoints = enable;
            // The choice is also written to the default setting, which Init reads back as
            // LastManualPointsMode when the probe file loads on the next start.
            _defaultSetting.LastManualPointsMode = _manualPoints;
        }
        #endregion

        #region specialDebug
        /// <summary>
        /// Read _specialDebug
        /// </summary>
        public static bool SpecialDebug()
        {
            return _specialDebug;
        }
        #endregion

        #region movePointsSimulation
        /// <summary>
        /// Read _movePointsSimulation
        /// </summary>
        public static bool MovePointsSimulation()
        {
            return _movePointsSimulation;
        }
        #endregion

        #region randomNoiseSimulation
        /// <summary>
        /// Read _randomNoiseSimulation
        /// </summary>
        public static bool RandomNoiseSimulation()
        {
            return _randomNoiseSimulation;
        }

        /// <summary>
        /// Read _numSpiralPoints
        /// </summary>
        /// <returns></returns>
        public static int NumberSpiralPoints()
        {
            return _numSpiralPoints;
        }
        #endregion

        #region DisableWndProc
        /// <summary>
        /// Read _DisableWndProc
        /// </summary>
        /// <returns></returns>
        public static bool DisableWndProc()
        {
            return _DisableWndProc;
        }
        #endregion

        #region StartPCDMonitor
        /// <summary>
        /// Read _StartPCDCollect
        /// </summary>
        /// <returns></returns>
        public static bool StartPCDMonitor()
        {
            return _StartPCDCollect;
        }
        #endregion

        #region Calibration filter
        /// <summary>
        /// Read _calibrationFilter
        /// </summary>
        /// <returns></returns>
        public static int CalibrationFilter()
        {
            // An out-of-range filter is written back as 10, so "-cf50" reads as 10 from then on;
            // values from 0 to 40 pass through unchanged.
            if ((_calibrationFilter > 40) || (_calibrationFilter < 0))
                _calibrationFilter = 10;

            return _calibrationFilter;
        }
        #endregion

        #region Interpolation Points
        /// <summary>
        /// Read _numInterpolation
        /// </summary>
        /// <returns></returns>
        public static int NumberInterpolation()
        {
            // Out-of-range counts are written back as 2, so "-in0" or "-in9" reads as 2. The
            // default 4 and any value from 1 to 6 pass through unchanged.
            if ((_numInterpolation < 1) || (_numInterpolation > 6))
                _numInterpolation = 2;
            return _numInterpolation;
        }
        #endregion

        // PUBLIC FUNCTIONS

        #region programManager
        /// <summary>
        /// Get the current ProgramsManager
        /// </summary>
        /// <returns>the current ProgramsManager</returns>
        public static ProgramsManager ProgramsManager
        {
            get { return _programsManager; }
        }
        #endregion

        #region probeManager
        /// <summary>
       /// Get the current TipManager
       /// </summary>
       /// <returns>the current TipManager</returns>
        public static TipManager TipManager
        {
            get { return _tipManager; }
        }
        /// <summary>
        /// Set the current TipManager
        /// </summary>
        /// <param name="newProbeObj"></param>
        /// <returns>the current TipManager</returns>
        public static void SetTipManager(TipManager newProbeObj)
        {
            // Replaces the shared tip manager for every caller of get_TipManager. The new object
            // is stored as given, without the init call that Init makes on the original.
            _tipManager = newProbeObj;
            
        }
        #endregion

        #region machineManager
        /// <summary>
        /// Get the current MachineManager
        /// </summary>
        /// <returns>the current MachineManager</returns>
        public static MachineManager MachineManager
        {
            get { return _machineManager; }
        }
        #endregion

        #region executeManager
        /// <summary>
        /// Get the current ExecuteManager
        /// </summary>
        /// <returns>the current ExecuteManager</returns>
        public static ExecuteManagerClass ExecuteManager
        {
            get { return _executeManager; }
        }
        #endregion

        #region globalManager
        /// <summary>
        /// Get the current GlobalManager
        /// </summary>
        /// <returns>the current GlobalManager</returns>
        public static GlobalManager GlobalManager
        {
            get { return _globalManager; }
        }
        #endregion

        #region defaultSetting

        public static DefaultSetting DefaultSetting
        {
            get { return _defaultSetting; }
        }
        #endregion

        #region reportManager
        /// <summary>
        /// Get the current ReportManager
        /// </summary>
        /// <returns>the current ReportManager</returns>
        public static ReportManager ReportManager
        {
            get { return _reportManager; }
        }
        #endregion

        #region ErrorManager

        /// <summary>
        /// Get the current ErrorManager
        /// </summary>
        /// <returns> the current ErrorManager</returns>
        public static ErrorManager ErrorManager { get { return _errorManager; } }

        #endregion

        #region ReportAxesManager
        public static NCLiteCore.ReportAxesManager.ReportAxesManager ReportAxesManager
        {
            get { return _reportAxesManager; }
        }
        #endregion
        //PUBLIC SHARED FUNCTIONS
        

        /// <summary>
        /// Abort all execution
        /// </summary>
        public static void Abort()
        {
            // Stops the execute manager and then the current program before touching the machine,
            // and suspends the monitor before cleaning the machine state.
            _executeManager.Abort();
            ProgramsManager.GetCurrentProgram().Abort();
            _machineManager.SuspendMonitor();  // Rapid key may lead to machine in moving_axis state
            _machineManager.CleanMachine();
        }

        /// <summary>
        /// Abort all execution and clear queues
        /// </summary>
        public static void Clear()
        {
            // Same sequence as Abort, except that the current program is cleared instead of
            // aborted and the machine monitor is not suspended.
            _executeManager.Abort();
            ProgramsManager.GetCurrentProgram().Clear();
            _machineManager.CleanMachine();
        }



        /// <summary>
        /// Destroy the core
        /// </summary>
        public static void Destroy()
        {
            // Teardown order: the machine monitor exits first, the program and execute threads are
            // stopped only after their work is aborted, and then the machine execution thread is
            // ended and the machine manager destroyed.
            if (_machineManager != null)
                _machineManager.ExitMonitor();
            
            if (_programsManager != null)
            {
                ProgramsManager.GetCurrentProgram().Abort();
                _programsManager.StopThread();
            }
            if (_executeManager != null)
            {
                _executeManager.Abort();
                _executeManager.StopThread();
            }
            if (_machineManager != null)
                _machineManager.EndExecutionThread();

            if (_machineManager != null)
                _machineManager.Destroy();

            // The report axes manager is closed only if it was created.
            if (_reportAxesManager != null)
            {
                _reportAxesManager.Close();
            }
           
            // The PCD monitor is disposed only when -pcdnc was given in the last parsed command
            // line, which is the same condition under which Init created it.
            if (_StartPCDCollect == true)
            {
                if (_pcdMonitor != null)
                    _pcdMonitor.Dispose();
            }
        }

        #region MessageManager
        /// <summary>
        /// Queue of machine messages that are waiting to be handled; a probe fault clears it so
        /// nothing queued before the fault is acted on afterwards.
        /// </summary>
        private static CtrlrInterface.Simulator.MachineMessageQueue _messageManager = new CtrlrInterface.Simulator.MachineMessageQueue();

        /// <summary>
        /// Get the queue of pending machine messages
        /// </summary>
        /// <returns>the pending machine message queue</returns>
        public static CtrlrInterface.Simulator.MachineMessageQueue get_MessageManager()
        {
            return _messageManager;
        }
        #endregion
    }
}

/*
 * Wraps one controller communication object behind a flat set of machine commands and re-raises
 * its notifications as this class's own events. The expected order is: construct, then call
 * InitMachineComm, then call CreateMachineAPI. InitMachineComm loads the machine definition and
 * picks a Comm subclass from the controller type. CreateMachineAPI subscribes the forwarding
 * handlers and starts processing. Most command methods build a CmdMsg from a tag and an object[]
 * of inputs and output slots. If the Comm's immediate map accepts it, they run it at once and read
 * results back from that array; otherwise they queue it and return adding_to_queue. Every path
 * checks m_Comm first and returns NOT_SUPPORT_COMMAND, false or a failed R when it is null.
 */
namespace CtrlrInterface
{
    using Utilities.Kinematics;
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using CtrlrInterface.CommMechanism;
    using CtrlrInterface.Interfaces;
    using GlobalResource;
    using Utilities.LogFileOutput;
    using Utilities;
    using Utilities.CommandDef;
    using Utilities.EventArgs;
    using static Utilities.NCGUtility;
    using Utilities.SupportInterface;

    public partial class MachineAPI
    {
        /// <summary>
        /// Held in a static field, so every MachineAPI instance and the static MachineDef getter
        /// share one definition. Each constructor call replaces it with a fresh, not yet loaded,
        /// MachineDef.
        /// </summary>
        private static MachineDef _machineDef;
        /// <summary>
        /// Controller-specific communication object. It stays null until InitiateComm matches the
        /// controller type. Every wrapper below treats null as no machine and returns a default
        /// instead of throwing.
        /// </summary>
        private Comm m_Comm;

        /// <summary>
        /// Each of these four events is re-raised from the matching Comm event with the Comm's
        /// sender and arguments. MachineErrorReport is also raised directly by InitMachineComm,
        /// with this as sender, when the definition file is missing.
        /// </summary>
        public event EventHandler MachineAPICallback;
        public event EventHandler MachineErrorReport;
        public event EventHandler ProbeLocationCallback;
        public event EventHandler MachineSysInfoCallback;

        /// <summary>
        /// Typed notifications forwarded one-to-one from the Comm's machine state, program status,
        /// work offset and tool events. They can only fire after CreateMachineAPI has subscribed
        /// the handlers in the Event Handler region.
        /// </summary>
        public event MachineStateEventHandler OnMachineStateChanged;
        public event ProgramStatusEventHandler OnProgramStatusChanged;
        public event WorkoffsetChangeEventHandler OnWorkoffsetChanged;
        public event ToolChangeEventHandler OnToolChanged;

        /// <summary>
        /// Raised with the CmdMsg that the Comm passes through its object execution event.
        /// </summary>
        public event ObjectExecutionStatusHandler OnObjectExecutionStatusChanged;

        /// <summary>
        /// Creates the shared definition object without loading it; loading happens in
        /// InitMachineComm or the MachineDef getter. A construction failure is logged and leaves
        /// the static field as it was, which on a first instance is null.
        /// </summary>
        public MachineAPI()
        {
            try
            {
                _machineDef = new MachineDef();
            }
            catch (Exception ex)
            {
                Bugout.CreateException(ex);
            }
        }

        /// <summary>
        /// The finalizer calls Disconnect, so an instance collected while it still holds a Comm
        /// sends a disconnect command, immediately or by queueing it. This runs on the finalizer
        /// thread, not on the caller's thread.
        /// </summary>
        ~MachineAPI()
        {
            Disconnect();
        }

        #region Internal methods

        /// <summary>
        /// Loads the active machine definition and, on success, creates m_Comm for its controller
        /// type. On a missing configuration file it raises MachineErrorReport at Fatal level with
        /// the FailureReason and returns false. For any other load failure the process exits before
        /// any report is raised. Must run before CreateMachineAPI, which needs m_Comm. Exceptions
        /// are logged and also give false.
        /// </summary>
        public bool InitMachineComm()
        {
            var ret = false;
            try
            {
                // Built up front, but only filled in and raised on the missing-file branch.
                var errArgs = new ErrorReportArgs();
                var iret = _machineDef.LoadActiveMachineDef();
                // FailureReason.None is the only value treated as a successful load.
                if (FailureReason.None == iret)
                {
                    // The result of InitiateComm is ignored, so this still returns true for a
                    // controller type with no Comm; CreateMachineAPI then reports no_machine.
                    InitiateComm(_machineDef.CtrlrType);
                    ret = true;
                }
                else
                {
                    // Only this branch reaches the error report below; the other branch ends the
                    // process first.
                    if (iret == FailureReason.MachineConfigureFileNotFound)
                        errArgs.errmsg = string.Format(StringRes.ERROR_FAILE_MISSING_FILE, NCGUtility.OEMBehavior.DataFileName());
                    else
                    {
                        errArgs.errmsg = string.Format(StringRes.ERROR_FAILE_CORRUPT_FILE, NCGUtility.OEMBehavior.DataFileName());
                        // It won't move forward, just quit and restart
                        Environment.Exit(1);
                    }
                    // The Reason copied here is always MachineConfigureFileNotFound, since that is
                    // the only failure that gets this far.
                    errArgs.warningLevel = ErrorLevel.Fatal;
                    errArgs.Reason = iret;
                    if (MachineErrorReport != null)
                    {
                        MachineErrorReport(this, errArgs);
                    }
                }
            }
            catch (Exception ex)
            {
                Bugout.CreateException(ex);
            }
            return ret;
        }

        /// <summary>
        /// Lazily creates and loads the shared definition when the static field is still null;
        /// later reads return the same object without reloading. The load result is not checked
        /// here, so an object whose load failed is still returned. An object created by the
        /// constructor is returned as is, and it is loaded only if InitMachineComm has run.
        /// </summary>
        public static MachineDef MachineDef
        {
            get
            {
            try
            {
                if (_machineDef == null)
                {
                    _machineDef = new MachineDef();
                    _machineDef.LoadActiveMachineDef();
                }
            }
            catch (Exception ex)
            {
                Bugout.CreateException(ex);
            }
            return _machineDef;
            }
        }

        /// <summary>
        /// Returns true when the definition's SpindleOrient text contains any non-whitespace
        /// character. It reads the field directly rather than through the lazy getter. A null
        /// definition or a null SpindleOrient therefore throws inside the try, is logged, and
        /// yields false.
        /// </summary>
        public static bool IsSpindleOrientEnable()
        {
            try
            {
                if (!string.IsNullOrEmpty(_machineDef.SpindleOrient.Trim()))
                    return true;
            }
            catch (Exception ex)
            {
                Bugout.CreateException(ex);
            }
            return false;
        }

        /// <summary>
        /// Hooks all nine Comm events to this class's forwarding handlers, then starts the Comm's
        /// processing. Returns no_machine when InitMachineComm has not created a Comm, or when
        /// hooking or starting throws. Calling it twice subscribes each handler twice, so each
        /// notification would then be forwarded twice.
        /// </summary>
        public ErrorCode CreateMachineAPI()
        {
            try
            {
                if (m_Comm == null) return ErrorCode.no_machine;

                m_Comm.hResponseCallback += m_Comm_hResponseCallback;
                m_Comm.hErrorReport += m_Comm_hErrorReport;
                m_Comm.hPositionNotification += m_Comm_hPositionNotification;
                m_Comm.hMachineSysInfoCallback += m_Comm_hMachineSysInfoCallback;
                m_Comm.hMachineStateEvent += m_Comm_hMachineStateEvent;
                m_Comm.hProgramStatusEvent += m_Comm_hProgramStatusEvent;
                m_Comm.hWorkoffsetChangeEvent += m_Comm_hWorkoffsetChangeEvent;
                m_Comm.hToolChangeEvent += m_Comm_hToolChangeEvent;
                m_Comm.hObjectExecutionEvent += m_Comm_hObjectExecutionEvent;

                // Started only after all subscriptions are in place, so anything the Comm raises
                // once processing begins already has a handler.
                m_Comm.StartProcessing();
                return ErrorCode.ok;
            }
            catch (Exception ex)
            {
                Bugout.CreateException(ex);
            }
            return ErrorCode.no_machine;
        }

        /// <summary>
        /// Maps a controller type to one of five Comm subclasses; several model variants share each
        /// subclass. Types not listed leave m_Comm unchanged and return false. On a match,
        /// SetCtrlrType receives the exact type, so the subclass gets the specific model rather
        /// than only its family.
        /// </summary>
        private bool InitiateComm(tagControllerType ctrlrtype)
        {
            var ret = false;

            try
            {
                switch (ctrlrtype)
                {
                    case tagControllerType.fanuc0im:
                    case tagControllerType.fanuc15m:
                    case tagControllerType.fanuc15im:
                    case tagControllerType.fanuc15m_24axes:
                    case tagControllerType.fanuc16m:
                    case tagControllerType.fanuc18m:
                    case tagControllerType.fanuc16im:
                    case tagControllerType.fanuc18im:
                    case tagControllerType.fanuc21im:
                    case tagControllerType.fanuc30im:
                    case tagControllerType.fanuc31im:
                    case tagControllerType.fanuc32im:
                    case tagControllerType.fanuc31it:
                    case tagControllerType.fanucTest:
                    case tagControllerType.fanuc31iLathe:
                    case tagControllerType.fanuc30im_5axes:
                    case tagControllerType.fanuc30im_6axes:
                    case tagControllerType.fanuc15mTest:
                    // pelvavelDemo is grouped with the first family here, not with the pelvavel
                    // cases further down.
                    case tagControllerType.pelvavelDemo:
                        m_Comm = new FanucComm();
                        break;
                    case tagControllerType.siemensA2100:
                    case tagControllerType.siemens810:
                    case tagControllerType.siemens840d:
                    case tagControllerType.siemens840di:
                        m_Comm = new SiemensComm();
                        break;
                    case tagControllerType.okumaMachiningCenterThinc:
                    case tagControllerType.okumaRemote:
                    case tagControllerType.okumaMachineCenter:
                    case tagControllerType.okumaVTMThinc:
                    case tagControllerType.okumaMultusThinc:
                    case tagControllerType.okumaVTMOSP:
                    case tagControllerType.okumaMultusOSP:
                        m_Comm = new OkumaComm();
                        break;
                    case tagControllerType.mitsubishiM700:
                    case tagControllerType.mitsubishiM730:
                    case tagControllerType.mitsubishiM750:
                    case tagControllerType.mitsubishi730bm:
                    case tagControllerType.mitsubishi750bm:
                        m_Comm = new MitsubishiComm();
                        break;
                    case tagControllerType.pelvavel:
                    case tagControllerType.pelvavelSmoothMachiningCenter:
                    case tagControllerType.pelvavelMATRIXMachiningCenter:
                    case tagControllerType.pelvavelSmoothMultiTasking:
                    case tagControllerType.pelvavelMATRIXMultiTasking:
                    case tagControllerType.pelvavelSMART:
                    case tagControllerType.pelvavelSmoothMachiningCenterVTC:
                    case tagControllerType.pelvavelPartnerE1:
                    case tagControllerType.pelvavelPartnerE2:
                        m_Comm = new PelvavelComm();
                        break;
                }

                // Checked after the switch, so an unmatched type on a fresh instance falls through
                // and returns false.
                if (m_Comm != null)
                {
                    m_Comm.SetCtrlrType(ctrlrtype);
                    ret = true;
                }
            }
            catch (Exception ex)
            {
                Bugout.CreateException(ex);
            }
            return ret;
        }

        /// <summary>
        /// Forwards Comm responses to MachineAPICallback unchanged, keeping the Comm as sender.
        /// Subscriber exceptions are logged here rather than propagated back into the Comm.
        /// </summary>
        private void m_Comm_hResponseCallback(object sender, EventArgs e)
        {
            try
            {
                if (MachineAPICallback != null)
                {
                    MachineAPICallback(sender, e);
                }
            }
            catch (Exception ex)
            {
                Bugout.CreateException(ex);
            }
        }

        /// <summary>
        /// Forwards the error to MachineErrorReport first, then logs its errmsg. The log step casts
        /// to ErrorReportArgs, so any other argument type ends in a logged exception after the
        /// forward has already happened.
        /// </summary>
        private void m_Comm_hErrorReport(object sender, EventArgs e)
        {
            try
            {
                if (MachineErrorReport != null)
                {
                    MachineErrorReport(sender, e);
                }
                var ea = e as ErrorReportArgs;
                Bugout.WriteFile(DebugLevels.Debug, "[MachineAPI] Error Message from control interface object, Context: {0}", ea.errmsg);
            }
            catch (Exception ex)
            {
                Bugout.CreateException(ex);
            }
        }

        /// <summary>
        /// Position notifications from the Comm surface as ProbeLocationCallback, with the Comm's
        /// sender and arguments passed through.
        /// </summary>
        private void m_Comm_hPositionNotification(object sender, EventArgs e)
        {
            try
            {
                if (ProbeLocationCallback != null)
                {
                    ProbeLocationCallback(sender, e);
                }
            }
            catch (Exception ex)
            {
                Bugout.CreateException(ex);
            }
        }

        /// <summary>
        /// System information from the Comm is re-raised as MachineSysInfoCallback. Like the other
        /// forwarders, it logs subscriber exceptions and does not rethrow them.
        /// </summary>
        private void m_Comm_hMachineSysInfoCallback(object sender, EventArgs e)
        {
            try
            {
                if (MachineSysInfoCallback != null)
                {
                    MachineSysInfoCallback(sender, e);
                }
            }
            catch (Exception ex)
            {
                Bugout.CreateException(ex);
            }
        }

        /// <summary>
        /// Empties the Comm's command queues. Does nothing without a Comm, and writes its log line
        /// only when the call actually ran.
        /// </summary>
        public void CleanMachineObject()
        {
            try
            {
                if (m_Comm != null)
                {
                    m_Comm.CleanCmdQueues();
                    Bugout.WriteFile(DebugLevels.Debug, "[MachineAPI] Clean Machine. ", false);
                }
            }
            catch (Exception ex)
            {
                Bugout.CreateException(ex);
            }
        }

        /// <summary>
        /// Asks the Comm to reset the monitor; the log text records this as clearing the monitor's
        /// macro variables to 0.
        /// </summary>
        public void ResetMonitor()
        {
            try
            {
                if (m_Comm != null)
                {
                    m_Comm.ResetMonitor();
                    Bugout.WriteFile(DebugLevels.Debug, "[MachineAPI] Reset Monitor to clear the macro variables to 0. ", false);
                }
            }
            catch (Exception ex)
            {
                Bugout.CreateException(ex);
            }
        }

        /// <summary>
        /// Returns the Comm's sentry check. Also returns false when there is no Comm or the call
        /// throws, so false can mean either no error or no answer.
        /// </summary>
        public bool SentryError()
        {
            try
            {
                if (m_Comm != null)
                {
                    return m_Comm.SentryError();
                }
            }
            catch (Exception ex)
            {
                Bugout.CreateException(ex);
            }
            return false;
        }

        /// <summary>
        /// Calls Destroy on the Comm but keeps the reference, so later calls on this instance still
        /// reach the same Comm object.
        /// </summary>
        public void DestroyMachineObject()
        {
            try
            {
                if (m_Comm != null)
                {
                    m_Comm.Destroy();
                }
            }
            catch (Exception ex)
            {
                Bugout.CreateException(ex);
            }
        }

        /// <summary>
        /// Passes the clear request straight to the Comm without a CmdMsg, so this layer never
        /// queues it.
        /// </summary>
        public void ClearMachineError()
        {
            try
            {
                if (m_Comm != null)
                {
                    m_Comm.ClearMachineError();
                }
            }
            catch (Exception ex)
            {
                Bugout.CreateException(ex);
            }
        }

        /// <summary>
        /// Connection status from the Comm. False also covers a missing Comm and a query that
        /// throws.
        /// </summary>
        public bool IsConnected()
        {
            try
            {
                if (m_Comm != null)
                {
                    return m_Comm.GetCnnStatus();
                }
            }
            catch (Exception ex)
            {
                Bugout.CreateException(ex);
            }
            return false;
        }

        /// <summary>
        /// Whether the Comm currently reports a probing request; false when there is no Comm.
        /// </summary>
        public bool IsProbing()
        {
            try
            {
                if (m_Comm != null)
                    return m_Comm.IsRequestProbing();
            }
            catch (Exception ex)
            {
                Bugout.CreateException(ex);
            }
            return false;
        }

        /// <summary>
        /// Direct call into the Comm, made outside the command queue, to force a counter update.
        /// </summary>
        public void ForceUpdatingCounter()
        {
            try
            {
                if (m_Comm != null)
                {
                    m_Comm.ForceUpdatingCounter();
                }
            }
            catch (Exception ex)
            {
                Bugout.CreateException(ex);
            }
        }

        #endregion Internal methods

        #region Implement CtrlrInterface

        /// <summary>
        /// Delegates to the Comm's own flag; without a Comm, manual points count as unsupported.
        /// </summary>
        public bool SupportManualPoint
        {
            get
            {
                if (m_Comm != null)
                    return m_Comm.SupportManualPoint;

                return false;
            }
        }

        /// <summary>
        /// Reads the axis counters with tag -1. On the immediate path, results are copied into axes
        /// only when processing returns true and the parameter array is non-null, but ret takes
        /// command.Result either way. On the queued path axes stays a fresh empty MachineAxes.
        /// Exceptions are logged and leave NOT_SUPPORT_COMMAND.
        /// </summary>
        public ErrorCode GetCounters(out MachineAxes axes)
        {
            var ret = ErrorCode.NOT_SUPPORT_COMMAND;
            axes = new MachineAxes();
            try
            {
                if (m_Comm != null)
                {
                    axes = new MachineAxes();
                    // The fresh axes object fills slot 0 so the Comm has somewhere to write the
                    // counters; the copy below reads that same slot back.
                    CmdMsg command = new CmdMsg(-1, eCommand.getcounters, new object[] { axes }, null);
                    if (m_Comm.LookupImmediateMap(command))
                    {
                        // command is passed by ref, so processing may replace it; results are read
                        // from whatever command holds afterwards.
                        if (m_Comm.ProcessImmediateCommand(ref command) == true && (Object[])command.Parameters != null)
                        {
                            ((Object[])command.Parameters)[0].As<MachineAxes>().CopyTo(ref axes);
                        }
                        ret = command.Result;
                    }
                    else
                    {
                        // A queued command returns adding_to_queue at once, and nothing is copied
                        // into axes by this call.
                        m_Comm.AddCommand(command);
                        ret = ErrorCode.adding_to_queue;
                    }
                }
            }
            catch (Exception ex)
            {
                Bugout.CreateException(ex);
            }
            return ret;
        }

        /// <summary>
        /// Sends a disconnect with tag -1. Unlike most methods here, the immediate path ignores
        /// command.Result. It gives ok only when ProcessImmediateCommand returns true, and
        /// otherwise leaves NOT_SUPPORT_COMMAND. Also called from the finalizer.
        /// </summary>
        public ErrorCode Disconnect()
        {
            var ret = ErrorCode.NOT_SUPPORT_COMMAND;

            try
            {
                if (m_Comm != null)
                {
                    CmdMsg command = new CmdMsg(-1, eCommand.disconnect, null, null);
                    if (m_Comm.LookupImmediateMap(command))
                    {
                        if (m_Comm.ProcessImmediateCommand(ref command) == true)
                        {
                            ret = ErrorCode.ok;
                        }
                    }
                    else
                    {
                        m_Comm.AddCommand(command);
                        ret = ErrorCode.adding_to_queue;
                    }
                }
            }
            catch (Exception ex)
            {
                Bugout.CreateException(ex);
            }

            return ret;
        }

        /// <summary>
        /// Same flow as Disconnect, for disconnectMonitor. The result is ok only when immediate
        /// processing returns true, adding_to_queue when queued, and NOT_SUPPORT_COMMAND otherwise.
        /// </summary>
        public ErrorCode DisconnectMonitor()
        {
            var ret = ErrorCode.NOT_SUPPORT_COMMAND;

            try
            {
                if (m_Comm != null)
                {
                    CmdMsg command = new CmdMsg(-1, eCommand.disconnectMonitor, null, null);
                    if (m_Comm.LookupImmediateMap(command))
                    {
                        if (m_Comm.ProcessImmediateCommand(ref command) == true)
                        {
                            ret = ErrorCode.ok;
                        }
                    }
                    else
                    {
                        m_Comm.AddCommand(command);
                        ret = ErrorCode.adding_to_queue;
                    }
                }
            }
            catch (Exception ex)
            {
                Bugout.CreateException(ex);
            }

            return ret;
        }

        /// <summary>
        /// Reads the current position into axes. A negative tag forces the immediate path even when
        /// the immediate map rejects the command, so GetPosition(-1, ...) never queues. A tag of 0
        /// or more is queued when the map says no; it then returns adding_to_queue with axes left
        /// empty.
        /// </summary>
        public ErrorCode GetPosition(int tag, out MachineAxes axes)
        {
            var ret = ErrorCode.NOT_SUPPORT_COMMAND;
            axes = new MachineAxes();

            try
            {
                if (m_Comm != null)
                {
                    CmdMsg command = new CmdMsg(tag, eCommand.getposition, new object[] { axes }, null);
                    if (m_Comm.LookupImmediateMap(command) || tag < 0)
                    {
                        // Same copy-on-true rule as GetCounters: axes is filled only when
                        // processing succeeds and the array is still there.
                        if (m_Comm.ProcessImmediateCommand(ref command) == true && (Object[])command.Parameters != null)
                        {
                            ((Object[])command.Parameters)[0].As<MachineAxes>().CopyTo(ref axes);
                        }
                        ret = command.Result;
                    }
                    else
                    {
                        m_Comm.AddCommand(command);
                        ret = ErrorCode.adding_to_queue;
                    }
                }
            }
            catch (Exception ex)
            {
                Bugout.CreateException(ex);
            }

            return ret;
        }

        /// <summary>
        /// Returns the controller's measurement unit in unit, defaulting to mm. Slot 0 is seeded
        /// with mm and read back after immediate processing whatever that returns. A handler that
        /// leaves the slot alone therefore yields mm, and the queued path also leaves unit at mm.
        /// </summary>
        public ErrorCode GetUnit(int tag, out MeasurementUnits unit)
        {
            var ret = ErrorCode.NOT_SUPPORT_COMMAND;
            unit = MeasurementUnits.mm;

            try
            {
                if (m_Comm != null)
                {
                    CmdMsg command = new CmdMsg(tag, eCommand.getUnit, new object[] { MeasurementUnits.mm }, null);
                    if (m_Comm.LookupImmediateMap(command))
                    {
                        m_Comm.ProcessImmediateCommand(ref command);
                        if ((Object[])command.Parameters != null)
                        {
                            // Unboxing cast: slot 0 must hold a boxed MeasurementUnits. Otherwise
                            // the cast throws, is logged, and the method returns
                            // NOT_SUPPORT_COMMAND.
                            unit = (MeasurementUnits)((Object[])command.Parameters)[0];
                        }
                        ret = command.Result;
                    }
                    else
                    {
                        m_Comm.AddCommand(command);
                        ret = ErrorCode.adding_to_queue;
                    }
                }
            }
            catch (Exception ex)
            {
                Bugout.CreateException(ex);
            }

            return ret;
        }

        /// <summary>
        /// Sets the unit on the Comm directly, without a CmdMsg, so this layer never queues it.
        /// </summary>
        public void SetUnit(MeasurementUnits unit)
        {
            try
            {
                if (m_Comm != null)
                {
                    m_Comm.SetUnit(unit);
                }
            }
            catch (Exception ex)
            {
                Bugout.CreateException(ex);
            }
        }

        /// <summary>
        /// Passes the slave state in slot 0. There is no output to read, so the result is
        /// command.Result when immediate or adding_to_queue when queued.
        /// </summary>
        public ErrorCode ChangeSlaveStateVariableValue(int tag, SlaveState state)
        {
            var ret = ErrorCode.NOT_SUPPORT_COMMAND;

            try
            {
                if (m_Comm != null)
                {
                    var command = new CmdMsg(tag, eCommand.changeSlaveStateVariableValue, new object[] { state }, null);
                    if (m_Comm.LookupImmediateMap(command))
                    {
                        m_Comm.ProcessImmediateCommand(ref command);
                        ret = command.Result;
                    }
                    else
                    {
                        m_Comm.AddCommand(command);
                        ret = ErrorCode.adding_to_queue;
                    }
                }
            }
            catch (Exception ex)
            {
                Bugout.CreateException(ex);
            }
            return ret;
        }

        /// <summary>
        /// Asks which program to execute in slave mode. The name comes back in slot 0 and is cast
        /// to string. It stays empty when the command is queued, and a non-string in that slot ends
        /// in a logged cast exception.
        /// </summary>
        public ErrorCode CheckExecuteProgramForSlaveMode(int tag, out string programName)
        {
            var ret = ErrorCode.NOT_SUPPORT_COMMAND;
            programName = string.Empty;

            try
            {
                if (m_Comm != null)
                {
                    CmdMsg command = new CmdMsg(tag, eCommand.checkExecuteProgramForSlaveMode, new object[] { programName }, null);
                    if (m_Comm.LookupImmediateMap(command))
                    {
                        m_Comm.ProcessImmediateCommand(ref command);
                        if ((Object[])command.Parameters != null)
                        {
                            programName = (string)((Object[])command.Parameters)[0];
                        }
                        ret = command.Result;
                    }
                    else
                    {
                        m_Comm.AddCommand(command);
                        ret = ErrorCode.adding_to_queue;
                    }
                }
            }
            catch (Exception ex)
            {
                Bugout.CreateException(ex);
            }

            return ret;
        }

        /// <summary>
        /// Reads the current tool pocket from slot 0, which starts as a boxed -1. The caller also
        /// sees -1 when the command is queued, the Comm is missing, or the read throws.
        /// </summary>
        public ErrorCode GetCurrentTool(int tag, out int toolPocket)
        {
            var ret = ErrorCode.NOT_SUPPORT_COMMAND;
            toolPocket = -1;

            try
            {
                if (m_Comm != null)
                {
                    CmdMsg command = new CmdMsg(tag, eCommand.getCurrentTool, new object[] { toolPocket }, null);
                    if (m_Comm.LookupImmediateMap(command))
                    {
                        m_Comm.ProcessImmediateCommand(ref command);
                        if ((Object[])command.Parameters != null)
                        {
                            toolPocket = (int)((Object[])command.Parameters)[0];
                        }
                        ret = command.Result;
                    }
                    else
                    {
                        m_Comm.AddCommand(command);
                        ret = ErrorCode.adding_to_queue;
                    }
                }
            }
            catch (Exception ex)
            {
                Bugout.CreateException(ex);
            }
            return ret;
        }

        /// <summary>
        /// Reads the axes of the work offset named by gcode. Inputs and outputs share one array:
        /// slot 0 carries the code in, and slot 1 carries a fresh MachineAxes that is copied into
        /// axes after immediate processing.
        /// </summary>
        public ErrorCode GetWorkOffset(int tag, string gcode, out MachineAxes axes)
        {
            var ret = ErrorCode.NOT_SUPPORT_COMMAND;
            axes = new MachineAxes();

            try
            {
                if (m_Comm != null)
                {
                    CmdMsg command = new CmdMsg(tag, eCommand.getworkoffset, new object[] { gcode, axes }, null);
                    if (m_Comm.LookupImmediateMap(command))
                    {
                        m_Comm.ProcessImmediateCommand(ref command);
                        if ((Object[])command.Parameters != null)
                        {
                            ((Object[])command.Parameters)[1].As<MachineAxes>().CopyTo(ref axes);
                        }
                        ret = command.Result;
                    }
                    else
                    {
                        m_Comm.AddCommand(command);
                        ret = ErrorCode.adding_to_queue;
                    }
                }
            }
            catch (Exception ex)
            {
                Bugout.CreateException(ex);
            }

            return ret;
        }

        /// <summary>
        /// Reads the work offset shift through slot 0, with the same fill-and-copy scheme as
        /// GetWorkOffset but no code argument.
        /// </summary>
        public ErrorCode GetWorkOffsetShift(int tag, out MachineAxes axes)
        {
            var ret = ErrorCode.NOT_SUPPORT_COMMAND;
            axes = new MachineAxes();

            try
            {
                if (m_Comm != null)
                {
                    CmdMsg command = new CmdMsg(tag, eCommand.getworkoffsetShift, new object[] { axes }, null);
                    if (m_Comm.LookupImmediateMap(command))
                    {
                        m_Comm.ProcessImmediateCommand(ref command);
                        if ((Object[])command.Parameters != null)
                        {
                            ((Object[])command.Parameters)[0].As<MachineAxes>().CopyTo(ref axes);
                        }
                        ret = command.Result;
                    }
                    else
                    {
                        m_Comm.AddCommand(command);
                        ret = ErrorCode.adding_to_queue;
                    }
                }
            }
            catch (Exception ex)
            {
                Bugout.CreateException(ex);
            }

            return ret;
        }

        /// <summary>
        /// Activates the work offset named by gcode. Returns command.Result on the immediate path
        /// or adding_to_queue when queued.
        /// </summary>
        public ErrorCode ActiveWorkOffset(int tag, string gcode)
        {
            var ret = ErrorCode.NOT_SUPPORT_COMMAND;

            try
            {
                if (m_Comm != null)
                {
                    CmdMsg command = new CmdMsg(tag, eCommand.activeworkoffset, new object[] { gcode }, null);
                    if (m_Comm.LookupImmediateMap(command))
                    {
                        m_Comm.ProcessImmediateCommand(ref command);
                        ret = command.Result;
                    }
                    else
                    {
                        m_Comm.AddCommand(command);
                        ret = ErrorCode.adding_to_queue;
                    }
                }
            }
            catch (Exception ex)
            {
                Bugout.CreateException(ex);
            }

            return ret;
        }

        /// <summary>
        /// Returns the active work offset code from slot 0, converted with ToString. A null left in
        /// that slot throws, is logged, and returns NOT_SUPPORT_COMMAND with gcode still empty.
        /// </summary>
        public ErrorCode GetCurrentWorkOffset(int tag, out string gcode)
        {
            var ret = ErrorCode.NOT_SUPPORT_COMMAND;
            gcode = string.Empty;

            try
            {
                if (m_Comm != null)
                {
                    CmdMsg command = new CmdMsg(tag, eCommand.getcurrentworkoffset, new object[] { gcode }, null);
                    if (m_Comm.LookupImmediateMap(command))
                    {
                        m_Comm.ProcessImmediateCommand(ref command);

                        if ((Object[])command.Parameters != null)
                        {
                            gcode = ((Object[])command.Parameters)[0].ToString();
                        }
                        ret = command.Result;
                    }
                    else
                    {
                        m_Comm.AddCommand(command);
                        ret = ErrorCode.adding_to_queue;
                    }
                }
            }
            catch (Exception ex)
            {
                Bugout.CreateException(ex);
            }

            return ret;
        }

        /// <summary>
        /// Writes the axes for the work offset named by gcode: slot 0 holds the code and slot 1 the
        /// axes. After immediate processing, slot 1 is copied back into the local axes parameter.
        /// </summary>
        public ErrorCode SetWorkOffset(int tag, string gcode, MachineAxes axes)
        {
            var ret = ErrorCode.NOT_SUPPORT_COMMAND;

            try
            {
                if (m_Comm != null)
                {
                    CmdMsg command = new CmdMsg(tag, eCommand.setworkoffset, new object[] { gcode, axes }, null);
                    if (m_Comm.LookupImmediateMap(command))
                    {
                        m_Comm.ProcessImmediateCommand(ref command);
                        if ((Object[])command.Parameters != null)
                        {
                            ((Object[])command.Parameters)[1].As<MachineAxes>().CopyTo(ref axes);
                        }
                        ret = command.Result;
                    }
                    else
                    {
                        m_Comm.AddCommand(command);
                        ret = ErrorCode.adding_to_queue;
                    }
                }
            }
            catch (Exception ex)
            {
                Bugout.CreateException(ex);
            }

            return ret;
        }

        /// <summary>
        /// Sends a G68 request with four slots in this order: plane, major value, minor value,
        /// rotation value. Only the status code is returned.
        /// </summary>
        public ErrorCode SetG68(int tag, int plane,
                                double majorVal, double minorVal, double rotationVal)
        {
            var ret = ErrorCode.NOT_SUPPORT_COMMAND;

            try
            {
                if (m_Comm != null)
                {
                    CmdMsg command = new CmdMsg(tag, eCommand.setg68,
                                                new Object[] { plane, majorVal, minorVal, rotationVal },
                                                null);
                    if (m_Comm.LookupImmediateMap(command))
                    {
                        m_Comm.ProcessImmediateCommand(ref command);
                        ret = command.Result;
                    }
                    else
                    {
                        m_Comm.AddCommand(command);
                        ret = ErrorCode.adding_to_queue;
                    }
                }
            }
            catch (Exception ex)
            {
                Bugout.CreateException(ex);
            }

            return ret;
        }

        /// <summary>
        /// Moves to axes at speed, with the axes in slot 0 and the speed in slot 1. The optional
        /// cmdinfo goes to the CmdMsg as its fourth argument and is null unless the caller supplies
        /// one.
        /// </summary>
        public ErrorCode Move(int tag, MachineAxes axes, double speed, CommandInformation cmdinfo = null)
        {
            var ret = ErrorCode.NOT_SUPPORT_COMMAND;

            try
            {
                if (m_Comm != null)
                {
                    CmdMsg command = new CmdMsg(tag, eCommand.move, new object[] { axes, speed }, cmdinfo);
                    if (m_Comm.LookupImmediateMap(command))
                    {
                        m_Comm.ProcessImmediateCommand(ref command);
                        ret = command.Result;
                    }
                    else
                    {
                        m_Comm.AddCommand(command);
                        ret = ErrorCode.adding_to_queue;
                    }
                }
            }
            catch (Exception ex)
            {
                Bugout.CreateException(ex);
            }

            return ret;
        }

        /// <summary>
        /// Single-axis move. The slots hold the axis id, the target value and the speed, in that
        /// order.
        /// </summary>
        public ErrorCode MoveAxis(int tag, MachineAxesEnum axisId, double value, double speed)
        {
            var ret = ErrorCode.NOT_SUPPORT_COMMAND;

            try
            {
                if (m_Comm != null)
                {
                    CmdMsg command = new CmdMsg(tag, eCommand.moveaxis,
                                                new Object[] { axisId, value, speed },
                                                null);
                    if (m_Comm.LookupImmediateMap(command))
                    {
                        m_Comm.ProcessImmediateCommand(ref command);
                        ret = command.Result;
                    }
                    else
                    {
                        m_Comm.AddCommand(command);
                        ret = ErrorCode.adding_to_queue;
                    }
                }
            }
            catch (Exception ex)
            {
                Bugout.CreateException(ex);
            }

            return ret;
        }

        /// <summary>
        /// Measures toward axes, with the retract speed in slot 1. Nothing is read back from the
        /// array; only the status code is returned.
        /// </summary>
        public ErrorCode Measure(int tag, MachineAxes axes, double retractSpeed)
        {
            var ret = ErrorCode.NOT_SUPPORT_COMMAND;

            try
            {
                if (m_Comm != null)
                {
                    CmdMsg command = new CmdMsg(tag, eCommand.measure, new object[] { axes, retractSpeed }, null);
                    if (m_Comm.LookupImmediateMap(command))
                    {
                        m_Comm.ProcessImmediateCommand(ref command);
                        ret = command.Result;
                    }
                    else
                    {
                        m_Comm.AddCommand(command);
                        ret = ErrorCode.adding_to_queue;
                    }
                }
            }
            catch (Exception ex)
            {
                Bugout.CreateException(ex);
            }

            return ret;
        }

        /// <summary>
        /// Sends the probe rotation angle in slot 0; only the status code comes back.
        /// </summary>
        public ErrorCode ProbeRotation(int tag, double angle)
        {
            var ret = ErrorCode.NOT_SUPPORT_COMMAND;

            try
            {
                if (m_Comm != null)
                {
                    CmdMsg command = new CmdMsg(tag, eCommand.rotprobe, new object[] { angle }, null);
                    if (m_Comm.LookupImmediateMap(command))
                    {
                        m_Comm.ProcessImmediateCommand(ref command);
                        ret = command.Result;
                    }
                    else
                    {
                        m_Comm.AddCommand(command);
                        ret = ErrorCode.adding_to_queue;
                    }
                }
            }
            catch (Exception ex)
            {
                Bugout.CreateException(ex);
            }

            return ret;
        }

        /// <summary>
        /// Prehit measurement. Slot 0 is the prehit position, slot 1 the target axes and slot 2 the
        /// move speed; the optional cmdinfo is forwarded as in Move.
        /// </summary>
        public ErrorCode PrehitMeasure(int tag, MachineAxes prehitaxes, MachineAxes axes, double movespeed, CommandInformation cmdinfo = null)
        {
            var ret = ErrorCode.NOT_SUPPORT_COMMAND;
            try
            {
                if (m_Comm != null)
                {
                    CmdMsg command = new CmdMsg(tag, eCommand.prehitmeasure, new object[] { prehitaxes, axes, movespeed }, cmdinfo);
                    if (m_Comm.LookupImmediateMap(command))
                    {
                        m_Comm.ProcessImmediateCommand(ref command);
                        ret = command.Result;
                    }
                    else
                    {
                        m_Comm.AddCommand(command);
                        ret = ErrorCode.adding_to_queue;
                    }
                }
            }
            catch (Exception ex)
            {
                Bugout.CreateException(ex);
            }
            return ret;
        }

        /// <summary>
        /// Same three-slot layout as PrehitMeasure, sent as searchMeasure and without command
        /// information.
        /// </summary>
        public ErrorCode SearchMeasure(int tag, MachineAxes prehitaxes, MachineAxes axes, double movespeed)
        {
            var ret = ErrorCode.NOT_SUPPORT_COMMAND;
            try
            {
                if (m_Comm != null)
                {
                    CmdMsg command = new CmdMsg(tag, eCommand.searchMeasure, new object[] { prehitaxes, axes, movespeed }, null);
                    if (m_Comm.LookupImmediateMap(command))
                    {
                        m_Comm.ProcessImmediateCommand(ref command);
                        ret = command.Result;
                    }
                    else
                    {
                        m_Comm.AddCommand(command);
                        ret = ErrorCode.adding_to_queue;
                    }
                }
            }
            catch (Exception ex)
            {
                Bugout.CreateException(ex);
            }
            return ret;
        }

        /// <summary>
        /// Uses five slots in this order: current position, prehit position, target axes, move
        /// speed and measure speed.
        /// </summary>
        public ErrorCode CircularPrehitMeasure(int tag, MachineAxes currentpos, MachineAxes prehitpos,
                                               MachineAxes axes, double movespeed, double measurespeed)
        {
            var ret = ErrorCode.NOT_SUPPORT_COMMAND;
            try
            {
                if (m_Comm != null)
                {
                    CmdMsg command = new CmdMsg(tag, eCommand.circularprehitmeasure, new object[] { currentpos, prehitpos, axes, movespeed, measurespeed }, null);
                    if (m_Comm.LookupImmediateMap(command))
                    {
                        m_Comm.ProcessImmediateCommand(ref command);
                        ret = command.Result;
                    }
                    else
                    {
                        m_Comm.AddCommand(command);
                        ret = ErrorCode.adding_to_queue;
                    }
                }
            }
            catch (Exception ex)
            {
                Bugout.CreateException(ex);
            }
            return ret;
        }

        /// <summary>
        /// Ends the Comm's execution thread with a direct call; it does not go through the command
        /// queue.
        /// </summary>
        public void EndExecutionThread()
        {
            try
            {
                if (m_Comm != null)
                {
                    m_Comm.EndExecutionThread();
                }
            }
            catch (Exception ex)
            {
                Bugout.CreateException(ex);
            }
        }

        /// <summary>
        /// Loads the probe for toolNumber, boxed as a ushort in slot 0. A handler reading that slot
        /// must unbox it as ushort.
        /// </summary>
        public ErrorCode LoadProbe(int tag, ushort toolNumber)
        {
            var ret = ErrorCode.NOT_SUPPORT_COMMAND;
            try
            {
                var parameters = new object[] { toolNumber };
                if (m_Comm != null)
                {
                    CmdMsg command = new CmdMsg(tag, eCommand.loadprobe, parameters, null);
                    if (m_Comm.LookupImmediateMap(command))
                    {
                        m_Comm.ProcessImmediateCommand(ref command);
                        ret = command.Result;
                    }
                    else
                    {
                        m_Comm.AddCommand(command);
                        ret = ErrorCode.adding_to_queue;
                    }
                }
            }
            catch (Exception ex)
            {
                Bugout.CreateException(ex);
            }
            return ret;
        }

        /// <summary>
        /// Sends enableprobe with a null parameter array; only the status code comes back.
        /// </summary>
        public ErrorCode EnableProbe(int tag)
        {
            var ret = ErrorCode.NOT_SUPPORT_COMMAND;

            try
            {
                if (m_Comm != null)
                {
                    CmdMsg command = new CmdMsg(tag, eCommand.enableprobe, null, null);
                    if (m_Comm.LookupImmediateMap(command))
                    {
                        m_Comm.ProcessImmediateCommand(ref command);
                        ret = command.Result;
                    }
                    else
                    {
                        m_Comm.AddCommand(command);
                        ret = ErrorCode.adding_to_queue;
                    }
                }
            }
            catch (Exception ex)
            {
                Bugout.CreateException(ex);
            }

            return ret;
        }

        /// <summary>
        /// Counterpart of EnableProbe, sending disableprobe with the same flow.
        /// </summary>
        public ErrorCode DisableProbe(int tag)
        {
            var ret = ErrorCode.NOT_SUPPORT_COMMAND;

            try
            {
                if (m_Comm != null)
                {
                    CmdMsg command = new CmdMsg(tag, eCommand.disableprobe, null, null);
                    if (m_Comm.LookupImmediateMap(command))
                    {
                        m_Comm.ProcessImmediateCommand(ref command);
                        ret = command.Result;
                    }
                    else
                    {
                        m_Comm.AddCommand(command);
                        ret = ErrorCode.adding_to_queue;
                    }
                }
            }
            catch (Exception ex)
            {
                Bugout.CreateException(ex);
            }

            return ret;
        }

        /// <summary>
        /// Sends exitmonitor with no parameters. Returns the immediate result or adding_to_queue.
        /// </summary>
        public ErrorCode ExitMonitor(int tag)
        {
            var ret = ErrorCode.NOT_SUPPORT_COMMAND;

            try
            {
                if (m_Comm != null)
                {
                    CmdMsg command = new CmdMsg(tag, eCommand.exitmonitor, null, null);
                    if (m_Comm.LookupImmediateMap(command))
                    {
                        m_Comm.ProcessImmediateCommand(ref command);
                        ret = command.Result;
                    }
                    else
                    {
                        m_Comm.AddCommand(command);
                        ret = ErrorCode.adding_to_queue;
                    }
                }
            }
            catch (Exception ex)
            {
                Bugout.CreateException(ex);
            }

            return ret;
        }

        /// <summary>
        /// Suspends the monitor. As in GetPosition, a negative tag forces immediate processing. A
        /// non-negative tag that the map rejects is logged and then queued.
        /// </summary>
        public ErrorCode SuspendMonitor(int tag)
        {
            var ret = ErrorCode.NOT_SUPPORT_COMMAND;

            try
            {
                if (m_Comm != null)
                {
                    CmdMsg command = new CmdMsg(tag, eCommand.suspendmonitor, null, null);
                    if (m_Comm.LookupImmediateMap(command) || tag < 0)
                    {
                        m_Comm.ProcessImmediateCommand(ref command);
                        ret = command.Result;
                    }
                    else
                    {
                        Bugout.WriteFile(DebugLevels.Debug, "Machine API :Suspend monitor added to command queue", false);
                        m_Comm.AddCommand(command);
                        ret = ErrorCode.adding_to_queue;
                    }
                }
            }
            catch (Exception ex)
            {
                Bugout.CreateException(ex);
            }

            return ret;
        }

        /// <summary>
        /// Moves two wrist axes in one command. The slots hold the first axis and angle, then the
        /// second axis and angle, then the speed.
        /// </summary>
        public ErrorCode MoveWrist(int tag, MachineAxesEnum AxisID1, double Angle1,
                                   MachineAxesEnum AxisID2, double Angle2, double speed)
        {
            var ret = ErrorCode.NOT_SUPPORT_COMMAND;
            try
            {
                if (m_Comm != null)
                {
                    CmdMsg command = new CmdMsg(tag, eCommand.movewrist,
                                                new Object[] { AxisID1, Angle1, AxisID2, Angle2, speed },
                                                null);
                    if (m_Comm.LookupImmediateMap(command))
                    {
                        m_Comm.ProcessImmediateCommand(ref command);
                        ret = command.Result;
                    }
                    else
                    {
                        m_Comm.AddCommand(command);
                        ret = ErrorCode.adding_to_queue;
                    }
                }
            }
            catch (Exception ex)
            {
                Bugout.CreateException(ex);
            }
            return ret;
        }

        /// <summary>
        /// Rotary table move, with the axis, angle and angular speed in slots 0 to 2 plus the
        /// optional cmdinfo.
        /// </summary>
        public ErrorCode MoveRotaryTable(int tag, MachineAxesEnum AxisID, double Angle,
                                         double AngularSpeed, CommandInformation cmdinfo = null)
        {
            var ret = ErrorCode.NOT_SUPPORT_COMMAND;

            try
            {
                if (m_Comm != null)
                {
                    CmdMsg command = new CmdMsg(tag, eCommand.moverotarytable,
                                                new Object[] { AxisID, Angle, AngularSpeed },
                                                cmdinfo);
                    if (m_Comm.LookupImmediateMap(command))
                    {
                        m_Comm.ProcessImmediateCommand(ref command);
                        ret = command.Result;
                    }
                    else
                    {
                        m_Comm.AddCommand(command);
                        ret = ErrorCode.adding_to_queue;
                    }
                }
            }
            catch (Exception ex)
            {
                Bugout.CreateException(ex);
            }
            return ret;
        }

        /// <summary>
        /// Same slot layout as MoveRotaryTable, sent as searchMoveRotaryTable and without command
        /// information.
        /// </summary>
        public ErrorCode SearchMoveRotaryTable(int tag, MachineAxesEnum AxisID, double Angle,
                                               double AngularSpeed)
        {
            var ret = ErrorCode.NOT_SUPPORT_COMMAND;
            try
            {
                if (m_Comm != null)
                {
                    CmdMsg command = new CmdMsg(tag, eCommand.searchMoveRotaryTable,
                                                new Object[] { AxisID, Angle, AngularSpeed },
                                                null);
                    if (m_Comm.LookupImmediateMap(command))
                    {
                        m_Comm.ProcessImmediateCommand(ref command);
                        ret = command.Result;
                    }
                    else
                    {
                        m_Comm.AddCommand(command);
                        ret = ErrorCode.adding_to_queue;
                    }
                }
            }
            catch (Exception ex)
            {
                Bugout.CreateException(ex);
            }
            return ret;
        }

        /// <summary>
        /// Rotary measurement using MoveRotaryTable's three slots plus a fourth slot carrying
        /// bSearch.
        /// </summary>
        public ErrorCode MeasureRotary(int tag, MachineAxesEnum AxisID, double Angle,
                                       double AngularSpeed, bool bSearch)
        {
            var ret = ErrorCode.NOT_SUPPORT_COMMAND;
            try
            {
                if (m_Comm != null)
                {
                    CmdMsg command = new CmdMsg(tag, eCommand.measureRotary,
                                                new Object[] { AxisID, Angle, AngularSpeed, bSearch },
                                                null);
                    if (m_Comm.LookupImmediateMap(command))
                    {
                        m_Comm.ProcessImmediateCommand(ref command);
                        ret = command.Result;
                    }
                    else
                    {
                        m_Comm.AddCommand(command);
                        ret = ErrorCode.adding_to_queue;
                    }
                }
            }
            catch (Exception ex)
            {
                Bugout.CreateException(ex);
            }
            return ret;
        }

        /// <summary>
        /// Manual measurement with no parameters; only the status code is returned.
        /// </summary>
        public ErrorCode ManualMeasure(int tag)
        {
            var ret = ErrorCode.NOT_SUPPORT_COMMAND;

            try
            {
                if (m_Comm != null)
                {
                    CmdMsg command = new CmdMsg(tag, eCommand.manualmeasure, null, null);
                    if (m_Comm.LookupImmediateMap(command))
                    {
                        m_Comm.ProcessImmediateCommand(ref command);
                        ret = command.Result;
                    }
                    else
                    {
                        m_Comm.AddCommand(command);
                        ret = ErrorCode.adding_to_queue;
                    }
                }
            }
            catch (Exception ex)
            {
                Bugout.CreateException(ex);
            }
            return ret;
        }

        /// <summary>
        /// Updates a work offset with the code in slot 0 and the axes in slot 1. Slot 2 is left
        /// null, and nothing is read back afterwards.
        /// </summary>
        public ErrorCode UpdateWorkOffset(int tag, string gCode, MachineAxes axes)
        {
            var ret = ErrorCode.NOT_SUPPORT_COMMAND;
            try
            {
                if (m_Comm != null)
                {
                    CmdMsg command = new CmdMsg(tag, eCommand.updateworkoffset, new object[] { gCode, axes, null }, null);
                    if (m_Comm.LookupImmediateMap(command))
                    {
                        m_Comm.ProcessImmediateCommand(ref command);
                        ret = command.Result;
                    }
                    else
                    {
                        m_Comm.AddCommand(command);
                        ret = ErrorCode.adding_to_queue;
                    }
                }
            }
            catch (Exception ex)
            {
                Bugout.CreateException(ex);
            }

            return ret;
        }

        /// <summary>
        /// Writes val to macro variable macNumber. Both travel as boxed values, a short in slot 0
        /// and a double in slot 1.
        /// </summary>
        public ErrorCode WriteMacroVariable(int tag, short macNumber, double val)
        {
            var ret = ErrorCode.NOT_SUPPORT_COMMAND;

            try
            {
                if (m_Comm != null)
                {
                    CmdMsg command = new CmdMsg(tag, eCommand.writeVariable,
                                                new object[] { macNumber, val }, null);
                    if (m_Comm.LookupImmediateMap(command))
                    {
                        m_Comm.ProcessImmediateCommand(ref command);
                        ret = command.Result;
                    }
                    else
                    {
                        m_Comm.AddCommand(command);
                        ret = ErrorCode.adding_to_queue;
                    }
                }
            }
            catch (Exception ex)
            {
                Bugout.CreateException(ex);
            }
            return ret;
        }

        /// <summary>
        /// Same layout as WriteMacroVariable, sent as writeControlVariable.
        /// </summary>
        public ErrorCode WriteMonitorControlVariable(int tag, short macNumber, double val)
        {
            var ret = ErrorCode.NOT_SUPPORT_COMMAND;

            try
            {
                if (m_Comm != null)
                {
                    CmdMsg command = new CmdMsg(tag, eCommand.writeControlVariable,
                                                new object[] { macNumber, val }, null);
                    if (m_Comm.LookupImmediateMap(command))
                    {
                        m_Comm.ProcessImmediateCommand(ref command);
                        ret = command.Result;
                    }
                    else
                    {
                        m_Comm.AddCommand(command);
                        ret = ErrorCode.adding_to_queue;
                    }
                }
            }
            catch (Exception ex)
            {
                Bugout.CreateException(ex);
            }
            return ret;
        }

        /// <summary>
        /// Sends the whole ArrayList as a single slot; the Comm interprets its element layout.
        /// </summary>
        public ErrorCode WriteMacroVariableBlock(int tag, ArrayList valList)
        {
            var ret = ErrorCode.NOT_SUPPORT_COMMAND;

            try
            {
                if (m_Comm != null)
                {
                    CmdMsg command = new CmdMsg(tag, eCommand.writeVariableBlock, new object[] { valList }, null);
                    if (m_Comm.LookupImmediateMap(command))
                    {
                        m_Comm.ProcessImmediateCommand(ref command);
                        ret = command.Result;
                    }
                    else
                    {
                        m_Comm.AddCommand(command);
                        ret = ErrorCode.adding_to_queue;
                    }
                }
            }
            catch (Exception ex)
            {
                Bugout.CreateException(ex);
            }
            return ret;
        }

        /// <summary>
        /// Reads macro variable macNumber, passed as a string in slot 0; the value comes back in
        /// slot 1 and is converted with ToString. val keeps the caller's value when the command is
        /// queued. A null in slot 1 throws, is logged, and returns NOT_SUPPORT_COMMAND.
        /// </summary>
        public ErrorCode ReadMacroVariable(int tag, string macNumber, ref string val)
        {
            var ret = ErrorCode.NOT_SUPPORT_COMMAND;

            try
            {
                if (m_Comm != null)
                {
                    CmdMsg command = new CmdMsg(tag, eCommand.readVariable, new object[] { macNumber, null }, null);
                    if (m_Comm.LookupImmediateMap(command))
                    {
                        m_Comm.ProcessImmediateCommand(ref command);
                        if ((Object[])command.Parameters != null)
                        {
                            val = ((Object[])command.Parameters)[1].ToString();
                        }
                        ret = command.Result;
                    }
                    else
                    {
                        m_Comm.AddCommand(command);
                        ret = ErrorCode.adding_to_queue;
                    }
                }
            }
            catch (Exception ex)
            {
                Bugout.CreateException(ex);
            }
            return ret;
        }

        /// <summary>
        /// Reads macro variables from start to end into values. Slot 2 starts as an empty ArrayList
        /// for the Comm to fill. ArrayList.ToArray(typeof(double)) throws InvalidCastException for
        /// any element that is not a double; that exception is logged and the method returns
        /// NOT_SUPPORT_COMMAND. values keeps the caller's array when the command is queued.
        /// </summary>
        public ErrorCode ReadMacroVariableBlock(int tag, int start, int end, ref double[] values)
        {
            var ret = ErrorCode.NOT_SUPPORT_COMMAND;

            try
            {
                if (m_Comm != null)
                {
                    CmdMsg command = new CmdMsg(tag, eCommand.readVariableBlock,
                                                new object[] { start, end, new ArrayList() }, null);
                    if (m_Comm.LookupImmediateMap(command))
                    {
                        m_Comm.ProcessImmediateCommand(ref command);
                        if (((Object[])command.Parameters)[2] != null)
                        {
                            var valList = (ArrayList)((Object[])command.Parameters)[2];
                            values = (Double[])valList.ToArray(typeof(double));
                        }
                        ret = command.Result;
                    }
                    else
                    {
                        m_Comm.AddCommand(command);
                        ret = ErrorCode.adding_to_queue;
                    }
                }
            }
            catch (Exception ex)
            {
                Bugout.CreateException(ex);
            }
            return ret;
        }

        /// <summary>
        /// Reads the tool offset number from slot 0, which is seeded with 0 and followed by two
        /// null slots, and logs the raw slot value. toolOffsetNumber keeps the caller's value on
        /// the queued path.
        /// </summary>
        public ErrorCode GetToolOffsetNumber(int tag, ref int toolOffsetNumber)
        {
            var ret = ErrorCode.NOT_SUPPORT_COMMAND;

            try
            {
                if (m_Comm != null)
                {
                    CmdMsg command = new CmdMsg(tag, eCommand.getToolOffsetNumber, new object[] { 0, null, null }, null);
                    Bugout.WriteFile(DebugLevels.Debug, "[PC-DMIS NC] MachineAPI GetToolOffsetNumber ", false);
                    if (m_Comm.LookupImmediateMap(command))
                    {
                        m_Comm.ProcessImmediateCommand(ref command);
                        if ((Object[])command.Parameters != null)
                        {
                            toolOffsetNumber = (int)((Object[])command.Parameters)[0];
                            Bugout.WriteFile(DebugLevels.Debug, "[PC-DMIS NC] MachineAPI GetToolOffsetNumber,Parameters is: {0} ", ((Object[])command.Parameters)[0].ToString());
                        }
                        ret = command.Result;
                    }
                    else
                    {
                        m_Comm.AddCommand(command);
                        ret = ErrorCode.adding_to_queue;
                        Bugout.WriteFile(DebugLevels.Debug, "[PC-DMIS NC] MachineAPI GetToolOffset,Add command ret is: {0} ", ret);
                    }
                }
            }
            catch (Exception ex)
            {
                Bugout.CreateException(ex);
            }

            return ret;
        }

        /// <summary>
        /// Passes straight to the Comm with no try/catch, so Comm exceptions reach the caller.
        /// Without a Comm it returns a failed R instead of throwing.
        /// </summary>
        public R<List<string>> GetToolSummary(ref int toolNumber)
        {
            if (m_Comm != null)
            {
                return m_Comm.GetToolSummary(ref toolNumber);
            }

            return R.Fail<List<string>>("[MachineAPI] m_Comm is Null");
        }

        /// <summary>
        /// Reads tool offset data for tableType. Slot 0 holds the table type and slot 1 the
        /// caller's tofsData. After immediate processing, tofsData is replaced by whatever the Comm
        /// leaves in slot 1, cast to ToolOffsetData.
        /// </summary>
        public ErrorCode GetToolOffset(int tag, eToolTableType tableType, ref ToolOffsetData tofsData)
        {
            var ret = ErrorCode.NOT_SUPPORT_COMMAND;

            try
            {
                if (m_Comm != null)
                {
                    CmdMsg command = new CmdMsg(tag, eCommand.getToolOffset, new object[] { tableType, tofsData }, null);
                    Bugout.WriteFile(DebugLevels.Debug, "[PC-DMIS NC] MachineAPI GetToolOffset,tableType is {0}, tofsData is {1} ", tableType, tofsData);
                    if (m_Comm.LookupImmediateMap(command))
                    {
                        {
                            m_Comm.ProcessImmediateCommand(ref command);
                            if ((Object[])command.Parameters != null)
                            {
                                tofsData = (ToolOffsetData)((Object[])command.Parameters)[1];
                                Bugout.WriteFile(DebugLevels.Debug, "[PC-DMIS NC] MachineAPI GetToolOffset,Parameters is: {0} ", ((Object[])command.Parameters)[1].ToString());
                            }
                            ret = command.Result;
                        }
                    }
                    else
                    {
                        m_Comm.AddCommand(command);
                        ret = ErrorCode.adding_to_queue;
                        Bugout.WriteFile(DebugLevels.Debug, "[PC-DMIS NC] MachineAPI GetToolOffset,Add command ret is: {0} ", ret);
                    }
                }
            }
            catch (Exception ex)
            {
                Bugout.CreateException(ex);
            }

            return ret;
        }

        /// <summary>
        /// Sends the table type, offset type and offset data in slots 0 to 2, and logs both the
        /// request and the result. Nothing is read back from the array.
        /// </summary>
        public ErrorCode UpdateToolOffset(int tag, eToolTableType tableType, ToolOffsetType tofsType, ToolOffsetData tofsData)
        {
            var ret = ErrorCode.NOT_SUPPORT_COMMAND;

            try
            {
                if (m_Comm != null)
                {
                    CmdMsg command = new CmdMsg(tag, eCommand.updateToolOffset,
                                                new object[] { tableType, tofsType, tofsData }, null);
                    Bugout.WriteFile(DebugLevels.Debug, "[PC-DMIS NC] MachineAPI UpdateToolOffset,tableType is {0},tofsType is {1}, tofsData is {2} ", tableType, tofsType, tofsData);
                    if (m_Comm.LookupImmediateMap(command))
                    {
                        m_Comm.ProcessImmediateCommand(ref command);
                        ret = command.Result;
                        Bugout.WriteFile(DebugLevels.Debug, "[PC-DMIS NC] MachineAPI UpdateToolOffset, message is {0}, result is {1}", command, command.Result);
                    }
                    else
                    {
                        m_Comm.AddCommand(command);
                        ret = ErrorCode.adding_to_queue;
                        Bugout.WriteFile(DebugLevels.Debug, "[PC-DMIS NC] MachineAPI UpdateToolOffset,Add command ret is: {0} ", ret);
                    }
                }
            }
            catch (Exception ex)
            {
                Bugout.CreateException(ex);
            }

            return ret;
        }

        /// <summary>
        /// Reads an axis offset with tag -1 from slot 0, which is seeded with 0.0 so it holds a
        /// boxed double. The value is returned as read when inDiametric is true and halved
        /// otherwise, so a read of 20.0 gives 10.0. Halving happens only on the immediate path;
        /// queued or failed reads return 0.
        /// </summary>
        public ErrorCode GetAxisOffset(out double val, bool inDiametric)
        {
            var ret = ErrorCode.NOT_SUPPORT_COMMAND;
            val = 0;
            try
            {
                if (m_Comm != null)
                {
                    var parameters = new Object[] { val };
                    CmdMsg command = new CmdMsg(-1, eCommand.ReadAxisOffset, parameters, null);
                    if (m_Comm.LookupImmediateMap(command))
                    {
                        m_Comm.ProcessImmediateCommand(ref command);
                        if ((Object[])command.Parameters != null)
                        {
                            val = (double)((Object[])command.Parameters)[0];
                            if (inDiametric == false)
                            {
                                val /= 2;
                            }
                        }
                        ret = command.Result;
                    }
                    else
                    {
                        m_Comm.AddCommand(command);
                        ret = ErrorCode.adding_to_queue;
                    }
                }
            }
            catch (Exception ex)
            {
                Bugout.CreateException(ex);
            }
            return ret;
        }

        /// <summary>
        /// Slave mode is set on the Comm directly rather than sent as a command.
        /// </summary>
        public void SetSlaveMode(bool slaveMode)
        {
            try
            {
                if (m_Comm != null) m_Comm.SetSlaveMode(slaveMode);
            }
            catch (Exception ex)
            {
                Bugout.CreateException(ex);
            }
        }

        /// <summary>
        /// Passes the hit count and the range check value to the Comm directly; without a Comm
        /// nothing happens.
        /// </summary>
        public void SetProbing(uint numHits, double rangeCheck)
        {
            try
            {
                if (m_Comm != null) m_Comm.SetProbing(numHits, rangeCheck);
            }
            catch (Exception ex)
            {
                Bugout.CreateException(ex);
            }
        }

        /// <summary>
        /// Monitor running state straight from the Comm; false without one or when the query
        /// throws.
        /// </summary>
        public bool IsMonitorRunning()
        {
            try
            {
                if (m_Comm != null)
                    return m_Comm.IsMonitorRunning();
            }
            catch (Exception ex)
            {
                Bugout.CreateException(ex);
            }
            return false;
        }

        /// <summary>
        /// Slave monitor running state, with the same false-on-missing or false-on-throw rule as
        /// IsMonitorRunning.
        /// </summary>
        public bool IsSlaveMonitorRunning()
        {
            try
            {
                if (m_Comm != null)
                    return m_Comm.IsSlaveMonitorRunning();
            }
            catch (Exception ex)
            {
                Bugout.CreateException(ex);
            }
            return false;
        }

        /// <summary>
        /// Axis definitions from the shared machine definition, read through the field rather than
        /// the lazy getter. A null definition throws, is logged, and gives null.
        /// </summary>
        public AxisDef[] AcquireMachineAxesInfo()
        {
            try
            {
                return _machineDef.Axes;
            }
            catch (Exception ex)
            {
                Bugout.CreateException(ex);
            }
            return null;
        }

        /// <summary>
        /// Resets the monitor and then the control, in that order. Returns true once both calls
        /// return, without inspecting what either did.
        /// </summary>
        public bool KillMonitor()
        {
            try
            {
                if (m_Comm != null)
                {
                    m_Comm.ResetMonitor();
                    m_Comm.ResetControl();
                    Bugout.WriteFile(DebugLevels.Debug, "[MachineAPI] Kill Monitor - clear the macro variables to 0. and reset control", false);
                    return true;
                }
            }
            catch (Exception ex)
            {
                Bugout.CreateException(ex);
            }
            return false;
        }

        /// <summary>
        /// Asks the Comm to load the monitor. True only means a Comm existed and the call did not
        /// throw.
        /// </summary>
        public bool LoadMonitor()
        {
            try
            {
                if (m_Comm != null)
                {
                    m_Comm.LoadMonitor();
                    Bugout.WriteFile(DebugLevels.Debug, "LoadMonitor called", false);
                    return true;
                }
            }
            catch (Exception ex)
            {
                Bugout.CreateException(ex);
            }
            return false;
        }

        /// <summary>
        /// Logs the pocket number, then returns the Comm's own result for writing it to the
        /// monitor.
        /// </summary>
        public bool WriteCurrentPocketToMonitor(ushort pocketNumber)
        {
            try
            {
                if (m_Comm != null)
                {
                    Bugout.WriteFile(DebugLevels.Debug, "Write current pocket to monitor called : " + pocketNumber.ToString(), false);
                    return m_Comm.WriteCurrentPocketToMonitor(pocketNumber);
                }
            }
            catch (Exception ex)
            {
                Bugout.CreateException(ex);
            }
            return false;
        }

        /// <summary>
        /// Classifies a block of variable numbers against three reserved ranges taken from the
        /// machine definition. A number in macroBase..macroBase+15 returns Warning at once. A
        /// number in macroBase+16..macroBase+NumListEnvVariable.Count, or in
        /// settingsBase..settingsBase+NumListEngSetting.Count, marks Error but the scan continues,
        /// so a later Warning still wins. Example: macroBase 500, list count 40, settingsBase 700
        /// and 20 settings. Block 510..520 returns Warning, 520..530 Error, and 600..650 Okay.
        /// </summary>
        public VariableNumberCheck CheckVariableRanges(int startBlock, int endBlock)
        {
            var ret = VariableNumberCheck.Okay;

            try
            {
                var macroBase = _machineDef.MacroBase;
                // Both ends are inclusive, so the first range covers sixteen numbers.
                var endMacroRange = macroBase + 15;
                var startInit = endMacroRange + 1;
                // Shares macroBase with the first range. When the list has 15 entries or fewer,
                // this range is empty.
                var endInit = macroBase + NumListEnvVariable.Count;
                var settingsBase = _machineDef.SettingsBase;
                var endSettingsRange = settingsBase + NumListEngSetting.Count;
                // A startBlock greater than endBlock runs no iterations and returns Okay.
                for (var i = startBlock; i <= endBlock; i++)
                {
                    if (i >= macroBase && i <= endMacroRange)
                    {
                        return VariableNumberCheck.Warning;
                    }

                    // don't encourage users to use these two variables groups
                    if ((i >= startInit && i <= endInit)
                        || (i >= settingsBase && i <= endSettingsRange))
                    {
                        ret = VariableNumberCheck.Error;
                    }
                }
            }
            catch (Exception ex)
            {
                Bugout.CreateException(ex);
            }

            return ret;
        }

        /// <summary>
        /// Fills axes from the Comm by ref and returns true whenever a Comm exists, without any
        /// status from the Comm.
        /// </summary>
        public bool GetRemainDistance(out MachineAxes axes)
        {
            axes = new MachineAxes();
            try
            {
                if (m_Comm != null)
                {
                    m_Comm.GetRemainDistance(ref axes);
                    return true;
                }
            }
            catch (Exception ex)
            {
                Bugout.CreateException(ex);
            }
            return false;
        }

        /// <summary>
        /// True only when a Comm exists and its lookup succeeds; serialnumber then holds the Comm's
        /// out value.
        /// </summary>
        public bool GetMachineSerialNumber(out string serialnumber)
        {
            serialnumber = string.Empty;
            try
            {
                if (m_Comm != null && m_Comm.GetMachineSerialNumber(out serialnumber))
                {
                    return true;
                }
            }
            catch (Exception ex)
            {
                Bugout.CreateException(ex);
            }
            return false;
        }

        /// <summary>
        /// Tells the Comm which spindle is active through a direct call, not a command.
        /// </summary>
        public void SetActiveSpindleType(eSpindleType spindle)
        {
            try
            {
                if (m_Comm != null) m_Comm.SetActiveSpindleType(spindle);
            }
            catch (Exception ex)
            {
                Bugout.CreateException(ex);
            }
        }

        /// <summary>
        /// Length of the variable list. For the eMeasuringCellManufacturer OEM type, both this and
        /// SettingsLength use NumListEngRelatedVariableAndMaybeUsed; every other OEM uses
        /// NumListEnvVariable here.
        /// </summary>
        public int VariablesLength
        {
            get
            {
                return (NCGUtility.OEM == eOEMType.eMeasuringCellManufacturer) ?
                    NumListEngRelatedVariableAndMaybeUsed.Count :
                    NumListEnvVariable.Count;
            }
        }

        /// <summary>
        /// For every OEM other than eMeasuringCellManufacturer, this is the settings list count,
        /// the same count that bounds the settings range in CheckVariableRanges.
        /// </summary>
        public int SettingsLength
        {
            get
            {
                return (NCGUtility.OEM == eOEMType.eMeasuringCellManufacturer) ?
                    NumListEngRelatedVariableAndMaybeUsed.Count :
                    NumListEngSetting.Count;
            }
        }

        /// <summary>
        /// Writes the active spindle to the monitor through the Comm, outside the command queue.
        /// </summary>
        public void WriteActiveSpindleToMonitor(eSpindleType spindle)
        {
            try
            {
                if (m_Comm != null)
                {
                    m_Comm.WriteActiveSpindleToMonitor(spindle);
                }
            }
            catch (Exception ex)
            {
                Bugout.CreateException(ex);
            }
        }

        /// <summary>
        /// Writes the sentry to the monitor through the Comm; nothing happens without a Comm.
        /// </summary>
        public void WriteSentryToMonitor()
        {
            try
            {
                if (m_Comm != null)
                {
                    m_Comm.WriteSentryToMonitor();
                }
            }
            catch (Exception ex)
            {
                Bugout.CreateException(ex);
            }
        }

        /// <summary>
        /// Returns eSpindleType.None when there is no Comm or the query throws.
        /// </summary>
        public eSpindleType GetMachineSpindle()
        {
            var ret = eSpindleType.None;
            try
            {
                if (m_Comm != null)
                {
                    ret = m_Comm.GetMachineSpindle();
                }
            }
            catch (Exception ex)
            {
                Bugout.CreateException(ex);
            }
            return ret;
        }

        /// <summary>
        /// limit starts as a two-element array but is replaced by the Comm's out array, so its
        /// length is whatever the Comm returns. Without a Comm the result is false with two zeros.
        /// </summary>
        public bool GetStrokeEndHorizontalLimit(out double[] limit)
        {
            var ret = false;
            limit = new double[2];
            try
            {
                if (m_Comm != null)
                {
                    ret = m_Comm.GetStrokeEndHorizontalLimit(out limit);
                }
            }
            catch (Exception ex)
            {
                Bugout.CreateException(ex);
            }
            return ret;
        }

        /// <summary>
        /// Vertical counterpart of GetStrokeEndHorizontalLimit with the same defaults: false and a
        /// two-element zero array.
        /// </summary>
        public bool GetStrokeEndVerticalLimit(out double[] limit)
        {
            var ret = false;
            limit = new double[2];
            try
            {
                if (m_Comm != null)
                {
                    ret = m_Comm.GetStrokeEndVerticalLimit(out limit);
                }
            }
            catch (Exception ex)
            {
                Bugout.CreateException(ex);
            }
            return ret;
        }

        /// <summary>
        /// Without a Comm, strokeEndPosition is 0.0 and the result is false. The catch returns
        /// false directly instead of falling through.
        /// </summary>
        public bool GetCurrentStrokeEndPosition(out double strokeEndPosition)
        {
            strokeEndPosition = 0.0;
            try
            {
                return m_Comm != null ? m_Comm.GetCurrentStrokeEndPosition(out strokeEndPosition) : false;
            }
            catch (Exception ex)
            {
                Bugout.CreateException(ex);
                return false;
            }
        }

        /// <summary>
        /// Same pattern as GetCurrentStrokeEndPosition, for the expected position.
        /// </summary>
        public bool GetExpectedStrokeEndPosition(out double strokeEndPosition)
        {
            strokeEndPosition = 0.0;
            try
            {
                return m_Comm != null ? m_Comm.GetExpectedStrokeEndPosition(out strokeEndPosition) : false;
            }
            catch (Exception ex)
            {
                Bugout.CreateException(ex);
                return false;
            }
        }

        /// <summary>
        /// version stays empty and the result is false without a Comm or when the Comm call throws.
        /// </summary>
        public bool GetApiVersion(out string version)
        {
            version = string.Empty;
            try
            {
                return m_Comm != null ? m_Comm.GetApiVersion(out version) : false;
            }
            catch (Exception ex)
            {
                Bugout.CreateException(ex);
                return false;
            }
        }
        #endregion Implement CtrlrInterface

        #region Event Handler

        // Fire Event
        private void m_Comm_hToolChangeEvent(ToolChangeArgs e)
        {
            // The five handlers in this region forward typed Comm events one-to-one. Unlike the
            // EventArgs forwarders, they pass only the argument, with no sender. Subscriber
            // exceptions are logged and not rethrown into the Comm.
            try
            {
                if (OnToolChanged != null)
                {
                    OnToolChanged(e);
                }
            }
            catch (Exception ex)
            {
                Bugout.CreateException(ex);
            }
        }

        /// <summary>
        /// Work offset changes from the Comm are re-raised as OnWorkoffsetChanged.
        /// </summary>
        private void m_Comm_hWorkoffsetChangeEvent(WorkoffsetChangeArgs e)
        {
            try
            {
                if (OnWorkoffsetChanged != null)
                {
                    OnWorkoffsetChanged(e);
                }
            }
            catch (Exception ex)
            {
                Bugout.CreateException(ex);
            }
        }

        /// <summary>
        /// Program status changes from the Comm are re-raised as OnProgramStatusChanged.
        /// </summary>
        private void m_Comm_hProgramStatusEvent(ProgramStatusArgs e)
        {
            try
            {
                if (OnProgramStatusChanged != null)
                {
                    OnProgramStatusChanged(e);
                }
            }
            catch (Exception ex)
            {
                Bugout.CreateException(ex);
            }
        }

        /// <summary>
        /// Machine state changes from the Comm are re-raised as OnMachineStateChanged.
        /// </summary>
        private void m_Comm_hMachineStateEvent(MachineStateArgs e)
        {
            try
            {
                if (OnMachineStateChanged != null)
                {
                    OnMachineStateChanged(e);
                }
            }
            catch (Exception ex)
            {
                Bugout.CreateException(ex);
            }
        }

        /// <summary>
        /// Passes the Comm's CmdMsg on to OnObjectExecutionStatusChanged unchanged.
        /// </summary>
        private void m_Comm_hObjectExecutionEvent(CmdMsg e)
        {
            try
            {
                if (OnObjectExecutionStatusChanged != null)
                {
                    OnObjectExecutionStatusChanged(e);
                }
            }
            catch (Exception ex)
            {
                Bugout.CreateException(ex);
            }
        }
        #endregion Event Handler

        /// <summary>
        /// Reads the monitor status list. The caller's ArrayList goes into slot 0 and is replaced
        /// by whatever non-null list the Comm leaves there; it is unchanged when the command is
        /// queued.
        /// </summary>
        public ErrorCode GetPCDMonitorStatus(int tag, ref ArrayList values)
        {
            var ret = ErrorCode.NOT_SUPPORT_COMMAND;
            try
            {
                if (m_Comm != null)
                {
                    var command = new CmdMsg(tag, eCommand.PCDVariableStatus, new object[] { values }, null);
                    if (m_Comm.LookupImmediateMap(command))
                    {
                        m_Comm.ProcessImmediateCommand(ref command);
                        if (((Object[])command.Parameters)[0] != null)
                        {
                            values = (ArrayList)((Object[])command.Parameters)[0];
                        }
                        ret = command.Result;
                    }
                    else
                    {
                        m_Comm.AddCommand(command);
                        ret = ErrorCode.adding_to_queue;
                    }
                }
            }
            catch (Exception ex)
            {
                Bugout.CreateException(ex);
            }

            return ret;
        }

        /// <summary>
        /// Uploads a macro program file to controlPath. The slots are filepath, filename,
        /// bOverwrite, controlPath, then a null slot for an error message. Any result other than ok
        /// becomes a failed R carrying that message. The queued path returns adding_to_queue, so it
        /// also reports failure with an empty message, and a missing Comm does the same. Exceptions
        /// become a failed R with the exception text.
        /// </summary>
        public R UploadMacroProgram(string filepath, string filename, string controlPath, bool bOverwrite)
        {
            var ret = ErrorCode.NOT_SUPPORT_COMMAND;
            string errmsg = string.Empty;
            try
            {
                if (m_Comm != null)
                {
                    object[] parameters = new Object[] { filepath, filename, bOverwrite, controlPath, null };
                    CmdMsg command = new CmdMsg(-1, eCommand.uploadMacroProgram, parameters, null);
                    if (m_Comm.LookupImmediateMap(command))
                    {
                        m_Comm.ProcessImmediateCommand(ref command);
                        ret = command.Result;
                        // Reads slot 4 from the local array, so a message appears only when
                        // processing writes into that same array object.
                        errmsg = (string)parameters[4];
                    }
                    else
                    {
                        m_Comm.AddCommand(command);
                        ret = ErrorCode.adding_to_queue;
                    }
                }
            }
            catch (Exception ex)
            {
                Bugout.CreateException(ex);
                return R.Fail(ex.Message);
            }
            if (ret != ErrorCode.ok)
            {
                return R.Fail(errmsg);
            }
            return R.Success();
        }

        /// <summary>
        /// No try/catch here, so Comm exceptions reach the caller. degreeIndex is 0 and the result
        /// false without a Comm.
        /// </summary>
        public bool GetRotaryAxisDegreeIndex(MachineAxesEnum axisType, out int degreeIndex)
        {
            bool ret = false;
            degreeIndex = 0;
            if (m_Comm != null)
            {
                ret = m_Comm.GetRotaryAxisDegreeIndex(axisType, out degreeIndex);
            }
            return ret;
        }

        /// <summary>
        /// Asks the Comm to zero the variables it uses; false without a Comm or on an exception.
        /// </summary>
        public bool ZeroControlVariables()
        {
            try
            {
                return m_Comm != null ? m_Comm.ZeroUsedVariables() : false;
            }
            catch (Exception ex)
            {
                Bugout.CreateException(ex);
                return false;
            }
        }

        /// <summary>
        /// Unwrapped like GetToolSummary: Comm exceptions propagate, and a missing Comm gives a
        /// failed R.
        /// </summary>
        public R<AddressOffsetAxisValues> ReadPositionInCurrentWorkOffset()
        {
            if (m_Comm != null)
            {
                return m_Comm.ReadPositionInCurrentWorkOffset();
            }

            return R.Fail<AddressOffsetAxisValues>("[MachineAPI] m_Comm is Null");
        }


        /// <summary>
        /// Without a Comm, returns false with data_num 0 and an empty list. Otherwise both outputs
        /// come from the Comm, with no try/catch.
        /// </summary>
        public bool ReadSamplingPosition(out long data_num, out List<SamplData> smpl_data)
        {
            var ret = false;

            data_num = 0;
            smpl_data = new List<SamplData>();

            if (m_Comm != null)
            {
                ret = m_Comm.ReadSamplingPosition(out data_num, out smpl_data);
            }

            return ret;
        }

        /// <summary>
        /// Starts position sampling for the given axis bytes with at most maxSamplingPoints. The
        /// sampling state lives in the Comm; this class keeps none.
        /// </summary>
        public bool StartSamplingPosition(List<byte> axis, int maxSamplingPoints)
        {
            var ret = false;

            if (m_Comm != null)
            {
                ret = m_Comm.StartSamplingPosition(axis, maxSamplingPoints);
            }

            return ret;
        }

        /// <summary>
        /// Ends position sampling on the Comm; false without one, and exceptions are not caught
        /// here.
        /// </summary>
        public bool EndSamplingPosition()
        {
            var ret = false;

            if (m_Comm != null)
            {
                ret = m_Comm.EndSamplingPosition();
            }

            return ret;
        }
    }
}

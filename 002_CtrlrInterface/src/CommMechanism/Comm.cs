/*
 * Declares the contract between the application and one machine control. Commands arrive as CmdMsg
 * objects and can be checked against an immediate map and a callback map, with
 * ProcessImmediateCommand for the immediate kind. State changes and results are reported back
 * through the events. CreateControlHandle builds the vendor driver from a MachineDef, and many of
 * the remaining members mirror IMachine calls such as stroke-end limits, spindle and sampling.
 */
namespace CtrlrInterface.CommMechanism
{
    using System.Collections.Generic;
    using Utilities.LogFileOutput;
    using Utilities.Kinematics;
    using Utilities;
    using Utilities.CommandDef;
    using CtrlrInterface.Interfaces;

    /// <summary>
    /// This interface defines the communication layer between the
    /// application and a machine control.
    /// </summary>
    internal interface Comm
    {
        void AddCommand(CmdMsg msg);
        void CleanCmdQueues();
        void ClearMachineError();
        IMachine CreateControlHandle(MachineDef def);
        void Destroy();
        void EndExecutionThread();
        void ForceUpdatingCounter();
        bool GetCnnStatus();

        /// <summary>
        /// These pass their data in a plain EventArgs that the receiver must cast, as PelvavelComm
        /// does for error reports; the typed events below pass their data directly.
        /// </summary>
        event System.EventHandler hErrorReport;
        event System.EventHandler hMachineSysInfoCallback;
        event System.EventHandler hPositionNotification;
        event System.EventHandler hResponseCallback;
        event MachineStateEventHandler hMachineStateEvent;
        event ProgramStatusEventHandler hProgramStatusEvent;
        event WorkoffsetChangeEventHandler hWorkoffsetChangeEvent;
        event ToolChangeEventHandler hToolChangeEvent;
        event ObjectExecutionStatusHandler hObjectExecutionEvent;

        bool IsMonitorRunning();
        bool IsRequestProbing();
        bool IsSlaveMonitorRunning();
        void LoadMonitor();
        /// <summary>
        /// The vendor classes fill these two maps in DefineAdditionalImmediateCmds and
        /// DefineAdditionalCallbackCmds, so one command can sit in a different map per vendor:
        /// updateCounters is immediate on Okuma but a callback on Fanuc, Mitsubishi and Pelvavel,
        /// and Pelvavel moves resetMachine to the callback map.
        /// </summary>
        bool LookupCallbackMap(CmdMsg msg);
        bool LookupImmediateMap(CmdMsg msg);
        /// <summary>
        /// The message is passed by ref, so an implementation can change or replace the caller's
        /// message.
        /// </summary>
        bool ProcessImmediateCommand(ref CmdMsg msg);
        void ResetControl();
        void ResetMonitor();
        bool SentryError();
        void SetCtrlrType(tagControllerType type);
        void SetProbing(uint numHits, double rangeCheck);
        void SetSlaveMode(bool slaveMode);
        void SetUnit(MeasurementUnits unit);
        void StartProcessing();

        bool SupportManualPoint
        {
            get;
        }

        bool WriteCurrentPocketToMonitor(ushort pocketNumber);
        bool GetRemainDistance(ref MachineAxes axes);
        bool GetMachineSerialNumber(out string serialnumber);
        void SetActiveSpindleType(eSpindleType spindle);
        void WriteActiveSpindleToMonitor(eSpindleType spindle);
        void WriteSentryToMonitor();
        eSpindleType GetMachineSpindle();
        bool GetStrokeEndHorizontalLimit(out double[] limit);
        bool GetStrokeEndVerticalLimit(out double[] limit);
        bool GetRotaryAxisDegreeIndex(MachineAxesEnum axisType, out int degreeIndex);
        bool GetCurrentStrokeEndPosition(out double strokeEndPosition);
        bool GetExpectedStrokeEndPosition(out double strokeEndPosition);
        bool GetApiVersion(out string version);
        bool ZeroUsedVariables();
        /// <summary>
        /// Meant to follow StartSamplingPosition and precede EndSamplingPosition, the order
        /// ISamplPosition lays out.
        /// </summary>
        bool ReadSamplingPosition(out long data_num, out List<SamplData> smpl_data);
        bool StartSamplingPosition(List<byte> axis, int maxSamplingPoints);
        bool EndSamplingPosition();
        R<AddressOffsetAxisValues> ReadPositionInCurrentWorkOffset();
        R<List<string>> GetToolSummary(ref int toolNumber);
    }
}

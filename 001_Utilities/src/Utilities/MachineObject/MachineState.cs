/*
 * Holds a machine's state, operation mode and running status, and flags changes. Each setter
 * raises StateUpdated only when the value differs, and StatusAcknowledged clears it.
 * DetermineMachineState derives the state from the running status.
 */
namespace Utilities.MachineObject {
  public class MachineState {
    private bool _stateUpdated = false;
    private eMachineState _machineState = eMachineState.offline;
    private eMachineOperationMode _operationMode = eMachineOperationMode.Unknown;
    private eRunningStatus _eRunningStatus = eRunningStatus.Unknown;

    /// <summary>
    /// The setters raise the flag here, so it is cleared at the end. A new instance starts idle and
    /// unflagged, not offline as the field initialiser gives.
    /// </summary>
    public MachineState() {
      machineState = eMachineState.idle;
      operationMode = eMachineOperationMode.Unknown;
      runningStatus = eRunningStatus.Unknown;
      _stateUpdated = false;
    }
    public void StatusAcknowledged() {
      _stateUpdated = false;
    }

    public bool StateUpdated { get { return _stateUpdated; } }

    public eMachineState machineState {
      get {
        return _machineState;
      }
      set {
        if (value != _machineState) {
          _machineState = value;
          _stateUpdated = true;
        }
      }
    }
    public eMachineOperationMode operationMode {
      get {
        return _operationMode;
      }
      set {
        if (value != _operationMode) {
          _operationMode = value;
          _stateUpdated = true;
        }
      }
    }
    public eRunningStatus runningStatus {
      get {
        return _eRunningStatus;
      }
      set {
        if (value != _eRunningStatus) {
          _eRunningStatus = value;
          _stateUpdated = true;
        }
      }
    }
    /// <summary>
    /// Writes the field directly, so the derived state doesn't raise StateUpdated. Example: Hold
    /// maps to Running, Stop to idle, MachineRest to Alarm and Unknown to offline; any status not
    /// listed leaves the state as it was.
    /// </summary>
    public void DetermineMachineState() {
      switch (_eRunningStatus) {
        case eRunningStatus.AutoRun:
        case eRunningStatus.SingleBlock:
        case eRunningStatus.Hold:
        case eRunningStatus.Start:
        case eRunningStatus.MSTR:
          _machineState = eMachineState.Running;
          break;
        case eRunningStatus.NoStart:
        case eRunningStatus.Stop:
          _machineState = eMachineState.idle;
          break;
        case eRunningStatus.MachineRest:
          _machineState = eMachineState.Alarm;
          break;
        case eRunningStatus.Unknown:
          _machineState = eMachineState.offline;
          break;
      }
    }

    /// <summary>
    /// Copies through the setters onto a fresh idle instance, so the copy's flag is set when any
    /// value differs from idle, Unknown and Unknown.
    /// </summary>
    public MachineState Clone() {
      MachineState R = new MachineState();
      R.machineState = this.machineState;
      R.operationMode = this.operationMode;
      R.runningStatus = this.runningStatus;
      return R;
    }
  }
}

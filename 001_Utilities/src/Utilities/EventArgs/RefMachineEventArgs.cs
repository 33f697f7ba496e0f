/*
 * Event argument classes passed between screens and the machine layer: errors, positions,
 * messages, units, selected features, work-offset edits and command-queue progress. MachineSysInfo
 * bundles controller settings with their defaults. Most classes are plain field holders that the
 * sender fills after construction. CommandExecutingArgs builds on CommonEventArgs, whose event
 * type only derived classes can set, and tracks a command's status, its failure text and whether
 * it is the last one. RotationSettings keeps rotation centres in fixed three-element arrays and
 * copies values into them, so it never keeps the caller's arrays.
 */
using System;
using Utilities.CommandDef;
using Utilities.Kinematics;
using System.Drawing;
using GlobalResource;

namespace Utilities.EventArgs
{
    public class CommonEventArgs : System.EventArgs
    {
        /// <summary>
        /// Protected, so only a derived class can set it. The public EventType is read-only, and a
        /// plain CommonEventArgs keeps the enum's default value.
        /// </summary>
        protected EventArgsType _eventType;
        private string _txtObject;

        public EventArgsType EventType
        {
            get { return _eventType; }
        }
        public String TextObject
        {
            get { return _txtObject; }
            set { _txtObject = value; }
        }

    }

    public class ErrorReportArgs : System.EventArgs
    {
        public string errmsg;
        /// <summary>
        /// The defaults describe a neutral report: gray text, no warning level and an OK reason.
        /// errmsg and cmdinfo start null.
        /// </summary>
        public System.Drawing.Color forecolor = System.Drawing.Color.Gray;
        public ErrorLevel warningLevel = ErrorLevel.None;
        public FailureReason Reason = FailureReason.OK;
        public CmdMsg cmdinfo;
    }//end of class

    /// <summary>
    /// 事件參數類
    /// </summary>
    public class LocationArgs : System.EventArgs
    {
        /// <summary>
        /// 機床各或各工作座標以外的坐标
        /// </summary>
        public MachineAxes Axes = new MachineAxes();
        /// <summary>
        /// 工作座标系坐标
        /// </summary>
        public MachineAxes WKAxes = null;

        /// <summary>
        /// 距离下次自动换刀的剩余距离
        /// </summary>
        public MachineAxes RemainAxes = new MachineAxes();

        /// <summary>
        /// 机床位置缓冲数组(此数组默认是4个位置的缓冲)
        /// </summary>
        public MachineAxes BufferAxes = new MachineAxes();

        /// <summary>
        /// 目前使用的刀位
        /// </summary>
        public string ActiveWorkOffset;
    }

    /// <summary>
    /// 用於各畫面切換單位時,改變單位的參數
    /// </summary>
    public class MachineSysInfo : System.EventArgs
    {
        public MemoryType toolOffsetMemoryType;
        public MeasurementUnits unit;
        public eGSystemType gSystemType;
        public int exgNumber;
        public int toolOffsetnumber;
        public int max_axis;
        public int control_axes;
        public bool isAxisXRadius { get; set; }

        /// <summary>
        /// Fields with initialisers default to empty strings, false or NotAvailable, so a handler
        /// can read them before the sender fills them in.
        /// </summary>
        public eMechanicalUnitType machineType = eMechanicalUnitType.NotAvailable;
        public string cnctype = string.Empty;
        public string mttype = string.Empty;
        public bool is_iSeries = false;
        public RotationSettings RotationSettings = new RotationSettings();
        public double pivotLength = 0;
        public double shiftAxisValue = 0;
        public string directory = string.Empty;
        public bool LoadProbeWithM423 = false;
        public bool HasSubSpindle = false;
        public bool IsTwoTurrets = false;
        public bool HasSameSpindleID = false;
        public string machineName = string.Empty;
        /// <summary>
        /// The machine builder's macro variables can be read, so they are used for the monitor.
        /// </summary>
        public bool UseMacroVariablesForMachineMaker = false;
        /// <summary>
        /// The monitor's macro variables could not be read (they conflict with the control's).
        /// </summary>
        public bool IsMacroConflict = false;
        /// <summary>
        /// Each offset array is allocated with three elements and each limitation array with two.
        /// Readers can index them without a length check unless a sender replaces them.
        /// </summary>
        public double[] RefZeroOffsets = new double[3];
        public double[] SubRefZeroOffsets = new double[3];
        public double[] RefZeroOffsetABC = new double[3];
        public double[] SubRefZeroOffsetABC = new double[3];
        public double[] HorizontalStrokeLimitation = new double[2];
        public double[] VerticalAxisLimitation = new double[2];
        public int decimalPlaces = 4;
        public string version = string.Empty;
    }

    public class RotationSettings
    {
        public bool ReadOKFromController = false;
        public double[] rotCenter = new double[3];
        public double[] rotCenterOffset = new double[3];
        public double[] rotCenterSubSpindle = new double[3];

        public RotationSettings() { }

        /// <summary>
        /// Array.CopyTo throws if center or offset has more than three elements, and a shorter
        /// array leaves the remaining entries zero. The same center values also seed the
        /// sub-spindle centre.
        /// </summary>
        public RotationSettings(bool readable, double[] center, double[] offset)
        {
            ReadOKFromController = readable;
            center.CopyTo(rotCenter, 0);
            offset.CopyTo(rotCenterOffset, 0);
            center.CopyTo(rotCenterSubSpindle, 0);
        }

        /// <summary>
        /// Builds a new array on each call, adding the offset to the centre per axis. For example,
        /// centre (100, 0, 50) with offset (0.5, 0, -1) gives (100.5, 0, 49). Changing the result
        /// does not change the settings.
        /// </summary>
        public double[] RotationCenter2
        {
            get
            {
                double[] center = new double[3];
                center[0] = rotCenter[0] + rotCenterOffset[0];
                center[1] = rotCenter[1] + rotCenterOffset[1];
                center[2] = rotCenter[2] + rotCenterOffset[2];
                return center;
            }
        }

        public double[] RotationCenterSubSpindle
        {
            // The getter returns the stored array itself, so writes to it change the settings. The
            // setter copies the incoming values into that array.
            get { return rotCenterSubSpindle; }
            set { value.CopyTo(rotCenterSubSpindle, 0); }
        }
    }

    public class MessageArgs : System.EventArgs
    {
        public string Message;
        public MessageArgs(string msg)
        {
            Message = msg;
        }
    }
    public class ProgramExecuteArgs : System.EventArgs
    {
        public string programName = "";
    }

    /// <summary>
    /// 返回命令执行结果的事件参数类
    /// </summary>
    public class ResponseArgs : System.EventArgs
    {
        /// <summary>
        /// 要返回的命令
        /// </summary>
        public CmdMsg cmdinfo = new CmdMsg();
    }

    public class SelectedFeatureArgs : System.EventArgs
    {
        /// <summary>
        /// 選取的Feature Name
        /// </summary>
        public string SelectedName = "";
        public int ListBoxId = 0;

    }
    public class UnitArgs : System.EventArgs
    {
        public MeasurementUnits Unit = MeasurementUnits.mm;
    }

    public class UpdateWorkOffsetArgs : System.EventArgs
    {
        public UpdateWorkOffsetArgs(MachineAxesEnum ax, string cmdtext, int col)
        {
            this.m_axis = ax;
            // cmdtext must not be null. The none symbol becomes an empty command name.
            if (cmdtext.Equals(GlobalConstParameters.NONE_SYMBOL))
                cmdtext = string.Empty;
            this.m_cmdName = cmdtext;
            this.m_columnIndex = col;
        }

        private MachineAxesEnum m_axis;
        
        public MachineAxesEnum Axis
        {
            get { return m_axis; }
        }

        private string m_cmdName;
        public string CommandName
        {
            get { return m_cmdName; }
        }

        private int m_columnIndex;
        public int ColumnIndex
        {
            get { return m_columnIndex; }
        }
    }


    /// <summary>
    /// 專門給 Command Queue用的 Event Argument
    /// </summary>
    public class CommandExecutingArgs : CommonEventArgs
    {
        public CommandExecutingArgs(String cmdText)
        {
            // Fixes the event type for every command-queue event, and the base class gives callers
            // no way to change it.
            this._eventType = EventArgsType.eventExecutingCommand;
            this._cmdName = cmdText;
        }

        string _cmdName;
        public string CommandText
        {
            get { return _cmdName; }
        }
        /// <summary>
        /// 指令狀況
        /// </summary>
        private CommandStatus _cmdStatus = CommandStatus.Empty;
        public CommandStatus ExecutingStatus
        {
            get { return _cmdStatus; }
            set { _cmdStatus = value; }
        }
 
        string _errmsg;
        private bool _isFailure = false;
        public string MessageText
        { 
            get { return _errmsg; }
            // Any assignment, even an empty string, marks the command as failed, and nothing here
            // clears the flag again.
            set
            {
                _isFailure = true;
                _errmsg = value;
            }
        }
        public bool IsFailed
        {
            get { return _isFailure; }
        }

        /// <summary>
        /// False until the sender sets it, so a handler treats every event as mid-sequence unless
        /// told otherwise.
        /// </summary>
        bool _isLast = false;
        public bool IsLastCommand
        {
            set { _isLast = value;}
            get { return _isLast; }
        }

    }//end of CommandExecutingArgs.
}// end of namespace.

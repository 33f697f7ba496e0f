// Stands in for the machine control: the state of a 3-axis machine with rotary axes and the
// answers it gives to each request line of the simulator link (see CommFunc for the ids).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

namespace CtrlrInterface.Simulator
{
    /// <summary>
    /// The machine behind the simulator link. It keeps the position (X Y Z U V W A B C), the unit,
    /// work offsets by code, tool offsets (standard, EIA and Mazatrol tables), macro variables, the
    /// current tool, the spindle and the monitor state. Every request line gives the reply lines
    /// the client waits for; motion is carried out at once. State is kept in mm and degrees and
    /// converted to the current unit on the wire.
    /// </summary>
    public class SimulatedMachine
    {
        #region Wire status
        /// <summary>
        /// Status numbers at the head of a completion: the client reads them as Utilities.ErrorCode.
        /// 0 is success (ErrorCode.ok); the failures are the negative members FocasTest stores as the
        /// command status, so the client aborts the command: Failed_to_execute_command for a request
        /// that can't be carried out, path_obstructed when the probe is already touching at the
        /// start, point_not_found when the probing move reaches its target without a touch.
        /// </summary>
        public const int STATUS_OK = (int)Utilities.ErrorCode.ok;
        public const int STATUS_ERR_APPLICATION = (int)Utilities.ErrorCode.Failed_to_execute_command;
        public const int STATUS_ERR_PROBE_HIT = (int)Utilities.ErrorCode.path_obstructed;
        public const int STATUS_ERR_NO_PROBE_HIT = (int)Utilities.ErrorCode.point_not_found;
        /// <summary>A value of a search measure that found nothing.</summary>
        private const double SEARCH_NOT_FOUND = 9999;
        #endregion

        #region Fields
        private readonly object m_lock = new object();
        private PartModel m_part;
        private double[] m_axes = new double[9];
        private bool m_inch;
        private Dictionary<string, double[]> m_workOffsets = new Dictionary<string, double[]>(StringComparer.OrdinalIgnoreCase);
        private string m_activeWorkOffset = "G54";
        private Dictionary<int, double[]> m_toolStandard = new Dictionary<int, double[]>();
        private Dictionary<int, double[]> m_toolEIA = new Dictionary<int, double[]>();
        private Dictionary<int, SortedDictionary<int, double[]>> m_toolMazatrol = new Dictionary<int, SortedDictionary<int, double[]>>();
        private Dictionary<int, double> m_variables = new Dictionary<int, double>();
        private int m_currentTool;
        private int m_spindle;
        private bool m_monitorRunning = true;
        private bool m_monitorSuspended;
        private bool m_probeEnabled;
        private double m_probeRotation;
        private long m_lastOp;
        private int m_slaveState;
        private string m_slaveProgram = "";
        private double[] m_g68 = new double[4];
        private static readonly IFormatProvider Inv = CultureInfo.InvariantCulture;

        /// <summary>
        /// Field names of each tool table, as Utilities.ToolOffsetType member names (the client
        /// sends type.ToString()), in the order of the reply.
        /// </summary>
        private static readonly string[] StandardNames = { "GeoLength", "WearLength", "GeoRadius", "WearRadius" };
        private static readonly string[] EIANames =
        {
            "GeoLength", "WearLength", "GeoRadius", "WearRadius", "GeoX", "GeoY", "GeoZ",
            "PositionB", "PositionC", "ShankLength", "ShankDiameter", "FlutLength", "Length"
        };
        private static readonly string[] MazatrolNames = { "WearX", "WearY", "WearZ", "Length", "LengthB", "Diameter", "ToolSetX", "ToolSetZ" };
        #endregion

        #region Constructor
        /// <summary>
        /// A machine holding part (which may be empty), parked at the part file's home position.
        /// </summary>
        public SimulatedMachine(PartModel part)
        {
            m_part = part ?? new PartModel();
            m_axes = m_part.Home;
        }
        #endregion

        #region Properties
        /// <summary>When true every request and reply is written to the console.</summary>
        public bool Verbose { get; set; }

        /// <summary>
        /// Name of the program the control asks the host to run in slave mode (without folder or
        /// extension); empty when none is pending. checkExecuteProgramForSlaveMode answers it.
        /// </summary>
        public string SlaveProgram
        {
            get { return m_slaveProgram; }
            set { m_slaveProgram = value ?? ""; }
        }

        #endregion

        #region Public
        /// <summary>
        /// Lines sent on a new connection, so that the client's unit, monitor, opcode, tool and
        /// spindle fields hold machine values before it waits for any reply. A new connection also
        /// starts the monitor program again if it had been exited.
        /// </summary>
        public List<string> Greeting()
        {
            lock (m_lock)
            {
                m_monitorRunning = true;
                m_monitorSuspended = false;
                List<string> replies = new List<string>();
                replies.Add(Line(CommFunc.inchMMStatus, "0", m_inch ? "1" : "0"));
                replies.Add(Line(CommFunc.getMonitorRunningStatus, "0", "1"));
                replies.Add(Line(CommFunc.getOpcodei, "0", "0 0"));
                replies.Add(Line(CommFunc.getCurrentTool, "0", m_currentTool.ToString(Inv)));
                replies.Add(Line(CommFunc.machineSpindle, "0", m_spindle.ToString(Inv)));
                return replies;
            }
        }

        /// <summary>
        /// Handles one request line and returns the reply lines (none for requests the client
        /// doesn't wait for). close is set when the client asks to end the connection.
        /// </summary>
        public List<string> Handle(string line, out bool close)
        {
            close = false;
            List<string> replies = new List<string>();
            string[] f = line.Split(new char[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
            int id;
            if (f.Length < 2 || !int.TryParse(f[0], NumberStyles.Integer, Inv, out id))
                return replies;
            CommFunc cmd = (CommFunc)id;
            string tag = f[1];
            string[] a = new string[f.Length - 2];
            Array.Copy(f, 2, a, 0, a.Length);
            lock (m_lock)
            {
                try
                {
                    Execute(cmd, tag, a, replies, ref close);
                }
                catch (Exception ex)
                {
                    // A request with missing or unreadable fields: a command the client waits for
                    // gets the application error so it doesn't hang.
                    if (Verbose)
                        Console.WriteLine("!! {0}: {1}", line, ex.Message);
                    replies.Clear();
                    if (IsCallback(cmd))
                        replies.Add(Line(cmd, tag, STATUS_ERR_APPLICATION.ToString(Inv)));
                }
            }
            if (Verbose)
            {
                Console.WriteLine(">> {0}", line);
                foreach (string r in replies)
                    Console.WriteLine("<< {0}", r);
            }
            return replies;
        }
        #endregion

        #region Request handling
        /// <summary>
        /// Commands whose completion the client queues and waits for.
        /// </summary>
        private static bool IsCallback(CommFunc cmd)
        {
            switch (cmd)
            {
                case CommFunc.move:
                case CommFunc.moveOneAxis:
                case CommFunc.moveRotary:
                case CommFunc.searchMoveRotaryTable:
                case CommFunc.measureRotary:
                case CommFunc.moveWrist:
                case CommFunc.rotProbe:
                case CommFunc.loadProbe:
                case CommFunc.activeWorkOffset:
                case CommFunc.measure:
                case CommFunc.prehitMeasure:
                case CommFunc.searchMeasure:
                case CommFunc.enableProbe:
                case CommFunc.probeDisable:
                    return true;
            }
            return false;
        }

        private void Execute(CommFunc cmd, string tag, string[] a, List<string> replies, ref bool close)
        {
            double scale = m_inch ? 25.4 : 1.0;
            switch (cmd)
            {
                case CommFunc.disconnectServer:
                    close = true;
                    break;

                #region status
                case CommFunc.getMonitorRunningStatus:
                    replies.Add(Line(cmd, tag, m_monitorRunning ? "1" : "0"));
                    break;
                case CommFunc.getOpcodei:
                    // Motion is done before the reply, so the machine is always quiescent here.
                    replies.Add(Line(cmd, tag, "0 0"));
                    break;
                case CommFunc.status:
                    replies.Add(Line(cmd, tag, "0 " + (m_monitorSuspended ? "1" : "0")));
                    break;
                case CommFunc.getLastOp:
                    replies.Add(Line(cmd, tag, "0 " + m_lastOp.ToString(Inv)));
                    break;
                case CommFunc.putlastop:
                    m_lastOp = long.Parse(a[0], Inv);
                    break;
                case CommFunc.getCommandStatus:
                    replies.Add(Line(cmd, tag, "0"));
                    break;
                case CommFunc.inchMMStatus:
                    replies.Add(Line(cmd, tag, m_inch ? "1" : "0"));
                    break;
                case CommFunc.setUnit:
                    // No completion is awaited; the new unit is pushed so the client's field follows.
                    m_inch = a.Length > 0 && a[0].Trim().ToUpperInvariant() == "G20";
                    replies.Add(Line(CommFunc.inchMMStatus, tag, m_inch ? "1" : "0"));
                    break;
                case CommFunc.getCurrentTool:
                    replies.Add(Line(cmd, tag, m_currentTool.ToString(Inv)));
                    break;
                case CommFunc.machineSpindle:
                    replies.Add(Line(cmd, tag, m_spindle.ToString(Inv)));
                    break;
                case CommFunc.checkExecuteProgramForSlaveMode:
                    // The client asks with an empty text; a name sent from outside (another
                    // connection) makes that program pending, as -slave does at start.
                    if (a.Length > 0)
                        m_slaveProgram = a[0];
                    replies.Add(Line(cmd, tag, m_slaveProgram));
                    break;
                case CommFunc.changeSlaveStateVariableValue:
                    m_slaveState = int.Parse(a[0], Inv);
                    // The host writing the slave state answers the pending request, so the
                    // control stops naming the program.
                    m_slaveProgram = "";
                    break;
                case CommFunc.resetCnc:
                    m_monitorSuspended = false;
                    break;
                case CommFunc.suspendMonitor:
                    m_monitorSuspended = true;
                    break;
                case CommFunc.exitMonitor:
                    m_monitorRunning = false;
                    break;
                case CommFunc.checkProbeSeated:
                case CommFunc.areYouThere:
                    // Not awaited by the client (areYouThere is its echo): no reply.
                    break;
                case CommFunc.manualmeasure:
                    ManualMeasure(tag, replies);
                    break;
                #endregion

                #region position and offsets
                case CommFunc.getPosition:
                    replies.Add(Line(cmd, tag, "0 " + AxesText(m_axes, scale)));
                    break;
                case CommFunc.getWorkOffset:
                    {
                        double[] ofs;
                        string code = a.Length > 0 ? a[0] : "G54";
                        if (!m_workOffsets.TryGetValue(code, out ofs))
                            ofs = new double[9];
                        replies.Add(Line(cmd, tag, code + " " + AxesText(ofs, scale)));
                        break;
                    }
                case CommFunc.updateWorkOffset:
                    {
                        // code rz ry rx dz dy dx persistent; a value at or below -1e6 leaves
                        // its axis as it is, as the control driver does.
                        double[] ofs;
                        if (!m_workOffsets.TryGetValue(a[0], out ofs))
                            m_workOffsets[a[0]] = ofs = new double[9];
                        int[] axis = { 8, 7, 6, 2, 1, 0 };
                        for (int i = 0; i < axis.Length; i++)
                        {
                            double v = Num(a[i + 1]);
                            if (v > -1e6)
                                ofs[axis[i]] = axis[i] < 3 ? v * scale : v;
                        }
                        break;
                    }
                case CommFunc.activeWorkOffset:
                    m_activeWorkOffset = a[0];
                    Complete(cmd, tag, replies);
                    break;
                case CommFunc.setG68:
                    for (int i = 0; i < 4 && i < a.Length; i++)
                        m_g68[i] = Num(a[i]);
                    break;
                #endregion

                #region tool offsets and variables
                case CommFunc.toolOffset:
                    replies.Add(Line(cmd, tag, ToolOffsetText(int.Parse(a[0], Inv), int.Parse(a[1], Inv), scale)));
                    break;
                case CommFunc.updateToolOffset:
                    UpdateToolOffset(int.Parse(a[0], Inv), int.Parse(a[1], Inv), a[2], ToolNum(a[3]) * scale, a.Length > 4 ? int.Parse(a[4], Inv) : -1);
                    break;
                case CommFunc.writeVariable:
                    m_variables[int.Parse(a[0], Inv)] = Num(a[1]);
                    break;
                case CommFunc.readVariable:
                    {
                        int index = int.Parse(a[0], Inv);
                        double value;
                        m_variables.TryGetValue(index, out value);
                        replies.Add(Line(cmd, tag, "0 " + index.ToString(Inv) + " " + Text(value)));
                        break;
                    }
                #endregion

                #region motion
                case CommFunc.move:
                    m_axes[0] = Num(a[0]) * scale; m_axes[1] = Num(a[1]) * scale; m_axes[2] = Num(a[2]) * scale;
                    Complete(cmd, tag, replies);
                    break;
                case CommFunc.moveOneAxis:
                    {
                        int axis = Axis(a[0]);
                        m_axes[axis] = Num(a[1]) * (axis < 6 ? scale : 1.0);
                        Complete(cmd, tag, replies);
                        break;
                    }
                case CommFunc.moveRotary:
                case CommFunc.searchMoveRotaryTable:
                    m_axes[Axis(a[0])] = Num(a[1]);
                    Complete(cmd, tag, replies);
                    break;
                case CommFunc.moveWrist:
                    if (a[0] != "N") m_axes[Axis(a[0])] = Num(a[1]);
                    if (a[2] != "N") m_axes[Axis(a[2])] = Num(a[3]);
                    Complete(cmd, tag, replies);
                    break;
                case CommFunc.rotProbe:
                    m_probeRotation = Num(a[0]);
                    Complete(cmd, tag, replies);
                    break;
                case CommFunc.loadProbe:
                    m_currentTool = int.Parse(a[0], Inv);
                    Complete(cmd, tag, replies);
                    break;
                case CommFunc.enableProbe:
                    m_probeEnabled = true;
                    Complete(cmd, tag, replies);
                    break;
                case CommFunc.probeDisable:
                    m_probeEnabled = false;
                    Complete(cmd, tag, replies);
                    break;
                case CommFunc.measure:
                    // x y z touchSpeed touches 0: from where the probe is toward the target.
                    ProbeMove(cmd, tag, null, new Vec3(Num(a[0]), Num(a[1]), Num(a[2])) * scale, scale, replies);
                    break;
                case CommFunc.prehitMeasure:
                case CommFunc.searchMeasure:
                    // prehit xyz, move speed, target xyz, touch speed, touches, 0: to the prehit
                    // point, probe toward the target, back to the prehit point.
                    ProbeMove(cmd, tag, new Vec3(Num(a[0]), Num(a[1]), Num(a[2])) * scale,
                              new Vec3(Num(a[4]), Num(a[5]), Num(a[6])) * scale, scale, replies);
                    break;
                case CommFunc.measureRotary:
                    {
                        int axis = Axis(a[0]);
                        m_lastOp = (long)cmd;
                        double[] at = (double[])m_axes.Clone();
                        PartModel.TouchResult result = m_part.ProbeRotary(at, axis, Num(a[1]), m_probeRotation);
                        ProbeReply(cmd, tag, result, at, scale, replies);
                        break;
                    }
                #endregion

                default:
                    break;
            }
        }

        private void Complete(CommFunc cmd, string tag, List<string> replies)
        {
            m_lastOp = (long)cmd;
            replies.Add(Line(cmd, tag, STATUS_OK.ToString(Inv)));
        }

        /// <summary>
        /// A linear probing move: optionally a plain move to prehit first, then toward target
        /// until the ball touches. A measure stays at the touch; a prehit or search measure goes
        /// back to its prehit point.
        /// </summary>
        private void ProbeMove(CommFunc cmd, string tag, Vec3? prehit, Vec3 target, double scale, List<string> replies)
        {
            m_lastOp = (long)cmd;
            if (prehit.HasValue)
            {
                m_axes[0] = prehit.Value.X; m_axes[1] = prehit.Value.Y; m_axes[2] = prehit.Value.Z;
            }
            double[] at = (double[])m_axes.Clone();
            PartModel.TouchResult result = m_part.ProbeLinear(at, target, m_probeRotation);
            ProbeReply(cmd, tag, result, at, scale, replies);
            if (prehit.HasValue)
            {
                m_axes[0] = prehit.Value.X; m_axes[1] = prehit.Value.Y; m_axes[2] = prehit.Value.Z;
            }
        }

        /// <summary>
        /// Completion of a probing move: the axes at the touch (the XYZ point, which the core turns
        /// into the ball centre with its tip offset, as it does for its targets), or the no-touch
        /// / already-touching error. A search measure that touches nothing completes normally with
        /// A = 9999, the value by which the caller's point buffer marks a search point as not found.
        /// The axes stay where the motion stopped.
        /// </summary>
        private void ProbeReply(CommFunc cmd, string tag, PartModel.TouchResult result, double[] at, double scale, List<string> replies)
        {
            if (result == PartModel.TouchResult.AlreadyTouching)
            {
                replies.Add(Line(cmd, tag, STATUS_ERR_PROBE_HIT.ToString(Inv)));
                return;
            }
            m_axes = at;
            if (result == PartModel.TouchResult.NoTouch && cmd != CommFunc.searchMeasure)
            {
                replies.Add(Line(cmd, tag, STATUS_ERR_NO_PROBE_HIT.ToString(Inv)));
                return;
            }
            double[] hit = (double[])at.Clone();
            if (result == PartModel.TouchResult.NoTouch)
                hit[6] = SEARCH_NOT_FOUND;
            replies.Add(Line(cmd, tag, STATUS_OK.ToString(Inv) + " " + AxesText(hit, scale)));
        }

        /// <summary>
        /// Manual measure: the operator drives the probe from where it stands straight onto the
        /// nearest face of the part. The reply carries the ball centre at the touch and, in the
        /// U V W fields, the outward surface normal there. Nothing is sent when there is no part.
        /// </summary>
        private void ManualMeasure(string tag, List<string> replies)
        {
            Vec3 c = m_part.BallCentre(m_axes, m_probeRotation);
            double d = m_part.Distance(c, m_axes);
            if (double.IsInfinity(d))
                return;
            Vec3 n = m_part.Normal(c, m_axes);
            double[] at = (double[])m_axes.Clone();
            Vec3 start = new Vec3(at[0], at[1], at[2]);
            Vec3 target = start - n * (Math.Abs(d) + m_part.BallRadius + 1.0);
            if (m_part.ProbeLinear(at, target, m_probeRotation) != PartModel.TouchResult.Touched)
                return;
            m_axes = at;
            Vec3 hitCentre = m_part.BallCentre(at, m_probeRotation);
            Vec3 normal = m_part.Normal(hitCentre, at);
            double scale = m_inch ? 25.4 : 1.0;
            replies.Add(Line(CommFunc.manualmeasure, tag, STATUS_OK.ToString(Inv) + " " +
                Text(hitCentre.X / scale) + " " + Text(hitCentre.Y / scale) + " " + Text(hitCentre.Z / scale) + " " +
                Text(normal.X) + " " + Text(normal.Y) + " " + Text(normal.Z)));
        }
        #endregion

        #region Tool tables
        private static int Field(string[] names, string name)
        {
            for (int i = 0; i < names.Length; i++)
            {
                if (string.Equals(names[i], name, StringComparison.OrdinalIgnoreCase))
                    return i;
            }
            throw new FormatException("no tool offset field " + name + " in this table");
        }

        private static double[] Row(Dictionary<int, double[]> table, int tool, int size)
        {
            double[] row;
            if (!table.TryGetValue(tool, out row))
                table[tool] = row = new double[size];
            return row;
        }

        private void UpdateToolOffset(int table, int tool, string name, double value, int entry)
        {
            switch (table)
            {
                case 0:
                    Row(m_toolStandard, tool, 4)[Field(StandardNames, name)] = value;
                    break;
                case 1:
                    Row(m_toolEIA, tool, 13)[Field(EIANames, name)] = value;
                    break;
                default:
                    {
                        SortedDictionary<int, double[]> entries;
                        if (!m_toolMazatrol.TryGetValue(tool, out entries))
                            m_toolMazatrol[tool] = entries = new SortedDictionary<int, double[]>();
                        double[] row;
                        if (!entries.TryGetValue(entry, out row))
                            entries[entry] = row = new double[8];
                        row[Field(MazatrolNames, name)] = value;
                        break;
                    }
            }
        }

        /// <summary>
        /// Standard: "0 geoLen wearLen geoRad wearRad"; EIA: "0" and 13 values; Mazatrol: one
        /// record per entry, "0 entry wearX wearY wearZ len lenB dia setX setZ", joined by '#'.
        /// Angles are not converted; every value here is a length.
        /// </summary>
        private string ToolOffsetText(int table, int tool, double scale)
        {
            StringBuilder sb = new StringBuilder();
            if (table == 0 || table == 1)
            {
                double[] row = table == 0 ? Row(m_toolStandard, tool, 4) : Row(m_toolEIA, tool, 13);
                sb.Append(STATUS_OK.ToString(Inv));
                foreach (double v in row)
                    sb.Append(' ').Append(Text(v / scale));
                return sb.ToString();
            }
            SortedDictionary<int, double[]> entries;
            if (!m_toolMazatrol.TryGetValue(tool, out entries) || entries.Count == 0)
            {
                entries = new SortedDictionary<int, double[]>();
                entries[1] = new double[8];
            }
            foreach (KeyValuePair<int, double[]> e in entries)
            {
                if (sb.Length > 0)
                    sb.Append('#');
                sb.Append(STATUS_OK.ToString(Inv)).Append(' ').Append(e.Key.ToString(Inv));
                foreach (double v in e.Value)
                    sb.Append(' ').Append(Text(v / scale));
            }
            return sb.ToString();
        }
        #endregion

        #region Formatting
        private static string Line(CommFunc cmd, string tag, string text)
        {
            string line = ((int)cmd).ToString(Inv) + " " + tag;
            return text.Length > 0 ? line + " " + text : line;
        }

        private static string Text(double v)
        {
            if (Math.Abs(v) < 1e-12)
                v = 0;
            return v.ToString("R", Inv);
        }

        /// <summary>
        /// "X Y Z U V W A B C": linear axes in the wire unit, rotary in degrees.
        /// </summary>
        private static string AxesText(double[] axes, double scale)
        {
            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < 9; i++)
            {
                if (i > 0)
                    sb.Append(' ');
                sb.Append(Text(i < 6 ? axes[i] / scale : axes[i]));
            }
            return sb.ToString();
        }

        private static double Num(string s)
        {
            return double.Parse(s, NumberStyles.Float, Inv);
        }

        /// <summary>
        /// The tool-offset value is written with the client's current culture, so a decimal comma
        /// is taken as well.
        /// </summary>
        private static double ToolNum(string s)
        {
            return Num(s.Replace(',', '.'));
        }

        private static int Axis(string name)
        {
            int axis = PartModel.AxisIndex(name);
            if (axis < 0)
                throw new FormatException("unknown axis " + name);
            return axis;
        }
        #endregion
    }
}

/*
 * Wraps each machine command as an object. The constructor fixes the command's targets, Execute
 * sends it once, and ProcessResponse finishes it from the controller's reply message. Execute
 * passes the stored values to the matching m_machineapi call and keeps the answer in m_Ecd. An
 * Accepted answer sets the status to Pending (Complete for the suspend command); anything else
 * sets Error. Where ProcessResponse is overridden, it copies the reply's axes into m_returnPoint
 * and m_returnABC, converts the point with AdjustReturnPoint and marks the object Complete. The
 * rotary, manual and wrist commands also write the global LastCommandedAngles, so later commands
 * share the angles this one reported or commanded.
 */
using System;
using System.Collections.Generic;

using Utilities;
using Utilities.Kinematics;
using Utilities.CommandDef;
using Utilities.MachineDefinition;
using NCLiteCore.MathRoutines;
using Utilities.LogFileOutput;


namespace NCLiteCore.InterfaceObject
{
    /// <summary>
    /// Sends a G-code string naming the work offset to activate. It has no ProcessResponse
    /// override, so the reply is handled by the base class.
    /// </summary>
    public class ActiveWorkOffsetInterfaceObject : InterfaceObjectClass
    {
        private string m_gcode;

        public ActiveWorkOffsetInterfaceObject(int tagNum,string gcode,
            TipObject tip, WorkOffsets workoffset, Transform xform)
            : base(tagNum, ObjectType.ActiveWorkOffset, tip, workoffset, xform)
        {
            m_gcode = gcode;
        }

        public override ErrorCode Execute()
        {
            Bugout.WriteFile(DebugLevels.Command, "Execute Active Work Offset Object "
                + m_gcode + " / " + m_tagNumber.ToString());

            // Only Accepted counts as taken by the controller. The object then waits as Pending;
            // any other code marks it Error straight away and is returned to the caller.
            m_Ecd = m_machineapi.ActiveWorkOffset(m_tagNumber, m_gcode);

            if (m_Ecd == ErrorCode.adding_to_queue)
                m_objectStatus = InterfaceObjectStatus.Pending;
            else
                m_objectStatus = InterfaceObjectStatus.Error;

            return m_Ecd;
        }
    }

    /// <summary>
    /// Probe search from a pre-hit point toward a target. Both points are passed through
    /// AdjustTarget in the constructor, and the unit direction between them is stored in
    /// m_returnVector.
    /// </summary>
    public class SearchMeasureInterfaceObject : InterfaceObjectClass
    {
        /// <summary>
        /// These are copies of the caller's arrays, so changes the caller makes to its own arrays
        /// later do not alter this command.
        /// </summary>
        private double[] m_target = new double[3];
        private double[] m_prehit = new double[3];

        public SearchMeasureInterfaceObject(int tagNum, double moveSpeed, double[] prehit, double[] target, 
            TipObject tip, WorkOffsets workoffset, Transform xform)
            : base(tagNum, ObjectType.SearchMeasure, tip, workoffset, xform)
        {
            // CopyTo throws if the source array has more than three elements. A shorter array
            // leaves the remaining entries at 0.
            target.CopyTo(m_target, 0);
            AdjustTarget(ref m_target);

            prehit.CopyTo(m_prehit, 0);
            AdjustTarget(ref m_prehit);

            // The direction is target minus prehit, taken after both have been adjusted. Example:
            // prehit (0,0,5) and target (0,0,-5) give (0,0,-10), which normalizes to (0,0,-1).
            NCMath.vminus(3, m_target, m_prehit, ref m_returnVector);
            NCMath.normalize(3, ref m_returnVector);

            m_moveSpeed = moveSpeed;
        }

        public override ErrorCode Execute()
        {
            MachineAxes target = new MachineAxes();
            MachineAxes prehit = new MachineAxes();

            // Only the XYZ part of each MachineAxes is set; the rotary components keep the values
            // of a new MachineAxes.
            target.XYZ = m_target;
            prehit.XYZ = m_prehit;

            m_Ecd = m_machineapi.SearchMeasure(m_tagNumber, prehit, target, m_moveSpeed);

            if (m_Ecd == ErrorCode.adding_to_queue)
                m_objectStatus = InterfaceObjectStatus.Pending;
            else
                m_objectStatus = InterfaceObjectStatus.Error;

            return m_Ecd;
        }

        /// <summary>
        /// Any result other than Success sets Error and keeps the returned code in m_Ecd.
        /// </summary>
        public override ErrorCode ProcessResponse(CmdMsg msg)
        {
            ErrorCode retEcd = msg.Result;

            if (retEcd != ErrorCode.ok)
            {
                m_objectStatus = InterfaceObjectStatus.Error;
                m_Ecd = retEcd;
            }
            else if (msg.Result == ErrorCode.ok)
            {
                MachineAxes result_axes = new MachineAxes();

                msg.RetAxes.CopyTo(ref result_axes);

                // When A equals 9999, only A is stored. The point, B and C are not copied and
                // AdjustReturnPoint is not called, so m_returnPoint keeps whatever it held before.
                if (result_axes.A == 9999)
                {
                    m_returnABC[0] = result_axes.A;
                }
                else
                {
                    m_returnPoint[0] = result_axes.X;
                    m_returnPoint[1] = result_axes.Y;
                    m_returnPoint[2] = result_axes.Z;

                    m_returnABC[0] = result_axes.A;
                    m_returnABC[1] = result_axes.B;
                    m_returnABC[2] = result_axes.C;
                    AdjustReturnPoint();
                }

                // The object is marked Complete in both the 9999 case and the normal case.
                m_objectStatus = InterfaceObjectStatus.Complete;
            }
            else
            {
                retEcd = ErrorCode.Fail;

                m_objectStatus = InterfaceObjectStatus.Error;
            }

            return retEcd;
        }
    }

    /// <summary>
    /// Moves one axis to a target angle while measuring, optionally as a search. The angle is
    /// adjusted once, in the constructor.
    /// </summary>
    public class MeasureRotaryInterfaceObject : InterfaceObjectClass
    {
        private double m_targetAngle;
        private MachineAxesEnum m_axis;
        private double m_angularSpeed;
        private bool m_bSearch;

        public MeasureRotaryInterfaceObject(int tagNum, double speed, MachineAxesEnum axis, double targetAngle, 
            bool bSearch, TipObject tip, WorkOffsets workoffset, Transform xform)
            : base(tagNum, ObjectType.MeasureRotary, tip, workoffset, xform)
        {
            m_axis = axis;
            m_targetAngle = targetAngle;
            m_angularSpeed = speed;
            m_bSearch = bSearch;

            // AdjustTargetRotAngle rewrites m_targetAngle in place. Execute and its log line
            // therefore use the adjusted angle, not the value the caller passed.
            AdjustTargetRotAngle(axis, ref m_targetAngle);
        }

        public override ErrorCode Execute()
        {
            Bugout.WriteFile(DebugLevels.Command, "Execute Table Rotation Object " + m_axis.ToString()
                + " / " + m_targetAngle.ToString() + " / " + m_angularSpeed.ToString() + " / " + m_tagNumber.ToString());

            m_Ecd = m_machineapi.MeasureRotary(m_tagNumber, m_axis, m_targetAngle, m_angularSpeed, m_bSearch);

            if (m_Ecd == ErrorCode.adding_to_queue)
                m_objectStatus = InterfaceObjectStatus.Pending;
            else
                m_objectStatus = InterfaceObjectStatus.Error;

            return m_Ecd;
        }

        public override ErrorCode ProcessResponse(CmdMsg msg)
        {
            ErrorCode retEcd=msg.Result;

            if (retEcd != ErrorCode.ok)
            {
                m_objectStatus = InterfaceObjectStatus.Error;
                m_Ecd = retEcd;
            }
            else if (msg.Result == ErrorCode.ok)
            {
                MachineAxes result_axes = new MachineAxes();
                msg.RetAxes.CopyTo(ref result_axes);

                m_returnPoint[0] = result_axes.X;
                m_returnPoint[1] = result_axes.Y;
                m_returnPoint[2] = result_axes.Z;

                m_returnABC[0] = result_axes.A;
                m_returnABC[1] = result_axes.B;
                m_returnABC[2] = result_axes.C;

                // This stores the reported angles as it read them, before AdjustReturnPoint runs.
                // A later MoveWristInterfaceObject starts from these values.
                Core.GlobalManager.LastCommandedAngles=result_axes.ABC;

                AdjustReturnPoint();

                m_objectStatus = InterfaceObjectStatus.Complete;
            }
            else
            {
                retEcd = ErrorCode.Fail;
                m_objectStatus = InterfaceObjectStatus.Error;
            }
            
            return retEcd;
        }
    }

    /// <summary>
    /// Asks the controller to load the probe kept in the given pocket.
    /// </summary>
    public class LoadProbeInterfaceObject : InterfaceObjectClass
    {
        private int m_tipPocket;

        public LoadProbeInterfaceObject(int tagNum, TipObject tip, WorkOffsets workoffset, Transform xform, 
            int pocketNumber) :
            base(tagNum, ObjectType.LoadProbe, tip, workoffset, xform)
        {
            m_tipPocket = pocketNumber;
        }

        public override ErrorCode Execute()
        {
            // The pocket number is narrowed to ushort for the call. It is stored as an int until
            // this point.
            m_Ecd = m_machineapi.LoadProbe(m_tagNumber, (ushort)m_tipPocket);

            if (m_Ecd == ErrorCode.adding_to_queue)
                m_objectStatus = InterfaceObjectStatus.Pending;
            else
                m_objectStatus = InterfaceObjectStatus.Error;

            return m_Ecd;
        }
    }

    /// <summary>
    /// Waits for a hand-driven probe hit and rejects the hit if the wrist angle differs from the
    /// one recorded when the object was built.
    /// </summary>
    public class ManualMeasureInterfaceObject : InterfaceObjectClass
    {
        private MachineAxes result = new MachineAxes();

        private double m_wristAngle;
        private int m_wristIndex;

        public ManualMeasureInterfaceObject(int tagNum, TipObject tip, 
            WorkOffsets workoffset, Transform xform) :
            base(tagNum, ObjectType.ManualMeasure, tip, workoffset, xform)
        {
            // The angle is captured in the constructor. The later check compares against the wrist
            // position at creation time, not at execution time.
            m_wristAngle = tip.AngleLocation;
            // A negative index means there is no wrist axis, and CheckWristAngleChanged then
            // always reports no change.
            m_wristIndex = Core.MachineManager.GetWristAxisIndex(); 
        }

        public override ErrorCode Execute()
        {
            m_Ecd = m_machineapi.ManualMeasure(m_tagNumber);

            if (m_Ecd == ErrorCode.adding_to_queue)
                m_objectStatus = InterfaceObjectStatus.Pending;
            else
                m_objectStatus = InterfaceObjectStatus.Error;

            return m_Ecd;
        }

        /// <summary>
        /// Reads the live counters and compares the wrist entry of ABC with the stored angle using
        /// exact equality. Any difference counts as moved: stored 45.0 against a counter of 45.0001
        /// returns true.
        /// </summary>
        private bool CheckWristAngleChanged()
        {
            if (m_wristIndex < 0)
                return false;

            MachineAxes axes = new MachineAxes();
            Core.MachineManager.GetCounters(ref axes);

            double newAngle = axes.ABC[m_wristIndex];

            if (newAngle != m_wristAngle)
                return true;

            return false;
        }

        public override ErrorCode ProcessResponse(CmdMsg msg)
        {
            ErrorCode retEcd = msg.Result;

            if (retEcd != ErrorCode.ok)
            {
                m_objectStatus = InterfaceObjectStatus.Error;
                m_Ecd = retEcd;
            }
            else if (msg.Result == ErrorCode.ok)
            {
                MachineAxes result_axes = new MachineAxes();
                msg.RetAxes.CopyTo(ref result_axes);

                MachineVector result_vector = new MachineVector();
                msg.RetVector.CopyTo(ref result_vector);

                m_returnPoint[0] = result_axes.X;
                m_returnPoint[1] = result_axes.Y;
                m_returnPoint[2] = result_axes.Z;

                m_returnABC[0] = result_axes.A;
                m_returnABC[1] = result_axes.B;
                m_returnABC[2] = result_axes.C;

                // Unlike the other commands, this reply also carries a vector, which is copied
                // into m_returnVector.
                m_returnVector[0] = result_vector.I;
                m_returnVector[1] = result_vector.J;
                m_returnVector[2] = result_vector.K;

                // The check runs after the return fields are filled. On ProbeAngleMoved those
                // fields hold the rejected hit, but LastCommandedAngles is not updated and
                // AdjustReturnPoint is not called.
                if (CheckWristAngleChanged())
                {
                    retEcd = ErrorCode.ProbeAngleMoved;
                    m_Ecd = retEcd;
                    m_objectStatus = InterfaceObjectStatus.Error;
                    return retEcd;
                }

                Core.GlobalManager.LastCommandedAngles = result_axes.ABC;

                AdjustReturnPoint();
                m_objectStatus = InterfaceObjectStatus.Complete;
            }
            else
            {
                retEcd = ErrorCode.Fail;
                m_objectStatus = InterfaceObjectStatus.Error;
            }

            return retEcd;
        }
    }

    /// <summary>
    /// Moves up to two axes to target angles in one command at a shared angular speed.
    /// </summary>
    public class MoveWristInterfaceObject : InterfaceObjectClass
    {
        private double m_targetAngle1;
        private double m_targetAngle2;
        private MachineAxesEnum m_axis1;
        private MachineAxesEnum m_axis2;
        private double m_angularSpeed;

        public MoveWristInterfaceObject(int tagNum, double speed, MachineAxesEnum axis1, double targetAngle1, 
            MachineAxesEnum axis2, double targetAngle2,
            TipObject tip, WorkOffsets workoffset, Transform xform)
            : base(tagNum, ObjectType.MoveWrist, tip, workoffset, xform)
        {
            m_axis1 = axis1;
            m_targetAngle1 = targetAngle1;

            m_axis2 = axis2;
            m_targetAngle2 = targetAngle2;
            
            m_angularSpeed = speed;

            // Only axes from A_INDEX to C_INDEX get the rotary adjustment. Any other axis keeps
            // the caller's target unchanged.
            if ((m_axis1 >= MachineAxesEnum.A) && 
                (m_axis1 <= MachineAxesEnum.C))
                AdjustTargetRotAngle(m_axis1, ref m_targetAngle1);

            if ((m_axis2 >= MachineAxesEnum.A) &&
                (m_axis2 <= MachineAxesEnum.C))
                AdjustTargetRotAngle(m_axis2, ref m_targetAngle2);
        }

        public override ErrorCode Execute()
        {
            Bugout.WriteFile(DebugLevels.Command, "Execute Move Wrist Object " + m_axis1.ToString()
                            + " / " + m_targetAngle1.ToString() + " / " + 
                            m_axis2.ToString() + " / " + m_targetAngle2.ToString() + " / " +
                            m_angularSpeed.ToString() + " / " + m_tagNumber.ToString());

            m_Ecd = m_machineapi.MoveWrist(m_tagNumber, m_axis1, m_targetAngle1, m_axis2, m_targetAngle2, m_angularSpeed);

            if (m_Ecd == ErrorCode.adding_to_queue)
                m_objectStatus = InterfaceObjectStatus.Pending;
            else
                m_objectStatus = InterfaceObjectStatus.Error;

            return m_Ecd;
        }

        public override ErrorCode ProcessResponse(CmdMsg msg)
        {
            // The base class sets the status and result. The angle bookkeeping below runs only
            // when that result is Success.
            ErrorCode retEcd = base.ProcessResponse(msg);  

            if (retEcd == ErrorCode.ok)
            {
                double[] axes = new double[3];
                GlobalManager gblMgr = Core.GlobalManager;
                
                axes = gblMgr.LastCommandedAngles;

                // The slot is the axis's offset from A_INDEX, so A_INDEX lands in slot 0 and
                // A_INDEX plus 2 in slot 2. An axis outside those three slots is skipped and
                // leaves the stored angles alone.
                int iIndex = (int)m_axis1 - (int)MachineAxesEnum.A;
                if ((iIndex >= 0) && (iIndex < 3))
                    axes[iIndex] = m_targetAngle1;

                iIndex = (int)m_axis2 - (int)MachineAxesEnum.A;
                if ((iIndex >= 0) && (iIndex < 3))
                    axes[iIndex] = m_targetAngle2;

                // Stores the commanded targets, not measured angles. An axis not named in this
                // command keeps its previous value.
                gblMgr.LastCommandedAngles = axes;
            }

            return retEcd;
        }
    }

    /// <summary>
    /// Inherits the axis, angle and speed fields from MoveRotaryTableInterfaceObject. It changes
    /// only the object type and the machine call made in Execute.
    /// </summary>
    public class SearchMoveRotaryTableInterfaceObject : MoveRotaryTableInterfaceObject
    {

        public SearchMoveRotaryTableInterfaceObject(int tagNum,double speed,MachineAxesEnum axis,
            double targetAngle, TipObject tip, WorkOffsets workoffset, Transform xform)
            : base(tagNum, speed, axis, targetAngle, tip, workoffset, xform)
        {
            // Overwrites the type that the base constructor set, so this object reports itself as
            // a search move.
            m_objectType = ObjectType.SearchMoveRotaryTable;
        }
  
        public override ErrorCode Execute()
        {
            Bugout.WriteFile(DebugLevels.Command, "Execute Table Rotation Object " + m_axis.ToString()
                + " / " + m_targetAngle.ToString() + " / " + m_angularSpeed.ToString() + " / " + m_tagNumber.ToString());

            m_Ecd = m_machineapi.SearchMoveRotaryTable(m_tagNumber, m_axis, m_targetAngle, m_angularSpeed);

            if (m_Ecd == ErrorCode.adding_to_queue)
                m_objectStatus = InterfaceObjectStatus.Pending;
            else
                m_objectStatus = InterfaceObjectStatus.Error;

            return m_Ecd;
        }
    }

    /// <summary>
    /// Pauses monitoring on the controller with a single call.
    /// </summary>
    public class SuspendInterfaceObject : InterfaceObjectClass
    {
        public SuspendInterfaceObject(int tagNum, TipObject tip, WorkOffsets workoffset, Transform xform)
            : base(tagNum, ObjectType.Suspend, tip, workoffset, xform)
		{
        }

        public override ErrorCode Execute()
        {
            m_Ecd = m_machineapi.SuspendMonitor(m_tagNumber);

            // Accepted goes straight to Complete, unlike the other commands, so this object never
            // waits in Pending.
            if (m_Ecd == ErrorCode.adding_to_queue)
                m_objectStatus = InterfaceObjectStatus.Complete;
            else
                m_objectStatus = InterfaceObjectStatus.Error;

            return m_Ecd;
        }
    }

    /// <summary>
    /// Moves a single linear axis to a value after converting that value through AdjustTarget.
    /// </summary>
    public class MoveOneAxisInterfaceObject : InterfaceObjectClass
    {
        private double m_target;
        private MachineAxesEnum m_axis;
        private MachineAxes axes = new MachineAxes();

        public MoveOneAxisInterfaceObject(int tagNum, double speed, MachineAxesEnum axis, double value,
            TipObject tip, WorkOffsets workoffset, Transform xform)
            : base(tagNum, ObjectType.Move, tip, workoffset, xform)
        {
            m_target = value;

            // The value is placed in a three-element vector at the axis slot so AdjustTarget can
            // convert it, and then that slot is read back. The axis enum value is used directly as
            // the index, so it must be 0, 1 or 2.
            double[] values = new double[3] { 0.0, 0.0, 0.0 };
            values[(int)axis] = value;

            AdjustTarget(ref values);

            m_target = values[(int)axis];

            m_moveSpeed = speed;
            m_axis = axis;
        }

        public override ErrorCode Execute()
        {
            Bugout.WriteFile(DebugLevels.Command, "Execute Move One Axis Object " + m_target.ToString()
                            + " / " + m_tagNumber.ToString());

            // Sends the converted target, not the caller's value. The log line above also shows
            // the converted value.
            m_Ecd = m_machineapi.MoveAxis(m_tagNumber, m_axis, m_target, m_moveSpeed);

            if (m_Ecd == ErrorCode.adding_to_queue)
                m_objectStatus = InterfaceObjectStatus.Pending;
            else
                m_objectStatus = InterfaceObjectStatus.Error;

            return m_Ecd;
        }
    }
}

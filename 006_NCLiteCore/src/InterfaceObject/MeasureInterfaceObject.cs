/*
 * Sends a probe measure to the controller, either straight to a target or with a prehit approach
 * point first, and turns the touch reply into workpiece coordinates. The constructors convert the
 * target and any prehit point to machine coordinates at once. For a prehit measure the probing
 * direction is stored as the result vector. ProcessResponse copies the returned axes into the base
 * return arrays, runs AdjustReturnPoint, and writes the converted values back into the message.
 */
namespace NCLiteCore.InterfaceObject
{
    using System;
    using Utilities;
    using Utilities.CommandDef;
    using Utilities.LogFileOutput;
    using Utilities.Kinematics;
    using NCLiteCore.MathRoutines;

    /// <summary>
    /// Child class of InterfaceObject for handling measure command.
    /// </summary>
    public class MeasureInterfaceObject : InterfaceObjectClass
    {
        /// <summary>
        /// Chooses between PrehitMeasure and Measure in Execute; only the prehit constructor sets
        /// it true.
        /// </summary>
        private bool m_doPrehit;

        // target is XYZ position + Euler angles
        private double[] m_target = new double[3];
        /// <summary>
        /// Holds the approach point in machine coordinates, after AdjustTarget has run on it.
        /// </summary>
        private double[] m_prehit = new double[3];

        /// <summary>
        /// Reused on every Execute to carry the target X, Y and Z to the controller.
        /// </summary>
        private Utilities.Kinematics.MachineAxes axes = new Utilities.Kinematics.MachineAxes();
        private Utilities.Kinematics.MachineAxes result = new Utilities.Kinematics.MachineAxes();

        /// <summary>
        /// Initializes a new instance of the MeasureObject class
        /// </summary>
        /// <param name="target">Target X Y Z erray.</param>
        /// <param name="retractSpeed">Move retrack speed.</param>
        public MeasureInterfaceObject(int tagNum, double[] target, double retractSpeed, TipObject tip, WorkOffsets workoffset, Transform xform)
            : base(tagNum, ObjectType.Measure, tip, workoffset, xform)
        {
            m_target[0] = target[0];
            m_target[1] = target[1];
            m_target[2] = target[2];
            // Converted once here, so changing the transform or cached angles after construction
            // does not move the target.
            AdjustTarget(ref m_target);
            m_doPrehit = false;
            // In this form the speed argument is the retract speed and is stored as the move
            // speed.
            m_moveSpeed = retractSpeed;
        }    

        /// <summary>
        /// Initializes a new instance of the MeasureObject class
        /// </summary>
        /// <param name="target">Target X Y Z erray.</param>
        /// <param name="moveSpeed">Move speed.</param>
        public MeasureInterfaceObject(int tagNum, double moveSpeed, double[] prehit, double[] target, TipObject tip, WorkOffsets workoffset, Transform xform)
            : base(tagNum, ObjectType.Measure, tip, workoffset, xform)
        {
            m_target[0] = target[0];
            m_target[1] = target[1];
            m_target[2] = target[2];
            AdjustTarget(ref m_target);

            m_prehit[0] = prehit[0];
            m_prehit[1] = prehit[1];
            m_prehit[2] = prehit[2];
            AdjustTarget(ref m_prehit);

            // Direction from the prehit point to the target, in machine coordinates, normalized;
            // for example, prehit (0, 0, 10) and target (0, 0, 0) give (0, 0, -1).
            NCMath.vminus(3, m_target, m_prehit, ref m_returnVector);
            NCMath.normalize(3, ref m_returnVector);
            m_doPrehit = true;
            m_moveSpeed = moveSpeed;
        }

        public override ErrorCode Execute()
        {
            double probeDeviationAngle = Core.GlobalManager.TouchNumber;
            double stdDeviationRange = Core.GlobalManager.TouchDeviationRange;
            axes.X = m_target[0];
            axes.Y = m_target[1];
            axes.Z = m_target[2];

            if (m_doPrehit == true)
            {
                Bugout.WriteFile(DebugLevels.Debug, "Execute Prehit Object " + m_prehit[0].ToString() + " " + m_prehit[1].ToString() + " " + m_prehit[2].ToString() + " / " + m_tagNumber.ToString());
                Bugout.WriteFile(DebugLevels.Debug, "Execute Measure Object " + m_target[0].ToString() + " " + m_target[1].ToString() + " " + m_target[2].ToString() + " / " + m_tagNumber.ToString());
                Utilities.Kinematics.MachineAxes prehit = new Utilities.Kinematics.MachineAxes();
                prehit.X = m_prehit[0];
                prehit.Y = m_prehit[1];
                prehit.Z = m_prehit[2];
                CommandInformation cmdInfo = new CommandInformation(BelongedCommandId, SubFeatureId, UnitId);
                // The prehit form passes the command ids; the plain Measure call below does not.
                m_Ecd = m_machineapi.PrehitMeasure(m_tagNumber, prehit, axes, m_moveSpeed, cmdInfo);
            }
            else
            {
                Bugout.WriteFile(DebugLevels.Debug, "Execute Measure Object " + m_target[0].ToString() + " " + m_target[1].ToString() + " " + m_target[2].ToString() + " / " + m_tagNumber.ToString());
                m_Ecd = m_machineapi.Measure(m_tagNumber, axes, m_moveSpeed);
            }

            if (m_Ecd == ErrorCode.adding_to_queue)
                m_objectStatus = InterfaceObjectStatus.Pending;
            else
                m_objectStatus = InterfaceObjectStatus.Error;

            return m_Ecd;
        }

        public override ErrorCode ProcessResponse(CmdMsg msg)
        {
            ErrorCode ecode = msg.Result;
            if (ecode != ErrorCode.ok)
            {
                m_objectStatus = InterfaceObjectStatus.Error;
                m_Ecd = ecode;
            }
            else if (msg.Result == ErrorCode.ok)
            {
                // Copies the reply axes into a local instance before their X, Y, Z and A, B, C are
                // loaded into the return arrays.
                Utilities.Kinematics.MachineAxes retaxes = new Utilities.Kinematics.MachineAxes();
                msg.RetAxes.CopyTo(ref retaxes);

                m_returnPoint[0] = retaxes.X;
                m_returnPoint[1] = retaxes.Y;
                m_returnPoint[2] = retaxes.Z;
                m_returnABC[0] = retaxes.A;
                m_returnABC[1] = retaxes.B;
                m_returnABC[2] = retaxes.C;               

                // Converts the raw machine touch point and angles to workpiece values in place.
                AdjustReturnPoint();

                m_objectStatus = InterfaceObjectStatus.Complete;

                // Puts the converted point and angles back into the message so whatever reads the
                // message next sees workpiece values instead of machine values.
                msg.RetAxes.XYZ = m_returnPoint;
                msg.RetAxes.ABC = m_returnABC;
            }
            else
            {
                ecode = ErrorCode.kNotOk;
                m_objectStatus = InterfaceObjectStatus.Error;
            }
            return ecode;
        }
    }
}

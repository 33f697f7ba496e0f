/*
 * Holds the shared state and coordinate conversion for a single controller request such as a move,
 * measure, rotation or counter read. A subclass constructor converts its target from workpiece to
 * machine coordinates with AdjustTarget, Execute sends the request through the machine API, and
 * ProcessResponse or Execute stores the machine reply in the return arrays and converts it back
 * with AdjustReturnPoint. Callers read the results through getPoint, getVector, getABC and getUVW,
 * which only hand out values once the status is Complete. The last commanded rotary angles are
 * kept in the global manager and shared between objects, since AdjustTarget reads them.
 */
namespace NCLiteCore.InterfaceObject
{
    using System;
    using NCLiteCore.MathRoutines;
    using Utilities;
    using Utilities.CommandDef;
    using Utilities.LogFileOutput;
    using Utilities.Kinematics;
    using CtrlrInterface;

    /// <summary>
    /// Represents a machine interface object.
    /// </summary>
    public class InterfaceObjectClass
    {
        /// <summary>
        /// A unique tag number.
        /// </summary>
        protected int m_tagNumber;

        /// <summary>
        /// Formerly partimaging tool class.
        /// </summary>
        protected TipObject m_tip;

        /// <summary>
        /// Set local coordinate system orientation and position.
        /// </summary>
        protected Transform m_transform;

        /// <summary>
        /// Type of object.
        /// </summary>
        protected ObjectType m_objectType;

        /// <summary>
        /// Object status.
        /// </summary>
        protected InterfaceObjectStatus m_objectStatus;

        // return values
        protected double[] m_returnPoint; // holds XYZ position
        protected double[] m_returnABC;   // holds Euler angle
        protected double[] m_returnVector;// holds IJK vector
        protected double[] m_returnUVW;  // holds XYZ position for temp stored counter

        /// <summary>
        /// Last error code from the controller, set by Execute or by a failed ProcessResponse.
        /// </summary>
        protected ErrorCode m_Ecd;
        /// <summary>
        /// Feed rate passed to the controller; subclass constructors set it, and it stays 0.0
        /// otherwise.
        /// </summary>
        protected double m_moveSpeed;
        /// <summary>
        /// When true, AdjustReturnPoint skips the tip position step, so the returned point stays at
        /// the connection position.
        /// </summary>
        protected bool m_calibrating;
        protected string m_gName;

        /// <summary>
        /// Work offset angles A, B and C are subtracted from returned angles and added to rotary
        /// targets, so rotary values are relative to this offset.
        /// </summary>
        protected Utilities.Kinematics.MachineAxes m_workOffsetAxes;

        // API reference
        protected CtrlrInterface.MachineAPI m_machineapi; //MachineAPI

        // For work offset name in user macro.
        protected string m_wkoName;

        /// <summary>
        /// Both flags are read from Core in InitDependentSettings and switch on the fixed shift and
        /// the random noise in the point conversions.
        /// </summary>
        protected bool m_movePointsSimulation;
        protected bool m_randomNoiseSimulation;

        /// <summary>
        /// Command, sub-feature and unit ids start empty and are packed into a CommandInformation
        /// for the controller calls that accept one.
        /// </summary>
        private string m_belongedCommandId;

        private string m_subFeatureId;

        private string m_unitId;

        public string BelongedCommandId
        {
            get
            {
                return m_belongedCommandId;
            }

            set
            {
                m_belongedCommandId = value;
            }
        }

        /// <summary>
        /// This variation for part inspection kit.
        /// </summary>
        public string SubFeatureId
        {
            get
            {
                return m_subFeatureId;
            }

            set
            {
                m_subFeatureId = value;
            }
        }

        public string UnitId
        {
            get
            {
                return m_unitId;
            }

            set
            {
                m_unitId = value;
            }
        }

        /// <summary>
        /// Gets or sets the calibrating.
        /// </summary>
        /// <value>The calibrating.</value>
        public bool Calibrating
        {
            get { return m_calibrating; }
            set { m_calibrating = value; }
        }

        /// <summary>
        /// Gets or Sets the IObject tag number.
        /// </summary>
        public int Tag
        {
            get { return m_tagNumber; }
            set { m_tagNumber = value; }
        }

        /// <summary>
        /// Gets or sets the work offset axes.
        /// </summary>
        public Utilities.Kinematics.MachineAxes WorkOffsetAxes
        {
            get { return m_workOffsetAxes; }
            // Copies the axes into the existing instance instead of keeping the caller's object,
            // so later changes by the caller have no effect here.
            set { value.CopyTo(ref m_workOffsetAxes); }
        }

        /// <summary>
        /// Gets or Sets the type of object.
        /// </summary>
        public ObjectType Type
        {
            get { return m_objectType; }
            set { m_objectType = value; }
        }

        /// <summary>
        /// Gets or Sets the interface object status.
        /// </summary>
        public InterfaceObjectStatus Status
        {
            get { return m_objectStatus; }
            set { m_objectStatus = value; }
        }

        /// <summary>
        /// Gets or Sets the return xyz position array.
        /// </summary>
        public double[] Point
        {
            get
            {
                // Returns a fresh three-element copy so callers cannot change the stored result;
                // the setter copies into the stored array, so a value longer than three elements
                // throws and a shorter one leaves the remaining entries unchanged.
                double[] ret = new double[3];
                m_returnPoint.CopyTo(ret, 0);
                return ret;
            }

            set { value.CopyTo(m_returnPoint, 0); }
        }

        /// <summary>
        /// Gets or Sets the return ABC position array.
        /// </summary>
        public double[] ABC
        {
            get
            {
                double[] ret = new double[3];
                m_returnABC.CopyTo(ret, 0);
                return ret;
            }

            set { value.CopyTo(m_returnABC, 0); }
        }

        /// <summary>
        /// Gets or sets the vector.
        /// </summary>
        /// <value>The vector.</value>
        public double[] Vector
        {
            get
            {
                double[] ret = new double[3];
                m_returnVector.CopyTo(ret, 0);
                return ret;
            }

            set { value.CopyTo(m_returnVector, 0); }
        }

        /// <summary>
        /// Gets or Sets the UVW position array.
        /// </summary>
        public double[] UVW
        {
            get
            {
                double[] ret = new double[3];
                m_returnUVW.CopyTo(ret, 0);
                return ret;
            }

            set { value.CopyTo(m_returnUVW, 0); }
        }

        /// <summary>
        /// Gets the tool.
        /// </summary>
        /// <value>The tool.</value>
        public TipObject Tip
        {
            get { return m_tip; }
        }

        /// <summary>
        /// Gets or Sets the Ecd.
        /// </summary>
        public ErrorCode ecd
        {
            get { return m_Ecd; }
            set { m_Ecd = value; }
        }

        /// <summary>
        /// Initializes a new instance of the InterfaceObjectClass class
        /// </summary>
        /// <param name="tagNumber">Unique tag defining this object.</param>
        /// <param name="objtype">Points stored in machine or cache.</param>
        /// <param name="tip">Tool inforamtion passed in.</param>
        /// <param name="workoffset">The work offset.</param>
        /// <param name="xform">The xform.</param>
        public InterfaceObjectClass(int tagNumber, ObjectType objtype, TipObject tip, WorkOffsets workoffset, Transform xform)
        {
            // The four result arrays are allocated before anything else, because the getters and
            // the conversion methods index them directly.
            m_returnPoint = new double[3];
            m_returnABC = new double[3];
            m_returnVector = new double[3];
            m_returnUVW = new double[3];
            m_workOffsetAxes = new Utilities.Kinematics.MachineAxes();

            m_belongedCommandId = string.Empty;
            m_subFeatureId = string.Empty;
            m_unitId = string.Empty;

            m_tagNumber = tagNumber;
            m_objectType = objtype;
            m_tip = tip;
            m_objectStatus = InterfaceObjectStatus.Pending;
            m_calibrating = false;
            m_moveSpeed = 0.0;

            // initialize these anyway
            m_returnVector[0] = m_returnVector[1] = m_returnVector[2] = 0.0;
            m_returnABC[0] = m_returnABC[1] = m_returnABC[2] = 0.0;

            // The work offset name is compared with the counter constant in both conversion
            // methods to decide whether the axis offset is applied to X.
            workoffset.gAxes.CopyTo(ref m_workOffsetAxes);
            m_wkoName = workoffset.gName;

            // sets to non-null values for production
            m_transform = new Transform();

            // set from inputs for when available
            xform.CopyTo(ref m_transform);
            // Runs last so the simulation flags and the machine API are ready before subclass
            // constructors call AdjustTarget.
            InitDependentSettings();
        }

        protected virtual void InitDependentSettings()
        {
            // Simulation flags and the machine API are read once here and kept for the life of the
            // object.
            m_movePointsSimulation = Core.MovePointsSimulation();
            m_randomNoiseSimulation = Core.RandomNoiseSimulation();
            MachineManager mgr = Core.MachineManager;
            m_machineapi = mgr.GetMachineAPI();
        }

        /// <summary>
        /// Default request sends nothing and reports success; each command subclass overrides it to
        /// call the controller.
        /// </summary>
        public virtual ErrorCode Execute()
        {
            return ErrorCode.ok;
        }

        /// <summary>
        /// Processes the response owner msg.
        /// </summary>
        /// <param name="msg">The CmdMsg to process.</param>
        /// <returns>ErrorCode</returns>
        public virtual ErrorCode ProcessResponse(CmdMsg msg)
        {
            // Any result other than kOk marks the object as Error and keeps that code in m_Ecd; on
            // kOk only the status changes and the return arrays are left untouched.
            ErrorCode ecode = msg.Result;
            if (ecode != ErrorCode.ok)
            {
                m_objectStatus = InterfaceObjectStatus.Error;
                m_Ecd = ecode;
            }
            else
            {
                m_objectStatus = InterfaceObjectStatus.Complete;
            }

            return ecode;
        }

        /// <summary>
        /// Converts the machine reply in m_returnPoint and m_returnABC to workpiece coordinates in
        /// place, undoing the steps of AdjustTarget in reverse order. It applies the simulation
        /// shift, the noise, the CNC-to-pivot step, the counter offset, the tip position, the work
        /// offset angles and the forward transform. The order matters because the pivot step needs
        /// the raw machine angles, before the work offset is subtracted from them.
        /// </summary>
        protected void AdjustReturnPoint()
        {
            // XYZ-point(Local coordinate system) => XYZ-point(Workpiece coordinate system)
            double angleC;

            // The fixed shift mirrors the subtraction in AdjustTarget; for example, a target X of
            // 10 becomes 10 - 100 = -90 for the machine, and a reply of -90 returns as 10.
            if (m_movePointsSimulation == true)
            {
                // workspace coordinate system
                m_returnPoint[0] = m_returnPoint[0] + 100.0;
                m_returnPoint[1] = m_returnPoint[1] + 200.0;
                m_returnPoint[2] = m_returnPoint[2] + 300.0;
            }

            // add random offset on the noised machine.
            if (m_randomNoiseSimulation == true)
            {
                // Each axis gets (0.5 - NextDouble()) * 0.1, a value in the range -0.05 to just
                // under +0.05, added on its own.
                System.Random ran = new System.Random();
                m_returnPoint[0] = m_returnPoint[0] + (0.5 - ran.NextDouble()) * 0.1;
                m_returnPoint[1] = m_returnPoint[1] + (0.5 - ran.NextDouble()) * 0.1;
                m_returnPoint[2] = m_returnPoint[2] + (0.5 - ran.NextDouble()) * 0.1;
            }

            if (this.m_objectType == ObjectType.Measure)
            {
                Bugout.WriteFile(DebugLevels.Debug2, "UNCOMPED "+m_returnPoint[0].ToString()+" "+ m_returnPoint[1].ToString()+" "+ m_returnPoint[2].ToString());
            }

            MachineManager mgr = Core.MachineManager;
            // Uses the machine ABC angles of this reply, and writes the pivot result back into the
            // same array.
            mgr.AdjustPointCncToPivot(m_returnABC, m_returnPoint, ref m_returnPoint);

            if (m_wkoName == Utilities.GlobalConstParameters.ConstCounter)
            {
              // For the counter work offset, the axis offset is added to X here and subtracted in
              // AdjustTarget, so a round trip leaves X unchanged.
              mgr.GetAxisOffset(out angleC);
              m_returnPoint[0] = m_returnPoint[0] + angleC;       
              Utilities.LogFileOutput.Bugout.WriteFile(Utilities.LogFileOutput.DebugLevels.Debug, "Machine Coords: offset = {0}, InPoint: ({1}, {2}, {3})",
                                                       angleC, m_returnPoint[0], m_returnPoint[1], m_returnPoint[2]);
            }

            if ( (!m_calibrating)&&(m_tip != null) )
            {
              // Converts the connection position into the tip position; this step is skipped while
              // calibrating or when there is no tip.
              m_tip.GetTipPosition(m_returnPoint, ref m_returnPoint);
            }

            // Makes the returned angles relative to the work offset; for example, a machine B of
            // 45 with an offset B of 15 is reported as 30.
            m_returnABC[0] = m_returnABC[0] - m_workOffsetAxes.A;
            m_returnABC[1] = m_returnABC[1] - m_workOffsetAxes.B;
            m_returnABC[2] = m_returnABC[2] - m_workOffsetAxes.C;

            // do final coordinate system transformation
            if (m_transform != null)
            {
                // Applies the forward local transform last, so the stored point is in the object's
                // local coordinate system.
                m_transform.aaforw(true, m_returnPoint, ref m_returnPoint);
            }

            if (this.m_objectType == ObjectType.Measure)
            {
              Bugout.WriteFile(DebugLevels.Debug2, "COMPED " + m_returnPoint[0].ToString() + " " + m_returnPoint[1].ToString() + " " + m_returnPoint[2].ToString());
            }
        }

        /// <summary>
        /// Turns a work-offset-relative rotary target into a machine angle. The work offset axis is
        /// picked by the axis's distance from kRotA, so kRotA reads index 0. For example, a target
        /// of 30 with an offset of 15 is sent as 45.
        /// </summary>
        protected void AdjustTargetRotAngle(MachineAxesEnum axis, ref double angle)
        {
            double angleD = 0.0;

            m_workOffsetAxes.GetAxis(((int)axis - (int)MachineAxesEnum.A), ref angleD);
            angle = angle + angleD;
        }

        /// <summary>
        /// Adjusts the  target from the local coord system to the machine coord system.
        /// </summary>
        protected void AdjustTarget(ref double[] xyz)
        {
            // XYZ-point(Local coordinate system) => XYZ-point(Workpiece coordinate system)
            Utilities.LogFileOutput.Bugout.WriteFile(Utilities.LogFileOutput.DebugLevels.Debug, "Object: {0}, AdjustTarget>OutPoint({1}, {2}, {3})", ToString(), xyz[0], xyz[1], xyz[2]);

            // do final coordinate system transformation
            if (m_transform != null)
            {
                // The backward transform runs first so the following steps work on workpiece
                // coordinates.
                m_transform.aaback(true, xyz, ref xyz);
            }

            if (m_tip != null)
            {
                // Converts the tip target into the position of the probe connection that the
                // machine moves.
                m_tip.GetConnectionPosition(xyz, ref xyz);
            }

            // XYZ-point(Workpiece coordinate system) => XYZ-point(Local coordinate system)
            if (m_movePointsSimulation == true)
            {
                xyz[0] = xyz[0] - 100.0;
                xyz[1] = xyz[1] - 200.0;
                xyz[2] = xyz[2] - 300.0;
            }

            MachineManager mgr = Core.MachineManager;
            GlobalManager gmgr = Core.GlobalManager;
            double angleC;
            double[] angleAC = new double[3];
            angleAC = gmgr.LastCommandedAngles;
            // The pivot-to-CNC step uses the last angles cached in the global manager, not this
            // object's ABC, so a rotary move or counter read done before this object is built
            // changes its target.
            mgr.AdjustPointPivotToCnc(angleAC, xyz, ref xyz);

            if (m_wkoName == Utilities.GlobalConstParameters.ConstCounter)
            {
                // Subtracts the counter axis offset from X, the reverse of the addition in
                // AdjustReturnPoint.
                mgr.GetAxisOffset(out angleC);
                xyz[0] = xyz[0] - angleC;
                Utilities.LogFileOutput.Bugout.WriteFile(Utilities.LogFileOutput.DebugLevels.Debug, "Machine Coords: Offset ={0}, OutPoint: ({1}, {2},{3})", angleC, xyz[0], xyz[1], xyz[2]);
            }
        }

        /// <summary>
        /// Method for return the Point array.
        /// </summary>
        /// <param name="point">
        /// An array containing the Point value if the InterfaceObject 
        /// has completed, otherwise it is returned with the same values it was passed.
        /// </param>
        /// <returns>
        /// True if the object is complete. False if the InterfaceObject has not completed.
        /// </returns>
        public bool getPoint(ref double[] point)
        {
            // The caller's array must hold at least three elements; when the status is not
            // Complete it is left as passed and false is returned.
            if (m_objectStatus == InterfaceObjectStatus.Complete)
            {
                point[0] = m_returnPoint[0];
                point[1] = m_returnPoint[1];
                point[2] = m_returnPoint[2];
                return true;
            }
            return false;
        }

        /// <summary>
        /// Method for return the Vector array.
        /// </summary>
        /// <param name="vector">
        /// An array containing the Vector value if the InterfaceObject 
        /// has completed, otherwise it is returned with the same values it was passed.
        /// </param>
        /// <returns>
        /// True if the object is complete. False if the InterfaceObject has not completed.
        /// </returns>
        public bool getVector(ref double[] vector)
        {
            // Holds the normalized probe direction for prehit measures, or zeros otherwise; it is
            // only copied out once the status is Complete.
            if (m_objectStatus == InterfaceObjectStatus.Complete)
            {
                vector[0] = m_returnVector[0];
                vector[1] = m_returnVector[1];
                vector[2] = m_returnVector[2];
                return true;
            }
            return false;
        }

        /// <summary>
        /// Method for return the Angular position array.
        /// </summary>
        /// <param name="abc">
        /// An array containing the Euler angles if the InterfaceObject 
        /// has completed, otherwise it is returned with the same values it was passed.
        /// </param>
        /// <returns>
        /// True if the object is complete. False if the InterfaceObject has not completed.
        /// </returns>
        public bool getABC(ref double[] abc)
        {
            // Angles were made relative to the work offset by AdjustReturnPoint; the array is only
            // copied out once the status is Complete.
            if (m_objectStatus == InterfaceObjectStatus.Complete)
            {
                abc[0] = m_returnABC[0];
                abc[1] = m_returnABC[1];
                abc[2] = m_returnABC[2];
                return true;
            }
            return false;
        }

        /// <summary>
        /// Method for return the UVW position array.
        /// </summary>
        /// <param name="uvw">
        /// An array containing the UVW value if the InterfaceObject 
        /// has completed, otherwise it is returned with the same values it was passed.
        /// </param>
        /// <returns>
        /// True if the object is complete. False if the InterfaceObject has not completed.
        /// </returns>
        public bool getUVW(ref double[] uvw)
        {
            // UVW is filled only by a counter read and gets no coordinate conversion.
            if (m_objectStatus == InterfaceObjectStatus.Complete)
            {
                uvw[0] = m_returnUVW[0];
                uvw[1] = m_returnUVW[1];
                uvw[2] = m_returnUVW[2];
                return true;
            }
            return false;
        }
    }
}

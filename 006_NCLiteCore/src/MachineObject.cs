/*
 * Kinematic models of the machine, one per spindle. The axis definitions are the machine
 * definition's own array (MachineManager passes m_machinedef.Axes, the array it keeps as
 * m_axisFieldList), so calibration written into those definitions is seen here. A spindle's model
 * is built on first use from the enabled axes that serve that spindle (AxisDef.IsMatchCurrentSpindle:
 * the spindle's own axes, the primary axes, the upper turret and the table). As in
 * GlobalManager.IsSubSpindle, only the sub spindle has a model of its own; any other spindle value
 * gets the main spindle's. Asking for a model makes the asked spindle the current one.
 */
using System.Collections.Generic;
using Utilities;
using Utilities.Kinematics;

namespace NCLiteCore
{
    /// <summary>
    /// Per-spindle kinematic models of the machine.
    /// </summary>
    public class MachineObject
    {
        #region Members
        /// <summary>
        /// Axis definitions of the machine, shared with the machine definition.
        /// </summary>
        private AxisDef[] m_axes;

        /// <summary>
        /// Models built so far, by spindle.
        /// </summary>
        private Dictionary<eSpindleType, KinematicsModel> m_models = new Dictionary<eSpindleType, KinematicsModel>();

        /// <summary>
        /// Spindle of the model handed out last; None until a model has been asked for.
        /// </summary>
        private eSpindleType m_currentSpindle = eSpindleType.None;
        #endregion

        #region Constructor
        /// <param name="axes">Axis definitions of the machine.</param>
        public MachineObject(AxisDef[] axes)
        {
            m_axes = axes != null ? axes : new AxisDef[0];
        }
        #endregion

        #region Properties
        /// <summary>
        /// Spindle whose model was handed out last.
        /// </summary>
        public eSpindleType CurrentSpindle
        {
            get { return m_currentSpindle; }
            set { m_currentSpindle = value; }
        }

        /// <summary>
        /// True when an enabled axis belongs to the sub (opposite) spindle.
        /// </summary>
        public bool HasOppositeSpindle
        {
            get
            {
                foreach (AxisDef axis in m_axes)
                {
                    if (axis != null && axis.AxisEnabled && axis.GroupedPart == eConnectType.SubSpindle)
                    {
                        return true;
                    }
                }
                return false;
            }
        }
        #endregion

        #region Methods
        /// <summary>
        /// Model of the given spindle, built from the axes that serve it the first time it is asked
        /// for. The spindle becomes the current one.
        /// </summary>
        public KinematicsModel GetActiveModel(eSpindleType spindle)
        {
            eSpindleType served = ServedSpindle(spindle);
            KinematicsModel model;
            if (!m_models.TryGetValue(served, out model))
            {
                model = new KinematicsModel(GetSpindleAxes(served));
                m_models[served] = model;
            }
            m_currentSpindle = spindle;
            return model;
        }

        /// <summary>
        /// Takes over a changed axis definition (pivot point and rotation vector after a
        /// calibration) into the shared axis entry of the same axis and into every model already
        /// built for a spindle the axis serves.
        /// </summary>
        public void UpdateModel(AxisDef axisDef)
        {
            if (axisDef == null)
            {
                return;
            }

            for (int i = 0; i < m_axes.Length; i++)
            {
                AxisDef axis = m_axes[i];
                if (axis != null && !object.ReferenceEquals(axis, axisDef) && axis.Equals(axisDef))
                {
                    axis.PivotXYZ = axisDef.PivotXYZ;
                    axis.RotationIJK = axisDef.RotationIJK;
                }
            }

            foreach (KeyValuePair<eSpindleType, KinematicsModel> entry in m_models)
            {
                if (axisDef.IsMatchCurrentSpindle(entry.Key))
                {
                    entry.Value.UpdateRotaryPivot(axisDef.MaptoNCGAxisID, axisDef.PivotXYZ, axisDef.RotationIJK);
                }
            }
        }

        /// <summary>
        /// The spindle whose model serves the given spindle value: the sub spindle for itself, the
        /// main spindle for any other value.
        /// </summary>
        private static eSpindleType ServedSpindle(eSpindleType spindle)
        {
            return spindle == eSpindleType.Sub ? eSpindleType.Sub : eSpindleType.Main;
        }

        /// <summary>
        /// Enabled axes that serve the spindle, in definition order.
        /// </summary>
        private List<AxisDef> GetSpindleAxes(eSpindleType spindle)
        {
            List<AxisDef> axes = new List<AxisDef>();
            foreach (AxisDef axis in m_axes)
            {
                if (axis != null && axis.IsMatchCurrentSpindle(spindle))
                {
                    axes.Add(axis);
                }
            }
            return axes;
        }
        #endregion
    }
}

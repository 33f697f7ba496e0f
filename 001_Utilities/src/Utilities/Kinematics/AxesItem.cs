/*
 * Pairs one axis definition with a numeric value, such as a position, and is the element type of
 * KinematicsMachineAxes lists. Two items are equal when their axes match under AxisDef.Equals and
 * their values differ by at most 1e-05. Clone gives the copy its own AxisDef, filled through
 * AxisDef.CopyTo.
 */
using System;

namespace Utilities.Kinematics
{
    public class AxesItem : ICloneable
    {
        public AxesItem(AxisDef axis)
            : this(axis, 0)
        {
        }

        public AxesItem(AxisDef axis, double value)
        {
            Axis = axis;
            Value = value;
        }

        public AxisDef Axis { get; set; }
        public double Value { get; set; }

        #region Overrides Base Functions

        public override bool Equals(object obj)
        {
            AxesItem item = obj as AxesItem;
            if (item == null)
            {
                return false;
            }

            // Values count as equal within 1e-05, so 10.000004 and 10.00001, which differ by
            // 0.000006, match.
            if (item.Axis.Equals(Axis) && Math.Abs(item.Value - Value) <= 1e-05)
            {
                return true;
            }
            return false;
        }

        public override int GetHashCode()
        {
            return Axis.GetHashCode();
        }

        #endregion

        #region Implements Interface ICloneable

        public object Clone()
        {
            // A fresh AxisDef filled by CopyTo carries only the fields CopyTo copies, and it
            // shares the RotationIJK array with the source.
            AxisDef axis = new AxisDef();
            Axis.CopyTo(ref axis);
            return new AxesItem(axis, Value);
        }

        #endregion
    }
}

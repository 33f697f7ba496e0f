/*
 * Describes one machine axis: whether it is enabled, its kinematic type, the controller address it
 * maps to, travel limits, macro names and, for rotary axes, a rotation direction vector and a
 * pivot point. Equality and hashing use only the enabled flag, kinematic type, mapped axis ID and
 * grouped part, so definitions that differ in name, limits or pivot still compare equal.
 * IsMatchCurrentSpindle uses KinematicsHelper to decide which axes serve a spindle. GetAxisIndex
 * picks the controller index that KinematicsMachineAxes uses to route values to axes.
 */
using System;
using System.Collections.Generic;

namespace Utilities.Kinematics
{
    public class AxisDef
    {
        /// <summary>
        /// Fixed three-element storage behind PivotXYZ; the setter copies into it, so the getter
        /// always returns this same array and never the caller's.
        /// </summary>
        private double[] pxyz = new double[3];

        public AxisDef()
        {
            // Starts from the shared initial calibration time, marking the axis as not yet
            // calibrated by this object.
            CalibratedTime = GlobalConstParameters.DateTime_InitCalibration;

            MacroLock = string.Empty;
            MacroUnlock = string.Empty;
            PivotXYZ = new double[3];
            RotationIJK = new double[3];
            DIAx = false;
            ControlAxisIndex = -1;

        }

        public AxisDef(bool bEnabled, AxisType type, MachineAxesEnum id, int offset) : this()
        {
            AxisEnabled = bEnabled;
            KinematicsType = type;
            MaptoNCGAxisID = id;
            AddressOffset = offset;
            DIAx = false;
        }

        public AxisDef(bool bEnabled, string dispName, AxisType type, MachineAxesEnum id, int offset, eConnectType eparttype, bool dia = false)
        {
            AxisEnabled = bEnabled;
            DisplayedName = dispName;
            KinematicsType = type;
            MaptoNCGAxisID = id;
            // MacroAxis starts as the enum member's name, for example "B" for MachineAxesEnum.B.
            MacroAxis = id.ToString();
            AddressOffset = offset;
            GroupedPart = eparttype;
            MacroLock = string.Empty;
            MacroUnlock = string.Empty;

            PivotXYZ = new double[3];
            RotationIJK = new double[3];
            CalibratedTime = GlobalConstParameters.DateTime_InitCalibration;
            DIAx = dia;
            ControlAxisIndex = -1;

            // A, B and C get a unit rotation vector along X, Y and Z; every other axis keeps the
            // zero vector.
            if (MachineAxesEnum.A == id)
            {
                RotationIJK = new double[] { 1, 0, 0 };
            }
            else if (MachineAxesEnum.B == id)
            {
                RotationIJK = new double[] { 0, 1, 0 };
            }
            else if (MachineAxesEnum.C == id)
            {
                RotationIJK = new double[] { 0, 0, 1 };
            }
        }

        public bool AxisEnabled { get; set; }
        public string DisplayedName { get; set; }
        public AxisType KinematicsType { get; set; }
        public MachineAxesEnum MaptoNCGAxisID { get; set; }
        public string MacroAxis { get; set; }
        public int AddressOffset { get; set; }
        [System.ComponentModel.DefaultValue(-1)]
        public int ControlAxisIndex { get; set; }//0:x 1:y 2:z 3:u 4:v 5:w 6:a 7:b 8:c
        public double PlusLimit { get; set; }
        public double NegtiveLimit { get; set; }
        public string MacroLock { get; set; }
        public string MacroUnlock { get; set; }
        public eConnectType GroupedPart { get; set; }
        public double[] RotationIJK { get; set; }

        public double[] PivotXYZ
        {
            get { return pxyz; }
            // Only the first value.Length slots are overwritten: a shorter array leaves the rest
            // unchanged, and an array longer than three throws ArgumentException.
            set { value.CopyTo(pxyz, 0); }
        }

        public string Dummy1 { get; set; }

        public RotaryDirection RotateDirection { get; set; }

        public ePivotType PivotType { get; set; }

        public double[] PivotOffset { get; set; }

        public PrimaryDirectionType WristZeroAxisDirection { get; set; }

        public DateTime CalibratedTime { get; set; }

        public eTableType RotaryTableType { get; set; }

        public eTablePosition TablePosition { get; set; }

        public bool DIAx { get; set; }

        /// <summary>
        /// Builds a new unit vector on each call, for example YMinus gives (0, -1, 0); a direction
        /// not listed gives (0, 0, 0).
        /// </summary>
        public double[] WristZeroOrientation
        {
            get
            {
                double[] ot = new double[3];
                switch (WristZeroAxisDirection)
                {
                    case PrimaryDirectionType.XPlus:
                        ot[0] = 1;
                        break;
                    case PrimaryDirectionType.YPlus:
                        ot[1] = 1;
                        break;
                    case PrimaryDirectionType.ZPlus:
                        ot[2] = 1;
                        break;
                    case PrimaryDirectionType.XMinus:
                        ot[0] = -1;
                        break;
                    case PrimaryDirectionType.YMinus:
                        ot[1] = -1;
                        break;
                    case PrimaryDirectionType.ZMinus:
                        ot[2] = -1;
                        break;
                }
                return ot;
            }
        }

        /// <summary>
        /// Copy an axis to another axis
        /// </summary>
        public void CopyTo(ref AxisDef newKAxis)
        {
            // Properties are written into the existing target object; CalibratedTime, PivotType,
            // PivotOffset, Dummy1 and any wrist or table property skipped below keep the target's
            // own values.
            newKAxis.AxisEnabled = this.AxisEnabled;
            newKAxis.MaptoNCGAxisID = this.MaptoNCGAxisID;
            newKAxis.MacroAxis = this.MacroAxis;
            newKAxis.KinematicsType = this.KinematicsType;
            // PivotXYZ is copied by value through its setter, but RotationIJK assigns the same
            // array, so changing its elements on one axis changes both.
            newKAxis.PivotXYZ = this.PivotXYZ;
            newKAxis.RotationIJK = this.RotationIJK;
            newKAxis.PlusLimit = this.PlusLimit;
            newKAxis.NegtiveLimit = this.NegtiveLimit;
            newKAxis.RotateDirection = this.RotateDirection;
            newKAxis.AddressOffset = this.AddressOffset;
            newKAxis.DisplayedName = this.DisplayedName;
            newKAxis.GroupedPart = this.GroupedPart;
            newKAxis.MacroLock = this.MacroLock;
            newKAxis.MacroUnlock = this.MacroUnlock;
            newKAxis.DIAx = this.DIAx;
            newKAxis.ControlAxisIndex = this.ControlAxisIndex;

            // The type tested is the one just copied from this axis, so the wrist direction goes
            // across only for wrist axes, and the table type only for rotary tables.
            if (newKAxis.KinematicsType == AxisType.wrist)
            {
                newKAxis.WristZeroAxisDirection = this.WristZeroAxisDirection;
            }
            if (newKAxis.KinematicsType == AxisType.rotary_table)
            {
                newKAxis.RotaryTableType = this.RotaryTableType;
                if (newKAxis.RotaryTableType == eTableType.StackedTable)
                    newKAxis.TablePosition = this.TablePosition;
            }
        }

        /// <summary>
        /// A disabled axis never matches. An enabled axis matches either because it is the primary
        /// axis for the main or sub spindle, or because its grouped part is in the spindle's part
        /// list from KinematicsHelper.
        /// </summary>
        public bool IsMatchCurrentSpindle(eSpindleType spType)
        {
            if (spType == eSpindleType.Main || spType == eSpindleType.Sub)
            {
                if (this.AxisEnabled && this.GroupedPart == eConnectType.PrimaryAxis)
                    return true;
            }

            List<eConnectType> supportedPartType;
            // For example, with spType Sub the list is SubSpindle, UpperTurret and Table, so an
            // enabled axis grouped to MainSpindle does not match.
            if (KinematicsHelper.ConvertSpindletoConnectPart(spType, out supportedPartType))
            {
                if (this.AxisEnabled && KinematicsHelper.IsSupportedGroupPart(supportedPartType, this.GroupedPart))
                {
                    return true;
                }
            }

            return false;
        }

        #region Override Functions

        public override bool Equals(System.Object obj)
        {
            AxisDef item = obj as AxisDef;
            if (item == null)
            {
                return false;
            }

            // Identity is the enabled flag, kinematic type, mapped axis ID and grouped part;
            // KinematicsMachineAxes.GetValue relies on this to find an item.
            if (this.AxisEnabled == item.AxisEnabled && (this.KinematicsType == item.KinematicsType)
                && (MaptoNCGAxisID == item.MaptoNCGAxisID) && (this.GroupedPart == item.GroupedPart))
            {
                return true;
            }
            return false;
        }

        public override int GetHashCode()
        {
            // Uses the same four fields as Equals, so equal definitions always hash the same.
            return this.AxisEnabled.GetHashCode()
                ^ this.KinematicsType.GetHashCode()
                ^ this.MaptoNCGAxisID.GetHashCode()
                ^ this.GroupedPart.GetHashCode();
        }

        #endregion

        // Override the ToString function
        public override string ToString()
        {
            return DisplayedName;
        }

        public short GetAxisIndex()
        {
            // ControlAxisIndex wins when it is zero or more; otherwise AddressOffset is 1-based,
            // so offset 3 gives index 2, and when neither applies the result is -1.
            int index = -1;

            if (this.ControlAxisIndex >= 0)
            {
                index = this.ControlAxisIndex;
            }
            else if (this.AddressOffset > 0)
            {
                index = this.AddressOffset - 1;
            }
            return (short)index;
        }

        public bool IsSameLimit()
        {
            // Limits within 0.01 of each other count as equal, for example -100 and -99.995.
            return Math.Abs(this.NegtiveLimit - this.PlusLimit) < 0.01;
        }
    }
}

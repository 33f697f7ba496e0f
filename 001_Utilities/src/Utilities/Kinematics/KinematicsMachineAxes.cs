/*
 * Holds an ordered list of AxesItem values, one per axis definition, tied to one spindle type.
 * Values come in by controller index (SetValue with index and value arrays), by position from
 * another instance, or by mapped axis ID from a MachineAxes. Going to and from MachineAxes only
 * involves axes that IsMatchCurrentSpindle accepts for the stored spindle type. Equality, hashing
 * and cloning follow list order, so two instances built from the same axis array in the same order
 * compare item by item.
 */
using System;
using System.Collections.Generic;

namespace Utilities.Kinematics
{
    public class KinematicsMachineAxes : ICloneable
    {
        /// <summary>
        /// Set once in a constructor and used only to filter axes in the MachineAxes conversions.
        /// </summary>
        private readonly eSpindleType _spindleType = eSpindleType.None;
        private List<AxesItem> _axesItems = new List<AxesItem>();

        public KinematicsMachineAxes(eSpindleType spindleType, AxisDef[] axisList, double defaultValue)
        {
            _spindleType = spindleType;
            Init(axisList, defaultValue);
        }

        public KinematicsMachineAxes(eSpindleType spindleType, AxisDef[] axisList)
            : this(spindleType, axisList, 0)
        {
        }

        public KinematicsMachineAxes(eSpindleType spindleType, List<AxesItem> axesItems)
        {
            _spindleType = spindleType;
            // The caller's list is stored, not copied, so later changes to it show up here; Clone
            // builds a separate list before calling this.
            _axesItems = axesItems;
        }

        public List<AxesItem> AxesItems
        {
            get { return _axesItems; }
        }

        public int Length
        {
            // Returns 0 for a null list, which the list constructor can store.
            get { return (_axesItems != null) ? _axesItems.Count : 0; }
        }

        private void Init(AxisDef[] axisList, double defaultValue)
        {
            // A null axis array leaves the list empty, not null.
            if (axisList == null)
            {
                return;
            }
            _axesItems.Clear();
            foreach (AxisDef info in axisList)
            {
                _axesItems.Add(new AxesItem(info, defaultValue));
            }
        }

        public short[] GetAxisIndexes()
        {
            int length = _axesItems.Count;
            short[] indexes = new short[length];
            for (int i = 0; i < length; i++)
            {
                // Each slot gets that axis's GetAxisIndex result, so indexes line up with
                // GetAllValues by position.
                indexes[i] = _axesItems[i].Axis.GetAxisIndex();
            }
            return indexes;
        }

        public double[] GetAllValues()
        {
            int length = _axesItems.Count;
            double[] values = new double[length];
            for (int i = 0; i < length; i++)
            {
                values[i] = _axesItems[i].Value;
            }
            return values;
        }

        /// <summary>
        /// The first item whose controller index matches wins; if none matches the result is null.
        /// </summary>
        private AxesItem GetAxesItemByIndex(int index)
        {
            foreach (AxesItem item in _axesItems)
            {
                if (item.Axis.GetAxisIndex() == index)
                {
                    return item;
                }
            }

            return null;
        }

        public bool SetValue(short[] indexes, double[] values)
        {
            bool bret = false;

            try
            {
                // values drives the loop: an index with no matching axis is skipped, while a
                // shorter indexes array or a null argument throws inside the try and returns
                // false. Items set before the failure keep their new values.
                int length = values.Length;
                for (int j = 0; j < length; j++)
                {
                    AxesItem item = GetAxesItemByIndex(indexes[j]);
                    if (item != null)
                    {
                        item.Value = values[j];
                    }
                }
                bret = true;
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Source);
                bret = false;
            }

            return bret;
        }

        public void SetValue(KinematicsMachineAxes axes)
        {
            // Values are copied by list position, not by axis identity, so both lists must be in
            // the same axis order; a different count or null changes nothing.
            if (axes == null || axes.AxesItems.Count != AxesItems.Count)
            {
                return;
            }

            int length = AxesItems.Count;
            for (int i = 0; i < length; i++)
            {
                AxesItems[i].Value = axes.AxesItems[i].Value;
            }
        }

        public void SetValue(MachineAxes axes)
        {
            if (axes == null)
            {
                return;
            }

            Dictionary<MachineAxesEnum, double> dirctAxes = axes.GetAxesDirectory();
            foreach (AxesItem item in AxesItems)
            {
                AxisDef axisInfo = item.Axis;
                // Axes not in the dictionary or not serving this spindle keep their current value.
                if (!dirctAxes.ContainsKey(axisInfo.MaptoNCGAxisID)
                    || !axisInfo.IsMatchCurrentSpindle(_spindleType))
                {
                    continue;
                }

                item.Value = dirctAxes[axisInfo.MaptoNCGAxisID];
            }
        }

        public double GetValue(AxisDef axis)
        {
            // 0 is returned both for a null axis and for no match, so a real zero looks the same
            // as a missing axis.
            double value = 0;

            if (axis != null)
            {
                foreach (AxesItem item in AxesItems)
                {
                    // Match uses AxisDef.Equals, so only the enabled flag, type, mapped ID and
                    // grouped part have to agree.
                    if (item.Axis.Equals(axis))
                    {
                        return item.Value;
                    }
                }
            }
            return value;
        }

        public MachineAxes ToMachineAxes()
        {
            MachineAxes axes = new MachineAxes();

            foreach (AxesItem item in AxesItems)
            {
                AxisDef axisInfo = item.Axis;
                if (!axisInfo.IsMatchCurrentSpindle(_spindleType))
                {
                    continue;
                }
                // The enum's numeric value is the slot index, the same mapping
                // GetAxis(MachineAxesEnum) uses; SetAxis ignores any value outside 0–8, and slots
                // for axes that don't serve the spindle stay 0.
                axes.SetAxis((int)axisInfo.MaptoNCGAxisID, item.Value);
            }

            return axes;
        }

        #region Override Functions

        public override bool Equals(System.Object obj)
        {
            KinematicsMachineAxes item = obj as KinematicsMachineAxes;
            if (item == null)
            {
                return false;
            }

            int length = AxesItems.Count;

            if (item.AxesItems.Count != length)
            {
                return false;
            }

            // Compared position by position with AxesItem's 1e-05 tolerance, so the same items in
            // a different order are not equal.
            for (int i = 0; i < length; i++)
            {
                if (!item.AxesItems[i].Equals(AxesItems[i]))
                {
                    return false;
                }
            }

            return true;
        }

        public override int GetHashCode()
        {
            // Multiplying by 31 at each step makes the hash depend on item order, matching how
            // Equals compares.
            int hash = 19;
            foreach (AxesItem item in _axesItems)
            {
                hash = 31 * hash + item.GetHashCode();
            }
            return hash;
        }

        #endregion

        #region Implements Interface ICloneable

        public object Clone()
        {
            List<AxesItem> axesItems = new List<AxesItem>();
            foreach (AxesItem item in AxesItems)
            {
                // Each item is cloned, so the copy's values and axis definitions can change
                // without affecting this instance.
                axesItems.Add((AxesItem)item.Clone());
            }

            return new KinematicsMachineAxes(_spindleType, axesItems);
        }

        #endregion

        public string DisplayString
        {
            get
            {
                return string.Empty;
            }
        }
    }
}

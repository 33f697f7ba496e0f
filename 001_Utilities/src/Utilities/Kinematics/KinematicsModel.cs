/*
 * Kinematic model of one spindle: the axis definitions that serve it and the conversions between
 * CNC coordinates (axis positions with the rotary tables turned to the angles in ABC) and "zero"
 * coordinates (the same point or vector with every rotary table at 0). A rotary table turns the
 * part about its pivot PivotXYZ and direction RotationIJK; an anti-clockwise axis turns by +angle
 * about its direction (right-hand rule) and a clockwise axis by -angle. Stacked tables: a table in
 * the Lower position carries the other one, so it is undone first. Wrist (head) axes turn the
 * tool, not the part, so they do not move part coordinates.
 */
using System;
using System.Collections.Generic;

namespace Utilities.Kinematics
{
    public class KinematicsModel
    {
        #region Variables
        private List<AxisDef> m_axes;
        #endregion

        #region Constructors
        /// <summary>
        /// Model over the given axis definitions (kept by reference, so calibration updates made
        /// through the model reach the definitions).
        /// </summary>
        public KinematicsModel(IEnumerable<AxisDef> axes)
        {
            m_axes = new List<AxisDef>(axes);
        }
        #endregion

        #region Properties
        /// <summary>
        /// The model's axis definitions, in definition order.
        /// </summary>
        public List<AxisDef> KinematicsAxes
        {
            get { return m_axes; }
        }

        /// <summary>
        /// Enabled rotary tables.
        /// </summary>
        public int NumTables
        {
            get { return CountEnabled(AxisType.rotary_table); }
        }

        /// <summary>
        /// Enabled wrist (head) axes.
        /// </summary>
        public int NumWrists
        {
            get { return CountEnabled(AxisType.wrist); }
        }

        /// <summary>
        /// Enabled rotary axes of both kinds.
        /// </summary>
        public int NumRotationAxes
        {
            get { return NumTables + NumWrists; }
        }
        #endregion

        #region Axis queries
        private int CountEnabled(AxisType type)
        {
            int count = 0;
            foreach (AxisDef ax in m_axes)
            {
                if (ax.AxisEnabled && ax.KinematicsType == type)
                    count++;
            }
            return count;
        }

        private AxisDef Find(MachineAxesEnum id)
        {
            foreach (AxisDef ax in m_axes)
            {
                if (ax.AxisEnabled && ax.MaptoNCGAxisID == id)
                    return ax;
            }
            return null;
        }

        /// <summary>
        /// Enabled axes of the given kind, in definition order; false when there is none.
        /// </summary>
        public bool GetKinematicAxisby(AxisType type, out List<AxisDef> axes)
        {
            axes = new List<AxisDef>();
            foreach (AxisDef ax in m_axes)
            {
                if (ax.AxisEnabled && ax.KinematicsType == type)
                    axes.Add(ax);
            }
            return axes.Count > 0;
        }

        /// <summary>
        /// The enabled axis mapped to id; false (and null) when there is none.
        /// </summary>
        public bool GetKinematicAxisby(MachineAxesEnum id, out AxisDef axis)
        {
            axis = Find(id);
            return axis != null;
        }

        /// <summary>
        /// True when the rotary axis id turns clockwise; false for anti-clockwise or an unknown axis.
        /// </summary>
        public bool GetClockwise(MachineAxesEnum id)
        {
            AxisDef ax = Find(id);
            return ax != null && ax.RotateDirection == RotaryDirection.ClockWise;
        }

        /// <summary>
        /// The dominant rotary table: the one carrying the other (Lower position), or the only / first
        /// enabled table.
        /// </summary>
        public bool GetDominatAxis(out AxisDef axis)
        {
            List<AxisDef> tables = OrderedTables();
            axis = tables.Count > 0 ? tables[0] : null;
            return axis != null;
        }

        /// <summary>
        /// The other enabled table of a two-table machine; false when there is no other table.
        /// </summary>
        public bool GetOtherTableAxis(MachineAxesEnum tableAxis, ref MachineAxesEnum otherAxis)
        {
            foreach (AxisDef ax in m_axes)
            {
                if (ax.AxisEnabled && ax.KinematicsType == AxisType.rotary_table && ax.MaptoNCGAxisID != tableAxis)
                {
                    otherAxis = ax.MaptoNCGAxisID;
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// The first enabled wrist axis; false when there is none.
        /// </summary>
        public bool GetPrimaryWristAxis(out AxisDef axis)
        {
            axis = null;
            foreach (AxisDef ax in m_axes)
            {
                if (ax.AxisEnabled && ax.KinematicsType == AxisType.wrist)
                {
                    axis = ax;
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Copies the pivot point of the rotary axis into pivot.
        /// </summary>
        public bool GetRotaryAxisPivotXYZ(MachineAxesEnum id, ref double[] pivot)
        {
            AxisDef ax = Find(id);
            if (ax == null)
                return false;
            if (pivot == null || pivot.Length < 3)
                pivot = new double[3];
            Array.Copy(ax.PivotXYZ, pivot, 3);
            return true;
        }

        /// <summary>
        /// Copies the direction of the rotary axis into vector.
        /// </summary>
        public bool GettRotaryAxisVector(MachineAxesEnum id, ref double[] vector)
        {
            AxisDef ax = Find(id);
            if (ax == null || ax.RotationIJK == null)
                return false;
            if (vector == null || vector.Length < 3)
                vector = new double[3];
            Array.Copy(ax.RotationIJK, vector, 3);
            return true;
        }

        /// <summary>
        /// Stores a calibrated pivot point and direction for the rotary axis.
        /// </summary>
        public void UpdateRotaryPivot(MachineAxesEnum id, double[] center, double[] vector)
        {
            AxisDef ax = Find(id);
            if (ax == null)
                return;
            ax.PivotXYZ = new double[] { center[0], center[1], center[2] };
            ax.RotationIJK = new double[] { vector[0], vector[1], vector[2] };
        }
        #endregion

        #region Conversions
        /// <summary>
        /// Enabled tables, the carrying (Lower) table first.
        /// </summary>
        private List<AxisDef> OrderedTables()
        {
            List<AxisDef> tables = new List<AxisDef>();
            foreach (AxisDef ax in m_axes)
            {
                if (ax.AxisEnabled && ax.KinematicsType == AxisType.rotary_table)
                {
                    if (ax.TablePosition == eTablePosition.Lower)
                        tables.Insert(0, ax);
                    else
                        tables.Add(ax);
                }
            }
            return tables;
        }

        /// <summary>
        /// Angle (degrees) of the table in the CNC coordinates plus the work offset's angle.
        /// </summary>
        private static double TableAngle(AxisDef ax, MachineAxes coords, MachineAxes workOffset)
        {
            double angle = 0.0, offset = 0.0;
            coords.GetAxis(ax.MaptoNCGAxisID, ref angle);
            if (workOffset != null)
                workOffset.GetAxis(ax.MaptoNCGAxisID, ref offset);
            return angle + offset;
        }

        /// <summary>
        /// Turns v (about pivot when isPoint) by angleDeg about the table's direction, taking the
        /// turning sense of the table into account.
        /// </summary>
        private static double[] Rotate(AxisDef ax, double[] v, double angleDeg, bool isPoint)
        {
            double[] k = ax.RotationIJK;
            double len = Math.Sqrt(k[0] * k[0] + k[1] * k[1] + k[2] * k[2]);
            if (len < 1e-12)
                return new double[] { v[0], v[1], v[2] };

            double[] u = new double[] { k[0] / len, k[1] / len, k[2] / len };
            double theta = angleDeg * Math.PI / 180.0;
            if (ax.RotateDirection == RotaryDirection.ClockWise)
                theta = -theta;

            double[] p = new double[3];
            for (int i = 0; i < 3; i++)
                p[i] = isPoint ? v[i] - ax.PivotXYZ[i] : v[i];

            // Rodrigues' rotation formula.
            double c = Math.Cos(theta), s = Math.Sin(theta);
            double dot = u[0] * p[0] + u[1] * p[1] + u[2] * p[2];
            double[] cross = new double[] { u[1] * p[2] - u[2] * p[1], u[2] * p[0] - u[0] * p[2], u[0] * p[1] - u[1] * p[0] };
            double[] r = new double[3];
            for (int i = 0; i < 3; i++)
            {
                r[i] = p[i] * c + cross[i] * s + u[i] * dot * (1 - c);
                if (isPoint)
                    r[i] += ax.PivotXYZ[i];
            }
            return r;
        }

        /// <summary>
        /// From CNC coordinates (XYZ of a point or vector in the work offset, ABC the table angles)
        /// to the same point or vector with the tables at 0. With isPoint the pivots apply and the
        /// work offset's XYZ places the point in machine coordinates; a vector is only turned. ABC
        /// and UVW are copied unchanged.
        /// </summary>
        public void ConvertCNCToZero(MachineAxes cncCoords, MachineAxes workOffset, bool isPoint, ref MachineAxes zeroCoords)
        {
            double[] v = Shift(cncCoords.XYZ, workOffset, isPoint, 1.0);
            foreach (AxisDef ax in OrderedTables())
                v = Rotate(ax, v, -TableAngle(ax, cncCoords, workOffset), isPoint);
            v = Shift(v, workOffset, isPoint, -1.0);

            if (zeroCoords == null)
                zeroCoords = new MachineAxes();
            cncCoords.CopyTo(ref zeroCoords);
            zeroCoords.XYZ = v;
        }

        /// <summary>
        /// Inverse of ConvertCNCToZero: the point or vector given with the tables at 0 is turned to
        /// the table angles in zeroCoords.ABC. Returns false when the model has no axes.
        /// </summary>
        public bool ConvertZeroToCNC(MachineAxes zeroCoords, MachineAxes workOffset, bool isPoint, ref MachineAxes cncCoords)
        {
            if (m_axes.Count == 0)
                return false;

            double[] v = Shift(zeroCoords.XYZ, workOffset, isPoint, 1.0);
            List<AxisDef> tables = OrderedTables();
            for (int i = tables.Count - 1; i >= 0; i--)
                v = Rotate(tables[i], v, TableAngle(tables[i], zeroCoords, workOffset), isPoint);
            v = Shift(v, workOffset, isPoint, -1.0);

            if (cncCoords == null)
                cncCoords = new MachineAxes();
            zeroCoords.CopyTo(ref cncCoords);
            cncCoords.XYZ = v;
            return true;
        }

        private static double[] Shift(double[] xyz, MachineAxes workOffset, bool isPoint, double sign)
        {
            double[] r = new double[] { xyz[0], xyz[1], xyz[2] };
            if (isPoint && workOffset != null)
            {
                double[] o = workOffset.XYZ;
                for (int i = 0; i < 3; i++)
                    r[i] += sign * o[i];
            }
            return r;
        }
        #endregion
    }
}

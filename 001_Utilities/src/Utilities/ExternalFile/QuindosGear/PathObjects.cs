/*
 * Path of a gear measurement as read from an external gear-measuring definition: rotations of the
 * table, moves and probing points, in the order the machine runs them. All coordinates are
 * absolute machine values.
 */
using System;
using System.Collections.Generic;

namespace Utilities.ExternalFile.QuindosGear
{
    /// <summary>
    /// Kind of a gear component and of its features.
    /// </summary>
    public enum GearType
    {
        Gear,
    }

    /// <summary>
    /// Kind of one path object.
    /// </summary>
    public enum ePathType
    {
        Move,
        Probe,
        Rotate,
    }

    /// <summary>
    /// How the coordinates of a path object are meant.
    /// </summary>
    public enum eMotionType
    {
        Absolute,
    }

    /// <summary>
    /// One step of a gear path.
    /// </summary>
    public interface IPathObject
    {
        string ID { get; set; }

        eMotionType MotionType { get; set; }

        ePathType PathType { get; }
    }

    /// <summary>
    /// Linear move to XYZ.
    /// </summary>
    public class PathMove : IPathObject
    {
        private double[] m_xyz = new double[3];

        public PathMove(double x, double y, double z)
        {
            m_xyz[0] = x;
            m_xyz[1] = y;
            m_xyz[2] = z;
        }

        public string ID { get; set; }

        public eMotionType MotionType { get; set; }

        public ePathType PathType
        {
            get { return ePathType.Move; }
        }

        public double[] XYZ
        {
            get { return m_xyz; }
        }
    }

    /// <summary>
    /// Probing point XYZ approached along the surface normal IJK.
    /// </summary>
    public class PathProbe : IPathObject
    {
        private double[] m_xyz = new double[3];
        private double[] m_ijk = new double[3];

        public PathProbe(double x, double y, double z, double i, double j, double k)
        {
            m_xyz[0] = x;
            m_xyz[1] = y;
            m_xyz[2] = z;
            m_ijk[0] = i;
            m_ijk[1] = j;
            m_ijk[2] = k;
        }

        public string ID { get; set; }

        public eMotionType MotionType { get; set; }

        public ePathType PathType
        {
            get { return ePathType.Probe; }
        }

        public double[] XYZ
        {
            get { return m_xyz; }
        }

        public double[] IJK
        {
            get { return m_ijk; }
        }
    }

    /// <summary>
    /// Rotation of the rotary axes to the angles ABC.
    /// </summary>
    public class PathRotate : IPathObject
    {
        private double[] m_abc = new double[3];

        public PathRotate(double a, double b, double c)
        {
            m_abc[0] = a;
            m_abc[1] = b;
            m_abc[2] = c;
        }

        public string ID { get; set; }

        public eMotionType MotionType { get; set; }

        public ePathType PathType
        {
            get { return ePathType.Rotate; }
        }

        public double[] ABC
        {
            get { return m_abc; }
        }
    }

    /// <summary>
    /// Measured points of a path, in probing order.
    /// </summary>
    public class MeasuredDataCollection : List<IDataResult>
    {
        public MeasuredDataCollection()
            : base()
        {
        }
    }

    /// <summary>
    /// One measured point: position, probing direction and the radius of the stylus tip used.
    /// </summary>
    public class GearMeasurePoint : IDataResult
    {
        private double[] m_xyz = new double[3];
        private double[] m_ijk = new double[3];
        private double[] m_abc = new double[3];

        public GearMeasurePoint()
        {
        }

        /// <summary>
        /// Point from the first three values of point, measured with a tip of radius tipRadius.
        /// </summary>
        public GearMeasurePoint(double[] point, double tipRadius)
        {
            Array.Copy(point, m_xyz, 3);
            TipRadius = tipRadius;
        }

        public double[] XYZ
        {
            get { return m_xyz; }
            set { m_xyz = value; }
        }

        public double[] IJK
        {
            get { return m_ijk; }
            set { m_ijk = value; }
        }

        public double[] ABC
        {
            get { return m_abc; }
            set { m_abc = value; }
        }

        public double CompensationValue { get; set; }

        public string ID { get; set; }

        public string FeatureID { get; set; }

        public double TipRadius { get; set; }
    }
}

/*
 * Stores a 3D point with its deviation and orders points by ascending deviation, so sorting ranks
 * them.
 */
using System;
using System.Collections.Generic;
using Utilities.LogFileOutput;
using NCLiteCore.MathRoutines;
namespace NCLiteCore
{
    public class PointBufferElement : IComparable
    {
        public double[] m_xyz = new double[3];
        public double m_deviation;
        public PointBufferElement(double[] xyz, double dev)
        {
            // Copies the values, so the caller's array can change later; more than three values
            // would throw.
            xyz.CopyTo(m_xyz, 0);
            this.m_deviation = dev;
        }

        public int CompareTo(object obj)
        {
            PointBufferElement element = (PointBufferElement)obj;
            return this.m_deviation.CompareTo(element.m_deviation);
        }
    }
}

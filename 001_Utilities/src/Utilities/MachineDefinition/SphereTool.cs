/*
 * Stores a sphere tool as a centre point, a stem direction and a radius, all fixed at
 * construction.
 */
using System;
using System.Collections.Generic;

namespace Utilities.MachineDefinition
{
    public class SphereTool
    {
        private double[] sphereCenter = new double[3];
        private double[] stemVector = new double[3];
        private double sphereRadius = 0.0;
        public SphereTool()
        {

        }
        /// <summary>
        /// Copies both arrays, so later changes to the caller's arrays don't reach the tool. Arrays
        /// longer than three elements throw, and shorter ones leave the remaining elements at zero.
        /// </summary>
        public SphereTool(double[] center, double[] stemVector, double radius)
        {
            center.CopyTo(sphereCenter, 0);
            stemVector.CopyTo(this.stemVector, 0); sphereRadius = radius;
        }
        /// <summary>
        /// Returns the held array, so changes made through it alter the tool.
        /// </summary>
        public double[] Center
        {
            get { return sphereCenter; }
        }
        public double[] StemVector
        {
            get { return stemVector; }
        }
        public double Radius
        {
            get { return sphereRadius; }
        }
    

    }
}

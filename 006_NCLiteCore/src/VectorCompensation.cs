/*
 * Holds a table of direction vectors, each with a known error, and returns the error for any
 * direction. GetError either hands off to the ring method, which blends the two top-ranked
 * entries, or looks for an entry within 0.5 of the direction and otherwise blends the top-ranked
 * entries by inverse angle. Lookups rank a copy of the table, so the stored order stays put. Save
 * and Load use the same NumberOfPoints count and Value0, Value1... attributes under an ijkError
 * element.
 */
using System;
using System.Xml;
using System.Globalization;
using System.Collections.Generic;
using Utilities.LogFileOutput;
using NCLiteCore.MathRoutines;
using Utilities;
namespace NCLiteCore
{
    public class VectorCompensation
    {
        /// <summary>
        /// Count of usable entries; DefineError and Save check or loop against it rather than the
        /// array length.
        /// </summary>
        int m_mapSize;
        VectorError[] m_vectormap;
        /// <summary>
        /// Chooses the two-entry blend of GetRingError over the match-then-interpolate path in
        /// GetError.
        /// </summary>
        bool m_isRing = true;
        public VectorCompensation(bool isRing)
        {
            this.m_isRing = isRing;
            m_mapSize = 0;
        }

        public VectorCompensation(int n, bool isRing)
        {
            this.m_isRing = isRing;
            Allocate(n);
        }

        /// <summary>
        /// Replaces any existing table with n empty entries, so earlier errors are lost; Load
        /// relies on this before filling.
        /// </summary>
        public void Allocate(int n)
        {
            m_vectormap = new VectorError[n];
            m_mapSize = n;
            for (int i=0; i<n; i++)
            {
                m_vectormap[i] = new VectorError();
            }
        }

        /// <summary>
        /// Indexes at or beyond the allocated count are ignored silently instead of throwing.
        /// </summary>
        public void DefineError(int i, double[] ijk, double e)
        {
            if (i >= m_mapSize)
                return;
            m_vectormap[i].Set(ijk, e);
        }

        public void DefineError(int i, double e)
        {
            if (i >= m_mapSize)
                return;
            m_vectormap[i].Set(i, e);
        }

        /// <summary>
        /// SetRanking writes each entry's ranking for this direction, then Array.Sort orders the
        /// array by VectorError's own comparison; only the passed array is reordered.
        /// </summary>
        public void Rank(ref VectorError[] vectorErrors, double[] vector)
        {
            foreach (VectorError ve in vectorErrors)
                ve.SetRanking(vector);
            Array.Sort(vectorErrors);
        }

        public void Rank()
        {
            Array.Sort(m_vectormap);
        }

        double GetRingError(double[] ijk)
        {
            NCMath.normalize(3, ref ijk);
            // Array.CopyTo copies references, so SetRanking marks the shared entries, but
            // reordering the copy leaves the stored order unchanged.
            VectorError[] round_vectormap = new VectorError[m_vectormap.Length];
            m_vectormap.CopyTo(round_vectormap, 0);
            Rank(ref round_vectormap, ijk);
            double angle1 = round_vectormap[0].AngleBetween(ijk);
            double e1 = round_vectormap[0].Error;
            // A top-ranked entry within an angle of 3 is used as is, which also keeps 1/angle away
            // from zero below.
            if(angle1<3)
            {
                return e1;
            }
            double angle2 = round_vectormap[1].AngleBetween(ijk);
            double e2 = round_vectormap[1].Error;
            // Inverse-angle weights are scaled to sum to one, so the entry at the smaller angle
            // dominates the blend.
            double w1 = 1/ angle1; 
            double w2 = 1/ angle2;
            double wesum = w1 + w2;
            w1 = w1 / wesum;
            w2 = w2 / wesum;
            double error = e1 * w1 + e2 * w2;

            Bugout.WriteFile(DebugLevels.Debug, "GetError IJK= "+ ijk[0].ToString() + " " + ijk[1].ToString() + " " + ijk[2].ToString());
            Bugout.WriteFile(DebugLevels.Debug, "         err= " + error.ToString());
            return error; 
        }

        public double GetError(double[] ijk)
        {
            if (m_isRing)
            {
                return GetRingError(ijk);
            }
            NCMath.normalize(3, ref ijk);
            VectorError[] temp_vectormap = new VectorError[m_vectormap.Length];
            m_vectormap.CopyTo(temp_vectormap, 0);
            // An entry within 0.5 of the direction counts as an exact match, and its error is
            // returned without blending.
            foreach (VectorError ve1 in temp_vectormap)
            {
                if (ve1.AngleBetween(ijk) <= 0.5)
                {
                    Bugout.WriteFile(DebugLevels.Information, "[Vector Comp]Found a matched Vector!");
                    return ve1.Error;
                }
            }

            Bugout.WriteFile(DebugLevels.Information, "[Vector Comp] Error Vector isn't found in the map, Need interpolation!");

            Rank(ref temp_vectormap, ijk);

            Bugout.WriteFile(DebugLevels.Debug, "GetError " + ijk[0].ToString() + " " + ijk[1].ToString() + " " + ijk[2].ToString());
            Bugout.WriteFile(DebugLevels.Debug, " Close 0 " + temp_vectormap[0].I.ToString() + " " + temp_vectormap[0].J.ToString() + " " + temp_vectormap[0].K.ToString() + " Rank " + temp_vectormap[0].Ranking.ToString());
            Bugout.WriteFile(DebugLevels.Debug, " Close 1 " + temp_vectormap[1].I.ToString() + " " + temp_vectormap[1].J.ToString() + " " + temp_vectormap[1].K.ToString() + " Rank " + temp_vectormap[1].Ranking.ToString());
            Bugout.WriteFile(DebugLevels.Debug, " Close 2 " + temp_vectormap[2].I.ToString() + " " + temp_vectormap[2].J.ToString() + " " + temp_vectormap[2].K.ToString() + " Rank " + temp_vectormap[2].Ranking.ToString());

            // Core.NumberInterpolation sets how many top-ranked entries are blended; with 1, the
            // first entry's error is used directly.
            int nelem = Core.NumberInterpolation();
            if (nelem == 1)
            {
                return temp_vectormap[0].Error;
            }
            double[] angles = new double[nelem];
            double[] errors = new double[nelem];
            double[] weights = new double[nelem];
            double weightsum = 0.0;
            for (int k = 0; k < nelem; k++)
            {
                angles[k] = temp_vectormap[k].AngleBetween(ijk);
                errors[k] = temp_vectormap[k].Error;
                if (angles[k] < 0.5)
                {
                    return errors[k];
                }
                weights[k] = 1 / angles[k];
                weightsum += weights[k];
            }

            // Weighted mean: each error times its weight over the total. For example, angles 1 and
            // 3 with errors 2 and 6 give weights 0.75 and 0.25 and an error of 3.
            double error = 0.0;
            for (int k = 0; k < nelem; k++)
            {
                error += (errors[k] * weights[k] / weightsum);
            }

            Bugout.WriteFile(DebugLevels.Debug, "         err= " + error.ToString());
            return error; 
        }

        public void Save(XmlDocument xmlDoc, XmlElement xmlElem)
        {
            // Writes the count first so Load can allocate before reading entries; each entry
            // becomes one attribute of four values: I, J, K, then error.
            XMLUtilities.AddAttribute(xmlDoc, xmlElem, "NumberOfPoints", m_mapSize, true);
            XmlElement ve = XMLUtilities.AddElement(xmlDoc, xmlElem, "ijkError");
            for (int i = 0; i < m_mapSize; i++)
            {
                double[] mapi = new double[4];
                mapi[0] = this.m_vectormap[i].I; 
                mapi[1] = this.m_vectormap[i].J; 
                mapi[2] = this.m_vectormap[i].K;
                mapi[3] = this.m_vectormap[i].Error;
                XMLUtilities.AddAttribute(xmlDoc, ve, "Value" + i.ToString(CultureInfo.InvariantCulture), mapi, true, 4);
            }
        }

        public void Load(XmlDocument xmlDoc, XmlElement xmlElem, int fileVersion)
        {
            int count;
            // The count read here drives Allocate and the number of ValueN attributes expected;
            // fileVersion isn't consulted.
            XMLUtilities.GetAttribute(xmlDoc, xmlElem, "NumberOfPoints", out count);
            m_mapSize = count;
            Allocate(m_mapSize);
            XmlElement ve = XMLUtilities.GetElement(xmlDoc, xmlElem, "ijkError");
            for (int i = 0; i < m_mapSize; i++)
            {
                double[] mapi = new double[4];
                XMLUtilities.GetAttribute(xmlDoc, ve, "Value" + i.ToString(CultureInfo.InvariantCulture), ref mapi, 4);
                this.m_vectormap[i].Set(mapi[0], mapi[1], mapi[2], mapi[3]);
            }

        }

        /// <summary>
        /// Returns the live array, so callers editing or sorting it change this table directly.
        /// </summary>
        public VectorError[] ErrorMap
        {
            get
            {
                return m_vectormap;
            }
        }

        /// <summary>
        /// Builds a fresh table from direction–error pairs, one entry per pair in the given order.
        /// </summary>
        public void SetupErrorMap(KeyValuePair<double[], double>[] errList)
        {
            m_vectormap = new VectorError[errList.Length];
            m_mapSize = errList.Length;
            for (int i = 0; i < errList.Length; i++)
            {
                VectorError vectorError = new VectorError();
                KeyValuePair<double[], double> kvp = errList[i];
                vectorError.Set(kvp.Key, kvp.Value);
                m_vectormap.SetValue(vectorError, i);
            }
        }
}
}

/*
 * Holds the raw probe hits of a command together with their tip-radius compensated positions. Each
 * MeasuredPoint keeps its own copies of the uncompensated XYZ, vector, ABC and optional UVW arrays
 * plus its tip, and every getter returns a fresh copy, so a changed array must be assigned back
 * through the setter. CommandPointBuffer keeps these points in hit order and compensates a chosen
 * point through its owning command's feature-to-machine conversion. It also loads points into the
 * shared NCMath point buffer, in 3D or by selected axes, for fitting. m_cmd must be assigned
 * before CompensatePoint is called.
 */
using System;
using System.Collections.Generic;
using NCLiteCore.MathRoutines;
using System.Windows.Forms;

namespace NCLiteCore.Commands
{
    /// <summary>
    /// This is a single measured point, including the positions' ijk (not the tips)
    /// </summary>
    public class MeasuredPoint
    {
        /// <summary>
        /// False until Compensate runs with a tip; while it is false, CompedPoint returns the
        /// uncompensated values.
        /// </summary>
        bool m_isComped;
        double[] m_uncompedXYZ;
        double[] m_compedXYZ;
        double[] m_ijk;
        double[] m_abc;
        double[] m_uvw;
        TipObject m_tip= null;
        /// <summary>
        /// The tip's wrist angle is captured when the point is created and is not updated by later
        /// tip changes.
        /// </summary>
        double m_wristAngle;
        #region CTOR's (2)

        /// <summary>
        /// CTOR, this is used when we want to pass in pointer to tip (ie dynamic tips)
        /// </summary>
        /// <param name="xyz"></param>
        /// <param name="abc"></param>
        /// <param name="ijk"></param>
        /// <param name="tip"></param>
        public MeasuredPoint(double[] xyz, double[] abc, double[] ijk, double[] uvw, TipObject tip)
        {
            // Inputs are copied, so the caller may reuse its arrays. tip must not be null because
            // its angle is read here, and every array needs at least three values.
            m_isComped = false;
            m_uncompedXYZ = new double[3];
            m_compedXYZ = new double[3];
            m_abc = new double[3];
            m_ijk = new double[3];
            m_uvw = new double[3];
            m_tip = tip;
            m_wristAngle = tip.AngleLocation; // just store the tip's wrist angle setting at this time
            xyz.CopyTo(m_uncompedXYZ, 0);
            abc.CopyTo(m_abc, 0);
            ijk.CopyTo(m_ijk, 0);
            uvw.CopyTo(m_uvw, 0);
        }

        /// <summary>
        /// CTOR, this is used when we want to pass in pointer to tip (ie dynamic tips)
        /// </summary>
        /// <param name="xyz"></param>
        /// <param name="abc"></param>
        /// <param name="ijk"></param>
        /// <param name="tip"></param>
        public MeasuredPoint(double[] xyz, double[] abc, double[] ijk,  TipObject tip)
        {
            // Same as the constructor above, but without a UVW array.
            m_isComped = false;
            m_uvw = new double[3];
            m_uncompedXYZ = new double[3];
            m_compedXYZ = new double[3];
            m_abc = new double[3];
            m_ijk = new double[3];
            m_tip = tip;
            m_wristAngle = tip.AngleLocation; // just store the tip's wrist angle setting at this time
            xyz.CopyTo(m_uncompedXYZ, 0);
            abc.CopyTo(m_abc, 0);
            ijk.CopyTo(m_ijk, 0);
        }
        #endregion

        #region Methods

        public MeasuredPoint Clone(bool bComp)
        {
            // The clone takes either the compensated or the raw coordinates as its new raw point,
            // so the clone itself starts uncompensated.
            if (bComp)
                return new MeasuredPoint(CompedPoint, ABC, Vector, UVW, Tip);
            else
                return new MeasuredPoint(UncompedPoint, ABC, Vector, UVW, Tip);
        }
        public void Compensate(double[] ijkFeature, double[] ijkMachine)
        {
            // Without a tip, the point is left unchanged and stays uncompensated.
            if (m_tip != null)
            {
                m_isComped = true;
                // If the machine vector is more than 90 degrees from the tip normal, its Y and Z
                // components are negated in place before the effective radius is looked up; this
                // also changes the caller's array.
                if (Math.Abs(NCMath.AngleBetween3D(m_tip.NormalVector, ijkMachine)) > 90.0)
                {
                    ijkMachine[1] = -ijkMachine[1]; ijkMachine[2] = -ijkMachine[2];
                }
                double rad = m_tip.GetEffectiveRadius(ijkMachine);
                // The point moves back along the feature vector by the effective radius; for
                // example, raw (10,5,2), radius 1.5 and vector (0,0,1) give (10,5,0.5).
                m_compedXYZ[0] = m_uncompedXYZ[0] - rad * ijkFeature[0];
                m_compedXYZ[1] = m_uncompedXYZ[1] - rad * ijkFeature[1];
                m_compedXYZ[2] = m_uncompedXYZ[2] - rad * ijkFeature[2];
            }
        }
        #endregion

        #region Properties (7)

        /// <summary>
        /// The compensated point in "world" (alignment/partcoord) XYZ
        /// </summary>
        public double[] CompedPoint
        {
            get
            {
                double[] temp = new double[3];
                // Reading this before compensation logs an error to the console and returns the
                // raw values.
                if (!m_isComped)
                {
                    System.Console.WriteLine("ERROR - USING CompedPoint ON AN UNCOMPED POINT!!!!");
                    m_uncompedXYZ.CopyTo(temp, 0);
                }
                else
                {
                    m_compedXYZ.CopyTo(temp, 0);
                }
                return temp;
            }
            set
            {
                // Setting the compensated value does not mark the point as compensated.
                value.CopyTo(m_compedXYZ, 0);
            }
        }
        /// <summary>
        /// The UN-compensated point in "world" (alignment/partcoord) XYZ
        /// </summary>
        public double[] UncompedPoint
        {
            get
            {
                double[] temp = new double[3];
                // Returned arrays are copies, so changing them does not change the point.
                m_uncompedXYZ.CopyTo(temp, 0);
                return temp;
            }
            set
            {
                value.CopyTo(m_uncompedXYZ, 0);
            }
        }
        /// <summary>
        /// Get and Set, this is the machine's position in machine coordinates @ the time the sensor reported this point
        /// </summary>
        public double[] Vector
        {
            get
            {
                double[] temp = new double[3];
                m_ijk.CopyTo(temp, 0);
                return temp;
            }
            set
            {
                value.CopyTo(m_ijk, 0);
            }
        }

        /// <summary>
        /// Get and Set, this is the machine's position in machine coordinates
        /// </summary>
        public double[] ABC
        {
            get
            {
                double[] temp = new double[3];
                m_abc.CopyTo(temp, 0);
                return temp;
            }
            set
            {
                value.CopyTo(m_abc, 0);
            }
        }

        /// <summary>
        /// Get and Set, this is the machine's position in machine coordinates
        /// </summary>
        public double[] UVW
        {
            get
            {
                double[] temp = new double[3];
                m_uvw.CopyTo(temp, 0);
                return temp;
            }
            set
            {
                value.CopyTo(m_uvw, 0);
            }
        }

        /// <summary>
        /// Gets whether this point was compensated (ie it has a tip assigned to it)
        /// </summary>
        public bool IsComped
        {
            get
            {
                return m_isComped;
            }
        }
        /// <summary>
        /// Get and Set, the tip of this measured point (null if not compensated)
        /// </summary>
        public TipObject Tip
        {
            get
            {
                return m_tip;
            }
            set
            {
                m_tip = value;
            }
        }
        #endregion
    }
    /// <summary>
    /// A line record holding a center, a vector and the ABC angles
    /// </summary>
    public class LineRecord
    {
        public double[] m_center = new double[3];
        public double[] m_vector = new double[3];
        public double[] m_abcAngles = new double[3];

        public LineRecord(double[] center, double[] vector, double[] abcAngles)
        {
            // Arrays are copied into the record's own storage, and each input needs at least three
            // values.
            center.CopyTo(m_center, 0);
            vector.CopyTo(m_vector, 0);
            abcAngles.CopyTo(m_abcAngles, 0);
        }

    };
    /// <summary>
    /// This class encapsulates a bunch of points (a point buffer)
    /// </summary>
    public class CommandPointBuffer
    {
        /// <summary>
        /// The list of measured points
        /// </summary>
        List<MeasuredPoint> m_pointList;
        /// <summary>
        /// This is the owning command, used by CompensatePoint for feature-to-machine conversion;
        /// the constructor does not set it.
        /// </summary>
        public Command m_cmd;
        #region CTOR (1)

        public CommandPointBuffer()
        {
            m_pointList = new List<MeasuredPoint>();
        }

        public void Reset()
        {
            m_pointList.Clear();
        }
        #endregion
        /// <summary>
        /// The copy shares m_cmd and the tips and rebuilds each point from its raw XYZ, ABC and
        /// vector, so compensation is not carried over.
        /// </summary>
        public void CopyTo(out CommandPointBuffer newPointBuffer)
        {
            newPointBuffer = new CommandPointBuffer();
            newPointBuffer.m_cmd = m_cmd;
            foreach (MeasuredPoint pd in m_pointList)
                newPointBuffer.AddPoint(pd.UncompedPoint, pd.ABC, pd.Vector, pd.Tip);
        }
        /// <summary>
        /// Returns clones, compensated or raw by choice, so changes to them do not touch the
        /// buffer.
        /// </summary>
        public void getPoints(bool bComped, out List<MeasuredPoint> pts)
        {
            pts = new List<MeasuredPoint>();
            foreach (MeasuredPoint pd in m_pointList)
                pts.Add(pd.Clone(bComped));
        }
        /// <summary>
        /// Points are added by reference, and the new count is returned.
        /// </summary>
        public int AddPoint(List<MeasuredPoint> mpList)
        {
            foreach (MeasuredPoint mp in mpList)
                m_pointList.Add(mp);
            return m_pointList.Count;
        }
        public int AddPoint(MeasuredPoint mp)
        {
            m_pointList.Add(mp);
            return m_pointList.Count;
        }
        /// <summary>
        /// The new point copies the inputs, and tip must not be null.
        /// </summary>
        public int AddPoint(double[] xyz, double[] abc, double[] ijk,  TipObject tip)
        {
            MeasuredPoint newPoint = new MeasuredPoint(xyz, abc, ijk, tip);
            m_pointList.Add(newPoint);
            return m_pointList.Count;
        }
        public int AddPoint(double[] xyz, double[] abc, double[] ijk, double[] uvw, TipObject tip)
        {
            MeasuredPoint newPoint = new MeasuredPoint(xyz, abc, ijk, uvw, tip);
            m_pointList.Add(newPoint);
            return m_pointList.Count;
        }
        
        /// <summary>
        /// The index is not checked here, so an out-of-range index throws from the list.
        /// </summary>
        public void SetPoint(int index, double[] xyz, double[] abc, double[] ijk, TipObject tip)
        {
            m_pointList[index].UncompedPoint = xyz;
            m_pointList[index].ABC = abc;
            m_pointList[index].Vector = ijk;
            m_pointList[index].Tip = tip;
        }
        
        /// <summary>
        /// Later points shift down one index, and the remaining count is returned.
        /// </summary>
        public int RemovePoint(int index)
        {
            m_pointList.RemoveAt(index);
            return m_pointList.Count;
        }

        /// <summary>
        /// This method will compensate the given point for tip radius.
        /// </summary>
        /// <param name="index">The point index to compensate</param>
        /// <param name="ijkFeature">The feature ijk vector (Ex. [1 0 0], or the machine vector</param>
        /// <returns>True if successful, false otherwise</returns>
        public bool CompensatePoint(int index, double[] ijkFeature)
        {
            // An out-of-range index returns false without logging or changing anything.
            if (index < 0 || index >= m_pointList.Count)
                return false;
            Utilities.LogFileOutput.Bugout.WriteFile(Utilities.LogFileOutput.DebugLevels.Important, "[Command Point Buffer] Target Comp IJK under feature/part coordinates is {0}", ijkFeature);
            double[] ijkMachine = new double[3];
            // The feature vector is converted to machine coordinates through the owning command.
            // The point uses the machine vector to choose the effective radius and the feature
            // vector for the offset direction.
            m_cmd.FeatureToMachine(false, ijkFeature, ref ijkMachine);
            Utilities.LogFileOutput.Bugout.WriteFile(Utilities.LogFileOutput.DebugLevels.Important, "[Command Point Buffer] Target Comp IJK under machine coordinates is {0}", ijkMachine);
            m_pointList[index].Compensate(ijkFeature, ijkMachine);
            return true;

        }
        public bool GetCompedPoint(int index, ref double[] xyz)
        {
            if (index < 0 || index >= m_pointList.Count)
                return false;
            // xyz must already hold at least three elements, and it is left unchanged on failure.
            m_pointList[index].CompedPoint.CopyTo(xyz, 0);
            return true;
        }
        /// <summary>
        /// This method gets the IJK from the buffer (which is really the Machine's location when the measurement loop occurred)
        /// (NCLite Buffer Position - TCPoffset + InspectionFeaturePosition) where Position is machine position
        /// </summary>
        /// <param name="index">index of the measurement point to get</param>
        /// <param name="xyz">destination double (3) array to return the ijk of the machine at the moment the buffer thought this measurement was taken</param>
        /// <returns></returns>
        public bool GetUncompedPoint(int index, ref double[] xyz)
        {
            if (index < 0 || index >= m_pointList.Count)
                return false;
            m_pointList[index].UncompedPoint.CopyTo(xyz, 0);
            return true;
        }
        /// <summary>
        /// Only the raw position is replaced; the compensated value and flag stay as they were.
        /// </summary>
        public bool ChangeUncompedPoint(int index, double[] xyz)
        {
            if (index < 0 || index >= m_pointList.Count)
                return false;
            m_pointList[index].UncompedPoint = xyz;
            return true;
        }

        public bool GetVector(int index, ref double[] ijk)
        {
            if (index < 0 || index >= m_pointList.Count)
                return false;
            m_pointList[index].Vector.CopyTo(ijk, 0);
            return true;
        }

        public bool GetABC(int index, ref double[] abc)
        {
            if (index < 0 || index >= m_pointList.Count)
                return false;
            m_pointList[index].ABC.CopyTo(abc, 0);
            return true;
        }

        public bool GetUVW(int index, ref double[] uvw)
        {
            if (index < 0 || index >= m_pointList.Count)
                return false;
            m_pointList[index].UVW.CopyTo(uvw, 0);
            return true;
        }
        public void TransferPoints(NCLiteCore.MathRoutines.Transform xform)
        {
            double[] temp = new double[3];
            foreach (MeasuredPoint mp in m_pointList)
            {
                // Only raw positions are transformed. Each result is written back through the
                // setter, which copies it, so one temp array serves every point.
                xform.aaforw(true, mp.UncompedPoint, ref temp);
                mp.UncompedPoint = temp;
            }
        }
        public void TransferBuffer3D(bool comped)
        {
            // The shared NCMath buffer is sized to the whole list before points are added at
            // indices from 0.
            NCMath.SetPointBufferSize(m_pointList.Count, 3);
            int i = 0;
            foreach (MeasuredPoint mp in m_pointList)
            {
                if (comped)
                    NCMath.AddPointToMath(i, mp.CompedPoint[0], mp.CompedPoint[1], mp.CompedPoint[2]);
                else
                    NCMath.AddPointToMath(i, mp.UncompedPoint[0], mp.UncompedPoint[1], mp.UncompedPoint[2]);
                i++;
            }
        }

        public void TransferBuffer3D(bool comped, int startIndex, int count)
        {
            NCMath.SetPointBufferSize(count, 3);
            int i = 0;
            // GetRange throws if startIndex and count run past the list; the points are loaded at
            // math indices 0 to count-1.
            foreach (MeasuredPoint mp in m_pointList.GetRange(startIndex, count) )
            {
                if (comped)
                    NCMath.AddPointToMath(i, mp.CompedPoint[0], mp.CompedPoint[1], mp.CompedPoint[2]);
                else
                    NCMath.AddPointToMath(i, mp.UncompedPoint[0], mp.UncompedPoint[1], mp.UncompedPoint[2]);
                i++;
            }
        }

        public void TransferBuffer2D(bool comped, int major, int minor, int third)
        {
            // Components are picked by the major, minor and third indices, so the loaded values
            // follow whatever axis order the caller passes.
            NCMath.SetPointBufferSize(m_pointList.Count, 2);
            int i = 0;
            foreach (MeasuredPoint mp in m_pointList)
            {
                if (comped)
                    NCMath.AddPointToMath(i, mp.CompedPoint[major], mp.CompedPoint[minor], mp.CompedPoint[third]);
                else
                    NCMath.AddPointToMath(i, mp.UncompedPoint[major], mp.UncompedPoint[minor], mp.UncompedPoint[third]);
                i++;
            }
        }
        public bool PartialTransferBuffer2D(bool comped, int major, int minor, int third, int start, int end)
        {
            // The range is inclusive and must hold at least two points; for example, start 2 and
            // end 5 load four points at math indices 0 to 3. A bad range returns false before the
            // shared buffer is touched.
            if (start < 0 || end >= m_pointList.Count || start >= end) return false;
            NCMath.SetPointBufferSize(end - start + 1, 2);
            int j = -1;
            foreach (MeasuredPoint mp in m_pointList)
            {
                j++;
                if (j < start)
                    continue;
                if (j > end)
                    break;
                if (comped)
                    NCMath.AddPointToMath(j - start, mp.CompedPoint[major], mp.CompedPoint[minor], mp.CompedPoint[third]);
                else
                    NCMath.AddPointToMath(j - start, mp.UncompedPoint[major], mp.UncompedPoint[minor], mp.UncompedPoint[third]);
            }
            return true;
        }

        public int NumberPoints
        {
            get
            {
                return m_pointList.Count;
            }
        }

        public bool CheckPointValid(int index)
        {
            // The index is not range-checked, and a point whose first ABC value equals exactly
            // 9999.0 is reported invalid.
            if (m_pointList[index].ABC[0] == 9999.0) return false;
            return true;
        }
    }
}

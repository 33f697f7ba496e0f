/*
 * Holds one probe tip's nominal and measured geometry, its calibration results and an optional
 * direction-based error map, and moves them between calibration, lookup and storage.
 * ComputeCalibration (sphere) or ComputeRingCalibration (ring) takes a measured centre and radius
 * and derives the measured tip radius, offset direction and signed length. Each stamps the
 * calibration time and, with 25 or more points, fills a VectorCompensation map that
 * GetEffectiveRadius later uses to add an error for a probing direction. The calibration time
 * doubles as the calibrated flag, so TipRadius, TipDirection, Probe_Offset and TipLengthCenter
 * switch from nominal to measured values once it is set. SaveTipData/LoadTipData exchange the data
 * with a ProbeDataProvider.TipParameters record, Save/Load exchange it with an XML element, and
 * ConvertOldFormat fills this tip from an older file and builds a current-format probe document.
 */
using System;
using System.Xml;
using Utilities;
using Utilities.LogFileOutput;
using NCLiteCore.MathRoutines;
using NCLiteCore.Schema;
using NCLiteCore.Commands;

namespace NCLiteCore
{
    /// <summary>
    /// class to encapsulate a tip on a probe.
    /// </summary>
    public class TipObject
    {
        /// <summary>
        /// Written as the FileVersion attribute of the document built by ConvertOldFormat.
        /// </summary>
        private int m_fileVersion = 16;

        private double m_tipRadiusNominal;
        private double m_tipRadiusMeasured;
        private double m_tipLengthNominal;
        private double m_tipLengthMeasured;
        /// <summary>
        /// Signed measured length, while m_tipLengthMeasured holds only its magnitude.
        /// TipLengthCenter and NormalVector read the sign from here.
        /// </summary>
        private double m_MeasuredLength;

        private double m_formError;
        private double m_radialError;
        private double m_tangentialError;
        private double m_axialError;

        /// <summary>
        /// Offset directions are kept as unit vectors, with their lengths held in the separate
        /// length fields.
        /// </summary>
        private double[] m_tipDirectionNominal = new double[3];
        private double[] m_tipDirectionMeasured = new double[3];
        private int m_NumberOfPoints;

        /// <summary>
        /// The calibration time also acts as the calibrated flag that IsCalibrated reads.
        /// </summary>
        protected DateTime m_dtCalTime = GlobalConstParameters.DateTime_InitCalibration;
        private CalType m_tipCalType = CalType.NONE;

        /// <summary>
        /// Set when the last calibration produced an error map, or as read from storage.
        /// m_vectorCompNew holds the map itself.
        /// </summary>
        private bool m_useVectorComp = false;
        private VectorCompensation m_vectorCompNew = null;
        /// <summary>
        /// Frame for the error map, built from the ring normal or the wrist axis at calibration. It
        /// is stored with the map and restored on load.
        /// </summary>
        private Transform m_calibrationTransform = new Transform();

        /// <summary>
        /// Centre found by the last calibration. For a ring it is stored after being shifted by the
        /// tip radius along the normal.
        /// </summary>
        private double[] m_actualCenter = new double[3];

        private double m_dAngleLocation;
        private bool m_isVirtual;
        /// <summary>
        /// Owning manager. Radius_Nominal and Load dereference it, so a tip built without one must
        /// not reach them.
        /// </summary>
        private TipManager m_probeObject = null;

        /// <summary>
        /// Reference artifact settings. Both calibrations read the centre and radius, and
        /// SaveTipData writes them out only for a calibrated tip.
        /// </summary>
        private double[] m_artifactCenter = new double[3];
        private double[] m_artifactVector = new double[3];
        private double m_artifactRadius;
        private double m_feedRate;
        private double m_prehit;
        private string m_usedWorkoffset = string.Empty;

        private MeasurementFace m_face = MeasurementFace.RightFace;

        private double[] m_rotaryABC = new double[3];
        private eSpindleType m_spindleType;

        /// <summary>
        /// The angle stays at zero and the tip is not virtual. The spindle type comes from the
        /// global manager's saved value.
        /// </summary>
        public TipObject(TipManager pObject)
        {
            InitDefaultParameters();
            m_probeObject = pObject;
            m_spindleType = Core.GlobalManager.SaveSpindleType;
        }

        /// <summary>
        /// Leaves m_probeObject null, so a tip built this way must not read Radius_Nominal or call
        /// Load.
        /// </summary>
        public TipObject()
        {
            InitDefaultParameters();
            m_spindleType = Core.GlobalManager.SaveSpindleType;
        }

        public TipObject(TipManager pObject, double i_RotateAngle, bool i_isVirtualTip)
        {
            InitDefaultParameters();

            // The angle is rounded to the global number of decimal places, which matters because
            // GetEffectiveRadius compares angles with ==. For example, 44.99999 with 3 places
            // becomes 45.0.
            m_dAngleLocation = Math.Round(i_RotateAngle,(Core.GlobalManager.DecimalPlaces));

            m_isVirtual = i_isVirtualTip;
            m_probeObject = pObject;
            m_spindleType = Core.GlobalManager.SaveSpindleType;
        }

        /// <summary>
        /// Every constructor calls this first, so each tip starts with CalType.None and a zero
        /// measured radius.
        /// </summary>
        private void InitDefaultParameters()
        {
            m_tipRadiusMeasured = 0.0;

            m_tipCalType = CalType.NONE;
        }

        /// <summary>
        /// Copies only set-up values: calibration type, nominal diameter, face, nominal direction
        /// and length, angle, calibration time and point count. The target keeps its own measured
        /// radius and offset, errors, artifact settings and map. Its spindle type is taken from the
        /// global saved value, not from this tip. The diameter is built from the stored radius, not
        /// from the linear-probe override in Radius_Nominal.
        /// </summary>
        public void CopyTo(ref TipObject tip)
        {
            tip.TipCalType = m_tipCalType;
            tip.Diameter_Nominal = (m_tipRadiusNominal * 2);
            tip.Face = m_face;
            tip.Direction_Nominal = m_tipDirectionNominal;
            tip.m_tipLengthNominal = m_tipLengthNominal;
            tip.AngleLocation = m_dAngleLocation;
            tip.CalibrationTime = m_dtCalTime;
            tip.NumberOfMeasuredPoints = m_NumberOfPoints;
            tip.SpindleType = (Core.GlobalManager.SaveSpindleType);
        }

        public eSpindleType SpindleType
        {
            get { return m_spindleType; }
            set { m_spindleType = value; }
        }

        public double FeedRate
        {
            get { return m_feedRate; }
            set
            { 
                m_feedRate = value; 
            }
        }

        public double Prehit
        {
            get { return m_prehit; }
            set 
            { 
                m_prehit = value; 
            }
        }

        /// <summary>
        /// The getter returns a copy and the setter copies values in, so no caller shares the
        /// stored array. A value longer than three elements throws, and a shorter one overwrites
        /// only its leading components.
        /// </summary>
        public double[] ArtifactCenter
        {
            get
            {
                double[] result = new double[3];
                m_artifactCenter.CopyTo(result, 0);
                return result;
            }
            set
            {
                value.CopyTo(m_artifactCenter, 0);
            }
        }

        /// <summary>
        /// Same copy-in and copy-out rule as ArtifactCenter.
        /// </summary>
        public double[] ArtifactVector
        {
            get
            {
                double[] result = new double[3];
                m_artifactVector.CopyTo(result, 0);
                return result;
            }
            set
            {
                value.CopyTo(m_artifactVector, 0);
            }
        }

        /// <summary>
        /// Same copy-in and copy-out rule as ArtifactCenter.
        /// </summary>
        public double[] RotaryABC
        {
            get
            {
                double[] result = new double[3];
                m_rotaryABC.CopyTo(result, 0);
                return result;
            }
            set
            {
                value.CopyTo(m_rotaryABC, 0);
            }
        }

        public double ArtifactRadius
        {
            get { return m_artifactRadius; }
            set
            {
                m_artifactRadius = value;
            }
        }

        public string UsedWorkoffset
        {
            get { return m_usedWorkoffset; }
            set
            {
                m_usedWorkoffset = value;
            }
        }

        public bool isVirtualTip
        {
            get { return m_isVirtual; }
            set
            {
                m_isVirtual = value;
            }
        }

        public DateTime CalibrationTime
        {
            get { return m_dtCalTime; }
            set
            {
                m_dtCalTime = value;
            }
        }

        public double AngleLocation
        {
            get { return m_dAngleLocation; }
            set
            {
                m_dAngleLocation = value;
            }
        }

        /// <summary>
        /// The getter returns a normalized copy. The setter normalizes the stored vector, so any
        /// length in the value is dropped.
        /// </summary>
        private double[] Direction_Nominal
        {
            get
            {
                double[] result = new double[3];
                m_tipDirectionNominal.CopyTo(result, 0);
                NCMath.normalize(3, ref result);
                return result;
            }
            set
            {
                value.CopyTo(m_tipDirectionNominal, 0);
                NCMath.normalize(3, ref m_tipDirectionNominal);
            }
        }

        /// <summary>
        /// Same rule as Direction_Nominal, applied to the measured direction.
        /// </summary>
        private double[] Direction_Measured
        {
            get
            {
                double[] result = new double[3];
                m_tipDirectionMeasured.CopyTo(result, 0);
                NCMath.normalize(3, ref result);
                return result;
            }
            set
            {
                value.CopyTo(m_tipDirectionMeasured, 0);
                NCMath.normalize(3, ref m_tipDirectionMeasured);
            }
        }

        /// <summary>
        /// Unit direction of the tip: the measured one once calibrated, the nominal one before.
        /// </summary>
        public double[] TipDirection
        {
            get
            {
                if ( IsCalibrated )
                {
                    return Direction_Measured;
                }
                else return Direction_Nominal;
            }
        }

        /// <summary>
        /// Always built from the nominal direction, even for a calibrated tip. The direction is
        /// negated, then negated back when the signed measured length is negative. With nominal
        /// (0,0,-1) and length 50 the result is (0,0,1); with length -50 it is (0,0,-1).
        /// </summary>
        public double[] NormalVector
        {
            get
            {
                double[] result = new double[3];

                m_tipDirectionNominal.CopyTo(result, 0);
                NCMath.normalize(3, ref result);
                NCMath.dscale(3,-1,ref result);
                if (Measured_Length < 0) NCMath.dscale(3, -1, ref result);
                return result;
            }
        }

        /// <summary>
        /// The getter scales the unit direction by the nominal length. The setter splits a vector
        /// into direction and length, taking the length from NCMath.normalize's return value:
        /// (0,0,-100) gives direction (0,0,-1) and length 100.
        /// </summary>
        public double[] Probe_Offset_Nominal
        {
            get
            {
                double[] result = new double[3];
                m_tipDirectionNominal.CopyTo(result, 0);
                NCMath.dscale(3, m_tipLengthNominal, ref result);
                return result;
            }
            set
            {
                value.CopyTo(m_tipDirectionNominal, 0);
                m_tipLengthNominal = NCMath.normalize(3, ref m_tipDirectionNominal);
            }
        }

        /// <summary>
        /// Keeps the magnitude in m_tipLengthMeasured and the signed value in m_MeasuredLength.
        /// When the sign crosses between negative and non-negative (zero counts as non-negative),
        /// the measured direction is negated. For example, going from 50 to -50 flips the direction
        /// and stores 50 and -50. A positive length set after a negative one also negates a
        /// direction that was just computed.
        /// </summary>
        public double Measured_Length
        {
            get { return m_MeasuredLength; }
            set 
            {
                if ((m_MeasuredLength < 0 && value >= 0) || (m_MeasuredLength >= 0 && value < 0))
                {
                    NCMath.dscale(3, -1, ref m_tipDirectionMeasured);
                }
                m_tipLengthMeasured = Math.Abs(value);
                m_MeasuredLength = (value >= 0) ? m_tipLengthMeasured : -1 * m_tipLengthMeasured;
            }
        }

        /// <summary>
        /// Vector form of the measured offset: the unit direction times the magnitude, ignoring the
        /// sign in m_MeasuredLength. The setter resets the magnitude but leaves the signed value
        /// untouched.
        /// </summary>
        public double[] Probe_Offset_Measured
        {
            get
            {
                double[] result = new double[3];
                m_tipDirectionMeasured.CopyTo(result, 0);
                NCMath.dscale(3, m_tipLengthMeasured, ref result);
                return result;
            }
            set
            {
                value.CopyTo(m_tipDirectionMeasured, 0);
                m_tipLengthMeasured = NCMath.normalize(3, ref m_tipDirectionMeasured);
            }
        }

        /// <summary>
        /// The measured offset once calibrated, the nominal offset before.
        /// </summary>
        public double[] Probe_Offset
        {
            get
            {
                if (IsCalibrated)
                {
                    return Probe_Offset_Measured;
                }
                else return Probe_Offset_Nominal;

            }
        }

        public CalType TipCalType
        {
            get { return m_tipCalType; }
            set
            {
                m_tipCalType = value;
            }
        }

        /// <summary>
        /// When the manager's model type is eProbeType.Linear, the manager's DefinedTipRadius is
        /// returned instead of the stored value. The setter always writes the stored value.
        /// </summary>
        public double Radius_Nominal
        {
			get 
            {
                if(m_probeObject.ModelType == eProbeType.Linear)
            	{
                    return m_probeObject.DefinedTipRadius;
            	}
                else
                {
					return m_tipRadiusNominal;
                }
            }
            set
            {
                m_tipRadiusNominal = value;
            }
        }

        /// <summary>
        /// The getter goes through Radius_Nominal, so it follows the linear-probe override. The
        /// setter halves the value into the stored radius, e.g. 6 gives 3.
        /// </summary>
        public double Diameter_Nominal
        {
            get
            {
                return Radius_Nominal * 2;
            }
            set
            {
                m_tipRadiusNominal = value / 2;
            }
        }

        public double Radius_Measured
        {
            get { return m_tipRadiusMeasured; }
            set
            {
                m_tipRadiusMeasured = value;
            }
        }

        /// <summary>
        /// The diameter is always twice the measured radius, e.g. setting 4 stores 2.
        /// </summary>
        public double Diameter_Measured
        {
            get
            {
                return m_tipRadiusMeasured * 2;
            }
            set
            {
                m_tipRadiusMeasured = value / 2;
            }
        }

        public double FormError
        {
            get { return m_formError; }
            set
            {
                m_formError = value;
            }
        }

        public double Radial_Error
        {
            get { return m_radialError; }
            set
            {
                m_radialError = value;
            }
        }

        public double Tangential_Error
        {
            get { return m_tangentialError; }
            set
            {
                m_tangentialError = value;
            }
        }

        public double Axial_Error
        {
            get { return m_axialError; }
            set
            {
                m_axialError = value;
            }
        }

        /// <summary>
        /// The measured radius once calibrated, the nominal radius before. TipLengthEnd builds on
        /// this value.
        /// </summary>
        public double TipRadius
        {
            get
            {
                if (IsCalibrated)
                {
                    return Radius_Measured;
                }
                else return Radius_Nominal;
            }
        }

        public double NominalLength
        {
            get
            {
                return m_tipLengthNominal;
            }
            set
            {
                m_tipLengthNominal = value;
            }
        }

        /// <summary>
        /// Once calibrated, this returns the measured length with its sign rebuilt from
        /// m_MeasuredLength; before that, the nominal length. The setter does nothing for an
        /// uncalibrated tip. For a calibrated tip it changes only the magnitude and keeps the
        /// stored sign.
        /// </summary>
        public double TipLengthCenter
        {
            get
            {
                if (IsCalibrated)
                {
                    return (Measured_Length >= 0) ? m_tipLengthMeasured : (-1 * m_tipLengthMeasured);
                }
                else
                {
                    return NominalLength;
                }
            }
            set
            {
                if (IsCalibrated)
                {
                    m_tipLengthMeasured = value;
                }
            }
        }

        /// <summary>
        /// Length to the end of the tip: centre length plus the current radius, e.g. 50 + 2 = 52.
        /// Setting 52 with radius 2 stores 50 through TipLengthCenter, so it has no effect on an
        /// uncalibrated tip.
        /// </summary>
        public double TipLengthEnd
        {
            get
            {
                return (TipLengthCenter + TipRadius);
            }
            set
            {
                TipLengthCenter = (value - TipRadius);
            }
        }

        public int NumberOfMeasuredPoints
        {
            get { return m_NumberOfPoints; }
            set { m_NumberOfPoints = value; }
        }

        public bool UseVectorComp
        {
            get { return m_useVectorComp; }
        }

        /// <summary>
        /// A tip counts as calibrated when the year of its calibration time is past the fixed
        /// threshold. Both calibrations set the time to DateTime.Now, and the loads copy it from
        /// storage.
        /// </summary>
        public bool IsCalibrated
        {
            get { return m_dtCalTime.Year > 2010; }
        }

        public MeasurementFace Face
        {
            get { return m_face; }
            set { m_face = value; }
        }

        /// <summary>
        /// Error map from the last calibration or load. It may be null.
        /// </summary>
        public VectorCompensation VectorMap
        {
            get { return m_vectorCompNew;}
        }

        /// <summary>
        /// Sets only the flag; it neither builds nor clears the map.
        /// </summary>
        public void setUseVectorCompValue(bool value)
        {
            m_useVectorComp = value;
        }

        public void setVectorComp(VectorCompensation vectorComp)
        {
            m_vectorCompNew = vectorComp;
        }

        /// <summary>
        /// To perform an Stylus/Tool/Workpiece  calibration based on center and radius of the tip.
        /// This is used for a Ring Gage calibration or a Tool Setter calibration. The height is set by the normal vector.
        /// </summary>
        /// <param name="measuredCenter">Measured Center of Probe tip</param>
        /// <param name="measuredRadius">Measured Radius of tip</param>
        /// <param name="normal">Normal vector of tip</param>
        /// <param name="pointBuffer">Points measured during the calibration</param>
        public bool ComputeRingCalibration( double[] measuredCenter, double measuredRadius,
                                              double[] normal, ref CommandPointBuffer pointBuffer )
        {
            // The map's frame is built from the ring normal. SaveTipData and Save store it
            // alongside the map.
            m_calibrationTransform = new Transform(normal);

            // Inside a ring, the probed centre path is smaller than the ring by the tip radius. A
            // ring radius of 25 and a measured radius of 23 give a tip radius of 2.
            m_tipRadiusMeasured = m_artifactRadius - measuredRadius;

            // Shifts the measured centre by the tip radius against the normal before the offset is
            // taken from it.
            NCMath.delta(measuredCenter, -m_tipRadiusMeasured, normal, ref measuredCenter);

            // The offset points from the shifted centre to the artifact centre. The sphere
            // calibration takes the opposite order.
            m_tipDirectionMeasured[0] = m_artifactCenter[0] - measuredCenter[0];
            m_tipDirectionMeasured[1] = m_artifactCenter[1] - measuredCenter[1];
            m_tipDirectionMeasured[2] = m_artifactCenter[2] - measuredCenter[2];
            // normalize turns the offset into a unit vector and returns its length. Assigning
            // through Measured_Length negates the new direction if the previous signed length was
            // negative.
            Measured_Length = m_tipLengthMeasured = NCMath.normalize(3, ref m_tipDirectionMeasured);

            // Save Actual Artifact Center
            measuredCenter.CopyTo(m_actualCenter, 0);
            m_useVectorComp = false;

            // The time is set here, before the map is built, so the tip already counts as
            // calibrated while the map is filled.
            m_dtCalTime = DateTime.Now;
            // One slot more than the buffer holds, for the axial entry written after the loop; 24
            // buffered points give 25 slots.
            m_NumberOfPoints = (pointBuffer.NumberPoints + 1);

            // Minimum points needed for Vector Comp = 12
            // Each point is appended twice [1F + 1R], so, minimum size is 24
            // With one additional point, we make the size of the array at least 25
            // If the point count is lower than 25, discard the Uncomped array
            if (m_NumberOfPoints >= 25)
            {
                m_useVectorComp = true;

                // IndexOffset and Normal name the two components kept in each error vector, and
                // Cylindrical names the one set to zero. The defaults match the right and left
                // faces: X and Y are kept and Z is zeroed. Any face not listed below also uses
                // them.
                int IndexOffset = 0;
                int Normal = 1;
                int Cylindrical = 2;

                // Tool Setter: Bottom face - X and Y, normal is Z
                // Cylindrical Ring Gage: Bottom face - X and Y, normal is Z
                switch (m_face)
                {
                    // Bottom and internal-hole faces keep Y and Z and zero X.
                    case MeasurementFace.BottomFace:
                    case MeasurementFace.InternalHoleFace:
                        IndexOffset = 1; 
                        Normal = 2;
                        Cylindrical = 0;
                        break;
                    // Lathe face
                    // This requires the 3rd vector be set to the X
                    case MeasurementFace.FrontFace:
                    // Front and back faces keep Z and X and zero Y.
                    case MeasurementFace.BackFace:
                        IndexOffset = 2;
                        Normal = 0;
                        Cylindrical = 1;
                        break;
                    // Right Face
                    // This requires 3rd vector be set to Y
                    case MeasurementFace.RightFace:
                    case MeasurementFace.LeftFace:
                        IndexOffset = 0; 
                        Normal = 1;
                        Cylindrical = 2;
                        break;
                }

                // true marks a ring map, matching LoadTipData and Load, which pass true only for
                // CalType.Ring.
                m_vectorCompNew = new VectorCompensation(m_NumberOfPoints, true);

                double[] uncompPoint = new double[3] { 0.0, 0.0, 0.0 };
                double[] vector = new double[3];
                // One entry per buffered point, with i running from 0 to NumberPoints - 1.
                for (int i = 0; i < (m_NumberOfPoints - 1); i++)
                {
                    pointBuffer.GetUncompedPoint(i, ref uncompPoint);

                    // Vector from the point to the centre within the face's plane. normalize
                    // returns its length and leaves the unit direction for the map.
                    vector[IndexOffset] = measuredCenter[IndexOffset] - uncompPoint[IndexOffset];
                    vector[Normal] = measuredCenter[Normal] - uncompPoint[Normal];
                    vector[Cylindrical] = 0.0;
                    // The form error is the measured radius minus that in-plane distance: 23
                    // against 22.998 gives +0.002.
                    double formError = (measuredRadius - NCMath.normalize(3, ref vector));

                    Bugout.WriteFile(DebugLevels.Command, "    UnComped " + i.ToString() + "  " + uncompPoint[0].ToString() + " " + uncompPoint[1].ToString() + " " + uncompPoint[2].ToString());
                    Bugout.WriteFile(DebugLevels.Command, "    Vector   " + i.ToString() + "V " + vector[0].ToString() + " " + vector[1].ToString() + " " + vector[2].ToString()+ " FE " + formError.ToString());
                    m_vectorCompNew.DefineError(i, vector, formError);                   

                }
                // Now do the last one.
                int endIdx = m_NumberOfPoints - 1;
                // The extra last entry is a unit vector along the zeroed axis with zero error,
                // e.g. (0,0,1) for a right face.
                vector[IndexOffset] = 0.0;
                vector[Normal] = 0.0;
                vector[Cylindrical] = 1.0;

                double finalFormError = 0.0;
                m_vectorCompNew.DefineError(endIdx, vector, finalFormError);
            }

            m_isVirtual = false;
            // Returns whether a map was built. With fewer than 25 slots the flag stays false and
            // m_vectorCompNew keeps whatever it held before.
            return m_useVectorComp;
        }

        /// <summary>
        /// Sets the measured tip offset from an artifact center and a measured center.
        /// </summary>
        /// <param name="artifactCenter"></param>
        /// <param name="measuredCenter"></param>
        public void UpdateTipOffset(double[] artifactCenter, double[] measuredCenter)
        {
            // Same offset rule as the ring calibration (artifact minus measured) and the same
            // Measured_Length sign rule. Radius, calibration time and map are left unchanged.
            m_tipDirectionMeasured[0] = artifactCenter[0] - measuredCenter[0];
            m_tipDirectionMeasured[1] = artifactCenter[1] - measuredCenter[1];
            m_tipDirectionMeasured[2] = artifactCenter[2] - measuredCenter[2];
            Measured_Length = m_tipLengthMeasured = NCMath.normalize(3, ref m_tipDirectionMeasured);
        }

        /// <summary>
        /// To perform a Stylus/Tool/Workpiece  calibration based on a sphere.
        /// </summary>
        /// <param name="measuredCenter">Measured Center of sphere</param>
        /// <param name="measuredRadius">Measured Radius of tip</param>
        /// <param name="pointBuffer">Points measured during the calibration</param>
        public bool ComputeCalibration(double[] measuredCenter, double measuredRadius, ref CommandPointBuffer pointBuffer)
        {
            //Compute the prime axis direction of current angle
            double[] wristaxis = new double[3] { 0, 0, 1 };
            // The wrist axis starts as Z and is replaced by the machine's nominal wrist vector for
            // this tip's angle. The map's frame is built from it.
            Core.MachineManager.GetNominalMillturnWristVector(AngleLocation, ref wristaxis);
            m_calibrationTransform = new Transform(wristaxis);

            Bugout.WriteFile(DebugLevels.Command, "ComputeCalibration Artifact " + m_artifactCenter[0].ToString() + " " + m_artifactCenter[1].ToString() + " " + m_artifactCenter[2].ToString() + " R " + m_artifactRadius.ToString());
            Bugout.WriteFile(DebugLevels.Command, "ComputeCalibration Measured " + measuredCenter[0].ToString() + " " + measuredCenter[1].ToString() + " " + measuredCenter[2].ToString() + " R " + measuredRadius.ToString());

            // On a sphere, the probed centre path is larger than the sphere by the tip radius. A
            // measured radius of 13.7 against a 12.7 sphere gives a tip radius of 1.0.
            m_tipRadiusMeasured = measuredRadius - m_artifactRadius;
            // Here the offset is measured centre minus artifact centre, the reverse of the ring
            // case.
            NCMath.vminus(3,measuredCenter,m_artifactCenter,ref m_tipDirectionMeasured);
            Bugout.WriteFile(DebugLevels.Command, "ComputeCalibration Offset " + m_tipDirectionMeasured[0].ToString() + " " + m_tipDirectionMeasured[1].ToString() + " " + m_tipDirectionMeasured[2].ToString() + " PR " + m_tipRadiusMeasured.ToString());
            // Same normalize step and Measured_Length sign rule as in the ring calibration.
            Measured_Length = m_tipLengthMeasured = NCMath.normalize(3, ref m_tipDirectionMeasured);

            // Save Actual Sphere Center
            measuredCenter.CopyTo(m_actualCenter, 0);
            m_useVectorComp = false;

            // Unlike the ring case there is no extra axial slot, so 25 buffered points are needed
            // for a map.
            m_NumberOfPoints = pointBuffer.NumberPoints;

            // Minimum points needed for Vector Comp = 12
            // If the point count is lower than 25, discard the Uncomped array
            if (m_NumberOfPoints >= 25)
            {
                m_useVectorComp = true;

                // false marks a sphere map.
                m_vectorCompNew = new VectorCompensation(m_NumberOfPoints, false);

                double[] uncompPoint = new double[3] { 0.0, 0.0, 0.0 };
                double[] vector = new double[3];
                // Define Error Inside vector comp
                for (int i = 0; i < m_NumberOfPoints; i++)
                {
                    pointBuffer.GetUncompedPoint(i, ref uncompPoint);

                    // Full 3-D vector from the point to the measured centre.
                    NCMath.vminus(3, measuredCenter, uncompPoint, ref vector);
                    // The form error is distance minus measured radius, the reverse sign of the
                    // ring case. A point 13.701 from the centre against a radius of 13.7 gives
                    // +0.001.
                    double formError = (NCMath.normalize(3, ref vector) - measuredRadius);

                    Bugout.WriteFile(DebugLevels.Command, "    UnComped " + i.ToString() + "  " + uncompPoint[0].ToString() + " " + uncompPoint[1].ToString() + " " + uncompPoint[2].ToString());
                    Bugout.WriteFile(DebugLevels.Command, "    Vector   " + i.ToString() + "V " + vector[0].ToString() + " " + vector[1].ToString() + " " + vector[2].ToString()+ " FE " + formError.ToString());
                    m_vectorCompNew.DefineError(i, vector, formError);
                }
            }

            m_isVirtual = false;
            // The time is set only after the map is built, so here the tip becomes calibrated at
            // the very end.
            m_dtCalTime = DateTime.Now;
            return m_useVectorComp;
        }

        /// <summary>
        /// Returns the radius to use when probing along ijk. If the TipManager finds no compensated
        /// tip, this tip's measured radius is returned unchanged. Otherwise the found tip's
        /// measured radius is used, plus its map's error for ijk. At the same angle, ijk is looked
        /// up directly. At a different angle on a machine with wrists, ijk is first rotated about
        /// the wrist axis by the angle difference. At a different angle with no wrists, the error
        /// stays zero.
        /// </summary>
        public double GetEffectiveRadius(double[] ijk)
        {
            TipManager tipManager = Core.TipManager;

            TipObject fullCalTip = null;
            double result = m_tipRadiusMeasured;

            if (!tipManager.FindCompensatedTip(this, ref fullCalTip))
            {
                return result;
            }

            result = fullCalTip.Radius_Measured;
            Bugout.WriteFile(DebugLevels.Error, "[Vector Comp]Find a fully calibrated tip at angle {0}", fullCalTip.AngleLocation);
            
            // Get the error vector
            double[] error = new double[3];
            ijk.CopyTo(error, 0);
            

            Bugout.WriteFile(DebugLevels.Error, "[Vector Comp]Error Vector is {0}", ijk);
            Bugout.WriteFile(DebugLevels.Error, "[Vector Comp]Current Tip Angle is {0}, IsFullyCalibrated={1}", this.AngleLocation, this.m_useVectorComp.ToString());

            MachineManager machine = Core.MachineManager;
            double vecErrorComp = 0.0;
            // Exact == comparison; this is why the constructor rounds angles.
            if (this.AngleLocation == fullCalTip.AngleLocation)
            {
                vecErrorComp = fullCalTip.VectorMap.GetError(error);

                Bugout.WriteFile(DebugLevels.Error, "[Vector Comp]Error Vector is compensated by same tip, err is {0}", vecErrorComp);
                Bugout.WriteFile(DebugLevels.Command,
                    string.Format("Vector Comp returned Adjustment {0} For Vector {1} {2} {3}",
                        vecErrorComp, error[0], error[1], error[2]
                    )
                );
            }
            else if (machine.NumWrists > 0)
            {
                double calAngle = fullCalTip.AngleLocation;
                MachineManager machineMgr = Core.MachineManager;
                RotaryDirection wristCalDirection = RotaryDirection.NONE;
                machineMgr.GetWristAxisRotDirection(ref wristCalDirection);
                // Example: a tip calibrated at 90 and this tip at 0 give 90, and a negative wrist
                // rotation direction turns it into -90.
                double deltaWristAngle = calAngle - this.AngleLocation;

                int dir = wristCalDirection == RotaryDirection.Nagative ? -1 : 1;

                // Rotates ijk in the plane about the wrist axis index, so the lookup uses the
                // direction as the calibrated tip would see it.
                NCMath.RotateVector2D(machineMgr.GetWristAxisIndex(), ijk, deltaWristAngle * dir, ref ijk);

                Bugout.WriteFile(DebugLevels.Error, "[Vector Comp]Error Vector is rotated to {0}", ijk);

                vecErrorComp = fullCalTip.VectorMap.GetError(ijk);
                result = fullCalTip.Radius_Measured;
            }

            Bugout.WriteFile(DebugLevels.Error, "[Vector Comp]Measured Tip Radius is {0}, Finally the error value is {1}", result, vecErrorComp);
            // Example: a radius of 1.0 and a map error of 0.002 give 1.002.
            return (result + vecErrorComp);
        }


        /// <summary>
        /// Fills a TipParameters record for storage. Artifact, work offset, rotary and motion
        /// settings are written only for a calibrated tip; the rest always. Always returns true.
        /// </summary>
        public bool SaveTipData(ref ProbeDataProvider.TipParameters tipParam)
        {
            if (IsCalibrated)
            {
                tipParam.settings.artifact.Center = GlobalUtility.FormatStatValue(m_artifactCenter, 6);
                tipParam.settings.artifact.Vector = GlobalUtility.FormatStatValue(m_artifactVector, 6);
                tipParam.settings.artifact.Radius = GlobalUtility.FormatStatValue(m_artifactRadius, 6);
                tipParam.settings.UsedWorkOffset = m_usedWorkoffset;
                tipParam.settings.artifact.RotaryABC = GlobalUtility.FormatStatValue(m_rotaryABC, 6);
                tipParam.settings.FeedRate = GlobalUtility.FormatStatValue(m_feedRate, 6);
                tipParam.settings.Prehit = GlobalUtility.FormatStatValue(m_prehit, 6);
            }

            tipParam.ProbeCalType = m_tipCalType;

            tipParam.PrimaryAxisAngle = GlobalUtility.FormatStatValue(m_dAngleLocation,6);
            tipParam.CalibrationTime = m_dtCalTime;
            tipParam.UseVectorComp = m_useVectorComp;
            tipParam.NumberOfMeasuredPoints = m_NumberOfPoints;

            // No secondary axis angle is kept, so it is always 0.
            tipParam.SecondaryAxisAngle = 0;

            // Both branches yield the signed Measured_Length, so the sign survives a save and
            // load.
            tipParam.MeasuredLength = (m_tipLengthMeasured != Measured_Length) ? Measured_Length : m_tipLengthMeasured;
            Bugout.WriteFile(DebugLevels.Error, "[Tip Measured Length] m_tipLengthMeasured = {0}, Measured_Length = {1}", 
                m_tipLengthMeasured, Measured_Length);
            tipParam.MeasuredRadius = GlobalUtility.FormatStatValue(m_tipRadiusMeasured, 6);
            tipParam.MeasuredOffset = GlobalUtility.FormatStatValue(Probe_Offset_Measured, 6);
            tipParam.FormError = GlobalUtility.FormatStatValue(m_formError, 6);
            tipParam.AxialError = GlobalUtility.FormatStatValue(m_axialError, 6);
            tipParam.RadialError = GlobalUtility.FormatStatValue(m_radialError, 6);
            tipParam.TangentialError = GlobalUtility.FormatStatValue(m_tangentialError, 6);

            // When there is no map, or an empty one, VectorErrors is nulled so that LoadTipData
            // builds no map.
            if (m_vectorCompNew != null && m_vectorCompNew.ErrorMap != null && m_vectorCompNew.ErrorMap.Length > 0)
            {
                tipParam.vectorComp.transform.Origin = GlobalUtility.FormatStatValue(m_calibrationTransform.Origin, 6);
                tipParam.vectorComp.transform.XVector = GlobalUtility.FormatStatValue(m_calibrationTransform.XVector, 6);
                tipParam.vectorComp.transform.YVector = GlobalUtility.FormatStatValue(m_calibrationTransform.YVector, 6);
                tipParam.vectorComp.transform.ZVector = GlobalUtility.FormatStatValue(m_calibrationTransform.ZVector, 6);

                tipParam.vectorComp.SetVectorErrorMap(m_vectorCompNew.ErrorMap);
            }
            else
            {
                tipParam.vectorComp.VectorErrors = null;
            }

            return true;
        }

        /// <summary>
        /// Reverse of SaveTipData. The calibration time is read first because IsCalibrated decides
        /// whether artifact settings are read; an uncalibrated tip keeps its current ones. Always
        /// returns true.
        /// </summary>
        public bool LoadTipData(ref ProbeDataProvider.TipParameters tipParam)
        {
            m_tipCalType = tipParam.ProbeCalType;
            m_dAngleLocation = tipParam.PrimaryAxisAngle;
            m_dtCalTime = tipParam.CalibrationTime;
            // The nominal radius is the probe definition's, read into the manager before the tips.
            m_tipRadiusNominal = m_probeObject.DefinedTipRadius;

            // NCGT-8935 - Have to load the calibration results early to prevent a brand new tool setter from having an invalid calibration
            if (IsCalibrated)
            {
                // Fresh arrays are built from the first three stored values, so the record's
                // arrays are never shared.
                m_artifactCenter = new double[3] 
                    { tipParam.settings.artifact.Center[0], tipParam.settings.artifact.Center[1], tipParam.settings.artifact.Center[2] };
                m_artifactVector = new double[3] 
                    { tipParam.settings.artifact.Vector[0], tipParam.settings.artifact.Vector[1], tipParam.settings.artifact.Vector[2] };
                m_artifactRadius = tipParam.settings.artifact.Radius;
                m_usedWorkoffset = tipParam.settings.UsedWorkOffset;
                m_rotaryABC = new double[3] 
                    { tipParam.settings.artifact.RotaryABC[0], tipParam.settings.artifact.RotaryABC[1], tipParam.settings.artifact.RotaryABC[2] };
                m_prehit = tipParam.settings.Prehit;
                m_feedRate = tipParam.settings.FeedRate;
            }

            m_spindleType = (eSpindleType)tipParam.TipSpindleType;

            m_useVectorComp = tipParam.UseVectorComp;
            m_NumberOfPoints = tipParam.NumberOfMeasuredPoints;

            // The signed length is stored directly, bypassing the Measured_Length setter, so the
            // stored direction is not flipped.
            double measuredLength = tipParam.MeasuredLength;
            m_tipLengthMeasured = Math.Abs(measuredLength);
            m_MeasuredLength = measuredLength;

                m_tipRadiusMeasured = tipParam.MeasuredRadius;

                // This setter recomputes the magnitude from the stored offset, replacing the value
                // just read. The sign read from the record stays in m_MeasuredLength.
                Probe_Offset_Measured = tipParam.MeasuredOffset;

                // The nominal direction and length are also taken from the measured offset.
                Probe_Offset_Nominal = tipParam.MeasuredOffset;

                m_formError = tipParam.FormError;
                m_axialError = tipParam.AxialError;
                m_radialError = tipParam.RadialError;
                m_tangentialError = tipParam.TangentialError;

            // The map is rebuilt only if the flag is set and errors were stored. Otherwise
            // m_vectorCompNew keeps its previous value.
            if ( m_useVectorComp ) 
            {
                if (tipParam.vectorComp.VectorErrors != null)
                {
                    double[] Origin = new double[3] { 0.0, 0.0, 0.0 };
                    double[] XVector = new double[3] { 0.0, 0.0, 0.0 };
                    double[] YVector = new double[3] { 0.0, 0.0, 0.0 };
                    double[] ZVector = new double[3] { 0.0, 0.0, 0.0 };

                    Origin = tipParam.vectorComp.transform.Origin;
                    XVector = tipParam.vectorComp.transform.XVector;
                    YVector = tipParam.vectorComp.transform.YVector;
                    ZVector = tipParam.vectorComp.transform.ZVector;

                    m_calibrationTransform.Set(Origin, XVector, YVector, ZVector);

                    // The ring flag follows the calibration type, as in the calibrations.
                    m_vectorCompNew = new VectorCompensation( tipParam.vectorComp.VectorErrors.Length,
                                (m_tipCalType == CalType.RING) ? true : false );
                    m_vectorCompNew.SetupErrorMap(tipParam.vectorComp.VectorErrors);
                }
            }

            return true;
        }

        /// <summary>
        /// Writes the calibration time, errors, radii, lengths, offset directions, point count and
        /// type under xmlElem. The transform and map are written only when vector compensation is
        /// on. Artifact settings are not written here; Load gets them from the manager.
        /// </summary>
        public void Save(XmlDocument xmlDoc, XmlElement xmlElem)
        {
            Utilities.XMLUtilities.AddAttribute(xmlDoc, xmlElem, "CalTime", m_dtCalTime, true);
            Utilities.XMLUtilities.CreateElement(xmlDoc, xmlElem, "UsingVectorCompensation", "Value", m_useVectorComp);
            Utilities.XMLUtilities.CreateElement(xmlDoc, xmlElem, "FormError", "Measured", m_formError);
            Utilities.XMLUtilities.CreateElement(xmlDoc, xmlElem, "AxialError", "Measured", m_axialError);
            Utilities.XMLUtilities.CreateElement(xmlDoc, xmlElem, "RadialError", "Measured", m_radialError);
            Utilities.XMLUtilities.CreateElement(xmlDoc, xmlElem, "TangentialError", "Measured", m_tangentialError);
            XmlElement newElem = Utilities.XMLUtilities.CreateElement(xmlDoc, xmlElem, "Radius", "Nominal", m_tipRadiusNominal);
            Utilities.XMLUtilities.AddAttribute(xmlDoc, newElem, "Measured", m_tipRadiusMeasured, true);
            newElem = Utilities.XMLUtilities.CreateElement(xmlDoc, xmlElem, "Length", "Nominal", m_tipLengthNominal);
            // Only the magnitude is written; the sign in m_MeasuredLength is not.
            Utilities.XMLUtilities.AddAttribute(xmlDoc, newElem, "Measured", m_tipLengthMeasured, true);


            newElem = Utilities.XMLUtilities.AddElement(xmlDoc, xmlElem, "TipOffset");
            // Directions are written as stored, while their lengths go in the Length element.
            Utilities.XMLUtilities.AddAttribute(xmlDoc, newElem, "Nominal", m_tipDirectionNominal, true, 3);
            Utilities.XMLUtilities.AddAttribute(xmlDoc, newElem, "Measured", m_tipDirectionMeasured, true, 3);

            Utilities.XMLUtilities.CreateElement(xmlDoc, xmlElem, "NumberOfMeasuredPoints", "Value", m_NumberOfPoints);
            newElem = Utilities.XMLUtilities.AddElement(xmlDoc, xmlElem, "CalType");
            Utilities.XMLUtilities.AddAttribute(xmlDoc, newElem, "Type", m_tipCalType.ToString(), true);

            if (m_useVectorComp)
            {
                newElem = Utilities.XMLUtilities.AddElement(xmlDoc, xmlElem, "Transform");
                Utilities.XMLUtilities.AddAttribute(xmlDoc, newElem, "Origin", m_calibrationTransform.Origin, true, 3);
                Utilities.XMLUtilities.AddAttribute(xmlDoc, newElem, "XVector", m_calibrationTransform.XVector, true, 3);
                Utilities.XMLUtilities.AddAttribute(xmlDoc, newElem, "YVector", m_calibrationTransform.YVector, true, 3);
                Utilities.XMLUtilities.AddAttribute(xmlDoc, newElem, "ZVector", m_calibrationTransform.ZVector, true, 3);

                if (m_vectorCompNew != null)
                {
                    newElem = Utilities.XMLUtilities.AddElement(xmlDoc, xmlElem, "VectorCompensation");
                    m_vectorCompNew.Save(xmlDoc, newElem);
                }
            }
        }

        /// <summary>
        /// Reads what Save writes, with version gates for older files. Needs m_probeObject: the tip
        /// pushes its nominal radius to the manager and takes artifact settings back from it.
        /// </summary>
        public void Load(XmlDocument xmlDoc, XmlElement xmlElem, int version)
        {
            Utilities.XMLUtilities.GetAttribute(xmlDoc, xmlElem, "CalTime", ref m_dtCalTime);
            Utilities.XMLUtilities.GetElementValue(xmlDoc, xmlElem, "UsingVectorCompensation", "Value", out m_useVectorComp);
            Utilities.XMLUtilities.GetElementValue(xmlDoc, xmlElem, "FormError", "Measured", out m_formError);
            Utilities.XMLUtilities.GetElementValue(xmlDoc, xmlElem, "AxialError", "Measured", out m_axialError);
            Utilities.XMLUtilities.GetElementValue(xmlDoc, xmlElem, "RadialError", "Measured", out m_radialError);
            Utilities.XMLUtilities.GetElementValue(xmlDoc, xmlElem, "TangentialError", "Measured", out m_tangentialError);
            Utilities.XMLUtilities.GetElementValue(xmlDoc, xmlElem, "Radius", "Nominal", out m_tipRadiusNominal);
            // Pushes the nominal radius to the manager, whose DefinedTipRadius is what
            // Radius_Nominal returns for linear probes.
            m_probeObject.DefinedTipRadius = m_tipRadiusNominal;
            Utilities.XMLUtilities.GetElementValue(xmlDoc, xmlElem, "Radius", "Measured", out m_tipRadiusMeasured);
            double tipOffsetAndPivotSum = 0;

            // From version 2 on, lengths are stored directly.
            if (version >= 2)
            {
                Utilities.XMLUtilities.GetElementValue(xmlDoc, xmlElem, "Length", "Nominal", out m_tipLengthNominal);
                Utilities.XMLUtilities.GetElementValue(xmlDoc, xmlElem, "Length", "Measured", out m_tipLengthMeasured);

                // Before version 5, a pivot distance was stored separately; it is kept only on
                // mill-turn machines.
                if (version < 5)
                {
                    Utilities.XMLUtilities.GetElementValue(xmlDoc, xmlElem, "Distance", "Pivot", out tipOffsetAndPivotSum);
                }

                if (!Core.MachineManager.isMillTurn())
                {
                    tipOffsetAndPivotSum = 0;
                }

                Utilities.XMLUtilities.GetElementValue(xmlDoc, xmlElem, "TipOffset", "Nominal", ref m_tipDirectionNominal);
                Utilities.XMLUtilities.GetElementValue(xmlDoc, xmlElem, "TipOffset", "Measured", ref m_tipDirectionMeasured);
            }
            else
            {
                // Before version 2, lengths come from the offset vectors: normalize returns each
                // length and leaves a unit direction.
                Utilities.XMLUtilities.GetElementValue(xmlDoc, xmlElem, "Length", "Nominal", out m_tipLengthNominal);
                Utilities.XMLUtilities.GetElementValue(xmlDoc, xmlElem, "TipOffset", "Nominal", ref m_tipDirectionNominal);
                Utilities.XMLUtilities.GetElementValue(xmlDoc, xmlElem, "TipOffset", "Measured", ref m_tipDirectionMeasured);

                tipOffsetAndPivotSum = 0;

                m_tipLengthNominal = NCMath.normalize(3, ref m_tipDirectionNominal);
                m_tipLengthMeasured = NCMath.normalize(3, ref m_tipDirectionMeasured);
            }

            // Versions 3 and 4 add the pivot distance to both lengths, so 50 with a pivot of 120
            // becomes 170. Version 2 reads the distance but never adds it.
            if (version > 2 && version < 5)
            {
                m_tipLengthNominal += tipOffsetAndPivotSum;
                m_tipLengthMeasured += tipOffsetAndPivotSum;
            }

            Utilities.XMLUtilities.GetElementValue(xmlDoc, xmlElem, "NumberOfMeasuredPoints", "Value", out m_NumberOfPoints);

            string type;
            // The type is parsed only if present. Enum.Parse throws on an unknown name, and
            // nothing here catches it.
            if (Utilities.XMLUtilities.GetElementValue(xmlDoc, xmlElem, "CalType", "Type", out type))
            {
                m_tipCalType = (CalType)Enum.Parse(typeof(CalType), type);
            }

			// load onto the current tip
			if ( IsCalibrated ) 
			{
				// For a calibrated tip, the manager loads the artifact tool for this type and
				// hands back its centre, radius and work offset, which replace this tip's values.
				m_probeObject.LoadArtifactTool(m_tipCalType);

                double[] center;
                double  radius;
                string usedWorkoffset;
                m_probeObject.GetArtifactSettingsFromOldFile(out center, out radius, out usedWorkoffset);
                center.CopyTo(m_artifactCenter,0);
                m_artifactRadius = radius;
                m_usedWorkoffset = usedWorkoffset;
            }

            if (m_useVectorComp)
            {
                // The transform is stored only from version 7 on; older files leave the current
                // transform in place.
                if (version > 6)
                {
                    double[] Origin = new double[3] { 0.0, 0.0, 0.0 };
                    double[] XVector = new double[3] { 0.0, 0.0, 0.0 };
                    double[] YVector = new double[3] { 0.0, 0.0, 0.0 };
                    double[] ZVector = new double[3] { 0.0, 0.0, 0.0 };

                    Utilities.XMLUtilities.GetElementValue(xmlDoc, xmlElem, "Transform", "Origin", ref Origin);
                    Utilities.XMLUtilities.GetElementValue(xmlDoc, xmlElem, "Transform", "XVector", ref XVector);
                    Utilities.XMLUtilities.GetElementValue(xmlDoc, xmlElem, "Transform", "YVector", ref YVector);
                    Utilities.XMLUtilities.GetElementValue(xmlDoc, xmlElem, "Transform", "ZVector", ref ZVector);

                    m_calibrationTransform.Set(Origin, XVector, YVector, ZVector);
                }

                // The map is read from the VectorCompensation child, with the version choosing its
                // layout. The ring flag follows the calibration type.
                XmlElement elem = Utilities.XMLUtilities.GetElement(xmlDoc, xmlElem, "VectorCompensation");
                bool isRing = false;
                if (m_tipCalType == CalType.RING)
                {
                    isRing = true;
                }
                m_vectorCompNew = new VectorCompensation( isRing );
                m_vectorCompNew.Load(xmlDoc, elem, version);
            }            
        }

        /// <summary>
        /// Reads an old probe element into this tip's fields and builds a new single-tip probe
        /// document from them. Values an old version lacks keep the tip's current values or fall
        /// back to global settings. Any exception is logged and gives false. xmlDoc stays null only
        /// if the exception came before the new document was created.
        /// </summary>
        public bool ConvertOldFormat(XmlDocument xmlOldDoc, XmlElement xmlOldElem, out XmlDocument xmlDoc)
        {
            bool retVal = false;
            string fileName = string.Empty;
            int pocketNum = 0;
            double feedRate = 0;
            double prehit = 0;
            string usedWorkOffset = string.Empty;
            string instructionFile = string.Empty;

			xmlDoc = null;

            try
            {
                XmlElement elem;
                int oldFileVersion = 0;
                // Every read below is gated on this version.
                Utilities.XMLUtilities.GetAttribute(xmlOldDoc, xmlOldElem, "FileVersion", out oldFileVersion);
                int numberOfPoints = 0;
                string type = string.Empty;

                if (oldFileVersion > 7)
                {
                    Utilities.XMLUtilities.GetAttribute(xmlOldDoc, xmlOldElem, "ProbeFileName", out fileName);
                }

                if (oldFileVersion > 0)
                {
                    Utilities.XMLUtilities.GetAttribute(xmlOldDoc, xmlOldElem, "CalibrationDate", ref m_dtCalTime);
                }

                Utilities.XMLUtilities.GetAttribute(xmlOldDoc, xmlOldElem, "UsingVectorCompensation", ref m_useVectorComp);

                if (oldFileVersion > 11)
                {
                    Utilities.XMLUtilities.GetAttribute(xmlOldDoc, xmlOldElem, "ProbePocket", out pocketNum);
                }

                // From version 15 a single form error is stored. Versions 12 to 14 kept one per
                // artifact and the larger is used, so ring 0.003 and sphere 0.002 give 0.003.
                // Older files keep the current value.
                if (oldFileVersion > 14)
                {
                    elem = Utilities.XMLUtilities.GetElement(xmlOldDoc, xmlOldElem, "FormError");
                    Utilities.XMLUtilities.GetAttribute(xmlOldDoc, elem, "Measured", out m_formError);
                }
                else
                {
                    if (oldFileVersion > 11)
                    {
                        double artifactSphereFormError = 0;
                        double artifactRingFormError = 0;

                        elem = Utilities.XMLUtilities.GetElement(xmlOldDoc, xmlOldElem, "FormError");
                        Utilities.XMLUtilities.GetAttribute(xmlOldDoc, elem, "SphereMeasured", out artifactSphereFormError);
                        Utilities.XMLUtilities.GetAttribute(xmlOldDoc, elem, "RingMeasured", out artifactRingFormError);

                        // We have to use a form error which is available for both artifacts.
                        if (artifactRingFormError > artifactSphereFormError)
                        {
                            m_formError = artifactRingFormError;
                        }
                        else
                        {
                            m_formError = artifactSphereFormError;
                        }
                    }
                }

                elem = Utilities.XMLUtilities.GetElement(xmlOldDoc, xmlOldElem, "Radius");
                Utilities.XMLUtilities.GetAttribute(xmlOldDoc, elem, "Nominal", out m_tipRadiusNominal);
                Utilities.XMLUtilities.GetAttribute(xmlOldDoc, elem, "Measured", out m_tipRadiusMeasured);

                if (oldFileVersion > 13)
                {
                    elem = Utilities.XMLUtilities.GetElement(xmlOldDoc, xmlOldElem, "Length");
                    Utilities.XMLUtilities.GetAttribute(xmlOldDoc, elem, "Nominal", out m_tipLengthNominal);
                }

                elem = Utilities.XMLUtilities.GetElement(xmlOldDoc, xmlOldElem, "TipOffset");
                Utilities.XMLUtilities.GetAttribute(xmlOldDoc, elem, "Nominal", ref m_tipDirectionNominal, 3);
                Utilities.XMLUtilities.GetAttribute(xmlOldDoc, elem, "Measured", ref m_tipDirectionMeasured, 3);

                // Both lengths are set from the norms of the offset vectors, which are left as
                // unit directions. This replaces any nominal length read just above.
                m_tipLengthNominal = NCMath.normalize(3, ref m_tipDirectionNominal);
                m_tipLengthMeasured = NCMath.normalize(3, ref m_tipDirectionMeasured);
				
				elem = Utilities.XMLUtilities.GetElement(xmlOldDoc, xmlOldElem, "NumberOfMeasuredPoints");
                Utilities.XMLUtilities.GetAttribute(xmlOldDoc, elem, "Value", out numberOfPoints);
                m_NumberOfPoints = numberOfPoints;

                double artifactRingRadius = 0;
                double artifactSphereRadius = 0;
                double[] artifactSphereCenter = new double[3];
                double[] artifactRingCenter = new double[3];

                double[] artifactCenter = new double[3];
                double artifactRadius = 0;

                // Version 15 and later store one artifact. Older files store a sphere and a ring,
                // and the calibration type below picks one of them.
                if (oldFileVersion > 14)
                {
                    elem = Utilities.XMLUtilities.GetElement(xmlOldDoc, xmlOldElem, "Artifact");
                    Utilities.XMLUtilities.GetAttribute(xmlOldDoc, elem, "Center", ref artifactCenter, 3);
                    Utilities.XMLUtilities.GetAttribute(xmlOldDoc, elem, "Radius", out artifactRadius);
                }
                else
                {
                    elem = Utilities.XMLUtilities.GetElement(xmlOldDoc, xmlOldElem, "Sphere");
                    Utilities.XMLUtilities.GetAttribute(xmlOldDoc, elem, "ArtifactCenter", ref artifactSphereCenter, 3);
                    Utilities.XMLUtilities.GetAttribute(xmlOldDoc, elem, "Radius", out artifactSphereRadius);

                    elem = Utilities.XMLUtilities.GetElement(xmlOldDoc, xmlOldElem, "Ring");
                    Utilities.XMLUtilities.GetAttribute(xmlOldDoc, elem, "ArtifactCenter", ref artifactRingCenter, 3);
                    Utilities.XMLUtilities.GetAttribute(xmlOldDoc, elem, "Radius", out artifactRingRadius);
                }

                // The calibration type exists from version 8. Before that the current type stays,
                // and any type other than Ring selects the sphere values.
                if (oldFileVersion > 7)
                {
                    elem = Utilities.XMLUtilities.GetElement(xmlOldDoc, xmlOldElem, "CalType");
                    Utilities.XMLUtilities.GetAttribute(xmlOldDoc, elem, "Type", out type);
                    m_tipCalType = (CalType)Enum.Parse(typeof(CalType), type);
                }

                // Only pre-15 files need this choice, because later ones already filled
                // artifactCenter and artifactRadius.
                if (oldFileVersion < 15)
                {
                    if (m_tipCalType == CalType.RING)
                    {
                        artifactCenter = artifactRingCenter;
                        artifactRadius = artifactRingRadius;
                    }
                    else
                    {
                        artifactCenter = artifactSphereCenter;
                        artifactRadius = artifactSphereRadius;
                    }
                }

                // Motion parameters are stored from version 6 on. Otherwise the global traverse
                // feed rate and prehit are used.
                if (oldFileVersion > 5)
                {
                    elem = Utilities.XMLUtilities.GetElement(xmlOldDoc, xmlOldElem, "MotionParameters");
                    Utilities.XMLUtilities.GetAttribute(xmlOldDoc, elem, "FeedRate", out feedRate);
                    Utilities.XMLUtilities.GetAttribute(xmlOldDoc, elem, "PreHit", out prehit);
                }
                else
                {
                    feedRate = Core.GlobalManager.TraverseFeedRate;
                    prehit = Core.GlobalManager.PreHit;
                }

                // The work offset name is stored from version 7 on. Otherwise the global constant
                // counter name is used.
                if (oldFileVersion > 6)
                {
                    elem = Utilities.XMLUtilities.GetElement(xmlOldDoc, xmlOldElem, "UsedWorkOffset");
                    Utilities.XMLUtilities.GetAttribute(xmlOldDoc, elem, "Name", out usedWorkOffset);
                }
                else
                {
                    MachineManager machine = Core.MachineManager;
                    usedWorkOffset = GlobalConstParameters.CounterName;
                }

                // The instruction file name is stored from version 13 on. Otherwise it stays
                // empty.
                if (oldFileVersion > 12)
                {
                    elem = Utilities.XMLUtilities.GetElement(xmlOldDoc, xmlOldElem, "Instructions");
                    Utilities.XMLUtilities.GetAttribute(xmlOldDoc, elem, "Name", out instructionFile);
                }

                // The map is read with the old version number passed to VectorCompensation.Load,
                // so the older layout is handled there.
                if (m_useVectorComp)
                {
                    elem = Utilities.XMLUtilities.GetElement(xmlOldDoc, xmlOldElem, "VectorCompensation");
                    bool isRing = false;
                    if (m_tipCalType == CalType.RING)
                    {
                        isRing = true;
                    }
                    m_vectorCompNew = new VectorCompensation( isRing ); 
                    m_vectorCompNew.Load(xmlOldDoc, elem, oldFileVersion);
                }

                
                // The new document has a UTF-16 declaration, a description comment and a PROBE
                // root tagged with the current file version.
                xmlDoc = new XmlDocument();
                XmlDeclaration xmldecl;
                xmldecl = xmlDoc.CreateXmlDeclaration("1.0", "UTF-16", "yes");
                xmlDoc.AppendChild(xmldecl);

                XmlComment fileDescription = xmlDoc.CreateComment("NC Gage Probe Data.");
                xmlDoc.AppendChild(fileDescription);

                XmlElement root = xmlDoc.CreateElement("PROBE");
                xmlDoc.AppendChild(root);

                Utilities.XMLUtilities.AddAttribute(xmlDoc, root, "FileVersion", m_fileVersion, true);

                XmlElement newElem = Utilities.XMLUtilities.CreateElement(xmlDoc, root, "ArtifactToolSettings");
                // The artifact settings go under an element named after the calibration type.
                XmlElement newElem2 = Utilities.XMLUtilities.CreateElement(xmlDoc, newElem, m_tipCalType.ToString());
                Utilities.XMLUtilities.CreateElement(xmlDoc, newElem2, "Center", "Value", artifactCenter);
                Utilities.XMLUtilities.CreateElement(xmlDoc, newElem2, "Radius", "Value", artifactRadius);
                Utilities.XMLUtilities.CreateElement(xmlDoc, newElem2, "UsedWorkOffset", "Value", usedWorkOffset);

                // The root CalType element holds the linear probe type name, not the tip's
                // calibration type.
                Utilities.XMLUtilities.CreateElement(xmlDoc, root, "CalType", "Value", eProbeType.Linear.ToString());

                Utilities.XMLUtilities.CreateElement(xmlDoc, root, "PocketNumber", "Value", pocketNum);

                // Motion Parameters 
                newElem = Utilities.XMLUtilities.CreateElement(xmlDoc, root, "MotionParameters");
                Utilities.XMLUtilities.CreateElement(xmlDoc, newElem, "FeedRate", "Value", feedRate);
                Utilities.XMLUtilities.CreateElement(xmlDoc, newElem, "PreHit", "Value", prehit);

                Utilities.XMLUtilities.CreateElement(xmlDoc, root, "UsedWorkOffset", "Value", usedWorkOffset);
                Utilities.XMLUtilities.CreateElement(xmlDoc, root, "Instruction", "Value", instructionFile);

                // For a linear probe, there's only one tip
                newElem = Utilities.XMLUtilities.CreateElement(xmlDoc, root, "Tips", "Count", 1);
                // The single tip is written at angle 0 with the same calibration fields Save
                // writes, except the axial, radial and tangential errors and the transform.
                newElem = Utilities.XMLUtilities.CreateElement(xmlDoc, newElem, "Tip0", "AngleLocate", 0);
                Utilities.XMLUtilities.AddAttribute(xmlDoc, newElem, "CalTime", m_dtCalTime, true);
                Utilities.XMLUtilities.CreateElement(xmlDoc, newElem, "UsingVectorCompensation", "Value", m_useVectorComp);
                Utilities.XMLUtilities.CreateElement(xmlDoc, newElem, "FormError", "Measured", m_formError);
                newElem2 = Utilities.XMLUtilities.CreateElement(xmlDoc, newElem, "Radius", "Nominal", m_tipRadiusNominal);
                Utilities.XMLUtilities.AddAttribute(xmlDoc, newElem2, "Measured", m_tipRadiusMeasured, true);
                newElem2 = Utilities.XMLUtilities.CreateElement(xmlDoc, newElem, "Length", "Nominal", m_tipLengthNominal);
                Utilities.XMLUtilities.AddAttribute(xmlDoc, newElem2, "Measured", m_tipLengthMeasured, true);

                newElem2 = Utilities.XMLUtilities.CreateElement(xmlDoc, newElem, "TipOffset");
                Utilities.XMLUtilities.AddAttribute(xmlDoc, newElem2, "Nominal", m_tipDirectionNominal, true, 3);
                Utilities.XMLUtilities.AddAttribute(xmlDoc, newElem2, "Measured", m_tipDirectionMeasured, true, 3);

                Utilities.XMLUtilities.CreateElement(xmlDoc, newElem, "NumberOfMeasuredPoints", "Value", m_NumberOfPoints);
                newElem2 = Utilities.XMLUtilities.AddElement(xmlDoc, newElem, "CalType");
                Utilities.XMLUtilities.AddAttribute(xmlDoc, newElem2, "Type", m_tipCalType.ToString(), true);

                // The map is written only if it was read above.
                if (m_useVectorComp && m_vectorCompNew != null)
                {
                    newElem2 = Utilities.XMLUtilities.AddElement(xmlDoc, newElem, "VectorCompensation");
                    m_vectorCompNew.Save(xmlDoc, newElem2);
                }

                retVal = true;
            }
            catch (Exception e)
            {
                retVal = false;
                Bugout.CreateException(e);
            }
            return retVal;
        }

        /// <summary>
        /// Finds the pivot from a tip centre by walking TipLengthCenter along NormalVector. With a
        /// normal of (0,0,1) and a length of 100, a tip at z=0 gives a pivot at z=100. A negative
        /// length walks the other way.
        /// </summary>
        public void GetConnectionPosition(double[] tipXyz, ref double[] pivotXyz)
        {
            double[] d = new double[3];
            // The vector is towards workpiece.
            this.NormalVector.CopyTo(d, 0);

            // Walk along the vector, and travel the tip length.
            NCMath.delta(tipXyz, this.TipLengthCenter, d, ref pivotXyz);
        }

        /// <summary>
        /// Goes the other way, from the pivot to the tip, by walking the absolute centre length
        /// along TipDirection. This uses the measured direction once calibrated, while
        /// GetConnectionPosition always uses the nominal one.
        /// </summary>
        public void GetTipPosition(double[] pivotXyz, ref double[] tipXyz)
        {
            double[] d = new double[3];
            // Vector of Tip
            this.TipDirection.CopyTo(d, 0);

            // Walk along the vetor, travel the tip length
            NCMath.delta(pivotXyz, Math.Abs(this.TipLengthCenter), d, ref tipXyz);
        }
    }
}

/*
 * Stores nominal, measured value, tolerances, deviation and reporting flags for each measured
 * quantity, and groups one such entry per quantity into a feature's report settings. Entries take
 * their default tolerances from the global manager, passed through its formatting.
 * ReportParameters builds a fixed set of entries and refreshes each entry's reported flag from its
 * report-axis list whenever that entry's getter is called. It can also copy every setting from
 * another instance. For diameters it can replace the tolerances with ISO limit deviations looked
 * up from the nominal diameter, class and grade.
 */
using System;
using System.Collections.Generic;
using NCLiteCore.ISO_TOL;
using Utilities;

namespace NCLiteCore.Commands
{
    /// <summary>
    /// Holds all the feature reporting parameters for a single measured datum.
    /// This includes the tolerances and whether or not it is used to drive any
    /// post-process commands.
    /// </summary>
    public class EvaluationStruct
    {
        public ExpressionType m_type = ExpressionType.None;
        public double m_nominal;
        public double m_measured;
        /// <summary>
        /// These initializers read the raw global tolerances, but every constructor below assigns
        /// both tolerance fields again, so these values never survive construction.
        /// </summary>
        public double m_plusTol = Core.GlobalManager.PlusTol;
        public double m_minusTol = Core.GlobalManager.MinusTol;
        public double m_deviation;
        public double m_outoftol;
        public bool m_usedforcmd;
        public bool m_isReported;

        private string m_formTitle;
        public string FormTitle
        {
            get { return m_formTitle; }
            set { m_formTitle = value; }
        }
        public EvaluationStruct(ExpressionType type)
        {
            GlobalManager g = Core.GlobalManager;
            m_type = type;
            m_plusTol = Convert.ToDouble(g.FormatToleranceValue(g.PlusTol));
            m_minusTol = Convert.ToDouble(g.FormatToleranceValue(g.MinusTol));
        }

        /// <summary>
        /// Same conversion with caller-given tolerances; ReportParameters uses this overload for
        /// one-sided entries whose minus tolerance is 0.
        /// </summary>
        public EvaluationStruct(ExpressionType type, double ptol, double mtol)
        {
            GlobalManager g = Core.GlobalManager;
            m_type = type;
            m_plusTol = Convert.ToDouble(g.FormatToleranceValue(ptol));
            m_minusTol = Convert.ToDouble(g.FormatToleranceValue(mtol));
        }
        
        /// <summary>
        /// Copies the nine value fields one by one; the field initializers still run first, so the
        /// global manager is read even when copying.
        /// </summary>
        public EvaluationStruct(EvaluationStruct other) {
            this.m_type = other.m_type;
            this.m_nominal = other.m_nominal;
            this.m_measured = other.m_measured;
            this.m_plusTol = other.m_plusTol;
            this.m_minusTol = other.m_minusTol;
            this.m_deviation = other.m_deviation;
            this.m_outoftol = other.m_outoftol;
            this.m_usedforcmd = other.m_usedforcmd;
            this.m_isReported = other.m_isReported;
        }

        /// <summary>
        /// Virtual so that a subclass returns its own type; DistanceEvaluationStruct overrides it
        /// to keep its distance type, and any subclass with extra state needs the same.
        /// </summary>
        public virtual EvaluationStruct Clone()
        {
            return new EvaluationStruct(this);
        }
    }

    public class EvaluationStructUtility
    {
        /// <summary>
        /// Writes into an existing target instead of making a new one, so anyone already holding
        /// the target sees the new values. DistanceType is copied only when both sides are
        /// DistanceEvaluationStruct; otherwise the target keeps whatever it had.
        /// </summary>
        public static void copyStruct(EvaluationStruct esSrc, EvaluationStruct esTarget)
        {
            esTarget.m_nominal = esSrc.m_nominal;
            esTarget.m_minusTol = esSrc.m_minusTol;
            esTarget.m_plusTol = esSrc.m_plusTol;
            esTarget.m_usedforcmd = esSrc.m_usedforcmd;
            esTarget.m_measured = esSrc.m_measured;
            esTarget.m_isReported = esSrc.m_isReported;
            esTarget.m_deviation = esSrc.m_deviation;
            esTarget.m_type = esSrc.m_type;
            esTarget.m_outoftol = esSrc.m_outoftol;
            if ((esSrc is DistanceEvaluationStruct)
                && (esTarget is DistanceEvaluationStruct))
            {
                (esTarget as DistanceEvaluationStruct).DistanceType = (esSrc as DistanceEvaluationStruct).DistanceType;
            }
        }
    }

    public class ReportParameters
    {
        /// <summary>
        /// Position, size and angle entries start with the global plus and minus tolerances,
        /// formatted by the single-argument constructor.
        /// </summary>
        private EvaluationStruct m_x = new EvaluationStruct(ExpressionType.X);
        private EvaluationStruct m_y = new EvaluationStruct(ExpressionType.Y);
        private EvaluationStruct m_z = new EvaluationStruct(ExpressionType.Z);
        private EvaluationStruct m_d = new EvaluationStruct(ExpressionType.D);
        private EvaluationStruct m_i = new EvaluationStruct(ExpressionType.I);
        private EvaluationStruct m_j = new EvaluationStruct(ExpressionType.J);
        private EvaluationStruct m_k = new EvaluationStruct(ExpressionType.K);
        private EvaluationStruct m_width = new EvaluationStruct(ExpressionType.WIDTH);
        private EvaluationStruct m_startangle = new EvaluationStruct(ExpressionType.STARTANGLE);
        private EvaluationStruct m_angle = new EvaluationStruct(ExpressionType.ANGLE);
        /// <summary>
        /// Geometric entries such as align, position, form, angle to an axis, parallelism,
        /// perpendicularity, concentricity, runout and cylindricity are one-sided: plus tolerance
        /// from the global setting, minus tolerance 0.
        /// </summary>
        private EvaluationStruct m_align = new EvaluationStruct(ExpressionType.ALIGN, Core.GlobalManager.PlusTol, 0.0);
        /// <summary>
        /// Built with the default constructor, so the distance type starts as EUCLIDEAN.
        /// </summary>
        private EvaluationStruct m_distance = new DistanceEvaluationStruct();
        private EvaluationStruct m_position = new EvaluationStruct(ExpressionType.POSITION, Core.GlobalManager.PlusTol, 0.0);
        private EvaluationStruct m_form = new EvaluationStruct(ExpressionType.FORM, Core.GlobalManager.PlusTol, 0.0);
        private EvaluationStruct m_angletox = new EvaluationStruct(ExpressionType.ANGLETOX, Core.GlobalManager.PlusTol, 0.0);
        private EvaluationStruct m_angletoy = new EvaluationStruct(ExpressionType.ANGLETOY, Core.GlobalManager.PlusTol, 0.0);
        private EvaluationStruct m_angletoz = new EvaluationStruct(ExpressionType.ANGLETOZ, Core.GlobalManager.PlusTol, 0.0);
        private EvaluationStruct m_parallelism = new EvaluationStruct(ExpressionType.Parallelism, Core.GlobalManager.PlusTol, 0.0);
        private EvaluationStruct m_perpendicularity = new EvaluationStruct(ExpressionType.Perpendicularity, Core.GlobalManager.PlusTol, 0.0);
        private EvaluationStruct m_concentricity = new EvaluationStruct(ExpressionType.Concentricity, Core.GlobalManager.PlusTol, 0.0);
        private EvaluationStruct m_runoutCenterline = new EvaluationStruct(ExpressionType.RunoutCenterline, Core.GlobalManager.PlusTol, 0.0);
        private EvaluationStruct m_cylindricity = new EvaluationStruct (ExpressionType.Cylindricity, Core.GlobalManager.PlusTol, 0.0);

        /// <summary>
        /// Every getter reads its reported flag from this list. The constructor that takes a list
        /// stores the caller's instance itself, so the caller and this object then share it and
        /// later changes show up in both.
        /// </summary>
        private ReportAxisListClass m_reportaxis = new ReportAxisListClass();

        public string coordinates;
        /// <summary>
        /// The ISO flag, class and grade take effect only through applyISOTolerance; until set,
        /// class and grade hold their enum's zero value.
        /// </summary>
        public bool useISOLimitsandFits;
        public ISO_TOL_CLASS isoClass;
        public ISO_TOL_GRADE isoGrade;

        /// <summary>
        /// Starts from the default form name in the string resources; Clone overwrites it.
        /// </summary>
        private string m_formErrorName = GlobalResource.StringRes.FORM_Default;


        public ReportParameters(ReportAxisListClass rptAxis)
        {
            m_reportaxis = rptAxis;
        }

        public ReportParameters()
        {
        }

        public string FormErrorName
        {
            get { return m_formErrorName; }
            set { m_formErrorName = value; }
        }
        /// <summary>
        /// Each getter writes m_isReported from the current report-axis flag and then returns the
        /// live entry, not a copy. The flag is therefore only current right after a getter call,
        /// and callers can change the entry in place.
        /// </summary>
        public EvaluationStruct getX()
        {
            m_x.m_isReported = m_reportaxis.ReportX;

            return m_x;
        }


        public EvaluationStruct getY()
        {
            m_y.m_isReported = m_reportaxis.ReportY;

            return m_y;
        }


        public EvaluationStruct getZ()
        {
            m_z.m_isReported = (m_reportaxis.ReportZ);

            return m_z;
        }

        public EvaluationStruct getD()
        {
            m_d.m_isReported = (m_reportaxis.ReportD);

            return m_d;
        }

        public EvaluationStruct getI()
        {
            // do not report; intentionally false
            m_i.m_isReported = false;

            return m_i;
        }

        public EvaluationStruct getJ()
        {
            // do not report; intentionally false
            m_j.m_isReported = false;

            return m_j;
        }

        public EvaluationStruct getK()
        {
            // do not report; intentionally false
            m_k.m_isReported = false;

            return m_k;
        }

        public EvaluationStruct getWidth()
        {
            m_width.m_isReported = (m_reportaxis.ReportWIDTH);

            return m_width;
        }

        public EvaluationStruct getStartAngle()
        {
            m_startangle.m_isReported = (m_reportaxis.ReportSTARTANGLE);

            return m_startangle;
        }


        public EvaluationStruct getAngle()
        {
            m_angle.m_isReported = (m_reportaxis.ReportANGLE);

            return m_angle;
        }

        public EvaluationStruct getParallelism()
        {
            m_parallelism.m_isReported = (m_reportaxis.ReportPARALLELISM);

            return m_parallelism;
        }

        public EvaluationStruct getPerpendicularity()
        {
            m_perpendicularity.m_isReported = (m_reportaxis.ReportPERPENDICULARITY);

            return m_perpendicularity;
        }

        public EvaluationStruct getConcentricity()
        {
            m_concentricity.m_isReported = (m_reportaxis.ReportCONCENTRICITY);

            return m_concentricity;
        }

        public EvaluationStruct getCylindricity()
        {
            m_cylindricity.m_isReported = (m_reportaxis.ReportCylindricity);

            return m_cylindricity;
        }

        public EvaluationStruct getAlign()
        {
            m_align.m_isReported = (m_reportaxis.ReportALIGN);

            return m_align;
        }

        public EvaluationStruct getDistanceBetween()
        {
            m_distance.m_isReported = (m_reportaxis.ReportDISTBETWEEN);

            return m_distance;
        }

        public EvaluationStruct getForm()
        {
            m_form.m_isReported = (m_reportaxis.ReportFORM);

            return m_form;
        }


        public EvaluationStruct getAngleToX()		//from reportaxis class
        {
            m_angletox.m_isReported = (m_reportaxis.ReportAngleToX);

            return m_angletox;
        }


        public EvaluationStruct getAngleToY()		//from reportaxis class
        {
            m_angletoy.m_isReported = (m_reportaxis.ReportAngleToY);

            return m_angletoy;
        }

        public EvaluationStruct getAngleToZ()		//from reportaxis class
        {
            m_angletoz.m_isReported = (m_reportaxis.ReportAngleToZ);

            return m_angletoz;
        }

        public EvaluationStruct getPosition()		//Position
        {
            m_position.m_isReported = (m_reportaxis.ReportPOSITION);

            return m_position;
        }

        public EvaluationStruct getRunoutCenterline()  //runout centerline
        {
            m_runoutCenterline.m_isReported = (m_reportaxis.ReportRunoutCenterline);

            return m_runoutCenterline;
        }

        public ReportAxisListClass ReportAxis
        {
            get
            {
                // A null field, for example after a null list was given to the constructor, is
                // replaced by a new empty list, so ReportAxis always returns an instance.
                if (m_reportaxis == null)
                    m_reportaxis = new ReportAxisListClass();

                return m_reportaxis;
            }

            set
            {
                // The setter never assigns value to the field itself; it passes the field by
                // reference to value.CopyTo, which decides what the field holds afterwards.
                value.CopyTo(out m_reportaxis);
            }

        }


        /// <summary>
        /// Sets eight entries to the global angle tolerances, used as raw values without
        /// FormatToleranceValue; I, J and K count as angular here. The angle-to-axis entries, which
        /// started one-sided with a minus tolerance of 0, get MinusTolAngle as well. All other
        /// entries keep their tolerances.
        /// </summary>
        public void ResetAngleToleranceDefaults()
        {
            double minusTol = Core.GlobalManager.MinusTolAngle;
            double plusTol = Core.GlobalManager.PlusTolAngle;

            m_angle.m_minusTol = minusTol;
            m_angle.m_plusTol = plusTol;

            m_startangle.m_minusTol = minusTol;
            m_startangle.m_plusTol = plusTol;

            m_i.m_minusTol = minusTol;
            m_i.m_plusTol = plusTol;

            m_j.m_minusTol = minusTol;
            m_j.m_plusTol = plusTol;

            m_k.m_minusTol = minusTol;
            m_k.m_plusTol = plusTol;

            m_angletox.m_minusTol = minusTol;
            m_angletox.m_plusTol = plusTol;

            m_angletoy.m_minusTol = minusTol;
            m_angletoy.m_plusTol = plusTol;

            m_angletoz.m_minusTol = minusTol;
            m_angletoz.m_plusTol = plusTol;

        }

        /// <summary>
        /// True as soon as any one of the listed report flags is set, and false when none is set or
        /// there is no list. It reads the field directly, so a null list is not created here.
        /// </summary>
        public bool CheckAxesForDisplay
        {
            get
            {
                if (m_reportaxis == null)
                    return (false);

                if (m_reportaxis.ReportALIGN == true ||
                    m_reportaxis.ReportANGLE == true ||
                    m_reportaxis.ReportD == true ||
                    m_reportaxis.ReportDISTBETWEEN == true ||
                    m_reportaxis.ReportFORM == true ||
                    m_reportaxis.ReportSTARTANGLE == true ||
                    m_reportaxis.ReportWIDTH == true ||
                    m_reportaxis.ReportX == true ||
                    m_reportaxis.ReportY == true ||
                    m_reportaxis.ReportZ == true ||
                    m_reportaxis.ReportAngleToX == true ||
                    m_reportaxis.ReportAngleToY == true ||
                    m_reportaxis.ReportAngleToZ == true ||
                    m_reportaxis.ReportPOSITION == true ||
                    m_reportaxis.ReportPARALLELISM == true ||
                    m_reportaxis.ReportPERPENDICULARITY == true ||
                    m_reportaxis.ReportCONCENTRICITY == true ||
                    m_reportaxis.ReportCylindricity == true ||
                    m_reportaxis.ReportRunoutCenterline == true)
                {
                    return (true);
                }

                return (false);
            }
        }

        public void copyStruct(EvaluationStruct esSrc, EvaluationStruct esTarget)
        {
            EvaluationStructUtility.copyStruct(esSrc, esTarget);
        }

        /// <summary>
        /// Fills this instance's own entries from rp, so entries handed out earlier keep their
        /// identity and see the new values. Because rp's getters run first, each copied
        /// m_isReported is rp's flag from rp's report-axis list, and these calls also refresh rp's
        /// own entries. The axis list itself is copied near the end.
        /// </summary>
        public void Clone(ReportParameters rp)
        {
            copyStruct(rp.getX(), this.m_x);
            copyStruct(rp.getY(), this.m_y);
            copyStruct(rp.getZ(), this.m_z);
            copyStruct(rp.getD(), this.m_d);
            copyStruct(rp.getI(), this.m_i);
            copyStruct(rp.getJ(), this.m_j);
            copyStruct(rp.getK(), this.m_k);
            copyStruct(rp.getWidth(), this.m_width);
            copyStruct(rp.getStartAngle(), this.m_startangle);
            copyStruct(rp.getAngle(), this.m_angle);
            copyStruct(rp.getAlign(), this.m_align);
            copyStruct(rp.getDistanceBetween(), this.m_distance);
            copyStruct(rp.getForm(), this.m_form);
            copyStruct(rp.getAngleToX(), this.m_angletox);
            copyStruct(rp.getAngleToY(), this.m_angletoy);
            copyStruct(rp.getAngleToZ(), this.m_angletoz);
            copyStruct(rp.getPosition(), this.m_position);
            copyStruct(rp.getParallelism(), this.m_parallelism);
            copyStruct(rp.getPerpendicularity(), this.m_perpendicularity);
            copyStruct(rp.getConcentricity(), this.m_concentricity);
            copyStruct(rp.getCylindricity(), this.m_cylindricity);
            copyStruct(rp.getRunoutCenterline(), this.m_runoutCenterline);
            this.RunoutInfoListString = rp.RunoutInfoListString;
            this.useISOLimitsandFits = rp.useISOLimitsandFits;
            this.isoClass = rp.isoClass;
            this.isoGrade = rp.isoGrade;
            // Goes through rp.ReportAxis rather than rp's field, so a null list on rp becomes an
            // empty list before it is copied.
            rp.ReportAxis.CopyTo(out m_reportaxis);
            this.coordinates = rp.coordinates;
            this.FormErrorName = rp.FormErrorName;
        }

        /// <summary>
        /// es and ei stay 0.0 unless ISO limits and fits are switched on, the nominal diameter is
        /// above 0, and both class and grade differ from NONE. Only then are they looked up in the
        /// ISO tables for that diameter, class and grade, as a hole or a shaft.
        /// </summary>
        private void getISOTolerance(bool isHole, out double es, out double ei)

        {
            // The table lookup uses the diameter entry's nominal, so m_d.m_nominal must be set
            // before applyISOTolerance is called.
            Double nom_diameter = m_d.m_nominal;
            es = ei = 0.0;

            if (useISOLimitsandFits && nom_diameter > 0.0 && isoClass != ISO_TOL_CLASS.ISO_TOL_CLASS_NONE && isoGrade != ISO_TOL_GRADE.ISO_TOL_GRADE_NONE)
            {
                ISO_TOL.ISOTolerance.get_iso_tolerance_from_tables(isoClass, isoGrade, nom_diameter, isHole, out es, out ei);
            }
        }

        /// <summary>
        /// The upper deviation es becomes the diameter's plus tolerance and the lower deviation ei
        /// becomes its minus tolerance, formatted like the other tolerances. It always overwrites
        /// them: with ISO off, a nominal of 0, or a class or grade of NONE, both are set from 0.0
        /// and the global defaults are lost.
        /// </summary>
        public void applyISOTolerance(bool isHole)
        {
            GlobalManager globals = Core.GlobalManager;
            double es, ei;
            getISOTolerance(isHole, out es, out ei);
            m_d.m_plusTol = Convert.ToDouble(globals.FormatToleranceValue(es));
            m_d.m_minusTol = Convert.ToDouble(globals.FormatToleranceValue(ei));
        }

        /// <summary>
        /// A string this class only stores and carries across in Clone; it is null until set.
        /// </summary>
        private string m_strRunoutInfoList;
        public string RunoutInfoListString
        {
            get { return m_strRunoutInfoList; }
            set { m_strRunoutInfoList = value; }
        }

    }
}

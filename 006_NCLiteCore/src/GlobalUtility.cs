/*
 * Builds inspection report rows from measured-versus-nominal evaluation values in two forms:
 * fixed-width LineInfo strings padded by makeColumnString, and segmented ReportLine objects
 * appended to a list the caller owns. For each requested expression type, the value is fetched
 * from ReportParameters and passed through UnitConvertIfInch, which rounds, converts and
 * recomputes deviation and out-of-tolerance through getEvaluation and calculateOutofTol. The value
 * is then laid out column by column in the order of a ReportTitle array. analysisFormat derives
 * that array, the list of row types and the column widths stored on the global ReportManager from
 * an XML report format element. All members read shared settings through Core.GlobalManager, so
 * units and number formatting follow the global state at call time. The remaining static helpers
 * wrap reflection calls, round statistics values and map between axis display names and axis
 * enums.
 */
using NCLiteCore.Commands;
using System;
using System.Collections.Generic;
using System.Xml;
using System.Reflection;
using System.Globalization;
using System.Text;
using System.Drawing;
using Utilities;
using GlobalResource;

namespace NCLiteCore
{
    /// <summary>
    /// Holds the report helpers as static members, except getSmallestIndex, which is an instance
    /// method. Shared state is reached through Core.GlobalManager rather than through fields of
    /// this class.
    /// </summary>
    public class GlobalUtility
    {
        /// <summary>
        /// Public, non-readonly static, initialised from the constant when the class is first used.
        /// A later assignment changes the value for every reader in the process.
        /// </summary>
        public static string ReservedProgramName = GlobalResource.ConstantDef.PCD_DEFAULT_PROGRAM_NAME;

        /// <summary>
        /// Maps one ExpressionType to one fixed-width LineInfo row. Every case follows the same
        /// three steps: fetch the EvaluationStruct from reporter, normalise it with
        /// UnitConvertIfInch, then pass it to Add_Line with the row label. I, J and K use
        /// LinearTypeInCommand, the angle-like types use AngularTypeInMachine, and all others use
        /// LinearTypeInMachine. Width is the base column width, which Add_Line scales per column.
        /// An ExpressionType with no case here throws, with the type name appended to the message.
        /// </summary>
        public static LineInfo Add_field(ExpressionType expType, ReportTitle[] title, ReportParameters reporter, int Width)
        {
            LineInfo res;
            switch (expType)
            {
                case ExpressionType.X:
                    EvaluationStruct evX = reporter.getX();
                    // The conversion kind passed here must match the one passed to Add_Line below,
                    // so the same value is never treated as linear in one place and angular in the
                    // other.
                    UnitConvertIfInch(ref evX, ConvertType.SizePos);
                    res = GlobalUtility.Add_Line("X", title, evX, Width, ConvertType.SizePos);
                    break;
                case ExpressionType.Y:
                    EvaluationStruct evY = reporter.getY();
                    UnitConvertIfInch(ref evY, ConvertType.SizePos);
                    res = GlobalUtility.Add_Line("Y", title, evY, Width, ConvertType.SizePos);
                    break;
                case ExpressionType.Z:
                    EvaluationStruct evZ = reporter.getZ();
                    UnitConvertIfInch(ref evZ, ConvertType.SizePos);
                    res = GlobalUtility.Add_Line("Z", title, evZ, Width, ConvertType.SizePos);
                    break;
                case ExpressionType.D:
                    EvaluationStruct evD = reporter.getD();
                    UnitConvertIfInch(ref evD, ConvertType.SizePos);
                    res = GlobalUtility.Add_Line(StringRes.PCD_REPORT_D, title, evD, Width, ConvertType.SizePos);
                    break;
                case ExpressionType.I:
                    EvaluationStruct evI = reporter.getI();
                    // I, J and K are normalised with the command-side linear conversion, unlike X,
                    // Y and Z, which use the machine-side one.
                    UnitConvertIfInch(ref evI, ConvertType.SizePos);
                    res = GlobalUtility.Add_Line(StringRes.PCD_REPORT_I, title, evI, Width, ConvertType.SizePos);
                    break;
                case ExpressionType.J:
                    EvaluationStruct evJ = reporter.getJ();
                    UnitConvertIfInch(ref evJ, ConvertType.SizePos);
                    res = GlobalUtility.Add_Line(StringRes.PCD_REPORT_J, title, evJ, Width, ConvertType.SizePos);
                    break;
                case ExpressionType.K:
                    EvaluationStruct evK = reporter.getK();
                    UnitConvertIfInch(ref evK, ConvertType.SizePos);
                    res = GlobalUtility.Add_Line(StringRes.PCD_REPORT_K, title, evK, Width, ConvertType.SizePos);
                    break;
                case ExpressionType.WIDTH:
                    EvaluationStruct evWIDTH = reporter.getWidth();
                    UnitConvertIfInch(ref evWIDTH, ConvertType.SizePos);
                    res = GlobalUtility.Add_Line(StringRes.PCD_WIDTH, title, evWIDTH, Width, ConvertType.SizePos);
                    break;
                case ExpressionType.ANGLE:
                    EvaluationStruct evANGLE = reporter.getAngle();
                    UnitConvertIfInch(ref evANGLE, ConvertType.Angle);
                    res = GlobalUtility.Add_Line(StringRes.PCD_ANGLE, title, evANGLE, Width, ConvertType.Angle);
                    break;
                case ExpressionType.STARTANGLE:
                    EvaluationStruct evSTARTANGLE = reporter.getStartAngle();
                    UnitConvertIfInch(ref evSTARTANGLE, ConvertType.Angle);
                    res = GlobalUtility.Add_Line(StringRes.PCD_START_ANGLE, title, evSTARTANGLE, Width, ConvertType.Angle);
                    break;
                case ExpressionType.ALIGN:
                    EvaluationStruct evAlign = reporter.getAlign();
                    UnitConvertIfInch(ref evAlign, ConvertType.Angle);
                    res = GlobalUtility.Add_Line(StringRes.PCD_REPORT_ALIGN, title, evAlign, Width, ConvertType.Angle);
                    break;
                // For a distance row, the label depends on the runtime type of the returned value.
                // A DistanceEvaluationStruct gets its distance type's mapped text between pipe
                // characters, so a mapped text N becomes "|N|". An unmapped distance type makes
                // the dictionary indexer throw KeyNotFoundException. Any other evaluation keeps
                // the generic distance label.
                case ExpressionType.DISTBETWEEN:
                    EvaluationStruct evDISTBETWEEN = reporter.getDistanceBetween();
                    UnitConvertIfInch(ref evDISTBETWEEN, ConvertType.SizePos);
                    string feaName = StringRes.PCD_NAME_DISTANCE;
                    if (evDISTBETWEEN is DistanceEvaluationStruct)
                    {
                        TypeOfDistance dtype = (evDISTBETWEEN as DistanceEvaluationStruct).DistanceType;
                        feaName = string.Format("|{0}|", GlobalEnumToString.TypeOfDistanceToString[dtype]);
                    }
                    res = GlobalUtility.Add_Line(feaName, title, evDISTBETWEEN, Width, ConvertType.SizePos);
                    break;
                case ExpressionType.RunoutCenterline:
                    EvaluationStruct evRunoutCenterline = reporter.getRunoutCenterline();
                    UnitConvertIfInch(ref evRunoutCenterline, ConvertType.SizePos);
                    res = GlobalUtility.Add_Line(StringRes.PCD_MSG_RUNOUTCENTERLINE, title, evRunoutCenterline, Width, ConvertType.SizePos);
                    break;
                case ExpressionType.POSITION:
                    EvaluationStruct evPOSITION = reporter.getPosition();
                    UnitConvertIfInch(ref evPOSITION, ConvertType.SizePos);
                    res = GlobalUtility.Add_Line(StringRes.PCD_POSITIONAL_TOLERANCE, title, evPOSITION, Width, ConvertType.SizePos);
                    break;
                case ExpressionType.FORM:
                    EvaluationStruct evFormError = reporter.getForm();
                    UnitConvertIfInch(ref evFormError, ConvertType.SizePos);
                    // The form-error row label comes from reporter.FormErrorName, so the text
                    // shown depends on the reporter rather than on a fixed resource string.
                    res = GlobalUtility.Add_Line(reporter.FormErrorName, title, evFormError, Width, ConvertType.SizePos);
                    break;
                case ExpressionType.Parallelism:
                    EvaluationStruct evParallelism = reporter.getParallelism();
                    UnitConvertIfInch(ref evParallelism, ConvertType.SizePos);
                    res = GlobalUtility.Add_Line(StringRes.PCD_MSG_PARALLELISM, title, evParallelism, Width, ConvertType.SizePos);
                    break;
                case ExpressionType.Perpendicularity:
                    EvaluationStruct evPerpendicularity = reporter.getPerpendicularity();
                    UnitConvertIfInch(ref evPerpendicularity, ConvertType.SizePos);
                    res = GlobalUtility.Add_Line(StringRes.PCD_MSG_PERPENDICULARITY, title, evPerpendicularity, Width, ConvertType.SizePos);
                    break;
                case ExpressionType.Concentricity:
                    EvaluationStruct evConcentricity = reporter.getConcentricity();
                    UnitConvertIfInch(ref evConcentricity, ConvertType.SizePos);
                    res = GlobalUtility.Add_Line(StringRes.PCD_MSG_CONCENTRICITY, title, evConcentricity, Width, ConvertType.SizePos);
                    break;
                case ExpressionType.Cylindricity:
                    EvaluationStruct evCylindricity = reporter.getCylindricity();
                    UnitConvertIfInch(ref evCylindricity, ConvertType.SizePos);
                    res = GlobalUtility.Add_Line(StringRes.FORM_Cylindricity, title, evCylindricity, Width, ConvertType.SizePos); ;
                    break;
                case ExpressionType.ANGLETOX:
                    EvaluationStruct evAngleToX = reporter.getAngleToX();
                    UnitConvertIfInch(ref evAngleToX, ConvertType.Angle);
                    res = GlobalUtility.Add_Line(StringRes.PCD_ANGLE_TO_X, title, evAngleToX, Width, ConvertType.Angle);
                    break;
                case ExpressionType.ANGLETOY:
                    EvaluationStruct evAngleToY = reporter.getAngleToY();
                    UnitConvertIfInch(ref evAngleToY, ConvertType.Angle);
                    res = GlobalUtility.Add_Line(StringRes.PCD_ANGLE_TO_Y, title, evAngleToY, Width, ConvertType.Angle);
                    break;
                case ExpressionType.ANGLETOZ:
                    EvaluationStruct evAngleToZ = reporter.getAngleToZ();
                    UnitConvertIfInch(ref evAngleToZ, ConvertType.Angle);
                    res = GlobalUtility.Add_Line(StringRes.PCD_ANGLE_TO_Z, title, evAngleToZ, Width, ConvertType.Angle);
                    break;
                default:
                    // Reached for any ExpressionType listed neither here nor in CreateAxis. The
                    // caller gets a plain Exception whose message ends with the type's name.
                    throw new Exception("Not found in ExpressionType in Add_field(...)!" + expType.ToString());
            }

            return res;
        }

        /// <summary>
        /// Normalises an evaluation before it is printed. Nothing here tests the unit setting
        /// itself; any unit-dependent behaviour sits in FormatValue, which receives the
        /// ConvertType. The order matters: nominal and measured are converted and rounded first,
        /// then deviation and out-of-tolerance are recomputed from those rounded values, and only
        /// then are the derived values rounded. This keeps the printed deviation equal to the
        /// difference of the printed nominal and measured.
        /// </summary>
        private static void UnitConvertIfInch(ref EvaluationStruct eval, ConvertType ctype)
        {
            GlobalManager global = Core.GlobalManager;
            // All later writes land on the object returned by Clone, and that object is handed
            // back through ref in place of the one the caller passed.
            EvaluationStruct clone = eval.Clone();
            eval = clone;
            eval.m_nominal = Convert.ToDouble(global.FormatValue(eval.m_nominal, true, ctype));
            eval.m_measured = Convert.ToDouble(global.FormatValue(eval.m_measured, true, ctype));

            // getEvaluation overwrites m_nominal and m_measured with the values already stored,
            // sets m_usedforcmd, and computes deviation and out-of-tolerance against the
            // tolerances as they are at this point, before they are rounded below.
            getEvaluation(ref eval, eval.m_nominal, eval.m_measured);
            // Deviation, both tolerances and out-of-tolerance are formatted with NoConvert, so
            // they are only rounded here and keep whatever unit they already had.
            eval.m_deviation = Convert.ToDouble(global.FormatValue(eval.m_deviation, true, ConvertType.NoUnits));
            eval.m_minusTol = Convert.ToDouble(global.FormatValue(eval.m_minusTol, true, ConvertType.NoUnits));
            eval.m_plusTol = Convert.ToDouble(global.FormatValue(eval.m_plusTol, true, ConvertType.NoUnits));
            eval.m_outoftol = Convert.ToDouble(global.FormatValue(eval.m_outoftol, true, ConvertType.NoUnits));
        }

        /// <summary>
        /// Returns the four report-header lines in fixed order: program name, comment, an empty
        /// line, and the unit text. LineInfo must be a value type, because the array elements get
        /// their fields assigned without being constructed first. Every element starts with
        /// clrLevel 0.
        /// </summary>
        public static LineInfo[] Add_Program(string partName, string comment, string unit)
        {
            LineInfo[] _lineInfo = new LineInfo[4];

            // Keeps only the text after the last backslash. For example, "jobs\part7" becomes
            // "part7", then "PART7" after ToUpper. A name without a backslash is kept whole, and a
            // null partName throws NullReferenceException.
            string[] splittedString = partName.Split(new char[] { '\\' });
            partName = splittedString[splittedString.Length - 1];
            _lineInfo[0].LineText = string.Format(StringRes.PCD_REPORT_PRG_NAME, partName.ToUpper());
            _lineInfo[0].clrLevel = 0;
            _lineInfo[1].LineText = string.Format(StringRes.PCD_REPORT_COMMENT_INFO, comment);
            _lineInfo[1].clrLevel = 0;
            _lineInfo[2].clrLevel = 0;
            // The third line is deliberately empty and works as a spacer between the comment and
            // the unit lines.
            _lineInfo[2].LineText = string.Empty;
            _lineInfo[3].LineText = string.Format(StringRes.PCD_REPORT_UNIT_INFO, unit);
            _lineInfo[3].clrLevel = 0;
            return _lineInfo;
        }

        /// <summary>
        /// Concatenates one padded column per entry in title, in the array's order. The
        /// for-increment appends colString after each pass through the switch. Column widths scale
        /// the base width with integer division: Axis gets width*6/4; Nominal, Measured, Deviation
        /// and OutOfTol get width*5/4; the two tolerances get width. With width 10 that gives 15,
        /// 12 and 10 characters. Values arrive already normalised by UnitConvertIfInch, so each is
        /// formatted here with NoConvert.
        /// </summary>
        public static LineInfo Add_Line(string Axis,
                                        ReportTitle[] title,
                                        EvaluationStruct value,
                                        int width,
                                        ConvertType convType)
        {
            string lineReport = string.Empty;
            string colString = string.Empty;
            LineInfo info;
            // LineInfo is a local value type, so both of its fields must be assigned on every path
            // before it is returned. 0 is the normal level, and only the OutOfTol column can raise
            // it.
            info.clrLevel = 0;
            for (int iCol = 0; iCol < title.Length; iCol++, lineReport += colString)
            {
                switch (title[iCol])
                {
                    case ReportTitle.Axis:
                        colString = makeColumnString(Axis, width * 6 / 4, 0, false);
                        break;
                    case ReportTitle.Nominal:
                        colString = makeColumnString(Core.GlobalManager.FormatValue(value.m_nominal, false, ConvertType.NoUnits), width * 5 / 4, 0, false);
                        break;
                    case ReportTitle.Measured:
                        colString = makeColumnString(Core.GlobalManager.FormatValue(value.m_measured, false, ConvertType.NoUnits), width * 5 / 4, 0, false);
                        break;
                    case ReportTitle.MinusTol:
                        colString = makeColumnString(Core.GlobalManager.FormatValue(value.m_minusTol, false, ConvertType.NoUnits), width, 0, false);
                        break;
                    case ReportTitle.PlusTol:
                        colString = makeColumnString(Core.GlobalManager.FormatValue(value.m_plusTol, false, ConvertType.NoUnits), width, 0, false);
                        break;
                    case ReportTitle.Deviation:
                        colString = makeColumnString(Core.GlobalManager.FormatValue(value.m_deviation, false, ConvertType.NoUnits), width * 5 / 4, 0, false);
                        break;
                    case ReportTitle.OutofTol:
                        // Any nonzero out-of-tolerance, positive when above the limit or negative
                        // when below, marks the row with clrLevel 1. Exactly zero, which
                        // calculateOutofTol returns for values within or on the limits, leaves
                        // level 0.
                        if (value.m_outoftol != 0)
                        {
                            info.clrLevel = 1;
                        }
                        else
                        {
                            info.clrLevel = 0;
                        }
                        colString = makeColumnString(Core.GlobalManager.FormatValue(value.m_outoftol, false, ConvertType.NoUnits), width * 5 / 4, 0, false);
                        break;
                }
            }

            // A tolerance graphic built from deviation and the two tolerances is always appended
            // as the last column, at the base width, whatever the title array holds. Add_Header
            // writes no heading for it.
            colString = ToleranceDrawingUtility.DrawGraphic(value.m_deviation, value.m_plusTol, value.m_minusTol);
            lineReport += GlobalUtility.makeColumnString(colString, width, 0, false);

            info.LineText = lineReport;
            return info;
        }

        /// <summary>
        /// Runout point header with six equal columns of width*5/3 each; a base width of 12 gives
        /// 20-character columns. The first column is blank, matching the blank first column written
        /// by RunoutDeviationList_Add_Line, so the headings sit above their values.
        /// </summary>
        public static LineInfo RunoutDeviationList_Add_Header(int width)
        {
            string lineReport = string.Empty;
            LineInfo info;

            int w = width * 5 / 3;
            lineReport += GlobalUtility.makeColumnString(string.Empty, w, 0, false);
            lineReport += GlobalUtility.makeColumnString(StringRes.PCD_POINT_NUMBER, w, 0, false);
            lineReport += GlobalUtility.makeColumnString(StringRes.PCD_ANGLE, w, 0, false);
            lineReport += GlobalUtility.makeColumnString(StringRes.TOL_NOMINAL, w, 0, false);
            lineReport += GlobalUtility.makeColumnString(StringRes.TOL_MEASURED, w, 0, false);
            lineReport += GlobalUtility.makeColumnString(StringRes.TOL_DEVIATION, w, 0, false);

            info.LineText = lineReport;
            info.clrLevel = 0;

            return info;
        }

        /// <summary>
        /// Formats one runout point with the same six-column geometry as
        /// RunoutDeviationList_Add_Header. Unlike Add_Line, the values are not normalised
        /// beforehand: the angle goes through FormatAngleValue, and the radii and deviation go
        /// through FormatValue with LinearTypeInMachine, so any conversion happens at formatting
        /// time.
        /// </summary>
        public static LineInfo RunoutDeviationList_Add_Line(RunoutInfo runoutDevInfo, int width)
        {
            string lineReport = string.Empty;
            LineInfo info;

            int w = width * 5 / 3;
            lineReport += GlobalUtility.makeColumnString(string.Empty, w, 0, false);
            lineReport += GlobalUtility.makeColumnString(runoutDevInfo.number.ToString(), w, 0, false);
            lineReport += GlobalUtility.makeColumnString(Core.GlobalManager.FormatAngleValue(runoutDevInfo.angle, false), w, 0, false);
            lineReport += GlobalUtility.makeColumnString(Core.GlobalManager.FormatValue(runoutDevInfo.nominalRadius, false, ConvertType.SizePos), w, 0, false);
            lineReport += GlobalUtility.makeColumnString(Core.GlobalManager.FormatValue(runoutDevInfo.measuredRadius, false, ConvertType.SizePos), w, 0, false);
            lineReport += GlobalUtility.makeColumnString(Core.GlobalManager.FormatValue(runoutDevInfo.deviation, false, ConvertType.SizePos), w, 0, false);

            info.LineText = lineReport;
            info.clrLevel = 0;

            return info;
        }

        /// <summary>
        /// Adds one segment per string, in argument order, with the line type chosen by the caller.
        /// Calling it with no strings still appends a line, with no segments.
        /// </summary>
        public static void CreateLine(List<ReportLine> rpBuilder, FeatureReportLineType type, params string[] contents)
        {
            ReportLine line = new ReportLine(contents.Length, type);
            for (int i = 0; i < contents.Length; i++)
            {
                line.AddSegment(contents[i]);
            }
            rpBuilder.Add(line);
        }

        /// <summary>
        /// Writes the column headings in the same order as the title array, so they line up with
        /// the segments CreateLine produces for the same array. A title value not handled below
        /// adds no segment. The trailing graphic segment that CreateLine always appends gets no
        /// heading.
        /// </summary>
        public static void CreateHeader(List<ReportLine> rpBuilder, ReportTitle[] title)
        {
            ReportLine header = new ReportLine(title.Length, FeatureReportLineType.Header);
            for (int iCol = 0; iCol < title.Length; iCol++)
            {
                switch (title[iCol])
                {
                    case ReportTitle.Axis:
                        header.AddSegment(StringRes.PCD_AXIS.ToUpper());
                        break;
                    case ReportTitle.Nominal:
                        header.AddSegment(StringRes.TOL_NOMINAL);
                        break;
                    case ReportTitle.Measured:
                        header.AddSegment(StringRes.TOL_MEASURED);
                        break;
                    case ReportTitle.MinusTol:
                        header.AddSegment(StringRes.TOL_MINUSTOL);
                        break;
                    case ReportTitle.PlusTol:
                        header.AddSegment(StringRes.TOL_PLUSTOL);
                        break;
                    case ReportTitle.Deviation:
                        header.AddSegment(StringRes.TOL_DEVIATION);
                        break;
                    case ReportTitle.OutofTol:
                        header.AddSegment(StringRes.TOL_OUTOFTOL);
                        break;
                }
            }
            rpBuilder.Add(header);
        }

        /// <summary>
        /// Converts only LinearTypeInMachine values, and only when the machine measurement unit
        /// differs from the report unit. An inch report divides by INCHTOMM; any other report unit
        /// multiplies by it. Angular and command-side linear values pass through unchanged. The
        /// result is then formatted with NoConvert, so FormatValue does not convert it again.
        /// </summary>
        private static string FormatReportValue(double value, bool trim, ConvertType ctype)
        {
            GlobalManager gm = Core.GlobalManager;

            if (ctype == ConvertType.SizePos && gm.MeasurementUnit != gm.ReportUnit)
            {
                if (gm.ReportUnit == MeasurementUnits.Inch)
                    value = value / NCGUtility.INCHTOMM;
                else
                    value = value * NCGUtility.INCHTOMM;
            }

            return gm.FormatValue(value, trim, ConvertType.NoUnits);
        }

        /// <summary>
        /// Same column rules as Add_Line, but each value becomes its own ReportLine segment without
        /// space padding. Numbers go through FormatReportValue with convType, so machine-side
        /// linear values can still be switched into the report unit after UnitConvertIfInch has
        /// rounded them.
        /// </summary>
        public static void CreateLine(List<ReportLine> rpBuilder, string Axis,
                                        ReportTitle[] title,
                                        EvaluationStruct value,
                                        ConvertType convType)
        {
            ReportLine line = new ReportLine(title.Length, FeatureReportLineType.Normal);
            for (int iCol = 0; iCol < title.Length; iCol++)
            {
                switch (title[iCol])
                {
                    case ReportTitle.Axis:
                        line.AddSegment(Axis);
                        break;
                    case ReportTitle.Nominal:
                        line.AddSegment(GlobalUtility.FormatReportValue(value.m_nominal, false, convType));
                        break;
                    case ReportTitle.Measured:
                        line.AddSegment(GlobalUtility.FormatReportValue(value.m_measured, false, convType));
                        break;
                    case ReportTitle.MinusTol:
                        line.AddSegment(GlobalUtility.FormatReportValue(value.m_minusTol, false, convType));
                        break;
                    case ReportTitle.PlusTol:
                        line.AddSegment(GlobalUtility.FormatReportValue(value.m_plusTol, false, convType));
                        break;
                    case ReportTitle.Deviation:
                        line.AddSegment(GlobalUtility.FormatReportValue(value.m_deviation, false, convType));
                        break;
                    case ReportTitle.OutofTol:
                        // Only a nonzero out-of-tolerance sets the colour. The line is new, so
                        // otherwise it keeps the default colour ReportLine gives it.
                        if (value.m_outoftol != 0)
                        {
                            line.FontColor = Color.Red;
                        }
                        line.AddSegment(GlobalUtility.FormatReportValue(value.m_outoftol, false, convType));
                        break;
                }
            }

            // The tolerance graphic segment is always added last, after the columns the title
            // array asked for.
            line.AddSegment(ToleranceDrawingUtility.DrawGraphic(value.m_deviation, value.m_plusTol, value.m_minusTol));

            rpBuilder.Add(line);
        }

        /// <summary>
        /// Adds the runout point table for one feature. The header appears only when at least one
        /// point exists, so an empty list adds nothing; a null list throws NullReferenceException
        /// at Count. Points are added in list order, one row each, through CreateRunoutLineInfo.
        /// </summary>
        public static void CreateRunoutReportInfo(List<ReportLine> rpBuilder, List<RunoutInfo> infoList)
        {
            if (infoList.Count > 0)
            {
                ReportLine header = new ReportLine(6, FeatureReportLineType.Header);
                header.AddSegment(string.Empty);
                header.AddSegment(StringRes.PCD_POINT_NUMBER);
                header.AddSegment(StringRes.PCD_ANGLE);
                header.AddSegment(StringRes.TOL_NOMINAL);
                header.AddSegment(StringRes.TOL_MEASURED);
                header.AddSegment(StringRes.TOL_DEVIATION);
                rpBuilder.Add(header);
            }

            foreach (RunoutInfo info in infoList)
            {
                CreateRunoutLineInfo(rpBuilder, info);
            }
        }

        private static void UnitConvertIfInch(ref RunoutInfo info)
        {
            GlobalManager global = Core.GlobalManager;
            RunoutInfo newInfo = new RunoutInfo();
            newInfo.number = info.number;
            newInfo.angle = Convert.ToDouble(global.FormatValue(info.angle, true, ConvertType.Angle));
            newInfo.measuredRadius = Convert.ToDouble(global.FormatValue(info.measuredRadius, true, ConvertType.SizePos));
            newInfo.nominalRadius = Convert.ToDouble(global.FormatValue(info.nominalRadius, true, ConvertType.SizePos));
            newInfo.deviation = Convert.ToDouble(global.FormatValue(info.deviation, true, ConvertType.SizePos));
            info = newInfo;
        }

        /// <summary>
        /// Writes the segments in the same order as the header from CreateRunoutReportInfo: blank,
        /// point number, angle, nominal radius, measured radius, deviation. The point is normalised
        /// first, and each value then passes through FormatReportValue with the matching conversion
        /// kind.
        /// </summary>
        public static void CreateRunoutLineInfo(List<ReportLine> rpBuilder, RunoutInfo runoutDevInfo)
        {
            ReportLine line = new ReportLine(5, FeatureReportLineType.Normal);
            UnitConvertIfInch(ref runoutDevInfo);
            line.AddSegment(string.Empty);
            line.AddSegment(runoutDevInfo.number.ToString());
            line.AddSegment(GlobalUtility.FormatReportValue(runoutDevInfo.angle, false, ConvertType.Angle));
            line.AddSegment(GlobalUtility.FormatReportValue(runoutDevInfo.nominalRadius, false, ConvertType.SizePos));
            line.AddSegment(GlobalUtility.FormatReportValue(runoutDevInfo.measuredRadius, false, ConvertType.SizePos));
            line.AddSegment(GlobalUtility.FormatReportValue(runoutDevInfo.deviation, false, ConvertType.SizePos));
            rpBuilder.Add(line);
        }

        /// <summary>
        /// Create a report line based on the specific measurement type (or ExpressionType) using the parameters (reporter).
        /// </summary>
        /// <param name="rpBuilder"></param>
        /// <param name="expType"></param>
        /// <param name="title"></param>
        /// <param name="reporter"></param>
        public static void CreateAxis(List<ReportLine> rpBuilder, ExpressionType expType, ReportTitle[] title, ReportParameters reporter)
        {
            // Segmented counterpart of Add_field: same per-type getter, same conversion kind and
            // same label, but the result is appended to rpBuilder as a ReportLine instead of being
            // returned. The conversion kind is passed on to CreateLine, where FormatReportValue
            // uses it. An unhandled type throws, and this message does not include the type's
            // name.
            switch (expType)
            {
                case ExpressionType.X:
                    EvaluationStruct evX = reporter.getX();
                    UnitConvertIfInch(ref evX, ConvertType.SizePos);
                    GlobalUtility.CreateLine(rpBuilder, "X", title, evX, ConvertType.SizePos);
                    break;
                case ExpressionType.Y:
                    EvaluationStruct evY = reporter.getY();
                    UnitConvertIfInch(ref evY, ConvertType.SizePos);
                    GlobalUtility.CreateLine(rpBuilder, "Y", title, evY, ConvertType.SizePos);
                    break;
                case ExpressionType.Z:
                    EvaluationStruct evZ = reporter.getZ();
                    UnitConvertIfInch(ref evZ, ConvertType.SizePos);
                    GlobalUtility.CreateLine(rpBuilder, "Z", title, evZ, ConvertType.SizePos);
                    break;
                case ExpressionType.D:
                    EvaluationStruct evD = reporter.getD();
                    UnitConvertIfInch(ref evD, ConvertType.SizePos);
                    GlobalUtility.CreateLine(rpBuilder, StringRes.PCD_REPORT_D, title, evD, ConvertType.SizePos);
                    break;
                case ExpressionType.I:
                    EvaluationStruct evI = reporter.getI();
                    UnitConvertIfInch(ref evI, ConvertType.SizePos);
                    GlobalUtility.CreateLine(rpBuilder, StringRes.PCD_REPORT_I, title, evI, ConvertType.SizePos);
                    break;
                case ExpressionType.J:
                    EvaluationStruct evJ = reporter.getJ();
                    UnitConvertIfInch(ref evJ, ConvertType.SizePos);
                    CreateLine(rpBuilder, StringRes.PCD_REPORT_J, title, evJ, ConvertType.SizePos);
                    break;
                case ExpressionType.K:
                    EvaluationStruct evK = reporter.getK();
                    UnitConvertIfInch(ref evK, ConvertType.SizePos);
                    CreateLine(rpBuilder, StringRes.PCD_REPORT_K, title, evK, ConvertType.SizePos);
                    break;
                case ExpressionType.WIDTH:
                    EvaluationStruct evWIDTH = reporter.getWidth();
                    UnitConvertIfInch(ref evWIDTH, ConvertType.SizePos);
                    CreateLine(rpBuilder, StringRes.PCD_WIDTH, title, evWIDTH, ConvertType.SizePos);
                    break;
                case ExpressionType.ANGLE:
                    EvaluationStruct evANGLE = reporter.getAngle();
                    UnitConvertIfInch(ref evANGLE, ConvertType.Angle);
                    CreateLine(rpBuilder, StringRes.PCD_ANGLE, title, evANGLE, ConvertType.Angle);
                    break;
                case ExpressionType.STARTANGLE:
                    EvaluationStruct evSTARTANGLE = reporter.getStartAngle();
                    UnitConvertIfInch(ref evSTARTANGLE, ConvertType.Angle);
                    CreateLine(rpBuilder, StringRes.PCD_START_ANGLE, title, evSTARTANGLE, ConvertType.Angle);
                    break;
                case ExpressionType.ALIGN:
                    EvaluationStruct evAlign = reporter.getAlign();
                    UnitConvertIfInch(ref evAlign, ConvertType.Angle);
                    CreateLine(rpBuilder, StringRes.PCD_REPORT_ALIGN, title, evAlign, ConvertType.Angle);
                    break;
                case ExpressionType.ANGLETOX:
                    EvaluationStruct evAngleToX = reporter.getAngleToX();
                    UnitConvertIfInch(ref evAngleToX, ConvertType.Angle);
                    CreateLine(rpBuilder, StringRes.PCD_ANGLE_TO_X, title, evAngleToX, ConvertType.Angle);
                    break;
                case ExpressionType.ANGLETOY:
                    EvaluationStruct evAngleToY = reporter.getAngleToY();
                    UnitConvertIfInch(ref evAngleToY, ConvertType.Angle);
                    CreateLine(rpBuilder, StringRes.PCD_ANGLE_TO_Y, title, evAngleToY, ConvertType.Angle);
                    break;
                case ExpressionType.ANGLETOZ:
                    EvaluationStruct evAngleToZ = reporter.getAngleToZ();
                    UnitConvertIfInch(ref evAngleToZ, ConvertType.Angle);
                    CreateLine(rpBuilder, StringRes.PCD_ANGLE_TO_Z, title, evAngleToZ, ConvertType.Angle);
                    break;
                case ExpressionType.DISTBETWEEN:
                    EvaluationStruct evDISTBETWEEN = reporter.getDistanceBetween();
                    UnitConvertIfInch(ref evDISTBETWEEN, ConvertType.SizePos);
                    // Same label rule as in Add_field: a DistanceEvaluationStruct gets its mapped
                    // distance-type text between pipes, and an unmapped type throws
                    // KeyNotFoundException.
                    string feaName = StringRes.PCD_NAME_DISTANCE;
                    if (evDISTBETWEEN is DistanceEvaluationStruct)
                    {
                        TypeOfDistance dtype = (evDISTBETWEEN as DistanceEvaluationStruct).DistanceType;
                        feaName = string.Format("|{0}|", GlobalEnumToString.TypeOfDistanceToString[dtype]);
                    }
                    CreateLine(rpBuilder, feaName, title, evDISTBETWEEN, ConvertType.SizePos);
                    break;
                case ExpressionType.POSITION:
                    EvaluationStruct evPOSITION = reporter.getPosition();
                    UnitConvertIfInch(ref evPOSITION, ConvertType.SizePos);
                    CreateLine(rpBuilder, StringRes.PCD_POSITIONAL_TOLERANCE, title, evPOSITION, ConvertType.SizePos);
                    break;
                case ExpressionType.FORM:
                    EvaluationStruct evFormError = reporter.getForm();
                    UnitConvertIfInch(ref evFormError, ConvertType.SizePos);
                    // As in Add_field, the form row label is read from reporter.FormErrorName.
                    CreateLine(rpBuilder, reporter.FormErrorName, title, evFormError, ConvertType.SizePos);
                    break;
                case ExpressionType.Parallelism:
                    EvaluationStruct evParallelism = reporter.getParallelism();
                    UnitConvertIfInch(ref evParallelism, ConvertType.SizePos);
                    CreateLine(rpBuilder, StringRes.PCD_MSG_PARALLELISM, title, evParallelism, ConvertType.SizePos);
                    break;
                case ExpressionType.Perpendicularity:
                    EvaluationStruct evPerpendicularity = reporter.getPerpendicularity();
                    UnitConvertIfInch(ref evPerpendicularity, ConvertType.SizePos);
                    CreateLine(rpBuilder, StringRes.PCD_MSG_PERPENDICULARITY, title, evPerpendicularity, ConvertType.SizePos);
                    break;
                case ExpressionType.Cylindricity:
                    EvaluationStruct evCylindricity = reporter.getCylindricity();
                    UnitConvertIfInch(ref evCylindricity, ConvertType.SizePos);
                    CreateLine(rpBuilder, StringRes.FORM_Cylindricity, title, evCylindricity, ConvertType.SizePos);;
                    break;
                case ExpressionType.Concentricity:
                    EvaluationStruct evConcentricity = reporter.getConcentricity();
                    UnitConvertIfInch(ref evConcentricity, ConvertType.SizePos);
                    CreateLine(rpBuilder, StringRes.PCD_MSG_CONCENTRICITY, title, evConcentricity, ConvertType.SizePos);
                    break;
                case ExpressionType.RunoutCenterline:
                    EvaluationStruct evRunoutCenterline = reporter.getRunoutCenterline();
                    UnitConvertIfInch(ref evRunoutCenterline, ConvertType.SizePos);
                    CreateLine(rpBuilder, StringRes.PCD_MSG_RUNOUTCENTERLINE, title, evRunoutCenterline, ConvertType.SizePos);
                    break;
                default:
                    throw new Exception("Not found in ExpressionType in Add_field(...)!");
            }
        }

        /// <summary>
        /// The feature name is upper-cased with the current culture's rules and is always emitted
        /// at colour level 0. A null name throws NullReferenceException.
        /// </summary>
        public static LineInfo Add_FeatureInfo(string featureName)
        {
            LineInfo featureReport;
            featureReport.LineText = featureName.ToUpper();
            featureReport.clrLevel = 0;

            return featureReport;
        }

        public static LineInfo Add_FeatureComment(string comment)
        {
            LineInfo commentInfo;
            // The comment text is used exactly as given, with no case change or padding.
            commentInfo.LineText = comment;
            commentInfo.clrLevel = 0;

            return commentInfo;
        }

        /// <summary>
        /// Uses the same width multipliers as Add_Line for each title, so each heading occupies
        /// exactly the width of the values below it. With a base width of 8: Axis gets 12, Nominal
        /// 10, and the tolerances 8. The trailing graphic column that Add_Line always appends has
        /// no heading here.
        /// </summary>
        public static LineInfo Add_Header(ReportTitle[] title, int width)
        {
            string lineReport = "";
            string colString = "";
            LineInfo info;

            for (int iCol = 0; iCol < title.Length; iCol++, lineReport += colString)
            {
                switch (title[iCol])
                {
                    case ReportTitle.Axis:
                        colString = GlobalUtility.makeColumnString(StringRes.PCD_AXIS.ToUpper(), width * 6 / 4, 0, false);
                        break;
                    case ReportTitle.Nominal:
                        colString = GlobalUtility.makeColumnString(StringRes.TOL_NOMINAL, width * 5 / 4, 0, false);
                        break;
                    case ReportTitle.Measured:
                        colString = GlobalUtility.makeColumnString(StringRes.TOL_MEASURED, width * 5 / 4, 0, false);
                        break;
                    case ReportTitle.MinusTol:
                        colString = GlobalUtility.makeColumnString(StringRes.TOL_MINUSTOL, width, 0, false);
                        break;
                    case ReportTitle.PlusTol:
                        colString = GlobalUtility.makeColumnString(StringRes.TOL_PLUSTOL, width, 0, false);
                        break;
                    case ReportTitle.Deviation:
                        colString = GlobalUtility.makeColumnString(StringRes.TOL_DEVIATION, width * 5 / 4, 0, false);
                        break;
                    case ReportTitle.OutofTol:
                        colString = GlobalUtility.makeColumnString(StringRes.TOL_OUTOFTOL, width * 5 / 4, 0, false);
                        break;
                }
            }

            info.LineText = lineReport;
            info.clrLevel = 0;
            return info;
        }

        /// <summary>
        /// 把target转换为指定宽度的String,其它用空格补齐
        /// </summary>
        /// <param name="target">已经对齐后的目标字符串</param>
        /// <param name="width">目标的宽度（调整adjust之前）</param>
        /// <param name="adjust">调整比例，减去该比例的width，再对齐target</param>
        /// <param name="isLeftAlignText">是否左对齐，true按左对齐处理</param>
        /// <returns></returns>
        public static string makeColumnString(string target, int width, int adjust, bool isLeftAlignText)
        {
            // adjust is subtracted only when positive; zero or a negative adjust leaves width
            // unchanged.
            string strCol = "";
            if (adjust > 0)
            {
                width -= adjust;
            }
            // Length is counted in bytes under Encoding.Default, the system ANSI code page on .NET
            // Framework. A character that takes two bytes there uses up two columns of padding, so
            // padding is based on bytes rather than characters.
            int nlength = System.Text.Encoding.Default.GetByteCount(target);
            string StrSpace = "";
            // When isLeftAlignText is true, spaces go before the target; otherwise they go after
            // it. A target as long as or longer than width gets no spaces and is never truncated.
            // For example, "1.5" with width 6 and false gives "1.5" followed by three spaces.
            if (isLeftAlignText)
            {
                StrSpace = string.Empty.PadLeft(width > nlength ? width - nlength : 0);//空格较长时用PadLeft较快
                strCol = StrSpace + target;
            }
            else
            {
                StrSpace = string.Empty.PadRight(width > nlength ? width - nlength : 0);//空格较长时用PadRight较快
                strCol = target + StrSpace;
            }
            return strCol;
        }

        /// <summary>
        /// Stores the given nominal and measured values and derives deviation as measured minus
        /// nominal. For ANGLE only, a deviation whose magnitude exceeds 359 is shifted by 360
        /// toward zero. For example, nominal 0.2 and measured 359.8 give 359.6, which becomes -0.4.
        /// A deviation of exactly 359 is left as it is. Out-of-tolerance is then computed from the
        /// tolerances already on target, so they must be set before this call.
        /// </summary>
        public static void getEvaluation(ref EvaluationStruct target, double pNom, double pActual)
        {
            target.m_usedforcmd = true;
            target.m_nominal = pNom;
            target.m_measured = pActual;
            double t_dev = (target.m_measured - target.m_nominal);
            if (target.m_type == ExpressionType.ANGLE && Math.Abs(t_dev) > 359)
            {
                t_dev = t_dev > 0 ? t_dev - 360 : t_dev + 360;
            }
            target.m_deviation = t_dev;
            target.m_outoftol = calculateOutofTol(target.m_deviation, target.m_plusTol, target.m_minusTol, target.m_type);
        }

        /// <summary>
        /// Returns how far the deviation lies past the nearer violated limit, and 0 inside or
        /// exactly on the limits. mTol is compared directly, so it is expected as a signed lower
        /// limit. With pTol 0.02 and mTol -0.01: deviation 0.05 gives 0.03, deviation -0.04 gives
        /// -0.03, and deviation 0.01 gives 0.
        /// </summary>
        public static double calculateOutofTol(double dev, double pTol, double mTol, ExpressionType expressionType)
        {
            double outoftol = 0;
            if (dev > pTol)
            {
                outoftol = dev - pTol;
            }
            else if (dev < mTol)
            {
                outoftol = dev - mTol;
            }
            else
            {
                outoftol = 0;
            }

            // For CONCENTRICITY and Cylindricity the sign is dropped, so a value below the lower
            // limit is reported as a positive amount. In the example above, -0.03 becomes 0.03.
            if (expressionType == ExpressionType.Concentricity || expressionType == ExpressionType.Cylindricity)
            {
                return Math.Abs(outoftol);
            }
            else
            {
                return outoftol;
            }
        }

        /// <summary>
        /// Reads a report format element. Its ROW children choose which expression types become
        /// rows, and its COL children choose and order the columns. Both out values start as null
        /// and stay null when nothing qualifies, so callers must check for null. When at least one
        /// column is visible, the method also writes ColumWidth on the global ReportManager.
        /// </summary>
        public static void analysisFormat(out ExpressionType[] usedType, out ReportTitle[] usedTitle, XmlNode xmlFormat, ReportAxisListClass axisList)
        {
            XmlNodeList xmlChildren = xmlFormat.ChildNodes;
            List<ExpressionType> lTypes = new List<ExpressionType>();
            List<ReportTitleInfo> lTitles = new List<ReportTitleInfo>();

            usedType = null;
            usedTitle = null;

            foreach (XmlNode xmlNode in xmlChildren)
            {
                // Each child is cast to XmlElement directly. Any other node type at this level,
                // such as a comment or text node, makes the cast throw InvalidCastException.
                XmlElement xmlElm = (XmlElement)xmlNode;
                if (xmlElm.Name == NCGUtility.XMLELEMENTS[(int)XML_ELEMENTS.ROW])
                {
                    XmlNodeList xmlRows = xmlNode.ChildNodes;
                    foreach (XmlNode xnChild in xmlRows)
                    {
                        xmlElm = (XmlElement)xnChild;
                        bool vis = false;
                        // vis starts false, so a row is added only when GetAttribute sets it to
                        // true.
                        XMLUtilities.GetAttribute(null, xmlElm, NCGUtility.XMLATTRIBS[(int)XML_ATTRIBS.VISIBLE], ref vis);

                        // Names are matched exactly, including case. I, J and K need only the
                        // visibility attribute; every other row also needs its flag on axisList to
                        // be set. Rows keep document order, a repeated element adds the type
                        // twice, and an unknown element name throws.
                        switch (xmlElm.Name)
                        {
                            case "X":
                                if (vis && axisList.ReportX)
                                    lTypes.Add(ExpressionType.X);
                                break;
                            case "Y":
                                if (vis && axisList.ReportY)
                                    lTypes.Add(ExpressionType.Y);
                                break;
                            case "Z":
                                if (vis && axisList.ReportZ)
                                    lTypes.Add(ExpressionType.Z);
                                break;
                            case "D":
                                if (vis && axisList.ReportD)
                                    lTypes.Add(ExpressionType.D);
                                break;
                            case "I":
                                if (vis)
                                    lTypes.Add(ExpressionType.I);
                                break;
                            case "J":
                                if (vis)
                                    lTypes.Add(ExpressionType.J);
                                break;
                            case "K":
                                if (vis)
                                    lTypes.Add(ExpressionType.K);
                                break;
                            case "WIDTH":
                                if (vis && axisList.ReportWIDTH)
                                    lTypes.Add(ExpressionType.WIDTH);
                                break;
                            case "ANGLE":
                                if (vis && axisList.ReportANGLE)
                                    lTypes.Add(ExpressionType.ANGLE);
                                break;
                            case "ALIGN":
                                if (vis && axisList.ReportALIGN)
                                    lTypes.Add(ExpressionType.ALIGN);
                                break;
                            case "ANGLETOX":
                                if (vis && axisList.ReportAngleToX)
                                    lTypes.Add(ExpressionType.ANGLETOX);
                                break;
                            case "ANGLETOY":
                                if (vis && axisList.ReportAngleToY)
                                    lTypes.Add(ExpressionType.ANGLETOY);
                                break;
                            case "ANGLETOZ":
                                if (vis && axisList.ReportAngleToZ)
                                    lTypes.Add(ExpressionType.ANGLETOZ);
                                break;
                            case "STARTANGLE":
                                if (vis && axisList.ReportSTARTANGLE)
                                    lTypes.Add(ExpressionType.STARTANGLE);
                                break;
                            case "DISTBETWEEN":
                                if (vis && axisList.ReportDISTBETWEEN)
                                    lTypes.Add(ExpressionType.DISTBETWEEN);
                                break;
                            case "POSITION":
                                if (vis && axisList.ReportPOSITION)
                                    lTypes.Add(ExpressionType.POSITION);
                                break;
                            case "FORM":
                                if (vis && axisList.ReportFORM)
                                    lTypes.Add(ExpressionType.FORM);
                                break;
                            case "PARALLELISM":
                                if (vis && axisList.ReportPARALLELISM)
                                    lTypes.Add(ExpressionType.Parallelism);
                                break;
                            case "PERPENDICULARITY":
                                if (vis && axisList.ReportPERPENDICULARITY)
                                    lTypes.Add(ExpressionType.Perpendicularity);
                                break;
                            case "CYLINDRICITY":
                                if (vis && axisList.ReportCylindricity)
                                    lTypes.Add(ExpressionType.Cylindricity);
                                break;
                            case "CONCENTRICITY":
                                if (vis && axisList.ReportCONCENTRICITY)
                                    lTypes.Add(ExpressionType.Concentricity);
                                break;
                            case "RunoutCenterline":
                                if (vis && axisList.ReportRunoutCenterline)
                                {
                                    lTypes.Add(ExpressionType.RunoutCenterline);
                                }
                                break;
                            default:
                                throw new Exception("Row Type isn't defined!");
                        }
                    }
                }
                // Every column child is parsed and its name checked, but only visible ones are
                // kept. An unknown column name throws the same message as an unknown row. The
                // Index attribute read here decides the final column order, not the element's
                // position in the document.
                if (xmlElm.Name == NCGUtility.XMLELEMENTS[(int)XML_ELEMENTS.COL])
                {
                    XmlNodeList xmlCols = xmlNode.ChildNodes;
                    foreach (XmlNode xnChild in xmlCols)
                    {
                        xmlElm = (XmlElement)xnChild;
                        bool vis = false;
                        int idx = 0;
                        XMLUtilities.GetAttribute(null, xmlElm, NCGUtility.XMLATTRIBS[(int)XML_ATTRIBS.VISIBLE], ref vis);
                        XMLUtilities.GetAttribute(null, xmlElm, NCGUtility.XMLATTRIBS[(int)XML_ATTRIBS.INDEX], out idx);
                        ReportTitleInfo reportTitleInfo = new ReportTitleInfo();
                        reportTitleInfo.Index = idx;
                        reportTitleInfo.Visible = vis;
                        reportTitleInfo.ReportWidth = -1; //All width is -1 temporarily.
                        switch (xmlElm.Name)
                        {
                            case "Axis":
                                reportTitleInfo.Title = ReportTitle.Axis;
                                break;
                            case "Nominal":
                                reportTitleInfo.Title = ReportTitle.Nominal;
                                break;
                            case "Measured":
                                reportTitleInfo.Title = ReportTitle.Measured;
                                break;
                            case "PlusTol":
                                reportTitleInfo.Title = ReportTitle.PlusTol;
                                break;
                            case "MinusTol":
                                reportTitleInfo.Title = ReportTitle.MinusTol;
                                break;
                            case "Deviation":
                                reportTitleInfo.Title = ReportTitle.Deviation;
                                break;
                            case "OutOfTol":
                                reportTitleInfo.Title = ReportTitle.OutofTol;
                                break;
                            default:
                                throw new Exception("Row Type isn't defined!");
                        }
                        if (vis)
                        {
                            lTitles.Add(reportTitleInfo);
                        }
                    }
                }
            }//foreach (XmlNode xmlNode In xmlChildren)

            // Copies the row types out in the order they were collected.
            if (lTypes.Count > 0)
            {
                usedType = new ExpressionType[lTypes.Count];
                for (int i = 0; i < lTypes.Count; i++)
                {
                    usedType[i] = lTypes[i];
                }
            }
            // Orders the visible columns by Index using repeated selection: each pass picks the
            // entry with the smallest Index from what remains and removes it. The comparison is
            // strict, so entries with equal indices keep document order. For example, Axis at 2,
            // Nominal at 0 and Measured at 1 give Nominal, Measured, Axis. Widths are gathered in
            // the same order, so widths[i] belongs to usedTitle[i].
            if (lTitles.Count > 0)
            {
                usedTitle = new ReportTitle[lTitles.Count];
                ReportTitleInfo[] array = new ReportTitleInfo[lTitles.Count];
                lTitles.CopyTo(array, 0);

                // Story 14355
                int[] widths = new int[lTitles.Count];
                int widthIndex = 0;

                for (int k = 0; k < array.Length; k++)
                {
                    int small_index = lTitles[0].Index;
                    ReportTitleInfo valueInfo = lTitles[0];
                    for (int i = 0; i < lTitles.Count; i++)
                    {
                        if (small_index > lTitles[i].Index)
                        {
                            small_index = lTitles[i].Index;
                            valueInfo = lTitles[i];
                        }
                    }
                    usedTitle[k] = valueInfo.Title;

                    // Story 14355
                    widths[widthIndex++] = valueInfo.ReportWidth;

                    lTitles.Remove(valueInfo);
                }

                // Story 14355
                // Some report title may be define its own width in "report format".
                // Otherwise all the titles are same width which is divided equally with ReportWidth .
                int defaultWidth = Core.ReportManager.ReportWidth;
                // Only positive widths count as defined. Zero or negative widths, including the -1
                // set during parsing, share whatever space is left over.
                int definedWidth = 0;
                int definedCount = 0;

                for (int i = 0; i < widths.Length; i++)
                {
                    if (widths[i] > 0)
                    {
                        definedWidth += widths[i];
                        definedCount++;
                    }
                }

                // When every column has its own positive width, those widths are used as they are
                // and the sharing step below is skipped.
                if (definedCount == widths.Length)
                {
                    // All the coloumns are predefined with a title in "report format".
                    Core.ReportManager.ColumWidth = widths;
                    return;
                }

                // Leftover space is split evenly with integer division, and any remainder is
                // dropped. Total 700 with widths 200, -1, -1, -1 gives (700-200)/3 = 166 per
                // undefined column; with no defined widths and seven columns it gives 700/7 = 100.
                int avgWidth = 0;
                if (definedCount > 0)
                {
                    avgWidth = (defaultWidth - definedWidth) / (widths.Length - definedCount);
                }
                else
                {
                    avgWidth = defaultWidth / widths.Length;
                }

                // A new array is installed before it is filled, so ColumWidth always has exactly
                // one entry per used title.
                Core.ReportManager.ColumWidth = new int[usedTitle.Length];
                for (int i = 0; i < widths.Length; i++)
                {
                    if (widths[i] > 0)
                    {
                        Core.ReportManager.ColumWidth[i] = widths[i];
                    }
                    else
                    {
                        Core.ReportManager.ColumWidth[i] = avgWidth;
                    }
                }
            }
        }

        /// <summary>
        /// Scans for the smallest Index in the list without changing it. An empty list throws
        /// ArgumentOutOfRangeException at title[0].
        /// </summary>
        public void getSmallestIndex(List<ReportTitleInfo> title)
        {
            int idx = 0;
            idx = title[0].Index;
            for (int i = 0; i < title.Count; i++)
            {
                if (idx > title[i].Index)
                {
                    idx = title[i].Index;
                }
            }
        }

        /// <summary>
        /// invoke object's property for get operation
        /// </summary>
        /// <param name="rObj">object to invoke property</param>
        /// <param name="proName">property name</param>
        /// <returns>invoke result for the specified property</returns>
        public static object InvokePropertyForGet(object rObj, string proName)
        {
            //check the rObj is vaild
            if (rObj == null)
            {
                // Null is rejected up front with a plain Exception, instead of the error
                // InvokeMember itself would raise.
                throw new Exception("The object invoked is null.");
            }
            // The property is looked up by name, case-sensitively, on the object's runtime type,
            // so members of a derived type are found. A missing property raises
            // MissingMethodException, and an exception thrown inside the getter reaches the caller
            // wrapped in TargetInvocationException.
            return rObj.GetType().InvokeMember(proName, BindingFlags.GetProperty, null, rObj, null);
        }

        /// <summary>
        /// invoke object's property for set operation
        /// </summary>
        /// <param name="rObj">object to invoke property</param>
        /// <param name="proName">property name</param>
        public static void InvokePropertyForSet(object rObj, string proName, object val)
        {
            //check the rObj is vaild
            if (rObj == null)
            {
                throw new Exception("The object invoked is null.");
            }
            // val is passed as the single argument of the setter call. The same lookup and
            // exception-wrapping rules apply as for the getter.
            rObj.GetType().InvokeMember(proName, BindingFlags.SetProperty, null, rObj, new object[] { val });
        }

        /// <summary>
        /// invoke object's method
        /// </summary>
        /// <param name="rObj">object to invoke method</param>
        /// <param name="methodName">method name</param>
        /// <param name="paramValues">parameter value list</param>
        /// <returns>invoke result for the specified method.that can be NULL</returns>
        public static object InvokeMethod(object rObj, string methodName, params object[] paramVals)
        {
            //check the rObj is vaild
            if (rObj == null)
            {
                throw new Exception("The object invoked is null.");
            }
            // The overload is chosen by the default binder from the runtime types of paramVals.
            // Calling with no extra arguments passes an empty array, which matches a parameterless
            // method.
            return rObj.GetType().InvokeMember(methodName, BindingFlags.InvokeMethod, null, rObj, paramVals);
        }

        public static bool IsTwoByTwoCoordinateCounterSupported()
        {
            MachineManager manager = Core.MachineManager;
            // Returns true only when NCGUtility.OEM equals this one eOEMType value, and false for
            // every other value.
            if (NCGUtility.OEM == eOEMType.TYPE_Garrilia)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// return the formatted value with 6 decimal places
        /// </summary>
        /// <param name="value">the value to be format</param>
        /// <returns></returns>
        public static double FormatStatValue(double value, int decimalPlaces = 6)
        {
            // Math.Round with a digit count uses MidpointRounding.ToEven by default. decimalPlaces
            // must be between 0 and 15, or it throws ArgumentOutOfRangeException. For example,
            // 2.71828183 at 6 places gives 2.718282.
            return Math.Round(value, decimalPlaces);
        }

        /// <summary>
        /// return the formatted value with 6 decimal places
        /// </summary>
        /// <param name="value">the value to be format</param>
        /// <returns></returns>
        public static double[] FormatStatValue(double[] value, int decimalPlaces = 6)
        {
            // Rounds the elements in place and returns the same array instance, so the caller's
            // array is changed too. A null array throws NullReferenceException at Length.
            int count = value.Length;
            for (int i = 0; i < count; i++)
            {
                value[i] = FormatStatValue(value[i], decimalPlaces);
            }
            return value;
        }

        /// <summary>
        /// return the formatted value with 6 decimal places
        /// </summary>
        /// <param name="value">the value to be format</param>
        /// <returns></returns>
        public static string FormatStatValue(string value, int decimalPlaces = 6)
        {
            // Both null and empty input throw ArgumentNullException.
            if (string.IsNullOrEmpty(value))
            {
                throw new ArgumentNullException();
            }
            // Splitting on single spaces leaves empty tokens wherever spaces repeat, and those
            // tokens are skipped below. Each remaining number is rounded and written back with one
            // space between numbers.
            string[] splitted = value.Split(' ');
            StringBuilder sb = new StringBuilder();
            foreach (string str in splitted)
            {
                if (!string.IsNullOrEmpty(str))
                {
                    bool flag = false;
                    // Parsing uses the invariant culture, so a dot decimal separator is expected
                    // whatever the system settings are.
                    double val = NCConvert.StringToDouble(str.Trim(), CultureInfo.InvariantCulture, ref flag);
                    val = FormatStatValue(val, decimalPlaces);
                    // "0.######" keeps at most six decimals and drops trailing zeros, so
                    // "1.50000000  2.1234567" becomes "1.5 2.123457". ToString without a provider
                    // writes the separator of the current culture.
                    sb.Append(val.ToString("0.######"));
                    sb.Append(" ");
                }
            }
            return sb.ToString().Trim();
        }

        /// <summary>
        /// if the machine is inch unit, convert the value.
        /// </summary>
        /// <param name="value">the value to be convert</param>
        /// <returns></returns>
        public static double ToInchUnit(double value)
        {
            double returnVal = value;
            // Depends on the report unit, not the machine measurement unit. Only for an inch
            // report is the value divided by INCHTOMM, and a value exactly equal to -1e+20 is
            // always returned unchanged.
            if (Core.GlobalManager.ReportUnit == MeasurementUnits.Inch && value != -1e+20)
            {
                returnVal = value / NCGUtility.INCHTOMM;
            }
            return returnVal;
        }

        /// <summary>
        /// Convert array unit to inch when the machine is inch unit
        /// </summary>
        /// <param name="axes">An array of axes</param>
        /// <returns></returns>
        public static double[] ArrayToInchUnit(double[] axes)
        {
            // Always returns a new three-element array built from the first three entries. Extra
            // entries are ignored, and a shorter array throws IndexOutOfRangeException.
            return new double[] { ToInchUnit(axes[0]), ToInchUnit(axes[1]), ToInchUnit(axes[2]) };
        }

        /// <summary>
        /// Get the name of the specified axis which is kept in MachineTypeManager all time.
        /// </summary>
        /// <param name="axisDictionary">The axes and names dictionary</param>
        /// <param name="displayName">The display name of an axis</param>
        /// <returns>The name of specified axis</returns>
        public static string GetName(Dictionary<string, MachineAxesEnum> axisDictionary, string displayName)
        {
            // When displayName is not a key, TryGetValue leaves em at the enum's default value,
            // and its text is returned instead of an error. A null displayName makes the
            // dictionary throw ArgumentNullException.
            MachineAxesEnum em;
            axisDictionary.TryGetValue(displayName, out em);
            return em.ToString();
        }

        /// <summary>
        /// Get the display name by an axis
        /// </summary>
        /// <param name="axisDictionary">The axes and names dictionary</param>
        /// <param name="axisName">The axis</param>
        /// <returns></returns>
        public static string GetDisplayName(Dictionary<string, MachineAxesEnum> axisDictionary, MachineAxesEnum axisName)
        {
            // None always maps to an empty string. Other axes are found by a linear search over
            // the keys, so when several display names map to the same axis, the first one in the
            // dictionary's enumeration order is returned. An axis with no entry also gives an
            // empty string.
            if (axisName == MachineAxesEnum.NONE)
            {
                return String.Empty;
            }
            foreach (string em in axisDictionary.Keys)
            {
                if (axisDictionary[em] == axisName)
                {
                    return em;
                }
            }
            return String.Empty;
        }
    }
}

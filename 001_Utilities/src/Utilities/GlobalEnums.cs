/*
 * Provides lookup tables that turn probing, machine-setup and report enums into display text, plus
 * small data holders shared across the program. Each table is built on its first read from
 * StringRes text or fixed letters, then cached in a static field, so every later read returns the
 * same dictionary. Several holders feed each other. ReportAxisListClass turns its flags into an
 * ExpressionType list whose members all have keys in ExpressionTypeToString. RunoutInfo converts
 * to and from a four-element double record. RotaryAxisData is built from a Kinematics.AxisDef and
 * copies itself through that same constructor.
 */
using System;
using System.Collections.Generic;
using GlobalResource;

namespace Utilities
{
    /// <summary>
    /// This class is between enumerate of NCG and its localized Text.
    /// This class is useful when you want to display the text to the user, not input value to NCG.
    /// </summary>
    public static class GlobalEnumToString
    {
        #region Public methods & properties
        /// <summary>
        /// Text for each measurement face. This is the only direction table that has a Skew entry,
        /// so a face value can be labelled even when it has no primary-direction counterpart.
        /// </summary>
        public static Dictionary<MeasurementFace, string> MeasureFaceToString
        {
            get
            {
                // The table is built only once, on the first read. The StringRes text taken at
                // that moment stays in the dictionary for the life of the process. Since every
                // caller gets the same instance, adding or removing entries through this property
                // changes them for all callers. Indexing with a value that has no entry raises
                // KeyNotFoundException, so use TryGetValue where a key may be absent.
                if (_measureFaceToString == null)
                {
                    _measureFaceToString = new Dictionary<MeasurementFace, string>
                    {
                        {MeasurementFace.XPlus, StringRes.PCD_X_PLUS},
                        {MeasurementFace.YPlus, StringRes.PCD_Y_PLUS},
                        {MeasurementFace.ZPlus, StringRes.PCD_Z_PLUS},
                        {MeasurementFace.XMinus, StringRes.PCD_X_MINUS},
                        {MeasurementFace.YMinus, StringRes.PCD_Y_MINUS},
                        {MeasurementFace.ZMinus, StringRes.PCD_Z_MINUS},
                        {MeasurementFace.Skew, StringRes.PCD_Skew}
                    };
                }

                return _measureFaceToString;
            }
        }

        /// <summary>
        /// Uses the same six StringRes texts as the face table but has no Skew entry. A
        /// face-to-direction label lookup therefore only works for the six axis faces.
        /// </summary>
        public static Dictionary<PrimaryDirectionType, string> PrimaryDirectionToString
        {
            get
            {
                if (_primaryDirectionToString == null)
                {
                    _primaryDirectionToString = new Dictionary<PrimaryDirectionType, string>
                    {
                        {PrimaryDirectionType.XPlus, StringRes.PCD_X_PLUS},
                        {PrimaryDirectionType.YPlus, StringRes.PCD_Y_PLUS},
                        {PrimaryDirectionType.ZPlus, StringRes.PCD_Z_PLUS},
                        {PrimaryDirectionType.XMinus, StringRes.PCD_X_MINUS},
                        {PrimaryDirectionType.YMinus, StringRes.PCD_Y_MINUS},
                        {PrimaryDirectionType.ZMinus, StringRes.PCD_Z_MINUS}
                    };
                }

                return _primaryDirectionToString;
            }
        }

        /// <summary>
        /// CalType.RotaryTable uses the same PCD_ROTARY_TABLE text as eConnectType.Table in
        /// ConnectTypeToString. Editing that resource changes both labels.
        /// </summary>
        public static Dictionary<CalType, string> CalTypeToString
        {
            get
            {
                if (_calTypeToString == null)
                {
                    _calTypeToString = new Dictionary<CalType, string>
                    {
                        {CalType.NONE, StringRes.PCD_NONE},
                        {CalType.SPHERE, StringRes.MSG_SPHERE},
                        {CalType.RING, StringRes.MSG_RING},
                        {CalType.WristHead,StringRes.PCD_WRIST_HEAD},
                        {CalType.RotaryTable,StringRes.PCD_ROTARY_TABLE},
                    };
                }

                return _calTypeToString;
            }
        }

        /// <summary>
        /// X, Y and Z map to fixed literal letters that are not localized; every other entry comes
        /// from StringRes. The table has a key for every value that
        /// ReportAxisListClass.getAllReportType can return, so labelling that list never misses. It
        /// also has entries for I, J, K and None, which that method never produces.
        /// </summary>
        public static Dictionary<ExpressionType, string> ExpressionTypeToString
        {
            get
            {
                if (_expressionTypeToString == null)
                {
                    _expressionTypeToString = new Dictionary<ExpressionType, string>()
                    {
                        {ExpressionType.X,"X"},
                        {ExpressionType.Y,"Y"},
                        {ExpressionType.Z,"Z"},
                        { ExpressionType.D,StringRes.PCD_REPORT_D},
                        {ExpressionType.I,StringRes.PCD_REPORT_I},
                        {ExpressionType.J,StringRes.PCD_REPORT_J},
                        {ExpressionType.K,StringRes.PCD_REPORT_K},
                        { ExpressionType.WIDTH, StringRes.PCD_WIDTH },
                        {ExpressionType.ANGLE, StringRes.PCD_ANGLE },
                        {ExpressionType.STARTANGLE, StringRes.PCD_START_ANGLE },
                        {ExpressionType.ALIGN, StringRes.PCD_REPORT_ALIGN },
                        {ExpressionType.DISTBETWEEN, StringRes.PCD_NAME_DISTANCE },
                        {ExpressionType.FORM, StringRes.FORM_Default },
                        {ExpressionType.ANGLETOX, StringRes.PCD_ANGLE_TO_X },
                        {ExpressionType.ANGLETOY, StringRes.PCD_ANGLE_TO_Y },
                        {ExpressionType.ANGLETOZ, StringRes.PCD_ANGLE_TO_Z },
                        { ExpressionType.POSITION, StringRes.PCD_POSITIONAL_TOLERANCE},
                        {ExpressionType.Parallelism, StringRes.PCD_MSG_PARALLELISM},
                        {ExpressionType.Perpendicularity, StringRes.PCD_MSG_PERPENDICULARITY},
                        { ExpressionType.Concentricity, StringRes.PCD_MSG_CONCENTRICITY },
                        { ExpressionType.Cylindricity, StringRes.FORM_Cylindricity },
                        { ExpressionType.RunoutCenterline, StringRes.PCD_MSG_RUNOUTCENTERLINE },
                        {ExpressionType.None, StringRes.PCD_NONE_VALUE},
                    };
                }

                return _expressionTypeToString;
            }
        }

        /// <summary>
        /// Only two tool table types are mapped. Any other eToolTableType value has no label here.
        /// </summary>
        public static Dictionary<eToolTableType, string> ToolTableTypeToString
        {
            get
            {
                if (_toolTableTypeToString == null)
                {
                    _toolTableTypeToString = new Dictionary<eToolTableType, string>
                    {
                        {eToolTableType.EIAToolOffset, StringRes.PCD_EIAToolOffset},
                        {eToolTableType.MazatrolToolData, StringRes.PCD_MazatrolToolData},
                    };
                }

                return _toolTableTypeToString;
            }
        }

        /// <summary>
        /// AxisType.none uses PCD_NONE_VALUE, the same text as ExpressionType.None and
        /// MachineAxesEnum.NONE.
        /// </summary>
        public static Dictionary<AxisType, string> AxisTypeToString
        {
            get
            {
                if (_axisTypeToString == null)
                {
                    _axisTypeToString = new Dictionary<AxisType, string>()
                    {
                        {AxisType.none,StringRes.PCD_NONE_VALUE},
                        {AxisType.linear,StringRes.PCD_AXIS_TYPE_LINER},
                        {AxisType.rotary_table, StringRes.PCD_Rotary},
                        {AxisType.wrist, StringRes.PCD_AXIS_TYPE_WRIST}
                    };
                }

                return _axisTypeToString;
            }
        }

        /// <summary>
        /// MainSpindle and SubSpindle share their StringRes texts with eSpindleType.Main and
        /// eSpindleType.Sub in SpindleTypeToString.
        /// </summary>
        public static Dictionary<eConnectType, string> ConnectTypeToString
        {
            get
            {
                if (_connectTypeToString == null)
                {
                    _connectTypeToString = new Dictionary<eConnectType, string>()
                    {
                        {eConnectType.MainSpindle,StringRes.PCD_TYPE_MAIN_SPINDLE},
                        {eConnectType.SubSpindle,StringRes.PCD_TYPE_SUB_SPINDLE},
                        {eConnectType.LowerTurret,StringRes.PCD_LOWER_TURRET},
                        {eConnectType.UpperTurret, StringRes.PCD_UPPER_TURRET},
                        {eConnectType.InterChangeableHead, StringRes.PCD_INTER_CHANGEABLE_HEAD},
                        {eConnectType.PrimaryAxis, StringRes.PCD_PRIMARY_AXIS},
                        {eConnectType.Table, StringRes.PCD_ROTARY_TABLE},
                        {eConnectType.Unknown, StringRes.PCD_TYPE_UNKNOWN},
                    };
                }

                return _connectTypeToString;
            }
        }

        /// <summary>
        /// The letter axes are labelled with Enum.ToString, which gives the member name
        /// (MachineAxesEnum.A gives "A"). Only NONE is localized, so renaming an enum member
        /// changes its displayed text.
        /// </summary>
        public static Dictionary<MachineAxesEnum, string> MachineAxesEnumToString
        {
            get
            {
                if (_machineAxesEnumToString == null)
                {
                    _machineAxesEnumToString = new Dictionary<MachineAxesEnum, string>()
                    {
                        {MachineAxesEnum.A,MachineAxesEnum.A.ToString()},
                        {MachineAxesEnum.B,MachineAxesEnum.B.ToString()},
                        {MachineAxesEnum.C,MachineAxesEnum.C.ToString()},
                        {MachineAxesEnum.U,MachineAxesEnum.U.ToString()},
                        {MachineAxesEnum.V,MachineAxesEnum.V.ToString()},
                        {MachineAxesEnum.W,MachineAxesEnum.W.ToString()},
                        {MachineAxesEnum.X,MachineAxesEnum.X.ToString()},
                        {MachineAxesEnum.Y,MachineAxesEnum.Y.ToString()},
                        {MachineAxesEnum.Z,MachineAxesEnum.Z.ToString()},
                        {MachineAxesEnum.NONE,StringRes.PCD_NONE_VALUE},
                    };
                }

                return _machineAxesEnumToString;
            }
        }

        /// <summary>
        /// Two pivot choices, both localized.
        /// </summary>
        public static Dictionary<ePivotType, string> PivotTypeToString
        {
            get
            {
                if (_pivotTypeToString == null)
                {
                    _pivotTypeToString = new Dictionary<ePivotType, string>()
                    {
                        {ePivotType.WristCenter, StringRes.PCD_PIVOT_WRIST_CENTER},
                        {ePivotType.WristZero, StringRes.PCD_PIVOT_WRIST_ZERO},
                    };
                }

                return _pivotTypeToString;
            }
        }

        /// <summary>
        /// Three table layouts. Only the table type is mapped here; upper and lower positions have
        /// their own table below.
        /// </summary>
        public static Dictionary<eTableType, string> TableTypeToString
        {
            get
            {
                if (_tableTypeToString == null)
                {
                    _tableTypeToString = new Dictionary<eTableType, string>()
                    {
                        {eTableType.SingleTable, StringRes.PCD_SINGLE_TABLE},
                        { eTableType.StackedTable, StringRes.PCD_STACKED_TABLE},
                        {eTableType.DualTable, StringRes.PCD_DUAL_TABLE},
                    };
                }

                return _tableTypeToString;
            }
        }

        /// <summary>
        /// Table positions. Only Lower and Upper have entries.
        /// </summary>
        public static Dictionary<eTablePosition, string> TablePositionToString
        {
            get
            {
                if (_tablePositionToString == null)
                {
                    _tablePositionToString = new Dictionary<eTablePosition, string>()
                    {
                        {eTablePosition.Lower, StringRes.PCD_LOWER},
                        { eTablePosition.Upper, StringRes.PCD_UPPER},
                    };
                }

                return _tablePositionToString;
            }
        }

        // Contain ToolOffsetType & StringRes for mapping the text.
        // Note : This map contains Mazatrol Tool data, But "MachineOffset" parameter is omitted for Mazatrol specific parameter.
        public static Dictionary<ToolOffsetType, string> ToolOffsetTypeMap
        {
            // Nineteen offset kinds are mapped. WearX and WearZ use the same StringRes texts as
            // the two-entry wear table below, so both tables show identical labels for those keys.
            get
            {
                if (_toolOffsetTypeMap == null)
                {
                    _toolOffsetTypeMap = new Dictionary<ToolOffsetType, string>()
                    {
                        {ToolOffsetType.Offset, StringRes.PCD_OFFSET},
                        {ToolOffsetType.WearRadius,StringRes.PCD_WearRadius},
                        {ToolOffsetType.GeoRadius,StringRes.PCD_GeoRadius},
                        {ToolOffsetType.WearLength,StringRes.PCD_WearLength},
                        {ToolOffsetType.GeoLength,StringRes.PCD_GeoLength},
                        {ToolOffsetType.ToolSetX,StringRes.PCD_TOOL_SET_X},
                        {ToolOffsetType.ToolSetZ,StringRes.PCD_TOOL_SET_Z},
                        {ToolOffsetType.GeoX,StringRes.PCD_GeoX},
                        {ToolOffsetType.GeoY,StringRes.PCD_GeoY},
                        {ToolOffsetType.GeoZ,StringRes.PCD_GeoZ},
                        {ToolOffsetType.GeoR,StringRes.PCD_GeoR},
                        {ToolOffsetType.WearX,StringRes.PCD_WearX},
                        {ToolOffsetType.WearY,StringRes.PCD_WearY},
                        {ToolOffsetType.WearZ,StringRes.PCD_WearZ},
                        {ToolOffsetType.WearR,StringRes.PCD_WearR},
                        {ToolOffsetType.Length,StringRes.PCD_TOOL_LENGTH},
                        {ToolOffsetType.LengthA,StringRes.PCD_TOOL_LENGTHA},
                        {ToolOffsetType.LengthB, StringRes.PCD_LengthB},
                        {ToolOffsetType.Diameter,StringRes.PCD_TOOL_DIAMETER},
                    };
                }
                return _toolOffsetTypeMap;
            }
        }

        // Contain ToolOffset Type & string for Okuma's changing wear offset.
        public static Dictionary<ToolOffsetType, string> ToolOffsetOkumaTypeMap
        {
            // A subset of the tool offset table holding only the wear X and wear Z entries. It is
            // keyed by the same ToolOffsetType so the same value can be looked up in either table.
            get
            {
                if (_toolOffsetOkumaTypeMap == null)
                {
                    _toolOffsetOkumaTypeMap = new Dictionary<ToolOffsetType, string>()
                    {
                        {ToolOffsetType.WearX, StringRes.PCD_WearX},
                        {ToolOffsetType.WearZ, StringRes.PCD_WearZ},
                    };
                }
                return _toolOffsetOkumaTypeMap;
            }
        }

        /// <summary>
        /// Four ways of constructing a point, all localized.
        /// </summary>
        public static Dictionary<TypeOfPointConstruction, string> TypeOfPointToString
        {
            get
            {
                if (_typeOfPointToString == null)
                {
                    _typeOfPointToString = new Dictionary<TypeOfPointConstruction, string>()
                    {
                        {TypeOfPointConstruction.Intersection, StringRes.PCD_TYPE_OF_POINT_INTERSECTION},
                        {TypeOfPointConstruction.Projection, StringRes.PCD_TYPE_OF_POINT_PROJECTION},
                        {TypeOfPointConstruction.Midpoint, StringRes.PCD_TYPE_OF_POINT_MIDPOINT},
                        {TypeOfPointConstruction.OffsetPoint, StringRes.PCD_TYPE_OF_POINT_OFFSETPOINT},
                    };
                }
                return _typeOfPointToString;
            }
        }

        /// <summary>
        /// Plane and 3D distances are localized, while single-axis distances use the fixed literals
        /// "X", "Y" and "Z", as in ExpressionTypeToString.
        /// </summary>
        public static Dictionary<TypeOfDistance, string> TypeOfDistanceToString
        {
            get
            {
                if (_typeOfDistanceToString == null)
                {
                    _typeOfDistanceToString = new Dictionary<TypeOfDistance, string>()
                    {
                        {TypeOfDistance.XY,StringRes.PCD_TYPE_OF_DISTANCE_XY},
                        {TypeOfDistance.YZ,StringRes.PCD_TYPE_OF_DISTANCE_YZ},
                        {TypeOfDistance.XZ,StringRes.PCD_TYPE_OF_DISTANCE_XZ},
                        {TypeOfDistance.X,"X"},
                        {TypeOfDistance.Y,"Y"},
                        {TypeOfDistance.Z,"Z"},
                        {TypeOfDistance.Distance3D,StringRes.PCD_TYPE_OF_DISTANCE_3D},
                    };
                }
                return _typeOfDistanceToString;
            }
        }

        /// <summary>
        /// Two spindle types with the same texts as the spindle entries of ConnectTypeToString.
        /// </summary>
        public static Dictionary<eSpindleType, string> SpindleTypeToString
        {
            get
            {
                if (_spindleTypeToString == null)
                {
                    _spindleTypeToString = new Dictionary<eSpindleType, string>()
                    {
                        {eSpindleType.Main, StringRes.PCD_TYPE_MAIN_SPINDLE},
                        {eSpindleType.Sub,StringRes.PCD_TYPE_SUB_SPINDLE}
                    };
                }
                return _spindleTypeToString;
            }
        }

        /// <summary>
        /// Four machine states. Any other eMachineState value has no label.
        /// </summary>
        public static Dictionary<eMachineState, string> MachineStateMap
        {
            get
            {
                if (_machineStateMap == null)
                {
                    _machineStateMap = new Dictionary<eMachineState, string>()
                    {
                        {eMachineState.Alarm, StringRes.PCD_MACHINE_STATE_ALARM},
                        {eMachineState.idle, StringRes.PCD_MACHINE_STATE_IDLE},
                        {eMachineState.offline, StringRes.PCD_MACHINE_STATE_OFFLINE},
                        {eMachineState.Running, StringRes.PCD_MACHINE_STATE_RUNNING},
                    };
                }
                return _machineStateMap;
            }
        }
        #endregion

        #region Private members
        /// <summary>
        /// Each backing field stays null until its property is first read. None of them is ever set
        /// back to null, so a table is never rebuilt after creation.
        /// </summary>
        private static Dictionary<MeasurementFace, string> _measureFaceToString = null;
        private static Dictionary<PrimaryDirectionType, string> _primaryDirectionToString = null;
        private static Dictionary<CalType, string> _calTypeToString = null;
        private static Dictionary<ExpressionType, string> _expressionTypeToString = null;
        private static Dictionary<eToolTableType, string> _toolTableTypeToString = null;
        private static Dictionary<AxisType, string> _axisTypeToString = null;
        private static Dictionary<MachineAxesEnum, string> _machineAxesEnumToString = null;
        private static Dictionary<ePivotType, string> _pivotTypeToString = null;
        private static Dictionary<ToolOffsetType, string> _toolOffsetTypeMap = null;
        private static Dictionary<TypeOfPointConstruction, string> _typeOfPointToString = null;
        private static Dictionary<TypeOfDistance, string> _typeOfDistanceToString = null;
        private static Dictionary<eSpindleType, string> _spindleTypeToString = null;
        private static Dictionary<eConnectType, string> _connectTypeToString = null;
        private static Dictionary<eTableType, string> _tableTypeToString = null;
        private static Dictionary<eTablePosition, string> _tablePositionToString = null;
        private static Dictionary<ToolOffsetType, string> _toolOffsetOkumaTypeMap = null;
        private static Dictionary<eMachineState, string> _machineStateMap = null;
        #endregion
    }

    /// <summary>
    /// Pairs a set of machine axis values with a probe-seated flag. The constructor fills both, so
    /// neither is left null or unset.
    /// </summary>
    public class DroNProbe
    {
        public Utilities.Kinematics.MachineAxes axes;
        public bool bProbeSeated;

        public DroNProbe()
        {
            axes = new Utilities.Kinematics.MachineAxes();
            // A new instance always starts with the probe marked as seated.
            bProbeSeated = true;
        }
    }


    /// <summary>
    /// A unit together with the factor used for it. A default instance is millimetres with factor
    /// 1.
    /// </summary>
    public class MeasurementUnit
    {
        public MeasurementUnits unit = MeasurementUnits.mm;
        public double unitFactor = 1;                                      // 1.0 for millimeters,0.0393700787121 for inches


        public MeasurementUnit()
        {
        }

        public MeasurementUnit(MeasurementUnits u, double factor)
        {
            unit = u;
            unitFactor = factor;
        }

        /// <summary>
        /// Returns true only when both the unit and the factor match, with the factor compared by
        /// exact double equality. A factor of 0.03937 and one of 0.0393700787121 count as
        /// different. obj must not be null, because obj.unit is read without a check.
        /// </summary>
        public bool IsEqual(MeasurementUnit obj)
        {
            bool bEqual = false;
            if (unit == obj.unit && unitFactor == obj.unitFactor)
                bEqual = true;

            return bEqual;
        }
    }

    /// <summary>
    /// One line of a report, stored as an ordered list of text segments plus font colour,
    /// background colour and line type.
    /// </summary>
    public class ReportLine
    {
        /// <summary>
        /// Both constructors replace this list with a new one, so this initializer's instance is
        /// never kept.
        /// </summary>
        private System.Collections.Generic.List<string> Segments = new System.Collections.Generic.List<string>();
        private System.Drawing.Color clrLevel = System.Drawing.SystemColors.WindowText;
        private System.Drawing.Color backColor = System.Drawing.SystemColors.ActiveCaptionText;//for ACR
        private FeatureReportLineType type = FeatureReportLineType.None;            //for ACR
        public ReportLine(int segCount, FeatureReportLineType linetype)
        {
            // segCount only sets the list capacity, not its length. A new line has SegCount 0
            // until AddSegment is called, and a negative segCount raises
            // ArgumentOutOfRangeException from List.
            Segments = new System.Collections.Generic.List<string>(segCount);
            type = linetype;
        }
        /// <summary>
        /// This constructor leaves the line type at FeatureReportLineType.None.
        /// </summary>
        public ReportLine(int segCount)
        {
            Segments = new System.Collections.Generic.List<string>(segCount);
        }

        public int SegCount
        {
            get
            {
                return Segments.Count;
            }
        }

        /// <summary>
        /// Returns the same line so calls can be chained. For example, new
        /// ReportLine(2).AddSegment("A").AddSegment("B") gives SegCount 2, with Segment(1)
        /// returning "B". Null and duplicate strings are stored as given.
        /// </summary>
        public ReportLine AddSegment(string seg)
        {
            Segments.Add(seg);
            return this;
        }

        /// <summary>
        /// An index at or past the end returns string.Empty instead of throwing, so a line with
        /// fewer segments pads out as blank columns. A negative index is not caught and reaches the
        /// List indexer, which raises ArgumentOutOfRangeException.
        /// </summary>
        public string Segment(int i)
        {
            if (i < Segments.Count)
                return Segments[i];
            else return string.Empty;
        }

        public System.Drawing.Color FontColor
        {
            get { return clrLevel; }
            set { clrLevel = value; }
        }

        public System.Drawing.Color BackColor
        {
            get { return backColor; }
            set { backColor = value; }
        }

        /// <summary>
        /// Read-only. The type can only be chosen through the two-argument constructor.
        /// </summary>
        public FeatureReportLineType LineType
        {
            get { return type; }
        }

    }

    /// <summary>
    /// This class is for Force open report window on Receiving daemon
    /// </summary>
    public class CommandTypeMgr
    {
        /// <summary>
        /// Starts with no command and an id of 1. Both fields are public and are changed directly
        /// by whoever uses the instance.
        /// </summary>
        public CommandType type = CommandType.PCD_NONE;
        public int CurrentID = 1;

        public CommandTypeMgr()
        {
        }
    }

    /// <summary>
    /// Holds a point and a direction vector as two separate three-element arrays. X, Y and Z read
    /// the point; I, J and K read the vector.
    /// </summary>
    public class HelpPoint
    {
        public double[] m_point;
        public double[] m_vector;

        public HelpPoint()
        {
            m_point = new double[3];
            m_vector = new double[3];

            m_point[0] = 0;
            m_point[1] = 0;
            m_point[2] = 0;
            m_vector[0] = 0;
            m_vector[1] = 0;
            m_vector[2] = 0;
        }

        /// <summary>
        /// Takes the point coordinates followed by the three vector components.
        /// </summary>
        public HelpPoint(double x, double y, double z, double i, double j, double k)
        {
            m_point = new double[3];
            m_vector = new double[3];

            m_point[0] = x;
            m_point[1] = y;
            m_point[2] = z;
            m_vector[0] = i;
            m_vector[1] = j;
            m_vector[2] = k;
        }

        /// <summary>
        /// Copies only the first three elements of each argument into new arrays, so later changes
        /// to the caller's arrays do not reach this object. Extra elements are ignored. An array
        /// shorter than three raises IndexOutOfRangeException, and a null argument raises
        /// NullReferenceException.
        /// </summary>
        public HelpPoint(double[] point, double[] vector)
        {
            m_point = new double[3];
            m_vector = new double[3];

            m_point[0] = point[0];
            m_point[1] = point[1];
            m_point[2] = point[2];
            m_vector[0] = vector[0];
            m_vector[1] = vector[1];
            m_vector[2] = vector[2];
        }

        /// <summary>
        /// Returns the internal array itself, not a copy, so writing to Point[0] changes what X
        /// returns. Vector behaves the same way.
        /// </summary>
        public double[] Point
        {
            get
            {
                return m_point;
            }
        }
        public double[] Vector
        {
            get
            {
                return m_vector;
            }
        }
        public double X
        {
            get
            {
                return m_point[0];
            }
        }
        public double Y
        {
            get
            {
                return m_point[1];
            }
        }
        public double Z
        {
            get
            {
                return m_point[2];
            }
        }
        public double I
        {
            get
            {
                return m_vector[0];
            }
        }
        public double J
        {
            get
            {
                return m_vector[1];
            }
        }
        public double K
        {
            get
            {
                return m_vector[2];
            }
        }
    }

    /// <summary>
    /// One runout reading: a sequence number, an angle, a nominal and a measured radius, and their
    /// difference.
    /// </summary>
    public class RunoutInfo
    {
        public int number = 0;
        public double angle = 0;
        public double nominalRadius = 0;
        public double measuredRadius = 0;
        public double deviation = 0;

        public RunoutInfo()
        {
        }

        /// <summary>
        /// The deviation is measured minus nominal, so it is positive when the measured radius is
        /// larger. For example, nominal 25.000 and measured 25.012 give a deviation of 0.012, while
        /// measured 24.990 gives -0.010.
        /// </summary>
        public RunoutInfo(int num, double ang, double nom, double meas)
        {
            number = num;
            angle = ang;
            nominalRadius = nom;
            measuredRadius = meas;
            deviation = meas - nom;
        }

        /// <summary>
        /// Reads the layout written by Record: [number, angle, nominal, measured]. The cast
        /// truncates the number toward zero, so 3.9 becomes 3. Deviation is recomputed because the
        /// record does not hold it. An array with fewer than four elements raises
        /// IndexOutOfRangeException.
        /// </summary>
        public RunoutInfo(double[] record)
        {
            number = (int)record[0];
            angle = record[1];
            nominalRadius = record[2];
            measuredRadius = record[3];
            deviation = measuredRadius - nominalRadius;
        }

        #region Public methods & properties

        /// <summary>
        /// Copies all five fields into an existing instance, including the stored deviation as it
        /// stands, without recomputing it. info must not be null.
        /// </summary>
        public void CopyTo(RunoutInfo info)
        {
            info.number = this.number;
            info.angle = this.angle;
            info.nominalRadius = this.nominalRadius;
            info.measuredRadius = this.measuredRadius;
            info.deviation = this.deviation;
        }

        /// <summary>
        /// Builds a new four-element array on every read, so changing it does not affect this
        /// object. Deviation is left out, so a round trip through the array constructor recomputes
        /// it as measured minus nominal.
        /// </summary>
        public double[] Record
        {
            get
            {
                double[] record = new double[4];

                record[0] = number;
                record[1] = angle;
                record[2] = nominalRadius;
                record[3] = measuredRadius;

                return record;
            }
        }

        #endregion
    }

    /// <summary>
    /// One flag per reportable quantity, all false by default, plus a list built from the flags on
    /// request. The flags and the list are separate, so changing a flag has no effect until
    /// getAllReportType is called again.
    /// </summary>
    public class ReportAxisListClass
    {
        private bool m_reportX = false;
        private bool m_reportY = false;
        private bool m_reportZ = false;
        private bool m_reportD = false;
        private bool m_reportWIDTH = false;
        private bool m_reportANGLE = false;
        private bool m_reportALIGN = false;
        private bool m_reportSTARTANGLE = false;
        private bool m_reportDISTBETWEEN = false;
        private bool m_reportFORM = false;
        private bool m_reportAngleToX = false;
        private bool m_reportAngleToY = false;
        private bool m_reportAngleToZ = false;
        private bool m_reportPOSITION = false;
        private bool m_reportPARALLELISM = false;
        private bool m_reportPERPENDICULARITY = false;
        private bool m_reportCONCENTRICITY = false;
        private bool m_reportRunoutCenterline = false;
        private bool m_reportCylindricity = false;

        /// <summary>
        /// A single list instance is reused by every call to getAllReportType and Reset, so a list
        /// returned earlier changes when either of them runs.
        /// </summary>
        private List<ExpressionType> m_expTypeList = new List<ExpressionType>();

        /// <summary>
        /// Creates a new instance and copies all nineteen flags into it. The target's type list
        /// starts empty, and the caller's previous reference is always replaced.
        /// </summary>
        public void CopyTo(out ReportAxisListClass reportAxisListClass)
        {
            reportAxisListClass = new ReportAxisListClass();
            reportAxisListClass.ReportALIGN = m_reportALIGN;
            reportAxisListClass.ReportANGLE = m_reportANGLE;
            reportAxisListClass.ReportD = m_reportD;
            reportAxisListClass.ReportDISTBETWEEN = m_reportDISTBETWEEN;
            reportAxisListClass.ReportFORM = m_reportFORM;
            reportAxisListClass.ReportSTARTANGLE = m_reportSTARTANGLE;
            reportAxisListClass.ReportWIDTH = m_reportWIDTH;
            reportAxisListClass.ReportX = m_reportX;
            reportAxisListClass.ReportY = m_reportY;
            reportAxisListClass.ReportZ = m_reportZ;
            reportAxisListClass.ReportAngleToX = m_reportAngleToX;
            reportAxisListClass.ReportAngleToY = m_reportAngleToY;
            reportAxisListClass.ReportAngleToZ = m_reportAngleToZ;
            reportAxisListClass.ReportPOSITION = m_reportPOSITION;
            reportAxisListClass.ReportPARALLELISM = m_reportPARALLELISM;
            reportAxisListClass.ReportPERPENDICULARITY = m_reportPERPENDICULARITY;
            reportAxisListClass.ReportCONCENTRICITY = m_reportCONCENTRICITY;
            reportAxisListClass.ReportRunoutCenterline = m_reportRunoutCenterline;
            reportAxisListClass.ReportCylindricity = m_reportCylindricity;
        }

        /// <summary>
        /// Clears the shared list and adds one ExpressionType for each set flag, in this fixed
        /// order, which is not the field order (ALIGN comes before WIDTH, STARTANGLE before ANGLE,
        /// Cylindricity before RunoutCenterline). For example, if only ReportFORM and ReportX are
        /// true, the result is [X, FORM]. With no flags set, the list is empty. No type is ever
        /// added twice.
        /// </summary>
        public List<ExpressionType> getAllReportType()
        {
            m_expTypeList.Clear();
            if (m_reportX) m_expTypeList.Add(ExpressionType.X);
            if (m_reportY) m_expTypeList.Add(ExpressionType.Y);
            if (m_reportZ) m_expTypeList.Add(ExpressionType.Z);
            if (m_reportD) m_expTypeList.Add(ExpressionType.D);
            if (m_reportALIGN) m_expTypeList.Add(ExpressionType.ALIGN);
            if (m_reportWIDTH) m_expTypeList.Add(ExpressionType.WIDTH);
            if (m_reportSTARTANGLE) m_expTypeList.Add(ExpressionType.STARTANGLE);
            if (m_reportANGLE) m_expTypeList.Add(ExpressionType.ANGLE);
            if (m_reportDISTBETWEEN) m_expTypeList.Add(ExpressionType.DISTBETWEEN);
            if (m_reportFORM) m_expTypeList.Add(ExpressionType.FORM);
            if (m_reportAngleToX) m_expTypeList.Add(ExpressionType.ANGLETOX);
            if (m_reportAngleToY) m_expTypeList.Add(ExpressionType.ANGLETOY);
            if (m_reportAngleToZ) m_expTypeList.Add(ExpressionType.ANGLETOZ);
            if (m_reportPOSITION) m_expTypeList.Add(ExpressionType.POSITION);
            if (m_reportPARALLELISM) m_expTypeList.Add(ExpressionType.Parallelism);
            if (m_reportPERPENDICULARITY) m_expTypeList.Add(ExpressionType.Perpendicularity);
            if (m_reportCONCENTRICITY) m_expTypeList.Add(ExpressionType.Concentricity);
            if (m_reportCylindricity) m_expTypeList.Add(ExpressionType.Cylindricity);
            if (m_reportRunoutCenterline) m_expTypeList.Add(ExpressionType.RunoutCenterline);
            return m_expTypeList;
        }

        /// <summary>
        /// Empties the shared list but leaves every flag as it was, so the next getAllReportType
        /// call rebuilds the same entries.
        /// </summary>
        public void Reset()
        {
            m_expTypeList.Clear();
        }

        #region Public methods & properties

        public bool ReportX
        {
            get
            {
                return m_reportX;
            }

            set
            {
                m_reportX = value;
            }
        }

        public bool ReportY
        {
            get
            {
                return m_reportY;
            }

            set
            {
                m_reportY = value;
            }
        }

        public bool ReportZ
        {
            get
            {
                return m_reportZ;
            }

            set
            {
                m_reportZ = value;
            }
        }

        public bool ReportD
        {
            get
            {
                return m_reportD;
            }

            set
            {
                m_reportD = value;
            }
        }

        public bool ReportWIDTH
        {
            get
            {
                return m_reportWIDTH;
            }

            set
            {
                m_reportWIDTH = value;
            }
        }

        public bool ReportANGLE
        {
            get
            {
                return m_reportANGLE;
            }

            set
            {
                m_reportANGLE = value;
            }
        }

        public bool ReportALIGN
        {
            get
            {
                return m_reportALIGN;
            }

            set
            {
                m_reportALIGN = value;
            }
        }

        public bool ReportSTARTANGLE
        {
            get
            {
                return m_reportSTARTANGLE;
            }

            set
            {
                m_reportSTARTANGLE = value;
            }
        }

        public bool ReportDISTBETWEEN
        {
            get
            {
                return m_reportDISTBETWEEN;
            }

            set
            {
                m_reportDISTBETWEEN = value;
            }
        }

        public bool ReportFORM
        {
            get
            {
                return m_reportFORM;
            }

            set
            {
                m_reportFORM = value;
            }
        }

        public bool ReportAngleToX
        {
            get
            {
                return m_reportAngleToX;
            }

            set
            {
                m_reportAngleToX = value;
            }
        }

        public bool ReportAngleToY
        {
            get
            {
                return m_reportAngleToY;
            }

            set
            {
                m_reportAngleToY = value;
            }
        }

        public bool ReportAngleToZ
        {
            get
            {
                return m_reportAngleToZ;
            }

            set
            {
                m_reportAngleToZ = value;
            }
        }
        public bool ReportPOSITION
        {
            get
            {
                return m_reportPOSITION;
            }

            set
            {
                m_reportPOSITION = value;
            }
        }
        public bool ReportPARALLELISM
        {
            get
            {
                return m_reportPARALLELISM;
            }

            set
            {
                m_reportPARALLELISM = value;
            }
        }

        public bool ReportPERPENDICULARITY
        {
            get
            {
                return m_reportPERPENDICULARITY;
            }

            set
            {
                m_reportPERPENDICULARITY = value;
            }
        }

        public bool ReportCONCENTRICITY
        {
            get
            {
                return m_reportCONCENTRICITY;
            }

            set
            {
                m_reportCONCENTRICITY = value;
            }
        }

        public bool ReportRunoutCenterline
        {
            get
            {
                return m_reportRunoutCenterline;
            }

            set
            {
                m_reportRunoutCenterline = value;
            }
        }

        public bool ReportCylindricity
        {
            get
            {
                return m_reportCylindricity;
            }

            set
            {
                m_reportCylindricity = value;
            }
        }
        #endregion
    }


    /// <summary>
    /// Class that can have a value informaiton of double type for double variable and whether 'value' is assigned to.
    /// </summary>
    public class defdouble
    {
        /// <summary>
        /// The value and whether it has been given. An unused instance always holds 0.
        /// </summary>
        private double _value;
        private bool _used;

        public defdouble()
        {
            _value = 0;
            _used = false;
        }
        public defdouble(double v)
        {
            _value = v;
            _used = true;
        }
        public double Val
        {
            get { return _value; }
            // Any assignment through Val marks the value as used, even an assignment of 0.
            set { _value = value; _used = true; }
        }
        public bool Used
        {
            get { return _used; }
            // Setting Used to false also zeroes the value. For example, after Val = 2.5, setting
            // Used to false makes Val 0. Setting it to true keeps the current value, which stays 0
            // if it was never given.
            set
            {
                _used = value;
                if (!_used)
                    _value = 0;
            }
        }
    }

    /// <summary>
    /// A face with an alignment. A default instance is ZPlus with Top.
    /// </summary>
    public class WorkFaceDef
    {
        public MeasurementFace Face = MeasurementFace.ZPlus;
        public FaceAlign Align = FaceAlign.Top;

        public WorkFaceDef()
        {
        }
        public WorkFaceDef(MeasurementFace face, FaceAlign align)
        {
            this.Face = face;
            this.Align = align;
        }
    }

    /// <summary>
    /// Coordinate type and display mode for a counter. The default constructor leaves both at the
    /// zero value of their enum types.
    /// </summary>
    public class structCounterSetup
    {
        public eCoordinateType coordType;
        public CounterDisplayMode dispMode;

        public structCounterSetup()
        {
        }
    }

    /// <summary>
    /// A view together with the coordinate type for each of four positions. All five start at the
    /// zero value of their enum types.
    /// </summary>
    public class structCounterView
    {
        public eView counterView;
        public eCoordinateType leftCoord;
        public eCoordinateType rightCoord;
        public eCoordinateType bottomleftCoord;
        public eCoordinateType bottomrightCoord;

        public structCounterView()
        {
        }
    }

    /// <summary>
    /// Ties a function to a license pack, a command type and a category.
    /// </summary>
    public class FunctionSetup
    {
        public eNCGFunctions FunctionType;
        public LicensePack Level;
        public CommandType CmdType;
        public eFunctionCategory CategoryType;

        /// <summary>
        /// Without an explicit category, the function is placed in eBasic3Axis.
        /// </summary>
        public FunctionSetup(eNCGFunctions type, LicensePack lic, CommandType ctype)
        {
            FunctionType = type;
            Level = lic;
            CmdType = ctype;
            CategoryType = eFunctionCategory.eBasic3Axis;
        }

        public FunctionSetup(eNCGFunctions type, LicensePack lic, CommandType ctype, eFunctionCategory categoryType)
        {
            FunctionType = type;
            Level = lic;
            CmdType = ctype;
            CategoryType = categoryType;
        }

    }

    /// <summary>
    /// Rotary Axis Data to map Fuctions and UI
    /// </summary>
    public class RotaryAxisData
    {
        /// <summary>
        /// Axis Name
        /// </summary>
        public MachineAxesEnum AxisName;
        /// <summary>
        /// Axis Defenition
        /// </summary>
        public Utilities.Kinematics.AxisDef AxisDef;
        /// <summary>
        /// Axis Display Name
        /// </summary>
        public string DisplayName;
        /// <summary>
        /// Target Rotation
        /// </summary>
        public double TargetValue;
        /// <summary>
        /// Safe Position
        /// </summary>
        public double[] SafePosition;

        /// <summary>
        /// Creates a new AxisDef and passes it by ref to af.CopyTo to fill it. The axis id and
        /// display name are then taken from af. TargetValue starts at 0, and SafePosition stays
        /// null until it is assigned.
        /// </summary>
        public RotaryAxisData(Kinematics.AxisDef af)
        {
            AxisDef = new Kinematics.AxisDef();
            af.CopyTo(ref AxisDef);
            AxisName = af.MaptoNCGAxisID;
            DisplayName = af.DisplayedName;
        }

        #region Public methods & properties

        /// <summary>
        /// Builds the target through the constructor from this object's AxisDef, so the target's
        /// AxisName and DisplayName come from that AxisDef, not from this object's own fields. A
        /// DisplayName changed directly on this object is therefore not carried over. TargetValue
        /// is copied as is.
        /// </summary>
        public void CopyTo(out RotaryAxisData targetData)
        {
            targetData = new RotaryAxisData(this.AxisDef);
            targetData.TargetValue = this.TargetValue;
            // A null safe position stays null in the copy. Otherwise it goes into a new
            // three-element array: a shorter source leaves the trailing elements at 0, and a
            // source longer than three raises ArgumentException from Array.CopyTo.
            if (SafePosition != null)
            {
                targetData.SafePosition = new double[3];
                this.SafePosition.CopyTo(targetData.SafePosition, 0);
            }

        }

        #endregion
    }

    /// <summary>
    /// Mounted USB Data
    /// </summary>
    public class USBData
    {
        /// <summary>
        /// Drive name, Plug and Play device id and port of an attached USB drive. All three are
        /// null until set.
        /// </summary>
        public string DriveName { get; set; }
        public string PnPDeviceID { get; set; }
        public string Port { get; set; }

        public USBData()
        {

        }
    }
}

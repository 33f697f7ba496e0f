/*
 * Declares two numeric code tables for feature data: geometric feature kinds numbered from zero in
 * declaration order, and data field identifiers whose numbers are all set explicitly.
 */
namespace Utilities
{
    /// <summary>
    /// Counts up from F_NONE at 0, so F_SURFACE is 12; GeometricFeatureType lists the same names in
    /// the same order, so a cast between the two keeps each name.
    /// </summary>
    public enum PCDFeatureTypes
    {
        F_NONE = 0,
        F_POINT,
        F_CIRCLE,
        F_SPHERE,
        F_LINE,
        F_CONE,
        F_CYLINDER,
        F_PLANE,
        F_CURVE,
        F_SLOT,
        F_SET,
        F_ELLIPSE,
        F_SURFACE,
    };

    /// <summary>
    /// Every member carries an explicit number, so its value never depends on its position; the
    /// numbers are unique but sparse and not in declaration order, so an int such as 4 casts to a
    /// value no member names, and Enum.IsDefined reports false for it.
    /// </summary>
    public enum PCDDataTypes
    {
        NONE = 0,
        ID = 2,
        REF_ID = 3,
        THEO_X = 7,
        THEO_Y = 8,
        THEO_Z = 9,
        THEO_SX = 10,
        THEO_SY = 11,
        THEO_SZ = 12,
        THEO_EX = 13,
        THEO_EY = 14,
        THEO_EZ = 15,
        THEO_I = 16,
        THEO_J = 17,
        THEO_K = 18,
        MEAS_X = 22,
        MEAS_Y = 23,
        MEAS_Z = 24,
        MEAS_I = 25,
        MEAS_J = 26,
        MEAS_K = 27,
        AXIS = 132,
        OUTPUT_TYPE = 165,
        NOMINAL = 166,
        F_PLUS_TOL = 167,
        F_MINUS_TOL = 168,
        NORM_RELEARN = 232,
        USE_THEO = 281,
        DIM_BONUS = 324,
        DIM_MEASURED = 328,
        DIM_MAX = 332,
        DIM_MIN = 336,
        DIM_DEVIATION = 340,
        SUMMARY_FEAT = 685,
        SUMMARY_AXIS = 690,
        SUMMARY_NOMINAL = 691,
        SUMMARY_MEAS = 692,
        SUMMARY_PLUSTOL = 777,
        SUMMARY_MINUSTOL = 778,
        SUMMARY_MAX = 779,
        SUMMARY_MIN = 780,
        SUMMARY_BONUS = 781,
        LINE1_FEATNAME = 645,
        LINE1_NOMINAL = 646,
        LINE1_MEAS = 647,
        LINE1_PLUSTOL = 648,
        LINE1_MINUSTOL = 649,
        DRF_SEGNAME = 677,
        DRF_SHIFTX = 678,
        DRF_SHIFTY = 679,
        DRF_SHIFTZ = 680,
        DRF_ROTATIONX = 681,
        DRF_ROTATIONY = 682,
        DRF_ROTATIONZ = 683,
        /// <summary>
        /// Declared after the DRF block but numbered 768, above every LINE2 member, so sorting
        /// these members by value does not follow declaration order.
        /// </summary>
        LINE1_MAX = 768,         // New for CAD8
        LINE1_MIN = 769,         // New for CAD8
        LINE1_BONUS = 782,       // New for CAD8
        LINE2_FEATNAME = 657,
        LINE2_AXIS = 686,        // New for CAD8
        LINE2_NOMINAL = 687,     // New for CAD8
        LINE2_MEAS = 688,        // New for CAD8
        LINE2_PLUSTOL = 693,     // New for CAD8
        LINE2_MINUSTOL = 694,    // New for CAD8
        LINE2_MAX = 695,         // New for CAD8
        LINE2_MIN = 696,         // New for CAD8
        LINE2_BONUS = 658,
        LINE3_FEATNAME = 668,    // New for CAD8
        GDT_SYMBOL = 708,        // New for CAD8
        LINE3_BONUS = 669,       // New for CAD8
        LINE3_NOMINAL = 770,     // New for CAD8
        LINE3_MEAS = 771,        // New for CAD8
        LINE3_PLUSTOL = 772,     // New for CAD8
        LINE3_MINUSTOL = 773,    // New for CAD8
        LINE3_MAX = 774,         // New for CAD8
        LINE3_MIN = 775,         // New for CAD8
        // Spellings the core uses for this enumeration.
        pcdREAL = 776,
        pcdSTRING = 777,
    };
}

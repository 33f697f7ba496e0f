/*
 * Enumerates tolerance class letters and IT grades, each with NONE at zero, so either can be
 * stored or compared as its integer value.
 */
namespace NCLiteCore.ISO_TOL
{
    /// <summary>
    /// Classes run from A to ZC, with combined letters such as CD and JS placed between their
    /// neighbours, so numeric order follows letter order. I, L, O, Q and W do not appear.
    /// </summary>
    public enum ISO_TOL_CLASS
    {
            /// <summary>
            /// Zero is the default value of an unset field of this type.
            /// </summary>
            ISO_TOL_CLASS_NONE = 0,
            ISO_TOL_CLASS_A =  1,
            ISO_TOL_CLASS_B =  2,
            ISO_TOL_CLASS_C =  3,
            ISO_TOL_CLASS_CD =  4,
            ISO_TOL_CLASS_D =  5,
            ISO_TOL_CLASS_E =  6,
            ISO_TOL_CLASS_EF =  7,
            ISO_TOL_CLASS_F =  8,
            ISO_TOL_CLASS_FG =  9,
            ISO_TOL_CLASS_G =  10,
            ISO_TOL_CLASS_H =  11,
            ISO_TOL_CLASS_J =  12,
            ISO_TOL_CLASS_JS =  13,
            ISO_TOL_CLASS_K =  14,
            ISO_TOL_CLASS_M =  15,
            ISO_TOL_CLASS_N =  16,
            ISO_TOL_CLASS_P =  17,
            ISO_TOL_CLASS_R =  18,
            ISO_TOL_CLASS_S =  19,
            ISO_TOL_CLASS_T =  20,
            ISO_TOL_CLASS_U =  21,
            ISO_TOL_CLASS_V =  22,
            ISO_TOL_CLASS_X =  23,
            ISO_TOL_CLASS_Y =  24,
            ISO_TOL_CLASS_Z =  25,
            ISO_TOL_CLASS_ZA =  26,
            ISO_TOL_CLASS_ZB =  27,
            ISO_TOL_CLASS_ZC =  28
    }

    /// <summary>
    /// Each grade's value equals its IT number, so IT7 casts to 7 and NONE to 0.
    /// </summary>
    public enum ISO_TOL_GRADE
    { 
            ISO_TOL_GRADE_NONE=  0,
            ISO_TOL_GRADE_IT1 = 1,
            ISO_TOL_GRADE_IT2 = 2,
            ISO_TOL_GRADE_IT3 = 3,
            ISO_TOL_GRADE_IT4 = 4,
            ISO_TOL_GRADE_IT5 = 5,
            ISO_TOL_GRADE_IT6 = 6,
            ISO_TOL_GRADE_IT7 = 7,
            ISO_TOL_GRADE_IT8 = 8,
            ISO_TOL_GRADE_IT9 = 9,
            ISO_TOL_GRADE_IT10 = 10,
            ISO_TOL_GRADE_IT11 = 11,
            ISO_TOL_GRADE_IT12 = 12,
            ISO_TOL_GRADE_IT13 = 13,
            ISO_TOL_GRADE_IT14 = 14,
            ISO_TOL_GRADE_IT15 = 15,
            ISO_TOL_GRADE_IT16 = 16,
            ISO_TOL_GRADE_IT17 = 17,
            ISO_TOL_GRADE_IT18 = 18,
            // Spellings the core uses for this enumeration.
            ISO_TOL_GRADE_INVALID = 19,
    }
}

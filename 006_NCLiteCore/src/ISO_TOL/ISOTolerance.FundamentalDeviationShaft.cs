/*
 * Returns a signed deviation for a shaft from one static lookup built from nested switch
 * statements. A guard runs first, then the code branches on the step index and then on the class;
 * classes J and K also branch on the grade. Class JS is the only branch that computes its value
 * instead of reading a literal: it halves the result of get_standard_tolerance for the same step
 * and grade. A combination with no matching case at any level keeps the initial 0.0, so these
 * cases return zero and raise no error.
 */
namespace NCLiteCore.ISO_TOL
{
    public static partial class ISOTolerance
    {
        /// <summary>
        /// Classes A to G always yield negative values and H yields exactly 0.0. J yields negative
        /// values for its listed grades, and K through ZC yield zero or positive values. The grade
        /// changes the answer only for JS, J and K; for every other class it is read only by the
        /// guard. Example: step 0, class A and any real grade return -0.27, while step 41 returns
        /// 0.0 for every class because no step case matches it.
        /// </summary>
        public static double get_fundamental_dev_shaft(int basic_size_step, ISO_TOL_CLASS iso_class, ISO_TOL_GRADE iso_grade)
        {
            // A negative step would match no case in any event. The grade check matters more: it
            // keeps ISO_TOL_GRADE_NONE from ever reaching get_standard_tolerance in the JS
            // branches. The same check also zeroes classes whose values do not depend on the
            // grade, so step 0 with class A and ISO_TOL_GRADE_NONE returns 0.0, not -0.27.
            if (basic_size_step < 0 || iso_grade == ISO_TOL_GRADE.ISO_TOL_GRADE_NONE || iso_class == ISO_TOL_CLASS.ISO_TOL_CLASS_NONE)
            {
                // This zero cannot be told apart from the real 0.0 of class H, or of K for most
                // grades. From the return value alone, a caller cannot tell a rejected input from
                // a true zero deviation.
                return 0.0;
            }
            // This value is the fallback result. It stays untouched and is returned for any step
            // above 40, for any class the chosen step does not list, and for any J grade its inner
            // switch does not list.
            double num = 0.0;
            // The outer switch on the step index has cases 0 to 40 and no default. Each step owns
            // a separate class switch, so editing a literal in one step never changes another
            // step, even where neighbouring steps hold identical numbers. Steps 0 to 24 cover A to
            // ZC. Steps 25 to 40 cover only D to H, JS, K, M, N, P, R, S, T and U.
            switch (basic_size_step)
            {
                // Step 0 holds the smallest magnitudes in the table, from A at -0.27 to ZC at
                // 0.06. Among steps 0 to 24 it is the only step whose K ignores the grade, and it
                // is the only step whose J lists IT8. Classes T, V and Y have no case here, so a
                // request for any of them returns the 0.0 fallback.
                case 0:
                    // Step 0's class switch has no default label. Its labels are distinct
                    // constants, so their order does not change which case runs, and an enum value
                    // that no label names leaves the switch with num still at 0.0.
                    switch (iso_class)
                    {
                        // A is the most negative class at every step that lists it, which means
                        // steps 0 to 24. Here it is -0.27, against B at -0.14 and C at -0.06.
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_A:
                            // A has the same value at steps 0 and 1, at steps 3 and 4, and at
                            // steps 5 and 6. From step 6 to step 24 it changes at every step and
                            // ends at -1.65. Step 1 writes its own -0.27, so editing this literal
                            // changes only step 0.
                            num = -0.27;
                            // Every case body ends in break because C# does not let control run
                            // from one non-empty case into the next. Without this break the file
                            // would not build; it would not fall through and overwrite num with
                            // B's value.
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_B:
                            // B here is a little over half of A (-0.14 against -0.27). The two
                            // stay near that ratio, and at step 21 B is exactly half of A (-0.6
                            // against -1.2). Each is still a separate literal, and nothing in the
                            // method derives B from A.
                            num = -0.14;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_C:
                            // C moves 0.01 further from zero at each of the first three steps:
                            // -0.06 here, -0.07 at step 1 and -0.08 at step 2. Over the same three
                            // steps, A and B each change only once.
                            num = -0.06;
                            break;
                        // CD, EF and FG are listed only in steps 0, 1 and 2. CD's -0.034 lies
                        // between C at -0.06 and D at -0.02, and EF and FG fall between their own
                        // single-letter neighbours in the same way, so the negative values stay
                        // ordered from A up to H.
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_CD:
                            num = -0.034;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_D:
                            // D changes at steps 1, 2 and 3, and after that only where a new group
                            // of steps begins. It is -0.05 at steps 3 and 4, -0.065 at 5 and 6,
                            // -0.145 at 13 to 15, and -0.52 at 39 and 40. E, F, G, M, N and P
                            // change at exactly the same steps, which is why each group of steps
                            // shares those seven values.
                            num = -0.02;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_E:
                            // E at step 0 is 0.006 closer to zero than D and 0.004 further from
                            // zero than EF. Across steps 0 to 2 it runs -0.014, -0.02 and -0.025.
                            num = -0.014;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_EF:
                            // EF splits the distance between E and F evenly at this step: -0.014,
                            // -0.01 and -0.006 are 0.004 apart.
                            num = -0.01;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_F:
                            // F's -0.006 has the same magnitude as P's 0.006 at this step. The
                            // same mirror holds at steps 13 to 24, for example -0.043 against
                            // 0.043 at step 13, but not at steps 1 to 12 or 25 to 40. The two are
                            // separate literals, so editing one does not keep the other matched.
                            num = -0.006;
                            break;
                        // FG at -0.004 sits between F at -0.006 and G at -0.002. In every step,
                        // the negative deviations shrink toward zero as the letter approaches H,
                        // with G always the closest to zero.
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_FG:
                            num = -0.004;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_G:
                            // G holds the same -0.002 as J's IT5 and IT6 entries below. The two
                            // match again at steps 21 to 24 (-0.018, then -0.02) and differ at
                            // every step in between, for example G -0.004 against J -0.002 at step
                            // 1.
                            num = -0.002;
                            break;
                        // H returns the literal 0.0 at all 41 steps, whatever the grade. That zero
                        // is a real table value, unlike the 0.0 a step returns for a class it does
                        // not list.
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_H:
                            num = 0.0;
                            break;
                        // JS is the one class at this step whose value is not a literal in this
                        // method. No try block surrounds the call, so an exception thrown by
                        // get_standard_tolerance passes out of this method. Only JS requests make
                        // that call.
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_JS:
                            // JS takes half of get_standard_tolerance(basic_size_step, iso_grade).
                            // The guard has already rejected ISO_TOL_GRADE_NONE, so this call
                            // always receives a concrete grade. Traced with a returned value of
                            // 0.010, num becomes 0.005. The sign of the result follows the sign of
                            // what get_standard_tolerance returns. The same expression appears
                            // unchanged in every step from 0 to 40.
                            num = get_standard_tolerance(basic_size_step, iso_grade) / 2.0;
                            // When get_standard_tolerance returns 0.0 for this step and grade, JS
                            // returns 0.0 too, and a caller cannot tell that result from the
                            // fallback for an unlisted class.
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_J:
                            // J has its own grade switch, with no default. At step 0, IT5 and IT6
                            // both map to -0.002, IT7 maps to -0.004 and IT8 maps to -0.006. Any
                            // other grade, IT4 for example, matches no label and leaves num at the
                            // initial 0.0.
                            switch (iso_grade)
                            {
                                // IT5 and IT6 sit under separate labels whose bodies hold the same
                                // literal at every step from 0 to 24. Editing one grade's value
                                // therefore leaves the other unchanged.
                                case ISO_TOL_GRADE.ISO_TOL_GRADE_IT5:
                                    num = -0.002;
                                    break;
                                case ISO_TOL_GRADE.ISO_TOL_GRADE_IT6:
                                    num = -0.002;
                                    break;
                                case ISO_TOL_GRADE.ISO_TOL_GRADE_IT7:
                                    num = -0.004;
                                    break;
                                // A J branch lists IT8 only at step 0. At steps 1 to 24 the J
                                // switches stop at IT7, so a J request with IT8 drops to the 0.0
                                // fallback there.
                                case ISO_TOL_GRADE.ISO_TOL_GRADE_IT8:
                                    num = -0.006;
                                    break;
                            }
                            // The breaks inside the grade switch leave only that inner switch.
                            // This break ends the J case of the class switch; without it control
                            // would reach the K label, which C# rejects, so the file would not
                            // build.
                            break;
                        // At step 0, K is a flat 0.0 for every grade. Steps 1 to 24 switch on the
                        // grade instead and give IT4 to IT7 a positive value, so K with IT6
                        // returns 0.0 here but 0.001 at step 1.
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_K:
                            num = 0.0;
                            break;
                        // M through ZC are positive and rise through the alphabet: M 0.002, N
                        // 0.004, P 0.006, R 0.01, S 0.014, U 0.018 and X 0.02, then Z to ZC from
                        // 0.026 to 0.06. T, V and Y are not listed, so a request for T at step 0
                        // returns 0.0 even though its neighbours S and U are nonzero.
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_M:
                            // M, N and P at step 0 rise by an even 0.002: 0.002, 0.004 and 0.006.
                            // At step 1 the gaps are an even 0.004 (0.004, 0.008, 0.012), and at
                            // step 2 they become uneven (0.006, 0.01, 0.015).
                            num = 0.002;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_N:
                            num = 0.004;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_P:
                            num = 0.006;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_R:
                            // R, S and U at step 0 are each 0.004 apart (0.01, 0.014, 0.018), and
                            // X is only 0.002 above U, at 0.02.
                            num = 0.01;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_S:
                            num = 0.014;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_U:
                            // The literal carries extra trailing digits and reads 0.018 when
                            // rounded to three decimals. P at steps 3 and 4 is written with this
                            // same literal.
                            num = 0.018000000000000002;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_X:
                            num = 0.02;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_Z:
                            // This literal also carries trailing digits and reads 0.026 at three
                            // decimals. P at steps 7 and 8 and M at steps 25 and 26 are written
                            // with the same literal.
                            num = 0.026000000000000002;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_ZA:
                            // From Z onward the gaps widen: Z to ZA is 0.006, ZA to ZB 0.008 and
                            // ZB to ZC 0.02.
                            num = 0.032;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_ZB:
                            num = 0.04;
                            break;
                        // ZC is the last case in the step 0 switch. The class switch has no
                        // default, so for any class not matched above, control leaves it with num
                        // unchanged, and the outer break then goes straight to the return.
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_ZC:
                            // ZC's 0.06 has the same magnitude as C's -0.06 at this step. At step
                            // 1 the two part: C is -0.07 and ZC is 0.08.
                            num = 0.06;
                            break;
                    }
                    // This break ends case 0 of the step switch. Like every outer break, it skips
                    // all later step cases and goes to the single return, so one call runs exactly
                    // one step's class switch.
                    break;
                // Step 1 keeps step 0's values for A (-0.27) and B (-0.14). Every other literal
                // class moves further from zero: C goes from -0.06 to -0.07, D from -0.02 to -0.03
                // and ZC from 0.06 to 0.08. T, V and Y are still unlisted and return 0.0.
                case 1:
                    // Step 1's class switch lists the same 25 classes as step 0: A, B, C, CD, D,
                    // E, EF, F, FG, G, H, JS, J, K, M, N, P, R, S, U, X, Z, ZA, ZB and ZC.
                    switch (iso_class)
                    {
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_A:
                            num = -0.27;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_B:
                            // B repeats more often than A. It is -0.14 at steps 0 and 1, -0.15 at
                            // steps 2 to 4 and -0.16 at steps 5 and 6, and from step 7 to step 24
                            // it changes at every step.
                            num = -0.14;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_C:
                            num = -0.07;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_CD:
                            // CD at step 1 is -0.046, still between C (-0.07) and D (-0.03), and
                            // 0.012 further from zero than at step 0.
                            num = -0.046;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_D:
                            // D moves by exactly 0.01 per step across steps 0 to 3: -0.02, -0.03,
                            // -0.04, -0.05. After step 3 its moves grow, and it holds each value
                            // over a group of steps.
                            num = -0.03;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_E:
                            num = -0.02;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_EF:
                            num = -0.014;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_F:
                            // F here is -0.01 while P is 0.012, so the equal magnitudes that F and
                            // P show at step 0 do not carry over to step 1.
                            num = -0.01;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_FG:
                            num = -0.006;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_G:
                            num = -0.004;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_H:
                            num = 0.0;
                            break;
                        // JS passes the current step, here 1, straight to get_standard_tolerance,
                        // so the step that selects this branch is also the step used in the call.
                        // The half-width therefore depends on that method's result for step 1 and
                        // not on any literal in this switch.
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_JS:
                            num = get_standard_tolerance(basic_size_step, iso_grade) / 2.0;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_J:
                            // J at step 1 keeps step 0's values for IT5, IT6 and IT7 (-0.002,
                            // -0.002 and -0.004) but drops IT8. So J with IT8 returns -0.006 at
                            // step 0 and 0.0 here.
                            switch (iso_grade)
                            {
                                case ISO_TOL_GRADE.ISO_TOL_GRADE_IT5:
                                    // IT5 and IT6 keep -0.002 at steps 0, 1 and 2. Their J value
                                    // first changes at step 3, to -0.003.
                                    num = -0.002;
                                    break;
                                case ISO_TOL_GRADE.ISO_TOL_GRADE_IT6:
                                    num = -0.002;
                                    break;
                                case ISO_TOL_GRADE.ISO_TOL_GRADE_IT7:
                                    num = -0.004;
                                    break;
                            }
                            // As at step 0, this break closes the J case after its inner grade
                            // switch. The class switch needs it in order to build.
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_K:
                            // This is the first K branch that depends on the grade. The stacked
                            // labels IT4 to IT7 all assign 0.001, and the explicit default assigns
                            // 0.0 to any other grade. That default gives the same value num
                            // already holds, so K with IT8 returns 0.0 here either way.
                            switch (iso_grade)
                            {
                                // C# allows labels to be stacked with no statements between them.
                                // IT4 to IT7 are stacked here, so all four share the one
                                // assignment below.
                                case ISO_TOL_GRADE.ISO_TOL_GRADE_IT4:
                                case ISO_TOL_GRADE.ISO_TOL_GRADE_IT5:
                                case ISO_TOL_GRADE.ISO_TOL_GRADE_IT6:
                                case ISO_TOL_GRADE.ISO_TOL_GRADE_IT7:
                                    // The four stacked grades share this assignment, so changing
                                    // the literal changes K for IT4, IT5, IT6 and IT7 together.
                                    // One of these grades can get its own value only with its own
                                    // label and body.
                                    num = 0.001;
                                    break;
                                default:
                                    num = 0.0;
                                    break;
                            }
                            // This break ends the K case of the class switch. Because the inner
                            // switch has a default, every grade assigns num in this case, not only
                            // IT4 to IT7.
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_M:
                            // M, N and P at step 1 are exactly twice their step 0 values: 0.004,
                            // 0.008 and 0.012 against 0.002, 0.004 and 0.006.
                            num = 0.004;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_N:
                            num = 0.008;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_P:
                            num = 0.012;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_R:
                            // R grows by 0.005 from step 0 to step 1 (0.01 to 0.015) and by 0.004
                            // from step 1 to step 2 (0.015 to 0.019).
                            num = 0.015;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_S:
                            num = 0.019;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_U:
                            // U is 0.004 above S at step 1 (0.023 against 0.019). That is the same
                            // gap as at step 0 (0.018 against 0.014); at step 2 the gap is 0.005
                            // (0.028 against 0.023).
                            num = 0.023;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_X:
                            // X at step 1 is 0.005 above U, against a gap of 0.002 at step 0 and
                            // 0.006 at step 2. The classes after U spread further apart as the
                            // step rises.
                            num = 0.028;
                            break;
                        // Z at 0.035 and ZA at 0.042 follow X at 0.028. The single-letter and
                        // two-letter classes from X onward form one increasing run that ends at
                        // ZC's 0.08.
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_Z:
                            num = 0.035;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_ZA:
                            num = 0.042;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_ZB:
                            num = 0.05;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_ZC:
                            // ZC grows by 0.02 from step 0 to step 1, from 0.06 to 0.08, the
                            // largest change of any class between these two steps. A and B do not
                            // change at all between them.
                            num = 0.08;
                            break;
                    }
                    // This break ends case 1. Control goes to the return with num as this step's
                    // class switch left it.
                    break;
                // Step 2 is the last step with CD (-0.056), EF (-0.018) and FG (-0.008); from step
                // 3 on, these three classes match no case and return 0.0. A moves to -0.28 and B
                // to -0.15. As in steps 0 and 1, T, V and Y are not listed.
                case 2:
                    // Step 2's class switch lists the same 25 classes as steps 0 and 1, and it is
                    // the last switch with that set. Step 3 drops three classes, and the set then
                    // grows by one class per step until it has 25 again at step 6.
                    switch (iso_class)
                    {
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_A:
                            num = -0.28;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_B:
                            // B is -0.15 here and at steps 3 and 4, so the same literal appears in
                            // three separate switches and must be edited in each of them.
                            num = -0.15;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_C:
                            // C at step 2 is -0.08. At step 3 it jumps by 0.015, to -0.095.
                            num = -0.08;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_CD:
                            // This is CD's last literal. Across steps 0 to 2 it runs -0.034,
                            // -0.046 and -0.056, always between C and D of the same step.
                            num = -0.056;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_D:
                            num = -0.04;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_E:
                            num = -0.025;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_EF:
                            // The literal reads -0.018 at three decimals. It is the same literal U
                            // uses at step 0, with the sign flipped.
                            num = -0.018000000000000002;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_F:
                            // F's literal reads -0.013 at three decimals. P at this step is 0.015,
                            // so the magnitudes of F and P differ by 0.002.
                            num = -0.013000000000000001;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_FG:
                            // FG at -0.008 is the last FG value in the table, and it is twice the
                            // -0.004 of step 0.
                            num = -0.008;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_G:
                            // G's -0.005 at step 2 equals J's IT7 value at this step, while J's
                            // IT5 and IT6 stay at -0.002.
                            num = -0.005;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_H:
                            num = 0.0;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_JS:
                            num = get_standard_tolerance(basic_size_step, iso_grade) / 2.0;
                            break;
                        // J at step 2 differs from step 1 only for IT7, which becomes -0.005. IT5
                        // and IT6 stay at -0.002, so IT7 is no longer exactly twice IT5, as it was
                        // at steps 0 and 1.
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_J:
                            // The J grade switch at step 2 lists only IT5, IT6 and IT7, so a J
                            // request with IT4 or IT8 returns the 0.0 fallback here.
                            switch (iso_grade)
                            {
                                case ISO_TOL_GRADE.ISO_TOL_GRADE_IT5:
                                    num = -0.002;
                                    break;
                                case ISO_TOL_GRADE.ISO_TOL_GRADE_IT6:
                                    num = -0.002;
                                    break;
                                case ISO_TOL_GRADE.ISO_TOL_GRADE_IT7:
                                    num = -0.005;
                                    break;
                            }
                            // This break ends J for step 2. The class switch needs it, because the
                            // inner switch's breaks leave only the grade switch.
                            break;
                        // K at step 2 still gives 0.001 for IT4 to IT7, as at step 1 and at steps
                        // 3 and 4. The value first rises, to 0.002, at step 5.
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_K:
                            switch (iso_grade)
                            {
                                case ISO_TOL_GRADE.ISO_TOL_GRADE_IT4:
                                case ISO_TOL_GRADE.ISO_TOL_GRADE_IT5:
                                case ISO_TOL_GRADE.ISO_TOL_GRADE_IT6:
                                case ISO_TOL_GRADE.ISO_TOL_GRADE_IT7:
                                    num = 0.001;
                                    break;
                                default:
                                    num = 0.0;
                                    break;
                            }
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_M:
                            // From M to ZC each class at step 2 is larger than the one before it:
                            // 0.006, 0.01, 0.015, 0.019, 0.023, 0.028, 0.034, 0.042, 0.052, 0.067
                            // and 0.097.
                            num = 0.006;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_N:
                            num = 0.01;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_P:
                            num = 0.015;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_R:
                            num = 0.019;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_S:
                            num = 0.023;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_U:
                            num = 0.028;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_X:
                            num = 0.034;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_Z:
                            num = 0.042;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_ZA:
                            // The literal reads 0.052 at three decimals, 0.01 above Z's 0.042.
                            num = 0.052000000000000005;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_ZB:
                            // ZB moves from 0.05 at step 1 to 0.067 here, a rise of 0.017.
                            num = 0.067;
                            break;
                        // ZC at 0.097 is the largest value step 2 can return. At every step the
                        // largest value is the last positive class the step lists: ZC for steps 0
                        // to 24 and U from step 25 on.
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_ZC:
                            num = 0.097;
                            break;
                    }
                    // This ends case 2. Only steps 0 to 2 list CD, EF and FG, so this is the last
                    // outer case where those classes can get a nonzero value.
                    break;
                // Step 3 drops CD, EF and FG. It lists A to H, JS, J, K, M to S, U, X and Z to ZC.
                // A becomes -0.29 and C becomes -0.095, while B stays at step 2's -0.15. Step 4
                // repeats all of these A to U values unchanged in its own copy, so an edit here
                // does not reach step 4.
                case 3:
                    // Step 3's class switch has 22 labels, three fewer than step 2. C# rejects a
                    // duplicate case label in one switch, so a second label for a class already
                    // listed, a second D for example, would not build.
                    switch (iso_class)
                    {
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_A:
                            num = -0.29;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_B:
                            num = -0.15;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_C:
                            // C jumps by 0.015 here, from -0.08 to -0.095, after moving 0.01 at
                            // each earlier step.
                            num = -0.095;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_D:
                            // D is -0.05 at steps 3 and 4, the first D value that two steps share.
                            num = -0.05;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_E:
                            // E is -0.032 here and at step 4, 0.007 further from zero than at step
                            // 2.
                            num = -0.032;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_F:
                            // The magnitudes of F (-0.016) and P (0.018) differ by 0.002, the same
                            // gap as at step 2 (-0.013 against 0.015).
                            num = -0.016;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_G:
                            // G at -0.006 is twice J's IT5 and IT6 value at this step (-0.003) and
                            // equals J's IT7 value.
                            num = -0.006;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_H:
                            num = 0.0;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_JS:
                            num = get_standard_tolerance(basic_size_step, iso_grade) / 2.0;
                            break;
                        // J at step 3 widens to -0.003 for IT5 and IT6 and to -0.006 for IT7. Step
                        // 4 holds the same three values.
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_J:
                            switch (iso_grade)
                            {
                                case ISO_TOL_GRADE.ISO_TOL_GRADE_IT5:
                                    // J's IT5 value changes for the first time here, from -0.002
                                    // to -0.003.
                                    num = -0.003;
                                    break;
                                case ISO_TOL_GRADE.ISO_TOL_GRADE_IT6:
                                    num = -0.003;
                                    break;
                                case ISO_TOL_GRADE.ISO_TOL_GRADE_IT7:
                                    num = -0.006;
                                    break;
                            }
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_K:
                            switch (iso_grade)
                            {
                                case ISO_TOL_GRADE.ISO_TOL_GRADE_IT4:
                                case ISO_TOL_GRADE.ISO_TOL_GRADE_IT5:
                                case ISO_TOL_GRADE.ISO_TOL_GRADE_IT6:
                                case ISO_TOL_GRADE.ISO_TOL_GRADE_IT7:
                                    num = 0.001;
                                    break;
                                default:
                                    num = 0.0;
                                    break;
                            }
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_M:
                            // M is 0.007 at steps 3 and 4, only 0.001 above step 2, while N rises
                            // by 0.002 and P by 0.003.
                            num = 0.007;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_N:
                            num = 0.012;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_P:
                            // P's literal is the one U uses at step 0 and reads 0.018 at three
                            // decimals. Step 4 repeats it.
                            num = 0.018000000000000002;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_R:
                            num = 0.023;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_S:
                            num = 0.028;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_U:
                            // U is 0.033 here and at step 4, 0.005 above S's 0.028.
                            num = 0.033;
                            break;
                        // X is where steps 3 and 4 part. Step 3 gives X 0.04 and step 4 gives
                        // 0.045, and Z, ZA, ZB and ZC also differ, while every class up to U
                        // matches.
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_X:
                            num = 0.04;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_Z:
                            num = 0.05;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_ZA:
                            num = 0.064;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_ZB:
                            // ZB is 0.09 at step 3 and becomes 0.108 at step 4, while the classes
                            // up to U keep their step 3 values.
                            num = 0.09;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_ZC:
                            // ZC reaches 0.13 here, more than double its step 0 value of 0.06.
                            num = 0.13;
                            break;
                    }
                    // This ends case 3. Case 4 holds its own copies of every literal from A to U,
                    // so the two cases must be edited separately even where they agree.
                    break;
                // Step 4 is the first step that lists V, at 0.039, between U at 0.033 and X at
                // 0.045. T and Y still have no case and return 0.0. Apart from the V case, the
                // values from A to U are the same literals as in step 3.
                case 4:
                    // Step 4's class switch has 23 labels, one more than step 3; the extra label
                    // is V.
                    switch (iso_class)
                    {
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_A:
                            num = -0.29;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_B:
                            num = -0.15;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_C:
                            // C at -0.095 is shared by steps 3 and 4 only. Step 5 moves it to
                            // -0.11.
                            num = -0.095;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_D:
                            num = -0.05;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_E:
                            num = -0.032;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_F:
                            num = -0.016;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_G:
                            num = -0.006;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_H:
                            num = 0.0;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_JS:
                            // JS at step 4 passes 4 as the step, so JS can differ from step 3 even
                            // though every literal from A to U matches between the two steps.
                            num = get_standard_tolerance(basic_size_step, iso_grade) / 2.0;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_J:
                            // J's grade switch at step 4 holds the same three literals as at step
                            // 3: -0.003, -0.003 and -0.006.
                            switch (iso_grade)
                            {
                                case ISO_TOL_GRADE.ISO_TOL_GRADE_IT5:
                                    num = -0.003;
                                    break;
                                case ISO_TOL_GRADE.ISO_TOL_GRADE_IT6:
                                    num = -0.003;
                                    break;
                                case ISO_TOL_GRADE.ISO_TOL_GRADE_IT7:
                                    num = -0.006;
                                    break;
                            }
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_K:
                            // This is the last K grade switch that assigns 0.001. Its default
                            // still gives 0.0 to every grade other than IT4 to IT7.
                            switch (iso_grade)
                            {
                                case ISO_TOL_GRADE.ISO_TOL_GRADE_IT4:
                                case ISO_TOL_GRADE.ISO_TOL_GRADE_IT5:
                                case ISO_TOL_GRADE.ISO_TOL_GRADE_IT6:
                                case ISO_TOL_GRADE.ISO_TOL_GRADE_IT7:
                                    num = 0.001;
                                    break;
                                default:
                                    num = 0.0;
                                    break;
                            }
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_M:
                            num = 0.007;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_N:
                            num = 0.012;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_P:
                            // This trailing-digit literal, read as 0.018, is the one P uses at
                            // step 3 and U at step 0.
                            num = 0.018000000000000002;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_R:
                            num = 0.023;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_S:
                            num = 0.028;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_U:
                            num = 0.033;
                            break;
                        // V is listed from step 4 to step 24. A request for V at steps 0 to 3, or
                        // at steps 25 to 40, reaches no case and returns 0.0.
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_V:
                            num = 0.039;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_X:
                            // X is 0.045 here, 0.005 above step 3's 0.04 and 0.006 above the newly
                            // listed V.
                            num = 0.045;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_Z:
                            // From U on, the gaps at step 4 widen: U to V 0.006, V to X 0.006, X
                            // to Z 0.015, Z to ZA 0.017, ZA to ZB 0.031 and ZB to ZC 0.042.
                            num = 0.06;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_ZA:
                            num = 0.077;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_ZB:
                            // ZB rises from 0.09 to 0.108 between steps 3 and 4, an increase of
                            // 0.018.
                            num = 0.108;
                            break;
                        // ZC rises to 0.15 here from 0.13 at step 3, while A, B and C are equal in
                        // the two steps. Between this pair of steps only the upper end of the
                        // alphabet changes.
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_ZC:
                            num = 0.15;
                            break;
                    }
                    // This ends case 4, the last step where Y has no case.
                    break;
                // Step 5 is the first step to list Y (0.063) and the first to raise K's IT4 to IT7
                // value to 0.002. T is now the only single-letter class from A to Z without a
                // case, so T alone returns 0.0 here. Step 6 repeats every value from A through S.
                case 5:
                    // Step 5's class switch has 24 labels: step 4's 23 plus Y.
                    switch (iso_class)
                    {
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_A:
                            // A is -0.3 at steps 5 and 6, the last pair of steps that share an A
                            // value.
                            num = -0.3;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_B:
                            // B becomes -0.16 here and keeps that value at step 6.
                            num = -0.16;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_C:
                            // C moves from -0.095 to -0.11, a step of 0.015, and keeps -0.11 at
                            // step 6.
                            num = -0.11;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_D:
                            // D jumps by 0.015 from step 4, to -0.065, and keeps that value at
                            // step 6.
                            num = -0.065;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_E:
                            // E is -0.04 at steps 5 and 6, 0.008 further from zero than at steps 3
                            // and 4.
                            num = -0.04;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_F:
                            // F here is -0.02 and P is 0.022. Their magnitudes differ by 0.002, as
                            // at steps 2 to 4.
                            num = -0.02;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_G:
                            // G is -0.007 at steps 5 and 6, only 0.001 further from zero than at
                            // steps 3 and 4.
                            num = -0.007;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_H:
                            num = 0.0;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_JS:
                            // The grade passes through to get_standard_tolerance unchanged. The
                            // guard removes only ISO_TOL_GRADE_NONE, so every other grade,
                            // including ones that no J or K switch lists, reaches that call.
                            num = get_standard_tolerance(basic_size_step, iso_grade) / 2.0;
                            break;
                        // J at step 5 is -0.004 for IT5 and IT6 and -0.008 for IT7. Here IT7 is
                        // exactly twice IT5, as it also is at steps 0, 1, 3, 4, 6, 7 and 8, but
                        // not at step 2 (-0.005 against -0.002) or from step 9 on.
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_J:
                            switch (iso_grade)
                            {
                                case ISO_TOL_GRADE.ISO_TOL_GRADE_IT5:
                                    // J's IT5 and IT6 value becomes -0.004 here. It has changed
                                    // only once before, at step 3.
                                    num = -0.004;
                                    break;
                                case ISO_TOL_GRADE.ISO_TOL_GRADE_IT6:
                                    num = -0.004;
                                    break;
                                case ISO_TOL_GRADE.ISO_TOL_GRADE_IT7:
                                    num = -0.008;
                                    break;
                            }
                            break;
                        // K gives 0.002 for IT4 to IT7 from step 5 through step 10. It then gives
                        // 0.003 from step 11 to 15, 0.004 from 16 to 22 and 0.005 at 23 and 24.
                        // Every other grade keeps getting 0.0 through the default.
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_K:
                            switch (iso_grade)
                            {
                                case ISO_TOL_GRADE.ISO_TOL_GRADE_IT4:
                                case ISO_TOL_GRADE.ISO_TOL_GRADE_IT5:
                                case ISO_TOL_GRADE.ISO_TOL_GRADE_IT6:
                                case ISO_TOL_GRADE.ISO_TOL_GRADE_IT7:
                                    num = 0.002;
                                    break;
                                default:
                                    num = 0.0;
                                    break;
                            }
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_M:
                            // M rises by only 0.001 here, to 0.008, while N rises by 0.003 to
                            // 0.015 and P by 0.004 to 0.022.
                            num = 0.008;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_N:
                            num = 0.015;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_P:
                            num = 0.022;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_R:
                            num = 0.028;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_S:
                            num = 0.035;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_U:
                            num = 0.041;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_V:
                            // V rises from 0.039 at step 4 to 0.047 here. It is 0.006 above U, the
                            // same gap as at step 4.
                            num = 0.047;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_X:
                            // X is 0.054 here, 0.007 above V and 0.009 below the newly listed Y.
                            num = 0.054;
                            break;
                        // Y at 0.063 lies between X at 0.054 and Z at 0.073. Y stays listed
                        // through step 24 and has no case from step 25 on.
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_Y:
                            num = 0.063;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_Z:
                            num = 0.073;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_ZA:
                            // ZA jumps to 0.098 from step 4's 0.077. That rise of 0.021 is larger
                            // than the change of any class from A to Z between these two steps.
                            num = 0.098;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_ZB:
                            num = 0.136;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_ZC:
                            // ZC is 0.188 here, 0.038 above step 4's 0.15, the largest change of
                            // any class between these two steps.
                            num = 0.188;
                            break;
                    }
                    // This ends case 5. Case 6 writes its own copies of the values from A to S, so
                    // an edit to one of those classes here does not reach step 6.
                    break;
                // Step 6 is the first step to list every class from A to ZC except CD, EF and FG.
                // A through S equal step 5 (A -0.3 up to S 0.035). The newly listed T is 0.041,
                // and the classes after it move up: U goes from 0.041 to 0.048 and ZC from 0.188
                // to 0.218.
                case 6:
                    // Step 6's class switch has 25 labels, and every step from 6 to 24 lists
                    // exactly this set. At those steps CD, EF and FG are the only classes that
                    // fall through to the fallback.
                    switch (iso_class)
                    {
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_A:
                            // A stays at -0.3, the value it had at step 5. From step 7 on, A
                            // changes at every step through step 24.
                            num = -0.3;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_B:
                            num = -0.16;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_C:
                            num = -0.11;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_D:
                            num = -0.065;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_E:
                            num = -0.04;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_F:
                            num = -0.02;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_G:
                            // G is -0.007, as at step 5. J's IT5 and IT6 at -0.004 are 0.003
                            // closer to zero.
                            num = -0.007;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_H:
                            num = 0.0;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_JS:
                            num = get_standard_tolerance(basic_size_step, iso_grade) / 2.0;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_J:
                            switch (iso_grade)
                            {
                                case ISO_TOL_GRADE.ISO_TOL_GRADE_IT5:
                                    // J's IT5 and IT6 keep step 5's -0.004 and IT7 keeps -0.008,
                                    // so a J request returns the same value at steps 5 and 6 for
                                    // any grade.
                                    num = -0.004;
                                    break;
                                case ISO_TOL_GRADE.ISO_TOL_GRADE_IT6:
                                    num = -0.004;
                                    break;
                                case ISO_TOL_GRADE.ISO_TOL_GRADE_IT7:
                                    num = -0.008;
                                    break;
                            }
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_K:
                            switch (iso_grade)
                            {
                                case ISO_TOL_GRADE.ISO_TOL_GRADE_IT4:
                                case ISO_TOL_GRADE.ISO_TOL_GRADE_IT5:
                                case ISO_TOL_GRADE.ISO_TOL_GRADE_IT6:
                                case ISO_TOL_GRADE.ISO_TOL_GRADE_IT7:
                                    num = 0.002;
                                    break;
                                default:
                                    num = 0.0;
                                    break;
                            }
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_M:
                            num = 0.008;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_N:
                            num = 0.015;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_P:
                            num = 0.022;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_R:
                            num = 0.028;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_S:
                            num = 0.035;
                            break;
                        // T is listed from step 6 on. Unlike V, X, Y and Z, it stays listed
                        // through step 40, so T returns a literal at every step from 6 to 40 and
                        // 0.0 at steps 0 to 5.
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_T:
                            num = 0.041;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_U:
                            // U at 0.048 is 0.007 above T, and it is the value T takes at step 7.
                            num = 0.048;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_V:
                            // V is 0.055 here, 0.007 above U, a wider gap than step 5's 0.006.
                            num = 0.055;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_X:
                            num = 0.064;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_Y:
                            // Y at 0.075 is 0.011 above X and 0.013 below Z.
                            num = 0.075;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_Z:
                            num = 0.088;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_ZA:
                            // The literal reads 0.118 at three decimals. ZA rises 0.02 from step
                            // 5's 0.098.
                            num = 0.11800000000000001;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_ZB:
                            num = 0.16;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_ZC:
                            // ZC at 0.218 is 0.03 above step 5's 0.188, a smaller rise than
                            // between steps 4 and 5 (0.038).
                            num = 0.218;
                            break;
                    }
                    // This ends case 6. In case 7 every class except H and K takes a new literal,
                    // and JS is recomputed for the new step.
                    break;
                // Step 7 moves every class that ignores the grade further from zero than step 6: A
                // goes from -0.3 to -0.31, G from -0.007 to -0.009 and ZC from 0.218 to 0.274. Its
                // D to S values appear again, unchanged, in step 8. The two steps differ only in
                // A, B, C and in T through ZC.
                case 7:
                    // No class is added to or dropped from the switch anywhere between steps 6 and
                    // 24. From here on, only the literals change.
                    switch (iso_class)
                    {
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_A:
                            // A is -0.31 here. This is the first of eighteen consecutive steps, 7
                            // to 24, where A differs from the step before.
                            num = -0.31;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_B:
                            // B moves by 0.01 per step from step 6 to step 10: -0.16, -0.17,
                            // -0.18, -0.19 and -0.2.
                            num = -0.17;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_C:
                            num = -0.12;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_D:
                            // D jumps by 0.015 to -0.08 and keeps that value at step 8.
                            num = -0.08;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_E:
                            num = -0.05;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_F:
                            num = -0.025;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_G:
                            // G's literal reads -0.009 at three decimals and is the negative of
                            // M's literal at this step. G and M therefore have equal magnitudes at
                            // steps 7 and 8.
                            num = -0.009000000000000001;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_H:
                            num = 0.0;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_JS:
                            // Dividing by the double 2.0 makes the halving a floating-point
                            // division, so an odd result is not truncated: a returned 0.013 halves
                            // to 0.0065.
                            num = get_standard_tolerance(basic_size_step, iso_grade) / 2.0;
                            break;
                        // J at step 7 is -0.005 for IT5 and IT6 and -0.01 for IT7, and step 8 uses
                        // the same three values.
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_J:
                            switch (iso_grade)
                            {
                                case ISO_TOL_GRADE.ISO_TOL_GRADE_IT5:
                                    // J's IT5 and IT6 become -0.005 here, the value J's IT7 has at
                                    // step 2.
                                    num = -0.005;
                                    break;
                                case ISO_TOL_GRADE.ISO_TOL_GRADE_IT6:
                                    num = -0.005;
                                    break;
                                case ISO_TOL_GRADE.ISO_TOL_GRADE_IT7:
                                    num = -0.01;
                                    break;
                            }
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_K:
                            switch (iso_grade)
                            {
                                case ISO_TOL_GRADE.ISO_TOL_GRADE_IT4:
                                case ISO_TOL_GRADE.ISO_TOL_GRADE_IT5:
                                case ISO_TOL_GRADE.ISO_TOL_GRADE_IT6:
                                case ISO_TOL_GRADE.ISO_TOL_GRADE_IT7:
                                    num = 0.002;
                                    break;
                                default:
                                    num = 0.0;
                                    break;
                            }
                            break;
                        // M, N, P, R and S here (0.009, 0.017, 0.026, 0.034 and 0.043) are the
                        // same five literals step 8 uses. Across the pair the lower positive
                        // classes stay fixed, while T and the classes after it grow.
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_M:
                            // M rises only 0.001 from step 6, while N rises 0.002 and P 0.004.
                            num = 0.009000000000000001;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_N:
                            num = 0.017;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_P:
                            // P's literal reads 0.026 at three decimals. It is the same literal Z
                            // uses at step 0.
                            num = 0.026000000000000002;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_R:
                            num = 0.034;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_S:
                            num = 0.043000000000000003;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_T:
                            // T at 0.048 is 0.005 above S (0.043) and equals U's value at step 6.
                            num = 0.048;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_U:
                            // U at 0.06 is 0.012 above T, more than double the 0.005 gap between S
                            // and T.
                            num = 0.06;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_V:
                            num = 0.068;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_X:
                            num = 0.08;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_Y:
                            num = 0.094;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_Z:
                            num = 0.112;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_ZA:
                            num = 0.148;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_ZB:
                            // ZB at exactly 0.2 is 0.052 above ZA's 0.148 and 0.074 below ZC's
                            // 0.274.
                            num = 0.2;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_ZC:
                            // ZC rises 0.056 from step 6, from 0.218 to 0.274.
                            num = 0.274;
                            break;
                    }
                    // This ends case 7. Control goes to the return with this step's value in num.
                    break;
                // Step 8 changes A to -0.32, B to -0.18 and C to -0.13, and keeps step 7's values
                // for D through S. On the positive side the first class to differ is T, at 0.054
                // against step 7's 0.048, and ZC reaches 0.325.
                case 8:
                    // Step 8 lists the same 25 classes. JS again depends only on
                    // get_standard_tolerance, which receives 8 as the step.
                    switch (iso_class)
                    {
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_A:
                            // A moves 0.01 further from zero, to -0.32. From step 8 to step 9 it
                            // moves 0.02, to -0.34.
                            num = -0.32;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_B:
                            // B is -0.18, continuing its run of 0.01 per step that began at step
                            // 6.
                            num = -0.18;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_C:
                            // C at -0.13 is 0.01 further from zero than step 7's -0.12. It then
                            // moves another 0.01 at each step up to step 10 (-0.14, -0.15).
                            num = -0.13;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_D:
                            num = -0.08;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_E:
                            num = -0.05;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_F:
                            num = -0.025;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_G:
                            // This is step 7's G literal again, read as -0.009.
                            num = -0.009000000000000001;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_H:
                            num = 0.0;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_JS:
                            num = get_standard_tolerance(basic_size_step, iso_grade) / 2.0;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_J:
                            switch (iso_grade)
                            {
                                case ISO_TOL_GRADE.ISO_TOL_GRADE_IT5:
                                    // J's IT5 at step 8 is -0.005, as at step 7. At step 9 it
                                    // jumps 0.002, to -0.007.
                                    num = -0.005;
                                    break;
                                case ISO_TOL_GRADE.ISO_TOL_GRADE_IT6:
                                    num = -0.005;
                                    break;
                                case ISO_TOL_GRADE.ISO_TOL_GRADE_IT7:
                                    num = -0.01;
                                    break;
                            }
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_K:
                            switch (iso_grade)
                            {
                                case ISO_TOL_GRADE.ISO_TOL_GRADE_IT4:
                                case ISO_TOL_GRADE.ISO_TOL_GRADE_IT5:
                                case ISO_TOL_GRADE.ISO_TOL_GRADE_IT6:
                                case ISO_TOL_GRADE.ISO_TOL_GRADE_IT7:
                                    num = 0.002;
                                    break;
                                default:
                                    num = 0.0;
                                    break;
                            }
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_M:
                            num = 0.009000000000000001;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_N:
                            num = 0.017;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_P:
                            num = 0.026000000000000002;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_R:
                            num = 0.034;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_S:
                            num = 0.043000000000000003;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_T:
                            // T is 0.054 here, 0.006 above step 7's 0.048 and 0.011 above S.
                            num = 0.054;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_U:
                            // U at 0.07 is 0.016 above T.
                            num = 0.07;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_V:
                            num = 0.081;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_X:
                            // X at 0.097 is the value ZC has at step 2. The two are separate
                            // literals.
                            num = 0.097;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_Y:
                            num = 0.114;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_Z:
                            num = 0.136;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_ZA:
                            // ZA at 0.18 is 0.032 above step 7's 0.148.
                            num = 0.18;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_ZB:
                            // ZB at 0.242 is 0.042 above step 7's 0.2.
                            num = 0.242;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_ZC:
                            // ZC at 0.325 is 0.051 above step 7's 0.274 and 0.083 above ZB.
                            num = 0.325;
                            break;
                    }
                    // This ends case 8, the last step where G and M have equal magnitudes. They
                    // also match at steps 0 and 1.
                    break;
                // Step 9 opens a pair with step 10. Both give D -0.1, E -0.06, F -0.03 and G
                // -0.01, the same J grades, K 0.002, and M 0.011, N 0.02 and P 0.032. They differ
                // at A, B, C and from R onward: tracing class R gives 0.041 here and 0.043 at step
                // 10.
                case 9:
                    // Step 9 keeps step 8's class set. Its D, E, F, G, M, N and P values all move
                    // further from zero than at step 8.
                    switch (iso_class)
                    {
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_A:
                            // A moves 0.02, to -0.34. This is the first time A changes by more
                            // than 0.01 from one step to the next.
                            num = -0.34;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_B:
                            // B is -0.19 here and -0.2 at step 10. It then moves 0.02 per step at
                            // steps 11 and 12 (-0.22, -0.24).
                            num = -0.19;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_C:
                            num = -0.14;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_D:
                            // D reaches -0.1, a jump of 0.02 from step 8's -0.08, and holds it at
                            // step 10.
                            num = -0.1;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_E:
                            num = -0.06;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_F:
                            num = -0.03;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_G:
                            // G is -0.01 here. J's IT5 and IT6 are -0.007, which is 0.003 closer
                            // to zero.
                            num = -0.01;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_H:
                            num = 0.0;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_JS:
                            // A get_standard_tolerance result of 0.0 for step 9 and this grade
                            // would make JS return 0.0. That value matches the fallback for an
                            // unlisted class and the real 0.0 of H.
                            num = get_standard_tolerance(basic_size_step, iso_grade) / 2.0;
                            break;
                        // J at step 9 is -0.007 for IT5 and IT6 and -0.012 for IT7. IT7 is not
                        // twice IT5 here, so no rule links the grades; each value is its own
                        // literal.
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_J:
                            switch (iso_grade)
                            {
                                case ISO_TOL_GRADE.ISO_TOL_GRADE_IT5:
                                    // J's IT5 and IT6 move from -0.005 to -0.007. This is the
                                    // first time they change by more than 0.001 between steps.
                                    num = -0.007;
                                    break;
                                case ISO_TOL_GRADE.ISO_TOL_GRADE_IT6:
                                    num = -0.007;
                                    break;
                                case ISO_TOL_GRADE.ISO_TOL_GRADE_IT7:
                                    num = -0.012;
                                    break;
                            }
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_K:
                            switch (iso_grade)
                            {
                                case ISO_TOL_GRADE.ISO_TOL_GRADE_IT4:
                                case ISO_TOL_GRADE.ISO_TOL_GRADE_IT5:
                                case ISO_TOL_GRADE.ISO_TOL_GRADE_IT6:
                                case ISO_TOL_GRADE.ISO_TOL_GRADE_IT7:
                                    num = 0.002;
                                    break;
                                default:
                                    num = 0.0;
                                    break;
                            }
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_M:
                            // M at 0.011 is 0.002 above step 8's 0.009. N rises 0.003 and P rises
                            // 0.006.
                            num = 0.011;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_N:
                            num = 0.02;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_P:
                            // The magnitudes of P (0.032) and F (-0.03) differ by 0.002, as at
                            // steps 2 to 6. At steps 7 and 8 the gap is 0.001.
                            num = 0.032;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_R:
                            num = 0.041;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_S:
                            num = 0.053;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_T:
                            num = 0.066;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_U:
                            // U's literal reads 0.087 at three decimals, 0.021 above T.
                            num = 0.08700000000000001;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_V:
                            // V's literal reads 0.102 at three decimals. It is the same literal U
                            // uses at step 10.
                            num = 0.10200000000000001;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_X:
                            num = 0.122;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_Y:
                            num = 0.14400000000000002;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_Z:
                            // Z's literal reads 0.172 at three decimals. It is the same literal V
                            // uses at step 12.
                            num = 0.17200000000000001;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_ZA:
                            num = 0.226;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_ZB:
                            // ZB at exactly 0.3 is 0.074 above ZA's 0.226.
                            num = 0.3;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_ZC:
                            // ZC at 0.405 is 0.08 above step 8's 0.325.
                            num = 0.405;
                            break;
                    }
                    break;
                // Step 10 reuses step 9's D, E, F, G, J, K, M, N and P values. A, B and C move out
                // to -0.36, -0.2 and -0.15. R through ZC grow: S goes from 0.053 to 0.059 and ZC
                // from 0.405 to 0.48.
                case 10:
                    switch (iso_class)
                    {
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_A:
                            // A at -0.36 continues A's run of 0.02 per step, which holds from step
                            // 8 to step 11 (-0.32, -0.34, -0.36, -0.38).
                            num = -0.36;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_B:
                            // B reaches -0.2 here, 0.16 closer to zero than A.
                            num = -0.2;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_C:
                            // C at -0.15 ends the run of 0.01 per step that began at step 6
                            // (-0.11, -0.12, -0.13, -0.14, -0.15). Step 11 moves C by 0.02.
                            num = -0.15;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_D:
                            num = -0.1;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_E:
                            num = -0.06;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_F:
                            num = -0.03;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_G:
                            num = -0.01;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_H:
                            num = 0.0;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_JS:
                            // As at every step, JS passes this step index, 10, to
                            // get_standard_tolerance together with the caller's grade. JS is
                            // therefore the one class here whose result can change with the grade
                            // without an inner switch.
                            num = get_standard_tolerance(basic_size_step, iso_grade) / 2.0;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_J:
                            switch (iso_grade)
                            {
                                case ISO_TOL_GRADE.ISO_TOL_GRADE_IT5:
                                    // J's IT5 at step 10 repeats step 9's -0.007.
                                    num = -0.007;
                                    break;
                                case ISO_TOL_GRADE.ISO_TOL_GRADE_IT6:
                                    num = -0.007;
                                    break;
                                case ISO_TOL_GRADE.ISO_TOL_GRADE_IT7:
                                    num = -0.012;
                                    break;
                            }
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_K:
                            switch (iso_grade)
                            {
                                case ISO_TOL_GRADE.ISO_TOL_GRADE_IT4:
                                case ISO_TOL_GRADE.ISO_TOL_GRADE_IT5:
                                case ISO_TOL_GRADE.ISO_TOL_GRADE_IT6:
                                case ISO_TOL_GRADE.ISO_TOL_GRADE_IT7:
                                    num = 0.002;
                                    break;
                                default:
                                    num = 0.0;
                                    break;
                            }
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_M:
                            num = 0.011;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_N:
                            num = 0.02;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_P:
                            num = 0.032;
                            break;
                        // R is the first positive class to differ between steps 9 and 10 (0.041
                        // against 0.043). M, N and P before it are identical in the two steps.
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_R:
                            num = 0.043000000000000003;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_S:
                            // S's literal reads 0.059 at three decimals, 0.016 above R.
                            num = 0.059000000000000004;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_T:
                            // T at 0.075 is 0.009 above step 9's 0.066 and 0.016 above S.
                            num = 0.075;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_U:
                            // U's literal is the one V uses at step 9, read as 0.102.
                            num = 0.10200000000000001;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_V:
                            num = 0.12;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_X:
                            num = 0.146;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_Y:
                            num = 0.17400000000000002;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_Z:
                            // Z at 0.21 equals X at step 12. The two are separate literals in
                            // separate switches.
                            num = 0.21;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_ZA:
                            num = 0.274;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_ZB:
                            num = 0.36;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_ZC:
                            // ZC at 0.48 is 0.075 above step 9's 0.405 and 0.12 above ZB.
                            num = 0.48;
                            break;
                    }
                    break;
                // Step 11 opens a pair with step 12. Both give D -0.12, E -0.072, F -0.036 and G
                // -0.012, K 0.003 for IT4 to IT7, and M 0.013, N 0.023 and P 0.037. Step 11's own
                // values run from A at -0.38 to ZC at 0.585.
                case 11:
                    switch (iso_class)
                    {
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_A:
                            // A at -0.38 is the last A value reached by a 0.02 move. Step 12 moves
                            // A by 0.03, to -0.41, and every later move is larger.
                            num = -0.38;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_B:
                            // B at -0.22 is 0.02 further from zero than step 10's -0.2.
                            num = -0.22;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_C:
                            num = -0.17;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_D:
                            // D moves 0.02, to -0.12, and keeps that value at step 12.
                            num = -0.12;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_E:
                            // E's literal reads -0.072 at three decimals, and step 12 uses the
                            // same literal.
                            num = -0.07200000000000001;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_F:
                            // F's literal reads -0.036 at three decimals. P at this step is 0.037,
                            // so the magnitudes of the two differ by 0.001.
                            num = -0.036000000000000004;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_G:
                            num = -0.012;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_H:
                            num = 0.0;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_JS:
                            num = get_standard_tolerance(basic_size_step, iso_grade) / 2.0;
                            break;
                        // J at step 11 is -0.009 for IT5 and IT6 and -0.015 for IT7, and step 12
                        // carries the same three values.
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_J:
                            switch (iso_grade)
                            {
                                case ISO_TOL_GRADE.ISO_TOL_GRADE_IT5:
                                    // This J literal reads -0.009 at three decimals. It is the
                                    // same literal G uses at steps 7 and 8.
                                    num = -0.009000000000000001;
                                    break;
                                case ISO_TOL_GRADE.ISO_TOL_GRADE_IT6:
                                    num = -0.009000000000000001;
                                    break;
                                case ISO_TOL_GRADE.ISO_TOL_GRADE_IT7:
                                    // IT7 at -0.015 is 0.006 further from zero than IT5, a wider
                                    // gap than step 10's 0.005.
                                    num = -0.015;
                                    break;
                            }
                            break;
                        // K rises to 0.003 for IT4 to IT7 here, the first step above 0.002. Any
                        // other grade, IT8 for example, still takes the default 0.0.
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_K:
                            switch (iso_grade)
                            {
                                case ISO_TOL_GRADE.ISO_TOL_GRADE_IT4:
                                case ISO_TOL_GRADE.ISO_TOL_GRADE_IT5:
                                case ISO_TOL_GRADE.ISO_TOL_GRADE_IT6:
                                case ISO_TOL_GRADE.ISO_TOL_GRADE_IT7:
                                    num = 0.003;
                                    break;
                                default:
                                    num = 0.0;
                                    break;
                            }
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_M:
                            // M's literal reads 0.013 at three decimals, 0.002 above step 10's
                            // 0.011.
                            num = 0.013000000000000001;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_N:
                            num = 0.023;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_P:
                            num = 0.037;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_R:
                            // R's literal reads 0.051 at three decimals, 0.008 above step 10's
                            // 0.043.
                            num = 0.051000000000000004;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_S:
                            // S's literal reads 0.071 at three decimals, 0.02 above R.
                            num = 0.07100000000000001;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_T:
                            num = 0.091;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_U:
                            // U at 0.124 is 0.033 above T.
                            num = 0.124;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_V:
                            num = 0.146;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_X:
                            num = 0.178;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_Y:
                            num = 0.214;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_Z:
                            num = 0.258;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_ZA:
                            num = 0.335;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_ZB:
                            num = 0.445;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_ZC:
                            // ZC at 0.585 is 0.14 above ZB and 0.105 above step 10's 0.48.
                            num = 0.585;
                            break;
                    }
                    break;
                // Step 12 differs from step 11 in A (-0.41 against -0.38), in B and C, and from R
                // onward. Tracing class S gives 0.079 here and 0.071 at step 11, while class P
                // gives 0.037 at both.
                case 12:
                    switch (iso_class)
                    {
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_A:
                            // A's literal carries trailing digits and reads -0.41 at two decimals.
                            num = -0.41000000000000003;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_B:
                            // B at -0.24 continues its run of 0.02 per step that began at step 10
                            // (-0.2, -0.22, -0.24).
                            num = -0.24;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_C:
                            // C at -0.18 is 0.01 further from zero than step 11, after a 0.02 move
                            // from step 10 to step 11.
                            num = -0.18;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_D:
                            num = -0.12;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_E:
                            num = -0.07200000000000001;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_F:
                            num = -0.036000000000000004;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_G:
                            num = -0.012;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_H:
                            num = 0.0;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_JS:
                            num = get_standard_tolerance(basic_size_step, iso_grade) / 2.0;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_J:
                            switch (iso_grade)
                            {
                                case ISO_TOL_GRADE.ISO_TOL_GRADE_IT5:
                                    // This J literal repeats step 11's and reads -0.009.
                                    num = -0.009000000000000001;
                                    break;
                                case ISO_TOL_GRADE.ISO_TOL_GRADE_IT6:
                                    num = -0.009000000000000001;
                                    break;
                                case ISO_TOL_GRADE.ISO_TOL_GRADE_IT7:
                                    num = -0.015;
                                    break;
                            }
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_K:
                            switch (iso_grade)
                            {
                                case ISO_TOL_GRADE.ISO_TOL_GRADE_IT4:
                                case ISO_TOL_GRADE.ISO_TOL_GRADE_IT5:
                                case ISO_TOL_GRADE.ISO_TOL_GRADE_IT6:
                                case ISO_TOL_GRADE.ISO_TOL_GRADE_IT7:
                                    num = 0.003;
                                    break;
                                default:
                                    num = 0.0;
                                    break;
                            }
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_M:
                            num = 0.013000000000000001;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_N:
                            num = 0.023;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_P:
                            num = 0.037;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_R:
                            // R at 0.054 is 0.003 above step 11's 0.051 and 0.017 above P.
                            num = 0.054;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_S:
                            num = 0.079;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_T:
                            // T's literal reads 0.104 at three decimals, 0.025 above S.
                            num = 0.10400000000000001;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_U:
                            // U's literal is the one Y uses at step 9, read as 0.144.
                            num = 0.14400000000000002;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_V:
                            num = 0.17200000000000001;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_X:
                            // X at 0.21 equals Z at step 10. V's literal just above, read as
                            // 0.172, is the one Z uses at step 9.
                            num = 0.21;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_Y:
                            num = 0.254;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_Z:
                            num = 0.31;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_ZA:
                            // ZA at exactly 0.4 is 0.065 above step 11's 0.335.
                            num = 0.4;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_ZB:
                            num = 0.525;
                            break;
                        // ZC at 0.69 ends the step 12 switch. Step 13 raises it to 0.8.
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_ZC:
                            // ZC's literal reads 0.69 at two decimals, 0.105 above step 11's
                            // 0.585, the same rise as from step 10 to step 11.
                            num = 0.6900000000000001;
                            break;
                    }
                    break;
                // Step 13 starts a run of three steps, 13 to 15, that share D -0.145, E -0.085, F
                // -0.043 and G -0.014, the J grades, K 0.003, and M 0.015, N 0.027 and P 0.043.
                // Only A, B, C and R through ZC change across the run; for class R the three steps
                // give 0.063, 0.065 and 0.068.
                case 13:
                    switch (iso_class)
                    {
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_A:
                            // A at -0.46 is 0.05 further from zero than step 12's -0.41, the first
                            // move of A larger than 0.03.
                            num = -0.46;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_B:
                            num = -0.26;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_C:
                            num = -0.2;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_D:
                            // D jumps 0.025, to -0.145, its largest move so far, and keeps that
                            // value for three steps.
                            num = -0.145;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_E:
                            // E at -0.085 is 0.013 further from zero than step 12's -0.072.
                            num = -0.085;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_F:
                            // F's literal here is the negative of P's literal below, so F and P
                            // have exactly equal magnitudes at steps 13 to 15. The literal reads
                            // -0.043 at three decimals. S at steps 7 and 8 and R at step 10 use it
                            // too, without the minus sign.
                            num = -0.043000000000000003;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_G:
                            num = -0.014;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_H:
                            num = 0.0;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_JS:
                            num = get_standard_tolerance(basic_size_step, iso_grade) / 2.0;
                            break;
                        // J at step 13 is -0.011 for IT5 and IT6 and -0.018 for IT7, and steps 14
                        // and 15 repeat these values.
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_J:
                            switch (iso_grade)
                            {
                                case ISO_TOL_GRADE.ISO_TOL_GRADE_IT5:
                                    // J's IT5 at -0.011 is 0.003 closer to zero than G's -0.014 at
                                    // this step.
                                    num = -0.011;
                                    break;
                                case ISO_TOL_GRADE.ISO_TOL_GRADE_IT6:
                                    num = -0.011;
                                    break;
                                case ISO_TOL_GRADE.ISO_TOL_GRADE_IT7:
                                    // IT7's literal reads -0.018 at three decimals. It is U's
                                    // literal at step 0 with the sign flipped.
                                    num = -0.018000000000000002;
                                    break;
                            }
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_K:
                            switch (iso_grade)
                            {
                                case ISO_TOL_GRADE.ISO_TOL_GRADE_IT4:
                                case ISO_TOL_GRADE.ISO_TOL_GRADE_IT5:
                                case ISO_TOL_GRADE.ISO_TOL_GRADE_IT6:
                                case ISO_TOL_GRADE.ISO_TOL_GRADE_IT7:
                                    num = 0.003;
                                    break;
                                default:
                                    num = 0.0;
                                    break;
                            }
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_M:
                            num = 0.015;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_N:
                            num = 0.027;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_P:
                            // P's literal matches F's in magnitude, so editing either one alone
                            // ends that match.
                            num = 0.043000000000000003;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_R:
                            num = 0.063;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_S:
                            // S at 0.092 is 0.013 above step 12's 0.079 and 0.029 above R.
                            num = 0.092;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_T:
                            num = 0.122;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_U:
                            // U at 0.17 is 0.048 above T.
                            num = 0.17;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_V:
                            num = 0.202;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_X:
                            num = 0.248;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_Y:
                            // Y at exactly 0.3 equals ZB at step 9. The two are separate literals.
                            num = 0.3;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_Z:
                            num = 0.365;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_ZA:
                            num = 0.47000000000000003;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_ZB:
                            num = 0.62;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_ZC:
                            // ZC at 0.8 is 0.18 above ZB, the widest gap between neighbouring
                            // positive classes at this step.
                            num = 0.8;
                            break;
                    }
                    break;
                // Step 14 keeps step 13's values from D to P and moves A to -0.52, B to -0.28 and
                // C to -0.21. On the positive side S becomes exactly 0.1 and ZC 0.9, still below
                // 1.
                case 14:
                    switch (iso_class)
                    {
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_A:
                            // A at -0.52 is 0.06 further from zero than step 13. Step 15 moves it
                            // another 0.06, to -0.58.
                            num = -0.52;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_B:
                            // B at -0.28 is 0.02 further from zero than step 13. Step 15 moves it
                            // 0.03, to -0.31.
                            num = -0.28;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_C:
                            num = -0.21;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_D:
                            num = -0.145;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_E:
                            num = -0.085;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_F:
                            num = -0.043000000000000003;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_G:
                            num = -0.014;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_H:
                            num = 0.0;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_JS:
                            num = get_standard_tolerance(basic_size_step, iso_grade) / 2.0;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_J:
                            switch (iso_grade)
                            {
                                case ISO_TOL_GRADE.ISO_TOL_GRADE_IT5:
                                    // J at step 14 keeps step 13's literals unchanged.
                                    num = -0.011;
                                    break;
                                case ISO_TOL_GRADE.ISO_TOL_GRADE_IT6:
                                    num = -0.011;
                                    break;
                                case ISO_TOL_GRADE.ISO_TOL_GRADE_IT7:
                                    num = -0.018000000000000002;
                                    break;
                            }
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_K:
                            switch (iso_grade)
                            {
                                case ISO_TOL_GRADE.ISO_TOL_GRADE_IT4:
                                case ISO_TOL_GRADE.ISO_TOL_GRADE_IT5:
                                case ISO_TOL_GRADE.ISO_TOL_GRADE_IT6:
                                case ISO_TOL_GRADE.ISO_TOL_GRADE_IT7:
                                    num = 0.003;
                                    break;
                                default:
                                    num = 0.0;
                                    break;
                            }
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_M:
                            num = 0.015;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_N:
                            num = 0.027;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_P:
                            num = 0.043000000000000003;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_R:
                            // R at 0.065 is only 0.002 above step 13's 0.063, while S rises 0.008,
                            // to exactly 0.1.
                            num = 0.065;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_S:
                            num = 0.1;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_T:
                            num = 0.134;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_U:
                            num = 0.19;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_V:
                            num = 0.228;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_X:
                            num = 0.28;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_Y:
                            num = 0.34;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_Z:
                            // Z's literal reads 0.415 at three decimals, 0.05 above step 13's
                            // 0.365.
                            num = 0.41500000000000004;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_ZA:
                            num = 0.535;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_ZB:
                            // ZB's literal reads 0.7 at one decimal, 0.08 above step 13's 0.62.
                            num = 0.7000000000000001;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_ZC:
                            // ZC at 0.9 is 0.1 above step 13's 0.8 and 0.2 above ZB.
                            num = 0.9;
                            break;
                    }
                    break;
                // Step 15 is the last of the run from 13 to 15. It gives A -0.58, B -0.31 and C
                // -0.23, and it is the first step where ZC reaches 1.0. U at 0.21 and X at 0.31
                // show how far the upper classes have moved beyond P's shared 0.043.
                case 15:
                    switch (iso_class)
                    {
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_A:
                            // A at -0.58 is 0.06 further from zero than step 14. From step 15 to
                            // step 16 it moves 0.08.
                            num = -0.58;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_B:
                            num = -0.31;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_C:
                            num = -0.23;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_D:
                            num = -0.145;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_E:
                            num = -0.085;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_F:
                            num = -0.043000000000000003;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_G:
                            num = -0.014;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_H:
                            num = 0.0;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_JS:
                            num = get_standard_tolerance(basic_size_step, iso_grade) / 2.0;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_J:
                            switch (iso_grade)
                            {
                                case ISO_TOL_GRADE.ISO_TOL_GRADE_IT5:
                                    // J keeps step 13's literals for the third step in a row. Step
                                    // 16 is the next step where they change.
                                    num = -0.011;
                                    break;
                                case ISO_TOL_GRADE.ISO_TOL_GRADE_IT6:
                                    num = -0.011;
                                    break;
                                case ISO_TOL_GRADE.ISO_TOL_GRADE_IT7:
                                    num = -0.018000000000000002;
                                    break;
                            }
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_K:
                            switch (iso_grade)
                            {
                                case ISO_TOL_GRADE.ISO_TOL_GRADE_IT4:
                                case ISO_TOL_GRADE.ISO_TOL_GRADE_IT5:
                                case ISO_TOL_GRADE.ISO_TOL_GRADE_IT6:
                                case ISO_TOL_GRADE.ISO_TOL_GRADE_IT7:
                                    num = 0.003;
                                    break;
                                default:
                                    num = 0.0;
                                    break;
                            }
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_M:
                            num = 0.015;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_N:
                            num = 0.027;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_P:
                            num = 0.043000000000000003;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_R:
                            // R at 0.068 is 0.003 above step 14's 0.065. Across steps 13 to 15, R
                            // moves only 0.005 in all.
                            num = 0.068;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_S:
                            // S at 0.108 is 0.04 above R.
                            num = 0.108;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_T:
                            num = 0.146;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_U:
                            num = 0.21;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_V:
                            num = 0.252;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_X:
                            num = 0.31;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_Y:
                            num = 0.38;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_Z:
                            num = 0.465;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_ZA:
                            // ZA at exactly 0.6 is 0.065 above step 14's 0.535.
                            num = 0.6;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_ZB:
                            num = 0.78;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_ZC:
                            // ZC reaches exactly 1.0, which is 0.1 above step 14 and 0.22 above
                            // ZB.
                            num = 1.0;
                            break;
                    }
                    break;
                // Step 16 begins the run from 16 to 18, which shares D -0.17, E -0.1, F -0.05 and
                // G -0.015, the J grades, K 0.004, and M 0.017, N 0.031 and P 0.05. Its own values
                // include A -0.66 and ZC 1.15.
                case 16:
                    switch (iso_class)
                    {
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_A:
                            // A at -0.66 is 0.08 further from zero than step 15. A keeps moving by
                            // 0.08 at steps 17 and 18 (-0.74, -0.82).
                            num = -0.66;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_B:
                            num = -0.34;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_C:
                            num = -0.24;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_D:
                            // D is -0.17 for steps 16 to 18, 0.025 further from zero than in the
                            // run before.
                            num = -0.17;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_E:
                            // E at exactly -0.1 is 0.015 further from zero than step 15's -0.085.
                            num = -0.1;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_F:
                            // F at -0.05 and P at 0.05 have the same magnitude across steps 16 to
                            // 18, as F and P do at steps 13 to 15.
                            num = -0.05;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_G:
                            num = -0.015;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_H:
                            num = 0.0;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_JS:
                            num = get_standard_tolerance(basic_size_step, iso_grade) / 2.0;
                            break;
                        // J at step 16 is -0.013 for IT5 and IT6 and -0.021 for IT7, shared by
                        // steps 17 and 18.
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_J:
                            switch (iso_grade)
                            {
                                case ISO_TOL_GRADE.ISO_TOL_GRADE_IT5:
                                    // This J literal reads -0.013 at three decimals. F uses it at
                                    // step 2, and M uses it with the sign flipped at steps 11 and
                                    // 12.
                                    num = -0.013000000000000001;
                                    break;
                                case ISO_TOL_GRADE.ISO_TOL_GRADE_IT6:
                                    num = -0.013000000000000001;
                                    break;
                                case ISO_TOL_GRADE.ISO_TOL_GRADE_IT7:
                                    num = -0.021;
                                    break;
                            }
                            break;
                        // K moves up to 0.004 for IT4 to IT7 here and stays at that value through
                        // step 22.
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_K:
                            switch (iso_grade)
                            {
                                case ISO_TOL_GRADE.ISO_TOL_GRADE_IT4:
                                case ISO_TOL_GRADE.ISO_TOL_GRADE_IT5:
                                case ISO_TOL_GRADE.ISO_TOL_GRADE_IT6:
                                case ISO_TOL_GRADE.ISO_TOL_GRADE_IT7:
                                    num = 0.004;
                                    break;
                                default:
                                    num = 0.0;
                                    break;
                            }
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_M:
                            num = 0.017;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_N:
                            num = 0.031;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_P:
                            num = 0.05;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_R:
                            num = 0.077;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_S:
                            num = 0.122;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_T:
                            num = 0.166;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_U:
                            // U's literal reads 0.236 at three decimals, 0.07 above T.
                            num = 0.23600000000000002;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_V:
                            // V's literal reads 0.284 at three decimals. It is the same literal U
                            // uses at step 18.
                            num = 0.28400000000000003;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_X:
                            // X's literal reads 0.35 at two decimals. It is the same literal U
                            // uses at step 20.
                            num = 0.35000000000000003;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_Y:
                            num = 0.425;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_Z:
                            num = 0.52;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_ZA:
                            num = 0.67;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_ZB:
                            num = 0.88;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_ZC:
                            // ZC's literal reads 1.15 at two decimals, 0.15 above step 15's 1.0.
                            num = 1.1500000000000001;
                            break;
                    }
                    break;
                // Step 17 keeps step 16's values from D to P and changes A to -0.74, B to -0.38
                // and C to -0.26, then R to 0.08 and ZC to 1.25. Tracing X gives 0.385, between
                // step 16's 0.35 and step 18's 0.425.
                case 17:
                    switch (iso_class)
                    {
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_A:
                            // A at -0.74 has the same magnitude as ZA's 0.74 at this step. The
                            // same holds at steps 18 and 19 (0.82, 0.92), but not at step 16 or
                            // step 20.
                            num = -0.74;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_B:
                            num = -0.38;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_C:
                            num = -0.26;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_D:
                            num = -0.17;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_E:
                            num = -0.1;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_F:
                            num = -0.05;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_G:
                            num = -0.015;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_H:
                            num = 0.0;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_JS:
                            num = get_standard_tolerance(basic_size_step, iso_grade) / 2.0;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_J:
                            switch (iso_grade)
                            {
                                case ISO_TOL_GRADE.ISO_TOL_GRADE_IT5:
                                    // J keeps step 16's literals.
                                    num = -0.013000000000000001;
                                    break;
                                case ISO_TOL_GRADE.ISO_TOL_GRADE_IT6:
                                    num = -0.013000000000000001;
                                    break;
                                case ISO_TOL_GRADE.ISO_TOL_GRADE_IT7:
                                    num = -0.021;
                                    break;
                            }
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_K:
                            switch (iso_grade)
                            {
                                case ISO_TOL_GRADE.ISO_TOL_GRADE_IT4:
                                case ISO_TOL_GRADE.ISO_TOL_GRADE_IT5:
                                case ISO_TOL_GRADE.ISO_TOL_GRADE_IT6:
                                case ISO_TOL_GRADE.ISO_TOL_GRADE_IT7:
                                    num = 0.004;
                                    break;
                                default:
                                    num = 0.0;
                                    break;
                            }
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_M:
                            num = 0.017;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_N:
                            num = 0.031;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_P:
                            num = 0.05;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_R:
                            // R at 0.08 is 0.003 above step 16 and 0.03 above P.
                            num = 0.08;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_S:
                            num = 0.13;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_T:
                            num = 0.18;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_U:
                            num = 0.258;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_V:
                            num = 0.31;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_X:
                            num = 0.385;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_Y:
                            // Y's literal reads 0.47 at two decimals. It is the same literal ZA
                            // uses at step 13.
                            num = 0.47000000000000003;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_Z:
                            // Z's literal reads 0.575 at three decimals, 0.055 above step 16's
                            // 0.52.
                            num = 0.5750000000000001;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_ZA:
                            num = 0.74;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_ZB:
                            num = 0.96;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_ZC:
                            // ZC at 1.25 is 0.1 above step 16, and step 18 adds another 0.1, to
                            // 1.35.
                            num = 1.25;
                            break;
                    }
                    break;
                // Step 18 closes the run from 16 to 18 with A -0.82, B -0.42 and C -0.28, and
                // positive values from R 0.084 up to ZC 1.35. T here is 0.196, against 0.18 at
                // step 17.
                case 18:
                    switch (iso_class)
                    {
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_A:
                            // A's literal reads -0.82 and is the negative of ZA's literal below,
                            // so A and ZA have the same magnitude here too.
                            num = -0.8200000000000001;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_B:
                            num = -0.42;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_C:
                            num = -0.28;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_D:
                            num = -0.17;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_E:
                            num = -0.1;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_F:
                            num = -0.05;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_G:
                            num = -0.015;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_H:
                            num = 0.0;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_JS:
                            num = get_standard_tolerance(basic_size_step, iso_grade) / 2.0;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_J:
                            switch (iso_grade)
                            {
                                case ISO_TOL_GRADE.ISO_TOL_GRADE_IT5:
                                    // This is the last step that holds the J literals of steps 16
                                    // and 17. Step 19 moves IT5 to -0.016.
                                    num = -0.013000000000000001;
                                    break;
                                case ISO_TOL_GRADE.ISO_TOL_GRADE_IT6:
                                    num = -0.013000000000000001;
                                    break;
                                case ISO_TOL_GRADE.ISO_TOL_GRADE_IT7:
                                    num = -0.021;
                                    break;
                            }
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_K:
                            switch (iso_grade)
                            {
                                case ISO_TOL_GRADE.ISO_TOL_GRADE_IT4:
                                case ISO_TOL_GRADE.ISO_TOL_GRADE_IT5:
                                case ISO_TOL_GRADE.ISO_TOL_GRADE_IT6:
                                case ISO_TOL_GRADE.ISO_TOL_GRADE_IT7:
                                    num = 0.004;
                                    break;
                                default:
                                    num = 0.0;
                                    break;
                            }
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_M:
                            num = 0.017;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_N:
                            num = 0.031;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_P:
                            num = 0.05;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_R:
                            // R at 0.084 is 0.004 above step 17's 0.08.
                            num = 0.084;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_S:
                            num = 0.14;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_T:
                            num = 0.196;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_U:
                            // U's literal is the one V uses at step 16, read as 0.284.
                            num = 0.28400000000000003;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_V:
                            num = 0.34;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_X:
                            num = 0.425;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_Y:
                            num = 0.52;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_Z:
                            num = 0.64;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_ZA:
                            num = 0.8200000000000001;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_ZB:
                            // ZB at 1.05 is the first ZB above 1.
                            num = 1.05;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_ZC:
                            // ZC at 1.35 is 0.3 above ZB.
                            num = 1.35;
                            break;
                    }
                    // This ends case 18. From step 19 on, every group of steps that shares the D
                    // to P values has exactly two steps.
                    break;
                // Step 19 opens a pair with step 20. Both share D -0.19, E -0.11, F -0.056 and G
                // -0.017, the J grades, K 0.004, and M 0.02, N 0.034 and P 0.056. A drops to -0.92
                // and ZB passes 1, at 1.2.
                case 19:
                    switch (iso_class)
                    {
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_A:
                            num = -0.92;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_B:
                            // B at -0.48 is 0.06 further from zero than step 18's -0.42.
                            num = -0.48;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_C:
                            num = -0.3;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_D:
                            num = -0.19;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_E:
                            num = -0.11;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_F:
                            // F at -0.056 and P at 0.056 have the same magnitude here and at step
                            // 20.
                            num = -0.056;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_G:
                            num = -0.017;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_H:
                            num = 0.0;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_JS:
                            num = get_standard_tolerance(basic_size_step, iso_grade) / 2.0;
                            break;
                        // J at step 19 is -0.016 for IT5 and IT6 and -0.026 for IT7, and step 20
                        // uses the same values.
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_J:
                            switch (iso_grade)
                            {
                                case ISO_TOL_GRADE.ISO_TOL_GRADE_IT5:
                                    // J's IT5 and IT6 move 0.003, to -0.016, which is 0.001 closer
                                    // to zero than G's -0.017.
                                    num = -0.016;
                                    break;
                                case ISO_TOL_GRADE.ISO_TOL_GRADE_IT6:
                                    num = -0.016;
                                    break;
                                case ISO_TOL_GRADE.ISO_TOL_GRADE_IT7:
                                    // IT7's literal reads -0.026 at three decimals. M's literal at
                                    // steps 25 and 26 is the same with the sign flipped.
                                    num = -0.026000000000000002;
                                    break;
                            }
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_K:
                            switch (iso_grade)
                            {
                                case ISO_TOL_GRADE.ISO_TOL_GRADE_IT4:
                                case ISO_TOL_GRADE.ISO_TOL_GRADE_IT5:
                                case ISO_TOL_GRADE.ISO_TOL_GRADE_IT6:
                                case ISO_TOL_GRADE.ISO_TOL_GRADE_IT7:
                                    num = 0.004;
                                    break;
                                default:
                                    num = 0.0;
                                    break;
                            }
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_M:
                            num = 0.02;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_N:
                            num = 0.034;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_P:
                            num = 0.056;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_R:
                            // R at 0.094 is 0.01 above step 18's 0.084, R's largest rise so far.
                            num = 0.094;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_S:
                            num = 0.158;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_T:
                            num = 0.218;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_U:
                            num = 0.315;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_V:
                            num = 0.385;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_X:
                            // X's literal reads 0.475 at three decimals. It is the same literal V
                            // uses at step 21.
                            num = 0.47500000000000003;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_Y:
                            num = 0.58;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_Z:
                            num = 0.71;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_ZA:
                            num = 0.92;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_ZB:
                            // ZB at 1.2 is 0.15 above step 18's 1.05.
                            num = 1.2;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_ZC:
                            // ZC at 1.55 is 0.2 above step 18's 1.35.
                            num = 1.55;
                            break;
                    }
                    break;
                // Step 20 is the first step where A exceeds 1 in magnitude, at -1.05; B is -0.54
                // and C is -0.33. ZA reaches exactly 1.0 and ZC 1.7, while D to P are step 19's
                // values.
                case 20:
                    switch (iso_class)
                    {
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_A:
                            // A moves 0.13 from step 19 to this step. It then moves 0.15 at each
                            // later step up to step 24.
                            num = -1.05;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_B:
                            // B at -0.54 is 0.06 further from zero than step 19, the same move as
                            // from step 18 to step 19.
                            num = -0.54;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_C:
                            num = -0.33;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_D:
                            num = -0.19;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_E:
                            num = -0.11;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_F:
                            num = -0.056;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_G:
                            num = -0.017;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_H:
                            num = 0.0;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_JS:
                            num = get_standard_tolerance(basic_size_step, iso_grade) / 2.0;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_J:
                            switch (iso_grade)
                            {
                                case ISO_TOL_GRADE.ISO_TOL_GRADE_IT5:
                                    // J keeps step 19's literals, -0.016 and -0.026.
                                    num = -0.016;
                                    break;
                                case ISO_TOL_GRADE.ISO_TOL_GRADE_IT6:
                                    num = -0.016;
                                    break;
                                case ISO_TOL_GRADE.ISO_TOL_GRADE_IT7:
                                    num = -0.026000000000000002;
                                    break;
                            }
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_K:
                            switch (iso_grade)
                            {
                                case ISO_TOL_GRADE.ISO_TOL_GRADE_IT4:
                                case ISO_TOL_GRADE.ISO_TOL_GRADE_IT5:
                                case ISO_TOL_GRADE.ISO_TOL_GRADE_IT6:
                                case ISO_TOL_GRADE.ISO_TOL_GRADE_IT7:
                                    num = 0.004;
                                    break;
                                default:
                                    num = 0.0;
                                    break;
                            }
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_M:
                            num = 0.02;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_N:
                            num = 0.034;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_P:
                            num = 0.056;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_R:
                            num = 0.098;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_S:
                            num = 0.17;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_T:
                            num = 0.24;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_U:
                            // U's literal reads 0.35 at two decimals. X uses the same literal at
                            // step 16, and D uses it with the sign flipped at steps 31 and 32.
                            num = 0.35000000000000003;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_V:
                            num = 0.425;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_X:
                            num = 0.525;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_Y:
                            num = 0.65;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_Z:
                            num = 0.79;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_ZA:
                            // ZA at exactly 1.0 is 0.08 above step 19's 0.92, and 0.05 smaller
                            // than A's magnitude here.
                            num = 1.0;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_ZB:
                            num = 1.3;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_ZC:
                            // ZC at 1.7 is 0.15 above step 19 and 0.4 above ZB.
                            num = 1.7;
                            break;
                    }
                    break;
                // Step 21 pairs with step 22 on D -0.21, E -0.125, F -0.062 and G -0.018, the J
                // grades, K 0.004, and M 0.021, N 0.037 and P 0.062. Its own A is -1.2, B -0.6 and
                // ZC 1.9.
                case 21:
                    switch (iso_class)
                    {
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_A:
                            // A at -1.2 is 0.15 further from zero than step 20.
                            num = -1.2;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_B:
                            // B moves 0.06, to -0.6. It then moves 0.08 at each of steps 22 to 24
                            // (-0.68, -0.76, -0.84).
                            num = -0.6;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_C:
                            num = -0.36;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_D:
                            num = -0.21;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_E:
                            num = -0.125;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_F:
                            num = -0.062;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_G:
                            // G's literal reads -0.018 at three decimals. It is the same literal J
                            // uses for IT5 and IT6 at this step.
                            num = -0.018000000000000002;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_H:
                            num = 0.0;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_JS:
                            num = get_standard_tolerance(basic_size_step, iso_grade) / 2.0;
                            break;
                        // J at step 21 is -0.018 for IT5 and IT6 and -0.028 for IT7. At this step
                        // IT5 and IT6 equal class G's -0.018, but the two are separate literals
                        // and editing one leaves the other unchanged.
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_J:
                            switch (iso_grade)
                            {
                                case ISO_TOL_GRADE.ISO_TOL_GRADE_IT5:
                                    num = -0.018000000000000002;
                                    break;
                                case ISO_TOL_GRADE.ISO_TOL_GRADE_IT6:
                                    num = -0.018000000000000002;
                                    break;
                                case ISO_TOL_GRADE.ISO_TOL_GRADE_IT7:
                                    num = -0.028;
                                    break;
                            }
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_K:
                            switch (iso_grade)
                            {
                                case ISO_TOL_GRADE.ISO_TOL_GRADE_IT4:
                                case ISO_TOL_GRADE.ISO_TOL_GRADE_IT5:
                                case ISO_TOL_GRADE.ISO_TOL_GRADE_IT6:
                                case ISO_TOL_GRADE.ISO_TOL_GRADE_IT7:
                                    num = 0.004;
                                    break;
                                default:
                                    num = 0.0;
                                    break;
                            }
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_M:
                            num = 0.021;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_N:
                            num = 0.037;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_P:
                            num = 0.062;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_R:
                            // R at 0.108 is 0.01 above step 20's 0.098.
                            num = 0.108;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_S:
                            num = 0.19;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_T:
                            num = 0.268;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_U:
                            num = 0.39;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_V:
                            // V's literal is the one X uses at step 19, read as 0.475.
                            num = 0.47500000000000003;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_X:
                            num = 0.59;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_Y:
                            num = 0.73;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_Z:
                            num = 0.9;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_ZA:
                            // ZA's literal reads 1.15 at two decimals. It is the same literal ZC
                            // uses at step 16.
                            num = 1.1500000000000001;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_ZB:
                            num = 1.5;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_ZC:
                            // ZC's literal reads 1.9 at one decimal, 0.2 above step 20's 1.7.
                            num = 1.9000000000000001;
                            break;
                    }
                    break;
                // Step 22 reuses step 21's values from D to P. It gives A -1.35, B -0.68 and C
                // -0.4, with R through ZC running from 0.114 to 2.1. Z reaches exactly 1.0 here.
                case 22:
                    switch (iso_class)
                    {
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_A:
                            // A at -1.35 is 0.15 further from zero than step 21, and its magnitude
                            // is 0.05 above ZA's 1.3.
                            num = -1.35;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_B:
                            // B at -0.68 is 0.08 further from zero than step 21.
                            num = -0.68;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_C:
                            num = -0.4;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_D:
                            num = -0.21;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_E:
                            num = -0.125;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_F:
                            num = -0.062;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_G:
                            num = -0.018000000000000002;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_H:
                            num = 0.0;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_JS:
                            num = get_standard_tolerance(basic_size_step, iso_grade) / 2.0;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_J:
                            switch (iso_grade)
                            {
                                case ISO_TOL_GRADE.ISO_TOL_GRADE_IT5:
                                    // J keeps step 21's literals, and G again holds the same
                                    // -0.018 as IT5 and IT6.
                                    num = -0.018000000000000002;
                                    break;
                                case ISO_TOL_GRADE.ISO_TOL_GRADE_IT6:
                                    num = -0.018000000000000002;
                                    break;
                                case ISO_TOL_GRADE.ISO_TOL_GRADE_IT7:
                                    num = -0.028;
                                    break;
                            }
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_K:
                            switch (iso_grade)
                            {
                                case ISO_TOL_GRADE.ISO_TOL_GRADE_IT4:
                                case ISO_TOL_GRADE.ISO_TOL_GRADE_IT5:
                                case ISO_TOL_GRADE.ISO_TOL_GRADE_IT6:
                                case ISO_TOL_GRADE.ISO_TOL_GRADE_IT7:
                                    num = 0.004;
                                    break;
                                default:
                                    num = 0.0;
                                    break;
                            }
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_M:
                            num = 0.021;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_N:
                            num = 0.037;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_P:
                            num = 0.062;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_R:
                            // R at 0.114 is 0.006 above step 21.
                            num = 0.114;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_S:
                            // S's literal reads 0.208 at three decimals, 0.094 above R.
                            num = 0.20800000000000002;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_T:
                            num = 0.294;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_U:
                            num = 0.435;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_V:
                            num = 0.53;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_X:
                            num = 0.66;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_Y:
                            num = 0.8200000000000001;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_Z:
                            num = 1.0;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_ZA:
                            num = 1.3;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_ZB:
                            // ZB's literal reads 1.65 at two decimals. T at step 38 uses the same
                            // literal, and A at step 24 uses it with the sign flipped.
                            num = 1.6500000000000001;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_ZC:
                            // ZC at 2.1 is 0.2 above step 21's 1.9, and equals ZB at step 24.
                            num = 2.1;
                            break;
                    }
                    break;
                // Step 23 pairs with step 24 on D -0.23, E -0.135, F -0.068 and G -0.02, the J
                // grades, K 0.005, and M 0.023, N 0.04 and P 0.068. A is -1.5 and ZC is 2.4.
                case 23:
                    switch (iso_class)
                    {
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_A:
                            // A at -1.5 is 0.15 further from zero than step 22. This is A's third
                            // 0.15 move in a row.
                            num = -1.5;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_B:
                            // B at -0.76 is 0.08 further from zero than step 22.
                            num = -0.76;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_C:
                            num = -0.44;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_D:
                            // D is -0.23 for steps 23 and 24, 0.02 further from zero than in the
                            // pair before.
                            num = -0.23;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_E:
                            num = -0.135;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_F:
                            num = -0.068;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_G:
                            // G at -0.02 equals J's IT5 and IT6 values at this step and at step
                            // 24, but in separate literals.
                            num = -0.02;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_H:
                            num = 0.0;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_JS:
                            num = get_standard_tolerance(basic_size_step, iso_grade) / 2.0;
                            break;
                        // J at step 23 is -0.02 for IT5 and IT6 and -0.032 for IT7. These are the
                        // largest J magnitudes in the table, and from step 25 on J has no case at
                        // all.
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_J:
                            switch (iso_grade)
                            {
                                case ISO_TOL_GRADE.ISO_TOL_GRADE_IT5:
                                    num = -0.02;
                                    break;
                                case ISO_TOL_GRADE.ISO_TOL_GRADE_IT6:
                                    num = -0.02;
                                    break;
                                case ISO_TOL_GRADE.ISO_TOL_GRADE_IT7:
                                    num = -0.032;
                                    break;
                            }
                            break;
                        // K gives 0.005 for IT4 to IT7 only at steps 23 and 24, the largest
                        // grade-dependent K values. At step 25 K returns 0.0 for every grade.
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_K:
                            switch (iso_grade)
                            {
                                case ISO_TOL_GRADE.ISO_TOL_GRADE_IT4:
                                case ISO_TOL_GRADE.ISO_TOL_GRADE_IT5:
                                case ISO_TOL_GRADE.ISO_TOL_GRADE_IT6:
                                case ISO_TOL_GRADE.ISO_TOL_GRADE_IT7:
                                    num = 0.005;
                                    break;
                                default:
                                    num = 0.0;
                                    break;
                            }
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_M:
                            num = 0.023;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_N:
                            num = 0.04;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_P:
                            num = 0.068;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_R:
                            // R at 0.126 is 0.012 above step 22's 0.114.
                            num = 0.126;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_S:
                            num = 0.232;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_T:
                            num = 0.33;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_U:
                            num = 0.49;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_V:
                            num = 0.595;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_X:
                            num = 0.74;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_Y:
                            num = 0.92;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_Z:
                            // Z at 1.1 is 0.1 above step 22's 1.0.
                            num = 1.1;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_ZA:
                            num = 1.45;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_ZB:
                            num = 1.85;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_ZC:
                            // ZC at 2.4 is 0.3 above step 22's 2.1 and 0.55 above ZB.
                            num = 2.4;
                            break;
                    }
                    break;
                // Step 24 is the last step that lists A, B, C, J, V, X, Y, Z, ZA, ZB and ZC. Its A
                // of -1.65 is the most negative value anywhere in the table, and its ZC of 2.6 is
                // the largest value in steps 0 to 24.
                case 24:
                    // Step 24's class switch is the last one with 25 labels. Step 25's switch has
                    // 14.
                    switch (iso_class)
                    {
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_A:
                            // A's literal reads -1.65 at two decimals. It is ZB's literal at step
                            // 22 with the sign flipped.
                            num = -1.6500000000000001;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_B:
                            num = -0.84;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_C:
                            num = -0.48;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_D:
                            num = -0.23;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_E:
                            num = -0.135;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_F:
                            num = -0.068;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_G:
                            num = -0.02;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_H:
                            num = 0.0;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_JS:
                            num = get_standard_tolerance(basic_size_step, iso_grade) / 2.0;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_J:
                            switch (iso_grade)
                            {
                                case ISO_TOL_GRADE.ISO_TOL_GRADE_IT5:
                                    // This is the last J grade switch in the method.
                                    num = -0.02;
                                    break;
                                case ISO_TOL_GRADE.ISO_TOL_GRADE_IT6:
                                    num = -0.02;
                                    break;
                                case ISO_TOL_GRADE.ISO_TOL_GRADE_IT7:
                                    num = -0.032;
                                    break;
                            }
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_K:
                            switch (iso_grade)
                            {
                                case ISO_TOL_GRADE.ISO_TOL_GRADE_IT4:
                                case ISO_TOL_GRADE.ISO_TOL_GRADE_IT5:
                                case ISO_TOL_GRADE.ISO_TOL_GRADE_IT6:
                                case ISO_TOL_GRADE.ISO_TOL_GRADE_IT7:
                                    num = 0.005;
                                    break;
                                default:
                                    num = 0.0;
                                    break;
                            }
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_M:
                            num = 0.023;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_N:
                            num = 0.04;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_P:
                            num = 0.068;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_R:
                            // R at 0.132 is 0.006 above step 23's 0.126.
                            num = 0.132;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_S:
                            num = 0.252;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_T:
                            num = 0.36;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_U:
                            num = 0.54;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_V:
                            num = 0.66;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_X:
                            // X's literal reads 0.82 at two decimals. Y uses the same literal at
                            // step 22, and S uses it at step 35.
                            num = 0.8200000000000001;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_Y:
                            // Y reaches exactly 1.0 here, 0.08 above step 23's 0.92.
                            num = 1.0;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_Z:
                            num = 1.25;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_ZA:
                            num = 1.6;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_ZB:
                            // ZB at 2.1 equals ZC at step 22, each in its own switch.
                            num = 2.1;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_ZC:
                            num = 2.6;
                            break;
                    }
                    // This ends case 24, the last case whose class switch contains a nested grade
                    // switch.
                    break;
                // From step 25 on, the class switch lists only D, E, F, G, H, JS, K, M, N, P, R,
                // S, T and U. Here and at every later step, A, B, C, J, V, X, Y, Z, ZA, ZB and ZC
                // fall through to 0.0. So class A returns -1.65 at step 24 but 0.0 at step 25.
                case 25:
                    // Step 25's class switch has 14 labels, and none of them nests a grade switch.
                    // From here on, the grade changes the answer only for JS.
                    switch (iso_class)
                    {
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_D:
                            // D at -0.26 is 0.03 further from zero than step 24's -0.23, and keeps
                            // that value at step 26.
                            num = -0.26;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_E:
                            num = -0.145;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_F:
                            // The magnitudes of F (-0.076) and P (0.078) differ by 0.002, so the
                            // match between F and P that holds at steps 13 to 24 ends here.
                            num = -0.076;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_G:
                            // G at -0.022 is 0.002 further from zero than step 24.
                            num = -0.022;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_H:
                            // H keeps its case at steps 25 to 40, as at every other step. Its 0.0
                            // is the one literal here that does not grow with the step.
                            num = 0.0;
                            break;
                        // JS still calls get_standard_tolerance at steps 25 to 40, so it can
                        // return a nonzero value here even though many classes no longer have
                        // cases at these steps.
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_JS:
                            num = get_standard_tolerance(basic_size_step, iso_grade) / 2.0;
                            break;
                        // K goes back to a flat 0.0 with no grade switch, as at step 0. IT4 to IT7
                        // no longer get a positive value, so K with IT6 returns 0.005 at step 24
                        // but 0.0 here.
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_K:
                            num = 0.0;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_M:
                            // M's literal reads 0.026 at three decimals. It is the same literal Z
                            // uses at step 0 and P at steps 7 and 8.
                            num = 0.026000000000000002;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_N:
                            num = 0.044;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_P:
                            num = 0.078;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_R:
                            // R at 0.15 is 0.018 above step 24's 0.132.
                            num = 0.15;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_S:
                            // S at 0.28 is 0.028 above step 24's 0.252.
                            num = 0.28;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_T:
                            // T at 0.4 is 0.04 above step 24's 0.36, and U below it at 0.6 is 0.06
                            // above step 24's 0.54.
                            num = 0.4;
                            break;
                        // U is the last case listed from step 25 on. No case exists for V through
                        // ZC, so U at 0.6 is the largest value this step can return.
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_U:
                            num = 0.6;
                            break;
                    }
                    // This ends case 25. Control goes to the return with num as this step's class
                    // switch left it.
                    break;
                // Step 26 pairs with step 25. D -0.26, E -0.145, F -0.076, G -0.022, M 0.026, N
                // 0.044 and P 0.078 are shared, and only R to U differ: R is 0.155 against 0.15,
                // and U is 0.66 against 0.6.
                case 26:
                    // Step 26's class switch lists the same 14 classes as step 25.
                    switch (iso_class)
                    {
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_D:
                            num = -0.26;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_E:
                            num = -0.145;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_F:
                            num = -0.076;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_G:
                            num = -0.022;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_H:
                            num = 0.0;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_JS:
                            // At steps 25 to 40, JS is the only class whose result depends on the
                            // grade. Here the step passed on is 26.
                            num = get_standard_tolerance(basic_size_step, iso_grade) / 2.0;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_K:
                            num = 0.0;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_M:
                            num = 0.026000000000000002;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_N:
                            num = 0.044;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_P:
                            num = 0.078;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_R:
                            // R at 0.155 is 0.005 above step 25. This is the smallest rise R has
                            // between any two steps from 25 to 40.
                            num = 0.155;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_S:
                            num = 0.31;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_T:
                            num = 0.45;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_U:
                            // U at 0.66 is 0.06 above step 25's 0.6.
                            num = 0.66;
                            break;
                    }
                    break;
                // Step 27 starts the next pair, with D -0.29, E -0.16, F -0.08, G -0.024, M 0.03,
                // N 0.05 and P 0.088, followed by R 0.175, S 0.34, T 0.5 and U 0.74. K stays a
                // flat 0.0.
                case 27:
                    switch (iso_class)
                    {
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_D:
                            // D moves 0.03, to -0.29, for steps 27 and 28.
                            num = -0.29;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_E:
                            num = -0.16;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_F:
                            // The magnitudes of F (-0.08) and P (0.088) differ by 0.008.
                            num = -0.08;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_G:
                            num = -0.024;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_H:
                            num = 0.0;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_JS:
                            num = get_standard_tolerance(basic_size_step, iso_grade) / 2.0;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_K:
                            // K at step 27 is 0.0, as at every step from 25 on, so a K request at
                            // those steps returns the same value as an unlisted class.
                            num = 0.0;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_M:
                            num = 0.03;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_N:
                            num = 0.05;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_P:
                            num = 0.088;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_R:
                            // R's literal reads 0.175 at three decimals, 0.02 above step 26.
                            num = 0.17500000000000002;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_S:
                            num = 0.34;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_T:
                            // T at exactly 0.5 is 0.05 above step 26's 0.45.
                            num = 0.5;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_U:
                            num = 0.74;
                            break;
                    }
                    break;
                // Step 28 keeps step 27's values from D to P and raises R to 0.185, S to 0.38, T
                // to 0.56 and U to 0.84. A request for class A, J or Z here still returns 0.0
                // through the fallback.
                case 28:
                    switch (iso_class)
                    {
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_D:
                            num = -0.29;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_E:
                            num = -0.16;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_F:
                            num = -0.08;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_G:
                            num = -0.024;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_H:
                            num = 0.0;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_JS:
                            num = get_standard_tolerance(basic_size_step, iso_grade) / 2.0;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_K:
                            num = 0.0;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_M:
                            num = 0.03;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_N:
                            num = 0.05;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_P:
                            num = 0.088;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_R:
                            // R at 0.185 is 0.01 above step 27's 0.175.
                            num = 0.185;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_S:
                            num = 0.38;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_T:
                            num = 0.56;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_U:
                            // U at 0.84 is 0.1 above step 27's 0.74 and 0.28 above T.
                            num = 0.84;
                            break;
                    }
                    break;
                // Step 29 pairs with step 30 on D -0.32, E -0.17, F -0.086, G -0.026, M 0.034, N
                // 0.056 and P 0.1. Its R to U are 0.21, 0.43, 0.62 and 0.94.
                case 29:
                    switch (iso_class)
                    {
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_D:
                            // D at -0.32 is 0.03 further from zero than step 28, and holds that
                            // value for steps 29 and 30.
                            num = -0.32;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_E:
                            num = -0.17;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_F:
                            // F's literal reads -0.086 at three decimals, and step 30 uses the
                            // same literal.
                            num = -0.08600000000000001;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_G:
                            // G's literal reads -0.026 at three decimals. It is J's IT7 literal at
                            // steps 19 and 20.
                            num = -0.026000000000000002;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_H:
                            num = 0.0;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_JS:
                            num = get_standard_tolerance(basic_size_step, iso_grade) / 2.0;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_K:
                            num = 0.0;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_M:
                            num = 0.034;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_N:
                            num = 0.056;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_P:
                            // P at exactly 0.1 is 0.012 above step 28's 0.088.
                            num = 0.1;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_R:
                            num = 0.21;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_S:
                            num = 0.43;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_T:
                            num = 0.62;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_U:
                            // U's literal reads 0.94 at two decimals, 0.1 above step 28.
                            num = 0.9400000000000001;
                            break;
                    }
                    break;
                // Step 30 reuses step 29's values from D to P. R 0.22, S 0.47 and T 0.68 follow,
                // and U at 1.05 is the first U above 1.
                case 30:
                    switch (iso_class)
                    {
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_D:
                            num = -0.32;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_E:
                            num = -0.17;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_F:
                            num = -0.08600000000000001;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_G:
                            num = -0.026000000000000002;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_H:
                            num = 0.0;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_JS:
                            num = get_standard_tolerance(basic_size_step, iso_grade) / 2.0;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_K:
                            num = 0.0;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_M:
                            num = 0.034;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_N:
                            num = 0.056;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_P:
                            num = 0.1;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_R:
                            num = 0.22;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_S:
                            // S's literal reads 0.47 at two decimals, 0.04 above step 29's 0.43.
                            num = 0.47000000000000003;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_T:
                            num = 0.68;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_U:
                            // U at 1.05 has the magnitude of A at step 20, and T reaches the same
                            // 1.05 at step 34.
                            num = 1.05;
                            break;
                    }
                    break;
                // Step 31 pairs with step 32 on D -0.35, E -0.195, F -0.098, G -0.028, M 0.04, N
                // 0.066 and P 0.12, and it gives R 0.25, S 0.52, T 0.78 and U 1.15.
                case 31:
                    switch (iso_class)
                    {
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_D:
                            // D's literal reads -0.35 at two decimals, 0.03 further from zero than
                            // step 30's -0.32.
                            num = -0.35000000000000003;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_E:
                            num = -0.195;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_F:
                            num = -0.098;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_G:
                            num = -0.028;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_H:
                            num = 0.0;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_JS:
                            num = get_standard_tolerance(basic_size_step, iso_grade) / 2.0;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_K:
                            num = 0.0;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_M:
                            num = 0.04;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_N:
                            num = 0.066;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_P:
                            num = 0.12;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_R:
                            num = 0.25;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_S:
                            num = 0.52;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_T:
                            num = 0.78;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_U:
                            // U's literal reads 1.15 at two decimals, 0.1 above step 30's 1.05.
                            num = 1.1500000000000001;
                            break;
                    }
                    break;
                // Step 32 shares step 31's values from D to P and gives R 0.26, S 0.58, T 0.84 and
                // U 1.3. Across the pair S grows faster than R: +0.06 against +0.01.
                case 32:
                    switch (iso_class)
                    {
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_D:
                            num = -0.35000000000000003;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_E:
                            num = -0.195;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_F:
                            num = -0.098;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_G:
                            num = -0.028;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_H:
                            num = 0.0;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_JS:
                            num = get_standard_tolerance(basic_size_step, iso_grade) / 2.0;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_K:
                            num = 0.0;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_M:
                            num = 0.04;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_N:
                            num = 0.066;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_P:
                            num = 0.12;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_R:
                            num = 0.26;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_S:
                            num = 0.58;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_T:
                            num = 0.84;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_U:
                            // U at 1.3 is 0.15 above step 31's 1.15 and 0.46 above T.
                            num = 1.3;
                            break;
                    }
                    break;
                // Step 33 pairs with step 34 on D -0.39, E -0.22, F -0.11, G -0.03, M 0.048, N
                // 0.078 and P 0.14. Its R to U are 0.3, 0.64, 0.96 and 1.45.
                case 33:
                    switch (iso_class)
                    {
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_D:
                            // D at -0.39 is 0.04 further from zero than step 32.
                            num = -0.39;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_E:
                            num = -0.22;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_F:
                            num = -0.11;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_G:
                            // G at -0.03 is 0.002 further from zero than step 32's -0.028.
                            num = -0.03;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_H:
                            num = 0.0;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_JS:
                            num = get_standard_tolerance(basic_size_step, iso_grade) / 2.0;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_K:
                            num = 0.0;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_M:
                            num = 0.048;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_N:
                            num = 0.078;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_P:
                            num = 0.14;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_R:
                            // R at exactly 0.3 is 0.04 above step 32's 0.26.
                            num = 0.3;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_S:
                            num = 0.64;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_T:
                            num = 0.96;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_U:
                            // U at 1.45 is 0.15 above step 32's 1.3.
                            num = 1.45;
                            break;
                    }
                    break;
                // Step 34 reuses step 33's values from D to P and gives R 0.33 and S 0.72. T
                // passes 1 here, at 1.05, and U is 1.6.
                case 34:
                    switch (iso_class)
                    {
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_D:
                            num = -0.39;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_E:
                            num = -0.22;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_F:
                            num = -0.11;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_G:
                            num = -0.03;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_H:
                            num = 0.0;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_JS:
                            num = get_standard_tolerance(basic_size_step, iso_grade) / 2.0;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_K:
                            num = 0.0;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_M:
                            num = 0.048;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_N:
                            num = 0.078;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_P:
                            num = 0.14;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_R:
                            num = 0.33;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_S:
                            num = 0.72;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_T:
                            // T at 1.05 is 0.09 above step 33's 0.96. U holds the same value at
                            // step 30.
                            num = 1.05;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_U:
                            // U at 1.6 is 0.15 above step 33's 1.45.
                            num = 1.6;
                            break;
                    }
                    break;
                // Step 35 pairs with step 36 on D -0.43, E -0.24, F -0.12, G -0.032, M 0.058, N
                // 0.092 and P 0.17. Its R to U are 0.37, 0.82, 1.2 and 1.85.
                case 35:
                    switch (iso_class)
                    {
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_D:
                            // D at -0.43 is 0.04 further from zero than step 34.
                            num = -0.43;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_E:
                            num = -0.24;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_F:
                            num = -0.12;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_G:
                            num = -0.032;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_H:
                            num = 0.0;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_JS:
                            num = get_standard_tolerance(basic_size_step, iso_grade) / 2.0;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_K:
                            num = 0.0;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_M:
                            num = 0.058;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_N:
                            num = 0.092;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_P:
                            num = 0.17;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_R:
                            num = 0.37;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_S:
                            // S's literal reads 0.82 at two decimals, 0.1 above step 34's 0.72.
                            num = 0.8200000000000001;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_T:
                            num = 1.2;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_U:
                            // U at 1.85 is 0.25 above step 34's 1.6.
                            num = 1.85;
                            break;
                    }
                    break;
                // Step 36 keeps step 35's values from D to P and gives R 0.4, S 0.92, T 1.35 and U
                // exactly 2.0.
                case 36:
                    switch (iso_class)
                    {
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_D:
                            num = -0.43;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_E:
                            num = -0.24;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_F:
                            num = -0.12;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_G:
                            num = -0.032;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_H:
                            num = 0.0;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_JS:
                            num = get_standard_tolerance(basic_size_step, iso_grade) / 2.0;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_K:
                            num = 0.0;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_M:
                            num = 0.058;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_N:
                            num = 0.092;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_P:
                            num = 0.17;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_R:
                            num = 0.4;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_S:
                            num = 0.92;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_T:
                            num = 1.35;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_U:
                            // U at exactly 2.0 is 0.15 above step 35's 1.85 and 0.65 above T.
                            num = 2.0;
                            break;
                    }
                    break;
                // Step 37 pairs with step 38 on D -0.48, E -0.26, F -0.13, G -0.034, M 0.068, N
                // 0.11 and P 0.195. S reaches exactly 1.0 here and U is 2.3.
                case 37:
                    switch (iso_class)
                    {
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_D:
                            // D at -0.48 is 0.05 further from zero than step 36.
                            num = -0.48;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_E:
                            num = -0.26;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_F:
                            num = -0.13;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_G:
                            num = -0.034;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_H:
                            num = 0.0;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_JS:
                            num = get_standard_tolerance(basic_size_step, iso_grade) / 2.0;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_K:
                            num = 0.0;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_M:
                            num = 0.068;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_N:
                            num = 0.11;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_P:
                            num = 0.195;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_R:
                            // R at 0.44 is 0.04 above step 36's 0.4.
                            num = 0.44;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_S:
                            // S at 1.0 is 0.08 above step 36's 0.92.
                            num = 1.0;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_T:
                            num = 1.5;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_U:
                            // U's literal reads 2.3 at one decimal, 0.3 above step 36.
                            num = 2.3000000000000003;
                            break;
                    }
                    break;
                // Step 38 reuses step 37's values from D to P and gives R 0.46, S 1.1, T 1.65 and
                // U 2.5.
                case 38:
                    switch (iso_class)
                    {
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_D:
                            num = -0.48;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_E:
                            num = -0.26;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_F:
                            num = -0.13;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_G:
                            num = -0.034;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_H:
                            num = 0.0;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_JS:
                            num = get_standard_tolerance(basic_size_step, iso_grade) / 2.0;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_K:
                            num = 0.0;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_M:
                            num = 0.068;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_N:
                            num = 0.11;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_P:
                            num = 0.195;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_R:
                            // R at 0.46 is 0.02 above step 37.
                            num = 0.46;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_S:
                            num = 1.1;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_T:
                            // T's literal reads 1.65 at two decimals. It is the same literal ZB
                            // uses at step 22.
                            num = 1.6500000000000001;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_U:
                            // U at 2.5 is 0.2 above step 37.
                            num = 2.5;
                            break;
                    }
                    break;
                // Step 39 pairs with step 40 on D -0.52, E -0.29, F -0.145, G -0.038, M 0.076, N
                // 0.135 and P 0.24. Its R to U are 0.55, 1.25, 1.9 and 2.9.
                case 39:
                    switch (iso_class)
                    {
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_D:
                            // D at -0.52 is 0.04 further from zero than step 38, and it is the
                            // last D value in the table.
                            num = -0.52;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_E:
                            num = -0.29;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_F:
                            num = -0.145;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_G:
                            num = -0.038;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_H:
                            num = 0.0;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_JS:
                            num = get_standard_tolerance(basic_size_step, iso_grade) / 2.0;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_K:
                            num = 0.0;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_M:
                            num = 0.076;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_N:
                            num = 0.135;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_P:
                            num = 0.24;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_R:
                            // R at 0.55 is 0.09 above step 38, R's largest rise anywhere in the
                            // table.
                            num = 0.55;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_S:
                            num = 1.25;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_T:
                            // T's literal reads 1.9 at one decimal, 0.25 above step 38. It is the
                            // same literal ZC uses at step 21.
                            num = 1.9000000000000001;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_U:
                            // U at 2.9 is 0.4 above step 38's 2.5.
                            num = 2.9;
                            break;
                    }
                    break;
                // Step 40 is the highest step handled. A basic_size_step of 41 or more matches no
                // case of the outer switch and returns 0.0 for every class, JS included. Here D to
                // P repeat step 39, followed by R 0.58, S 1.4 and T 2.1.
                case 40:
                    // Step 40's class switch lists the same 14 classes as every step from 25 on.
                    switch (iso_class)
                    {
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_D:
                            num = -0.52;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_E:
                            num = -0.29;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_F:
                            num = -0.145;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_G:
                            num = -0.038;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_H:
                            num = 0.0;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_JS:
                            num = get_standard_tolerance(basic_size_step, iso_grade) / 2.0;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_K:
                            num = 0.0;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_M:
                            num = 0.076;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_N:
                            num = 0.135;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_P:
                            num = 0.24;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_R:
                            // R at 0.58 is 0.03 above step 39.
                            num = 0.58;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_S:
                            // S's literal reads 1.4 at one decimal, 0.15 above step 39's 1.25.
                            num = 1.4000000000000001;
                            break;
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_T:
                            // T at 2.1 is 0.2 above step 39's 1.9. ZC at step 22 and ZB at step 24
                            // hold the same value.
                            num = 2.1;
                            break;
                        // U at 3.2 is the largest value anywhere in the table. The most negative
                        // value is A at step 24, -1.65.
                        case ISO_TOL_CLASS.ISO_TOL_CLASS_U:
                            num = 3.2;
                            break;
                    }
                    // This break ends case 40, the last outer case. The step switch has no
                    // default, so control reaches the return either from this case or because no
                    // step case matched.
                    break;
            }
            // Returns whatever value the branches left in num, without rounding. Callers get the
            // double exactly as written in the matching literal, or the computed half for JS, or
            // the initial 0.0 when nothing matched.
            return num;
        }
    }
}

/*
 * Computes one hole deviation with a two-level switch: the outer switch picks the size-range step,
 * and the inner switch picks the class letter. Each arm either stores a fixed constant or builds
 * the value from a helper. After rejecting bad input, the method fetches a grade-dependent
 * correction from get_delta_for_fund_dev once; the K, M, N and P-to-ZC arms add it under grade
 * conditions. The JS arm instead halves get_standard_tolerance for the same step and grade. Any
 * step, class or grade combination with no matching arm falls through to the starting 0.0, so the
 * method never throws on unlisted input. Nothing is kept between calls, so calls may come in any
 * order.
 */
namespace NCLiteCore.ISO_TOL
{
	public static partial class ISOTolerance
	{
		// Returns 'Fundamental Deviation' for the 'Hole'
		public static double get_fundamental_dev_hole(int basic_size_step, ISO_TOL_CLASS iso_class, ISO_TOL_GRADE iso_grade)
		{
			// A negative step, a NONE grade or a NONE class returns 0.0 at once. Because this
			// check runs before get_delta_for_fund_dev and get_standard_tolerance are called, this
			// method never passes those helpers a negative step or a NONE grade. The step has no
			// upper bound check here: a step above 40 passes this guard and later reaches the
			// outer default, which also yields 0.0. A caller cannot tell a rejected input from a
			// real zero deviation such as class H, since both come back as 0.0.
			if(basic_size_step < 0 || iso_grade == ISO_TOL_GRADE.ISO_TOL_GRADE_NONE || iso_class == ISO_TOL_CLASS.ISO_TOL_CLASS_NONE)
				return 0.0;
			
			// This starting value is what every unmatched path returns. That covers a class with
			// no case in the chosen step, a J grade outside IT6 to IT8, K above IT8 in steps 1 and
			// later, N above IT8 in steps 1 to 24, and a step outside 0 to 40. All of these return
			// exactly 0.0.
			double fundev = 0.0;
			// The correction is fetched once, before the switch, whatever the class. The arms for
			// A to H, JS and J never read it. It depends only on step and grade, so every class
			// arm in one call shares the same value. Worked example at step 1 with IT7: M yields
			// -0.004 plus this value, and P yields -0.012 plus this value, so the gap between them
			// stays 0.008 whatever the correction is.
			double delta_for_fundev = get_delta_for_fund_dev(basic_size_step, iso_grade);

			// The step is an index into size ranges. Each case is tagged with a comment such as
			// (3, 6], meaning over 3 up to and including 6; converting an actual size to this
			// index happens outside this method. Steps 0 to 24 list the full class set with
			// grade-dependent rules. Steps 25 to 40 list only D to U, with M to U as plain
			// constants. Any index above 40 reaches the final default.
			switch(basic_size_step)
			{
				// (0, 3]
				case 0:
					// This inner switch selects the step 0 value by class. Constants have three
					// decimals and use the same unit as the range bounds in the step comments.
					// Classes A to H hold non-negative constants that shrink to H's 0.000. K
					// onward hold zero or negative constants whose size grows toward ZC's -0.060.
					// The sign therefore tells which side of zero the class lies on.
					switch(iso_class)
					{
						// Classes A to H are plain constants wherever they appear, and the grade
						// plays no part. At step 0, A returns 0.270 for IT6 and IT12 alike. Going
						// down the letters, the constants fall steadily toward H.
						case ISO_TOL_CLASS.ISO_TOL_CLASS_A: fundev = 0.270; break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_B: fundev = 0.140; break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_C: fundev = 0.060; break;
						// CD, EF and FG have cases only in steps 0 to 2. From step 3 onward these
						// classes have no case, so they reach the inner default and return 0.0.
						case ISO_TOL_CLASS.ISO_TOL_CLASS_CD: fundev = 0.034; break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_D: fundev = 0.020; break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_E: fundev = 0.014; break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_EF: fundev = 0.010; break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_F: fundev = 0.006; break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_FG: fundev = 0.004; break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_G: fundev = 0.002; break;
						// H is 0.000 at every step, so its result equals the starting value. A
						// caller therefore gets the same 0.0 for H as for a rejected or unlisted
						// input.
						case ISO_TOL_CLASS.ISO_TOL_CLASS_H: fundev = 0.000; break;
						// JS uses half of get_standard_tolerance for this step and grade instead
						// of a table constant, so the grade changes the result here, unlike A to
						// H. Worked example: if the standard tolerance came back as 0.010, this
						// arm would return 0.005. This is the only arm that calls
						// get_standard_tolerance, so that helper runs only when the class is JS.
						case ISO_TOL_CLASS.ISO_TOL_CLASS_JS: fundev = get_standard_tolerance(basic_size_step, iso_grade)/2.0; break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_J:
							// Within a step, J depends on the grade alone: IT6, IT7 and IT8 each
							// have their own constant. Any other grade hits the inner default and
							// leaves fundev at 0.0. The inner break only leaves the grade switch.
							// The break after it is still needed to leave the class case, because
							// C# does not let one case fall into the next.
							switch(iso_grade)
							{
								// At step 0, J gives 0.002 for IT6, 0.004 for IT7 and 0.006 for
								// IT8. Each value is fixed per grade, and no correction is added.
								case ISO_TOL_GRADE.ISO_TOL_GRADE_IT6: fundev = 0.002; break;
								case ISO_TOL_GRADE.ISO_TOL_GRADE_IT7: fundev = 0.004; break;
								case ISO_TOL_GRADE.ISO_TOL_GRADE_IT8: fundev = 0.006; break;
								default: break;
							}
							break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_K:
							// At step 0, both branches of K assign the same 0.000, and the
							// correction is never added, so K returns 0.0 for every grade here. M
							// and N in this step have the same shape: their grade test does not
							// change the result.
							if(iso_grade <= ISO_TOL_GRADE.ISO_TOL_GRADE_IT8)
								fundev = 0.000;
							else fundev = 0.000;
							break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_M:
							// At step 0, M returns -0.002 for every grade. Unlike steps 1 to 24,
							// the correction is not added even at IT8 and finer.
							if(iso_grade <= ISO_TOL_GRADE.ISO_TOL_GRADE_IT8)
								fundev = -0.002;
							else fundev = -0.002;
							break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_N:
							// At step 0, N returns -0.004 for every grade, including grades above
							// IT8. From step 1 to step 24, N above IT8 returns 0.0 instead.
							if(iso_grade <= ISO_TOL_GRADE.ISO_TOL_GRADE_IT8)
								fundev = -0.004;
							else fundev = -0.004;
							break;
						// From P onward, each class follows one pattern: store the negative table
						// constant, then add the correction only when the grade is IT7 or finer.
						// The comparison uses the integer order of ISO_TOL_GRADE, so any grade
						// declared before IT7 also takes the correction. Worked example at step 0:
						// P with IT6 gives -0.006 plus the correction, and P with IT8 stays at
						// -0.006.
						case ISO_TOL_CLASS.ISO_TOL_CLASS_P:
							fundev = -0.006;
							// The threshold for P to ZC is IT7, one grade below the IT8 threshold
							// used for K, M and N. So at IT8, the K, M and N arms add the
							// correction in steps 1 to 24, but P to ZC do not.
							if(iso_grade <= ISO_TOL_GRADE.ISO_TOL_GRADE_IT7) fundev += delta_for_fundev;
							break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_R:
							fundev = -0.010;
							if(iso_grade <= ISO_TOL_GRADE.ISO_TOL_GRADE_IT7) fundev += delta_for_fundev;
							break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_S:
							fundev = -0.014;
							if(iso_grade <= ISO_TOL_GRADE.ISO_TOL_GRADE_IT7) fundev += delta_for_fundev;
							break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_U:
							fundev = -0.018;
							if(iso_grade <= ISO_TOL_GRADE.ISO_TOL_GRADE_IT7) fundev += delta_for_fundev;
							break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_X:
							fundev = -0.020;
							if(iso_grade <= ISO_TOL_GRADE.ISO_TOL_GRADE_IT7) fundev += delta_for_fundev;
							break;
						// At step 0, Z with IT7 gives -0.026 plus the correction. With IT8 or
						// coarser it is exactly -0.026.
						case ISO_TOL_CLASS.ISO_TOL_CLASS_Z:
							fundev = -0.026;
							if(iso_grade <= ISO_TOL_GRADE.ISO_TOL_GRADE_IT7) fundev += delta_for_fundev;
							break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_ZA:
							fundev = -0.032;
							if(iso_grade <= ISO_TOL_GRADE.ISO_TOL_GRADE_IT7) fundev += delta_for_fundev;
							break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_ZB:
							fundev = -0.040;
							if(iso_grade <= ISO_TOL_GRADE.ISO_TOL_GRADE_IT7) fundev += delta_for_fundev;
							break;
						// ZC has the largest magnitude at step 0. With IT7 the result is -0.060
						// plus the correction; with IT9 it is exactly -0.060.
						case ISO_TOL_CLASS.ISO_TOL_CLASS_ZC:
							fundev = -0.060;
							if(iso_grade <= ISO_TOL_GRADE.ISO_TOL_GRADE_IT7) fundev += delta_for_fundev;
							break;
						// Classes with no case in this step reach this default and return 0.0. At
						// step 0 these are T, V and Y.
						default: break;
					}
					// Each step case must end in a break. Without it the code would not compile,
					// since C# forbids falling from one step's case into the next.
					break;
				// (3, 6]
				case 1:
					// Step 1 is the first range where K, M and N add the correction. The constant
					// written in each of those arms is the value before the correction, and the
					// result is constant plus correction for IT8 and finer.
					switch(iso_class)
					{
						// A and B repeat step 0's 0.270 and 0.140. From C downward the step 1
						// constants are larger than at step 0.
						case ISO_TOL_CLASS.ISO_TOL_CLASS_A: fundev = 0.270; break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_B: fundev = 0.140; break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_C: fundev = 0.070; break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_CD: fundev = 0.046; break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_D: fundev = 0.030; break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_E: fundev = 0.020; break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_EF: fundev = 0.014; break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_F: fundev = 0.010; break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_FG: fundev = 0.006; break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_G: fundev = 0.004; break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_H: fundev = 0.000; break;
						// JS at step 1 passes step 1 to get_standard_tolerance, so the same grade
						// can give a different half-tolerance in each step. For example, a
						// standard tolerance of 0.012 would give 0.006.
						case ISO_TOL_CLASS.ISO_TOL_CLASS_JS: fundev = get_standard_tolerance(basic_size_step, iso_grade)/2.0; break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_J:
							// At step 1, J gives 0.005 for IT6, 0.006 for IT7 and 0.010 for IT8.
							// IT5 or IT9 return 0.0 through the inner default.
							switch(iso_grade)
							{
								case ISO_TOL_GRADE.ISO_TOL_GRADE_IT6: fundev = 0.005; break;
								case ISO_TOL_GRADE.ISO_TOL_GRADE_IT7: fundev = 0.006; break;
								case ISO_TOL_GRADE.ISO_TOL_GRADE_IT8: fundev = 0.010; break;
								default: break;
							}
							break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_K:
							// K at step 1 has no else branch. IT8 and finer give -0.001 plus the
							// correction, and coarser grades keep the starting 0.0. Worked
							// example: with IT7 the result is -0.001 plus the correction; with IT9
							// it is 0.0. Every later step up to 24 uses the same shape.
							if(iso_grade <= ISO_TOL_GRADE.ISO_TOL_GRADE_IT8)
								fundev = -0.001 + delta_for_fundev;
							break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_M:
							// M stores the same constant in both branches but adds the correction
							// only for IT8 and finer. At step 1, IT8 gives -0.004 plus the
							// correction, and IT9 gives exactly -0.004.
							if(iso_grade <= ISO_TOL_GRADE.ISO_TOL_GRADE_IT8)
								fundev = -0.004 + delta_for_fundev;
							else fundev = -0.004;
							break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_N:
							// N splits differently from M. IT8 and finer give -0.008 plus the
							// correction, but coarser grades return 0.0 rather than the constant.
							// So at step 1, N with IT9 returns 0.0 while M with IT9 returns
							// -0.004. Steps 2 to 24 keep this same split.
							if(iso_grade <= ISO_TOL_GRADE.ISO_TOL_GRADE_IT8)
								fundev = -0.008 + delta_for_fundev;
							else fundev = 0.0;
							break;
						// At step 1, P is -0.012, plus the correction only for IT7 and finer. At
						// IT8 it stays at -0.012, even though M and N at IT8 take the correction.
						case ISO_TOL_CLASS.ISO_TOL_CLASS_P:
							fundev = -0.012;
							if(iso_grade <= ISO_TOL_GRADE.ISO_TOL_GRADE_IT7) fundev += delta_for_fundev;
							break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_R:
							fundev = -0.015;
							if(iso_grade <= ISO_TOL_GRADE.ISO_TOL_GRADE_IT7) fundev += delta_for_fundev;
							break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_S:
							fundev = -0.019;
							if(iso_grade <= ISO_TOL_GRADE.ISO_TOL_GRADE_IT7) fundev += delta_for_fundev;
							break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_U:
							fundev = -0.023;
							if(iso_grade <= ISO_TOL_GRADE.ISO_TOL_GRADE_IT7) fundev += delta_for_fundev;
							break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_X:
							fundev = -0.028;
							if(iso_grade <= ISO_TOL_GRADE.ISO_TOL_GRADE_IT7) fundev += delta_for_fundev;
							break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_Z:
							fundev = -0.035;
							if(iso_grade <= ISO_TOL_GRADE.ISO_TOL_GRADE_IT7) fundev += delta_for_fundev;
							break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_ZA:
							fundev = -0.042;
							if(iso_grade <= ISO_TOL_GRADE.ISO_TOL_GRADE_IT7) fundev += delta_for_fundev;
							break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_ZB:
							fundev = -0.050;
							if(iso_grade <= ISO_TOL_GRADE.ISO_TOL_GRADE_IT7) fundev += delta_for_fundev;
							break;
						// ZC at step 1 starts from -0.080, and the correction applies only at IT7
						// and finer.
						case ISO_TOL_CLASS.ISO_TOL_CLASS_ZC:
							fundev = -0.080;
							if(iso_grade <= ISO_TOL_GRADE.ISO_TOL_GRADE_IT7) fundev += delta_for_fundev;
							break;
						// T, V and Y have no case at step 1, so a request for any of them returns
						// 0.0.
						default: break;
					}
					break;
				// (6, 10]
				case 2:
					// Step 2 has the same set of arms as step 1, including CD, EF and FG, with
					// larger constants. It is the last step that lists those three classes. A is
					// 0.280 here.
					switch(iso_class)
					{
						case ISO_TOL_CLASS.ISO_TOL_CLASS_A: fundev = 0.280; break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_B: fundev = 0.150; break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_C: fundev = 0.080; break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_CD: fundev = 0.056; break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_D: fundev = 0.040; break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_E: fundev = 0.025; break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_EF: fundev = 0.018; break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_F: fundev = 0.013; break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_FG: fundev = 0.008; break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_G: fundev = 0.005; break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_H: fundev = 0.000; break;
						// JS again halves the standard tolerance, now for step 2. Its result
						// follows the grade, unlike the fixed constants around it.
						case ISO_TOL_CLASS.ISO_TOL_CLASS_JS: fundev = get_standard_tolerance(basic_size_step, iso_grade)/2.0; break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_J:
							switch(iso_grade)
							{
								// At step 2, J gives 0.005 for IT6, 0.008 for IT7 and 0.012 for
								// IT8. For IT6 the value matches step 1, while IT7 and IT8 are
								// higher.
								case ISO_TOL_GRADE.ISO_TOL_GRADE_IT6: fundev = 0.005; break;
								case ISO_TOL_GRADE.ISO_TOL_GRADE_IT7: fundev = 0.008; break;
								case ISO_TOL_GRADE.ISO_TOL_GRADE_IT8: fundev = 0.012; break;
								default: break;
							}
							break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_K:
							// K at step 2 is -0.001 plus the correction for IT8 and finer, and 0.0
							// otherwise. Its constant is the same as at step 1.
							if(iso_grade <= ISO_TOL_GRADE.ISO_TOL_GRADE_IT8)
								fundev = -0.001 + delta_for_fundev;
							break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_M:
							// At step 2, M is -0.006 plus the correction for IT8 and finer, and
							// exactly -0.006 above IT8.
							if(iso_grade <= ISO_TOL_GRADE.ISO_TOL_GRADE_IT8)
								fundev = -0.006 + delta_for_fundev;
							else fundev = -0.006;
							break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_N:
							// At step 2, N is -0.010 plus the correction for IT8 and finer. Above
							// IT8 it drops to 0.0.
							if(iso_grade <= ISO_TOL_GRADE.ISO_TOL_GRADE_IT8)
								fundev = -0.010 + delta_for_fundev;
							else fundev = 0.0;
							break;
						// At step 2, P is -0.015, with the correction added at IT7 and finer.
						case ISO_TOL_CLASS.ISO_TOL_CLASS_P:
							fundev = -0.015;
							if(iso_grade <= ISO_TOL_GRADE.ISO_TOL_GRADE_IT7) fundev += delta_for_fundev;
							break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_R:
							fundev = -0.019;
							if(iso_grade <= ISO_TOL_GRADE.ISO_TOL_GRADE_IT7) fundev += delta_for_fundev;
							break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_S:
							fundev = -0.023;
							if(iso_grade <= ISO_TOL_GRADE.ISO_TOL_GRADE_IT7) fundev += delta_for_fundev;
							break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_U:
							fundev = -0.028;
							if(iso_grade <= ISO_TOL_GRADE.ISO_TOL_GRADE_IT7) fundev += delta_for_fundev;
							break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_X:
							fundev = -0.034;
							if(iso_grade <= ISO_TOL_GRADE.ISO_TOL_GRADE_IT7) fundev += delta_for_fundev;
							break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_Z:
							fundev = -0.042;
							if(iso_grade <= ISO_TOL_GRADE.ISO_TOL_GRADE_IT7) fundev += delta_for_fundev;
							break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_ZA:
							fundev = -0.052;
							if(iso_grade <= ISO_TOL_GRADE.ISO_TOL_GRADE_IT7) fundev += delta_for_fundev;
							break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_ZB:
							fundev = -0.067;
							if(iso_grade <= ISO_TOL_GRADE.ISO_TOL_GRADE_IT7) fundev += delta_for_fundev;
							break;
						// ZC at step 2 is -0.097 before any correction.
						case ISO_TOL_CLASS.ISO_TOL_CLASS_ZC:
							fundev = -0.097;
							if(iso_grade <= ISO_TOL_GRADE.ISO_TOL_GRADE_IT7) fundev += delta_for_fundev;
							break;
						// T, V and Y still have no case at step 2 and return 0.0.
						default: break;
					}
					break;
				// (10, 14]
				case 3:
					// From step 3 onward, the class list no longer includes CD, EF and FG, so
					// those classes fall to the default and return 0.0. The J, K, M and N rules
					// and the P-to-ZC pattern stay the same. A is 0.290 and C is 0.095.
					switch(iso_class)
					{
						case ISO_TOL_CLASS.ISO_TOL_CLASS_A: fundev = 0.290; break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_B: fundev = 0.150; break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_C: fundev = 0.095; break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_D: fundev = 0.050; break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_E: fundev = 0.032; break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_F: fundev = 0.016; break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_G: fundev = 0.006; break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_H: fundev = 0.000; break;
						// JS at step 3 halves the standard tolerance for step 3. It is the one
						// grade-dependent arm among A to JS.
						case ISO_TOL_CLASS.ISO_TOL_CLASS_JS: fundev = get_standard_tolerance(basic_size_step, iso_grade)/2.0; break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_J:
							switch(iso_grade)
							{
								// At step 3, J gives 0.006 for IT6, 0.010 for IT7 and 0.015 for
								// IT8.
								case ISO_TOL_GRADE.ISO_TOL_GRADE_IT6: fundev = 0.006; break;
								case ISO_TOL_GRADE.ISO_TOL_GRADE_IT7: fundev = 0.010; break;
								case ISO_TOL_GRADE.ISO_TOL_GRADE_IT8: fundev = 0.015; break;
								default: break;
							}
							break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_K:
							// K at step 3 keeps the -0.001 constant from steps 1 and 2. IT8 and
							// finer add the correction, and coarser grades return 0.0.
							if(iso_grade <= ISO_TOL_GRADE.ISO_TOL_GRADE_IT8)
								fundev = -0.001 + delta_for_fundev;
							break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_M:
							// At step 3, M is -0.007, plus the correction for IT8 and finer.
							if(iso_grade <= ISO_TOL_GRADE.ISO_TOL_GRADE_IT8)
								fundev = -0.007 + delta_for_fundev;
							else fundev = -0.007;
							break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_N:
							// At step 3, N is -0.012, plus the correction for IT8 and finer.
							// Coarser grades return 0.0.
							if(iso_grade <= ISO_TOL_GRADE.ISO_TOL_GRADE_IT8)
								fundev = -0.012 + delta_for_fundev;
							else fundev = 0.0;
							break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_P:
							fundev = -0.018;
							if(iso_grade <= ISO_TOL_GRADE.ISO_TOL_GRADE_IT7) fundev += delta_for_fundev;
							break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_R:
							fundev = -0.023;
							if(iso_grade <= ISO_TOL_GRADE.ISO_TOL_GRADE_IT7) fundev += delta_for_fundev;
							break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_S:
							fundev = -0.028;
							if(iso_grade <= ISO_TOL_GRADE.ISO_TOL_GRADE_IT7) fundev += delta_for_fundev;
							break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_U:
							fundev = -0.033;
							if(iso_grade <= ISO_TOL_GRADE.ISO_TOL_GRADE_IT7) fundev += delta_for_fundev;
							break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_X:
							fundev = -0.040;
							if(iso_grade <= ISO_TOL_GRADE.ISO_TOL_GRADE_IT7) fundev += delta_for_fundev;
							break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_Z:
							fundev = -0.050;
							if(iso_grade <= ISO_TOL_GRADE.ISO_TOL_GRADE_IT7) fundev += delta_for_fundev;
							break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_ZA:
							fundev = -0.064;
							if(iso_grade <= ISO_TOL_GRADE.ISO_TOL_GRADE_IT7) fundev += delta_for_fundev;
							break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_ZB:
							fundev = -0.090;
							if(iso_grade <= ISO_TOL_GRADE.ISO_TOL_GRADE_IT7) fundev += delta_for_fundev;
							break;
						// ZC at step 3 is -0.130 before any correction.
						case ISO_TOL_CLASS.ISO_TOL_CLASS_ZC:
							fundev = -0.130;
							if(iso_grade <= ISO_TOL_GRADE.ISO_TOL_GRADE_IT7) fundev += delta_for_fundev;
							break;
						// V, Y and T have no case at step 3, along with CD, EF and FG, so all six
						// return 0.0.
						default: break;
					}
					break;
				// (14, 18]
				case 4:
					// Step 4 repeats step 3's constants for A to U, J, K, M and N. So for those
					// classes, a size in either range gives the same result. X to ZC take larger
					// values here, and V is new.
					switch(iso_class)
					{
						case ISO_TOL_CLASS.ISO_TOL_CLASS_A: fundev = 0.290; break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_B: fundev = 0.150; break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_C: fundev = 0.095; break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_D: fundev = 0.050; break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_E: fundev = 0.032; break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_F: fundev = 0.016; break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_G: fundev = 0.006; break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_H: fundev = 0.000; break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_JS: fundev = get_standard_tolerance(basic_size_step, iso_grade)/2.0; break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_J:
							switch(iso_grade)
							{
								case ISO_TOL_GRADE.ISO_TOL_GRADE_IT6: fundev = 0.006; break;
								case ISO_TOL_GRADE.ISO_TOL_GRADE_IT7: fundev = 0.010; break;
								case ISO_TOL_GRADE.ISO_TOL_GRADE_IT8: fundev = 0.015; break;
								default: break;
							}
							break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_K:
							// K at step 4 repeats step 3: -0.001 plus the correction at IT8 and
							// finer, otherwise 0.0.
							if(iso_grade <= ISO_TOL_GRADE.ISO_TOL_GRADE_IT8)
								fundev = -0.001 + delta_for_fundev;
							break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_M:
							if(iso_grade <= ISO_TOL_GRADE.ISO_TOL_GRADE_IT8)
								fundev = -0.007 + delta_for_fundev;
							else fundev = -0.007;
							break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_N:
							if(iso_grade <= ISO_TOL_GRADE.ISO_TOL_GRADE_IT8)
								fundev = -0.012 + delta_for_fundev;
							else fundev = 0.0;
							break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_P:
							fundev = -0.018;
							if(iso_grade <= ISO_TOL_GRADE.ISO_TOL_GRADE_IT7) fundev += delta_for_fundev;
							break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_R:
							fundev = -0.023;
							if(iso_grade <= ISO_TOL_GRADE.ISO_TOL_GRADE_IT7) fundev += delta_for_fundev;
							break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_S:
							fundev = -0.028;
							if(iso_grade <= ISO_TOL_GRADE.ISO_TOL_GRADE_IT7) fundev += delta_for_fundev;
							break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_U:
							fundev = -0.033;
							if(iso_grade <= ISO_TOL_GRADE.ISO_TOL_GRADE_IT7) fundev += delta_for_fundev;
							break;
						// V first has a case here at step 4. At steps 0 to 3, a V request returns
						// 0.0; from here it gives -0.039, plus the correction at IT7 and finer.
						case ISO_TOL_CLASS.ISO_TOL_CLASS_V:
							fundev = -0.039;
							if(iso_grade <= ISO_TOL_GRADE.ISO_TOL_GRADE_IT7) fundev += delta_for_fundev;
							break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_X:
							fundev = -0.045;
							if(iso_grade <= ISO_TOL_GRADE.ISO_TOL_GRADE_IT7) fundev += delta_for_fundev;
							break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_Z:
							fundev = -0.060;
							if(iso_grade <= ISO_TOL_GRADE.ISO_TOL_GRADE_IT7) fundev += delta_for_fundev;
							break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_ZA:
							fundev = -0.077;
							if(iso_grade <= ISO_TOL_GRADE.ISO_TOL_GRADE_IT7) fundev += delta_for_fundev;
							break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_ZB:
							fundev = -0.108;
							if(iso_grade <= ISO_TOL_GRADE.ISO_TOL_GRADE_IT7) fundev += delta_for_fundev;
							break;
						// ZC at step 4 is -0.150 before any correction.
						case ISO_TOL_CLASS.ISO_TOL_CLASS_ZC:
							fundev = -0.150;
							if(iso_grade <= ISO_TOL_GRADE.ISO_TOL_GRADE_IT7) fundev += delta_for_fundev;
							break;
						// Y and T have no case at step 4 and still return 0.0 here.
						default: break;
					}
					break;
				// (18, 24]
				case 5:
					// Step 5 adds Y between X and Z, so Y returns a non-zero value only from here
					// onward. A is 0.300. The K constant moves from -0.001 to -0.002.
					switch(iso_class)
					{
						case ISO_TOL_CLASS.ISO_TOL_CLASS_A: fundev = 0.300; break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_B: fundev = 0.160; break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_C: fundev = 0.110; break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_D: fundev = 0.065; break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_E: fundev = 0.040; break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_F: fundev = 0.020; break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_G: fundev = 0.007; break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_H: fundev = 0.000; break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_JS: fundev = get_standard_tolerance(basic_size_step, iso_grade)/2.0; break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_J:
							switch(iso_grade)
							{
								case ISO_TOL_GRADE.ISO_TOL_GRADE_IT6: fundev = 0.008; break;
								case ISO_TOL_GRADE.ISO_TOL_GRADE_IT7: fundev = 0.012; break;
								case ISO_TOL_GRADE.ISO_TOL_GRADE_IT8: fundev = 0.020; break;
								default: break;
							}
							break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_K:
							// At step 5, K is -0.002 plus the correction for IT8 and finer. IT9
							// and coarser return 0.0.
							if(iso_grade <= ISO_TOL_GRADE.ISO_TOL_GRADE_IT8)
								fundev = -0.002 + delta_for_fundev;
							break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_M:
							// At step 5, M is -0.008. With IT7 the result is -0.008 plus the
							// correction; with IT10 it is exactly -0.008.
							if(iso_grade <= ISO_TOL_GRADE.ISO_TOL_GRADE_IT8)
								fundev = -0.008 + delta_for_fundev;
							else fundev = -0.008;
							break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_N:
							// At step 5, N is -0.015 plus the correction for IT8 and finer. Grades
							// above IT8 return 0.0.
							if(iso_grade <= ISO_TOL_GRADE.ISO_TOL_GRADE_IT8)
								fundev = -0.015 + delta_for_fundev;
							else fundev = 0.0;
							break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_P:
							fundev = -0.022;
							if(iso_grade <= ISO_TOL_GRADE.ISO_TOL_GRADE_IT7) fundev += delta_for_fundev;
							break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_R:
							fundev = -0.028;
							if(iso_grade <= ISO_TOL_GRADE.ISO_TOL_GRADE_IT7) fundev += delta_for_fundev;
							break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_S:
							fundev = -0.035;
							if(iso_grade <= ISO_TOL_GRADE.ISO_TOL_GRADE_IT7) fundev += delta_for_fundev;
							break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_U:
							fundev = -0.041;
							if(iso_grade <= ISO_TOL_GRADE.ISO_TOL_GRADE_IT7) fundev += delta_for_fundev;
							break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_V:
							fundev = -0.047;
							if(iso_grade <= ISO_TOL_GRADE.ISO_TOL_GRADE_IT7) fundev += delta_for_fundev;
							break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_X:
							fundev = -0.054;
							if(iso_grade <= ISO_TOL_GRADE.ISO_TOL_GRADE_IT7) fundev += delta_for_fundev;
							break;
						// Y first has a case here: -0.063, plus the correction at IT7 and finer.
						// It sits between X at -0.054 and Z at -0.073.
						case ISO_TOL_CLASS.ISO_TOL_CLASS_Y:
							fundev = -0.063;
							if(iso_grade <= ISO_TOL_GRADE.ISO_TOL_GRADE_IT7) fundev += delta_for_fundev;
							break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_Z:
							fundev = -0.073;
							if(iso_grade <= ISO_TOL_GRADE.ISO_TOL_GRADE_IT7) fundev += delta_for_fundev;
							break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_ZA:
							fundev = -0.098;
							if(iso_grade <= ISO_TOL_GRADE.ISO_TOL_GRADE_IT7) fundev += delta_for_fundev;
							break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_ZB:
							fundev = -0.136;
							if(iso_grade <= ISO_TOL_GRADE.ISO_TOL_GRADE_IT7) fundev += delta_for_fundev;
							break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_ZC:
							fundev = -0.188;
							if(iso_grade <= ISO_TOL_GRADE.ISO_TOL_GRADE_IT7) fundev += delta_for_fundev;
							break;
						// T is the only letter from A to ZC, other than CD, EF and FG, still
						// without a case at step 5, so it returns 0.0.
						default: break;
					}
					break;
				// (24, 30]
				case 6:
					// Step 6 adds T, the last letter to join. From here through step 24, every
					// letter except CD, EF and FG has a case. The constants for A to S, J, K, M
					// and N match step 5.
					switch(iso_class)
					{
						case ISO_TOL_CLASS.ISO_TOL_CLASS_A: fundev = 0.300; break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_B: fundev = 0.160; break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_C: fundev = 0.110; break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_D: fundev = 0.065; break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_E: fundev = 0.040; break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_F: fundev = 0.020; break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_G: fundev = 0.007; break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_H: fundev = 0.000; break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_JS: fundev = get_standard_tolerance(basic_size_step, iso_grade)/2.0; break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_J:
							switch(iso_grade)
							{
								case ISO_TOL_GRADE.ISO_TOL_GRADE_IT6: fundev = 0.008; break;
								case ISO_TOL_GRADE.ISO_TOL_GRADE_IT7: fundev = 0.012; break;
								case ISO_TOL_GRADE.ISO_TOL_GRADE_IT8: fundev = 0.020; break;
								default: break;
							}
							break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_K:
							if(iso_grade <= ISO_TOL_GRADE.ISO_TOL_GRADE_IT8)
								fundev = -0.002 + delta_for_fundev;
							break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_M:
							if(iso_grade <= ISO_TOL_GRADE.ISO_TOL_GRADE_IT8)
								fundev = -0.008 + delta_for_fundev;
							else fundev = -0.008;
							break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_N:
							if(iso_grade <= ISO_TOL_GRADE.ISO_TOL_GRADE_IT8)
								fundev = -0.015 + delta_for_fundev;
							else fundev = 0.0;
							break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_P:
							fundev = -0.022;
							if(iso_grade <= ISO_TOL_GRADE.ISO_TOL_GRADE_IT7) fundev += delta_for_fundev;
							break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_R:
							fundev = -0.028;
							if(iso_grade <= ISO_TOL_GRADE.ISO_TOL_GRADE_IT7) fundev += delta_for_fundev;
							break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_S:
							fundev = -0.035;
							if(iso_grade <= ISO_TOL_GRADE.ISO_TOL_GRADE_IT7) fundev += delta_for_fundev;
							break;
						// T first has a case here at step 6: -0.041, plus the correction at IT7
						// and finer. At steps 0 to 5, T returns 0.0.
						case ISO_TOL_CLASS.ISO_TOL_CLASS_T:
							fundev = -0.041;
							if(iso_grade <= ISO_TOL_GRADE.ISO_TOL_GRADE_IT7) fundev += delta_for_fundev;
							break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_U:
							fundev = -0.048;
							if(iso_grade <= ISO_TOL_GRADE.ISO_TOL_GRADE_IT7) fundev += delta_for_fundev;
							break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_V:
							fundev = -0.055;
							if(iso_grade <= ISO_TOL_GRADE.ISO_TOL_GRADE_IT7) fundev += delta_for_fundev;
							break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_X:
							fundev = -0.064;
							if(iso_grade <= ISO_TOL_GRADE.ISO_TOL_GRADE_IT7) fundev += delta_for_fundev;
							break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_Y:
							fundev = -0.075;
							if(iso_grade <= ISO_TOL_GRADE.ISO_TOL_GRADE_IT7) fundev += delta_for_fundev;
							break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_Z:
							fundev = -0.088;
							if(iso_grade <= ISO_TOL_GRADE.ISO_TOL_GRADE_IT7) fundev += delta_for_fundev;
							break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_ZA:
							fundev = -0.118;
							if(iso_grade <= ISO_TOL_GRADE.ISO_TOL_GRADE_IT7) fundev += delta_for_fundev;
							break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_ZB:
							fundev = -0.160;
							if(iso_grade <= ISO_TOL_GRADE.ISO_TOL_GRADE_IT7) fundev += delta_for_fundev;
							break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_ZC:
							fundev = -0.218;
							if(iso_grade <= ISO_TOL_GRADE.ISO_TOL_GRADE_IT7) fundev += delta_for_fundev;
							break;
						// At step 6, only CD, EF, FG and any other unlisted class values reach
						// this default.
						default: break;
					}
					break;
				// (30, 40]
				case 7:
					// At step 7, A is 0.310, B is 0.170 and C is 0.120. J gives 0.010, 0.014 and
					// 0.024 for IT6, IT7 and IT8. K stays at -0.002 before correction.
					switch(iso_class)
					{
						case ISO_TOL_CLASS.ISO_TOL_CLASS_A: fundev = 0.310; break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_B: fundev = 0.170; break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_C: fundev = 0.120; break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_D: fundev = 0.080; break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_E: fundev = 0.050; break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_F: fundev = 0.025; break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_G: fundev = 0.009; break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_H: fundev = 0.000; break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_JS: fundev = get_standard_tolerance(basic_size_step, iso_grade)/2.0; break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_J:
							switch(iso_grade)
							{
								case ISO_TOL_GRADE.ISO_TOL_GRADE_IT6: fundev = 0.010; break;
								case ISO_TOL_GRADE.ISO_TOL_GRADE_IT7: fundev = 0.014; break;
								case ISO_TOL_GRADE.ISO_TOL_GRADE_IT8: fundev = 0.024; break;
								default: break;
							}
							break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_K:
							// K at step 7 is -0.002 plus the correction for IT8 and finer. It
							// returns 0.0 above IT8.
							if(iso_grade <= ISO_TOL_GRADE.ISO_TOL_GRADE_IT8)
								fundev = -0.002 + delta_for_fundev;
							break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_M:
							if(iso_grade <= ISO_TOL_GRADE.ISO_TOL_GRADE_IT8)
								fundev = -0.009 + delta_for_fundev;
							else fundev = -0.009;
							break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_N:
							// At step 7, N is -0.017 plus the correction for IT8 and finer, and
							// 0.0 above IT8.
							if(iso_grade <= ISO_TOL_GRADE.ISO_TOL_GRADE_IT8)
								fundev = -0.017 + delta_for_fundev;
							else fundev = 0.0;
							break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_P:
							fundev = -0.026;
							if(iso_grade <= ISO_TOL_GRADE.ISO_TOL_GRADE_IT7) fundev += delta_for_fundev;
							break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_R:
							fundev = -0.034;
							if(iso_grade <= ISO_TOL_GRADE.ISO_TOL_GRADE_IT7) fundev += delta_for_fundev;
							break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_S:
							fundev = -0.043;
							if(iso_grade <= ISO_TOL_GRADE.ISO_TOL_GRADE_IT7) fundev += delta_for_fundev;
							break;
						// At step 7, T is -0.048. With IT7, the correction is added on top.
						case ISO_TOL_CLASS.ISO_TOL_CLASS_T:
							fundev = -0.048;
							if(iso_grade <= ISO_TOL_GRADE.ISO_TOL_GRADE_IT7) fundev += delta_for_fundev;
							break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_U:
							fundev = -0.060;
							if(iso_grade <= ISO_TOL_GRADE.ISO_TOL_GRADE_IT7) fundev += delta_for_fundev;
							break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_V:
							fundev = -0.068;
							if(iso_grade <= ISO_TOL_GRADE.ISO_TOL_GRADE_IT7) fundev += delta_for_fundev;
							break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_X:
							fundev = -0.080;
							if(iso_grade <= ISO_TOL_GRADE.ISO_TOL_GRADE_IT7) fundev += delta_for_fundev;
							break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_Y:
							fundev = -0.094;
							if(iso_grade <= ISO_TOL_GRADE.ISO_TOL_GRADE_IT7) fundev += delta_for_fundev;
							break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_Z:
							fundev = -0.112;
							if(iso_grade <= ISO_TOL_GRADE.ISO_TOL_GRADE_IT7) fundev += delta_for_fundev;
							break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_ZA:
							fundev = -0.148;
							if(iso_grade <= ISO_TOL_GRADE.ISO_TOL_GRADE_IT7) fundev += delta_for_fundev;
							break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_ZB:
							fundev = -0.200;
							if(iso_grade <= ISO_TOL_GRADE.ISO_TOL_GRADE_IT7) fundev += delta_for_fundev;
							break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_ZC:
							fundev = -0.274;
							if(iso_grade <= ISO_TOL_GRADE.ISO_TOL_GRADE_IT7) fundev += delta_for_fundev;
							break;
						default: break;
					}
					break;
				// (40, 50]
				case 8:
					// Step 8 repeats step 7 for D to S, J, K, M and N. Only A (0.320), B (0.180),
					// C (0.130) and T onward differ, so for most classes steps 7 and 8 give the
					// same result.
					switch(iso_class)
					{
						case ISO_TOL_CLASS.ISO_TOL_CLASS_A: fundev = 0.320; break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_B: fundev = 0.180; break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_C: fundev = 0.130; break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_D: fundev = 0.080; break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_E: fundev = 0.050; break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_F: fundev = 0.025; break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_G: fundev = 0.009; break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_H: fundev = 0.000; break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_JS: fundev = get_standard_tolerance(basic_size_step, iso_grade)/2.0; break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_J:
							switch(iso_grade)
							{
								case ISO_TOL_GRADE.ISO_TOL_GRADE_IT6: fundev = 0.010; break;
								case ISO_TOL_GRADE.ISO_TOL_GRADE_IT7: fundev = 0.014; break;
								case ISO_TOL_GRADE.ISO_TOL_GRADE_IT8: fundev = 0.024; break;
								default: break;
							}
							break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_K:
							if(iso_grade <= ISO_TOL_GRADE.ISO_TOL_GRADE_IT8)
								fundev = -0.002 + delta_for_fundev;
							break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_M:
							if(iso_grade <= ISO_TOL_GRADE.ISO_TOL_GRADE_IT8)
								fundev = -0.009 + delta_for_fundev;
							else fundev = -0.009;
							break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_N:
							if(iso_grade <= ISO_TOL_GRADE.ISO_TOL_GRADE_IT8)
								fundev = -0.017 + delta_for_fundev;
							else fundev = 0.0;
							break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_P:
							fundev = -0.026;
							if(iso_grade <= ISO_TOL_GRADE.ISO_TOL_GRADE_IT7) fundev += delta_for_fundev;
							break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_R:
							fundev = -0.034;
							if(iso_grade <= ISO_TOL_GRADE.ISO_TOL_GRADE_IT7) fundev += delta_for_fundev;
							break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_S:
							fundev = -0.043;
							if(iso_grade <= ISO_TOL_GRADE.ISO_TOL_GRADE_IT7) fundev += delta_for_fundev;
							break;
						// At step 8, T is -0.054 versus -0.048 at step 7. This is one of the
						// classes where the two steps differ.
						case ISO_TOL_CLASS.ISO_TOL_CLASS_T:
							fundev = -0.054;
							if(iso_grade <= ISO_TOL_GRADE.ISO_TOL_GRADE_IT7) fundev += delta_for_fundev;
							break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_U:
							fundev = -0.070;
							if(iso_grade <= ISO_TOL_GRADE.ISO_TOL_GRADE_IT7) fundev += delta_for_fundev;
							break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_V:
							fundev = -0.081;
							if(iso_grade <= ISO_TOL_GRADE.ISO_TOL_GRADE_IT7) fundev += delta_for_fundev;
							break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_X:
							fundev = -0.097;
							if(iso_grade <= ISO_TOL_GRADE.ISO_TOL_GRADE_IT7) fundev += delta_for_fundev;
							break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_Y:
							fundev = -0.114;
							if(iso_grade <= ISO_TOL_GRADE.ISO_TOL_GRADE_IT7) fundev += delta_for_fundev;
							break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_Z:
							fundev = -0.136;
							if(iso_grade <= ISO_TOL_GRADE.ISO_TOL_GRADE_IT7) fundev += delta_for_fundev;
							break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_ZA:
							fundev = -0.180;
							if(iso_grade <= ISO_TOL_GRADE.ISO_TOL_GRADE_IT7) fundev += delta_for_fundev;
							break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_ZB:
							fundev = -0.242;
							if(iso_grade <= ISO_TOL_GRADE.ISO_TOL_GRADE_IT7) fundev += delta_for_fundev;
							break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_ZC:
							fundev = -0.325;
							if(iso_grade <= ISO_TOL_GRADE.ISO_TOL_GRADE_IT7) fundev += delta_for_fundev;
							break;
						default: break;
					}
					break;
				// (50, 65]
				case 9:
					// At step 9, A is 0.340 and D is 0.100. J gives 0.013, 0.018 and 0.028 for
					// IT6, IT7 and IT8. M moves to -0.011 and N to -0.020 before correction.
					switch(iso_class)
					{
						case ISO_TOL_CLASS.ISO_TOL_CLASS_A: fundev = 0.340; break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_B: fundev = 0.190; break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_C: fundev = 0.140; break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_D: fundev = 0.100; break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_E: fundev = 0.060; break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_F: fundev = 0.030; break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_G: fundev = 0.010; break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_H: fundev = 0.000; break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_JS: fundev = get_standard_tolerance(basic_size_step, iso_grade)/2.0; break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_J:
							switch(iso_grade)
							{
								case ISO_TOL_GRADE.ISO_TOL_GRADE_IT6: fundev = 0.013; break;
								case ISO_TOL_GRADE.ISO_TOL_GRADE_IT7: fundev = 0.018; break;
								case ISO_TOL_GRADE.ISO_TOL_GRADE_IT8: fundev = 0.028; break;
								default: break;
							}
							break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_K:
							// K at step 9 is still -0.002 before correction. It returns 0.0 for
							// grades above IT8.
							if(iso_grade <= ISO_TOL_GRADE.ISO_TOL_GRADE_IT8)
								fundev = -0.002 + delta_for_fundev;
							break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_M:
							// At step 9, M with IT8 gives -0.011 plus the correction. With IT11 it
							// gives -0.011 flat.
							if(iso_grade <= ISO_TOL_GRADE.ISO_TOL_GRADE_IT8)
								fundev = -0.011 + delta_for_fundev;
							else fundev = -0.011;
							break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_N:
							// At step 9, N with IT6 gives -0.020 plus the correction. With IT9 it
							// gives 0.0.
							if(iso_grade <= ISO_TOL_GRADE.ISO_TOL_GRADE_IT8)
								fundev = -0.020 + delta_for_fundev;
							else fundev = 0.0;
							break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_P:
							fundev = -0.032;
							if(iso_grade <= ISO_TOL_GRADE.ISO_TOL_GRADE_IT7) fundev += delta_for_fundev;
							break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_R:
							fundev = -0.041;
							if(iso_grade <= ISO_TOL_GRADE.ISO_TOL_GRADE_IT7) fundev += delta_for_fundev;
							break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_S:
							fundev = -0.053;
							if(iso_grade <= ISO_TOL_GRADE.ISO_TOL_GRADE_IT7) fundev += delta_for_fundev;
							break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_T:
							fundev = -0.066;
							if(iso_grade <= ISO_TOL_GRADE.ISO_TOL_GRADE_IT7) fundev += delta_for_fundev;
							break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_U:
							fundev = -0.087;
							if(iso_grade <= ISO_TOL_GRADE.ISO_TOL_GRADE_IT7) fundev += delta_for_fundev;
							break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_V:
							fundev = -0.102;
							if(iso_grade <= ISO_TOL_GRADE.ISO_TOL_GRADE_IT7) fundev += delta_for_fundev;
							break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_X:
							fundev = -0.122;
							if(iso_grade <= ISO_TOL_GRADE.ISO_TOL_GRADE_IT7) fundev += delta_for_fundev;
							break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_Y:
							fundev = -0.144;
							if(iso_grade <= ISO_TOL_GRADE.ISO_TOL_GRADE_IT7) fundev += delta_for_fundev;
							break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_Z:
							fundev = -0.172;
							if(iso_grade <= ISO_TOL_GRADE.ISO_TOL_GRADE_IT7) fundev += delta_for_fundev;
							break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_ZA:
							fundev = -0.226;
							if(iso_grade <= ISO_TOL_GRADE.ISO_TOL_GRADE_IT7) fundev += delta_for_fundev;
							break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_ZB:
							fundev = -0.300;
							if(iso_grade <= ISO_TOL_GRADE.ISO_TOL_GRADE_IT7) fundev += delta_for_fundev;
							break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_ZC:
							fundev = -0.405;
							if(iso_grade <= ISO_TOL_GRADE.ISO_TOL_GRADE_IT7) fundev += delta_for_fundev;
							break;
						default: break;
					}
					break;
				// (65, 80]
				case 10:
					// Step 10 matches step 9 for B to P, J, K, M and N. A becomes 0.360, R becomes
					// -0.043 and S becomes -0.059.
					switch(iso_class)
					{
						case ISO_TOL_CLASS.ISO_TOL_CLASS_A: fundev = 0.360; break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_B: fundev = 0.200; break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_C: fundev = 0.150; break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_D: fundev = 0.100; break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_E: fundev = 0.060; break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_F: fundev = 0.030; break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_G: fundev = 0.010; break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_H: fundev = 0.000; break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_JS: fundev = get_standard_tolerance(basic_size_step, iso_grade)/2.0; break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_J:
							switch(iso_grade)
							{
								case ISO_TOL_GRADE.ISO_TOL_GRADE_IT6: fundev = 0.013; break;
								case ISO_TOL_GRADE.ISO_TOL_GRADE_IT7: fundev = 0.018; break;
								case ISO_TOL_GRADE.ISO_TOL_GRADE_IT8: fundev = 0.028; break;
								default: break;
							}
							break;
						// K at step 10 keeps -0.002 before correction.
						case ISO_TOL_CLASS.ISO_TOL_CLASS_K:
							if(iso_grade <= ISO_TOL_GRADE.ISO_TOL_GRADE_IT8)
								fundev = -0.002 + delta_for_fundev;
							break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_M:
							if(iso_grade <= ISO_TOL_GRADE.ISO_TOL_GRADE_IT8)
								fundev = -0.011 + delta_for_fundev;
							else fundev = -0.011;
							break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_N:
							if(iso_grade <= ISO_TOL_GRADE.ISO_TOL_GRADE_IT8)
								fundev = -0.020 + delta_for_fundev;
							else fundev = 0.0;
							break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_P:
							fundev = -0.032;
							if(iso_grade <= ISO_TOL_GRADE.ISO_TOL_GRADE_IT7) fundev += delta_for_fundev;
							break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_R:
							fundev = -0.043;
							if(iso_grade <= ISO_TOL_GRADE.ISO_TOL_GRADE_IT7) fundev += delta_for_fundev;
							break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_S:
							fundev = -0.059;
							if(iso_grade <= ISO_TOL_GRADE.ISO_TOL_GRADE_IT7) fundev += delta_for_fundev;
							break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_T:
							fundev = -0.075;
							if(iso_grade <= ISO_TOL_GRADE.ISO_TOL_GRADE_IT7) fundev += delta_for_fundev;
							break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_U:
							fundev = -0.102;
							if(iso_grade <= ISO_TOL_GRADE.ISO_TOL_GRADE_IT7) fundev += delta_for_fundev;
							break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_V:
							fundev = -0.120;
							if(iso_grade <= ISO_TOL_GRADE.ISO_TOL_GRADE_IT7) fundev += delta_for_fundev;
							break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_X:
							fundev = -0.146;
							if(iso_grade <= ISO_TOL_GRADE.ISO_TOL_GRADE_IT7) fundev += delta_for_fundev;
							break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_Y:
							fundev = -0.174;
							if(iso_grade <= ISO_TOL_GRADE.ISO_TOL_GRADE_IT7) fundev += delta_for_fundev;
							break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_Z:
							fundev = -0.210;
							if(iso_grade <= ISO_TOL_GRADE.ISO_TOL_GRADE_IT7) fundev += delta_for_fundev;
							break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_ZA:
							fundev = -0.274;
							if(iso_grade <= ISO_TOL_GRADE.ISO_TOL_GRADE_IT7) fundev += delta_for_fundev;
							break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_ZB:
							fundev = -0.360;
							if(iso_grade <= ISO_TOL_GRADE.ISO_TOL_GRADE_IT7) fundev += delta_for_fundev;
							break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_ZC:
							fundev = -0.480;
							if(iso_grade <= ISO_TOL_GRADE.ISO_TOL_GRADE_IT7) fundev += delta_for_fundev;
							break;
						default: break;
					}
					break;
				// (80, 100]
				case 11:
					// At step 11, A is 0.380, D is 0.120 and E is 0.072. J gives 0.016, 0.022 and
					// 0.034. The K constant moves to -0.003.
					switch(iso_class)
					{
						case ISO_TOL_CLASS.ISO_TOL_CLASS_A: fundev = 0.380; break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_B: fundev = 0.220; break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_C: fundev = 0.170; break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_D: fundev = 0.120; break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_E: fundev = 0.072; break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_F: fundev = 0.036; break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_G: fundev = 0.012; break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_H: fundev = 0.000; break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_JS: fundev = get_standard_tolerance(basic_size_step, iso_grade)/2.0; break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_J:
							switch(iso_grade)
							{
								case ISO_TOL_GRADE.ISO_TOL_GRADE_IT6: fundev = 0.016; break;
								case ISO_TOL_GRADE.ISO_TOL_GRADE_IT7: fundev = 0.022; break;
								case ISO_TOL_GRADE.ISO_TOL_GRADE_IT8: fundev = 0.034; break;
								default: break;
							}
							break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_K:
							// At step 11, K is -0.003 plus the correction for IT8 and finer.
							// Coarser grades return 0.0.
							if(iso_grade <= ISO_TOL_GRADE.ISO_TOL_GRADE_IT8)
								fundev = -0.003 + delta_for_fundev;
							break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_M:
							if(iso_grade <= ISO_TOL_GRADE.ISO_TOL_GRADE_IT8)
								fundev = -0.013 + delta_for_fundev;
							else fundev = -0.013;
							break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_N:
							// At step 11, N is -0.023 plus the correction for IT8 and finer, and
							// 0.0 above IT8.
							if(iso_grade <= ISO_TOL_GRADE.ISO_TOL_GRADE_IT8)
								fundev = -0.023 + delta_for_fundev;
							else fundev = 0.0;
							break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_P:
							fundev = -0.037;
							if(iso_grade <= ISO_TOL_GRADE.ISO_TOL_GRADE_IT7) fundev += delta_for_fundev;
							break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_R:
							fundev = -0.051;
							if(iso_grade <= ISO_TOL_GRADE.ISO_TOL_GRADE_IT7) fundev += delta_for_fundev;
							break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_S:
							fundev = -0.071;
							if(iso_grade <= ISO_TOL_GRADE.ISO_TOL_GRADE_IT7) fundev += delta_for_fundev;
							break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_T:
							fundev = -0.091;
							if(iso_grade <= ISO_TOL_GRADE.ISO_TOL_GRADE_IT7) fundev += delta_for_fundev;
							break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_U:
							fundev = -0.124;
							if(iso_grade <= ISO_TOL_GRADE.ISO_TOL_GRADE_IT7) fundev += delta_for_fundev;
							break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_V:
							fundev = -0.146;
							if(iso_grade <= ISO_TOL_GRADE.ISO_TOL_GRADE_IT7) fundev += delta_for_fundev;
							break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_X:
							fundev = -0.178;
							if(iso_grade <= ISO_TOL_GRADE.ISO_TOL_GRADE_IT7) fundev += delta_for_fundev;
							break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_Y:
							fundev = -0.214;
							if(iso_grade <= ISO_TOL_GRADE.ISO_TOL_GRADE_IT7) fundev += delta_for_fundev;
							break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_Z:
							fundev = -0.258;
							if(iso_grade <= ISO_TOL_GRADE.ISO_TOL_GRADE_IT7) fundev += delta_for_fundev;
							break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_ZA:
							fundev = -0.335;
							if(iso_grade <= ISO_TOL_GRADE.ISO_TOL_GRADE_IT7) fundev += delta_for_fundev;
							break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_ZB:
							fundev = -0.445;
							if(iso_grade <= ISO_TOL_GRADE.ISO_TOL_GRADE_IT7) fundev += delta_for_fundev;
							break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_ZC:
							fundev = -0.585;
							if(iso_grade <= ISO_TOL_GRADE.ISO_TOL_GRADE_IT7) fundev += delta_for_fundev;
							break;
						default: break;
					}
					break;
			// (100, 120]
				case 12:
					// Step 12 matches step 11 for D to P, J, K, M and N. A is 0.410, B is 0.240, C
					// is 0.180, R is -0.054 and ZC is -0.690.
					switch(iso_class)
					{
						case ISO_TOL_CLASS.ISO_TOL_CLASS_A: fundev = 0.410; break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_B: fundev = 0.240; break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_C: fundev = 0.180; break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_D: fundev = 0.120; break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_E: fundev = 0.072; break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_F: fundev = 0.036; break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_G: fundev = 0.012; break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_H: fundev = 0.000; break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_JS: fundev = get_standard_tolerance(basic_size_step, iso_grade)/2.0; break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_J:
							switch(iso_grade)
							{
								case ISO_TOL_GRADE.ISO_TOL_GRADE_IT6: fundev = 0.016; break;
								case ISO_TOL_GRADE.ISO_TOL_GRADE_IT7: fundev = 0.022; break;
								case ISO_TOL_GRADE.ISO_TOL_GRADE_IT8: fundev = 0.034; break;
								default: break;
							}
							break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_K:
							if(iso_grade <= ISO_TOL_GRADE.ISO_TOL_GRADE_IT8)
								fundev = -0.003 + delta_for_fundev;
							break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_M:
							if(iso_grade <= ISO_TOL_GRADE.ISO_TOL_GRADE_IT8)
								fundev = -0.013 + delta_for_fundev;
							else fundev = -0.013;
							break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_N:
							if(iso_grade <= ISO_TOL_GRADE.ISO_TOL_GRADE_IT8)
								fundev = -0.023 + delta_for_fundev;
							else fundev = 0.0;
							break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_P:
							fundev = -0.037;
							if(iso_grade <= ISO_TOL_GRADE.ISO_TOL_GRADE_IT7) fundev += delta_for_fundev;
							break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_R:
							fundev = -0.054;
							if(iso_grade <= ISO_TOL_GRADE.ISO_TOL_GRADE_IT7) fundev += delta_for_fundev;
							break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_S:
							fundev = -0.079;
							if(iso_grade <= ISO_TOL_GRADE.ISO_TOL_GRADE_IT7) fundev += delta_for_fundev;
							break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_T:
							fundev = -0.104;
							if(iso_grade <= ISO_TOL_GRADE.ISO_TOL_GRADE_IT7) fundev += delta_for_fundev;
							break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_U:
							fundev = -0.144;
							if(iso_grade <= ISO_TOL_GRADE.ISO_TOL_GRADE_IT7) fundev += delta_for_fundev;
							break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_V:
							fundev = -0.172;
							if(iso_grade <= ISO_TOL_GRADE.ISO_TOL_GRADE_IT7) fundev += delta_for_fundev;
							break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_X:
							fundev = -0.210;
							if(iso_grade <= ISO_TOL_GRADE.ISO_TOL_GRADE_IT7) fundev += delta_for_fundev;
							break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_Y:
							fundev = -0.254;
							if(iso_grade <= ISO_TOL_GRADE.ISO_TOL_GRADE_IT7) fundev += delta_for_fundev;
							break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_Z:
							fundev = -0.310;
							if(iso_grade <= ISO_TOL_GRADE.ISO_TOL_GRADE_IT7) fundev += delta_for_fundev;
							break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_ZA:
							fundev = -0.400;
							if(iso_grade <= ISO_TOL_GRADE.ISO_TOL_GRADE_IT7) fundev += delta_for_fundev;
							break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_ZB:
							fundev = -0.525;
							if(iso_grade <= ISO_TOL_GRADE.ISO_TOL_GRADE_IT7) fundev += delta_for_fundev;
							break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_ZC:
							fundev = -0.690;
							if(iso_grade <= ISO_TOL_GRADE.ISO_TOL_GRADE_IT7) fundev += delta_for_fundev;
							break;
						default: break;
					}
					break;
				// (120, 140]
				case 13:
					// At step 13, A is 0.460 and D is 0.145. J gives 0.018, 0.026 and 0.041. M is
					// -0.015 and N is -0.027 before correction.
					switch(iso_class)
					{
						case ISO_TOL_CLASS.ISO_TOL_CLASS_A: fundev = 0.460; break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_B: fundev = 0.260; break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_C: fundev = 0.200; break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_D: fundev = 0.145; break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_E: fundev = 0.085; break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_F: fundev = 0.043; break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_G: fundev = 0.014; break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_H: fundev = 0.000; break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_JS: fundev = get_standard_tolerance(basic_size_step, iso_grade)/2.0; break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_J:
							switch(iso_grade)
							{
								case ISO_TOL_GRADE.ISO_TOL_GRADE_IT6: fundev = 0.018; break;
								case ISO_TOL_GRADE.ISO_TOL_GRADE_IT7: fundev = 0.026; break;
								case ISO_TOL_GRADE.ISO_TOL_GRADE_IT8: fundev = 0.041; break;
								default: break;
							}
							break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_K:
							if(iso_grade <= ISO_TOL_GRADE.ISO_TOL_GRADE_IT8)
								fundev = -0.003 + delta_for_fundev;
							break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_M:
							// At step 13, M with IT7 gives -0.015 plus the correction. With IT9 it
							// gives exactly -0.015.
							if(iso_grade <= ISO_TOL_GRADE.ISO_TOL_GRADE_IT8)
								fundev = -0.015 + delta_for_fundev;
							else fundev = -0.015;
							break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_N:
							// At step 13, N with IT8 gives -0.027 plus the correction. With IT9 it
							// gives 0.0.
							if(iso_grade <= ISO_TOL_GRADE.ISO_TOL_GRADE_IT8)
								fundev = -0.027 + delta_for_fundev;
							else fundev = 0.0;
							break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_P:
							fundev = -0.043;
							if(iso_grade <= ISO_TOL_GRADE.ISO_TOL_GRADE_IT7) fundev += delta_for_fundev;
							break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_R:
							fundev = -0.063;
							if(iso_grade <= ISO_TOL_GRADE.ISO_TOL_GRADE_IT7) fundev += delta_for_fundev;
							break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_S:
							fundev = -0.092;
							if(iso_grade <= ISO_TOL_GRADE.ISO_TOL_GRADE_IT7) fundev += delta_for_fundev;
							break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_T:
							fundev = -0.122;
							if(iso_grade <= ISO_TOL_GRADE.ISO_TOL_GRADE_IT7) fundev += delta_for_fundev;
							break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_U:
							fundev = -0.170;
							if(iso_grade <= ISO_TOL_GRADE.ISO_TOL_GRADE_IT7) fundev += delta_for_fundev;
							break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_V:
							fundev = -0.202;
							if(iso_grade <= ISO_TOL_GRADE.ISO_TOL_GRADE_IT7) fundev += delta_for_fundev;
							break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_X:
							fundev = -0.248;
							if(iso_grade <= ISO_TOL_GRADE.ISO_TOL_GRADE_IT7) fundev += delta_for_fundev;
							break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_Y:
							fundev = -0.300;
							if(iso_grade <= ISO_TOL_GRADE.ISO_TOL_GRADE_IT7) fundev += delta_for_fundev;
							break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_Z:
							fundev = -0.365;
							if(iso_grade <= ISO_TOL_GRADE.ISO_TOL_GRADE_IT7) fundev += delta_for_fundev;
							break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_ZA:
							fundev = -0.470;
							if(iso_grade <= ISO_TOL_GRADE.ISO_TOL_GRADE_IT7) fundev += delta_for_fundev;
							break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_ZB:
							fundev = -0.620;
							if(iso_grade <= ISO_TOL_GRADE.ISO_TOL_GRADE_IT7) fundev += delta_for_fundev;
							break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_ZC:
							fundev = -0.800;
							if(iso_grade <= ISO_TOL_GRADE.ISO_TOL_GRADE_IT7) fundev += delta_for_fundev;
							break;
						default: break;
					}
					break;
				// (140, 160]
				case 14:
					// Step 14 matches step 13 for D to P and the J, K, M and N arms. A is 0.520, R
					// is -0.065 and ZC is -0.900.
					switch(iso_class)
					{
						case ISO_TOL_CLASS.ISO_TOL_CLASS_A: fundev = 0.520; break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_B: fundev = 0.280; break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_C: fundev = 0.210; break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_D: fundev = 0.145; break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_E: fundev = 0.085; break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_F: fundev = 0.043; break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_G: fundev = 0.014; break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_H: fundev = 0.000; break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_JS: fundev = get_standard_tolerance(basic_size_step, iso_grade)/2.0; break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_J:
							switch(iso_grade)
							{
								case ISO_TOL_GRADE.ISO_TOL_GRADE_IT6: fundev = 0.018; break;
								case ISO_TOL_GRADE.ISO_TOL_GRADE_IT7: fundev = 0.026; break;
								case ISO_TOL_GRADE.ISO_TOL_GRADE_IT8: fundev = 0.041; break;
								default: break;
							}
							break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_K:
							if(iso_grade <= ISO_TOL_GRADE.ISO_TOL_GRADE_IT8)
								fundev = -0.003 + delta_for_fundev;
							break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_M:
							if(iso_grade <= ISO_TOL_GRADE.ISO_TOL_GRADE_IT8)
								fundev = -0.015 + delta_for_fundev;
							else fundev = -0.015;
							break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_N:
							if(iso_grade <= ISO_TOL_GRADE.ISO_TOL_GRADE_IT8)
								fundev = -0.027 + delta_for_fundev;
							else fundev = 0.0;
							break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_P:
							fundev = -0.043;
							if(iso_grade <= ISO_TOL_GRADE.ISO_TOL_GRADE_IT7) fundev += delta_for_fundev;
							break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_R:
							fundev = -0.065;
							if(iso_grade <= ISO_TOL_GRADE.ISO_TOL_GRADE_IT7) fundev += delta_for_fundev;
							break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_S:
							fundev = -0.100;
							if(iso_grade <= ISO_TOL_GRADE.ISO_TOL_GRADE_IT7) fundev += delta_for_fundev;
							break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_T:
							fundev = -0.134;
							if(iso_grade <= ISO_TOL_GRADE.ISO_TOL_GRADE_IT7) fundev += delta_for_fundev;
							break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_U:
							fundev = -0.190;
							if(iso_grade <= ISO_TOL_GRADE.ISO_TOL_GRADE_IT7) fundev += delta_for_fundev;
							break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_V:
							fundev = -0.228;
							if(iso_grade <= ISO_TOL_GRADE.ISO_TOL_GRADE_IT7) fundev += delta_for_fundev;
							break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_X:
							fundev = -0.280;
							if(iso_grade <= ISO_TOL_GRADE.ISO_TOL_GRADE_IT7) fundev += delta_for_fundev;
							break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_Y:
							fundev = -0.340;
							if(iso_grade <= ISO_TOL_GRADE.ISO_TOL_GRADE_IT7) fundev += delta_for_fundev;
							break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_Z:
							fundev = -0.415;
							if(iso_grade <= ISO_TOL_GRADE.ISO_TOL_GRADE_IT7) fundev += delta_for_fundev;
							break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_ZA:
							fundev = -0.535;
							if(iso_grade <= ISO_TOL_GRADE.ISO_TOL_GRADE_IT7) fundev += delta_for_fundev;
							break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_ZB:
							fundev = -0.700;
							if(iso_grade <= ISO_TOL_GRADE.ISO_TOL_GRADE_IT7) fundev += delta_for_fundev;
							break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_ZC:
							fundev = -0.900;
							if(iso_grade <= ISO_TOL_GRADE.ISO_TOL_GRADE_IT7) fundev += delta_for_fundev;
							break;
						default: break;
					}
					break;
				// (160, 180]
				case 15:
					// Step 15 also matches step 13 for D to P and J, K, M and N. A is 0.580, R is
					// -0.068 and ZC is -1.000.
					switch(iso_class)
					{
						case ISO_TOL_CLASS.ISO_TOL_CLASS_A: fundev = 0.580; break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_B: fundev = 0.310; break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_C: fundev = 0.230; break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_D: fundev = 0.145; break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_E: fundev = 0.085; break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_F: fundev = 0.043; break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_G: fundev = 0.014; break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_H: fundev = 0.000; break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_JS: fundev = get_standard_tolerance(basic_size_step, iso_grade)/2.0; break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_J:
							switch(iso_grade)
							{
								case ISO_TOL_GRADE.ISO_TOL_GRADE_IT6: fundev = 0.018; break;
								case ISO_TOL_GRADE.ISO_TOL_GRADE_IT7: fundev = 0.026; break;
								case ISO_TOL_GRADE.ISO_TOL_GRADE_IT8: fundev = 0.041; break;
								default: break;
							}
							break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_K:
							if(iso_grade <= ISO_TOL_GRADE.ISO_TOL_GRADE_IT8)
								fundev = -0.003 + delta_for_fundev;
							break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_M:
							if(iso_grade <= ISO_TOL_GRADE.ISO_TOL_GRADE_IT8)
								fundev = -0.015 + delta_for_fundev;
							else fundev = -0.015;
							break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_N:
							if(iso_grade <= ISO_TOL_GRADE.ISO_TOL_GRADE_IT8)
								fundev = -0.027 + delta_for_fundev;
							else fundev = 0.0;
							break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_P:
							fundev = -0.043;
							if(iso_grade <= ISO_TOL_GRADE.ISO_TOL_GRADE_IT7) fundev += delta_for_fundev;
							break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_R:
							fundev = -0.068;
							if(iso_grade <= ISO_TOL_GRADE.ISO_TOL_GRADE_IT7) fundev += delta_for_fundev;
							break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_S:
							fundev = -0.108;
							if(iso_grade <= ISO_TOL_GRADE.ISO_TOL_GRADE_IT7) fundev += delta_for_fundev;
							break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_T:
							fundev = -0.146;
							if(iso_grade <= ISO_TOL_GRADE.ISO_TOL_GRADE_IT7) fundev += delta_for_fundev;
							break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_U:
							fundev = -0.210;
							if(iso_grade <= ISO_TOL_GRADE.ISO_TOL_GRADE_IT7) fundev += delta_for_fundev;
							break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_V:
							fundev = -0.252;
							if(iso_grade <= ISO_TOL_GRADE.ISO_TOL_GRADE_IT7) fundev += delta_for_fundev;
							break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_X:
							fundev = -0.310;
							if(iso_grade <= ISO_TOL_GRADE.ISO_TOL_GRADE_IT7) fundev += delta_for_fundev;
							break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_Y:
							fundev = -0.380;
							if(iso_grade <= ISO_TOL_GRADE.ISO_TOL_GRADE_IT7) fundev += delta_for_fundev;
							break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_Z:
							fundev = -0.465;
							if(iso_grade <= ISO_TOL_GRADE.ISO_TOL_GRADE_IT7) fundev += delta_for_fundev;
							break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_ZA:
							fundev = -0.600;
							if(iso_grade <= ISO_TOL_GRADE.ISO_TOL_GRADE_IT7) fundev += delta_for_fundev;
							break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_ZB:
							fundev = -0.780;
							if(iso_grade <= ISO_TOL_GRADE.ISO_TOL_GRADE_IT7) fundev += delta_for_fundev;
							break;
						// At step 15, ZC is the first constant whose size reaches 1.000. At IT7
						// and finer, the correction is added to that value.
						case ISO_TOL_CLASS.ISO_TOL_CLASS_ZC:
							fundev = -1.000;
							if(iso_grade <= ISO_TOL_GRADE.ISO_TOL_GRADE_IT7) fundev += delta_for_fundev;
							break;
						default: break;
					}
					break;
				// (180, 200]
				case 16:
					// At step 16, A is 0.660 and D is 0.170. J gives 0.022, 0.030 and 0.047. K
					// moves to -0.004, M to -0.017 and N to -0.031.
					switch(iso_class)
					{
						case ISO_TOL_CLASS.ISO_TOL_CLASS_A: fundev = 0.660; break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_B: fundev = 0.340; break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_C: fundev = 0.240; break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_D: fundev = 0.170; break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_E: fundev = 0.100; break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_F: fundev = 0.050; break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_G: fundev = 0.015; break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_H: fundev = 0.000; break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_JS: fundev = get_standard_tolerance(basic_size_step, iso_grade)/2.0; break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_J:
							switch(iso_grade)
							{
								case ISO_TOL_GRADE.ISO_TOL_GRADE_IT6: fundev = 0.022; break;
								case ISO_TOL_GRADE.ISO_TOL_GRADE_IT7: fundev = 0.030; break;
								case ISO_TOL_GRADE.ISO_TOL_GRADE_IT8: fundev = 0.047; break;
								default: break;
							}
							break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_K:
							// At step 16, K is -0.004 plus the correction for IT8 and finer. Above
							// IT8 it returns 0.0.
							if(iso_grade <= ISO_TOL_GRADE.ISO_TOL_GRADE_IT8)
								fundev = -0.004 + delta_for_fundev;
							break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_M:
							if(iso_grade <= ISO_TOL_GRADE.ISO_TOL_GRADE_IT8)
								fundev = -0.017 + delta_for_fundev;
							else fundev = -0.017;
							break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_N:
							if(iso_grade <= ISO_TOL_GRADE.ISO_TOL_GRADE_IT8)
								fundev = -0.031 + delta_for_fundev;
							else fundev = 0.0;
							break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_P:
							fundev = -0.050;
							if(iso_grade <= ISO_TOL_GRADE.ISO_TOL_GRADE_IT7) fundev += delta_for_fundev;
							break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_R:
							fundev = -0.077;
							if(iso_grade <= ISO_TOL_GRADE.ISO_TOL_GRADE_IT7) fundev += delta_for_fundev;
							break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_S:
							fundev = -0.122;
							if(iso_grade <= ISO_TOL_GRADE.ISO_TOL_GRADE_IT7) fundev += delta_for_fundev;
							break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_T:
							fundev = -0.166;
							if(iso_grade <= ISO_TOL_GRADE.ISO_TOL_GRADE_IT7) fundev += delta_for_fundev;
							break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_U:
							fundev = -0.236;
							if(iso_grade <= ISO_TOL_GRADE.ISO_TOL_GRADE_IT7) fundev += delta_for_fundev;
							break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_V:
							fundev = -0.284;
							if(iso_grade <= ISO_TOL_GRADE.ISO_TOL_GRADE_IT7) fundev += delta_for_fundev;
							break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_X:
							fundev = -0.350;
							if(iso_grade <= ISO_TOL_GRADE.ISO_TOL_GRADE_IT7) fundev += delta_for_fundev;
							break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_Y:
							fundev = -0.425;
							if(iso_grade <= ISO_TOL_GRADE.ISO_TOL_GRADE_IT7) fundev += delta_for_fundev;
							break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_Z:
							fundev = -0.520;
							if(iso_grade <= ISO_TOL_GRADE.ISO_TOL_GRADE_IT7) fundev += delta_for_fundev;
							break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_ZA:
							fundev = -0.670;
							if(iso_grade <= ISO_TOL_GRADE.ISO_TOL_GRADE_IT7) fundev += delta_for_fundev;
							break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_ZB:
							fundev = -0.880;
							if(iso_grade <= ISO_TOL_GRADE.ISO_TOL_GRADE_IT7) fundev += delta_for_fundev;
							break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_ZC:
							fundev = -1.150;
							if(iso_grade <= ISO_TOL_GRADE.ISO_TOL_GRADE_IT7) fundev += delta_for_fundev;
							break;
						default: break;
					}
					break;
				// (200, 225]
				case 17:
					// Step 17 matches step 16 for D to P and J, K, M and N. A is 0.740, R is
					// -0.080 and ZC is -1.250.
					switch(iso_class)
					{
						case ISO_TOL_CLASS.ISO_TOL_CLASS_A: fundev = 0.740; break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_B: fundev = 0.380; break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_C: fundev = 0.260; break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_D: fundev = 0.170; break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_E: fundev = 0.100; break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_F: fundev = 0.050; break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_G: fundev = 0.015; break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_H: fundev = 0.000; break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_JS: fundev = get_standard_tolerance(basic_size_step, iso_grade)/2.0; break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_J:
							switch(iso_grade)
							{
								case ISO_TOL_GRADE.ISO_TOL_GRADE_IT6: fundev = 0.022; break;
								case ISO_TOL_GRADE.ISO_TOL_GRADE_IT7: fundev = 0.030; break;
								case ISO_TOL_GRADE.ISO_TOL_GRADE_IT8: fundev = 0.047; break;
								default: break;
							}
							break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_K:
							if(iso_grade <= ISO_TOL_GRADE.ISO_TOL_GRADE_IT8)
								fundev = -0.004 + delta_for_fundev;
							break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_M:
							if(iso_grade <= ISO_TOL_GRADE.ISO_TOL_GRADE_IT8)
								fundev = -0.017 + delta_for_fundev;
							else fundev = -0.017;
							break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_N:
							if(iso_grade <= ISO_TOL_GRADE.ISO_TOL_GRADE_IT8)
								fundev = -0.031 + delta_for_fundev;
							else fundev = 0.0;
							break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_P:
							fundev = -0.050;
							if(iso_grade <= ISO_TOL_GRADE.ISO_TOL_GRADE_IT7) fundev += delta_for_fundev;
							break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_R:
							fundev = -0.080;
							if(iso_grade <= ISO_TOL_GRADE.ISO_TOL_GRADE_IT7) fundev += delta_for_fundev;
							break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_S:
							fundev = -0.130;
							if(iso_grade <= ISO_TOL_GRADE.ISO_TOL_GRADE_IT7) fundev += delta_for_fundev;
							break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_T:
							fundev = -0.180;
							if(iso_grade <= ISO_TOL_GRADE.ISO_TOL_GRADE_IT7) fundev += delta_for_fundev;
							break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_U:
							fundev = -0.258;
							if(iso_grade <= ISO_TOL_GRADE.ISO_TOL_GRADE_IT7) fundev += delta_for_fundev;
							break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_V:
							fundev = -0.310;
							if(iso_grade <= ISO_TOL_GRADE.ISO_TOL_GRADE_IT7) fundev += delta_for_fundev;
							break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_X:
							fundev = -0.385;
							if(iso_grade <= ISO_TOL_GRADE.ISO_TOL_GRADE_IT7) fundev += delta_for_fundev;
							break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_Y:
							fundev = -0.470;
							if(iso_grade <= ISO_TOL_GRADE.ISO_TOL_GRADE_IT7) fundev += delta_for_fundev;
							break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_Z:
							fundev = -0.575;
							if(iso_grade <= ISO_TOL_GRADE.ISO_TOL_GRADE_IT7) fundev += delta_for_fundev;
							break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_ZA:
							fundev = -0.740;
							if(iso_grade <= ISO_TOL_GRADE.ISO_TOL_GRADE_IT7) fundev += delta_for_fundev;
							break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_ZB:
							fundev = -0.960;
							if(iso_grade <= ISO_TOL_GRADE.ISO_TOL_GRADE_IT7) fundev += delta_for_fundev;
							break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_ZC:
							fundev = -1.250;
							if(iso_grade <= ISO_TOL_GRADE.ISO_TOL_GRADE_IT7) fundev += delta_for_fundev;
							break;
						default: break;
					}
					break;
				// (225, 250]
				case 18:
					// Step 18 matches step 16 for D to P and J, K, M and N. A is 0.820, R is
					// -0.084 and ZC is -1.350.
					switch(iso_class)
					{
						case ISO_TOL_CLASS.ISO_TOL_CLASS_A: fundev = 0.820; break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_B: fundev = 0.420; break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_C: fundev = 0.280; break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_D: fundev = 0.170; break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_E: fundev = 0.100; break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_F: fundev = 0.050; break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_G: fundev = 0.015; break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_H: fundev = 0.000; break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_JS: fundev = get_standard_tolerance(basic_size_step, iso_grade)/2.0; break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_J:
							switch(iso_grade)
							{
								case ISO_TOL_GRADE.ISO_TOL_GRADE_IT6: fundev = 0.022; break;
								case ISO_TOL_GRADE.ISO_TOL_GRADE_IT7: fundev = 0.030; break;
								case ISO_TOL_GRADE.ISO_TOL_GRADE_IT8: fundev = 0.047; break;
								default: break;
							}
							break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_K:
							if(iso_grade <= ISO_TOL_GRADE.ISO_TOL_GRADE_IT8)
								fundev = -0.004 + delta_for_fundev;
							break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_M:
							if(iso_grade <= ISO_TOL_GRADE.ISO_TOL_GRADE_IT8)
								fundev = -0.017 + delta_for_fundev;
							else fundev = -0.017;
							break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_N:
							if(iso_grade <= ISO_TOL_GRADE.ISO_TOL_GRADE_IT8)
								fundev = -0.031 + delta_for_fundev;
							else fundev = 0.0;
							break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_P:
							fundev = -0.050;
							if(iso_grade <= ISO_TOL_GRADE.ISO_TOL_GRADE_IT7) fundev += delta_for_fundev;
							break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_R:
							fundev = -0.084;
							if(iso_grade <= ISO_TOL_GRADE.ISO_TOL_GRADE_IT7) fundev += delta_for_fundev;
							break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_S:
							fundev = -0.140;
							if(iso_grade <= ISO_TOL_GRADE.ISO_TOL_GRADE_IT7) fundev += delta_for_fundev;
							break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_T:
							fundev = -0.196;
							if(iso_grade <= ISO_TOL_GRADE.ISO_TOL_GRADE_IT7) fundev += delta_for_fundev;
							break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_U:
							fundev = -0.284;
							if(iso_grade <= ISO_TOL_GRADE.ISO_TOL_GRADE_IT7) fundev += delta_for_fundev;
							break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_V:
							fundev = -0.340;
							if(iso_grade <= ISO_TOL_GRADE.ISO_TOL_GRADE_IT7) fundev += delta_for_fundev;
							break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_X:
							fundev = -0.425;
							if(iso_grade <= ISO_TOL_GRADE.ISO_TOL_GRADE_IT7) fundev += delta_for_fundev;
							break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_Y:
							fundev = -0.520;
							if(iso_grade <= ISO_TOL_GRADE.ISO_TOL_GRADE_IT7) fundev += delta_for_fundev;
							break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_Z:
							fundev = -0.640;
							if(iso_grade <= ISO_TOL_GRADE.ISO_TOL_GRADE_IT7) fundev += delta_for_fundev;
							break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_ZA:
							fundev = -0.820;
							if(iso_grade <= ISO_TOL_GRADE.ISO_TOL_GRADE_IT7) fundev += delta_for_fundev;
							break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_ZB:
							fundev = -1.050;
							if(iso_grade <= ISO_TOL_GRADE.ISO_TOL_GRADE_IT7) fundev += delta_for_fundev;
							break;
						// At step 18, ZC is -1.350, with the correction added only at IT7 and
						// finer.
						case ISO_TOL_CLASS.ISO_TOL_CLASS_ZC:
							fundev = -1.350;
							if(iso_grade <= ISO_TOL_GRADE.ISO_TOL_GRADE_IT7) fundev += delta_for_fundev;
							break;
						default: break;
					}
					break;
				// (250, 280]
				case 19:
					// At step 19, A is 0.920 and D is 0.190. J gives 0.025, 0.036 and 0.055. K
					// stays at -0.004, while M moves to -0.020 and N to -0.034.
					switch(iso_class)
					{
						case ISO_TOL_CLASS.ISO_TOL_CLASS_A: fundev = 0.920; break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_B: fundev = 0.480; break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_C: fundev = 0.300; break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_D: fundev = 0.190; break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_E: fundev = 0.110; break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_F: fundev = 0.056; break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_G: fundev = 0.017; break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_H: fundev = 0.000; break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_JS: fundev = get_standard_tolerance(basic_size_step, iso_grade)/2.0; break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_J:
							switch(iso_grade)
							{
								case ISO_TOL_GRADE.ISO_TOL_GRADE_IT6: fundev = 0.025; break;
								case ISO_TOL_GRADE.ISO_TOL_GRADE_IT7: fundev = 0.036; break;
								case ISO_TOL_GRADE.ISO_TOL_GRADE_IT8: fundev = 0.055; break;
								default: break;
							}
							break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_K:
							if(iso_grade <= ISO_TOL_GRADE.ISO_TOL_GRADE_IT8)
								fundev = -0.004 + delta_for_fundev;
							break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_M:
							// At step 19, M with IT8 gives -0.020 plus the correction. With IT10
							// it gives exactly -0.020.
							if(iso_grade <= ISO_TOL_GRADE.ISO_TOL_GRADE_IT8)
								fundev = -0.020 + delta_for_fundev;
							else fundev = -0.020;
							break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_N:
							if(iso_grade <= ISO_TOL_GRADE.ISO_TOL_GRADE_IT8)
								fundev = -0.034 + delta_for_fundev;
							else fundev = 0.0;
							break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_P:
							fundev = -0.056;
							if(iso_grade <= ISO_TOL_GRADE.ISO_TOL_GRADE_IT7) fundev += delta_for_fundev;
							break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_R:
							fundev = -0.094;
							if(iso_grade <= ISO_TOL_GRADE.ISO_TOL_GRADE_IT7) fundev += delta_for_fundev;
							break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_S:
							fundev = -0.158;
							if(iso_grade <= ISO_TOL_GRADE.ISO_TOL_GRADE_IT7) fundev += delta_for_fundev;
							break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_T:
							fundev = -0.218;
							if(iso_grade <= ISO_TOL_GRADE.ISO_TOL_GRADE_IT7) fundev += delta_for_fundev;
							break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_U:
							fundev = -0.315;
							if(iso_grade <= ISO_TOL_GRADE.ISO_TOL_GRADE_IT7) fundev += delta_for_fundev;
							break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_V:
							fundev = -0.385;
							if(iso_grade <= ISO_TOL_GRADE.ISO_TOL_GRADE_IT7) fundev += delta_for_fundev;
							break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_X:
							fundev = -0.475;
							if(iso_grade <= ISO_TOL_GRADE.ISO_TOL_GRADE_IT7) fundev += delta_for_fundev;
							break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_Y:
							fundev = -0.580;
							if(iso_grade <= ISO_TOL_GRADE.ISO_TOL_GRADE_IT7) fundev += delta_for_fundev;
							break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_Z:
							fundev = -0.710;
							if(iso_grade <= ISO_TOL_GRADE.ISO_TOL_GRADE_IT7) fundev += delta_for_fundev;
							break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_ZA:
							fundev = -0.920;
							if(iso_grade <= ISO_TOL_GRADE.ISO_TOL_GRADE_IT7) fundev += delta_for_fundev;
							break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_ZB:
							fundev = -1.200;
							if(iso_grade <= ISO_TOL_GRADE.ISO_TOL_GRADE_IT7) fundev += delta_for_fundev;
							break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_ZC:
							fundev = -1.550;
							if(iso_grade <= ISO_TOL_GRADE.ISO_TOL_GRADE_IT7) fundev += delta_for_fundev;
							break;
						default: break;
					}
					break;
				// (280, 315]
				case 20:
					// Step 20 matches step 19 for D to P and J, K, M and N. A reaches 1.050, R is
					// -0.098 and ZC is -1.700.
					switch(iso_class)
					{
						case ISO_TOL_CLASS.ISO_TOL_CLASS_A: fundev = 1.050; break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_B: fundev = 0.540; break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_C: fundev = 0.330; break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_D: fundev = 0.190; break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_E: fundev = 0.110; break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_F: fundev = 0.056; break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_G: fundev = 0.017; break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_H: fundev = 0.000; break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_JS: fundev = get_standard_tolerance(basic_size_step, iso_grade)/2.0; break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_J:
							switch(iso_grade)
							{
								case ISO_TOL_GRADE.ISO_TOL_GRADE_IT6: fundev = 0.025; break;
								case ISO_TOL_GRADE.ISO_TOL_GRADE_IT7: fundev = 0.036; break;
								case ISO_TOL_GRADE.ISO_TOL_GRADE_IT8: fundev = 0.055; break;
								default: break;
							}
							break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_K:
							if(iso_grade <= ISO_TOL_GRADE.ISO_TOL_GRADE_IT8)
								fundev = -0.004 + delta_for_fundev;
							break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_M:
							if(iso_grade <= ISO_TOL_GRADE.ISO_TOL_GRADE_IT8)
								fundev = -0.020 + delta_for_fundev;
							else fundev = -0.020;
							break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_N:
							if(iso_grade <= ISO_TOL_GRADE.ISO_TOL_GRADE_IT8)
								fundev = -0.034 + delta_for_fundev;
							else fundev = 0.0;
							break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_P:
							fundev = -0.056;
							if(iso_grade <= ISO_TOL_GRADE.ISO_TOL_GRADE_IT7) fundev += delta_for_fundev;
							break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_R:
							fundev = -0.098;
							if(iso_grade <= ISO_TOL_GRADE.ISO_TOL_GRADE_IT7) fundev += delta_for_fundev;
							break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_S:
							fundev = -0.170;
							if(iso_grade <= ISO_TOL_GRADE.ISO_TOL_GRADE_IT7) fundev += delta_for_fundev;
							break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_T:
							fundev = -0.240;
							if(iso_grade <= ISO_TOL_GRADE.ISO_TOL_GRADE_IT7) fundev += delta_for_fundev;
							break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_U:
							fundev = -0.350;
							if(iso_grade <= ISO_TOL_GRADE.ISO_TOL_GRADE_IT7) fundev += delta_for_fundev;
							break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_V:
							fundev = -0.425;
							if(iso_grade <= ISO_TOL_GRADE.ISO_TOL_GRADE_IT7) fundev += delta_for_fundev;
							break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_X:
							fundev = -0.525;
							if(iso_grade <= ISO_TOL_GRADE.ISO_TOL_GRADE_IT7) fundev += delta_for_fundev;
							break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_Y:
							fundev = -0.650;
							if(iso_grade <= ISO_TOL_GRADE.ISO_TOL_GRADE_IT7) fundev += delta_for_fundev;
							break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_Z:
							fundev = -0.790;
							if(iso_grade <= ISO_TOL_GRADE.ISO_TOL_GRADE_IT7) fundev += delta_for_fundev;
							break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_ZA:
							fundev = -1.000;
							if(iso_grade <= ISO_TOL_GRADE.ISO_TOL_GRADE_IT7) fundev += delta_for_fundev;
							break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_ZB:
							fundev = -1.300;
							if(iso_grade <= ISO_TOL_GRADE.ISO_TOL_GRADE_IT7) fundev += delta_for_fundev;
							break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_ZC:
							fundev = -1.700;
							if(iso_grade <= ISO_TOL_GRADE.ISO_TOL_GRADE_IT7) fundev += delta_for_fundev;
							break;
						default: break;
					}
					break;
				// (315, 355]
				case 21:
					// At step 21, A is 1.200 and D is 0.210. J gives 0.029, 0.039 and 0.060. K
					// stays at -0.004, M is -0.021 and N is -0.037.
					switch(iso_class)
					{
						case ISO_TOL_CLASS.ISO_TOL_CLASS_A: fundev = 1.200; break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_B: fundev = 0.600; break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_C: fundev = 0.360; break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_D: fundev = 0.210; break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_E: fundev = 0.125; break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_F: fundev = 0.062; break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_G: fundev = 0.018; break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_H: fundev = 0.000; break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_JS: fundev = get_standard_tolerance(basic_size_step, iso_grade)/2.0; break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_J:
							switch(iso_grade)
							{
								case ISO_TOL_GRADE.ISO_TOL_GRADE_IT6: fundev = 0.029; break;
								case ISO_TOL_GRADE.ISO_TOL_GRADE_IT7: fundev = 0.039; break;
								case ISO_TOL_GRADE.ISO_TOL_GRADE_IT8: fundev = 0.060; break;
								default: break;
							}
							break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_K:
							// K at step 21 still starts from -0.004 and returns 0.0 above IT8.
							if(iso_grade <= ISO_TOL_GRADE.ISO_TOL_GRADE_IT8)
								fundev = -0.004 + delta_for_fundev;
							break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_M:
							if(iso_grade <= ISO_TOL_GRADE.ISO_TOL_GRADE_IT8)
								fundev = -0.021 + delta_for_fundev;
							else fundev = -0.021;
							break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_N:
							if(iso_grade <= ISO_TOL_GRADE.ISO_TOL_GRADE_IT8)
								fundev = -0.037 + delta_for_fundev;
							else fundev = 0.0;
							break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_P:
							fundev = -0.062;
							if(iso_grade <= ISO_TOL_GRADE.ISO_TOL_GRADE_IT7) fundev += delta_for_fundev;
							break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_R:
							fundev = -0.108;
							if(iso_grade <= ISO_TOL_GRADE.ISO_TOL_GRADE_IT7) fundev += delta_for_fundev;
							break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_S:
							fundev = -0.190;
							if(iso_grade <= ISO_TOL_GRADE.ISO_TOL_GRADE_IT7) fundev += delta_for_fundev;
							break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_T:
							fundev = -0.268;
							if(iso_grade <= ISO_TOL_GRADE.ISO_TOL_GRADE_IT7) fundev += delta_for_fundev;
							break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_U:
							fundev = -0.390;
							if(iso_grade <= ISO_TOL_GRADE.ISO_TOL_GRADE_IT7) fundev += delta_for_fundev;
							break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_V:
							fundev = -0.475;
							if(iso_grade <= ISO_TOL_GRADE.ISO_TOL_GRADE_IT7) fundev += delta_for_fundev;
							break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_X:
							fundev = -0.590;
							if(iso_grade <= ISO_TOL_GRADE.ISO_TOL_GRADE_IT7) fundev += delta_for_fundev;
							break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_Y:
							fundev = -0.730;
							if(iso_grade <= ISO_TOL_GRADE.ISO_TOL_GRADE_IT7) fundev += delta_for_fundev;
							break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_Z:
							fundev = -0.900;
							if(iso_grade <= ISO_TOL_GRADE.ISO_TOL_GRADE_IT7) fundev += delta_for_fundev;
							break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_ZA:
							fundev = -1.150;
							if(iso_grade <= ISO_TOL_GRADE.ISO_TOL_GRADE_IT7) fundev += delta_for_fundev;
							break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_ZB:
							fundev = -1.500;
							if(iso_grade <= ISO_TOL_GRADE.ISO_TOL_GRADE_IT7) fundev += delta_for_fundev;
							break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_ZC:
							fundev = -1.900;
							if(iso_grade <= ISO_TOL_GRADE.ISO_TOL_GRADE_IT7) fundev += delta_for_fundev;
							break;
						default: break;
					}
					break;
				// (355, 400]
				case 22:
					// Step 22 matches step 21 for D to P and J, K, M and N. A is 1.350, R is
					// -0.114 and ZC is -2.100.
					switch(iso_class)
					{
						case ISO_TOL_CLASS.ISO_TOL_CLASS_A: fundev = 1.350; break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_B: fundev = 0.680; break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_C: fundev = 0.400; break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_D: fundev = 0.210; break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_E: fundev = 0.125; break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_F: fundev = 0.062; break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_G: fundev = 0.018; break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_H: fundev = 0.000; break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_JS: fundev = get_standard_tolerance(basic_size_step, iso_grade)/2.0; break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_J:
							switch(iso_grade)
							{
								case ISO_TOL_GRADE.ISO_TOL_GRADE_IT6: fundev = 0.029; break;
								case ISO_TOL_GRADE.ISO_TOL_GRADE_IT7: fundev = 0.039; break;
								case ISO_TOL_GRADE.ISO_TOL_GRADE_IT8: fundev = 0.060; break;
								default: break;
							}
							break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_K:
							if(iso_grade <= ISO_TOL_GRADE.ISO_TOL_GRADE_IT8)
								fundev = -0.004 + delta_for_fundev;
							break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_M:
							if(iso_grade <= ISO_TOL_GRADE.ISO_TOL_GRADE_IT8)
								fundev = -0.021 + delta_for_fundev;
							else fundev = -0.021;
							break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_N:
							if(iso_grade <= ISO_TOL_GRADE.ISO_TOL_GRADE_IT8)
								fundev = -0.037 + delta_for_fundev;
							else fundev = 0.0;
							break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_P:
							fundev = -0.062;
							if(iso_grade <= ISO_TOL_GRADE.ISO_TOL_GRADE_IT7) fundev += delta_for_fundev;
							break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_R:
							fundev = -0.114;
							if(iso_grade <= ISO_TOL_GRADE.ISO_TOL_GRADE_IT7) fundev += delta_for_fundev;
							break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_S:
							fundev = -0.208;
							if(iso_grade <= ISO_TOL_GRADE.ISO_TOL_GRADE_IT7) fundev += delta_for_fundev;
							break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_T:
							fundev = -0.294;
							if(iso_grade <= ISO_TOL_GRADE.ISO_TOL_GRADE_IT7) fundev += delta_for_fundev;
							break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_U:
							fundev = -0.435;
							if(iso_grade <= ISO_TOL_GRADE.ISO_TOL_GRADE_IT7) fundev += delta_for_fundev;
							break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_V:
							fundev = -0.530;
							if(iso_grade <= ISO_TOL_GRADE.ISO_TOL_GRADE_IT7) fundev += delta_for_fundev;
							break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_X:
							fundev = -0.660;
							if(iso_grade <= ISO_TOL_GRADE.ISO_TOL_GRADE_IT7) fundev += delta_for_fundev;
							break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_Y:
							fundev = -0.820;
							if(iso_grade <= ISO_TOL_GRADE.ISO_TOL_GRADE_IT7) fundev += delta_for_fundev;
							break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_Z:
							fundev = -1.000;
							if(iso_grade <= ISO_TOL_GRADE.ISO_TOL_GRADE_IT7) fundev += delta_for_fundev;
							break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_ZA:
							fundev = -1.300;
							if(iso_grade <= ISO_TOL_GRADE.ISO_TOL_GRADE_IT7) fundev += delta_for_fundev;
							break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_ZB:
							fundev = -1.650;
							if(iso_grade <= ISO_TOL_GRADE.ISO_TOL_GRADE_IT7) fundev += delta_for_fundev;
							break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_ZC:
							fundev = -2.100;
							if(iso_grade <= ISO_TOL_GRADE.ISO_TOL_GRADE_IT7) fundev += delta_for_fundev;
							break;
						default: break;
					}
					break;
				// (400, 450]
				case 23:
					// At step 23, A is 1.500 and D is 0.230. J gives 0.033, 0.043 and 0.066. K
					// moves to -0.005, M to -0.023 and N to -0.040.
					switch(iso_class)
					{
						case ISO_TOL_CLASS.ISO_TOL_CLASS_A: fundev = 1.500; break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_B: fundev = 0.760; break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_C: fundev = 0.440; break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_D: fundev = 0.230; break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_E: fundev = 0.135; break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_F: fundev = 0.068; break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_G: fundev = 0.020; break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_H: fundev = 0.000; break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_JS: fundev = get_standard_tolerance(basic_size_step, iso_grade)/2.0; break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_J:
							switch(iso_grade)
							{
								case ISO_TOL_GRADE.ISO_TOL_GRADE_IT6: fundev = 0.033; break;
								case ISO_TOL_GRADE.ISO_TOL_GRADE_IT7: fundev = 0.043; break;
								case ISO_TOL_GRADE.ISO_TOL_GRADE_IT8: fundev = 0.066; break;
								default: break;
							}
							break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_K:
							// At step 23, K is -0.005 plus the correction for IT8 and finer.
							// Coarser grades keep 0.0.
							if(iso_grade <= ISO_TOL_GRADE.ISO_TOL_GRADE_IT8)
								fundev = -0.005 + delta_for_fundev;
							break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_M:
							if(iso_grade <= ISO_TOL_GRADE.ISO_TOL_GRADE_IT8)
								fundev = -0.023 + delta_for_fundev;
							else fundev = -0.023;
							break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_N:
							if(iso_grade <= ISO_TOL_GRADE.ISO_TOL_GRADE_IT8)
								fundev = -0.040 + delta_for_fundev;
							else fundev = 0.0;
							break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_P:
							fundev = -0.068;
							if(iso_grade <= ISO_TOL_GRADE.ISO_TOL_GRADE_IT7) fundev += delta_for_fundev;
							break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_R:
							fundev = -0.126;
							if(iso_grade <= ISO_TOL_GRADE.ISO_TOL_GRADE_IT7) fundev += delta_for_fundev;
							break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_S:
							fundev = -0.232;
							if(iso_grade <= ISO_TOL_GRADE.ISO_TOL_GRADE_IT7) fundev += delta_for_fundev;
							break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_T:
							fundev = -0.330;
							if(iso_grade <= ISO_TOL_GRADE.ISO_TOL_GRADE_IT7) fundev += delta_for_fundev;
							break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_U:
							fundev = -0.490;
							if(iso_grade <= ISO_TOL_GRADE.ISO_TOL_GRADE_IT7) fundev += delta_for_fundev;
							break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_V:
							fundev = -0.595;
							if(iso_grade <= ISO_TOL_GRADE.ISO_TOL_GRADE_IT7) fundev += delta_for_fundev;
							break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_X:
							fundev = -0.740;
							if(iso_grade <= ISO_TOL_GRADE.ISO_TOL_GRADE_IT7) fundev += delta_for_fundev;
							break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_Y:
							fundev = -0.920;
							if(iso_grade <= ISO_TOL_GRADE.ISO_TOL_GRADE_IT7) fundev += delta_for_fundev;
							break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_Z:
							fundev = -1.100;
							if(iso_grade <= ISO_TOL_GRADE.ISO_TOL_GRADE_IT7) fundev += delta_for_fundev;
							break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_ZA:
							fundev = -1.450;
							if(iso_grade <= ISO_TOL_GRADE.ISO_TOL_GRADE_IT7) fundev += delta_for_fundev;
							break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_ZB:
							fundev = -1.850;
							if(iso_grade <= ISO_TOL_GRADE.ISO_TOL_GRADE_IT7) fundev += delta_for_fundev;
							break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_ZC:
							fundev = -2.400;
							if(iso_grade <= ISO_TOL_GRADE.ISO_TOL_GRADE_IT7) fundev += delta_for_fundev;
							break;
						default: break;
					}
					break;
				// (450, 500]
				case 24:
					// Step 24 matches step 23 for D to P and J, K, M and N. A is 1.650, R is
					// -0.132 and ZC is -2.600. It is the last step with the full letter set.
					switch(iso_class)
					{
						case ISO_TOL_CLASS.ISO_TOL_CLASS_A: fundev = 1.650; break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_B: fundev = 0.840; break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_C: fundev = 0.480; break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_D: fundev = 0.230; break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_E: fundev = 0.135; break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_F: fundev = 0.068; break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_G: fundev = 0.020; break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_H: fundev = 0.000; break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_JS: fundev = get_standard_tolerance(basic_size_step, iso_grade)/2.0; break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_J:
							switch(iso_grade)
							{
								case ISO_TOL_GRADE.ISO_TOL_GRADE_IT6: fundev = 0.033; break;
								case ISO_TOL_GRADE.ISO_TOL_GRADE_IT7: fundev = 0.043; break;
								case ISO_TOL_GRADE.ISO_TOL_GRADE_IT8: fundev = 0.066; break;
								default: break;
							}
							break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_K:
							if(iso_grade <= ISO_TOL_GRADE.ISO_TOL_GRADE_IT8)
								fundev = -0.005 + delta_for_fundev;
							break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_M:
							if(iso_grade <= ISO_TOL_GRADE.ISO_TOL_GRADE_IT8)
								fundev = -0.023 + delta_for_fundev;
							else fundev = -0.023;
							break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_N:
							if(iso_grade <= ISO_TOL_GRADE.ISO_TOL_GRADE_IT8)
								fundev = -0.040 + delta_for_fundev;
							else fundev = 0.0;
							break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_P:
							fundev = -0.068;
							if(iso_grade <= ISO_TOL_GRADE.ISO_TOL_GRADE_IT7) fundev += delta_for_fundev;
							break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_R:
							fundev = -0.132;
							if(iso_grade <= ISO_TOL_GRADE.ISO_TOL_GRADE_IT7) fundev += delta_for_fundev;
							break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_S:
							fundev = -0.252;
							if(iso_grade <= ISO_TOL_GRADE.ISO_TOL_GRADE_IT7) fundev += delta_for_fundev;
							break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_T:
							fundev = -0.360;
							if(iso_grade <= ISO_TOL_GRADE.ISO_TOL_GRADE_IT7) fundev += delta_for_fundev;
							break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_U:
							fundev = -0.540;
							if(iso_grade <= ISO_TOL_GRADE.ISO_TOL_GRADE_IT7) fundev += delta_for_fundev;
							break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_V:
							fundev = -0.660;
							if(iso_grade <= ISO_TOL_GRADE.ISO_TOL_GRADE_IT7) fundev += delta_for_fundev;
							break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_X:
							fundev = -0.820;
							if(iso_grade <= ISO_TOL_GRADE.ISO_TOL_GRADE_IT7) fundev += delta_for_fundev;
							break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_Y:
							fundev = -1.000;
							if(iso_grade <= ISO_TOL_GRADE.ISO_TOL_GRADE_IT7) fundev += delta_for_fundev;
							break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_Z:
							fundev = -1.250;
							if(iso_grade <= ISO_TOL_GRADE.ISO_TOL_GRADE_IT7) fundev += delta_for_fundev;
							break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_ZA:
							fundev = -1.600;
							if(iso_grade <= ISO_TOL_GRADE.ISO_TOL_GRADE_IT7) fundev += delta_for_fundev;
							break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_ZB:
							fundev = -2.100;
							if(iso_grade <= ISO_TOL_GRADE.ISO_TOL_GRADE_IT7) fundev += delta_for_fundev;
							break;
						// At step 24, ZC is -2.600 before correction, the largest magnitude in
						// steps 0 to 24.
						case ISO_TOL_CLASS.ISO_TOL_CLASS_ZC:
							fundev = -2.600;
							if(iso_grade <= ISO_TOL_GRADE.ISO_TOL_GRADE_IT7) fundev += delta_for_fundev;
							break;
						// From A to ZC, only CD, EF and FG lack a case at step 24, so those reach
						// this default.
						default: break;
					}
					break;
				// (500, 560]
				case 25:
					// From step 25 onward, the inner switch lists only D to U without J. A, B, C,
					// CD, EF, FG, J, V, X, Y, Z, ZA, ZB and ZC all return 0.0 here. M to U become
					// plain constants with no grade test and no correction, so the grade affects
					// only K and JS. For example, P at step 25 gives -0.078 for both IT6 and IT11.
					switch(iso_class)
					{
							case ISO_TOL_CLASS.ISO_TOL_CLASS_D: fundev = 0.260; break;
							case ISO_TOL_CLASS.ISO_TOL_CLASS_E: fundev = 0.145; break;
							case ISO_TOL_CLASS.ISO_TOL_CLASS_F: fundev = 0.076; break;
							case ISO_TOL_CLASS.ISO_TOL_CLASS_G: fundev = 0.022; break;
							case ISO_TOL_CLASS.ISO_TOL_CLASS_H: fundev = 0.000; break;
							// JS keeps the same half-tolerance rule in the upper steps. Together
							// with K, it is one of only two arms here whose result depends on the
							// grade.
							case ISO_TOL_CLASS.ISO_TOL_CLASS_JS: fundev = get_standard_tolerance(basic_size_step, iso_grade)/2.0; break;
							case ISO_TOL_CLASS.ISO_TOL_CLASS_K:
								// K here starts from 0.000 and adds the correction only for IT8
								// and finer. With IT9 or coarser it keeps 0.0, so at this step K
								// and H then return the same value. This is the only arm in steps
								// 25 to 40 that reads the correction.
								if(iso_grade <= ISO_TOL_GRADE.ISO_TOL_GRADE_IT8)
									fundev = 0.000 + delta_for_fundev;
								break;
							// At step 25, M is a flat -0.026 with no correction, even at IT8 and
							// finer. In steps 1 to 24, M at those grades took the correction.
							case ISO_TOL_CLASS.ISO_TOL_CLASS_M: fundev = -0.026; break;
							// At step 25, N returns -0.044 for every grade, including grades above
							// IT8. In steps 1 to 24, such grades returned 0.0 for N.
							case ISO_TOL_CLASS.ISO_TOL_CLASS_N: fundev = -0.044; break;
							// At step 25, P is a flat -0.078. R to U likewise ignore the grade
							// from here onward.
							case ISO_TOL_CLASS.ISO_TOL_CLASS_P: fundev = -0.078; break;
							case ISO_TOL_CLASS.ISO_TOL_CLASS_R: fundev = -0.150; break;
							case ISO_TOL_CLASS.ISO_TOL_CLASS_S: fundev = -0.280; break;
							case ISO_TOL_CLASS.ISO_TOL_CLASS_T: fundev = -0.400; break;
							case ISO_TOL_CLASS.ISO_TOL_CLASS_U: fundev = -0.600; break;
						// At step 25, J and every letter from V to ZC land here and return 0.0,
						// along with A, B and C.
						default: break;
					}
					break;
				// (560, 630]
				case 26:
					// Step 26 matches step 25 for D to P, K and JS. R becomes -0.155, S -0.310, T
					// -0.450 and U -0.660.
					switch(iso_class)
					{
							case ISO_TOL_CLASS.ISO_TOL_CLASS_D: fundev = 0.260; break;
							case ISO_TOL_CLASS.ISO_TOL_CLASS_E: fundev = 0.145; break;
							case ISO_TOL_CLASS.ISO_TOL_CLASS_F: fundev = 0.076; break;
							case ISO_TOL_CLASS.ISO_TOL_CLASS_G: fundev = 0.022; break;
							case ISO_TOL_CLASS.ISO_TOL_CLASS_H: fundev = 0.000; break;
							case ISO_TOL_CLASS.ISO_TOL_CLASS_JS: fundev = get_standard_tolerance(basic_size_step, iso_grade)/2.0; break;
							case ISO_TOL_CLASS.ISO_TOL_CLASS_K:
								if(iso_grade <= ISO_TOL_GRADE.ISO_TOL_GRADE_IT8)
									fundev = 0.000 + delta_for_fundev;
								break;
							case ISO_TOL_CLASS.ISO_TOL_CLASS_M: fundev = -0.026; break;
							case ISO_TOL_CLASS.ISO_TOL_CLASS_N: fundev = -0.044; break;
							case ISO_TOL_CLASS.ISO_TOL_CLASS_P: fundev = -0.078; break;
							case ISO_TOL_CLASS.ISO_TOL_CLASS_R: fundev = -0.155; break;
							case ISO_TOL_CLASS.ISO_TOL_CLASS_S: fundev = -0.310; break;
							case ISO_TOL_CLASS.ISO_TOL_CLASS_T: fundev = -0.450; break;
							case ISO_TOL_CLASS.ISO_TOL_CLASS_U: fundev = -0.660; break;
						default: break;
					}
					break;
				// (630, 710]
				case 27:
					// At step 27, D is 0.290, E 0.160, F 0.080 and G 0.024. M is -0.030, N -0.050
					// and P -0.088, all flat.
					switch(iso_class)
					{
							case ISO_TOL_CLASS.ISO_TOL_CLASS_D: fundev = 0.290; break;
							case ISO_TOL_CLASS.ISO_TOL_CLASS_E: fundev = 0.160; break;
							case ISO_TOL_CLASS.ISO_TOL_CLASS_F: fundev = 0.080; break;
							case ISO_TOL_CLASS.ISO_TOL_CLASS_G: fundev = 0.024; break;
							case ISO_TOL_CLASS.ISO_TOL_CLASS_H: fundev = 0.000; break;
							case ISO_TOL_CLASS.ISO_TOL_CLASS_JS: fundev = get_standard_tolerance(basic_size_step, iso_grade)/2.0; break;
							case ISO_TOL_CLASS.ISO_TOL_CLASS_K:
								if(iso_grade <= ISO_TOL_GRADE.ISO_TOL_GRADE_IT8)
									fundev = 0.000 + delta_for_fundev;
								break;
							case ISO_TOL_CLASS.ISO_TOL_CLASS_M: fundev = -0.030; break;
							case ISO_TOL_CLASS.ISO_TOL_CLASS_N: fundev = -0.050; break;
							case ISO_TOL_CLASS.ISO_TOL_CLASS_P: fundev = -0.088; break;
							case ISO_TOL_CLASS.ISO_TOL_CLASS_R: fundev = -0.175; break;
							case ISO_TOL_CLASS.ISO_TOL_CLASS_S: fundev = -0.340; break;
							case ISO_TOL_CLASS.ISO_TOL_CLASS_T: fundev = -0.500; break;
							case ISO_TOL_CLASS.ISO_TOL_CLASS_U: fundev = -0.740; break;
						default: break;
					}
					break;
				// (710, 800]
				case 28:
					// Step 28 matches step 27 for D to P. R is -0.185, S -0.380, T -0.560 and U
					// -0.840.
					switch(iso_class)
					{
							case ISO_TOL_CLASS.ISO_TOL_CLASS_D: fundev = 0.290; break;
							case ISO_TOL_CLASS.ISO_TOL_CLASS_E: fundev = 0.160; break;
							case ISO_TOL_CLASS.ISO_TOL_CLASS_F: fundev = 0.080; break;
							case ISO_TOL_CLASS.ISO_TOL_CLASS_G: fundev = 0.024; break;
							case ISO_TOL_CLASS.ISO_TOL_CLASS_H: fundev = 0.000; break;
							case ISO_TOL_CLASS.ISO_TOL_CLASS_JS: fundev = get_standard_tolerance(basic_size_step, iso_grade)/2.0; break;
							case ISO_TOL_CLASS.ISO_TOL_CLASS_K:
								if(iso_grade <= ISO_TOL_GRADE.ISO_TOL_GRADE_IT8)
									fundev = 0.000 + delta_for_fundev;
								break;
							case ISO_TOL_CLASS.ISO_TOL_CLASS_M: fundev = -0.030; break;
							case ISO_TOL_CLASS.ISO_TOL_CLASS_N: fundev = -0.050; break;
							case ISO_TOL_CLASS.ISO_TOL_CLASS_P: fundev = -0.088; break;
							case ISO_TOL_CLASS.ISO_TOL_CLASS_R: fundev = -0.185; break;
							case ISO_TOL_CLASS.ISO_TOL_CLASS_S: fundev = -0.380; break;
							case ISO_TOL_CLASS.ISO_TOL_CLASS_T: fundev = -0.560; break;
							case ISO_TOL_CLASS.ISO_TOL_CLASS_U: fundev = -0.840; break;
						default: break;
					}
					break;
				// (800, 900]
				case 29:
					// At step 29, D is 0.320, E 0.170, F 0.086 and G 0.026. M is -0.034, N -0.056
					// and P -0.100.
					switch(iso_class)
					{
						case ISO_TOL_CLASS.ISO_TOL_CLASS_D: fundev = 0.320; break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_E: fundev = 0.170; break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_F: fundev = 0.086; break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_G: fundev = 0.026; break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_H: fundev = 0.000; break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_JS: fundev = get_standard_tolerance(basic_size_step, iso_grade)/2.0; break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_K:
							if(iso_grade <= ISO_TOL_GRADE.ISO_TOL_GRADE_IT8)
								fundev = 0.000 + delta_for_fundev;
							break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_M: fundev = -0.034; break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_N: fundev = -0.056; break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_P: fundev = -0.100; break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_R: fundev = -0.210; break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_S: fundev = -0.430; break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_T: fundev = -0.620; break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_U: fundev = -0.940; break;
						default: break;
					}
					break;
				// (900, 1000]
				case 30:
					// Step 30 matches step 29 for D to P. R is -0.220, S -0.470, T -0.680 and U
					// -1.050.
					switch(iso_class)
					{
						case ISO_TOL_CLASS.ISO_TOL_CLASS_D: fundev = 0.320; break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_E: fundev = 0.170; break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_F: fundev = 0.086; break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_G: fundev = 0.026; break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_H: fundev = 0.000; break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_JS: fundev = get_standard_tolerance(basic_size_step, iso_grade)/2.0; break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_K:
							if(iso_grade <= ISO_TOL_GRADE.ISO_TOL_GRADE_IT8)
								fundev = 0.000 + delta_for_fundev;
							break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_M: fundev = -0.034; break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_N: fundev = -0.056; break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_P: fundev = -0.100; break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_R: fundev = -0.220; break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_S: fundev = -0.470; break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_T: fundev = -0.680; break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_U: fundev = -1.050; break;
						default: break;
					}
					break;
				// (1000, 1120]
				case 31:
					// At step 31, D is 0.350, E 0.195, F 0.098 and G 0.028. M is -0.040, N -0.066
					// and P -0.120.
					switch(iso_class)
					{
						case ISO_TOL_CLASS.ISO_TOL_CLASS_D: fundev = 0.350; break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_E: fundev = 0.195; break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_F: fundev = 0.098; break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_G: fundev = 0.028; break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_H: fundev = 0.000; break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_JS: fundev = get_standard_tolerance(basic_size_step, iso_grade)/2.0; break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_K:
							if(iso_grade <= ISO_TOL_GRADE.ISO_TOL_GRADE_IT8)
								fundev = 0.000 + delta_for_fundev;
							break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_M: fundev = -0.040; break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_N: fundev = -0.066; break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_P: fundev = -0.120; break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_R: fundev = -0.250; break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_S: fundev = -0.520; break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_T: fundev = -0.780; break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_U: fundev = -1.150; break;
						default: break;
					}
					break;
				// (1120, 1250]
				case 32:
					// Step 32 matches step 31 for D to P. R is -0.260 and U -1.300.
					switch(iso_class)
					{
						case ISO_TOL_CLASS.ISO_TOL_CLASS_D: fundev = 0.350; break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_E: fundev = 0.195; break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_F: fundev = 0.098; break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_G: fundev = 0.028; break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_H: fundev = 0.000; break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_JS: fundev = get_standard_tolerance(basic_size_step, iso_grade)/2.0; break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_K:
							if(iso_grade <= ISO_TOL_GRADE.ISO_TOL_GRADE_IT8)
								fundev = 0.000 + delta_for_fundev;
							break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_M: fundev = -0.040; break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_N: fundev = -0.066; break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_P: fundev = -0.120; break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_R: fundev = -0.260; break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_S: fundev = -0.580; break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_T: fundev = -0.840; break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_U: fundev = -1.300; break;
						default: break;
					}
					break;
				// (1250, 1400]
				case 33:
					// At step 33, D is 0.390, E 0.220, F 0.110 and G 0.030. M is -0.048, N -0.078
					// and P -0.140.
					switch(iso_class)
					{
						case ISO_TOL_CLASS.ISO_TOL_CLASS_D: fundev = 0.390; break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_E: fundev = 0.220; break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_F: fundev = 0.110; break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_G: fundev = 0.030; break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_H: fundev = 0.000; break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_JS: fundev = get_standard_tolerance(basic_size_step, iso_grade)/2.0; break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_K:
							if(iso_grade <= ISO_TOL_GRADE.ISO_TOL_GRADE_IT8)
								fundev = 0.000 + delta_for_fundev;
							break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_M: fundev = -0.048; break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_N: fundev = -0.078; break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_P: fundev = -0.140; break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_R: fundev = -0.300; break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_S: fundev = -0.640; break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_T: fundev = -0.960; break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_U: fundev = -1.450; break;
						default: break;
					}
					break;
				// (1400, 1600]
				case 34:
					// Step 34 matches step 33 for D to P. R is -0.330 and U -1.600.
					switch(iso_class)
					{
						case ISO_TOL_CLASS.ISO_TOL_CLASS_D: fundev = 0.390; break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_E: fundev = 0.220; break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_F: fundev = 0.110; break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_G: fundev = 0.030; break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_H: fundev = 0.000; break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_JS: fundev = get_standard_tolerance(basic_size_step, iso_grade)/2.0; break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_K:
							if(iso_grade <= ISO_TOL_GRADE.ISO_TOL_GRADE_IT8)
								fundev = 0.000 + delta_for_fundev;
							break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_M: fundev = -0.048; break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_N: fundev = -0.078; break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_P: fundev = -0.140; break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_R: fundev = -0.330; break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_S: fundev = -0.720; break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_T: fundev = -1.050; break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_U: fundev = -1.600; break;
						default: break;
					}
					break;
				// (1600, 1800]
				case 35:
					// At step 35, D is 0.430, E 0.240, F 0.120 and G 0.032. M is -0.058, N -0.092
					// and P -0.170.
					switch(iso_class)
					{
						case ISO_TOL_CLASS.ISO_TOL_CLASS_D: fundev = 0.430; break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_E: fundev = 0.240; break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_F: fundev = 0.120; break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_G: fundev = 0.032; break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_H: fundev = 0.000; break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_JS: fundev = get_standard_tolerance(basic_size_step, iso_grade)/2.0; break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_K:
							if(iso_grade <= ISO_TOL_GRADE.ISO_TOL_GRADE_IT8)
								fundev = 0.000 + delta_for_fundev;
							break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_M: fundev = -0.058; break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_N: fundev = -0.092; break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_P: fundev = -0.170; break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_R: fundev = -0.370; break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_S: fundev = -0.820; break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_T: fundev = -1.200; break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_U: fundev = -1.850; break;
						default: break;
					}
					break;
				// (1800, 2000]
				case 36:
					// Step 36 matches step 35 for D to P. R is -0.400 and U -2.000.
					switch(iso_class)
					{
						case ISO_TOL_CLASS.ISO_TOL_CLASS_D: fundev = 0.430; break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_E: fundev = 0.240; break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_F: fundev = 0.120; break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_G: fundev = 0.032; break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_H: fundev = 0.000; break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_JS: fundev = get_standard_tolerance(basic_size_step, iso_grade)/2.0; break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_K:
							if(iso_grade <= ISO_TOL_GRADE.ISO_TOL_GRADE_IT8)
								fundev = 0.000 + delta_for_fundev;
							break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_M: fundev = -0.058; break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_N: fundev = -0.092; break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_P: fundev = -0.170; break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_R: fundev = -0.400; break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_S: fundev = -0.920; break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_T: fundev = -1.350; break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_U: fundev = -2.000; break;
						default: break;
					}
					break;
				// (2000, 2240]
				case 37:
					// At step 37, D is 0.480, E 0.260, F 0.130 and G 0.034. M is -0.068, N -0.110
					// and P -0.195.
					switch(iso_class)
					{
						case ISO_TOL_CLASS.ISO_TOL_CLASS_D: fundev = 0.480; break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_E: fundev = 0.260; break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_F: fundev = 0.130;; break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_G: fundev = 0.034; break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_H: fundev = 0.000; break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_JS: fundev = get_standard_tolerance(basic_size_step, iso_grade)/2.0; break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_K:
							if(iso_grade <= ISO_TOL_GRADE.ISO_TOL_GRADE_IT8)
								fundev = 0.000 + delta_for_fundev;
							break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_M: fundev = -0.068; break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_N: fundev = -0.110; break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_P: fundev = -0.195; break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_R: fundev = -0.440; break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_S: fundev = -1.000; break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_T: fundev = -1.500; break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_U: fundev = -2.300; break;
						default: break;
					}
					break;
				// (2240, 2500]
				case 38:
					// Step 38 matches step 37 for D to P. R is -0.460 and U -2.500.
					switch(iso_class)
					{
						case ISO_TOL_CLASS.ISO_TOL_CLASS_D: fundev = 0.480; break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_E: fundev = 0.260; break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_F: fundev = 0.130;; break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_G: fundev = 0.034; break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_H: fundev = 0.000; break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_JS: fundev = get_standard_tolerance(basic_size_step, iso_grade)/2.0; break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_K:
							if(iso_grade <= ISO_TOL_GRADE.ISO_TOL_GRADE_IT8)
								fundev = 0.000 + delta_for_fundev;
							break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_M: fundev = -0.068; break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_N: fundev = -0.110; break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_P: fundev = -0.195; break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_R: fundev = -0.460; break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_S: fundev = -1.100; break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_T: fundev = -1.650; break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_U: fundev = -2.500; break;
						default: break;
					}
					break;
				// (2500, 2800]
				case 39:
					// At step 39, D is 0.520, E 0.290, F 0.145 and G 0.038. M is -0.076, N -0.135
					// and P -0.240.
					switch(iso_class)
					{
						case ISO_TOL_CLASS.ISO_TOL_CLASS_D: fundev = 0.520; break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_E: fundev = 0.290; break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_F: fundev = 0.145;; break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_G: fundev = 0.038; break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_H: fundev = 0.000; break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_JS: fundev = get_standard_tolerance(basic_size_step, iso_grade)/2.0; break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_K:
							if(iso_grade <= ISO_TOL_GRADE.ISO_TOL_GRADE_IT8)
								fundev = 0.000 + delta_for_fundev;
							break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_M: fundev = -0.076; break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_N: fundev = -0.135; break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_P: fundev = -0.240; break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_R: fundev = -0.550; break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_S: fundev = -1.250; break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_T: fundev = -1.900; break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_U: fundev = -2.900; break;
						default: break;
					}
					break;
				// (2800, 3150]
				case 40:
					// Step 40 is the highest index with a case. It matches step 39 for D to P,
					// with R at -0.580, S -1.400, T -2.100 and U -3.200. Any larger index returns
					// 0.0.
					switch(iso_class)
					{
						case ISO_TOL_CLASS.ISO_TOL_CLASS_D: fundev = 0.520; break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_E: fundev = 0.290; break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_F: fundev = 0.145;; break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_G: fundev = 0.038; break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_H: fundev = 0.000; break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_JS: fundev = get_standard_tolerance(basic_size_step, iso_grade)/2.0; break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_K:
							if(iso_grade <= ISO_TOL_GRADE.ISO_TOL_GRADE_IT8)
								fundev = 0.000 + delta_for_fundev;
							break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_M: fundev = -0.076; break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_N: fundev = -0.135; break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_P: fundev = -0.240; break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_R: fundev = -0.580; break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_S: fundev = -1.400; break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_T: fundev = -2.100; break;
						case ISO_TOL_CLASS.ISO_TOL_CLASS_U: fundev = -3.200; break;
						default: break;
					}
					break;
				// Steps above 40 land here and return 0.0, the same value as a rejected input, an
				// H hole or an unlisted class.
				default: break;
			}
			// Returns whatever value the chosen arm stored, with no rounding. A result that
			// includes the correction is a sum of doubles, so it may carry a tiny binary
			// remainder. For example, -0.012 plus 0.004 may not print as exactly -0.008.
			return fundev;
		}
	}
}

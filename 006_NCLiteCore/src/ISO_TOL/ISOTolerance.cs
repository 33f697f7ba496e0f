/*
 * Maps a size step index and a grade to one fixed tolerance value using two nested switch
 * statements. The outer switch picks a row of the table by step, and the inner switch picks one of
 * eighteen values in that row by grade. Steps 0, 1 and 2 each have their own row. Higher steps
 * share rows in pairs, or in threes for steps 13 to 18, so step 3 and step 4 give identical
 * answers for every grade. Nothing is computed and nothing is kept between calls, so calls are
 * independent of one another. Any input that matches no case leaves the initial zero as the
 * answer.
 */
namespace NCLiteCore.ISO_TOL
{
	/// <summary>
	/// The class is static and has no fields. The lookup method below is its only member, so no
	/// instance, setup call or call order is needed before using it.
	/// </summary>
	public static partial class ISOTolerance
	{
		/// <summary>
		/// ISO-Toleranzberechnung
		/// </summary>
		/// <param name="basic_size_step">Stufenindex des Nennmaßbereichs</param>
		/// <param name="iso_grade">Qualitätsgrad</param>
		/// <returns>Toleranz</returns>
		public static double get_standard_tolerance(int basic_size_step, ISO_TOL_GRADE iso_grade)
		{
			// Zero is the single answer for every input outside the table. A negative step, the
			// invalid grade, a step above 40, or a grade with no matching inner case all reach the
			// return with this value untouched. A caller cannot tell these cases apart from the
			// result, only that zero came back. No real entry in the table is zero; the smallest
			// is 0.0008, for IT1 at step 0.
			double result = 0.0;

			// Negative steps and the invalid grade are stopped here, before either switch runs.
			// Steps above 40 pass this test and are only dropped later, because no outer case
			// matches them. For example, step 41 with IT7 enters the block, finds no case and
			// returns 0.0. Steps 0 to 40 with a listed grade are the only inputs that give a
			// non-zero result.
			if (basic_size_step >= 0 && iso_grade != ISO_TOL_GRADE.ISO_TOL_GRADE_INVALID)
			{
				// Each outer case selects one row. Several steps reach the same row by stacking
				// case labels, so the row a step uses depends only on which stack its label sits
				// in, not on any arithmetic on the step. To change a row for one step but not its
				// partner, split the stack and give that label its own block.
				switch (basic_size_step)
				{
					// This row belongs to step 0 alone and holds the smallest value of every
					// grade. Along the row the values climb with the grade, from 0.0008 for IT1 to
					// 1.4 for IT18. From IT6 upward, each value is ten times the one five grades
					// lower: IT6 is 0.006 and IT11 is 0.06, and IT8 is 0.014 and IT13 is 0.14.
					case 0:
						{
							// The inner switch has no default branch. A grade value outside IT1 to
							// IT18, such as an integer cast to the enum that the guard did not
							// catch, matches nothing and leaves result at zero. The same holds for
							// every inner switch further down, so any such grade gives 0.0 at
							// every step.
							switch (iso_grade)
							{
								// Each grade case only assigns and breaks. That break leaves the
								// inner switch only, and the break after the inner switch then
								// leaves the outer one. So exactly one assignment runs per call
								// that reaches the table, and no later case can overwrite it.
								case ISO_TOL_GRADE.ISO_TOL_GRADE_IT1:
									{
										result = 0.0008;
										break;
									}
								case ISO_TOL_GRADE.ISO_TOL_GRADE_IT2:
									{
										result = 0.0012;
										break;
									}
								case ISO_TOL_GRADE.ISO_TOL_GRADE_IT3:
									{
										result = 0.0020;
										break;
									}
								case ISO_TOL_GRADE.ISO_TOL_GRADE_IT4:
									{
										result = 0.0030;
										break;
									}
								case ISO_TOL_GRADE.ISO_TOL_GRADE_IT5:
									{
										result = 0.0040;
										break;
									}
								case ISO_TOL_GRADE.ISO_TOL_GRADE_IT6:
									{
										result = 0.0060;
										break;
									}
								case ISO_TOL_GRADE.ISO_TOL_GRADE_IT7:
									{
										// IT7 is 0.010 at step 0, 0.012 at step 1 and 0.018 at
										// steps 3 and 4. This shows that for a fixed grade the
										// value grows as the step grows.
										result = 0.0100;
										break;
									}
								case ISO_TOL_GRADE.ISO_TOL_GRADE_IT8:
									{
										result = 0.0140;
										break;
									}
								case ISO_TOL_GRADE.ISO_TOL_GRADE_IT9:
									{
										result = 0.0250;
										break;
									}
								case ISO_TOL_GRADE.ISO_TOL_GRADE_IT10:
									{
										result = 0.0400;
										break;
									}
								case ISO_TOL_GRADE.ISO_TOL_GRADE_IT11:
									{
										result = 0.0600;
										break;
									}
								case ISO_TOL_GRADE.ISO_TOL_GRADE_IT12:
									{
										result = 0.1000;
										break;
									}
								case ISO_TOL_GRADE.ISO_TOL_GRADE_IT13:
									{
										result = 0.1400;
										break;
									}
								case ISO_TOL_GRADE.ISO_TOL_GRADE_IT14:
									{
										result = 0.2500;
										break;
									}
								case ISO_TOL_GRADE.ISO_TOL_GRADE_IT15:
									{
										result = 0.4000;
										break;
									}
								case ISO_TOL_GRADE.ISO_TOL_GRADE_IT16:
									{
										result = 0.6000;
										break;
									}
								case ISO_TOL_GRADE.ISO_TOL_GRADE_IT17:
									{
										// IT17 is exactly 1.0 here and IT18 is 1.4, the two
										// largest values in this row. IT12, at 0.1, is a tenth of
										// IT17, in keeping with the tenfold step between grades
										// five apart.
										result = 1.0000;
										break;
									}
								case ISO_TOL_GRADE.ISO_TOL_GRADE_IT18:
									{
										result = 1.4000;
										break;
									}
							}

							// This break closes the outer case for step 0. C# rejects a non-empty
							// case section that falls into the next label, so every outer block
							// must end with its own break, including any new block added for more
							// steps.
							break;
						}
					// Step 1 has its own row and differs from step 0 in every grade; for example,
					// IT7 rises from 0.010 to 0.012. Most pairs of grades five apart in this row
					// keep the tenfold ratio, such as IT8 at 0.018 and IT13 at 0.18. IT6 at 0.008
					// and IT11 at 0.075 do not, so this row cannot be rebuilt from its lower
					// grades by scaling.
					case 1:
						{
							switch (iso_grade)
							{
								case ISO_TOL_GRADE.ISO_TOL_GRADE_IT1:
									{
										result = 0.0010;
										break;
									}
								case ISO_TOL_GRADE.ISO_TOL_GRADE_IT2:
									{
										result = 0.0015;
										break;
									}
								case ISO_TOL_GRADE.ISO_TOL_GRADE_IT3:
									{
										result = 0.0025;
										break;
									}
								case ISO_TOL_GRADE.ISO_TOL_GRADE_IT4:
									{
										result = 0.0040;
										break;
									}
								case ISO_TOL_GRADE.ISO_TOL_GRADE_IT5:
									{
										result = 0.0050;
										break;
									}
								case ISO_TOL_GRADE.ISO_TOL_GRADE_IT6:
									{
										result = 0.0080;
										break;
									}
								case ISO_TOL_GRADE.ISO_TOL_GRADE_IT7:
									{
										result = 0.0120;
										break;
									}
								case ISO_TOL_GRADE.ISO_TOL_GRADE_IT8:
									{
										result = 0.018000000000000002;
										break;
									}
								case ISO_TOL_GRADE.ISO_TOL_GRADE_IT9:
									{
										result = 0.0300;
										break;
									}
								case ISO_TOL_GRADE.ISO_TOL_GRADE_IT10:
									{
										result = 0.0480;
										break;
									}
								case ISO_TOL_GRADE.ISO_TOL_GRADE_IT11:
									{
										result = 0.0750;
										break;
									}
								case ISO_TOL_GRADE.ISO_TOL_GRADE_IT12:
									{
										result = 0.1200;
										break;
									}
								case ISO_TOL_GRADE.ISO_TOL_GRADE_IT13:
									{
										result = 0.1800;
										break;
									}
								case ISO_TOL_GRADE.ISO_TOL_GRADE_IT14:
									{
										result = 0.3000;
										break;
									}
								case ISO_TOL_GRADE.ISO_TOL_GRADE_IT15:
									{
										result = 0.4800;
										break;
									}
								case ISO_TOL_GRADE.ISO_TOL_GRADE_IT16:
									{
										result = 0.7500;
										break;
									}
								case ISO_TOL_GRADE.ISO_TOL_GRADE_IT17:
									{
										result = 1.2000;
										break;
									}
								case ISO_TOL_GRADE.ISO_TOL_GRADE_IT18:
									{
										result = 1.8000;
										break;
									}
							}

							break;
						}
					// Step 2 has the same first four values as step 1 (IT1 0.001, IT2 0.0015, IT3
					// 0.0025, IT4 0.004) and differs from IT5 upward, where it has 0.006 against
					// 0.005. The rows are separate literals, so editing one never changes the
					// other.
					case 2:
						{
							switch (iso_grade)
							{

								case ISO_TOL_GRADE.ISO_TOL_GRADE_IT1:
									{
										result = 0.0010;
										break;
									}
								case ISO_TOL_GRADE.ISO_TOL_GRADE_IT2:
									{
										result = 0.0015;
										break;
									}
								case ISO_TOL_GRADE.ISO_TOL_GRADE_IT3:
									{
										result = 0.0025;
										break;
									}
								case ISO_TOL_GRADE.ISO_TOL_GRADE_IT4:
									{
										result = 0.0040;
										break;
									}
								case ISO_TOL_GRADE.ISO_TOL_GRADE_IT5:
									{
										result = 0.0060;
										break;
									}
								case ISO_TOL_GRADE.ISO_TOL_GRADE_IT6:
									{
										result = 0.009000000000000001;
										break;
									}
								case ISO_TOL_GRADE.ISO_TOL_GRADE_IT7:
									{
										result = 0.0150;
										break;
									}
								case ISO_TOL_GRADE.ISO_TOL_GRADE_IT8:
									{
										result = 0.0220;
										break;
									}
								case ISO_TOL_GRADE.ISO_TOL_GRADE_IT9:
									{
										result = 0.036000000000000004;
										break;
									}
								case ISO_TOL_GRADE.ISO_TOL_GRADE_IT10:
									{
										result = 0.0580;
										break;
									}
								case ISO_TOL_GRADE.ISO_TOL_GRADE_IT11:
									{
										result = 0.0900;
										break;
									}
								case ISO_TOL_GRADE.ISO_TOL_GRADE_IT12:
									{
										result = 0.1500;
										break;
									}
								case ISO_TOL_GRADE.ISO_TOL_GRADE_IT13:
									{
										result = 0.2200;
										break;
									}
								case ISO_TOL_GRADE.ISO_TOL_GRADE_IT14:
									{
										result = 0.3600;
										break;
									}
								case ISO_TOL_GRADE.ISO_TOL_GRADE_IT15:
									{
										result = 0.5800;
										break;
									}
								case ISO_TOL_GRADE.ISO_TOL_GRADE_IT16:
									{
										result = 0.9000;
										break;
									}
								case ISO_TOL_GRADE.ISO_TOL_GRADE_IT17:
									{
										result = 1.5000;
										break;
									}
								case ISO_TOL_GRADE.ISO_TOL_GRADE_IT18:
									{
										result = 2.2000;
										break;
									}
							}

							// This break ends step 2's block. Without it the code would not
							// compile, because the step 2 section would run into the stacked
							// labels for steps 3 and 4.
							break;
						}
					// Steps 3 and 4 are stacked on one block, so both return the same row; IT7 at
					// either step gives 0.018. Pairing steps this way starts here. Apart from the
					// two three-step rows further down, every later row serves exactly two
					// consecutive steps, up to 39 and 40.
					case 3:
					case 4:
						{
							// A call with step 4 and IT8 passes the guard, matches the stacked
							// label 4, enters this inner switch and returns 0.027. A call with
							// step 3 and IT8 follows the same path and gets the same number.
							switch (iso_grade)
							{
								case ISO_TOL_GRADE.ISO_TOL_GRADE_IT1:
									{
										result = 0.0012;
										break;
									}
								case ISO_TOL_GRADE.ISO_TOL_GRADE_IT2:
									{
										result = 0.0020;
										break;
									}
								case ISO_TOL_GRADE.ISO_TOL_GRADE_IT3:
									{
										result = 0.0030;
										break;
									}
								case ISO_TOL_GRADE.ISO_TOL_GRADE_IT4:
									{
										result = 0.0050;
										break;
									}
								case ISO_TOL_GRADE.ISO_TOL_GRADE_IT5:
									{
										result = 0.0080;
										break;
									}
								case ISO_TOL_GRADE.ISO_TOL_GRADE_IT6:
									{
										result = 0.0110;
										break;
									}
								case ISO_TOL_GRADE.ISO_TOL_GRADE_IT7:
									{
										result = 0.018000000000000002;
										break;
									}
								case ISO_TOL_GRADE.ISO_TOL_GRADE_IT8:
									{
										result = 0.0270;
										break;
									}
								case ISO_TOL_GRADE.ISO_TOL_GRADE_IT9:
									{
										result = 0.043000000000000003;
										break;
									}
								case ISO_TOL_GRADE.ISO_TOL_GRADE_IT10:
									{
										result = 0.0700;
										break;
									}
								case ISO_TOL_GRADE.ISO_TOL_GRADE_IT11:
									{
										result = 0.1100;
										break;
									}
								case ISO_TOL_GRADE.ISO_TOL_GRADE_IT12:
									{
										result = 0.1800;
										break;
									}
								case ISO_TOL_GRADE.ISO_TOL_GRADE_IT13:
									{
										result = 0.2700;
										break;
									}
								case ISO_TOL_GRADE.ISO_TOL_GRADE_IT14:
									{
										result = 0.4300;
										break;
									}
								case ISO_TOL_GRADE.ISO_TOL_GRADE_IT15:
									{
										result = 0.7000;
										break;
									}
								case ISO_TOL_GRADE.ISO_TOL_GRADE_IT16:
									{
										result = 1.1000;
										break;
									}
								case ISO_TOL_GRADE.ISO_TOL_GRADE_IT17:
									{
										result = 1.8000;
										break;
									}
								case ISO_TOL_GRADE.ISO_TOL_GRADE_IT18:
									{
										result = 2.7000;
										break;
									}
							}

							break;
						}
					// This row serves steps 5 and 6. Its first three grades (IT1 0.0015, IT2
					// 0.0025, IT3 0.004) are the same as in the row for steps 7 and 8. So moving
					// up one row can leave a grade's value unchanged instead of raising it.
					case 5:
					case 6:
						{
							switch (iso_grade)
							{

								case ISO_TOL_GRADE.ISO_TOL_GRADE_IT1:
									{
										result = 0.0015;
										break;
									}
								case ISO_TOL_GRADE.ISO_TOL_GRADE_IT2:
									{
										result = 0.0025;
										break;
									}
								case ISO_TOL_GRADE.ISO_TOL_GRADE_IT3:
									{
										result = 0.0040;
										break;
									}
								case ISO_TOL_GRADE.ISO_TOL_GRADE_IT4:
									{
										result = 0.0060;
										break;
									}
								case ISO_TOL_GRADE.ISO_TOL_GRADE_IT5:
									{
										result = 0.009000000000000001;
										break;
									}
								case ISO_TOL_GRADE.ISO_TOL_GRADE_IT6:
									{
										result = 0.013000000000000001;
										break;
									}
								case ISO_TOL_GRADE.ISO_TOL_GRADE_IT7:
									{
										result = 0.0210;
										break;
									}
								case ISO_TOL_GRADE.ISO_TOL_GRADE_IT8:
									{
										result = 0.0330;
										break;
									}
								case ISO_TOL_GRADE.ISO_TOL_GRADE_IT9:
									{
										result = 0.052000000000000005;
										break;
									}
								case ISO_TOL_GRADE.ISO_TOL_GRADE_IT10:
									{
										result = 0.0840;
										break;
									}
								case ISO_TOL_GRADE.ISO_TOL_GRADE_IT11:
									{
										result = 0.1300;
										break;
									}
								case ISO_TOL_GRADE.ISO_TOL_GRADE_IT12:
									{
										result = 0.2100;
										break;
									}
								case ISO_TOL_GRADE.ISO_TOL_GRADE_IT13:
									{
										result = 0.3300;
										break;
									}
								case ISO_TOL_GRADE.ISO_TOL_GRADE_IT14:
									{
										result = 0.5200;
										break;
									}
								case ISO_TOL_GRADE.ISO_TOL_GRADE_IT15:
									{
										result = 0.8400;
										break;
									}
								case ISO_TOL_GRADE.ISO_TOL_GRADE_IT16:
									{
										result = 1.3000;
										break;
									}
								case ISO_TOL_GRADE.ISO_TOL_GRADE_IT17:
									{
										result = 2.1000;
										break;
									}
								case ISO_TOL_GRADE.ISO_TOL_GRADE_IT18:
									{
										result = 3.3000;
										break;
									}
							}

							break;
						}
					// This row serves steps 7 and 8. It first differs from the row above at IT4,
					// with 0.007 against 0.006, and it is the first row where IT10 reaches 0.1 and
					// IT15 reaches 1.0.
					case 7:
					case 8:
						{
							switch (iso_grade)
							{
								case ISO_TOL_GRADE.ISO_TOL_GRADE_IT1:
									{
										result = 0.0015;
										break;
									}
								case ISO_TOL_GRADE.ISO_TOL_GRADE_IT2:
									{
										result = 0.0025;
										break;
									}
								case ISO_TOL_GRADE.ISO_TOL_GRADE_IT3:
									{
										result = 0.0040;
										break;
									}
								case ISO_TOL_GRADE.ISO_TOL_GRADE_IT4:
									{
										result = 0.0070;
										break;
									}
								case ISO_TOL_GRADE.ISO_TOL_GRADE_IT5:
									{
										result = 0.0110;
										break;
									}
								case ISO_TOL_GRADE.ISO_TOL_GRADE_IT6:
									{
										result = 0.0160;
										break;
									}
								case ISO_TOL_GRADE.ISO_TOL_GRADE_IT7:
									{
										result = 0.0250;
										break;
									}
								case ISO_TOL_GRADE.ISO_TOL_GRADE_IT8:
									{
										result = 0.0390;
										break;
									}
								case ISO_TOL_GRADE.ISO_TOL_GRADE_IT9:
									{
										result = 0.0620;
										break;
									}
								case ISO_TOL_GRADE.ISO_TOL_GRADE_IT10:
									{
										// Here IT10 is 0.1 and IT15 in the same row is 1.0,
										// exactly ten times larger.
										result = 0.1000;
										break;
									}
								case ISO_TOL_GRADE.ISO_TOL_GRADE_IT11:
									{
										result = 0.1600;
										break;
									}
								case ISO_TOL_GRADE.ISO_TOL_GRADE_IT12:
									{
										result = 0.2500;
										break;
									}
								case ISO_TOL_GRADE.ISO_TOL_GRADE_IT13:
									{
										result = 0.3900;
										break;
									}
								case ISO_TOL_GRADE.ISO_TOL_GRADE_IT14:
									{
										result = 0.6200;
										break;
									}
								case ISO_TOL_GRADE.ISO_TOL_GRADE_IT15:
									{
										result = 1.0000;
										break;
									}
								case ISO_TOL_GRADE.ISO_TOL_GRADE_IT16:
									{
										result = 1.6000;
										break;
									}
								case ISO_TOL_GRADE.ISO_TOL_GRADE_IT17:
									{
										result = 2.5000;
										break;
									}
								case ISO_TOL_GRADE.ISO_TOL_GRADE_IT18:
									{
										result = 3.9000;
										break;
									}
							}

							break;
						}
					// This row serves steps 9 and 10, so step 10 with IT11 returns 0.19, the same
					// as step 9. IT1 here is 0.002, and IT18 reaches 4.6.
					case 9:
					case 10:
						{
							switch (iso_grade)
							{
								case ISO_TOL_GRADE.ISO_TOL_GRADE_IT1:
									{
										result = 0.0020;
										break;
									}
								case ISO_TOL_GRADE.ISO_TOL_GRADE_IT2:
									{
										result = 0.0030;
										break;
									}
								case ISO_TOL_GRADE.ISO_TOL_GRADE_IT3:
									{
										result = 0.0050;
										break;
									}
								case ISO_TOL_GRADE.ISO_TOL_GRADE_IT4:
									{
										result = 0.0080;
										break;
									}
								case ISO_TOL_GRADE.ISO_TOL_GRADE_IT5:
									{
										result = 0.013000000000000001;
										break;
									}
								case ISO_TOL_GRADE.ISO_TOL_GRADE_IT6:
									{
										result = 0.0190;
										break;
									}
								case ISO_TOL_GRADE.ISO_TOL_GRADE_IT7:
									{
										result = 0.0300;
										break;
									}
								case ISO_TOL_GRADE.ISO_TOL_GRADE_IT8:
									{
										result = 0.0460;
										break;
									}
								case ISO_TOL_GRADE.ISO_TOL_GRADE_IT9:
									{
										result = 0.0740;
										break;
									}
								case ISO_TOL_GRADE.ISO_TOL_GRADE_IT10:
									{
										result = 0.1200;
										break;
									}
								case ISO_TOL_GRADE.ISO_TOL_GRADE_IT11:
									{
										result = 0.1900;
										break;
									}
								case ISO_TOL_GRADE.ISO_TOL_GRADE_IT12:
									{
										result = 0.3000;
										break;
									}
								case ISO_TOL_GRADE.ISO_TOL_GRADE_IT13:
									{
										result = 0.4600;
										break;
									}
								case ISO_TOL_GRADE.ISO_TOL_GRADE_IT14:
									{
										result = 0.7400;
										break;
									}
								case ISO_TOL_GRADE.ISO_TOL_GRADE_IT15:
									{
										result = 1.2000;
										break;
									}
								case ISO_TOL_GRADE.ISO_TOL_GRADE_IT16:
									{
										result = 1.9000;
										break;
									}
								case ISO_TOL_GRADE.ISO_TOL_GRADE_IT17:
									{
										result = 3.0000;
										break;
									}
								case ISO_TOL_GRADE.ISO_TOL_GRADE_IT18:
									{
										result = 4.6000;
										break;
									}
							}

							break;
						}
					// This row serves steps 11 and 12. IT9 is 0.087 and IT14 is 0.87, another pair
					// five grades apart in a ratio of ten. IT4 is 0.01 here, against 0.008 one row
					// lower.
					case 11:
					case 12:
						{
							switch (iso_grade)
							{
								case ISO_TOL_GRADE.ISO_TOL_GRADE_IT1:
									{
										result = 0.0025;
										break;
									}
								case ISO_TOL_GRADE.ISO_TOL_GRADE_IT2:
									{
										result = 0.0040;
										break;
									}
								case ISO_TOL_GRADE.ISO_TOL_GRADE_IT3:
									{
										result = 0.0060;
										break;
									}
								case ISO_TOL_GRADE.ISO_TOL_GRADE_IT4:
									{
										result = 0.0100;
										break;
									}
								case ISO_TOL_GRADE.ISO_TOL_GRADE_IT5:
									{
										result = 0.0150;
										break;
									}
								case ISO_TOL_GRADE.ISO_TOL_GRADE_IT6:
									{
										result = 0.0220;
										break;
									}
								case ISO_TOL_GRADE.ISO_TOL_GRADE_IT7:
									{
										result = 0.0350;
										break;
									}
								case ISO_TOL_GRADE.ISO_TOL_GRADE_IT8:
									{
										result = 0.0540;
										break;
									}
								case ISO_TOL_GRADE.ISO_TOL_GRADE_IT9:
									{
										result = 0.08700000000000001;
										break;
									}
								case ISO_TOL_GRADE.ISO_TOL_GRADE_IT10:
									{
										result = 0.1400;
										break;
									}
								case ISO_TOL_GRADE.ISO_TOL_GRADE_IT11:
									{
										result = 0.2200;
										break;
									}
								case ISO_TOL_GRADE.ISO_TOL_GRADE_IT12:
									{
										result = 0.3500;
										break;
									}
								case ISO_TOL_GRADE.ISO_TOL_GRADE_IT13:
									{
										result = 0.5400;
										break;
									}
								case ISO_TOL_GRADE.ISO_TOL_GRADE_IT14:
									{
										result = 0.8700;
										break;
									}
								case ISO_TOL_GRADE.ISO_TOL_GRADE_IT15:
									{
										result = 1.4000;
										break;
									}
								case ISO_TOL_GRADE.ISO_TOL_GRADE_IT16:
									{
										result = 2.2000;
										break;
									}
								case ISO_TOL_GRADE.ISO_TOL_GRADE_IT17:
									{
										result = 3.5000;
										break;
									}
								case ISO_TOL_GRADE.ISO_TOL_GRADE_IT18:
									{
										result = 5.4000;
										break;
									}
							}

							break;
						}
					// This row is shared by three stacked steps, 13, 14 and 15, so IT7 at any of
					// them returns 0.04. It is the first row where IT14 is exactly 1.0. It sits
					// between the pairs above and the second group of three below.
					case 13:
					case 14:
					case 15:
						{
							switch (iso_grade)
							{
								case ISO_TOL_GRADE.ISO_TOL_GRADE_IT1:
									{
										result = 0.0035;
										break;
									}
								case ISO_TOL_GRADE.ISO_TOL_GRADE_IT2:
									{
										result = 0.0050;
										break;
									}
								case ISO_TOL_GRADE.ISO_TOL_GRADE_IT3:
									{
										result = 0.0080;
										break;
									}
								case ISO_TOL_GRADE.ISO_TOL_GRADE_IT4:
									{
										result = 0.0120;
										break;
									}
								case ISO_TOL_GRADE.ISO_TOL_GRADE_IT5:
									{
										result = 0.018000000000000002;
										break;
									}
								case ISO_TOL_GRADE.ISO_TOL_GRADE_IT6:
									{
										result = 0.0250;
										break;
									}
								case ISO_TOL_GRADE.ISO_TOL_GRADE_IT7:
									{
										result = 0.0400;
										break;
									}
								case ISO_TOL_GRADE.ISO_TOL_GRADE_IT8:
									{
										result = 0.0630;
										break;
									}
								case ISO_TOL_GRADE.ISO_TOL_GRADE_IT9:
									{
										// IT9 is exactly 0.1 in this row, just as IT10 was 0.1 in
										// the row for steps 7 and 8.
										result = 0.1000;
										break;
									}
								case ISO_TOL_GRADE.ISO_TOL_GRADE_IT10:
									{
										result = 0.1600;
										break;
									}
								case ISO_TOL_GRADE.ISO_TOL_GRADE_IT11:
									{
										result = 0.2500;
										break;
									}
								case ISO_TOL_GRADE.ISO_TOL_GRADE_IT12:
									{
										result = 0.4000;
										break;
									}
								case ISO_TOL_GRADE.ISO_TOL_GRADE_IT13:
									{
										result = 0.6300;
										break;
									}
								case ISO_TOL_GRADE.ISO_TOL_GRADE_IT14:
									{
										result = 1.0000;
										break;
									}
								case ISO_TOL_GRADE.ISO_TOL_GRADE_IT15:
									{
										result = 1.6000;
										break;
									}
								case ISO_TOL_GRADE.ISO_TOL_GRADE_IT16:
									{
										result = 2.5000;
										break;
									}
								case ISO_TOL_GRADE.ISO_TOL_GRADE_IT17:
									{
										result = 4.0000;
										break;
									}
								case ISO_TOL_GRADE.ISO_TOL_GRADE_IT18:
									{
										result = 6.3000;
										break;
									}
							}

							break;
						}
					// This row is shared by steps 16, 17 and 18, the second and last group of
					// three. IT7 rises here from 0.04 to 0.046, and IT18 rises from 6.3 to 7.2
					// compared with the row above.
					case 16:
					case 17:
					case 18:
						{
							switch (iso_grade)
							{
								case ISO_TOL_GRADE.ISO_TOL_GRADE_IT1:
									{
										result = 0.0045000000000000005;
										break;
									}
								case ISO_TOL_GRADE.ISO_TOL_GRADE_IT2:
									{
										result = 0.0070;
										break;
									}
								case ISO_TOL_GRADE.ISO_TOL_GRADE_IT3:
									{
										result = 0.0100;
										break;
									}
								case ISO_TOL_GRADE.ISO_TOL_GRADE_IT4:
									{
										result = 0.0140;
										break;
									}
								case ISO_TOL_GRADE.ISO_TOL_GRADE_IT5:
									{
										result = 0.0200;
										break;
									}
								case ISO_TOL_GRADE.ISO_TOL_GRADE_IT6:
									{
										result = 0.0290;
										break;
									}
								case ISO_TOL_GRADE.ISO_TOL_GRADE_IT7:
									{
										result = 0.0460;
										break;
									}
								case ISO_TOL_GRADE.ISO_TOL_GRADE_IT8:
									{
										result = 0.07200000000000001;
										break;
									}
								case ISO_TOL_GRADE.ISO_TOL_GRADE_IT9:
									{
										result = 0.1150;
										break;
									}
								case ISO_TOL_GRADE.ISO_TOL_GRADE_IT10:
									{
										result = 0.1850;
										break;
									}
								case ISO_TOL_GRADE.ISO_TOL_GRADE_IT11:
									{
										result = 0.2900;
										break;
									}
								case ISO_TOL_GRADE.ISO_TOL_GRADE_IT12:
									{
										result = 0.4600;
										break;
									}
								case ISO_TOL_GRADE.ISO_TOL_GRADE_IT13:
									{
										result = 0.7200;
										break;
									}
								case ISO_TOL_GRADE.ISO_TOL_GRADE_IT14:
									{
										result = 1.1500;
										break;
									}
								case ISO_TOL_GRADE.ISO_TOL_GRADE_IT15:
									{
										result = 1.8500;
										break;
									}
								case ISO_TOL_GRADE.ISO_TOL_GRADE_IT16:
									{
										result = 2.9000;
										break;
									}
								case ISO_TOL_GRADE.ISO_TOL_GRADE_IT17:
									{
										result = 4.6000;
										break;
									}
								case ISO_TOL_GRADE.ISO_TOL_GRADE_IT18:
									{
										result = 7.2000;
										break;
									}
							}

							break;
						}
					// Pairs of steps resume here, with steps 19 and 20. In this row IT1 is 0.006
					// and IT18 is 8.1, and IT8 at 0.081 is a tenth of IT13 at 0.81.
					case 19:
					case 20:
						{
							switch (iso_grade)
							{
								case ISO_TOL_GRADE.ISO_TOL_GRADE_IT1:
									{
										result = 0.0060;
										break;
									}
								case ISO_TOL_GRADE.ISO_TOL_GRADE_IT2:
									{
										result = 0.0080;
										break;
									}
								case ISO_TOL_GRADE.ISO_TOL_GRADE_IT3:
									{
										result = 0.0120;
										break;
									}
								case ISO_TOL_GRADE.ISO_TOL_GRADE_IT4:
									{
										result = 0.0160;
										break;
									}
								case ISO_TOL_GRADE.ISO_TOL_GRADE_IT5:
									{
										result = 0.0230;
										break;
									}
								case ISO_TOL_GRADE.ISO_TOL_GRADE_IT6:
									{
										result = 0.0320;
										break;
									}
								case ISO_TOL_GRADE.ISO_TOL_GRADE_IT7:
									{
										result = 0.052000000000000005;
										break;
									}
								case ISO_TOL_GRADE.ISO_TOL_GRADE_IT8:
									{
										result = 0.0810;
										break;
									}
								case ISO_TOL_GRADE.ISO_TOL_GRADE_IT9:
									{
										result = 0.1300;
										break;
									}
								case ISO_TOL_GRADE.ISO_TOL_GRADE_IT10:
									{
										result = 0.2100;
										break;
									}
								case ISO_TOL_GRADE.ISO_TOL_GRADE_IT11:
									{
										result = 0.3200;
										break;
									}
								case ISO_TOL_GRADE.ISO_TOL_GRADE_IT12:
									{
										result = 0.5200;
										break;
									}
								case ISO_TOL_GRADE.ISO_TOL_GRADE_IT13:
									{
										result = 0.8100;
										break;
									}
								case ISO_TOL_GRADE.ISO_TOL_GRADE_IT14:
									{
										result = 1.3000;
										break;
									}
								case ISO_TOL_GRADE.ISO_TOL_GRADE_IT15:
									{
										result = 2.1000;
										break;
									}
								case ISO_TOL_GRADE.ISO_TOL_GRADE_IT16:
									{
										result = 3.2000;
										break;
									}
								case ISO_TOL_GRADE.ISO_TOL_GRADE_IT17:
									{
										result = 5.2000;
										break;
									}
								case ISO_TOL_GRADE.ISO_TOL_GRADE_IT18:
									{
										result = 8.1000;
										break;
									}
							}

							break;
						}
					// This row serves steps 21 and 22. IT9 is 0.14 and IT14 is 1.4, and IT18
					// reaches 8.9. A call with step 22 and IT5 returns 0.025.
					case 21:
					case 22:
						{
							switch (iso_grade)
							{
								case ISO_TOL_GRADE.ISO_TOL_GRADE_IT1:
									{
										result = 0.0070;
										break;
									}
								case ISO_TOL_GRADE.ISO_TOL_GRADE_IT2:
									{
										result = 0.009000000000000001;
										break;
									}
								case ISO_TOL_GRADE.ISO_TOL_GRADE_IT3:
									{
										result = 0.013000000000000001;
										break;
									}
								case ISO_TOL_GRADE.ISO_TOL_GRADE_IT4:
									{
										result = 0.018000000000000002;
										break;
									}
								case ISO_TOL_GRADE.ISO_TOL_GRADE_IT5:
									{
										result = 0.0250;
										break;
									}
								case ISO_TOL_GRADE.ISO_TOL_GRADE_IT6:
									{
										result = 0.036000000000000004;
										break;
									}
								case ISO_TOL_GRADE.ISO_TOL_GRADE_IT7:
									{
										result = 0.0570;
										break;
									}
								case ISO_TOL_GRADE.ISO_TOL_GRADE_IT8:
									{
										result = 0.0890;
										break;
									}
								case ISO_TOL_GRADE.ISO_TOL_GRADE_IT9:
									{
										result = 0.1400;
										break;
									}
								case ISO_TOL_GRADE.ISO_TOL_GRADE_IT10:
									{
										result = 0.2300;
										break;
									}
								case ISO_TOL_GRADE.ISO_TOL_GRADE_IT11:
									{
										result = 0.3600;
										break;
									}
								case ISO_TOL_GRADE.ISO_TOL_GRADE_IT12:
									{
										result = 0.5700;
										break;
									}
								case ISO_TOL_GRADE.ISO_TOL_GRADE_IT13:
									{
										result = 0.8900;
										break;
									}
								case ISO_TOL_GRADE.ISO_TOL_GRADE_IT14:
									{
										result = 1.4000;
										break;
									}
								case ISO_TOL_GRADE.ISO_TOL_GRADE_IT15:
									{
										result = 2.3000;
										break;
									}
								case ISO_TOL_GRADE.ISO_TOL_GRADE_IT16:
									{
										result = 3.6000;
										break;
									}
								case ISO_TOL_GRADE.ISO_TOL_GRADE_IT17:
									{
										result = 5.7000;
										break;
									}
								case ISO_TOL_GRADE.ISO_TOL_GRADE_IT18:
									{
										result = 8.9000;
										break;
									}
							}

							break;
						}
					// This row serves steps 23 and 24. IT1 is 0.008 and IT18 is 9.7, the last IT18
					// value below 10. IT10 at 0.25 is ten times IT5 at 0.027 only approximately,
					// which again shows the rows are plain literals, not a formula.
					case 23:
					case 24:
						{
							switch (iso_grade)
							{
								case ISO_TOL_GRADE.ISO_TOL_GRADE_IT1:
									{
										result = 0.0080;
										break;
									}
								case ISO_TOL_GRADE.ISO_TOL_GRADE_IT2:
									{
										result = 0.0100;
										break;
									}
								case ISO_TOL_GRADE.ISO_TOL_GRADE_IT3:
									{
										result = 0.0150;
										break;
									}
								case ISO_TOL_GRADE.ISO_TOL_GRADE_IT4:
									{
										result = 0.0200;
										break;
									}
								case ISO_TOL_GRADE.ISO_TOL_GRADE_IT5:
									{
										result = 0.0270;
										break;
									}
								case ISO_TOL_GRADE.ISO_TOL_GRADE_IT6:
									{
										result = 0.0400;
										break;
									}
								case ISO_TOL_GRADE.ISO_TOL_GRADE_IT7:
									{
										result = 0.0630;
										break;
									}
								case ISO_TOL_GRADE.ISO_TOL_GRADE_IT8:
									{
										result = 0.0970;
										break;
									}
								case ISO_TOL_GRADE.ISO_TOL_GRADE_IT9:
									{
										result = 0.1550;
										break;
									}
								case ISO_TOL_GRADE.ISO_TOL_GRADE_IT10:
									{
										result = 0.2500;
										break;
									}
								case ISO_TOL_GRADE.ISO_TOL_GRADE_IT11:
									{
										result = 0.4000;
										break;
									}
								case ISO_TOL_GRADE.ISO_TOL_GRADE_IT12:
									{
										result = 0.6300;
										break;
									}
								case ISO_TOL_GRADE.ISO_TOL_GRADE_IT13:
									{
										result = 0.9700;
										break;
									}
								case ISO_TOL_GRADE.ISO_TOL_GRADE_IT14:
									{
										result = 1.5500;
										break;
									}
								case ISO_TOL_GRADE.ISO_TOL_GRADE_IT15:
									{
										result = 2.5000;
										break;
									}
								case ISO_TOL_GRADE.ISO_TOL_GRADE_IT16:
									{
										result = 4.0000;
										break;
									}
								case ISO_TOL_GRADE.ISO_TOL_GRADE_IT17:
									{
										result = 6.3000;
										break;
									}
								case ISO_TOL_GRADE.ISO_TOL_GRADE_IT18:
									{
										result = 9.7000;
										break;
									}
							}

							break;
						}
					// This row serves steps 25 and 26. IT9 is 0.175 and IT14 is 1.75, and IT12 at
					// 0.7 matches IT7 at 0.07 scaled by ten.
					case 25:
					case 26:
						{
							switch (iso_grade)
							{
								case ISO_TOL_GRADE.ISO_TOL_GRADE_IT1:
									{
										result = 0.009000000000000001;
										break;
									}
								case ISO_TOL_GRADE.ISO_TOL_GRADE_IT2:
									{
										result = 0.0110;
										break;
									}
								case ISO_TOL_GRADE.ISO_TOL_GRADE_IT3:
									{
										result = 0.0160;
										break;
									}
								case ISO_TOL_GRADE.ISO_TOL_GRADE_IT4:
									{
										result = 0.0220;
										break;
									}
								case ISO_TOL_GRADE.ISO_TOL_GRADE_IT5:
									{
										result = 0.0320;
										break;
									}
								case ISO_TOL_GRADE.ISO_TOL_GRADE_IT6:
									{
										result = 0.0440;
										break;
									}
								case ISO_TOL_GRADE.ISO_TOL_GRADE_IT7:
									{
										result = 0.0700;
										break;
									}
								case ISO_TOL_GRADE.ISO_TOL_GRADE_IT8:
									{
										result = 0.1100;
										break;
									}
								case ISO_TOL_GRADE.ISO_TOL_GRADE_IT9:
									{
										result = 0.17500000000000002;
										break;
									}
								case ISO_TOL_GRADE.ISO_TOL_GRADE_IT10:
									{
										result = 0.2800;
										break;
									}
								case ISO_TOL_GRADE.ISO_TOL_GRADE_IT11:
									{
										result = 0.4400;
										break;
									}
								case ISO_TOL_GRADE.ISO_TOL_GRADE_IT12:
									{
										result = 0.7000;
										break;
									}
								case ISO_TOL_GRADE.ISO_TOL_GRADE_IT13:
									{
										result = 1.1000;
										break;
									}
								case ISO_TOL_GRADE.ISO_TOL_GRADE_IT14:
									{
										result = 1.7500;
										break;
									}
								case ISO_TOL_GRADE.ISO_TOL_GRADE_IT15:
									{
										result = 2.8000;
										break;
									}
								case ISO_TOL_GRADE.ISO_TOL_GRADE_IT16:
									{
										result = 4.4000;
										break;
									}
								case ISO_TOL_GRADE.ISO_TOL_GRADE_IT17:
									{
										result = 7.0000;
										break;
									}
								case ISO_TOL_GRADE.ISO_TOL_GRADE_IT18:
									{
										// This is the first row where IT18 goes above 10, at 11.0.
										// Later rows carry it up to 33.0.
										result = 11.0000;
										break;
									}
							}

							break;
						}
					// This row serves steps 27 and 28. Several of its values are round numbers:
					// IT9 is 0.2, IT11 is 0.5, IT14 is 2.0 and IT16 is 5.0. IT18 is 12.5.
					case 27:
					case 28:
						{
							switch (iso_grade)
							{
								case ISO_TOL_GRADE.ISO_TOL_GRADE_IT1:
									{
										result = 0.0100;
										break;
									}
								case ISO_TOL_GRADE.ISO_TOL_GRADE_IT2:
									{
										result = 0.013000000000000001;
										break;
									}
								case ISO_TOL_GRADE.ISO_TOL_GRADE_IT3:
									{
										result = 0.018000000000000002;
										break;
									}
								case ISO_TOL_GRADE.ISO_TOL_GRADE_IT4:
									{
										result = 0.0250;
										break;
									}
								case ISO_TOL_GRADE.ISO_TOL_GRADE_IT5:
									{
										result = 0.036000000000000004;
										break;
									}
								case ISO_TOL_GRADE.ISO_TOL_GRADE_IT6:
									{
										result = 0.0500;
										break;
									}
								case ISO_TOL_GRADE.ISO_TOL_GRADE_IT7:
									{
										result = 0.0800;
										break;
									}
								case ISO_TOL_GRADE.ISO_TOL_GRADE_IT8:
									{
										result = 0.1250;
										break;
									}
								case ISO_TOL_GRADE.ISO_TOL_GRADE_IT9:
									{
										result = 0.2000;
										break;
									}
								case ISO_TOL_GRADE.ISO_TOL_GRADE_IT10:
									{
										result = 0.3200;
										break;
									}
								case ISO_TOL_GRADE.ISO_TOL_GRADE_IT11:
									{
										result = 0.5000;
										break;
									}
								case ISO_TOL_GRADE.ISO_TOL_GRADE_IT12:
									{
										result = 0.8000;
										break;
									}
								case ISO_TOL_GRADE.ISO_TOL_GRADE_IT13:
									{
										result = 1.2500;
										break;
									}
								case ISO_TOL_GRADE.ISO_TOL_GRADE_IT14:
									{
										result = 2.0000;
										break;
									}
								case ISO_TOL_GRADE.ISO_TOL_GRADE_IT15:
									{
										result = 3.2000;
										break;
									}
								case ISO_TOL_GRADE.ISO_TOL_GRADE_IT16:
									{
										result = 5.0000;
										break;
									}
								case ISO_TOL_GRADE.ISO_TOL_GRADE_IT17:
									{
										result = 8.0000;
										break;
									}
								case ISO_TOL_GRADE.ISO_TOL_GRADE_IT18:
									{
										result = 12.5000;
										break;
									}
							}

							break;
						}
					// This row serves steps 29 and 30. IT7 is 0.09, IT12 is 0.9 and IT17 is 9.0,
					// each ten times the one before. IT18 reaches 14.0.
					case 29:
					case 30:
						{
							switch (iso_grade)
							{
								case ISO_TOL_GRADE.ISO_TOL_GRADE_IT1:
									{
										result = 0.0110;
										break;
									}
								case ISO_TOL_GRADE.ISO_TOL_GRADE_IT2:
									{
										result = 0.0150;
										break;
									}
								case ISO_TOL_GRADE.ISO_TOL_GRADE_IT3:
									{
										result = 0.0210;
										break;
									}
								case ISO_TOL_GRADE.ISO_TOL_GRADE_IT4:
									{
										result = 0.0280;
										break;
									}
								case ISO_TOL_GRADE.ISO_TOL_GRADE_IT5:
									{
										result = 0.0400;
										break;
									}
								case ISO_TOL_GRADE.ISO_TOL_GRADE_IT6:
									{
										result = 0.0560;
										break;
									}
								case ISO_TOL_GRADE.ISO_TOL_GRADE_IT7:
									{
										result = 0.0900;
										break;
									}
								case ISO_TOL_GRADE.ISO_TOL_GRADE_IT8:
									{
										result = 0.1400;
										break;
									}
								case ISO_TOL_GRADE.ISO_TOL_GRADE_IT9:
									{
										result = 0.2300;
										break;
									}
								case ISO_TOL_GRADE.ISO_TOL_GRADE_IT10:
									{
										result = 0.3600;
										break;
									}
								case ISO_TOL_GRADE.ISO_TOL_GRADE_IT11:
									{
										result = 0.5600;
										break;
									}
								case ISO_TOL_GRADE.ISO_TOL_GRADE_IT12:
									{
										result = 0.9000;
										break;
									}
								case ISO_TOL_GRADE.ISO_TOL_GRADE_IT13:
									{
										result = 1.4000;
										break;
									}
								case ISO_TOL_GRADE.ISO_TOL_GRADE_IT14:
									{
										result = 2.3000;
										break;
									}
								case ISO_TOL_GRADE.ISO_TOL_GRADE_IT15:
									{
										result = 3.6000;
										break;
									}
								case ISO_TOL_GRADE.ISO_TOL_GRADE_IT16:
									{
										result = 5.6000;
										break;
									}
								case ISO_TOL_GRADE.ISO_TOL_GRADE_IT17:
									{
										result = 9.0000;
										break;
									}
								case ISO_TOL_GRADE.ISO_TOL_GRADE_IT18:
									{
										result = 14.0000;
										break;
									}
							}

							break;
						}
					// This row serves steps 31 and 32. It is the first row where IT17 exceeds 10,
					// at 10.5. IT1 is 0.013 and IT18 is 16.5.
					case 31:
					case 32:
						{
							switch (iso_grade)
							{
								case ISO_TOL_GRADE.ISO_TOL_GRADE_IT1:
									{
										result = 0.013000000000000001;
										break;
									}
								case ISO_TOL_GRADE.ISO_TOL_GRADE_IT2:
									{
										result = 0.018000000000000002;
										break;
									}
								case ISO_TOL_GRADE.ISO_TOL_GRADE_IT3:
									{
										result = 0.0240;
										break;
									}
								case ISO_TOL_GRADE.ISO_TOL_GRADE_IT4:
									{
										result = 0.0330;
										break;
									}
								case ISO_TOL_GRADE.ISO_TOL_GRADE_IT5:
									{
										result = 0.0470;
										break;
									}
								case ISO_TOL_GRADE.ISO_TOL_GRADE_IT6:
									{
										result = 0.0660;
										break;
									}
								case ISO_TOL_GRADE.ISO_TOL_GRADE_IT7:
									{
										result = 0.1050;
										break;
									}
								case ISO_TOL_GRADE.ISO_TOL_GRADE_IT8:
									{
										result = 0.1650;
										break;
									}
								case ISO_TOL_GRADE.ISO_TOL_GRADE_IT9:
									{
										result = 0.2600;
										break;
									}
								case ISO_TOL_GRADE.ISO_TOL_GRADE_IT10:
									{
										result = 0.4200;
										break;
									}
								case ISO_TOL_GRADE.ISO_TOL_GRADE_IT11:
									{
										result = 0.6600;
										break;
									}
								case ISO_TOL_GRADE.ISO_TOL_GRADE_IT12:
									{
										result = 1.0500;
										break;
									}
								case ISO_TOL_GRADE.ISO_TOL_GRADE_IT13:
									{
										result = 1.6500;
										break;
									}
								case ISO_TOL_GRADE.ISO_TOL_GRADE_IT14:
									{
										result = 2.6000;
										break;
									}
								case ISO_TOL_GRADE.ISO_TOL_GRADE_IT15:
									{
										result = 4.2000;
										break;
									}
								case ISO_TOL_GRADE.ISO_TOL_GRADE_IT16:
									{
										result = 6.6000;
										break;
									}
								case ISO_TOL_GRADE.ISO_TOL_GRADE_IT17:
									{
										result = 10.5000;
										break;
									}
								case ISO_TOL_GRADE.ISO_TOL_GRADE_IT18:
									{
										result = 16.5000;
										break;
									}
							}

							break;
						}
					// This row serves steps 33 and 34. IT7 is 0.125, IT12 is 1.25 and IT17 is
					// 12.5, and IT18 rises to 19.5.
					case 33:
					case 34:
						{
							switch (iso_grade)
							{
								case ISO_TOL_GRADE.ISO_TOL_GRADE_IT1:
									{
										result = 0.0150;
										break;
									}
								case ISO_TOL_GRADE.ISO_TOL_GRADE_IT2:
									{
										result = 0.0210;
										break;
									}
								case ISO_TOL_GRADE.ISO_TOL_GRADE_IT3:
									{
										result = 0.0290;
										break;
									}
								case ISO_TOL_GRADE.ISO_TOL_GRADE_IT4:
									{
										result = 0.0390;
										break;
									}
								case ISO_TOL_GRADE.ISO_TOL_GRADE_IT5:
									{
										result = 0.0550;
										break;
									}
								case ISO_TOL_GRADE.ISO_TOL_GRADE_IT6:
									{
										result = 0.0780;
										break;
									}
								case ISO_TOL_GRADE.ISO_TOL_GRADE_IT7:
									{
										result = 0.1250;
										break;
									}
								case ISO_TOL_GRADE.ISO_TOL_GRADE_IT8:
									{
										result = 0.1950;
										break;
									}
								case ISO_TOL_GRADE.ISO_TOL_GRADE_IT9:
									{
										result = 0.3100;
										break;
									}
								case ISO_TOL_GRADE.ISO_TOL_GRADE_IT10:
									{
										result = 0.5000;
										break;
									}
								case ISO_TOL_GRADE.ISO_TOL_GRADE_IT11:
									{
										result = 0.7800;
										break;
									}
								case ISO_TOL_GRADE.ISO_TOL_GRADE_IT12:
									{
										result = 1.2500;
										break;
									}
								case ISO_TOL_GRADE.ISO_TOL_GRADE_IT13:
									{
										result = 1.9500;
										break;
									}
								case ISO_TOL_GRADE.ISO_TOL_GRADE_IT14:
									{
										result = 3.1000;
										break;
									}
								case ISO_TOL_GRADE.ISO_TOL_GRADE_IT15:
									{
										result = 5.0000;
										break;
									}
								case ISO_TOL_GRADE.ISO_TOL_GRADE_IT16:
									{
										result = 7.8000;
										break;
									}
								case ISO_TOL_GRADE.ISO_TOL_GRADE_IT17:
									{
										result = 12.5000;
										break;
									}
								case ISO_TOL_GRADE.ISO_TOL_GRADE_IT18:
									{
										result = 19.5000;
										break;
									}
							}

							break;
						}
					// This row serves steps 35 and 36. IT10 is 0.6 and IT15 is 6.0, and IT18 rises
					// to 23.0. A call with step 36 and IT6 returns 0.092.
					case 35:
					case 36:
						{
							switch (iso_grade)
							{
								case ISO_TOL_GRADE.ISO_TOL_GRADE_IT1:
									{
										result = 0.018000000000000002;
										break;
									}
								case ISO_TOL_GRADE.ISO_TOL_GRADE_IT2:
									{
										result = 0.0250;
										break;
									}
								case ISO_TOL_GRADE.ISO_TOL_GRADE_IT3:
									{
										result = 0.0350;
										break;
									}
								case ISO_TOL_GRADE.ISO_TOL_GRADE_IT4:
									{
										result = 0.0460;
										break;
									}
								case ISO_TOL_GRADE.ISO_TOL_GRADE_IT5:
									{
										result = 0.0650;
										break;
									}
								case ISO_TOL_GRADE.ISO_TOL_GRADE_IT6:
									{
										result = 0.0920;
										break;
									}
								case ISO_TOL_GRADE.ISO_TOL_GRADE_IT7:
									{
										result = 0.1500;
										break;
									}
								case ISO_TOL_GRADE.ISO_TOL_GRADE_IT8:
									{
										result = 0.2300;
										break;
									}
								case ISO_TOL_GRADE.ISO_TOL_GRADE_IT9:
									{
										result = 0.3700;
										break;
									}
								case ISO_TOL_GRADE.ISO_TOL_GRADE_IT10:
									{
										result = 0.6000;
										break;
									}
								case ISO_TOL_GRADE.ISO_TOL_GRADE_IT11:
									{
										result = 0.9200;
										break;
									}
								case ISO_TOL_GRADE.ISO_TOL_GRADE_IT12:
									{
										result = 1.5000;
										break;
									}
								case ISO_TOL_GRADE.ISO_TOL_GRADE_IT13:
									{
										result = 2.3000;
										break;
									}
								case ISO_TOL_GRADE.ISO_TOL_GRADE_IT14:
									{
										result = 3.7000;
										break;
									}
								case ISO_TOL_GRADE.ISO_TOL_GRADE_IT15:
									{
										result = 6.0000;
										break;
									}
								case ISO_TOL_GRADE.ISO_TOL_GRADE_IT16:
									{
										result = 9.2000;
										break;
									}
								case ISO_TOL_GRADE.ISO_TOL_GRADE_IT17:
									{
										result = 15.0000;
										break;
									}
								case ISO_TOL_GRADE.ISO_TOL_GRADE_IT18:
									{
										result = 23.0000;
										break;
									}
							}

							break;
						}
					// This row serves steps 37 and 38. IT6 is 0.11, IT11 is 1.1 and IT16 is 11.0,
					// and IT18 reaches 28.0.
					case 37:
					case 38:
						{
							switch (iso_grade)
							{
								case ISO_TOL_GRADE.ISO_TOL_GRADE_IT1:
									{
										result = 0.0220;
										break;
									}
								case ISO_TOL_GRADE.ISO_TOL_GRADE_IT2:
									{
										result = 0.0300;
										break;
									}
								case ISO_TOL_GRADE.ISO_TOL_GRADE_IT3:
									{
										result = 0.0410;
										break;
									}
								case ISO_TOL_GRADE.ISO_TOL_GRADE_IT4:
									{
										result = 0.0550;
										break;
									}
								case ISO_TOL_GRADE.ISO_TOL_GRADE_IT5:
									{
										result = 0.0780;
										break;
									}
								case ISO_TOL_GRADE.ISO_TOL_GRADE_IT6:
									{
										result = 0.1100;
										break;
									}
								case ISO_TOL_GRADE.ISO_TOL_GRADE_IT7:
									{
										result = 0.17500000000000002;
										break;
									}
								case ISO_TOL_GRADE.ISO_TOL_GRADE_IT8:
									{
										result = 0.2800;
										break;
									}
								case ISO_TOL_GRADE.ISO_TOL_GRADE_IT9:
									{
										result = 0.4400;
										break;
									}
								case ISO_TOL_GRADE.ISO_TOL_GRADE_IT10:
									{
										result = 0.7000000000000001;
										break;
									}
								case ISO_TOL_GRADE.ISO_TOL_GRADE_IT11:
									{
										result = 1.1000;
										break;
									}
								case ISO_TOL_GRADE.ISO_TOL_GRADE_IT12:
									{
										result = 1.7500;
										break;
									}
								case ISO_TOL_GRADE.ISO_TOL_GRADE_IT13:
									{
										result = 2.8000;
										break;
									}
								case ISO_TOL_GRADE.ISO_TOL_GRADE_IT14:
									{
										result = 4.4000;
										break;
									}
								case ISO_TOL_GRADE.ISO_TOL_GRADE_IT15:
									{
										result = 7.0000;
										break;
									}
								case ISO_TOL_GRADE.ISO_TOL_GRADE_IT16:
									{
										result = 11.0000;
										break;
									}
								case ISO_TOL_GRADE.ISO_TOL_GRADE_IT17:
									{
										result = 17.5000;
										break;
									}
								case ISO_TOL_GRADE.ISO_TOL_GRADE_IT18:
									{
										result = 28.0000;
										break;
									}
							}

							break;
						}
					// This is the last row, serving steps 39 and 40, and it holds the largest
					// value of every grade, from IT1 at 0.026 to IT18 at 33.0. No outer case
					// exists past 40. A larger step passes the guard, finds no row and returns 0.0
					// instead of reusing this one.
					case 39:
					case 40:
						{
							switch (iso_grade)
							{
								case ISO_TOL_GRADE.ISO_TOL_GRADE_IT1:
									{
										result = 0.026000000000000002;
										break;
									}
								case ISO_TOL_GRADE.ISO_TOL_GRADE_IT2:
									{
										result = 0.036000000000000004;
										break;
									}
								case ISO_TOL_GRADE.ISO_TOL_GRADE_IT3:
									{
										result = 0.0500;
										break;
									}
								case ISO_TOL_GRADE.ISO_TOL_GRADE_IT4:
									{
										result = 0.0680;
										break;
									}
								case ISO_TOL_GRADE.ISO_TOL_GRADE_IT5:
									{
										result = 0.0960;
										break;
									}
								case ISO_TOL_GRADE.ISO_TOL_GRADE_IT6:
									{
										result = 0.1350;
										break;
									}
								case ISO_TOL_GRADE.ISO_TOL_GRADE_IT7:
									{
										result = 0.2100;
										break;
									}
								case ISO_TOL_GRADE.ISO_TOL_GRADE_IT8:
									{
										result = 0.3300;
										break;
									}
								case ISO_TOL_GRADE.ISO_TOL_GRADE_IT9:
									{
										result = 0.5400;
										break;
									}
								case ISO_TOL_GRADE.ISO_TOL_GRADE_IT10:
									{
										result = 0.8600;
										break;
									}
								case ISO_TOL_GRADE.ISO_TOL_GRADE_IT11:
									{
										result = 1.3500;
										break;
									}
								case ISO_TOL_GRADE.ISO_TOL_GRADE_IT12:
									{
										result = 2.1000;
										break;
									}
								case ISO_TOL_GRADE.ISO_TOL_GRADE_IT13:
									{
										result = 3.3000;
										break;
									}
								case ISO_TOL_GRADE.ISO_TOL_GRADE_IT14:
									{
										result = 5.4000;
										break;
									}
								case ISO_TOL_GRADE.ISO_TOL_GRADE_IT15:
									{
										result = 8.6000;
										break;
									}
								case ISO_TOL_GRADE.ISO_TOL_GRADE_IT16:
									{
										result = 13.5000;
										break;
									}
								case ISO_TOL_GRADE.ISO_TOL_GRADE_IT17:
									{
										result = 21.0000;
										break;
									}
								case ISO_TOL_GRADE.ISO_TOL_GRADE_IT18:
									{
										// At 33.0, this is the largest value the method can
										// return, reached only with IT18 at step 39 or 40.
										result = 33.0000;
										break;
									}
							}

							// This break ends the final outer block. Any rows added for steps
							// above 40 need their own case labels after it and their own closing
							// break.
							break;
						}
				}
			}

			// The single return serves every path: either one table value set by the switches, or
			// the initial zero when the guard or the switches matched nothing. For example, step 0
			// with IT7 returns 0.010; a caller working in micrometres would multiply by 1000 to
			// get 10.
			return result;
		}
	}
}

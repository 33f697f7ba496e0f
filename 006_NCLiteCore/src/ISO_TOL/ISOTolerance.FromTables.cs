/*
 * Works out ISO upper (es) and lower (ei) deviations for a hole or shaft from a diameter, a
 * tolerance class and a grade. get_iso_tolerance_from_tables first turns the diameter into a
 * size-step index with get_basic_size_step. A negative step ends the call with both deviations
 * left at zero. Otherwise the grade's standard tolerance is laid on one side of the fundamental
 * deviation from the hole or shaft lookup. get_delta_for_fund_dev is a separate lookup keyed by
 * the same step index and grade.
 */
namespace NCLiteCore.ISO_TOL
{
    public static partial class ISOTolerance
    {
        /// <summary>
        /// Looks up a delta by size step and grade. Only grades IT3 to IT8 and steps 0 to 24 have
        /// entries; every other combination returns 0. Neighbouring steps share a row through
        /// stacked case labels. Example: get_delta_for_fund_dev(2, IT7) returns .006, while step 30
        /// matches no case and returns 0.
        /// </summary>
        public static double get_delta_for_fund_dev(int basic_size_step, ISO_TOL_GRADE iso_grade)
        {
            // A negative step is what get_basic_size_step returns for an out-of-range diameter,
            // and the invalid grade has no row. These guards return 0 before the switch is
            // reached.
            if (basic_size_step < 0)
                return 0;
            if (iso_grade == ISO_TOL_GRADE.ISO_TOL_GRADE_INVALID)
                return 0;

            // This default is the result for any grade outside IT3 to IT8 and for any step without
            // a case, because the inner and outer switches have no default branch.
            double delta = 0;
            switch (basic_size_step)
            {
                // Step 0 covers diameters up to 3 and gives zero for every listed grade, so it
                // returns the same as an unlisted step.
                case 0:
                    switch (iso_grade)
                    {
                        case ISO_TOL_GRADE.ISO_TOL_GRADE_IT3: delta = 0; break;
                        case ISO_TOL_GRADE.ISO_TOL_GRADE_IT4: delta = 0; break;
                        case ISO_TOL_GRADE.ISO_TOL_GRADE_IT5: delta = 0; break;
                        case ISO_TOL_GRADE.ISO_TOL_GRADE_IT6: delta = 0; break;
                        case ISO_TOL_GRADE.ISO_TOL_GRADE_IT7: delta = 0; break;
                        case ISO_TOL_GRADE.ISO_TOL_GRADE_IT8: delta = 0; break;
                    }
                    break;
                case 1:
                    switch (iso_grade)
                    {
                        case ISO_TOL_GRADE.ISO_TOL_GRADE_IT3: delta = .001; break;
                        case ISO_TOL_GRADE.ISO_TOL_GRADE_IT4: delta = .0015; break;
                        case ISO_TOL_GRADE.ISO_TOL_GRADE_IT5: delta = .001; break;
                        case ISO_TOL_GRADE.ISO_TOL_GRADE_IT6: delta = .003; break;
                        case ISO_TOL_GRADE.ISO_TOL_GRADE_IT7: delta = .004; break;
                        case ISO_TOL_GRADE.ISO_TOL_GRADE_IT8: delta = .006; break;
                    }
                    break;
                case 2:
                    switch (iso_grade)
                    {
                        case ISO_TOL_GRADE.ISO_TOL_GRADE_IT3: delta = .001; break;
                        case ISO_TOL_GRADE.ISO_TOL_GRADE_IT4: delta = .0015; break;
                        case ISO_TOL_GRADE.ISO_TOL_GRADE_IT5: delta = .002; break;
                        case ISO_TOL_GRADE.ISO_TOL_GRADE_IT6: delta = .003; break;
                        case ISO_TOL_GRADE.ISO_TOL_GRADE_IT7: delta = .006; break;
                        case ISO_TOL_GRADE.ISO_TOL_GRADE_IT8: delta = .007; break;
                    }
                    break;
                // Stacked labels make steps 3 and 4 read one row. A diameter of 12 (step 3) and
                // one of 16 (step 4) therefore give equal deltas, for example .007 for IT7.
                case 3: case 4:
                    switch (iso_grade)
                    {
                        case ISO_TOL_GRADE.ISO_TOL_GRADE_IT3: delta = .001; break;
                        case ISO_TOL_GRADE.ISO_TOL_GRADE_IT4: delta = .002; break;
                        case ISO_TOL_GRADE.ISO_TOL_GRADE_IT5: delta = .003; break;
                        case ISO_TOL_GRADE.ISO_TOL_GRADE_IT6: delta = .003; break;
                        case ISO_TOL_GRADE.ISO_TOL_GRADE_IT7: delta = .007; break;
                        case ISO_TOL_GRADE.ISO_TOL_GRADE_IT8: delta = .009; break;
                    }
                    break;
                case 5: case 6:
                    switch (iso_grade)
                    {
                        case ISO_TOL_GRADE.ISO_TOL_GRADE_IT3: delta = .0015; break;
                        case ISO_TOL_GRADE.ISO_TOL_GRADE_IT4: delta = .002; break;
                        case ISO_TOL_GRADE.ISO_TOL_GRADE_IT5: delta = .003; break;
                        case ISO_TOL_GRADE.ISO_TOL_GRADE_IT6: delta = .004; break;
                        case ISO_TOL_GRADE.ISO_TOL_GRADE_IT7: delta = .008; break;
                        case ISO_TOL_GRADE.ISO_TOL_GRADE_IT8: delta = .012; break;
                    }
                    break;
                case 7: case 8:
                    switch (iso_grade)
                    {
                        case ISO_TOL_GRADE.ISO_TOL_GRADE_IT3: delta = .0015; break;
                        case ISO_TOL_GRADE.ISO_TOL_GRADE_IT4: delta = .003; break;
                        case ISO_TOL_GRADE.ISO_TOL_GRADE_IT5: delta = .004; break;
                        case ISO_TOL_GRADE.ISO_TOL_GRADE_IT6: delta = .005; break;
                        case ISO_TOL_GRADE.ISO_TOL_GRADE_IT7: delta = .009; break;
                        case ISO_TOL_GRADE.ISO_TOL_GRADE_IT8: delta = .014; break;
                    }
                    break;
                case 9: case 10:
                    switch (iso_grade)
                    {
                        case ISO_TOL_GRADE.ISO_TOL_GRADE_IT3: delta = .002; break;
                        case ISO_TOL_GRADE.ISO_TOL_GRADE_IT4: delta = .003; break;
                        case ISO_TOL_GRADE.ISO_TOL_GRADE_IT5: delta = .005; break;
                        case ISO_TOL_GRADE.ISO_TOL_GRADE_IT6: delta = .006; break;
                        case ISO_TOL_GRADE.ISO_TOL_GRADE_IT7: delta = .011; break;
                        case ISO_TOL_GRADE.ISO_TOL_GRADE_IT8: delta = .016; break;
                    }
                    break;

                // The step pairing continues past the earlier blocks: 11 and 12 share a row, which
                // get_basic_size_step assigns to diameters above 80 up to 120.
                case 11: case 12:
                    switch (iso_grade)
                    {
                        case ISO_TOL_GRADE.ISO_TOL_GRADE_IT3: delta = .002; break;
                        case ISO_TOL_GRADE.ISO_TOL_GRADE_IT4: delta = .004; break;
                        case ISO_TOL_GRADE.ISO_TOL_GRADE_IT5: delta = .005; break;
                        case ISO_TOL_GRADE.ISO_TOL_GRADE_IT6: delta = .007; break;
                        case ISO_TOL_GRADE.ISO_TOL_GRADE_IT7: delta = .013; break;
                        case ISO_TOL_GRADE.ISO_TOL_GRADE_IT8: delta = .019; break;
                    }
                    break;
                // Three steps share this row, unlike the paired rows around it. Any diameter above
                // 120 up to 180 reads the same values, for example .015 for IT7.
                case 13: case 14: case 15:
                    switch (iso_grade)
                    {
                        case ISO_TOL_GRADE.ISO_TOL_GRADE_IT3: delta = .003; break;
                        case ISO_TOL_GRADE.ISO_TOL_GRADE_IT4: delta = .004; break;
                        case ISO_TOL_GRADE.ISO_TOL_GRADE_IT5: delta = .006; break;
                        case ISO_TOL_GRADE.ISO_TOL_GRADE_IT6: delta = .007; break;
                        case ISO_TOL_GRADE.ISO_TOL_GRADE_IT7: delta = .015; break;
                        case ISO_TOL_GRADE.ISO_TOL_GRADE_IT8: delta = .023; break;
                    }
                    break;
                case 16: case 17: case 18:
                    switch (iso_grade)
                    {
                        case ISO_TOL_GRADE.ISO_TOL_GRADE_IT3: delta = .003; break;
                        case ISO_TOL_GRADE.ISO_TOL_GRADE_IT4: delta = .004; break;
                        case ISO_TOL_GRADE.ISO_TOL_GRADE_IT5: delta = .006; break;
                        case ISO_TOL_GRADE.ISO_TOL_GRADE_IT6: delta = .009; break;
                        case ISO_TOL_GRADE.ISO_TOL_GRADE_IT7: delta = .017; break;
                        case ISO_TOL_GRADE.ISO_TOL_GRADE_IT8: delta = .026; break;
                    }
                    break;
                // In this row IT3 and IT4 hold the same value, so for steps 19 and 20 these two
                // grades give equal deltas.
                case 19: case 20:
                    switch (iso_grade)
                    {
                        case ISO_TOL_GRADE.ISO_TOL_GRADE_IT3: delta = .004; break;
                        case ISO_TOL_GRADE.ISO_TOL_GRADE_IT4: delta = .004; break;
                        case ISO_TOL_GRADE.ISO_TOL_GRADE_IT5: delta = .007; break;
                        case ISO_TOL_GRADE.ISO_TOL_GRADE_IT6: delta = .009; break;
                        case ISO_TOL_GRADE.ISO_TOL_GRADE_IT7: delta = .02; break;
                        case ISO_TOL_GRADE.ISO_TOL_GRADE_IT8: delta = .029; break;
                    }
                    break;
                case 21: case 22:
                    switch (iso_grade)
                    {
                        case ISO_TOL_GRADE.ISO_TOL_GRADE_IT3: delta = .004; break;
                        case ISO_TOL_GRADE.ISO_TOL_GRADE_IT4: delta = .005; break;
                        case ISO_TOL_GRADE.ISO_TOL_GRADE_IT5: delta = .007; break;
                        case ISO_TOL_GRADE.ISO_TOL_GRADE_IT6: delta = .011; break;
                        case ISO_TOL_GRADE.ISO_TOL_GRADE_IT7: delta = .021; break;
                        case ISO_TOL_GRADE.ISO_TOL_GRADE_IT8: delta = .032; break;
                    }
                    break;
                case 23: case 24:
                    switch (iso_grade)
                    {
                        case ISO_TOL_GRADE.ISO_TOL_GRADE_IT3: delta = .005; break;
                        case ISO_TOL_GRADE.ISO_TOL_GRADE_IT4: delta = .005; break;
                        case ISO_TOL_GRADE.ISO_TOL_GRADE_IT5: delta = .007; break;
                        case ISO_TOL_GRADE.ISO_TOL_GRADE_IT6: delta = .013; break;
                        case ISO_TOL_GRADE.ISO_TOL_GRADE_IT7: delta = .023; break;
                        case ISO_TOL_GRADE.ISO_TOL_GRADE_IT8: delta = .034; break;
                    }
                    break;
            }

            // get_basic_size_step can produce steps 25 to 40 for diameters above 500. They match
            // no case here, so delta is still 0 when it is returned.
            return delta;
        }

        /// <summary>
        /// Maps a diameter to the index of the band that holds it. Each band includes its upper
        /// bound: 3 gives 0, 3.5 gives 1, 10 gives 2 and 3150 gives 40. Zero, negative values, NaN
        /// and anything above 3150 all leave the -1 default. get_iso_tolerance_from_tables uses
        /// that -1 to stop early.
        /// </summary>
        public static int get_basic_size_step(double user_diameter)
        {
            int size_step = -1;

            // NaN fails this comparison, so it returns -1 just like a zero or negative diameter.
            if (user_diameter > 0)
            {
                // The bounds are tested in ascending order, so the first upper bound that is not
                // below the diameter wins. Inserting or removing a band would shift every later
                // step number, and get_delta_for_fund_dev and the tolerance lookups are keyed by
                // those numbers.
                if (user_diameter <= 3)
                    size_step = 0;
                else if (user_diameter <= 6)
                    size_step = 1;
                else if (user_diameter <= 10)
                    size_step = 2;
                else if (user_diameter <= 14)
                    size_step = 3;
                else if (user_diameter <= 18)
                    size_step = 4;
                else if (user_diameter <= 24)
                    size_step = 5;
                else if (user_diameter <= 30)
                    size_step = 6;
                else if (user_diameter <= 40)
                    size_step = 7;
                else if (user_diameter <= 50)
                    size_step = 8;
                else if (user_diameter <= 65)
                    size_step = 9;
                else if (user_diameter <= 80)
                    size_step = 10;
                else if (user_diameter <= 100)
                    size_step = 11;
                else if (user_diameter <= 120)
                    size_step = 12;
                else if (user_diameter <= 140)
                    size_step = 13;
                else if (user_diameter <= 160)
                    size_step = 14;
                else if (user_diameter <= 180)
                    size_step = 15;
                else if (user_diameter <= 200)
                    size_step = 16;
                else if (user_diameter <= 225)
                    size_step = 17;
                else if (user_diameter <= 250)
                    size_step = 18;
                else if (user_diameter <= 280)
                    size_step = 19;
                else if (user_diameter <= 315)
                    size_step = 20;
                else if (user_diameter <= 355)
                    size_step = 21;
                else if (user_diameter <= 400)
                    size_step = 22;
                else if (user_diameter <= 450)
                    size_step = 23;
                else if (user_diameter <= 500)
                    size_step = 24;
                else if (user_diameter <= 560)
                    size_step = 25;
                else if (user_diameter <= 630)
                    size_step = 26;
                else if (user_diameter <= 710)
                    size_step = 27;
                else if (user_diameter <= 800)
                    size_step = 28;
                else if (user_diameter <= 900)
                    size_step = 29;
                else if (user_diameter <= 1000)
                    size_step = 30;
                else if (user_diameter <= 1120)
                    size_step = 31;
                else if (user_diameter <= 1250)
                    size_step = 32;
                else if (user_diameter <= 1400)
                    size_step = 33;
                else if (user_diameter <= 1600)
                    size_step = 34;
                else if (user_diameter <= 1800)
                    size_step = 35;
                else if (user_diameter <= 2000)
                    size_step = 36;
                else if (user_diameter <= 2240)
                    size_step = 37;
                else if (user_diameter <= 2500)
                    size_step = 38;
                else if (user_diameter <= 2800)
                    size_step = 39;
                else if (user_diameter <= 3150)
                    size_step = 40;
            }

            return size_step;
        }

        /// <summary>
        /// Fills es and ei for a hole when shaft_or_hole is true and for a shaft when it is false.
        /// In every non-JS branch the pair spans exactly tol, so es - ei equals the grade's
        /// standard tolerance for the size step. A diameter out of range returns with both values
        /// at zero.
        /// </summary>
        public static void get_iso_tolerance_from_tables(ISO_TOL_CLASS iso_class, ISO_TOL_GRADE iso_grade, 
            double user_diameter, bool shaft_or_hole, out double es, out double ei)
        {
            // Out parameters must be assigned before the early return below. Starting both at zero
            // means an unknown diameter reports a zero-width band rather than failing.
            es = ei = 0;
            int size_step = get_basic_size_step(user_diameter);
            if (size_step<0)
                return;

           double tol;

           // True selects the hole branch, since that branch calls get_fundamental_dev_hole. False
           // uses the shaft lookup.
           if (shaft_or_hole)
           {
               tol = get_standard_tolerance(size_step, iso_grade);

              // JS is tested before the ordered comparison, so it always gets a band centred on
              // zero wherever it sits in the enum. Example: tol .021 gives es = .0105 and ei =
              // -.0105.
              if (iso_class == ISO_TOL_CLASS.ISO_TOL_CLASS_JS)
              {
                  es = tol / 2;
                  ei = -es;
              }
              else if (iso_class <= ISO_TOL_CLASS.ISO_TOL_CLASS_H)
              {
                  // This branch relies on the enum's declared order: every class declared up to
                  // and including H takes this branch. For those hole classes the fundamental
                  // deviation is the lower limit and the zone lies above it. Example: ei = .007
                  // with tol .021 gives es = .028.
                  ei = get_fundamental_dev_hole(size_step, iso_class, iso_grade);
                  es = ei + tol;
              }
              else          
              {
                  // For hole classes declared after H, the fundamental deviation is the upper
                  // limit and the zone lies below it. Example: es = -.008 with tol .021 gives ei =
                  // -.029.
                  es = get_fundamental_dev_hole(size_step, iso_class, iso_grade);
                  ei = es - tol;                   
              }
           }
           else
           {
               // Both branches compute tol the same way. Only the side on which it is laid differs
               // between holes and shafts.
               tol = get_standard_tolerance(size_step, iso_grade);

              if (iso_class == ISO_TOL_CLASS.ISO_TOL_CLASS_JS)
              {
                  es = tol / 2;
                  ei = -es;
              }
              else if (iso_class <= ISO_TOL_CLASS.ISO_TOL_CLASS_H)
              {
                  // Shafts mirror holes: classes up to H take the fundamental deviation as the
                  // upper limit. Example: es = -.020 with tol .013 gives ei = -.033.
                  es = get_fundamental_dev_shaft(size_step, iso_class, iso_grade);
                  ei = es - tol;
              }
              else
              {
                  // For shaft classes after H, the fundamental deviation is the lower limit.
                  // Example: ei = .002 with tol .013 gives es = .015.
                  ei = get_fundamental_dev_shaft(size_step, iso_class, iso_grade);
                  es = ei + tol;
              }
           }           
        }


        /// <summary>
        /// Counts of tolerance classes and grades. They are plain public static fields, not
        /// constants, so they are read at run time and can be reassigned.
        /// </summary>
        public static int NUM_ISO_TOL_CLASSES = 28;
        public static int NUM_ISO_TOL_GRADES = 18;
    }
}

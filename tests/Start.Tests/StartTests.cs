using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using Xunit;

namespace Start.Tests
{
    /// <summary>
    /// The jobs of one part program typed into the console start, with the machine stand-in
    /// serving the sample part on a free loopback port: probe calibration on the reference sphere,
    /// learning a bore, a plane and a ring calibration, save, load and run, then the report, XML and
    /// CSV outputs.
    /// </summary>
    public class ProgramJobsTests
    {
        [Fact]
        public void CalibrateLearnSaveLoadRunAndReport()
        {
            using (StartSession s = new StartSession())
            {
                // Sphere calibration saves the probe file and its statistics.
                s.LearnSetup();
                Assert.NotEmpty(Directory.GetFiles(Path.Combine(s.DocPath, "PROBE"), "*.CAL"));
                Assert.NotEmpty(Directory.GetFiles(Path.Combine(s.DocPath, "STAT", "Calibration")));

                // Learn and measure a bore and a plane.
                Assert.Contains("PCD_Circle_Bore Done", s.Learn("learn Circle_Bore 30,40,-10"));
                Assert.Matches("Z +0\\.0000 +0\\.0000", s.Learn("learn Plane 10,10,5 90,70,5"));
                Assert.Contains("[calibration] probe file saved", s.Learn("learn Ring_Calibration 30,40,-10 nominal 30,40,0 20"));

                // Save, load and run the program: the bore is found where the part has it, and the
                // ring calibration keeps its ring, probes it and writes the probe file again.
                Assert.Contains("[save] saved", s.Send("save my part.NCG"));
                Assert.Contains("<Center Nominal=\"30.000 40.000 0.000\" Learned=\"30.000 40.000 -10.000\" /><Diameter Nominal=\"20\" />", File.ReadAllText(Path.Combine(s.Home, "my part.NCG")));
                Assert.Contains("[load] loaded", s.Send("load my part.NCG"));
                string cal = Directory.GetFiles(Path.Combine(s.DocPath, "PROBE"), "*.CAL")[0];
                DateTime calibrated = File.GetLastWriteTimeUtc(cal);
                string run = s.Send("run 2 6");
                Assert.Matches("X +30\\.0000 +30\\.0000", run);
                Assert.Matches("Y +40\\.0000 +40\\.0000", run);
                Assert.Contains("RING CALIBRATION PCD_Ring_Calibration Done", run);
                Assert.True(File.GetLastWriteTimeUtc(cal) > calibrated);

                // ISO 286: the bore's D20 as H7 gets +0.021/0.
                Assert.Contains("[iso] CIR1_BORE D 20 H7: +0.021 / 0", s.Send("iso CIR1_BORE H 7"));

                // abort typed while a run goes on stops it before its end.
                s.Type("run");
                Assert.Contains("[abort] done", s.Send("abort"));
                // A learn typed then waits for the run's end, and the machine answers its moves;
                // the program's own message may come just after the run's end is printed.
                string next = s.Learn("learn Point 10,10,5");
                Assert.Contains("Program execution was canceled", next);
                Assert.Contains("PCD_Point Done", next);

                // Report, results XML and CSV.
                Assert.Contains("[report] written", s.Send("report"));
                s.Send("xml out.xml");
                Assert.True(File.Exists(Path.Combine(s.Home, "out.xml")));
                s.Send("csv res.xml");
                Assert.True(File.Exists(Path.Combine(s.Home, "res.csv")));
            }
        }

        [Fact]
        public void NewProbeCalibratesOnALoadedCalibration()
        {
            string prg = Path.Combine(Path.GetTempPath(), "ring-" + Guid.NewGuid().ToString("N") + ".NCG");
            using (StartSession s = new StartSession())
            {
                s.Send("probe 5 50");
                s.Learn("learn Ring_Calibration 30,40,-10 nominal 30,40,0 20");
                s.Send("save " + prg);
            }
            // A later start with its own data folder: the new, uncalibrated probe file read by
            // the loaded program keeps the stylus straight down at its length.
            using (StartSession s = new StartSession())
            {
                s.Send("probe 5 50");
                s.Send("load " + prg);
                string run = s.Send("run");
                File.Delete(prg);
                Assert.DoesNotContain("[error]", run);
                Assert.Contains("PCD_Ring_Calibration Done", run);
                string cal = File.ReadAllText(Path.Combine(s.DocPath, "PROBE", "1.CAL"));
                Assert.Contains("<MeasuredRadius>2.5</MeasuredRadius>", cal);
                Assert.Contains("<MeasuredLength>50</MeasuredLength>", cal);
            }
        }
    }

    /// <summary>
    /// The other probed features learned once each on the sample part, their learned nominals
    /// read back from the saved program, and a run of them after loading it; then the commands
    /// that set the machine up (ring calibration, work offset on the boss and on the sphere,
    /// probe length) at the end.
    /// </summary>
    public class FeatureJobsTests
    {
        [Fact]
        public void LearnsEachFeatureToThePartAndRunsIt()
        {
            using (StartSession s = new StartSession())
            {
                s.LearnSetup();
                Assert.Contains("PCD_Point Done", s.Learn("learn Point 10,10,5"));
                Assert.Contains("PCD_Skewed_Point Done", s.Learn("learn Skewed_Point 20,20,6 20,20,3"));
                s.Learn("learn Sphere_Outside 50,-40,30");
                // Learned then measured at once, the bore prints its measured diameter.
                Assert.Matches("D +20\\.0000 +20\\.0000", s.Learn("learn Cylinder_Bore 30,40,-5 30,40,-30 mode=LearnThenMeasure"));
                Assert.Contains("PCD_Cylinder_Boss Done", s.Learn("learn Cylinder_Boss 83,40,3 83,40,12 70,40,20"));
                // The boss as a shaft without rotation: jogged to its +Y side, its +X side and its -X
                // side, then probed there toward its axis and measured again around it.
                string shaft = s.Learn("learn Circle_Shaft 70,55,8 85,40,8 55,40,8 method=WithOutRotation mode=MeasureOnly");
                Assert.Contains("CIR1_SHAFT PCD_Circle_Shaft Done", shaft);
                Assert.Matches("D +16\\.0000 +16\\.0000", shaft);
                string web = s.Learn("learn Web 20,-2.5,-10 80,-2.5,-10 50,82.5,-10");
                Assert.Matches("Y +40\\.0000 +40\\.0000", web);
                Assert.Matches("Width +80\\.0000 +80\\.0000", web);
                // With too few points taught the learn is refused, as the learn window shows no
                // start button then, and the machine makes no measuring pass.
                string few = s.Send("learn Web 20,-2.5,-10 80,-2.5,-10");
                Assert.Contains("too few learn points for PCD_Web: 2 of its 3 taught", few);
                Assert.DoesNotContain("PathObstructed", few);
                Assert.Contains("PCD_Move_Point Done", s.Learn("learn Move_Point 30,40,30"));
                Assert.Contains("PCD_Set_Tool_Length Done", s.Learn("learn Set_Tool_Length 10,10,5"));
                // A second one has the first one's type and number: the program refuses it, and
                // the start says so.
                Assert.Contains("PCD_Set_Tool_Length is refused by the program", s.Send("learn Set_Tool_Length 10,10,5"));
                Assert.Contains("PCD_Cylinder_Clearance_Plane Done", s.Learn("learn Cylinder_Clearance_Plane 50,40,30 120,40,30"));

                // The learned nominals are the part's: surface points at Z 0, the sphere, the bore
                // and the boss with their diameters, the taught move position.
                s.Send("save features.NCG");
                string prg = File.ReadAllText(Path.Combine(s.Home, "features.NCG"));
                Assert.Contains("<PointPosition Nominal=\"10.000 10.000 0.000\" />", prg);
                Assert.Contains("<PointPosition Nominal=\"20.000 20.000 0.000\" />", prg);
                Assert.Contains("<Center Nominal=\"50.000 -40.000 12.500\" /><Diameter Nominal=\"25\" />", prg);
                Assert.Contains("<Center Nominal=\"30.000 40.000 -30.000\" /><Diameter Nominal=\"20\" />", prg);
                Assert.Contains("<Center Nominal=\"70.000 40.000 3.000\" /><Diameter Nominal=\"16\" />", prg);
                Assert.Contains("<Center Nominal=\"70.000 40.000 8.000\" /><Diameter Nominal=\"16\" />", prg);
                Assert.Contains("<Position value=\"30.000 40.000 30.000\" />", prg);

                // A run measures the basic-level features again; the others are cancelled.
                Assert.Contains("[load] loaded", s.Send("load features.NCG"));
                string run = s.Send("run");
                foreach (string done in new[] { "POINT1 PCD_Point", "WEB1 PCD_Web", "MOVE1 PCD_Move_Point", " PCD_Set_Tool_Length" })
                    Assert.Contains(done + " Done", run);
                // The loaded web keeps its angle and width rows.
                Assert.Matches("Angle +0\\.0000 +0\\.0000", run);
                Assert.Matches("Width +80\\.0000 +80\\.0000", run);
                foreach (string cancelled in new[] { "PCD_Skewed_Point", "PCD_Sphere_Outside", "PCD_Cylinder_Bore", "PCD_Cylinder_Boss", "PCD_Circle_Shaft", "PCD_Cylinder_Clearance_Plane" })
                    Assert.Contains(cancelled + " CANCELLED", run);

                Assert.Contains("[calibration] probe file saved", s.Learn("learn Ring_Calibration 30,40,-10 nominal 30,40,0 20"));
                Assert.Contains("PCD_SetTwoAxes_Boss_Work_Offset Done", s.Learn("learn SetTwoAxes_Boss_Work_Offset 83,40,5 70,40,20"));
                Assert.Contains("PCD_Set_Three_Axes_Sphere_WKO", s.Learn("learn Set_Three_Axes_Sphere_WKO 50,-40,30"));
                Assert.Contains("PCD_Set_Probe_Length Done", s.Learn("learn Set_Probe_Length 10,10,5"));
            }
        }
    }

    public class ConstructTests
    {
        [Fact]
        public void ConstructsDistanceBetweenBoreAndPlane()
        {
            using (StartSession s = new StartSession())
            {
                s.LearnSetup();
                s.Learn("learn Circle_Bore 30,40,-10");
                s.Learn("learn Plane 10,10,5 90,70,5");
                string text = s.Send("construct Dimension_Distance CIR1_BORE PLANE1");
                Assert.Matches("\\|3D\\| +10\\.0000 +10\\.0000", text);
                Assert.DoesNotContain("[error]", text);

                // The dialogs' choices as options: parallelism over a length, G68 from its three
                // slots, a work-offset update from features (Done once the machine has taken it),
                // a write variable.
                s.Learn("learn Circle_Boss 80.5,40,8 70,40,17.5");
                s.Learn("learn Plane 66,36,20 74,44,20");
                Assert.Contains("PCD_Dimension_Parallelism Done", s.Send("construct Dimension_Parallelism PLANE1 PLANE2 length=50"));
                Assert.Contains("[result] G68_1 PCD_G68_Rotate_Coordinate", s.Send("construct G68_Rotate_Coordinate CIR1_BORE CIR1_BORE CIR2_BOSS"));
                Assert.Contains("PCD_Update_Work_Offset_With_Features Done", s.Send("construct Update_Work_Offset_With_Features X=CIR2_BOSS Y=CIR2_BOSS wko=G55"));
                Assert.Contains("[result] WRITE_VAR_1 PCD_Write_Variable", s.Send("construct Write_Variable CIR1_BORE type=D var=500"));

                // The planes are cancelled at the basic level, so a run cancels the dimensions of
                // them too and goes on to measure the point after them.
                s.Send("construct Dimension_Perpendicularity PLANE1 PLANE2 length=50");
                s.Learn("learn Point 10,10,5");
                string run = s.Send("run");
                Assert.Contains("PARALLELISM1 PCD_Dimension_Parallelism CANCELLED", run);
                Assert.Contains("PERPENDICULARITY1 PCD_Dimension_Perpendicularity CANCELLED", run);
                Assert.Contains("[progress] POINT1 Done", run);
            }
        }
    }

    public class CornerTests
    {
        [Fact]
        public void LearnsCornersAndRunsStraightAfterLearning()
        {
            using (StartSession s = new StartSession())
            {
                s.LearnSetup();
                // The block's corner at X0 Y0 and the inside corner of the two blocks at X100 Y20,
                // taught with the ball touching each face.
                string outside = s.Learn("learn Corner_Outside 10,-2.5,-10 30,-2.5,-10 -2.5,10,-10 -2.5,30,-10");
                Assert.Matches("X +0\\.0000 +0\\.0000", outside);
                Assert.Matches("Y +0\\.0000 +0\\.0000", outside);
                string inside = s.Learn("learn Corner_Inside 110,22.5,-10 125,22.5,-10 102.5,30,-10 102.5,50,-10");
                Assert.Matches("X +100\\.0000 +100\\.0000", inside);
                Assert.Matches("Y +20\\.0000 +20\\.0000", inside);
                // A boss learn ends with a retract still queued; the run right after must not wait on it.
                s.Learn("learn Circle_Boss 80.5,40,8 70,40,20");
                string run = s.Send("run");
                Assert.Contains("CORNER2_IN PCD_Corner_Inside Done", run);
                Assert.Contains("CIR1_BOSS PCD_Circle_Boss Done", run);
                Assert.Matches("D +16\\.0000 +16\\.0000", run);
            }
        }
    }

    public class ConeTests
    {
        [Fact]
        public void LearnsConesAndRunsThemAtTheBasicLevel()
        {
            using (StartSession s = new StartSession())
            {
                s.LearnSetup();
                // The countersink, open at the top face, learned then measured at once (atan 6/15).
                string inside = s.Learn("learn Cone_Inside 50,65,-12 50,65,-3 mode=LearnThenMeasure");
                Assert.Contains("CONE1_IN PCD_Cone_Inside Done", inside);
                Assert.Matches("X +50\\.0000 +50\\.0000", inside);
                Assert.Matches("Y +65\\.0000 +65\\.0000", inside);
                Assert.Matches("Angle +21\\.8000 +21\\.8014", inside);
                // Learned then measured at once: the measured half angle of the part's cone (atan 6/12).
                Assert.Matches("Angle +26\\.6000 +26\\.5651", s.Learn("learn Cone_Outside 64,15,4 60,15,9 50,15,16 mode=LearnThenMeasure"));
                // The sphere's measuring path needs a clearance plane above its top and prehit.
                s.Learn("learn Clearance_Plane 30,40,40");
                Assert.Matches("D +25\\.0000 +25\\.0000", s.Learn("learn Sphere_Outside 50,-40,30 mode=LearnThenMeasure"));
                // The sphere's centre found on a ring, its height from the first touch (1.4 off the
                // top); a run calibrates the tip about it, also after load.
                s.Learn("learn Sphere_Calibration_FindCenter 51,-39,40 findcenter=on nominal 50,-40,12.5 25");
                // Cones belong to a higher licence level than the basic one in force.
                string run = s.Send("run");
                Assert.Contains("CONE1_IN PCD_Cone_Inside CANCELLED", run);
                Assert.Contains("CONE2_OUT PCD_Cone_Outside CANCELLED", run);
                Assert.Contains("PCD_Sphere_Calibration_FindCenter Done", run);
                Assert.Contains("<Center>50 -40 12.5</Center>", File.ReadAllText(Path.Combine(s.DocPath, "PROBE", "1.CAL")));

                // The report after the run, and the results XML with the cones' learned measures:
                // the outer cone's half angle 26.565 (radius 10 to 4 over 12), the countersink's
                // 21.801 (4 to 10 over 15).
                Assert.Contains("[report] written", s.Send("report"));
                Assert.Contains("[xml] written", s.Send("xml cones.xml"));
                string xml = File.ReadAllText(Path.Combine(s.Home, "cones.xml"));
                Assert.Matches("\"CONE2_OUT\" /><Property Name=\"Axis\" Value=\"Angle\" /><Dimension Nominal=\"26.6\" Actual=\"26.565", xml);
                Assert.Matches("\"CONE1_IN\" /><Property Name=\"Axis\" Value=\"Angle\" /><Dimension Nominal=\"21.8\" Actual=\"21.801", xml);
                s.Send("save cones.NCG");
                s.Send("load cones.NCG");
                run = s.Send("run");
                Assert.DoesNotContain("[error]", run);
                Assert.Contains("PCD_Sphere_Calibration_FindCenter Done", run);
            }
        }
    }

    public class WorkOffsetTests
    {
        [Fact]
        public void SetsWorkOffsetFromBore()
        {
            using (StartSession s = new StartSession())
            {
                s.LearnSetup();
                Assert.Contains("PCD_SetTwoAxes_Bore_Work_Offset Done", s.Learn("learn SetTwoAxes_Bore_Work_Offset 30,40,-10"));

                // Its result (the bore's centre) written to a named work offset, which the
                // machine accepted.
                Assert.Contains("[wko] written G56 from PCD_SetTwoAxes_Bore_Work_Offset (30, 40, -10)", s.Send("wko G56"));

                // The block's Y- face (Y 0) learned as an edge for the table's C axis: two points a
                // little off the face and the side the probe comes from. The edge is parallel to X,
                // so the angle written to G54's C is 0; at the basic level a run cancels it.
                Assert.Contains("PCD_Set_Angle_Axes_WKO Done", s.Learn("learn Set_Angle_Axes_WKO axis=C 80,-5,-10 20,-5,-10 20,-20,-10"));
                Assert.Contains("[wko] written G54 from PCD_Set_Angle_Axes_WKO (0, 0, 0)", s.Send("wko G54"));

                // One axis from the top face (Z 0) below the learn point, the ball's centre 5 above it.
                Assert.Contains("PCD_SetOneAxis_Work_Offset Done", s.Learn("learn SetOneAxis_Work_Offset 10,10,5"));
                Assert.Contains("[wko] written G57 from PCD_SetOneAxis_Work_Offset (10, 10, 0)", s.Send("wko G57"));

                // A run of the whole program measures the bore and one-axis work offsets again and goes on to
                // the bore learned after it, found where the part has it.
                s.Learn("learn Circle_Bore 30,40,-10");
                string run = s.Send("run");
                Assert.Contains("PCD_SetTwoAxes_Bore_Work_Offset Done", run);
                Assert.Contains("PCD_Set_Angle_Axes_WKO CANCELLED", run);
                Assert.Contains("PCD_SetOneAxis_Work_Offset Done", run);
                Assert.Contains("[progress] CIR1_BORE Done", run);
                Assert.Matches("X +30\\.0000 +30\\.0000", run);

                // The boss and the block's outside and inside corners as work offsets. The saved
                // program keeps what their runs need (centre, search distance, diameter, the boss's
                // safe height, the corners' sides), so a run of it loaded measures every work
                // offset again where the part has it and reaches the bore.
                s.Learn("learn SetTwoAxes_Boss_Work_Offset 83,40,5 70,40,20");
                s.Learn("learn SetTwoAxes_ODCorner_Work_Offset 10,-2.5,-10 30,-2.5,-10 -2.5,10,-10 -2.5,30,-10");
                s.Learn("learn SetTwoAxes_IDCorner_Work_Offset 110,22.5,-10 125,22.5,-10 102.5,30,-10 102.5,50,-10");
                s.Learn("learn Set_Probe_Length 10,10,5");
                s.Send("save wko.NCG");
                string prg = File.ReadAllText(Path.Combine(s.Home, "wko.NCG"));
                Assert.Contains("<Center Nominal=\"70 40 5\" /><Search Distance=\"30\" /><Diameter Nominal=\"16\" /><Height Safe=\"15\" />", prg);
                Assert.Contains("<Center Nominal=\"100 20 -10\" /><Search Distance=\"30\" /><FirstSideDir Vector=\"1 0 0\" />", prg);
                Assert.Contains("[load] loaded", s.Send("load wko.NCG"));
                run = s.Send("run");
                foreach (string wko in new[] { "SetOneAxis", "SetTwoAxes_Bore", "SetTwoAxes_Boss", "SetTwoAxes_ODCorner", "SetTwoAxes_IDCorner" })
                    Assert.Contains("PCD_" + wko + "_Work_Offset Done", run);
                Assert.Contains("[progress] CIR1_BORE Done", run);
                // The probe length keeps its point: it probes the top face at X10 Y10 again.
                Assert.Contains("  POINT 10.0000 10.0000 0.0000", run);
            }
        }

        /// <summary>
        /// A run whose move hits the part ends at once with the machine's error, and the start
        /// goes on: the bore's centre (X30 Y40) written into G55 moves the bore learned in G55 to
        /// the block's edge, where the probe going down touches the top face.
        /// </summary>
        [Fact]
        public void RunEndsAtOnceOnMachineError()
        {
            using (StartSession s = new StartSession())
            {
                s.Send("probe 5 50");
                s.Learn("learn Sphere_Calibration 50,-40,40 nominal 50,-40,12.5 25");
                s.Learn("learn Select_Work_Offset wko=G55");
                s.Learn("learn Clearance_Plane 30,40,30");
                s.Learn("learn Circle_Bore 30,40,-10");
                s.Learn("learn SetTwoAxes_Bore_Work_Offset 30,40,-10");
                s.Send("wko G55");
                Assert.Contains("[error] InvalidOperationException: run ended by the machine error: Warning PathObstructedError", s.Send("run 2 4", 120));
                Assert.Contains("PCD_Point Done", s.Learn("learn Point 10,10,5"));
            }
        }
    }

    public class LearnOptionsTests
    {
        /// <summary>
        /// Learn options set what the dialogs would: the ring's find-centre steps, the work offset's
        /// name, the probe and spindle chosen, the mid-point shape and axis, and the 3D curve's path
        /// file (written into the data folder's DATA EXCHANGE\IN as a user would); the wrist-head
        /// sphere teach-in is created directly.
        /// </summary>
        [Fact]
        public void LearnsWithTheDialogsChoices()
        {
            using (StartSession s = new StartSession())
            {
                s.LearnSetup();
                // The probe read from its file keeps the definition's nominal radius, which the
                // find-centre path is planned with.
                Assert.Contains("PCD_Select_Probe Done", s.Learn("learn Select_Probe probe=1.CAL"));
                Assert.Contains("PCD_Ring_Calibration_FindCenter Done", s.Learn("learn Ring_Calibration_FindCenter findcenter=on 33,37,-10 nominal 30,40,-10 20"));
                s.Learn("learn Select_Work_Offset wko=G55");
                Assert.Contains("PCD_Select_Spindle Done", s.Learn("learn Select_Spindle spindle=Main"));
                s.Send("save opts.NCG");
                Assert.Contains("name=\"G55\"", File.ReadAllText(Path.Combine(s.Home, "opts.NCG")));
                Assert.Contains("PCD_Set_One_Axis_To_Mid_Point Done", s.Learn("learn Set_One_Axis_To_Mid_Point shape=pocket axis=X 23,40,-10 37,40,-10"));
                Assert.Contains("WristHeadTeachInTool Done", s.Learn("learn WristHeadTeachInTool 20,-40,12.5 50,-40,40 nominal 50,-40,12.5 25"));

                // A path probing the block's right side at X 100.
                string exchange = Path.Combine(s.DocPath, "DATA EXCHANGE");
                Directory.CreateDirectory(Path.Combine(exchange, "IN"));
                File.WriteAllText(Path.Combine(exchange, "IN", "side.xml"),
                    "<MeasurementDefinition><component Name=\"PART\" Type=\"Gear\"><Features><Feature Name=\"SIDE\">" +
                    "<Path Prehit=\"5\" Search=\"10\" Retract=\"10\"><PathObject Id=\"M1\" ObjectType=\"Move\"><Point X=\"110\" Y=\"40\" Z=\"30\" /></PathObject>" +
                    "<PathObject Id=\"P1\" ObjectType=\"Probe\"><Point X=\"100\" Y=\"40\" Z=\"-20\" /><Vector I=\"1\" J=\"0\" K=\"0\" /></PathObject>" +
                    "</Path></Feature></Features></component></MeasurementDefinition>");
                Assert.Contains("PCD_Curve3D Done", s.Learn("learn Curve3D file=side.xml"));
                string[] results = new string[0];
                for (int i = 0; i < 100 && results.Length == 0; i++, System.Threading.Thread.Sleep(100))
                    results = Directory.GetFiles(Path.Combine(exchange, "OUT"), "side_*.XMRF");
                Assert.Single(results);
                Match measured = Regex.Match(File.ReadAllText(results[0]), "<Data DataID=\"P1\"[^>]*>\\s*<Point X=\"([-0-9.E]+)\"");
                Assert.True(measured.Success);
                Assert.InRange(double.Parse(measured.Groups[1].Value, System.Globalization.CultureInfo.InvariantCulture), 99.99, 100.01);
            }
        }
    }

    /// <summary>
    /// Two probe files, the calibrated 1.CAL and a copy of it with a 3 mm ball (2.CAL): each probe
    /// selection keeps its own probe through save, load and run, and a wrong probe name leaves 1.CAL
    /// as it was; then mistaken mid-point learns are refused and a good one runs to its end.
    /// </summary>
    public class ProbeSelectionTests
    {
        [Fact]
        public void EachProbeSelectionRunsWithItsOwnProbe()
        {
            using (StartSession s = new StartSession())
            {
                s.LearnSetup();
                string one = Path.Combine(s.DocPath, "PROBE", "1.CAL");
                string cal = File.ReadAllText(one);
                File.WriteAllText(Path.Combine(s.DocPath, "PROBE", "2.CAL"), cal.Replace("Radius>2.5<", "Radius>3<"));
                // A wrong probe name is refused and leaves 1.CAL as it was.
                Assert.Contains("probe file NOSUCH.CAL not loaded", s.Send("learn Select_Probe probe=NOSUCH.CAL"));
                Assert.Equal(cal, File.ReadAllText(one));

                // The bore D20 learned with the 3 mm ball is D21 to it, with the 2.5 mm ball D20.
                s.Learn("learn Select_Probe probe=2.CAL");
                s.Learn("learn Circle_Bore 30,40,-10");
                s.Learn("learn Select_Probe probe=1.CAL");
                s.Learn("learn Circle_Bore 30,40,-10");
                s.Send("save probes.NCG");
                Assert.Matches("\"PROBE1\".*\"1\\.CAL\".*\"PROBE2\".*\"2\\.CAL\".*\"PROBE3\".*\"1\\.CAL\"", File.ReadAllText(Path.Combine(s.Home, "probes.NCG")));
                Assert.Contains("[load] loaded", s.Send("load probes.NCG"));
                string run = s.Send("run");
                Assert.Matches("CIR1_BORE PCD_Circle_Bore Done[^\\[]*D +21\\.0000 +21\\.0000", run);
                Assert.Matches("CIR2_BORE PCD_Circle_Bore Done[^\\[]*D +20\\.0000 +20\\.0000", run);

                // Refused before measuring: an axis along the probe, a safe point 2 above the faces, no axis.
                Assert.Contains("refused: axisProbeDirectionMatch", s.Send("learn Set_One_Axis_To_Mid_Point shape=pocket axis=Z 23,40,-10 37,40,-10"));
                Assert.Contains("refused: webTooThin", s.Send("learn Set_One_Axis_To_Mid_Point shape=web axis=Y 50,-2.5,-10 50,82.5,-10 50,40,-8"));
                Assert.Contains("refused: measurmentsTooClose", s.Send("learn Set_One_Axis_To_Mid_Point shape=web 50,-2.5,-10 50,82.5,-10 50,40,30"));
                // The web between the block's Y faces (Y 0 and 80), probed again by a run of it alone.
                s.Learn("learn Set_One_Axis_To_Mid_Point shape=web axis=Y 50,-2.5,-10 50,82.5,-10 50,40,30");
                Assert.Contains("PCD_Set_One_Axis_To_Mid_Point Done", s.Send("run 8 8"));
                Assert.Contains("[wko] written G55 from PCD_Set_One_Axis_To_Mid_Point (50, 40, -10)", s.Send("wko G55"));
                // Saved and loaded, it keeps its shape, targets and normals and measures again; wko
                // then writes the loaded web's result, not the pocket's (X30) learned before the load.
                s.Send("save mid.NCG");
                s.Learn("learn Set_One_Axis_To_Mid_Point shape=pocket axis=X 23,40,-10 37,40,-10");
                s.Send("load mid.NCG");
                Assert.Contains("PCD_Set_One_Axis_To_Mid_Point Done", s.Send("run 8 8"));
                Assert.Contains("[wko] written G56 from PCD_Set_One_Axis_To_Mid_Point (50, 40, -10)", s.Send("wko G56"));
            }
        }
    }

    public class DcmTests
    {
        [Fact]
        public void DcmLoopRunsTheProgramTheControlNames()
        {
            using (StartSession s = new StartSession("-slave DCMPART"))
            {
                s.LearnSetup();
                s.Learn("learn Circle_Bore 30,40,-10");
                s.Send("save " + Path.Combine(s.DocPath, "PRG", "DCMPART.NCG"));
                s.Send("dcm on");
                Assert.Contains("[dcm] program loaded", s.WaitFor("\\[result\\] \\S+ PCD_Circle_Bore Done", 300));
                s.Send("dcm off");
            }
        }
    }

    public class RotaryTests
    {
        /// <summary>
        /// With the sample machine definition (table C, wrist A): a table calibration without its
        /// axis and a wrist calibration whose fit fails are refused; the wrist and rotary table
        /// calibrations write their files (the table's probed with the tip of the wrist left at
        /// A-45); the wrist teach-in finds the sphere from two wrist angles, and a run measures
        /// it and goes on; a flat on the block's Y+ face reads its angle and writes it as a
        /// rotary-axis work offset; a work offset's C from features is a key's angle, or a quarter
        /// turn for a line along Y; a point with the wrist turned is reached and learned with its tip, and a
        /// rotate head learned from the start is turned by a run.
        /// </summary>
        [Fact]
        public void CalibratesTableAndWristAndMeasuresFlat()
        {
            using (StartSession s = new StartSession("", "", "sample-machine.xml"))
            {
                s.Send("probe 5 50");
                s.Learn("learn Sphere_Calibration 50,-40,40 nominal 50,-40,12.5 25");
                Assert.Contains("usage: learn RotTable_Calibration axis=", s.Send("learn RotTable_Calibration nominal 50,40,0 center=50,-40,12.5 vector=0,0,1 radius=12.5"));
                Assert.Contains("failed: MathError", s.Send("learn WRIST_CALIBRATION axis=A center=50,-40,12.5 vector=0,0,1 radius=12.5 angles=90,0 points=5"));
                Assert.False(File.Exists(Path.Combine(s.DocPath, "WristHeadCal.xml")));
                s.Learn("learn WRIST_CALIBRATION axis=A center=50,-40,12.5 vector=0,0,1 radius=12.5 angles=90,60,30,0,-45 points=5");
                Assert.Matches("<RotateRadius>(50|49\\.99999)", File.ReadAllText(Path.Combine(s.DocPath, "WristHeadCal.xml")));
                Assert.NotEmpty(Directory.GetFiles(Path.Combine(s.DocPath, "STAT", "Calibration"), "WristHeadCal_*"));
                Assert.Contains("[calibration] rotary table file saved", s.Learn("learn RotTable_Calibration nominal 50,40,0 axis=C center=50,-40,12.5 vector=0,0,1 radius=12.5"));
                string table = File.ReadAllText(Path.Combine(s.DocPath, "RotaryTableCal.xml"));
                Assert.Contains("<RotateRadius>80</RotateRadius>", table);
                // Saved as calibrated (an unstamped table is not, and its measured pivot goes unused).
                Assert.Matches("<AxisID>C</AxisID>\\s*<CalibrationTime>(?!1900-01-01)", table);
                s.Learn("learn Select_Work_Offset");
                s.Learn("learn MOVE_ROTARY_AXES 50,40,30,0,0,0");
                s.Learn("learn Clearance_Plane 30,40,30");
                Assert.Matches("ANGLE (0|360)\\.0000 WIDTH 84\\.", s.Learn("learn Flat 50,100,-25,0,0,0 mode=Discrete"));
                s.Learn("learn Set_Rotary_Axis_With_Flat 50,100,-25,0,0,0");
                Assert.Contains("[wko] written G55 from PCD_Set_Rotary_Axis_With_Flat", s.Send("wko G55"));
                // A key's rows are its own type's: none taken from the concentricity entry.
                Assert.DoesNotContain("Concentricity", s.Learn("learn Key 50,100,-25,0,0,46 50,100,-25,0,0,60 mode=MM_FINDER"));
                Assert.Contains("(index=3, value=52.97", s.Send("construct Update_Work_Offset_With_Features wko=G57 C=KEY1"));
                s.Learn("learn MOVE_ROTARY_AXES -10,40,30,0,0,0");
                s.Learn("learn Line -10,10,-10 -10,70,-10 -20,70,-10");
                Assert.Contains("(index=3, value=-90)", s.Send("construct Update_Work_Offset_With_Features wko=G56 C=LINE1"));
                s.Learn("learn MOVE_ROTARY_AXES -10,40,30,0,0,0");
                // The top face, square to the spindle with the table at C30: its angle is the
                // table's (the sample machine has one table, so both angles are C).
                Assert.Contains("PCD_MOVE_ROTARY_AXES Done", s.Learn("learn MOVE_ROTARY_AXES 50,40,30,0,0,30"));
                Assert.Contains("PCD_Set_Rotation_Angle_From_Plane Done", s.Learn("learn Set_Rotation_Angle_From_Plane 45,38,5 55,46,5"));
                Assert.Contains("[wko] written G54 from PCD_Set_Rotation_Angle_From_Plane (30, 30, 0)", s.Send("wko G54"));
                // The wrist teach-in: stem beside the sphere, top above it with the wrist at A0; Z
                // stays open until a pass at A90 from -Y. A run measures it as a sphere, so the
                // clearance plane is above the sphere's top and prehit.
                s.Learn("learn Clearance_Plane 30,40,40");
                s.Learn("learn MOVE_ROTARY_AXES 50,-40,60,0,0,0");
                Assert.Contains("CENTER 50.0000 -40.0000 -Infinity", s.Learn("learn WristHeadTeachInTool 80,-40,12.5 50,-40,40 nominal 50,-40,12.5 25"));
                s.Learn("learn MOVE_ROTARY_AXES 50,-40,60,90,0,0");
                Assert.Contains("CENTER 50.0000 -40.0000 12.5000", s.Learn("learn WristHeadTeachInTool 50,-65,12.5"));
                s.Learn("learn MOVE_ROTARY_AXES 50,40,30,0,0,0");
                s.Learn("learn TeachIn_SphereTool 50,-40,-20 50,-40,30 nominal 50,-40,12.5 25");
                // At the basic level a run marks the rotary commands CANCELLED and reaches the end;
                // the wrist teach-in (which held the run its whole time) and the sphere teach-in
                // after it are measured (only a measured feature prints rows).
                string run = s.Send("run");
                Assert.Contains("PCD_Set_Rotation_Angle_From_Plane CANCELLED", run);
                Assert.Matches("WristHeadTeachInTool Done\\r?\\n  AXIS(?:(?!\\[result)[\\s\\S])*CENTER 50\\.0000 -40\\.0000 12\\.5000", run);
                Assert.Matches("PCD_TeachIn_SphereTool Done\\r?\\n  AXIS", run);
                Assert.Contains("[result] MOVE ROTARY1 PCD_MOVE_ROTARY_AXES CANCELLED", run);
                Assert.Contains("[result] FLAT1 PCD_Flat CANCELLED", run);
                Assert.Contains("[xml] written", s.Send("xml out.xml"));
                // The Discrete flat's nominal snapped to 360 and its measured angle mapped to 0
                // are one angle: its deviation is ~0, not -360.
                Match flat = Regex.Match(File.ReadAllText(Path.Combine(s.Home, "out.xml")), "Value=\"FLAT1\" /><Property Name=\"Axis\" Value=\"Angle\" /><Dimension [^>]*Deviation=\"([^\"]+)\"");
                Assert.True(flat.Success);
                Assert.InRange(double.Parse(flat.Groups[1].Value, System.Globalization.CultureInfo.InvariantCulture), -0.001, 0.001);

                // A point with the wrist at A30 is reached with that wrist's tip, so the position
                // read back with it is the typed one; the move keeps its axis list, as its dialog
                // gives it. A head turned to A60 is turned by a run (which hung before), from A0,
                // to where its learn went.
                s.Learn("learn MOVE_ROTARY_AXES 50,40,60,30,0,90");
                Assert.Contains("[position] (50 -3.3012", s.Learn("learn ROTATE_HEAD 50,40,60,60,0,0"));
                s.Send("save rotary.NCG");
                string prg = File.ReadAllText(Path.Combine(s.Home, "rotary.NCG"));
                int last = int.Parse(Regex.Match(prg, "CommandCount=\"(\\d+)\"").Groups[1].Value) - 1;
                s.Learn("learn MOVE_ROTARY_AXES 50,40,60,0,0,0");
                string turn = s.Send("run " + last + " " + last);
                Assert.Contains("[position] (50 -3.3012", turn);
                Assert.Contains("[result] ROTATE HEAD1 PCD_ROTATE_HEAD Done", turn);
                Match safe = Regex.Match(prg, "<SafePosition value=\"([^\"]+)\" />(?:(?!</Command>).)*<RotaryAxes Count=\"2\"><Axis_0 Type=\"rotary_table\" Name=\"C\" Angle=\"90\" /><Axis_1 Type=\"wrist\" Name=\"A\" Angle=\"30\" />");
                Assert.True(safe.Success);
                double[] expected = { 50, 40, 60 };
                string[] got = safe.Groups[1].Value.Split(' ');
                for (int i = 0; i < 3; i++)
                    Assert.InRange(double.Parse(got[i], System.Globalization.CultureInfo.InvariantCulture), expected[i] - 0.01, expected[i] + 0.01);
                Assert.Contains("<Rotation value=\"60.000 0.000 0.000\" Enable=\"true false false\" />", prg);
                // A45 is not calibrated: its tip, made from the calibrated ones, brings the ball
                // to the typed point (it threw before).
                Assert.Matches("\\[position\\] \\(50 4\\.6446\\d* 95\\.3553", s.Learn("learn MOVE_ROTARY_AXES 50,40,60,45,0,0"));
                // A point with its wrist angle learns with the tip of the wrist it turns to, as
                // after a move to A30 (it took the A45 tip before, and another point).
                Assert.Matches("POINT\\d+ PCD_Point Done[\\s\\S]*\\n  Y +12\\.694", s.Learn("learn Point 10,10,5,30,0,0"));
            }
        }
    }

    public class WrongCommandTests
    {
        [Fact]
        public void WrongCommandsAreAnsweredWithTheirError()
        {
            using (StartSession s = new StartSession())
            {
                Assert.Contains("unknown command 'frobnicate'", s.Send("frobnicate"));
                Assert.Contains("'1,2' is not X,Y,Z", s.Send("learn Circle_Bore 1,2"));
                Assert.Contains("unknown command type 'Blob'", s.Send("learn Blob 1,2,3"));
                Assert.Contains("usage: save FILE", s.Send("save"));
                Assert.Contains("outside the program", s.Send("run 5 9"));
                Assert.Contains("cannot be learned now", s.Send("learn Circle_Bore 30,40,-10"));
            }
        }
    }

    public class PcdMonitorTests
    {
        [Fact]
        public void DroppedProgramIsRewrittenUploadedAndMoved()
        {
            using (StartSession s = new StartSession("", "-pcdnc"))
            {
                string pcd = Path.Combine(s.Home, "app", GlobalResource.ConstantDef.PCD_WAI_SubPath, "PCDMIS");
                string dropped = Path.Combine(pcd, "NC Program", "P1.EIA");
                string moved = Path.Combine(pcd, "Uploaded", "P1.EIA");
                // The monitor starts watching once the machine is connected; the test driver
                // answers with the machine definition's setting base (500) + 27 and + 28.
                System.Threading.Thread.Sleep(3000);
                File.WriteAllText(dropped, "%\nO1234\n#1133=1\n#1034=#1135\nM30\n%\n");
                for (int i = 0; i < 60 && !File.Exists(moved); i++)
                    System.Threading.Thread.Sleep(500);
                Assert.False(File.Exists(dropped));
                Assert.Equal("%\nO1234\n#527=1\n#528=#527\nM30\n%\n", File.ReadAllText(moved));
            }
        }
    }

    /// <summary>
    /// The stand-in machine on a free port and the console start in a fresh folder (HOME and working
    /// directory), talked to one command line at a time.
    /// </summary>
    internal sealed class StartSession : IDisposable
    {
        private readonly Process m_sim;
        private readonly Process m_start;
        private readonly BlockingCollection<string> m_lines = new BlockingCollection<string>();
        private readonly StringBuilder m_all = new StringBuilder();
        public readonly string Home;
        public readonly string DocPath;

        public StartSession(string simOptions = "", string startSwitches = "", string machineFile = null)
        {
            string root = Path.GetDirectoryName(new Uri(typeof(StartSession).Assembly.CodeBase).LocalPath);
            while (!File.Exists(Path.Combine(root, "NCLite.sln")))
                root = Path.GetDirectoryName(root.TrimEnd(Path.DirectorySeparatorChar));
            Home = Path.Combine(Path.GetTempPath(), "start-" + Guid.NewGuid().ToString("N"));
            // The start runs from its own copy: without an installation its data folders are made
            // beside the executable.
            string app = Path.Combine(Home, "app");
            CopyFolder(Path.Combine(root, "Start", "bin", "Debug", "net48"), app);
            DocPath = Path.Combine(app, GlobalResource.ConstantDef.PCD_WAI_NCGAGE.Replace('\\', Path.DirectorySeparatorChar), "Data Center");
            Directory.CreateDirectory(DocPath);

            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            string dat = machineFile == null ? Encoding.UTF8.GetString(GlobalResource.StringRes.DEFAULT_NCGAGE_DAT)
                : File.ReadAllText(Path.Combine(root, "stubs", "MachineSimulator", machineFile));
            Assert.Contains("127.0.0.1:5800", dat);
            File.WriteAllText(Path.Combine(DocPath, GlobalResource.ConstantDef.CONFIG_CONTROLLER_SETTINGS), dat.Replace("127.0.0.1:5800", "127.0.0.1:" + port));

            string simArgs = port + " \"" + Path.Combine(root, "stubs", "MachineSimulator", "sample-part.txt") + "\" " + simOptions;
            m_sim = Launch(Path.Combine(root, "stubs", "MachineSimulator", "bin", "Debug", "net48", "MachineSimulator.exe"), simArgs, false);
            m_start = Launch(Path.Combine(app, "Start.exe"), startSwitches, true);
            WaitFor("^\\[ready\\]", 180);
        }

        private static void CopyFolder(string from, string to)
        {
            Directory.CreateDirectory(to);
            foreach (string f in Directory.GetFiles(from))
                File.Copy(f, Path.Combine(to, Path.GetFileName(f)));
            foreach (string d in Directory.GetDirectories(from))
                CopyFolder(d, Path.Combine(to, Path.GetFileName(d)));
        }

        private Process Launch(string exe, string args, bool talk)
        {
            ProcessStartInfo psi = new ProcessStartInfo("mono", "\"" + exe + "\" " + args);
            psi.UseShellExecute = false;
            psi.WorkingDirectory = Home;
            psi.EnvironmentVariables["HOME"] = Home;
            psi.EnvironmentVariables["MONO_IOMAP"] = "all";
            psi.RedirectStandardInput = talk;
            psi.RedirectStandardOutput = true;
            psi.RedirectStandardError = true;
            Process p = new Process { StartInfo = psi };
            p.Start();
            Read(p.StandardOutput, talk ? "" : null);
            Read(p.StandardError, talk ? "stderr: " : null);
            return p;
        }

        /// <summary>
        /// Reads a stream on a thread of its own: on a two-core machine the thread pool is too
        /// small for four sessions' readers, and a start whose output is not read stops writing.
        /// </summary>
        private void Read(StreamReader r, string prefix)
        {
            Thread t = new Thread(() =>
            {
                string l;
                while ((l = r.ReadLine()) != null)
                    if (prefix != null)
                        m_lines.Add(prefix + l);
            });
            t.IsBackground = true;
            t.Start();
        }

        /// <summary>
        /// Types one command line and returns the output up to the start's "done" line.
        /// </summary>
        public string Send(string line, int seconds = 960)
        {
            m_start.StandardInput.WriteLine(line);
            return WaitFor("^> done: " + Regex.Escape(line) + "$", seconds);
        }

        /// <summary>
        /// Types one command line without waiting for its end.
        /// </summary>
        public void Type(string line)
        {
            m_start.StandardInput.WriteLine(line);
        }

        /// <summary>
        /// Learn command whose result must come back without an error.
        /// </summary>
        public string Learn(string line)
        {
            string text = Send(line);
            Assert.DoesNotContain("[error]", text);
            Assert.Contains("[result]", text);
            return text;
        }

        /// <summary>
        /// What every measured feature needs before it can be learned: the probe (the sample
        /// part's 5 mm ball on a 50 mm stylus) calibrated on the reference sphere, a work offset
        /// and a clearance plane.
        /// </summary>
        public void LearnSetup()
        {
            Assert.Contains("[probe]", Send("probe 5 50"));
            Assert.Contains("[calibration] probe file saved", Learn("learn Sphere_Calibration 50,-40,40 nominal 50,-40,12.5 25"));
            Learn("learn Select_Work_Offset");
            Learn("learn Clearance_Plane 30,40,30");
        }

        public string WaitFor(string pattern, int seconds)
        {
            StringBuilder got = new StringBuilder();
            DateTime end = DateTime.Now.AddSeconds(seconds);
            string l;
            while (m_lines.TryTake(out l, Math.Max(0, (int)(end - DateTime.Now).TotalMilliseconds)))
            {
                got.AppendLine(l);
                m_all.AppendLine(l);
                if (Regex.IsMatch(l, pattern))
                    return got.ToString();
            }
            throw new TimeoutException("no '" + pattern + "' within " + seconds + " s; output so far:\n" + m_all);
        }

        public void Dispose()
        {
            try
            {
                m_start.StandardInput.WriteLine("quit");
                if (!m_start.WaitForExit(30000))
                    m_start.Kill();
            }
            catch (InvalidOperationException)
            {
            }
            if (!m_sim.HasExited)
                m_sim.Kill();
            try
            {
                Directory.Delete(Home, true);
            }
            catch (IOException)
            {
            }
        }
    }
}

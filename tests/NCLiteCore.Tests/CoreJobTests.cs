/*
 * One test per core job that needs no machine: part program save and load (with a construction;
 * the report rows and the construct-point kind kept), a failed save keeping the program changed, command naming, a work-plane distance, a distance to a plane, an axis measurement whose reference is gone, a work-offset angle on stacked C and A tables and a constructed cylinder,
 * a cylinder's learn levels, learn clearance planes on a turned part frame, a sphere's XML tag, ISO 286
 * limits, default settings, global setup, probe file and tip lookup, a wrist tip without interpolation data, report-axis defaults,
 * calibration statistics, XML results to CSV and the RTF report. Core is built and initialised
 * once for the class, in a fresh data folder holding the default machine definition; its
 * controller is not running.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using System.Xml;
using GlobalResource;
using NCLiteCore.Commands;
using NCLiteCore.Commands.ConstructedFeature;
using NCLiteCore.Commands.Move;
using NCLiteCore.Commands.SetMachine;
using NCLiteCore.ISO_TOL;
using NCLiteCore.Schema.Table;
using Utilities;
using Utilities.Tests;
using Xunit;

namespace NCLiteCore.Tests
{
    /// <summary>
    /// Builds and initialises Core once; the schemas are read from the test assembly's folder.
    /// The controller layer is shut down at the end.
    /// </summary>
    public class CoreFixture : IDisposable
    {
        public CoreFixture()
        {
            TestEnvironment.Init();
            NCGUtility.UnitTest_SetAppInstalledPath(BinFolder + "\\");
            // The installed default machine definition: a 3-axis machine on the test controller at
            // 127.0.0.1:5800, where nothing listens, so the controller layer only retries in the
            // background.
            File.WriteAllBytes(NCGUtility.PublicDocPath + ConstantDef.CONFIG_CONTROLLER_SETTINGS, StringRes.DEFAULT_NCGAGE_DAT);
            Core core = new Core();
            core.Init();
        }

        /// <summary>
        /// The machine part of Core.Destroy (the program and execute loops were never started):
        /// ends the monitor and the execution thread and destroys the machine object.
        /// </summary>
        public void Dispose()
        {
            Core.MachineManager.ExitMonitor();
            Core.MachineManager.EndExecutionThread();
            Core.MachineManager.Destroy();
        }

        public static string BinFolder
        {
            // The code base is the build folder also when the runner shadow-copies the assembly.
            get { return Path.GetDirectoryName(new Uri(typeof(CoreFixture).Assembly.CodeBase).LocalPath); }
        }
    }

    public class CoreJobTests : IClassFixture<CoreFixture>
    {
        static TipObject Tip
        {
            get { return Core.TipManager.GetDefaultTip(); }
        }

        static T Create<T>(CommandType type, TipObject tip = null) where T : Command
        {
            T cmd = (T)Core.ProgramsManager.CreateCommand(type, false, false, tip ?? Tip);
            ProgramsManager.GetCurrentProgram().AddCommand(cmd);
            return cmd;
        }

        /// <summary>
        /// A feature whose nominal and actual position are given, marked done as a run leaves it.
        /// </summary>
        static Command Measured(CommandType type, double[] nominal, double[] actual)
        {
            Command cmd = Create<Command>(type);
            cmd.NominalMeasurePoint = nominal;
            cmd.ActualMeasurePoint = actual;
            cmd.Status = CommandStatus.Done;
            return cmd;
        }

        /// <summary>
        /// A new program "PART7" with a bore and a point 40.00 apart nominally and 40.05 actually,
        /// and a 3D distance from the bore to the point toleranced +/-0.02, run through the
        /// program's evaluation pass, so the distance is out of tolerance.
        /// </summary>
        static CommandDistance ProgramWithDistance()
        {
            Core.ProgramsManager.CreateProgram("PART7", false);
            Command bore = Measured(CommandType.PCD_Circle_Bore, new double[] { 10, 20, 0 }, new double[] { 10, 20, 0 });
            Command point = Measured(CommandType.PCD_Point, new double[] { 50, 20, 0 }, new double[] { 50.05, 20, 0 });
            CommandDistance d = Create<CommandDistance>(CommandType.PCD_Dimension_Distance);
            d.DistanceOption = TypeOfDistance.THREE_DIMENSIONAL;
            d.AddFeature(bore.DisplayName);
            d.AddFeature(point.DisplayName);
            EvaluationStruct tol = d.ToleranceParameters.getDistanceBetween();
            tol.m_plusTol = 0.02;
            tol.m_minusTol = -0.02;
            Assert.True(d.Construct(true));
            Assert.True(d.Execute(false));
            Core.ProgramsManager.DoEvaluationWork(null);
            return d;
        }

        [Fact]
        public void PartProgram_SaveAndLoad_RoundTripsCommands()
        {
            ProgramsManager pm = Core.ProgramsManager;
            Program prg = pm.CreateProgram("RT", false);
            prg.Comment = "round trip";
            CommandClearancePlane clear = Create<CommandClearancePlane>(CommandType.PCD_Clearance_Plane);
            clear.ClearancePlaneHeight = 50.5;
            Command bore = Create<Command>(CommandType.PCD_Circle_Bore);
            bore.NominalMeasurePoint = new double[] { 10, 20, -5 };
            bore.NominalDiameter = 25.4;
            bore.Comment = "bore A";
            bore.ToleranceParameters.getD().m_plusTol = 0.03;
            CommandWriteVariable var = Create<CommandWriteVariable>(CommandType.PCD_Write_Variable);
            var.MacroVariableAddress = 500;
            var.SelectedText = bore.DisplayName;
            var.DiemensionType = ExpressionType.D;
            Command point = Create<Command>(CommandType.PCD_Point);
            point.NominalMeasurePoint = new double[] { 50, 20, -5 };
            CommandDistance dist = Create<CommandDistance>(CommandType.PCD_Dimension_Distance);
            dist.DistanceOption = TypeOfDistance.THREE_DIMENSIONAL;
            dist.AddFeature(bore.DisplayName);
            dist.AddFeature(point.DisplayName);
            dist.ToleranceParameters.getDistanceBetween().m_plusTol = 0.02;
            dist.ToleranceParameters.getDistanceBetween().m_minusTol = -0.01;
            Assert.True(dist.Construct(true));
            // A constructed feature (its Save writes no ISO settings) loads again too.
            Command point2 = Create<Command>(CommandType.PCD_Point);
            point2.NominalMeasurePoint = new double[] { 50, 60, -5 };
            ConstructCommand line = Create<ConstructCommand>(CommandType.PCD_Construct_Line);
            line.AddFeature(point.DisplayName);
            line.AddFeature(point2.DisplayName);
            Assert.True(line.Construct(true));

            string path = Path.Combine(TestEnvironment.NewFolder("prg"), "RT.NCG");
            Assert.True(pm.SaveProgramAs(path, false));
            pm.CreateProgram("other", false);
            Assert.True(pm.LoadProgram(path));

            Program loaded = ProgramsManager.GetCurrentProgram();
            Assert.Equal("RT.NCG", loaded.Name);
            Assert.Equal("round trip", loaded.Comment);
            Assert.Equal(7, loaded.CommandsCount);
            Assert.Equal(50.5, loaded.GetCommand(0).ClearancePlaneHeight, 9);
            Command bore2 = loaded.GetCommand(1);
            Assert.Equal(CommandType.PCD_Circle_Bore, bore2.Type);
            Assert.Equal(bore.DisplayName, bore2.DisplayName);
            Assert.Equal(new double[] { 10, 20, -5 }, bore2.NominalMeasurePoint);
            Assert.Equal(25.4, bore2.NominalDiameter, 9);
            Assert.Equal("bore A", bore2.Comment);
            Assert.Equal(0.03, bore2.ToleranceParameters.getD().m_plusTol, 9);
            CommandWriteVariable var2 = Assert.IsType<CommandWriteVariable>(loaded.GetCommand(2));
            Assert.Equal(500, var2.MacroVariableAddress);
            Assert.Equal(bore.DisplayName, var2.SelectedText);
            Assert.Equal(ExpressionType.D, var2.DiemensionType);
            CommandDistance dist2 = Assert.IsType<CommandDistance>(loaded.GetCommand(4));
            Assert.Same(bore2, dist2.FirstCommand);
            Assert.Same(loaded.GetCommand(3), dist2.SecondCommand);
            Assert.Equal(TypeOfDistance.THREE_DIMENSIONAL, dist2.DistanceOption);
            Assert.Equal(40.0, dist2.NominalDistanceBetween, 9);
            Assert.Equal(0.02, dist2.ToleranceParameters.getDistanceBetween().m_plusTol, 9);
            Assert.Equal(-0.01, dist2.ToleranceParameters.getDistanceBetween().m_minusTol, 9);
            CommandConstructLine line2 = Assert.IsType<CommandConstructLine>(loaded.GetCommand(6));
            Assert.Same(loaded.GetCommand(3), line2.FirstCommand);
            Assert.Same(loaded.GetCommand(5), line2.SecondCommand);
            Assert.Equal(new double[] { 0, 1, 0 }, line2.NominalDirection);
            Assert.Equal(90.0, line2.NominalAngle, 9);
        }

        /// <summary>
        /// Load reads back the report rows Save wrote: a pocket's width and angle, a constructed
        /// cylinder's cylindricity; a midpoint construction is saved under its own kind.
        /// </summary>
        [Fact]
        public void PartProgram_SaveAndLoad_KeepsReportRowsAndPointKind()
        {
            ProgramsManager pm = Core.ProgramsManager;
            pm.CreateProgram("ROWS", false);
            Create<Command>(CommandType.PCD_Pocket);
            Command upper = Measured(CommandType.PCD_Circle_Bore, new double[] { 10, 20, 0 }, new double[] { 10, 20, 0 });
            Command lower = Measured(CommandType.PCD_Circle_Bore, new double[] { 10, 20, -20 }, new double[] { 10, 20, -20 });
            ConstructCommand cyl = Create<ConstructCommand>(CommandType.PCD_Construct_Cylinder);
            cyl.AddFeature(upper.DisplayName);
            cyl.AddFeature(lower.DisplayName);
            Assert.True(cyl.Construct(true));
            Command point = Measured(CommandType.PCD_Point, new double[] { 50, 20, 0 }, new double[] { 50, 20, 0 });
            CommandConstructPoint mid = Create<CommandConstructPoint>(CommandType.PCD_Construct_Point);
            mid.PointType = TypeOfPointConstruction.Midpoint;
            mid.AddFeature(upper.DisplayName);
            mid.AddFeature(point.DisplayName);
            // An update-tool-length step whose target is not chosen yet saves too.
            Create<CommandUpdateToolLength>(CommandType.PCD_Update_Tool_Length);

            string path = Path.Combine(TestEnvironment.NewFolder("rows"), "ROWS.NCG");
            Assert.True(pm.SaveProgramAs(path, false));
            Assert.Contains("ConstrutType=\"Midpoint\"", File.ReadAllText(path));
            pm.CreateProgram("other", false);
            Assert.True(pm.LoadProgram(path));

            Program loaded = ProgramsManager.GetCurrentProgram();
            Assert.True(loaded.GetCommand(0).ToleranceParameters.ReportAxis.ReportWIDTH);
            Assert.True(loaded.GetCommand(0).ToleranceParameters.ReportAxis.ReportANGLE);
            Assert.True(loaded.GetCommand(3).ToleranceParameters.ReportAxis.ReportCylindricity);
            Assert.Null(Assert.IsType<CommandUpdateToolLength>(loaded.GetCommand(6)).SelectedCommand);
        }

        /// <summary>
        /// A save that fails (a construct line whose features are not chosen yet) leaves the
        /// program marked changed.
        /// </summary>
        [Fact]
        public void PartProgram_FailedSave_KeepsProgramDirty()
        {
            ProgramsManager pm = Core.ProgramsManager;
            pm.CreateProgram("FAIL", false);
            Create<ConstructCommand>(CommandType.PCD_Construct_Line);

            Assert.False(pm.SaveProgramAs(Path.Combine(TestEnvironment.NewFolder("fail"), "FAIL.NCG"), false));
            Assert.True(Core.GlobalManager.IsDirtyFile);
        }

        [Fact]
        public void CommandNames_NumberedWithinTheirCategory()
        {
            Core.ProgramsManager.CreateProgram("NAMES", false);
            Assert.Equal("POINT1", Create<Command>(CommandType.PCD_Point).DisplayName);
            Assert.Equal("POINT2", Create<Command>(CommandType.PCD_Skewed_Point).DisplayName);
            Assert.Equal("POINT3", Create<Command>(CommandType.PCD_Point).DisplayName);
            string clear1 = Create<Command>(CommandType.PCD_Clearance_Plane).DisplayName;
            Assert.NotEqual(clear1, Create<Command>(CommandType.PCD_Clearance_Plane).DisplayName);
            string shaft1 = Create<Command>(CommandType.PCD_Circle_Shaft).DisplayName;
            Assert.NotEqual(shaft1, Create<Command>(CommandType.PCD_Circle_Shaft).DisplayName);
            string circle1 = Create<Command>(CommandType.PCD_Construct_Circle).DisplayName;
            Assert.NotEqual(circle1, Create<Command>(CommandType.PCD_Construct_Circle).DisplayName);
        }

        /// <summary>
        /// A distance from a point to a bore, measured in the XY plane: the bore is taken as its
        /// axis, and the XML export names the 2D mode.
        /// </summary>
        [Fact]
        public void Distance_PointToBoreInWorkPlane_ConstructedAndExported()
        {
            Core.ProgramsManager.CreateProgram("PART8", false);
            Command point = Measured(CommandType.PCD_Point, new double[] { 50, 20, 7 }, new double[] { 50, 20.03, 7 });
            Command bore = Measured(CommandType.PCD_Circle_Bore, new double[] { 10, 20, 0 }, new double[] { 10, 20, 0 });
            CommandDistance d = Create<CommandDistance>(CommandType.PCD_Dimension_Distance);
            d.DistanceOption = TypeOfDistance.XY;
            d.AddFeature(point.DisplayName);
            d.AddFeature(bore.DisplayName);
            Assert.True(d.Construct(true));
            Assert.Equal(40.0, d.NominalDistanceBetween, 9);
            Assert.True(d.Execute(false));
            Core.ProgramsManager.DoEvaluationWork(null);

            string xmlPath = Path.Combine(TestEnvironment.NewFolder("xml2d"), "results.xml");
            new XmlOutputData().ExportToXML(xmlPath);
            XmlDocument doc = new XmlDocument();
            doc.Load(xmlPath);
            XmlNode dim = doc.SelectSingleNode("/ExecutionTransaction/FeatureCmd[Property[@Name='ID']/@Value='" + d.DisplayName + "']/Dimension");
            Assert.Equal(GlobalUtility.ToInchUnit(40.0), double.Parse(dim.Attributes["Nominal"].Value, CultureInfo.InvariantCulture), 6);
        }

        /// <summary>
        /// A distance in space from a bore to a plane is the bore centre's distance to the plane,
        /// not to the line through the plane's centre along its normal.
        /// </summary>
        [Fact]
        public void Distance_BoreToPlane_AlongThePlaneNormal()
        {
            Core.ProgramsManager.CreateProgram("PART10", false);
            Command bore = Measured(CommandType.PCD_Circle_Bore, new double[] { 30, 40, -10 }, new double[] { 30, 40, -10.02 });
            Command plane = Measured(CommandType.PCD_Plane, new double[] { 50, 40, 0 }, new double[] { 50, 40, 0 });
            plane.NominalNormal = plane.ActualNormal = new double[] { 0, 0, 1 };
            CommandDistance d = Create<CommandDistance>(CommandType.PCD_Dimension_Distance);
            d.DistanceOption = TypeOfDistance.THREE_DIMENSIONAL;
            d.AddFeature(bore.DisplayName);
            d.AddFeature(plane.DisplayName);
            Assert.True(d.Construct(true));
            Assert.Equal(10.0, d.NominalDistanceBetween, 9);
            Assert.Equal(10.02, d.ActualDistanceBetween, 9);
        }

        /// <summary>
        /// A point whose axis measurement names a feature no longer in the program keeps its
        /// measured position when the measured surface is updated.
        /// </summary>
        [Fact]
        public void AxisMeasurement_ReferencedFeatureGone_PositionKept()
        {
            Core.ProgramsManager.CreateProgram("PART12", false);
            Command point = Measured(CommandType.PCD_Point, new double[] { 50, 20, 7 }, new double[] { 50, 20, 7.03 });
            point.FeatureIsReferencedForAxisMeasurement = true;
            point.ReferencedFeatureForAxisMeasurement = "PLANE9";
            Assert.Equal(new double[] { 50, 20, 7.03 }, point.UpdateMeasuredSurface());
        }

        /// <summary>
        /// Stacked tables, C carrying A, both anti-clockwise, A commanded to 90 and C to 0: the
        /// work-offset C angle of a plane normal (sin30, 0, cos30) turns the normal back about X by
        /// A, so it is read off the measured normal itself, 30 in X-Z, negated for an anti-clockwise
        /// axis (turned about Z it read 90).
        /// </summary>
        [Fact]
        public void WorkOffsetAngle_StackedCAndATables_OtherTableTurnedAboutX()
        {
            Core.ProgramsManager.CreateProgram("STACK", false);
            CommandMoveRotaryAxes move = Create<CommandMoveRotaryAxes>(CommandType.PCD_MOVE_ROTARY_AXES);
            ((double[])Field(move, typeof(Command), "m_rotAngles"))[0] = 90;
            Func<MachineAxesEnum, eTablePosition, Utilities.Kinematics.AxisDef> table = (id, pos) =>
                new Utilities.Kinematics.AxisDef(true, id.ToString(), AxisType.rotary_table, id, 0, eConnectType.Table)
                { TablePosition = pos, RotateDirection = RotaryDirection.AntiClockWise, NegtiveLimit = -360, PlusLimit = 360 };
            FieldInfo model = typeof(MachineManager).GetField("MachineActiveModel", BindingFlags.Instance | BindingFlags.NonPublic);
            object saved = model.GetValue(Core.MachineManager);
            model.SetValue(Core.MachineManager, new MachineObject(new[] { table(MachineAxesEnum.C, eTablePosition.Lower), table(MachineAxesEnum.A, eTablePosition.Upper) }));
            try
            {
                object[] args = { MachineAxesEnum.C, move, false, new double[] { 0.5, 0, Math.Sqrt(0.75) }, 0.0 };
                typeof(Command).GetMethod("GetWorkOffsetRotaryUpdateAngleByStackedAxes", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(move, args);
                Assert.Equal(-30, (double)args[4], 6);
            }
            finally
            {
                model.SetValue(Core.MachineManager, saved);
            }
        }

        [Fact]
        public void ConstructCylinder_FromTwoBores()
        {
            Core.ProgramsManager.CreateProgram("PART9", false);
            Command upper = Measured(CommandType.PCD_Circle_Bore, new double[] { 10, 20, 0 }, new double[] { 10, 20, 0 });
            Command lower = Measured(CommandType.PCD_Circle_Bore, new double[] { 10, 20, -20 }, new double[] { 10, 20, -20 });
            upper.NominalDiameter = lower.NominalDiameter = 12;
            ConstructCommand cyl = Create<ConstructCommand>(CommandType.PCD_Construct_Cylinder);
            cyl.AddFeature(upper.DisplayName);
            cyl.AddFeature(lower.DisplayName);
            Assert.True(cyl.Construct(true));
            Assert.Equal(12, cyl.NominalDiameter, 6);
        }

        /// <summary>
        /// A tip pointing along (0,0,dz), uncalibrated, in a command of the given type added to the
        /// current program.
        /// </summary>
        static T CreateWithTip<T>(CommandType type, double dz) where T : Command
        {
            TipObject tip = new TipObject(new TipManager(), 0, false);
            tip.Probe_Offset_Nominal = new double[] { 0, 0, dz };
            return Create<T>(type, tip);
        }

        static object Field(Command cmd, Type owner, string name)
        {
            return owner.GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(cmd);
        }

        /// <summary>
        /// While a cylinder is learned its two levels are compared along the tip normal, so with a
        /// tip pointing up (+Z) levels 0.1 apart are refused as with a tip pointing down, and a
        /// top level 10 nearer the probe passes.
        /// </summary>
        [Fact]
        public void Cylinder_LearnLevels_ComparedAlongTheTipNormal()
        {
            Core.ProgramsManager.CreateProgram("CYLUP", false);
            Func<double, CommandTestFailure> test = topZ =>
            {
                CommandCylinder cyl = CreateWithTip<CommandCylinder>(CommandType.PCD_Cylinder_Boss, 1);
                CommandPointBuffer points = (CommandPointBuffer)Field(cyl, typeof(CommandFeature), "m_pointBuffer");
                foreach (double[] p in new[] { new double[] { 10, 0, 20 }, new double[] { 10, 0, topZ }, new double[] { 0, 0, 5 } })
                    points.AddPoint(p, new double[3], new double[3], Tip);
                return cyl.TestParameters(CommandTestStage.CTS_Learning);
            };
            Assert.Equal(CommandTestFailure.CTF_BadPositions, test(19.9));
            Assert.NotEqual(CommandTestFailure.CTF_BadPositions, test(10));
        }

        /// <summary>
        /// With no clearance plane in the program, the learn clearance height of a boss cylinder
        /// and of a sphere is their top along the tip normal taken into the part frame: here the
        /// part frame is turned a quarter turn about X, so machine Z is the part's Y.
        /// </summary>
        [Fact]
        public void LearnClearancePlane_OnATurnedPartFrame_AlongThePartNormal()
        {
            Core.ProgramsManager.CreateProgram("TURNED", false);
            CommandCylinder cyl = CreateWithTip<CommandCylinder>(CommandType.PCD_Cylinder_Boss, -1);
            CommandSphere sphere = CreateWithTip<CommandSphere>(CommandType.PCD_Sphere_Outside, -1);
            foreach (CommandFeature cmd in new CommandFeature[] { cyl, sphere })
            {
                cmd.m_partTransform.Set(new double[3], new double[] { 1, 0, 0 }, new double[] { 0, 0, 1 }, new double[] { 0, -1, 0 });
                cmd.PrehitDistance = 2;
            }
            cyl.IDOD = DiameterType.OD;
            ((double[])Field(cyl, typeof(CommandCylinder), "m_bossTop"))[1] = 30;
            ((double[])Field(sphere, typeof(CommandSphere), "m_topCenterPt"))[1] = 30;
            cyl.SetLearnClearancePlane();
            sphere.SetLearnClearancePlane();
            Assert.Equal(32.0, cyl.ClearancePlaneHeight, 9);
            Assert.Equal(32.0, sphere.ClearancePlaneHeight, 9);
        }

        /// <summary>
        /// A sphere's XML output tags its feature element as a measured sphere, not a circle.
        /// </summary>
        [Fact]
        public void Sphere_XmlOutput_TaggedAsSphere()
        {
            Core.ProgramsManager.CreateProgram("SPHXML", false);
            Command sphere = Measured(CommandType.PCD_Sphere_Outside, new double[] { 50, -40, 12.5 }, new double[] { 50, -40, 12.5 });
            string xmlPath = Path.Combine(TestEnvironment.NewFolder("xmlsphere"), "results.xml");
            new XmlOutputData().ExportToXML(xmlPath);
            XmlDocument doc = new XmlDocument();
            doc.Load(xmlPath);
            XmlElement feature = (XmlElement)doc.SelectSingleNode("/ExecutionTransaction/FeatureCmd[Property[@Name='ID']/@Value='" + sphere.DisplayName + "']");
            Assert.Equal(PCDObjectTypes.MEASURED_SPHERE.ToString(), feature.GetAttribute("Type"));
        }

        /// <summary>
        /// G68's rotation from a line along Y is 90 degrees also under a work offset of X100 Z-50:
        /// the offset moves points, not directions.
        /// </summary>
        [Fact]
        public void G68_RotationOfALine_NotMovedByTheWorkOffset()
        {
            Core.ProgramsManager.CreateProgram("PART11", false);
            Create<Command>(CommandType.PCD_Select_Work_Offset).WorkOffset.gAxes.XYZ = new double[] { 100, 0, -50 };
            Command bore = Create<Command>(CommandType.PCD_Circle_Bore);
            Command line = Create<Command>(CommandType.PCD_Line);
            line.Nominal2DVector = new double[] { 0, 1, 0 };
            CommandG68 g68 = Create<CommandG68>(CommandType.PCD_G68_Rotate_Coordinate);
            g68.AddTargetFeatures(bore.DisplayName, bore.DisplayName, line.DisplayName);
            Assert.True(g68.Construct(true));
            Assert.Equal(90.0, g68.MMRValues[2].Val, 6);
        }

        [Theory]
        [InlineData(ISO_TOL_CLASS.ISO_TOL_CLASS_H, ISO_TOL_GRADE.ISO_TOL_GRADE_IT7, 25.0, true, 0.021, 0.0)]
        [InlineData(ISO_TOL_CLASS.ISO_TOL_CLASS_G, ISO_TOL_GRADE.ISO_TOL_GRADE_IT6, 25.0, false, -0.007, -0.020)]
        [InlineData(ISO_TOL_CLASS.ISO_TOL_CLASS_P, ISO_TOL_GRADE.ISO_TOL_GRADE_IT7, 25.0, true, -0.014, -0.035)]
        [InlineData(ISO_TOL_CLASS.ISO_TOL_CLASS_K, ISO_TOL_GRADE.ISO_TOL_GRADE_IT6, 25.0, true, 0.002, -0.011)]
        [InlineData(ISO_TOL_CLASS.ISO_TOL_CLASS_F, ISO_TOL_GRADE.ISO_TOL_GRADE_IT8, 40.0, true, 0.064, 0.025)]
        [InlineData(ISO_TOL_CLASS.ISO_TOL_CLASS_F, ISO_TOL_GRADE.ISO_TOL_GRADE_IT7, 10.0, false, -0.013, -0.028)]
        [InlineData(ISO_TOL_CLASS.ISO_TOL_CLASS_K, ISO_TOL_GRADE.ISO_TOL_GRADE_IT6, 25.0, false, 0.015, 0.002)]
        [InlineData(ISO_TOL_CLASS.ISO_TOL_CLASS_JS, ISO_TOL_GRADE.ISO_TOL_GRADE_IT7, 25.0, false, 0.0105, -0.0105)]
        [InlineData(ISO_TOL_CLASS.ISO_TOL_CLASS_H, ISO_TOL_GRADE.ISO_TOL_GRADE_IT7, 0.0, true, 0.0, 0.0)]
        public void IsoLimits_FromTables_MatchIso286(ISO_TOL_CLASS cls, ISO_TOL_GRADE grade, double dia, bool hole, double esExpected, double eiExpected)
        {
            double es, ei;
            ISOTolerance.get_iso_tolerance_from_tables(cls, grade, dia, hole, out es, out ei);
            Assert.Equal(esExpected, es, 6);
            Assert.Equal(eiExpected, ei, 6);
        }

        [Fact]
        public void DefaultSettings_SaveAndLoad_ProbeSpindleAndCalibrationDefaults()
        {
            Core.GlobalManager.SaveSpindleType = eSpindleType.Mill;
            DefaultSetting saved = new DefaultSetting();
            saved.LastUsedProbeFileName = "TP20.CAL";
            saved.LastManualPointsMode = true;
            saved.SaveDefaultProbe();
            saved.SaveDefaultSpindle(eSpindleType.Mill);
            saved.ArtifactCenter = new double[] { 100, 200, -300 };
            saved.ArtifactDiameter = 25.4;
            saved.WorkOffsetName = "G54";
            saved.SaveCalDefault(CalType.Probe);

            DefaultSetting read = new DefaultSetting();
            Assert.True(read.LoadProbeFileInfo(eSpindleType.Mill));
            Assert.Equal("TP20.CAL", read.LastUsedProbeFileName);
            Assert.True(read.LastManualPointsMode);
            eSpindleType spindle;
            Assert.True(read.LoadDefaultSpindle(out spindle));
            Assert.Equal(eSpindleType.Mill, spindle);
            Assert.True(read.LoadCalDefault(CalType.Probe));
            Assert.Equal(new double[] { 100, 200, -300 }, read.ArtifactCenter);
            Assert.Equal(25.4, read.ArtifactDiameter, 9);
            Assert.Equal("G54", read.WorkOffsetName);
            Assert.False(read.LoadCalDefault(CalType.RotaryTable));
        }

        [Fact]
        public void GlobalSetup_SaveAndLoad_RestoresSettings()
        {
            GlobalManager gm = Core.GlobalManager;
            string reportPath = TestEnvironment.NewFolder("reports");
            gm.PreHit = 4.5;
            gm.SearchDistance = 12.5;
            gm.PlusTol = 0.03;
            gm.MinusTol = -0.02;
            gm.ReportPath = reportPath;
            gm.ToleranceMap[3].pTol = 0.07;
            gm.ToleranceMap[3].mTol = -0.06;
            string file = Path.Combine(TestEnvironment.NewFolder("setup"), "Setup.xml");
            gm.SaveSetupFile(file);

            gm.PreHit = 1;
            gm.SearchDistance = 1;
            gm.PlusTol = 1;
            gm.MinusTol = -1;
            gm.ReportPath = "";
            gm.ToleranceMap[3].pTol = 1;
            gm.ToleranceMap[3].mTol = -1;
            Assert.True(gm.LoadSetup(file));

            Assert.Equal(4.5, gm.PreHit, 9);
            Assert.Equal(12.5, gm.SearchDistance, 9);
            Assert.Equal(0.03, gm.PlusTol, 9);
            Assert.Equal(-0.02, gm.MinusTol, 9);
            Assert.Equal(reportPath, gm.ReportPath);
            Assert.Equal(0.07, gm.ToleranceMap[3].pTol, 9);
            Assert.Equal(-0.06, gm.ToleranceMap[3].mTol, 9);

            gm.SaveDefaultSetupFile();
            gm.PreHit = 1;
            Assert.True(gm.LoadLastSetup());
            Assert.Equal(4.5, gm.PreHit, 9);

            // A setup saved in inches is read into the machine's millimetres.
            XmlDocument inch = new XmlDocument();
            inch.Load(file);
            ((XmlElement)inch.SelectSingleNode("/Setup/Settings")).SetAttribute("MeasurementUnit", "Inch");
            inch.Save(file);
            Assert.True(gm.LoadSetup(file));
            Assert.Equal(4.5 * 25.4, gm.PreHit, 6);
            Assert.True(gm.LoadLastSetup());
        }

        [Fact]
        public void ProbeFile_SaveLoadAndTipLookup()
        {
            DateTime calibrated = new DateTime(2024, 5, 6, 7, 8, 9);
            TipManager written = new TipManager();
            written.FileName = "T6.CAL";
            written.PocketNumber = 6;
            written.DefinedTipRadius = 1.5;
            written.DefinedLength = 100;
            written.ProbeInstruction = "ruby 3 mm";
            TipObject t0 = new TipObject(written, 0, false);
            t0.TipCalType = CalType.ProbeRadCal;
            t0.Radius_Measured = 1.4963;
            t0.CalibrationTime = calibrated;
            TipObject t90 = new TipObject(written, 90, false);
            t90.TipCalType = CalType.WristHead;
            t90.Radius_Measured = 1.4971;
            t90.CalibrationTime = calibrated;
            written.AddTipObject(t0);
            written.AddTipObject(t90);
            Core.GlobalManager.StatSavePath = TestEnvironment.NewFolder("probestat");
            File.Copy(Path.Combine(CoreFixture.BinFolder, "XSLT", ConstantDef.PCD_QDAS_ASQDEF_XSLT), Path.Combine(Core.GlobalManager.StatSavePath, ConstantDef.PCD_QDAS_ASQDEF_XSLT));
            Assert.True(written.SaveProbeFile());
            Assert.True(File.Exists(NCGUtility.PublicDocPath + ConstantDef.PCD_PROBE_FOLDER + "T6.CAL"));

            TipManager read = new TipManager();
            Assert.True(read.LoadProbeFile("T6.CAL"));
            Assert.Equal(6, read.PocketNumber);
            Assert.Equal(1.5, read.DefinedTipRadius, 9);
            Assert.Equal(100, read.DefinedLength, 9);
            Assert.Equal("ruby 3 mm", read.ProbeInstruction);
            Assert.Equal(2, read.GetAllTips().Count);

            TipObject at90 = read.GetTip(90, false);
            Assert.Equal(CalType.WristHead, at90.TipCalType);
            Assert.Equal(1.4971, at90.Radius_Measured, 9);
            Assert.True(at90.IsCalibrated);
            // The radius-calibrated tip comes back as the calibrated one.
            Assert.Equal(CalType.ProbeRadCal, read.GetTip(0, false).TipCalType);
            Assert.Null(read.GetTip(45, false));
            // No wrist calibration on this 3-axis machine: the lookup falls back to the first tip.
            TipObject at45 = read.GetTip(45, true);
            Assert.Equal(0, at45.AngleLocation, 9);
            Assert.Equal(1.4963, at45.Radius_Measured, 9);

            Assert.False(read.LoadProbeFile("MISSING.CAL"));
            Assert.True(File.Exists(NCGUtility.PublicDocPath + ConstantDef.PCD_PROBE_FOLDER + "1.CAL"));
        }

        [Fact]
        public void WristTip_NoTipPairOrCalibratedRadius_FallsBackToFirstTip()
        {
            // A wrist calibration kept in memory for the unset axis of a TipManager without init.
            Command cal = Core.ProgramsManager.CreateCommand(CommandType.PCD_WRIST_CALIBRATION, false, false, Tip);
            NCLiteCore.Schema.Wrist.WristCalDataProvider provider = new NCLiteCore.Schema.Wrist.WristCalDataProvider();
            provider.SetTableInfo(MachineAxesEnum.NONE, Core.GlobalManager.SaveSpindleType, (NCLiteCore.Commands.CalibrationCommand.CommandWristHeadCalibration)cal);
            TipManager tm = new TipManager();
            tm.WristProvider = provider;
            TipObject t0 = new TipObject(tm, 0, false);
            t0.TipCalType = CalType.WristHead;
            t0.CalibrationTime = new DateTime(2024, 5, 6);
            TipObject t90 = new TipObject(tm, 90, false);
            t90.TipCalType = CalType.WristHead;
            tm.AddTipObject(t0);
            tm.AddTipObject(t90);
            Assert.True(tm.isWristCalibrated);
            // One calibrated tip gives no pair to interpolate between.
            Assert.Same(t0, tm.GetTip(45, true));
            // A pair, but no ProbeRadCal or ArtifactCal tip to give the measured radius.
            t90.CalibrationTime = t0.CalibrationTime;
            Assert.Same(t0, tm.GetTip(45, true));
        }

        [Fact]
        public void ReportAxes_DefaultsFile_WrittenAndLookedUp()
        {
            NCLiteCore.ReportAxesManager.ReportAxisObject plane;
            Assert.True(Core.ReportAxesManager.getAxisObjectByType(CommandType.PCD_Plane, out plane));
            Assert.True(plane.checkAxisDefault(ExpressionType.Z));
            Assert.True(plane.checkAxisDefault(ExpressionType.FORM));
            Assert.False(plane.checkAxisDefault(ExpressionType.X));
            // A new distance command takes its report defaults from the table.
            Core.ProgramsManager.CreateProgram("AXES", false);
            CommandDistance d = Create<CommandDistance>(CommandType.PCD_Dimension_Distance);
            Assert.True(d.ToleranceParameters.ReportAxis.ReportDISTBETWEEN);
            // A new bore takes the bore entry: diameter and position on, concentricity off.
            Command bore = Create<Command>(CommandType.PCD_Circle_Bore);
            Assert.True(bore.ToleranceParameters.ReportAxis.ReportD);
            Assert.True(bore.ToleranceParameters.ReportAxis.ReportPOSITION);
            Assert.False(bore.ToleranceParameters.ReportAxis.ReportCONCENTRICITY);

            string file = NCGUtility.LocalUserPath + ConstantDef.PCD_REPORT_AXES_FILE;
            File.Delete(file);
            Core.ReportAxesManager.Close();
            XmlDocument doc = new XmlDocument();
            doc.Load(file);
            XmlElement table = (XmlElement)doc.SelectSingleNode("/ReportAxis/AxisTable");
            XmlElement planeEntry = table.ChildNodes.OfType<XmlElement>().First(e => e.GetAttribute("Type") == "PCD_Plane");
            Assert.Equal(table.ChildNodes.OfType<XmlElement>().Count().ToString(), table.GetAttribute("FeatureCount"));
            Assert.Equal("7", planeEntry.GetAttribute("AxesCount"));
            XmlElement z = planeEntry.ChildNodes.OfType<XmlElement>().First(e => e.GetAttribute("Name") == "Z");
            Assert.Equal("True", z.GetAttribute("SetDefault"), ignoreCase: true);
        }

        [Fact]
        public void CalibrationStatistics_ProbeAndTable_WrittenWithMachineBlock()
        {
            GlobalManager gm = Core.GlobalManager;
            gm.StatSavePath = TestEnvironment.NewFolder("stat");
            gm.AutoSaveTypeStat = AutoSaveType.Overwrite;
            // The Q-DAS stylesheet the program copies into the statistics folder from the XSLT
            // folder beside the executable (here the test runner).
            File.Copy(Path.Combine(CoreFixture.BinFolder, "XSLT", ConstantDef.PCD_QDAS_ASQDEF_XSLT), Path.Combine(gm.StatSavePath, ConstantDef.PCD_QDAS_ASQDEF_XSLT));

            TipManager probe = new TipManager();
            probe.FileName = "STATPRB.CAL";
            TipObject tip = new TipObject(probe, 0, false);
            tip.TipCalType = CalType.ProbeRadCal;
            tip.Radius_Measured = 2.4987;
            tip.CalibrationTime = DateTime.Now;
            probe.AddTipObject(tip);
            Assert.True(probe.SaveProbeFile());
            XmlDocument probeStat = new XmlDocument();
            probeStat.Load(Path.Combine(gm.StatSavePath, "Calibration", "STATPRB.xml"));
            Assert.Equal(gm.MachineName, probeStat.SelectSingleNode("/ProbeData/Machine/Name/@Value").Value);
            XmlNode radius = probeStat.SelectSingleNode("/ProbeData/Tips/Tip/MeasuredRadius/@Value");
            Assert.Equal(2.4987, double.Parse(radius.Value, CultureInfo.InvariantCulture), 6);

            File.WriteAllBytes(NCGUtility.PublicDocPath + ConstantDef.PCD_CALIBRATION_ROTARY_TABLE_FILE, StringRes.DEFAULT_TABLE_CAL_DATA);
            TableCalDataProvider table = new TableCalDataProvider();
            Assert.True(table.LoadFile());
            string tableStatFile = Path.Combine(gm.StatSavePath, "table.xml");
            Assert.True(table.SaveStatisticsFile(tableStatFile));
            XmlDocument tableStat = new XmlDocument();
            tableStat.Load(tableStatFile);
            XmlDocument source = new XmlDocument();
            source.Load(new MemoryStream(StringRes.DEFAULT_TABLE_CAL_DATA));
            Assert.Equal(gm.MachineName, tableStat.SelectSingleNode("/RotaryTables/Machine/Name/@Value").Value);
            Assert.Equal(source.DocumentElement.SelectNodes("*[local-name()='RotaryTable']").Count,
                tableStat.SelectNodes("/RotaryTables/RotaryTable").Count);
        }

        [Fact]
        public void VectorCompensation_TableFromPairs_SavedAndLoaded()
        {
            VectorCompensation written = new VectorCompensation(false);
            written.SetupErrorMap(new[]
            {
                new KeyValuePair<double[], double>(new double[] { 0, 0, 1 }, 0.01),
                new KeyValuePair<double[], double>(new double[] { 1, 0, 0 }, 0.02),
            });
            XmlDocument doc = new XmlDocument();
            XmlElement elem = doc.CreateElement("Tip");
            doc.AppendChild(elem);
            written.Save(doc, elem);

            VectorCompensation read = new VectorCompensation(false);
            read.Load(doc, elem, 0);
            Assert.Equal(2, read.ErrorMap.Length);
            Assert.Equal(1, read.ErrorMap[1].I, 9);
            Assert.Equal(0.02, read.ErrorMap[1].Error, 9);
        }

        [Fact]
        public void XmlResults_ExportedThenTurnedIntoCsv()
        {
            CommandDistance d = ProgramWithDistance();
            string folder = TestEnvironment.NewFolder("xml");
            string xmlPath = Path.Combine(folder, "results.xml");
            new XmlOutputData().ExportToXML(xmlPath);

            XmlDocument doc = new XmlDocument();
            doc.Load(xmlPath);
            Assert.Equal("PART7", doc.SelectSingleNode("/ExecutionTransaction/PartData/@PartName").Value);
            XmlNode dim = doc.SelectSingleNode("/ExecutionTransaction/FeatureCmd[Property[@Name='ID']/@Value='" + d.DisplayName + "']/Dimension");
            Assert.Equal(GlobalUtility.ToInchUnit(40.05), double.Parse(dim.Attributes["Actual"].Value, CultureInfo.InvariantCulture), 6);

            // The stylesheet the program copies beside the file from its XSLT folder.
            File.Copy(Path.Combine(CoreFixture.BinFolder, "XSLT", ConstantDef.PCD_CSV_XSLT), Path.Combine(folder, ConstantDef.PCD_CSV_XSLT));
            new XmlOutputData().XmlToCSV(xmlPath);
            Assert.False(File.Exists(xmlPath));
            string[] csv = File.ReadAllLines(Path.Combine(folder, "results.csv"));
            string line = csv.First(l => l.StartsWith(d.DisplayName + ","));
            Assert.Contains(GlobalUtility.ToInchUnit(40.05).ToString(CultureInfo.InvariantCulture), line);
        }

        [Fact]
        public void RtfReport_ListsToleranceResults()
        {
            CommandDistance d = ProgramWithDistance();
            Assert.Equal(1, d.NumTolFailed);
            GlobalManager gm = Core.GlobalManager;
            gm.ReportPath = TestEnvironment.NewFolder("rtf");
            string fileName;
            string result = Core.ReportManager.GenerateRTFReport(out fileName, false);
            Assert.True(File.Exists(fileName), result);
            Assert.StartsWith(gm.ReportPath, fileName);
            string rtf = File.ReadAllText(fileName);
            Assert.StartsWith("{\\rtf1", rtf);
            Assert.Contains("Program Name: PART7", rtf);
            Assert.Contains(d.DisplayName.ToUpper(), rtf);
            // The distance line, out of tolerance by 0.03, is written in the red of the colour table.
            Assert.Contains("\\red255\\green0\\blue0", rtf);
            string line = rtf.Split('\n').SelectMany(l => l.Split(new[] { "\\line" }, StringSplitOptions.None)).First(l => l.Contains("40.0500"));
            Assert.Contains("\\cf1", line);
            Assert.Matches("40\\.0000 +40\\.0500 +0\\.0200 +-0\\.0200 +0\\.0500 +0\\.0300", line);
        }

        [Fact]
        public void PcdMonitor_LockedProgram_LeftInPlaceAndPassEnds()
        {
            string folder = TestEnvironment.NewFolder("ncprogram");
            string program = Path.Combine(folder, "P1.EIA");
            File.WriteAllText(program, "#1133=1\n");
            MethodInfo changed = typeof(PCDMonitor).GetMethod("ProgramFolder_Changed", BindingFlags.NonPublic | BindingFlags.Instance);
            // The program stays locked by its writer for the whole pass.
            using (new FileStream(program, FileMode.Open, FileAccess.ReadWrite, FileShare.None))
            using (FileSystemWatcher watcher = new FileSystemWatcher(folder))
            {
                Task pass = Task.Run(() => changed.Invoke(new PCDMonitor(), new object[] { watcher, new FileSystemEventArgs(WatcherChangeTypes.Created, folder, "P1.EIA") }));
                Assert.True(pass.Wait(TimeSpan.FromSeconds(30)));
            }
            Assert.Equal("#1133=1\n", File.ReadAllText(program));
        }

        [Fact]
        public void PcdMonitor_JournalNotWritten_MeasurementStillEnds()
        {
            string folder = TestEnvironment.NewFolder("print") + Path.DirectorySeparatorChar;
            File.WriteAllText(folder + "Print.txt", "01 X10\n");
            // The journal folder is gone, so writing the journal throws.
            PCDMonitor monitor = new PCDMonitor(folder, "Print.txt") { JournalPath = folder + "gone" + Path.DirectorySeparatorChar };
            MethodInfo changed = typeof(PCDMonitor).GetMethod("OnWatchingVariableChanged", BindingFlags.NonPublic | BindingFlags.Instance);
            changed.Invoke(monitor, new object[] { monitor, 500, 1d });
            changed.Invoke(monitor, new object[] { monitor, 500, 0d });
            Assert.False((bool)typeof(PCDMonitor).GetField("_MeasurementIsRunning", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(monitor));
        }
    }
}

/*
 * The machine jobs run through the core as the program joins it: Core → MachineManager →
 * MachineAPI → BaseComm → FocasTest → TcpMachineClient, against the machine simulator
 * (stubs/MachineSimulator) started in-process on a free 127.0.0.1 port with the sample part: a
 * block 100 x 80 x 50 with its top face at Z 0 on rotary table C (centre X50 Y40), a bore D20 at
 * X30 Y40, a cone, a countersink and a second block beside the first, probed with a ball of
 * radius 2.5 whose centre is the machine point. The user machine
 * definition is the built-in one with that port and the table C added. Reads and writes use
 * MachineManager's own methods; moves and measures are queued with the ExecuteManager's Create*
 * requests and run with Execute, and their replies come back through the execute loop.
 */
extern alias simulator;
using System;
using System.Globalization;
using System.IO;
using System.Threading;
using GlobalResource;
using NCLiteCore;
using NCLiteCore.ExecuteManager;
using NCLiteCore.InterfaceObject;
using NCLiteCore.MathRoutines;
using simulator::CtrlrInterface.Simulator;
using Utilities;
using Utilities.CommandDef;
using Utilities.EventArgs;
using Utilities.Kinematics;
using Utilities.SupportInterface;
using Utilities.Tests;
using Xunit;

namespace CtrlrInterface.Tests
{
    /// <summary>
    /// One simulator and one initialised Core with its execute and program loops running, shared by
    /// the tests of SimulatorTests.
    /// </summary>
    public class CoreMachineFixture : IDisposable
    {
        public SimulatorServer Server { get; private set; }

        public CoreMachineFixture()
        {
            Thread.CurrentThread.CurrentCulture = CultureInfo.InvariantCulture;
            TestEnvironment.Init();
            string installed = Path.GetDirectoryName(new Uri(typeof(MachineDef).Assembly.CodeBase).LocalPath);
            NCGUtility.UnitTest_SetAppInstalledPath(installed + Path.DirectorySeparatorChar);
            string data = TestEnvironment.NewFolder("coremachine");
            NCGUtility.UnitTest_SetPublicDocPath(data + Path.DirectorySeparatorChar);

            // The sample part with a stylus of no length, so the XYZ point is the ball centre.
            string part = Path.Combine(data, "sample-part.txt");
            File.WriteAllText(part, System.Text.RegularExpressions.Regex.Replace(
                File.ReadAllText(Path.Combine(installed, "sample-part.txt")),
                @"(?m)^stylus .*$", "stylus 0 0 0"));
            Server = new SimulatorServer(new SimulatedMachine(PartModel.Load(part)));
            Server.Start(0);
            File.WriteAllText(Path.Combine(data, ConstantDef.CONFIG_CONTROLLER_SETTINGS),
                MachineDefinitionFiles.WithTableC("127.0.0.1:" + Server.Port.ToString(CultureInfo.InvariantCulture)));

            Core core = new Core();
            core.Init();
            Core.ExecuteManager.StartWorking();
            Core.ProgramsManager.StartWorking();
            DateTime end = DateTime.Now.AddSeconds(20);
            while (!Core.MachineManager.IsConnected() && DateTime.Now < end)
                Thread.Sleep(100);
        }

        public void Dispose()
        {
            Core.Destroy();
            Server.Stop();
        }
    }

    public class SimulatorTests : IClassFixture<CoreMachineFixture>
    {
        private static MachineManager Machine { get { return Core.MachineManager; } }
        private static ExecuteManagerClass Executer { get { return Core.ExecuteManager; } }
        private static TipObject Tip { get { return Core.TipManager.GetCurrentOrientationTip(); } }
        private static readonly WorkOffsets Counters = new WorkOffsets();
        private static readonly Transform Identity = new Transform();

        public SimulatorTests(CoreMachineFixture fixture)
        {
            Thread.CurrentThread.CurrentCulture = CultureInfo.InvariantCulture;
        }

        /// <summary>
        /// Queues the request, executes it and waits, as a command's QueueCompleted does, until the
        /// execute loop has moved it out of Pending; true when it completed.
        /// </summary>
        private static bool Run(InterfaceObjectClass obj)
        {
            Executer.AddToList(obj);
            ErrorCode code = Executer.Execute(obj.Tag, obj.Tag);
            Assert.True(code == ErrorCode.adding_to_queue || code == ErrorCode.ok, code.ToString());
            DateTime end = DateTime.Now.AddSeconds(20);
            while (obj.Status == InterfaceObjectStatus.Pending && DateTime.Now < end)
                Thread.Sleep(20);
            Assert.NotEqual(InterfaceObjectStatus.Pending, obj.Status);
            return obj.Status == InterfaceObjectStatus.Complete;
        }

        private static void MoveTo(double x, double y, double z)
        {
            MoveInterfaceObject move;
            Executer.CreateMoveRequest(new double[] { x, y, z }, 2000, out move, Tip, Counters, Identity);
            Assert.True(Run(move));
        }

        private static void TurnTable(double angle)
        {
            MoveRotaryTableInterfaceObject turn;
            Executer.CreateMoveRotaryTableRequest(MachineAxesEnum.C, angle, 1000, out turn, Tip, Counters, Identity);
            Assert.True(Run(turn));
        }

        /// <summary>
        /// The machine point (ball centre) of a point the core gives in tip coordinates.
        /// </summary>
        private static double[] MachinePoint(double[] tipPoint)
        {
            double[] p = new double[3];
            Tip.GetConnectionPosition(tipPoint, ref p);
            return p;
        }

        private static void AssertPoint(double[] expected, double[] actual)
        {
            for (int i = 0; i < 3; i++)
                Assert.Equal(expected[i], actual[i], 6);
        }

        [Fact]
        public void Connect_ReachesTheTestControl()
        {
            Assert.True(Machine.IsConnected());
            Assert.True(Machine.IsMonitorRunning());
            Assert.Equal(tagControllerType.fanucTest, Machine.ControlType);

            // Enabling the probe is a command of the core's MachineAPI that no request queues; its
            // reply is watched on the API's callback.
            const int tag = 100000;
            MachineAPI api = Machine.GetMachineAPI();
            ManualResetEvent replied = new ManualResetEvent(false);
            ErrorCode result = ErrorCode.Fail;
            EventHandler watch = (sender, e) =>
            {
                CmdMsg msg = ((ResponseArgs)e).cmdinfo;
                if (msg.Tag == tag)
                {
                    result = msg.Result;
                    replied.Set();
                }
            };
            api.MachineAPICallback += watch;
            try
            {
                Assert.Equal(ErrorCode.adding_to_queue, api.EnableProbe(tag));
                Assert.True(replied.WaitOne(10000));
                Assert.Equal(ErrorCode.ok, result);
            }
            finally
            {
                api.MachineAPICallback -= watch;
            }
        }

        [Fact]
        public void ReadCounters_MachineAndRequestAgree()
        {
            MachineAxes axes = new MachineAxes();
            Assert.True(Machine.GetCounters(ref axes));
            ReadCounterInterfaceObject read;
            Executer.CreateReadCounterRequest(out read, Tip, Counters, Identity);
            Assert.True(Run(read));
            double[] point = new double[3];
            Assert.True(read.getPoint(ref point));
            AssertPoint(axes.XYZ, MachinePoint(point));
        }

        [Fact]
        public void ReadUnit_IsMillimetre()
        {
            MeasurementUnits unit = MeasurementUnits.Inch;
            Assert.Equal(ErrorCode.ok, Machine.GetUnit(ref unit));
            Assert.Equal(MeasurementUnits.mm, unit);
        }

        [Fact]
        public void Move_ReachesTheTarget()
        {
            double[] target = { -20, 15.5, 60 };
            MoveTo(target[0], target[1], target[2]);
            MachineAxes axes = new MachineAxes();
            Assert.True(Machine.GetCounters(ref axes));
            AssertPoint(MachinePoint(target), axes.XYZ);

            MoveOneAxisInterfaceObject lift;
            Executer.CreateOneAxisMoveRequest(MachineAxesEnum.Z, 80, 2000, out lift, Tip, Counters, Identity);
            Assert.True(Run(lift));
            Assert.True(Machine.GetCounters(ref axes));
            target[2] = 80;
            AssertPoint(MachinePoint(target), axes.XYZ);
        }

        [Fact]
        public void Measure_TouchesTheTopPlane()
        {
            TurnTable(0);
            MoveTo(10, 10, 20);
            // The ball centre stops one ball radius above the face at Z 0.
            MeasureInterfaceObject measure;
            Executer.CreateMeasureRequest(new double[] { 10, 10, 20 }, new double[] { 10, 10, -10 }, 500, out measure, Tip, Counters, Identity);
            Assert.True(Run(measure));
            double[] hit = new double[3];
            Assert.True(measure.getPoint(ref hit));
            AssertPoint(new double[] { 10, 10, 2.5 }, MachinePoint(hit));

            // The operator's touch: straight onto the top face under the probe.
            ManualMeasureInterfaceObject manual;
            Executer.CreateManualMeasureRequest(out manual, Tip, Counters, Identity);
            Assert.True(Run(manual));
            Assert.True(manual.getPoint(ref hit));
            AssertPoint(new double[] { 10, 10, 2.5 }, MachinePoint(hit));

            // Over the bore the probe passes through without a touch.
            Executer.CreateMeasureRequest(new double[] { 30, 40, 20 }, new double[] { 30, 40, -45 }, 500, out measure, Tip, Counters, Identity);
            Assert.False(Run(measure));
            Assert.Equal(ErrorCode.point_not_found, measure.ecd);

            // A search that finds nothing completes, marked by A = 9999.
            SearchMeasureInterfaceObject search;
            Executer.CreateSearchMeasureRequest(new double[] { 30, 40, 20 }, new double[] { 30, 40, -45 }, 1000, out search, Tip, Counters, Identity);
            Assert.True(Run(search));
            double[] abc = new double[3];
            Assert.True(search.getABC(ref abc));
            Assert.Equal(9999, abc[0], 6);
        }

        /// <summary>
        /// Measures along X or Y from start toward target and returns the ball centre at the touch.
        /// </summary>
        private static double[] Touch(double[] start, double[] target)
        {
            MoveTo(start[0], start[1], start[2]);
            MeasureInterfaceObject measure;
            Executer.CreateMeasureRequest(start, target, 500, out measure, Tip, Counters, Identity);
            Assert.True(Run(measure));
            double[] hit = new double[3];
            Assert.True(measure.getPoint(ref hit));
            return MachinePoint(hit);
        }

        [Fact]
        public void Measure_TouchesConesAndTheInsideCorner()
        {
            TurnTable(0);
            try
            {
                // The cone at X50 Y15 has radius 7 at Z 6; its side leans back by atan(0.5), so the
                // ball stops 2.5 * sqrt(1.25) further out than the radius.
                Assert.Equal(59.795085, Touch(new double[] { 70, 15, 6 }, new double[] { 50, 15, 6 })[0], 5);
                // The countersink at X50 Y65 has radius 8 at Z -5, its wall slope 0.4.
                Assert.Equal(55.307418, Touch(new double[] { 50, 65, -5 }, new double[] { 65, 65, -5 })[0], 5);
                // In the inside corner of the two blocks at X100 Y20: the second block's face, then
                // the first block's face.
                Assert.Equal(22.5, Touch(new double[] { 110, 30, -10 }, new double[] { 110, 10, -10 })[1], 6);
                Assert.Equal(102.5, Touch(new double[] { 110, 30, -10 }, new double[] { 90, 30, -10 })[0], 6);
            }
            finally
            {
                MoveTo(110, 30, 20);
            }
        }

        [Fact]
        public void MacroVariable_WriteThenRead()
        {
            Assert.True(Machine.WriteMacroVariable(510, 12.75));
            double value = 0;
            Assert.True(Machine.ReadMacroVariable(510, ref value));
            Assert.Equal(12.75, value, 9);
        }

        [Fact]
        public void WorkOffset_SetThenRead()
        {
            Assert.Equal(ErrorCode.ok, Machine.SetMachineWorkOffset("G55", new MachineAxes(100.5, -20, -300.25, 0, 0, 15, 0, 0, 0)));
            WorkOffsets offsets = Machine.GetWorkOffset("G55");
            Assert.Equal("G55", offsets.gName);
            Assert.Equal(100.5, offsets.gAxes.X, 6);
            Assert.Equal(-20, offsets.gAxes.Y, 6);
            Assert.Equal(-300.25, offsets.gAxes.Z, 6);
            Assert.Equal(15, offsets.gAxes.C, 6);

            // As the work-offset commands set one: an update request, then the offset made active.
            WorkOffsets g56 = new WorkOffsets();
            g56.gName = "G56";
            g56.gAxes = new MachineAxes(-7.5, 30, -250, 0, 0, 0, 0, 0, 0);
            UpdateWorkOffsetInterfaceObject update;
            Executer.CreateUpdateWorkOffsetRequest(out update, "G56", Tip, g56, Identity);
            Assert.True(Run(update));
            ActiveWorkOffsetInterfaceObject active;
            Executer.CreateActiveWorkOffsetRequest("G56", out active, Tip, Counters, Identity);
            Assert.True(Run(active));
            offsets = Machine.GetWorkOffset("G56");
            Assert.Equal(-7.5, offsets.gAxes.X, 6);
            Assert.Equal(30, offsets.gAxes.Y, 6);
            Assert.Equal(-250, offsets.gAxes.Z, 6);
        }

        [Fact]
        public void ToolOffset_UpdateThenRead()
        {
            ToolOffsetData length = new ToolOffsetTypeB(7);
            length.Value = 123.4;
            Assert.True(Machine.UpdateToolOffset(eToolTableType.EIAToolOffset, ToolOffsetType.GeoLength, length));
            ToolOffsetData radius = new ToolOffsetTypeB(7);
            radius.Value = 2;
            Assert.True(Machine.UpdateToolOffset(eToolTableType.EIAToolOffset, ToolOffsetType.WearRadius, radius));

            ToolOffsetData read = new ToolOffsetTypeB(7);
            Assert.True(Machine.GetToolOffset(eToolTableType.EIAToolOffset, ref read));
            ToolOffsetTypeB b = (ToolOffsetTypeB)read;
            Assert.Equal(123.4, b.GeomLength, 6);
            Assert.Equal(2, b.WearRadius, 6);
            Assert.Equal(0, b.WearLength, 6);
        }

        [Fact]
        public void RotaryTable_TurnsAndCarriesThePart()
        {
            Assert.Equal(1, Machine.NumTables);
            TurnTable(90);
            MachineAxes axes = new MachineAxes();
            Assert.True(Machine.GetCounters(ref axes));
            Assert.Equal(90, axes.C, 6);

            // Turned by 90 degrees about X50 Y40 the block spans X10..90: probing from X95 toward
            // -X touches its face at X90.
            try
            {
                MoveTo(95, 40, -10);
                MeasureInterfaceObject measure;
                Executer.CreateMeasureRequest(new double[] { 95, 40, -10 }, new double[] { 80, 40, -10 }, 1000, out measure, Tip, Counters, Identity);
                Assert.True(Run(measure));
                double[] hit = new double[3];
                Assert.True(measure.getPoint(ref hit));
                Assert.Equal(92.5, MachinePoint(hit)[0], 6);
            }
            finally
            {
                MoveTo(95, 40, 20);
                TurnTable(0);
            }
            Assert.True(Machine.GetCounters(ref axes));
            Assert.Equal(0, axes.C, 6);
        }
    }
}

/*
 * The test driver FocasTest talks through TcpMachineClient/MySocket to the machine simulator
 * (stubs/MachineSimulator), started here in-process on a free 127.0.0.1 port with the sample part:
 * a block 100 x 80 x 50 with its top face at Z 0 on rotary table C, a bore D20 at X30 Y40, a boss
 * D16 at X70 Y40 and a reference sphere, probed with a ball of radius 2.5. One test per job; the
 * last one runs commands through the command loop (MachineAPI, BaseComm) as the jobs do.
 */
extern alias simulator;
using System;
using System.Collections.Concurrent;
using System.Globalization;
using System.IO;
using System.Threading;
using CtrlrInterface.Focas;
using simulator::CtrlrInterface.Simulator;
using GlobalResource;
using Utilities;
using Utilities.CommandDef;
using Utilities.EventArgs;
using Utilities.Kinematics;
using Utilities.SupportInterface;
using Xunit;

namespace CtrlrInterface.Tests
{
    /// <summary>
    /// One simulator and one connected FocasTest shared by the tests of SimulatorTests.
    /// </summary>
    public class SimulatorFixture : IDisposable
    {
        public SimulatorServer Server { get; private set; }
        public FocasTest Driver { get; private set; }
        public bool Connected { get; private set; }

        public SimulatorFixture()
        {
            Thread.CurrentThread.CurrentCulture = CultureInfo.InvariantCulture;
            TestEnvironment.Init();
            Start();
        }

        private void Start()
        {
            string part = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "sample-part.txt");
            Server = new SimulatorServer(new SimulatedMachine(PartModel.Load(part)));
            Server.Start(0);
            Driver = new FocasTest(tagControllerType.fanucTest);
            Connected = Driver.Connect("127.0.0.1:" + Server.Port.ToString(CultureInfo.InvariantCulture));
            if (Connected)
            {
                MachineSysInfo info = new MachineSysInfo();
                Driver.GetMachineSettings(ref info);
            }
        }

        /// <summary>
        /// Waits for the completion of the command just sent, as the command loop does: true when it
        /// completed, false when the machine reported an error (kept in the command status).
        /// </summary>
        public bool WaitCompleted()
        {
            long lastOp = 0;
            long status = 0;
            DateTime end = DateTime.Now.AddSeconds(5);
            Driver.PutCmdStatus(0);
            while (DateTime.Now < end)
            {
                if (Driver.IsExecutionCompleted(ref lastOp))
                {
                    Driver.PutLastOp(0);
                    return true;
                }
                if (Driver.GetCmdStatus(ref status) && status != 0)
                {
                    Driver.PutLastOp(0);
                    return false;
                }
                Thread.Sleep(20);
            }
            throw new TimeoutException("no completion from the simulator");
        }

        public MachineAxes Position()
        {
            MachineAxes axes = new MachineAxes();
            Assert.True(Driver.GetPosition(ref axes));
            return axes;
        }

        public void Dispose()
        {
            Driver.Disconnect();
            Server.Stop();
        }
    }

    public class SimulatorTests : IClassFixture<SimulatorFixture>
    {
        private readonly SimulatorFixture m_sim;
        private FocasTest Driver { get { return m_sim.Driver; } }

        public SimulatorTests(SimulatorFixture sim)
        {
            m_sim = sim;
            Thread.CurrentThread.CurrentCulture = CultureInfo.InvariantCulture;
        }

        [Fact]
        public void Connect_ReachesTheSimulator()
        {
            Assert.True(m_sim.Connected);
            Assert.True(Driver.GetConnected());
            Assert.True(Driver.IsMonitorRunning());
        }

        [Fact]
        public void ReadCounters_GivesTheMachinePosition()
        {
            Assert.True(Driver.Move(new MachineAxes(10, 20, 100), 1000));
            Assert.True(m_sim.WaitCompleted());
            MachineAxes axes = new MachineAxes();
            Assert.True(Driver.GetCounters(ref axes));
            Assert.Equal(10, axes.X, 6);
            Assert.Equal(20, axes.Y, 6);
            Assert.Equal(100, axes.Z, 6);
        }

        [Fact]
        public void ReadUnit_IsMillimetre()
        {
            MeasurementUnit unit = new MeasurementUnit(MeasurementUnits.Inch, 1.0);
            Assert.True(Driver.GetUnit(ref unit));
            Assert.Equal(MeasurementUnits.mm, unit.unit);
        }

        [Fact]
        public void Move_ChangesThePosition()
        {
            Assert.True(Driver.Move(new MachineAxes(-20, 15.5, 60), 2000));
            Assert.True(m_sim.WaitCompleted());
            MachineAxes axes = m_sim.Position();
            Assert.Equal(-20, axes.X, 6);
            Assert.Equal(15.5, axes.Y, 6);
            Assert.Equal(60, axes.Z, 6);
        }

        [Fact]
        public void Measure_StopsOnTheTopPlane()
        {
            Assert.True(Driver.MoveRotaryTable(MachineAxesEnum.C, 0, 1000));
            Assert.True(m_sim.WaitCompleted());
            Assert.True(Driver.Move(new MachineAxes(10, 10, 20), 2000));
            Assert.True(m_sim.WaitCompleted());

            Assert.True(Driver.Measure(new MachineAxes(10, 10, -10), 500));
            Assert.True(m_sim.WaitCompleted());
            MachineAxes hit = new MachineAxes();
            Assert.True(Driver.GetLastHitPosition(ref hit));
            // Ball centre one ball radius above the face.
            Assert.Equal(10, hit.X, 6);
            Assert.Equal(10, hit.Y, 6);
            Assert.Equal(2.5, hit.Z, 6);

            // Over the bore the probe passes through without a touch.
            Assert.True(Driver.Move(new MachineAxes(30, 40, 20), 2000));
            Assert.True(m_sim.WaitCompleted());
            Assert.True(Driver.Measure(new MachineAxes(30, 40, -45), 500));
            Assert.False(m_sim.WaitCompleted());
            long status = 0;
            Driver.GetCmdStatus(ref status);
            Assert.Equal((long)ErrorCode.point_not_found, status);
            Driver.PutCmdStatus(0);
        }

        [Fact]
        public void MacroVariable_WriteThenRead()
        {
            Assert.True(Driver.WriteMacroVariable(510, 12.75));
            string value;
            Assert.True(Driver.ReadMacroVariable("510", out value));
            Assert.Equal(12.75, double.Parse(value, CultureInfo.InvariantCulture), 9);
        }

        [Fact]
        public void WorkOffset_SetThenRead()
        {
            Assert.True(Driver.SetWorkOffset("G55", new MachineAxes(100.5, -20, -300.25, 0, 0, 15, 0, 0, 0)));
            MachineAxes axes = new MachineAxes();
            Assert.True(Driver.GetWorkOffset("G55", ref axes));
            Assert.Equal(100.5, axes.X, 6);
            Assert.Equal(-20, axes.Y, 6);
            Assert.Equal(-300.25, axes.Z, 6);
            Assert.Equal(15, axes.C, 6);
        }

        [Fact]
        public void ToolOffset_UpdateThenRead()
        {
            ToolOffsetData length = new ToolOffsetTypeB(7);
            length.Value = 123.4;
            Assert.True(Driver.SetToolOffset(eToolTableType.EIAToolOffset, ToolOffsetType.GeoLength, length));
            ToolOffsetData radius = new ToolOffsetTypeB(7);
            radius.Value = 2;
            Assert.True(Driver.SetToolOffset(eToolTableType.EIAToolOffset, ToolOffsetType.WearRadius, radius));

            ToolOffsetData read = new ToolOffsetTypeB(7);
            Assert.True(Driver.GetToolOffset(eToolTableType.EIAToolOffset, ref read));
            ToolOffsetTypeB b = (ToolOffsetTypeB)read;
            Assert.Equal(123.4, b.GeomLength, 6);
            Assert.Equal(2, b.WearRadius, 6);
            Assert.Equal(0, b.WearLength, 6);
        }

        [Fact]
        public void RotaryTable_TurnsAndCarriesThePart()
        {
            Assert.True(Driver.MoveRotaryTable(MachineAxesEnum.C, 90, 1000));
            Assert.True(m_sim.WaitCompleted());
            Assert.Equal(90, m_sim.Position().C, 6);

            // Turned by 90 degrees about X50 Y40 the block spans X10..90: probing from X95
            // toward -X touches its face at X90.
            Assert.True(Driver.Move(new MachineAxes(95, 40, -10), 2000));
            Assert.True(m_sim.WaitCompleted());
            Assert.True(Driver.PrehitMeasure(new MachineAxes(95, 40, -10), new MachineAxes(80, 40, -10), 1000));
            Assert.True(m_sim.WaitCompleted());
            MachineAxes hit = new MachineAxes();
            Assert.True(Driver.GetLastHitPosition(ref hit));
            Assert.Equal(92.5, hit.X, 6);

            Assert.True(Driver.MoveRotaryTable(MachineAxesEnum.C, 0, 1000));
            Assert.True(m_sim.WaitCompleted());
            Assert.Equal(0, m_sim.Position().C, 6);
        }
    }

    public class SimulatorCommandLoopTests
    {
        private readonly BlockingCollection<CmdMsg> m_responses = new BlockingCollection<CmdMsg>();

        private CmdMsg Response(int tag)
        {
            CmdMsg msg;
            while (m_responses.TryTake(out msg, 10000))
            {
                if (msg.Tag == tag)
                    return msg;
            }
            throw new TimeoutException("no response for tag " + tag);
        }

        [Fact]
        public void CommandLoop_EnablesProbeMovesAndMeasures()
        {
            Thread.CurrentThread.CurrentCulture = CultureInfo.InvariantCulture;
            TestEnvironment.Init();
            string installed = Path.GetDirectoryName(new Uri(typeof(MachineDef).Assembly.CodeBase).LocalPath);
            NCGUtility.UnitTest_SetAppInstalledPath(installed + Path.DirectorySeparatorChar);
            string data = TestEnvironment.NewFolder("commandloop");
            NCGUtility.UnitTest_SetPublicDocPath(data + Path.DirectorySeparatorChar);

            string part = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "sample-part.txt");
            SimulatorServer server = new SimulatorServer(new SimulatedMachine(PartModel.Load(part)));
            server.Start(0);
            File.WriteAllText(Path.Combine(data, ConstantDef.CONFIG_CONTROLLER_SETTINGS),
                MachineDefinitionFiles.CurrentFormat("fanucTest", "127.0.0.1:" + server.Port.ToString(CultureInfo.InvariantCulture)));

            MachineAPI api = new MachineAPI();
            try
            {
                Assert.True(api.InitMachineComm());
                api.MachineAPICallback += (sender, e) => m_responses.Add(((ResponseArgs)e).cmdinfo);
                Assert.Equal(ErrorCode.ok, api.CreateMachineAPI());
                DateTime end = DateTime.Now.AddSeconds(20);
                while (!api.IsConnected() && DateTime.Now < end)
                    Thread.Sleep(100);
                Assert.True(api.IsConnected());

                api.EnableProbe(1);
                Assert.Equal(ErrorCode.ok, Response(1).Result);

                api.Move(2, new MachineAxes(10, 10, 20), 2000);
                Assert.Equal(ErrorCode.ok, Response(2).Result);

                api.Measure(3, new MachineAxes(10, 10, -10), 500);
                CmdMsg measured = Response(3);
                Assert.Equal(ErrorCode.ok, measured.Result);
                Assert.Equal(2.5, measured.RetAxes.Z, 6);

                // The operator's touch: straight onto the top face under the probe.
                api.ManualMeasure(4);
                CmdMsg manual = Response(4);
                Assert.Equal(ErrorCode.ok, manual.Result);
                Assert.Equal(2.5, manual.RetAxes.Z, 6);
            }
            finally
            {
                api.DestroyMachineObject();
                server.Stop();
            }
        }
    }
}

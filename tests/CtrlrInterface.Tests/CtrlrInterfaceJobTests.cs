/*
 * One test per job of the controller layer: loading the built-in and a user machine definition,
 * migrating a definition in an older format, choosing the driver for the controller model, the
 * simulator client's line encoding, queue and link, and the OSP lathe driver's data path over the
 * in-memory stand-in. The machine definition lives in static state (MachineAPI, the
 * data folder of NCGUtility), so the tests run one after another.
 */
extern alias simulator;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using CtrlrInterface.CommMechanism;
using CtrlrInterface.Focas;
using CtrlrInterface.Interfaces;
using CtrlrInterface.Interfaces.Mitsubishi;
using CtrlrInterface.Interfaces.Pelvavel;
using CtrlrInterface.OkumaI;
using CtrlrInterface.Simulator;
using GlobalResource;
using Utilities;
using Utilities.Kinematics;
using Utilities.Tests;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace CtrlrInterface.Tests
{
    /// <summary>
    /// xUnit builds a new instance for each test, so the constructor runs before every test. It
    /// points NCGUtility's installed path at the test binaries and its public-document path at a
    /// folder from TestEnvironment, which is where the definition files below are written and
    /// loaded.
    /// </summary>
    public class CtrlrInterfaceJobTests
    {
        /// <summary>
        /// Folder that NCGUtility is told to treat as the public documents folder.
        /// WriteUserDefinition puts the controller settings file here, and the LoadActiveMachineDef
        /// calls below find it, as their FailureReason.None results show.
        /// </summary>
        private readonly string m_dataFolder;

        public CtrlrInterfaceJobTests()
        {
            TestEnvironment.Init();
            // The schemas ship beside the CtrlrInterface assembly (and are copied beside this one).
            string installed = Path.GetDirectoryName(new Uri(typeof(MachineDef).Assembly.CodeBase).LocalPath);
            // Both paths get a trailing separator because callers append file names directly, as
            // in AppInstalledFolder + CONFIG_CONTROLLER_SCHEMA in the tests below.
            NCGUtility.UnitTest_SetAppInstalledPath(installed + Path.DirectorySeparatorChar);
            m_dataFolder = TestEnvironment.NewFolder("machinedef");
            NCGUtility.UnitTest_SetPublicDocPath(m_dataFolder + Path.DirectorySeparatorChar);
        }

        /// <summary>
        /// Overwrites the controller settings file, so a MachineDef or MachineAPI created
        /// afterwards loads this content as the active definition.
        /// </summary>
        private void WriteUserDefinition(string content)
        {
            File.WriteAllText(Path.Combine(m_dataFolder, ConstantDef.CONFIG_CONTROLLER_SETTINGS), content);
        }

        /// <summary>
        /// Initialises the API's comm for the written definition and returns it.
        /// </summary>
        private static BaseComm InitComm(MachineAPI api)
        {
            // The assert ends the test before the field is read if InitMachineComm fails. m_Comm
            // is private, so it is fetched by reflection and cast to BaseComm, the type whose
            // private fields (m_control, IsInitialized, m_LocationRequest, m_receiveList) the
            // tests then inspect.
            Assert.True(api.InitMachineComm());
            return (BaseComm)typeof(MachineAPI).GetField("m_Comm", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(api);
        }

        [Fact]
        public void DefaultDefinition_IsValidAndDescribesTheTestMachine()
        {
            string xsd = NCGUtility.AppInstalledFolder + ConstantDef.CONFIG_CONTROLLER_SCHEMA;
            // The built-in definition bytes are validated against the schema shipped in the
            // installed folder. The path is a plain concatenation, which relies on the trailing
            // separator set in the constructor.
            Assert.True(XMLUtilities.Validate(new MemoryStream(StringRes.DEFAULT_NCGAGE_DAT), xsd));

            // Before any load, a new MachineDef already carries the built-in definition, so its
            // fields can be checked directly.
            MachineDef def = new MachineDef();
            Assert.Equal(tagControllerType.fanucTest, def.CtrlrType);
            Assert.Equal(eCommType.Ethernet, def.CommType);
            Assert.Equal("127.0.0.1", def.IpAddress);
            Assert.Equal(5800, def.Port);
            Assert.Equal(3, def.NumAxes);
            // Axes are compared in order, so the first three must map to X, Y and Z in that
            // sequence.
            Assert.Equal(new[] { MachineAxesEnum.X, MachineAxesEnum.Y, MachineAxesEnum.Z },
                         Array.ConvertAll(def.Axes, a => a.MaptoNCGAxisID));
            Assert.Equal(MeasurementUnits.mm, def.Unit);

            // Without a user file the built-in definition stays active.
            Assert.Equal(FailureReason.MachineConfigureFileNotFound, def.LoadActiveMachineDef());
            Assert.Equal(tagControllerType.fanucTest, def.CtrlrType);
        }

        [Fact]
        public void UserDefinition_IsLoadedFromTheDataFolder()
        {
            WriteUserDefinition(MachineDefinitionFiles.CurrentFormat("pelvavelDemo", "127.0.0.1:5801"));

            MachineDef def = new MachineDef();
            Assert.Equal(FailureReason.None, def.LoadActiveMachineDef());
            Assert.Equal(tagControllerType.pelvavelDemo, def.CtrlrType);
            Assert.Equal(5801, def.Port);
            Assert.Equal(9000, def.MonitorMacro);
            Assert.Equal(100, def.VariablesBase);

            // A saved definition is again a valid file of the current format.
            def.Port = 5803;
            // SaveMachineDef writes to SavePath. The reload below shows 5803, so that path is the
            // same file LoadActiveMachineDef reads.
            def.SaveMachineDef();
            string xsd = NCGUtility.AppInstalledFolder + ConstantDef.CONFIG_CONTROLLER_SCHEMA;
            // The using block closes the file before the reload opens it again.
            using (FileStream saved = File.OpenRead(def.SavePath))
                Assert.True(XMLUtilities.Validate(saved, xsd));
            MachineDef reloaded = new MachineDef();
            Assert.Equal(FailureReason.None, reloaded.LoadActiveMachineDef());
            Assert.Equal(5803, reloaded.Port);
        }

        [Fact]
        public void UserDefinition_KeepsTheKeyboardFontColour()
        {
            MachineDef def = new MachineDef();
            def.FontColor = Color.Red.ToArgb();
            // The definition saved here is the built-in one with only the font colour changed. The
            // reload then reads that file, and the ARGB integer must come back unchanged.
            def.SaveMachineDef();
            MachineDef reloaded = new MachineDef();
            Assert.Equal(FailureReason.None, reloaded.LoadActiveMachineDef());
            Assert.Equal(Color.Red.ToArgb(), reloaded.FontColor);
        }

        [Fact]
        public void UserDefinition_PcdSettingsAreTheActiveMachines()
        {
            // A second machine, made active, with the PCD monitor enabled; the first has it off.
            string text = MachineDefinitionFiles.CurrentFormat("fanucTest", "127.0.0.1:5800")
                .Replace("<Machine>Default Machine</Machine>", "<Machine>Second</Machine>");
            // start is the first <Machine> tag after <MachineDef>, and end is just past the last
            // </Machine>. The span between them is copied, renamed Second and given EnablePCD
            // true, then inserted at end, directly after the original block.
            int start = text.IndexOf("<Machine>", text.IndexOf("<MachineDef>"));
            int end = text.LastIndexOf("</Machine>") + "</Machine>".Length;
            string second = text.Substring(start, end - start)
                .Replace("<Name>Default Machine</Name>", "<Name>Second</Name>")
                .Replace("<EnablePCD>false</EnablePCD>", "<EnablePCD>true</EnablePCD>");
            WriteUserDefinition(text.Insert(end, second));

            MachineDef def = new MachineDef();
            Assert.Equal(FailureReason.None, def.LoadActiveMachineDef());
            // Index 1 is the copied block, counting from zero. Its PCD flag is true, while the
            // first block's is false, so the settings read must come from the active machine and
            // not from the first one.
            Assert.Equal(1, def.ActiveMachineIndex);
            Assert.True(def.PCDMonitorSettings.EnablePCDMonitor);
        }

        [Fact]
        public void LegacyDefinition_IsMigratedOnLoad()
        {
            WriteUserDefinition(MachineDefinitionFiles.Legacy30);

            MachineDef def = new MachineDef();
            Assert.Equal(FailureReason.None, def.LoadActiveMachineDef());
            // After loading the legacy file, the data object reports file version 34, which shows
            // the content was migrated in memory during load.
            Assert.Equal(34, def.NCDataObject.FileVersion);
            Assert.Equal("Old Mill", def.MachineName);
            Assert.Equal(tagControllerType.okumaRemote, def.CtrlrType);
            Assert.Equal("127.0.0.1", def.IpAddress);
            Assert.Equal(5802, def.Port);
            Assert.Equal(8000, def.MonitorMacro);
            AxisDef[] axes = def.Axes;
            Assert.Equal(3, axes.Length);
            // The third axis keeps its mapping to A, its rotary-table kinematics, its clockwise
            // direction and its calibration time through the migration.
            Assert.Equal(MachineAxesEnum.A, axes[2].MaptoNCGAxisID);
            Assert.Equal(AxisType.rotary_table, axes[2].KinematicsType);
            Assert.Equal(RotaryDirection.ClockWise, axes[2].RotateDirection);
            Assert.Equal(new DateTime(2020, 1, 2, 3, 4, 5), axes[2].CalibratedTime);
        }

        [Fact]
        public void ControllerModel_ReachesItsDriver()
        {
            AssertDriver("fanucTest", "FanucComm", typeof(FocasTest));
            // pelvavelDemo goes through the same FanucComm as fanucTest and differs only in the
            // driver object that comm holds.
            AssertDriver("pelvavelDemo", "FanucComm", typeof(PelvavelTest));
            AssertDriver("okumaMachiningCenterThinc", "OkumaComm", typeof(OkumaInterface));
            AssertDriver("mitsubishiM700", "MitsubishiComm", typeof(MitsubishiEthernet));
        }

        private void AssertDriver(string model, string comm, Type driver)
        {
            WriteUserDefinition(MachineDefinitionFiles.CurrentFormat(model, "127.0.0.1:5800"));

            MachineAPI api = new MachineAPI();
            BaseComm commObject = InitComm(api);
            // MachineAPI.MachineDef is static and holds what this API instance has just loaded.
            // ToString on the enum gives the member name, so it can be compared with the model
            // string.
            Assert.Equal(model, MachineAPI.MachineDef.CtrlrType.ToString());
            Assert.Equal(comm, commObject.GetType().Name);
            // m_control is BaseComm's private driver field. Assert.IsType requires the exact type,
            // not a subclass.
            object control = typeof(BaseComm).GetField("m_control", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(commObject);
            Assert.IsType(driver, control);
        }

        [Fact]
        public void Comm_FinalizedWithoutAHandle_DoesNotThrow()
        {
            // The Ethernet fanuc15m model has no driver, so its comm holds no handle.
            WriteUserDefinition(MachineDefinitionFiles.CurrentFormat("fanuc15m", "127.0.0.1:5800"));
            MachineAPI api = new MachineAPI();
            BaseComm comm = InitComm(api);
            // The finalizer is suppressed first so that the garbage collector does not run it a
            // second time later. It is then invoked directly, and any exception it throws would
            // come back wrapped in a TargetInvocationException and fail the test.
            GC.SuppressFinalize(comm);
            typeof(BaseComm).GetMethod("Finalize", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(comm, null);
        }

        /// <summary>
        /// A FOCAS driver whose status read returns the given mode and run codes, with a library
        /// handle already held for the calling thread.
        /// </summary>
        private class StatusFocas : Focas16, IFocasCommonFunctions
        {
            /// <summary>
            /// Codes handed back by CncStatinfo in the aut and run fields.
            /// </summary>
            private readonly short m_aut, m_run;

            public StatusFocas(short aut, short run)
            {
                m_aut = aut;
                m_run = run;
                // Slot 0 of the driver's per-thread tables is filled for the calling thread with
                // handle 1 and the count set to 1. The driver therefore finds a handle for this
                // thread without connecting, and GC.SuppressFinalize keeps the finalizer from
                // running for this object.
                m_threadID[0] = System.Threading.Thread.CurrentThread.ManagedThreadId;
                m_handle[0] = 1;
                m_numHandles = 1;
                GC.SuppressFinalize(this);
            }

            /// <summary>
            /// Because the class lists IFocasCommonFunctions again, calls made through that
            /// interface reach this method instead of the hidden base one. A call typed directly as
            /// Focas16 would still reach the base method.
            /// </summary>
            public new short CncStatinfo(out FocasODBST state)
            {
                state = new FocasODBST { aut = m_aut, run = m_run };
                return 0;
            }

            /// <summary>
            /// Freeing a handle only reports success, so Disconnect can work through every slot
            /// without touching a library.
            /// </summary>
            public new short CncFreelibhndl(ushort h) { return 0; }

            public int HandleCount { get { return m_numHandles; } }

            /// <summary>
            /// Appends a slot after the used ones. For example, after the constructor the count is
            /// 1, so HoldHandleFor(t) puts t in m_threadID[1] and handle 2 in m_handle[1], and the
            /// count becomes 2.
            /// </summary>
            public void HoldHandleFor(int threadId)
            {
                m_threadID[m_numHandles] = threadId;
                m_handle[m_numHandles] = (ushort)(m_numHandles + 1);
                m_numHandles++;
            }

            /// <summary>
            /// Whether another thread can take the shared PMC mutex now.
            /// </summary>
            public static bool MutexFreeElsewhere()
            {
                // A Mutex is owned per thread and can be re-entered by its owner, so a check on
                // the calling thread would succeed even while that thread holds it. A new thread
                // therefore tries WaitOne(0), which does not wait, and releases the mutex at once
                // if it got it. Join makes sure free has been written before it is returned.
                bool free = false;
                Thread other = new Thread(() => { if (free = gMutex.WaitOne(0)) gMutex.ReleaseMutex(); });
                other.Start();
                other.Join();
                return free;
            }
        }

        /// <summary>
        /// The same for the driver of the series whose MDI mode is code 1.
        /// </summary>
        private class StatusFocas15i : Focas15i, IFocasCommonFunctions
        {
            private readonly short m_aut;

            public StatusFocas15i(short aut)
            {
                m_aut = aut;
                m_threadID[0] = System.Threading.Thread.CurrentThread.ManagedThreadId;
                m_handle[0] = 1;
                m_numHandles = 1;
                GC.SuppressFinalize(this);
            }

            public new short CncStatinfo(out FocasODBST state)
            {
                // Only aut is set, and run keeps its default of 0.
                state = new FocasODBST { aut = m_aut };
                return 0;
            }
        }

        [Fact]
        public void FocasMachineState_FollowsTheStatusCodes()
        {
            Utilities.MachineObject.MachineState state = new Utilities.MachineObject.MachineState();
            // With aut 0 and run 1, the state is MDI, Stop and idle. The same state object is
            // passed by ref to each call below, and each call overwrites the fields checked.
            Assert.True(new StatusFocas(0, 1).GetMachineState(ref state));
            Assert.Equal(eMachineOperationMode.MDI, state.operationMode);
            Assert.Equal(eRunningStatus.Stop, state.runningStatus);
            Assert.Equal(eMachineState.idle, state.machineState);

            // With aut 1 and run 3, the state is Automatic and Running.
            Assert.True(new StatusFocas(1, 3).GetMachineState(ref state));
            Assert.Equal(eMachineOperationMode.Automatic, state.operationMode);
            Assert.Equal(eMachineState.Running, state.machineState);

            // The same aut code 1 that gives Automatic on the Focas16 driver gives MDI on the 15i
            // driver.
            Assert.True(new StatusFocas15i(1).GetMachineState(ref state));
            Assert.Equal(eMachineOperationMode.MDI, state.operationMode);
        }

        [Fact]
        public void FocasDisconnect_FreesTheHandlesOfEveryThread()
        {
            StatusFocas driver = new StatusFocas(0, 0);
            // A second handle is held for a thread id that is not the caller's. Disconnect must
            // free both handles and leave a count of 0, not only free the caller's.
            driver.HoldHandleFor(Thread.CurrentThread.ManagedThreadId + 1000);
            Assert.True(driver.Disconnect());
            Assert.Equal(0, driver.HandleCount);
        }

        [Fact]
        public void FocasProbeSeated_MalformedBitStringReleasesThePmcMutex()
        {
            // Seven characters, so it is decoded, but with no H or L after the bit.
            bool seated = false;
            // ThrowsAny accepts any exception type, including derived ones.
            Assert.ThrowsAny<Exception>(() => new StatusFocas(0, 0).CheckProbeSeated("G1234.5", ref seated));
            // The check runs from another thread, because the re-entrant mutex would let this
            // thread take it again even if the failed call had left it held.
            Assert.True(StatusFocas.MutexFreeElsewhere());
        }

        /// <summary>
        /// A loopback port that nothing listens on.
        /// </summary>
        private static int FreeLoopbackPort()
        {
            // Port 0 lets the operating system pick a free port. Stopping the listener leaves that
            // port with nothing listening on it.
            TcpListener free = new TcpListener(IPAddress.Loopback, 0);
            free.Start();
            int port = ((IPEndPoint)free.LocalEndpoint).Port;
            free.Stop();
            return port;
        }

        [Fact]
        public void FocasTest_UnitReadFailsWithoutTheSimulator()
        {
            int port = FreeLoopbackPort();
            FocasTest driver = new FocasTest(tagControllerType.fanucTest);
            try
            {
                // Nothing listens on the port, so Connect must return false.
                Assert.False(driver.Connect("127.0.0.1:" + port));
                // The reads run in a task limited to 30 seconds, so a read that blocks fails the
                // test instead of hanging it. The || stops after GetUnit if GetUnit returns true,
                // and the result is true if either read reports success.
                System.Threading.Tasks.Task<bool> read = System.Threading.Tasks.Task.Run(() =>
                {
                    MeasurementUnit unit = new MeasurementUnit();
                    Utilities.EventArgs.MachineSysInfo info = new Utilities.EventArgs.MachineSysInfo();
                    return driver.GetUnit(ref unit) || driver.GetMachineSettings(ref info);
                });
                Assert.True(read.Wait(TimeSpan.FromSeconds(30)));
                Assert.False(read.Result);
            }
            finally
            {
                driver.Disconnect();
            }
        }

        [Fact]
        public void Connect_MachineUpAfterAFailedTry_InitialisesTheComm()
        {
            // The definition points at a port with nothing listening. CreateMachineAPI must still
            // return ok, and the comm keeps trying to connect in the background.
            int port = FreeLoopbackPort();
            WriteUserDefinition(MachineDefinitionFiles.CurrentFormat("fanucTest", "127.0.0.1:" + port));

            MachineAPI api = new MachineAPI();
            BaseComm commObject = InitComm(api);
            FieldInfo initialised = typeof(BaseComm).GetField("IsInitialized", BindingFlags.Instance | BindingFlags.NonPublic);
            Assert.Equal(ErrorCode.ok, api.CreateMachineAPI());
            // The first try finds no machine; the machine comes up before the next one.
            Thread.Sleep(2000);
            // The two-second sleep above lets the first connection attempt fail. The simulator
            // server, loaded with sample-part.txt from the installed folder, is then started on
            // the same port.
            var server = new simulator::CtrlrInterface.Simulator.SimulatorServer(new simulator::CtrlrInterface.Simulator.SimulatedMachine(
                simulator::CtrlrInterface.Simulator.PartModel.Load(NCGUtility.AppInstalledFolder + "sample-part.txt")));
            server.Start(port);
            try
            {
                // IsInitialized is polled every 100 ms for up to 20 seconds, and the assert after
                // the loop reads it once more.
                DateTime until = DateTime.Now.AddSeconds(20);
                while (!(bool)initialised.GetValue(commObject) && DateTime.Now < until)
                    Thread.Sleep(100);
                Assert.True((bool)initialised.GetValue(commObject));
            }
            finally
            {
                // The API is destroyed before the server stops, so its worker is shut down while
                // the link still exists.
                api.DestroyMachineObject();
                server.Stop();
            }
        }

        [Fact]
        public void Reconnect_KeepsOnePositionPollingThread()
        {
            int port = FreeLoopbackPort();
            WriteUserDefinition(MachineDefinitionFiles.CurrentFormat("fanucTest", "127.0.0.1:" + port));
            var server = new simulator::CtrlrInterface.Simulator.SimulatorServer(new simulator::CtrlrInterface.Simulator.SimulatedMachine(
                simulator::CtrlrInterface.Simulator.PartModel.Load(NCGUtility.AppInstalledFolder + "sample-part.txt")));
            // Here the server is started before the API, so the first connection attempt can
            // succeed.
            server.Start(port);
            MachineAPI api = new MachineAPI();
            BaseComm comm = InitComm(api);
            FieldInfo polling = typeof(BaseComm).GetField("m_LocationRequest", BindingFlags.Instance | BindingFlags.NonPublic);
            Assert.Equal(ErrorCode.ok, api.CreateMachineAPI());
            try
            {
                DateTime until = DateTime.Now.AddSeconds(20);
                // The polling thread is created after connection, so the field is polled until it
                // is set or the 20-second deadline passes.
                while (polling.GetValue(comm) == null && DateTime.Now < until)
                    Thread.Sleep(100);
                Thread first = (Thread)polling.GetValue(comm);
                // The link drops; the worker sees it and connects again.
                ((IMachine)typeof(BaseComm).GetField("m_control", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(comm)).Disconnect();
                // The driver is disconnected directly through IMachine. The loops wait first for
                // the status to go false and then for it to return true, both under the same
                // deadline as above.
                while (comm.GetCnnStatus() && DateTime.Now < until)
                    Thread.Sleep(10);
                while (!comm.GetCnnStatus() && DateTime.Now < until)
                    Thread.Sleep(10);
                // The half-second pause gives any extra polling thread time to appear before the
                // check.
                Thread.Sleep(500);
                Assert.True(comm.GetCnnStatus());
                // Either the field still holds the first thread, or the first thread has ended, so
                // at most one polling thread is alive.
                Assert.True(polling.GetValue(comm) == first || !first.IsAlive);
            }
            finally
            {
                api.DestroyMachineObject();
                server.Stop();
            }
        }

        [Fact]
        public void SetUnit_WritesTheUnitsGCode()
        {
            MitsubishiEthernet machine = new MitsubishiEthernet();
            Assert.True(machine.Connect("127.0.0.1:5800"));
            // The private settings base is read by reflection. The unit code sits at that base
            // plus NTIFOffset.UNIT_CODE.
            int settingsBase = (int)typeof(BaseMachine).GetField("m_PersistedSettingsBase", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(machine);
            double code = 0;
            Assert.True(machine.SetUnit(MeasurementUnits.mm));
            Assert.True(machine.controller.ReadVariable(settingsBase + (int)NTIFOffset.UNIT_CODE, ref code));
            // Millimetres are written as 21 and inches as 20, the G21 and G20 unit codes of
            // G-code.
            Assert.Equal(21, code);
            Assert.True(machine.SetUnit(MeasurementUnits.Inch));
            Assert.True(machine.controller.ReadVariable(settingsBase + (int)NTIFOffset.UNIT_CODE, ref code));
            Assert.Equal(20, code);
            machine.Disconnect();
        }

        [Fact]
        public void MachineMsg_EncodesAndDecodesLines()
        {
            MachineMsg request = new MachineMsg(CommFunc.getPosition, 17, "X");
            // A request encodes as command code, tag and text separated by single spaces, ending
            // with a newline.
            Assert.Equal("11 17 X\n", request.Encode());

            MachineMsg reply = new MachineMsg();
            // A reply line needs no newline to decode. Its third field is the response code, and 0
            // decodes as ok here.
            Assert.True(reply.Decode("11 17 0 1.5 -2.25 30"));
            Assert.Equal(CommFunc.getPosition, reply.Command);
            Assert.Equal(17, reply.Tag);
            Assert.Equal(ErrorCode.ok, reply.GetResponseCode());

            MachineAxes axes = new MachineAxes();
            // The fields after the response code are read as axis values, in the order X, Y, Z.
            Assert.True(reply.DecodeAxes(ref axes));
            double x = 0, y = 0, z = 0;
            // The single & evaluates all three GetAxis calls, so each one runs and each result is
            // checked.
            Assert.True(axes.GetAxis(MachineAxesEnum.X, ref x) & axes.GetAxis(MachineAxesEnum.Y, ref y) & axes.GetAxis(MachineAxesEnum.Z, ref z));
            Assert.Equal(new[] { 1.5, -2.25, 30.0 }, new[] { x, y, z });

            MachineMsg failed = new MachineMsg();
            // An error code written as the request text decodes back as the reply's response code.
            Assert.True(failed.Decode(new MachineMsg(CommFunc.measure, 3, ((int)ErrorCode.point_not_found).ToString()).Encode()));
            Assert.Equal(CommFunc.measure, failed.Command);
            Assert.Equal(ErrorCode.point_not_found, failed.GetResponseCode());

            MachineMsg spaced = new MachineMsg();
            // A leading space is accepted, and the text keeps its lowercase letter.
            Assert.True(spaced.Decode(" 3 17 x"));
            Assert.Equal((CommFunc)3, spaced.Command);
            Assert.Equal(17, spaced.Tag);
            Assert.Equal("x", spaced.Text);
        }

        [Fact]
        public void MachineMessageQueue_PeekAndFind_HandBackTheQueuedMessage()
        {
            MachineMessageQueue queue = new MachineMessageQueue();
            MachineMsg first = new MachineMsg(CommFunc.getPosition, 17, "X");
            queue.Add(first);
            queue.Add(new MachineMsg(CommFunc.status, 18, ""));

            MachineMsg front = null;
            // Peek returns the number of queued messages, here 2, and hands back the front message
            // itself. Assert.Same proves it is the queued instance and not a copy.
            Assert.Equal(2, queue.Peek(ref front));
            Assert.Same(first, front);
            MachineMsg found = null;
            // The probe is a new message with the same command, tag and text. Find hands back the
            // queued message that matches it.
            Assert.True(queue.Find(new MachineMsg(CommFunc.status, 18, ""), ref found));
            Assert.Equal(18, found.Tag);
        }

        /// <summary>
        /// The simulator client (MySocket) connected to a listener on a free loopback port; the
        /// server end of the link is returned in server.
        /// </summary>
        private static object ConnectSimulatorClient(out TcpClient server)
        {
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            // MySocket is reached by name and built with non-public binding, using its constructor
            // that takes a host and a port.
            Type type = typeof(MachineMsg).Assembly.GetType("CtrlrInterface.Simulator.MySocket");
            object client = Activator.CreateInstance(type, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic,
                null, new object[] { "127.0.0.1", ((IPEndPoint)listener.LocalEndpoint).Port }, null);
            // AcceptTcpClient waits for the connection the client's constructor starts. The
            // accepted link stays open after the listener stops.
            server = listener.AcceptTcpClient();
            listener.Stop();
            DateTime end = DateTime.Now.AddSeconds(5);
            // Connected is polled for up to 5 seconds, because the client may report the link only
            // after the server has accepted it.
            while (!(bool)type.GetProperty("Connected").GetValue(client) && DateTime.Now < end)
                Thread.Sleep(10);
            return client;
        }

        private static object CallMember(object target, string name, params object[] args)
        {
            // GetMethod with only a name searches public methods and throws if the name is
            // overloaded. Invoke requires arguments that already match the parameter types.
            return target.GetType().GetMethod(name).Invoke(target, args);
        }

        [Fact]
        public void SimulatorClient_KeepAliveReply_WaitsForTheLineBeingSent()
        {
            TcpClient server;
            object client = ConnectSimulatorClient(out server);
            try
            {
                // A caller inside SendLine holds the writer's mutex while its line goes out, here
                // in two pieces; the control's keep-alive arrives in between.
                Mutex writerMutex = (Mutex)client.GetType().GetField("writerMutex", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(client);
                // The test thread takes the writer mutex. Since the mutex is re-entrant, the
                // test's own SendLine calls still pass, while the client's keep-alive reply must
                // wait.
                writerMutex.WaitOne();
                Assert.True((bool)CallMember(client, "SendLine", "11 1 "));
                byte[] keepAlive = Encoding.ASCII.GetBytes(new MachineMsg(CommFunc.areYouThere, 2, "0 0 0").Encode());
                server.GetStream().Write(keepAlive, 0, keepAlive.Length);
                // The 50 ms pause gives the client time to read the keep-alive and try to answer
                // while the mutex is still held.
                Thread.Sleep(50);
                Assert.True((bool)CallMember(client, "SendLine", "X\n"));
                writerMutex.ReleaseMutex();

                string sent = "";
                // With the two-second timeout, a missing line makes Read throw instead of hanging
                // the test. The loop reads until at least two newline-terminated lines have
                // arrived, which is the point where Split gives three parts.
                server.ReceiveTimeout = 2000;
                byte[] buffer = new byte[256];
                while (sent.Split('\n').Length < 3)
                    sent += Encoding.ASCII.GetString(buffer, 0, server.GetStream().Read(buffer, 0, buffer.Length));
                // The request must arrive whole, followed by the keep-alive reply, which has the
                // same command and tag and an empty text.
                Assert.Equal("11 1 X\n" + new MachineMsg(CommFunc.areYouThere, 2, "").Encode(), sent);
            }
            finally
            {
                CallMember(client, "Disconnect");
                server.Close();
            }
        }

        [Fact]
        public void SimulatorClient_MazatrolToolData_IsReadUnderACommaCulture()
        {
            TcpClient server;
            object client = ConnectSimulatorClient(out server);
            CultureInfo culture = Thread.CurrentThread.CurrentCulture;
            try
            {
                // The German culture uses a comma as decimal separator, so the periods in the
                // reply would misparse if the client parsed with the current culture.
                Thread.CurrentThread.CurrentCulture = new CultureInfo("de-DE");
                byte[] reply = Encoding.ASCII.GetBytes(new MachineMsg(CommFunc.toolOffset, 3, "0 1 0.5 0 0 100.25 0 10 0 0").Encode());
                // The reply is sent 300 ms later, so GetMazatrolToolOffset is already waiting when
                // it arrives.
                Task send = Task.Run(() => { Thread.Sleep(300); server.GetStream().Write(reply, 0, reply.Length); });
                object[] args = { null };
                // Invoke writes the out parameter back into args[0], which is where the list is
                // read from.
                Assert.True((bool)client.GetType().GetMethod("GetMazatrolToolOffset").Invoke(client, args));
                send.Wait();
                Utilities.SupportInterface.MazatrolToolDataItem item = Assert.Single((List<Utilities.SupportInterface.MazatrolToolDataItem>)args[0]);
                Assert.Equal(0.5, item.WearCompX);
                Assert.Equal(100.25, item.ToolLength);
                Assert.Equal(10, item.Diameter);
            }
            finally
            {
                Thread.CurrentThread.CurrentCulture = culture;
                CallMember(client, "Disconnect");
                server.Close();
            }
        }

        /// <summary>
        /// The OSP data wrapper over the in-memory lathe data object of the stand-in.
        /// </summary>
        private static object NewOspData()
        {
            // OspApiData is internal, so it is created by name with its non-public constructor.
            // Its base type's private m_obj is set to a lathe DataL, which keeps written values in
            // memory.
            Type type = typeof(OkumaMultusVTMOspInterface).Assembly.GetType("CtrlrInterface.OkumaI.OspApiData");
            object data = Activator.CreateInstance(type, true);
            type.BaseType.GetField("m_obj", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(data, new RXOSPAPILib.DataL());
            FieldInfo ncType = type.BaseType.GetField("m_NcType", BindingFlags.Instance | BindingFlags.NonPublic);
            // The NC type enum is not reachable at compile time, so the value TYPE_LATHE is parsed
            // from the field's own type.
            ncType.SetValue(data, Enum.Parse(ncType.FieldType, "TYPE_LATHE"));
            return data;
        }

        [Fact]
        public void OspData_DoublesCrossWithAPeriodUnderMixedCultures()
        {
            object data = NewOspData();
            CultureInfo culture = Thread.CurrentThread.CurrentCulture, uiCulture = Thread.CurrentThread.CurrentUICulture;
            try
            {
                // Regional culture with a comma, UI culture with a period: the written text.
                Thread.CurrentThread.CurrentCulture = new CultureInfo("de-DE");
                // The casts to short are needed because reflection Invoke does not narrow int
                // arguments. The text stored must be "12.5", so the writer formats with a period
                // rather than the thread's comma culture.
                Thread.CurrentThread.CurrentUICulture = new CultureInfo("en-US");
                CallMember(data, "SetByStringByDouble", (short)22, (short)3468, (short)0, (short)0, (short)3, 12.5);
                Assert.Equal("12.5", CallMember(data, "GetByString", (short)22, (short)3468, (short)0, (short)0, (short)3));

                // The other way round: the value read.
                Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");
                // The cultures are swapped, and reading must still parse the period text as 12.5.
                Thread.CurrentThread.CurrentUICulture = new CultureInfo("de-DE");
                Assert.Equal(12.5, CallMember(data, "GetByStringToDouble", (short)22, (short)3468, (short)0, (short)0, (short)3));
            }
            finally
            {
                Thread.CurrentThread.CurrentCulture = culture;
                Thread.CurrentThread.CurrentUICulture = uiCulture;
            }
        }

        [Fact]
        public void OspLathe_WorkOffsetB_ReadsBackWhatWasSet()
        {
            OkumaMultusVTMOspInterface lathe = new OkumaMultusVTMOspInterface();
            typeof(OkumaMultusVTMOspInterface).GetField("m_ospApiData", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(lathe, NewOspData());
            // The driver is never connected. The OSP data object is injected, the connected flag
            // is set by hand, and axis B gets map entry 8 so that both calls below have an index
            // for it.
            typeof(CtrlrInterface.Interfaces.AbstractMachine).GetField("m_bConnected", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(lathe, true);
            ((short[])typeof(CtrlrInterface.Interfaces.AbstractMachine).GetField("m_axesMap", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(lathe))[(int)MachineAxesEnum.B] = 8;

            MachineAxes offset = new MachineAxes();
            offset.B = 12.5;
            // The value written under H1 must be the one read back under H1.
            Assert.True(lathe.SetWorkOffset("H1", offset));
            MachineAxes read = new MachineAxes();
            Assert.True(lathe.GetWorkOffset("H1", ref read));
            Assert.Equal(12.5, read.B);
        }

        [Fact]
        public void OspMachineCenter_FailedRotaryCenterRead_IsNotMarkedRead()
        {
            OkumaMachineCenterInterface center = new OkumaMachineCenterInterface();
            // A data object without its controller object: every read throws.
            object data = Activator.CreateInstance(typeof(OkumaMultusVTMOspInterface).Assembly.GetType("CtrlrInterface.OkumaI.OspApiData"), true);
            // m_obj is left unset on this data object. ReadRotTableCenter is invoked through
            // reflection, so an exception escaping it would fail the test with a
            // TargetInvocationException.
            typeof(OkumaMachineCenterInterface).GetField("m_ospApiData", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(center, data);
            object[] args = { new Utilities.EventArgs.MachineSysInfo() };
            typeof(OkumaMachineCenterInterface).GetMethod("ReadRotTableCenter", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(center, args);
            // The argument is read back from args[0], where Invoke puts any value the method
            // passed out through its parameter.
            Assert.False(((Utilities.EventArgs.MachineSysInfo)args[0]).RotationSettings.ReadOKFromController);
        }

        /// <summary>
        /// A Mitsubishi driver on the in-memory stand-in whose last-hit read always fails.
        /// </summary>
        private class NoHitMitsubishi : MitsubishiEthernet
        {
            public override bool GetLastHitPosition(ref MachineAxes axes)
            {
                // This driver always reports failure for the last hit position.
                return false;
            }
        }

        [Fact]
        public void ReceiveQueue_FailedLastHitRead_DoesNotCompleteTheNextCommand()
        {
            WriteUserDefinition(MachineDefinitionFiles.CurrentFormat("mitsubishiM700", "127.0.0.1:5800"));
            MachineAPI api = new MachineAPI();
            BaseComm comm = InitComm(api);
            NoHitMitsubishi machine = new NoHitMitsubishi();
            Assert.True(machine.Connect("127.0.0.1:5800"));
            // The comm's driver is replaced with the failing one, connected at the same address as
            // the definition.
            typeof(BaseComm).GetField("m_control", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(comm, machine);
            Utilities.CommandDef.CmdList received = (Utilities.CommandDef.CmdList)typeof(BaseComm).GetField("m_receiveList", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(comm);
            // Both commands are queued as executing, the measure with id 1 ahead of the move with
            // id 2.
            Utilities.CommandDef.CmdMsg measure = new Utilities.CommandDef.CmdMsg(1, eCommand.measure, null) { Status = eExecuteStatus.executing };
            Utilities.CommandDef.CmdMsg move = new Utilities.CommandDef.CmdMsg(2, eCommand.move, null) { Status = eExecuteStatus.executing };
            received.Add(measure);
            received.Add(move);
            // The controller reports the measure done; the move has not run yet.
            Assert.True(machine.PutLastOp((long)eCommand.measure));
            MethodInfo process = typeof(BaseComm).GetMethod("ProcessReceiveCommand", BindingFlags.Instance | BindingFlags.NonPublic);

            // The driver reports the measure as done and PutLastOp succeeds, but the last-hit read
            // fails. Processing therefore returns false and marks the measure as an error.
            Assert.False((bool)process.Invoke(comm, new object[] { true }));
            Assert.Equal(eExecuteStatus.error, measure.Status);
            // Two more passes must leave the move executing, which shows the failed read did not
            // complete it.
            process.Invoke(comm, new object[] { true });
            process.Invoke(comm, new object[] { true });
            Assert.Equal(eExecuteStatus.executing, move.Status);
            machine.Disconnect();
        }
    }
}

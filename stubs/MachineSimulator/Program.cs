// Stands in for the machine control: start-up of the machine simulator that the test drivers
// (FocasTest, PelvavelTest) reach through TcpMachineClient on 127.0.0.1.
using System;
using System.Globalization;
using System.IO;
using System.Threading;

namespace CtrlrInterface.Simulator
{
    /// <summary>
    /// mono MachineSimulator.exe [port] [part-file] [-v] [-slave name]
    /// The port defaults to 5800; the part file defaults to sample-part.txt beside the program.
    /// -slave names the program the control asks the host to run in slave mode. From another
    /// connection, "57 0 NAME" makes NAME pending later and "58 0 0" clears it.
    /// -v writes every request and reply. Runs until Ctrl+C or until it is ended.
    /// </summary>
    public static class Program
    {
        public static int Main(string[] args)
        {
            int port = 5800;
            string partFile = null;
            bool verbose = false;
            string slaveProgram = "";
            for (int i = 0; i < args.Length; i++)
            {
                string arg = args[i];
                int p;
                if (arg == "-slave" && i + 1 < args.Length)
                    slaveProgram = args[++i];
                else if (arg == "-v")
                    verbose = true;
                else if (int.TryParse(arg, NumberStyles.Integer, CultureInfo.InvariantCulture, out p))
                    port = p;
                else
                    partFile = arg;
            }
            if (partFile == null)
            {
                string beside = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "sample-part.txt");
                if (File.Exists(beside))
                    partFile = beside;
            }

            PartModel part;
            try
            {
                part = partFile != null ? PartModel.Load(partFile) : new PartModel();
            }
            catch (Exception ex)
            {
                Console.Error.WriteLine("Part file: " + ex.Message);
                return 2;
            }

            SimulatedMachine machine = new SimulatedMachine(part) { Verbose = verbose, SlaveProgram = slaveProgram };
            SimulatorServer server = new SimulatorServer(machine);
            server.Start(port);
            Console.WriteLine("Machine simulator listening on 127.0.0.1:{0}, part {1} ({2} features, ball radius {3})",
                server.Port, partFile ?? "(none)", part.FeatureCount, part.BallRadius.ToString(CultureInfo.InvariantCulture));

            ManualResetEvent stop = new ManualResetEvent(false);
            Console.CancelKeyPress += (s, e) => { e.Cancel = true; stop.Set(); };
            stop.WaitOne();
            server.Stop();
            return 0;
        }
    }
}

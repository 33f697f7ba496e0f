using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.RegularExpressions;
using Xunit;

namespace Start.Tests
{
    /// <summary>
    /// The jobs of one part program typed into the console start, with the machine stand-in
    /// serving the sample part on a free loopback port: probe calibration on the reference sphere,
    /// learning a bore and a plane, save, load and run, then the report, XML and CSV outputs.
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

                // Save, load and run the program: the bore is found where the part has it.
                Assert.Contains("[save] saved", s.Send("save part.NCG"));
                Assert.Contains("[load] loaded", s.Send("load part.NCG"));
                string run = s.Send("run 2 4");
                Assert.Matches("X +30\\.0000 +30\\.0000", run);
                Assert.Matches("Y +40\\.0000 +40\\.0000", run);

                // Report, results XML and CSV.
                Assert.Contains("[report] written", s.Send("report"));
                s.Send("xml out.xml");
                Assert.True(File.Exists(Path.Combine(s.Home, "out.xml")));
                s.Send("csv res.xml");
                Assert.True(File.Exists(Path.Combine(s.Home, "res.csv")));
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
                Assert.Contains("PCD_Cylinder_Bore Done", s.Learn("learn Cylinder_Bore 30,40,-5 30,40,-30"));
                Assert.Contains("PCD_Cylinder_Boss Done", s.Learn("learn Cylinder_Boss 83,40,3 83,40,12 70,40,20"));
                string web = s.Learn("learn Web 20,-2.5,-10 80,-2.5,-10 50,82.5,-10");
                Assert.Matches("Y +40\\.0000 +40\\.0000", web);
                Assert.Matches("Width +80\\.0000 +80\\.0000", web);
                Assert.Contains("PCD_Move_Point Done", s.Learn("learn Move_Point 30,40,30"));
                Assert.Contains("PCD_Set_Tool_Length Done", s.Learn("learn Set_Tool_Length 10,10,5"));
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
                Assert.Contains("<Position value=\"30.000 40.000 30.000\" />", prg);

                // A run measures the basic-level features again; the others are cancelled.
                Assert.Contains("[load] loaded", s.Send("load features.NCG"));
                string run = s.Send("run");
                foreach (string done in new[] { "POINT1 PCD_Point", "WEB1 PCD_Web", "MOVE1 PCD_Move_Point", " PCD_Set_Tool_Length" })
                    Assert.Contains(done + " Done", run);
                foreach (string cancelled in new[] { "PCD_Skewed_Point", "PCD_Sphere_Outside", "PCD_Cylinder_Bore", "PCD_Cylinder_Boss", "PCD_Cylinder_Clearance_Plane" })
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
                Assert.Contains("PCD_Dimension_Distance", text);
                Assert.DoesNotContain("[error]", text);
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

        public StartSession(string simOptions = "")
        {
            string root = AppDomain.CurrentDomain.BaseDirectory;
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
            string dat = Encoding.UTF8.GetString(GlobalResource.StringRes.DEFAULT_NCGAGE_DAT);
            Assert.Contains("127.0.0.1:5800", dat);
            File.WriteAllText(Path.Combine(DocPath, GlobalResource.ConstantDef.CONFIG_CONTROLLER_SETTINGS), dat.Replace("127.0.0.1:5800", "127.0.0.1:" + port));

            string simArgs = port + " \"" + Path.Combine(root, "stubs", "MachineSimulator", "sample-part.txt") + "\" " + simOptions;
            m_sim = Launch(Path.Combine(root, "stubs", "MachineSimulator", "bin", "Debug", "net48", "MachineSimulator.exe"), simArgs, false);
            m_start = Launch(Path.Combine(app, "Start.exe"), "", true);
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
            if (talk)
            {
                p.OutputDataReceived += (o, e) => { if (e.Data != null) m_lines.Add(e.Data); };
                p.ErrorDataReceived += (o, e) => { if (e.Data != null) m_lines.Add("stderr: " + e.Data); };
            }
            p.Start();
            p.BeginOutputReadLine();
            p.BeginErrorReadLine();
            return p;
        }

        /// <summary>
        /// Types one command line and returns the output up to the start's "done" line.
        /// </summary>
        public string Send(string line, int seconds = 300)
        {
            m_start.StandardInput.WriteLine(line);
            return WaitFor("^> done: " + Regex.Escape(line) + "$", seconds);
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

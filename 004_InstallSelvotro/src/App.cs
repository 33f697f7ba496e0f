/*
 * Runs the installer's application lifetime. On exit it deletes the unpacked package, 7z.dll,
 * Registry.xml and a Metrology folder from the current directory, then starts a hidden cmd.exe
 * that waits briefly and force-deletes the remaining libraries this process may still hold open. A
 * static resolver can also serve requested assemblies from manifest resources, mapping this
 * assembly's own satellite request to its .g.resources stream and culture-specific requests to a
 * culture-prefixed name.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Reflection;
using System.IO;
using System.Runtime.CompilerServices;
using System.Diagnostics;
using System.Windows.Forms;

namespace InstallSelvotro
{
    /// <summary>
    /// App.xaml 的交互逻辑
    /// </summary>
    /// 
    public partial class App 
    {
        public App()
        { }
        /// <summary>
        /// DynamicLoad Resource.
        /// </summary>
        /// <param name="sender">sender (Assembly).</param>
        /// <param name="args">args(ResolveEventArgs).</param>
        /// <returns>Assembly.</returns>
        static Assembly OnResolveAssembly(object sender, ResolveEventArgs args)
        {
            Assembly thisAssembly = Assembly.GetExecutingAssembly();
            AssemblyName thisAssemblyName = thisAssembly.GetName();

            // For this assembly the satellite name is its simple name plus ".resources", which is
            // the name the runtime asks for when it looks up localized resources.
            string resourceName = thisAssemblyName.Name + ".resources";

            AssemblyName thatAssemblyName = new AssemblyName(args.Name);
            string requestFileName = "";

            if (resourceName == thatAssemblyName.Name)
            {
                requestFileName = thisAssemblyName.Name + ".g.resources";
            }
            else
            {
                // We need to load an assembly for a resource is not yet loaded.
                // We return the requested assembly from the embedded resource.
                requestFileName = thatAssemblyName.Name + ".dll";
                if (!thatAssemblyName.CultureInfo.Equals(CultureInfo.InvariantCulture))
                {
                    // A request for "Foo" with culture de is looked up as "de\Foo.dll", while an
                    // invariant-culture request stays "Foo.dll".
                    requestFileName = string.Format("{0}\\{1}", thatAssemblyName.CultureInfo, requestFileName);
                }
            }

            using (Stream resourceStream = thisAssembly.GetManifestResourceStream(requestFileName))
            {
                // Returning null tells the runtime this handler could not supply the assembly, so
                // normal resolution failure follows.
                if (resourceStream == null)
                    return null;

                // The whole stream is read into a buffer sized to its length and loaded from
                // bytes, so the loaded assembly has no file location on disk.
                byte[] assemblyDataRaw = new byte[resourceStream.Length];
                resourceStream.Read(assemblyDataRaw, 0, assemblyDataRaw.Length);

                return Assembly.Load(assemblyDataRaw);
            }
        }


        protected override void OnStartup(StartupEventArgs e)
        {
            base.OnStartup(e);
           
        }

       

        /// <summary>
        /// All paths are relative and resolve against the current directory, the same folder
        /// InstallWorker searches for the package. An exception in one step is logged and the
        /// remaining steps, including DeleteFiles, still run.
        /// </summary>
        protected override void OnExit(ExitEventArgs e)
        {
            base.OnExit(e);
            try 
            {
                
                TryRun(() => File.Delete("Microsoft.Expression.Drawing.dll"));
                TryRun(() => File.Delete("NCGageSelvotroArchive.7z"));
                TryRun(() => File.Delete("7z.dll"));
                TryRun(() => File.Delete("Registry.xml"));

                if (Directory.Exists("Metrology"))
                {
                    TryRun(() => Directory.Delete("Metrology",true));
                }
                TryRun(DeleteFiles);
        }
	    catch(Exception ex)
	    {
                Debug.WriteLine(ex);
	    }
            
        }

        private static void TryRun(Action action)
        {
            try
            {
                action();
            }
            catch (Exception ex)
            {
                Debug.WriteLine(ex);
            }
        }
        // delete ncexain dlls
        public void DeleteFiles()
        {
            // The ping sends one echo with a 1000 ms timeout, so cmd waits up to about a second
            // before Del runs, giving this process time to exit and release the listed DLLs. /F
            // also removes read-only files and /Q suppresses prompts. The process is not waited on
            // and outlives the installer.
            Process process = new Process();
            ProcessStartInfo startInfo = new ProcessStartInfo();
            // only delete ncexplain dll
            //  must add SevenZipSharp.dll, means that delete 7z.dll at first when start install process else greate error
            startInfo.Arguments = "/C ping 1.1.1.1 -n 1 -w 1000 > Nul & Del /F/Q Xeam.Base.UI.dll SevenZipSharp.dll Utilities.dll LicenseModelLib.dll CtrlrInterface.dll GlobalResource.dll NCLiteCore.dll";
            startInfo.WindowStyle = ProcessWindowStyle.Hidden;
            startInfo.CreateNoWindow = true;
            startInfo.FileName = "cmd.exe";
            process.StartInfo = startInfo;
            process.Start();
        }
    }
}

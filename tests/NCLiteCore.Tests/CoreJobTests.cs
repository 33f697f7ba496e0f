using System;
using System.Diagnostics;
using System.IO;
using NCLiteCore;
using Utilities;
using Utilities.Tests;
using Xunit;

namespace NCLiteCore.Tests
{
    public class CoreFixture
    {
        public CoreFixture()
        {
            TestEnvironment.Init();
            NCGUtility.UnitTest_SetAppInstalledPath(Path.GetDirectoryName(typeof(CoreFixture).Assembly.Location) + "\\");
            Stopwatch sw = Stopwatch.StartNew();
            Core core = new Core();
            Console.WriteLine("ctor " + sw.ElapsedMilliseconds);
            core.Init();
            Console.WriteLine("init " + sw.ElapsedMilliseconds);
        }
    }

    public class CoreJobTests : IClassFixture<CoreFixture>
    {
        [Fact]
        public void Probe()
        {
            Console.WriteLine(NCGUtility.PublicDocPath);
        }
    }
}

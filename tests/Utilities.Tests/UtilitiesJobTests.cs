/*
 * One test per job of the Utilities part: the encrypted memory-system file, the NTIF and test
 * setting files, the XML registry, the XML helpers, NCConvert and the unit/enum conversions.
 */
using System;
using System.Globalization;
using System.IO;
using System.Threading;
using System.Xml;
using Utilities.License;
using Utilities.MachineData.Pelvavel;
using Utilities.OEMInstallation.RegistryInfo;
using Utilities.Settings;
using Xunit;

namespace Utilities.Tests
{
    public class UtilitiesJobTests
    {
        public UtilitiesJobTests()
        {
            TestEnvironment.Init();
        }

        [Fact]
        public void MemSystem_SaveAndLoad_RoundTripsLicenceState()
        {
            string path = Path.Combine(TestEnvironment.NewFolder("memsys"), "ncsys.dll");
            // The moment has a Utc kind and non-zero seconds, and the read-back below must equal
            // it exactly after ToUniversalTime.
            DateTime activated = new DateTime(2024, 3, 5, 10, 20, 30, DateTimeKind.Utc);

            // Writer and reader get the same identifier string; the last assertion shows Load
            // fails when it differs.
            MemSystem written = new MemSystem("TEST-UID-0001", path);
            written._syseLicType = LicCtrlType.eForTimes;
            written._LicTrialCounter = 7;
            written._sysbActivatedLic = true;
            written._sysLicActivatedFrom = activated;
            // SaveAsFile comes after all fields are set, since a later reader sees only what was
            // on disk at this call.
            written.SaveAsFile();

            Assert.True(File.Exists(path));
            // Read as UTF-16 text, the file must not contain the word MemorySystem, so its content
            // is not stored as plain text in that encoding.
            Assert.DoesNotContain("MemorySystem", File.ReadAllText(path, System.Text.Encoding.Unicode));

            MemSystem read = new MemSystem("TEST-UID-0001", path);
            Assert.True(read.Load());
            Assert.Equal(LicCtrlType.eForTimes, read._syseLicType);
            Assert.Equal(7, read._LicTrialCounter);
            Assert.True(read._sysbActivatedLic);
            Assert.Equal(activated, read._sysLicActivatedFrom.ToUniversalTime());

            // Only the counter is changed and saved through SaveLicenseCounter; a new instance
            // then reloads it, proving the change reached the file and not just memory.
            read._LicTrialCounter = 8;
            Assert.True(read.SaveLicenseCounter());
            MemSystem again = new MemSystem("TEST-UID-0001", path);
            Assert.True(again.Load());
            Assert.Equal(8, again._LicTrialCounter);

            // The same file opened with a different identifier must make Load return false.
            Assert.False(new MemSystem("OTHER-UID", path).Load());
        }

        [Fact]
        public void SettingFiles_WrittenValues_AreReadBack()
        {
            // After CreateTimeout writes the four values, the next two lines zero the static
            // properties, so the checks below pass only if ReadSettings reloads them from the
            // file.
            NTIFSettings.CreateTimeout(15, 20, 30, 40);
            NTIFSettings.ConnectTimeout = 0;
            NTIFSettings.GetInterval = NTIFSettings.SetInterval = NTIFSettings.GetSetInterval = 0;
            Assert.True(NTIFSettings.SettingEnabled);
            Assert.True(NTIFSettings.ReadSettings());
            Assert.Equal(15, NTIFSettings.ConnectTimeout);
            Assert.Equal(20, NTIFSettings.GetInterval);
            Assert.Equal(30, NTIFSettings.SetInterval);
            Assert.Equal(40, NTIFSettings.GetSetInterval);
            // Both sides use forward slashes and the trailing slash is trimmed, so the check holds
            // whichever separator the path uses; it shows the user path lies under the test data
            // drive.
            Assert.StartsWith(TestEnvironment.DataDrive.TrimEnd('/'), NCGUtility.LocalUserPath.Replace('\\', '/'));

            // Same write-then-read pattern for the test setting file, with the single value 45.
            TestSetting.CreateTimeout(45);
            Assert.True(TestSetting.TestEnabled);
            Assert.Equal(45, TestSetting.ReadTestSettingInt());
        }

        [Fact]
        public void XmlRegistry_DefaultsAndWrittenValues_PersistInRegistryXml()
        {
            string folder = TestEnvironment.NewFolder("registry");
            string regFile = Path.Combine(folder, "Registry.xml");
            // Data drive given up front, so preparing the registry needs nothing of the installation.
            File.WriteAllText(regFile, "<Nodes><Node Name=\"DataDrive\" Value=\"" + folder + Path.DirectorySeparatorChar + "\"/></Nodes>");

            // PrepareRegistry runs before the service is built, so the service reads a file
            // holding the defaults plus the data drive seeded above.
            new XmlDefaultRegistry(regFile).PrepareRegistry();
            IRegistryService reg = new XmlRegistryService(regFile);
            string value;
            // A key added by PrepareRegistry reads back true with its default value; an unknown
            // key returns false, as the Missing check shows.
            Assert.True(reg.ReadRegistryInfo("OEM", out value));
            Assert.Equal("Selvotro", value);
            // The data drive comes back with its trailing separator, exactly as written in the
            // seed file.
            Assert.Equal(folder + Path.DirectorySeparatorChar, reg.ReadRegKeyDataDrive());
            Assert.True(reg.ReadInstallationInfo(out value));
            Assert.False(string.IsNullOrEmpty(value));
            Assert.False(reg.ReadRegistryInfo("Missing", out value));

            Assert.True(reg.WriteRegistryInfo("Language", "de-DE"));
            Assert.True(reg.SetOEMTreeNodeColors("Red", "Blue"));

            // A second service on the same path shows the writes above were persisted to the XML
            // file.
            IRegistryService reread = new XmlRegistryService(regFile);
            Assert.True(reread.ReadRegistryInfo("Language", out value));
            Assert.Equal("de-DE", value);
            string back, fore;
            // The colors come back in the order they were set: Red as background, Blue as
            // foreground.
            Assert.True(reread.ReadOEMTreeNodeColors(out back, out fore));
            Assert.Equal("Red", back);
            Assert.Equal("Blue", fore);
        }

        [Fact]
        public void XMLUtilities_ElementsAndAttributes_RoundTripThroughText()
        {
            // AddTicks(6253291) adds 0.6253291 seconds, so the round trip must keep sub-second
            // ticks, not just whole seconds.
            DateTime when = new DateTime(2010, 7, 7, 2, 7, 4, DateTimeKind.Utc).AddTicks(6253291);
            XmlDocument doc = new XmlDocument();
            XmlElement root = XMLUtilities.AddElement(doc, doc, "Root");
            XMLUtilities.CreateElement(doc, root, "Count", "Value", 12);
            XMLUtilities.CreateElement(doc, root, "Flag", "Value", true);
            XMLUtilities.CreateElement(doc, root, "When", "Date", when);
            XMLUtilities.CreateElement(doc, root, "Name", "Value", "probe A");
            XMLUtilities.CreateElement(doc, root, "Unit", "Value", MeasurementUnits.Inch);
            // The true flag with 3 digits rounds each component to three decimals: 1.23456 becomes
            // 1.235, while -2.5 and 3 are unchanged, as checked after reloading.
            XMLUtilities.AddAttribute(doc, root, "Center", new double[] { 1.23456, -2.5, 3 }, true, 3);
            doc.ReplaceElementAttribute(root, "Scale", "Value", 0.1);

            XmlDocument reread = new XmlDocument();
            CultureInfo saved = Thread.CurrentThread.CurrentCulture;
            try
            {
                // A culture with a decimal comma must not change what is read.
                Thread.CurrentThread.CurrentCulture = new CultureInfo("de-DE");
                // Reloading from text under a decimal-comma culture makes every reader below parse
                // the stored numbers, such as 0.1 and 1.235, regardless of the current culture.
                reread.LoadXml(doc.OuterXml);
                XmlElement r = reread.GetRootElement("Root");

                int count;
                bool flag;
                DateTime date;
                string name;
                MeasurementUnits unit;
                double scale;
                // Both the static and the extension form of GetElementValue are used, covering
                // int, bool, DateTime, string, enum and double values.
                Assert.True(XMLUtilities.GetElementValue(reread, r, "Count", "Value", out count));
                Assert.True(XMLUtilities.GetElementValue(reread, r, "Flag", "Value", out flag));
                Assert.True(reread.GetElementValue(r, "When", "Date", out date));
                Assert.True(XMLUtilities.GetElementValue(reread, r, "Name", "Value", out name));
                Assert.True(XMLUtilities.GetElementValue(reread, r, "Unit", "Value", out unit));
                Assert.True(reread.GetElementValue(r, "Scale", "Value", out scale));
                Assert.Equal(12, count);
                Assert.True(flag);
                Assert.Equal(when, date.ToUniversalTime());
                Assert.Equal("probe A", name);
                Assert.Equal(MeasurementUnits.Inch, unit);
                Assert.Equal(0.1, scale);

                double[] center = new double[3];
                Assert.True(XMLUtilities.GetAttribute(reread, r, "Center", ref center, 3));
                Assert.Equal(new double[] { 1.235, -2.5, 3 }, center);

                // The ref overload leaves its argument alone when the element is absent: 99 stays
                // 99 and the call returns false.
                int untouched = 99;
                Assert.False(XMLUtilities.GetElementValue(reread, r, "Missing", "Value", ref untouched));
                Assert.Equal(99, untouched);
                Assert.Null(XMLUtilities.GetElement(reread, r, "Missing"));
            }
            finally
            {
                // Restored in finally so a failed assertion does not leave de-DE on the thread for
                // other tests.
                Thread.CurrentThread.CurrentCulture = saved;
            }
        }

        [Fact]
        public void NCConvert_ParsesNumbersVectorsAndAngles()
        {
            bool ok;
            // Surrounding spaces are accepted; for 4x the out flag is false and the result is 0.
            Assert.Equal(42, NCConvert.StringToInt(" 42 ", out ok));
            Assert.True(ok);
            Assert.Equal(0, NCConvert.StringToInt("4x", out ok));
            Assert.False(ok);

            // dok starts false, so the true after the call shows StringToDouble set it.
            bool dok = false;
            Assert.Equal(-1.5, NCConvert.StringToDouble("-1.5", ref dok));
            Assert.True(dok);
            // 70000 exceeds short's maximum of 32767, so the flag must end false.
            NCConvert.StringToShort("70000", ref dok);
            Assert.False(dok);

            double[] v = NCConvert.StringToVector("1 0.25 -3");
            Assert.Equal(new double[] { 1, 0.25, -3 }, v);
            // VectorToString output must parse back to the same three values.
            Assert.Equal(v, NCConvert.StringToVector(NCConvert.VectorToString(v)));

            // The result is the second angle shifted by 360 to lie nearest the first: 1 becomes
            // 361, one degree from 359, and 350 becomes -10, ten degrees from 0; the 9 is the
            // precision in decimal places.
            Assert.Equal(361.0, NCConvert.ConvertReportAngleClose(359.0, 1.0), 9);
            Assert.Equal(-10.0, NCConvert.ConvertReportAngleClose(0.0, 350.0), 9);
            // The CSV date is read month first, 01/31, with a 24-hour time.
            Assert.Equal(new DateTime(2012, 1, 31, 15, 45, 2), NCConvert.CSVToDateTime("01/31/2012 15:45:02"));
        }

        [Fact]
        public void UnitAndEnumConversions_MapEachValue()
        {
            // A unit turned to its string and back gives the same unit; an unrecognized string
            // falls back to mm.
            Assert.Equal(MeasurementUnits.Inch, UnitUtility.GetMeasurementUnit(UnitUtility.GetMeasurementUnitString(MeasurementUnits.Inch)));
            Assert.Equal(MeasurementUnits.mm, UnitUtility.GetMeasurementUnit("unknown"));
            Assert.Equal(ConvertType.Angle, UnitConvertUtility.GetConvertType(ExpressionType.ANGLETOX));
            Assert.Equal(ConvertType.NoUnits, UnitConvertUtility.GetConvertType(ExpressionType.None));

            // EDIT mode and an unknown run status both map to Unknown.
            Assert.Equal(eMachineOperationMode.MDI, EnumTypeConvert.MazOpMode_To_eMachineOperationMode(OperationMode.MDI));
            Assert.Equal(eMachineOperationMode.Unknown, EnumTypeConvert.MazOpMode_To_eMachineOperationMode(OperationMode.EDIT));
            Assert.Equal(eRunningStatus.SingleBlock, EnumTypeConvert.MazRunStatus_To_eRunningStatus(RunStatus.SingleBlock));
            Assert.Equal(eRunningStatus.Unknown, EnumTypeConvert.MazRunStatus_To_eRunningStatus(RunStatus.Unknown));
        }
    }
}

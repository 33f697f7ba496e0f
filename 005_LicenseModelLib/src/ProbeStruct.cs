/*
 * Holds a probe's maker, model and serial number as text, initially null.
 */
namespace LicenseModelLib
{
    public class ProbeStruct
    {
        public string _ProbeManufacturer;
        public string _ProbeModel;
        public string _ProbeSerialNumber;
    }
}

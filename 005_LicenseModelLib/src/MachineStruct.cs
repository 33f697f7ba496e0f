/*
 * Holds a machine's maker, model and axis count, with the count stored as text.
 */
namespace LicenseModelLib
{
    public class MachineStruct
    {
        public string _MachineManufacturer;
        public string _MachineModel;
        public string _MachineNumbOfAxis;
    }
}

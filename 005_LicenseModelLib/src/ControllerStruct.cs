/*
 * Holds a controller's maker and model as text fields, null until assigned.
 */
namespace LicenseModelLib
{
    public class ControllerStruct
    {
        public string _ControllerManufacturer;
        public string _ControllerModel;
    }
}

/*
 * Queries basic control facts such as axis names and counts, controller and machine type, and
 * unit, and reads positions for the axes listed in an axis map.
 */
namespace CtrlrInterface.Interfaces.Controller
{
    using System;

    public interface INCU
    {

        bool GetAxisName(Int32 iAxis, ref string name);
        bool GetControllerType(ref string ctrlrType);
        bool GetMachineType(ref string MorT);
        bool GetNcAxes(ref Int32 NcAxes);
        bool GetTotalNumberOfAxes(ref Int32 totalAxes);
        bool GetUnit(ref bool isInch);
        bool ReadPosition(Int16[] axesMap, double[] counters);
    }
}

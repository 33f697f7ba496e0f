/*
 * Reads and writes work offset values for mapped axes, with IsExtended selecting the extended
 * offset set, and reports the active offset.
 */
namespace CtrlrInterface.Interfaces.Controller
{
    using System;

    public interface IWorkOffsets
    {
        bool GetNumWorkOffsets(ref Int32 numOffsets);

        bool GetWorkOffset(Int16[] axesMap, Int16 wofsNum, bool IsExtended, double[] workvals);

        bool SetWorkOffset(Int16[] axesMap, Int16 wofsNum, bool IsExtended, double[] workvals);

        bool GetActiveWorkOffset(ref Int16 wofsNum, ref bool IsExtended);
    }
}

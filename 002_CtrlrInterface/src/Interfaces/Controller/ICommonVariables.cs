namespace CtrlrInterface.Interfaces.Controller
{
    using System;

    /// <summary>
    /// Common variable numbers are short; the documented range 14001 to 14999 fits under the short
    /// maximum of 32767.
    /// </summary>
    public interface ICommonVariables
    {
        /// <summary>
        /// This function reads the value of a single common variable in the control.
        /// </summary>
        /// <param name="macNumber">The number of the user common variable.
        /// Range : 14001 ~ 14200, 14257 ~ 14999</param>
        /// <param name="val">The value of the user common variable.</param>
        /// <returns></returns>
        bool ReadMacroVariableDbl(short macNumber, ref double val);

        /// <summary>
        /// This function writes the value to a single common variable in the control.
        /// </summary>
        /// <param name="macNumber">The number of the user common variable.
        /// Range in case of READ / WRITE: 14001 ~ 14200, 14257 ~ 14999</param>
        /// <param name="dval">The output value of the user common variable.</param>
        /// <returns></returns>
        bool WriteMacroVariableDbl(short macNumber, double dval);
    }
}

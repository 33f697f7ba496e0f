/*
 * One macro variable of the monitor program on the control: its number and value, as read back
 * in a block or requested by the caller.
 */
namespace Utilities
{
    public class ControlVariable
    {
        public ControlVariable(int variable, double value)
        {
            Variable = variable;
            Value = value;
        }

        /// <summary>
        /// Macro variable number.
        /// </summary>
        public int Variable { get; private set; }

        public double Value { get; private set; }
    }
}

/*
 * Callback signature for a numbered variable changing to a new value.
 */
using System; 

namespace NCLiteCore
{
    public delegate void OnVariableChanged(Object sender, int VariableNumber, double value);
}

using System.Runtime.InteropServices;

namespace RXOSPAPILib
{
    /// <summary>
    /// The machining-centre data object (ProgID RXOSPAPI.DATAM) as the wrappers cast it: the
    /// object created on the controller answers through its IDataM dispatch interface.
    /// </summary>
    [Guid("F02296AA-32DD-4100-82B0-2CB4862C5A25")]
    [ComImport]
    public interface DataM : IDataM
    {
    }
}

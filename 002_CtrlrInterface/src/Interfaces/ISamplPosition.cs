namespace CtrlrInterface.Interfaces
{
    using System.Collections.Generic;
    using Utilities;

    /// <summary>
    /// Sampling runs in order Start, then Read, then End; the control only produces results after
    /// Start.
    /// </summary>
    public interface ISamplPosition
    {
        /// <summary>
        /// This function tells the control to begin sampling the cnc encoder position.
        /// When sampling is complete, the control sends the result to the monitor, which calls ReadSamplingPosition() to read the result.
        /// </summary>
        bool StartSamplingPosition(List<byte> axes, int maxSamplingPoints);

        /// <summary>
        /// Read the cnc encoder position after the sampling start order.
        /// </summary>
        bool ReadSamplingPosition(out long data_num, out List<SamplData> smpl_data);

        /// <summary>
        /// This function tells the control that sampling is no longer necessary.
        /// </summary>
        bool EndSamplingPosition();
    }
}

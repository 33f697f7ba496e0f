/*
 * The rest of ProbeChannel: the fault event it raises and the id of the last message block
 * received from the probe module, which a one-to-zero fault resets.
 */
using System;

namespace NCLiteCore
{
    public partial class ProbeChannel
    {
        #region EVENTS
        /// <summary>
        /// Raised on a probe-module fault: true for a pin problem, false for a one-to-zero event.
        /// </summary>
        public event Action<bool> ProbeFail;
        #endregion

        #region PROPERTIES
        /// <summary>
        /// Id of the last message block received from the probe module; 0 after a reset.
        /// </summary>
        public int LastMessageBlockID { get; set; }
        #endregion
    }
}

namespace CtrlrInterface.Focas
{
    /// <summary>
    /// Op codes of the monitor program as the test driver tracks them.
    /// </summary>
    public enum NCGOPCODE : int
    {
        /// <summary>
        /// The monitor is idle and waits for the next request.
        /// </summary>
        QUIESCENT = 0,
    }
}

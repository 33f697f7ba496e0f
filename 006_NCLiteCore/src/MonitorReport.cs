/*
 * Tags for requests that MachineManager sends to the machine interface outside the execute queue.
 * A request's tag is how a reply is matched to the object that asked for it; the execute manager
 * hands out tags from 0 upward. A negative tag marks a direct request that no queued object waits
 * for, and MachineAPI then answers it at once (synchronously) instead of queueing it.
 */

namespace NCLiteCore
{
    /// <summary>
    /// Tag values for direct (non-queued) machine requests.
    /// </summary>
    public static class MonitorReport
    {
        /// <summary>
        /// Tag of a direct request: negative, so it never matches a queued object's tag and the
        /// interface answers it immediately.
        /// </summary>
        public const int DEFAULT_REPORT = -1;
    }
}

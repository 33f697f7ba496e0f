/*
 * One entry of NCGUtility's table of registered worker threads: the managed thread id and the name
 * of the method that registered it, which DecrementalThread matches on.
 */
namespace Utilities
{
    public class threadInfo
    {
        private int m_threadId;
        private string m_user;

        public threadInfo(int managedThreadId, string methodName)
        {
            m_threadId = managedThreadId;
            m_user = methodName;
        }

        /// <summary>
        /// Name of the method that registered the thread.
        /// </summary>
        public string User
        {
            get { return m_user; }
        }
    }
}

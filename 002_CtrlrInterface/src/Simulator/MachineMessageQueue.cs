/*
 * Holds MachineMsg objects in an ArrayList in arrival order and guards every public operation with
 * one Mutex. Producers append with Add or PushBack, and consumers read the front with Get or Peek.
 * Because reading never dequeues, entries are looked up by Tag with Find and deleted with Remove.
 * The Mutex is static, so every queue instance in the process serializes on the same lock. All
 * calls except Clear wait only 500 ms; on timeout they write to the console and return 0 or false,
 * which a caller cannot tell apart from an empty queue or a missing tag.
 */
using System;
using System.Collections;
using System.Threading;
using Utilities.Kinematics;
using Utilities;

namespace CtrlrInterface.Simulator
{
    public class MachineMessageQueue
    {
        #region Constructor
        public MachineMessageQueue()
        {
            m_Lock = 0;
        }
        ~MachineMessageQueue()
        {
            if (m_Q.Count > 0)
            {
                m_Q.Clear();
            }
        }
        #endregion Constructor

        #region Public Methods
        /// <summary>
        /// Clears while holding the mutex, waiting without a timeout, and always returns 0.
        /// </summary>
        public int Clear()
        {
            // Unlike the other members, Clear waits with no timeout, and the finally block
            // releases the mutex this thread owns even if the clear throws.
            pLocked.WaitOne();
            try
            {
                m_Q.Clear();
                return m_Q.Count;
            }
            finally
            {
                pLocked.ReleaseMutex();
            }
        }
        /// <summary>
        /// Inserting at index Count appends, so Add behaves the same as PushBack. The queue keeps
        /// the caller's object itself, not a copy, so later changes to msg show up in the queue.
        /// Returns the new count, or 0 on timeout.
        /// </summary>
        public int Add(MachineMsg msg)
        {
            int cnt = 0;
            // WaitOne(500, false) returns false after 500 ms without acquiring the mutex, so
            // ReleaseMutex runs only on the true path, from the thread that acquired it.
            if (pLocked.WaitOne(500, false))
            {
                MachineMsg add = msg;
                string txt = msg.Text;
                add.Text = txt;
                m_Q.Insert(m_Q.Count, add);
                cnt = m_Q.Count;
                // Release the Mutex.
                pLocked.ReleaseMutex();
            }
            else
            {
                Console.WriteLine("Time out in MachineMessageQueue.Add()....Thread ID :" + Thread.CurrentThread.Name);
            }
            return cnt;
        }
        public int PushBack(MachineMsg msg)
        {
            int cnt = 0;
            if (pLocked.WaitOne(500, false))
            {

                MachineMsg add = msg;
                string txt = msg.Text;
                add.Text = txt;
                m_Q.Add(add);
                cnt = m_Q.Count;
                // Release the Mutex.
                pLocked.ReleaseMutex();
            }
            else
            {
                Console.WriteLine("Time out in MachineMessageQueue.PushBack()....Thread ID :" + Thread.CurrentThread.Name);
            }
            return cnt;
        }

        /// <summary>
        /// Reads the front entry without removing it, and pMsg ends up referring to the queued
        /// object. The return value is the count, so 0 means the queue is empty or the wait timed
        /// out, and pMsg is then unchanged.
        /// </summary>
        public int Get(ref MachineMsg pMsg)
        {
            int rtn = 0;
            if (pLocked.WaitOne(500, false))
            {
                rtn = m_Q.Count;
                if (rtn > 0)
                {
                    MachineMsg msg = (MachineMsg)m_Q[0];
                    pMsg = msg;
                    string txt = msg.Text;
                    pMsg.Text = txt;
                    pMsg.Command = msg.Command;
                    pMsg.Tag = msg.Tag;
                }
                // Release the Mutex.
                pLocked.ReleaseMutex();
            }
            else
            {
                Console.WriteLine("Time out in MachineMessageQueue.Get()....Thread ID :" + Thread.CurrentThread.Name);
                return 0;
            }
            return rtn;

        }

        /// <summary>
        /// Returns the count and sets pMsg to the front entry without removing it. If the queue is
        /// empty, pMsg is left as it was.
        /// </summary>
        public int Peek(ref MachineMsg pMsg)
        {
            int rtn = 0;
            if (pLocked.WaitOne(500, false))
            {
                rtn = m_Q.Count;
                if (rtn > 0)
                {
                    pMsg = (MachineMsg)m_Q[0];
                }
                // Release the Mutex.
                pLocked.ReleaseMutex();
            }
            else
            {
                Console.WriteLine("Time out in MachineMessageQueue.Get()....Thread ID :" + Thread.CurrentThread.Name);
                return 0;
            }
            return rtn;
        }

        /// <summary>
        /// Matches on Tag only and stops at the first match, which is returned in pfound.
        /// </summary>
        public bool Find(MachineMsg reference, ref MachineMsg pfound)
        {
            bool found = false;

            if (pLocked.WaitOne(500, false))
            {
                // This early return must release the mutex itself because the release below is
                // skipped; otherwise the thread would keep ownership and other callers would time
                // out.
                if (m_Q.Count == 0)
                {
                    pLocked.ReleaseMutex();
                    return found;
                }
                // Only Tag is compared; the Command and Text of reference are ignored. With
                // duplicate tags, the first and oldest entry wins.
                int target = reference.Tag;
                int qcount = m_Q.Count;
                for (int ii = 0; ii < qcount; ii++)
                {
                    MachineMsg msg = (MachineMsg)m_Q[ii];
                    if (msg.Tag == target)
                    {
                        found = true;
                        pfound = msg;
                        break;
                    }
                }
                // Release the Mutex.
                pLocked.ReleaseMutex();
            }
            else
            {
                Console.WriteLine("Time out in MachineMessageQueue.Get()....Thread ID :" + Thread.CurrentThread.Name);
            }
            return found;
        }

        /// <summary>
        /// Removes at most one entry, the first whose Tag equals reference.Tag, and later entries
        /// with the same tag stay queued. Breaking right after RemoveAt also keeps the loop from
        /// indexing past the shortened list.
        /// </summary>
        public bool Remove(MachineMsg reference)
        {
            bool found = false;
            if (pLocked.WaitOne(500, false))
            {
                if (m_Q.Count == 0)
                {
                    pLocked.ReleaseMutex();
                    return found;
                }
                int target = reference.Tag;
                int qcount = m_Q.Count;
                for (int ii = 0; ii < qcount; ii++)
                {
                    MachineMsg msg = (MachineMsg)m_Q[ii];
                    if (msg.Tag == target)
                    {
                        found = true;
                        m_Q.RemoveAt(ii);
                        break;
                    }
                }
                // Release the Mutex.
                pLocked.ReleaseMutex();
            }
            else
            {
                Console.WriteLine("Time out in MachineMessageQueue.Get()....Thread ID :" + Thread.CurrentThread.Name);
            }
            return found;
        }
        #endregion Public Methods

        #region Private Methods

        private void Spinner()
        {
            lock (this)
            {
                if (m_Lock > 0)
                {
                    System.Threading.Monitor.Wait(this);
                }
                m_Lock = m_Lock + 1;
            }
        }
        private void UnLock()
        {
            lock (this)
            {
                if (m_Lock <= 0)
                {
                    System.Threading.Monitor.Wait(this);
                }
                m_Lock = m_Lock - 1;
            }
        }
        #endregion Private Functions

        #region Private Members
        private Int64 m_Lock;
        private ArrayList m_Q = new ArrayList(10);
        /// <summary>
        /// Static, so operations on separate queue instances block each other.
        /// </summary>
        private static Mutex pLocked = new Mutex();
        #endregion Private Members
    }
}

using System;
using System.Collections;


namespace CtrlrInterface {
    /// <summary>
    /// This deque is built on a non-generic ArrayList, so elements are cast back to T on read.
    /// Inserting at the front shifts every element, which makes Push_front and Pop_front linear in
    /// Count.
    /// </summary>
    public class deque<T> : ArrayList {
        /// <summary>Insert element at begin of deque</summary>
        /// <param name="o">Element to insert</param>
        public void Push_front(T o)
        {
            this.Insert(0, o);
        }

        /// <summary>Remove first element from deque</summary>
        /// <returns>first element from deque</returns>
        public T Pop_front()
        {
            if (IsSynchronized)
            {
                lock (this)
                {
                    return PopHeadActual();
                }
            }
            else
                return PopHeadActual();
        }



        public T PopHeadActual()
        {
            // On an empty deque, the index 0 access throws ArgumentOutOfRangeException, and
            // nothing is removed.
            T result = (T)this[0];
            this.RemoveAt(0);
            return result;
        }

        public T Front()
        {
            return (T)this[0];
        }

        /// <summary>Insert element at end of deque</summary>
        /// <param name="o">Element to insert</param>
        public void Push_back(T o)
        {
            this.Insert(this.Count, o);
        }

        /// <summary>Remove last element from deque</summary>
        /// <returns>last element from deque</returns>
        public T Pop_back()
        {
            if (IsSynchronized)
            {
                lock (this)
                {
                    return PopTailActual();
                }
            }
            else
                return PopTailActual();
        }

        private T PopTailActual()
        {
            // On an empty deque, Count - 1 is -1, so this access throws
            // ArgumentOutOfRangeException.
            T result = (T)this[this.Count - 1];
            this.RemoveAt(this.Count - 1);
            return result;

        }
    }
}

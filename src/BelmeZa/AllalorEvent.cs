/*
 * Keeps a set of Action listeners, for one to four arguments, inside a value type, stores each
 * distinct listener once and calls them all through Invoke. Callers change the set only with + and
 * -, which go through the private event's add and remove accessors. Those accessors take a
 * per-instance lock, scan the current invocation list and store the newly combined delegate.
 * Invoke reads the field once without locking and calls that snapshot. Because the type is a
 * struct, each operator works on a copy and returns it, so the result must be assigned back, as e
 * += h does.
 */
using System;

namespace BelmeZa
{

    /************* 1 Param************/
    public struct AllalorEvent<T1>
    {
        /// <summary>
        /// Holds the combined listeners. Null means none, which is the value in a default struct,
        /// after Clear, and after the last listener is removed.
        /// </summary>
        private System.Action<T1> m_Delegate;

        /// <summary>
        /// Nothing assigns this at construction, so it is null until DelegateLock first runs. After
        /// that, calls on the same stored value share one lock object, and a copy taken later
        /// carries the same reference.
        /// </summary>
        private object m_DelegateLock;
        private object DelegateLock
        {
            get { return m_DelegateLock ?? (m_DelegateLock = new object()); }
        }

        /// <summary>
        /// Private so that only the + and - operators reach these accessors. The custom add and
        /// remove put the duplicate check and the lock around every change.
        /// </summary>
        private event System.Action<T1> Event
        {
            add
            {
                // A null handler is ignored, so the field never changes for it.
                if (value == null)
                    return;

                lock (DelegateLock)
                {
                    if (m_Delegate != null)
                    {
                        // Compares each single entry by delegate equality, meaning the same target
                        // and the same method. Adding h when h is already present returns here
                        // before the += below, so the set keeps one h.
                        foreach (var lListener in m_Delegate.GetInvocationList())
                        {
                            if (lListener.Equals(value))
                                return;
                        }
                    }
                    // Combining builds a new delegate, so a snapshot already taken by Invoke keeps
                    // its old list.
                    m_Delegate += value;
                }

            }

            remove
            {
                if (value == null) return;

                lock (DelegateLock)
                {
                    if (m_Delegate != null)
                    {
                        // Subtracts only a listener that is present. An unknown handler or an
                        // empty set leaves the field as is, and removing the last entry makes the
                        // field null.
                        foreach (var lListener in m_Delegate.GetInvocationList())
                        {
                            if (lListener.Equals(value))
                            {
                                // Since add never stores a duplicate, this takes out the single
                                // matching entry.
                                m_Delegate -= value;
                                return;
                            }
                        }
                    }
                }
            }
        }

        public void Invoke(T1 aArg1)
        {
            // Copies the field once, so a Clear or removal on another thread between the null
            // check and the call cannot turn it null. Listeners removed after this read still run
            // for this call, and a listener that throws stops the ones after it.
            var lDelegate = m_Delegate;
            if (lDelegate != null)
            {
                lDelegate(aArg1);
            }
        }

        public void Clear()
        {
            // Takes the same lock as add and remove, so the reset cannot land between another
            // thread's duplicate check and its combine.
            lock (DelegateLock)
            {
                m_Delegate = null;
            }
        }

        /// <summary>
        /// aLhs is a copy of the caller's struct. The accessor changes that copy, and only the
        /// returned value carries the new listener. That is why e += h, which expands to e = e + h,
        /// works, while a bare e + h changes nothing.
        /// </summary>
        public static AllalorEvent<T1> operator +(AllalorEvent<T1> aLhs, System.Action<T1> aRhs)
        {
            aLhs.Event += aRhs;
            return aLhs;
        }

        /// <summary>
        /// As with +, the change exists only in the returned copy. Writing e -= h when h is absent
        /// returns an unchanged copy.
        /// </summary>
        public static AllalorEvent<T1> operator -(AllalorEvent<T1> aLhs, System.Action<T1> aRhs)
        {
            aLhs.Event -= aRhs;
            return aLhs;
        }
    }

    /************* 2 Param************/
    public struct AllalorEvent<T1, T2>
    {
        /// <summary>
        /// Two-argument form of the same pattern: at most one copy of each listener, nulls ignored,
        /// and changes carried only by the returned struct.
        /// </summary>
        private System.Action<T1, T2> m_Delegate;

        private object m_DelegateLock;
        private object DelegateLock
        {
            get { return m_DelegateLock ?? (m_DelegateLock = new object()); }
        }

        private event System.Action<T1, T2> Event
        {
            add
            {
                if (value == null)
                    return;

                lock (DelegateLock)
                {
                    if (m_Delegate != null)
                    {
                        foreach (var lListener in m_Delegate.GetInvocationList())
                        {
                            if (lListener.Equals(value))
                                return;
                        }
                    }
                    m_Delegate += value;
                }
            }

            remove
            {
                if (value == null) return;

                lock (DelegateLock)
                {
                    if (m_Delegate != null)
                    {
                        foreach (var lListener in m_Delegate.GetInvocationList())
                        {
                            if (lListener.Equals(value))
                            {
                                m_Delegate -= value;
                                return;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Snapshot read as in the one-argument form. Both arguments go to every listener in the
        /// order the listeners were added.
        /// </summary>
        public void Invoke(T1 aArg1, T2 aArg2)
        {
            var lDelegate = m_Delegate;
            if (lDelegate != null)
            {
                lDelegate(aArg1, aArg2);
            }
        }

        public void Clear()
        {
            lock (DelegateLock)
            {
                m_Delegate = null;
            }
        }

        public static AllalorEvent<T1, T2> operator +(AllalorEvent<T1, T2> aLhs, System.Action<T1, T2> aRhs)
        {
            aLhs.Event += aRhs;
            return aLhs;
        }

        public static AllalorEvent<T1, T2> operator -(AllalorEvent<T1, T2> aLhs, System.Action<T1, T2> aRhs)
        {
            aLhs.Event -= aRhs;
            return aLhs;
        }
    }

    /************* 3 Param************/
    public struct AllalorEvent<T1, T2, T3>
    {
        /// <summary>
        /// Three-argument form of the same pattern, with identical locking and duplicate rules.
        /// </summary>
        private System.Action<T1, T2, T3> m_Delegate;

        private object m_DelegateLock;
        private object DelegateLock
        {
            get { return m_DelegateLock ?? (m_DelegateLock = new object()); }
        }

        private event System.Action<T1, T2, T3> Event
        {
            add
            {
                if (value == null)
                    return;

                lock (DelegateLock)
                {
                    if (m_Delegate != null)
                    {
                        foreach (var lListener in m_Delegate.GetInvocationList())
                        {
                            if (lListener.Equals(value))
                                return;
                        }
                    }
                    m_Delegate += value;
                }
            }

            remove
            {
                if (value == null) return;

                lock (DelegateLock)
                {
                    if (m_Delegate != null)
                    {
                        foreach (var lListener in m_Delegate.GetInvocationList())
                        {
                            if (lListener.Equals(value))
                            {
                                m_Delegate -= value;
                                return;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Same unlocked snapshot call; the three arguments are passed unchanged to each listener.
        /// </summary>
        public void Invoke(T1 aArg1, T2 aArg2, T3 aArg3)
        {
            var lDelegate = m_Delegate;
            if (lDelegate != null)
            {
                lDelegate(aArg1, aArg2, aArg3);
            }
        }

        public void Clear()
        {
            lock (DelegateLock)
            {
                m_Delegate = null;
            }
        }

        public static AllalorEvent<T1, T2, T3> operator +(AllalorEvent<T1, T2, T3> aLhs, System.Action<T1, T2, T3> aRhs)
        {
            aLhs.Event += aRhs;
            return aLhs;
        }

        public static AllalorEvent<T1, T2, T3> operator -(AllalorEvent<T1, T2, T3> aLhs, System.Action<T1, T2, T3> aRhs)
        {
            aLhs.Event -= aRhs;
            return aLhs;
        }
    }

    /************* 4 Param************/
    public struct AllalorEvent<T1, T2, T3, T4>
    {
        /// <summary>
        /// Four-argument form, the highest arity defined here, matching the others member for
        /// member.
        /// </summary>
        private System.Action<T1, T2, T3, T4> m_Delegate;

        private object m_DelegateLock;
        private object DelegateLock
        {
            get { return m_DelegateLock ?? (m_DelegateLock = new object()); }
        }

        private event System.Action<T1, T2, T3, T4> Event
        {
            add
            {
                if (value == null)
                    return;

                lock (DelegateLock)
                {
                    if (m_Delegate != null)
                    {
                        foreach (var lListener in m_Delegate.GetInvocationList())
                        {
                            if (lListener.Equals(value))
                                return;
                        }
                    }
                    m_Delegate += value;
                }
            }

            remove
            {
                if (value == null) return;

                lock (DelegateLock)
                {
                    if (m_Delegate != null)
                    {
                        foreach (var lListener in m_Delegate.GetInvocationList())
                        {
                            if (lListener.Equals(value))
                            {
                                m_Delegate -= value;
                                return;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Reads the field once, as the other forms do, before calling every listener with all four
        /// arguments.
        /// </summary>
        public void Invoke(T1 aArg1, T2 aArg2, T3 aArg3, T4 aArg4)
        {
            var lDelegate = m_Delegate;
            if (lDelegate != null)
            {
                lDelegate(aArg1, aArg2, aArg3, aArg4);
            }
        }

        public void Clear()
        {
            lock (DelegateLock)
            {
                m_Delegate = null;
            }
        }

        /// <summary>
        /// Returns the modified copy, so the caller must assign the result back, for example with e
        /// += h.
        /// </summary>
        public static AllalorEvent<T1, T2, T3, T4> operator +(AllalorEvent<T1, T2, T3, T4> aLhs, System.Action<T1, T2, T3, T4> aRhs)
        {
            aLhs.Event += aRhs;
            return aLhs;
        }

        public static AllalorEvent<T1, T2, T3, T4> operator -(AllalorEvent<T1, T2, T3, T4> aLhs, System.Action<T1, T2, T3, T4> aRhs)
        {
            aLhs.Event -= aRhs;
            return aLhs;
        }
    }

}

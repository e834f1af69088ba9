using System;
using System.Collections.Generic;
using UnityEngine;

namespace BelmeZa
{
    /// <summary>
    /// Manager with multiple arguments
    /// Total of 4 arguments may be added to any of the callback methods
    /// </summary>
    static public class Messenger
    {
        ////// BROADCAST EXCEPTIONS
            class BroadcastException : Exception
            {
                public BroadcastException(string msg)
                    : base(msg)
                { }
            }

        ////// LISTENER EXCEPTIONS

            class ListenerException : Exception
            {
                public ListenerException(string msg)
                    : base(msg)
                { }
            }

        /// <summary>
        /// The event table containing all the event types and a hashset of its delegates
        /// 
        /// basically the whole system here is developed base on multiple HashSet (which is an improved list for ContainsKey cause we don't want any duplicate).
        /// 
        /// here is a visual chart
        /// 
        /// [ BroadcastMsg A, 
        ///     -> [   MethodA, 
        ///            MethodB, 
        ///            MethodC ], 
        ///   BroadcastMsg B, 
        ///     -> [ MethodD, 
        ///         MethodE, 
        ///         MethodF ]
        /// ]
        /// </summary>
        static readonly Dictionary<string, HashSet<Delegate>> m_EventTable = new Dictionary<string, HashSet<Delegate>>();

        /// <summary>
        /// Reusable working copies of event handler sets. Prevents garbage creation each Broadcast.
        /// If we don't want any garbage, then we have to consider all the possibilities.
        /// i.e. a method get moved from Awake to Start...
        /// 
        /// However, this also lead to another problem, the garbage collector can't work on its own... 
        /// it is reccommended to use a custom pool instead of List<Delegate> to remove the storing of garbage
        /// 
        /// So the code is modified to use Custom Pool instead of List<Delegate> which prevent the storing of new List<Delegate> once it is done...
        /// </summary>
        static readonly ObjectPool<List<Delegate>> m_WorkingCopiesPool = new ObjectPool<List<Delegate>>(4, () => new List<Delegate>(16));

        /// <summary>
        /// Copies the event handler set to a read-only working copy, and clean the write enabled working copy.
        /// </summary>
        /// <param name="aSourceSet">Sets to copy from.</param>
        /// <param name="aDestinationList">Destination list.</param>
        static void CopySetElementsToList(HashSet<Delegate> aSourceSet, List<Delegate> aDestinationList) {
            aDestinationList.Clear();
            if (aDestinationList.Capacity < aSourceSet.Count) {
                aDestinationList.Capacity = aSourceSet.Count;
            }
            aDestinationList.AddRange(aSourceSet);
        }
        
        /**
         * requireListener = no method attached to the event, warnings if attempting to send an event for no reason
         * 
         * when requireListener is true, it basically mean that you must have methods attached to the certain event
         * before you have the code broadcasting the event...
         * 
         * that is why lots of error
         * 
         */
        public static bool RequireListener {
            set {
                m_RequireListener = value;
            }
            get {
                return m_RequireListener;
            }
        }
        private static bool m_RequireListener;

        /// <summary>
        /// Display log flags, indexed by DisplayLog.
        /// 
        ///         Messenger.SetDisplayLog(Messenger.DisplayLog.LogAddListener, true);
        ///         Messenger.SetDisplayLog(Messenger.DisplayLog.LogBroadcastMessage, true);
        /// </summary>
        static bool[] m_DisplayLog = new bool[(int)DisplayLog.LogBroadcastMessage+1];
        public enum DisplayLog{
            LogAllMessages,
            LogAddListener,
            LogBroadcastMessage
        }

        static bool LogAllMessages {
            get {
                return m_DisplayLog!=null && m_DisplayLog[Convert.ToInt32(DisplayLog.LogAllMessages)];
            }
        }
        static bool LogAddListener {
            get {
                return m_DisplayLog!=null && m_DisplayLog[Convert.ToInt32(DisplayLog.LogAddListener)];
            }
        }
        static bool LogBroadcastMessage {
            get {
                return m_DisplayLog != null && m_DisplayLog[Convert.ToInt32(DisplayLog.LogBroadcastMessage)];
            }
        }

        /// <summary>
        /// Set the display log value
        /// 
        /// Applies the display settings (true)...
        /// </summary>
        /// <param name="aDisplayChoice">A display choice.</param>
        static public bool[] SetDisplayLog(params DisplayLog[] aDisplayChoice) {
            m_DisplayLog=new bool[(int)DisplayLog.LogBroadcastMessage+1];

            return SetDisplayLog(true,aDisplayChoice);
        }

        /// <summary>
        /// Set the display log value v2
        /// 
        /// Allows application of multiple/all display settings (true/false) to an array.
        /// </summary>
        /// <param name="aActive">Value to be applied to all the entries in the given DisplayLog choices.</param>
        /// <param name="aDisplayChoice">One or multiple DisplayLog choices.</param>
        static public bool[] SetDisplayLog(bool aActive,params DisplayLog[] aDisplayChoice){
            for(int vI=0;vI<aDisplayChoice.Length; vI++){
                var vChoice=aDisplayChoice[vI];
                m_DisplayLog[Convert.ToInt32(vChoice)]=aActive;
            }

            return m_DisplayLog;
        }

        /// <summary>
        /// Set the display log value v2a
        /// 
        /// allows application of single display setting (true/false) to the given choice.
        /// </summary>
        /// <param name="aActive">the below choice's value.</param>
        /// <param name="aDisplayChoice">A display selection which to be applied the value given.</param>
        static public bool[] SetDisplayLog(DisplayLog aDisplayChoice,bool aActive){
            m_DisplayLog[Convert.ToInt32(aDisplayChoice)]=aActive;
                        
            return m_DisplayLog;
        }

        ////// Exception helper

        /// <summary>
        /// Construct the exception message.
        /// </summary>
        /// <param name="aEventype">The Message declared within the AddListener and RemoveListener.</param>
        static BroadcastException CreateBroadcastSignatureException(string aEventype) {
            return new BroadcastException(string.Format("Broadcasting message \"{0}\" but listeners have a different signature than the broadcaster.", aEventype));
        }

        /// <summary>
        /// To check whether the message can be broadcasted...
        /// 
        /// print out an error if there is no broadcastable message...
        /// </summary>
        /// <param name="aEventype">The message declared within the Broadcast method.</param>
        static void OnBroadcasting(string aEventype) {
            if(RequireListener && !m_EventTable.ContainsKey(aEventype)) {
                throw new BroadcastException(string.Format("Broadcasting message \"{0}\" but no listener found. Try marking the message with Messenger.MarkAsPermanent.", aEventype));
            }
        }

        /// <summary>
        /// get Type of action set
        /// </summary>
        /// <returns>The type of any one element.</returns>
        /// <param name="aSet">A set.</param>
        static Type GetTypeOfAnyOneElement(this HashSet<Delegate> aSet) {
            if (aSet.Count <= 0)
                return null;

            //no more check...
            // because already added all necessary methods in delegates...
            foreach (var mDelegate in aSet) {
                if (mDelegate != null) {
                    return mDelegate.GetType();
                }
            }

            return null;
        }
        static void CheckTypeListener(string aEventype, HashSet<Delegate> aActionSet, Delegate aActionArgument) {
            if(aActionSet==null || aActionArgument==null || aActionSet.Count==0)
                return;

            var argType=aActionArgument.GetType();
            var curType=aActionSet.GetTypeOfAnyOneElement();

            //check whether the given parameter's type os same type of previosuly declared type
            //must be the exact same type
            if (curType != argType) {
                throw new ListenerException(string.Format("Attempting to add listener with inconsistent signature for event type \"{0}\". Current listeners have type \"{1}\" and listener being added has type \"{2}\"", aEventype, aActionSet.GetType().Name, aActionArgument.GetType().Name));
            }
        }

        /// <summary>
        /// Check rm List
        /// 
        /// remove the event type from list...
        /// 
        /// Basically, test whether the methods to be remved is available in queue...
        /// if not, then the rm list not called...
        /// </summary>
        /// <param name="aEventype">Event type.</param>
        /// <param name="aActionSet">Queue of a method.</param>
        /// <param name="aActionArgument">The method to be added to the queue.</param>
        static void CheckRemoveListener(string aEventype, HashSet<Delegate> aActionSet, Delegate aActionArgument) {
            if(aActionSet==null)
                return;

            if(aActionSet.Count>0 && aActionSet.GetTypeOfAnyOneElement()!=aActionArgument.GetType()) {
                Debug.LogWarning(string.Format("Attempting to remove listener with inconsistent signature for event type {0}. Current listeners have type {1} and listener being removed has type {2}", aEventype, aActionSet.GetType().Name, aActionArgument.GetType().Name));
            }
        }

        ////// LOGGING SYSTEM

        /// <summary>
        /// OnBroadcasting
        /// 
        /// During broadcasting, this displays the message ...
        /// </summary>
        /// <param name="aEventType">Event Type which is declared within the broadcasting code</param>
        static void MessageBroadcast(string aEventType) {
            if(LogAllMessages || LogBroadcastMessage) {
                Debug.Log("MESSENGER\t"+System.DateTime.Now.ToString("hh:mm:ss.fff")+"\t\t\tInvoking \t\""+aEventType+"\"");
            }
        }

        /// <summary>
        /// OnListenerAdding
        /// 
        /// it displays the message adding to the queue...
        /// </summary>
        /// <param name="aEventType">Event Type</param>
        /// <param name="aListenerBeingAdded">Listener being added.</param>
        static void OnListenerAdding(string aEventType, Delegate aListenerBeingAdded) {
            if(LogAllMessages || LogAddListener) {
                Debug.Log("MESSENGER OnListenerAdding \t\""+aEventType+"\"\t{"+aListenerBeingAdded.Target+" -> "+aListenerBeingAdded+"}");
            }

            if (!m_EventTable.ContainsKey(aEventType))
            {
                m_EventTable.Add(aEventType, new HashSet<Delegate>());
            }

            CheckTypeListener(aEventType, m_EventTable[aEventType], aListenerBeingAdded);
		}

        /// <summary>
        /// OnListenerRemoving...
        /// 
        /// display the message removing from the queue...
        /// </summary>
        /// <param name="aEventType">Event Type</param>
        /// <param name="aListenerBeingRemoved">Listener being removed.</param>
        static void OnListenerRemoving(string aEventType, Delegate aListenerBeingRemoved) {
            if(LogAllMessages) {
                Debug.Log(string.Format("MESSENGER OnListenerRemoving \t\"{0}\"\t{{{1} -> {2}}}", aEventType, aListenerBeingRemoved.Target, aListenerBeingRemoved));
            }

            if (m_EventTable.ContainsKey(aEventType))
            {
                CheckRemoveListener(aEventType, m_EventTable[aEventType], aListenerBeingRemoved);
            }
        }

        /// <summary>
        /// OnListenerRemoved...
        /// 
        /// After removing method from the queue...
        /// removes the event type once it has no listener left.
        /// </summary>
        /// <param name="aEventType">Event Type</param>
        static void OnListenerRemoved(string aEventType) {
            if(m_EventTable[aEventType]!=null && m_EventTable[aEventType].Count<=0) {
                m_EventTable[aEventType]=null;
                m_EventTable.Remove(aEventType);
            }
        }

        ////// ADDING AND REMOVING LISTENERS
        /// 

        /// <summary>
        /// Adds a new listener to the event table.
        /// 
        /// All the other AddListener is basically the same...
        /// possibly when you have more and more arguments to pass to the listener...
        /// while the following would only accept/allow at most 4 arguments
        /// however, you can have as little as 0 argument in listener...
        /// </summary>
        /// <param name="aEventType">What the manager will be listening for.</param>
        /// <param name="aHandler">The function to be called on the event.</param>
        static public void AddListener(string aEventType, Action aHandler) {
            OnListenerAdding(aEventType, aHandler);
            m_EventTable[aEventType].Add(aHandler);
        }

        ///<summary>
        /// overload with 1 parameter
        /// </summary>
        static public void AddListener<T>(string aEventType, Action<T> aHandler) {
            OnListenerAdding(aEventType, aHandler);
            m_EventTable[aEventType].Add(aHandler);
        }

        ///<summary>
        /// overload with 2 parameter
        /// </summary>
        static public void AddListener<T,TU>(string aEventType, Action<T,TU> aHandler) {
            OnListenerAdding(aEventType, aHandler);
            m_EventTable[aEventType].Add(aHandler);
        }

        ///<summary>
        /// overload with 3 parameter
        /// </summary>
        static public void AddListener<T,U,V>(string aEventType, Action<T,U,V> aHandler) {
            OnListenerAdding(aEventType, aHandler);
            m_EventTable[aEventType].Add(aHandler);
        }

        ///<summary>
        /// overload with 4 parameter
        /// </summary>
        static public void AddListener<T,U,V,W>(string aEventType, Action<T,U,V,W> aHandler) {
            OnListenerAdding(aEventType, aHandler);
            m_EventTable[aEventType].Add(aHandler);
        }

        /// <summary>
        /// Remove the handler from the event type...
        /// </summary>
        /// Generally, the user of the script would not want to remove a listener...
        /// However, this script has to react with the script... there will be no
        /// handling code here. Otherwise, a method which is removed, might
        /// be null at the time when the game require that methods...
        /// which may create lots of severe error...
        /// 
        /// In the case when there is NO method useful, the best approach is 
        /// to mannualy define mannage the events that is being added 
        /// and then manally remove those method...
        /// 
        ////// NOTICE !!!
        /// 
        /// before user can use this function...
        /// 
        /// make sure the parameter is created using something similair as
        /// 
        ///         void managerM ( args 0..4 for arguments ) {} //creating a method
        ///         Action<int> mAction = managerM; // with a storage to the previous created method
        ///         Messenger.AddListener<int>(mAction1);//uses this to add the listener to the listener list
        ///         Messenger.RemoveListener<int>(mAction1);// then use the "delegate" to find the same method and remove it. 
        ///         
        /// 
        /// if the "delegate" used to add the method to the listener and to remove the same 
        /// method from listener list is not the same, there will be no luck in succsefully 
        /// removing the listener
        /// 
        /// 
        /// 

        static public void RemoveListener(string aEventType, Action aHandler) {
            if(m_EventTable.ContainsKey(aEventType)) {
                OnListenerRemoving(aEventType, aHandler);
                m_EventTable[aEventType].Remove(aHandler);

                OnListenerRemoved(aEventType);
            } else {
                return;
            }
        }

        /// <summary>
        /// Remove the handler from the event type for event type which has 1 paramter
        /// 
        /// check remove listener for more details...
        /// </summary>
        static public void RemoveListener<T>(string aEventType, Action<T> aHandler) {
            if(m_EventTable.ContainsKey(aEventType)) {
                OnListenerRemoving(aEventType, aHandler);
                m_EventTable[aEventType].Remove(aHandler);

                OnListenerRemoved(aEventType);
            } else {
                return;
            }
        }

        /// <summary>
        /// Remove the handler from the event type for event type which has 2 paramter
        /// 
        /// check remove listener for more details...
        /// </summary>
        static public void RemoveListener<T,U>(string aEventType, Action<T,U> aHandler) {
            if(m_EventTable.ContainsKey(aEventType)) {
                OnListenerRemoving(aEventType, aHandler);
                m_EventTable[aEventType].Remove(aHandler);

                OnListenerRemoved(aEventType);
            } else {
                return;
            }
        }

        /// <summary>
        /// Remove the handler from the event type for event type which has 3 paramter
        /// 
        /// check remove listener for more details...
        /// </summary>
        static public void RemoveListener<T,U,V>(string aEventType, Action<T,U,V> aHandler) {
            if(m_EventTable.ContainsKey(aEventType)) {
                OnListenerRemoving(aEventType, aHandler);
                m_EventTable[aEventType].Remove(aHandler);

                OnListenerRemoved(aEventType);
            } else {
                return;
            }
        }

        /// <summary>
        /// Remove the handler from the event type for event type which has 4 paramter
        /// 
        /// check remove listener for more details...
        /// </summary>
        static public void RemoveListener<T,U,V,W>(string aEventType, Action<T,U,V,W> aHandler) {
            
            if(m_EventTable.ContainsKey(aEventType)) {
                OnListenerRemoving(aEventType, aHandler);
                m_EventTable[aEventType].Remove(aHandler);

                OnListenerRemoved(aEventType);
            } else {
                return;
            }
        }

        ////// BROADCASTING

        /// <summary>
        /// Calling the method within the event table given the string event type name.
        /// e.g. call MethodA if event table has BroadcastMsg A...
        /// </summary>

        /// <param name="aEventType">Event type, which is defined in the wrapping code.</param>
        static public void Broadcast(string aEventType) {
#if REPORT_EVENTS_AS_NON_FATAL_ERROR
            MessageBroadcast(aEventType);
#else
            MessageBroadcast(aEventType);
#endif

            OnBroadcasting(aEventType);

            HashSet<Delegate> vActionSet;
            if(m_EventTable.TryGetValue(aEventType, out vActionSet)) {
                var vWorkingActionSet=m_WorkingCopiesPool.Take();
                try {
                    CopySetElementsToList(vActionSet, vWorkingActionSet);
                    foreach (var vHandlerDel in vWorkingActionSet) {
                        var vHandler = vHandlerDel as Action;
                        if(vHandler!=null) {
                            vHandler();
                        } else {
                            throw CreateBroadcastSignatureException(aEventType);
                        }
                    }
                } finally {
                    m_WorkingCopiesPool.Put(vWorkingActionSet);
                }
            }
        }

        /// <summary>
        /// Broadcast the message to the listeners, given the string event type name.
        /// e.g. call MethodA if event table has BroadcastMsg A...
        /// </summary>
        /// <param name="aEventType">Event Type.</param>
        /// <param name="aValue1">Value 1.</param>
        static public void Broadcast<T>(string aEventType, T aValue1) {
#if REPORT_EVENTS_AS_NON_FATAL_ERROR
            MessageBroadcast(aEventType);
#else
            MessageBroadcast(aEventType);
#endif

            OnBroadcasting(aEventType);

            HashSet<Delegate> vActionSet;
            if(m_EventTable.TryGetValue(aEventType, out vActionSet)) {
                var vWorkingActionSet=m_WorkingCopiesPool.Take();
                try {
                    CopySetElementsToList(vActionSet, vWorkingActionSet);
                    foreach (var vHandlerDel in vWorkingActionSet) {
                        var vHandler = vHandlerDel as Action<T>;
                        if(vHandler!=null) {
                            vHandler(aValue1);
                        } else {
                            throw CreateBroadcastSignatureException(aEventType);
                        }
                    }
                } finally {
                    m_WorkingCopiesPool.Put(vWorkingActionSet);
                }
            }
        }

        /// <summary>
        /// Broadcast the message to the listeners, given the string event type name.
        /// e.g. call MethodA if event table has BroadcastMsg A...
        /// </summary>
        /// <param name="aEventType">Event type.</param>
        /// <param name="aValue1">Value 1.</param>
        /// <param name="aValue2">Value 2.</param>
        static public void Broadcast<T,U>(string aEventType, T aValue1, U aValue2) {
#if REPORT_EVENTS_AS_NON_FATAL_ERROR
            MessageBroadcast(aEventType);
#else
            MessageBroadcast(aEventType);
#endif

            OnBroadcasting(aEventType);

            HashSet<Delegate> vActionSet;
            if(m_EventTable.TryGetValue(aEventType, out vActionSet)) {
                var vWorkingActionSet=m_WorkingCopiesPool.Take();
                try {
                    CopySetElementsToList(vActionSet, vWorkingActionSet);
                    foreach (var vHandlerDel in vWorkingActionSet) {
                        var vHandler = vHandlerDel as Action<T,U>;
                        if(vHandler!=null) {
                            vHandler(aValue1,aValue2);
                        } else {
                            throw CreateBroadcastSignatureException(aEventType);
                        }
                    }
                } finally {
                    m_WorkingCopiesPool.Put(vWorkingActionSet);
                }
            }
        }

        /// <summary>
        /// Broadcast the message to the listeners, given the string event type name.
        /// e.g. call MethodA if event table has BroadcastMsg A...
        /// </summary>
        /// <param name="aEventType">Event type.</param>
        /// <param name="aValue1">Value 1.</param>
        /// <param name="aValue2">Value 2.</param>
        /// <param name="aValue3">Value 3.</param>
        static public void Broadcast<T,U,V>(string aEventType, T aValue1, U aValue2, V aValue3) {
#if REPORT_EVENTS_AS_NON_FATAL_ERROR
            MessageBroadcast(aEventType);
#else
            MessageBroadcast(aEventType);
#endif

            OnBroadcasting(aEventType);

            HashSet<Delegate> vActionSet;
            if(m_EventTable.TryGetValue(aEventType, out vActionSet)) {
                var vWorkingActionSet=m_WorkingCopiesPool.Take();
                try {
                    CopySetElementsToList(vActionSet, vWorkingActionSet);
                    foreach (var vHandlerDel in vWorkingActionSet) {
                        var vHandler = vHandlerDel as Action<T,U,V>;
                        if(vHandler!=null) {
                            vHandler(aValue1,aValue2,aValue3);
                        } else {
                            throw CreateBroadcastSignatureException(aEventType);
                        }
                    }
                } finally {
                    m_WorkingCopiesPool.Put(vWorkingActionSet);
                }
            }
        }

        /// <summary>
        /// Broadcast the message to the listeners, given the string event type name.
        /// e.g. call MethodA if event table has BroadcastMsg A...
        /// </summary>
        /// <param name="aEventType">Event type.</param>
        /// <param name="aValue1">Value 1.</param>
        /// <param name="aValue2">Value 2.</param>
        /// <param name="aValue3">Value 3.</param>
        /// <param name="aValue4">Value 4.</param>
        static public void Broadcast<T,U,V,W>(string aEventType, T aValue1, U aValue2, V aValue3, W aValue4) {
#if REPORT_EVENTS_AS_NON_FATAL_ERROR
            MessageBroadcast(aEventType);
#else
            MessageBroadcast(aEventType);
#endif

            OnBroadcasting(aEventType);

            HashSet<Delegate> vActionSet;
            if(m_EventTable.TryGetValue(aEventType, out vActionSet)) {
                var vWorkingActionSet=m_WorkingCopiesPool.Take();
                try {
                    CopySetElementsToList(vActionSet, vWorkingActionSet);
                    foreach (var vHandlerDel in vWorkingActionSet) {
                        var vHandler = vHandlerDel as Action<T,U,V,W>;
                        if(vHandler!=null) {
                            vHandler(aValue1,aValue2,aValue3,aValue4);
                        } else {
                            throw CreateBroadcastSignatureException(aEventType);
                        }
                    }
                } finally {
                    m_WorkingCopiesPool.Put(vWorkingActionSet);
                }
            }
        }
    }
}

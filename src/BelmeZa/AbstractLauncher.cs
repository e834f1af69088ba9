/*
 * Instantiates a list of assets one at a time under a Unity component, waits on each new
 * instance's IDelayedAction components before moving on, and raises a static event when finished.
 * Awake calls the subclass's Init, which sets the shared logger, and then StartLoading if
 * m_LoadOnStart is set. Subclasses turn m_List into Unity objects and pass them to Load, which
 * calls InstantiateObject for each one. Load and ProgressionLoading share m_CurrentIndexLoading as
 * the progress counter.
 */
namespace BelmeZa
{
    using BelmeZa.CommonInterface.Common;
    using BelmeZa.Extension.Dotnet;
    using BelmeZa.Extension.Unity;
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using UnityEngine;

    public abstract class AbstractLauncher<T> : UnityBehaviour
    {
        /// <summary>
        /// Static, so there is one event per closed generic type, shared by every launcher of that
        /// T. It is raised once Load finishes, even when Load was given nothing to load.
        /// </summary>
        public static event Action<AbstractLauncher<T>> OnLaunched;

        public List<T> m_List;
        
        public bool m_LoadOnStart = true;
        
        public bool m_AutoParent = true;
        /// <summary>
        /// With m_AutoParent set, Awake keeps the launcher's own object across scene loads. Without
        /// it, InstantiateObject keeps each instance on its own.
        /// </summary>
        public bool m_SetDontDestroyable;
        /// <summary>
        /// Makes Load wait one frame after any instance that has no IDelayedAction, so even plain
        /// objects are spread over frames.
        /// </summary>
        public bool m_ForceDelayed;
        /// <summary>
        /// Static per closed type, so the last Init to run sets the logger that every launcher of
        /// that T uses. Load logs its errors through it.
        /// </summary>
        protected static ILogger m_Debug = null;

        public int CountObjectLoading
        {
            get
            {
                if (m_List.IsNotNullExt() == false)
                {
                    return 0;
                }

                return m_List.Count;
            }
        }

        public int ProgressionLoading
        {
            get
            {
                // Number of instances fully handled by the current Load. It is reset to zero only
                // when Load receives a non-empty list.
                return m_CurrentIndexLoading;
            }
        }

        protected static ILogger MyDebug
        {
            get
            {
                return m_Debug;
            }

            set
            {
                m_Debug = value;
            }
        }

        private int m_CurrentIndexLoading;

        protected abstract void Init();

        public abstract void StartLoading();

        protected void Awake()
        {
            // Init runs first so the logger exists before StartLoading can log anything.
            Init();
            
            if (m_AutoParent && m_SetDontDestroyable
                && Application.isPlaying)
            {
                DontDestroyOnLoad(gameObject);
            }
            
            if (m_LoadOnStart)
            {
                StartLoading();
            }
        }

        protected virtual IEnumerator Load(List<UnityEngine.Object> aObjects)
        {
            if (aObjects != null && aObjects.Count > 0)
            {
                GameObject _Go = null;
                m_CurrentIndexLoading = 0;
                
                foreach (var _Object in aObjects)
                {
                    _Go = InstantiateObject(_Object);

                    var _CommandArray = _Go.GetComponents<IDelayedAction>();
                    if (_CommandArray.IsNotNullExt() && _CommandArray.Length > 0)
                    {
                        foreach (var _Command in _CommandArray)
                        {
                            // Polls once per frame. An action that neither completes nor fails
                            // holds the whole launch here.
                            while (_Command.IsCompleted == false
                                && _Command.ErrorFound == false)
                            {
                                yield return null;
                            }

                            // An error is only logged. The loop still goes on to the next action
                            // and object, and OnLaunched still fires.
                            if (_Command.ErrorFound)
                            {
                                MyDebug.Error(
                                    string.Format(
                                        "Launcher - Loading() abort at object {0}",
                                        _Go.name),
                                    this);
                            }
                        }
                    }

                    if (m_ForceDelayed && (_CommandArray.IsNullExt()
                        || _CommandArray.Length == 0))
                    {
                        yield return null;
                    }

                    // Counted after the waits, so with three objects the counter reads 0, 1 and 2
                    // while each one waits, and 3 at the end.
                    m_CurrentIndexLoading++;
                }
            }

            if (OnLaunched != null)
            {
                OnLaunched(this);
            }
        }

        protected virtual GameObject InstantiateObject(UnityEngine.Object aPrefab)
        {
            var _Go = Instantiate(aPrefab) as GameObject;
            
            // Parented under the launcher, the instance shares the launcher's lifetime, including
            // its don't-destroy state from Awake.
            if (m_AutoParent)
            {
                _Go.transform.ChangeParentExt(transform, true);
            }
            
            if (m_AutoParent == false && m_SetDontDestroyable
                && Application.isPlaying)
            {
                DontDestroyOnLoad(_Go);
            }

            return _Go;
        }
    }
}

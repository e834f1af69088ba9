/*
 * Base for a component type that keeps one registered instance per T in a static field. Awake
 * registers the first instance and runs Init. Instance only reads the field, InstanceOrFind
 * searches the scene, and InstanceOrCreate builds a new GameObject named after T. OnDestroy clears
 * the field so that these getters can fill it again.
 */
using UnityEngine;

namespace BelmeZa
{
    public abstract class MonoSingleton<T> : MonoBehaviour where T:MonoSingleton<T>
    {
        private static T m_Instance = null;
        public static T Instance {
            get {
                if (m_Instance == null) {
                    Debug.LogError(string.Format("The MonoSingleton '{0}' was not found in the scene.", typeof(T).Name));
                }
                return m_Instance;
            }
        }
        /// <summary>
        /// Instance exists we use it for singleton approach.
        /// if not, we init the singleton.
        /// </summary>
        public static T InstanceOrFind {
            get {
                if (m_Instance == null) {
                    m_Instance = FindObjectOfType(typeof(T)) as T;
                    if (m_Instance != null) {
                        m_Instance.Init();
                    } else {
                        Debug.LogError(string.Format("The MonoSingleton '{0}' was not found in the scene.", typeof(T).Name));
                    }
                }
                return m_Instance;
            }
        }
        /// <summary>
        /// Instance exists we use it for singleton approach.
        /// if not, we init the singleton.
        /// </summary>
        public static T InstanceOrCreate {
            get {
                if (m_Instance == null) {
                    // AddComponent runs Awake at once on the new active GameObject, so Awake has
                    // already set the field and called Init before this assignment.
                    m_Instance = new GameObject(typeof(T).Name).AddComponent<T>();
                    if (m_Instance == null) {
                        Debug.LogError(string.Format("The MonoSingleton '{0}' can't be created.", typeof(T).Name));
                    }
                    
                }
                return m_Instance;
            }
        }
        public static bool IsInstantiated {
            get { return m_Instance != null; }
        }
        
        protected abstract void Init();

        void Awake() {
            if (m_Instance == null) {
                m_Instance = this as T;
                m_Instance.Init();
            } else if (m_Instance != this as T) {
                // Only this duplicate component is destroyed; its GameObject and any other
                // components on it stay.
                DestroyImmediate(this);
            }
        }

        protected void OnDestroy() {
            // Destroying a duplicate must not clear the registered instance, so only the
            // registered one resets the field.
            if (m_Instance == this as T) {
                m_Instance = default(T);
            }
        }
    }
}

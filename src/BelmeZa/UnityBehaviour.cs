/*
 * Base component that caches gameObject, transform, rectTransform and a few common components in
 * private fields, and hides the inherited members with new. Each getter fetches its value on first
 * access and reuses it while the field is non-null. OnDestroy empties every cache.
 */
using UnityEngine;

namespace BelmeZa
{
    public abstract class UnityBehaviour : MonoBehaviour
    {
        /////// NOTE components optimization
        private GameObject m_CurrentGameObject;
        /// <summary>
        /// The gameObject containing the script.
        /// </summary>
        public new GameObject gameObject {
            get {
                // Unity's == also reports a destroyed object as null, so a cached reference to a
                // destroyed object is fetched again.
                if(m_CurrentGameObject == null) {
                    m_CurrentGameObject = base.gameObject;
                }
                return m_CurrentGameObject;
            }
        }


        private Transform m_Transform;
        /// <summary>
        /// The transform of the gameObject containing the script.
        /// </summary>
        public new Transform transform {
            get {
                if(m_Transform == null) {
                    // After the first read, each call costs a field check plus Unity's null
                    // comparison instead of a base.transform call.
                    m_Transform=base.transform;
                }
                return m_Transform;
            }
        }


        private RectTransform m_RectTransform;
        /// <summary>
        /// The RectTransform of the gameObject containing the script.
        /// </summary>
        public new RectTransform rectTransform
        {
            get
            {
                if (m_RectTransform == null)
                {
                    // A failed lookup is not recorded. On an object with a plain Transform,
                    // GetComponent returns null here and runs again on every access.
                    m_RectTransform = GetComponent<RectTransform>();
                }
                return m_RectTransform;
            }
        }


        /// <summary>
        /// The getters that follow use the same GetComponent pattern. A missing component is looked
        /// up again each time, and a component added later is picked up on the next access because
        /// the field was still null.
        /// </summary>
        private Collider m_Collider;
        [System.Obsolete("Will remove in the next version of igloo, project have to manage \"Collider\" depending the need.")]
        public new Collider collider {
            get {
                if(m_Collider == null) {
                    m_Collider=GetComponent<Collider>();
                }
                return m_Collider;
            }
        }
        private Rigidbody m_Rigidbody;
        [System.Obsolete("Will remove in the next version of igloo, project have to manage \"Rigidbody\" depending the need.")]
        public new Rigidbody rigidbody {
            get {
                if(m_Rigidbody == null) {
                    m_Rigidbody=GetComponent<Rigidbody>();
                }
                return m_Rigidbody;
            }
        }
        private Renderer m_Renderer;
        [System.Obsolete("Will remove in the next version of igloo, project have to manage \"Renderer\" depending the need.")]
        public new Renderer renderer {
            get {
                if(m_Renderer == null) {
                    m_Renderer=GetComponent<Renderer>();
                }
                return m_Renderer;
            }
        }
        private Animation m_Animation;
        [System.Obsolete("Will remove in the next version of igloo, project have to manage \"Animation\" depending the need.")]
        public new Animation animation {
            get {
                if(m_Animation == null) {
                    m_Animation=GetComponent<Animation>();
                }
                return m_Animation;
            }
        }
        private Camera m_Camera;
        [System.Obsolete("Will remove in the next version of igloo, project have to manage \"Camera\" depending the need.")]
        public new Camera camera {
            get {
                if(m_Camera == null) {
                    m_Camera=GetComponent<Camera>();
                }
                return m_Camera;
            }
        }

        /**
         * this function call each object referenct event when destory on the main gameObject.
         * It will reset the object referenct before the main gameObject is destroyed.
         */
        protected void OnDestroy() {
            // Clearing the caches drops the references this script holds. The getters fetch from
            // the engine again if they are called after this.
            m_CurrentGameObject = null;
            m_Transform = null;
            m_RectTransform = null;
            m_Collider = null;
            m_Rigidbody = null;
            m_Renderer = null;
            m_Animation = null;
            m_Camera = null;
        }
    }
}

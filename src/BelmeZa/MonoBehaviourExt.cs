using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace BelmeZa
{
    public static class MonoBehaviourExt {
        /// <summary>
        /// Wraps the routine so Coroutine&lt;T&gt; can track it; the returned object is created
        /// before the routine starts running.
        /// </summary>
        public static Coroutine<T> StartCoroutine<T>(this MonoBehaviour obj, IEnumerator coroutine)
        {
            var r = new Coroutine<T>();
            r.coroutine = obj.StartCoroutineAdvanced(r.InternalRoutine(coroutine));
            return r;
        }

        public static Coroutine StartCoroutineAdvanced(this MonoBehaviour obj, IEnumerator coroutine) {
            return CoroutineManager.StartCoroutine(obj, coroutine);
        }
    }
}

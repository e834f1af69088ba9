/*
 * Starts coroutines through CoroutineManager.StartCoroutine instead of the behaviour's own
 * StartCoroutine. The typed overload wraps the enumerator in Coroutine<T>.InternalRoutine and
 * stores the returned handle in that object's coroutine field.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace BelmeZa
{
    public static class MonoBehaviourExt {
        public static Coroutine<T> StartCoroutine<T>(this MonoBehaviour behaviour, IEnumerator coroutine)
        {
            var result = new Coroutine<T>();
            result.coroutine = behaviour.StartCoroutineAdvanced(result.InternalRoutine(coroutine));
            return result;
        }

        public static Coroutine StartCoroutineAdvanced(this MonoBehaviour behaviour, IEnumerator coroutine) {
            return CoroutineManager.StartCoroutine(behaviour, coroutine);
        }
    }
}

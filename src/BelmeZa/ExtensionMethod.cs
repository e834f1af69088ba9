/*
 * Extension helpers for GameObject and Transform: adding a component only when none is found,
 * setting a layer or running an action over a whole hierarchy, reparenting, a depth-first name
 * search and a destroyed check. Most GameObject overloads take the transform and call the matching
 * Transform overload here. The LayerMask and string layer overloads hand the work to
 * TransformExtension.SetLayerOnChildrenExt, while the int overload walks the hierarchy itself.
 */
using System;
using UnityEngine;

namespace BelmeZa
{
    public static class ExtensionMethod
    {
        ////// GAME OBJECT

        [Obsolete("Moved to BelmeZa.Extension.unity.GameObjectExtension.AddComponentIfMissingExt")]
        public static T AddComponentIfMissing<T>(this GameObject aGo)
            where T : Component
        {
            // Unity's == also treats a missing or destroyed component as null, so a new one is
            // added in that case too.
            var component = aGo.GetComponent<T>();
            if(component == null) {
                component = aGo.AddComponent<T>();
            }

            return component;
        }

        [Obsolete("Moved to BelmeZa.Extension.unity.GameObjectExtension.SetLayerOnChildrenExt")]
        public static void SetLayerOnChildren(this GameObject aTarget, LayerMask aLayerMask, bool aSetOnSelfToo = true) {
            // The transform call binds to the Transform overload further down that takes the same
            // kind of layer argument.
            aTarget.transform.SetLayerOnChildren(aLayerMask, aSetOnSelfToo);
        }

        [Obsolete("Moved to BelmeZa.Extension.unity.GameObjectExtension.SetLayerOnChildrenExt")]
        public static void SetLayerOnChildren(this GameObject aTarget, string aLayerName, bool aSetOnSelfToo = true) {
            aTarget.transform.SetLayerOnChildren(aLayerName, aSetOnSelfToo);
        }

        [Obsolete("Moved to BelmeZa.Extension.unity.GameObjectExtension.SetLayerOnChildrenExt")]
        public static void SetLayerOnChildren(this GameObject aTarget, int aLayerValue, bool aSetOnSelfToo = true) {
            aTarget.transform.SetLayerOnChildren(aLayerValue, aSetOnSelfToo);
        }

        [Obsolete("Moved to BelmeZa.Extension.unity.TransformExtension.SetLayerOnChildrenExt")]
        public static void SetLayerOnChildren(this Transform aTarget, LayerMask aLayerMask, bool aSetOnSelfToo = true) {
            BelmeZa.Extension.Unity.TransformExtension.SetLayerOnChildrenExt(aTarget, aLayerMask, aSetOnSelfToo);
        }

        [Obsolete("Moved to BelmeZa.Extension.unity.TransformExtension.SetLayerOnChildrenExt")]
        public static void SetLayerOnChildren(this Transform aTarget, string aLayerName, bool aSetOnSelfToo = true) {
            BelmeZa.Extension.Unity.TransformExtension.SetLayerOnChildrenExt(aTarget, aLayerName, aSetOnSelfToo);
        }

        [Obsolete("Moved to BelmeZa.Extension.unity.TransformExtension.SetLayerOnChildrenExt")]
        public static void SetLayerOnChildren(this Transform aTarget, int aLayerValue, bool aSetOnSelfToo = true) {
            // aSetOnSelfToo only affects the root, because the recursive call below uses the
            // default true and so every descendant gets the layer. Example: root R with child A
            // and grandchild B, called with false, leaves R unchanged and sets A and B.
            if(aSetOnSelfToo) {
                aTarget.gameObject.layer = aLayerValue;
            }
            foreach(Transform vChildT in aTarget) {
                vChildT.SetLayerOnChildren(aLayerValue);
            }
        }

        [Obsolete("Moved to BelmeZa.Extension.unity.GameObjectExtension.DoActionOnChildrenExt")]
        public static void DoActionOnChildren(this GameObject aTarget, Action<GameObject> aAction, bool aActionOnSelf = true) {
            // As in the layer walk, the flag only skips the root; every child and deeper
            // descendant receives aAction in pre-order, because the recursive call uses the
            // default true.
            if(aActionOnSelf) {
                aAction(aTarget);
            }
            foreach(Transform vT in aTarget.transform) {
                DoActionOnChildren(vT.gameObject, aAction);
            }
        }

        [Obsolete("Moved to BelmeZa.Extension.unity.GameObjectExtension.ChangeParentExt")]
        public static void ChangeParent(this GameObject aTarget, Transform aParent, bool aWorldPositionStays = true) {
            aTarget.transform.ChangeParent(aParent, aWorldPositionStays);
        }

        [Obsolete("Moved to BelmeZa.Extension.unity.TransformExtension.ChangeParentExt")]
        public static void ChangeParent(this Transform aTarget, GameObject aParent, bool aWorldPositionStays = true) {
            // Both overloads that take a GameObject parent read aParent.transform, so a null
            // parent fails here before SetParent is reached.
            aTarget.ChangeParent(aParent.transform, aWorldPositionStays);
        }

        [Obsolete("Moved to BelmeZa.Extension.unity.GameObjectExtension.ChangeParentExt")]
        public static void ChangeParent(this GameObject aTarget, GameObject aParent, bool aWorldPositionStays = true) {
            aTarget.transform.ChangeParent(aParent.transform, aWorldPositionStays);
        }

        [Obsolete("Moved to BelmeZa.Extension.unity.TransformExtension.ChangeParentExt")]
        public static void ChangeParent(this Transform aTarget, Transform aParent, bool aWorldPositionStays = true) {
            // With aWorldPositionStays true, SetParent keeps the world position, rotation and
            // scale; with false, the local values are kept and the object moves with its new
            // parent.
            aTarget.SetParent(aParent, aWorldPositionStays);
        }

        [Obsolete("Moved to BelmeZa.Extension.unity.TransformExtension.FindChildByNameExt")]
        public static Transform FindChildByName(this Transform aTarget, string aName) {
            // Depth-first pre-order search that includes the target itself and returns the first
            // match. Example: root R with children B (which holds a C) and then C; searching "C"
            // returns B's child, because B's subtree is searched before the second child.
            if(aTarget.name == aName) {
                return aTarget;
            }
            foreach(Transform vT in aTarget) {
                var vFound = vT.FindChildByName(aName);
                if(vFound!=null) {
                    return vFound;
                }
            }

            return null;
        }

        ////// UNITY OBJECT

        [Obsolete("Moved to BelmeZa.Extension.unity.GameObjectExtension.IsDestroyedExt")]
        public static bool IsDestroyed(this GameObject aTarget) {
            // Unity's == is true both for a null reference and for an object already destroyed on
            // the engine side; ReferenceEquals tests only the plain C# null.
            return aTarget==null || ReferenceEquals(aTarget, null);
        }
        
        [Obsolete("Moved to BelmeZa.Extension.unity.MonoBehaviourExtension.IsDestroyedExt")]
        public static bool IsDestroyed(this MonoBehaviour aTarget) {
            return aTarget==null || ReferenceEquals(aTarget, null);
        }
    }
}

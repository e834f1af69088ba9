/*
 * Extension methods for Unity paths, colors, GUI styles and hierarchies. Most of them are single
 * calls or checks. The GameObject overloads hand their work to the Transform ones. The Transform
 * ones walk the hierarchy depth first, visiting a node before its children, and the int overload
 * is the one that actually sets each layer.
 */
namespace BelmeZa.Extension.Unity {
    public static class AssetPathExtension {
        public static string ToResourcesRelativePathExt(this string aSource) {
            // The ordinal search finds the first "/Resources/". Everything after it, including the
            // file extension, is cut from aSource itself. For example, in
            // "Assets/Game/Resources/UI/Icon.png" the match starts at 11, so index becomes 22 and
            // "UI/Icon.png" is returned. A path with no such folder gives an empty string.
            int index = BelmeZa.Extension.Dotnet.StringExtension.ToSlashExt(aSource).IndexOf("/Resources/", System.StringComparison.Ordinal);
            if (index == -1) {
                return string.Empty;
            }
            index += "/Resources/".Length;
            int length = aSource.Length - index;
            return aSource.Substring(index, length);
        }
    }
    public static class ColorExtension {
        /// <summary>
        /// The conversion to Color32 scales each channel to a byte. The result is "#RRGGBBAA" in
        /// uppercase hex, so Color.red gives "#FF0000FF".
        /// </summary>
        public static string ToColorTagExt(this UnityEngine.Color aColor) {
            UnityEngine.Color32 color32 = aColor;
            return string.Format("#{0:X2}{1:X2}{2:X2}{3:X2}", color32.r, color32.g, color32.b, color32.a);
        }
        public static string ToColorTagExt(this UnityEngine.Color32 aColor) {
            return string.Format("#{0:X2}{1:X2}{2:X2}{3:X2}", aColor.r, aColor.g, aColor.b, aColor.a);
        }
        public static UnityEngine.Color GetContrastedColorExt(this UnityEngine.Color aColor) {
            int value = 0;
            // The weights divided by 255 are 0.299, 0.587 and 0.114, which gives luminance. Yellow
            // (1,1,0) has luminance 0.886 and darkness 0.114, so it gets black. Blue has darkness
            // 0.886, so it gets white. Alpha is ignored, and the result is opaque.
            float darkness = 1f - (76.245f * aColor.r + 149.685f * aColor.g + 29.07f * aColor.b) / 255f;
            if (darkness < 0.5f) {
                value = 0;
            } else {
                value = 1;
            }
            return new UnityEngine.Color(value, value, value);
        }
    }
    public static class GUIStyleExtension {
        public static UnityEngine.GUIStyle ResizeExt(this UnityEngine.GUIStyle aStyle, UnityEngine.GUIContent aContent) {
            // Only fixedHeight changes, set to the content's measured height. The style is changed
            // in place and returned so calls can be chained.
            aStyle.fixedHeight = aStyle.CalcSize(aContent).y;
            return aStyle;
        }
        public static UnityEngine.GUIStyle ResizeExt(this UnityEngine.GUIStyle aStyle, string aContent) {
            return ResizeExt(aStyle, new UnityEngine.GUIContent(aContent));
        }
    }
    public static class GameObjectExtension {
        /// <summary>
        /// Adds a T only when GetComponent finds none, so calling it twice leaves a single
        /// component.
        /// </summary>
        public static T AddComponentIfMissingExt<T>(this UnityEngine.GameObject aGo) where T : UnityEngine.Component {
            T component = aGo.GetComponent<T>();
            if (component == null) {
                component = aGo.AddComponent<T>();
            }
            return component;
        }
        public static void SetLayerOnChildrenExt(this UnityEngine.GameObject aTarget, UnityEngine.LayerMask aLayerMask, bool aSetOnSelfToo = true) {
            TransformExtension.SetLayerOnChildrenExt(aTarget.transform, aLayerMask, aSetOnSelfToo);
        }
        public static void SetLayerOnChildrenExt(this UnityEngine.GameObject aTarget, string aLayerName, bool aSetOnSelfToo = true) {
            TransformExtension.SetLayerOnChildrenExt(aTarget.transform, aLayerName, aSetOnSelfToo);
        }
        public static void SetLayerOnChildrenExt(this UnityEngine.GameObject aTarget, int aLayerValue, bool aSetOnSelfToo = true) {
            TransformExtension.SetLayerOnChildrenExt(aTarget.transform, aLayerValue, aSetOnSelfToo);
        }
        /// <summary>
        /// The action runs on a node before its children. aActionOnSelf only affects the root, and
        /// every descendant always gets the action.
        /// </summary>
        public static void DoActionOnChildrenExt(this UnityEngine.GameObject aTarget, System.Action<UnityEngine.GameObject> aAction, bool aActionOnSelf = true) {
            if (aActionOnSelf) {
                aAction.Invoke(aTarget);
            }
            foreach (UnityEngine.Transform child in aTarget.transform) {
                DoActionOnChildrenExt(child.gameObject, aAction, true);
            }
        }
        public static void ChangeParentExt(this UnityEngine.GameObject aTarget, UnityEngine.Transform aParent, bool aWorldPositionStays = true) {
            TransformExtension.ChangeParentExt(aTarget.transform, aParent, aWorldPositionStays);
        }
        public static void ChangeParentExt(this UnityEngine.GameObject aTarget, UnityEngine.GameObject aParent, bool aWorldPositionStays = true) {
            TransformExtension.ChangeParentExt(aTarget.transform, aParent.transform, aWorldPositionStays);
        }
        public static bool IsDestroyedExt(this UnityEngine.GameObject aTarget) {
            // Unity's overloaded == makes this true for a destroyed object as well as for a null
            // reference.
            return aTarget == null || object.ReferenceEquals(aTarget, null);
        }
    }
    public static class MonoBehaviourExtension {
        public static bool IsDestroyedExt(this UnityEngine.MonoBehaviour aTarget) {
            return aTarget == null || object.ReferenceEquals(aTarget, null);
        }
    }
    public static class TransformExtension {
        public static void SetLayerOnChildrenExt(this UnityEngine.Transform aTarget, UnityEngine.LayerMask aLayerMask, bool aSetOnSelfToo = true) {
            // The mask's highest set bit is the layer number.
            int layer = 0;
            // For mask value 8, the shifts give 8, 4, 2 and then 1, so the loop stops at layer 3.
            // A value of 0 or 1 gives layer 0.
            while (((uint)aLayerMask.value >> layer) > 1) {
                layer++;
            }
            SetLayerOnChildrenExt(aTarget, layer, aSetOnSelfToo);
        }
        public static void SetLayerOnChildrenExt(this UnityEngine.Transform aTarget, string aLayerName, bool aSetOnSelfToo = true) {
            // NameToLayer returns -1 for an unknown name, and then no layer is set.
            int layer = UnityEngine.LayerMask.NameToLayer(aLayerName);
            if (layer >= 0) {
                SetLayerOnChildrenExt(aTarget, layer, aSetOnSelfToo);
            }
        }
        /// <summary>
        /// The root is set only when aSetOnSelfToo is true. Children are always set, because the
        /// recursion passes true.
        /// </summary>
        public static void SetLayerOnChildrenExt(this UnityEngine.Transform aTarget, int aLayerValue, bool aSetOnSelfToo = true) {
            if (aSetOnSelfToo) {
                aTarget.gameObject.layer = aLayerValue;
            }
            foreach (UnityEngine.Transform child in aTarget) {
                SetLayerOnChildrenExt(child, aLayerValue, true);
            }
        }
        public static void ChangeParentExt(this UnityEngine.Transform aTarget, UnityEngine.GameObject aParent, bool aWorldPositionStays = true) {
            ChangeParentExt(aTarget, aParent.transform, aWorldPositionStays);
        }
        public static void ChangeParentExt(this UnityEngine.Transform aTarget, UnityEngine.Transform aParent, bool aWorldPositionStays = true) {
            aTarget.SetParent(aParent, aWorldPositionStays);
        }
        /// <summary>
        /// Checks the target itself first, then searches depth first. It returns the first match in
        /// that order, or null when no node in the subtree has the name.
        /// </summary>
        public static UnityEngine.Transform FindChildByNameExt(this UnityEngine.Transform aTarget, string aName) {
            if (aTarget.name == aName) {
                return aTarget;
            }
            foreach (UnityEngine.Transform child in aTarget) {
                UnityEngine.Transform found = FindChildByNameExt(child, aName);
                if (found != null) {
                    return found;
                }
            }
            return null;
        }
    }
}

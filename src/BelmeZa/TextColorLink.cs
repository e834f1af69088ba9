/*
 * Applies the linked selectable's state colors to a Text on the same GameObject by cross-fading
 * its color.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace BelmeZa
{
    public class TextColorLink : AbstractColorLink<Text>
    {
        /// <summary>
        /// Target is resolved before base.Awake, so the instant initial ColorUpdated from the base
        /// already has a Text to fade.
        /// </summary>
        protected void Awake()
        {
            Target = GetComponent<Text>();
            if (Target == null)
            {
                UnityEngine.Debug.LogError(string.Format("{0} :: A Text component is required", typeof(TextColorLink)), gameObject);
                enabled = false;
                return;
            }
            base.Awake();
        }

        protected override void ColorUpdated(bool aInstant)
        {
            base.ColorUpdated(aInstant);
            // The multiplier and fade duration come from this component's m_Colors. For example, a
            // current color of (1, 0.5, 0.5, 1) with multiplier 1 is applied unchanged.
            StartColorTween(m_CurrentColor * m_Colors.colorMultiplier, aInstant, m_Colors.fadeDuration);
        }

        protected void StartColorTween(Color aTargetColor, bool aInstant, float aFadeDuration)
        {
            if (Target.IsActive())
            {
                // An instant change fades over zero seconds. The fade ignores time scale and
                // includes alpha, and an inactive Text is skipped.
                Target.CrossFadeColor(aTargetColor, !aInstant ? aFadeDuration : 0f, true, true);
            }
        }
    }
}

/*
 * Two enums: five UGUI transition styles and four selection states.
 */
namespace BelmeZa {
    using UnityEngine;

    public enum UGUITransitionState {
        None,
        ColorTint,
        SpriteSwap,
        Animation,
        SpriteSwapAndColor
    }

    public enum UGUISelectionState {
        Normal,
        Highlighted,
        Pressed,
        Disabled
    }
}

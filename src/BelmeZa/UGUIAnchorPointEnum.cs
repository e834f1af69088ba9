/*
 * Sixteen anchor presets: rows Top, Middle, Bottom, Stretch, each with Left, Center, Right,
 * Stretch.
 */
namespace BelmeZa {
    public enum UGUIAnchorPointEnum {
        TopLeft, TopCenter, TopRight, TopStretch,
        MiddleLeft, MiddleCenter, MiddleRight, MiddleStretch,
        BottomLeft, BottomCenter, BottomRight, BottomStretch,
        StretchLeft, StretchCenter, StretchRight, StretchStretch
    }
}

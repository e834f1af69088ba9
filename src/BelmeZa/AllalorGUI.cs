/*
 * Wraps Unity IMGUI state changes in disposable scopes, so that a using block pairs each Begin
 * call or color change with its undo. The layout sections call a GUILayout Begin method in their
 * constructor and the matching End method in Dispose. The color sections save the current GUI
 * color, content color or background color and put it back on Dispose. AllalorGUILayout is the
 * entry point and returns a new section from each method, so a call reads like using
 * (AllalorGUILayout.Horizontal()) { ... }. Scopes must close in the reverse order of opening,
 * which nested using blocks give by construction.
 */
using System;
using UnityEngine;

namespace BelmeZa
{
    /// <summary>
    /// Holds no fields; the open area lives in Unity's own layout state. It must therefore be
    /// disposed in the same GUI pass, after every group opened inside it has been closed.
    /// </summary>
    public struct AreaSection : IDisposable
    {
        public AreaSection(Rect aScreenRect) { GUILayout.BeginArea(aScreenRect); }

        public AreaSection(Rect screenRect, string text) { GUILayout.BeginArea(screenRect, text); }

        public AreaSection(Rect screenRect, Texture image) { GUILayout.BeginArea(screenRect, image); }

        public AreaSection(Rect screenRect, GUIContent content) { GUILayout.BeginArea(screenRect, content); }

        public AreaSection(Rect screenRect, GUIStyle style) { GUILayout.BeginArea(screenRect, style); }

        public AreaSection(Rect screenRect, string text, GUIStyle style) { GUILayout.BeginArea(screenRect, text, style); }

        public AreaSection(Rect screenRect, Texture image, GUIStyle style) { GUILayout.BeginArea(screenRect, image, style); }

        public AreaSection(Rect screenRect, GUIContent content, GUIStyle style) { GUILayout.BeginArea(screenRect, content, style); }

        /// <summary>
        /// EndArea takes no argument and ends the innermost area, so disposing out of order closes
        /// the wrong group. A using block still calls this when the body throws.
        /// </summary>
        public void Dispose() { GUILayout.EndArea(); }
    }

    /// <summary>
    /// GUIでBackgroundのColorを変更するためのDisposable
    /// </summary>
    public class BackgroundColorSection : IDisposable
    {
        /// <summary>
        /// Holds the value in force when the section was opened, and Dispose restores it. Each
        /// section stores its own value, so nested sections unwind in turn: with white set, opening
        /// red and then blue, then disposing both, gives blue, then red, then white.
        /// </summary>
        private Color mCurrentColor;

        public BackgroundColorSection(Color aColor)
        {
            mCurrentColor = GUI.backgroundColor;
            // The new color applies to everything drawn until Dispose runs.
            GUI.backgroundColor = aColor;
        }

        public void Dispose()
        {
            GUI.backgroundColor = mCurrentColor;
        }
    }

    /// <summary>
    /// GUIでColorを変更するためのDisposable
    /// </summary>
    public class ColorSection : IDisposable
    {
        /// <summary>
        /// GUI.color tints both backgrounds and text. Restoring it does not touch backgroundColor
        /// or contentColor, so it can be nested with the two narrower sections.
        /// </summary>
        private Color mCurrentColor;

        public ColorSection(Color aColor)
        {
            mCurrentColor = GUI.color;
            GUI.color = aColor;
        }

        public void Dispose()
        {
            GUI.color = mCurrentColor;
        }
    }

    /// <summary>
    /// GUIでContentColorを変更するためのDisposable
    /// </summary>
    public class ContentColorSection : IDisposable
    {
        /// <summary>
        /// Saved and restored exactly like the other color sections, but only for the content tint.
        /// </summary>
        private Color mCurrentColor;

        public ContentColorSection(Color aColor)
        {
            mCurrentColor = GUI.contentColor;
            GUI.contentColor = aColor;
        }

        public void Dispose()
        {
            GUI.contentColor = mCurrentColor;
        }
    }

    /// <summary>
    /// Frima専用の拡張クラス
    /// </summary>
    public static class AllalorGUILayout
    {
        /// <summary>
        /// Each method only forwards its arguments to the matching section constructor, so the
        /// caller must dispose the result, normally with using. A discarded result leaves the Begin
        /// without its End.
        /// </summary>
        public static AreaSection Area(Rect screenRect) { return new AreaSection(screenRect); }

        public static AreaSection Area(Rect screenRect, string text) { return new AreaSection(screenRect, text); }

        public static AreaSection Area(Rect screenRect, Texture image) { return new AreaSection(screenRect, image); }

        public static AreaSection Area(Rect screenRect, GUIContent content) { return new AreaSection(screenRect, content); }

        public static AreaSection Area(Rect screenRect, GUIStyle style) { return new AreaSection(screenRect, style); }

        public static AreaSection Area(Rect screenRect, string text, GUIStyle style) { return new AreaSection(screenRect, text, style); }

        public static AreaSection Area(Rect screenRect, Texture image, GUIStyle style) { return new AreaSection(screenRect, image, style); }

        public static AreaSection Area(Rect screenRect, GUIContent content, GUIStyle style) { return new AreaSection(screenRect, content, style); }

        /// <summary>
        /// options is passed on as the same array, which is empty when no options are given.
        /// </summary>
        public static HorizontalSection Horizontal(params GUILayoutOption[] options) { return new HorizontalSection(options); }

        public static HorizontalSection Horizontal(GUIStyle style, params GUILayoutOption[] options) { return new HorizontalSection(style, options); }

        public static HorizontalSection Horizontal(string text, GUIStyle style, params GUILayoutOption[] options) { return new HorizontalSection(text, style, options); }

        public static HorizontalSection Horizontal(Texture image, GUIStyle style, params GUILayoutOption[] options) { return new HorizontalSection(image, style, options); }

        public static HorizontalSection Horizontal(GUIContent content, GUIStyle style, params GUILayoutOption[] options) { return new HorizontalSection(content, style, options); }

        /// <summary>
        /// The ref parameter is forwarded so the constructor can write the position returned by
        /// BeginScrollView straight back into the caller's variable.
        /// </summary>
        public static ScrollViewSection ScrollView(ref Vector2 scrollPosition, params GUILayoutOption[] options) { return new ScrollViewSection(ref scrollPosition, options); }

        public static ScrollViewSection ScrollView(ref Vector2 scrollPosition, bool alwaysShowHorizontal, bool alwaysShowVertical, params GUILayoutOption[] options) { return new ScrollViewSection(ref scrollPosition, alwaysShowHorizontal, alwaysShowVertical, options); }

        public static ScrollViewSection ScrollView(ref Vector2 scrollPosition, GUIStyle horizontalScrollbar, GUIStyle verticalScrollbar, params GUILayoutOption[] options) { return new ScrollViewSection(ref scrollPosition, horizontalScrollbar, verticalScrollbar, options); }

        public static ScrollViewSection ScrollView(ref Vector2 scrollPosition, GUIStyle style) { return new ScrollViewSection(ref scrollPosition, style); }

        public static ScrollViewSection ScrollView(ref Vector2 scrollPosition, GUIStyle style, params GUILayoutOption[] options) { return new ScrollViewSection(ref scrollPosition, style, options); }

        public static ScrollViewSection ScrollView(ref Vector2 scrollPosition, bool alwaysShowHorizontal, bool alwaysShowVertical, GUIStyle horizontalScrollbar, GUIStyle verticalScrollbar, params GUILayoutOption[] options) { return new ScrollViewSection(ref scrollPosition, alwaysShowHorizontal, alwaysShowVertical, horizontalScrollbar, verticalScrollbar, options); }

        public static ScrollViewSection ScrollView(ref Vector2 scrollPosition, bool alwaysShowHorizontal, bool alwaysShowVertical, GUIStyle horizontalScrollbar, GUIStyle verticalScrollbar, GUIStyle background, params GUILayoutOption[] options) { return new ScrollViewSection(ref scrollPosition, alwaysShowHorizontal, alwaysShowVertical, horizontalScrollbar, verticalScrollbar, background, options); }

        public static VerticalSection Vertical(params GUILayoutOption[] options) { return new VerticalSection(options); }

        public static VerticalSection Vertical(GUIStyle style, params GUILayoutOption[] options) { return new VerticalSection(style, options); }

        public static VerticalSection Vertical(string text, GUIStyle style, params GUILayoutOption[] options) { return new VerticalSection(text, style, options); }

        public static VerticalSection Vertical(Texture image, GUIStyle style, params GUILayoutOption[] options) { return new VerticalSection(image, style, options); }

        public static VerticalSection Vertical(GUIContent content, GUIStyle style, params GUILayoutOption[] options) { return new VerticalSection(content, style, options); }

        /// <summary>
        /// The color methods allocate a class instance on each call, unlike the layout sections,
        /// which are value types.
        /// </summary>
        public static ColorSection Color(Color aColor) { return new ColorSection(aColor); }

        public static ContentColorSection ContentColor(Color aColor) { return new ContentColorSection(aColor); }

        public static BackgroundColorSection BackgroundColor(Color aColor) { return new BackgroundColorSection(aColor); }

        /// <summary>
        /// contentにあわせてスタイルをリサイズする
        /// </summary>
        [Obsolete("Moved to BelmeZa.Extension.unity.GUIStyleExtension.ResizeExt")]
        public static GUIStyle Resize(this GUIStyle aStyle, GUIContent aContent)
        {
            // Changes the style that is passed in and returns the same instance, so every user of
            // that GUIStyle gets the new height. Only the height from CalcSize is kept: if
            // CalcSize gives (80, 18), fixedHeight becomes 18 and the width is untouched.
            aStyle.fixedHeight = aStyle.CalcSize(aContent).y;
            return aStyle;
        }

        /// <summary>
        /// contentにあわせてスタイルをリサイズする
        /// </summary>
        [Obsolete("Moved to BelmeZa.Extension.unity.GUIStyleExtension.ResizeExt")]
        public static GUIStyle Resize(this GUIStyle aStyle, String aContent)
        {
            // Wraps the string in a new GUIContent on each call, then defers to the overload
            // above.
            return Resize(aStyle, new GUIContent(aContent));
        }
    }

    public struct HorizontalSection : IDisposable
    {
        /// <summary>
        /// options reaches BeginHorizontal unchanged, and its entries size the whole row.
        /// </summary>
        public HorizontalSection(params GUILayoutOption[] options) { GUILayout.BeginHorizontal(options); }

        public HorizontalSection(GUIStyle style, params GUILayoutOption[] options) { GUILayout.BeginHorizontal(style, options); }

        public HorizontalSection(string text, GUIStyle style, params GUILayoutOption[] options) { GUILayout.BeginHorizontal(text, style, options); }

        public HorizontalSection(Texture image, GUIStyle style, params GUILayoutOption[] options) { GUILayout.BeginHorizontal(image, style, options); }

        public HorizontalSection(GUIContent content, GUIStyle style, params GUILayoutOption[] options) { GUILayout.BeginHorizontal(content, style, options); }

        /// <summary>
        /// Closes the innermost horizontal group, whichever constructor opened it.
        /// </summary>
        public void Dispose() { GUILayout.EndHorizontal(); }
    }

    public struct ScrollViewSection : IDisposable
    {
        /// <summary>
        /// Writes the position returned by BeginScrollView back through ref during construction,
        /// before any contents are drawn. The struct keeps no copy, so the caller's variable must
        /// outlive the GUI pass for the scroll position to carry over.
        /// </summary>
        public ScrollViewSection(ref Vector2 scrollPosition, params GUILayoutOption[] options) { scrollPosition = GUILayout.BeginScrollView(scrollPosition, options); }

        public ScrollViewSection(ref Vector2 scrollPosition, bool alwaysShowHorizontal, bool alwaysShowVertical, params GUILayoutOption[] options) { scrollPosition = GUILayout.BeginScrollView(scrollPosition, alwaysShowHorizontal, alwaysShowVertical, options); }

        public ScrollViewSection(ref Vector2 scrollPosition, GUIStyle horizontalScrollbar, GUIStyle verticalScrollbar, params GUILayoutOption[] options) { scrollPosition = GUILayout.BeginScrollView(scrollPosition, horizontalScrollbar, verticalScrollbar, options); }

        public ScrollViewSection(ref Vector2 scrollPosition, GUIStyle style) { scrollPosition = GUILayout.BeginScrollView(scrollPosition, style); }

        public ScrollViewSection(ref Vector2 scrollPosition, GUIStyle style, params GUILayoutOption[] options) { scrollPosition = GUILayout.BeginScrollView(scrollPosition, style, options); }

        public ScrollViewSection(ref Vector2 scrollPosition, bool alwaysShowHorizontal, bool alwaysShowVertical, GUIStyle horizontalScrollbar, GUIStyle verticalScrollbar, params GUILayoutOption[] options) { scrollPosition = GUILayout.BeginScrollView(scrollPosition, alwaysShowHorizontal, alwaysShowVertical, horizontalScrollbar, verticalScrollbar, options); }

        public ScrollViewSection(ref Vector2 scrollPosition, bool alwaysShowHorizontal, bool alwaysShowVertical, GUIStyle horizontalScrollbar, GUIStyle verticalScrollbar, GUIStyle background, params GUILayoutOption[] options) { scrollPosition = GUILayout.BeginScrollView(scrollPosition, alwaysShowHorizontal, alwaysShowVertical, horizontalScrollbar, verticalScrollbar, background, options); }

        /// <summary>
        /// Every constructor overload shares this one Dispose, which ends the innermost scroll
        /// view.
        /// </summary>
        public void Dispose() { GUILayout.EndScrollView(); }
    }

    public struct VerticalSection : IDisposable
    {
        /// <summary>
        /// Same pattern as HorizontalSection, but the group's children are laid out top to bottom.
        /// </summary>
        public VerticalSection(params GUILayoutOption[] options) { GUILayout.BeginVertical(options); }

        public VerticalSection(GUIStyle style, params GUILayoutOption[] options) { GUILayout.BeginVertical(style, options); }

        public VerticalSection(string text, GUIStyle style, params GUILayoutOption[] options) { GUILayout.BeginVertical(text, style, options); }

        public VerticalSection(Texture image, GUIStyle style, params GUILayoutOption[] options) { GUILayout.BeginVertical(image, style, options); }

        public VerticalSection(GUIContent content, GUIStyle style, params GUILayoutOption[] options) { GUILayout.BeginVertical(content, style, options); }

        /// <summary>
        /// Closes the innermost vertical group. A Begin without this End leaves the layout groups
        /// unbalanced.
        /// </summary>
        public void Dispose() { GUILayout.EndVertical(); }
    }

}

/*
 * Draws the cheat list as an immediate-mode Unity GUI panel while it is shown. SetContent groups
 * the cheats by category. Every frame, OnGUI then draws a Close button and a scroll view with one
 * centred header per category, followed by one row per cheat. Each row shows either a key
 * combination or edit widgets with an OK button that invokes the setter. The values the widgets
 * return are written back into each cheat's m_ParameterValue, so edits survive between frames.
 * Widget and font sizes are given in inches and scaled by Screen.dpi.
 */
using UnityEngine;

using System;
using System.Text;
using System.Collections.Generic;

using BelmeZa.Extension.Unity;

namespace BelmeZa
{
  public class DisplayOnGui : MonoBehaviour, IDisplayCheat
  {
    #region Static members
    /// <summary>
    /// The sizes below are physical inches: pixels divided by this reference of 96. Multiplying by
    /// Screen.dpi gives pixels, so the 20/96-inch button height is 40 px at 192 dpi.
    /// </summary>
    static readonly float DPI_REF = 96;

    static readonly Vector2 BUTTON_PHYSICAL_SIZE = new Vector2(30 / DPI_REF, 20 / DPI_REF);
    static readonly Vector2 DEFAULT_INPUT_AREA_SIZE = new Vector2(200 / DPI_REF, 20 / DPI_REF);
    static readonly float CHECKBOX_PHYSICAL_SIZE = 20 / DPI_REF;
    static readonly Vector2 SLIDER_PHYSICAL_SIZE = new Vector2(DEFAULT_INPUT_AREA_SIZE.x, 15 / DPI_REF);
    static readonly Vector2 SLIDER_THUMB_PHYSICAL_SIZE = new Vector2(15 / DPI_REF, 15 / DPI_REF);

    /// <summary>
    /// These styles are static, shared by every instance, and built once on the first shown OnGUI
    /// call, since GUI.skin is only usable inside OnGUI. Later dpi changes do not resize them.
    /// </summary>
    private static GUIStyle DefaultLabelStyle;
    private static GUIStyle HeaderLabelStyle;
    private static GUIStyle MethodLabelStyle;
    private static GUIStyle MethodButtonStyle;
    private static GUIStyle CloseButtonStyle;
    private static GUIStyle CheckBoxStyle;
    private static GUIStyle SliderStyle;
    private static GUIStyle SliderThumbStyle;
    private static GUIStyle TextFieldStyle;
    #endregion

    #region members
    Vector2 m_Scroll = Vector2.zero;
    /// <summary>
    /// Sized from the screen when the component is created, at 90% of the width and 85% of the
    /// height, e.g. 1728×918 on a 1920×1080 screen.
    /// </summary>
    Rect m_ClientAreaRect = new Rect(0, 0, Screen.width * 0.9f, Screen.height * 0.85f);

    /// <summary>
    /// Category names in sorted order, and for each name the cheats shown under it.
    /// </summary>
    readonly List<string> m_Category                                                  = new List<string>();
    readonly Dictionary<string, List<AbstractCheatManager.MethodCheat>> m_CatMethods  = new Dictionary<string, List<AbstractCheatManager.MethodCheat>>();

    bool m_ScreenShow;
    #endregion

    #region Private Methods
    /// <summary>
    /// Adds to the existing lists without clearing them. Categories sort alphabetically, and each
    /// list is sorted with CompareMethod, which puts method cheats before property cheats.
    /// List.Sort is not stable, so the order inside each group is not kept.
    /// </summary>
    public void SetContent(List<AbstractCheatManager.MethodCheat> aMethods)
    {
      var lKey = string.Empty;

      foreach(AbstractCheatManager.MethodCheat methodCheat in aMethods)
      {
        lKey = methodCheat.m_Cheat.Category;
        if(!m_Category.Contains(lKey))
        {
          m_Category.Add(lKey);
        }


        if(!m_CatMethods.ContainsKey(lKey))
        {
          m_CatMethods.Add(lKey, new List<AbstractCheatManager.MethodCheat>());
        }

        m_CatMethods[lKey].Add(methodCheat);
      }

      m_Category.Sort();

      foreach(var lMethod in m_CatMethods.Values)
      {
        lMethod.Sort(CompareMethod);
      }
    }

    public void HideContent()
    {
      m_ScreenShow = false;
    }

    public void ShowContent()
    {
      m_ScreenShow = true;
    }

    public void OnGUI()
    {
      if(!m_ScreenShow)
      {
        return;
      }

      // Runs on every OnGUI call but only allocates the styles that are still null.
      InitGUIStyles();

      if(GUILayout.Button("Close", CloseButtonStyle))
      {
        MonoSingleton<AbstractCheatManager>.Instance.HideCheats();
      }

      // Window
      using(var scrollView = AllalorGUILayout.ScrollView(ref m_Scroll, GUI.skin.box, GUILayout.Width(m_ClientAreaRect.width), GUILayout.Height(m_ClientAreaRect.height)))
      {
        using(var vertical = AllalorGUILayout.Vertical())
        {
          foreach(string category in m_Category)
          {
            using(var horizontal = AllalorGUILayout.Horizontal(GUI.skin.box))
            {
              // Flexible space on both sides centres the header.
              GUILayout.FlexibleSpace();
              GUILayout.Label(category, HeaderLabelStyle.ResizeExt(category));
              GUILayout.FlexibleSpace();
            }
            MethodsContentDisplay(category, m_CatMethods);
          }
        }
      }
    }

    private void InitGUIStyles()
    {
      if(DefaultLabelStyle == null)
      {
        DefaultLabelStyle = new GUIStyle(GUI.skin.label)
        {
          fontSize = (int)(12 / DPI_REF * Screen.dpi)
        };
      }

      if(HeaderLabelStyle == null)
      {
        HeaderLabelStyle = new GUIStyle(DefaultLabelStyle)
        {
          normal = new GUIStyleState()
          {
            textColor = Color.gray
          }
        };
      }

      if(MethodLabelStyle == null)
      {
        MethodLabelStyle = new GUIStyle(DefaultLabelStyle);
      }

      if(MethodButtonStyle == null)
      {
        MethodButtonStyle = new GUIStyle(GUI.skin.button)
        {
          fontSize = (int)(12 / DPI_REF * Screen.dpi),
          fixedHeight = BUTTON_PHYSICAL_SIZE.y * Screen.dpi,
          padding = new RectOffset(5,5,5,5)
        };
      }

      if(CloseButtonStyle == null)
      {
        CloseButtonStyle = new GUIStyle(MethodButtonStyle);
      }

      if(CheckBoxStyle == null)
      {
        CheckBoxStyle = new GUIStyle(GUI.skin.toggle)
        {
          border = new RectOffset(0, 0, 0, 0),
          overflow = new RectOffset(0, 0, 0, 0),
          imagePosition = ImagePosition.ImageAbove,
          padding = new RectOffset((int)(CHECKBOX_PHYSICAL_SIZE * Screen.dpi), 0, (int)(CHECKBOX_PHYSICAL_SIZE * Screen.dpi), 0),
          fixedWidth = (CHECKBOX_PHYSICAL_SIZE * Screen.dpi),
          fixedHeight = (CHECKBOX_PHYSICAL_SIZE * Screen.dpi)
        };
      }

      if(SliderStyle == null)
      {
        SliderStyle = new GUIStyle(GUI.skin.horizontalSlider)
        {
          fixedWidth = SLIDER_PHYSICAL_SIZE.x * Screen.dpi,
          fixedHeight = SLIDER_PHYSICAL_SIZE.y * Screen.dpi
        };
      }

      if(SliderThumbStyle == null)
      {
        SliderThumbStyle = new GUIStyle(GUI.skin.horizontalSliderThumb)
        {
          fixedWidth = SLIDER_THUMB_PHYSICAL_SIZE.x * Screen.dpi,
          fixedHeight = SLIDER_THUMB_PHYSICAL_SIZE.y * Screen.dpi
        };
      }

      if(TextFieldStyle == null)
      {
        TextFieldStyle = new GUIStyle(GUI.skin.textField)
        {
          fontSize = (int)(12 / DPI_REF * Screen.dpi),
          fixedWidth = DEFAULT_INPUT_AREA_SIZE.x * Screen.dpi,
          fixedHeight = DEFAULT_INPUT_AREA_SIZE.y * Screen.dpi
        };
      }
    }

    public void OnGUICheatContent()
    {
    }

    private void MethodsContentDisplay(string aCategory, Dictionary<string, List<AbstractCheatManager.MethodCheat>> aMethods)
    {
      // A category with no entry in the dictionary draws nothing.
      if(!aMethods.ContainsKey(aCategory))
      {
        return;
      }

      var lMethodList = aMethods[aCategory];
      for(int i = 0; i < lMethodList.Count; i++)
      {
        // Each entry is read, updated and stored back, so the values the widgets returned this
        // frame are kept for the next.
        var tMC = lMethodList[i];
        tMC.m_ParameterValue = MethodDisplay(tMC);
        lMethodList[i] = tMC;
      }
    }

    private object[] MethodDisplay(AbstractCheatManager.MethodCheat aMethodCheat)
    {
      object[] tResult;
      using(var horizontal = AllalorGUILayout.Horizontal())
      {
        // This is an exact type match, so a subclass of CheatKeyCodeAttribute takes the button
        // path. Key-code rows have nothing to edit, so their stored values become null.
        if(aMethodCheat.m_Cheat.GetType() == typeof(CheatKeyCodeAttribute))
        {
          MethodKeyCodeCallback(aMethodCheat);
          tResult = null;
        }
        else
        {
          tResult = MethodButtonCallback(aMethodCheat);
        }
      }

      return tResult;
    }

    private void MethodKeyCodeCallback(AbstractCheatManager.MethodCheat aMethodCheat)
    {
      GUILayout.Label(aMethodCheat.m_Cheat.Title, HeaderLabelStyle.ResizeExt(aMethodCheat.m_Cheat.Title));
      GUILayout.FlexibleSpace();
      StringBuilder lStrBuild = new StringBuilder();
      // Shows the combination as first key + second key + the cheat's own key, with the first two
      // taken from the manager.
      lStrBuild.Append(MonoSingleton<AbstractCheatManager>.Instance.m_FirstKey);
      lStrBuild.Append(" + ");
      lStrBuild.Append(MonoSingleton<AbstractCheatManager>.Instance.m_SecondKey);
      lStrBuild.Append(" + ");
      lStrBuild.Append(((CheatKeyCodeAttribute)aMethodCheat.m_Cheat).Key);
      GUILayout.Box(lStrBuild.ToString(), HeaderLabelStyle.ResizeExt(lStrBuild.ToString()));
    }

    private object[] MethodButtonCallback(AbstractCheatManager.MethodCheat aMethodCheat)
    {
      GUILayout.Label(aMethodCheat.m_Cheat.Title, MethodLabelStyle.ResizeExt(aMethodCheat.m_Cheat.Title));
      GUILayout.FlexibleSpace();

      // A property cheat takes its single value's type from the getter, so the setter's parameters
      // are only read for method cheats.
      var lMethodParams  = aMethodCheat.IsPropertyCheat ? null : aMethodCheat.m_Set.GetParameters() ;
      var lParamValueArr = aMethodCheat.m_ParameterValue;
      // A property cheat with no stored value reads the current one through the getter, invoked
      // with a null target, so editing starts from the live value.
      if(aMethodCheat.IsPropertyCheat && lParamValueArr[0] == null)
      {
        lParamValueArr = new object[1];
        lParamValueArr[0] = aMethodCheat.m_Get.Invoke(null, null);
      }

      if(lMethodParams != null && lMethodParams.Length > 0 && !aMethodCheat.IsPropertyCheat)
      {
        using(var vertical = AllalorGUILayout.Vertical())
        {
          for(int i = 0; i < lMethodParams.Length; i++)
          {
            lParamValueArr[i] = DisplayParam(aMethodCheat, lParamValueArr[i], lMethodParams[i].ParameterType);
          }
        }
      }
      else if(aMethodCheat.IsPropertyCheat)
      {
        lParamValueArr[0] = DisplayParam(aMethodCheat, lParamValueArr[0], aMethodCheat.m_Get.ReturnType);
      }

      if(GUILayout.Button("OK", MethodButtonStyle.ResizeExt("OK")))
      {
        // The setter also runs with a null target and receives the array as its arguments. Nothing
        // is invoked until OK is pressed.
        aMethodCheat.m_Set.Invoke(null, lParamValueArr);
      }

      // The returned array becomes m_ParameterValue, which holds the edits between frames.
      return lParamValueArr;
    }

    private static object DisplayParam(AbstractCheatManager.MethodCheat aMethodCheat, object aResValue, Type aType)
    {
      object tResult = aResValue;
      tResult = System.Convert.ChangeType(tResult, typeof(object));

      // Types other than bool, short, int, long, float and string get no widget, and their value
      // passes through unchanged.
      if(aType == typeof(bool))
      {
        tResult = DisplayBool(aMethodCheat, tResult);
      }
      else if(aType == typeof(short) || aType == typeof(int) || aType == typeof(long))
      {
        // DisplayInt always yields an int, which is converted here to the declared type so Invoke
        // receives a matching argument. For a long parameter, 5 becomes 5L.
        tResult = System.Convert.ChangeType(DisplayInt(aMethodCheat, tResult), aType);
      }
      else if(aType == typeof(float))
      {
        tResult = DisplayFloat(aMethodCheat, tResult);
      }
      else if(aType == typeof(string))
      {
        tResult = DisplayString(aMethodCheat, tResult);
      }

      tResult = System.Convert.ChangeType(tResult, typeof(object));

      return tResult;
    }

    private static object DisplayBool(AbstractCheatManager.MethodCheat aMethodCheat, object aParam)
    {
      // A missing value shows as unchecked.
      object tParam = aParam ?? false;

      return GUILayout.Toggle((bool)tParam, "", CheckBoxStyle);
    }

    private static object DisplayInt(AbstractCheatManager.MethodCheat aMethodCheat, object aParam)
    {
      object tParam = aParam;
      // This is an exact type match again. A CheatSliderAttribute draws a slider from MinSlider to
      // MaxSlider; any other attribute gets a text field.
      if(aMethodCheat.m_Cheat.GetType() == typeof(CheatSliderAttribute))
      {
        var lSlider = (CheatSliderAttribute)aMethodCheat.m_Cheat;
        if(tParam == null)
        {
          tParam = (int)lSlider.DefaultValue;
        }

        // The slider works in floats and the cast truncates, so 3.7 becomes 3. A missing value
        // starts from DefaultValue, which is also truncated.
        tParam = (int)GUILayout.HorizontalSlider(System.Convert.ToInt32(tParam), lSlider.MinSlider, lSlider.MaxSlider, SliderStyle, SliderThumbStyle, GUILayout.Width(DEFAULT_INPUT_AREA_SIZE.x * Screen.dpi));
      }
      else
      {
        if(tParam == null)
        {
          tParam = 0;
        }

        string tStrParam = GUILayout.TextField(tParam.ToString(), TextFieldStyle);
        int tParsedParam = 0;
        // Text that does not parse leaves the previous value in place, so the field shows that
        // value again on the next frame.
        if(int.TryParse(tStrParam, out tParsedParam))
        {
          tParam = tParsedParam;
        }
      }

      return tParam;
    }

    private static object DisplayFloat(AbstractCheatManager.MethodCheat aMethodCheat, object aParam)
    {
      object tParam = aParam;
      if(aMethodCheat.m_Cheat.GetType() == typeof(CheatSliderAttribute))
      {
        var lSlider = (CheatSliderAttribute)aMethodCheat.m_Cheat;
        if(tParam == null)
        {
          tParam = lSlider.DefaultValue;
        }

        // Unboxing with (float) requires the stored value to be a float, which DefaultValue and
        // both branches here provide.
        tParam = GUILayout.HorizontalSlider((float)tParam, lSlider.MinSlider, lSlider.MaxSlider, SliderStyle, SliderThumbStyle, GUILayout.Width(DEFAULT_INPUT_AREA_SIZE.x * Screen.dpi));
      }
      else
      {
        if(tParam == null)
        {
          tParam = 0f;
        }
        string lStrParam = GUILayout.TextField(tParam.ToString(), TextFieldStyle);
        float lParsedParam = 0;
        // float.TryParse uses the current culture's number format, and text that does not parse
        // keeps the previous value.
        if(float.TryParse(lStrParam, out lParsedParam))
        {
          tParam = lParsedParam;
        }
      }
      return tParam;
    }

    private static object DisplayString(AbstractCheatManager.MethodCheat aMethodCheat, object aParam)
    {
      object tParam = aParam ?? string.Empty;

      return GUILayout.TextField(tParam.ToString(), TextFieldStyle);
    }

    /// <summary>
    /// Method cheats sort before property cheats, and any two cheats of the same kind compare
    /// equal.
    /// </summary>
    private static int CompareMethod(AbstractCheatManager.MethodCheat x, AbstractCheatManager.MethodCheat y)
    {
      if(x.IsPropertyCheat && !y.IsPropertyCheat)
      {
        return 1;
      }
      else if(!x.IsPropertyCheat && y.IsPropertyCheat)
      {
        return -1;
      }
      return 0;
    }
    #endregion
  }
}

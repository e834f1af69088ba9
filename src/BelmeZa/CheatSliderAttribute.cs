/*
 * Marks a method or property cheat to be edited with a slider, and one member can carry several of
 * these. The five-argument constructor stores the range and the default and passes false to the
 * base flag. The other constructor leaves MinSlider, MaxSlider and DefaultValue at 0 and forwards
 * aIsValidation.
 */
using System;

namespace BelmeZa
{
  [AttributeUsage(AttributeTargets.Method | AttributeTargets.Property, AllowMultiple = true)]
  public class CheatSliderAttribute : CheatAttribute
  {
    protected float minSlider;
    public float MinSlider
    {
      get
      {
        return minSlider;
      }
    }

    protected float maxSlider;
    public float MaxSlider
    {
      get
      {
        return maxSlider;
      }
    }

    protected float defaultValue;
    public float DefaultValue
    {
      get
      {
        return defaultValue;
      }
    }

    // ctor
    public CheatSliderAttribute(string aCategory, string aTitle, float aMinSlider, float aMaxSlider, float aDefaultValue)
      : base(aCategory, aTitle, false)
    {
      minSlider    = aMinSlider;
      maxSlider    = aMaxSlider;
      defaultValue = aDefaultValue;
    }

    // Validation ctor
    public CheatSliderAttribute(string aCategory, string aTitle, bool aIsValidation = false)
      : base(aCategory, aTitle, aIsValidation)
    {
    }
  }
}

/*
 * Turns Unity colors into "#RRGGBBAA" hex strings and defines HSBColor, which keeps hue,
 * saturation, brightness and alpha as floats. FromColor and ToColor convert between RGB and this
 * form, with hue stored as a fraction of 360 degrees. Lerp blends two HSBColor values.
 */
using UnityEngine;
using System;

namespace BelmeZa
{
public static class ColorExtensions
{
	[Obsolete("Moved to BelmeZa.Extension.Unity.ColorExtension.ToColorTagExt")]
	public static string ToColorTag(this Color aColor)
	{
		// The implicit Color32 conversion turns each channel into a byte, so Color.red becomes
		// "#FF0000FF".
		Color32 lColor = aColor;
		return string.Format("#{0:X2}{1:X2}{2:X2}{3:X2}", lColor.r, lColor.g, lColor.b, lColor.a); 
	}
	
	[Obsolete("Moved to BelmeZa.Extension.Unity.ColorExtension.ToColorTagExt")]
	public static string ToColorTag(this Color32 aColor)
	{
		return string.Format("#{0:X2}{1:X2}{2:X2}{3:X2}", aColor.r, aColor.g, aColor.b, aColor.a); 
	}
	
}

[System.Serializable]
public class HSBColor {
	
	public float h;
	public float s;
	public float b;
	public float a;
	
	public HSBColor(float h, float s, float b, float a){
		this.h = h;
		this.s = s;
		this.b = b;
		this.a = a;
	}
	
	public HSBColor(float h, float s, float b){
		this.h = h;
		this.s = s;
		this.b = b;
		this.a = 1f;
	}
	
	public HSBColor(Color col){
		HSBColor temp = FromColor(col);
		h = temp.h;
		s = temp.s;
		b = temp.b;
		a = temp.a;
	}
	
	public static HSBColor FromColor(Color color){
		HSBColor ret = new HSBColor(0f, 0f, 0f, color.a);
		
		float r = color.r;
		float g = color.g;
		float b = color.b;
		
		float max = Mathf.Max(r, Mathf.Max(g, b));
		
		// Black returns hue, saturation and brightness of zero with the source alpha, and never
		// divides by max.
		if (max <= 0) {
			return ret;
		}
		
		float min = Mathf.Min(r, Mathf.Min(g, b));
		float dif = max - min;
		
		// Hue is found in degrees from whichever channel is largest. For (1, 0.5, 0): max=1,
		// dif=1, red wins with b<=g, so h=30 degrees, stored as 0.0833, with s=1 and b=1.
		if (max > min) {
			if (g == max) {
				ret.h = (b - r) / dif * 60f + 120f;
			}else if (b == max) {
				ret.h = (r - g) / dif * 60f + 240f;
			}else if (b > g) {
				ret.h = (g - b) / dif * 60f + 360f;
			}else {
				ret.h = (g - b) / dif * 60f;
			}
			if (ret.h < 0) {
				ret.h = ret.h + 360f;
			}
		}else {
			ret.h = 0;
		}
		
		ret.h *= 1f/360f;
		ret.s = (dif / max) * 1f;
		ret.b = max;
		
		return ret;
	}
	
	public static Color ToColor(HSBColor hsbColor){
		float r = hsbColor.b;
		float g = hsbColor.b;
		float b = hsbColor.b;
		if (hsbColor.s != 0) {
			float max = hsbColor.b;
			float dif = hsbColor.b * hsbColor.s;
			float min = hsbColor.b - dif;
			
			// Hue picks one of six 60-degree sectors. For h=0.0833 (30 degrees), s=1, b=1: min=0
			// and dif=1, giving (1, 0.5, 0), the reverse of FromColor.
			float h = hsbColor.h * 360f;
			
			if (h < 60f) {
				r = max;
				g = h * dif / 60f + min;
				b = min;
			}else if (h < 120f) {
				r = -(h - 120f) * dif / 60f + min;
				g = max;
				b = min;
			}else if (h < 180f) {
				r = min;
				g = max;
				b = (h - 120f) * dif / 60f + min;
			}else if (h < 240f) {
				r = min;
				g = -(h - 240f) * dif / 60f + min;
				b = max;
			}else if (h < 300f) {
				r = (h - 240f) * dif / 60f + min;
				g = min;
				b = max;
			}else if (h <= 360f) {
				r = max;
				g = min;
				b = -(h - 360f) * dif / 60 + min;
			}else {
				r = 0;
				g = 0;
				b = 0;
			}
		}
		
		return new Color(Mathf.Clamp01(r),Mathf.Clamp01(g),Mathf.Clamp01(b),hsbColor.a);
	}
	
	public Color ToColor(){
		return ToColor(this);
	}
	
	public override string ToString ()
	{
		return "H:" + h + " S:" + s + " B:" + b + " A:" + a;
	}
	
	/// <summary>
	/// Outside the special cases, hue moves along the shorter arc via LerpAngle, and saturation,
	/// brightness and alpha are blended linearly.
	/// </summary>
	public static HSBColor Lerp(HSBColor a, HSBColor b, float t)
	{
		float h,s;
		
		//check special case were a or b is black
		if(a.b == 0){
			//a is black, so just use b's hue and saturation
			h = b.h;
			s = b.s;
		}else if(b.b == 0){
			//b is black, so just use a's hue and saturation
			h = a.h;
			s = a.s;
		}else{
			// normal case
			// Check for h being negative is done via repeated additions as the % operator does not seem to work correctly for negative values
			if(a.s == 0){
				h = b.h;
			}else if(b.s == 0){
				h = a.h;
			}else {
				// Hue needs to be handled specially since it is in degrees
				float h2 = Mathf.LerpAngle(a.h * 360f , b.h * 360f, t);
				
				while( h2 < 0 )
					h2 += 360f;
				while( h2 > 360f )
					h2 -=360f;
				
				h = h2 / 360f;
			}
			
			s = Mathf.Lerp(a.s,b.s,t);
		}
		
		return new HSBColor(h,s,Mathf.Lerp(a.b,b.b,t),Mathf.Lerp(a.a,b.a,t));
	}
	
}
}

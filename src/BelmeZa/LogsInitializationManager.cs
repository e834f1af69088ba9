/*
 * Describes engine objects as indented, brace-wrapped text for logs, applies a log configuration
 * when a manager wakes, and destroys objects in a way that suits both the editor and a player.
 * Each FullDescription wraps the body built by its matching PartialDescription in braces, one tab
 * deeper. The GameObject and Transform bodies call back into FullDescription, so describing one
 * GameObject walks its transform and every child below it. Null or destroyed objects give a
 * one-line placeholder naming the overload's type.
 */
using System;
using UnityEngine;

namespace BelmeZa
{
	/// <summary>
	/// A marker with no members, allowed once per class and not passed on to subclasses.
	/// </summary>
	[AttributeUsage(AttributeTargets.Class, AllowMultiple=false, Inherited=false)]
	public class LogsConfigAttribute : Attribute
	{
	}

	[AllalorManager]
	internal class LogsInitializationManager : MonoBehaviour
	{
		public UnityEditorConfigurator m_LogsConfiguration;

		/// <summary>
		/// Applies the assigned configuration when the component wakes; with none assigned, logging
		/// is left as it was.
		/// </summary>
		private void Awake()
		{
			if (m_LogsConfiguration != null)
			{
				Debug.LoadConfig(m_LogsConfiguration);
			}
		}
	}

	public static class UnityEngineObjectExtensions
	{
		#region FullDescription(UnityEngine.Object)
		/// <summary>
		/// Unity's overloaded equality makes a destroyed object compare equal to null, so it is
		/// described as null too. At level 0 the result is "{", the tab-indented body, then "}" on
		/// its own line.
		/// </summary>
		public static string FullDescription(this UnityEngine.Object aObj, int aIndentLevel = 0)
		{
			if (aObj == null)
			{
				return string.Format("{{({0}) null}}", typeof(UnityEngine.Object));
			}

			return string.Format("{{\n{1}\n{0}}}",
							 Indentation(aIndentLevel),
							 PartialDescription(aObj, aIndentLevel + 1));
		}

		private static string PartialDescription(this UnityEngine.Object aObj, int aIndentLevel = 0)
		{
			if (aObj == null)
			{
				return string.Format("({0}) null", typeof(UnityEngine.Object));
			}

			// The instance ID is printed twice, in decimal and as eight hex digits; a negative ID
			// shows its two's-complement form in hex.
			return string.Format(
				"{0}name: \"{1}\",\n{0}type: {2},\n{0}instanceID: {3} (0x{3:X8}),\n{0}hideFlags: {4}",
				Indentation(aIndentLevel),
				aObj.name,
				aObj.GetType(),
				aObj.GetInstanceID(),
				aObj.hideFlags);
		}
		#endregion
		#region FullDescription(UnityEngine.GameObject)
		public static string FullDescription(this UnityEngine.GameObject aGmObj, int aIndentLevel = 0)
		{
			if (aGmObj == null)
			{
				return string.Format("{{({0}) null}}", typeof(UnityEngine.GameObject));
			}

			return string.Format("{{\n{1}\n{0}}}",
				Indentation(aIndentLevel),
				PartialDescription(aGmObj, aIndentLevel + 1));
		}

		private static string PartialDescription(this UnityEngine.GameObject aGmObj, int aIndentLevel = 0)
		{
			if (aGmObj == null)
			{
				return string.Format("({0}) null", typeof(UnityEngine.GameObject));
			}

			var pComponents = aGmObj.GetComponents<Component>();
			string[] pAllComponetsByFullDescription;
			if (pComponents != null)
			{
				pAllComponetsByFullDescription = new string[pComponents.Length];
				for (var i = 0; i < pComponents.Length; i++)
				{
					// The array's element type is Component, so each entry uses the Component
					// overload and shows only the Object fields, even the Transform already
					// detailed under transform.
					pAllComponetsByFullDescription[i] = FullDescription(pComponents[i], aIndentLevel + 1);
				}
			}
			else
			{
				pAllComponetsByFullDescription = new string[0];
			}


			// The first component gets Indentation(1) after the level's own tabs, and later ones
			// get level + 1 tabs after each separator, so all entries line up one level deeper.
			return string.Format(
				"{1},\n{0}activeInHierarchy: {2},\n{0}activeSelf: {3},\n{0}isStatic:{4},\n{0}layer: {5},\n{0}tag: \"{6}\",\n{0}transform: {7}\n{0}Components: [\n{0}{8}\n{0}]",
				Indentation(aIndentLevel),
				PartialDescription(((UnityEngine.Object)aGmObj), aIndentLevel),
				aGmObj.activeInHierarchy,
				aGmObj.activeSelf,
				aGmObj.isStatic,
				aGmObj.layer,
				aGmObj.tag,
				FullDescription(aGmObj.transform, aIndentLevel),
				Indentation(1) + string.Join(",\n" + Indentation(aIndentLevel + 1), pAllComponetsByFullDescription));
		}
		#endregion
		#region FullDescription(UnityEngine.Component)
		public static string FullDescription(this UnityEngine.Component aCmp, int aIndentLevel = 0)
		{
			if (aCmp == null)
			{
				return string.Format("{{({0}) null}}", typeof(UnityEngine.Component));
			}

			return string.Format("{{\n{1}\n{0}}}",
				Indentation(aIndentLevel),
				PartialDescription(aCmp, aIndentLevel + 1));
		}

		private static string PartialDescription(this UnityEngine.Component aCmp, int aIndentLevel = 0)
		{
			if (aCmp == null)
			{
				return string.Format("({0}) null", typeof(UnityEngine.Component));
			}

			return PartialDescription(((UnityEngine.Object)aCmp), aIndentLevel);
		}
		#endregion
		#region FullDescription(UnityEngine.Transform)
		public static string FullDescription(this UnityEngine.Transform aTrn, int aIndentLevel = 0)
		{
			if (aTrn == null)
			{
				return string.Format("{{({0}) null}}", typeof(UnityEngine.Transform));
			}

			return string.Format("{{\n{1}\n{0}}}",
				Indentation(aIndentLevel),
				PartialDescription(aTrn, aIndentLevel + 1));
		}

		private static string PartialDescription(this UnityEngine.Transform aTrn, int aIndentLevel = 0)
		{
			if (aTrn == null)
			{
				return string.Format("({0}) null", typeof(UnityEngine.Transform));
			}

			var pAllChildrenByFullDescription = new string[aTrn.childCount];
			for (var i = 0; i < pAllChildrenByFullDescription.Length; i++)
			{
				// Children are described as whole GameObjects, so the recursion reaches every
				// descendant of the transform.
				pAllChildrenByFullDescription[i] = FullDescription(aTrn.GetChild(i).gameObject, aIndentLevel + 1);
			}

			return string.Format(
				"{1},\n{0}localPosition: {3}; position: {4}\n{0}localEulerAngles: {5}; eulerAngles: {6}\n{0}localScale: {7}; lossyScale: {8}\n{0}Children: [\n{0}{2}\n{0}]",
				Indentation(aIndentLevel),
				PartialDescription(((UnityEngine.Component)aTrn), aIndentLevel),
				Indentation(1) + string.Join(",\n" + Indentation(aIndentLevel + 1), pAllChildrenByFullDescription),
				aTrn.localPosition,
				aTrn.position,
				aTrn.localEulerAngles,
				aTrn.eulerAngles,
				aTrn.localScale,
				aTrn.lossyScale);
		}
		#endregion

		private static string Indentation(int aLevel)
		{
			return new string('\t', aLevel);
		}

		public static void Destroy(this UnityEngine.Object aObject)
		{
			// Object.Destroy is not allowed outside play mode, so anywhere in the editor, play
			// mode included, the object is destroyed at once rather than at the end of the frame.
			if (UnityEngine.Application.isEditor)
				UnityEngine.Object.DestroyImmediate(aObject);
			else
				UnityEngine.Object.Destroy(aObject);
		}
	}

	public interface ILogsConfig
	{
		void Initialize();
	}
}

/*
 * Base class for log4net object renderers that checks arguments and object type before handing the
 * work to a subclass. RenderObject throws on a null map or writer and writes log4net's null text
 * for a null object. When ValidateRenderedType rejects the object, it writes a notice line and
 * falls back to the default renderer. Only accepted objects reach DoRenderObject.
 */
using log4net.ObjectRenderer;

using System.IO;

using log4net.Util;

namespace BelmeZa {
	public abstract class ObjectRendererSkeleton : IObjectRenderer {
		
		private static readonly System.Type mDeclaringType = typeof(ObjectRendererSkeleton);

		public ObjectRendererSkeleton() {
		}

		#region Implementation of IObjectRenderer
		void IObjectRenderer.RenderObject(RendererMap aRendererMap, object aObj, TextWriter aWriter) {
			if(null == aRendererMap) {
				throw new System.ArgumentNullException("aRendererMap");
			}
			if(null == aWriter) {
				throw new System.ArgumentNullException("aWriter");
			}
			if(null == aObj) {
				aWriter.Write(SystemInfo.NullText);
			} else if(!ValidateRenderedType(aObj)) {
				aWriter.WriteLine("{0} can't render an object of type {1}. Using default renderer instead:", GetType(), aObj.GetType());
				RendererMap.DefaultRenderer.RenderObject(aRendererMap, aObj, aWriter);
			} else {
				// A rendering error is logged through LogLog and swallowed, so any partial output
				// already written stays in the writer.
				try {
					DoRenderObject(aRendererMap, aObj, aWriter);
				} catch(System.Exception exp) {
					LogLog.Error(mDeclaringType, "ObjectRendererSkeleton: Rendering error on object [" + aObj+ "].", exp);
				}
			}
		}
		#endregion

		protected abstract bool ValidateRenderedType(object aObj);

		protected abstract void DoRenderObject(RendererMap aRendererMap, object aObj, TextWriter aWriter);
	}
}

/*
 * log4net renderer that prints a LogMessageWithContext as its message alone, using whatever
 * renderer the map holds for the message's own type.
 */
using log4net.ObjectRenderer;

using System.IO;

using UnityEngine;

namespace BelmeZa {
	public sealed class LogMessageWithContextRenderer : ObjectRendererSkeleton {

		public LogMessageWithContextRenderer() {
		}

		protected override bool ValidateRenderedType(object aObj) {
			return aObj is LogMessageWithContext;
		}

		protected override void DoRenderObject(RendererMap aRendererMap, object aObj, TextWriter aWriter) {
			// The cast cannot fail, because the base class calls this only after
			// ValidateRenderedType has accepted the object.
			LogMessageWithContext lLogMessageWithContext = (LogMessageWithContext) aObj;
			object lMessage = lLogMessageWithContext.Message;
			aRendererMap.FindAndRender(lMessage, aWriter);
		}
	}
}

/*
 * Pairs a log message with a Unity object; ToString yields only the message's text, never the
 * context.
 */
using UnityEngine;

namespace BelmeZa {
	public class LogMessageWithContext {
		
		public object Message { get; set; }
		/// <summary>
		/// This is UnityEngine.Object, brought in by the using directive.
		/// </summary>
		public Object Context { get; set; }

		public LogMessageWithContext() {
		}
		
		public LogMessageWithContext(object aMessage, Object aContext) {
			this.Message = aMessage;
			this.Context = aContext;
		}
		
		public override string ToString() {
			return Message.ToString();
		}
	}
}

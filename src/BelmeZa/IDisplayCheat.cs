using System.Collections.Generic;

namespace BelmeZa
{
	/// <summary>
	/// A cheat panel the manager finds on its screen instance: it receives the entries to show,
	/// then is shown, and is hidden before the instance is destroyed.
	/// </summary>
	public interface IDisplayCheat
	{
		/// <summary>
		/// Hands the panel the entries to show (copies made by the manager, whose value arrays are
		/// shared with the stored entries).
		/// </summary>
		void SetContent(List<AbstractCheatManager.MethodCheat> aMethods);

		/// <summary>
		/// Shows the panel.
		/// </summary>
		void ShowContent();

		/// <summary>
		/// Hides the panel.
		/// </summary>
		void HideContent();
	}
}

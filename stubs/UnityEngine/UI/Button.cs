// Engine stand-in (Unity UI): a selectable control; only its selection states are called.
namespace UnityEngine.UI
{
	/// <summary>
	/// A control that is clicked.
	/// </summary>
	public partial class Button : Selectable
	{
	}
}

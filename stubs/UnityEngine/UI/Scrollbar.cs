// Engine stand-in (Unity UI): a selectable control; only its selection states are called.
namespace UnityEngine.UI
{
	/// <summary>
	/// A control that scrolls a view.
	/// </summary>
	public partial class Scrollbar : Selectable
	{
	}
}

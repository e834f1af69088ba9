// Engine stand-in (Unity UI): a selectable control; only its selection states are called.
namespace UnityEngine.UI
{
	/// <summary>
	/// A control that is switched on and off.
	/// </summary>
	public partial class Toggle : Selectable
	{
	}
}

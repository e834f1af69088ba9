// Engine stand-in (Unity UI): a selectable control; only its selection states are called.
namespace UnityEngine.UI
{
	/// <summary>
	/// A control that picks a value along a track.
	/// </summary>
	public partial class Slider : Selectable
	{
	}
}

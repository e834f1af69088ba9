// Engine stand-in (Unity): the transform of UI objects (no layout here).
namespace UnityEngine
{
	public class RectTransform : Transform
	{
	}
}

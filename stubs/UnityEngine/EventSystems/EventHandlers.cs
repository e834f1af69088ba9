// Engine stand-in (Unity UI): the handler interfaces the event system calls.
namespace UnityEngine.EventSystems
{
	public interface IPointerEnterHandler
	{
		void OnPointerEnter(PointerEventData aEventData);
	}

	public interface IPointerExitHandler
	{
		void OnPointerExit(PointerEventData aEventData);
	}

	public interface IPointerDownHandler
	{
		void OnPointerDown(PointerEventData aEventData);
	}

	public interface IPointerUpHandler
	{
		void OnPointerUp(PointerEventData aEventData);
	}

	public interface ISelectHandler
	{
		void OnSelect(BaseEventData aEventData);
	}

	public interface IDeselectHandler
	{
		void OnDeselect(BaseEventData aEventData);
	}

	public interface IMoveHandler
	{
		void OnMove(AxisEventData aEventData);
	}

	public interface ISubmitHandler
	{
		void OnSubmit(BaseEventData aEventData);
	}

	public interface ICancelHandler
	{
		void OnCancel(BaseEventData aEventData);
	}
}

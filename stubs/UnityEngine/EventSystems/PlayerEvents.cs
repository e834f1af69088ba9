// Engine stand-in (Unity UI): the host's entry to the event system, in place of an input module.
using UnityEngine.EventSystems;

namespace UnityEngine
{
	/// <summary>
	/// Sends UI events at once, as an input module would: Submit, Cancel and Move go to the
	/// handlers of the selected object (EventSystem.current) or of the given one; pointer events go
	/// to the first object up the given one's parents that handles them (enter and exit to every
	/// one of them).
	/// </summary>
	public static partial class Player
	{
		public static void Submit()
		{
			Submit(SelectedGameObject());
		}

		public static void Submit(GameObject aTarget)
		{
			BaseEventData lData = new BaseEventData();
			EventRouter.Execute<ISubmitHandler>(aTarget, aHandler => aHandler.OnSubmit(lData));
		}

		public static void Cancel()
		{
			Cancel(SelectedGameObject());
		}

		public static void Cancel(GameObject aTarget)
		{
			BaseEventData lData = new BaseEventData();
			EventRouter.Execute<ICancelHandler>(aTarget, aHandler => aHandler.OnCancel(lData));
		}

		public static void Move(MoveDirection aDirection)
		{
			Move(SelectedGameObject(), aDirection);
		}

		/// <summary>
		/// A move of one full step in the direction (moveVector and moveDir both set).
		/// </summary>
		public static void Move(GameObject aTarget, MoveDirection aDirection)
		{
			AxisEventData lData = new AxisEventData();
			lData.moveDir = aDirection;
			switch (aDirection)
			{
				case MoveDirection.Left: lData.moveVector = new Vector2(-1f, 0f); break;
				case MoveDirection.Right: lData.moveVector = new Vector2(1f, 0f); break;
				case MoveDirection.Up: lData.moveVector = new Vector2(0f, 1f); break;
				case MoveDirection.Down: lData.moveVector = new Vector2(0f, -1f); break;
			}
			EventRouter.Execute<IMoveHandler>(aTarget, aHandler => aHandler.OnMove(lData));
		}

		public static void PointerEnter(GameObject aTarget)
		{
			PointerEventData lData = new PointerEventData();
			for (Transform lCurrent = aTarget != null ? aTarget.transform : null; lCurrent != null; lCurrent = lCurrent.parent)
			{
				EventRouter.Execute<IPointerEnterHandler>(lCurrent.gameObject, aHandler => aHandler.OnPointerEnter(lData));
			}
		}

		public static void PointerExit(GameObject aTarget)
		{
			PointerEventData lData = new PointerEventData();
			for (Transform lCurrent = aTarget != null ? aTarget.transform : null; lCurrent != null; lCurrent = lCurrent.parent)
			{
				EventRouter.Execute<IPointerExitHandler>(lCurrent.gameObject, aHandler => aHandler.OnPointerExit(lData));
			}
		}

		public static void PointerDown(GameObject aTarget)
		{
			PointerEventData lData = new PointerEventData();
			EventRouter.ExecuteHierarchy<IPointerDownHandler>(aTarget, aHandler => aHandler.OnPointerDown(lData));
		}

		public static void PointerUp(GameObject aTarget)
		{
			PointerEventData lData = new PointerEventData();
			EventRouter.ExecuteHierarchy<IPointerUpHandler>(aTarget, aHandler => aHandler.OnPointerUp(lData));
		}

		private static GameObject SelectedGameObject()
		{
			return EventSystem.current != null ? EventSystem.current.currentSelectedGameObject : null;
		}
	}
}

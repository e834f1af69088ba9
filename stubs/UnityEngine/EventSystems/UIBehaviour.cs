// Engine stand-in (Unity UI): base of the UI components, with the lifecycle messages as virtual methods.
namespace UnityEngine.EventSystems
{
	/// <summary>
	/// A behaviour whose messages the UI types override; the frame loop calls them by name.
	/// </summary>
	public abstract partial class UIBehaviour : MonoBehaviour
	{
		protected virtual void Awake()
		{
		}

		protected virtual void OnEnable()
		{
		}

		protected virtual void Start()
		{
		}

		protected virtual void OnDisable()
		{
		}

		protected virtual void OnDestroy()
		{
		}

		/// <summary>
		/// True while the component is enabled on an object active in the hierarchy.
		/// </summary>
		public virtual bool IsActive()
		{
			return isActiveAndEnabled;
		}

		/// <summary>
		/// True once the component has been destroyed (the engine's null check).
		/// </summary>
		public bool IsDestroyed()
		{
			return this == null;
		}
	}
}

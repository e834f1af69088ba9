// Engine stand-in (Unity): the host's entry points — the scene, the frame loop, coroutines, Invoke and destroy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	/// <summary>
	/// What the Unity player does for the scripts: the host (examples/Player, tests) builds a scene in code and runs
	/// frames here. One process-wide scene; Reset gives a fresh one.
	/// </summary>
	public static partial class Player
	{
		internal sealed class PendingInvoke
		{
			internal MonoBehaviour m_Target;
			internal string m_Method;
			internal float m_Time;
		}

		internal static readonly List<GameObject> s_GameObjects = new List<GameObject>();
		internal static readonly List<MonoBehaviour> s_Behaviours = new List<MonoBehaviour>();
		internal static readonly List<Object> s_PendingDestroy = new List<Object>();
		internal static readonly List<Coroutine> s_Coroutines = new List<Coroutine>();
		internal static readonly List<PendingInvoke> s_Invokes = new List<PendingInvoke>();
		static readonly Dictionary<KeyValuePair<Type, string>, MethodInfo> s_Messages = new Dictionary<KeyValuePair<Type, string>, MethodInfo>();

		#region Host entries

		/// <summary>One frame: Start, Update, Invoke timers, coroutines, LateUpdate, the OnGUI passes, then deferred destroys.</summary>
		public static void Frame()
		{
			Input.BeginFrame();
			Time.Advance();
			foreach (MonoBehaviour lBehaviour in s_Behaviours.ToArray())
			{
				if (lBehaviour.m_Running && !lBehaviour.m_Started && !lBehaviour.m_Destroyed)
				{
					lBehaviour.m_Started = true;
					SendMessage(lBehaviour, "Start");
				}
			}
			// Only Update and LateUpdate go out each frame; unlike the Unity player, no
			// FixedUpdate is ever sent, and Broadcast("FixedUpdate") would also reach behaviours
			// that have not had Start yet.
			SendToRunning("Update");
			foreach (PendingInvoke lInvoke in s_Invokes.ToArray())
			{
				if (lInvoke.m_Time <= Time.time + 1e-4f)
				{
					s_Invokes.Remove(lInvoke);
					if (!lInvoke.m_Target.m_Destroyed)
					{
						SendMessage(lInvoke.m_Target, lInvoke.m_Method);
					}
				}
			}
			foreach (Coroutine lRoutine in s_Coroutines.ToArray())
			{
				if (!lRoutine.m_Done && IsReady(lRoutine))
				{
					Step(lRoutine);
				}
			}
			s_Coroutines.RemoveAll(aRoutine => aRoutine.m_Done);
			SendToRunning("LateUpdate");
			GUI.RunPasses();
			while (s_PendingDestroy.Count > 0)
			{
				Object lObject = s_PendingDestroy[0];
				s_PendingDestroy.RemoveAt(0);
				DestroyNow(lObject);
			}
		}

		public static void Run(int aFrames)
		{
			for (int i = 0; i < aFrames; i++)
			{
				Frame();
			}
		}

		/// <summary>Runs frames until aDone is true (checked before each frame); false when maxFrames ran out.</summary>
		public static bool RunUntil(Func<bool> aDone, int aMaxFrames = 1000)
		{
			for (int i = 0; i < aMaxFrames; i++)
			{
				if (aDone())
				{
					return true;
				}
				Frame();
			}
			return aDone();
		}

		/// <summary>A fresh scene: destroys every live object, clears timers, coroutines, assets, input and time.</summary>
		public static void Reset()
		{
			// Destroys every root object with its children, including any passed to
			// DontDestroyOnLoad, which does nothing in this stub; a Unity scene load would keep
			// those.
			foreach (GameObject lObject in s_GameObjects.ToArray())
			{
				if (lObject.m_Transform.m_Parent == null)
				{
					DestroyNow(lObject);
				}
			}
			s_GameObjects.Clear();
			s_Behaviours.Clear();
			s_PendingDestroy.Clear();
			s_Coroutines.Clear();
			s_Invokes.Clear();
			Resources.s_Assets.Clear();
			Resources.s_Loaded.Clear();
			Input.Clear();
			GUI.Clear();
			Time.Clear();
			// Every Reset brings the screen back to 1280 by 720 at 96 dpi, whatever SetScreen set
			// before; the Unity player reports the real display.
			SetScreen(1280, 720, 96f);
		}

		/// <summary>A GameObject that is an asset: not in the scene, gets no messages; Instantiate clones it.</summary>
		public static GameObject CreatePrefab(string aName)
		{
			GameObject lPrefab = new GameObject(aName);
			lPrefab.m_IsAsset = true;
			s_GameObjects.Remove(lPrefab);
			return lPrefab;
		}

		/// <summary>What Resources.Load(aPath) finds.</summary>
		public static void RegisterAsset(string aPath, Object aAsset)
		{
			Resources.s_Assets[aPath] = aAsset;
			Resources.s_Loaded.Remove(aAsset);
		}

		/// <summary>Held down from the next frame on.</summary>
		public static void PressKey(KeyCode aKey)
		{
			Input.s_Pending.Add(new KeyValuePair<KeyCode, bool>(aKey, true));
		}

		/// <summary>Released from the next frame on.</summary>
		public static void ReleaseKey(KeyCode aKey)
		{
			Input.s_Pending.Add(new KeyValuePair<KeyCode, bool>(aKey, false));
		}

		#endregion

		#region Messages and lifecycle

		/// <summary>The most-derived method of that name and parameter count (any visibility, walking base classes), or null.</summary>
		internal static MethodInfo FindMessage(Type aType, string aName, int aParameters = 0)
		{
			KeyValuePair<Type, string> lKey = new KeyValuePair<Type, string>(aType, aName + "/" + aParameters);
			MethodInfo lMethod;
			if (!s_Messages.TryGetValue(lKey, out lMethod))
			{
				for (Type lType = aType; lType != null && lMethod == null; lType = lType.BaseType)
				{
					foreach (MethodInfo lCandidate in lType.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					{
						if (lCandidate.Name == aName && lCandidate.GetParameters().Length == aParameters && !lCandidate.ContainsGenericParameters)
						{
							lMethod = lCandidate;
							break;
						}
					}
				}
				s_Messages[lKey] = lMethod;
			}
			return lMethod;
		}

		/// <summary>Calls the message if the behaviour has it; an exception is logged, as the engine does.</summary>
		internal static void SendMessage(MonoBehaviour aTarget, string aName, params object[] aArgs)
		{
			MethodInfo lMethod = FindMessage(aTarget.GetType(), aName, aArgs.Length);
			if (lMethod == null)
			{
				return;
			}
			try
			{
				lMethod.Invoke(aTarget, aArgs);
			}
			catch (TargetInvocationException lError)
			{
				Debug.LogException(lError.InnerException, aTarget);
			}
		}

		static void SendToRunning(string aName, params object[] aArgs)
		{
			foreach (MonoBehaviour lBehaviour in s_Behaviours.ToArray())
			{
				if (lBehaviour.m_Running && lBehaviour.m_Started && !lBehaviour.m_Destroyed)
				{
					SendMessage(lBehaviour, aName, aArgs);
				}
			}
		}

		/// <summary>Sends a message with arguments (e.g. OnApplicationFocus(true), OnApplicationQuit) to every running behaviour.</summary>
		public static void Broadcast(string aMessage, params object[] aArgs)
		{
			foreach (MonoBehaviour lBehaviour in s_Behaviours.ToArray())
			{
				if (lBehaviour.m_Running && !lBehaviour.m_Destroyed)
				{
					SendMessage(lBehaviour, aMessage, aArgs);
				}
			}
		}

		/// <summary>Awake once, then OnEnable when enabled.</summary>
		internal static void Activate(Component aComponent)
		{
			MonoBehaviour lScript = aComponent as MonoBehaviour;
			if (!aComponent.m_Awoken)
			{
				aComponent.m_Awoken = true;
				if (lScript != null)
				{
					SendMessage(lScript, "Awake");
				}
			}
			Behaviour lBehaviour = aComponent as Behaviour;
			if (lBehaviour != null && !lBehaviour.m_Destroyed && lBehaviour.m_Enabled && !lBehaviour.m_Running && lBehaviour.m_GameObject.IsLive)
			{
				lBehaviour.m_Running = true;
				if (lScript != null)
				{
					SendMessage(lScript, "OnEnable");
				}
			}
		}

		internal static void Deactivate(Component aComponent)
		{
			Behaviour lBehaviour = aComponent as Behaviour;
			if (lBehaviour != null && lBehaviour.m_Running)
			{
				lBehaviour.m_Running = false;
				if (lBehaviour is MonoBehaviour)
				{
					SendMessage((MonoBehaviour)lBehaviour, "OnDisable");
				}
			}
		}

		/// <summary>The hierarchy under aObject became live (Awake, OnEnable) or stopped being live (OnDisable, coroutines stop).</summary>
		internal static void SetHierarchyLive(GameObject aObject, bool aLive)
		{
			if (aLive)
			{
				foreach (Component lComponent in aObject.m_Components.ToArray())
				{
					if (aObject.IsLive)
					{
						Activate(lComponent);
					}
				}
			}
			foreach (Transform lChild in aObject.m_Transform.m_Children.ToArray())
			{
				if (lChild.m_GameObject.m_ActiveSelf)
				{
					SetHierarchyLive(lChild.m_GameObject, aLive);
				}
			}
			if (!aLive)
			{
				foreach (Component lComponent in aObject.m_Components.ToArray())
				{
					Deactivate(lComponent);
					if (lComponent is MonoBehaviour)
					{
						StopCoroutines((MonoBehaviour)lComponent);
					}
				}
			}
		}

		internal static void DestroyNow(Object aObject)
		{
			if (Object.IsNull(aObject))
			{
				return;
			}
			GameObject lObject = aObject as GameObject;
			if (lObject != null)
			{
				if (lObject.IsLive)
				{
					SetHierarchyLive(lObject, false);
				}
				DestroyTree(lObject);
				if (lObject.m_Transform.m_Parent != null)
				{
					lObject.m_Transform.m_Parent.m_Children.Remove(lObject.m_Transform);
				}
				return;
			}
			if (aObject is Transform)
			{
				Debug.LogError("Destroying the transform component is not allowed.");
				return;
			}
			Component lComponent = aObject as Component;
			if (lComponent != null)
			{
				DestroyComponent(lComponent);
				lComponent.m_GameObject.m_Components.Remove(lComponent);
				return;
			}
			aObject.m_Destroyed = true;
		}

		static void DestroyTree(GameObject aObject)
		{
			foreach (Component lComponent in aObject.m_Components.ToArray())
			{
				if (!(lComponent is Transform))
				{
					DestroyComponent(lComponent);
				}
			}
			aObject.m_Transform.m_Destroyed = true;
			aObject.m_Destroyed = true;
			s_GameObjects.Remove(aObject);
			foreach (Transform lChild in aObject.m_Transform.m_Children.ToArray())
			{
				DestroyTree(lChild.m_GameObject);
			}
		}

		static void DestroyComponent(Component aComponent)
		{
			Deactivate(aComponent);
			MonoBehaviour lScript = aComponent as MonoBehaviour;
			if (lScript != null)
			{
				StopCoroutines(lScript);
				if (lScript.m_Awoken)
				{
					SendMessage(lScript, "OnDestroy");
				}
				s_Behaviours.Remove(lScript);
			}
			aComponent.m_Destroyed = true;
		}

		#endregion

		#region Instantiate

		internal static Object Clone(Object aOriginal)
		{
			if (Object.IsNull(aOriginal))
			{
				throw new ArgumentException("The Object you want to instantiate is null.");
			}
			Dictionary<Object, Object> lMap = new Dictionary<Object, Object>();
			Component lComponent = aOriginal as Component;
			GameObject lOriginal = lComponent != null ? lComponent.m_GameObject : aOriginal as GameObject;
			if (lOriginal == null)
			{
				Object lCopy = (Object)Activator.CreateInstance(aOriginal.GetType(), true);
				lMap[aOriginal] = lCopy;
				Serialization.CopyFields(aOriginal, lCopy, lMap);
				lCopy.name = aOriginal.name + "(Clone)";
				return lCopy;
			}
			GameObject lClone = CloneTree(lOriginal, null, lMap);
			lClone.name = lOriginal.name + "(Clone)";
			foreach (KeyValuePair<Object, Object> lPair in lMap)
			{
				if (lPair.Key is Component && !(lPair.Key is Transform))
				{
					Serialization.CopyFields(lPair.Key, lPair.Value, lMap);
					Serialization.FillDefaults(lPair.Value, 0);
				}
			}
			if (lClone.IsLive)
			{
				SetHierarchyLive(lClone, true);
			}
			return lComponent != null ? lMap[lComponent] : lClone;
		}

		static GameObject CloneTree(GameObject aSource, Transform aParent, Dictionary<Object, Object> aMap)
		{
			GameObject lTarget = new GameObject(aSource.name);
			lTarget.m_ActiveSelf = aSource.m_ActiveSelf;
			lTarget.layer = aSource.layer;
			lTarget.tag = aSource.tag;
			lTarget.isStatic = aSource.isStatic;
			lTarget.hideFlags = aSource.hideFlags;
			if (aSource.m_Transform.GetType() != typeof(Transform))
			{
				lTarget.ReplaceTransform((Transform)Activator.CreateInstance(aSource.m_Transform.GetType(), true));
			}
			lTarget.m_Transform.CopyFrom(aSource.m_Transform);
			aMap[aSource] = lTarget;
			aMap[aSource.m_Transform] = lTarget.m_Transform;
			if (aParent != null)
			{
				lTarget.m_Transform.m_Parent = aParent;
				aParent.m_Children.Add(lTarget.m_Transform);
			}
			foreach (Component lComponent in aSource.m_Components)
			{
				if (lComponent is Transform)
				{
					continue;
				}
				Component lCopy = (Component)Activator.CreateInstance(lComponent.GetType(), true);
				lCopy.m_GameObject = lTarget;
				lTarget.m_Components.Add(lCopy);
				if (lCopy is Behaviour)
				{
					((Behaviour)lCopy).m_Enabled = ((Behaviour)lComponent).m_Enabled;
				}
				if (lCopy is MonoBehaviour)
				{
					s_Behaviours.Add((MonoBehaviour)lCopy);
				}
				aMap[lComponent] = lCopy;
			}
			foreach (Transform lChild in aSource.m_Transform.m_Children)
			{
				CloneTree(lChild.m_GameObject, lTarget.m_Transform, aMap);
			}
			return lTarget;
		}

		#endregion

		#region Coroutines

		internal static Coroutine StartCoroutine(MonoBehaviour aOwner, IEnumerator aRoutine)
		{
			if (aRoutine == null)
			{
				throw new NullReferenceException("routine is null");
			}
			Coroutine lRoutine = new Coroutine { m_Owner = aOwner, m_Routine = aRoutine };
			s_Coroutines.Add(lRoutine);
			Step(lRoutine);
			return lRoutine;
		}

		internal static void StopCoroutines(MonoBehaviour aOwner)
		{
			foreach (Coroutine lRoutine in s_Coroutines)
			{
				if (ReferenceEquals(lRoutine.m_Owner, aOwner))
				{
					lRoutine.m_Done = true;
				}
			}
		}

		static void Step(Coroutine aRoutine)
		{
			aRoutine.m_StepFrame = Time.frameCount;
			bool lMore;
			try
			{
				lMore = aRoutine.m_Routine.MoveNext();
			}
			catch (Exception lError)
			{
				Debug.LogException(lError, aRoutine.m_Owner);
				lMore = false;
			}
			if (!lMore)
			{
				aRoutine.m_Done = true;
			}
			if (aRoutine.m_Done)
			{
				return;
			}
			aRoutine.m_Current = aRoutine.m_Routine.Current;
			WaitForSeconds lWait = aRoutine.m_Current as WaitForSeconds;
			if (lWait != null)
			{
				aRoutine.m_WaitUntil = Time.s_Time + lWait.m_Seconds;
			}
			WaitForSecondsRealtime lRealtime = aRoutine.m_Current as WaitForSecondsRealtime;
			if (lRealtime != null)
			{
				aRoutine.m_WaitUntil = Time.s_UnscaledTime + lRealtime.m_Seconds;
			}
		}

		static bool IsReady(Coroutine aRoutine)
		{
			if (aRoutine.m_StepFrame >= Time.frameCount)
			{
				return false;
			}
			object lCurrent = aRoutine.m_Current;
			if (lCurrent is WaitForSeconds)
			{
				return Time.s_Time + 1e-6 >= aRoutine.m_WaitUntil;
			}
			if (lCurrent is WaitForSecondsRealtime)
			{
				return Time.s_UnscaledTime + 1e-6 >= aRoutine.m_WaitUntil;
			}
			if (lCurrent is Coroutine)
			{
				return ((Coroutine)lCurrent).m_Done;
			}
			if (lCurrent is AsyncOperation)
			{
				return ((AsyncOperation)lCurrent).isDone;
			}
			if (lCurrent is CustomYieldInstruction)
			{
				return !((CustomYieldInstruction)lCurrent).keepWaiting;
			}
			// Any other yielded value, null included, is ready on the next frame and resumes in
			// the coroutine step after Update, which is where Unity resumes null; a value Unity
			// resumes elsewhere, such as WaitForEndOfFrame after rendering, gets no such timing
			// here unless it is one of the types checked above.
			return true;
		}

		#endregion
	}
}

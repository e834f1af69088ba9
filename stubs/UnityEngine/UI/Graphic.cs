// Engine stand-in (Unity UI): base of the UI graphics; the mesh is rebuilt at once when dirty, nothing is drawn.
using System.Collections;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	/// <summary>
	/// A UI graphic: a colour and a mesh built through <see cref="OnPopulateMesh"/>.
	/// The mesh and the cross-faded tint go to the object's <see cref="CanvasRenderer"/>.
	/// </summary>
	public abstract partial class Graphic : UIBehaviour
	{
		/// <summary>
		/// The texture a graphic without one of its own would show; only set here, nothing is drawn.
		/// </summary>
		protected static Texture2D s_WhiteTexture;

		[SerializeField]
		private Color m_Color = new Color(1f, 1f, 1f, 1f);

		private CanvasRenderer m_CanvasRenderer;

		private Coroutine m_ColorTween;

		public virtual Color color
		{
			get { return m_Color; }
			set
			{
				if (m_Color.Equals(value))
				{
					return;
				}
				m_Color = value;
				SetVerticesDirty();
			}
		}

		public CanvasRenderer canvasRenderer
		{
			get
			{
				if (m_CanvasRenderer == null)
				{
					m_CanvasRenderer = GetComponent<CanvasRenderer>();
					if (m_CanvasRenderer == null)
					{
						m_CanvasRenderer = gameObject.AddComponent<CanvasRenderer>();
					}
				}
				return m_CanvasRenderer;
			}
		}

		public virtual void SetAllDirty()
		{
			SetVerticesDirty();
		}

		/// <summary>
		/// An active graphic rebuilds its mesh now; an inactive one when it is next enabled.
		/// </summary>
		public virtual void SetVerticesDirty()
		{
			if (IsActive())
			{
				Rebuild();
			}
		}

		protected override void OnEnable()
		{
			base.OnEnable();
			SetAllDirty();
		}

		protected override void OnDisable()
		{
			StopColorTween();
			base.OnDisable();
		}

		private void Rebuild()
		{
			VertexHelper lVertexHelper = new VertexHelper();
			OnPopulateMesh(lVertexHelper);
			canvasRenderer.SetVertices(lVertexHelper.ToList());
		}

		/// <summary>
		/// A quad of 100 x 100 units around the centre, in the graphic's colour, UVs 0..1.
		/// </summary>
		protected virtual void OnPopulateMesh(VertexHelper aVertexHelper)
		{
			AddQuad(aVertexHelper, new Rect(-50f, -50f, 100f, 100f), new Rect(0f, 0f, 1f, 1f));
		}

		/// <summary>
		/// Adds the four corners bottom-left, top-left, top-right, bottom-right.
		/// </summary>
		protected void AddQuad(VertexHelper aVertexHelper, Rect aPosition, Rect aUV)
		{
			aVertexHelper.Clear();
			AddVert(aVertexHelper, aPosition.x, aPosition.y, aUV.x, aUV.y);
			AddVert(aVertexHelper, aPosition.x, aPosition.y + aPosition.height, aUV.x, aUV.y + aUV.height);
			AddVert(aVertexHelper, aPosition.x + aPosition.width, aPosition.y + aPosition.height, aUV.x + aUV.width, aUV.y + aUV.height);
			AddVert(aVertexHelper, aPosition.x + aPosition.width, aPosition.y, aUV.x + aUV.width, aUV.y);
		}

		private void AddVert(VertexHelper aVertexHelper, float aX, float aY, float aU, float aV)
		{
			UIVertex lVertex = UIVertex.simpleVert;
			lVertex.position = new Vector3(aX, aY, 0f);
			lVertex.color = m_Color;
			lVertex.uv0 = new Vector2(aU, aV);
			aVertexHelper.AddVert(lVertex);
		}

		/// <summary>
		/// Fades the rendered tint to the colour over the duration (0 or an inactive graphic: at
		/// once); without aUseAlpha the alpha stays.
		/// </summary>
		public virtual void CrossFadeColor(Color aTargetColor, float aDuration, bool aIgnoreTimeScale, bool aUseAlpha)
		{
			StopColorTween();
			Color lStart = canvasRenderer.GetColor();
			if (!aUseAlpha)
			{
				aTargetColor.a = lStart.a;
			}
			if (aDuration <= 0f || !isActiveAndEnabled)
			{
				canvasRenderer.SetColor(aTargetColor);
				return;
			}
			m_ColorTween = StartCoroutine(ColorTween(lStart, aTargetColor, aDuration, aIgnoreTimeScale));
		}

		private void StopColorTween()
		{
			if (m_ColorTween != null)
			{
				StopCoroutine(m_ColorTween);
				m_ColorTween = null;
			}
		}

		private IEnumerator ColorTween(Color aFrom, Color aTo, float aDuration, bool aIgnoreTimeScale)
		{
			float lElapsed = 0f;
			while (lElapsed < aDuration)
			{
				yield return null;
				lElapsed += aIgnoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime;
				float lT = lElapsed < aDuration ? lElapsed / aDuration : 1f;
				canvasRenderer.SetColor(new Color(
					aFrom.r + (aTo.r - aFrom.r) * lT,
					aFrom.g + (aTo.g - aFrom.g) * lT,
					aFrom.b + (aTo.b - aFrom.b) * lT,
					aFrom.a + (aTo.a - aFrom.a) * lT));
			}
			m_ColorTween = null;
		}
	}
}

using System.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace DorreZo {
	public class FpsMeter : MonoBehaviour {
		public float frequency = 0.1f;
		Text text;
		void Start() {
			var canvas = gameObject.AddComponent<Canvas>();
			canvas.renderMode = RenderMode.ScreenSpaceOverlay;
			canvas.pixelPerfect = true;

			text = gameObject.AddComponent<Text>();
			text.font = Resources.GetBuiltinResource(typeof(Font), "Arial.ttf") as Font;

			StartCoroutine("FPS");
		}

		readonly float[] history = new float[1024];
		IEnumerator FPS() {
			// Built once with the starting value, so changing frequency later has no effect on the
			// interval.
			var wait = new WaitForSecondsRealtime(frequency);
			while (true) {
				int frameStart = Time.frameCount;
				float timeStart = Time.realtimeSinceStartup;
				yield return wait;
				// Real time, not scaled game time, so the readout stays correct and keeps coming
				// when Time.timeScale changes, even to 0. Example: 6 frames in 0.1 s reads 60 FPS.
				float time = Time.realtimeSinceStartup - timeStart;
				int frames = Time.frameCount - frameStart;
				text.text = Mathf.Round(frames / time * 100f) / 100f + " FPS";
			}
		}
	}
}

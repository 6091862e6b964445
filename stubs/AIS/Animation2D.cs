// Stand-in for the AIS framework's 2D tweens: from `delay` seconds after the call a transform's
// localPosition (linear) or localScale (scaling) moves from where it is then to `to`, arriving
// `endTime` seconds after the call. A hidden runner object advances them each frame.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace AIS
{
	/// <summary>The tween's easing; linear here.</summary>
	[Serializable]
	public class AISAnimationCurve
	{
		public float Evaluate(float t) { return t; }
	}

	public class Animation2D : MonoBehaviour
	{
		public enum AnimationMode { linear, scaling }

		class Tween
		{
			public Transform target;
			public Vector3 from, to;
			public bool scaling, begun;
			public float start, end;
			public AISAnimationCurve curve;
		}

		static List<Tween> tweens = new List<Tween>();
		static Animation2D runner;

		public static void DoAnimate(Transform target, Vector3 to, AnimationMode mode, bool flag, float delay, AISAnimationCurve curve, float endTime, Vector3 scale)
		{
			if (!runner)
				runner = new GameObject("Animation2D").AddComponent<Animation2D>();
			StopAndRemoveAllAnimations(target);
			tweens.Add(new Tween { target = target, to = to, scaling = mode == AnimationMode.scaling, start = Time.time + delay, end = Time.time + endTime, curve = curve });
		}

		/// <summary>Stops the transform's tweens where they stand.</summary>
		public static void StopAndRemoveAllAnimations(Transform target)
		{
			tweens.RemoveAll(t => t.target == target);
		}

		void Update()
		{
			foreach (Tween t in tweens.ToArray())
			{
				if (Time.time < t.start - 0.001f)
					continue;
				if (!t.begun)
				{
					t.begun = true;
					t.from = t.scaling ? t.target.localScale : t.target.localPosition;
				}
				float k = t.end - t.start <= 0f ? 1f : (Time.time - t.start) / (t.end - t.start);
				Vector3 v = Vector3.Lerp(t.from, t.to, t.curve == null ? k : t.curve.Evaluate(Mathf.Clamp01(k)));
				if (t.scaling)
					t.target.localScale = v;
				else
					t.target.localPosition = v;
				if (k >= 0.999f)
					tweens.Remove(t);
			}
		}
	}
}

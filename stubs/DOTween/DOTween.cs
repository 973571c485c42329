// Small working replacement for the DOTween tween library (not DOTween itself), written from the
// game's calls: each tween reads its start value when made, moves its target every frame by
// scaled time with its ease, and calls onComplete once at the end (never for endless loops). A
// hidden updater object in the engine loop advances them.
using System;
using System.Collections.Generic;
using DG.Tweening.Core;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

namespace DG.Tweening
{
	public delegate void TweenCallback();

	public enum Ease { OutQuad, Linear, InCubic, OutCubic, OutSine }

	public enum LoopType { Restart, Yoyo, Incremental }

	public enum RotateMode { Fast, LocalAxisAdd }

	public class Tweener
	{
		public TweenCallback onComplete;
		internal Object target;
		internal float[] from, to;
		internal Action<float[]> apply;
		internal float duration, elapsed;
		internal Ease ease = Ease.OutQuad;
		internal int loops = 1;
		internal LoopType loopType;
		internal bool paused, done;

		internal void Advance(float dt)
		{
			if (done || paused)
				return;
			if (!target)
			{
				done = true;
				return;
			}
			elapsed += dt;
			double total = loops < 0 ? double.MaxValue : (double)duration * loops;
			bool finished = duration <= 0 ? loops >= 0 : elapsed >= total;
			int k = finished ? Math.Max(loops, 1) - 1 : (int)(elapsed / duration);
			float t = finished ? 1 : (elapsed - k * duration) / duration;
			float e = loopType == LoopType.Yoyo && k % 2 == 1 ? Eval(1 - t) : Eval(t);
			int offset = loopType == LoopType.Incremental ? k : 0;
			var value = new float[from.Length];
			for (int i = 0; i < value.Length; i++)
				value[i] = from[i] + (to[i] - from[i]) * (offset + e);
			apply(value);
			if (finished)
			{
				done = true;
				onComplete?.Invoke();
			}
		}

		float Eval(float t)
		{
			switch (ease)
			{
				case Ease.Linear: return t;
				case Ease.InCubic: return t * t * t;
				case Ease.OutCubic: return 1 - (1 - t) * (1 - t) * (1 - t);
				case Ease.OutSine: return (float)Math.Sin(t * Math.PI / 2);
				default: return 1 - (1 - t) * (1 - t);
			}
		}
	}

	public static class DOTween
	{
		static DOTweenComponent updater;

		/// <summary>
		/// This takes the tween itself and pauses it. DOTween's own Pause takes a target or id and
		/// returns how many tweens it paused.
		/// </summary>
		public static void Pause(Tweener tween) { tween.Pause(); }

		/// <summary>
		/// Start values are read here, when the tween is made. DOTween itself reads them when the
		/// tween first starts, so changes made to the target in between count there but not here.
		/// </summary>
		internal static Tweener To(Object target, float[] from, float[] to, float duration, Action<float[]> apply)
		{
			if (!updater)
				updater = new GameObject("[DOTween]").AddComponent<DOTweenComponent>();
			var t = new Tweener { target = target, from = from, to = to, duration = duration, apply = apply };
			updater.tweens.Add(t);
			return t;
		}
	}

	public static class TweenSettingsExtensions
	{
		public static Tweener SetEase(this Tweener t, Ease ease)
		{
			t.ease = ease;
			return t;
		}

		// -1 loops forever.
		public static Tweener SetLoops(this Tweener t, int loops, LoopType loopType = LoopType.Restart)
		{
			t.loops = loops;
			t.loopType = loopType;
			return t;
		}

		// The end value is taken as an offset from the start value.
		public static Tweener SetRelative(this Tweener t)
		{
			for (int i = 0; i < t.to.Length; i++)
				t.to[i] += t.from[i];
			return t;
		}

		// Jumps to the given value and moves back to where the target was.
		public static Tweener From(this Tweener t)
		{
			(t.from, t.to) = (t.to, t.from);
			t.apply(t.from);
			return t;
		}

		public static Tweener OnComplete(this Tweener t, TweenCallback action)
		{
			t.onComplete = action;
			return t;
		}
	}

	public static class TweenExtensions
	{
		// A tween that was never made is let through, as a pause of nothing.
		public static Tweener Pause(this Tweener t)
		{
			if (t != null)
				t.paused = true;
			return t;
		}
	}

	public static class ShortcutExtensions
	{
		static float[] A(Vector3 v) { return new[] { v.x, v.y, v.z }; }
		static Vector3 V(float[] a) { return new Vector3(a[0], a[1], a[2]); }

		public static Tweener DOScale(this Transform t, Vector3 endValue, float duration)
		{
			return DOTween.To(t, A(t.localScale), A(endValue), duration, a => t.localScale = V(a));
		}

		public static Tweener DOScale(this Transform t, float endValue, float duration)
		{
			return t.DOScale(new Vector3(endValue, endValue, endValue), duration);
		}

		public static Tweener DOScaleX(this Transform t, float endValue, float duration)
		{
			return DOTween.To(t, new[] { t.localScale.x }, new[] { endValue }, duration,
				a => t.localScale = new Vector3(a[0], t.localScale.y, t.localScale.z));
		}

		public static Tweener DOScaleY(this Transform t, float endValue, float duration)
		{
			return DOTween.To(t, new[] { t.localScale.y }, new[] { endValue }, duration,
				a => t.localScale = new Vector3(t.localScale.x, a[0], t.localScale.z));
		}

		public static Tweener DOScaleZ(this Transform t, float endValue, float duration)
		{
			return DOTween.To(t, new[] { t.localScale.z }, new[] { endValue }, duration,
				a => t.localScale = new Vector3(t.localScale.x, t.localScale.y, a[0]));
		}

		public static Tweener DOMove(this Transform t, Vector3 endValue, float duration)
		{
			return DOTween.To(t, A(t.position), A(endValue), duration, a => t.position = V(a));
		}

		public static Tweener DOMoveY(this Transform t, float endValue, float duration)
		{
			return DOTween.To(t, new[] { t.position.y }, new[] { endValue }, duration,
				a => t.position = new Vector3(t.position.x, a[0], t.position.z));
		}

		public static Tweener DOLocalMoveY(this Transform t, float endValue, float duration)
		{
			return DOTween.To(t, new[] { t.localPosition.y }, new[] { endValue }, duration,
				a => t.localPosition = new Vector3(t.localPosition.x, a[0], t.localPosition.z));
		}

		// Fast: each angle takes the shorter way round.
		static float[] Nearest(Vector3 from, float[] to)
		{
			float[] f = A(from);
			for (int i = 0; i < 3; i++)
			{
				float d = (f[i] - to[i]) % 360;
				f[i] = to[i] + (d > 180 ? d - 360 : d < -180 ? d + 360 : d);
			}
			return f;
		}

		public static Tweener DORotate(this Transform t, Vector3 endValue, float duration)
		{
			float[] to = A(endValue);
			return DOTween.To(t, Nearest(t.eulerAngles, to), to, duration, a => t.eulerAngles = V(a));
		}

		public static Tweener DOLocalRotate(this Transform t, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
		{
			float[] to = A(endValue);
			if (mode == RotateMode.LocalAxisAdd)
			{
				Quaternion start = t.localRotation;
				return DOTween.To(t, new float[3], to, duration, a => t.localRotation = start * Quaternion.Euler(V(a)));
			}
			return DOTween.To(t, Nearest(t.localEulerAngles, to), to, duration, a => t.localEulerAngles = V(a));
		}

		public static Tweener DOFade(this Text t, float endValue, float duration)
		{
			return DOTween.To(t, new[] { t.color.a }, new[] { endValue }, duration,
				a => t.color = new Color(t.color.r, t.color.g, t.color.b, a[0]));
		}

		public static Tweener DOFade(this Material m, float endValue, float duration)
		{
			return DOTween.To(m, new[] { m.color.a }, new[] { endValue }, duration,
				a => m.color = new Color(m.color.r, m.color.g, m.color.b, a[0]));
		}

		public static Tweener DOColor(this SpriteRenderer r, Color endValue, float duration)
		{
			Color c = r.color;
			return DOTween.To(r, new[] { c.r, c.g, c.b, c.a }, new[] { endValue.r, endValue.g, endValue.b, endValue.a }, duration,
				a => r.color = new Color(a[0], a[1], a[2], a[3]));
		}
	}
}

namespace DG.Tweening.Core
{
	// The hidden updater: advances every live tween once a frame and drops the finished ones.
	public class DOTweenComponent : MonoBehaviour
	{
		internal List<Tweener> tweens = new List<Tweener>();

		void Update()
		{
			foreach (var t in tweens.ToArray())
				t.Advance(Time.deltaTime);
			tweens.RemoveAll(t => t.done);
		}
	}
}

namespace DG.Tweening.Plugins.Core.PathCore
{
	// Path tweens are not used by the scripts; the type is here so that their import resolves.
	public class Path { }
}

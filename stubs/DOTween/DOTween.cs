// Stand-in for DOTween (DG.Tweening): tweens that interpolate over the simulated frames, with ease, delay, OnComplete and Kill.
using System;
using System.Collections.Generic;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;
using UnityEngine;

namespace DG.Tweening.Plugins.Options
{
	public struct FloatOptions { }
	public struct VectorOptions { }
}

namespace DG.Tweening.Core
{
	public delegate T DOGetter<out T>();
	public delegate void DOSetter<in T>(T pNewValue);

	public class TweenerCore<T1, T2, TPlugOptions> : Tweener where TPlugOptions : struct
	{
		internal TweenerCore(DOGetter<T1> getter, DOSetter<T1> setter, T2 endValue, float duration, Func<T1, T2, float, T1> lerp)
		{
			T1 start = default(T1);
			this.duration = duration;
			startup = () => start = getter();
			apply = e => setter(lerp(start, endValue, e));
			DOTween.Add(this);
		}
	}
}

namespace DG.Tweening
{
	public delegate void TweenCallback();

	/// <summary>
	/// Only four eases exist in this stub, while DOTween offers many more.
	/// </summary>
	public enum Ease { Linear, OutQuad, OutCubic, OutBack }

	public abstract class Tween
	{
		internal float duration, delay, elapsed, waited;
		internal Ease ease = Ease.OutQuad;
		internal TweenCallback onComplete;
		internal UnityEngine.Object target;
		internal bool active = true, started;
		internal Action startup;
		internal Action<float> apply;

		internal void Step(float dt)
		{
			if (!active) return;
			if ((object)target != null && target == null) { active = false; return; }
			if (waited < delay)
			{
				waited += dt;
				if (waited < delay) return;
				dt = waited - delay;
			}
			elapsed += dt;
			Goto(duration <= 0 ? 1f : Math.Min(elapsed / duration, 1f));
		}

		internal void Goto(float t)
		{
			if (!started) { started = true; if (startup != null) startup(); }
			apply(Evaluate(ease, t));
			if (t < 1f) return;
			active = false;
			if (onComplete != null) onComplete();
		}

		static float Evaluate(Ease ease, float t)
		{
			switch (ease)
			{
				case Ease.Linear: return t;
				case Ease.OutCubic: t -= 1; return t * t * t + 1;
				case Ease.OutBack: const float s = 1.70158f; t -= 1; return t * t * ((s + 1) * t + s) + 1;
				default: return -t * (t - 2);
			}
		}
	}

	public abstract class Tweener : Tween { }

	public sealed class Sequence : Tween
	{
		internal Sequence(float duration, Action startup, Action<float> apply)
		{
			this.duration = duration;
			this.startup = startup;
			this.apply = apply;
			DOTween.Add(this);
		}
	}

	public class DOTween
	{
		static readonly List<Tween> tweens = new List<Tween>();
		static DOTweenComponent runner;

		internal static void Add(Tween t)
		{
			if (runner == null)
			{
				tweens.Clear();
				GameObject go = new GameObject("[DOTween]");
				UnityEngine.Object.DontDestroyOnLoad(go);
				runner = go.AddComponent<DOTweenComponent>();
			}
			tweens.Add(t);
		}

		internal static void Update(float dt)
		{
			foreach (Tween t in tweens.ToArray())
			{
				try { t.Step(dt); }
				catch (Exception e) { t.active = false; Debug.LogWarning("DOTween: a tween's target threw and the tween was killed: " + e.Message); }
			}
			tweens.RemoveAll(t => !t.active);
		}

		public static TweenerCore<float, float, FloatOptions> To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
		{
			return new TweenerCore<float, float, FloatOptions>(getter, setter, endValue, duration, (a, b, e) => a + (b - a) * e);
		}
	}

	class DOTweenComponent : MonoBehaviour
	{
		void Update() { DOTween.Update(Time.deltaTime); }
	}

	public static class ShortcutExtensions
	{
		static TweenerCore<Vector3, Vector3, VectorOptions> V3(Transform target, DOGetter<Vector3> getter, DOSetter<Vector3> setter, Vector3 endValue, float duration, Func<Vector3, Vector3, float, Vector3> lerp = null)
		{
			TweenerCore<Vector3, Vector3, VectorOptions> t = new TweenerCore<Vector3, Vector3, VectorOptions>(getter, setter, endValue, duration, lerp ?? ((a, b, e) => a + (b - a) * e));
			t.target = target;
			return t;
		}

		/// <summary>
		/// The snapping argument is ignored here and in the other shortcuts below, while DOTween
		/// rounds the tweened values to whole numbers when it is true.
		/// </summary>
		public static TweenerCore<Vector3, Vector3, VectorOptions> DOLocalMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
		{
			return V3(target, () => target.localPosition, v => target.localPosition = v, endValue, duration);
		}

		public static TweenerCore<Vector3, Vector3, VectorOptions> DOLocalMoveX(this Transform target, float endValue, float duration, bool snapping = false)
		{
			return V3(target, () => target.localPosition, v => { Vector3 p = target.localPosition; p.x = v.x; target.localPosition = p; }, new Vector3(endValue, 0, 0), duration);
		}

		public static TweenerCore<Vector3, Vector3, VectorOptions> DOLocalMoveY(this Transform target, float endValue, float duration, bool snapping = false)
		{
			return V3(target, () => target.localPosition, v => { Vector3 p = target.localPosition; p.y = v.y; target.localPosition = p; }, new Vector3(0, endValue, 0), duration);
		}

		public static TweenerCore<Vector3, Vector3, VectorOptions> DOMoveY(this Transform target, float endValue, float duration, bool snapping = false)
		{
			return V3(target, () => target.position, v => { Vector3 p = target.position; p.y = v.y; target.position = p; }, new Vector3(0, endValue, 0), duration);
		}

		public static TweenerCore<Vector3, Vector3, VectorOptions> DOScale(this Transform target, Vector3 endValue, float duration)
		{
			return V3(target, () => target.localScale, v => target.localScale = v, endValue, duration);
		}

		public static TweenerCore<Vector3, Vector3, VectorOptions> DOScale(this Transform target, float endValue, float duration)
		{
			return target.DOScale(new Vector3(endValue, endValue, endValue), duration);
		}

		// Moves to endValue in a straight line while hopping numJumps parabolic arcs of height jumpPower.
		public static Sequence DOJump(this Transform target, Vector3 endValue, float jumpPower, int numJumps, float duration, bool snapping = false)
		{
			Vector3 start = Vector3.zero;
			int jumps = Math.Max(1, numJumps);
			return new Sequence(duration, () => start = target.position, e =>
			{
				float phase = e * jumps - (float)Math.Floor(e * jumps);
				float h = e >= 1f ? 0f : 1f - (2f * phase - 1f) * (2f * phase - 1f);
				target.position = start + (endValue - start) * e + new Vector3(0, jumpPower * h, 0);
			}) { target = target };
		}

		// Jitters around the start position, vibrato times a second, then settles back on it.
		public static Tweener DOShakePosition(this Transform target, float duration, float strength = 1, int vibrato = 10, float randomness = 90, bool snapping = false, bool fadeOut = true)
		{
			// The generator is seeded with vibrato, so this stub shakes along the same offsets on
			// every run. The randomness and snapping arguments are ignored, unlike DOTween, which
			// uses them to shape the shake.
			System.Random rnd = new System.Random(vibrato);
			Vector3 offset = Vector3.zero;
			int step = -1;
			TweenerCore<Vector3, Vector3, VectorOptions> t = V3(target, () => target.position, v => target.position = v, Vector3.zero, duration, (start, end, e) =>
			{
				int k = (int)(e * duration * vibrato);
				if (k != step)
				{
					step = k;
					float s = strength * (fadeOut ? 1f - e : 1f);
					offset = new Vector3((float)rnd.NextDouble() * 2 - 1, (float)rnd.NextDouble() * 2 - 1, (float)rnd.NextDouble() * 2 - 1) * s;
				}
				return e >= 1f ? start : start + offset;
			});
			t.ease = Ease.Linear;
			return t;
		}
	}

	public static class TweenSettingsExtensions
	{
		public static T SetEase<T>(this T t, Ease ease) where T : Tween { if (t != null) t.ease = ease; return t; }
		public static T SetDelay<T>(this T t, float delay) where T : Tween { if (t != null) t.delay = delay; return t; }
		public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { if (t != null) t.onComplete = action; return t; }
	}

	public static class TweenExtensions
	{
		public static bool IsPlaying(this Tween t) { return t != null && t.active; }

		public static void Kill(this Tween t, bool complete = false)
		{
			if (t == null || !t.active) return;
			if (complete) t.Goto(1f);
			t.active = false;
		}
	}
}

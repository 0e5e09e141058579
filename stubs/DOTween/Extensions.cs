// Stand-in for DOTween's extension methods (DG.Tweening): shortcuts on Transform, RectTransform and Text, settings and controls.
using System;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
	public static class ShortcutExtensions
	{
		static float[] Floats(Vector3 v)
		{
			return new float[] { v.x, v.y, v.z };
		}

		static Vector3 ToVector3(float[] v)
		{
			return new Vector3(v[0], v[1], v[2]);
		}

		static Tweener Vector(Transform target, Func<Vector3> get, Action<Vector3> set, Vector3 endValue, float duration)
		{
			return new ValueTweener(target, () => Floats(get()), v => set(ToVector3(v)), Floats(endValue), duration);
		}

		// Tweens one axis (0 x, 1 y) of a Vector3 property.
		static Tweener Axis(Transform target, Func<Vector3> get, Action<Vector3> set, int axis, float endValue, float duration)
		{
			return new ValueTweener(
				target,
				() => new float[] { Floats(get())[axis] },
				v =>
				{
					float[] all = Floats(get());
					all[axis] = v[0];
					set(ToVector3(all));
				},
				new float[] { endValue },
				duration);
		}

		public static Tweener DOMove(this Transform target, Vector3 endValue, float duration)
		{
			return Vector(target, () => target.position, v => target.position = v, endValue, duration);
		}

		public static Tweener DOMoveX(this Transform target, float endValue, float duration)
		{
			return Axis(target, () => target.position, v => target.position = v, 0, endValue, duration);
		}

		public static Tweener DOMoveY(this Transform target, float endValue, float duration)
		{
			return Axis(target, () => target.position, v => target.position = v, 1, endValue, duration);
		}

		public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration)
		{
			return Vector(target, () => target.localPosition, v => target.localPosition = v, endValue, duration);
		}

		public static Tweener DOLocalMoveX(this Transform target, float endValue, float duration)
		{
			return Axis(target, () => target.localPosition, v => target.localPosition = v, 0, endValue, duration);
		}

		public static Tweener DOLocalMoveY(this Transform target, float endValue, float duration)
		{
			return Axis(target, () => target.localPosition, v => target.localPosition = v, 1, endValue, duration);
		}

		public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
		{
			return Vector(target, () => target.localScale, v => target.localScale = v, endValue, duration);
		}

		// Fast turns the short way round; FastBeyond360 turns by the whole difference.
		public static Tweener DORotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
		{
			Tweener t = Vector(target, () => target.eulerAngles, v => target.eulerAngles = v, endValue, duration);
			t.shortestAngles = mode == RotateMode.Fast;
			return t;
		}

		public static Tweener DOLocalRotate(this Transform target, Vector3 endValue, float duration, RotateMode mode)
		{
			Tweener t = Vector(target, () => target.localEulerAngles, v => target.localEulerAngles = v, endValue, duration);
			t.shortestAngles = mode == RotateMode.Fast;
			return t;
		}

		public static Tweener DOPunchRotation(this Transform target, Vector3 punch, float duration, int vibrato, float elasticity)
		{
			// This stub ignores elasticity and always fades the swing out with a sine wave around
			// the start rotation, unlike DOTween, where elasticity sets how far the punch
			// overshoots its start when it bounces back.
			return new VibrationTweener(target, () => Floats(target.localEulerAngles), v => target.localEulerAngles = ToVector3(v), Floats(punch), duration, vibrato, true);
		}

		public static Tweener DOShakeRotation(this Transform target, float duration, float strength, int vibrato, float randomness, bool fadeOut)
		{
			// This stub ignores randomness and shakes every axis by the same strength on a fixed
			// sine wave, so each run is the same, unlike DOTween, whose shake picks random
			// directions within the given randomness.
			return new VibrationTweener(target, () => Floats(target.localEulerAngles), v => target.localEulerAngles = ToVector3(v), new float[] { strength, strength, strength }, duration, vibrato, fadeOut);
		}
	}

	public static class DOTweenModuleUI
	{
		public static Tweener DOAnchorPos(this RectTransform target, Vector2 endValue, float duration)
		{
			return new ValueTweener(
				target,
				() => new float[] { target.anchoredPosition.x, target.anchoredPosition.y },
				v => target.anchoredPosition = new Vector2(v[0], v[1]),
				new float[] { endValue.x, endValue.y },
				duration);
		}

		// Types endValue out over the text the label holds when the tween starts.
		public static Tweener DOText(this Text target, string endValue, float duration)
		{
			return new TextTweener(target, endValue, duration);
		}
	}

	public static class TweenSettingsExtensions
	{
		public static T SetEase<T>(this T t, Ease ease) where T : Tween
		{
			if (t != null)
			{
				t.ease = ease;
			}
			return t;
		}

		// -1 loops forever; 0 counts as 1.
		public static T SetLoops<T>(this T t, int loops) where T : Tween
		{
			if (t != null)
			{
				t.loops = loops < 0 ? -1 : Math.Max(1, loops);
			}
			return t;
		}

		public static T SetLoops<T>(this T t, int loops, LoopType loopType) where T : Tween
		{
			if (t != null)
			{
				t.loopType = loopType;
			}
			return SetLoops(t, loops);
		}

		public static T SetAutoKill<T>(this T t, bool autoKillOnCompletion) where T : Tween
		{
			if (t != null)
			{
				t.autoKill = autoKillOnCompletion;
			}
			return t;
		}

		public static T SetDelay<T>(this T t, float delay) where T : Tween
		{
			if (t != null)
			{
				t.delay = delay;
			}
			return t;
		}

		public static T OnStart<T>(this T t, TweenCallback action) where T : Tween
		{
			if (t != null)
			{
				t.onStart = action;
			}
			return t;
		}

		public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
		{
			if (t != null)
			{
				t.onComplete = action;
			}
			return t;
		}

		// Jumps to the given end value now and tweens back to the value the target has now.
		public static T From<T>(this T t) where T : Tweener
		{
			if (t == null || t.isKilled || t.started)
			{
				return t;
			}
			if (t.TargetLost())
			{
				t.KillInternal();
				return t;
			}
			t.started = true;
			t.Try(t.MakeFrom);
			return t;
		}

		public static Sequence Append(this Sequence s, Tween t)
		{
			if (s != null)
			{
				s.Add(s.duration, t);
			}
			return s;
		}

		public static Sequence Insert(this Sequence s, float atPosition, Tween t)
		{
			if (s != null)
			{
				s.Add(atPosition, t);
			}
			return s;
		}

		public static Sequence AppendInterval(this Sequence s, float interval)
		{
			if (s != null)
			{
				s.duration += interval;
			}
			return s;
		}
	}

	public static class TweenExtensions
	{
		// Jumps to the end (not for infinite loops) and fires OnComplete.
		public static void Complete(this Tween t)
		{
			if (t != null)
			{
				t.CompleteInternal();
			}
		}

		public static bool IsPlaying(this Tween t)
		{
			return t != null && !t.isKilled && t.isPlaying && !t.isComplete;
		}

		public static void Kill(this Tween t)
		{
			if (t != null)
			{
				t.KillInternal();
			}
		}

		public static T Pause<T>(this T t) where T : Tween
		{
			if (t != null)
			{
				t.isPlaying = false;
			}
			return t;
		}

		// Back to the start values, then plays (also a paused or never-started tween).
		public static void Restart(this Tween t, bool includeDelay = true)
		{
			if (t != null)
			{
				t.RestartInternal(includeDelay);
			}
		}
	}
}

// Stand-in for DOTween's Tween, Tweener, Sequence and TweenerCore (DG.Tweening): a tween's timing, loops and callbacks.
using System;
using System.Collections.Generic;

namespace DG.Tweening
{
	// Base of every tween: delay, loops, ease, callbacks and the play state. Driven by DOTween.Step
	// when it stands alone, or by its sequence when it is nested.
	public abstract class Tween
	{
		internal const float Epsilon = 0.0001f;

		internal float duration;
		internal float delay;
		internal int loops = 1;
		internal LoopType loopType = LoopType.Restart;
		internal Ease ease = Ease.OutQuad;
		internal bool autoKill = true;
		internal TweenCallback onStart;
		internal TweenCallback onComplete;

		internal bool isPlaying = true;
		internal bool isComplete;
		internal bool isKilled;
		internal bool started;
		internal bool onStartDone;
		internal float delayElapsed;
		internal int loopIndex;
		internal float loopTime;
		internal int version;

		// Set while nested in a sequence.
		internal Sequence owner;
		internal float position;
		internal bool passDone;
		internal int parentIncrement;

		internal Tween()
		{
			DOTween.Register(this);
		}

		// Takes the start values (the first time the tween plays).
		internal abstract void Startup();

		// Shows the state at a time inside a loop.
		internal abstract void Render(int loop, float time);

		// Puts the targets back to their start values.
		internal abstract void Rewind();

		internal virtual void BeginLoop(int loop)
		{
		}

		internal virtual bool TargetLost()
		{
			return false;
		}

		internal virtual void KillInternal()
		{
			isKilled = true;
			isPlaying = false;
		}

		// The time this tween takes inside a sequence (infinite loops count once).
		internal float NestedDuration
		{
			get { return duration * (loops < 0 ? 1 : loops); }
		}

		// Runs an action; an exception is logged and kills this tween.
		internal bool Try(Action action)
		{
			try
			{
				action();
				return true;
			}
			catch (Exception e)
			{
				UnityEngine.Debug.LogException(e);
				KillInternal();
				return false;
			}
		}

		// Start values and OnStart, once.
		internal bool Begin()
		{
			if (!started)
			{
				started = true;
				if (!Try(Startup))
				{
					return false;
				}
			}
			if (!onStartDone)
			{
				onStartDone = true;
				if (onStart != null && !Try(() => onStart()))
				{
					return false;
				}
			}
			return !isKilled;
		}

		// One frame of a stand-alone tween.
		internal void Update(float deltaTime)
		{
			if (isKilled || !isPlaying || isComplete)
			{
				return;
			}
			if (TargetLost())
			{
				KillInternal();
				return;
			}
			if (delayElapsed < delay)
			{
				delayElapsed += deltaTime;
				if (delayElapsed < delay - Epsilon)
				{
					return;
				}
				deltaTime = Math.Max(0f, delayElapsed - delay);
				delayElapsed = delay;
			}
			if (!Begin())
			{
				return;
			}
			Move(deltaTime);
		}

		// Moves a stand-alone tween forward, through its loop ends, to its completion.
		internal void Move(float deltaTime)
		{
			int v = version;
			float t = loopTime + deltaTime;
			while (true)
			{
				if (t < duration - Epsilon)
				{
					loopTime = t;
					Try(() => Render(loopIndex, t));
					return;
				}
				loopTime = duration;
				if (!Try(() => Render(loopIndex, duration)) || isKilled || v != version)
				{
					return;
				}
				if (loops >= 0 && loopIndex + 1 >= loops)
				{
					Finish();
					return;
				}
				if (duration <= 0f)
				{
					return;
				}
				t = Math.Max(0f, t - duration);
				loopIndex++;
				loopTime = 0f;
				if (!Try(() => BeginLoop(loopIndex)) || isKilled || v != version)
				{
					return;
				}
			}
		}

		void Finish()
		{
			isComplete = true;
			isPlaying = false;
			if (onComplete != null && !Try(() => onComplete()))
			{
				return;
			}
			if (autoKill && isComplete)
			{
				KillInternal();
			}
		}

		// Places a nested tween at a time since its start in the sequence.
		internal void GotoNested(float time)
		{
			int count = loops < 0 ? 1 : loops;
			int loop;
			float t;
			if (duration <= 0f || time >= NestedDuration - Epsilon)
			{
				loop = count - 1;
				t = duration;
			}
			else
			{
				time = Math.Max(0f, time);
				loop = Math.Min(count - 1, (int)(time / duration));
				t = time - loop * duration;
			}
			while (loopIndex < loop)
			{
				loopIndex++;
				BeginLoop(loopIndex);
			}
			loopIndex = loop;
			loopTime = t;
			Render(loop, t);
		}

		internal void RestartInternal(bool includeDelay)
		{
			if (isKilled)
			{
				return;
			}
			version++;
			parentIncrement = 0;
			if (started && !Try(Rewind))
			{
				return;
			}
			loopIndex = 0;
			loopTime = 0f;
			isComplete = false;
			isPlaying = true;
			delayElapsed = includeDelay ? 0f : delay;
		}

		internal void CompleteInternal()
		{
			if (isKilled || isComplete || loops < 0)
			{
				return;
			}
			delayElapsed = delay;
			if (!Begin())
			{
				return;
			}
			isPlaying = true;
			Move((loops - loopIndex) * duration - loopTime);
		}
	}

	// A tween of one value: a few floats read and written through a getter and setter.
	public abstract class Tweener : Tween
	{
		internal UnityEngine.Object target;
		internal Func<float[]> read;
		internal Action<float[]> write;
		internal float[] startValue;
		internal float[] endValue;
		internal bool shortestAngles;

		internal Tweener(UnityEngine.Object target, Func<float[]> read, Action<float[]> write, float[] endValue, float duration)
		{
			this.target = target;
			this.read = read;
			this.write = write;
			this.endValue = endValue;
			this.duration = duration;
		}

		internal override bool TargetLost()
		{
			return (object)target != null && target == null;
		}

		internal override void Startup()
		{
			TakeStartValue();
		}

		internal virtual void TakeStartValue()
		{
			startValue = read();
			if (shortestAngles)
			{
				for (int i = 0; i < endValue.Length; i++)
				{
					float change = (endValue[i] - startValue[i]) % 360f;
					if (change > 180f)
					{
						change -= 360f;
					}
					else if (change < -180f)
					{
						change += 360f;
					}
					endValue[i] = startValue[i] + change;
				}
			}
		}

		// From(): the given end becomes the start, written at once; the current value becomes the end.
		internal virtual void MakeFrom()
		{
			float[] given = endValue;
			endValue = read();
			startValue = given;
			write((float[])startValue.Clone());
		}

		// eased: 0 at the start value, 1 at the end value; increment: whole changes added (incremental loops).
		internal virtual void Evaluate(float eased, int increment)
		{
			float[] value = new float[startValue.Length];
			for (int i = 0; i < value.Length; i++)
			{
				value[i] = eased >= 1f && increment == 0
					? endValue[i]
					: startValue[i] + (endValue[i] - startValue[i]) * (eased + increment);
			}
			write(value);
		}

		internal override void Render(int loop, float time)
		{
			float fraction = duration > 0f ? time / duration : 1f;
			if (loopType == LoopType.Yoyo && loop % 2 == 1)
			{
				fraction = 1f - fraction;
			}
			int increment = (loopType == LoopType.Incremental ? loop : 0) + parentIncrement;
			Evaluate(Easing.Evaluate(ease, fraction), increment);
		}

		internal override void Rewind()
		{
			loopIndex = 0;
			loopTime = 0f;
			Evaluate(0f, 0);
		}
	}

	// A tweener of the shortcuts (move, scale, rotate, anchor, alpha).
	internal sealed class ValueTweener : Tweener
	{
		internal ValueTweener(UnityEngine.Object target, Func<float[]> read, Action<float[]> write, float[] endValue, float duration)
			: base(target, read, write, endValue, duration)
		{
		}
	}

	// Punch and shake: swings around the start value and ends exactly on it.
	internal sealed class VibrationTweener : Tweener
	{
		readonly float[] strength;
		readonly int vibrato;
		readonly bool fadeOut;

		internal VibrationTweener(UnityEngine.Object target, Func<float[]> read, Action<float[]> write, float[] strength, float duration, int vibrato, bool fadeOut)
			: base(target, read, write, new float[strength.Length], duration)
		{
			this.strength = strength;
			this.vibrato = Math.Max(1, vibrato);
			this.fadeOut = fadeOut;
		}

		internal override void TakeStartValue()
		{
			startValue = read();
			endValue = (float[])startValue.Clone();
		}

		internal override void Evaluate(float eased, int increment)
		{
			float[] value = (float[])startValue.Clone();
			if (eased > 0f && eased < 1f)
			{
				float fade = fadeOut ? 1f - eased : 1f;
				for (int i = 0; i < value.Length; i++)
				{
					value[i] += strength[i] * fade * (float)Math.Sin((eased * vibrato + i * 0.25f) * Math.PI);
				}
			}
			write(value);
		}
	}

	// DOText: types the end text over the start text.
	internal sealed class TextTweener : Tweener
	{
		readonly UnityEngine.UI.Text label;
		string fromText;
		string toText;

		internal TextTweener(UnityEngine.UI.Text label, string endValue, float duration)
			: base(label, null, null, new float[0], duration)
		{
			this.label = label;
			toText = endValue ?? string.Empty;
		}

		internal override void TakeStartValue()
		{
			fromText = label.text ?? string.Empty;
		}

		internal override void MakeFrom()
		{
			fromText = toText;
			toText = label.text ?? string.Empty;
			label.text = fromText;
		}

		internal override void Evaluate(float eased, int increment)
		{
			if (eased >= 1f)
			{
				label.text = toText;
				return;
			}
			int shown = Math.Max(0, Math.Min(toText.Length, (int)Math.Round(toText.Length * eased)));
			label.text = toText.Substring(0, shown) + (fromText.Length > shown ? fromText.Substring(shown) : string.Empty);
		}
	}

	// A timeline of nested tweens; only the sequence drives them.
	public sealed class Sequence : Tween
	{
		readonly List<Tween> children = new List<Tween>();
		float lastTime;
		int increment;

		// A sequence's own ease is linear unless set, so its nested tweens keep their times.
		internal Sequence()
		{
			ease = Ease.Linear;
		}

		internal void Add(float at, Tween t)
		{
			if (t == null || t.owner != null)
			{
				return;
			}
			t.owner = this;
			t.position = at;
			int index = children.Count;
			while (index > 0 && children[index - 1].position > at)
			{
				index--;
			}
			children.Insert(index, t);
			duration = Math.Max(duration, at + t.NestedDuration);
		}

		internal override void Startup()
		{
		}

		internal override void Render(int loop, float time)
		{
			bool backLoop = loopType == LoopType.Yoyo && loop % 2 == 1;
			float t = backLoop ? duration - time : time;
			float e = duration > 0f ? Math.Max(0f, Math.Min(1f, Easing.Evaluate(ease, t / duration))) * duration : 0f;
			bool forward = e > lastTime || (e == lastTime && !backLoop);
			lastTime = e;
			int count = children.Count;
			if (forward)
			{
				for (int i = 0; i < count && !isKilled; i++)
				{
					Tween c = children[i];
					if (c.isKilled || c.passDone || c.position > e + Epsilon)
					{
						continue;
					}
					if (c.TargetLost())
					{
						c.KillInternal();
						continue;
					}
					if (!c.Begin())
					{
						continue;
					}
					float local = e - c.position;
					c.parentIncrement = increment;
					if (!c.Try(() => c.GotoNested(local)))
					{
						continue;
					}
					if (local >= c.NestedDuration - Epsilon)
					{
						c.passDone = true;
						if (c.onComplete != null)
						{
							c.Try(() => c.onComplete());
						}
					}
				}
			}
			else
			{
				for (int i = count - 1; i >= 0 && !isKilled; i--)
				{
					Tween c = children[i];
					if (c.isKilled || c.passDone || !c.started || c.position + c.NestedDuration < e - Epsilon)
					{
						continue;
					}
					if (c.TargetLost())
					{
						c.KillInternal();
						continue;
					}
					float local = Math.Max(0f, e - c.position);
					c.parentIncrement = increment;
					if (c.Try(() => c.GotoNested(local)) && local <= Epsilon)
					{
						c.passDone = true;
					}
				}
			}
		}

		internal override void BeginLoop(int loop)
		{
			foreach (Tween c in children)
			{
				c.passDone = false;
			}
			if (loopType == LoopType.Restart)
			{
				RewindChildren();
				lastTime = 0f;
			}
			else if (loopType == LoopType.Incremental)
			{
				increment = loop;
				lastTime = 0f;
			}
		}

		internal override void Rewind()
		{
			loopIndex = 0;
			loopTime = 0f;
			increment = 0;
			lastTime = 0f;
			foreach (Tween c in children)
			{
				c.passDone = false;
			}
			RewindChildren();
		}

		// Latest first, so the earliest tween's start value is the one left on a shared target.
		void RewindChildren()
		{
			for (int i = children.Count - 1; i >= 0; i--)
			{
				Tween c = children[i];
				if (c.isKilled || !c.started)
				{
					continue;
				}
				if (c.TargetLost())
				{
					c.KillInternal();
					continue;
				}
				c.parentIncrement = 0;
				c.Try(c.Rewind);
			}
		}

		internal override void KillInternal()
		{
			base.KillInternal();
			foreach (Tween c in children)
			{
				c.KillInternal();
			}
		}
	}
}

namespace DG.Tweening.Core
{
	// The tweener DOTween.To returns.
	public sealed class TweenerCore<T1, T2, TPlugOptions> : Tweener where TPlugOptions : struct
	{
		internal TweenerCore(Func<float[]> read, Action<float[]> write, float[] endValue, float duration)
			: base(null, read, write, endValue, duration)
		{
		}
	}
}

namespace DG.Tweening.Plugins.Options
{
	// Options type of a float tweener (no options used).
	public struct FloatOptions
	{
	}
}

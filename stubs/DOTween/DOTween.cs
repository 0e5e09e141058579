// Stand-in for DOTween's DOTween class (DG.Tweening): creates tweens and runs them once a frame.
using System;
using System.Collections.Generic;
using System.Reflection;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;
using UnityEngine;

namespace DG.Tweening
{
	public static class DOTween
	{
		static readonly List<Tween> tweens = new List<Tween>();

		public static void Init()
		{
		}

		public static Sequence Sequence()
		{
			return new Sequence();
		}

		public static TweenerCore<float, float, FloatOptions> To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
		{
			TweenerCore<float, float, FloatOptions> t = new TweenerCore<float, float, FloatOptions>(
				() => new float[] { getter() },
				v => setter(v[0]),
				new float[] { endValue },
				duration);
			t.target = ObjectReadBy(getter);
			return t;
		}

		// Tweens only the alpha of a colour; its other channels are read anew each time.
		public static Tweener ToAlpha(DOGetter<Color> getter, DOSetter<Color> setter, float endValue, float duration)
		{
			return new ValueTweener(
				ObjectReadBy(getter),
				() => new float[] { getter().a },
				v =>
				{
					Color c = getter();
					setter(new Color(c.r, c.g, c.b, v[0]));
				},
				new float[] { endValue },
				duration);
		}

		// The engine object a getter reads (what its lambda captured): in the engine, reading a destroyed
		// object throws, which kills the tween; here the tween checks that object instead.
		static UnityEngine.Object ObjectReadBy(Delegate getter)
		{
			object closure = getter.Target;
			if (closure == null || closure is UnityEngine.Object)
			{
				return closure as UnityEngine.Object;
			}
			UnityEngine.Object found = null;
			foreach (FieldInfo field in closure.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
			{
				UnityEngine.Object value = field.GetValue(closure) as UnityEngine.Object;
				if ((object)value != null && ((object)found == null || !field.Name.Contains("this")))
				{
					found = value;
				}
			}
			return found;
		}

		internal static void Register(Tween t)
		{
			tweens.Add(t);
		}

		// Called by the engine stand-in once a frame, after the scripts' Update. Tweens made during
		// this call start at the next one.
		internal static void Step(float deltaTime)
		{
			Tween[] current = tweens.ToArray();
			foreach (Tween t in current)
			{
				if (t.owner == null)
				{
					t.Update(deltaTime);
				}
			}
			tweens.RemoveAll(t => t.isKilled || t.owner != null);
		}

		// Called by the engine stand-in when the host resets the process state.
		internal static void Clear()
		{
			foreach (Tween t in tweens)
			{
				t.KillInternal();
			}
			tweens.Clear();
		}
	}
}

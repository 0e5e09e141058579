// Stand-in for DOTween's enums, delegates and easing (DG.Tweening): only the values the game uses.
using System;

namespace DG.Tweening
{
	public delegate void TweenCallback();

	public delegate T DOGetter<out T>();

	public delegate void DOSetter<in T>(T pNewValue);

	public enum Ease
	{
		Linear,
		OutQuad,
		InBack,
		OutBack,
		InExpo,
		OutExpo,
		OutElastic
	}

	public enum LoopType
	{
		Restart,
		Yoyo,
		Incremental
	}

	public enum RotateMode
	{
		Fast,
		FastBeyond360
	}

	// Approximate easing curves; each one starts exactly at 0 and ends exactly at 1.
	internal static class Easing
	{
		const float Back = 1.70158f;

		internal static float Evaluate(Ease ease, float t)
		{
			if (t <= 0f)
			{
				return 0f;
			}
			if (t >= 1f)
			{
				return 1f;
			}
			switch (ease)
			{
				case Ease.Linear:
					return t;
				case Ease.InBack:
					return t * t * ((Back + 1f) * t - Back);
				case Ease.OutBack:
					float u = t - 1f;
					return u * u * ((Back + 1f) * u + Back) + 1f;
				case Ease.InExpo:
					return (float)Math.Pow(2.0, 10.0 * (t - 1.0));
				case Ease.OutExpo:
					return 1f - (float)Math.Pow(2.0, -10.0 * t);
				case Ease.OutElastic:
					return (float)(Math.Pow(2.0, -10.0 * t) * Math.Sin((t * 10.0 - 0.75) * (2.0 * Math.PI / 3.0)) + 1.0);
				default:
					return t * (2f - t);
			}
		}
	}
}

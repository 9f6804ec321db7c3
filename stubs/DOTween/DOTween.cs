// Stand-in for DOTween: the tweens that MenuManager starts, from the value at their start to the
// end value, eased, on the engine stand-in's scaled frames.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
	public enum Ease { Linear, InOutCubic }

	public class Tween
	{
		public Action onComplete;
		internal Action<float> _Apply;
		internal float _Duration, _Elapsed;
		/// <summary>
		/// Starts as Linear here, while DOTween's own default ease is OutQuad.
		/// </summary>
		internal Ease _Ease;

		public Tween SetEase(Ease ease)
		{
			_Ease = ease;
			return this;
		}

		internal bool Advance(float seconds)
		{
			_Elapsed += seconds;
			float p = Math.Min(1, _Elapsed / _Duration);
			_Apply(_Ease == Ease.InOutCubic ? (p < 0.5f ? 4 * p * p * p : 1 - (float)Math.Pow(2 - 2 * p, 3) / 2) : p);
			if (p < 1)
			{
				return false;
			}
			onComplete?.Invoke();
			return true;
		}
	}

	public static class ShortcutExtensions
	{
		static Tween To(float duration, Action<float> apply)
		{
			var tween = new Tween { _Apply = apply, _Duration = duration };
			if (duration <= 0)
			{
				apply(1);
			}
			else
			{
				TweenRunner.Add(tween);
			}
			return tween;
		}

		public static Tween DOAnchorPosX(this RectTransform target, float endValue, float duration, bool snapping = false)
		{
			float from = target.anchoredPosition.x;
			return To(duration, p =>
			{
				float x = from + (endValue - from) * p;
				target.anchoredPosition = new Vector2(snapping ? (float)Math.Round(x) : x, target.anchoredPosition.y);
			});
		}

		public static Tween DOScale(this Transform target, Vector3 endValue, float duration)
		{
			Vector3 from = target.localScale;
			return To(duration, p => target.localScale = from + (endValue - from) * p);
		}

		public static Tween DOColor(this Graphic target, Color endValue, float duration)
		{
			Color from = target.color;
			return To(duration, p => target.color = Color.Lerp(from, endValue, p));
		}
	}

	// Advances the running tweens each frame; made when the first tween needs it.
	class TweenRunner : MonoBehaviour
	{
		static TweenRunner _Instance;
		readonly List<Tween> _Tweens = new List<Tween>();

		internal static void Add(Tween tween)
		{
			if (!_Instance)
			{
				_Instance = new GameObject("[DOTween]").AddComponent<TweenRunner>();
			}
			_Instance._Tweens.Add(tween);
		}

		void Update()
		{
			foreach (Tween tween in _Tweens.ToArray())
			{
				if (tween.Advance(Time.deltaTime))
				{
					_Tweens.Remove(tween);
				}
			}
		}
	}
}

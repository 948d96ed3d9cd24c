// Stand-in for the DOTween plug-in (DG.Tweening): tweens advance with the engine's frames, end exactly on their end
// value, then call OnComplete. Paths run in straight lines between their points.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Object = UnityEngine.Object;

namespace DG.Tweening
{
	public delegate void TweenCallback();

	public enum PathType { CatmullRom }

	public class Tweener
	{
		internal Object m_Target;
		internal float m_Duration;
		internal float m_Elapsed;
		internal Action<float> m_Apply;
		internal TweenCallback m_OnComplete;
	}

	public static class TweenSettingsExtensions
	{
		public static T OnComplete<T>(this T tween, TweenCallback action) where T : Tweener
		{
			tween.m_OnComplete = action;
			return tween;
		}
	}

	public static class ShortcutExtensions
	{
		public static Tweener DOMove(this Transform target, Vector3 endValue, float duration)
		{
			var start = target.position;
			return DOTween.To(target, duration, t => target.position = Vector3.Lerp(start, endValue, t));
		}

		public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration)
		{
			var start = target.localPosition;
			return DOTween.To(target, duration, t => target.localPosition = Vector3.Lerp(start, endValue, t));
		}

		public static Tweener DOScale(this Transform target, float endValue, float duration)
		{
			var start = target.localScale;
			return DOTween.To(target, duration, t => target.localScale = Vector3.Lerp(start, Vector3.one * endValue, t));
		}

		public static Tweener DOPath(this Transform target, Vector3[] path, float duration, PathType pathType)
		{
			var points = path.Prepend(target.position).ToArray();
			return DOTween.To(target, duration, t =>
			{
				var along = t * (points.Length - 1);
				var i = Math.Min((int)along, points.Length - 2);
				target.position = Vector3.Lerp(points[i], points[i + 1], along - i);
			});
		}

		public static Tweener DOColor(this SpriteRenderer target, Color endValue, float duration)
		{
			var start = target.color;
			return DOTween.To(target, duration, t => target.color = Color.Lerp(start, endValue, t));
		}
	}

	public static class DOTween
	{
		internal static readonly List<Tweener> s_Tweens = new List<Tweener>();

		internal static Tweener To(Object target, float duration, Action<float> apply)
		{
			var tween = new Tweener { m_Target = target, m_Duration = duration, m_Apply = apply };
			s_Tweens.Add(tween);
			return tween;
		}

		/// <summary>Moves every tween on; a tween whose target is destroyed is dropped.</summary>
		internal static void Update(float deltaTime)
		{
			foreach (var tween in s_Tweens.ToList())
			{
				if (!tween.m_Target)
				{
					s_Tweens.Remove(tween);
					continue;
				}
				tween.m_Elapsed += deltaTime;
				// Progress is linear in time here, whereas DOTween's default ease is OutQuad, so
				// tweens reach their end value at the same moment but move differently on the way.
				var t = tween.m_Elapsed >= tween.m_Duration ? 1 : tween.m_Elapsed / tween.m_Duration;
				tween.m_Apply(t);
				if (t == 1)
				{
					s_Tweens.Remove(tween);
					tween.m_OnComplete?.Invoke();
				}
			}
		}
	}
}

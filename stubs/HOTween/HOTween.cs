// Stand-in for the HOTween tweening library: tweens of Vector3, Color, Quaternion and float members run on game time.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using Holoville.HOTween.Core;
using Holoville.HOTween.Core.Easing;
using Holoville.HOTween.Plugins;

namespace Holoville.HOTween.Core
{
	public class TweenDelegate
	{
		public delegate void TweenCallback();
	}

	internal sealed class TweenDriver : MonoBehaviour
	{
		private void Update()
		{
			HOTween.Step(Time.deltaTime);
		}
	}
}

namespace Holoville.HOTween.Core.Easing
{
	public static class EaseFunctions
	{
		public static float EaseOutQuad(float t)
		{
			return -t * (t - 2f);
		}

		public static float EaseOutBack(float t)
		{
			const float s = 1.70158f;
			t -= 1f;
			return t * t * ((s + 1f) * t + s) + 1f;
		}
	}
}

namespace Holoville.HOTween.Plugins
{
	public static class ValueLerp
	{
		public static float Lerp(float a, float b, float t)
		{
			return a + (b - a) * t;
		}

		public static Vector3 Lerp(Vector3 a, Vector3 b, float t)
		{
			return new Vector3(Lerp(a.x, b.x, t), Lerp(a.y, b.y, t), Lerp(a.z, b.z, t));
		}

		public static Color Lerp(Color a, Color b, float t)
		{
			return new Color(Lerp(a.r, b.r, t), Lerp(a.g, b.g, t), Lerp(a.b, b.b, t), Lerp(a.a, b.a, t));
		}

		public static Quaternion Lerp(Quaternion a, Quaternion b, float t)
		{
			float x = Lerp(a.x, b.x, t), y = Lerp(a.y, b.y, t), z = Lerp(a.z, b.z, t), w = Lerp(a.w, b.w, t);
			float len = (float)Math.Sqrt(x * x + y * y + z * z + w * w);
			return len > 1e-6f ? new Quaternion(x / len, y / len, z / len, w / len) : Quaternion.identity;
		}

		internal static object LerpBoxed(object a, object b, float t)
		{
			if (a is Vector3)
			{
				return Lerp((Vector3)a, (Vector3)b, t);
			}
			if (a is Color)
			{
				return Lerp((Color)a, (Color)b, t);
			}
			if (a is Quaternion)
			{
				return Lerp((Quaternion)a, (Quaternion)b, t);
			}
			return Lerp((float)a, (float)b, t);
		}
	}
}

namespace Holoville.HOTween
{
	/// <summary>
	/// Only three of HOTween's many ease types exist in this stub.
	/// </summary>
	public enum EaseType
	{
		Linear,
		EaseOutQuad,
		EaseOutBack
	}

	public class TweenParms
	{
		internal readonly List<KeyValuePair<string, object>> Props = new List<KeyValuePair<string, object>>();
		internal EaseType EaseKind = EaseType.EaseOutQuad;
		internal float DelaySeconds;
		internal TweenDelegate.TweenCallback Callback;

		public TweenParms Prop(string propertyName, object endValue)
		{
			Props.Add(new KeyValuePair<string, object>(propertyName, endValue));
			return this;
		}

		public TweenParms Ease(EaseType easeType)
		{
			EaseKind = easeType;
			return this;
		}

		public TweenParms Delay(float seconds)
		{
			DelaySeconds = seconds;
			return this;
		}

		public TweenParms OnComplete(TweenDelegate.TweenCallback callback)
		{
			Callback = callback;
			return this;
		}
	}

	public class Tweener
	{
		private sealed class Channel
		{
			public PropertyInfo Property;
			public FieldInfo Field;
			public object Start;
			public object End;

			public object Get(object target)
			{
				return Property != null ? Property.GetValue(target) : Field.GetValue(target);
			}

			public void Set(object target, object value)
			{
				if (Property != null)
				{
					Property.SetValue(target, value);
				}
				else
				{
					Field.SetValue(target, value);
				}
			}
		}

		private readonly object _target;
		private readonly float _duration;
		private readonly float _delay;
		private readonly EaseType _ease;
		private readonly TweenDelegate.TweenCallback _onComplete;
		private readonly List<Channel> _channels = new List<Channel>();
		private float _time;
		private bool _started;

		internal Action Completed;

		internal Tweener(object target, float duration, TweenParms parms, bool isFrom)
		{
			_target = target;
			_duration = duration;
			_delay = parms.DelaySeconds;
			_ease = parms.EaseKind;
			_onComplete = parms.Callback;
			if (target == null)
			{
				return;
			}
			foreach (KeyValuePair<string, object> prop in parms.Props)
			{
				Channel channel = MakeChannel(target.GetType(), prop.Key, prop.Value);
				if (channel == null)
				{
					continue;
				}
				if (isFrom)
				{
					object from = channel.End;
					channel.End = channel.Get(target);
					channel.Set(target, from);
				}
				_channels.Add(channel);
			}
		}

		/// <summary>
		/// Only Vector3, Color, Quaternion and float members are tweened here, and other types,
		/// unknown names and mismatched end values are skipped silently. HOTween also tweens types
		/// such as Vector2, int, Rect and string.
		/// </summary>
		private static Channel MakeChannel(Type type, string name, object value)
		{
			Channel channel = new Channel();
			channel.Property = Array.Find(type.GetProperties(), p => p.Name == name && p.CanRead && p.CanWrite);
			channel.Field = channel.Property == null ? type.GetField(name) : null;
			Type valueType = channel.Property != null ? channel.Property.PropertyType : channel.Field != null ? channel.Field.FieldType : null;
			if (valueType == typeof(float) && value is IConvertible)
			{
				value = Convert.ToSingle(value);
			}
			bool supported = valueType == typeof(Vector3) || valueType == typeof(Color) || valueType == typeof(Quaternion) || valueType == typeof(float);
			if (!supported || value == null || value.GetType() != valueType)
			{
				return null;
			}
			channel.End = value;
			return channel;
		}

		internal bool Advance(float deltaTime, out bool dropped)
		{
			dropped = _target is UnityEngine.Object && !(_target as UnityEngine.Object);
			if (dropped)
			{
				return true;
			}
			_time += deltaTime;
			if (_time < _delay)
			{
				return false;
			}
			if (!_started)
			{
				_started = true;
				foreach (Channel channel in _channels)
				{
					channel.Start = channel.Get(_target);
				}
			}
			float elapsed = _time - _delay;
			bool done = elapsed >= _duration;
			float t = done ? 1f : Ease(elapsed / _duration);
			foreach (Channel channel in _channels)
			{
				channel.Set(_target, done ? channel.End : ValueLerp.LerpBoxed(channel.Start, channel.End, t));
			}
			return done;
		}

		private float Ease(float t)
		{
			switch (_ease)
			{
				case EaseType.Linear: return t;
				case EaseType.EaseOutBack: return EaseFunctions.EaseOutBack(t);
				default: return EaseFunctions.EaseOutQuad(t);
			}
		}

		internal void Complete()
		{
			_onComplete?.Invoke();
			Completed?.Invoke();
		}
	}

	public class Sequence
	{
		private readonly Queue<Tweener> _queue = new Queue<Tweener>();

		public void Append(Tweener t)
		{
			HOTween.Running.Remove(t);
			_queue.Enqueue(t);
		}

		public void Play()
		{
			PlayNext();
		}

		private void PlayNext()
		{
			if (_queue.Count == 0)
			{
				return;
			}
			Tweener next = _queue.Dequeue();
			next.Completed = PlayNext;
			HOTween.Start(next);
		}
	}

	public static class HOTween
	{
		internal static readonly List<Tweener> Running = new List<Tweener>();
		private static TweenDriver _driver;

		/// <summary>
		/// All three arguments are ignored here, and the driver is always kept across loads. In
		/// HOTween they choose whether the instance is permanent, whether it is renamed to show the
		/// tween count, and whether the overwrite manager runs.
		/// </summary>
		public static void Init(bool permanentInstance, bool renameInstanceToCountTweens, bool allowOverwriteManager)
		{
			EnsureDriver();
		}

		public static Tweener To(object target, float duration, TweenParms parms)
		{
			return Start(new Tweener(target, duration, parms, false));
		}

		public static Tweener From(object target, float duration, TweenParms parms)
		{
			return Start(new Tweener(target, duration, parms, true));
		}

		internal static Tweener Start(Tweener tweener)
		{
			EnsureDriver();
			Running.Add(tweener);
			return tweener;
		}

		private static void EnsureDriver()
		{
			if (_driver)
			{
				return;
			}
			GameObject go = new GameObject("HOTween");
			_driver = go.AddComponent<TweenDriver>();
			UnityEngine.Object.DontDestroyOnLoad(go);
		}

		internal static void Step(float deltaTime)
		{
			foreach (Tweener tweener in Running.ToArray())
			{
				if (!Running.Contains(tweener))
				{
					continue;
				}
				bool dropped;
				if (!tweener.Advance(deltaTime, out dropped))
				{
					continue;
				}
				Running.Remove(tweener);
				if (!dropped)
				{
					tweener.Complete();
				}
			}
		}
	}
}

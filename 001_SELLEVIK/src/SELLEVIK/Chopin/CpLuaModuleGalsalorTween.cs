using System;
using UnityEngine;

namespace SELLEVIK.Chopin
{
	/// <summary>
	/// The tweens that scripts start on a GameObject (LuaBind_CpLuaModuleGalsalorTween): each one is a
	/// component on the object that eases its position, rotation or scale over frames, after its
	/// delay, with the CpEase curves. A vector is a table of x, y, z; an axis left out keeps the
	/// object's own value. A newer tween of the same kind on an object takes over from the older one.
	/// </summary>
	public class CpLuaModuleGalsalorTween
	{
		public enum EaseType
		{
			Linear,
			QuadIn,
			QuadOut,
			QuadInOut,
			QuadOutIn,
			CubicIn,
			CubicOut,
			CubicInOut,
			CubicOutIn,
			QuartIn,
			QuartOut,
			QuartInOut,
			QuartOutIn,
			QuintIn,
			QuintOut,
			QuintInOut,
			QuintOutIn,
			SineIn,
			SineOut,
			SineInOut,
			SineOutIn,
			ExpoIn,
			ExpoOut,
			ExpoInOut,
			ExpoOutIn,
			CircIn,
			CircOut,
			CircInOut,
			CircOutIn,
			ElasticIn,
			ElasticOut,
			ElasticInOut,
			ElasticOutIn,
			BackIn,
			BackOut,
			BackInOut,
			BackOutIn,
			BounceIn,
			BounceOut,
			BounceInOut,
			BounceOutIn,
		}

		private enum Kind
		{
			Look,
			Move,
			Rotate,
			Scale,
			ShakePosition,
			ShakeRotation,
			ShakeScale,
			PunchPosition,
			PunchRotation,
			PunchScale,
		}

		/// <summary>
		/// Looks the object toward the point over time.
		/// </summary>
		public static void LookTo(GameObject target, DictionaryTable point, float time, float delay, EaseType ease)
		{
			Start(target, Kind.Look, point, null, time, delay, ease, false);
		}

		/// <summary>
		/// Moves the object to the position (its local position when isLocal is set).
		/// </summary>
		public static void MoveTo(GameObject target, DictionaryTable position, float time, float delay, EaseType ease, bool isLocal)
		{
			Start(target, Kind.Move, position, null, time, delay, ease, isLocal);
		}

		/// <summary>
		/// Turns the object to the local euler angles.
		/// </summary>
		public static void RotateTo(GameObject target, DictionaryTable angles, float time, float delay, EaseType ease)
		{
			Start(target, Kind.Rotate, angles, null, time, delay, ease, true);
		}

		public static void ScaleTo(GameObject target, DictionaryTable scale, float time, float delay, EaseType ease)
		{
			Start(target, Kind.Scale, scale, null, time, delay, ease, true);
		}

		/// <summary>
		/// Shakes the local position by up to the amount on each axis, less and less, and puts it
		/// back at the end.
		/// </summary>
		public static void ShakePosition(GameObject target, DictionaryTable amount, float time, float delay, EaseType ease)
		{
			Start(target, Kind.ShakePosition, amount, null, time, delay, ease, true);
		}

		public static void ShakeRotation(GameObject target, DictionaryTable amount, float time, float delay, EaseType ease)
		{
			Start(target, Kind.ShakeRotation, amount, null, time, delay, ease, true);
		}

		public static void ShakeScale(GameObject target, DictionaryTable amount, float time, float delay, EaseType ease)
		{
			Start(target, Kind.ShakeScale, amount, null, time, delay, ease, true);
		}

		/// <summary>
		/// Pushes the local position out by the amount and lets it swing back to its rest value
		/// (the second table, or where the object stands when the punch starts).
		/// </summary>
		public static void PunchPosition(GameObject target, DictionaryTable amount, DictionaryTable rest, float time, float delay, EaseType ease)
		{
			Start(target, Kind.PunchPosition, amount, rest, time, delay, ease, true);
		}

		public static void PunchRotation(GameObject target, DictionaryTable amount, DictionaryTable rest, float time, float delay, EaseType ease)
		{
			Start(target, Kind.PunchRotation, amount, rest, time, delay, ease, true);
		}

		public static void PunchScale(GameObject target, DictionaryTable amount, DictionaryTable rest, float time, float delay, EaseType ease)
		{
			Start(target, Kind.PunchScale, amount, rest, time, delay, ease, true);
		}

		/// <summary>
		/// Stops every tween on the object where it stands.
		/// </summary>
		public static void Stop(GameObject target)
		{
			if (target == null)
			{
				return;
			}
			foreach (Runner runner in target.GetComponents<Runner>())
			{
				runner.Finish();
			}
		}

		private static void Start(GameObject target, Kind kind, DictionaryTable values, DictionaryTable rest, float time, float delay, EaseType ease, bool isLocal)
		{
			if (target == null)
			{
				return;
			}
			Runner runner = target.AddComponent<Runner>();
			runner.kind = kind;
			runner.values = values;
			runner.rest = rest;
			runner.time = time;
			runner.delay = delay;
			runner.ease = ease;
			runner.isLocal = isLocal;
		}

		/// <summary>
		/// The eased share (0 at the start, 1 at the end) of a run at the time ratio t.
		/// </summary>
		public static float Ease(EaseType type, float t)
		{
			switch (type)
			{
			case EaseType.QuadIn: return CpEaseQuadIn.Ease(t, 1f, 0f, 1f);
			case EaseType.QuadOut: return CpEaseQuadOut.Ease(t, 1f, 0f, 1f);
			case EaseType.QuadInOut: return CpEaseQuadInOut.Ease(t, 1f, 0f, 1f);
			case EaseType.QuadOutIn: return CpEaseQuadOutIn.Ease(t, 1f, 0f, 1f);
			case EaseType.CubicIn: return CpEaseCubicIn.Ease(t, 1f, 0f, 1f);
			case EaseType.CubicOut: return CpEaseCubicOut.Ease(t, 1f, 0f, 1f);
			case EaseType.CubicInOut: return CpEaseCubicInOut.Ease(t, 1f, 0f, 1f);
			case EaseType.CubicOutIn: return CpEaseCubicOutIn.Ease(t, 1f, 0f, 1f);
			case EaseType.QuartIn: return CpEaseQuartIn.Ease(t, 1f, 0f, 1f);
			case EaseType.QuartOut: return CpEaseQuartOut.Ease(t, 1f, 0f, 1f);
			case EaseType.QuartInOut: return CpEaseQuartInOut.Ease(t, 1f, 0f, 1f);
			case EaseType.QuartOutIn: return CpEaseQuartOutIn.Ease(t, 1f, 0f, 1f);
			case EaseType.QuintIn: return CpEaseQuintIn.Ease(t, 1f, 0f, 1f);
			case EaseType.QuintOut: return CpEaseQuintOut.Ease(t, 1f, 0f, 1f);
			case EaseType.QuintInOut: return CpEaseQuintInOut.Ease(t, 1f, 0f, 1f);
			case EaseType.QuintOutIn:
				return (t < 0.5f) ? CpEaseQuintOut.Ease(t * 2f, 1f, 0f, 0.5f) : CpEaseQuintIn.Ease(t * 2f - 1f, 1f, 0.5f, 0.5f);
			case EaseType.SineIn: return 1f - Mathf.Cos(t * Mathf.PI * 0.5f);
			case EaseType.SineOut: return Mathf.Sin(t * Mathf.PI * 0.5f);
			case EaseType.SineInOut: return 0.5f - 0.5f * Mathf.Cos(t * Mathf.PI);
			case EaseType.SineOutIn:
				return (t < 0.5f) ? 0.5f * Mathf.Sin(t * Mathf.PI) : 1f - 0.5f * Mathf.Sin(t * Mathf.PI);
			case EaseType.ExpoIn: return CpEaseExpoIn.Ease(t, 1f, 0f, 1f);
			case EaseType.ExpoOut: return CpEaseExpoOut.Ease(t, 1f, 0f, 1f);
			case EaseType.ExpoInOut: return CpEaseExpoInOut.Ease(t, 1f, 0f, 1f);
			case EaseType.ExpoOutIn: return CpEaseExpoOutIn.Ease(t, 1f, 0f, 1f);
			case EaseType.CircIn: return CpEaseCircIn.Ease(t, 1f, 0f, 1f);
			case EaseType.CircOut: return CpEaseCircOut.Ease(t, 1f, 0f, 1f);
			case EaseType.CircInOut: return CpEaseCircInOut.Ease(t, 1f, 0f, 1f);
			case EaseType.CircOutIn: return CpEaseCircOutIn.Ease(t, 1f, 0f, 1f);
			case EaseType.ElasticIn: return CpEaseElasticIn.Ease(t, 1f, 0f, 1f);
			case EaseType.ElasticOut: return CpEaseElasticOut.Ease(t, 1f, 0f, 1f);
			case EaseType.ElasticInOut: return CpEaseElasticInOut.Ease(t, 1f, 0f, 1f);
			case EaseType.ElasticOutIn: return CpEaseElasticOutIn.Ease(t, 1f, 0f, 1f);
			case EaseType.BackIn: return CpEaseBackIn.Ease(t, 1f, 0f, 1f);
			case EaseType.BackOut: return CpEaseBackOut.Ease(t, 1f, 0f, 1f);
			case EaseType.BackInOut: return CpEaseBackInOut.Ease(t, 1f, 0f, 1f);
			case EaseType.BackOutIn: return CpEaseBackOutIn.Ease(t, 1f, 0f, 1f);
			case EaseType.BounceIn: return CpEaseBounceIn.Ease(t, 1f, 0f, 1f);
			case EaseType.BounceOut: return CpEaseBounceOut.Ease(t, 1f, 0f, 1f);
			case EaseType.BounceInOut: return CpEaseBounceInOut.Ease(t, 1f, 0f, 1f);
			case EaseType.BounceOutIn: return CpEaseBounceOutIn.Ease(t, 1f, 0f, 1f);
			default: return CpEaseLinear.Ease(t, 1f, 0f, 1f);
			}
		}

		/// <summary>
		/// The value of the table's axes, each axis it leaves out taken from the given vector.
		/// </summary>
		private static Vector3 ToVector(DictionaryTable table, Vector3 current)
		{
			if (table == null)
			{
				return current;
			}
			object v;
			if (table.TryGetValue("x", out v) && v != null)
			{
				current.x = Convert.ToSingle(v);
			}
			if (table.TryGetValue("y", out v) && v != null)
			{
				current.y = Convert.ToSingle(v);
			}
			if (table.TryGetValue("z", out v) && v != null)
			{
				current.z = Convert.ToSingle(v);
			}
			return current;
		}

		/// <summary>
		/// One running tween on its object.
		/// </summary>
		private class Runner : MonoBehaviour
		{
			internal Kind kind;
			internal DictionaryTable values;
			internal DictionaryTable rest;
			internal float time;
			internal float delay;
			internal EaseType ease;
			internal bool isLocal;

			private float elapsed;
			private bool started;
			private Vector3 from;
			private Vector3 to;
			private Quaternion fromRotation;
			private Quaternion toRotation;

			private void Update()
			{
				this.elapsed += Time.deltaTime;
				if (this.elapsed < this.delay)
				{
					return;
				}
				if (!this.started)
				{
					this.started = true;
					foreach (Runner other in base.GetComponents<Runner>())
					{
						if (other != this && other.started && other.Channel() == this.Channel())
						{
							other.Finish();
						}
					}
					this.SetEnds();
				}
				float t = (this.time > 0f) ? Mathf.Clamp01((this.elapsed - this.delay) / this.time) : 1f;
				this.Apply(t);
				if (t >= 1f)
				{
					this.Finish();
				}
			}

			internal void Finish()
			{
				base.enabled = false;
				UnityEngine.Object.Destroy(this);
			}

			// Tweens that write the same value take over from each other.
			private int Channel()
			{
				switch (this.kind)
				{
				case Kind.Move:
				case Kind.ShakePosition:
				case Kind.PunchPosition:
					return 0;
				case Kind.Scale:
				case Kind.ShakeScale:
				case Kind.PunchScale:
					return 2;
				default:
					return 1;
				}
			}

			private Vector3 Current()
			{
				switch (this.Channel())
				{
				case 0:
					return this.isLocal ? base.transform.localPosition : base.transform.position;
				case 2:
					return base.transform.localScale;
				default:
					return base.transform.localEulerAngles;
				}
			}

			private void SetEnds()
			{
				Vector3 now = this.Current();
				switch (this.kind)
				{
				case Kind.Look:
					this.fromRotation = base.transform.rotation;
					Vector3 direction = ToVector(this.values, base.transform.position) - base.transform.position;
					this.toRotation = (direction == Vector3.zero) ? this.fromRotation : Quaternion.LookRotation(direction);
					break;
				case Kind.Move:
				case Kind.Scale:
					this.from = now;
					this.to = ToVector(this.values, now);
					break;
				case Kind.Rotate:
					this.fromRotation = base.transform.localRotation;
					this.toRotation = Quaternion.Euler(ToVector(this.values, now));
					break;
				case Kind.PunchPosition:
				case Kind.PunchRotation:
				case Kind.PunchScale:
					this.from = ToVector(this.rest, now);
					this.to = ToVector(this.values, Vector3.zero);
					break;
				default:
					this.from = now;
					this.to = ToVector(this.values, Vector3.zero);
					break;
				}
			}

			private void Apply(float t)
			{
				float e = Ease(this.ease, t);
				Vector3 value;
				switch (this.kind)
				{
				case Kind.Look:
					base.transform.rotation = Quaternion.Slerp(this.fromRotation, this.toRotation, e);
					return;
				case Kind.Rotate:
					base.transform.localRotation = Quaternion.Slerp(this.fromRotation, this.toRotation, e);
					return;
				case Kind.Move:
				case Kind.Scale:
					value = Vector3.LerpUnclamped(this.from, this.to, e);
					break;
				case Kind.ShakePosition:
				case Kind.ShakeRotation:
				case Kind.ShakeScale:
					if (t >= 1f)
					{
						value = this.from;
					}
					else
					{
						float left = 1f - e;
						value = this.from + new Vector3(UnityEngine.Random.Range(-1f, 1f) * this.to.x, UnityEngine.Random.Range(-1f, 1f) * this.to.y, UnityEngine.Random.Range(-1f, 1f) * this.to.z) * left;
					}
					break;
				default:
					// A punch swings out and back, dying away, and rests at its rest value.
					float swing = (t >= 1f) ? 0f : Mathf.Sin(e * Mathf.PI * 3f) * (1f - e);
					value = this.from + this.to * swing;
					break;
				}
				switch (this.Channel())
				{
				case 0:
					if (this.isLocal)
					{
						base.transform.localPosition = value;
					}
					else
					{
						base.transform.position = value;
					}
					break;
				case 2:
					base.transform.localScale = value;
					break;
				default:
					base.transform.localEulerAngles = value;
					break;
				}
			}
		}
	}
}

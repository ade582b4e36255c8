// Stands in for the iTween animation library: moves, scales and tweens values of game objects over frames, with easing, and sends the update and completion messages it is given.
using System;
using System.Collections;
using System.Reflection;
using UnityEngine;

public class iTween : MonoBehaviour
{
	public enum EaseType
	{
		linear,
		easeInQuad,
		easeOutQuad,
		easeInOutQuad,
		easeInCubic,
		easeOutCubic,
		easeInOutCubic,
		easeInQuart,
		easeOutQuart,
		easeInOutQuart,
		easeInSine,
		easeOutSine,
		easeInOutSine,
		easeInCirc,
		easeOutCirc,
		easeInOutCirc,
		easeOutExpo,
		easeInBack,
		easeOutBack,
		spring,
	}

	enum Kind
	{
		Move,
		Scale,
		Value,
	}

	Kind mKind;
	Hashtable mArgs;
	string mName;
	float mTime;
	float mDelay;
	float mElapsed;
	bool mStarted;
	bool mLocal;
	EaseType mEase;
	object mFrom;
	object mTo;

	/// <summary>Makes the argument table from name, value pairs.</summary>
	public static Hashtable Hash (params object[] args)
	{
		Hashtable table = new Hashtable(args.Length / 2);
		for (int i = 0; i + 1 < args.Length; i += 2) table[args[i]] = args[i + 1];
		return table;
	}

	/// <summary>Moves the object to "position" (or to "x", "y", "z"), in local space when "islocal" is true.</summary>
	public static void MoveTo (GameObject target, Hashtable args)
	{
		Launch(target, Kind.Move, args);
	}

	/// <summary>Scales the object to "scale" (or to "x", "y", "z").</summary>
	public static void ScaleTo (GameObject target, Hashtable args)
	{
		Launch(target, Kind.Scale, args);
	}

	/// <summary>Tweens a number, vector or colour from "from" to "to", handing each value to "onupdate".</summary>
	public static void ValueTo (GameObject target, Hashtable args)
	{
		Launch(target, Kind.Value, args);
	}

	/// <summary>Stops every tween on the object, where it is.</summary>
	public static void Stop (GameObject target)
	{
		if (target == null) return;
		foreach (iTween tw in target.GetComponents<iTween>()) tw.Finish(false);
	}

	/// <summary>Stops the tweens on the object that were given this "name".</summary>
	public static void StopByName (GameObject target, string name)
	{
		if (target == null) return;
		foreach (iTween tw in target.GetComponents<iTween>())
		{
			if (tw.mName == name) tw.Finish(false);
		}
	}

	static void Launch (GameObject target, Kind kind, Hashtable args)
	{
		if (target == null || args == null) return;
		Hashtable lower = new Hashtable();
		foreach (DictionaryEntry e in args) lower[e.Key.ToString().ToLowerInvariant()] = e.Value;
		iTween tw = target.AddComponent<iTween>();
		tw.mKind = kind;
		tw.mArgs = lower;
		tw.mName = lower["name"] as string;
		tw.mTime = lower.ContainsKey("time") ? Convert.ToSingle(lower["time"]) : 1f;
		tw.mDelay = lower.ContainsKey("delay") ? Convert.ToSingle(lower["delay"]) : 0f;
		tw.mLocal = lower.ContainsKey("islocal") && Convert.ToBoolean(lower["islocal"]);
		object ease = lower["easetype"];
		if (ease is EaseType) tw.mEase = (EaseType)ease;
		else if (ease is string) tw.mEase = (EaseType)Enum.Parse(typeof(EaseType), (string)ease, true);
		else tw.mEase = EaseType.easeOutExpo;
	}

	void Update ()
	{
		mElapsed += Time.deltaTime;
		if (mElapsed < mDelay) return;
		if (!mStarted)
		{
			mStarted = true;
			if (mKind != Kind.Value)
			{
				// A newer move (or scale) of the object takes over from the one already running.
				foreach (iTween other in GetComponents<iTween>())
				{
					if (other != this && other.mKind == mKind && other.mStarted && other.enabled) other.Finish(false);
				}
			}
			SetEnds();
			Send("onstart", null);
		}
		float t = (mTime > 0f) ? Mathf.Clamp01((mElapsed - mDelay) / mTime) : 1f;
		object v = Apply(Ease(mEase, t));
		Send("onupdate", v);
		if (t >= 1f) Finish(true);
	}

	// Reads where the tween starts and ends, once its delay is over.
	void SetEnds ()
	{
		if (mKind == Kind.Value)
		{
			mFrom = mArgs["from"];
			mTo = mArgs["to"];
			if (!(mFrom is Vector3 || mFrom is Vector2 || mFrom is Color)) mFrom = Convert.ToSingle(mFrom);
			if (!(mTo is Vector3 || mTo is Vector2 || mTo is Color)) mTo = Convert.ToSingle(mTo);
			return;
		}
		Vector3 now = (mKind == Kind.Scale) ? transform.localScale : (mLocal ? transform.localPosition : transform.position);
		Vector3 end = now;
		object whole = mArgs[mKind == Kind.Scale ? "scale" : "position"];
		if (whole is Transform) end = mLocal ? ((Transform)whole).localPosition : ((Transform)whole).position;
		else if (whole is Vector3) end = (Vector3)whole;
		if (mArgs.ContainsKey("x")) end.x = Convert.ToSingle(mArgs["x"]);
		if (mArgs.ContainsKey("y")) end.y = Convert.ToSingle(mArgs["y"]);
		if (mArgs.ContainsKey("z")) end.z = Convert.ToSingle(mArgs["z"]);
		mFrom = now;
		mTo = end;
	}

	// Puts the object (or the value) at the eased point t between the ends, and returns the value.
	object Apply (float t)
	{
		object v;
		if (mFrom is float) v = (float)mFrom + ((float)mTo - (float)mFrom) * t;
		else if (mFrom is Color) v = (Color)mFrom + ((Color)mTo - (Color)mFrom) * t;
		else if (mFrom is Vector2) v = (Vector2)mFrom + ((Vector2)mTo - (Vector2)mFrom) * t;
		else v = (Vector3)mFrom + ((Vector3)mTo - (Vector3)mFrom) * t;
		if (mKind == Kind.Move)
		{
			if (mLocal) transform.localPosition = (Vector3)v;
			else transform.position = (Vector3)v;
		}
		else if (mKind == Kind.Scale) transform.localScale = (Vector3)v;
		return v;
	}

	// Ends the tween; a tween that ran to its end sends its completion.
	void Finish (bool completed)
	{
		enabled = false;
		Destroy(this);
		if (completed) Send("oncomplete", mArgs["oncompleteparams"]);
	}

	// Sends a callback argument (a method name on its target object, or a delegate) with the given value.
	void Send (string key, object value)
	{
		object callback = mArgs[key];
		if (callback == null) return;
		Delegate del = callback as Delegate;
		if (del != null)
		{
			ParameterInfo[] ps = del.Method.GetParameters();
			if (ps.Length == 0) del.DynamicInvoke();
			else del.DynamicInvoke(Coerce(value, ps[0].ParameterType));
			return;
		}
		GameObject target = mArgs[key + "target"] as GameObject;
		if (target == null) target = gameObject;
		if (value == null) target.SendMessage(callback.ToString(), SendMessageOptions.DontRequireReceiver);
		else target.SendMessage(callback.ToString(), value, SendMessageOptions.DontRequireReceiver);
	}

	static object Coerce (object value, Type type)
	{
		if (value != null && type.IsInstanceOfType(value)) return value;
		if (value is IConvertible && typeof(IConvertible).IsAssignableFrom(type)) return Convert.ChangeType(value, type);
		return type.IsValueType ? Activator.CreateInstance(type) : null;
	}

	/// <summary>The eased point at time t (0-1) of the run.</summary>
	static float Ease (EaseType type, float t)
	{
		switch (type)
		{
			case EaseType.easeInQuad: return t * t;
			case EaseType.easeOutQuad: return 1f - (1f - t) * (1f - t);
			case EaseType.easeInOutQuad: return t < 0.5f ? 2f * t * t : 1f - 2f * (1f - t) * (1f - t);
			case EaseType.easeInCubic: return t * t * t;
			case EaseType.easeOutCubic: return 1f - Mathf.Pow(1f - t, 3f);
			case EaseType.easeInOutCubic: return t < 0.5f ? 4f * t * t * t : 1f - 4f * Mathf.Pow(1f - t, 3f);
			case EaseType.easeInQuart: return t * t * t * t;
			case EaseType.easeOutQuart: return 1f - Mathf.Pow(1f - t, 4f);
			case EaseType.easeInOutQuart: return t < 0.5f ? 8f * Mathf.Pow(t, 4f) : 1f - 8f * Mathf.Pow(1f - t, 4f);
			case EaseType.easeInSine: return 1f - Mathf.Cos(t * Mathf.PI * 0.5f);
			case EaseType.easeOutSine: return Mathf.Sin(t * Mathf.PI * 0.5f);
			case EaseType.easeInOutSine: return 0.5f - 0.5f * Mathf.Cos(t * Mathf.PI);
			case EaseType.easeInCirc: return 1f - Mathf.Sqrt(1f - t * t);
			case EaseType.easeOutCirc: return Mathf.Sqrt(1f - (1f - t) * (1f - t));
			case EaseType.easeInOutCirc: return t < 0.5f ? 0.5f * (1f - Mathf.Sqrt(1f - 4f * t * t)) : 0.5f * (1f + Mathf.Sqrt(1f - 4f * (1f - t) * (1f - t)));
			case EaseType.easeOutExpo: return t >= 1f ? 1f : 1f - Mathf.Pow(2f, -10f * t);
			case EaseType.easeInBack: return t * t * (2.7f * t - 1.7f);
			case EaseType.easeOutBack: { float u = 1f - t; return 1f - u * u * (2.7f * u - 1.7f); }
			case EaseType.spring: return t >= 1f ? 1f : 1f - Mathf.Cos(t * Mathf.PI * 2.5f) * Mathf.Pow(1f - t, 2.2f);
			default: return t;
		}
	}
}

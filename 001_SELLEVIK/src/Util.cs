using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Small helpers shared by screens and the battle.
/// </summary>
public static class Util
{
	/// <summary>
	/// Fades the object's widgets and panels from one alpha to another over the given seconds,
	/// after a delay, then calls onComplete. With realTime the fade runs on unscaled time. The
	/// fade runs on the component that holds the object (its screen or window).
	/// </summary>
	public static void ToAlpha(GameObject go, float from, float to, float time, float delay, bool realTime, Action onComplete)
	{
		go.GetComponentInParent<MonoBehaviour>().StartCoroutine(_ToAlpha(go, from, to, time, delay, realTime, onComplete));
	}

	/// <summary>
	/// A colour from 0-255 components.
	/// </summary>
	public static Color convertColor(float r, float g, float b, float a)
	{
		return new Color(r / 255.0f, g / 255.0f, b / 255.0f, a / 255.0f);
	}

	public static void SetX(this Transform t, float x)
	{
		Vector3 pos = t.position;
		pos.x = x;
		t.position = pos;
	}

	public static void SetY(this Transform t, float y)
	{
		Vector3 pos = t.position;
		pos.y = y;
		t.position = pos;
	}

	public static void SetLocalX(this Transform t, float x)
	{
		Vector3 pos = t.localPosition;
		pos.x = x;
		t.localPosition = pos;
	}

	public static void SetLocalY(this Transform t, float y)
	{
		Vector3 pos = t.localPosition;
		pos.y = y;
		t.localPosition = pos;
	}

	public static void SetLocalZ(this Transform t, float z)
	{
		Vector3 pos = t.localPosition;
		pos.z = z;
		t.localPosition = pos;
	}

	private static IEnumerator _ToAlpha(GameObject go, float from, float to, float time, float delay, bool realTime, Action onComplete)
	{
		SetAlpha(go, from);
		float elapsed = 0.0f;
		while (elapsed < delay)
		{
			yield return null;
			elapsed += realTime ? Time.unscaledDeltaTime : Time.deltaTime;
		}
		elapsed = 0.0f;
		while (elapsed < time)
		{
			yield return null;
			elapsed += realTime ? Time.unscaledDeltaTime : Time.deltaTime;
			SetAlpha(go, Mathf.Lerp(from, to, elapsed / time));
		}
		SetAlpha(go, to);
		if (onComplete != null)
		{
			onComplete();
		}
	}

	private static void SetAlpha(GameObject go, float alpha)
	{
		if (go == null)
		{
			return;
		}
		foreach (UIWidget widget in go.GetComponentsInChildren<UIWidget>(true))
		{
			widget.alpha = alpha;
		}
		foreach (UIPanel panel in go.GetComponentsInChildren<UIPanel>(true))
		{
			panel.alpha = alpha;
		}
	}
}

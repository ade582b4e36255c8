using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Small helpers shared by screens and the battle.
/// </summary>
public class Util
{
	/// <summary>
	/// Fades the object's widgets and panels from one alpha to another over the given seconds,
	/// after a delay, then calls onComplete. With realTime the fade runs on unscaled time.
	/// </summary>
	public static void ToAlpha(GameObject go, float from, float to, float time, float delay, bool realTime, Action onComplete)
	{
		UIManager.Internal.StartCoroutine(_ToAlpha(go, from, to, time, delay, realTime, onComplete));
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

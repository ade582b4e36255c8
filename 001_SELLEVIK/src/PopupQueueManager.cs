using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The world map's startup popups, shown one after another: the screen queues an action a popup,
/// each popup's close hands back with DequePopup, and the next one opens once its wait lock lets go
/// and no modal is open. The queue starts when the world map names its lock (setDequeWorldPopup).
/// </summary>
public class PopupQueueManager : MonoBehaviour
{
	private static PopupQueueManager instance;

	private Queue<Action> m_queue = new Queue<Action>();

	private Func<bool> m_worldWaitLock;

	private Func<bool> m_waitLock;

	private bool m_started;

	private bool m_showing;

	public static PopupQueueManager Instance
	{
		get
		{
			return instance;
		}
	}

	private void Awake()
	{
		instance = this;
	}

	private void OnDestroy()
	{
		if (instance == this)
		{
			instance = null;
		}
	}

	public void AddToQueue(Action showPopup)
	{
		if (showPopup != null)
		{
			this.m_queue.Enqueue(showPopup);
		}
	}

	public int GetQueueCount()
	{
		return this.m_queue.Count;
	}

	/// <summary>
	/// Names the world map's wait lock and lets the queue run.
	/// </summary>
	public void setDequeWorldPopup(Func<bool> waitLock)
	{
		this.m_worldWaitLock = waitLock;
		this.m_waitLock = waitLock;
		this.m_started = true;
	}

	/// <summary>
	/// The popup shown last is done: the next one opens once waitLock lets go.
	/// </summary>
	public void DequePopup(Func<bool> waitLock)
	{
		this.m_waitLock = waitLock;
		this.m_started = true;
		this.m_showing = false;
	}

	public void DequeWorldPopup()
	{
		this.DequePopup(this.m_worldWaitLock);
	}

	private void Update()
	{
		if (!this.m_started || this.m_showing || this.m_queue.Count == 0)
		{
			return;
		}
		if ((this.m_waitLock != null && this.m_waitLock()) || UIManager.GetModalCount() > 0 || UIManager.IsInTransition())
		{
			return;
		}
		this.m_showing = true;
		Action showPopup = this.m_queue.Dequeue();
		showPopup();
	}
}

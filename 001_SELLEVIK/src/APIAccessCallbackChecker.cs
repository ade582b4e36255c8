/*
 * Defers API callbacks to Unity's main loop. Callers on any thread push a holder under a lock, and
 * Update pops and runs one holder per frame. When store purchase is off, Awake disables the
 * component and leaves the stack null, so every AddToCallbackList overload runs its callback at
 * once on the caller's thread.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Each overload fills one delegate per holder; Update runs the first non-null one in the order
/// callback, stateCallback, MultiCallback, ErrorCodeCallback.
/// </summary>
public class CallbackHolder
{
	public System.Action<string> callback;
	public System.Action<int> stateCallback;
	public System.Action<int,string> MultiCallback;
	public System.Action<int,string,string> ErrorCodeCallback;
	public string response;
	public int state = -1;
	public string errorCode;
}

/**
 * OPT 同時実行によりバグが発生する危険性があるのでコールバック呼ぶのはUIスレッドとする
 */
public class APIAccessCallbackChecker : MonoBehaviour
{

	Stack<CallbackHolder> m_stack;

	void Awake ()
	{
		if (!APIAgent.Instance.IsUseStorePurchase){
			this.enabled = false;
			return;
		}
		m_stack = new Stack<CallbackHolder>();
	}
	
	// Update is called once per frame
	void Update ()
	{
		// The unlocked count test only skips empty frames; the pop re-checks the count inside the
		// lock.
		if(m_stack!=null && m_stack.Count>0){
			CallbackHolder cb;
			// Only one callback runs per frame, and the newest is popped first because this is a
			// stack.
			lock(m_stack){ cb = m_stack.Count>0 ? m_stack.Pop() : null; }
			if (cb == null) return;
			if (cb.callback != null || cb.stateCallback != null || cb.MultiCallback!=null || cb.ErrorCodeCallback!=null ){
				if (cb.callback != null ){
					cb.callback(cb.response);
				}else if (cb.stateCallback != null ){
					cb.stateCallback(cb.state);
				}else if (cb.MultiCallback != null ){
					cb.MultiCallback(cb.state,cb.response);
				}else {
					cb.ErrorCodeCallback(cb.state,cb.response,cb.errorCode);
				}
			}
		}
	}


	/// <summary>
	/// Each overload wraps its delegate and arguments in a holder of the matching kind, or calls
	/// the delegate directly when there is no stack.
	/// </summary>
	public void AddToCallbackList(System.Action<string> cb,string response){
		// リストがなければ直接呼出し
		if (m_stack == null){
			cb(response);
		}else{
			CallbackHolder holder = new CallbackHolder();
			holder.callback = cb;
			holder.response = response;
			lock(m_stack){ m_stack.Push(holder); }
		}
	}

	public void AddToCallbackList(System.Action<int> cb,int state){
		// リストがなければ直接呼出し
		if (m_stack == null){
			cb(state);
		}else{
			CallbackHolder holder = new CallbackHolder();
			holder.stateCallback = cb;
			holder.state = state;
			lock(m_stack){ m_stack.Push(holder); }
		}
	}

	public void AddToCallbackList(System.Action<int,string> cb,int state,string response){
		// リストがなければ直接呼出し
		if (m_stack == null){
			cb(state,response);
		}else{
			CallbackHolder holder = new CallbackHolder();
			holder.MultiCallback = cb;
			holder.state = state;
			holder.response = response;
			lock(m_stack){ m_stack.Push(holder); }
		}
	}
	
	public void AddToCallbackList(System.Action<int,string,string> cb,int state,string response,string errorCode){
		// リストがなければ直接呼出し
		if (m_stack == null){
			cb(state,response,errorCode);
		}else{
			CallbackHolder holder = new CallbackHolder();
			holder.ErrorCodeCallback = cb;
			holder.state = state;
			holder.response = response;
			holder.errorCode = errorCode;
			lock(m_stack){ m_stack.Push(holder); }
		}
	}
}

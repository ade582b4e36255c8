/*
 * Drives one float from StartValue over DurationTime seconds of Time.time, handing each value to
 * an ICpTween and an optional listener. Play sets start_time_ and enables the component. Each
 * Update or FixedUpdate, DoUpdate turns elapsed time into a position, folded for Loop and PingPong
 * and clamped when IsClamp is set. It asks the ICpEase for a value and disables the component when
 * the run ends. Pause keeps the elapsed time and a later Play resumes from it; the enabled flag is
 * the run state that Status, Play and the update methods all read.
 */
using UnityEngine;

public class AlviVoTween : MonoBehaviour
{
    // キャッシュ用
    #region -- キャッシュ用変数 --
    // Easeのキャッシュ
    private ICpEase ease_object_;
    private ICpTween tween_object_;
    private IAlviVoTweenListener listener_;
    // 時間系
    private float start_time_;
    // 時間系
    private float duration_time_ = 1.0f;
    private float delay_time_;
    /// <summary>
    /// Elapsed time saved by Pause and passed to Play(float) as the offset when resuming.
    /// </summary>
    private float pause_time_;
    // 値系
    private float start_value_;
    /// <summary>
    /// Handed to the ease as its end argument, which the Cp ease classes treat as a change added to
    /// start_value_; start 2 and end 3 finish at 5.
    /// </summary>
    private float end_value_ = 1.0f;
    private bool use_fixed_update_;
    private bool is_clamp_ = true;
    private bool is_paused_;  // 一時停止中かどうか
    private CpTweenLoopType loop_type_; // ループのタイプ
    #endregion


    // プロパティ
    #region -- プロパティ --
    public ICpEase Ease
    {
        set { ease_object_ = value; }
        get { return ease_object_; }
    }

    public ICpTween Tween
    {
        set { tween_object_ = value; }
        get { return tween_object_; }
    }

    public IAlviVoTweenListener Listener
    {
        set { listener_ = value; }
        get { return listener_; }
    }

    public float DurationTime
    {
        set { duration_time_ = value; }
        get { return duration_time_; }
    }

    public float DelayTime
    {
        set { delay_time_ = value; }
        get { return delay_time_; }
    }

    public float StartValue
    {
        set { start_value_ = value; }
        get { return start_value_; }
    }

    public float EndValue
    {
        set { end_value_ = value; }
        get { return end_value_; }
    }

    public bool IsClamp
    {
        set { is_clamp_ = value; }
        get { return is_clamp_; }
    }

    public bool UseFixedUpdate
    {
        set { use_fixed_update_ = value; }
        get { return use_fixed_update_; }
    }

    public CpTweenStatus Status
    {
        get
        {
            // enabled outranks is_paused_, so the state is Running as soon as Play enables the
            // component; otherwise is_paused_ separates a pause from a stop or finished run.
            if (enabled)
            {
                return CpTweenStatus.Running;
            }
            else if (is_paused_)
            {
                return CpTweenStatus.Pausing;
            }
            else
            {
                return CpTweenStatus.Stopping;
            }
        }
    }

    public CpTweenLoopType Loop
    {
        set { loop_type_ = value; }
        get { return loop_type_; }
    }
    #endregion

    #region -- メソッド --
    // トゥイーンを再生
    // Playをを呼ぶと ⇒ Updateが次の瞬間に実行
    public void Play()
    {
        // A tween paused during its delay has a negative pause_time_, which Play(float) raises to
        // 0.
        if (Status == CpTweenStatus.Pausing)
        {
            Play(pause_time_);
        }
        else
        {
            Play(0f);
        }
    }

    // あらゆるPlayメソッドから呼ばれる
    // ※ Playメソッドではここを通る前段階になっていることを想定して、実装してください
    public void Play(float offset_time)
    {
        // Returns with no start event when already running, or when the tween or ease is missing.
        if (Status == CpTweenStatus.Running)
        {
            return;
        }

        if (tween_object_ == null || ease_object_ == null)
        {
            return;
        }

        // Example: Time.time 10, offset 0.4 and delay 1 give start_time_ 10.6, so elapsed is -0.6
        // and a NoLoop tween waits until 10.6.
        if (offset_time < 0f)
        {
            offset_time = 0f;
        }

        // 開始時間は、経過させたい時間を引き、遅延時間を足したもの
        start_time_ = Time.time - offset_time + delay_time_;

        // enabled is set before the check below, so from here Status reads Running and
        // is_paused_ must be checked directly.
        enabled = true;

        // Status is Running here, so is_paused_ decides whether this is a fresh start or a resume;
        // only a fresh start calls StartTween and fires start.
        if (!is_paused_)
        {
            tween_object_.StartTween(this);
            DispatchStartEvent();
        }

        // Cleared only after the branch above has used it to tell a resume from a fresh start.
        is_paused_ = false;
    }

    // トゥイーンを停止させる
    public void Stop()
    {
        // 一時停止解除
        is_paused_ = false;

        // トゥイーン停止
        enabled = false;

        //完了イベント
        DispatchCompleteEvent();
    }

    // トゥイーンを一時停止
    public void Pause()
    {
        // Stop clears is_paused_, so after a Stop the next Play starts over from offset 0 instead
        // of resuming.
        if (Status != CpTweenStatus.Running)
        {
            return;
        }

        // 一時停止設定
        is_paused_ = true;

        // 停止した時間を保存
        pause_time_ = Time.time - start_time_;

        // トゥイーン停止
        enabled = false;

        //中断イベント
        DispatchPauseEvent();
    }

    #endregion

    #region -- 唯一の注意？ --
    /// <summary>
    /// A new component is enabled, so without this Status reads Running and Play returns at its
    /// first check, and the tween could never start.
    /// </summary>
    void Awake()
    {
        //!!! この記述位置大切 !!! （初期化されないよ☆）
        enabled = false;
    }

    #endregion

    #region -- Update関数 --
    // Update内の処理だけ書く
    private void Update()
    {
        if (use_fixed_update_)
        {
            return;
        }

        DoUpdate();
    }

    // FixedUpdate内の処理だけ書く
    private void FixedUpdate()
    {
        if (!use_fixed_update_)
        {
            return;
        }

        DoUpdate();
    }

    // Update・FixedUpdate自体は、片方しか実行されないので、それぞれ用に実装しておく（条件で分ける）
    private void DoUpdate()
    {
        // A missing ease ends the run with a complete event instead of easing.
        if (ease_object_ == null)
        {
            // 時間軸を用いた処理を止める
            enabled = false;

            // 終了イベント
            DispatchCompleteEvent();
            return;
        }

        // 現在時刻
        float current_time = Time.time - start_time_;

        // Fold points are fixed at 1 and 2 seconds of elapsed time and are not scaled by
        // duration_time_: elapsed 1.3 becomes 0.7, and 2 or more becomes 0.
        if (loop_type_ == CpTweenLoopType.PingPong)
        {
            // ３ループ以上は終了する
            if (current_time >= 2f)
            {
                current_time = 0f;
            }
            // PingPongを片道ずつに分解して（折り返し、１秒で折り返し）
            else if(current_time > 1.0f)
            {
                current_time = 1.0f - Mathf.Clamp(current_time, 0.0f, 2f) % 1.0f;
            }
        }
        else if (loop_type_ == CpTweenLoopType.Loop)
        {
            // Elapsed 2.25 wraps to 0.25; no completion check below covers this type, so it runs
            // until Stop or Pause.
            if (current_time > 1.0f)
            {
                current_time = current_time % 1.0f;
            }
        }

        // Negative elapsed time is the pending delay; only NoLoop waits here, while other types
        // pass it on and, when clamped, ease at 0.
        if (current_time < 0 && loop_type_ == CpTweenLoopType.NoLoop)
        {
            return;
        }

        // 現在時刻は合っていても、値は指定の範囲内のEndしか取らないようにする
        float current_time_clamped = (is_clamp_) ? Mathf.Clamp(current_time, 0, duration_time_) : current_time;

        //示された現在の時間、開始時間、変更する必要がある総時間と持続時間をイーズに送信します
        float easing_value = ease_object_.DoEasing(current_time_clamped, duration_time_, start_value_, end_value_, this);

        //現在の画像イーズロジックを適用するアニメーション値
        tween_object_.UpdateTween(easing_value, this);

        //現在のアニメーション値で呼び出します
        DispatchUpdateEvent(easing_value);

        //経過時間が継続した場合は、トゥイーンを停止
        if (current_time_clamped >= duration_time_ && loop_type_ == CpTweenLoopType.NoLoop)
        {
            // 時間軸を用いた処理を止める
            enabled = false;

            //DoUpdateが止まると、終了したことになる
            // 終了イベント
            DispatchCompleteEvent();
            // With IsClamp set, the last value eases at exactly duration_time_: for duration 0.5,
            // an elapsed time of 0.53 is eased at 0.5.
            return;
        }


        // ３ループ目で終了
        if (Time.time - start_time_ >= 2f && loop_type_ == CpTweenLoopType.PingPong)
        {
            // 時間軸を用いた処理を止める
            enabled = false;

            // 終了イベント
            DispatchCompleteEvent();
            // Tested on raw elapsed time, so the frame that reaches 2 seconds sends the value at
            // time 0 before completing.
            return;
        }

        return;
    }
    #endregion

    #region -- ゴミ掃除区域 --
    // --------------------
    // Listenerコールバック
    // --------------------

    // PlayEvent
    private void DispatchStartEvent()
    {
        // Each dispatcher skips a missing listener; the tween itself keeps running.
        if (listener_ == null)
        {
            return;
        }

        listener_.OnTweenStart(this);
    }

    // UpdateEvent
    private void DispatchUpdateEvent(float value)
    {
        if (listener_ == null)
        {
            return;
        }

        listener_.OnTweenUpdate(value, this);
    }

    // CompleteEvent
    private void DispatchCompleteEvent()
    {
        if (listener_ == null)
        {
            return;
        }

        listener_.OnTweenComplete(this);
    }

    // StopEvent
    private void DispatchPauseEvent()
    {
        if (listener_ == null)
        {
            return;
        }

        listener_.OnTweenPause(this);
    }

    #endregion
}

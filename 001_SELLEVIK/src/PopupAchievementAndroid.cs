/*
 * Window with a Google sign-in/sign-out toggle and a button that opens the achievement UI, both
 * following the sign-in state of CloudDataManager. When opened with INITKEY_NEED_OAUTH_CHECK true,
 * it first runs an OAuth check unless NpOAuthController is already initialized, then an auto
 * sign-in if the saved flag asks for one. In that mode a toggle first requests
 * SYSTEM_GET_FASTEST_CONF before the real sign-in or sign-out. isLock is held from each toggle
 * until the sign-in poll or sign-out wait ends, and every button checks it; SetButtons refreshes
 * the label and the achievement button after each state change.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Collections;

/// <summary>
/// アチーブメント
/// </summary>
public class PopupAchievementAndroid : UIWindow
{
    //----------------------------------------------------------------
    #region	const

    /// <summary>
    /// oAuth判定フラグを初期化引数に渡すときのキー
    /// </summary>
    public const string INITKEY_NEED_OAUTH_CHECK = "NeedOAuthChk";

    #endregion	//const

    //----------------------------------------------------------------
    #region	event

    [SerializeField]
    private UILabel m_loginoutLabel;
    /// <summary>
    /// Needs a child named Off, which SetButtons shows while signed out; the button is also grayed
    /// then.
    /// </summary>
    [SerializeField]
    private GameObject m_showAchieveBtn;

    [SerializeField]
    private GameObject m_titleLabelObj;

    /// <summary>
    /// ロック中かどうか
    /// </summary>
    private bool isLock = false;

    /// <summary>
    /// oAuth判定を行うかどうか
    /// </summary>
    private bool m_isNeedOauthCheck = false;

    /// <summary>
    /// Fast通信が成功して最速の接続先を取得しているかどうか
    /// </summary>
    private bool m_isGotFastestConfig = false;


	#endregion	//event
    

    #region UIWindow_methods

    //------------------------------------------------------------
    // 初期起動時呼び出されます
    //------------------------------------------------------------
    public override void Initialize( Dictionary<string, object> data, Action<Dictionary<string, object>> cb )
    {
        base.Initialize( data, cb );

        // A missing key gives false, so callers outside the title screen need not pass the flag.
        m_isNeedOauthCheck = UIUtil.GetData<bool>( data, INITKEY_NEED_OAUTH_CHECK, false );
        if( m_isNeedOauthCheck )
        {
            m_titleLabelObj.SetActive( false ); // タイトル画面から呼ばれた場合はメニューのタイトルはオフ状態としておく

            // タイトル画面なので、oAuth判定を挟む
            if( !NpOAuthController.isInitialized() )
            {
                // 接続先の指定が子画面で使われる可能性も、持ち帰ると終わりにならない可能性もあるため、
                // oAuth判定中は処理を止める
                isLock = true;
                // isLock stays set until cbSuccessForOAuth or cbErrorForOAuth runs, so buttons and
                // Hide do nothing meanwhile.
                APIAgent.Instance.AccessOAuth( this, "cbSuccessForOAuth", "cbErrorForOAuth" );
            }
            else
            {
                // oAuth判定済みなら、オート接続判定だけ行う
                TryAutoSignIn();
            }
        }
        else
        {
            m_titleLabelObj.SetActive( true ); // タイトル画面以外から呼ばれた場合はメニューのタイトルを表示する
        }

        // Runs at once, even while an OAuth check or auto sign-in is pending, so the buttons show
        // the current state and are refreshed again when those finish.
        SetButtons();
    }

    //------------------------------------------------------------
    // 終了時。Close()の替わりをする際は、isLock中は処理開始しないIf処理を挟む
    //------------------------------------------------------------
    public override void Hide()
    {
        // Once hiding has started the lock is never released here, so later Hide calls and button
        // presses do nothing; while a request holds the lock, Hide calls are dropped rather than
        // queued.
        if( isLock )
        {
            return;
        }
        isLock = true;
        base.Hide();
    }

    /// <summary>
    /// oAuth判定完了後の処理
    /// </summary>
    private void cbSuccessForOAuth()
    {
        // Released before TryAutoSignIn because GoogleLogInOut returns at once while isLock is
        // set.
        isLock = false;

        // oAuth判定でエラーになったらクローズして戻るので、oAuth判定通過した場合のみここに来る
        TryAutoSignIn();
    }

    /// <summary>
    /// oAuth判定失敗処理。
    /// 目的の処理がなくなったので、クローズして戻る
    /// </summary>
    private void cbErrorForOAuth()
    {
        // The lock must be dropped first, or the Hide call below would return without closing.
        isLock = false;
        Hide();
    }

    /// <summary>
    /// 必要なら自動でサインインを行う
    /// </summary>
    private void TryAutoSignIn()
    {
        // サインインフラグが立っていれば
        if( Singleton<CloudDataManager>.Instance.GetAutoSignIn() )
        {
            // まだサインインすらできていない状態なら
            if( !Singleton<CloudDataManager>.Instance.IsSignedIn() )
            {
                // クラウドへのサインインを開始する
                GoogleLogInOut();
            }
        }
    }

    /// <summary>
    /// アチーブメント一覧を表示するボタン
    /// </summary>
    public void ShowAchievement()
    {
        if( isLock ) { return; }

        // アチーブメントの表示
        AchievementManager.Instance.ShowAchievementUI();

        // 前のページに戻る
        Hide();
    }

    /// <summary>
    /// Googleサインインボタン
    /// </summary>
    public void GoogleLogInOut()
    {
        if( isLock ) { return; }
        isLock = true;

        // In title-screen mode the toggle goes through SYSTEM_GET_FASTEST_CONF first, and
        // GetFastConfSuccess then calls DoGoogleLogInOut. The lock taken above stays set across
        // that request.
        if( m_isNeedOauthCheck && !m_isGotFastestConfig )
        {
            // oAuth判定が必要な時はfast通信を行う
            // 
            // ※oAuth判定だけならfast通信でなくても良いが、
            //   この先oAuth判定が名前検索に置き変ったり、処理がかわる予定があるため、
            //   実装を無駄にしなくて済むfast通信を採用することとする
            APIAgent.Instance.Access( APIAccessId.ID.SYSTEM_GET_FASTEST_CONF, this, "GetFastConfSuccess", "GetFastConfFail", null );
            return;
        }

        // UI停止などの実際のサインアウト処理を呼び出す
        DoGoogleLogInOut();
    }

    /// <summary>
    /// GoogleLogInOutの中身の処理
    /// </summary>
    private void DoGoogleLogInOut()
    {
        CloudDataManager mCloudDataManager = Singleton<CloudDataManager>.Instance;

        // A missing manager releases the lock and logs before the spinner is shown, so the user
        // can press again.
        if( null == mCloudDataManager )
        {
            isLock = false;
            Debug.LogError( "CloudDataManager is null" );
            return;
        }

        // Closed by coWaitSignOut after its wait, or by SucceedAction or FailedAction when sign-in
        // ends.
        UIManager.ShowOverlay( "Spinner" );

        // サインイン済みならログアウト
        if( mCloudDataManager.IsSignedIn() )
        {
            mCloudDataManager.SignOut( 0.0f );// アカウントを離れたいので、サインアウトフラグをなるべく早く立てられる０秒でリクエストを出す
            // Clearing auto sign-in keeps TryAutoSignIn from signing back in the next time the
            // window opens from the title screen.
            mCloudDataManager.SetAutoSignIn( false );
            StartCoroutine( coWaitSignOut() );
        }
        else// ログイン
        {
            mCloudDataManager.SignIn();
            StartCoroutine( coWaitSignIn() );
        }
    }

    /// <summary>
    /// サインアウト結果待ち
    /// </summary>
    /// <returns></returns>
    IEnumerator coWaitSignOut()
    {
        // ロックを外してボタンを押すと重複リクエストが起こるリスクがあるため、待ち時間を設けている
        // 決められた待ち時間こそ操作が可能になるまでの期間なので、
        // この時間待ってからロックを外してボタンを制限している文言を変更する
        yield return new WaitForSeconds( 2.0f );

        // 表示を変更
        SetButtons();

        UIManager.CloseOverlay( "Spinner" );
        isLock = false;
    }

    /// <summary>
    /// サインイン結果待ち
    /// </summary>
    /// <returns></returns>
    IEnumerator coWaitSignIn()
    {
        // Polls accountStatus every 0.5 seconds. It stops only on success, failure, a missing
        // manager or a dead network, and keeps looping on any other status.
        while( true )
        {
            CloudDataManager cdManager = Singleton<CloudDataManager>.Instance;
            if( null == cdManager || UIUtil.isNetworkDead() )
            {
                FailedAction();
                yield break;
            }

            switch( cdManager.accountStatus )
            {
            case CloudDataManager.ACCOUNT_SIGN_STATUS.SIGN_IN_SUCCESS:
                SucceedAction();
                yield break;
            case CloudDataManager.ACCOUNT_SIGN_STATUS.SIGN_IN_FAIL:
                FailedAction();
                yield break;
            case CloudDataManager.ACCOUNT_SIGN_STATUS.NEED_INSTALL:
            case CloudDataManager.ACCOUNT_SIGN_STATUS.NOT_CONNECT:
                // ここには来ないはずなので、自動ログアウトもせずに回す
                break;
            }

            yield return new WaitForSeconds( 0.5f );
        }
    }

    /// <summary>
    /// サインインに成功した
    /// </summary>
    private void SucceedAction()
    {
        UIManager.CloseOverlay( "Spinner" );
        isLock = false;

        // サインイン成功時のみ、次回起動時の自動ログインフラグをオンにする
        Singleton<CloudDataManager>.Instance.SetAutoSignIn( true );

        SetButtons();
    }

    /// <summary>
    /// サインインに失敗した
    /// </summary>
    private void FailedAction()
    {
        UIManager.CloseOverlay( "Spinner" );

        // A failed sign-in signs out with the delay from fastConfCloudSignOutDelaySec rather than
        // the 0 seconds used for a manual sign-out, and clears auto sign-in.
        Singleton<CloudDataManager>.Instance.SignOut( masterDataManager.Instance.fastConfCloudSignOutDelaySec );
        Singleton<CloudDataManager>.Instance.SetAutoSignIn( false );

        var dialogData = new Dictionary<string, object>();

        //「クラウドへのログインにしっぱいしました。」
        dialogData.Add( "Title", UIManager.LocalizeTitleKey( "GOOGLE_SIGN_IN_FAIL" ) );
        dialogData.Add( "Message", UIManager.LocalizeKey( "GOOGLE_SIGN_IN_FAIL" ) );
        dialogData.Add( "Layout", ModalMessage.Layout.ONE_BUTTON );
        // isLock stays set until the user closes this dialog, then the window hides; the spinner
        // is already closed by then.
        UIManager.ShowModal( "ModalMessage", dialogData,
        ( Dictionary<string, object> result ) =>
        {
            isLock = false;
            Hide();
        }
        );
    }

    /// <summary>
    /// ボタンの表示を切り替え
    /// </summary>
    private void SetButtons()
    {
        var cdManager = Singleton<CloudDataManager>.Instance;
        // Read once and used for both the label and the achievement button. For example, when
        // signed out the label gets GOOGLE_LOGIN, the Off child is shown and the button is grayed.
        var signedIn = cdManager.IsSignedIn();

        // ログイン・ログアウト文言変更
        if( signedIn )
        {
            if( null != m_loginoutLabel )
            {
                m_loginoutLabel.text = UIManager.LocalizeKey( "GOOGLE_LOGOUT" );
            }
        }
        else
        {
            if( null != m_loginoutLabel )
            {
                m_loginoutLabel.text = UIManager.LocalizeKey( "GOOGLE_LOGIN" );
            }
        }

        // アチーブボタンの状態修正
        if( null != m_showAchieveBtn )
        {
            m_showAchieveBtn.transform.Find( "Off" ).gameObject.SetActive( !signedIn );
            UIUtil.SetGray( m_showAchieveBtn, !signedIn );
        }
    }

    /// <summary>
    /// Fast通信成功時処理。
    /// 接続先が取れてるので、サインイン・サインアウト処理を開始する
    /// </summary>
    private void GetFastConfSuccess()
    {
        DoGoogleLogInOut();
    }

    /// <summary>
    /// Fast通信失敗時処理。
    /// ロックを解除する
    /// </summary>
    private void GetFastConfFail()
    {
        // Only the lock is released, so the spinner never appears and the next press retries the
        // request.
        isLock = false;
    }

    /// <summary>
    /// 戻るボタン
    /// </summary>
    public void BackButton()
    {
        // OnBack is skipped while a request or a hide is in progress.
        if( isLock ) { return; }
        OnBack();
    }


    #endregion //UIWindow_methods
}

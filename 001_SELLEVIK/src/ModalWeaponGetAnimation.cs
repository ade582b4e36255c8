/*
 * Plays the weapon-acquisition sequence and then shows the weapon information. Initialize reads
 * the before and after soul values and the flags from an ExtraRewardWeapon. From them it works out
 * how many copies were gained, how many soul-up bubbles to show and how many gauge slots start
 * lit, then picks a starting ANIM_STATE. Most of the flow after that is driven by Animator events
 * calling the public animCb methods. DialogTapped moves the state from GET to SOULUP to INFO by
 * setting animator booleans. animCbPopupWeaponInformation sets isLock and opens
 * ModalWeaponInformation; when the soul-over rewards popup follows, it closes the modal only after
 * that popup is closed. canTap, isLock and animState are shared between the tap handler and these
 * callbacks.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 武器取得アニメーションモーダル
/// </summary>
public class ModalWeaponGetAnimation : UIWindow
{
	public enum GET_TYPE {
	    PRESENT,    /**< プレゼントで取得 */
		GACHA,      /**< ガチャで取得 */
		EXCHANGE,   /**< 交換所で取得 */
	}

	public enum ANIM_STATE {
		GET,        /**< 取得アニメーション中 */
		SOULUP,     /**< 魂アップアニメーション中 */
		INFO,       /**< 武器情報表示 */
	}

	[SerializeField] private UITexture weaponImage;                 /**< 武器画像 */
	/// <summary>
	/// Only the first m_soulUpCnt entries are shown, and each shows the weapon texture.
	/// </summary>
	[SerializeField] private UITexture[] weaponSubObj;              /**< 武器画像(会話枠付属のやつ) */
	/// <summary>
	/// Slots are lit by index: the first m_beforeWeaponSoulDisp slots at start, the rest up to
	/// m_afterWeaponSoul during the effect animation.
	/// </summary>
	[SerializeField] private GameObject[] soulGaugeObj;             /**< 魂ゲージ */
	[SerializeField] private GameObject soulMaxTextObj;             /**< 魂MAXテキストオブジェクト */
	[SerializeField] private GameObject soulMaxEffectObj;           /**< 魂MAXエフェクト */
	[SerializeField] private UILabel weaponNameText;                /**< 武器名テキスト */
	[SerializeField] private UILabel messageText;                   /**< メッセージテキスト */
	[SerializeField] private UILabel getText;                       /**< 獲得テキスト */
	[SerializeField] private Animator m_animator;                   /**< アニメータ */
	[SerializeField] private ParticleSystem[] parcileList;          /**< パーティクルリスト */
	[SerializeField] private GameObject GoToButton;                 /**< 移動ボタンオブジェクト */
	[SerializeField] private UILabel buttonText;                    /**< ボタン表示テキスト */

    private GET_TYPE            m_getType;              /**< 起動タイプ */
    private int                 m_afterWeaponId;        /**< 武器ID */
    private int                 m_afterWeaponSoul;      /**< 武器魂値 */
    private int                 m_beforeWeaponSoul;     /**< 魂アップさせる前の武器魂値 */
	private bool                m_isHideInfo;           /**< 情報表示を隠す設定 */
	/// <summary>
	/// Stays null unless the reward carries at least one SoulOverItems entry; a non-null value
	/// decides whether the prize popup is shown before closing.
	/// </summary>
	private List<AssetData>     m_overSoulAssetList;    /**< 超えちゃった魂報酬リスト */

    private string              m_weaponTitleFirst = string.Empty;  /**< 武器名(初期値 + 獲得数) */
    private string              m_weaponTitle = string.Empty;       /**< 武器名(魂アップさせた結果の名前) */
	/// <summary>
	/// Equals m_beforeWeaponSoul, except that a before value of 0 is shown as 1, because the first
	/// copy fills the first slot.
	/// </summary>
	private int                 m_beforeWeaponSoulDisp = 0;         /**< アニメ用　表示武器魂値 */
	/// <summary>
	/// m_afterWeaponSoul minus m_beforeWeaponSoul; for example, 2 to 5 gives 3.
	/// </summary>
	private int                 m_getCnt;                           /**< アニメ用　武器獲得数 */
	/// <summary>
	/// Same as m_getCnt, except one less when the weapon had soul 0 before, since the first copy
	/// does not count as a soul-up: 0 to 3 gives 2.
	/// </summary>
	private int                 m_soulUpCnt;                        /**< アニメ用　武器獲得数 - 1 */
	private bool				m_isSoulMax = false;        		/**< アニメ用　武器的に魂が満タンかどうかのフラグ */
    private bool                m_isNEW = false;                    /**< アニメ用 武器初獲得かどうかのフラグ */
    private ANIM_STATE          animState;  /**< アニメーション展開状態 */
    /// <summary>
    /// Stays false until co_waitForTheTap has waited WAIT_CANTAP_SEC, so a tap carried over from
    /// the previous screen is ignored.
    /// </summary>
    private bool canTap;        /**< タップ入力許可フラグ */
    /// <summary>
    /// Once set by animCbPopupWeaponInformation it is never cleared here, so taps and animation SE
    /// callbacks stop for the rest of this window's life.
    /// </summary>
    private bool isLock;        /**< 画面入力ロックフラグ */
    
    /// <summary>
    /// Also used as the spacing between successive soul-gauge effects in animCbStartSoulEffectAnim.
    /// </summary>
    private const float WAIT_CANTAP_SEC = 0.3f;
    
    public override void Initialize(Dictionary<string, object> data, System.Action<Dictionary<string, object>> cb)
    {
        base.Initialize(data, cb);
        // The animator is disabled and all its booleans are reset, so nothing plays until
        // InitAnimation enables it after the UI is filled.
        m_animator = gameObject.GetComponent<Animator>();
        m_animator.enabled = false;

        m_animator.SetBool("IsGetTap", false);
        m_animator.SetBool("IsSkip", false);
        m_animator.SetBool("IsSoulMax", false);
        m_animator.SetBool("IsSoulAnimSkip", false);
        m_animator.SetBool("IsSoulEffectEnd", false);

        canTap = false;
        isLock = false;
        
        // getType defaults to PRESENT and isHideInfo to false when the keys are absent.
        m_getType    = UIUtil.GetData<GET_TYPE>(data, "getType", GET_TYPE.PRESENT);
        m_isHideInfo = UIUtil.GetData<bool>(data, "isHideInfo", false);
        ExtraRewardWeapon extraRewardWeapon = UIUtil.GetData<ExtraRewardWeapon>(data, "extraRewardWeapon");
        if (extraRewardWeapon == null)
        {
            // With no reward data the id and soul fields keep their defaults, and the master
            // lookup below decides whether the window closes.
            Debug.LogError("ExtraRewardWeapon data is null");
        }
        else
        {
            // 武器ID・魂値
            m_afterWeaponId    = extraRewardWeapon.afterWeaponId;
            m_afterWeaponSoul  = extraRewardWeapon.afterWeaponSoul;
            m_beforeWeaponSoul = extraRewardWeapon.beforeWeaponSoul;
            
            // actionType 1 sets m_isNEW, and actionType 3 or 4 sets m_isSoulMax; any other value
            // leaves both false.
            if (extraRewardWeapon.actionType == 1)
            { m_isNEW = true; }
            if (extraRewardWeapon.actionType == 3 || extraRewardWeapon.actionType == 4)
            { m_isSoulMax = true; }

            if (extraRewardWeapon.SoulOverItems != null && extraRewardWeapon.SoulOverItems.Count > 0)
            {
                m_overSoulAssetList = extraRewardWeapon.SoulOverItems;
            }
        }


        // 武器マスタの取得　同一IDの武器であれば、名前は同じなのでどの魂値でマスタ取得してもOK
		WeaponGrowthMasterCache beforeWpnGrowthMasterChache = Singleton<WeaponManager>.Instance.GetWeaponGrowthMasterFirst(m_afterWeaponId);
        if (beforeWpnGrowthMasterChache == null)
        {
            Debug.LogError("weapon master first data is null. afterWeaponId = " + m_afterWeaponId);
            Hide();
            return;
        }

		WeaponGrowthMasterCache afterWpnGrowthMasterChache = Singleton<WeaponManager>.Instance.GetWeaponGrowthMaster(m_afterWeaponId, m_afterWeaponSoul);
        if (afterWpnGrowthMasterChache == null)
        {
            Debug.LogError("weapon master data is null. afterWeaponId = " + m_afterWeaponId);
            Hide();
            return;
        }

        m_weaponTitleFirst = beforeWpnGrowthMasterChache.WpnName;
        m_weaponTitle      = afterWpnGrowthMasterChache.WpnName;
        
        m_beforeWeaponSoulDisp = m_beforeWeaponSoul;
		m_getCnt      = m_afterWeaponSoul - m_beforeWeaponSoul;
		m_soulUpCnt   = m_getCnt;
		// Worked example, before 0 and after 3: m_getCnt is 3, m_soulUpCnt is 2 and one gauge slot
		// starts lit.
		if (m_beforeWeaponSoul == 0)
		{
			m_soulUpCnt = m_getCnt - 1;
			m_beforeWeaponSoulDisp = 1;
		}

		
		// m_getType = GET_TYPE.GACHAは特殊。
		// 表示する順番：武器の獲得演出（キラーン）→魂アップ演出（会話枠上吹き出しの数が増える演出）→魂アップ演出（魂ゲージの表示）→武器情報
		
		// 通常はスキップできるのは武器の獲得演出（キラーン）の演出のみ。

		// m_getType = GET_TYPE.GACHAもこの法則に従いにいく。
		// また、魂アップの数が1つもない場合（武器初獲得の場合や、魂まで獲得した場合）は、まず武器情報を表示する。
        animState = ANIM_STATE.GET;
		if (m_getType == GET_TYPE.GACHA )
		{
            // A new weapon from the gacha skips the animation and goes straight to the information
            // popup, before any UI is set up.
            if ( m_isNEW)
			{
                animState = ANIM_STATE.INFO;

                animCbPopupWeaponInformation();
                return;
			}
            else
            {
                // A repeat weapon from the gacha starts in SOULUP with IsGetTap already set, so
                // the animator begins past the get phase once it is enabled.
                animState       = ANIM_STATE.SOULUP;
                m_animator.SetBool("IsGetTap", true);

                // With no soul-up to show, nothing is animated: the soul-over rewards popup is
                // shown if there are any, otherwise the window closes.
                if (m_soulUpCnt == 0 && !m_isNEW)
                {
                    if (m_overSoulAssetList != null && m_overSoulAssetList.Count > 0)
                    {
                        ShowSoulOverItemsPopup();
                    }
                    else
                    {
                        Hide();
                    }
                    return;
                }
            }
		}

		// The UI is filled before the animator is enabled, so the first animated frame already
		// shows the right texts and gauges.
		InitUICommon();
        InitAnimation();
        PlaySeWeaponGet();

        StartCoroutine("co_waitForTheTap");
    }

	/// <summary>
	/// UI初期化
	/// </summary>
	private void InitUICommon()
	{
	    AssetManager.SetWeaponTexture(m_afterWeaponId, weaponImage, true);
		weaponImage.gameObject.SetActive(true);
		
		for (int i = 0; i < weaponSubObj.Length; ++i)
		{
			if (weaponSubObj[i] == null)
			{
				continue;
			}
			
			if (i < m_soulUpCnt)
			{
                // Bubble i is shown only while i is below m_soulUpCnt; with 2 soul-ups, entries 0
                // and 1 are shown and the rest are hidden.
                AssetManager.SetWeaponTexture(m_afterWeaponId, weaponSubObj[i], true);
				weaponSubObj[i].gameObject.SetActive(true);
			}
			else
			{
				weaponSubObj[i].gameObject.SetActive(false);
			}
		}
		
		weaponNameText.text = m_weaponTitle;
		
		// With a positive count the localized key formats name and count, falling back to
		// "{0}x{1}個"; otherwise only the base name is shown.
		if (m_getCnt > 0)
		{
			getText.text = string.Format(UIManager.LocalizeKey("RESULT_GET_BODY", "{0}x{1}個"), m_weaponTitleFirst, m_getCnt);
		}
		else
		{
			getText.text = m_weaponTitleFirst;
		}
		
		messageText.text = UIManager.LocalizeKey("WEAPON_SOUL_UP_TEXT", string.Empty);
		
        // The go-to button appears only when the caller passes enableButton as true in the initial
        // data.
        if(UIUtil.GetData<bool>(m_data, "enableButton", false))
        {
            UIUtil.SetActive(GoToButton, true);
            buttonText.text = UIManager.LocalizeKey("TRAINING_MONSTER", string.Empty);
        }
        else
        {
            UIUtil.SetActive(GoToButton, false);
        }

		for (int i = 0; i < soulGaugeObj.Length; ++i)
		{
			if (soulGaugeObj[i] == null)
			{
				continue;
			}
			
			// Before 2: slots 0 and 1 start lit; before 0: slot 0 starts lit, because
			// m_beforeWeaponSoulDisp is 1.
			if (i < m_beforeWeaponSoulDisp)
			{
				soulGaugeObj[i].gameObject.SetActive(true);
			}
			else
			{
				soulGaugeObj[i].gameObject.SetActive(false);
			}
		}

		soulMaxTextObj.SetActive(m_isSoulMax);
		soulMaxEffectObj.SetActive(m_isSoulMax);
	}
	
	/// <summary>
	/// アニメーション情報の初期化とアニメーション開始
	/// </summary>
	private void InitAnimation()
	{
		m_animator.SetBool("IsSkip", false);
		// IsSoulMax is the only flag taken from the data here; the skip flags are reset so a
		// restarted sequence does not jump ahead.
		m_animator.SetBool("IsSoulMax", m_isSoulMax);
		m_animator.SetBool("IsSoulAnimSkip", false);
        m_animator.enabled = true;
	}
	
    /// <summary>
    /// Soul見れるようになっちゃったのよそれ、おめっとさんくすポップアップを表示
    /// </summary>
    private void ShowSoulOverItemsPopup()
    {
        StartCoroutine(ShowRewardItem());
    }

    /// <summary>
    /// 魂に変換された分もポップアップする
    /// </summary>
    private IEnumerator ShowRewardItem()
    {
        // The list is checked again because the coroutine may run after the reward data has been
        // cleared.
        if (m_overSoulAssetList == null) { yield break; }

        var args = new Dictionary<string, object>
        {
            {"DataList", m_overSoulAssetList},
            {"DispType", ModalPrizeOverview.DISP_TYPE.SHORT_SIMPLE_WPN},
        };

        bool _isRewardListPopEnd = false;
        UIManager.ShowModalNoBgmFade("ModalPrizeOverview", args, x =>
        {
            _isRewardListPopEnd = true;
        });

        // Polled every frame until the popup's close callback sets the flag, so this window closes
        // only after the rewards popup is gone.
        while (!_isRewardListPopEnd)
        {
            yield return new WaitForEndOfFrame();
        }
        Hide();
    }
    
    private IEnumerator co_waitForTheTap()
    {
        yield return new WaitForSeconds(WAIT_CANTAP_SEC);
        canTap = true;
    }

    private void Update()
    {
    }

    /// <summary>
    /// 取得種類によって獲得演出SEを再生
    /// </summary>
    public void PlaySeWeaponGet()
    {
        switch (m_getType)
        {
            case GET_TYPE.PRESENT:
                    // Each acquisition type plays its own SE; all three use the same trailing
                    // arguments.
                    GameSoundManager.Instance.playSE(GameSoundManager._SOUND_SE._SOUND_SE_RESULT_TREASURE_LIST, false, false, 3);
                break;
            case GET_TYPE.GACHA:
                    GameSoundManager.Instance.playSE(GameSoundManager._SOUND_SE._SOUND_SE_GACHA_MONSTER_GET, false, false, 3);
                break;
            case GET_TYPE.EXCHANGE:
                    GameSoundManager.Instance.playSE(GameSoundManager._SOUND_SE._SOUND_SE_PVP_ITEM_EXCHANGE, false, false, 3);
                break;
        }
    }


    /// <summary>
    /// アニメのコールバック：SkipFlgを立てて武器魂アップアニメーションを飛ばす
    /// </summary>
    /// <param name='_num'>スキップアニメーション開始タイミングを合わせるために管理している添え字</param>
    public void animCbSkipToWeaponSoulAnim(int _num)
    {
		// Animation events pass increasing indices; the skip flag is set only once the index
		// reaches m_soulUpCnt. With 2 soul-ups, calls with 0 and 1 are ignored and 2 sets it.
		if (_num < m_soulUpCnt)
		{
			return;
		}
        m_animator.SetBool("IsSoulAnimSkip", true);
    }

    /// <summary>
    /// アニメのコールバック：任意のタイミングで指定SEを表示したい時に使用
    /// </summary>
    /// <param name='_se'> コール時のタイミングで鳴らすSE enum </param>
    public void animCbPlaySe(GameSoundManager._SOUND_SE _se)
    {
        // Once the information popup has been opened, later SE events from the animator are
        // silenced.
        if (isLock)
        {
            return;
        }
        GameSoundManager.Instance.playSE(_se, false, false, 3);
    }

    /// <summary>
    /// アニメのコールバック：任意のタイミングで武器情報ダイアログを表示させる
    /// </summary>
    public void animCbPopupWeaponInformation()
    {
        // isLock makes this run once, even though it can be reached from Initialize, DialogTapped
        // and an animation event.
        if (isLock)
        {
            return;
        }
        isLock = true;

        m_animator.SetBool("IsSkip", false);
        // Every listed particle system is stopped before the popup, so effects do not keep playing
        // behind it.
        for (int i = 0; i < parcileList.Length; ++i)
        {
            parcileList[i].Stop();
        }
        
        if (!m_isHideInfo)
        {
            // The information popup needs the user's copy of the weapon; if it is missing, nothing
            // is shown and the window stays open.
            UserWeaponData data = Singleton<WeaponManager>.Instance.GetUserWeaponDataByMasterId(m_afterWeaponId);
            // The growth record at the soul value before the gain is passed as
            // beforeWpnGrowthMaster, and ForceDispSoul carries the value after the gain.
            WeaponGrowthMasterCache master = Singleton<WeaponManager>.Instance.GetWeaponGrowthMaster( m_afterWeaponId, m_beforeWeaponSoul );
            if (data != null)
            {
                Dictionary<string, object> args = new Dictionary<string, object>
                {
                    { "userWeaponData", data }
                    , { "beforeWpnGrowthMaster",master }
                    , {"ForceDispSoul", m_afterWeaponSoul}
                    , {"isGachaResult", true}
                };

                UIManager.ShowModal(
                    "ModalWeaponInformation"
                    , args
                    , x => {
                            // When the information popup closes, the soul-over rewards popup
                            // follows if there are rewards; otherwise this window closes.
                            if (m_overSoulAssetList != null && m_overSoulAssetList.Count > 0)
                            {
                                ShowSoulOverItemsPopup();
                            }
                            else
                            {
                                Hide();
                            }
                            return;
                    });
                UIUtil.SetActive(soulMaxEffectObj, false);
            }
        }
        //情報をスキップするflgの場合は魂オーバー情報のみを表示する
        else if (m_overSoulAssetList != null && m_overSoulAssetList.Count > 0)
        {
            ShowSoulOverItemsPopup();
        }
        else
        {
            Hide();
        }
        
    }

    /// <summary>
    /// アニメのコールバック：魂ゲージの灯り表示（放心状態）
    /// </summary>
    public void animCbSoulUpGaugeActive()
    {
        for (int i = 0; i < soulGaugeObj.Length; ++i)
        {
            if (soulGaugeObj[i] == null)
            {
                continue;
            }
            
            // Lights every slot below m_afterWeaponSoul at once, with no effect and no staggering.
            if (i < m_afterWeaponSoul)
            {
                soulGaugeObj[i].gameObject.SetActive(true);
            }
            else
            {
                soulGaugeObj[i].gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// アニメのコールバック：魂ゲージの灯りエフェクトアニメーション開始
    /// </summary>
    public void animCbStartSoulEffectAnim()
    {
        // Worked example, display 2 and after 5: slots 2, 3 and 4 start after 0, 0.3 and 0.6
        // seconds, and the end flag is set at 0.9.
        int roopCnt = 0;
        float delay = 0.0f;
        float unitTime = WAIT_CANTAP_SEC;
        
        for (int i = 0; i < soulGaugeObj.Length; ++i)
        {
            if (soulGaugeObj[i] == null)
            {
                continue;
            }
            
            // Slots that were lit from the start get no effect.
            if (i < m_beforeWeaponSoulDisp)
            {
                continue;
            }

            if (i < m_afterWeaponSoul)
            {
                roopCnt = i - m_beforeWeaponSoulDisp;
                delay   = unitTime * roopCnt;
                StartCoroutine(StartSoulEffectAnim(delay, i));
            }
        }
        // roopCnt keeps the offset of the last effect started; if none started it stays 0, and the
        // end flag is set after one unit (0.3 seconds).
        delay = unitTime * (roopCnt + 1);
        StartCoroutine(SetSoulEffectAnimEnd(delay));
    }

    /// <summary>
    /// タップ入力
    /// </summary>
    public void DialogTapped()
    {
        // Taps are ignored during the first WAIT_CANTAP_SEC and after the information popup has
        // been opened.
        if (!canTap 
        || isLock)
        {
            return;
        }

		if (animState == ANIM_STATE.GET)
		{
			// A new weapon, or one with no soul-ups, goes from GET directly to the information
			// popup.
			if (m_isNEW || m_soulUpCnt == 0)    //初魂の場合　or　魂アップがない場合は、すぐ次へ
			{
                animCbPopupWeaponInformation();
                animState = ANIM_STATE.INFO;
			}
			else
			{
				// Otherwise IsGetTap moves the animator into the soul-up phase.
				m_animator.SetBool("IsGetTap", true);
				animState = ANIM_STATE.SOULUP;
			}
		}
		else if (animState == ANIM_STATE.SOULUP)    // 次のダイアログ表示
		{
			// A second tap sets IsSkip to cut the soul-up animation short; from INFO, taps do
			// nothing.
			m_animator.SetBool("IsSkip", true);
			animState = ANIM_STATE.INFO;
		}
    }

    /// <summary>
    /// 移動ボタンタップ
    /// </summary>
    public void OnTapGoTo()
    {
        // The screen is changed before this modal is hidden.
        UIManager.ChangeScreen("ScreenMonsterManage");
        Hide();
    }

    /// <summary>
    /// 魂ゲージの灯りエフェクトアニメーション開始
    /// </summary>
    /// <param name="_time"> 起動までの待ち時間 </param>
    /// <param name="_soulIdx"> 起動するゲージのIndex </param>
    private IEnumerator StartSoulEffectAnim(float _time, int _soulIdx)
    {
        yield return new WaitForSeconds(_time);

        // The index is checked against the array because the delay passes between scheduling and
        // running; FindChild expects a child named EffectGauge under the slot.
        if (_soulIdx < soulGaugeObj.Length)
        {
            soulGaugeObj[_soulIdx].gameObject.SetActive(true);
            soulGaugeObj[_soulIdx].transform.FindChild("EffectGauge").gameObject.SetActive(true);
            GameSoundManager.Instance.playSE(GameSoundManager._SOUND_SE._SOUND_SE_MONSTER_LV_UP, false, false, 3);
        }
    }
    
    /// <summary>
    /// 魂ゲージの灯りエフェクトアニメーション終了フラグを立てる
    /// </summary>
    /// <param name="_time"> 起動までの待ち時間 </param>
    private IEnumerator SetSoulEffectAnimEnd(float _time)
    {
        yield return new WaitForSeconds(_time);

        // Signals the animator that the last gauge effect has had its time slot.
        m_animator.SetBool("IsSoulEffectEnd", true);
    }

    /// <summary>
    /// 閉じる
    /// </summary>
    public override void Hide()
    {
        base.Hide();
    }
}

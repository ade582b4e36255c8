/*
 * Runs a Unity screen as a one-way state machine that walks the player through an entrance
 * animation, a first-visit help flow, claiming trophy rewards, claiming series rewards and chained
 * evolutions of the main monster, then unlocks free interaction. Initialize either fetches
 * completion data from the server or uses the cached data, and both paths reach InitComplete once
 * any missing monster images are downloaded. SetupUI fills the static widgets and starts four
 * coroutines that each poll m_currentState every frame until their own state arrives, do their
 * work (often an APIAgent call whose success and error callbacks are given by method name), and
 * then call NextState to hand over. Trophy counts from the previous visit are kept in client data
 * so the entrance can count up from the old total. Button handlers stay inert until the state
 * reaches FREE, except help, which also works during WEB_HELP.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ScreenDivinePalace : UIScreen
{
    /// <summary>
    /// Series ids are grouped into blocks of this size that share one banner texture, keyed by the
    /// first id of the block (see GetSeriesBannerTexture).
    /// </summary>
    public const int DIVINE_TEXTURE_SPLIT = 3;

	/// <summary>
	/// Rewards
	/// </summary>
	[SerializeField, HeaderAttribute("Rewards")]
	private GameObject m_nextRewardWrap;
	/// <summary>
	/// Rewards - No rewards
	/// </summary>
    [SerializeField]
    private GameObject m_noRewardWrap;
	/// <summary>
	/// Rewards
	/// </summary>
	[SerializeField]
	private Transform m_nextRewardItemLocator;
	/// <summary>
	/// Rewards
	/// </summary>
	[SerializeField]
	private UILabel m_nextRewardTrophyCount;
	/// <summary>
	/// Rewards
	/// </summary>
	[SerializeField]
	private UILabel m_nextRewardTitle;
	/// <summary>
	/// Rewards
	/// </summary>
	[SerializeField]
	private UILabel m_nextRewardMessage;

	/// <summary>
	/// Trophies
	/// </summary>
	[SerializeField, HeaderAttribute("Trophy")]
	private UILabel m_trophyCount;
    /// <summary>
    /// Trophies
    /// </summary>
    [SerializeField]
    private UILabel m_trophyDifference;
    /// <summary>
    /// Trophies
    /// </summary>
    [SerializeField]
    private UITexture[] m_trophyTextures;
    /// <summary>
    /// Trophies
    /// </summary>
    [SerializeField]
    private UITexture[] m_trophyMonsters;
    /// <summary>
    /// Trophies
    /// </summary>
    [SerializeField]
    private AnimationClip[] m_trophyMonstersAnimations;

	/// <summary>
	/// Recommend
	/// </summary>
	[SerializeField, HeaderAttribute("Recommend")]
	private GameObject m_recommendWrap;
	/// <summary>
	/// Recommend
	/// </summary>
	[SerializeField]
	private Transform m_recommendIconLocator;
	/// <summary>
	/// Recommend
	/// </summary>
	[SerializeField]
	private UILabel m_recommendMessage;

	/// <summary>
	/// Animation
	/// </summary>
	[SerializeField, HeaderAttribute("Animation")]
	private Animation m_animation;
	/// <summary>
	/// Animation
	/// </summary>
	[SerializeField]
	private AnimationClip m_enterAnimation;
    /// <summary>
    /// Animation
    /// </summary>
    [SerializeField]
    private AnimationClip m_trophyAnimation;
    /// <summary>
    /// Animation
    /// </summary>
    [SerializeField]
    private AnimationClip m_trophyAnimationEnd;
	/// <summary>
	/// Animation
	/// </summary>
	[SerializeField]
	private AnimationClip m_firstTimeAnimation;
    /// <summary>
    /// Animation
    /// </summary>
    [SerializeField]
    private AnimationClip m_evolveAnimation;

	/// <summary>
	/// Other
	/// </summary>
	[SerializeField, HeaderAttribute("Other")]
	private UITexture m_mainMonster;
    /// <summary>
    /// Disabled in Initialize and enabled only in OnEnterFree, so the main monster cannot be tapped
    /// while the scripted sequence runs.
    /// </summary>
    [SerializeField]
    private Collider m_mainMonsterCollider;
    /// <summary>
    /// Receives the same monster texture as m_mainMonster every time the main monster changes.
    /// </summary>
    [SerializeField]
    private UITexture m_mainMonsterShadow;
    /// <summary>
    /// Set in DoEvolveAnimation to the icon of the current monster's evolution material.
    /// </summary>
    [SerializeField]
    private UITexture m_evolveMaterial;
    /// <summary>
    /// Holds the next evolution's texture during the evolve animation, after which its main and sub
    /// textures are copied onto the main monster and its shadow.
    /// </summary>
    [SerializeField]
    private UITexture m_nextEvolve;
    /// <summary>
    /// Shows the last form of the main monster's evolution line; it is left empty when the monster
    /// already is that form.
    /// </summary>
    [SerializeField]
    private UITexture m_finalEvolve;
    /// <summary>
    /// All backgrounds get the same general texture in Initialize if that texture loads.
    /// </summary>
    [SerializeField]
    private UITexture[] m_backgrounds;
    /// <summary>
    /// Filled by GetRankingSuccess with the player's own rank; left as authored if the ranking call
    /// fails.
    /// </summary>
    [SerializeField]
    private UILabel m_rankingLabel;

    /// <summary>
    /// Keyed by the first series id of each block of DIVINE_TEXTURE_SPLIT ids (1, 4, 7, ...), with
    /// one texture per block.
    /// </summary>
    private Dictionary<int, Texture> m_textureMap = new Dictionary<int, Texture>();

    /// <summary>
    /// Shared by the trophy claim and the series claim; CheckForSeriesCompleteRewards overwrites
    /// it, which is only reached after the trophy claim has advanced the state.
    /// </summary>
    private List<EventCompletionRewardItem> m_rewardItemList;
    /// <summary>
    /// Trophy total saved at the end of the previous visit; when lower than m_currentTrophies it is
    /// the starting value of the count-up.
    /// </summary>
    private int m_beforeTrophies;
    private int m_currentTrophies;

    /// <summary>
    /// True while a modal opened by CheckForHelp or OnClick_Help is open; CheckForHelp waits on it
    /// before continuing.
    /// </summary>
    private bool m_popupLock;
    /// <summary>
    /// Computed once in Initialize; chooses the first-time animation and the help flow and
    /// suppresses the trophy count-up.
    /// </summary>
    private bool m_isFirstTime;

    /// <summary>
    /// Created by SetupRewards with touch disabled; OnEnterFree turns touch back on so the reward
    /// can be inspected only in FREE.
    /// </summary>
    private DropItemObject m_rewardDropItem;

	/// <summary>
	/// Seconds to wait after the screen transition ends before the entrance animation starts.
	/// </summary>
	[SerializeField]
	private float m_startAnimationDelay = 0.5f;

	/// <summary>
	/// Seconds to wait in WEB_HELP before the first-time item modal opens.
	/// </summary>
	[SerializeField]
	private float m_waitTillHelpStart = 0.5f;

	/// <summary>
	/// Duration in seconds of the count-up from the old to the new trophy total in
	/// IncreaseTrophies.
	/// </summary>
	[SerializeField]
	private float m_trophyIncreaseTime = 1f;

	/// <summary>
	/// Duration in seconds of the "(+n)" difference label counting down to zero in
	/// DecreaseAddedTrophies.
	/// </summary>
	[SerializeField]
	private float m_trophyDecreaseTime = 1f;

	/// <summary>
	/// Serialized so it can be watched in the inspector; Initialize resets it to ENTERING on every
	/// open.
	/// </summary>
	[SerializeField]
	private State m_currentState = State.ENTERING;

    /// <summary>
    /// The declaration order is the run order: NextState moves to the next member by adding one, so
    /// inserting or reordering members changes the sequence.
    /// </summary>
    public enum State
    {
        ENTERING,
        WEB_HELP,
        GET_REWARD,
        GET_SERIES_REWARD,
        CHECK_EVOLVE,
        FREE
    }

    public State GetState()
    {
        return m_currentState;
    }

    /// <summary>
    /// Keeps the base screen in LOADING until InitComplete sets it to READY.
    /// </summary>
    public override void Initialize(Dictionary<string, object> data, System.Action<Dictionary<string, object>> cb)
    {
        base.Initialize(data, cb);

        m_state = UIState.LOADING;

        Texture tex = AssetManager.GetGeneralTexture("Single_DivinePalace_Bg");
        if (tex != null)
        {
            foreach (UITexture texture in m_backgrounds)
            {
                texture.mainTexture = tex;
            }
        }

        // Keeps the main monster untappable until the sequence reaches FREE.
        m_mainMonsterCollider.enabled = false;

        // First time means the how-to flag is still 0 and the player owns none of item 16, the
        // same item whose texture SetupTrophies shows as the trophy icon.
        m_isFirstTime = ClientDataMgr.GetClientData(ClientDataMgr.DATA_ID.DIVINE_PALACE_SEEN_HOWTO, 0) == 0 && masterDataManager.Instance.userDataInfo.GetItemCount(16) <= 0;
		GameSoundManager.Instance.playBGM(GameSoundManager._SOUND_BGM._SOUND_BGM_DIVINE_PALACE, -1, 0f, 0f, true, true);

        m_currentState = State.ENTERING;

        // Refetches when no data is cached or the out-of-palace flag is set; the fetch names
        // CheckForMonsterAssets as its success callback, so both branches continue through the
        // same asset check.
        if (!masterDataManager.Instance.userCompletionData.IsDataAvailable() ||
            masterDataManager.Instance.userCompletionData.outOfDivinePalaceFlg)
        {
            DivinePalaceAPI();
        }
        else
        {
            CheckForMonsterAssets();
        }

        Singleton<ChatManager>.Instance.ShowOverlayChat(null, null);
    }

    /// <summary>
    /// Collects every monster in the main monster's category whose image is not on the device and
    /// downloads them in one call, with InitComplete as the success callback and this method's name
    /// as the error callback; if nothing is missing, or there is no main monster, it goes straight
    /// to InitComplete.
    /// </summary>
    private void CheckForMonsterAssets()
    {
        List<int> missingIds = new List<int>();

        EventCompletionProfile profile = masterDataManager.Instance.userCompletionData.GetEventProfile();
        if (profile != null && profile.MainMonsterId > 0)
        {
            // The master data lookup is used without a null check, so the profile's main monster
            // id must exist in master data.
            monsterMasterData mmd = masterDataManager.Instance.getMonsterMasterData(profile.MainMonsterId);

            int categoryId = mmd.MonsterCategoryId;
            List<MonsterTable.MonsterData> allMonsters = MasterDataAssets.GetMonsterRecordsByCategory(categoryId);
            foreach (MonsterTable.MonsterData mon in allMonsters)
            {
                if (!MonsterManager.IsMonsterImageExists(mon.MonsterId))
                {
                    missingIds.Add(mon.MonsterId);
                }
            }
        }

        if (missingIds.Count > 0)
        {
            APIAccessParameter apiParam = new APIAccessParameter();
            apiParam.m_naMonsterIdsForConsume = missingIds.ToArray();
            APIAgent.Instance.Access(APIAccessId.ID.MONSTER_ASSETBUNDLE, this, "InitComplete", "CheckForMonsterAssets", apiParam, false);
        }
        else
        {
            InitComplete();
        }
    }

    private void DivinePalaceAPI()
    {
        APIAgent.Instance.Access(APIAccessId.ID.SYSTEM_GET_USER_COMPLETION_DATA, this, "CheckForMonsterAssets", "DivinePalaceAPI");
    }

    /// <summary>
    /// Marks the screen READY, waits until no UI transition is running plus one more frame, and
    /// only then switches to the world map, so the change does not start in the middle of a
    /// transition.
    /// </summary>
    private IEnumerator ReturnToWorld()
    {
        m_state = UIState.READY;
        while (UIManager.IsInTransition())
        {
            yield return new WaitForEndOfFrame();
        }
        yield return new WaitForEndOfFrame();
        WorldMapStaticInterface.ChangeScreenToCurrentWorld();
    }

    /// <summary>
    /// SetupUI only starts coroutines that wait for their states, so the enter animation started
    /// here is what first moves the state off ENTERING.
    /// </summary>
    private void InitComplete()
    {
        SetupUI();

        StartCoroutine(EnterAnimation());

        m_state = UIState.READY;
    }

    /// <summary>
    /// Moves to the next state, for example ENTERING to WEB_HELP; stepping past FREE is clamped
    /// back to FREE, and every call that lands on FREE, including a repeat call while already FREE,
    /// runs OnEnterFree again.
    /// </summary>
    private void NextState()
    {
        m_currentState = m_currentState + 1;
        if (m_currentState == State.FREE + 1)
        {
            m_currentState = State.FREE;
        }

        if (m_currentState == State.FREE)
        {
            OnEnterFree();
        }
    }

    /// <summary>
    /// Enables the reward widget and the main monster collider, then requests the ranking list with
    /// fixed parameters (the same ones OnClick_OpenRanking uses) so the player's rank can be shown.
    /// </summary>
    private void OnEnterFree()
    {
        if (m_rewardDropItem != null)
        {
            m_rewardDropItem.setTouchenabled(true);
        }

        m_mainMonsterCollider.enabled = true;

        int[] rankingTypes = new int[] { 1 };
        RankingManager.Instance.SetupRequestData(1, 999, rankingTypes, 1, 10, 1, 5, 5, null);
        APIAccessParameter apiParam = new APIAccessParameter();
        apiParam.m_RankingRequestData = RankingManager.Instance.RequestData;
        APIAgent.Instance.Access(APIAccessId.ID.API_RANKING_LIST, this, "GetRankingSuccess", "GetRankingFail", apiParam);
    }

    /// <summary>
    /// Scans the returned list for the entry flagged as the player's own and formats its rank with
    /// group separators ("n0", so 1234 becomes "1,234" in an English culture); if several entries
    /// are flagged, the last one wins.
    /// </summary>
    private void GetRankingSuccess()
    {
        RankingInfo rankInfo = masterDataManager.Instance.rankingInfo;
        if (rankInfo != null && rankInfo.RankingDataList != null)
        {
            foreach (RankingData rankingData in rankInfo.RankingDataList)
            {
                if (rankingData.self)
                {
                    string rankString = UIManager.LocalizeKey("RANKING_UNIT");
                    m_rankingLabel.text = UIUtil.Format(rankString, rankingData.rank.ToString("n0"));
                }
            }
        }
    }

    private void GetRankingFail()
    {
        // Do nothing really.. we just don't show the rank.
    }


    /// <summary>
    /// Maps a series id to the first id of its block and returns that block's texture, or null if
    /// no series in the loaded data falls in that block. For example, seriesId 5 gives ((5 - 1) /
    /// 3) * 3 + 1 = 4, so series 4, 5 and 6 share one banner. The map is filled on first use if
    /// empty.
    /// </summary>
    public Texture GetSeriesBannerTexture(int seriesId)
    {
        if (m_textureMap.Count <= 0)
        {
            LoadSeriesTextures();
        }

        int divisableSeriesId = (((seriesId - 1) / DIVINE_TEXTURE_SPLIT) * DIVINE_TEXTURE_SPLIT) + 1;

        if (m_textureMap.ContainsKey(divisableSeriesId))
        {
            return m_textureMap[divisableSeriesId];
        }
        return null;
    }

    /// <summary>
    /// Rebuilds the map from the current series list and loads each block's texture only once, no
    /// matter how many series fall in the block.
    /// </summary>
    private void LoadSeriesTextures()
    {
        EventCompletionSeriesData ecsd = masterDataManager.Instance.userCompletionData.GetSeriesData();
        m_textureMap.Clear();

        foreach (EventCompletionSeriesItem item in ecsd.SeriesList)
        {
            int divisableSeriesId = (((item.Id - 1) / DIVINE_TEXTURE_SPLIT) * DIVINE_TEXTURE_SPLIT) + 1;

            if (!m_textureMap.ContainsKey(divisableSeriesId))
            {
                Texture tex = EventCompletion.LoadSeriesTexture(divisableSeriesId);
                m_textureMap[divisableSeriesId] = tex;
            }
        }
    }

    /// <summary>
    /// The main monster id is updated before the profile is read so the textures reflect the
    /// current form.
    /// </summary>
    private void SetupUI()
    {
		// Monster main texture
		masterDataManager.Instance.userCompletionData.GetEventProfile().UpdateMainMonsterId();
        EventCompletionProfile profile = masterDataManager.Instance.userCompletionData.GetEventProfile();
        if (profile != null && profile.MainMonsterId > 0)
        {
            MonsterManager.SetMonsterTexture(profile.MainMonsterId, m_mainMonster);
            MonsterManager.SetMonsterTexture(profile.MainMonsterId, m_mainMonsterShadow);

            monsterMasterData mmd = masterDataManager.Instance.getMonsterMasterData(profile.MainMonsterId);
            // The final form is shown only when the monster has a last evolution and is not
            // already that form.
            if (mmd != null && mmd.LastEvolutionMonsterId > 0 && mmd.MonsterId != mmd.LastEvolutionMonsterId)
            {
                MonsterManager.SetMonsterTexture(mmd.LastEvolutionMonsterId, m_finalEvolve);
            }
        }

        LoadSeriesTextures();
		
        SetupTrophies();

		SetupRewards();

		SetupRecommend();

        // All four coroutines start now but idle until their state arrives, so they run in enum
        // order (WEB_HELP, GET_REWARD, GET_SERIES_REWARD, CHECK_EVOLVE), whatever order they are
        // started in.
        StartCoroutine(CheckForHelp());
		StartCoroutine(CheckForRewards());
		StartCoroutine(CheckForSeriesCompleteRewards());
        StartCoroutine(CheckForEvolve());
    }

    /// <summary>
    /// Shows the next reward not yet reached, or swaps to the no-reward panel when every reward is
    /// complete; nothing changes if the wrap or the reward data is missing.
    /// </summary>
    private void SetupRewards()
	{
        EventCompletion ec = masterDataManager.Instance.userCompletionData;
		EventCompletionRewardData rewardData = ec.GetRewardData();
		if (m_nextRewardWrap != null && rewardData != null)
		{
			EventCompletionRewardItem nextRewardItem = rewardData.GetNextIncompleteRewardItem();
			if (nextRewardItem != null)
			{
				DropItem drop = new DropItem(DropItem.ConvertAssetCategoryToDropType(nextRewardItem.AssetCategoryId, 0), nextRewardItem.AssetValue, nextRewardItem.Message, DropItem.ITEM_STATE.NONE, 0);
				drop.Num = nextRewardItem.AssetNum;

                EventCompletionProfile profile = ec.GetEventProfile();

                // Trophies still needed, floored at zero; for example 50 required with 38 owned
                // shows 12, and with 60 owned shows 0.
                int trophies = Mathf.Max(nextRewardItem.RequiredAssetNum - profile.CurrentTrophies, 0);
                string format = UIManager.LocalizeKey("ITEM_NUM");
                m_nextRewardTrophyCount.text = string.Format(format, trophies);
				m_nextRewardTitle.text = nextRewardItem.Title;
				m_nextRewardMessage.text = nextRewardItem.Message;

				Dictionary<string, object> param = new Dictionary<string, object>();
				param.Add("DropItem", drop);
				param.Add("IsUseText", true);
				param.Add("IsMonsterInfoRebirthTab", true);

                UIBase widget = UIManager.LoadCommonWidget("DropItemObject", param, m_nextRewardItemLocator);
                m_rewardDropItem = widget.transform.GetComponent<DropItemObject>();
                // The widget stays untouchable until OnEnterFree so tapping it cannot interrupt
                // the scripted sequence.
                m_rewardDropItem.setTouchenabled(false);
			}
			else
			{
				m_nextRewardWrap.SetActive(false);
				m_noRewardWrap.SetActive(true);
			}
		}
	}

    /// <summary>
    /// Works out the trophy totals before and after this visit, saves the new total for the next
    /// visit, and shows the starting value for the entrance animation. For example, saved 10 and
    /// current 15 saves 15, shows 10 and lets EnterAnimation count up by 5; saved 20 and current 15
    /// saves 0 and sets the before value to 0.
    /// </summary>
    private void SetupTrophies()
    {
        Texture texture = AssetManager.GetItemTexture(16);
        foreach (UITexture trophyTex in m_trophyTextures)
        {
            trophyTex.mainTexture = texture;
        }
        if (m_trophyDifference != null) m_trophyDifference.gameObject.SetActive(false);

        m_beforeTrophies = m_currentTrophies = ClientDataMgr.GetClientData(ClientDataMgr.DATA_ID.DIVINE_PALACE_BEFORE_TROPHIES, 0);

        EventCompletion ec = masterDataManager.Instance.userCompletionData;
        if (ec != null && m_trophyCount != null)
        {
            EventCompletionProfile profile = ec.GetEventProfile();
            if (profile != null)
            {
                m_currentTrophies = profile.CurrentTrophies;
                // Mirrors the profile's count onto the user data so other screens see the same
                // total.
                masterDataManager.Instance.userDataInfo.TrophyCount = m_currentTrophies;
            }
        }

        // Edge case where the player has gone into the palace but doesn't get any trophies or completes the entrance requirement.
        if (m_beforeTrophies <= 0 && m_currentTrophies > 0)
        {
            // With no saved value (0) but trophies already owned, both totals are set equal, so no
            // count-up plays and the current total is saved.
            m_beforeTrophies = m_currentTrophies;
        }

        // Check for the entrance requirement
        if (m_beforeTrophies > m_currentTrophies)
        {
            ClientDataMgr.SetClientData(ClientDataMgr.DATA_ID.DIVINE_PALACE_BEFORE_TROPHIES, 0);
            ClientDataMgr.SaveAll();
            m_beforeTrophies = 0;
        }
        else
        {
            ClientDataMgr.SetClientData(ClientDataMgr.DATA_ID.DIVINE_PALACE_BEFORE_TROPHIES, m_currentTrophies);
            ClientDataMgr.SaveAll();
        }

        int trophies = m_currentTrophies;
        // On the first visit the current total is shown without a count-up or previous-monster
        // icons.
        if (m_isFirstTime)
        {
        }
        else if (m_beforeTrophies < m_currentTrophies)
        {
            trophies = m_beforeTrophies;

            // Each previous monster's icon goes into the slot with the same index, so this array
            // must not be longer than m_trophyMonsters.
            int[] monsters = EventCompletion.GetPreviousMonsters();
            if (monsters != null)
            {
                for (int i = 0; i < monsters.Length; ++i)
                {
                    MonsterManager.SetMonsterIconTexture(monsters[i], m_trophyMonsters[i]);
                }
            }
        }

        string format = UIManager.LocalizeKey("ITEM_NUM");
        UIUtil.SetText(m_trophyCount, string.Format(format, trophies));
    }

    /// <summary>
    /// Shows the recommended series message and the recommended monster's icon when a series is
    /// recommended; otherwise hides the whole panel.
    /// </summary>
    private void SetupRecommend()
	{
        if (masterDataManager.Instance.userCompletionData.RecommendSeries > 0)
		{
            m_recommendMessage.text = masterDataManager.Instance.userCompletionData.RecommendMessage;

            MonsterIconLight widget = (MonsterIconLight)UIManager.LoadCommonWidget("WidgetMonsterIconLight", null, m_recommendIconLocator);
            widget.SetMonster(masterDataManager.Instance.userCompletionData.RecommendMonster);
		}
		else
		{
			m_recommendWrap.SetActive(false);
		}
	}

    /// <summary>
    /// Builds the clip sequence from the visit type: the first-time clip, or the trophy clip
    /// followed by one clip per previous monster (skipping indexes with no clip) and the closing
    /// trophy clip, or the plain enter clip. It ends by calling NextState, which starts the
    /// WEB_HELP step.
    /// </summary>
    private IEnumerator EnterAnimation()
    {
        Queue<AnimationClip> clipQueue = new Queue<AnimationClip>();

        if (m_isFirstTime)
        {
            clipQueue.Enqueue(m_firstTimeAnimation);
        }
        else if (m_beforeTrophies < m_currentTrophies)
        {
            clipQueue.Enqueue(m_trophyAnimation);

            int[] monsters = EventCompletion.GetPreviousMonsters();
            if (monsters != null)
            {
                for (int i = 0; i < monsters.Length; ++i)
                {
                    if (i < m_trophyMonstersAnimations.Length && m_trophyMonstersAnimations[i] != null)
                    {
                        clipQueue.Enqueue(m_trophyMonstersAnimations[i]);
                    }
                }
            }

            clipQueue.Enqueue(m_trophyAnimationEnd);
        }
        else
        {
            clipQueue.Enqueue(m_enterAnimation);
        }

        if (m_animation != null && clipQueue.Count > 0)
        {
            // Samples the first clip at time 0 and then disables the component, so the screen
            // holds the clip's opening pose during the transition instead of showing the authored
            // layout.
            AnimationClip first = clipQueue.Peek();
            m_animation.Play(first.name);
            m_animation[first.name].time = 0;
            m_animation.Sample();
            m_animation.enabled = false;

            while (UIManager.IsInTransition())
            {
                yield return new WaitForEndOfFrame();
            }

            yield return new WaitForSeconds(m_startAnimationDelay);

            m_animation.enabled = true;
            // Re-enabling alone would resume the sampled clip; Stop clears it so the queue loop
            // starts each clip from the beginning.
            m_animation.Stop();

            while (clipQueue.Count > 0)
            {
                AnimationClip playClip = clipQueue.Dequeue();
                m_animation.Play(playClip.name);

                // Each clip plays to completion before the next is dequeued, so the clips run one
                // after another rather than overlapping.
                while (m_animation.isPlaying)
                {
                    yield return new WaitForEndOfFrame();
                }
            }

            // Cleared after playing so the same previous monsters are not animated again on a
            // later visit.
            EventCompletion.ResetPreviousMonsters();
            NextState();
        }
        else
        {
            // Without an animation component the same transition wait and delay still pass before
            // advancing, keeping the timing of the later steps.
            while (UIManager.IsInTransition())
            {
                yield return new WaitForEndOfFrame();
            }

            yield return new WaitForSeconds(m_startAnimationDelay);

            NextState();
        }
    }

    public void PlayNextTrophyAnimation()
    {
    }

    /// <summary>
    /// Once CHECK_EVOLVE is reached, asks the server to evolve the main monster if it can evolve.
    /// Success runs DoEvolveAnimation, which restarts this coroutine, so a monster evolves again
    /// and again until it can evolve no further; only then does NextState move to FREE. Restarts
    /// pass the wait loop at once because the state stays CHECK_EVOLVE.
    /// </summary>
    private IEnumerator CheckForEvolve()
    {
        while (m_currentState != State.CHECK_EVOLVE)
        {
            yield return new WaitForEndOfFrame();
        }

        userMonsterData umd = masterDataManager.Instance.userMonster.GetUserMonsterData(masterDataManager.Instance.userCompletionData.GetEventProfile().MainMonsterId);
        if (umd == null)
        {
            // A main monster missing from the player's monsters is logged and treated as not
            // evolvable, so the sequence still reaches FREE.
            Debug.LogError("User does not have monster: " + masterDataManager.Instance.userCompletionData.GetEventProfile().MainMonsterId);
        }
        if (umd != null && umd.IsEvolvable)
        {
            APIAccessParameter param = new APIAccessParameter();
            param.m_nMonsterTargetId = umd.UserMonsterId;
            param.m_nMonsterId = umd.MonsterId;

            APIAgent.Instance.Access(APIAccessId.ID.MONSTER_EVOLUTION, this, "EvolveSuccess", "EvolveError", param);
        }
        else
        {
            NextState();
        }
    }

    private void EvolveSuccess()
    {
        StartCoroutine(DoEvolveAnimation());
    }

    private void EvolveError()
    {
        // Restarting the check calls the evolution API again while the monster is still evolvable,
        // and advances otherwise.
        StartCoroutine(CheckForEvolve());
    }

    /// <summary>
    /// Prepares the material icon, the next form and the final form (cleared when the next form is
    /// already the last), plays the evolve clip if there is one, then puts the next form on the
    /// main monster and its shadow.
    /// </summary>
    private IEnumerator DoEvolveAnimation()
    {
        int monsterId = masterDataManager.Instance.userCompletionData.GetEventProfile().MainMonsterId;
        monsterMasterData mmd = masterDataManager.Instance.getMonsterMasterData(monsterId);

        MonsterManager.SetEvolutionMaterialIconTexture(mmd.MaterialId, m_evolveMaterial);

        monsterMasterData nextEvolveData = mmd.NextEvolveMonster;
        if (nextEvolveData != null && mmd.MonsterId != nextEvolveData.MonsterId)
        {
            MonsterManager.SetMonsterTexture(nextEvolveData.MonsterId, m_nextEvolve);
        }

        if (nextEvolveData != null && nextEvolveData.LastEvolutionMonsterId > 0 && nextEvolveData.MonsterId != nextEvolveData.LastEvolutionMonsterId)
        {
            MonsterManager.SetMonsterTexture(nextEvolveData.LastEvolutionMonsterId, m_finalEvolve);
        }
        else
        {
            m_finalEvolve.mainTexture = null;
        }

        if (m_animation != null && m_evolveAnimation != null)
        {
            m_animation.Play(m_evolveAnimation.name);
            // Yields one frame after Play before polling isPlaying, so the wait loop starts only
            // after the clip has begun.
            yield return new WaitForEndOfFrame();

            while (m_animation.isPlaying)
            {
                yield return new WaitForEndOfFrame();
            }

            m_mainMonster.mainTexture = m_nextEvolve.mainTexture;
            m_mainMonster.subTexture = m_nextEvolve.subTexture;
            m_mainMonsterShadow.mainTexture = m_nextEvolve.mainTexture;
            m_mainMonsterShadow.subTexture = m_nextEvolve.subTexture;

            // Refreshes the main monster id before rechecking so the next CheckForEvolve reads the
            // newly evolved monster.
            masterDataManager.Instance.userCompletionData.GetEventProfile().UpdateMainMonsterId();

            StartCoroutine(CheckForEvolve());
        }
        else
        {
            m_mainMonster.mainTexture = m_nextEvolve.mainTexture;
            m_mainMonster.subTexture = m_nextEvolve.subTexture;
            m_mainMonsterShadow.mainTexture = m_nextEvolve.mainTexture;
            m_mainMonsterShadow.subTexture = m_nextEvolve.subTexture;

            // Without an evolve clip the textures are swapped at once, with a one-frame pause
            // before the id refresh and recheck.
            yield return new WaitForEndOfFrame();

            masterDataManager.Instance.userCompletionData.GetEventProfile().UpdateMainMonsterId();

            StartCoroutine(CheckForEvolve());
        }
    }

    /// <summary>
    /// Performs the same texture swap as the end of DoEvolveAnimation, copying the next form onto
    /// the main monster and its shadow.
    /// </summary>
    public void SetMonsterTextureToNextMonster()
    {
        m_mainMonster.mainTexture = m_nextEvolve.mainTexture;
        m_mainMonster.subTexture = m_nextEvolve.subTexture;
        m_mainMonsterShadow.mainTexture = m_nextEvolve.mainTexture;
        m_mainMonsterShadow.subTexture = m_nextEvolve.subTexture;
    }

    /// <summary>
    /// On a first visit, waits a delay, shows the item-get modal for the main monster, then the
    /// how-to web window, waiting for each to close before recording that the how-to was seen;
    /// later visits advance at once.
    /// </summary>
    private IEnumerator CheckForHelp()
    {
        while (m_currentState != State.WEB_HELP)
        {
            yield return new WaitForEndOfFrame();
        }

        if (m_isFirstTime)
        {
			yield return new WaitForSeconds (m_waitTillHelpStart);
			
            m_popupLock = true;
            Dictionary<string, object> args = new Dictionary<string, object>();
            args.Add("IsTreasure", false);
            UIBase modal = UIManager.ShowModalNoBgmFade("ModalStageClearItemGet", args, delegate (Dictionary<string, object> x)
            {
                m_popupLock = false;
            });
            modal.GetComponent<ModalStageClearItemGet>().InitDropItem(1, masterDataManager.Instance.userCompletionData.GetEventProfile().MainMonsterId, 1, string.Empty);

            while (m_popupLock)
            {
                yield return new WaitForEndOfFrame();
            }

            // Works here because OnClick_Help accepts the WEB_HELP state as well as FREE.
            this.OnClick_Help();

            // OnClick_Help sets the lock before it returns, so this loop waits for the web window
            // to close.
            while (m_popupLock)
            {
                yield return new WaitForEndOfFrame();
            }

            // Saved only after both modals close, so leaving midway shows the help flow again on
            // the next visit.
            ClientDataMgr.SetClientData(ClientDataMgr.DATA_ID.DIVINE_PALACE_SEEN_HOWTO, 1);
            ClientDataMgr.SaveAll();
        }

        NextState();

        yield break;
    }

    /// <summary>
    /// Collects every unclaimed trophy reward and claims them all in one call, logging each id;
    /// ClaimSuccess or ClaimFail then advances the state. With no reward data or nothing unclaimed
    /// it advances at once.
    /// </summary>
    private IEnumerator CheckForRewards()
    {
        while (m_currentState != State.GET_REWARD)
        {
            yield return new WaitForEndOfFrame();
        }

        EventCompletionRewardData rewardData = masterDataManager.Instance.userCompletionData.GetRewardData();

        bool shouldClaim = false;
        if (rewardData != null)
        {
            m_rewardItemList = rewardData.GetUnclaimedRewardItemList();
            if (m_rewardItemList != null && m_rewardItemList.Count > 0)
            {
                APIAccessParameter apiParam = new APIAccessParameter();
                int[] rewardIds = new int[m_rewardItemList.Count];
                for (int i = 0; i < m_rewardItemList.Count; ++i)
                {
                    Debug.LogWarning("[Divine] Claiming trophy reward: " + m_rewardItemList[i].RewardId);
                    rewardIds[i] = m_rewardItemList[i].RewardId;
                }
                apiParam.m_naPresentRecieveIds = rewardIds;

                APIAgent.Instance.Access(APIAccessId.ID.SYSTEM_GET_USER_COMPLETION_REWARD, this, "ClaimSuccess", "ClaimFail", apiParam, false);

                shouldClaim = true;
            }
        }

        if (!shouldClaim)
        {
            NextState();
        }
    }

    /// <summary>
    /// Same flow as CheckForRewards but for series rewards; when nothing is claimed, the
    /// event-complete rewards are marked received here before advancing.
    /// </summary>
    private IEnumerator CheckForSeriesCompleteRewards()
    {
        while (m_currentState != State.GET_SERIES_REWARD)
        {
            yield return new WaitForEndOfFrame();
        }

        bool shouldClaim = false;
        if (masterDataManager.Instance.userCompletionData.GetSeriesData() != null)
        {
            EventCompletionRewardData rewardData = masterDataManager.Instance.userCompletionData.GetSeriesData().RewardData;

            m_rewardItemList = rewardData.GetUnclaimedRewardItemList();
            if (m_rewardItemList != null && m_rewardItemList.Count > 0)
            {
                APIAccessParameter apiParam = new APIAccessParameter();
                int[] rewardIds = new int[m_rewardItemList.Count];
                for (int i = 0; i < m_rewardItemList.Count; ++i)
                {
                    Debug.LogWarning("[Divine] Claiming series comp reward: " + m_rewardItemList[i].RewardId);
                    rewardIds[i] = m_rewardItemList[i].RewardId;
                }
                apiParam.m_naPresentRecieveIds = rewardIds;

                APIAgent.Instance.Access(APIAccessId.ID.SYSTEM_GET_USER_COMPLETION_SERIES_REWARD, this, "SeriesClaimSuccess", "SeriesClaimFail", apiParam, false);

                shouldClaim = true;
            }
        }

        if (!shouldClaim)
        {
            masterDataManager.Instance.userCompletionData.SetEventCompleteRewardsReceived();

            NextState();
        }
    }

    /// <summary>
    /// Counts the trophy label from the previous total up to the current one over
    /// m_trophyIncreaseTime, using the localized item-count format.
    /// </summary>
    public void IncreaseTrophies()
    {
        string format = UIManager.LocalizeKey("ITEM_NUM");
        m_trophyCount.InterpolateNumbers(m_beforeTrophies, m_currentTrophies, m_trophyIncreaseTime, null, 0, format);
    }

    /// <summary>
    /// Counts the difference label down to zero; for example, before 10 and current 15 runs "(+5)"
    /// down to "(+0)" over m_trophyDecreaseTime.
    /// </summary>
    public void DecreaseAddedTrophies()
    {
        m_trophyDifference.InterpolateNumbers(m_currentTrophies - m_beforeTrophies, 0, m_trophyDecreaseTime, null, 0, "(+{0:n0})");
    }

    /// <summary>
    /// Shows the "(+n)" label only when trophies went up, since SetupTrophies hides it on entry.
    /// </summary>
    public void ShowTrophyDifference()
    {
        if (m_currentTrophies > m_beforeTrophies)
        {
            if (m_trophyDifference != null)
            {
                m_trophyDifference.gameObject.SetActive(true);
                m_trophyDifference.text = string.Format("(+{0:n0})", m_currentTrophies - m_beforeTrophies);
            }
        }
    }

    /// <summary>
    /// Copies the claimed list into a queue so each reward gets its own modal, one after another.
    /// </summary>
    private void ClaimSuccess()
    {
        Queue<EventCompletionRewardItem> queue = new Queue<EventCompletionRewardItem>();
        foreach (EventCompletionRewardItem item in m_rewardItemList)
        {
            queue.Enqueue(item);
        }

        ShowTrophyReward(queue);
    }

    /// <summary>
    /// Shows one reward per modal; closing the modal marks that reward received and recurses on the
    /// rest of the queue, and an empty queue moves on to FinishRewardClaim.
    /// </summary>
    private void ShowTrophyReward(Queue<EventCompletionRewardItem> queue)
    {
        if (queue.Count > 0)
        {
            EventCompletionRewardItem reward = queue.Dequeue();

            Dictionary<string, object> args = new Dictionary<string, object>();
            args.Add("IsTreasure", false);
            string title = string.Format(UIManager.LocalizeKey("DIVINEPALACE_ITEM_GET"), reward.RequiredAssetNum);
            args.Add("SmallTitle", title);

            UIBase modal = UIManager.ShowModalNoBgmFade("ModalStageClearItemGet", args, delegate (Dictionary<string, object> x)
            {
                reward.SetAsReceived();
                ShowTrophyReward(queue);
            });
            modal.GetComponent<ModalStageClearItemGet>().InitDropItem(reward.AssetCategoryId, reward.AssetValue, reward.AssetNum, string.Empty);
        }
        else
        {
            FinishRewardClaim();
        }
    }

    /// <summary>
    /// With more than one reward, shows a summary and advances only when it closes; with one it
    /// advances at once. Rewards are marked received and the reward list re-sorted right after
    /// ShowModal returns, without waiting for the summary to close.
    /// </summary>
    private void FinishRewardClaim()
    {
        if (m_rewardItemList.Count > 1)
        {
            List<AssetData> assets = new List<AssetData>();
            foreach (EventCompletionRewardItem item in m_rewardItemList)
            {
                AssetData asset = new AssetData((AssetData.CATEGORY)item.AssetCategoryId, item.AssetValue, item.AssetNum);
                // Line breaks are stripped from the localized title so each description fits on
                // one summary line.
                asset.Description = string.Format(UIManager.LocalizeKey("DIVINEPALACE_ITEM_GET"), item.RequiredAssetNum).Replace("\n", string.Empty);
                assets.Add(asset);
            }

            Dictionary<string, object> param = new Dictionary<string, object>();
            param.Add("DataList", assets);

            UIManager.ShowModal("ModalPrizeOverview", param, delegate (Dictionary<string, object> dict)
            {
                this.NextState();
            });
        }
        else
        {
            NextState();
        }

        masterDataManager.Instance.userCompletionData.SetTrophyRewardsReceived();

        // Reload to set new rewards.
        EventCompletionRewardData reloadedData = masterDataManager.Instance.userCompletionData.GetRewardData();
        reloadedData.SortList();
    }

    /// <summary>
    /// Advances only from GET_REWARD, so a late failure does not push a later step forward.
    /// </summary>
    private void ClaimFail()
    {
        if (m_currentState == State.GET_REWARD)
        {
            NextState();
        }
    }

    /// <summary>
    /// Queues the series rewards the same way ClaimSuccess queues trophy rewards.
    /// </summary>
    private void SeriesClaimSuccess()
    {
        Queue<EventCompletionRewardItem> queue = new Queue<EventCompletionRewardItem>();
        foreach (EventCompletionRewardItem item in m_rewardItemList)
        {
            queue.Enqueue(item);
        }

        ShowSeriesReward(queue);
    }

    /// <summary>
    /// Like ShowTrophyReward, but titled with the parent description and shown with confetti and a
    /// clear sound effect.
    /// </summary>
    private void ShowSeriesReward(Queue<EventCompletionRewardItem> queue)
    {
        if (queue.Count > 0)
        {
            EventCompletionRewardItem reward = queue.Dequeue();

            Dictionary<string, object> args = new Dictionary<string, object>();
            args.Add("IsTreasure", false);
            string title = string.Format(UIManager.LocalizeKey("DIVINEPALACE_ITEM_GET_TROPHY"), reward.ParentDescription);
            args.Add("SmallTitle", title);
            args.Add("UseConfetti", true);
            args.Add("SoundEffect", GameSoundManager._SOUND_SE._SOUND_SE_MAP_MISSION_CLEAR);

            UIBase modal = UIManager.ShowModalNoBgmFade("ModalStageClearItemGet", args, delegate (Dictionary<string, object> x)
            {
                reward.SetAsReceived();
                ShowSeriesReward(queue);
            });
            modal.GetComponent<ModalStageClearItemGet>().InitDropItem(reward.AssetCategoryId, reward.AssetValue, reward.AssetNum, string.Empty);
        }
        else
        {
            FinishSeriesClaim();
        }
    }

    /// <summary>
    /// Same summary and advance logic as FinishRewardClaim, then marks the event-complete rewards
    /// received.
    /// </summary>
    private void FinishSeriesClaim()
    {
        if (m_rewardItemList.Count > 1)
        {
            List<AssetData> assets = new List<AssetData>();
            foreach (EventCompletionRewardItem item in m_rewardItemList)
            {
                AssetData asset = new AssetData((AssetData.CATEGORY)item.AssetCategoryId, item.AssetValue, item.AssetNum);
                asset.Description = string.Format(UIManager.LocalizeKey("DIVINEPALACE_ITEM_GET_TROPHY"), item.ParentDescription).Replace("\n", string.Empty);
                assets.Add(asset);
            }

            Dictionary<string, object> param = new Dictionary<string, object>();
            param.Add("DataList", assets);

            UIManager.ShowModal("ModalPrizeOverview", param, delegate (Dictionary<string, object> dict)
            {
                this.NextState();
            });
        }
        else
        {
            NextState();
        }

        masterDataManager.Instance.userCompletionData.SetEventCompleteRewardsReceived();
    }

    /// <summary>
    /// Advances only from GET_SERIES_REWARD, mirroring ClaimFail.
    /// </summary>
    private void SeriesClaimFail()
    {
        if (m_currentState == State.GET_SERIES_REWARD)
        {
            NextState();
        }
    }

    #region Buttons

    /// <summary>
    /// Back does nothing until the scripted sequence reaches FREE.
    /// </summary>
    public override void OnBack()
    {
		if (m_currentState != State.FREE)
        {
            return;
        }
        WorldMapStaticInterface.ChangeScreenToCurrentWorld();
    }

    public void OnClick_OpenRanking()
    {
		if (m_currentState != State.FREE)
        {
            return;
        }

        // Uses the same ranking request parameters as OnEnterFree before opening the full list.
        int[] rankingTypes = new int[] { 1 };
        RankingManager.Instance.SetupRequestData(1, 999, rankingTypes, 1, 10, 1, 5, 5, null);
        string title = UIManager.LocalizeKey("DIVINE_PALACE_TITLE");
        RankingManager.OpenRankingList(EventData.EVENT_TYPE.TROPHY_RANKING, title);
    }

    public void OnClick_RewardList()
    {
		if (m_currentState != State.FREE)
        {
            return;
        }
        UIManager.ShowModal("PopupDivinePalaceReward");
    }

    public void OnClick_Profile()
    {
		if (m_currentState != State.FREE)
        {
            return;
        }
        UIManager.ShowModal("PopupDivinePalaceTrophy");
    }

    public void OnClick_QuickEvent()
    {
		if (m_currentState != State.FREE)
        {
            return;
        }

        // Opens the ordeal detail for the recommended monster only when a series is recommended;
        // otherwise the tap does nothing.
        if (masterDataManager.Instance.userCompletionData.RecommendSeries > 0)
        {
            Dictionary<string, object> args = new Dictionary<string, object>();
            args.Add("GoToMonster", masterDataManager.Instance.userCompletionData.RecommendMonster);

            EventCompletionSeriesItem seriesData = masterDataManager.Instance.userCompletionData.CreateSeriesItemFromOpenEvents();
            args.Add("SeriesData", seriesData);

            UIManager.ShowModal("PopupDivinePalaceOrdealDetail", args);
        }
    }

    public void OnClick_SeriesList()
	{
		if (m_currentState != State.FREE)
		{
			return;
		}

		PopupDivinePalaceOrdeal modal = (PopupDivinePalaceOrdeal)UIManager.ShowModal("PopupDivinePalaceOrdeal");
        // Hands this screen to the popup so the popup can call back into it.
        modal.SetParent(this);
    }

    public void OnClick_Help()
    {
        // Also accepted in WEB_HELP so CheckForHelp can open the how-to; the lock set here is
        // cleared by the window's close callback.
        if (m_currentState == State.FREE || m_currentState == State.WEB_HELP)
        {
            m_popupLock = true;
            Dictionary<string, object> args = new Dictionary<string, object>();
            args.Add("url", APIAgent.Instance.GetUrl(APIAgent.URL.URL_DIVINE_HOWTO));
            args.Add("title", UIManager.LocalizeKey("HOW_TO_DIVINE"));

            UIManager.ShowModal("ModalWebWindow", args, delegate(Dictionary<string, object> x)
            {
                m_popupLock = false;
            });
        }
    }

    public void ShowMonsterInfo()
	{
		if (m_currentState != State.FREE)
		{
			return;
		}

        // Opens the recommended monster's information only when a recommended monster is set.
        if (masterDataManager.Instance.userCompletionData.RecommendMonster > 0)
		{
			Dictionary<string, object> args = new Dictionary<string, object>();
			args.Add("MonsterId", masterDataManager.Instance.userCompletionData.RecommendMonster);
			args.Add("GachaTop", true);
			UIManager.ShowModal("ModalMonsterInformation", args);
		}
	}

    public void ShowMainMonsterInfo()
    {
        if (m_currentState != State.FREE)
        {
            return;
        }

        int monsterId = masterDataManager.Instance.userCompletionData.GetEventProfile().MainMonsterId;
        if (monsterId > 0)
        {
            monsterMasterData mm = masterDataManager.Instance.getMonsterMasterData(monsterId);

            Dictionary<string, object> args = new Dictionary<string, object>();
            // Shows the last form of the main monster's line, not its current form.
            args.Add("MonsterId", mm.LastEvolutionMonsterId);
            args.Add("GachaTop", true);
            UIManager.ShowModal("ModalMonsterInformation", args);
        }
    }

    /// <summary>
    /// Maps ids 0 to 8 to fixed sound effects; any other id plays nothing.
    /// </summary>
    public void PlaySoundEffect(int id)
    {
        switch (id)
        {
            case 0:
                GameSoundManager.Instance.playSE(GameSoundManager._SOUND_SE._SOUND_SE_DIVINE_IN, false, false, 3);
                break;
            case 1:
                GameSoundManager.Instance.playSE(GameSoundManager._SOUND_SE._SOUND_SE_EVO_AURA, false, false, 3);
                break;
            case 2:
                GameSoundManager.Instance.playSE(GameSoundManager._SOUND_SE._SOUND_SE_EVO_FLASH, false, false, 3);
                break;
            case 3:
                GameSoundManager.Instance.playSE(GameSoundManager._SOUND_SE._SOUND_SE_PUZZLE_SKILL_GENOCIDE_SMALL, false, false, 3);
                break;
            case 4:
                GameSoundManager.Instance.playSE(GameSoundManager._SOUND_SE._SOUND_SE_EVO_OVER, false, false, 3);
                break;
            case 5:
                GameSoundManager.Instance.playSE(GameSoundManager._SOUND_SE._SOUND_SE_SOUL_IN, false, false, 3);
                break;
            case 6:
                GameSoundManager.Instance.playSE(GameSoundManager._SOUND_SE._SOUND_SE_EVO_STATUS_UP, false, false, 3);
                break;
            case 7:
                GameSoundManager.Instance.playSE(GameSoundManager._SOUND_SE._SOUND_SE_PUZZLE_SKILL_REVIVE, false, false, 3);
                break;
            case 8:
                GameSoundManager.Instance.playSE(GameSoundManager._SOUND_SE._SOUND_SE_MAP_MANA_HIT, false, false, 3);
                break;
        }
    }

    #endregion
}

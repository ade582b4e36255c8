/*
 * Shows a PvP result popup that compares two sides by the HP percentages left on their units.
 * Initialize reads names, frames, titles and per-unit data from the window's data dictionary,
 * builds monster icons and HP gauges, then sets the sequence to INIT. Update then runs one step of
 * a state machine per frame: title animation, a count-up of each unit's HP percent label with a
 * looping sound, a win/lose display, and finally Hide. tapSkip and OnBack only raise m_Skip, which
 * the count-up and judge phases read and clear.
 */
using UnityEngine;
using System.Collections.Generic;

public class PopupPvPBattleJudge : UIWindow
{
	/// <summary>
	/// Same struct for both sides; totalHpPercent is the figure shown on the label, counted up from
	/// 0 toward hpPercent during the count phase.
	/// </summary>
	public struct PLAYER_UNIT_INFO
	{
		public int monsterId;
		public int hpPercent;
		public int totalHpPercent;
		public bool arousal;
		public bool exAbility;
	}

	/// <summary>
	/// Set by tapSkip and OnBack; cleared on entering the count phase and the judge phase, so a tap
	/// only affects the phase it happens in.
	/// </summary>
	private bool m_Skip;

	[SerializeField]
	private GameObject titleAnimeObject;

	[SerializeField]
	private UILabel playerNameLabel;
	[SerializeField]
	private UILabel enemyNameLabel;
	[SerializeField]
	private UISprite playerNamePlate;
	[SerializeField]
	private UISprite enemyNamePlate;
	[SerializeField]
	private UILabel playerTotalNumLabel;
	[SerializeField]
	private UILabel enemyTotalNumLabel;

	[SerializeField]
	private UISprite m_playerMainTitleTexture;
	[SerializeField]
	private UITexture m_playerSubTitleTexture;
	[SerializeField]
	private UILabel m_playerTitleLabel;
	[SerializeField]
	private UISprite m_enemyMainTitleTexture;
	[SerializeField]
	private UITexture m_enemySubTitleTexture;
	[SerializeField]
	private UILabel m_enemyTitleLabel;

	[SerializeField]
	private GameObject playerWinObject;
	[SerializeField]
	private GameObject playerLoseObject;
	[SerializeField]
	private GameObject enemyWinObject;
	[SerializeField]
	private GameObject enemyLoseObject;

	[SerializeField]
	private List<GameObject> playerUnitObject;
	[SerializeField]
	private List<GameObject> playerUnitHpGaugeObject;
	[SerializeField]
	private List<UILabel> playerUnitHpPercentLabel;
	[SerializeField]
	private List<GameObject> enemyUnitObject;
	[SerializeField]
	private List<GameObject> enemyUnitHpGaugeObject;
	[SerializeField]
	private List<UILabel> enemyUnitHpPercentLabel;

	/// <summary>
	/// Update walks these states in declared order; each *_INIT state runs for exactly one frame.
	/// </summary>
	public enum _SEQ_PVP_JUDGE
	{
		INIT,
		TITLE_ANIME_INIT,
		TITLE_ANIME,
		UNIT_HP_PERCENT_COUNT_INIT,
		UNIT_HP_PERCENT_COUNT,
		JUDGE_ANIME_INIT,
		JUDGE_ANIME,
		END
	}

	public _SEQ_PVP_JUDGE m_seqPvpJudge;

	private int m_playerUnitNum;
	private int m_enemyUnitNum;
	private int m_playerTotalNum;
	private int m_enemyTotalNum;

	/// <summary>
	/// Elements are structs, so reading one from the list gives a copy; any change must be written
	/// back by index.
	/// </summary>
	public List<PLAYER_UNIT_INFO> m_playerUnitInfo = new List<PLAYER_UNIT_INFO>();
	public List<PLAYER_UNIT_INFO> m_enemyUnitInfo = new List<PLAYER_UNIT_INFO>();

	public override void Initialize (Dictionary<string, object> data, System.Action<Dictionary<string, object>> cb)
	{
		base.Initialize (data, cb);

		m_playerUnitNum = 0;
		m_enemyUnitNum = 0;
		m_playerTotalNum = 0;
		m_enemyTotalNum = 0;
		// Totals start at 0 and are rewritten each frame by drawHpPercentCount.
		playerTotalNumLabel.text = m_playerTotalNum.ToString ();
		enemyTotalNumLabel.text = m_enemyTotalNum.ToString ();

		playerNameLabel.text = string.Empty;
		enemyNameLabel.text = string.Empty;

		m_playerUnitInfo.Clear ();
		m_enemyUnitInfo.Clear ();

		titleAnimeObject.SetActive (false);
		playerWinObject.SetActive (false);
		playerLoseObject.SetActive (false);
		enemyWinObject.SetActive (false);
		enemyLoseObject.SetActive (false);

		// All slots start hidden; only slots that receive unit data are shown again below.
		for(int i = 0;i < playerUnitObject.Count;i++){
			playerUnitObject [i].SetActive (false);
		}
		for(int i = 0;i < enemyUnitObject.Count;i++){
			enemyUnitObject [i].SetActive (false);
		}

		// With no data, both unit counts stay 0, both lists stay empty and titles are not set up.
		if (m_data != null) {
			if (m_data.ContainsKey ("playerName")) {
				playerNameLabel.text = (string)m_data["playerName"];
			}
			if (m_data.ContainsKey ("playerFrameId")) {
				playerNamePlate.spriteName = UserFrame.GetNameFrameSprite ((int)m_data ["playerFrameId"]);
			}

			// Title 0 is passed when no title key exists.
			int playerSelectTitle = 0;
			if (m_data.ContainsKey ("playerTitleId")) {
				playerSelectTitle = (int)m_data ["playerTitleId"];
			}
			UserTitle.SetupTitle (m_playerTitleLabel, m_playerMainTitleTexture, m_playerSubTitleTexture, playerSelectTitle, false);

			if (m_data.ContainsKey ("playerUnitNum")) {
				m_playerUnitNum = (int)m_data ["playerUnitNum"];
			}
			// A unit is added only if all four of its keys exist, so the list can be shorter than
			// playerUnitNum and later units shift down: if unit 1 is missing, unit 2 fills slot 1.
			// The casts unbox, so stored values must be exactly int and bool.
			for (int pLoop = 0; pLoop < m_playerUnitNum; pLoop++) {
				if(	m_data.ContainsKey("playerUnit" + pLoop + "Id") &&
					m_data.ContainsKey("playerUnit" + pLoop + "HpPercent") &&
					m_data.ContainsKey("playerUnit" + pLoop + "Arousal") &&
					m_data.ContainsKey("playerUnit" + pLoop + "ExAbility")
				){
					PLAYER_UNIT_INFO pUnitInfo = new PLAYER_UNIT_INFO();
					pUnitInfo.monsterId = (int)m_data ["playerUnit" + pLoop + "Id"];
					pUnitInfo.hpPercent = (int)m_data ["playerUnit" + pLoop + "HpPercent"];
					pUnitInfo.totalHpPercent = 0;
					pUnitInfo.arousal = (bool)m_data ["playerUnit" + pLoop + "Arousal"];
					pUnitInfo.exAbility = (bool)m_data ["playerUnit" + pLoop + "ExAbility"];
					m_playerUnitInfo.Add (pUnitInfo);
				}
			}

			if (m_data.ContainsKey ("enemyName")) {
				enemyNameLabel.text = (string)m_data["enemyName"];
			}
			if (m_data.ContainsKey ("enemyFrameId")) {
				enemyNamePlate.spriteName = UserFrame.GetNameFrameSprite ((int)m_data ["enemyFrameId"]);
			}

			int enemySelectTitle = 0;
			if (m_data.ContainsKey ("enemyTitleId")) {
				enemySelectTitle = (int)m_data ["enemyTitleId"];
			}
			UserTitle.SetupTitle (m_enemyTitleLabel, m_enemyMainTitleTexture, m_enemySubTitleTexture, enemySelectTitle, false);

			if (m_data.ContainsKey ("enemyUnitNum")) {
				m_enemyUnitNum = (int)m_data ["enemyUnitNum"];
			}
			for (int eLoop = 0; eLoop < m_enemyUnitNum; eLoop++) {
				if(	m_data.ContainsKey("enemyUnit" + eLoop + "Id") &&
					m_data.ContainsKey("enemyUnit" + eLoop + "HpPercent") &&
					m_data.ContainsKey("enemyUnit" + eLoop + "Arousal") &&
					m_data.ContainsKey("enemyUnit" + eLoop + "ExAbility")
				){
					PLAYER_UNIT_INFO eUnitInfo = new PLAYER_UNIT_INFO();
					eUnitInfo.monsterId = (int)m_data ["enemyUnit" + eLoop + "Id"];
					eUnitInfo.hpPercent = (int)m_data ["enemyUnit" + eLoop + "HpPercent"];
					eUnitInfo.totalHpPercent = 0;
					eUnitInfo.arousal = (bool)m_data ["enemyUnit" + eLoop + "Arousal"];
					eUnitInfo.exAbility = (bool)m_data ["enemyUnit" + eLoop + "ExAbility"];
					m_enemyUnitInfo.Add (eUnitInfo);
				}
			}
			
		}

		//部隊情報表示
		int i2;
		// Slot lists are indexed by unit position, so each must have at least as many entries as
		// there are units.
		for (i2 = 0; i2 < m_playerUnitInfo.Count; i2++) {
			MonsterIconLight obj = UIManager.LoadCommonWidget("WidgetMonsterIconLight", null, playerUnitObject[i2].transform, true) as MonsterIconLight;
			if(obj != null){
				obj.SetMonster(m_playerUnitInfo[i2].monsterId, true, m_playerUnitInfo[i2].arousal, m_playerUnitInfo[i2].exAbility);
			}
			// totalHpPercent is still 0 here, so labels read "0%", while the gauge already shows
			// the final value: hpPercent 75 gives an x scale of 0.75.
			playerUnitHpPercentLabel[i2].text = getHpPercentString(m_playerUnitInfo[i2].totalHpPercent);
			playerUnitHpGaugeObject[i2].transform.localScale = new Vector3((float)m_playerUnitInfo[i2].hpPercent / 100.0f, 1.0f, 1.0f);
			playerUnitObject[i2].SetActive(true);
		}

		for (i2 = 0; i2 < m_enemyUnitInfo.Count; i2++) {
			MonsterIconLight obj = UIManager.LoadCommonWidget("WidgetMonsterIconLight", null, enemyUnitObject[i2].transform, true) as MonsterIconLight;
			if(obj != null){
				obj.SetMonster(m_enemyUnitInfo[i2].monsterId, true, m_enemyUnitInfo[i2].arousal, m_enemyUnitInfo[i2].exAbility);
			}
			enemyUnitHpPercentLabel[i2].text = getHpPercentString(m_enemyUnitInfo[i2].totalHpPercent);
			enemyUnitHpGaugeObject[i2].transform.localScale = new Vector3((float)m_enemyUnitInfo[i2].hpPercent / 100.0f, 1.0f, 1.0f);
			enemyUnitObject[i2].SetActive(true);
		}

		m_seqPvpJudge = _SEQ_PVP_JUDGE.INIT;
	}

	/// <summary>
	/// Each frame runs one case; the *_INIT cases switch state themselves, so the next case runs on
	/// the following frame.
	/// </summary>
	private void Update ()
	{
		switch (m_seqPvpJudge) {
			case _SEQ_PVP_JUDGE.INIT:
				m_seqPvpJudge = _SEQ_PVP_JUDGE.TITLE_ANIME_INIT;
				break;

			case _SEQ_PVP_JUDGE.TITLE_ANIME_INIT:
				titleAnimeObject.SetActive(true);
				// Stopping first makes the clip restart from its beginning.
				titleAnimeObject.GetComponent<Animation>().Stop();
				titleAnimeObject.GetComponent<Animation>().Play("PopupPvPBattleJudgeTitle");
				m_seqPvpJudge = _SEQ_PVP_JUDGE.TITLE_ANIME;
				break;

			case _SEQ_PVP_JUDGE.TITLE_ANIME:
				// Polls each frame until the title clip has finished.
				if(!titleAnimeObject.GetComponent<Animation>().isPlaying){
					m_seqPvpJudge = _SEQ_PVP_JUDGE.UNIT_HP_PERCENT_COUNT_INIT;
				}
				break;

			case _SEQ_PVP_JUDGE.UNIT_HP_PERCENT_COUNT_INIT:
				// Starts a looping sound that is stopped when the count finishes.
				GameSoundManager.Instance.playSE(GameSoundManager._SOUND_SE._SOUND_SE_EXP_GAUGE_UP, true, false, 3);
				m_Skip = false;
				m_seqPvpJudge = _SEQ_PVP_JUDGE.UNIT_HP_PERCENT_COUNT;
				break;

			// Adds 1 per frame to each unit, so units of 40 and 100 finish after 100 frames. A
			// skip sets every count to its target in the same frame, so the phase ends right away.
			case _SEQ_PVP_JUDGE.UNIT_HP_PERCENT_COUNT:
				setHpPercentCount();
				if(m_Skip){
					setHpPercentCountMax();
				}
				drawHpPercentCount();
				if(checkHpPercentCountEnd()){
					GameSoundManager.Instance.stopLoopSe();
					m_seqPvpJudge = _SEQ_PVP_JUDGE.JUDGE_ANIME_INIT;
				}
				break;

			case _SEQ_PVP_JUDGE.JUDGE_ANIME_INIT:
				// Compares sums of hpPercent, which equal the displayed totals once counting is
				// done. For example, player 60+40=100 against enemy 30+50=80 is a player win.
				int pTotalNum = 0;
				int eTotalNum = 0;
				for (int pLoop = 0; pLoop < m_playerUnitInfo.Count; pLoop++) {
					pTotalNum += m_playerUnitInfo[pLoop].hpPercent;
				}
				for (int eLoop = 0; eLoop < m_enemyUnitInfo.Count; eLoop++) {
					eTotalNum += m_enemyUnitInfo[eLoop].hpPercent;
				}
				if(pTotalNum > eTotalNum){
					playerWinObject.SetActive(true);
					enemyLoseObject.SetActive(true);
					titleAnimeObject.GetComponent<Animation>().Stop();
					titleAnimeObject.GetComponent<Animation>().Play("PopupPvPBattleJudgeTotalNumWin");
				}else if(pTotalNum < eTotalNum){
					playerLoseObject.SetActive(true);
					enemyWinObject.SetActive(true);
					titleAnimeObject.GetComponent<Animation>().Stop();
					titleAnimeObject.GetComponent<Animation>().Play("PopupPvPBattleJudgeTotalNumLose");
				}else{
					playerLoseObject.SetActive(true);
					enemyLoseObject.SetActive(true);
				}
				// Cleared so that a tap made during the count does not also close the window; a
				// new tap is needed.
				m_Skip = false;
				m_seqPvpJudge = _SEQ_PVP_JUDGE.JUDGE_ANIME;
				break;

			// Waits with no time limit until tapSkip or OnBack sets the flag.
			case _SEQ_PVP_JUDGE.JUDGE_ANIME:
				if(m_Skip){
					m_seqPvpJudge = _SEQ_PVP_JUDGE.END;
				}
				break;

			// The state never leaves END, so Hide is called on every frame that Update still runs.
			case _SEQ_PVP_JUDGE.END:
				Hide();
				break;
		}
	}

	/// <summary>
	/// Returns true once every unit's shown value has reached its target; with both lists empty it
	/// returns true on the first check.
	/// </summary>
	private bool checkHpPercentCountEnd()
	{
		//プレイヤー
		for (int pLoop = 0; pLoop < m_playerUnitInfo.Count; pLoop++) {
			if(m_playerUnitInfo[pLoop].hpPercent > m_playerUnitInfo[pLoop].totalHpPercent){
				return false;
			}
		}
		//エネミー
		for (int eLoop = 0; eLoop < m_enemyUnitInfo.Count; eLoop++) {
			if(m_enemyUnitInfo[eLoop].hpPercent > m_enemyUnitInfo[eLoop].totalHpPercent){
				return false;
			}
		}
		return true;
	}

	/// <summary>
	/// Copies each struct, adds 1, clamps, then writes it back by index. A unit with hpPercent 0 is
	/// clamped back to 0 at once.
	/// </summary>
	private void setHpPercentCount()
	{
		//プレイヤー
		for (int pLoop = 0; pLoop < m_playerUnitInfo.Count; pLoop++) {
			PLAYER_UNIT_INFO pUnitInfo = m_playerUnitInfo[pLoop];
			pUnitInfo.totalHpPercent += 1;
			if(pUnitInfo.totalHpPercent > pUnitInfo.hpPercent){
				pUnitInfo.totalHpPercent = pUnitInfo.hpPercent;
			}
			m_playerUnitInfo[pLoop] = pUnitInfo;
		}
		//エネミー
		for (int eLoop = 0; eLoop < m_enemyUnitInfo.Count; eLoop++) {
			PLAYER_UNIT_INFO eUnitInfo = m_enemyUnitInfo[eLoop];
			eUnitInfo.totalHpPercent += 1;
			if(eUnitInfo.totalHpPercent > eUnitInfo.hpPercent){
				eUnitInfo.totalHpPercent = eUnitInfo.hpPercent;
			}
			m_enemyUnitInfo[eLoop] = eUnitInfo;
		}
	}

	/// <summary>
	/// Used on skip to move every count straight to its target.
	/// </summary>
	private void setHpPercentCountMax()
	{
		//プレイヤー
		for (int pLoop = 0; pLoop < m_playerUnitInfo.Count; pLoop++) {
			PLAYER_UNIT_INFO pUnitInfo = m_playerUnitInfo[pLoop];
			pUnitInfo.totalHpPercent = pUnitInfo.hpPercent;
			m_playerUnitInfo[pLoop] = pUnitInfo;
		}
		//エネミー
		for (int eLoop = 0; eLoop < m_enemyUnitInfo.Count; eLoop++) {
			PLAYER_UNIT_INFO eUnitInfo = m_enemyUnitInfo[eLoop];
			eUnitInfo.totalHpPercent = eUnitInfo.hpPercent;
			m_enemyUnitInfo[eLoop] = eUnitInfo;
		}
	}

	/// <summary>
	/// Side totals are sums of the currently shown values, so they climb together with the unit
	/// labels.
	/// </summary>
	private void drawHpPercentCount()
	{
		int pTotalHpPercent = 0;
		int eTotalHpPercent = 0;

		//プレイヤー
		for (int pLoop = 0; pLoop < m_playerUnitInfo.Count; pLoop++) {
			pTotalHpPercent += m_playerUnitInfo[pLoop].totalHpPercent;
			playerUnitHpPercentLabel [pLoop].text = getHpPercentString(m_playerUnitInfo[pLoop].totalHpPercent);
		}
		playerTotalNumLabel.text = pTotalHpPercent.ToString();

		//エネミー
		for (int eLoop = 0; eLoop < m_enemyUnitInfo.Count; eLoop++) {
			eTotalHpPercent += m_enemyUnitInfo[eLoop].totalHpPercent;
			enemyUnitHpPercentLabel[eLoop].text = getHpPercentString(m_enemyUnitInfo[eLoop].totalHpPercent);
		}
		enemyTotalNumLabel.text = eTotalHpPercent.ToString();
	}

	private string getHpPercentString(int _percent)
	{
		// Turns 42 into "42%".
		return _percent.ToString() + "%"; 
	}

	/// <summary>
	/// Only raises the flag; Update decides its effect from the current state.
	/// </summary>
	public void tapSkip()
	{
		m_Skip = true;
	}

	public override void Hide ()
	{
		base.Hide();
	}

	/// <summary>
	/// Back does not close the window directly. It acts like a tap: during the count it finishes
	/// counting, and during the judge phase it moves to END. A press during the title animation is
	/// cleared when the count phase starts.
	/// </summary>
	public override void OnBack ()
	{
		m_Skip = true;
	}
}

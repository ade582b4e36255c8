/*
 * Lets the player submit or cancel one movie gacha result. Initialize takes the theme id, the
 * result, the parent result window, the selected index and the replay text from its data. If the
 * result or the parent window is missing, no UI is built. Otherwise it prepares a preview
 * userMonsterData and calls InitUI to show the monster and max-evolution images, name, rarity
 * band, status and subtitle. OnSubmitBtn sends GACHA_PLAY and sets m_connectionLock, which makes
 * submit, help and back do nothing until submitError clears it or the get-animation modal closes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PopupMovieGachaConfirm : UIWindow {

	/*
		ムービーガチャで出た結果をSubmitまたはCancelする
	*/

	[SerializeField]
	private UILabel m_subtitle;				// サブタイトル

	[SerializeField]
	private UIPanel m_contentPanel;			// UIコンテント部分のDepth調整用
	[SerializeField]
	private UITexture m_monsterImage;		// モンスター画像	
	[SerializeField]
	private UITexture m_evoMonsterImage;	// 仮進化モンスター画像	
	[SerializeField]
	private UILabel m_monsterName;			// モンスター名称
	[SerializeField]
	private GameObject m_rarityBase;		// レアリティ帯 
	[SerializeField]
	private List<Texture> m_rarityBaseList; // レアリティ帯リスト
	[SerializeField]
	private Transform m_wrapMonsterStatus;  // ステータス表示場所

	// ガチャデータ
	private	int m_gachaThemeId = -1;
	private	GachaResult m_gachaResult = null;

	// モンスターのデータ
	private monsterMasterData m_monsterMaster;
	private monsterMasterData m_evoMonsterMaster;
	private userMonsterData m_userMonsterData;
	private userMonsterData m_UMDAfter;

	// 結果のウィンドウ
	private PopupMovieGachaResultList m_popupMovieGachaResultList;

	// 選択したインデックス
	private int    m_selectIndex = -1;

	// 通信中か
	private bool m_connectionLock = false;

	// 解像度が崩れるのを回避するために、Pause時の時刻を取得する
	private System.DateTime m_pauseTime;
	private System.DateTime m_resumeTime;

	// 次の回数を表すテキスト1回目,2回目,3回目
	private string m_nextReplayText = string.Empty;

	// アプリが一時停止状態になる時
	// 　一時停止状態になったとき、通信を弾くために、時間を取得する
	void OnApplicationPause(bool pauseStatus){
		// Pause and resume times are recorded only while a request is in flight.
		if(!m_connectionLock)return;
		else {
			if(pauseStatus)m_pauseTime = System.DateTime.Now;
			else m_resumeTime = System.DateTime.Now;
		}
	}

	// 初期化
	public override void Initialize(Dictionary<string, object> data, Action<Dictionary<string, object>> cb = null){
		base.Initialize(data,cb);

		// ガチャテーマID
		m_gachaThemeId = UIUtil.GetData<int>(data,"GachaThemeId",-1);
		// 決められたモンスターの内容
		m_gachaResult = UIUtil.GetData<GachaResult>(data,"SelectedMonster",null);
		// ムービーガチャ---取得したガチャのウィンドウを使用する
		m_popupMovieGachaResultList = UIUtil.GetData<PopupMovieGachaResultList>(data,"PopupMovieGachaResultList",null);
		// 選択したインデックス
		m_selectIndex = UIUtil.GetData<int>(data,"SelectedIndex",-1);
		// 次の演出
		m_nextReplayText = UIUtil.GetData<string>(m_data,"NextReplayText",string.Empty);

		// 情報が取れなかった場合は開かない
		if(m_gachaResult == null || m_popupMovieGachaResultList == null)return;

		// モンスターを取得
		m_monsterMaster = masterDataManager.Instance.getMonsterMasterData(m_gachaResult.m_hitMonsterId);
		// モンスターのカテゴリから最大進化モンスターを取得する
		int maxEvoMonsterId = masterDataManager.Instance.getMaxStepMonsterMasterData(m_monsterMaster.MonsterCategoryId);
		// 最大進化のモンスタを取得
		m_evoMonsterMaster = masterDataManager.Instance.getEvolutionMonsterMasterData(m_monsterMaster.MonsterCategoryId,maxEvoMonsterId);
		// ユーザデータを参照して、画像を取得する
		m_userMonsterData = masterDataManager.Instance.userMonster.getMonsterByCategory(m_monsterMaster.MonsterCategoryId);

		// モンスターを所持しているか
		if(m_userMonsterData != null){
			// User Monster Data After About Before Base -------------------------------------------- 
			// パラメーターをコピーしてここで反映させる
			m_UMDAfter = new userMonsterData(m_userMonsterData); 
			// 超えていた場合は、ガチャの結果を見る
			if(m_UMDAfter.Level < m_gachaResult.m_hitMonsterLv) m_UMDAfter.Level = m_gachaResult.m_hitMonsterLv;
			// 魂を増やす
			m_UMDAfter.Souls = m_UMDAfter.Souls + m_gachaResult.m_hitMonsterSoul;
		}else{
			// ランダムのレベルなどを再生成させているのでちょっと・・・
			m_UMDAfter = userMonsterData.CreateUserMonsterData(m_gachaResult.m_hitMonsterId,m_gachaResult.m_hitMonsterLv,m_gachaResult.m_hitMonsterSoul,false,false);
		}
		// 所持数が99を超える場合は、99を設定させる
		if(m_UMDAfter.Souls > 99)m_UMDAfter.Souls = 99;

		// UIの初期化
		InitUI();
	}

	// UIの初期化
	private void InitUI(){



		// パネルの深度調整
		SetPanelDepthByParent(m_contentPanel,1);
		// モンスター画像の表示
		LoadMonsterImage();
		// モンスター進化画像の表示
		LoadEvoMonsterImage();
		// モンスター名称の表示
		UIUtil.SetText(m_monsterName,m_monsterMaster.MonsterName);
		// モンスターレア度の表示
		if(m_rarityBaseList.Count > (m_monsterMaster.Rare - 1)){
			UIUtil.UITexture_SetTexture(m_rarityBase, m_rarityBaseList[m_monsterMaster.Rare - 1]);
		}

		// ステータス表示
		if(m_wrapMonsterStatus != null){
			Dictionary<string,object> data = new Dictionary<string, object>();
			data.Add("UserMonsterData",m_UMDAfter);
			UIBase statusInfo = UIManager.LoadCommonWidget("WidgetMonsterStatus", data, m_wrapMonsterStatus.transform);
		}

		//テキストの表示
		UIUtil.SetText(m_subtitle,UIUtil.Format(UIManager.LocalizeKey("MOVIE_GACHA_CONFIRM_SUBTITLE"),m_nextReplayText));
	}

	// モンスター画像
	private void LoadMonsterImage(){
		if(m_monsterMaster == null)return;
		// The id is zero-padded to four digits; for example, 12 becomes "monster_0012". If the
		// image is not present locally, the asset bundle is requested and the texture is set in
		// SuccessLoad.
		string imagePath = "Images/QuestMonster/monster_" + m_monsterMaster.MonsterId.ToString("D4");
		if(AssetManager.IsImageExists(imagePath)){
			MonsterManager.SetMonsterTexture(m_monsterMaster.MonsterId,m_monsterImage);
		}else{
			List<int> monsterIds = new List<int>();
			monsterIds.Add(m_monsterMaster.MonsterId);
			APIAccessParameter param = new APIAccessParameter();
			param.m_naMonsterIdsForConsume = monsterIds.ToArray();
			APIAgent.Instance.Access(APIAccessId.ID.MONSTER_ASSETBUNDLE, this, "SuccessLoad", "FailLoad", param);
		}
	}
	private void SuccessLoad(){
		MonsterManager.SetMonsterTexture(m_monsterMaster.MonsterId,m_monsterImage);
	}
	private void FailLoad(){}

	// モンスターの進化画像表示
	private void LoadEvoMonsterImage(){
		if(m_evoMonsterMaster == null)return;
		string imagePath = "Images/QuestMonster/monster_" + m_evoMonsterMaster.MonsterId.ToString("D4");
		if(AssetManager.IsImageExists(imagePath)){
			MonsterManager.SetMonsterTexture(m_evoMonsterMaster.MonsterId,m_evoMonsterImage);
		}else{
			List<int> monsterIds = new List<int>();
			monsterIds.Add(m_evoMonsterMaster.MonsterId);
			APIAccessParameter param = new APIAccessParameter();
			param.m_naMonsterIdsForConsume = monsterIds.ToArray();
			APIAgent.Instance.Access(APIAccessId.ID.MONSTER_ASSETBUNDLE, this, "SuccessLoadEvo", "FailLoadEvo", param);
		}
	}
	private void SuccessLoadEvo(){
		MonsterManager.SetMonsterTexture(m_evoMonsterMaster.MonsterId,m_evoMonsterImage);
	}
	private void FailLoadEvo(){}

	public void OnSubmitBtn(){
		// 通信中、アプリケーションが停止中の場合はContinueさせない
		if(m_connectionLock)return;

		GachaData gachaData = masterDataManager.Instance.gachaData;
		APIAccessParameter param = new APIAccessParameter();
		// gachaLists is indexed by m_gachaThemeId. A non-movie gacha returns here without sending
		// or locking.
		if(!gachaData.gachaLists[m_gachaThemeId].IsSetting(GachaList.GachaSettings.IS_MOVIE_GACHA)) return;
        param.m_nGachaId = gachaData.gachaLists[m_gachaThemeId].GachaThemeId;

        param.m_parameterDictionary = new Dictionary<string, object>();
        param.m_parameterDictionary.Add("termId", gachaData.gachaLists[m_gachaThemeId].TermId);
        
        param.m_parameterDictionary.Add("movieType",2);
        param.m_parameterDictionary.Add("idx",m_selectIndex);
        param.m_parameterDictionary.Add("monsterId",m_monsterMaster.MonsterId);

		APIAgent.Instance.Access(APIAccessId.ID.GACHA_PLAY, this, "submitSuccess", "submitError", param);
		// The lock is set after the request starts. From then on every button except the monster
		// tap is ignored until a callback releases it.
		m_connectionLock = true;
	}

    void submitSuccess() {
		// One get animation is shown per result. Each close calls Hide and, when the parent window
		// is known, notifies it and releases the lock.
		foreach(GachaResult gachaResult in masterDataManager.Instance.gachaData.m_gachaResultList){
			// 開封ポップアップ
            Dictionary<string, object> data = new Dictionary<string, object>();
            data.Add("MonsterBaseId", gachaResult.m_hitMonsterId);
            data.Add("SoulNum", gachaResult.m_hitMonsterSoul);
            data.Add("UseBlur", false);
            UIManager.ShowModal("ModalMonsterGetAnimation", data, (x)=>{
				Hide();
				// モンスター付与完了
				if(m_popupMovieGachaResultList != null){
					m_popupMovieGachaResultList.MovieGachaFinish();
					m_connectionLock = false;
				}
			});
		}
	}
    void submitError() {
		m_connectionLock = false;
		Hide();
	}


	public void OnHelpBtn(){
		// 通信中、アプリケーションが停止中の場合はContinueさせない
		if(m_connectionLock)return;

		// TIPS
		StartCoroutine(ShowMovieGachaSubTutorial());
	}
	/// <summary>
	/// Shows two tutorial boards in sequence. The coroutine waits each frame until the overlay's
	/// OnTap sets tapped, and only then shows the second board.
	/// </summary>
	private IEnumerator ShowMovieGachaSubTutorial()
	{
		TutorialOverlayManager TOM = null;

		// なにかタップするまでループさせ次の表示を行わないようにする
		bool tapped = false;

		// 表示用のデータ
		string Title = string.Empty;
		string Image = string.Empty;
		string Message = string.Empty;

		// チュートリアルウインドウ
		if(TOM != null){
			TOM.HideBoard(false);
		}else{
			TOM = UIManager.ShowOverlay("TutorialOverlay").GetComponent<TutorialOverlayManager>();
		}
		TOM.OnTap = () => {
			TOM.HideBoard(true);
			tapped = true;
		};

		Title = UIManager.LocalizeTitleKey("MOVIE_GACHA_TUTORIAL_2");
		Image = "Campaign_MovieGacha_02";
		Message = UIManager.LocalizeKey("MOVIE_GACHA_TUTORIAL_2");
		tapped = false;
		TOM.ShowCommonBoard(Title,Image,Message,false,false);
		while(tapped == false){yield return new WaitForEndOfFrame();} // ここで待たせる

		Title = UIManager.LocalizeTitleKey("MOVIE_GACHA_TUTORIAL_3");
		Image = "Campaign_MovieGacha_03";
		Message = UIManager.LocalizeKey("MOVIE_GACHA_TUTORIAL_3");
		tapped = false;
		TOM.ShowCommonBoard(Title,Image,Message,false,false);
		// タップするまで閉じさせない
	}
	public void OnBackBtn(){
		// 通信中、アプリケーションが停止中の場合はContinueさせない
		if(m_connectionLock)return;
		Hide();
	}
	/// <summary>
	/// Shows the preview data built in Initialize, not the stored user monster.
	/// </summary>
	public void OnMonsterTap(){
		if(m_gachaResult != null) {
			Dictionary<string, object> data = new Dictionary<string, object>();
			data.Add("monster:userMonsterData", m_UMDAfter);
			data.Add("GachaTop", true);
			data.Add("NoEquip", true);
			UIManager.ShowModal("ModalMonsterInformation", data);
		}
	}
}

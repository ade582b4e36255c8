/*
 * Plays the mirage release cutscene window. Initialize starts the BGM, marks a world single event
 * whose layer matches the stage for a forced popup, fills the title labels, attribute effects and
 * title texture strip, then starts startAnim. startAnim waits for m_downloaded before playing the
 * animation. SetMonsterImage and DownloadFinish form a loop of up to three download requests that
 * sets that flag. Animation events call PlaySe, and Hide ignores close requests until the
 * animation has started and stopped.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class ModalMirageReleaseAnimation : UIWindow {
	[SerializeField]
	private UILabel m_titleLabel;
	[SerializeField]
	private UILabel m_titleLabelShadow;
	[SerializeField]
	private UILabel m_subTitleLabel;
	[SerializeField]
	private UITexture m_monsterImage;
	[SerializeField]
	private UITexture m_MirageTitleImage;
	[SerializeField]
	private GameObject[] m_attributeEffects;
	[SerializeField]
	private ParticleColorChange m_particleColorChange;

	private bool m_animationStarted = false;
	private bool m_downloaded = false;
	private int m_monsterId;
	private int m_retries = 0;
	private int m_attributeIndex;

	// 効果音再生のタイミング
	private enum SE_SEQUENCE {
		APPEAR_DOOR = 0,
		VIBRATE_DOOR = 1,
		OPEN_DOOR = 2,
		GO_TO_ANOTHER = 3,
		APPERA_MONSTER = 4,
		BIRI_BIRI = 5,
	}


	public override void Initialize( Dictionary<string, object> data, Action<Dictionary<string, object>> cb ) {
		base.Initialize( data, cb );

		// BGM再生
		GameSoundManager.Instance.FadeOutToPlay (GameSoundManager._SOUND_BGM._SOUND_BGM_MIRAGE_RELEASE, false);

		int layer = UIUtil.GetData<int>( data, "layer", 2 );
		m_monsterId = UIUtil.GetData<int>( data, "monsterId", 0 );
		int stageId = UIUtil.GetData<int>( data, "stageId", 0 );

		// stageIdから別世界のイベントを探し、表示する
		if (masterDataManager.Instance.worldQuestData != null &&
		    masterDataManager.Instance.worldQuestData.worldSingleEventInfo != null) {
			// The break only leaves the inner loop, so the scan goes on over later events and the
			// last matching event is the one kept.
			foreach (KeyValuePair<int, WorldSingleEventInfo> pair in masterDataManager.Instance.worldQuestData.worldSingleEventInfo) {
				foreach (WorldSingleEventLayerInfo layerInfo in pair.Value.LayerInfo) {
					if (layerInfo.WorldStageId == stageId) {
						masterDataManager.Instance.worldQuestData.forcePopupWorldSingleEvent = pair.Value;
						break;
					}
				}
			}
		}


		for( int i = 0; i < m_attributeEffects.Length; ++i ) {
			m_attributeEffects[i].SetActive( false );
		}

		monsterMasterData data2 = masterDataManager.Instance.getMonsterMasterData( m_monsterId );
		UIUtil.SetActive( m_MirageTitleImage, data2 != null );
		// Without master data there is no image to wait for, so the flag is set true at once and
		// startAnim does not block; otherwise SetMonsterImage decides it.
		m_downloaded = data2 == null;

		if (data2 != null) {
			//　モンスター画像・名前
			SetMonsterImage();

			//　タイトル
			m_subTitleLabel.text = UIUtil.Format( UIManager.LocalizeKey( "MIRAGE_RELEASE_TEXT_01" ),
				new object[] { data2.MonsterName, layer }
				);

			//　属性の演出
			m_attributeIndex = data2.Attribute - 1;
			// Attribute is 1-based, so 0 gives index -1 and is skipped along with any value past
			// the array.
			if( m_attributeIndex >= 0 && m_attributeIndex < m_attributeEffects.Length ) {
				m_attributeEffects[m_attributeIndex].SetActive( true );
			}

			// パーティクルの色を変えるため、カラーチェンジスクリプトに送信
			if( m_particleColorChange != null ) {
				m_particleColorChange.changeColor( 
					(monsterMasterData.MONSTER_ATTRIBUTE) data2.Attribute, monsterMasterData.MONSTER_ATTRIBUTE.ATTRIBUTE_NONE);
			}

			// タイトル
			int tempId = (layer - 1) / 4 + 1;
			// Each title texture holds four layers: layer 6 gives tempId (5)/4+1 = 2, so the key
			// ends in "_" plus the attribute as three digits plus "_02".
			string textureKey = "MirageTowerTitle_" + data2.Attribute.ToString("D3") + "_" + tempId.ToString("D2");
			m_MirageTitleImage.mainTexture = AssetManager.GetEventBannerTexture( textureKey );
			// テクスチャが下いっぱい分の高さ1/4を表示すると仮定し、uvを切り変えます
			float temp=0.25f*(layer-1);// 正常な実際の高さ
			// Picks the layer's quarter counting down from the top, since UV y starts at the
			// bottom: layer 6 gives 0.25*5 = 1.25, fraction 0.25, so y = 0.5; layer 1 gives 0.75
			// (top strip); layer 4 gives 0 (bottom strip).
			temp=0.75f-(temp - Mathf.Floor(temp));//　テクスチャに制約されている高さ
			m_MirageTitleImage.uvRect = new Rect( 0.0f, temp, 1.0f, 0.25f );
		}

		// みらいタワータイトル
		m_titleLabel.text = UIUtil.Format( UIManager.LocalizeKey( "MIRAGE_RELEASE_TITLE" ),
				new object[] { layer }
		);
		m_titleLabelShadow.text = m_titleLabel.text;

		StartCoroutine( startAnim() );
	}

	private void SetMonsterImage() {
		// The ID is zero-padded to four digits, so ID 12 checks "monster_0012".
		string path = "Images/QuestMonster/monster_" + m_monsterId.ToString("D4");

		if( AssetManager.IsImageExists( path ) ) {
			MonsterManager.SetMonsterTexture( m_monsterId, m_monsterImage );
			m_downloaded = true;
		} else if ( m_retries < 3 ) {
			m_downloaded = false;
			List<int> monsterIds = new List<int>();
			monsterIds.Add(m_monsterId);
			APIAccessParameter param = new APIAccessParameter();
			param.m_naMonsterIdsForConsume = monsterIds.ToArray();
			APIAgent.Instance.Access( APIAccessId.ID.MONSTER_ASSETBUNDLE, this, "DownloadFinish", "DownloadFinish", param );
			m_retries++;
		} else {
			m_downloaded = true;
		}
	}

	private void DownloadFinish() {
		SetMonsterImage();
	}

	private IEnumerator startAnim() {
		yield return new WaitForEndOfFrame();

		// Polls once per frame until SetMonsterImage or Initialize sets the flag.
		while( !m_downloaded ) {
			yield return new WaitForEndOfFrame();
		}

		m_animationStarted = true;
		if(m_animation != null) {
			m_animation.Play();
		}
	}

	/// <summary>
	/// An early return leaves the window open, so a later Hide call is needed once the animation
	/// has finished.
	/// </summary>
	public override void Hide() {
		//　ホームボタンを押したのにアニメーションとdismissが同フレームで実行されてしまう問題の回避策
		//　MIRAGE_ROBBER_TAKE_AWAYメッセージがくることで
		//　アニメーションとdismissが同フレームのため、アニメーションが止まらず閉じられてしまい
		if (m_animationStarted == false) {
			return;
		}

		// ダイアログ閉じるどタイミングが偶然にアニメーションが終わったとき
		if (m_animation != null && m_animation.isPlaying) {
			return;
		}
		// 効果音を止める
		StopCoroutine("_playSE");
		// The shock loop was started by name in PlaySe, so it is stopped by the same name before
		// the window closes.
		base.Hide();
	}

	//　アニメーションから呼び出す効果音再生
	public void PlaySe(int sequence) {
		// Values that match no SE_SEQUENCE member play nothing.
		switch (sequence) {
		case (int)SE_SEQUENCE.APPEAR_DOOR:
			GameSoundManager.Instance.playSE (GameSoundManager._SOUND_SE._SOUND_SE_MIRAGE_DOOR_APPEAR, false, false, 3);
			break;
		case (int)SE_SEQUENCE.VIBRATE_DOOR:
			GameSoundManager.Instance.playSE (GameSoundManager._SOUND_SE._SOUND_SE_MIRAGE_DOOR_SWAY, false, false, 3);
			break;
		case (int)SE_SEQUENCE.OPEN_DOOR:
			GameSoundManager.Instance.playSE (GameSoundManager._SOUND_SE._SOUND_SE_MIRAGE_DOOR_OPEN, false, false, 3);
			break;
		case (int)SE_SEQUENCE.GO_TO_ANOTHER:
			GameSoundManager.Instance.playSE (GameSoundManager._SOUND_SE._SOUND_SE_MIRAGE_DIMENSION_ENTER, false, false, 3);
			break;
		case (int)SE_SEQUENCE.APPERA_MONSTER:
			GameSoundManager.Instance.playSE (GameSoundManager._SOUND_SE._SOUND_SE_MIRAGE_MONTER_APPERAR, false, false, 3);
			break;
		case (int)SE_SEQUENCE.BIRI_BIRI:
			// 継続的に鳴らす
			StartCoroutine("_playSE");
			break;
		}
	}

	private IEnumerator _playSE() {
		// Neither flag is cleared in the code shown, so the loop ends through StopCoroutine in
		// Hide. Random.value lies in [0,1], so each wait is 1 to 3 seconds.
		while (m_downloaded && m_animationStarted) {
			GameSoundManager.Instance.playSE (GameSoundManager._SOUND_SE._SOUND_SE_MIRAGE_SHOCK, false, false, 3);
			// 1〜3秒間隔で鳴らす
			yield return new WaitForSeconds(UnityEngine.Random.value * 2 + 1);
		}
	}
}

/*
 * Scratch state carried between screens: power-up, evolution and fusion results, party numbers and
 * layouts, socket settings, and hand-off values for PvP, friends, colosseum, profile and tutorial.
 * It also tracks master-data and asset-bundle version errors. The constructor runs Clear, which
 * resets most fields and then both version-error groups. CheckErrorForUpdateScene reports whether
 * either error flag is set.
 */
using System.Collections.Generic;

//
// ユーザが一時的に保持するデータ
//
public class UserTemporary
{
	// モンスター強化の結果.
	public response_MONSTER_POWER_UP	m_nPowerUpResult;
    // モンスター編成全体のコストが超えているか
    public bool m_bIsUserPartyCostOver;
    //モンスター進化・限界突破後のユーザモンスターID
    public int                          m_nUserMonsterIdAfterEvolution;
    //モンスター合成後のユーザモンスターID
    public int                          m_nUserMonsterIdAfterFusion;
    //お知らせ画面のコンパス起動URL
    public string						m_oStrCompassSupoortUrl;
	// ソケットURL.
	public string m_sSocketUrl;
	// ソケット時間割設定.
	public SocketTimeData		m_SocketTimeData;
    // モンスター編成No
    public int[]				m_naMonsterPartyNos;
	// モンスター編成
	public int[][]				m_naaMonsterPartys;
	/// <summary>
	/// Reset to 0 by Clear, along with the party arrays, which become null.
	/// </summary>
	public int m_nMonsterPartyDefaultNo;

	// 遭遇イベント用に
	public int[]				m_naMonsterEndlessPartyNos;
	public int[][]				m_naaMonsterEndlessPartys;

	// 闘技場編成No
	public int[]				m_naMonsterColosseumPartyNos;

    //冒険持ち越し星コインの数
    public int                  m_nWorldRewardStarNum;
	
    //制覇ステージの最終到達階数
    public int                 m_nWorldDungeonBattleFloorReached;
	///
	/// PVP
	///
        // フレンドを検索したか
    public bool m_bPvpSearchFriend;

    //挑戦者を検索した時のID
    public int m_nPvpSearchId;

    //挑戦者のユーザID
    public int m_nPvpUserId;

    //PVP戦闘履歴ID
    public int m_nPvpHistoryId;

    ///
    /// フレンド
    ///
    //誰かとフレンドになったか
    public int m_nFriendResponseType;

    //フレンドになったモンスターのユーザID
    public int m_nFriendShakeId;

	///
	/// 闘技場
	///
	//誰かとフレンドになったか
	public int m_nColosseumResponseType;
	//フレンドになったモンスターのユーザID
	public int m_nColosseumShakeId;

	///
	/// 図鑑
	///
	//フレンドになったモンスターのユーザID
	public int m_nShakeMonsterShakeId;

    //プロフィールから遷移したら対象者のユーザIDが入っている
    public int m_nProfileTargetUserId;

    //フレンドの人気モンスター更新か、自分の人気モンスター更新か
    public int m_nProfileFavoriteSetUpdateType;

	//フレンドの人気モンスター(値を保持しておく)
	public int m_nProfileFavoriteMonsterId;

    //フレンドのプロフィールから遷移した場合にtrue
    public bool m_bProfilePlayerAsOther;

    //チュートリアルの現在位置
    public int m_nTutorialStep;

	//gearからマスターデータアップデート前に遷移してくるときに使用する
	public bool m_bMasterDataVersionError;

	//gearからアセットバンドルアップデート前に遷移してくるときに使用する
	public bool m_bAssetBundleVersionError;

	//MasterData最新版の情報を保持する
	public int m_nMasterDataVersion;

	//AssetBundleの最新版の情報を保持する
    public int m_nAssetBundleVersion;

	//MasterDataVersion辞書
	public Dictionary< string, MasterDataVersionInfo > m_oDictMasterDataInfo;

	//AssetBundle辞書
	public Dictionary< string, AssetBundleVersionInfo > m_oDictAssetBundleInfo;

	/// <summary>
	/// Current version info for each side; cleared together with its error group.
	/// </summary>
	public MasterDataVersionInfo m_oCurMasterDataVersionInfo;

	public AssetBundleVersionInfo m_oCurAssetBundleVersionInfo;

	// ユーザーのメールアドレスの保存結果.
	public int m_saveMailAddressResult;

	public UserTemporary()
	{
		Clear();
	}
	
	/// <summary>
	/// Leaves m_sSocketUrl, m_SocketTimeData, m_nWorldDungeonBattleFloorReached and
	/// m_saveMailAddressResult unchanged, so those values survive a Clear.
	/// </summary>
	public void Clear()
	{
        m_nPowerUpResult = null;
        m_bIsUserPartyCostOver = false;
        m_nUserMonsterIdAfterEvolution = 0;
        m_nUserMonsterIdAfterFusion = 0;
        m_oStrCompassSupoortUrl = string.Empty;
		m_naMonsterPartyNos = null;
		m_naaMonsterPartys = null;

		m_naMonsterEndlessPartyNos = null;
		m_naaMonsterEndlessPartys = null;

		m_naMonsterColosseumPartyNos = null;
		m_nMonsterPartyDefaultNo = 0;

        m_nWorldRewardStarNum = 0;

        m_bPvpSearchFriend = false;
        m_nPvpSearchId = 0;
        m_nPvpUserId = 0;
        m_nPvpHistoryId = 0;

        m_nFriendResponseType = 0;
        m_nFriendShakeId = 0;
        m_nShakeMonsterShakeId = 0;

        m_nProfileTargetUserId = 0;
        m_nProfileFavoriteSetUpdateType = 0;
        m_nProfileFavoriteMonsterId = 0;
        m_bProfilePlayerAsOther = false;

        m_nTutorialStep = 0;

		m_nColosseumShakeId = 0;
		m_nColosseumResponseType = 0;

		//バージョンエラー削除
		ClearVersionError();
	}

	public void ClearVersionError()
	{
		ClearMasterDataVersionError();
		ClearAssetBundleVersionError();
	}

	/// <summary>
	/// Resets the flag, the stored version, the dictionary and the current info together.
	/// </summary>
	public void ClearMasterDataVersionError()
	{
		m_bMasterDataVersionError = false;
		m_nMasterDataVersion = 0;
		m_oDictMasterDataInfo = null;
		m_oCurMasterDataVersionInfo = null;
	}
	
	public void ClearAssetBundleVersionError()
	{
		m_bAssetBundleVersionError = false;
		m_nAssetBundleVersion = 0;
		m_oDictAssetBundleInfo = null;
		m_oCurAssetBundleVersionInfo = null;
	}
	
	/// <summary>
	/// Unlike ClearAssetBundleVersionError, keeps m_nAssetBundleVersion, so GetAssetBundleVersion
	/// still returns the last version set.
	/// </summary>
	public void ClearAssetBundleError()
	{
		m_bAssetBundleVersionError = false;
		m_oDictAssetBundleInfo = null;
		m_oCurAssetBundleVersionInfo = null;
	}

	/// <summary>
	/// Sets only the flag and version; the dictionaries and current info are filled separately
	/// through the public fields.
	/// </summary>
	public void SetMasterDataVersionError( int version )
	{
		m_bMasterDataVersionError = true;
		m_nMasterDataVersion = version;
	}
	
	public void SetAssetBundleVersionError(int version )
	{
		m_bAssetBundleVersionError = true;
		m_nAssetBundleVersion = version;
	}

	public int GetMasterDataVersion()
	{
		return m_nMasterDataVersion;
	}

	public int GetAssetBundleVersion()
	{
		return m_nAssetBundleVersion;
	}

	/// <summary>
	/// True when either flag is set; the master-data flag is checked first.
	/// </summary>
	public bool CheckErrorForUpdateScene()
	{
		if( m_bMasterDataVersionError == true )
		{
			return true;
		}
		if( m_bAssetBundleVersionError == true )
		{
			return true;
		}
		return false;
	}

	public void debugMasterDataInfoDictionaryLog()
	{
	}

	public void debugAssetBundleInfoDictionaryLog()
	{
	}
}

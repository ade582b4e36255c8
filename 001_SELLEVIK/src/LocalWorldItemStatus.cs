/// <summary>
/// Tracks one target's unlock state, its new and open-notice flags and its best score, and saves
/// them as a fixed sequence of ints. Status only moves forward, from LOCKED to OPEN to CLEAR, and
/// reaching OPEN raises both flags, which callers clear with SetNewOff and SetOpenNoticeOff.
/// LoadDataString pops the seven values in the same order GetDataString pushes them, so the two
/// must change together.
/// </summary>
public class LocalWorldItemStatus: LocalBaseData
{

	public enum STATUS
	{
		LOCKED				=	0,		// ロック状態
		OPEN				=	1,		// オープンしている状態
		CLEAR				=	2,		// クリアした状態
	}
	
	public int 				m_nTargetId;					// 対象ID
	public int 				m_nReqTargetId;					// 関連する対象ID
	public STATUS 			m_nStatus;						// 状態
	public bool				m_bIsNew;						// 新着情報
	public bool				m_bIsOpenNotice;				// オープン通知の有無
	public int				m_nHighScore;					// ハイスコア

	/////////////////////////////////////////////////////////////////////
	// メソッド
	/////////////////////////////////////////////////////////////////////
	
	// コンストラクタ
	public LocalWorldItemStatus(int id, int reqId)
	{
		m_nTargetId		=	id;
		m_nReqTargetId	=	reqId;
		m_nStatus		=	STATUS.LOCKED;
		m_bIsNew		=	false;
		m_bIsOpenNotice	=	false;
		m_nHighScore	=	0;
	}

	// ロック状態かどうか
	public bool IsLocked()
	{
		// The checks compare ordinals: a CLEAR item is both open and clear, and only LOCKED or a
		// lower value counts as locked.
		return ((int)m_nStatus <= (int)STATUS.LOCKED);
	}

	// オープンしているかどうか
	public bool IsOpen()
	{
		return ((int)m_nStatus >= (int)STATUS.OPEN);
	}

	// クリアしているかどうか
	public bool IsClear()
	{
		return ((int)m_nStatus >= (int)STATUS.CLEAR);
	}

	// 新着情報かどうか
	public bool IsNew()
	{
		return m_bIsNew;
	}
	
	// 状態を設定
	public bool SetStatus(LocalWorldItemStatus.STATUS status)
	{
		// Only a higher status is accepted, so setting OPEN on a CLEAR item returns false and
		// changes nothing; jumping straight from LOCKED to CLEAR does not raise the new or notice
		// flags.
		if((int)m_nStatus < (int)status)
		{
			m_nStatus = status;
			if(m_nStatus == STATUS.OPEN)	{	m_bIsNew = true;	m_bIsOpenNotice = true;}
			return true;
		}
		return false;
	}

	// 新着情報設定
	public void SetNew()
	{
		m_bIsNew = true;
	}

	// 新着情報を解除
	public void SetNewOff()
	{
		m_bIsNew = false;

	}
	
	// オープン通知を解除
	public void SetOpenNoticeOff()
	{
		m_bIsOpenNotice = false;
	}

	// ハイスコアを更新する
	public bool UpdateScore(int score)
	{
		// ハイスコアを上回ったら
		if(score > m_nHighScore)
		{
			// Reached only for a strictly higher score, so an equal score returns false and leaves
			// the record as it was.
			m_nHighScore = score;
			return true;
		}
		
		return false;
	}
	
	/////////////////////////////////////////////////////////////////////
	// データの書き出し用 Read and Write
	/////////////////////////////////////////////////////////////////////

	// データを出力する
	public void DumpLog()
	{
	}

	// データを文字列から読み込む
	public override bool LoadDataString(string strData)
	{
		SetStringData(strData);
		
		//-------------------------------------------------------
		// ユーザーIDを読み込む
		//-------------------------------------------------------
		m_nId		=		PopInt();
		m_nTargetId	=		PopInt();
		m_nReqTargetId	=	PopInt();
		m_nStatus	=		(STATUS)PopInt();
		// Flags are stored as 1 or 0, and any nonzero value reads back as true.
		m_bIsNew	=		PopInt() != 0;
		m_bIsOpenNotice	=	PopInt() != 0;
		m_nHighScore	=	PopInt();
		
		ResetWork ();	// ワークをクリア
		
		return true;
	}
	
	// データを文字列にして取得
	public override string GetDataString()
	{
		ResetWork ();	// ワークをクリア
		
		//-------------------------------------------------------
		// ユーザーIDを書き込む
		//-------------------------------------------------------
		PushData (m_nId);
		PushData (m_nTargetId);
		PushData (m_nReqTargetId);
		PushData ((int)m_nStatus);
		PushData (m_bIsNew ? 1 : 0);
		PushData (m_bIsOpenNotice ? 1 : 0);
		PushData (m_nHighScore);
		
		return m_oStrData;
	}
}

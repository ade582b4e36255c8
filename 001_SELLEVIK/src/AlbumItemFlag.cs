/// <summary>
/// Stores one target id with a 32-bit flag mask and serializes both through the LocalBaseData push
/// and pop helpers.
/// </summary>
public class AlbumItemFlag : LocalBaseData
{
	// データ定義
	private int m_nTargetId;		// ターゲットの固有ID
	private int m_nFlag;			// ターゲットのフラグ状態

	public AlbumItemFlag()
	{
		m_nTargetId = 0;
		m_nFlag = 0;
	}

	// アイテムのObjectID
	public int TargetId
	{
		get { return m_nTargetId; }
		set { m_nTargetId = value; }
	}
	// フラグ状態
	public int Flag
	{
		get { return m_nFlag; }
		set { m_nFlag = value; }
	}

	// フラグを立てる
	public bool SetFlag(int bit)
	{
		// bit is a shift count. C# masks an int shift to its low five bits, so 1 << bit equals 1
		// << (bit & 31); for GET, bit 2, the mask is 4. Returns false whether or not the bit
		// changed.
		if ((m_nFlag & (1 << bit)) == 0)
		{
			m_nFlag |= (1 << (bit & 31));
		}
		return false;
	}

	// フラグを寝かす
	public bool ResetFlag(int bit)
	{
		if ((m_nFlag & (1 << bit)) != 0)
		{
			m_nFlag &= ~(1 << (bit & 31));
		}
		return false;
	}

	// フラグを見る
	public bool CheckFlag(int bit)
	{
		return ((m_nFlag & (1 << bit)) != 0);
	}

	//------------------------------------------
	public void DumpLog(int id)
	{
	}

	// データの読み込み
	public override bool LoadDataString(string strData)
	{
		// Pops in the same order GetDataString pushes, target id then flag, so the two methods
		// must change together.
		SetStringData(strData);
		// 値の取得
		m_nTargetId = PopInt();
		m_nFlag = PopInt();
		return true;
	}

	// データ文字列を取得
	public override string GetDataString()
	{
		ResetWork();
		PushData(m_nTargetId);
		PushData(m_nFlag);
		return m_oStrData;
	}
}

/// <summary>
/// 所持モンスターパーティーデータ
/// </summary>
public class userMonsterPartyData {

	/// <summary>
	/// パーティーの人数
	/// </summary>
	const int MEMBER_MAX = 4;
	
	/// <summary>
	/// Deck number and four slot ids; the constructor sets all of them to 0, and 0 marks an unset
	/// slot.
	/// </summary>
	private int deckId;
	private int userMonsterId1;
	private int userMonsterId2;
	private int userMonsterId3;
	private int userMonsterId4;
	
	//コンストラクタ
	public userMonsterPartyData() {
		deckId = 0;
		userMonsterId1 = 0;
		userMonsterId2 = 0;
		userMonsterId3 = 0;
		userMonsterId4 = 0;
	}
	
	public int DeckId {
		get {
			return deckId;
		}
		set {
			deckId = value;
		}
	}
	
	public int UserMonsterId1 {
		get {
			return userMonsterId1;
		}
		set {
			userMonsterId1 = value;
		}
	}
	
	public int UserMonsterId2 {
		get {
			return userMonsterId2;
		}
		set {
			userMonsterId2 = value;
		}
	}
	
	public int UserMonsterId3 {
		get {
			return userMonsterId3;
		}
		set {
			userMonsterId3 = value;
		}
	}
	
	public int UserMonsterId4 {
		get {
			return userMonsterId4;
		}
		set {
			userMonsterId4 = value;
		}
	}
	
	/// <summary>
	/// パーティを設定する
	/// </summary>
	/// <param name='umId1'>
	/// プレイヤーのモンスID
	/// 設定しない場合は、0
	/// </param>
	/// <param name='umId2'>
	/// フレンドのモンスID
	/// 設定しない場合は、0
	/// </param>
	/// <param name='umId3'>
	/// フレンドのモンスID
	/// 設定しない場合は、0
	/// </param>
	/// <param name='umId4'>
	/// フレンドのモンスID
	/// 設定しない場合は、0
	/// </param>
	public void SetParty( int umId1, int umId2, int umId3, int umId4 )
	{
		userMonsterId1 = umId1;
		userMonsterId2 = umId2;
		userMonsterId3 = umId3;
		userMonsterId4 = umId4;
	}
	
	public void SetParty( int[] aParty )
	{
		// Copies at most the first four entries. A shorter array clears the missing slots: {7, 9}
		// sets slots 1 and 2 and sets 3 and 4 to 0. Extra entries are ignored, and a null array
		// throws.
		userMonsterId1 = ( aParty.Length >= 1 )? aParty[0] : 0;
		userMonsterId2 = ( aParty.Length >= 2 )? aParty[1] : 0;
		userMonsterId3 = ( aParty.Length >= 3 )? aParty[2] : 0;
		userMonsterId4 = ( aParty.Length >= 4 )? aParty[3] : 0;
	}
	
	/// <summary>
	/// The party's user monster ids, slot by slot (0 for an empty slot).
	/// </summary>
	public int[] GetMonsterIds()
	{
		return new int[] { userMonsterId1, userMonsterId2, userMonsterId3, userMonsterId4 };
	}

	/// <summary>
	/// Resolves each slot's user monster id to its master monster id through the user monster
	/// store. A slot whose lookup returns null gives 0, and the result keeps slot order.
	/// </summary>
	public int[] GetMonsterMasterIds()
	{
		// Sized by MEMBER_MAX, while the four lookups below are written out one by one, so the two
		// must change together.
		int[] monsterIds = new int[MEMBER_MAX];
		userMonsterData data = masterDataManager.Instance.userMonster.getMonsterData( userMonsterId1 );
		monsterIds[0] = ( data != null)? data.MonsterId : 0;
		
		data = masterDataManager.Instance.userMonster.getMonsterData( userMonsterId2 );
		monsterIds[1] = ( data != null)? data.MonsterId : 0;
		
		data = masterDataManager.Instance.userMonster.getMonsterData( userMonsterId3 );
		monsterIds[2] = ( data != null)? data.MonsterId : 0;
		
		data = masterDataManager.Instance.userMonster.getMonsterData( userMonsterId4 );
		monsterIds[3] = ( data != null)? data.MonsterId : 0;
		
		return monsterIds;
	}

	/// <summary>
	/// デバッグ用：マスターデータログ出力
	/// </summary>
	/// <param name="i">出力する回数</param>
	public void DumpLog(int i)
	{
		return ;
	}
}

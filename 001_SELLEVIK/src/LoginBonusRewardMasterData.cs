/// <summary>
/// Describes one login bonus reward: the bonus it belongs to through login_bonus_id, the login
/// count it is tied to, and the asset granted as a category, a value and an amount. It is filled
/// once, by the constructor or by makeInstance from JSON, and exposes read-only getters.
/// </summary>
public class LoginBonusRewardMasterData
{
	// **************************************
	private	int		login_bonus_reward_id = 0;

	/// <summary>
	/// Read from the same loginBonusId and login_bonus_id keys as LoginBonusMasterData's id, so
	/// rewards can be grouped under a bonus by equal values.
	/// </summary>
	private	int		login_bonus_id = 0;

	private	int		login_count = 0;

	private int		asset_category_id = 0;

	private int		asset_value = 0;

	private int		asset_num = 0;

	// **************************************
	private	LoginBonusRewardMasterData(){}

	public LoginBonusRewardMasterData(int _id, int _login_bonus_id, int _count, int _asset_category_id, int _asset_value, int _asset_num)
	{
		this.login_bonus_reward_id = _id;
		this.login_bonus_id = _login_bonus_id;
		this.login_count = _count;
		this.asset_category_id = _asset_category_id;
		this.asset_value = _asset_value;
		this.asset_num = _asset_num;
	}

	// **************************************
	// Getter
	
	public	int		LoginBonusRewardId{ get{ return login_bonus_reward_id; }}
	
	public	int		LoginBonusId{ get{ return login_bonus_id; }}
	
	public	int 	LoginCount{ get{ return login_count; }}

	public	int 	AssetCategoryId{ get{ return asset_category_id; }}

	public	int 	AssetValue{ get{ return asset_value; }}

	public	int 	AssetNum{ get{ return asset_num; }}

	// **************************************

	public static LoginBonusRewardMasterData makeInstance(JSONObject json, bool isFromServer, int i)
	{
		LoginBonusRewardMasterData ret = new LoginBonusRewardMasterData();
		
		// isFromServer picks the camelCase key set, otherwise the snake_case set; the six fields
		// are filled the same way either way.
		if (isFromServer)
		{
			ret.login_bonus_reward_id = json.GetInt("loginBonusRewardId");
			ret.login_bonus_id = json.GetInt("loginBonusId");
			ret.login_count = json.GetInt("loginCount");
			ret.asset_category_id = json.GetInt("assetCategoryId");
			ret.asset_value = json.GetInt("assetValue");
			ret.asset_num = json.GetInt("assetNum");
		}
		else
		{
			ret.login_bonus_reward_id = json.GetInt( "login_bonus_reward_id" );
			ret.login_bonus_id = json.GetInt( "login_bonus_id" );
			ret.login_count = json.GetInt( "login_count" );
			ret.asset_category_id = json.GetInt( "asset_category_id" );
			ret.asset_value = json.GetInt( "asset_value" );
			ret.asset_num = json.GetInt( "asset_num" );
		}
		
		return	ret;
	}
	
	public	void	DumpLog(int i)
	{
	}
}

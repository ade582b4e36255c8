/*
 * Holds one login bonus definition: id, name, raw type value, and open and close times kept as
 * unparsed strings. Instances come from the public constructor or from makeInstance. The fields
 * have getters only, so they do not change afterward.
 */
using System;

public class LoginBonusMasterData
{
	// **************************************
	private	int		login_bonus_id = 0;

	private	string	name = null;

	private	int		type = 0;

	private	string	open_time = null;

	private	string	close_time = null;

	// **************************************
	private	LoginBonusMasterData(){}

	public LoginBonusMasterData(int _id, string _name, int _type, string _open, string _close)
	{
		this.login_bonus_id = _id;
		this.name = _name;
		this.type = _type;
		this.open_time = _open;
		this.close_time = _close;
	}

	// **************************************
	// Getter
	public	int 	LoginBonusId{ get{ return login_bonus_id; }}
	
	public	string	Name{ get{ return name; }}
	
	public	int		Type{ get{ return type; }}
	
	public	string	OpenTime{ get{ return open_time; }}
	
	public	string	CloseTime{ get{ return close_time; }}

	// **************************************

	public enum TYPE
	{
		NONE = 0,
		NORMAL = 1,
		SPECIAL = 2,
	}

	public static LoginBonusMasterData makeInstance(JSONObject json, bool isFromServer, int i)
	{
		// The private constructor is used so the fields can be set one by one from JSON.
		LoginBonusMasterData ret = new LoginBonusMasterData();

		// Server JSON uses camelCase keys such as loginBonusId, while the other source uses
		// snake_case keys such as login_bonus_id; both fill the same fields.
		if (isFromServer)
		{
			ret.login_bonus_id = json.GetInt("loginBonusId");
			ret.name = json.GetString("name");
			ret.type = json.GetInt("type");
			ret.open_time = json.GetString("openTime");
			ret.close_time = json.GetString("closeTime");
		}
		else
		{
			ret.login_bonus_id = json.GetInt( "login_bonus_id" );
			ret.name = json.GetString( "name" );
			ret.type = json.GetInt( "type" );
			ret.open_time = json.GetString( "open_time" );
			ret.close_time = json.GetString( "close_time" );
		}

		return	ret;
	}

	public	void	DumpLog(int i)
	{
	}
}

/// <summary>
/// One step of a world story: the monsters shown, their effects and sounds, the message key and
/// the image.
/// </summary>
public	class	WorldStoryInfo
{
	public	int		priority;
	public	int		monsterId;
	public	int		subMonsterId;
	public	int		effectType;
	public	int		monsterEffectType;
	public	bool	monsterEffectSoundFlg;
	public	bool	effectSoundFlg;
	public	string	messageKey;
	public	int		imgCategoryId;
	public	int		imgId;

	public	WorldStoryInfo( int priority, int monsterId, int subMonsterId, int effectType, int monsterEffectType,
	                        bool monsterEffectSoundFlg, bool effectSoundFlg, string messageKey,
	                        int imgCategoryId, int imgId )
	{
		this.priority				= priority;
		this.monsterId				= monsterId;
		this.subMonsterId			= subMonsterId;
		this.effectType				= effectType;
		this.monsterEffectType		= monsterEffectType;
		this.monsterEffectSoundFlg	= monsterEffectSoundFlg;
		this.effectSoundFlg			= effectSoundFlg;
		this.messageKey				= messageKey;
		this.imgCategoryId			= imgCategoryId;
		this.imgId					= imgId;
	}
}

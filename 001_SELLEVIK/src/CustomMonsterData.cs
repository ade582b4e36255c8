/// <summary>
/// Stats shown for a monster in place of those of its master record and level (as an arena
/// applies its own): tribe, current and highest HP, attack.
/// </summary>
public class CustomMonsterData
{
	public int Tribe { get; private set; }
	public int NowHp { get; private set; }
	public int MaxHp { get; private set; }
	public int Attack { get; private set; }

	public CustomMonsterData(int tribe, int nowHp, int maxHp, int attack)
	{
		Tribe = tribe;
		NowHp = nowHp;
		MaxHp = maxHp;
		Attack = attack;
	}
}

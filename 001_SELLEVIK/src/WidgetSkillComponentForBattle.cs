/// <summary>
/// The battle's monster skill window ("WidgetSkillComponentForBattle" as the battle loads it):
/// WidgetSkillComponentForBattle2 under the name the battle uses.
/// </summary>
public class WidgetSkillComponentForBattle : WidgetSkillComponentForBattle2
{
}

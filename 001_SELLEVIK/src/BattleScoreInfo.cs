/*
 * 戦闘成績情報
 * The battle's score record that BattleData keeps; nothing is written to it yet.
 */
public class BattleScoreInfo
{
}

/// <summary>
/// Tracks one action-skill target-effect step: its sequence state, a float wait value and the index
/// of the targeted unit.
/// </summary>
public class battleSkillTargetData
{
	public _SEQ_ACTION_SKILL_TARGET_EFFECT mSeqActionSkillTargetEffect;
	public float m_fActionSkillTargetEffectWait;
	public int m_actionSkillEffectTargetUnit;

	public enum _SEQ_ACTION_SKILL_TARGET_EFFECT
	{
		_SEQ_ACTION_SKILL_TARGET_EFFECT_INIT=0,		
		_SEQ_ACTION_SKILL_TARGET_EFFECT,            	//スキルターゲットエフェクト
		_SEQ_ACTION_SKILL_TARGET_EFFECT_END,        	//スキルターゲットエフェクト終了
	};
}

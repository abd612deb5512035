using UnityEngine;

/// <summary>
/// Pairs a running skill's instance id with its SkillId.
/// </summary>
public class SkillInstance
{
	/// <summary>
	/// Skill instance Id, PartyRaid, Battleground 스킬중 액티브 실행시킬때 사용하는 변수
	/// </summary>
	public int SkillInstanceId;
	/// <summary>
	/// SkillId
	/// </summary>
	public int	SkillId;
}

/*
 * Turns a monster skill into a delayed, short-lived hit area and records which players it catches.
 * Init stores the skill data and starts the SetCollider coroutine only for skills whose HitTarget
 * is 2. That coroutine adds a trigger collider after the skill's hit delay and disables it about
 * 0.02 seconds later. While the trigger is live, OnTriggerEnter filters objects tagged Player by
 * area type and appends their ids to a list.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class CMonsterSkillObject : MonoBehaviour
{
    MonsterSkill m_skill;
	// 필드몹의 위치 정보를 파악하자.
	PlayerLocation m_location = PlayerLocation.Region;
		
	long m_lnInstanceId = 0;

	/// <summary>
	/// Ids of players caught by this skill object, appended once per qualifying trigger entry.
	/// </summary>
	private List<int> accountheroInstanceIds = new List<int> ();

	/// <summary>
	/// monsterSkill정보, skill object 인스턴스 id, 플레이어의 위치를 받는다.
	/// </summary>
	/// <param name="monsterSkill">Monster skill.</param>
	/// <param name="nSkillIdx">Skill index.</param>
	/// <param name="location">Location.</param>
	/// <param name="lnInstanceId">Skill instance identifier.</param>
	public void Init(MonsterSkill monsterSkill, int nSkillIdx, PlayerLocation location, long lnInstanceId)
    {
		m_skill = monsterSkill;
		m_location = location;
		// 지연 Hit일 경우, coroutine 시작
		if (monsterSkill.HitTarget == 2)
		{
			StartCoroutine("SetCollider");
		}
		m_lnInstanceId = lnInstanceId;
    }

	/// <summary>
	/// 지연 Hit 코루틴
	/// </summary>
	/// <returns>The collider.</returns>
	IEnumerator SetCollider()
	{
        // Area type 1 becomes an upright capsule of the skill's radius, and type 3 becomes a box
        // of Width by Height on the ground plane. Both are 5 units tall and shifted forward by
        // AreaDistance; other types add no collider.
        yield return new WaitForSeconds(m_skill.HitDelay);
        switch (m_skill.AreaType)
        {
            case 1:
                {
                    CapsuleCollider col = gameObject.AddComponent<CapsuleCollider>();
                    col.isTrigger = true;
                    col.height = 5f;
                    col.radius = m_skill.Radius;
                    transform.position = transform.position + transform.forward * m_skill.AreaDistance;
                    break;
                }
            case 3:
                {
                    BoxCollider col = gameObject.AddComponent<BoxCollider>();
                    col.isTrigger = true;
					col.size = new Vector3(m_skill.Width, 5f, m_skill.Height);
                    transform.position = transform.position + transform.forward * m_skill.AreaDistance;
                    break;
                }
        }

        // The hit window lasts roughly one physics step, and a disabled collider raises no further
        // trigger events.
        yield return new WaitForSeconds(0.02f);

        switch (m_skill.AreaType)
        {
            case 2: // 직선
                break;
            case 1:
                {
                    CapsuleCollider col = gameObject.GetComponent<CapsuleCollider>();
                    col.enabled = false;
                    break;
                }
            case 3:
                {
                    BoxCollider col = gameObject.GetComponent<BoxCollider>();
                    col.enabled = false;
                    break;
                }
        }
	}

	/// <summary>
	/// 필드몹의 스킬오브젝트의 충돌체
	/// 피격 대상 
	/// </summary>
	/// <param name="col">Col.</param>
	void OnTriggerEnter(Collider col)
	{
		if (col.CompareTag("Player"))
		{
			Vector3 vdir = col.transform.position;
			// Height is flattened so only horizontal direction counts in the angle test.
			vdir.y = transform.position.y;

			switch (m_skill.AreaType)
			{
				case 1:
					{
						// Vector3.Angle returns 0 to 180 degrees from forward, so Angle acts as a
						// half-width: Angle 60 accepts players within a 120 degree sector.
						if (Vector3.Angle(transform.forward, vdir - transform.position) < m_skill.Angle)
						{
							accountheroInstanceIds.Add (col.GetComponent<CPlayerObject> ().Id);
						}
                        return;
					}
				case 3: // 사각형
					accountheroInstanceIds.Add (col.GetComponent<CPlayerObject> ().Id);
					break;
			}
		}
	}
}

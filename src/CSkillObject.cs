/*
 * Finds which monsters and heroes a hero skill hits and reports them through
 * InGameController.SendPlayerSkillHitEvent. Init stores the attacker, the skill and the attack
 * number. A skill with HitTarget 2 runs SetCollider: after the skill's HitDelay it adds a trigger
 * shaped by the area type and lets OnTriggerEnter collect ids for 0.05 seconds. It then disables
 * the trigger and sends the collected ids. Any other HitTarget sends an empty hit right away.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class CSkillObject : MonoBehaviour
{   
    #region private field   
    //스킬정보, 몬스터가 스킬을 사용하는지 에 대한 정보
    private HeroSkill m_skill = null;
    private int m_nAttackNo = 0;
    private int m_nAttackerId = 0;

    //Send Hit무리 보낼 리스트 (몬스터, 히어로)
    List<long> monsterInstanceId = new List<long>();
    List<int> heroInstanceId = new List<int>();
    #endregion

    /// <summary>
    /// Passed on unchanged as the last argument of every hit event this object sends.
    /// </summary>
    private bool m_bSendType = true;
    #region property
    #endregion

    #region constructor	
    #endregion

    #region public methods
    public void Init(int nAttackerId, HeroSkill heroskill, int nSkillIdx, bool bSendType = true)
    {
        this.m_skill = heroskill;
        this.m_nAttackNo = nSkillIdx;
        this.m_nAttackerId = nAttackerId;
        m_bSendType = bSendType;

        // Only HitTarget 2 waits for collisions. Other values report at once with empty monster
        // and hero arrays.
        if (heroskill.HitTarget == 2)
            StartCoroutine("SetCollider");
        else
        {
            //몬스터 신경 안쓰는 스킬
            long[] a = new long[0];
            int[] b = new int[0];
            InGameController.Inst.SendPlayerSkillHitEvent(m_nAttackerId, a, m_nAttackNo, b, m_bSendType);
        }
    }

	/// <summary>
	/// 스킬 충돌체 세팅 (거리, 각도, 넓이등등 분석)
	/// </summary>
	/// <returns>The collider.</returns>
	private IEnumerator SetCollider()
    {
        yield return new WaitForSeconds(m_skill.HitDelay);

        switch (m_skill.AreaType)
        {
            // A sector uses an upright capsule 5 units tall with the skill's radius. The object is
            // pushed forward by AreaDistance so the shape sits in front of the caster. The angle
            // limit is applied later, in OnTriggerEnter.
            case (byte)HeroSkillAreaType.Sector://범위 부채
                CapsuleCollider a = gameObject.AddComponent<CapsuleCollider>();
                a.isTrigger = true;
                a.height = 5.0f;
                a.radius = m_skill.Radius;
                transform.position += transform.forward * m_skill.AreaDistance;
                break;
            // A rectangle is a box Width wide, 5 tall and Height deep, shifted forward in the same
            // way.
            case (byte)HeroSkillAreaType.Rectangle://범위 네모
                BoxCollider b = gameObject.AddComponent<BoxCollider>();
                b.isTrigger = true;
                Vector3 size = new Vector3(m_skill.Width, 5.0f, m_skill.Height);
                b.size = size;
                transform.position += transform.forward * m_skill.AreaDistance;
                break;
        }
		// 잠시후에 Collider 비활성화
        yield return new WaitForSeconds(0.05f);
        // Circular adds no collider in the step above, so there is nothing to disable here.
        switch (m_skill.AreaType)
        {
            case (byte)HeroSkillAreaType.Circular://범위 원
                break;
            case (byte)HeroSkillAreaType.Sector://범위 부채
                CapsuleCollider a = gameObject.GetComponent<CapsuleCollider>();
                a.enabled = false;
                break;
            case (byte)HeroSkillAreaType.Rectangle://범위 네모
                BoxCollider b = gameObject.GetComponent<BoxCollider>();
                b.enabled = false;
                break;
        }
        //여러개 히트 할 경우 리스트에 누적 될 경우가 있어서 배열에 따로보냄
        long[] monsterArr = new long[monsterInstanceId.Count];
        monsterInstanceId.CopyTo(monsterArr);

        int[] heroArr = new int[heroInstanceId.Count];
        heroInstanceId.CopyTo(heroArr);

        // This is the only send on the collider path, made after the trigger has been disabled.
        InGameController.Inst.SendPlayerSkillHitEvent(m_nAttackerId, monsterArr, m_nAttackNo, heroArr, m_bSendType);
    }

    #endregion

    #region event handler
    /// <summary>
    /// 히트하면 몬스터 리스트뽑기
    /// 범위체크
    /// </summary>
    /// <param name="col"></param>
    private void OnTriggerEnter(Collider col)
    {
        // Only colliders tagged Mob go through the area checks. A Mob without a CMonsterObject is
        // treated as a hero and recorded by its AccountHeroId.
        if (col.CompareTag("Mob"))
        {
            Vector3 v = col.transform.position;
            v.y = transform.position.y;
            CMonsterObject m_monster = col.GetComponent<CMonsterObject>();
            switch (m_skill.AreaType)
            {
                case (byte)HeroSkillAreaType.Sector: //범위 부채
                    // The target position is first flattened to the skill's height, so the cone
                    // test is horizontal. For example, an Angle of 45 accepts targets up to 45
                    // degrees either side of forward, a 90-degree cone.
                    if (Vector3.Angle(transform.forward, v - transform.position) < m_skill.Angle)
                    {
                        if (m_monster != null)
                        {
                            monsterInstanceId.Add(m_monster.InstanceId);
                        }
                        else
                        {//몬스터 처치가 아닌 히어로 Hit.
                            CPlayerObject otherhero = col.GetComponent<CPlayerObject>();
                            heroInstanceId.Add(otherhero.AccountHeroData.AccountHeroId);
                        }
                    }
                    break;
                case (byte)HeroSkillAreaType.Rectangle://범위 네모
                    if (m_monster != null)
                    {
                        monsterInstanceId.Add(m_monster.InstanceId);
                    }
                    else
                    {//몬스터 처치가 아닌 히어로 Hit.
                        CPlayerObject otherhero = col.GetComponent<CPlayerObject>();
                        heroInstanceId.Add(otherhero.AccountHeroData.AccountHeroId);
                    }
                    break;
            }
        }
        // Apart from the tag and area checks, any player object marked as attacked by a hero adds
        // its m_nAttackerId to the hero list.
        if (col.GetComponent<CPlayerObject>() != null)
        {//PVP 소환수 체크
            if (col.GetComponent<CPlayerObject>().m_bIsAttackByHero)
            {
                heroInstanceId.Add(col.GetComponent<CPlayerObject>().m_nAttackerId);
            }
        }
    }
    #endregion
    #region private methods

    #endregion
}

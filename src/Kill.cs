/*
 * Records the server's hero-hit events for one attack and the extra damage each hit hero takes
 * afterwards. Each hit is stored in one of two lists, chosen by whether it came from the first
 * attack or a later one. Later lookups match nodes by the hit hero's account id. The
 * m_bFirstAttackComplate flag decides whether the first list still counts.
 */
using UnityEngine;
using System.Collections.Generic;
using LitJson;

using ClientCommon;
using ClientCommon.PacketData;
using ClientCommon.ServerEventBody;

/// <summary>
/// Pairs a hit event with damage added to it later through AttackInfo.AddDamage.
/// </summary>
public class AttackInfoNode
{
	public SEBHeroHitEventBody m_body = null;
	public int nAddDamage = 0;

	public AttackInfoNode( SEBHeroHitEventBody body)
	{
		m_body = body;
	}
}

public class AttackInfo : MonoBehaviour
{
    public int m_nAttackNo = 0;
    public int m_nSkillID = 0;
    public Vector3 m_vecTargetPosition = new Vector3();
    public float m_fRotateY = 0;
	/// <summary>
	/// Once true, AddDamage and GetUserIdCount skip HeroHitEventBody1, but RemoveAttackInfoUserId
	/// still clears both lists.
	/// </summary>
	public bool m_bFirstAttackComplate = false;
	public List<AttackInfoNode> HeroHitEventBody1 = new List<AttackInfoNode>();
	public List<AttackInfoNode> HeroHitEventBody2 = new List<AttackInfoNode>();

    public AttackInfo(int nAttackNo, int nSkillId, Vector3 vecTargetPosition, float fRotateY)
    {
        m_nAttackNo = nAttackNo;
        m_nSkillID = nSkillId;
        m_vecTargetPosition = vecTargetPosition;
        m_fRotateY = fRotateY;
    }

	public void AddAttackInfoNode( SEBHeroHitEventBody body, bool bFirstAttack )
	{
		if ( bFirstAttack )
		{
			HeroHitEventBody1.Add (new AttackInfoNode(body));
		}
		else
		{
			HeroHitEventBody2.Add (new AttackInfoNode(body));
		}
	}

	/// <summary>
	/// Adds nDamage to every node with a matching id. A hero listed twice in one list gets the
	/// damage twice.
	/// </summary>
	public void AddDamage(int nAccountId,int nDamage)
	{
		if ( !m_bFirstAttackComplate)
			AddDamage (HeroHitEventBody1, nAccountId, nDamage );
		AddDamage (HeroHitEventBody2, nAccountId, nDamage );
	}

	private void AddDamage(List<AttackInfoNode> list, int nAccountId, int nDamage)
	{
		foreach ( AttackInfoNode node in list)
		{
			if ( node.m_body.accountHeroId == nAccountId)
			{
				node.nAddDamage += nDamage;
			}
		}
	}

	private bool IsUserIdExist(List<AttackInfoNode> list,int nAccountId)
	{
		foreach ( AttackInfoNode node in list)
		{
			if ( node.m_body.accountHeroId == nAccountId)
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Counts how many lists hold the id, from 0 to 2, not how many nodes. For example, one entry
	/// in list 1 and three in list 2, with the first attack not complete, gives 2.
	/// </summary>
	public int GetUserIdCount( int nAccountId)
	{
		int nCnt = 0;
		if ( !m_bFirstAttackComplate)
		{
			if ( IsUserIdExist(HeroHitEventBody1,nAccountId)) nCnt++;
		}

		if ( IsUserIdExist( HeroHitEventBody2,nAccountId))
			nCnt++;

		return nCnt;
	}

	private void RemoveHeroHitEventBody(List<AttackInfoNode> list,int nAccountId)
	{
		// Walking backwards keeps the indexes of unvisited items valid after each RemoveAt.
		for ( int i = list.Count - 1; i >= 0; i-- )
		{
			if ( list[i].m_body.accountHeroId == nAccountId)
			{
				list.RemoveAt( i );
			}
		}
	}

	public void RemoveAttackInfoUserId( int nAccountId)
	{
		RemoveHeroHitEventBody (HeroHitEventBody1, nAccountId);
		RemoveHeroHitEventBody (HeroHitEventBody2, nAccountId);
	}
}

/*
 * Monster whose Start, after the base setup, makes the scene object named Player both its owner
 * and its target and caches the ExpDungeonView's controller.
 */
using UnityEngine;

public class CExpDungeonMonsterObject : CMonsterObject
{
	private ExpDungeonController m_expDungeonController;

	protected override void Start()
	{
		base.Start();

		m_trnfOwner = GameObject.Find("Player").transform;
		m_expDungeonController = (ExpDungeonController) FindObjectOfType<ExpDungeonView>().Controller;

		m_ownerShip = Ownership.Target;
		m_trnfTarget = m_trnfOwner;
	}

    void SetTargetPlayer()
    {
		m_trnfTarget = m_trnfOwner;
    }
}

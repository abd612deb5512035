/*
 * Drives a cursed-dock monster that chases the escorted NPC and attacks it once in range. Start
 * finds the NPC control in the scene and makes it the target. Update then either steers the
 * NavMesh agent toward the NPC, reporting position through the shared CursedDockController at most
 * every quarter second, or stops and starts the AttackSequence coroutine.
 */
using UnityEngine;
using ClientCommon.ClientEventBody;
using ClientCommon.ServerEventBody;
using ClientCommon;
using System;

public class CCursedDockMonsterObject : CMonsterObject
{
    Transform m_trnfTargetNpc;
    Transform m_trnfMainPlayer;
    /// <summary>
    /// Party master id from the controller, written when battle-start monsters are created and when
    /// the master changes; both setters write this same field.
    /// </summary>
    int m_nPartyMasterId;
    bool m_bMain;
    CursedDockController m_cursedDockController;

    public CCursedDockMonsterObject()
    {

    }

    public void SetPartyMasterId(int nPartyMasterId)
    {
        m_nPartyMasterId = nPartyMasterId;
    }

    protected override void Start()
    {
        base.Start();
        // Needs a CCursedDockNpcControl in the scene: with none, FindObjectOfType returns null and
        // reading transform throws.
        m_trnfTargetNpc = UnityEngine.Object.FindObjectOfType<CCursedDockNpcControl>().transform;
        m_cursedDockController = CursedDockController.Inst;
        m_trnfTarget = m_trnfTargetNpc;
    }

    public void SetMasterId(int nMasterId)
    {
        m_nPartyMasterId = nMasterId;
    }

    void Update()
    {
        // Stunned or dead monsters, or a missing target, do nothing this frame.
        if (m_bCC || m_bDead || m_trnfTargetNpc == null)
            return;

        switch (m_ownerShip)
        {
            case Ownership.Target:
                {
                    Vector3 vecTargetPos = new Vector3(m_trnfTargetNpc.position.x, 0, m_trnfTargetNpc.position.z);
                    Vector3 vecMonsterPos = new Vector3(transform.position.x, 0, transform.position.z);

                    // Distance is compared squared on the XZ plane against AttackRange minus 0.5;
                    // with AttackRange 3 the monster keeps chasing while the squared distance
                    // exceeds 2.5² = 6.25.
                    if ((vecTargetPos - vecMonsterPos).sqrMagnitude > Mathf.Pow(m_monster.AttackRange - 0.5f, 2))
                    {
                        m_nav.SetDestination(m_trnfTargetNpc.position);

                        if (Running == false)
                            Running = true;

                        // Throttles movement reports to at most one per 0.25 seconds of game time.
                        if (m_fmoveTime + 0.25f < Time.time)
                        {
                            if (m_cursedDockController != null)
                            {
                                m_cursedDockController.SendMonsterMovementEvent(InstanceId, transform.position, transform.eulerAngles.y);
                            }
                            m_fmoveTime = Time.time;
                        }
                    }
                    else
                    {
                        if (m_bAttack == false)
                        {
                            StartCoroutine("AttackSequence");
                            m_bInAttack = true;
                            Running = false;
                            // Setting the destination to the current position halts the agent in
                            // place while the attack runs.
                            m_nav.SetDestination(transform.position);
                        }
                    }
                    break;
                }
            case Ownership.Subordination:
                break;
        }
    }

    void PlayerTargetDead()
    {
        StopCoroutine("AttackSequence");
        m_bInAttack = true;
    }
}

/*
 * Moves the escorted NPC along the configured cursed-dock waypoints as a small state machine and
 * mirrors that movement to other clients. Only the party master drives the route. StartMove
 * advances the waypoint index and sets a NavMesh destination, and Update reports position every
 * 0.1 seconds while moving. The controller puts the NPC into Wait when a battle starts, and it
 * resumes once the controller reports no monsters. Other clients follow through UpdatePosition,
 * fed by received move events.
 */
using UnityEngine;
using UnityEngine.AI;
using System;
using ClientCommon;
using ClientCommon.ClientEventBody;
using ClientCommon.ServerEventBody;

public class CCursedDockNpcControl : MonoBehaviour
{
    NavMeshAgent m_nav;
    Animator m_ani;
    public enum NpcState
    {
        None,
        Move,
        Wait,
        Moved,
        LastMove
    }

    CursedDock m_cursedDock;
    NpcState m_state;
    /// <summary>
    /// Starts at -1 so the first StartMove targets waypoint 0; non-master clients advance it
    /// through the public property to stay in step with the master.
    /// </summary>
    int m_nNowWaypointIdx = -1;

    public int NowWayPointIdx
    {
        get { return m_nNowWaypointIdx; }
        set { m_nNowWaypointIdx = value; }
    }

    CursedDockNpc m_npc;
    bool m_bDead;
    int m_nMonsterCount;
    int m_nMaxHp;
    int m_nHp;
    float m_fmoveTime;

    public int Hp
    {
        get { return m_nHp; }
    }

    bool m_bMonsterAllDead = true;

    void Start()
    {
        m_nav = GetComponent<NavMeshAgent>();
        m_ani = GetComponent<Animator>();
        m_npc = Config.instance.CursedDock.CursedDockNpc;
        m_nHp = m_nMaxHp = m_npc.MaxHp;
        m_cursedDock = Config.instance.CursedDock;
    }

    void Update()
    {
        switch (m_state)
        {
            case NpcState.None:
                break;
            case NpcState.Move:
                // Move and LastMove both throttle position reports to one per 0.1 seconds of game
                // time.
                if (m_fmoveTime + 0.1f < Time.time)
                {
                    CursedDockController.Inst.SendCursedDockNpcMoveEvent(transform.position, transform.eulerAngles.y);

                    m_fmoveTime = Time.time;
                }
                break;
            case NpcState.Wait:
                // Polled every frame; once the controller reports zero monsters, the NPC heads for
                // the next waypoint.
                if (CursedDockController.Inst.MonstersCount() == 0)
                {
                    StartMove();
                }
                break;
            case NpcState.LastMove:
                if (m_fmoveTime + 0.1f < Time.time)
                {
                    CursedDockController.Inst.SendCursedDockNpcMoveEvent(transform.position, transform.eulerAngles.y);

                    m_fmoveTime = Time.time;
                }
                // The final stop triggers once the agent is within its stopping distance of the
                // path end.
                if (!m_nav.pathPending && m_nav.remainingDistance <= m_nav.stoppingDistance)
                {
                    // One more report is sent at the stop, so the last position sent is the end
                    // point rather than one up to 0.1 seconds old.
                    CursedDockController.Inst.SendCursedDockNpcMoveEvent(transform.position, transform.eulerAngles.y);
                    StopMove();
                }
                break;
            case NpcState.Moved:
                if (Vector3.SqrMagnitude(transform.position - m_nav.destination) < 0.1f)
                {
                }
                break;
        }
    }

    void MonsterGenerated()
    {
        m_bMonsterAllDead = false;
        m_nav.ResetPath();
        m_ani.SetBool("run", false);
    }

    void MonsterClear()
    {
        m_bMonsterAllDead = true;
        m_ani.SetBool("run", true);
    }

    public void StartMove()
    {
        // Only the client whose player is the party master moves the NPC; the others return
        // without changing the index.
        if (CursedDockController.Inst.PlayerId != CursedDockController.Inst.MasterId)
            return;

        m_nNowWaypointIdx++;

        // With 3 waypoints, indexes 0 to 2 go to waypoints, index 3 goes to the end position in
        // LastMove, and from 4 on the call returns, though the index stays incremented.
        if (m_cursedDock.CursedDockWayPointList.Count < m_nNowWaypointIdx)
            return;

        if (m_cursedDock.CursedDockWayPointList.Count == m_nNowWaypointIdx)
        {
            m_state = NpcState.LastMove;
            m_ani.SetBool("run", true);
            Vector3 vectorEndPosition = new Vector3(m_cursedDock.EndXPosition, m_cursedDock.EndYPosition, m_cursedDock.EndZPosition);
            m_nav.SetDestination(vectorEndPosition);
        }
        else
        {
            m_ani.SetBool("run", true);
            CursedDockWayPoint cursedDockWayPoint = m_cursedDock.CursedDockWayPointList[m_nNowWaypointIdx];
            Vector3 vectorWayPoint = new Vector3(cursedDockWayPoint.XPosition, cursedDockWayPoint.YPosition, cursedDockWayPoint.ZPosition);
            m_nav.SetDestination(vectorWayPoint);
            m_state = NpcState.Move;
        }
    }

    public void StopMove()
    {
        // Wait is where Update polls for the monster count to reach zero before calling StartMove
        // again.
        m_state = NpcState.Wait;
        m_ani.SetBool("run", false);
        m_nav.ResetPath();
    }

    public void AddDamage()
    {
        // Called by the controller when reported HP reaches zero; it only retags the object and
        // plays the death animation.
        tag = "Dead";
        m_ani.SetTrigger("dead");
    }

    public void UpdatePosition(Vector3 Vec3Position, float fRotationY)
    {
        // Received positions become NavMesh destinations, so the agent walks there with the run
        // animation rather than snapping, while the Y rotation is applied directly.
        if(m_ani.GetBool("run") == false)
        {
            m_ani.SetBool("run", true);
        }
        m_nav.SetDestination(Vec3Position);
        Vector3 m_rotate = transform.eulerAngles;
        m_rotate.y = fRotationY;
        transform.eulerAngles = m_rotate;
    }
}

/*
 * Base MonoBehaviour for actors moving on a NavMesh. It keeps an Idle, Move and Attack state in
 * step with the Animator's "run" flag. UpdatePosition sets the agent's destination and enters
 * Move. Update drops back to Idle once the agent has stopped and the animator is in a Move- or
 * Ride-tagged state. UpdateAttack enters Attack, sets the yaw and fires one of four attack
 * triggers. Subclasses supply damage, healing, abnormal-state, skill and removal behaviour through
 * the abstract members.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;

/// <summary>
/// Pairs an AbnormalState with the long instance id that AddAbnormalState and RemoveAbnormalState
/// take.
/// </summary>
public class AbnormalStateInstance
{
    public long AbnormalStateInstanceId;
    public AbnormalState abnormalStateInstance;
}

public abstract class CObject : MonoBehaviour
{
    public delegate void MoveStateChangedDelegate( bool flag );
    public event MoveStateChangedDelegate OnMoveStateChanged;
    /// <summary>
    /// The getter reads m_ani directly, so it needs an Animator that has already been fetched. The
    /// setter looks one up lazily and does nothing when the object has none. The bool is only
    /// written when it changes, but OnMoveStateChanged fires on every set, including a repeated
    /// value.
    /// </summary>
    public bool Running
    {
        get
        {
            return m_ani.GetBool( "run" );
        }
        set
        {
            if( m_ani == null )
            {
                m_ani = GetComponent<Animator>();
            }
            if( m_ani == null )
            {
                return;
            }
            if( m_ani.GetBool( "run" ) == !value )
            {
                m_ani.SetBool( "run", value );
            }

            if( OnMoveStateChanged != null )
            {
                OnMoveStateChanged( value );
            }
        }
    }

    protected Animator m_ani;
    protected NavMeshAgent m_nav;
    protected ActorState m_state;
    protected TextMesh m_hpText;
    protected List<AbnormalStateInstance> m_listAbnormalState = new List<AbnormalStateInstance>();
    protected bool m_bDead;

    public abstract void PlayDeadSound();
    public abstract void UpdateSkill( float fRotationY, int nSkillId, Vector3 targetPosition );
    public abstract void RemoveObject();
    public abstract void AddDamage( int nDmg, int nCharIdx = 0, int nWeaponIdx = 0 );
    public abstract void AddHp( int nHeal );
    public abstract void AddSkillDamage( int nDmg );
    public abstract void AddAbnormalState( AbnormalState abnormalState, long lnAbnormalStateInstanceId, int nSkillLevel, int nSkillId, int attackerid = 0 );
    public abstract void RemoveAbnormalState( long lnAbnormalStateInstanceId, object body = null );
    public abstract void SetPositionByForce( Vector3 position, float fRotationY = -1.0f );
    public abstract bool SetDestination( Vector3 position );

    protected virtual void Start()
    {
        m_nav = GetComponent<NavMeshAgent>();
        m_ani = GetComponent<Animator>();

        // Objects without an "HpText" child leave m_hpText null.
        if( transform.Find( "HpText" ) == null )
        {
            return;
        }
        m_hpText = transform.Find( "HpText" ).GetComponent<TextMesh>();
    }

    void Update()
    {
        switch( m_state )
        {
            case ActorState.Idle:
                {

                }
                break;
            case ActorState.Move:
                {
                    // Leaving Move needs both a stopped agent and a Move- or Ride-tagged state. A
                    // stop that happens during a transition is picked up on a later frame.
                    if( m_nav.velocity.magnitude <= 0 )
                    {
                        if( m_ani.GetCurrentAnimatorStateInfo( 0 ).IsTag( "Move" ) || m_ani.GetCurrentAnimatorStateInfo( 0 ).IsTag( "Ride" ) )
                        {
                            Running = false;
                            m_state = ActorState.Idle;
                        }
                    }
                }
                break;
            case ActorState.Attack:
                {

                }
                break;
            default:
                break;
        }
    }

    public void UpdatePosition( Vector3 position )
    {
        // Unity's overloaded == makes this true for a destroyed component, so position updates for
        // a removed actor are ignored.
        if( this == null )
        {
            return;
        }

        if( m_nav == null || m_ani == null )
        {
            m_nav = GetComponent<NavMeshAgent>();
            m_ani = GetComponent<Animator>();
        }
        // Running is switched on only when the actor is not already moving and the target differs
        // from its position. A repeated update while moving just retargets the agent.
        if( m_state != ActorState.Move
            && transform.position != position )
        {
            Running = true;
            m_state = ActorState.Move;
        }

        m_nav.destination = position;
    }

    public void UpdateAttack( int nAttackNo, float fRotationY )
    {
        m_state = ActorState.Attack;

        Vector3 eAngle = transform.eulerAngles;
        eAngle.y = fRotationY;
        transform.eulerAngles = eAngle;

        if( m_ani == null )
        {
            m_ani = GetComponent<Animator>();
        }
        m_ani.SetBool( "run", false );

        // Values 0 to 3 map to attack1 to attack4. Any other number leaves the actor in Attack
        // with run cleared but starts no animation.
        switch( nAttackNo )
        {
            case 0:
                m_ani.SetTrigger( "attack1" );
                break;
            case 1:
                m_ani.SetTrigger( "attack2" );
                break;
            case 2:
                m_ani.SetTrigger( "attack3" );
                break;
            case 3:
                m_ani.SetTrigger( "attack4" );
                break;
            default:
                break;
        }
    }
}

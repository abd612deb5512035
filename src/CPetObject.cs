/*
 * Drives a pet that follows its owner on the NavMesh and can be ridden. SetOwner must come first:
 * it links the owner, copies the owner's agent speed and subscribes to speed changes, which Kill
 * removes. While not riding, Update re-paths toward the owner at most every 0.25 seconds.
 * StartRiding turns the agent off and parents the pet under the owner's skin transform, and
 * EndRiding undoes both.
 */
using UnityEngine;
using UnityEngine.AI;

public class CPetObject : MonoBehaviour, IRidingObject
{
	/// <summary>
	/// 펫의 Animator
	/// </summary>
	Animator m_animator;

    /// <summary>
    /// 펫의 NabMesh Agent
    /// </summary>
    NavMeshAgent m_nav;

    public NavMeshAgent NavAgent { get { return m_nav; } }

	/// <summary>
	/// 펫의 주인
	/// </summary>
	CPlayerObject m_ownerPlayer;
	float m_flUpdateTime = 0.0f;

    bool m_bSpeed;
    Vector3 m_vecOriginScale = Vector3.one;

	public bool IsRiding { get; private set; }

	public Transform RidePositionTransform { get; private set; }

	public Vector3 Position 
	{
		get { 
			return transform.position;
		}
		// The agent is switched off around the assignment so the move is a direct teleport and the
		// agent resumes from the new point.
		set {
            m_nav.enabled = false;
			transform.position = value; 
            m_nav.enabled = true;
        }
	}

    void Awake()
    {
		RidePositionTransform = transform.Find ("Bip01/pos_Ride");
		m_animator = GetComponent<Animator> ();
		m_nav = GetComponent<NavMeshAgent> ();
		m_nav.stoppingDistance = 3;
        m_vecOriginScale = transform.localScale;
    }

    void Update()
    {
        if (m_flUpdateTime < Time.time && !IsRiding && m_ownerPlayer != null)
        {
            float flDis = (m_ownerPlayer.transform.position - transform.position).sqrMagnitude;
            // Squared distances avoid a square root: 12.25 is 3.5 units and 36 is 6 units. A pet 5
            // units away (25) follows at normal speed, while one 7 units away (49) also sets the
            // boost flag; inside 3.5 units the flag keeps its last value.
            if (flDis > 12.25f)
            {
                m_nav.SetDestination(m_ownerPlayer.transform.position);
                SetRunningAnimation(true);

                if (flDis > 36.0f)
                {
                    m_bSpeed = true;
                }
                else
                {
                    m_bSpeed = false;
                }
            }
            else
            {
                SetRunningAnimation(false);
            }
            m_flUpdateTime = Time.time + 0.25f;
        }

        // Speed rises by one unit per second while boosting until it passes 10, and otherwise
        // decays by one per second to just under 6.
        if (m_bSpeed && m_nav.speed <= 10.0f)
        {
            m_nav.speed += Time.deltaTime;
        }
        else if (m_nav.speed >= 6.0f)
        {
            m_nav.speed -= Time.deltaTime;
        }
    }

	public void SetOwner(CPlayerObject owner)
	{
		if (RidePositionTransform == null)
		{
			RidePositionTransform = transform.Find ("Bip01/pos_Ride");
		}

		m_ownerPlayer = owner;
		m_nav.speed = m_ownerPlayer.GetComponent<NavMeshAgent> ().speed;

		m_ownerPlayer.OnChangedMoveSpeed += ChangeMoveSpeed;
    }

	public void StartRiding()
	{
		IsRiding = true;
		m_nav.enabled = false;
		m_ownerPlayer.OnMoveStateChanged += SetRunningAnimation;

		if (RidePositionTransform == null)
		{
			RidePositionTransform = transform.Find ("Bip01/pos_Ride");
		}

		// Rotation is copied before parenting so the pet faces the owner's way, then it sits at
		// the skin transform's origin and mirrors the owner's current run state.
		transform.localEulerAngles = m_ownerPlayer.transform.localEulerAngles;
		transform.SetParent (m_ownerPlayer.SkinTransform);
		transform.localPosition = Vector3.zero;
		SetRunningAnimation (m_ownerPlayer.GetComponent<Animator>().GetBool("run"));

		// 광산 채취 어빌리티 보유시 잠자는 채취 상태인데, 펫을 탔을 때 이를 제거해주고, 애니메이션이 이상하지 않도록 한다.
		if (InGameController.Inst.Location == PlayerLocation.GouthanMine)
		{
			m_ownerPlayer.SleepCollect ();
		}
	}

	public void EndRiding()
	{
		int nPetId;
		// The pet id is the second underscore-separated part of the object name minus its first
		// three characters, so a second part abc42 gives 42; a failed parse leaves 0.
		int.TryParse (transform.name.Split ('_')[1].Substring(3), out nPetId);
		IsRiding = false;
		m_nav.enabled = true;
		transform.SetParent (null);
		m_ownerPlayer.OnMoveStateChanged -= SetRunningAnimation;

        int nPetPhaseId = Config.instance.PetList.Find(p => p.PetId == nPetId).PetPhase.PhaseId;

		// 광산 채취 어빌리티 보유시 잠자는 채취 상태이게끔 재처리한다.
		if (InGameController.Inst.Location == PlayerLocation.GouthanMine)
		{
			m_ownerPlayer.AwakeCollect ();
		}
	}

	public void SetRunningAnimation(bool flag)
	{
		m_animator.SetBool ("run", flag);
	}

    public void Kill()
    {
		if (IsRiding)
		{
			EndRiding ();
		}

		m_ownerPlayer.OnChangedMoveSpeed -= ChangeMoveSpeed;

        Destroy(gameObject);
    }
	void ChangeMoveSpeed(float moveSpeed)
	{
		m_nav.speed = moveSpeed;
	}

    public void ChangeScale(float fScale)
    {
        // Scale is relative to the scale captured in Awake, so calls do not compound:
        // ChangeScale(2) then ChangeScale(1) restores the original.
        transform.localScale = m_vecOriginScale * fScale;
    }
}

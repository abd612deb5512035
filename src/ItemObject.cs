/*
 * Animates a dropped item flying into the player who picks it up, then raises an acquisition event
 * and returns everything to the object pool. SetDropObject must run first: it stores the drop and
 * the InGame view used for pooling, and for drops of type 3 it spawns scattered gold pieces. Init
 * names the collecting object and starts the flight. FixedUpdate pulls the item, or each gold
 * piece, toward that object and finishes once they are within 0.5 units. Kill resets the state so
 * the pooled object can be reused.
 */
using System;
using UnityEngine;
using UnityEngine.AI;
using System.Collections.Generic;

public class ItemObject : MonoBehaviour {
    #region Field
	private const string GoldPartObjectKey = "DropItem/Item_3_001";

    private DropObject m_dropObject;
    private CPlayerObject m_targetPlayer;

    private InGame m_inGame;

    private bool m_bMove = false;

    private GameObject m_gmObj;

    /// <summary>
    /// The Lerp fraction used for the pull. It grows every fixed step, so the item closes in faster
    /// over time.
    /// </summary>
    private float m_fAccelTime = 0;
    private bool m_bInitialized = false;
    
    /// <summary>
    /// Mirrors the drop's gold every fixed step, or holds -1 once no drop is set.
    /// </summary>
    public float gold;

    Vector3 m_velocity = new Vector3();
    private Transform m_trnfEffect;
    private List<Transform> m_goldList = new List<Transform> ();

    #endregion

    #region Property
    public DropObject Dropobject {
        get { return this.m_dropObject; }
    }
    public Vector3 Velocity {
        get { return m_velocity; }
    }

    #endregion

    #region Public Delegate
    public delegate void PlayerItemAcquired(DropObject dropObject);
    public event PlayerItemAcquired OnItemAcquired;
    #endregion
    #region MonoBehavior

	void Start()
	{
        NavMeshHit hit;
        // Snaps the item onto the Walkable NavMesh if a point lies within 3 units.
        if (NavMesh.SamplePosition(transform.position, out hit, 3, 1 << LayerMask.NameToLayer("Walkable"))) {
            transform.position = hit.position;
        }
	}
    #endregion

    #region Public Method 
    /// <summary>
    /// 아이템 정보 Setting
    /// </summary>
    /// <param name="dropObject"></param>
	public void SetDropObject( DropObject dropObject, Transform trnfDropEffect = null )
    {
        m_inGame = (InGame) InGameController.Inst.ControlledView;

        m_dropObject = dropObject;
		m_trnfEffect = trnfDropEffect;

        m_fAccelTime = 0;

        if (m_dropObject.type == 3)
        {
            // Integer Random.Range leaves out its upper bound, so 5 to 8 gold pieces are spawned.
            // Each is offset by up to 0.7 units on x and z.
            int iRandomCount = UnityEngine.Random.Range( 5, 9 );
            m_goldList = new List<Transform>();
            for (int i = 0; i < iRandomCount; i++)
            {
                Vector3 decideStartPos = this.transform.position;
                decideStartPos.x += UnityEngine.Random.Range( -0.7f, 0.7f );
                decideStartPos.z += UnityEngine.Random.Range( -0.7f, 0.7f );
                m_goldList.Add( m_inGame.PopObjectInPoolResources( GoldPartObjectKey, decideStartPos, Quaternion.identity, 0f ) );
            }
        }

    }

    /// <summary>
    /// 날라가기 시작
    /// </summary>
    /// <param name="obj"></param>
    public void Init(GameObject obj)
    {
        m_gmObj = obj;

        m_targetPlayer = m_gmObj.GetComponent<CPlayerObject>();

        m_bInitialized = true;
        m_bMove = true;

        if (InGameController.Inst == null)
        {
            Kill();
            return;
        }

        // The toast handler is added only for the local player, and only if no handler is attached
        // yet, so repeated Init calls do not stack it.
        if (m_dropObject != null
            && OnItemAcquired == null
            && InGameController.Inst.PlayerId == m_targetPlayer.Id)
        {
            OnItemAcquired += InGameController.Inst.DisplayAcquiredToast;
        }
    }

	void FixedUpdate()
	{
        if (m_dropObject != null) {
            gold = m_dropObject.gold;
        } else {
            gold = -1;
        }
		if (m_bMove)
        {
            if (m_gmObj == null)
            {
                Kill();
                return;
            }
			if (m_dropObject == null)
            {
                return;
            }
            if (m_gmObj != null && m_dropObject != null)
            {
                if (m_dropObject.type == 3)
                {
                    // Going backwards keeps the indices valid while collected pieces are removed.
                    for (int i = m_goldList.Count - 1; i >= 0; i--)
                    {
                        MoveItem( m_gmObj, m_goldList[i] );
                        if (Vector3.Distance( m_gmObj.transform.position, m_goldList[i].position ) < 0.5f && m_bInitialized)
                        {
                            ///set inactive
                            m_inGame.PushObjectInPool( GoldPartObjectKey, m_goldList[i].gameObject );
                            m_goldList.Remove(m_goldList[i]);
                            
                        }   
                    }
                    // At 0.01 per step the Lerp fraction reaches 1 after about 100 fixed steps.
                    // Vector3.Lerp clamps anything above that, so the remaining pieces land on the
                    // target.
                    m_fAccelTime += 0.01f;
                    if (m_goldList.Count <= 0 && m_dropObject.type == 3 && m_bInitialized)
                    {
                        if (m_targetPlayer != null)
                        {
                            // The event is cleared right after it is raised, so a later pass
                            // cannot raise it twice.
                            if (OnItemAcquired != null && m_dropObject != null)
                            {
                                OnItemAcquired(m_dropObject);
                                OnItemAcquired = null;
                            }
                        }
                        Kill();
                    }
                }
                else
                {
                    MoveItem( m_gmObj, this.transform );
                    // Single items speed up three times as fast as gold pieces and reach a full
                    // Lerp after about 34 steps.
                    m_fAccelTime += 0.03f; 
                    if (Vector3.Distance( m_gmObj.transform.position, this.transform.position ) < 0.5f && m_bInitialized && m_goldList.Count <= 0)
                    {
						if (m_targetPlayer != null)
                        {
							m_targetPlayer.PlayGetItemSound();
                            if (OnItemAcquired != null && m_dropObject != null)
                            {
                                OnItemAcquired(m_dropObject);
                                OnItemAcquired = null;
                            }
                        }
                        Kill();
                    } 
                }
            }

        }
	}

	private void MoveItem(GameObject targetObject, Transform item)
	{
		if (targetObject == null)
        {
            return;
        }
		item.position = Vector3.Lerp( item.position, targetObject.transform.position, m_fAccelTime );
	}

    public void Kill()
    {
        this.transform.position = Vector3.zero;
        m_bMove = false;          
        m_gmObj = null;
        m_dropObject = null;

        m_bInitialized = false;
        // Leftover gold pieces go back to the pool, for example when the target object disappears
        // mid-flight.
        for (int i = 0; i < m_goldList.Count; i++)
        {
            m_inGame.PushObjectInPool( GoldPartObjectKey, m_goldList[i].gameObject );
        }        
        m_goldList.Clear();
        m_inGame.PushObjectInPool( this.transform.name, this.gameObject );
        OnItemAcquired = null;

        if (m_trnfEffect != null)
        {
            // The effect is reparented to the pool container before pooling, so it does not stay
            // attached to this item.
            m_trnfEffect.SetParent( ResourceContainer.Instance.GameObjectPoolManager.containerTransform );
            m_inGame.PushObjectInPool( m_trnfEffect.name, m_trnfEffect.gameObject );
        }
    }
    #endregion
}

/*
 * A mount that follows its owner's movement: while it is ridden, the owner's OnMoveStateChanged
 * event drives the animator's run bool.
 */
using UnityEngine;

public class CVehicleObject : MonoBehaviour, IRidingObject {
    private Animator m_animator;
    private CPlayerObject m_owner;

    [SerializeField] private Transform ridePositionTransform;

    public bool IsRiding {
        get;
        private set;
    }

    public Transform RidePositionTransform {
        get {
            return ridePositionTransform;
        }
    }

    public Vector3 Position {
        get {
            return transform.position;
        }
        set {
            transform.position = value;
        }
    }

    private void Awake() {
        m_animator = GetComponent<Animator>();
    }

    public void SetOwner(CPlayerObject owner) {
        m_owner = owner;
    }

    /// <summary>
    /// SetOwner must be called first, because the owner's event is subscribed here.
    /// </summary>
    public void StartRiding() {
        IsRiding = true;
        m_owner.OnMoveStateChanged += SetRunningAnimation;
    }

    public void EndRiding() {
        IsRiding = false;
        m_owner.OnMoveStateChanged -= SetRunningAnimation;
    }

    public void SetRunningAnimation(bool bValue) {
        m_animator.SetBool("run", bValue);
    }

    /// <summary>
    /// Riding is ended before the object is destroyed, so the owner's event no longer refers to
    /// this object.
    /// </summary>
    public void Kill() {
        if (IsRiding) {
            EndRiding();
        }

        Destroy(gameObject);
    }
}

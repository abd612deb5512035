/*
 * Moves a pooled projectile toward a target point and retires it when its lifetime runs out. Init
 * sets the target and schedules Kill. Update turns toward the target and moves FixedSpeed units
 * per second. Kill returns the object to the InGame pool, or destroys it when no InGameController
 * exists.
 */
using UnityEngine;

public class CProjectileEffect : MonoBehaviour {
    public static float FixedSpeed = 20f;
    public static float MaxLifeTime = 0.6f;

    /// <summary>
    /// With the defaults, 20 units per second for 0.6 seconds gives 12 units.
    /// </summary>
    public static float MaxProjectileDistance {
        get {
            return FixedSpeed * MaxLifeTime;
        }
    }

    public Vector3 TargetPosition {
        get;
        private set;
    }

    public float LifeTime {
        get;
        private set;
    }

    public bool Initiated {
        get;
        private set;
    }

    public float Velocity {
        get;
        private set;
    }

    public void Init(Vector3 targetPosition, float fLifeTime) {
        TargetPosition = targetPosition;
        LifeTime = fLifeTime;
        // For example, 6 units over 0.5 seconds gives a Velocity of 12.
        Velocity = Vector3.Distance(transform.position, targetPosition) / LifeTime;

        Initiated = true;

        Invoke("Kill", LifeTime);
    }
    private void OnDrawGizmos() {
        Gizmos.color = Color.red;
        Gizmos.DrawSphere(TargetPosition, 0.2f);
    }

    private void Update() {
        if (!Initiated)
            return;
        // Kill resets the target to zero, so a zero target is read as no target and the heading is
        // left as it is.
        if (!TargetPosition.Equals(Vector3.zero))
            transform.LookAt(TargetPosition);

        transform.Translate(Vector3.forward * FixedSpeed * Time.deltaTime);
    }
    public void Kill() {
        // Kill does nothing when Init has not run or when the object has already been reset.
        if (!Initiated)
            return;
        // Cancelling the scheduled call keeps an early Kill from being followed by a second one on
        // the pooled object.
        CancelInvoke("Kill");
        Initiated = false;
        TargetPosition = Vector3.zero;
        if (InGameController.Inst != null) {
			((InGame)InGameController.Inst.ControlledView).PushObjectInPool(name, gameObject);
        }
        else {
            Debug.Log("Projectile " + name + " has been destroyed.");
            Destroy(gameObject);
        }
    }
}

/*
 * Drives the animation and effect of a collector object that sits under a player. SetOwner zeroes
 * its local pose and subscribes its two animation methods to the player's move and collect events.
 * SleepCollector and AwakeCollector switch it off and on.
 */
using UnityEngine;

public class CCollectorObject : MonoBehaviour
{
    private Animator m_animator;
    private Animator m_ownerAnimator;
    private Transform m_trnfEffect;
    public bool IsCollect { get; private set; }

    void Awake()
    {
        m_animator = GetComponent<Animator>();
        // The effect is looked up by path under the first MeshRenderer found among the children,
        // and Find yields null if that path is absent.
        m_trnfEffect = transform.GetComponentInChildren<MeshRenderer>().transform.Find("pos_fx/mflyff_collector");
    }

    public void SetOwner(CPlayerObject playerObject)
    {
        m_ownerAnimator = playerObject.GetComponent<Animator>();
        transform.localPosition = Vector3.zero;
        transform.localRotation = Quaternion.Euler(Vector3.zero);

        playerObject.OnMoveStateChanged += SetRunningAnimation;
        playerObject.OnChangeCollectState += SetCollectingAnimation;
    }

    public void SetRunningAnimation(bool flag)
    {
        // Event calls that arrive while the object is deactivated are ignored, so a run state set
        // while asleep is not replayed on wake.
        if (!this.transform.gameObject.activeSelf)
            return;

        m_animator.SetBool("run", flag);
        m_ownerAnimator.GetComponent<SwitchEquipment>().SetVisibleWeapon(false);
        m_ownerAnimator.GetComponent<SwitchEquipment>().SetVisibleShield(false);
        transform.localPosition = Vector3.zero;
        transform.localRotation = Quaternion.Euler(Vector3.zero);
    }

    public void SetCollectingAnimation(bool flag)
    {
        if (!this.transform.gameObject.activeSelf)
            return;

        m_trnfEffect.gameObject.SetActive(flag);
        m_animator.SetBool("collect", flag);
    }

    public void SleepCollector()
    {
        gameObject.SetActive(false);
    }

    public void AwakeCollector()
    {
        gameObject.SetActive(true);
        transform.localPosition = Vector3.zero;
        transform.localRotation = Quaternion.Euler(Vector3.zero);
    }
}

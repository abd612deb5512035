/*
 * Gold dungeon monster that walks toward a configured goal point while carrying a pocket mesh
 * bound to its own skeleton. Start takes the goal from the first gold dungeon config entry, starts
 * navigation and builds the pocket. While in the Move state, Update then reports the position to
 * the server and minimap about once a second. Entering a Portal trigger stops the monster and
 * sends a run-away command; when the server answers, GoldDungeonController calls ArriveObject to
 * remove it.
 */
using UnityEngine;

public class CGoldDungeonMonsterObject : CMonsterObject
{
    private Vector3 m_vcGoalPosition;
    private GameObject m_objPocket;
    private GameObject m_objPocketMesh;

    private GoldDungeonController m_goldDungeon;
    private GoldDungeonMonsterState m_goldDungeonMonsterstate;

    protected override void Start()
    {
        base.Start();
        m_vcGoalPosition = new Vector3(
            Config.instance.GoldDungeonList[0].TargetXPosition,
            Config.instance.GoldDungeonList[0].TargetYPosition,
            Config.instance.GoldDungeonList[0].TargetZPosition);
        m_nav.SetDestination(m_vcGoalPosition);

        // The controller is taken from the scene's GoldDungeonView, so that view must exist when
        // Start runs.
        m_goldDungeon = (GoldDungeonController)FindObjectOfType<GoldDungeonView>().Controller;
        m_goldDungeonMonsterstate = GoldDungeonMonsterState.Move;
        m_nav.speed = m_mob.MoveSpeed;
        Running = false;
        m_ani.SetTrigger("dig");
        m_ani.SetTrigger("take");

        // The loaded prefab reference is replaced by its instance. The instance and its
        // Pocket_Blue child are put on the Mob tag and layer like the monster itself.
        m_objPocket = Resources.Load("Mob/@mob_1001_pocket_blue") as GameObject;
        m_objPocket = Instantiate(m_objPocket, transform.position, transform.rotation);
        SkinnedMeshRenderer thisRenderer = m_objPocket.GetComponentInChildren<SkinnedMeshRenderer>();

        m_objPocket.tag = "Mob";
        m_objPocket.layer = LayerMask.NameToLayer("Mob");
        m_objPocket.transform.Find("Pocket_Blue").tag = "Mob";
        m_objPocket.transform.Find("Pocket_Blue").gameObject.layer = LayerMask.NameToLayer("Mob");

        m_objPocketMesh = this.ProcessBonedObject(thisRenderer, m_objPocket.gameObject);
    }


    void Update()
    {
        // This is a throttle: m_fmoveTime + 1 < Time.time means more than a second has passed
        // since the last report. For example, a report at 10.0 s allows the next one on any frame
        // after 11.0 s.
        if (m_goldDungeonMonsterstate == GoldDungeonMonsterState.Move && m_fmoveTime + 1 < Time.time && m_goldDungeon != null)
        {
            m_goldDungeon.SendMonsterMovementEvent(InstanceId, transform.position, transform.eulerAngles.y);
            ((InGame)m_goldDungeon.ControlledView).UpdateMonsterPosition(transform.position, InstanceId);

            m_objPocket.transform.position = transform.position;
            m_fmoveTime = Time.time;
        }
    }


    private GameObject ProcessBonedObject(SkinnedMeshRenderer ThisRenderer, GameObject pocket)
    {
        if (ThisRenderer == null)
            Debug.Log("NULL : " + this.gameObject.name);
        GameObject MyObject = pocket;
        MyObject.transform.parent = transform;
        SkinnedMeshRenderer MyRenderer = MyObject.AddComponent<SkinnedMeshRenderer>();
        // Each bone is resolved by name in this monster's hierarchy, so the copied mesh is skinned
        // to the monster's skeleton. A name with no match leaves a null entry.
        Transform[] MyBones = new Transform[ThisRenderer.bones.Length];

        for (int i = 0; i < ThisRenderer.bones.Length; i++)
        {
            MyBones[i] = FindChildByName(ThisRenderer.bones[i].name, transform);
        }

        MyRenderer.bones = MyBones;
        MyRenderer.sharedMesh = ThisRenderer.sharedMesh;
        MyRenderer.materials = ThisRenderer.materials;
        MyRenderer.transform.position = ThisRenderer.transform.position;
        MyRenderer.localBounds = ThisRenderer.localBounds;
        MyRenderer.rootBone = ThisRenderer.rootBone;
        return MyObject;
    }

    private Transform FindChildByName(string ThisName, Transform ThisGObj)
    {
        // Depth-first, pre-order search that includes the starting transform itself and returns
        // the first match, or null if none matches.
        if (ThisGObj.name.Equals(ThisName))
        {
            return ThisGObj.transform;
        }

        for (int i = 0; i < ThisGObj.childCount; i++)
        {
            Transform FindObj = FindChildByName(ThisName, ThisGObj.GetChild(i).transform);
            if (FindObj != null)
                return FindObj;
        }
        return null;
    }

    void OnTriggerEnter(Collider col)
    {
        if (col.CompareTag("Portal"))
        {
            if (m_bDead)
                return;

            m_nav.ResetPath();
            Running = false;
            m_goldDungeon.SendGoldDungeonMonsterRunAwayCommand(InstanceId);
        }
    }

    public void ArriveObject()
    {
        // Clears ownership and starts destruction. Effects still attached are handed back to the
        // pool so they outlive the destroyed object.
        m_ownerShip = Ownership.None;
        Destroy(gameObject);
        tag = "Dead";

        if (m_ani == null)
        {
            m_ani = GetComponent<Animator>();
            m_nav = GetComponent<UnityEngine.AI.NavMeshAgent>();
        }

        if (m_trnfDebuffEffect != null)
            ((InGame)InGameController.Inst.ControlledView).PushObjectInPool(m_trnfDebuffEffect.name, m_trnfDebuffEffect.gameObject);

        if (m_trnfHitEffect != null)
        {
            m_trnfHitEffect.SetParent(ResourceContainer.Instance.GameObjectPoolManager.containerTransform);
            m_trnfHitEffect = null;
        }
    }
}

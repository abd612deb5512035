/*
 * Dresses a skinned character in gear by cloning part prefabs under the character root. It rebinds
 * each clone's skinned mesh onto the character's own skeleton, then colors it with enchant
 * materials and effects. Requests enter through Init, ChangeEquipment, SetEquipments, SetCostume
 * or OnResGetPartAsset. The asynchronous path loads a prefab from the "equip_" bundle in a
 * coroutine and ends in SetEquipment, which records the slot in m_partList, instantiates the
 * prefab and calls AddEquipment; that builds the rebound mesh and then calls SetEquipmentMaterial.
 * Broom mounts and enchant particles hang on bones found in Awake, so Awake must run before any
 * other call.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using ClientCommon;
using UnityEngine;

public class SwitchEquipment : MonoBehaviour
{
    /// <summary>
    /// Index into the name table in GetEquipmentMaterial: Weapon selects "weapon", Shield "shield"
    /// and Armor "armor", and the value is used directly as the array index.
    /// </summary>
    public enum RawParts
    {
        Weapon = 0,
        Shield = 1,
        Armor = 2,
    }

    /// <summary>
    /// Source instances cloned from part prefabs. Once their skinned mesh has been rebound they are
    /// kept inactive as templates, and RemoveEquipment reactivates them.
    /// </summary>
    private GameObject m_objHead;
    private GameObject m_objArm;
    private GameObject m_objBody;
    private GameObject m_objFoot;
    private GameObject m_objWeapon;
    private GameObject m_objShield;
    private GameObject m_objVehicle;
    private GameObject m_objHat;
    private GameObject m_objWear;
    private GameObject m_objBroom;

    /// <summary>
    /// Rebound copies built by ProcessBonedObject that actually render on the character skeleton.
    /// SetEquipmentMaterial and GetMeshObject read these, not the source instances.
    /// </summary>
    private GameObject m_objHeadMesh;
    private GameObject m_objArmMesh;
    private GameObject m_objBodyMesh;
    private GameObject m_objFootMesh;
    private GameObject m_objWeaponMesh;
    private GameObject m_objShieldMesh;
    private GameObject m_objVehicleMesh;
    private GameObject m_objHatMesh;
    private GameObject m_objWearMesh;

    /// <summary>
    /// Bone anchors resolved once in Awake. The character root parents every clone, pos_broom holds
    /// the mount, and the two hand boxes hold enchant particles.
    /// </summary>
    private Transform m_trnfChar;
    private Transform m_trnfBroom;
    private Transform m_trnfWeponbox1;
    private Transform m_trnfWeponbox2;

    /// <summary>
    /// Mount currently attached under m_trnfBroom; SetBroom kills it before building another.
    /// </summary>
    private CVehicleObject m_vehBroomObject;


    /// <summary>
    /// One CPartVO per slot, recording gear id and enchant level. Every add first removes the
    /// slot's earlier entry, so a lookup by slot finds at most one match.
    /// </summary>
    private List<CPartVO> m_partList = new List<CPartVO>();
    /// <summary>
    /// Parent hero id from Config. It builds bundle names such as "equip_" + id and "effect_" + id,
    /// and the Resources costume path.
    /// </summary>
    private int m_nCharIdx = 0;
    /// <summary>
    /// Weapon animation index last pushed to the Animator. It is also part of the key in
    /// SetWeaponEffect and is the previous value sent as "weaponidx".
    /// </summary>
    private int m_nWeaponIdx;

    /// <summary>
    /// Visibility flags applied to the weapon and shield meshes when they are built; they change
    /// only through SetVisibleWeapon and SetVisibleShield.
    /// </summary>
    public bool m_bVisibleWeapon = true;
    public bool m_bVisibleShield = true;

    /// <summary>
    /// Layer name given to every rebound mesh, chosen in Awake.
    /// </summary>
    private string m_sLayerName;
    /// <summary>
    /// Nonzero while a costume is worn. SetEquipment and SetEquipmentMaterial then ignore every
    /// slot except weapon and shield.
    /// </summary>
    private int m_nCostumeId = 0;
    /// <summary>
    /// Mount tier remembered across SetBroom calls; 0 means no mount.
    /// </summary>
    private int m_nMountTierId = 0;

    void Awake()
    {
        // The long bone paths must match the rig exactly. A renamed bone makes Find return null,
        // and later uses of these anchors then fail.
        m_trnfChar = transform.Find("Skin/Character");
        m_trnfBroom = m_trnfChar.Find("Bip01/Bip01 Pelvis/Bip01 Spine/Bip01 Spine1/pos_broom");
        m_trnfWeponbox1 = m_trnfChar.Find("Bip01/Bip01 Pelvis/Bip01 Spine/Bip01 Spine1/Bip01 R Clavicle/Bip01 R UpperArm/Bip01 R Forearm/Bip01 R Hand/weapon_box01");
        m_trnfWeponbox2 = m_trnfChar.Find("Bip01/Bip01 Pelvis/Bip01 Spine/Bip01 Spine1/Bip01 L Clavicle/Bip01 L UpperArm/Bip01 L Forearm/Bip01 L Hand/weapon_box02");

        // Trace: with PlayerControl the name is "Player", otherwise "User". The next line forces
        // "Player" whenever CPlayerObject is absent, so "User" survives only on an object that has
        // CPlayerObject and lacks PlayerControl.
        m_sLayerName = GetComponent<PlayerControl>() != null ? "Player" : "User";
        m_sLayerName = GetComponent<CPlayerObject>() != null ? m_sLayerName : "Player";
    }

    public void SetCharacterIdx(int nCharacterIdx)
    {
        // Only records the parent hero id and loads nothing, so later bundle lookups use the new
        // id.
        m_nCharIdx = Config.instance.GetParentHeroId(nCharacterIdx);
    }

    public void Init(int nCharacterIdx)
    {
        m_nCharIdx = Config.instance.GetParentHeroId(nCharacterIdx);
        // Equips defaults for slots 6 and 8 to 11 whatever the character owns. Each call starts
        // its own load coroutine, so these loads run side by side, and each asset is fetched by
        // its id as text, such as "8000".
        ChangeEquipment(6, 0, 0);
        ChangeEquipment(8, 8000, 0);
        ChangeEquipment(9, 9000, 0);
        ChangeEquipment(10, 10000, 0);
        ChangeEquipment(11, 11000, 0);
    }

    public void Init(int nCharacterIdx, ClientCommon.PacketData.PDAccountHeroGear[] gears)
    {
        m_nCharIdx = Config.instance.GetParentHeroId(nCharacterIdx);
        // Fills only the slots that the gear list leaves empty. Gears present in the list are not
        // applied here and must be equipped by another call.
        StartCoroutine(StartInit(gears));
    }

    public void Init(int nCharacterIdx, List<EquippedHeroGear> gears)
    {
        m_nCharIdx = Config.instance.GetParentHeroId(nCharacterIdx);
        StartCoroutine(StartInit(gears));
    }

    /// <summary>
    /// Each missing slot gets its default gear, and the yield after each call spreads the load
    /// starts over successive frames. Trace: with a list holding only a weapon, the weapon step is
    /// skipped and head, chest, hands and legs get 8000, 9000, 10000 and 11000.
    /// </summary>
    IEnumerator StartInit(ClientCommon.PacketData.PDAccountHeroGear[] gears)
    {
        if (!IsGearSlot(gears, (int)GearSlotId.Weapon))
        {
            ChangeEquipment((int)GearSlotId.Weapon, 0, 0);
            yield return null;
        }

        if (!IsGearSlot(gears, (int)GearSlotId.Head))
        {
            ChangeEquipment((int)GearSlotId.Head, 8000, 0);
            yield return null;
        }

        if (!IsGearSlot(gears, (int)GearSlotId.Chest))
        {
            ChangeEquipment((int)GearSlotId.Chest, 9000, 0);
            yield return null;
        }

        if (!IsGearSlot(gears, (int)GearSlotId.Hands))
        {
            ChangeEquipment((int)GearSlotId.Hands, 10000, 0);
            yield return null;
        }

        if (!IsGearSlot(gears, (int)GearSlotId.Legs))
        {
            ChangeEquipment((int)GearSlotId.Legs, 11000, 0);
            yield return null;
        }
    }

    /// <summary>
    /// Same sequence as the array overload, but matches EquippedHeroGear.SlotId instead of
    /// equippedGearSlotId.
    /// </summary>
    IEnumerator StartInit(List<EquippedHeroGear> gears)
    {
        if (!IsGearSlot(gears, (int)GearSlotId.Weapon))
        {
            ChangeEquipment((int)GearSlotId.Weapon, 0, 0);
            yield return null;
        }

        if (!IsGearSlot(gears, (int)GearSlotId.Head))
        {
            ChangeEquipment((int)GearSlotId.Head, 8000, 0);
            yield return null;
        }

        if (!IsGearSlot(gears, (int)GearSlotId.Chest))
        {
            ChangeEquipment((int)GearSlotId.Chest, 9000, 0);
            yield return null;
        }

        if (!IsGearSlot(gears, (int)GearSlotId.Hands))
        {
            ChangeEquipment((int)GearSlotId.Hands, 10000, 0);
            yield return null;
        }

        if (!IsGearSlot(gears, (int)GearSlotId.Legs))
        {
            ChangeEquipment((int)GearSlotId.Legs, 11000, 0);
            yield return null;
        }
    }

    /// <summary>
    /// Updates the weapon animation at once, then maps gear 0 to the slot's default and starts an
    /// asynchronous load. The visible change happens only when StartLoadBundleAssetAsync finishes
    /// and calls SetEquipment.
    /// </summary>
    public void ChangeEquipment(int nSlotId, int nGearId, int nEnchantLevel = 0)
    {
        int nWeaponId = 0;
        if (nSlotId == 6)
        {
            // Weapon index from the gear id: a nonzero id with an even thousands group gives 1,
            // otherwise 0, and group 4 with a remainder above 8 gives 2. Trace: 2005 gives 1, 3005
            // gives 0, 4008 gives 1, 4009 gives 2, and 0 gives 0.
            nWeaponId = nGearId != 0 && (nGearId / 1000) % 2 == 0 ? 1 : 0;

            if (nGearId / 1000 == 4 && nGearId % 1000 > 8)
            {
                nWeaponId = 2;
            }
        }

        if (nSlotId == 6)
        {
            CPlayerObject cplayer = GetComponent<CPlayerObject>();
            Animator animator = GetComponent<Animator>();
            // With no weapon instance yet, the index is set without a transition. Otherwise a
            // changed index also sends the old one as "weaponidx" and raises "change", which is
            // why m_nWeaponIdx is overwritten only after those calls. This needs an Animator on
            // this object.
            if (m_objWeapon == null && nWeaponId != (int)eWeaponIdx.WeaponBase)
            {
                animator.SetInteger("weapon", nWeaponId);
                m_nWeaponIdx = nWeaponId;
            }
            else if (m_nWeaponIdx != nWeaponId)
            {
                animator.SetInteger("weapon", nWeaponId);
                animator.SetInteger("weaponidx", m_nWeaponIdx);
                animator.SetBool("change", true);
                m_nWeaponIdx = nWeaponId;
            }

            if (cplayer != null)
            {
                cplayer.WeaponIndex = m_nWeaponIdx;
            }
        }


        // Slots below 6 and ids in the 15000 group stop here, after the animator update, so no
        // asset is loaded for them.
        if (nSlotId < 6 || nGearId / 1000 == 15)
        {
            return;
        }

        if (nGearId == 0)
        {
            // The default id is the slot times 1000, so slot 9 gives 9000; the hat, suits and
            // weapon slots go back to 0 and the broom slot gets 15000. This runs after the
            // group-15 check, so a broom default still reaches the loader.
            nGearId += nSlotId * 1000;

            switch (nSlotId)
            {
                case (int)GearSlotId.Hat:
                case (int)GearSlotId.Suits:
                case (int)GearSlotId.Weapon:
                    nGearId = 0;
                    break;
                case (int)GearSlotId.Broom:
                    nGearId = 15000;
                    break;
            }

        }

        LoadBundleAssetAsync(nSlotId, nGearId, nEnchantLevel);
    }


    public void LoadBundleAssetAsync(int nPart, int nGearId, int nEnchantLevel)
    {
        StartCoroutine(StartLoadBundleAssetAsync(nPart, nGearId, nEnchantLevel));
    }

    /// <summary>
    /// Each request runs on its own, so two loads for one slot can both complete, and the one
    /// finishing last decides what SetEquipment leaves equipped.
    /// </summary>
    public IEnumerator StartLoadBundleAssetAsync(int nPart, int nGearId, int nEnchantLevel)
    {
        // The bundle name comes from m_nCharIdx, so SetCharacterIdx or Init must run first. The
        // bundle must already be in Config's dictionary, and the asset name is the gear id as
        // text.
        AssetBundleRequest req = Config.instance.GetAssetBundleFromDic("equip_" + m_nCharIdx).LoadAssetAsync(nGearId.ToString());

        yield return req;

        // A missing asset gives null, which SetEquipment still records in m_partList while leaving
        // the slot with no instance.
        SetEquipment((GameObject)req.asset, nPart, nGearId, nEnchantLevel);
    }

    /// <summary>
    /// Weapon and shield are reapplied from the list before the costume swap; they are the only
    /// slots SetEquipment still accepts once m_nCostumeId is nonzero. A list without a weapon entry
    /// resets the weapon slot to gear 0.
    /// </summary>
    public void SetCostume(int nCostumeId, List<EquippedHeroGear> gears = null)
    {
        if (gears != null)
        {
            EquippedHeroGear gear = null;
            bool isEquppObject = false;
            for (int i = 0; i < gears.Count; i++)
            {
                gear = gears[i];

                if (gear.SlotId == (int)GearSlotId.Weapon)
                {
                    ChangeEquipment(gear.SlotId, gear.HeroGear.GearId, gear.HeroGear.EnchantLevel);
                    isEquppObject = true;
                }


                if (gear.SlotId == (int)GearSlotId.Shield)
                {
                    ChangeEquipment(gear.SlotId, gear.HeroGear.GearId, gear.HeroGear.EnchantLevel);
                }
            }

            if (!isEquppObject)
            {
                ChangeEquipment((int)GearSlotId.Weapon, 0, 0);
            }
        }

        // Three outcomes. An existing costume with a different id is replaced; no costume yet
        // strips the armor slots and adds the costume; the same id already worn changes nothing
        // but the stored id.
        if (m_objWear != null && m_nCostumeId != nCostumeId)
        {
            RemoveEquipment((int)GearSlotId.Suits);
            Destroy(m_objWear);
            m_objWear = Config.instance.LoadBundleAsset<GameObject>("costume", nCostumeId.ToString());
            m_objWear = GameObject.Instantiate(m_objWear, transform.position, Quaternion.identity) as GameObject;
            m_objWear.transform.parent = m_trnfChar;
            AddEquipment((int)GearSlotId.Suits, 0);
        }
        else if (m_objWear == null)
        {
            // Strips every slot from Head through Legs by numeric range, dropping both the rebound
            // mesh and the m_partList entry. It then hides the source instances so only the
            // costume renders.
            for (int i = (int)GearSlotId.Head; i <= (int)GearSlotId.Legs; i++)
            {
                if (FindPart(i) != null)
                {
                    RemoveEquipment(i);
                    m_partList.Remove(FindPart(i));
                }

            }

            if (m_objHead) m_objHead.SetActive(false);
            if (m_objBody) m_objBody.SetActive(false);
            if (m_objArm) m_objArm.SetActive(false);
            if (m_objFoot) m_objFoot.SetActive(false);

            // Costumes come from the shared "costume" bundle by id. Hat and suits gear in
            // SetEquipment instead load from Resources under the hero id.
            m_objWear = Config.instance.LoadBundleAsset<GameObject>("costume", nCostumeId.ToString());

            m_objWear = GameObject.Instantiate(m_objWear, transform.position, Quaternion.identity) as GameObject;
            m_objWear.transform.parent = m_trnfChar;

            // Builds the costume's rebound mesh. AddEquipment then calls SetEquipmentMaterial for
            // the suits slot, which still sees the previous m_nCostumeId because that is updated
            // only afterwards.
            AddEquipment((int)GearSlotId.Suits, 0);
        }

        m_nCostumeId = nCostumeId;

    }

    /// <summary>
    /// Clears the costume id first, so later SetEquipment calls for armor slots are accepted again.
    /// Armor meshes stripped by SetCostume must be re-equipped by separate calls.
    /// </summary>
    public void RemoveCostume()
    {
        m_nCostumeId = 0;
        RemoveEquipment((int)GearSlotId.Suits);
        if (m_objWear) GameObject.Destroy(m_objWear);
    }

    /// <summary>
    /// Armor slots need no costume worn. The slot's earlier entry and mesh are removed before the
    /// new entry is recorded, so the list keeps one entry per slot even when the prefab is null.
    /// </summary>
    public void SetEquipment(GameObject part, int nPart, int nGearId, int nEnchantLevel)
    {
        if (m_nCostumeId != 0 && nPart != (int)GearSlotId.Weapon && nPart != (int)GearSlotId.Shield)
        {
            return;
        }

        if (FindPart(nPart) != null)
        {
            RemoveEquipment(nPart);
            m_partList.Remove(FindPart(nPart));
        }

        m_partList.Add(new CPartVO(nPart, nGearId, nEnchantLevel));

        switch (nPart)
        {
            case (int)GearSlotId.Weapon:
                // Destroying the old instance before assigning keeps one source object per slot. A
                // null prefab leaves the slot with no instance and skips AddEquipment, while its
                // m_partList entry stays.
                GameObject.Destroy(m_objWeapon);
                m_objWeapon = part;
                if (m_objWeapon == null)
                {
                    return;
                }
                m_objWeapon = GameObject.Instantiate(m_objWeapon, transform.position, Quaternion.identity) as GameObject;
                m_objWeapon.transform.parent = m_trnfChar;
                break;
            case (int)GearSlotId.Shield:
                GameObject.Destroy(m_objShield);
                m_objShield = part;
                if (m_objShield == null)
                {
                    return;
                }
                m_objShield = GameObject.Instantiate(m_objShield, transform.position, Quaternion.identity) as GameObject;
                m_objShield.transform.parent = m_trnfChar;
                break;
            case (int)GearSlotId.Head:
                GameObject.Destroy(m_objHead);
                m_objHead = part;
                if (m_objHead == null)
                {
                    return;
                }
                m_objHead = GameObject.Instantiate(m_objHead, transform.position, Quaternion.identity) as GameObject;
                m_objHead.transform.parent = m_trnfChar;
                break;
            case (int)GearSlotId.Chest:
                GameObject.Destroy(m_objBody);
                m_objBody = part;
                if (m_objBody == null)
                {
                    return;
                }
                m_objBody = GameObject.Instantiate(m_objBody, transform.position, Quaternion.identity) as GameObject;
                m_objBody.transform.parent = m_trnfChar;
                break;
            case (int)GearSlotId.Hands:
                GameObject.Destroy(m_objArm);
                m_objArm = part;
                if (m_objArm == null)
                {
                    return;
                }
                m_objArm = GameObject.Instantiate(m_objArm, transform.position, Quaternion.identity) as GameObject;
                m_objArm.transform.parent = m_trnfChar;
                break;
            case (int)GearSlotId.Legs:
                GameObject.Destroy(m_objFoot);
                m_objFoot = part;
                if (m_objFoot == null)
                {
                    return;
                }
                m_objFoot = GameObject.Instantiate(m_objFoot, transform.position, Quaternion.identity) as GameObject;
                m_objFoot.transform.parent = m_trnfChar;
                break;
            case (int)GearSlotId.Hat:				// hat
                // A nonzero hat id removes the head mesh, hides the head instance, and loads the
                // hat from Resources under "Costume/<hero id>/<gear id>". Gear 0 destroys the hat
                // and rebuilds the head mesh instead. Both branches need m_objHead to exist.
                if (nGearId != 0)
                {
                    RemoveEquipment((int)GearSlotId.Head);

                    m_objHead.SetActive(false);
                    GameObject.Destroy(m_objHat);
                    m_objHat = Resources.Load("Costume/" + m_nCharIdx + "/" + nGearId) as GameObject;

                    if (m_objHat == null)
                    {
                        return;
                    }

                    m_objHat = GameObject.Instantiate(m_objHat, transform.position, Quaternion.identity) as GameObject;
                    m_objHat.transform.parent = m_trnfChar;
                }
                else
                {
                    GameObject.Destroy(m_objHat);
                    m_objHead.SetActive(true);
                    AddEquipment((int)GearSlotId.Head, 0);
                    return;
                }
                break;
            case (int)GearSlotId.Suits:				// suits
                // Works like the hat, but for chest, hands and legs. A nonzero suits id removes
                // all three rebound meshes and hides their instances; gear 0 shows and rebuilds
                // all three before returning. All three source instances must exist.
                if (nGearId != 0)
                {
                    RemoveEquipment((int)GearSlotId.Chest);
                    RemoveEquipment((int)GearSlotId.Hands);
                    RemoveEquipment((int)GearSlotId.Legs);

                    m_objBody.SetActive(false);
                    m_objArm.SetActive(false);
                    m_objFoot.SetActive(false);
                    GameObject.Destroy(m_objWear);
                    m_objWear = Resources.Load("Costume/" + m_nCharIdx + "/" + nGearId) as GameObject;

                    if (m_objWear == null)
                    {
                        return;
                    }

                    m_objWear = GameObject.Instantiate(m_objWear, transform.position, Quaternion.identity) as GameObject;
                    m_objWear.transform.parent = m_trnfChar;
                }
                else
                {
                    GameObject.Destroy(m_objWear);
                    m_objBody.SetActive(true);
                    m_objArm.SetActive(true);
                    m_objFoot.SetActive(true);
                    AddEquipment((int)GearSlotId.Chest, 0);
                    AddEquipment((int)GearSlotId.Hands, 0);
                    AddEquipment((int)GearSlotId.Legs, 0);
                    return;
                }
                break;
            // Other slots, including the broom slot, end here with only their m_partList entry
            // recorded.
            default:
                return;
        }

        // Runs after every branch that instantiated an object, with the requested enchant level.
        AddEquipment(nPart, nEnchantLevel);

        if (GameObject.Find("GameUI") != null)
        {
            GameUI gameui = GameObject.Find("GameUI").GetComponent<GameUI>();
        }
    }

    /// <summary>
    /// Replaces the slot's source instance with a rebound copy on the character skeleton, gives it
    /// the m_sLayerName layer, and deactivates the source, which RemoveEquipment can reactivate. A
    /// prefab without a SkinnedMeshRenderer returns early and gets no material. Unlisted slots go
    /// straight to SetEquipmentMaterial.
    /// </summary>
    public void AddEquipment(int nPart, int nEnchantLevel)
    {
        SkinnedMeshRenderer ThisRenderer = null;

        switch (nPart)
        {
            case (int)GearSlotId.Shield:		// shield
                ThisRenderer = m_objShield.GetComponentInChildren<SkinnedMeshRenderer>();

                if (ThisRenderer == null)
                {
                    return;
                }

                m_objShieldMesh = ProcessBonedObject(ThisRenderer);
                m_objShieldMesh.layer = LayerMask.NameToLayer(m_sLayerName);
                m_objShield.SetActive(false);

                // A shield hidden earlier stays hidden on the new mesh, so visibility survives
                // re-equipping; the weapon case does the same.
                if (!m_bVisibleShield)
                {
                    m_objShieldMesh.gameObject.SetActive(false);
                }
                break;
            case (int)GearSlotId.Head:		// HEAD
                ThisRenderer = m_objHead.GetComponentInChildren<SkinnedMeshRenderer>();

                if (ThisRenderer == null)
                {
                    return;
                }

                m_objHeadMesh = ProcessBonedObject(ThisRenderer);
                m_objHeadMesh.layer = LayerMask.NameToLayer(m_sLayerName);
                m_objHead.SetActive(false);
                break;
            case (int)GearSlotId.Hands:		// ARM
                ThisRenderer = m_objArm.GetComponentInChildren<SkinnedMeshRenderer>();

                if (ThisRenderer == null)
                {
                    return;
                }


                m_objArmMesh = ProcessBonedObject(ThisRenderer);
                m_objArmMesh.layer = LayerMask.NameToLayer(m_sLayerName);
                m_objArm.SetActive(false);
                break;
            case (int)GearSlotId.Chest:		// BODY
                ThisRenderer = m_objBody.GetComponentInChildren<SkinnedMeshRenderer>();

                if (ThisRenderer == null)
                {
                    return;
                }


                m_objBodyMesh = ProcessBonedObject(ThisRenderer);
                m_objBodyMesh.layer = LayerMask.NameToLayer(m_sLayerName);
                m_objBody.SetActive(false);
                break;
            case (int)GearSlotId.Legs:		// FOOT
                ThisRenderer = m_objFoot.GetComponentInChildren<SkinnedMeshRenderer>();

                if (ThisRenderer == null)
                {
                    return;
                }


                m_objFootMesh = ProcessBonedObject(ThisRenderer);
                m_objFootMesh.layer = LayerMask.NameToLayer(m_sLayerName);
                m_objFoot.SetActive(false);
                break;
            case (int)GearSlotId.Weapon:		// WEAPON
                ThisRenderer = m_objWeapon.GetComponentInChildren<SkinnedMeshRenderer>();

                if (ThisRenderer == null)
                {
                    return;
                }


                m_objWeaponMesh = ProcessBonedObject(ThisRenderer);
                m_objWeaponMesh.layer = LayerMask.NameToLayer(m_sLayerName);
                m_objWeapon.SetActive(false);

                if (!m_bVisibleWeapon)
                {
                    m_objWeaponMesh.gameObject.SetActive(false);
                }
                break;
            case (int)GearSlotId.Hat:				// hat
                ThisRenderer = m_objHat.GetComponentInChildren<SkinnedMeshRenderer>();

                if (ThisRenderer == null)
                {
                    return;
                }


                m_objHatMesh = ProcessBonedObject(ThisRenderer);
                m_objHatMesh.layer = LayerMask.NameToLayer(m_sLayerName);
                m_objHat.SetActive(false);
                break;
            case (int)GearSlotId.Suits:				// suits
                ThisRenderer = m_objWear.GetComponentInChildren<SkinnedMeshRenderer>();

                if (ThisRenderer == null)
                    return;

                m_objWearMesh = ProcessBonedObject(ThisRenderer);
                m_objWearMesh.layer = LayerMask.NameToLayer(m_sLayerName);
                m_objWear.SetActive(false);
                break;
        }

        // Enchant materials and effects are applied only after the mesh exists, since
        // SetEquipmentMaterial reads the slot's rebound mesh.
        SetEquipmentMaterial(nPart, nEnchantLevel);

    }

    /// <summary>
    /// Reverses AddEquipment for one slot: the rebound mesh is destroyed and the source instance
    /// reactivated. The shield case does nothing unless both mesh and source exist; the other cases
    /// reactivate the source only when it exists.
    /// </summary>
    public void RemoveEquipment(int nPart)
    {

        switch (nPart)
        {
            case (int)GearSlotId.Shield:
                if (m_objShieldMesh == null || m_objShield == null)
                {
                    return;
                }

                GameObject.Destroy(m_objShieldMesh);
                m_objShield.SetActive(true);
                break;
            case (int)GearSlotId.Head:
                GameObject.Destroy(m_objHeadMesh);
                if (m_objHead != null)
                {
                    m_objHead.SetActive(true);
                }
                break;
            case (int)GearSlotId.Hands:
                GameObject.Destroy(m_objArmMesh);
                if (m_objArm != null)
                {
                    m_objArm.SetActive(true);
                }
                break;
            case (int)GearSlotId.Chest:
                GameObject.Destroy(m_objBodyMesh);
                if (m_objBody != null)
                {
                    m_objBody.SetActive(true);
                }
                break;
            case (int)GearSlotId.Legs:
                GameObject.Destroy(m_objFootMesh);
                if (m_objFoot != null)
                {
                    m_objFoot.SetActive(true);
                }
                break;
            case (int)GearSlotId.Weapon:
                GameObject.Destroy(m_objWeaponMesh);
                if (m_objWeapon != null)
                {
                    m_objWeapon.SetActive(true);
                }
                break;
            case (int)GearSlotId.Hat:
                GameObject.Destroy(m_objHatMesh);
                if (m_objHat != null)
                {
                    m_objHat.SetActive(true);
                }
                break;
            case (int)GearSlotId.Suits:
                GameObject.Destroy(m_objWearMesh);
                if (m_objWear != null)
                {
                    m_objWear.SetActive(true);
                }
                break;

            // Slot value 100 resets head, arm, body, foot and weapon together, leaving shield, hat
            // and suits as they are.
            case 100:
                GameObject.Destroy(m_objHeadMesh);
                GameObject.Destroy(m_objArmMesh);
                GameObject.Destroy(m_objBodyMesh);
                GameObject.Destroy(m_objFootMesh);
                GameObject.Destroy(m_objWeaponMesh);

                if (m_objHead != null) m_objHead.SetActive(true);
                if (m_objArm != null) m_objArm.SetActive(true);
                if (m_objBody != null) m_objBody.SetActive(true);
                if (m_objFoot != null) m_objFoot.SetActive(true);

                break;
        }
    }

    /// <summary>
    /// Builds a new object under the character root whose SkinnedMeshRenderer shares the source's
    /// mesh and materials. Its bones point at the character's own bones, so the clone deforms with
    /// the character's animation rather than the prefab's skeleton.
    /// </summary>
    private GameObject ProcessBonedObject(SkinnedMeshRenderer ThisRenderer, PartBone partBone = null)
    {

        if (ThisRenderer == null)
        {
            Debug.Log("NULL : " + gameObject.name);
        }
        GameObject MeshObject = new GameObject(ThisRenderer.gameObject.name);
        MeshObject.transform.parent = m_trnfChar;
        SkinnedMeshRenderer NewRenderer = MeshObject.AddComponent<SkinnedMeshRenderer>();

        // The bone search root is the CPlayerObject's SkinCharacter when that component exists,
        // otherwise this object's transform.
        Transform Chk = GetComponent<CPlayerObject>() != null ? GetComponent<CPlayerObject>().SkinCharacter : this.transform;

        if (partBone == null)
        {
            Transform[] thisBones = new Transform[ThisRenderer.bones.Length];
            for (int i = 0; i < ThisRenderer.bones.Length; i++)
            {
                // Each source bone is matched by name in the character hierarchy, and a name
                // absent from the rig leaves a null entry. When a partBone is given, the search is
                // skipped and its bone array is used as is.
                thisBones[i] = FindChildByName(ThisRenderer.bones[i].name, Chk);
            }
            NewRenderer.bones = thisBones;
        }
        else
        {
            NewRenderer.bones = partBone.Bones;
        }

        NewRenderer.sharedMesh = ThisRenderer.sharedMesh;

        NewRenderer.materials = ThisRenderer.materials;
        NewRenderer.transform.position = ThisRenderer.transform.position;

        NewRenderer.localBounds = ThisRenderer.localBounds;
        NewRenderer.rootBone = ThisRenderer.rootBone;
        return MeshObject;
    }

    /// <summary>
    /// Linear scan: true at the first gear whose equipped slot matches, false for an empty array.
    /// </summary>
    public bool IsGearSlot(ClientCommon.PacketData.PDAccountHeroGear[] gears, int nSlotId)
    {
        for (int i = 0; i < gears.Length; i++)
        {
            if (gears[i].equippedGearSlotId == nSlotId)
            {
                return true;
            }
        }

        return false;
    }

    public bool IsGearSlot(List<EquippedHeroGear> gears, int nSlotId)
    {
        for (int i = 0; i < gears.Count; i++)
        {
            if (gears[i].SlotId == nSlotId)
            {
                return true;
            }
        }

        return false;
    }


    /// <summary>
    /// Depth-first, pre-order search that returns the first transform whose name equals ThisName,
    /// checking the node before its children; null when nothing matches. With duplicate names, the
    /// one reached first in child order wins.
    /// </summary>
    private Transform FindChildByName(string ThisName, Transform ThisGObj)
    {
        Transform ReturnObj;
        if (ThisGObj.name.Equals(ThisName))
            return ThisGObj.transform;

        for (int i = 0; i < ThisGObj.childCount; i++)
        {
            ReturnObj = FindChildByName(ThisName, ThisGObj.GetChild(i));
            if (ReturnObj != null)
                return ReturnObj;
        }

        return null;
    }


    /// <summary>
    /// The default broomstick id returns null without loading. Any other id loads synchronously
    /// from the "equip_" bundle for the given character id.
    /// </summary>
    public GameObject GetPartAsset(int nCharacterId, int nGearId)
    {
        if (nGearId == (int)DefaultGear.Broomstick)
        {
            return null;
        }

        GameObject part = Config.instance.LoadBundleAsset<GameObject>("equip_" + nCharacterId, nGearId.ToString());

        if (part == null)
        {
            return null;
        }

        return part;
    }

    /// <summary>
    /// Returns the first entry for the slot, or null; the add paths keep it to at most one.
    /// </summary>
    CPartVO FindPart(int nSlotNo)
    {
        for (int i = 0; i < m_partList.Count; i++)
        {
            if (m_partList[i].SlotNo == nSlotNo)
            {
                return m_partList[i];
            }
        }

        return null;
    }

    /// <summary>
    /// Returns without work when the flag is unchanged. Besides the mesh, it toggles both hand
    /// effect boxes, and the left box also holds shield effects.
    /// </summary>
    public void SetVisibleWeapon(bool bSet)
    {
        if (m_bVisibleWeapon == bSet)
        {
            return;
        }
        m_bVisibleWeapon = bSet;

        if (m_objWeaponMesh != null)
        {
            m_objWeaponMesh.gameObject.SetActive(bSet);
        }

        SetActiveWeaponEnchantEffect(bSet);
    }

    /// <summary>
    /// Toggles only the shield mesh; the shield's enchant particles in the left hand box stay as
    /// they are.
    /// </summary>
    public void SetVisibleShield(bool bSet)
    {
        if (m_bVisibleShield == bSet)
        {
            return;
        }
        m_bVisibleShield = bSet;

        if (m_objShieldMesh != null)
        {
            m_objShieldMesh.gameObject.SetActive(bSet);
        }
    }

    /// <summary>
    /// True only when one entry matches both the slot and the exact gear id.
    /// </summary>
    bool ExistPart(int nParts, int nGearId)
    {
        for (int i = 0; i < m_partList.Count; i++)
        {
            if (m_partList[i].SlotNo == nParts && m_partList[i].GearId == nGearId)
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Picks one enchant material from the hero's "effect_" bundle by part name and level. The flag
    /// is raised for weapons whose id within the thousands group is 8 or more and for shields with
    /// 17 or more; when it equals eWeaponIdx.Weapon2 the name gets "_2". Trace: armor at level 9
    /// asks for "armor9", and the array always holds one material.
    /// </summary>
    Material[] GetEquipmentMaterial(int nRawParts, int nEnchantLevel, int nGearId)
    {
        int nWeaponId = 0;
        int nLocalGearId = nGearId % 1000;

        if (nRawParts == (int)RawParts.Weapon && nLocalGearId >= 8)
        {
            nWeaponId = 1;
        }
        else if (nRawParts == (int)RawParts.Shield && nLocalGearId >= 17)
        {
            nWeaponId = 1;
        }


        Material[] materials = new Material[1];

        string[] rawParts = { "weapon", "shield", "armor" };

        if (nWeaponId == (int)eWeaponIdx.Weapon2)
        {
            materials[0] = Config.instance.LoadBundleAsset<Material>("effect_" + m_nCharIdx, rawParts[nRawParts] + nEnchantLevel + "_2");
        }
        else
        {
            materials[0] = Config.instance.LoadBundleAsset<Material>("effect_" + m_nCharIdx, rawParts[nRawParts] + nEnchantLevel);
        }


        return materials;
    }

    /// <summary>
    /// Runs for every AddEquipment call. A chest below the top tier stops the upper-body effect,
    /// and weapon and shield replay their hand effects. The stored level updates when the change
    /// passes the rules below, the level snaps to a tier, meshes get that tier's material, and a
    /// chest at the top tier starts the upper-body effect.
    /// </summary>
    public void SetEquipmentMaterial(int nPart, int nEnchantLevel)
    {
        if (m_nCostumeId != 0 && nPart != (int)GearSlotId.Weapon && nPart != (int)GearSlotId.Shield)
        {
            return;
        }

        // Tier thresholds; the last entry, 15, is the top tier used for the chest effect.
        int[] nEnchantList = { 00, 07, 9, 11, 13, 15 };

        CPartVO part = FindPart(nPart);

        CPlayerObject cplayer = GetComponent<CPlayerObject>();

        if (nPart == (int)GearSlotId.Chest && nEnchantLevel != nEnchantList[nEnchantList.Length - 1])
        {
            if (cplayer != null)
            {
                cplayer.StopDurationEffect("mflyff_UpperFX", false);
            }
            else
            {
                // Without CPlayerObject the effect lives as the first child of pos_fx1, so
                // destroying that child stops it. The anchor must exist on the rig.
                Transform trnfEffect = m_trnfChar.Find("Bip01/Bip01 Pelvis/Bip01 Spine/pos_fx1");
                if (trnfEffect.childCount > 0)
                {
                    Destroy(trnfEffect.GetChild(0).gameObject);
                }
            }
        }

        // Hand effects use the level as passed in, before the tier snapping below. Only the
        // CPlayerObject path returns a transform for the shader fix.
        if (nPart == (int)GearSlotId.Weapon || nPart == (int)GearSlotId.Shield)
        {
            Transform trnfWeaponEnchant = null;
            if (cplayer != null)
            {
                trnfWeaponEnchant = cplayer.PlayWeaponEnchantEffect(nPart, nEnchantLevel);
            }
            else
            {
                PlayWeaponEnchantEffect(nPart, nEnchantLevel);
            }


            if (trnfWeaponEnchant != null)
            {
                EditorShaderFixer.FixEditorShader(trnfWeaponEnchant.gameObject);
            }

        }


        if (part != null)
        {
            // Filters against the stored level. It returns when both levels are below 7, when a
            // rise ends on an even level, or when a drop ends on an odd one. Trace: 9 to 12
            // returns, 9 to 11 applies, 11 to 8 applies. Right after SetEquipment recorded the
            // same level the difference is 0, so only the below-7 check can stop it.
            int nBeforeIdx = part.EnchantLevel;
            if (nBeforeIdx < nEnchantList[1] && nEnchantLevel < nEnchantList[1])
            {
                return;
            }

            if (nEnchantLevel - nBeforeIdx > 0 && nEnchantLevel % 2 == 0)
            {
                return;
            }
            if (nEnchantLevel - nBeforeIdx < 0 && nEnchantLevel % 2 == 1)
            {
                return;
            }

            part.EnchantLevel = nEnchantLevel;
        }

        // Snaps to the highest tier not above the level: 8 gives 7, 10 gives 9, 14 gives 13. 15
        // matches no pair and stays, and anything above 15, such as 20, is clamped to 15 by the
        // next check.
        for (int i = 0; i < nEnchantList.Length - 1; i++)
        {
            if (nEnchantLevel >= nEnchantList[i] && nEnchantLevel < nEnchantList[i + 1])
            {
                nEnchantLevel = nEnchantList[i];
                break;
            }
        }

        if (nEnchantLevel > nEnchantList[nEnchantList.Length - 1])
        {
            nEnchantLevel = nEnchantList[nEnchantList.Length - 1];
        }

        // Hat, suits and other slots get no material. Each listed case reads part.GearId and the
        // slot's rebound mesh, so both an m_partList entry and the mesh must exist.
        switch (nPart)
        {


            case (int)GearSlotId.Weapon:		// WEAPON
                SkinnedMeshRenderer weapon = m_objWeaponMesh.GetComponent<SkinnedMeshRenderer>();
                weapon.materials = GetEquipmentMaterial((int)RawParts.Weapon, nEnchantLevel, part.GearId);
                break;

            case (int)GearSlotId.Shield:		// SHIELD
                SkinnedMeshRenderer shield = m_objShieldMesh.GetComponent<SkinnedMeshRenderer>();
                shield.materials = GetEquipmentMaterial((int)RawParts.Shield, nEnchantLevel, part.GearId);
                break;

            case (int)GearSlotId.Head:		// HEAD
                SkinnedMeshRenderer head = m_objHeadMesh.GetComponent<SkinnedMeshRenderer>();
                head.materials = GetEquipmentMaterial((int)RawParts.Armor, nEnchantLevel, part.GearId);
                break;

            case (int)GearSlotId.Hands:		// ARM
                SkinnedMeshRenderer arm = m_objArmMesh.GetComponent<SkinnedMeshRenderer>();
                arm.materials = GetEquipmentMaterial((int)RawParts.Armor, nEnchantLevel, part.GearId);
                break;

            case (int)GearSlotId.Chest:		// BODY
                SkinnedMeshRenderer body = m_objBodyMesh.GetComponent<SkinnedMeshRenderer>();
                body.materials = GetEquipmentMaterial((int)RawParts.Armor, nEnchantLevel, part.GearId);
                break;

            case (int)GearSlotId.Legs:		// FOOT
                SkinnedMeshRenderer foot = m_objFootMesh.GetComponent<SkinnedMeshRenderer>();
                foot.materials = GetEquipmentMaterial((int)RawParts.Armor, nEnchantLevel, part.GearId);
                break;
        }

        if (nPart == (int)GearSlotId.Chest && nEnchantLevel == nEnchantList[nEnchantList.Length - 1])
        {
            if (cplayer != null)
            {
                cplayer.PlayUpperEffect();
            }
            else
            {
                Transform trnfEffect = null;
                Transform trnf = m_trnfChar.Find("Bip01/Bip01 Pelvis/Bip01 Spine/pos_fx1");
                // Spawns the shared upper-body effect only when pos_fx1 has no child, so repeated
                // calls do not stack copies.
                if (trnf.childCount == 0)
                {
                    trnfEffect = (GameObject.Instantiate(Config.instance.LoadBundleAsset<GameObject>("effect_common", "mflyff_UpperFX")) as GameObject).transform;
                    trnfEffect.position = trnf.position;
                    trnfEffect.SetParent(trnf);
                }
            }
        }
    }

    /// <summary>
    /// Sets the particle emission rate from a table keyed by hero id times 100, plus slot times 10,
    /// plus the weapon index. Trace: hero 1, slot 6, index 0 gives 160 and a rate of 65, while a
    /// key not in the table, such as 162, gives 150. Both particle systems are shaped to the
    /// parent's SkinnedMeshRenderer.
    /// </summary>
    public void SetWeaponEffect(int nSlotId, Transform trnfEffect)
    {
        int nIdx = m_nCharIdx * 100 + nSlotId * 10 + m_nWeaponIdx;

        Dictionary<int, float> dicEmission = new Dictionary<int, float>();
        dicEmission.Clear();

        dicEmission.Add(160, 65);
        dicEmission.Add(161, 170);
        dicEmission.Add(170, 30);
        dicEmission.Add(260, 170);
        dicEmission.Add(261, 130);
        dicEmission.Add(360, 100);
        dicEmission.Add(361, 170);
        dicEmission.Add(370, 25);


        float fRate = dicEmission.ContainsKey(nIdx) ? dicEmission[nIdx] : 150;

        ParticleSystem particleA = trnfEffect.Find("wfx_a").GetComponent<ParticleSystem>();
        ParticleSystem particleB = trnfEffect.Find("wfx_spark").GetComponent<ParticleSystem>();


        ParticleSystem.ShapeModule particleShapeA = particleA.shape;
        particleShapeA.enabled = true;
        particleShapeA.shapeType = ParticleSystemShapeType.SkinnedMeshRenderer;
        particleShapeA.skinnedMeshRenderer = trnfEffect.parent.GetComponent<SkinnedMeshRenderer>();

        particleShapeA = particleB.shape;
        particleShapeA.enabled = true;
        particleShapeA.shapeType = ParticleSystemShapeType.SkinnedMeshRenderer;
        particleShapeA.skinnedMeshRenderer = trnfEffect.parent.GetComponent<SkinnedMeshRenderer>();


        // Changes only the first system's emission rate; the spark system keeps its own rate.
        ParticleSystem.EmissionModule particleEmission = particleA.emission;
        particleEmission.enabled = true;
        particleEmission.type = ParticleSystemEmissionType.Time;
        particleEmission.rate = new ParticleSystem.MinMaxCurve(fRate);

        // The parent is switched off and back on in the same call, after its particle settings
        // change.
        trnfEffect.parent.gameObject.SetActive(false);
        trnfEffect.parent.gameObject.SetActive(true);
    }

    /// <summary>
    /// Toggles both hand boxes as a whole, hiding or showing every effect parented under them.
    /// </summary>
    public void SetActiveWeaponEnchantEffect(bool bActive)
    {
        m_trnfWeponbox1.gameObject.SetActive(bActive);
        m_trnfWeponbox2.gameObject.SetActive(bActive);
    }

    /// <summary>
    /// Rebuilds the hand particle effect for a slot from its stored gear id, deriving the weapon
    /// index as ChangeEquipment does. The right box is cleared for any non-shield slot, and the
    /// left box for shields and for the hero and weapon pairs listed below.
    /// </summary>
    public void PlayWeaponEnchantEffect(int nSlotId, int nEnchantLevel)
    {
        int nWeaponId = GetGearid(nSlotId) != 0 && (GetGearid(nSlotId) / 1000) % 2 == 0 ? 1 : 0;

        if (GetGearid(nSlotId) / 1000 == 4 && GetGearid(nSlotId) % 1000 > 8)
        {
            nWeaponId = 2;
        }

        int[] nEffectList = { 11, 13, 15 };

        Transform dstEffect = m_trnfWeponbox1;
        string sWeaponType = string.Empty; ;
        Vector3 vPos = new Vector3(0, 0, 0);
        Vector3 vRotate = new Vector3(0, 0, 0);

        if (nSlotId != (int)GearSlotId.Shield)
        {
            if (m_trnfWeponbox1.childCount > 0)
            {
                // Destroy is deferred to the end of the frame, so childCount stays fixed during
                // the loop and every child is visited.
                for (int i = 0; i < m_trnfWeponbox1.childCount; i++)
                {
                    Destroy(m_trnfWeponbox1.GetChild(i).gameObject);
                }
            }
        }

        // Left-box clearing covers shields, hero 1 and hero 3 with Weapon2, and hero 2 with
        // WeaponBase or Weapon2.
        if (nSlotId == (int)GearSlotId.Shield ||
            (m_nCharIdx == 1 && nWeaponId == (int)eWeaponIdx.Weapon2) ||
            (m_nCharIdx == 2 && nWeaponId == (int)eWeaponIdx.WeaponBase) ||
            (m_nCharIdx == 2 && nWeaponId == (int)eWeaponIdx.Weapon2) ||
            (m_nCharIdx == 3 && nWeaponId == (int)eWeaponIdx.Weapon2))
        {
            if (m_trnfWeponbox2.childCount > 0)
            {
                for (int i = 0; i < m_trnfWeponbox2.childCount; i++)
                {
                    Destroy(m_trnfWeponbox2.GetChild(i).gameObject);
                }
            }
        }

        // Effects start at level 11; below it the boxes are only cleared.
        if (nEnchantLevel < nEffectList[0])
        {
            return;
        }

        // Chooses the effect type, target box and local offset per hero and weapon index: "shield"
        // on the left box for shields, "swd" and "axi" for the listed pairs, "bow" on the left
        // box, and "yoyo" on both boxes. A pair that matches none leaves the type empty.
        if (nSlotId == (int)GearSlotId.Shield)
        {
            sWeaponType = "shield";
            dstEffect = m_trnfWeponbox2;
        }
        else if ((m_nCharIdx == 1 && nWeaponId == (int)eWeaponIdx.WeaponBase) ||
            (m_nCharIdx == 2 && nWeaponId == (int)eWeaponIdx.Weapon2) ||
            (m_nCharIdx == 3 && nWeaponId == (int)eWeaponIdx.WeaponBase))
        {
            sWeaponType = "swd";

            if (m_nCharIdx == 1 && nWeaponId == (int)eWeaponIdx.WeaponBase)
            {
                vRotate = new Vector3(90f, 0, 0f);
            }
            else if (m_nCharIdx == 2 && nWeaponId == (int)eWeaponIdx.Weapon2)
            {
                vPos = new Vector3(0, 0, -0.35f);
                vRotate = new Vector3(90f, 5, 0f);
            }
            else
            {
                vPos = new Vector3(0, 0, -0.2f);
                vRotate = new Vector3(90f, 0, 0f);
            }
        }
        else if ((m_nCharIdx == 1 && nWeaponId == (int)eWeaponIdx.Weapon2) ||
            (m_nCharIdx == 3 && nWeaponId == (int)eWeaponIdx.Weapon2))
        {
            sWeaponType = "axi";

            if (m_nCharIdx == 3 && nWeaponId == (int)eWeaponIdx.Weapon2)
            {
                vPos = new Vector3(0, 0, -0.45f);
            }
            vRotate = new Vector3(90f, 0, 0f);
        }
        else if (m_nCharIdx == 2 && nWeaponId == (int)eWeaponIdx.WeaponBase)
        {
            sWeaponType = "bow";
            dstEffect = m_trnfWeponbox2;
        }
        else if (m_nCharIdx == 2 && nWeaponId == (int)eWeaponIdx.Weapon3)
        {
            sWeaponType = "yoyo";
            dstEffect = m_trnfWeponbox1;
        }

        if (nEnchantLevel >= nEffectList[0])
        {

            // Maps levels to the prefabs in effect_common: 12 uses 11, 14 uses 13, and anything
            // above 15 uses 15. Trace: a "swd" weapon at level 14 spawns "wfx_swd_13".
            if (nEnchantLevel == 12)
            {
                nEnchantLevel = 11;
            }
            else if (nEnchantLevel == 14)
            {
                nEnchantLevel = 13;
            }
            else if (nEnchantLevel > 15)
            {
                nEnchantLevel = 15;
            }

            // The prefab must exist in effect_common, since the Instantiate result is used
            // directly.
            Transform trnfEffect = (GameObject.Instantiate(Config.instance.LoadBundleAsset<GameObject>("effect_common", "wfx_" + sWeaponType + "_" + nEnchantLevel)) as GameObject).transform;
            trnfEffect.transform.position = dstEffect.position;
            trnfEffect.SetParent(dstEffect);
            trnfEffect.transform.localPosition = vPos;
            trnfEffect.transform.localRotation = Quaternion.Euler(vRotate);


            // For this pair the same effect is mirrored on the left box, with the same offset and
            // rotation.
            if (m_nCharIdx == 2 && nWeaponId == (int)eWeaponIdx.Weapon3)
            {
                Transform trnfEffect2 = (GameObject.Instantiate(Config.instance.LoadBundleAsset<GameObject>("effect_common", "wfx_" + sWeaponType + "_" + nEnchantLevel)) as GameObject).transform;
                trnfEffect2.transform.position = m_trnfWeponbox2.position;
                trnfEffect2.SetParent(m_trnfWeponbox2);
                trnfEffect2.transform.localPosition = vPos;
                trnfEffect2.transform.localRotation = Quaternion.Euler(vRotate);
            }
        }
    }

    /// <summary>
    /// Maps slot numbers to rebound meshes: 6 weapon, 7 shield, 8 head, 9 body, 10 arm, 11 foot;
    /// other numbers return null. The mesh for a listed slot must exist, because its transform is
    /// read directly.
    /// </summary>
    public Transform GetMeshObject(int nSlotId)
    {
        switch (nSlotId)
        {
            case 6:
                return m_objWeaponMesh.transform;
            case 7:
                return m_objShieldMesh.transform;
            case 8:
                return m_objHeadMesh.transform;
            case 10:
                return m_objArmMesh.transform;
            case 9:
                return m_objBodyMesh.transform;
            case 11:
                return m_objFootMesh.transform;

            default:
                return null;
        }
    }

    /// <summary>
    /// Returns 0 when the slot has no entry, otherwise the stored gear id; PlayWeaponEnchantEffect
    /// relies on this.
    /// </summary>
    public int GetGearid(int nSlotId)
    {
        CPartVO part = m_partList.Find(a => a.SlotNo == nSlotId);
        if (part == null)
        {
            return 0;
        }
        return part.GearId;
    }

    // broom
    public bool SetBroom(bool bFlying, int nMountTierId = -1)
    {
        // Attaches or removes a mount and returns whether a tier is set. Any current mount is
        // killed first, so each call replaces it rather than adding another.
        if (m_vehBroomObject != null)
        {
            m_vehBroomObject.Kill();
        }

        // -1 reuses the tier from the last call, and tier 0 returns false with no mount.
        if (nMountTierId != -1)
        {
            m_nMountTierId = nMountTierId;
        }
        int nBroomIdx = m_nMountTierId;
        if (nBroomIdx == 0)
        {
            return false;
        }

        // Flying removes the mount and still returns true; only the grounded state builds one.
        if (bFlying)
        {
            if (m_vehBroomObject != null)
            {
                m_vehBroomObject.Kill();
                m_vehBroomObject = null;
            }
        }
        else
        {
            // The mount prefab path uses a two-digit tier, so tier 3 loads "Mount/Mount_Tier03".
            // Its Animator is disabled, every child moves to the "Player" layer, and it is zeroed
            // under the broom anchor.
            m_objBroom = Resources.Load<GameObject>("Mount/Mount_Tier" + nBroomIdx.ToString("00"));

            Transform trnfBroom = (GameObject.Instantiate(m_objBroom) as GameObject).transform;
            trnfBroom.GetComponent<Animator>().enabled = false;
            m_vehBroomObject = trnfBroom.GetComponent<CVehicleObject>();

            Transform[] trnfList = m_vehBroomObject.GetComponentsInChildren<Transform>();
            foreach (Transform trnf in trnfList)
            {
                trnf.gameObject.layer = LayerMask.NameToLayer("Player");
            }
            trnfBroom.SetParent(m_trnfBroom);

            trnfBroom.localPosition = Vector3.zero;
            trnfBroom.localEulerAngles = Vector3.zero;
            // Per-mount scale: tiers not listed use 0.7, the listed ones are smaller, and
            // HorrorCrow is scaled unevenly.
            if (nBroomIdx == (int)GameDefine.eBroomID.PumpkinCar || nBroomIdx == (int)GameDefine.eBroomID.GhostBroom)
            {
                trnfBroom.localScale = new Vector3(.45f, .45f, .45f);
            }
            else if (nBroomIdx == (int)GameDefine.eBroomID.Magikoon)
            {
                trnfBroom.localScale = new Vector3(.5f, .5f, .5f);
            }
            else if (nBroomIdx == (int)GameDefine.eBroomID.PlatinumOrb)
            {
                trnfBroom.localScale = new Vector3(0.55f, 0.55f, 0.55f);
            }
            else if (nBroomIdx == (int)GameDefine.eBroomID.HorrorCrowCar)
            {
                trnfBroom.localScale = new Vector3(.6f, .6f, .6f);
            }
            else if (nBroomIdx == (int)GameDefine.eBroomID.HorrorCrow)
            {
                trnfBroom.localScale = new Vector3(.65f, .55f, .55f);
            }
            else
            {
                trnfBroom.localScale = new Vector3(.7f, .7f, .7f);
            }
        }

        return true;
    }

    /// <summary>
    /// Rebuilds rebound meshes for head, arm, body, foot and weapon in one pass and hides their
    /// sources, without touching m_partList or materials. All five source instances must exist.
    /// </summary>
    public void AddEquipment()
    {
        SkinnedMeshRenderer ThisRenderer = null;

        // head
        ThisRenderer = m_objHead.GetComponentInChildren<SkinnedMeshRenderer>();


        m_objHeadMesh = ProcessBonedObject(ThisRenderer);
        m_objHeadMesh.layer = LayerMask.NameToLayer(m_sLayerName);

        // arm
        ThisRenderer = m_objArm.GetComponentInChildren<SkinnedMeshRenderer>();

        m_objArmMesh = ProcessBonedObject(ThisRenderer);
        m_objArmMesh.layer = LayerMask.NameToLayer(m_sLayerName);

        // body
        ThisRenderer = m_objBody.GetComponentInChildren<SkinnedMeshRenderer>();


        m_objBodyMesh = ProcessBonedObject(ThisRenderer);
        m_objBodyMesh.layer = LayerMask.NameToLayer(m_sLayerName);

        // foot
        ThisRenderer = m_objFoot.GetComponentInChildren<SkinnedMeshRenderer>();


        m_objFootMesh = ProcessBonedObject(ThisRenderer);
        m_objFootMesh.layer = LayerMask.NameToLayer(m_sLayerName);

        // weapon
        ThisRenderer = m_objWeapon.GetComponentInChildren<SkinnedMeshRenderer>();


        m_objWeaponMesh = ProcessBonedObject(ThisRenderer);
        m_objWeaponMesh.layer = LayerMask.NameToLayer(m_sLayerName);

        m_objHead.SetActive(false);
        m_objArm.SetActive(false);
        m_objBody.SetActive(false);
        m_objFoot.SetActive(false);
        m_objWeapon.SetActive(false);
    }

    /// <summary>
    /// True only when the entry's gear id has a nonzero remainder within its thousands group: 8000
    /// gives false, 8003 gives true, and no entry gives false.
    /// </summary>
    public bool IsEquippedSlot(int nSlotId)
    {
        CPartVO part = m_partList.Find(a => a.SlotNo == nSlotId);

        if (part == null)
        {
            return false;
        }

        return part.GearId % 1000 != 0;
    }

    /// <summary>
    /// 0 returns the base name; any other number returns the base name with "_shadow".
    /// </summary>
    private string GetNameIndex(string sBaseName, int nNo)
    {
        if (nNo == 0)
        {
            return sBaseName;
        }

        return sBaseName + "_shadow";
    }

    /// <summary>
    /// Synchronous counterpart of ChangeEquipment. It uses the same default mapping for gear 0,
    /// except that the broom default is DefaultGear.Broomstick, then loads and equips at once.
    /// </summary>
    public void SetEquipments(int nSlotId, int nGearId, int nEnchantLevel)
    {
        if (nGearId == 0)
        {
            nGearId += nSlotId * 1000;

            switch (nSlotId)
            {
                case (int)GearSlotId.Hat:
                case (int)GearSlotId.Suits:
                case (int)GearSlotId.Weapon:
                    nGearId = 0;
                    break;
                case (int)GearSlotId.Broom:
                    nGearId = (int)DefaultGear.Broomstick;
                    break;
            }

        }


        SetEquipment(nSlotId, nGearId, nEnchantLevel);
    }

    /// <summary>
    /// Loads the prefab synchronously with GetPartAsset and instantiates it before updating
    /// m_partList. It then builds the mesh and updates the weapon animation last, with no costume
    /// check. Other slots return without recording anything.
    /// </summary>
    public void SetEquipment(int nPart, int nGearId, int nEnchantLevel)
    {
        switch (nPart)
        {
            case (int)GearSlotId.Weapon:		// WEAPON
                GameObject.Destroy(m_objWeapon);
                m_objWeapon = GetPartAsset(m_nCharIdx, nGearId);

                m_objWeapon = GameObject.Instantiate(m_objWeapon, transform.position, Quaternion.identity) as GameObject;
                m_objWeapon.transform.parent = m_trnfChar;
                break;

            case (int)GearSlotId.Shield:		// SHIELD	
                GameObject.Destroy(m_objShield);
                m_objShield = GetPartAsset(m_nCharIdx, nGearId);

                m_objShield = GameObject.Instantiate(m_objShield, transform.position, Quaternion.identity) as GameObject;
                m_objShield.transform.parent = m_trnfChar;
                break;

            case (int)GearSlotId.Head:		// HEAD
                GameObject.Destroy(m_objHead);
                m_objHead = GetPartAsset(m_nCharIdx, nGearId);

                m_objHead = GameObject.Instantiate(m_objHead, transform.position, Quaternion.identity) as GameObject;
                m_objHead.transform.parent = m_trnfChar;
                break;

            case (int)GearSlotId.Hands:		// ARM
                GameObject.Destroy(m_objArm);
                m_objArm = GetPartAsset(m_nCharIdx, nGearId);

                m_objArm = GameObject.Instantiate(m_objArm, transform.position, Quaternion.identity) as GameObject;
                m_objArm.transform.parent = m_trnfChar;
                break;

            case (int)GearSlotId.Chest:		// BODY
                GameObject.Destroy(m_objBody);
                m_objBody = GetPartAsset(m_nCharIdx, nGearId);

                m_objBody = GameObject.Instantiate(m_objBody, transform.position, Quaternion.identity) as GameObject;
                m_objBody.transform.parent = m_trnfChar;
                break;

            case (int)GearSlotId.Legs:		// FOOT
                GameObject.Destroy(m_objFoot);
                m_objFoot = GetPartAsset(m_nCharIdx, nGearId);

                m_objFoot = GameObject.Instantiate(m_objFoot, transform.position, Quaternion.identity) as GameObject;
                m_objFoot.transform.parent = m_trnfChar;
                break;
            default:
                return;
        }

        // Replaces the slot entry after the new instance exists, so RemoveEquipment reactivates
        // nothing but the new source, which AddEquipment hides again.
        if (FindPart(nPart) != null)
        {
            RemoveEquipment(nPart);
            m_partList.Remove(FindPart(nPart));
        }

        m_partList.Add(new CPartVO(nPart, nGearId, nEnchantLevel));

        int nWeaponId = 0;
        if (nPart == 6)
        {
            // Same weapon index rule as ChangeEquipment, written with eWeaponIdx names.
            nWeaponId = nGearId != 0 && (nGearId / 1000) % 2 == 0 ? (int)eWeaponIdx.Weapon2 : (int)eWeaponIdx.WeaponBase;

            if (nGearId / 1000 == 4 && nGearId % 1000 > 8)
            {
                nWeaponId = (int)eWeaponIdx.Weapon3;
            }
        }

        // The mesh and materials are built before the animator update, the reverse of the order in
        // ChangeEquipment.
        AddEquipment(nPart, nEnchantLevel);

        if (nPart == 6)
        {
            CPlayerObject cplayer = GetComponent<CPlayerObject>();
            Animator animator = GetComponent<Animator>();
            if (m_objWeapon == null && nWeaponId != (int)eWeaponIdx.WeaponBase)
            {
                animator.SetInteger("weapon", nWeaponId);
                m_nWeaponIdx = nWeaponId;
            }
            else if (m_nWeaponIdx != nWeaponId)
            {
                animator.SetInteger("weapon", nWeaponId);
                animator.SetInteger("weaponidx", m_nWeaponIdx);
                animator.SetBool("change", true);
                m_nWeaponIdx = nWeaponId;
            }

            if (cplayer != null)
            {
                cplayer.WeaponIndex = m_nWeaponIdx;
            }
        }
    }

    /// <summary>
    /// Equips a prefab the caller has already loaded. Apart from taking the given object, it
    /// follows SetEquipment(int, int, int): instantiate, replace the slot entry, build the mesh,
    /// then update the weapon animation.
    /// </summary>
    public void OnResGetPartAsset(GameObject part, int nPart, int nGearId, int nEnchantLevel)
    {
        switch (nPart)
        {
            case (int)GearSlotId.Weapon:		// WEAPON
                GameObject.Destroy(m_objWeapon);
                m_objWeapon = part;
                m_objWeapon = GameObject.Instantiate(m_objWeapon, transform.position, Quaternion.identity) as GameObject;
                m_objWeapon.transform.parent = m_trnfChar;
                break;

            case (int)GearSlotId.Shield:		// SHIELD	
                GameObject.Destroy(m_objShield);
                m_objShield = part;
                m_objShield = GameObject.Instantiate(m_objShield, transform.position, Quaternion.identity) as GameObject;
                m_objShield.transform.parent = m_trnfChar;
                break;

            case (int)GearSlotId.Head:		// HEAD
                GameObject.Destroy(m_objHead);
                m_objHead = part;
                m_objHead = GameObject.Instantiate(m_objHead, transform.position, Quaternion.identity) as GameObject;
                m_objHead.transform.parent = m_trnfChar;
                break;

            case (int)GearSlotId.Hands:		// ARM
                GameObject.Destroy(m_objArm);
                m_objArm = part;
                m_objArm = GameObject.Instantiate(m_objArm, transform.position, Quaternion.identity) as GameObject;
                m_objArm.transform.parent = m_trnfChar;
                break;

            case (int)GearSlotId.Chest:		// BODY
                GameObject.Destroy(m_objBody);
                m_objBody = part;
                m_objBody = GameObject.Instantiate(m_objBody, transform.position, Quaternion.identity) as GameObject;
                m_objBody.transform.parent = m_trnfChar;
                break;

            case (int)GearSlotId.Legs:		// FOOT
                GameObject.Destroy(m_objFoot);
                m_objFoot = part;
                m_objFoot = GameObject.Instantiate(m_objFoot, transform.position, Quaternion.identity) as GameObject;
                m_objFoot.transform.parent = m_trnfChar;
                break;
            default:
                return;
        }



        // The weapon index is computed before the list update and mesh build, using the rule from
        // ChangeEquipment.
        int nWeaponId = 0;
        if (nPart == 6)
        {
            nWeaponId = nGearId != 0 && (nGearId / 1000) % 2 == 0 ? (int)eWeaponIdx.Weapon2 : (int)eWeaponIdx.WeaponBase;

            if (nGearId / 1000 == 4 && nGearId % 1000 > 8)
            {
                nWeaponId = (int)eWeaponIdx.Weapon3;
            }
        }

        if (FindPart(nPart) != null)
        {
            RemoveEquipment(nPart);
            m_partList.Remove(FindPart(nPart));
        }

        m_partList.Add(new CPartVO(nPart, nGearId, nEnchantLevel));
        AddEquipment(nPart, nEnchantLevel);

        // Same animator rules as ChangeEquipment; CPlayerObject, when present, receives the final
        // index.
        if (nPart == 6)
        {
            CPlayerObject cplayer = GetComponent<CPlayerObject>();
            Animator animator = GetComponent<Animator>();
            if (m_objWeapon == null && nWeaponId != (int)eWeaponIdx.WeaponBase)
            {
                animator.SetInteger("weapon", nWeaponId);
                m_nWeaponIdx = nWeaponId;
            }
            else if (m_nWeaponIdx != nWeaponId)
            {
                animator.SetInteger("weapon", nWeaponId);
                animator.SetInteger("weaponidx", m_nWeaponIdx);
                animator.SetBool("change", true);
                m_nWeaponIdx = nWeaponId;
            }

            if (cplayer != null)
            {
                cplayer.WeaponIndex = m_nWeaponIdx;
            }
        }
    }


}

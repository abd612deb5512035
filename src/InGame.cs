/*
 * GameUI and CameraControl are looked up lazily and cached, so callers should go through the
 * gameUI and cameraControl properties, and either may still be null. Creation of heroes, monsters,
 * drops and NPCs runs through the InGameController held by the base View, either all at once,
 * which then ends the scene change, or one object per frame in the coroutine version. Effects are
 * popped from the shared pool in ResourceContainer under "bundle:asset" keys built from names,
 * character ids and indices. Dead monsters get a delayed backstop that clears any object still
 * registered.
 */
using System.Collections;
using System.Collections.Generic;
using ClientCommon.PacketData;
using UnityEngine;

/// <summary>
/// 인게임 씬(마을, 필드, 던전)의 뷰 기반. 게임 UI와 카메라를 찾아 두고, 영웅/몬스터/드롭/NPC 객체 생성,
/// 이펙트(객체 풀), BGM을 맡는다.
/// </summary>
public class InGame : View
{
    /// <summary>
    /// 컬링 거리(단계별). GetCullDistance(단계)로 읽는다.
    /// </summary>
    public float[] CullDistances = { 20f, 35f, 50f };

    protected GameUI _gameUI;
    protected CameraControl _cameraControl;

    /// <summary>
    /// 게임 UI. 컨트롤러가 Awake에서 만들어질 때도 쓰므로 처음 읽을 때 찾는다.
    /// </summary>
    public GameUI gameUI
    {
        get
        {
            // Unity's overloaded == also treats a destroyed GameUI as null, so the search runs
            // again once the old one is gone; FindObjectOfType can still return null when the
            // scene has no GameUI.
            if (_gameUI == null)
            {
                _gameUI = FindObjectOfType<GameUI>();
            }
            return _gameUI;
        }
    }

    public CameraControl cameraControl
    {
        get
        {
            // Needs a main camera; without one, or when the main camera has no CameraControl, this
            // returns null and the lookup is tried again on the next read.
            if (_cameraControl == null && Camera.main != null)
            {
                _cameraControl = Camera.main.GetComponent<CameraControl>();
            }
            return _cameraControl;
        }
    }

    private InGameController inGameController
    {
        // Null when the view's controller is not an InGameController; the creation and cleanup
        // methods below need it to be one.
        get { return Controller as InGameController; }
    }

    protected virtual void Start()
    {
        // Forces the lazy lookup once at start so the cache is filled early.
        _gameUI = gameUI;
    }

    #region BGM

    /// <summary>
    /// 씬의 시작 BGM. 이전 씬의 BGM 끝 처리는 지운다.
    /// </summary>
    public virtual void PlayStartBGM()
    {
        // The base version plays no track; it only clears pending BGM events.
        SoundController.Instance.ClearBgmEvents();
    }

    public void PlayBGM(string sKey, bool bLoop = false)
    {
        SoundController.Instance.PlayBgm(sKey, bLoop);
    }

    #endregion

    #region Camera

    public void FollowBackCamera(bool bFollowBack)
    {
        // Camera calls are skipped quietly when no CameraControl is found.
        if (cameraControl != null)
        {
            cameraControl.FollowingBack = bFollowBack;
        }
    }

    public void CameraDamageAction()
    {
        if (cameraControl != null)
        {
            cameraControl.DamageAction(0.4f);
        }
    }

    public float GetCullDistance(int nLevel)
    {
        // Out-of-range levels are clamped to the ends: with the default three values, level -1
        // gives 20 and level 7 gives 50.
        return CullDistances[Mathf.Clamp(nLevel, 0, CullDistances.Length - 1)];
    }

    #endregion

    #region Objects

    /// <summary>
    /// 입장할 때 받은 객체들을 만든다: 내 영웅, 다른 영웅, 몬스터, 드롭, NPC. 그러면 씬 변경이 끝난다
    /// (SkyDungeonController.SetPlayers 가 자기 영웅들을 만든 뒤 끝내듯이).
    /// </summary>
    public void CreateObjects(PDAccountHero myAccountHero, PDAccountHero[] accountHeroes, PDMonsterInstance[] monsters, PDDropObject[] dropObjects, List<Npc> npcList)
    {
        // A null myAccountHero, array or list just skips that group; the other groups are still
        // created.
        InGameController controller = inGameController;

        if (myAccountHero != null)
        {
            controller.CreatePlayerObject(myAccountHero);
        }

        CreateOthers(controller, accountHeroes, monsters);

        if (dropObjects != null)
        {
            for (int i = 0; i < dropObjects.Length; i++)
                controller.CreateDropItem(dropObjects[i]);
        }

        if (npcList != null)
        {
            for (int i = 0; i < npcList.Count; i++)
                controller.CreateNpc(npcList[i]);
        }

        // Runs only after every group has been created, ending the scene transition.
        gameUI.EndSceneChange();
    }

    private void CreateOthers(InGameController controller, PDAccountHero[] accountHeroes, PDMonsterInstance[] monsters)
    {
        if (accountHeroes != null)
        {
            for (int i = 0; i < accountHeroes.Length; i++)
            {
                // Each hero and monster is registered with its Add…Data call before its object is
                // created.
                controller.AddHeroData(accountHeroes[i]);
                controller.CreateUserObject(accountHeroes[i]);
            }
        }

        if (monsters != null)
        {
            for (int i = 0; i < monsters.Length; i++)
            {
                controller.AddMonsterData(monsters[i]);
                controller.CreateMonster(monsters[i]);
            }
        }
    }

    /// <summary>
    /// CreateObjects와 같으나 한 프레임에 한 객체씩 만든다.
    /// </summary>
    public IEnumerator CreateObjectsCoroutine(PDAccountHero myAccountHero, PDAccountHero[] accountHeroes, PDMonsterInstance[] monsters, PDDropObject[] dropObjects)
    {
        // Yields after each object so creation spreads over frames; unlike CreateObjects it
        // creates no NPCs and does not call EndSceneChange.
        InGameController controller = inGameController;

        if (myAccountHero != null)
        {
            controller.CreatePlayerObject(myAccountHero);
            yield return null;
        }

        if (accountHeroes != null)
        {
            for (int i = 0; i < accountHeroes.Length; i++)
            {
                // Wraps the single hero in a one-element array so CreateOthers registers and
                // creates it the same way as the batch path.
                CreateOthers(controller, new PDAccountHero[] { accountHeroes[i] }, null);
                yield return null;
            }
        }

        if (monsters != null)
        {
            for (int i = 0; i < monsters.Length; i++)
            {
                CreateOthers(controller, null, new PDMonsterInstance[] { monsters[i] });
                yield return null;
            }
        }

        if (dropObjects != null)
        {
            for (int i = 0; i < dropObjects.Length; i++)
            {
                controller.CreateDropItem(dropObjects[i]);
                yield return null;
            }
        }
    }

    /// <summary>
    /// 몬스터가 쓰러지는 동안 기다렸다가 드롭을 만든다.
    /// </summary>
    public void CreateDelayedDrop(PDDropObject dropObject, long lnMonsterInstanceId)
    {
        StartCoroutine(CreateDropAfterDelay(dropObject));
    }

    private IEnumerator CreateDropAfterDelay(PDDropObject dropObject)
    {
        // Fixed one-second wait; the coroutine runs on this component, so deactivating or
        // destroying its GameObject first cancels the drop.
        yield return new WaitForSeconds(1f);
        inGameController.CreateDropItem(dropObject);
    }

    /// <summary>
    /// 죽은 몬스터의 정리를 놓치지 않게 한다: 잠시 뒤에도 몬스터 객체가 남아 있으면(공격 연출의 타격 처리가 정리하지
    /// 않았으면) 객체를 지우고 목록과 미니맵에서 뺀다.
    /// </summary>
    public IEnumerator RemoveObject(int nKillerId, long lnMonsterInstanceId)
    {
        // Must be started as a coroutine to wait; after three seconds it does nothing if the
        // controller is gone or monsterManager no longer holds the id, so normal cleanup before
        // then wins.
        yield return new WaitForSeconds(3f);

        InGameController controller = inGameController;
        if (controller == null || !controller.monsterManager.ContainsKey(lnMonsterInstanceId))
            yield break;

        // The object is removed while the entry is still in monsterManager, so the lookup works;
        // only then is the entry dropped and the minimap and monster count updated.
        controller.monsterManager[lnMonsterInstanceId].RemoveObject();
        controller.RemoveMonsterManger(nKillerId, lnMonsterInstanceId);
        gameUI.RemoveMonsterOnMap(lnMonsterInstanceId);
        controller.UpdateMonsterCount();
    }

    public void UpdateMonsterPosition(Vector3 position, long lnMonsterInstanceId)
    {
        // Only the minimap marker moves; the monster object itself is not touched here.
        gameUI.UpdateMonsterOnMap(lnMonsterInstanceId, position);
    }

    public void RemoveMonsterMinimap(long lnMonsterInstanceId)
    {
        gameUI.RemoveMonsterOnMap(lnMonsterInstanceId);
    }

    #endregion

    #region Effects (object pool)

    private static GameObjectPoolManager Pool
    {
        get { return ResourceContainer.Instance.GameObjectPoolManager; }
    }

    /// <summary>
    /// 풀에서 키의 객체를 꺼내 놓는다. 풀에 없는 키면 null. lifeTime이 0보다 크면 그 시간 뒤 풀로 돌아간다.
    /// </summary>
    private Transform PopEffect(string sKey, Vector3 position, Quaternion rotation, float fLifeTime)
    {
        // Returns null rather than reaching Pool when the ResourceContainer instance is missing.
        if (ResourceContainer.Instance == null)
            return null;

        GameObject obj = Pool.PopObject(sKey, fLifeTime);
        // A key with no pooled object gives null, which every Play method passes on unchanged, so
        // callers must check the result.
        if (obj == null)
            return null;

        // Position and rotation are set on every pop, so a reused object does not keep its
        // previous placement.
        obj.transform.position = position;
        obj.transform.rotation = rotation;
        return obj.transform;
    }

    public void PushObjectInPool(string sKey, GameObject obj)
    {
        // When ResourceContainer is absent the push is dropped and the object is left as it is.
        if (ResourceContainer.Instance != null)
            Pool.PushObject(sKey, obj);
    }

    /// <summary>
    /// Resources 경로로 풀에 올라간 객체(예: "DropItem/...")를 꺼낸다.
    /// </summary>
    public Transform PopObjectInPoolResources(string sPath, Vector3 position, Quaternion rotation, float fLifeTime)
    {
        return PopEffect(sPath, position, rotation, fLifeTime);
    }

    public Transform PlayCommonEffect(string sName, Vector3 position)
    {
        // Uses identity rotation and the default 3-second lifetime.
        return PlayCommonEffect(sName, position, Quaternion.identity);
    }

    public Transform PlayCommonEffect(string sName, Vector3 position, Quaternion rotation, float fLifeTime = 3f)
    {
        // Key example: name "hit" gives "effect_common:hit".
        return PopEffect("effect_common:" + sName, position, rotation, fLifeTime);
    }

    public Transform PlayHeroEffect(int nCharacterId, string sName, Vector3 position, Quaternion rotation, float fLifeTime)
    {
        // The character id is not padded: id 3 and name "slash" give "effect_3:slash".
        return PopEffect("effect_" + nCharacterId + ":" + sName, position, rotation, fLifeTime);
    }

    /// <summary>
    /// 몬스터 이펙트: "effect_mon" 번들의 "mon_{몬스터캐릭터ID 4자리}_{종류}{번호 2자리}{접미사}".
    /// </summary>
    private Transform PlayMonsterEffect(int nMonsterCharacterId, string sKind, int nIndex, string sSuffix, Vector3 position, Quaternion rotation, float fLifeTime)
    {
        // Example: id 27, kind "skill", index 3 and suffix "_cast" give "mon_0027_skill03_cast";
        // ids past 9999 and indices past 99 keep all their digits.
        string sName = "mon_" + nMonsterCharacterId.ToString("0000") + "_" + sKind + nIndex.ToString("00") + sSuffix;
        return PopEffect("effect_mon:" + sName, position, rotation, fLifeTime);
    }

    public Transform PlayMonsterAttackEffect(int nMonsterCharacterId, int nIndex, Vector3 position, Quaternion rotation, float fLifeTime)
    {
        return PlayMonsterEffect(nMonsterCharacterId, "attack", nIndex, string.Empty, position, rotation, fLifeTime);
    }

    public Transform PlayMonsterAttackBulletEffect(int nMonsterCharacterId, int nIndex, Vector3 position, Quaternion rotation, float fLifeTime)
    {
        return PlayMonsterEffect(nMonsterCharacterId, "attack", nIndex, "_bullet", position, rotation, fLifeTime);
    }

    /// <summary>
    /// Attack hits use the "_hit" suffix, while skill bullets use "_bulletHit" below, so the two
    /// kinds do not share one suffix set.
    /// </summary>
    public Transform PlayMonsterHitEffect(int nMonsterCharacterId, int nIndex, Vector3 position, Quaternion rotation, float fLifeTime)
    {
        return PlayMonsterEffect(nMonsterCharacterId, "attack", nIndex, "_hit", position, rotation, fLifeTime);
    }

    public Transform PlayMonsterCastEffect(int nMonsterCharacterId, int nIndex, Vector3 position, Quaternion rotation, float fLifeTime)
    {
        return PlayMonsterEffect(nMonsterCharacterId, "skill", nIndex, "_cast", position, rotation, fLifeTime);
    }

    public Transform PlayMonsterSkillEffect(int nMonsterCharacterId, int nIndex, Vector3 position, Quaternion rotation, float fLifeTime)
    {
        return PlayMonsterEffect(nMonsterCharacterId, "skill", nIndex, string.Empty, position, rotation, fLifeTime);
    }

    public Transform PlayMonsterBulletEffect(int nMonsterCharacterId, int nIndex, Vector3 position, Quaternion rotation, float fLifeTime)
    {
        return PlayMonsterEffect(nMonsterCharacterId, "skill", nIndex, "_bullet", position, rotation, fLifeTime);
    }

    public Transform PlayMonsterBulletHitEffect(int nMonsterCharacterId, int nIndex, Vector3 position, Quaternion rotation, float fLifeTime)
    {
        return PlayMonsterEffect(nMonsterCharacterId, "skill", nIndex, "_bulletHit", position, rotation, fLifeTime);
    }

    /// <summary>
    /// Death effects use kind "dead" with no suffix, e.g. id 27 and index 1 give "mon_0027_dead01".
    /// </summary>
    public Transform PlayMonsterDeadEffect(int nMonsterCharacterId, int nIndex, Vector3 position, Quaternion rotation, float fLifeTime)
    {
        return PlayMonsterEffect(nMonsterCharacterId, "dead", nIndex, string.Empty, position, rotation, fLifeTime);
    }

    #endregion
}

/*
 * Spawns and removes the scene objects for other heroes, monsters, NPCs and item drops, and
 * applies server monster-hit results to them. Creation reads server data already stored in
 * HeroDataManager or MonsterDataManager, loads or reuses a prefab, instantiates it, registers it
 * in MonsterManager, ItemManager or DicAccountAsyn, and adds a minimap marker through gameUI.
 * Heroes in Region or Town and monsters in Region are created only within the view's cull distance
 * of the local player, so FindPlayer must return the player first. The three hit handlers share
 * one shape: update HP data and the target HP bar, copy the packet's values into MobData, then on
 * HP at or below zero play the death sound, remove object and data, and refresh the monster count.
 * Knockback runs as a coroutine on the view and moves the monster frame by frame.
 */
using UnityEngine;
using UnityEngine.AI;
using System.Collections.Generic;
using System.Collections;
using System.Linq;
using UnityStandardAssets.ImageEffects;


using ClientCommon;
using ClientCommon.PacketData;
using ClientCommon.ServerEventBody;






public partial class InGameController : ViewController
{
    /// <summary>
    /// Returns true only when a CreateUserAsync coroutine was started. DicAccountAsyn holds the ids
    /// already handed to that coroutine, so a second packet for the same hero is refused instead of
    /// spawning it twice.
    /// </summary>
    public virtual bool CreateUserObject(PDAccountHero hero)
	{
		if (hero == null)
			return false;

		// The hero must already be stored in HeroDataManager; that stored AccountHero, not the
		// packet, supplies the position and the CanCreateUser check.
		if (!HeroDataManager.ContainsKey(hero.accountHeroId))
			return false;

		AccountHero heroStatus = HeroDataManager[hero.accountHeroId];

        // In any location other than Region or Town, every known hero is created with no range
        // check.
        if (Config.instance.SelectedPlayCharacter.InDungeonInfo.Location != PlayerLocation.Region &&
            Config.instance.SelectedPlayCharacter.InDungeonInfo.Location != PlayerLocation.Town)
        {
            if (DicAccountAsyn.ContainsKey(heroStatus.AccountHeroId))
                return false;

            DicAccountAsyn.Add(heroStatus.AccountHeroId, 0);
            _view.StartCoroutine(CreateUserAsync(heroStatus, hero));
            return true;
        }
        else
        {
            // The local player must exist before its position is used for the range checks.
            if (FindPlayer() == null || !heroStatus.CanCreateUser(FindPlayer().transform.position))
                return false;

            // Distances are compared squared to avoid a square root: with a cull distance of 50, a
            // hero 40 units away gives 1600 < 2500 and is created, while one 60 away gives 3600
            // and is refused.
            Vector3 vHeroPosition = new Vector3(heroStatus.Position.x, heroStatus.Position.y, heroStatus.Position.z);

            if (FindPlayer() != null && Vector3.SqrMagnitude(FindPlayer().transform.position - vHeroPosition) < Mathf.Pow(_view.GetCullDistance(2), 2))
            {
                if (DicAccountAsyn.ContainsKey(heroStatus.AccountHeroId))
                    return false;

                DicAccountAsyn.Add(heroStatus.AccountHeroId, 0);
                _view.StartCoroutine(CreateUserAsync(heroStatus, hero));
                return true;
            }
            return false;
        }
	}

	/// <summary>
	/// Returns true only when a monster object was created. It needs the instance's data in
	/// MonsterDataManager and the local player present. A failed CanCreateUser check rejects the
	/// monster only in Region; elsewhere it is still created.
	/// </summary>
	public virtual bool CreateMonster(PDMonsterInstance monster)	//insert monsterInstance packet.
	{
		if (monster == null)
			return false;

		if (!MonsterDataManager.ContainsKey(monster.instanceId))
			return false;

		if (FindPlayer() == null)  //if main player didn't show
			return false;

		Mob createMob = MonsterDataManager[monster.instanceId];

		if (!createMob.CanCreateUser(FindPlayer().transform.position))
		{
            if (Config.instance.SelectedPlayCharacter.InDungeonInfo.Location == PlayerLocation.Region)
                return false;
		}

		GameObject obj = null;
		GameObject obj2 = null;

		// Characters 189 and 6009 get an extra prefab with the _2 suffix, instantiated at the same
		// position and rotation; that second instance is not kept or registered by this code.
		if (createMob.MonsterCharacterId == 189 || createMob.MonsterCharacterId == 6009)
		{
			// The 000# format pads the id to at least four digits, so character 189 loads
			// mon_0189_2.
			obj2 = Config.instance.LoadBundleAsset<GameObject>("monster", "mon_" + createMob.MonsterCharacterId.ToString("000#") + "_2");
		}

		// Prefabs are cached per character id in MonsterResManager so later spawns of the same
		// kind skip the bundle load; a null load is not cached and is retried next time.
		if (MonsterResManager.ContainsKey(createMob.MonsterCharacterId))
		{
			obj = MonsterResManager[createMob.MonsterCharacterId];
		}
		else
		{
			obj = Config.instance.LoadBundleAsset<GameObject>("monster", "mon_" + createMob.MonsterCharacterId.ToString("000#"));

			if (obj != null)
			{
                MonsterResManager.Add(createMob.MonsterCharacterId, obj);
			}
		}

        // Outside Region the monster is instantiated at once with no distance check, but refused
        // if its instance id already has an object.
        if (Config.instance.SelectedPlayCharacter.InDungeonInfo.Location != PlayerLocation.Region)
		{
			if (MonsterManager.ContainsKey(createMob.InstanceId))
				return false;

			// The object is placed at the data's current position with the packet's rotation,
			// while Init receives the separate spawned position and rotation.
			GameObject shower = (GameObject)GameObject.Instantiate(obj, new Vector3(createMob.Position.x, createMob.Position.y, createMob.Position.z), Quaternion.Euler(0f, monster.rotationY, 0f));
			shower.name = createMob.InstanceId.ToString();

			if (createMob.MonsterCharacterId == 189 || createMob.MonsterCharacterId == 6009)
			{
				GameObject.Instantiate(obj2, new Vector3(createMob.Position.x, createMob.Position.y, createMob.Position.z), Quaternion.Euler(0f, monster.rotationY, 0f));
			}

			CMonsterObject cmo1 = shower.GetComponent<CMonsterObject>();
			Monster m1 = Config.instance.MonsterList.Find(a => a.MonsterId == createMob.MonsterId);
			//KnockBackImmune 이면 넉백면역

			if (m1 != null && m1.KnockBackImmune)
			{
				// Knockback-immune monsters get no obstacle avoidance on their NavMeshAgent.
				shower.GetComponent<UnityEngine.AI.NavMeshAgent>().obstacleAvoidanceType = ObstacleAvoidanceType.NoObstacleAvoidance;
			}

			MonsterManager.Add(createMob.InstanceId, cmo1);
			cmo1.Init(createMob, monster.spawnedPosition.x, monster.spawnedPosition.y, monster.spawnedPosition.z, monster.spawnedRotationY);

			_view.gameUI.CreateMonsterOnMap(monster.instanceId, cmo1.transform.position);
			UpdateMonsterCount();
			return true;

		}
		else
		{
			Vector3 vMonsterPosition = new Vector3(createMob.Position.x, createMob.Position.y, createMob.Position.z);

			if (FindPlayer() != null)
			{
				// In Region the monster is built through CreateMonsterByData only when it is
				// within cull distance and neither queued in CreateMonsterList nor already in
				// MonsterManager. Otherwise any queued entry for it is dropped, so a later call
				// can pass that check.
				if (Vector3.SqrMagnitude(FindPlayer().transform.position - vMonsterPosition) < Mathf.Pow(_view.GetCullDistance(2), 2)
				    && !CreateMonsterList.Contains(createMob.InstanceId) && !MonsterManager.ContainsKey(createMob.InstanceId))
				{
					CreateMonsterByData(createMob, monster.spawnedPosition.x, monster.spawnedPosition.y, monster.spawnedPosition.z, monster.spawnedRotationY);
					UpdateMonsterCount();
					return true;
				}
				else
				{
					if (CreateMonsterList.Contains(createMob.InstanceId))
					{
						CreateMonsterList.Remove(createMob.InstanceId);
					}
				}
			}
		}

		return false;
	}

	/// <summary>
	/// Body 정보로 캐릭터를 생성한다
	/// </summary>
	public virtual void CreateMonsterByData(Mob monster, float fSpawnedPositionX = 0f, float fSpawnedPositionY = 0f, float fSpawnedPositionZ = 0f, float fSpawnedRotationY = 0f)
	{
		if (monster == null)  //monster == null || monster is alredy created
			return;

		if (MonsterManager.ContainsKey(monster.InstanceId))
			return;

		GameObject obj = null;
		GameObject obj2 = null;

		if (monster.MonsterCharacterId == 189 || monster.MonsterCharacterId == 6009)
		{
			obj2 = Config.instance.LoadBundleAsset<GameObject>("monster", "mon_" + monster.MonsterCharacterId.ToString("000#") + "_2");

		}

		if (MonsterResManager.ContainsKey(monster.MonsterCharacterId))
		{
			obj = MonsterResManager[monster.MonsterCharacterId];
		}
		else
		{
			obj = Config.instance.LoadBundleAsset<GameObject>("monster", "mon_" + monster.MonsterCharacterId.ToString("000#"));
            EditorShaderFixer.FixEditorShader(obj);

			if (obj != null)
			{
                MonsterResManager.Add(monster.MonsterCharacterId, obj);
			}
		}

		GameObject shower = (GameObject)GameObject.Instantiate(obj, new Vector3(monster.Position.x, monster.Position.y, monster.Position.z), Quaternion.Euler(0f, monster.RotationY, 0f));
		shower.name = monster.InstanceId.ToString();

		if (monster.MonsterCharacterId == 189 || monster.MonsterCharacterId == 6009)
		{
			GameObject.Instantiate(obj2, new Vector3(monster.Position.x, monster.Position.y, monster.Position.z), Quaternion.Euler(0f, monster.RotationY, 0f));
		}

		CMonsterObject cmo2 = shower.GetComponent<CMonsterObject>();
		Monster m1 = Config.instance.MonsterList.Find(a => a.MonsterId == monster.MonsterId);

		if (m1 != null && m1.KnockBackImmune)
		{
            NavMeshAgent agent = shower.GetComponent<UnityEngine.AI.NavMeshAgent>();
            agent.obstacleAvoidanceType = ObstacleAvoidanceType.NoObstacleAvoidance;
		}

		MonsterManager.Add(monster.InstanceId, cmo2);
		cmo2.Init(monster, fSpawnedPositionX, fSpawnedPositionY, fSpawnedPositionZ, fSpawnedRotationY);

		_view.gameUI.CreateMonsterOnMap(monster.InstanceId, cmo2.transform.position);
		UpdateMonsterCount();
	}

    /// <summary>
    /// Destroys the monster's object, drops it from MonsterManager and removes its minimap marker;
    /// the id is expected in MonsterManager, and MonsterDataManager is left as it is.
    /// </summary>
    public virtual void RemoveMonsterInScene(long lnInstanceId)
	{
		GameObject.Destroy(MonsterManager[lnInstanceId].gameObject);
		MonsterManager.Remove(lnInstanceId);
        _view.gameUI.RemoveMonsterOnMap(lnInstanceId);
	}

    /// <summary>
    /// 아이템 획득했을 때 토스트로 보여준다
    /// </summary>
    public void DisplayAcquiredToast(DropObject dropObject)
    {
        // Type 1 builds a throwaway HeroGear from the drop's gear id and grade only to read its
        // ItemName; type 2 looks the name up in ItemList; type 3 shows the gold amount and plays
        // the pickup sound, only when the amount is non-zero. Other types show nothing.
        switch (dropObject.type)
        {
            case 1:
                {
					HeroGear gear = new HeroGear();
					gear.GearId = dropObject.eq_gearId;
					gear.Grade = dropObject.eq_grade;
					_view.gameUI.DisplayToastMessage(string.Format(Config.instance.Dic["A02_TXT_012"], " " + gear.ItemName), 1, ToastPosition.Top);
                    break;
                }

            case 2:
                {
					_view.gameUI.DisplayToastMessage(string.Format(Config.instance.Dic["A02_TXT_012"], Config.instance.ItemList.Find(a => a.ItemId == dropObject.itemId).Name), 1, ToastPosition.Top);
                    break;
                }

            case 3:
                {
					if (dropObject.gold != 0)
					{
						FindPlayer().PlayGetItemSound();
						_view.gameUI.DisplayToastMessage(string.Format(Config.instance.Dic["A02_TXT_051"], dropObject.gold.ToString()), 1, ToastPosition.Top);
					}
					break;
                }
        }
    }

    /// <summary>
    /// Spawns a pooled object for a server drop, parents a grade-specific shine effect to it for
    /// types 1 and 2, then either registers it in ItemManager or resolves it at once when its id is
    /// already in AcquiredItemManager: the local owner's copy gets Init with the local hero's
    /// object and any other copy is killed.
    /// </summary>
    public void CreateDropItem(PDDropObject dropObject)
	{
		// The shine grade comes from ItemList when the item id is found there, else from the
		// packet's gear grade.
		int grade = dropObject.eq_grade;
		Item item = Config.instance.ItemList.Find(a => a.ItemId == dropObject.itemId);

		if (item != null)
		{
			grade = item.Grade;
		}

		switch (dropObject.type)
		{
			case 1:
				{
					// The gear prefab is chosen by gearId / 1000, padded to two digits: gear 14023
					// gives DropItem/Item_1_14 and gear 3010 gives Item_1_03.
					Transform lpItemobject1 = _view.PopObjectInPoolResources("DropItem/Item_1_" + (dropObject.eq_gearId / 1000).ToString("0#"), new Vector3(dropObject.position.x, dropObject.position.y, dropObject.position.z), Quaternion.identity, 0);

					// Shields are flipped 180 degrees around the z axis.
					if (dropObject.eq_gearId / 1000 == (int)GearType.Shield)
					{
						lpItemobject1.rotation = Quaternion.Euler(new Vector3(0f, 0f, 180f));
					}

					DropObject newDropObject = new DropObject(dropObject);
					Transform trans = _view.PopObjectInPoolResources("DropItem/mflyff_dropEffect_" + grade.ToString("0#"), new Vector3(dropObject.position.x, dropObject.position.y, dropObject.position.z), Quaternion.identity, 0);
					trans.SetParent(lpItemobject1);
					ItemObject myItemObject = lpItemobject1.GetComponent<ItemObject>();
					myItemObject.SetDropObject(newDropObject, trans);

					HeroGear gear = new HeroGear();
					gear.GearId = dropObject.eq_gearId;
					gear.Grade = dropObject.eq_grade;

					// The rare-drop sound uses the packet's gear grade, 4 or higher, not the grade
					// looked up above.
					if (gear.Grade >= 4)
					{
						FindPlayer().PlayDropUniqueItemSound();
					}

					// An id found in AcquiredItemManager is removed from it here, so that drop
					// never enters ItemManager.
					if (AcquiredItemManager.Contains(dropObject.id))
					{
						AcquiredItemManager.Remove(dropObject.id);
						if (dropObject.ownerId == PlayerId)
						{
							myItemObject.Init(HeroManager[PlayerId].gameObject);
						}
						else
						{
							myItemObject.Kill();
						}
					}
					else
					{
						ItemManager.Add(dropObject.id, myItemObject);
					}

					break;
				}

			case 2:
				{
					int itemTypePivot = 1000;
					// The item id splits at 1000: 2013 gives type 2 and detail 13.
					int itemType = dropObject.itemId / itemTypePivot;
					int detailType = dropObject.itemId % itemTypePivot;

					switch (itemType)
					{
						case 2:
							// For type 2 the detail is folded into 1 to 6: 13 % 6 = 1 gives 01,
							// and 12 % 6 = 0 maps to 06. Every other type uses detail 01, so 5007
							// loads DropItem/Item_2_5_01.
							if (detailType % 6 != 0)
								detailType = detailType % 6;
							else
								detailType = 6;
							break;
						default:
							detailType = 1;
							break;
					}

					string itemKind = "DropItem/Item_2_" + itemType + "_" + (detailType).ToString("0#");
					Transform itemObject1 = _view.PopObjectInPoolResources(itemKind, new Vector3(dropObject.position.x, dropObject.position.y, dropObject.position.z), Quaternion.identity, 0);

					// When the pool returns null for that path, the gear prefab Item_1_14 is used
					// instead.
					if (itemObject1 == null)
					{
						itemKind = "DropItem/Item_1_14";
						itemObject1 = _view.PopObjectInPoolResources(itemKind, new Vector3(dropObject.position.x, dropObject.position.y, dropObject.position.z), Quaternion.identity, 0);
					}

					DropObject newDropObject = new DropObject(dropObject);
					Transform Shine = _view.PopObjectInPoolResources("DropItem/mflyff_dropEffect_" + grade.ToString("0#"), new Vector3(dropObject.position.x, dropObject.position.y, dropObject.position.z), Quaternion.identity, 0);
					Shine.SetParent(itemObject1);
					ItemObject myItemObject = itemObject1.GetComponent<ItemObject>();
					myItemObject.SetDropObject(newDropObject, Shine);

					if (AcquiredItemManager.Contains(dropObject.id))
					{
						AcquiredItemManager.Remove(dropObject.id);
						if (dropObject.ownerId == PlayerId)
						{
							myItemObject.Init(HeroManager[PlayerId].gameObject);
						}
						else
						{
							myItemObject.Kill();
						}
					}
					else
					{
						ItemManager.Add(dropObject.id, myItemObject);
					}
					break;
				}
			case 3:
				{
					// Gold uses one fixed prefab and gets no shine effect.
					Transform lpItemobject1 = _view.PopObjectInPoolResources("DropItem/Item_3_00", new Vector3(dropObject.position.x, dropObject.position.y, dropObject.position.z), Quaternion.identity, 0);

					DropObject newDropObject = new DropObject(dropObject);
					ItemObject myItemObject = lpItemobject1.GetComponent<ItemObject>();
					myItemObject.SetDropObject(newDropObject);

					if (AcquiredItemManager.Contains(dropObject.id))
					{
						AcquiredItemManager.Remove(dropObject.id);
						if (dropObject.ownerId == PlayerId)
						{
							myItemObject.Init(HeroManager[PlayerId].gameObject);
						}
						else
						{
							myItemObject.Kill();
						}
					}
					else
					{
						ItemManager.Add(dropObject.id, myItemObject);
					}
					break;
				}
		}
	}

    /// <summary>
    /// Coroutine form of CreateNpc: waits on an asynchronous bundle load, falls back to npc_0002
    /// when the NPC's own prefab is missing, and does nothing if neither loads.
    /// </summary>
    public IEnumerator CreateNpcAsync(Npc npc)
    {
        if (npc == null)
        {
			Debug.LogWarning("Npc is null.");
            yield break;
        }

        AssetBundleRequest req = Config.instance.GetAssetBundleFromDic("npc").LoadAssetAsync<GameObject>("npc_" + npc.NpcId.ToString("000#"));
        yield return req;

        if (req.asset == null)
        {
            req = Config.instance.GetAssetBundleFromDic("npc").LoadAssetAsync<GameObject>("npc_0002");
            yield return req;
        }

        if (req.asset != null)
        {
            ((GameObject)req.asset).GetComponent<NavMeshAgent>().enabled = false;

            // The agent is disabled on the loaded prefab before instantiation, so the copy starts
            // with it off; it is switched on only after the transform is placed, letting the agent
            // attach to the NavMesh at the NPC's position. The change on the loaded prefab remains
            // for later instances.
            GameObject shower = (GameObject)GameObject.Instantiate((GameObject)req.asset);
            NavMeshAgent nma = shower.GetComponent<NavMeshAgent>();
            Transform tr = shower.transform;

            tr.position = new Vector3(npc.XPosition, npc.YPosition, npc.ZPosition);
            tr.eulerAngles = new Vector3(0f, npc.YRotation, 0f);
            tr.name = "npc_" + npc.NpcId.ToString("000#");

            nma.enabled = true;
            
            _view.gameUI.CreateNpcOnMap(npc.NpcId, tr.position);
        }
    }

    /// <summary>
    /// Synchronous version that also runs EditorShaderFixer on the prefab; here the agent is
    /// disabled on the instance right after Instantiate, with the same place-then-enable order.
    /// </summary>
    public void CreateNpc(Npc npc)
    {
        if (npc == null)
        {
            Debug.LogWarning("Npc is null.");
            return;
        }

        GameObject obj = Config.instance.LoadBundleAsset<GameObject>("npc", "npc_" + npc.NpcId.ToString("000#"));

        if (obj == null)
        {
            obj = Config.instance.LoadBundleAsset<GameObject>("npc", "npc_0002");
        }

        if (obj != null)
        {
            EditorShaderFixer.FixEditorShader(obj);
            GameObject shower = (GameObject)GameObject.Instantiate(obj);
            NavMeshAgent nma = shower.GetComponent<NavMeshAgent>();
            nma.enabled = false;
            Transform tr = shower.transform;

            tr.position = new Vector3(npc.XPosition, npc.YPosition, npc.ZPosition);
            tr.eulerAngles = new Vector3(0f, npc.YRotation, 0f);
            tr.name = "npc_" + npc.NpcId.ToString("000#");

            nma.enabled = true;

            _view.gameUI.CreateNpcOnMap(npc.NpcId, tr.position);
        }
    }

    /// <summary>
    /// Applies a normal-attack hit from the server to a monster. The attacker is read as a hero
    /// attacker, and only a hero present in HeroManager drives the HP-bar and effect updates.
    /// </summary>
    public virtual void HandleMonsterHitResult(SEBMonsterHitEventBody body)
    {
        //대상 Monster 의 Hp 갱신
        if (MonsterManager.ContainsKey(body.monsterInstanceId))
	    {
            CMonsterObject opCMonsterObject = MonsterManager[body.monsterInstanceId];

            PDHeroAttacker attacker = body.hitResult.attacker as PDHeroAttacker;

            if (HeroManager.ContainsKey(attacker.accountHeroId))  //체력바 갱신
            {
                CPlayerObject myPlayer = HeroManager[attacker.accountHeroId];

                if (attacker.accountHeroId == PlayerId)
                {
                    // 닷지일경우. 예외처리를 하지 않을 시, 다음세션으로 데미지가 넘어가지 않는 버그 발생
                    // 공격 실패시 내가 클라일때만 출력해줍니다
                    if (body.hitResult.isDodged || body.hitResult.damage == 0)
                    {
                        // This early return also skips the MobData copy and the death handling
                        // below, so a dodged or zero-damage hit by the local player changes no
                        // stored monster state.
                        _view.gameUI.DisplayHUDText(opCMonsterObject.transform.position, "EVASION", string.Empty);
                        return;
                    }

                    // 몬스터, 나 스킬 공격 성공 이펙트 나오는 곳.
                    if (body.hitResult.isBlocked)
                    {
                        _view.gameUI.DisplayHUDText(opCMonsterObject.transform.position, "BLOCK", string.Empty);
                    }
                    else
                    {
                        _view.CameraDamageAction();
                    }

                    _view.gameUI.DisplayHUDText(opCMonsterObject.transform.position, body.hitResult.isCritical ? "CRITICAL" : "ATTACK", body.hitResult.damage.ToString());

                    // UpdateHp takes the absolute HP from the server, while HpBar is reduced by
                    // hpDamage: HpBar 500 with hpDamage 120 becomes 380. UpdateTargetHp then shows
                    // that HpBar against the packet's maxHP.
                    MonsterDataManager[body.monsterInstanceId].UpdateHp(body.hp);
                    MonsterDataManager[body.monsterInstanceId].HpBar = MonsterDataManager[body.monsterInstanceId].HpBar - body.hitResult.hpDamage;
                    _view.gameUI.UpdateTargetHp(0, body.monsterInstanceId, MonsterDataManager[body.monsterInstanceId].Level, MonsterDataManager[body.monsterInstanceId].HpBar, body.maxHP);

                    opCMonsterObject.PlayHitShining();
                    _view.CameraDamageAction();
                }
                else
                {
                    // Hits by other heroes update the same HP data and bar but show no HUD text,
                    // shine or camera action.
                    MonsterDataManager[body.monsterInstanceId].UpdateHp(body.hp);
                    MonsterDataManager[body.monsterInstanceId].HpBar = MonsterDataManager[body.monsterInstanceId].HpBar - body.hitResult.hpDamage;
                    _view.gameUI.UpdateTargetHp(0, body.monsterInstanceId, MonsterDataManager[body.monsterInstanceId].Level, MonsterDataManager[body.monsterInstanceId].HpBar, body.maxHP);
                }

                // Effects are always drawn for the local player's own hits, and for other heroes'
                // hits only when the NotLoadingEffectId preference is 0, which GetInt also returns
                // when the key is unset.
                if (attacker.accountHeroId == PlayerId || PlayerPrefs.GetInt("NotLoadingEffectId") == 0)
                {
	                Vector3 effectPosition;
	                // The effect appears at the pos_damage child when the prefab has one, else at
	                // the monster's root.
	                Transform posDamage = opCMonsterObject.transform.Find("pos_damage");
	                if (posDamage == null)
	                {
		                effectPosition = opCMonsterObject.transform.position;
	                }
	                else
	                {
		                effectPosition = posDamage.position;
	                }

                    myPlayer.CreateAttackHitEffect(effectPosition);
                }
            }
	    }

        //대상 Monster 의 Hp 값 갱신
        if (MonsterManager.ContainsKey(body.monsterInstanceId))
        {
            // MobData gets the packet's HP, max HP and move speed whenever the object exists,
            // whichever hero attacked.
            CMonsterObject cmo = MonsterManager[body.monsterInstanceId];

            cmo.MobData.Hp = body.hp;
            cmo.MobData.MaxHP = body.maxHP;
            cmo.MobData.MoveSpeed = body.moveSpeed;
        }

        //대상 Monster 사망 처리
        if (body.hp <= 0)
        {
            // Death handling also runs when no object exists, so stored data and the map marker
            // are still cleared; RemoveMonsterManger receives the attacking hero's id.
            if (MonsterManager.ContainsKey(body.monsterInstanceId))
            {
                MonsterManager[body.monsterInstanceId].PlayDeadSound();
                MonsterManager[body.monsterInstanceId].RemoveObject();
                RemoveMonsterManger(((PDHeroAttacker)body.hitResult.attacker).accountHeroId, body.monsterInstanceId);
            }

            if (MonsterDataManager.ContainsKey(body.monsterInstanceId))
            {
                MonsterDataManager.Remove(body.monsterInstanceId);
            }

            _view.gameUI.RemoveMonsterOnMap(body.monsterInstanceId);
            UpdateMonsterCount();
        }
    }

    /// <summary>
    /// Same flow as HandleMonsterHitResult for skill hits, differing in how the hit effect is
    /// chosen, a knockback check, and tolerance of a null MonsterManager entry on death.
    /// </summary>
    public virtual void HandleMonsterSkillHitResult(SEBMonsterHitEventBody body)
    {
        //대상 Monster 의 Hp 갱신
        if (MonsterManager.ContainsKey(body.monsterInstanceId))
        {
            CMonsterObject obj = MonsterManager[body.monsterInstanceId];

            PDHeroAttacker attacker = body.hitResult.attacker as PDHeroAttacker;

            if (HeroManager.ContainsKey(attacker.accountHeroId))  //체력바 갱신
            {
                CPlayerObject myPlayer = HeroManager[attacker.accountHeroId];

                if (attacker.accountHeroId == PlayerId)
                {
                    // 닷지일경우. 예외처리를 하지 않을 시, 다음세션으로 데미지가 넘어가지 않는 버그 발생
                    // 공격 실패시 내가 클라일때만 출력해줍니다
                    if (body.hitResult.isDodged || body.hitResult.damage == 0)
                    {
                        _view.gameUI.DisplayHUDText(obj.transform.position, "EVASION", string.Empty);
                        return;
                    }

                    // 몬스터, 나 스킬 공격 성공 이펙트 나오는 곳.
                    if (body.hitResult.isBlocked)
                    {
                        _view.gameUI.DisplayHUDText(obj.transform.position, "BLOCK", string.Empty);
                    }
                    else
                    {
                        _view.CameraDamageAction();
                    }

                    _view.gameUI.DisplayHUDText(obj.transform.position, body.hitResult.isCritical ? "CRITICAL" : "ATTACK", body.hitResult.damage.ToString());

                    MonsterDataManager[body.monsterInstanceId].UpdateHp(body.hp);
                    MonsterDataManager[body.monsterInstanceId].HpBar = MonsterDataManager[body.monsterInstanceId].HpBar - body.hitResult.hpDamage;
                    _view.gameUI.UpdateTargetHp(0, body.monsterInstanceId, MonsterDataManager[body.monsterInstanceId].Level, MonsterDataManager[body.monsterInstanceId].HpBar, body.maxHP);

                    obj.PlayHitShining();
                    _view.CameraDamageAction();
                }
                else
                {
                    MonsterDataManager[body.monsterInstanceId].UpdateHp(body.hp);
                    MonsterDataManager[body.monsterInstanceId].HpBar = MonsterDataManager[body.monsterInstanceId].HpBar - body.hitResult.hpDamage;
                    _view.gameUI.UpdateTargetHp(0, body.monsterInstanceId, MonsterDataManager[body.monsterInstanceId].Level, MonsterDataManager[body.monsterInstanceId].HpBar, body.maxHP);
                }

                Transform posDamage = obj.transform.Find("pos_damage");

                if (posDamage == null)
                {
                    posDamage = obj.transform;
                }

                // The skill's own effect plays only when the attacking hero has a playerControl
                // whose Target is this monster; otherwise the default hit effect plays. No
                // preference gates these effects.
                if (myPlayer.playerControl != null)
                {
                    if (myPlayer.playerControl.Target == obj)
                    {
                        myPlayer.CreateSkillHitEffect(body.hitResult.skillId, posDamage.position);
                    }
                    else
                    {
                        myPlayer.CreateDefaultHitEffect(posDamage.position);
                    }
                }
                else
                {
                    myPlayer.CreateDefaultHitEffect(posDamage.position);
                }
            }

            //#271985 How to check afflicted skill
            //스킬 효과적용 체크, 적용될 시 넉백등.
            if (body.hitResult.skillId != 0)
            {
                // Knockback needs the hero skill's AbnormalState to have Type 3, a monster that is
                // not knockback-immune and a hit that was not dodged; it runs even when the
                // attacker is not in HeroManager. A local dodge has already returned above, so the
                // isDodged test matters for other heroes' hits. The monster slides toward the hit
                // result's position.
                AbnormalState abEffect = Config.instance.HeroSkillList.Find(a => a.HeroSkillId == body.hitResult.skillId).AbnormalState;		//몬스터, 몬스터 스킬 넉백 체크

                if (abEffect != null && abEffect.Type == 3)		//넉백이 걸리는 스킬인가?
                {
                    Vector3 currentPos = new Vector3(body.hitResult.position.x, body.hitResult.position.y, body.hitResult.position.z);
                    Monster targetMon = Config.instance.MonsterList.Find(a => a.MonsterId == obj.MobData.MonsterId);

                    if (!targetMon.KnockBackImmune && !body.hitResult.isDodged)		// 몬스터가 넉벡 면역이 아니고, 회피하지 않앗을 때.
                    {
                        _view.StartCoroutine(Knockback(obj, currentPos));
                    }
                }
            }
        }

        //대상 Monster 의 Hp 값 갱신
        if (MonsterManager.ContainsKey(body.monsterInstanceId))
        {
            CMonsterObject cmo = MonsterManager[body.monsterInstanceId];

            cmo.MobData.Hp = body.hp;
            cmo.MobData.MaxHP = body.maxHP;
            cmo.MobData.MoveSpeed = body.moveSpeed;
        }

        //대상 Monster 사망 처리
        if (body.hp <= 0)
        {
            if (MonsterManager.ContainsKey(body.monsterInstanceId))
            {
                // A null entry skips the sound and removal, but RemoveMonsterManger still runs.
                if (MonsterManager[body.monsterInstanceId] != null)
                {
                    MonsterManager[body.monsterInstanceId].PlayDeadSound();
                    MonsterManager[body.monsterInstanceId].RemoveObject();
                }

                RemoveMonsterManger(((PDHeroAttacker)body.hitResult.attacker).accountHeroId, body.monsterInstanceId);
            }

            if (MonsterDataManager.ContainsKey(body.monsterInstanceId))
            {
                MonsterDataManager.Remove(body.monsterInstanceId);
            }

            _view.gameUI.RemoveMonsterOnMap(body.monsterInstanceId);
            UpdateMonsterCount();
        }
    }

    /// <summary>
    /// Skill-hit variant with no visible feedback: no HUD text, camera action, hit effect or
    /// knockback, and no early return on a dodge. Both attacker branches apply the same HP data and
    /// bar update.
    /// </summary>
    public virtual void HandleHideMonsterSkillHitResult(SEBMonsterHitEventBody body)
    {
        //대상 Monster 의 Hp 갱신
        if (MonsterManager.ContainsKey(body.monsterInstanceId))
        {
            PDHeroAttacker attacker = body.hitResult.attacker as PDHeroAttacker;

            if (HeroManager.ContainsKey(attacker.accountHeroId))  //체력바 갱신
            {
                if (attacker.accountHeroId == PlayerId)
                {
                    MonsterDataManager[body.monsterInstanceId].UpdateHp(body.hp);
                    MonsterDataManager[body.monsterInstanceId].HpBar = MonsterDataManager[body.monsterInstanceId].HpBar - body.hitResult.hpDamage;
                    _view.gameUI.UpdateTargetHp(0, body.monsterInstanceId, MonsterDataManager[body.monsterInstanceId].Level, MonsterDataManager[body.monsterInstanceId].HpBar, body.maxHP);
                }
                else
                {
                    MonsterDataManager[body.monsterInstanceId].UpdateHp(body.hp);
                    MonsterDataManager[body.monsterInstanceId].HpBar = MonsterDataManager[body.monsterInstanceId].HpBar - body.hitResult.hpDamage;
                    _view.gameUI.UpdateTargetHp(0, body.monsterInstanceId, MonsterDataManager[body.monsterInstanceId].Level, MonsterDataManager[body.monsterInstanceId].HpBar, body.maxHP);
                }
            }
        }

        //대상 Monster 의 Hp 값 갱신
        if (MonsterManager.ContainsKey(body.monsterInstanceId))
        {
            CMonsterObject cmo = MonsterManager[body.monsterInstanceId];

            cmo.MobData.Hp = body.hp;
            cmo.MobData.MaxHP = body.maxHP;
            cmo.MobData.MoveSpeed = body.moveSpeed;
        }

        //대상 Monster 사망 처리
        if (body.hp <= 0)
        {
            if (MonsterManager.ContainsKey(body.monsterInstanceId))
            {
                {
                    MonsterManager[body.monsterInstanceId].PlayDeadSound();
                    MonsterManager[body.monsterInstanceId].RemoveObject();
                }

                RemoveMonsterManger(((PDHeroAttacker)body.hitResult.attacker).accountHeroId, body.monsterInstanceId);
            }

            if (MonsterDataManager.ContainsKey(body.monsterInstanceId))
            {
                MonsterDataManager.Remove(body.monsterInstanceId);
            }

            _view.gameUI.RemoveMonsterOnMap(body.monsterInstanceId);
            UpdateMonsterCount();
        }
    }

    /// <summary>
    /// Moves the object toward dest with a per-frame Lerp of factor deltaTime * 4, covering that
    /// share of the remaining gap each frame: at 60 fps the factor is about 0.067, so a 3-unit gap
    /// shrinks by 0.2 in the first frame. The loop ends when a frame moves the object no more than
    /// 1/40 unit, at about a 0.375-unit gap at 60 fps, or when the object is destroyed.
    /// </summary>
    public IEnumerator Knockback(CObject obj, Vector3 dest)
    {
		// objPosition carries the interpolated value between frames, so each step continues from
		// it rather than from the transform.
		Vector3 objPosition = obj.transform.position;
		Vector3 OldPosition;

		do
		{
			// A destroyed object ends the coroutine before its transform is touched.
			if(obj == null)
				break;
			
			OldPosition =  obj.transform.position;

			objPosition = Vector3.Lerp(objPosition, dest, Time.deltaTime * 4f);
		    obj.SetPositionByForce(objPosition);

			yield return null;
		}
		while (obj != null && Vector3.Distance(obj.transform.position, OldPosition) > 1f / 40f);
	}
}

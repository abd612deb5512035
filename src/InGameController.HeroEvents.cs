/*
 * Handles server events and command responses about heroes in the in-game scene: damage, death, HP
 * restoration, revival, gear changes, level and title updates, drop pickups and monster removal.
 * Most handlers look up a hero by account id in HeroManager, which holds spawned hero objects, and
 * in HeroDataManager, which holds hero data. They update whichever store has the id, so a hero
 * known only as data still gets its numbers updated without any visuals. Events for the local
 * player (PlayerId) also write to Config.instance.SelectedPlayCharacter and refresh the player HUD
 * through _view.gameUI. Scene re-entry goes through ResetObjects before ReceiveEnterPlayer
 * rebuilds the objects.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using RTLService;
using ClientCommon;

public partial class InGameController : ViewController
{
	/// <summary>
	/// Applies a hit report for any hero and splits on whether the hit hero is the local player.
	/// m_nLastHP is stored for every spawned hero before either branch runs. For the player, hp
	/// &lt;= 0 runs the whole death sequence and opens the dead popup; otherwise only HP and hit
	/// feedback update. For other heroes, hit feedback depends on who attacked, a death updates the
	/// object and kill streaks, and HP bars update from HeroManager in FieldOfHonor or from
	/// HeroDataManager elsewhere.
	/// </summary>
	public void ReceiveHeroAbnormalStateHit(ClientCommon.ServerEventBody.SEBHeroAbnormalStateHitEventBody body)
	{
		if (HeroManager.ContainsKey(body.accountHeroId))
        {
			HeroManager[body.accountHeroId].m_nLastHP = body.hp;
        }

		if (body.accountHeroId == PlayerId)
		{
			if (HeroManager.ContainsKey (body.accountHeroId))
			{
				var hero = HeroManager [body.accountHeroId];                

                // A non-positive hp counts as death. body.damage is still shown as HUD text before
                // the death state is applied.
                if (body.hp <= 0)
                {
                    _view.gameUI.PlayerDisplayHUDText (hero.transform.position, string.Empty, body.damage.ToString ());
                    (InGameController.Inst.ControlledView as InGame).PlayCommonEffect("mflyff_PlayerHitDefault", hero.transform.position + Vector3.up, Quaternion.identity, 3.0f);

                    // Riding is cleared in three places: the selected character's flag, its
                    // account hero data, and the player object's own data. The pet is then
                    // dismounted and the ride button reset, so no copy still reports riding after
                    // death.
                    Config.instance.SelectedPlayCharacter.IsRiding = false;
                    Config.instance.SelectedPlayCharacter.MyAccountHero.UpdateRiding(false);
                    FindPlayer().AccountHeroData.UpdateRiding(false);
                    FindPlayer().EndRidePet();
                    _view.gameUI.UpdateRidePetButton(false);

                    // Hp and HpBar are both forced to 0 rather than reduced by the damage, so the
                    // bar reads empty whatever its previous value was.
                    Config.instance.SelectedPlayCharacter.Hp = 0;
                    Config.instance.SelectedPlayCharacter.HpBar = 0;
                    _view.gameUI.SetHP ();

                    // The death flag is set on both the PlayerControl component and the hero
                    // object itself.
                    hero.GetComponent<PlayerControl>().Dead = true;
                    hero.PlayDeadSound();
                    hero.Dead = true;
                    hero.RemoveEffect();

                    string killerName = string.Empty;
				    // Killer type 1 is read as a hero killer and cast to PDHeroKiller; any other
				    // type is cast to PDMonsterKiller in the else branch. killerName stays empty
				    // if no name is found, and is passed to the dead popup as it is.
				    if (body.killer.type == 1)
				    {
                        var killer = body.killer as ClientCommon.PacketData.PDHeroKiller;
                        // The name goes through RTL.Convert with numbers kept unchanged. The
                        // streak message below uses the same conversion.
                        killerName = RTLService.RTL.Convert(killer.name, RTLService.RTL.NumberFormat.Keep, false);

                        // Kill streaks are tracked only in these PvP locations. The location is
                        // read from the selected character's dungeon info, not from _location.
                        if (Config.instance.SelectedPlayCharacter.InDungeonInfo.Location == PlayerLocation.Arena || Config.instance.SelectedPlayCharacter.InDungeonInfo.Location == PlayerLocation.TeamBattleField || Config.instance.SelectedPlayCharacter.InDungeonInfo.Location == PlayerLocation.GuildBattleField)
                        {
                            // The killer is only counted when the killing hero is loaded in
                            // HeroManager.
                            CPlayerObject killPlayerObject = HeroManager.ContainsKey(killer.accountHeroId) ? HeroManager[killer.accountHeroId] : null;
                            if (killPlayerObject != null)
                                killPlayerObject.ContinuousKillCount += 1;

                            // The streak message fires on every tenth consecutive kill: counts 10,
                            // 20 and 30 match, 11 does not. The text comes from the system message
                            // list, with the converted killer name as {0} and the count as {1}. If
                            // that entry is absent, nothing is shown.
                            if (killPlayerObject != null && killPlayerObject.ContinuousKillCount % 10 == 0)
                            {
                                var systemMessageData = Config.instance.SystemMessageList.Find(id => id.MessageId == 39);
                                if (systemMessageData != null)
                                {
                                    _view.gameUI.EventSystemMessage(string.Format(systemMessageData.Description, RTLService.RTL.Convert(killer.name, RTLService.RTL.NumberFormat.Keep, false), killPlayerObject.ContinuousKillCount));
                                }
                            }

                            // The dead hero's own streak resets to 0 whenever a kill has been
                            // counted in this location.
                            hero.ContinuousKillCount = 0;
                        }
                        else if (Config.instance.SelectedPlayCharacter.InDungeonInfo.Location == PlayerLocation.TournamentArenaTrial
                            || Config.instance.SelectedPlayCharacter.InDungeonInfo.Location == PlayerLocation.TournamentArenaFinal)
                        {
                            // Unlike the branch above, this one reads the killer from HeroManager
                            // without a ContainsKey check, so the killer's object has to be loaded
                            // there.
                            CPlayerObject killPlayerObject = HeroManager[killer.accountHeroId];
                            killPlayerObject.ContinuousKillCount += 1;

                            if (killPlayerObject.ContinuousKillCount % 10 == 0)
                            {
                                var systemMessageData = Config.instance.SystemMessageList.Find(id => id.MessageId == 39);
                                if (systemMessageData != null)
                                {
                                    _view.gameUI.EventSystemMessage(string.Format(systemMessageData.Description, RTLService.RTL.Convert(killer.name, RTLService.RTL.NumberFormat.Keep, false), killPlayerObject.ContinuousKillCount));
                                }
                            }

                            hero.ContinuousKillCount = 0;
                        }

				    }
				    else
				    {
                        // The as-cast yields null if the killer is not a PDMonsterKiller. In that
                        // case, or when the monster is no longer in MonsterManager, killerName
                        // stays empty.
                        var killer = body.killer as ClientCommon.PacketData.PDMonsterKiller;

                        if ((killer != null) && MonsterManager.ContainsKey(killer.instanceId))
					    {
						    killerName = MonsterManager[killer.instanceId].MobData.Name;
					    }
				    }

                    // The player's object gets the "Dead" tag, as other heroes do in their death
                    // branch below.
                    hero.tag = "Dead";

                    _view.gameUI.OpenDeadPopup(killerName);
                }
                else
                {
                    // Hp takes the server's absolute value while HpBar is reduced by hpDamage, so
                    // the two are tracked separately. For example, HpBar 500 with hpDamage 120
                    // becomes 380, whatever body.hp says.
                    Config.instance.SelectedPlayCharacter.Hp = body.hp;
                    Config.instance.SelectedPlayCharacter.HpBar -= body.hpDamage;
                    _view.gameUI.SetHP();

                    // AddDamage is called with all zeros. The damage number the player sees comes
                    // from the HUD text call below.
                    hero.AddDamage(0, 0, 0);
                    _view.gameUI.PlayerDisplayHUDText(hero.transform.position, string.Empty, body.damage.ToString());
                    (InGameController.Inst.ControlledView as InGame).PlayCommonEffect("mflyff_PlayerHitDefault", hero.transform.position + Vector3.up, Quaternion.identity, 3.0f);
                }
            }
		}
		else
		{
			// Hit visuals and death handling need the hero to be spawned. The HP bar update
			// further down also covers heroes known only through HeroDataManager.
			if (HeroManager.ContainsKey (body.accountHeroId))
			{
				var hero = HeroManager [body.accountHeroId];

				// Hit visuals are produced only when the attacker is a hero loaded in HeroManager;
				// monster attackers produce none here.
				if (body.attacker is ClientCommon.PacketData.PDHeroAttacker)
				{
					var attacker = body.attacker as ClientCommon.PacketData.PDHeroAttacker;
					if (HeroManager.ContainsKey(attacker.accountHeroId))
					{
						var attackerHero = HeroManager[attacker.accountHeroId];

                        // When the local player is the attacker, the target gets HUD text and a
                        // hit effect, and the camera damage action runs.
                        if (attacker.accountHeroId == PlayerId)
                        {
                            _view.gameUI.DisplayHUDText(hero.transform.position, "ATTACKED", body.damage.ToString());
                            (InGameController.Inst.ControlledView as InGame).PlayCommonEffect("mflyff_PlayerHitDefault", hero.transform.position + Vector3.up, Quaternion.identity, 3.0f);
                            _view.CameraDamageAction();
                        }

                        // The weapon hit effect always plays for the player's own attacks. For
                        // other heroes' attacks it plays only while the NotLoadingEffectId
                        // preference is 0, which is also what GetInt returns when the key is
                        // absent.
                        if (attacker.accountHeroId == PlayerId || PlayerPrefs.GetInt("NotLoadingEffectId") == 0)
                        {
                            Vector3 transPosition;
                            // The effect is placed at the hero's pos_damage child when one exists,
                            // and otherwise at the hero's root position.
                            if (hero.transform.Find("pos_damage") == null)
                                transPosition = hero.transform.position;
                            else
                                transPosition = hero.transform.Find("pos_damage").position;
                            // The effect name is built from the attacker's WeaponIndex (index 3
                            // gives mflyff_3_AttackHit) and played under the attacker's
                            // CharacterId.
                            var effectT = _view.PlayHeroEffect(attackerHero.CharacterId, string.Format("mflyff_{0}_AttackHit", attackerHero.WeaponIndex), transPosition, Quaternion.identity, 3.0f);
                        }
                    }
				}

				// Compared with the player's death path, this one sets the animator's dead bool
				// directly, calls SleepCollect, and opens no popup.
				if (body.hp <= 0)
				{
                    hero.EndRidePet();

                    hero.PlayDeadSound();
                    hero.Dead = true;

				    hero.GetComponent<Animator>().SetBool("dead", true);
				    hero.tag = "Dead";
                    hero.SleepCollect();

                    hero.RemoveEffect();

                    // Kill streak handling mirrors the player's death path above, including the
                    // tenth-kill message and the tournament branch that needs the killer loaded in
                    // HeroManager.
                    if (body.killer.type == 1)
                    {
                        var killer = body.killer as ClientCommon.PacketData.PDHeroKiller;
                        if (Config.instance.SelectedPlayCharacter.InDungeonInfo.Location == PlayerLocation.Arena || Config.instance.SelectedPlayCharacter.InDungeonInfo.Location == PlayerLocation.TeamBattleField || Config.instance.SelectedPlayCharacter.InDungeonInfo.Location == PlayerLocation.GuildBattleField)
                        {
                            CPlayerObject killPlayerObject = HeroManager.ContainsKey(killer.accountHeroId) ? HeroManager[killer.accountHeroId] : null;
                            if (killPlayerObject != null)
                                killPlayerObject.ContinuousKillCount += 1;

                            if (killPlayerObject != null && killPlayerObject.ContinuousKillCount % 10 == 0)
                            {
                                var systemMessageData = Config.instance.SystemMessageList.Find(id => id.MessageId == 39);
                                if (systemMessageData != null)
                                {
                                    _view.gameUI.EventSystemMessage(string.Format(systemMessageData.Description, RTLService.RTL.Convert(killer.name, RTLService.RTL.NumberFormat.Keep, false), killPlayerObject.ContinuousKillCount));
                                }
                            }

                            hero.ContinuousKillCount = 0;
                        }
                        else if (Config.instance.SelectedPlayCharacter.InDungeonInfo.Location == PlayerLocation.TournamentArenaTrial
                            || Config.instance.SelectedPlayCharacter.InDungeonInfo.Location == PlayerLocation.TournamentArenaFinal)
                        {
                            CPlayerObject killPlayerObject = HeroManager[killer.accountHeroId];
                            killPlayerObject.ContinuousKillCount += 1;

                            if (killPlayerObject.ContinuousKillCount % 10 == 0)
                            {
                                var systemMessageData = Config.instance.SystemMessageList.Find(id => id.MessageId == 39);
                                if (systemMessageData != null)
                                {
                                    _view.gameUI.EventSystemMessage(string.Format(systemMessageData.Description, RTLService.RTL.Convert(killer.name, RTLService.RTL.NumberFormat.Keep, false), killPlayerObject.ContinuousKillCount));
                                }
                            }

                            hero.ContinuousKillCount = 0;
                        }

                        // OnPlayerKillUser is raised only for hero kills, only when the local
                        // player is the killer, and only when a handler is subscribed.
                        if (((ClientCommon.PacketData.PDHeroKiller)body.killer).accountHeroId == PlayerId && OnPlayerKillUser != null)
                        {
                            Debug.Log("플레이어 킬");
                            OnPlayerKillUser();
                        }
                    }
				}
			}

			// This runs for every non-player hit, whether or not a death was handled above. In
			// FieldOfHonor the HP bar is driven from the spawned hero's AccountHeroData; elsewhere
			// it comes from HeroDataManager.
			if (_location == PlayerLocation.FieldOfHonor)
			{
				if (HeroManager.ContainsKey(body.accountHeroId))
				{
					var hero = HeroManager [body.accountHeroId];
					hero.AccountHeroData.UpdateHeroHP(body.hp);
                    hero.AccountHeroData.HpBar -= body.hpDamage;
					// UpdateTargetHp gets the reduced HpBar as the current value and MaxHp as the
					// maximum.
					_view.gameUI.UpdateTargetHp (body.accountHeroId, 0, hero.AccountHeroData.TotalLevel, hero.AccountHeroData.HpBar, hero.AccountHeroData.MaxHp);
				}
			}
			else
			{
				// DataManager에서 같은 AccountHeroID 가 있을경우 업데이트
				if (HeroDataManager.ContainsKey (body.accountHeroId)) 
				{
					HeroDataManager [body.accountHeroId].UpdateHeroHP (body.hp);
					HeroDataManager[body.accountHeroId].HpBar -= body.hpDamage;

                    if (body.accountHeroId != PlayerId)
					{
						_view.gameUI.UpdateTargetHp (body.accountHeroId, 0, HeroDataManager [body.accountHeroId].TotalLevel, HeroDataManager [body.accountHeroId].HpBar, HeroDataManager [body.accountHeroId].MaxHp);
                        // The per-hero target bar and the target-player panel are both refreshed
                        // from the same data entry.
                        _view.gameUI.UpdateTargetPlayerHp(HeroDataManager[body.accountHeroId].TotalLevel, HeroDataManager[body.accountHeroId].HpBar, HeroDataManager[body.accountHeroId].MaxHp);
                    }
				}
			}
		}
	}

	/// <summary>
	/// Applies the local player's pickup result. Any gear in the event becomes a HeroGear.
	/// InventoryList is then edited by the changed slot's inventoryItemType: 0 removes slots with
	/// that number, 1 adds a gear slot, and 2 updates or adds a stacked item. Gold and OwnGold are
	/// overwritten afterwards, and the inventory view is refreshed last.
	/// </summary>
	public void ReceiveDropObjectAcquiredEvent(ClientCommon.ServerEventBody.SEBDropObjectAcquiredEventBody eventBody)
	{
		HeroGear receiveGear = null;
		ClientCommon.PacketData.PDInventorySlot receiveItem = null;
		List<int> changedSlotNos = new List<int>();

		if (eventBody.gear != null)
		{
			var gear = eventBody.gear;
			// receiveGear is built before the slot is read because the type 1 branch stores it as
			// the slot's item.
			receiveGear = new HeroGear(gear);
		}

		if (eventBody.changedInventorySlot != null)
		{
			receiveItem = eventBody.changedInventorySlot;

			//삭제대상일때
			if (receiveItem.inventoryItemType == 0)
			{
				// RemoveAll drops every slot carrying this number, and does nothing if none
				// matches.
				Config.instance.SelectedPlayCharacter.InventoryList.RemoveAll (slot => slot.SlotNo == receiveItem.slotNo);
			}
			else if (receiveItem.inventoryItemType == 1)
			{
				// A gear slot always gets Count 1. It takes receiveGear, which is set only when
				// eventBody.gear was present.
				var invenSlot = new InventorySlot ();
				invenSlot.SlotNo = receiveItem.slotNo;
				invenSlot.SlotItemType = receiveItem.inventoryItemType;
				invenSlot.SlotItem = receiveGear;
				invenSlot.Count = 1;

				Config.instance.SelectedPlayCharacter.InventoryList.Add (invenSlot);

				// The gear is added to the UI's gear list only if it suits the character type and
				// its required level is at or below TotalLevel; required 40 with TotalLevel 40
				// passes. The gear popup opens either way.
				if (receiveGear.CheckCharacterType && receiveGear.RequiredHeroLevel <= Config.instance.SelectedPlayCharacter.TotalLevel)
				{
					_view.gameUI.AddInventoryGear (invenSlot);
				}                

				_view.gameUI.OpenGearPopup ();
			}
			else if (receiveItem.inventoryItemType == 2)
			{
				// An existing slot with the same number just takes the new absolute count.
				// Otherwise a HeroItem and a slot are created from the cm_ fields and appended.
				var newItem = Config.instance.SelectedPlayCharacter.InventoryList.Find (slot => slot.SlotNo == receiveItem.slotNo);
				if (newItem != null)
				{
					newItem.Count = receiveItem.cm_count;
				}
				else
				{
					var hItem = new HeroItem ();
					hItem.ItemId = receiveItem.cm_itemId;
					hItem.Owned = receiveItem.cm_owned;

					newItem = new InventorySlot ();
					newItem.SlotNo = receiveItem.slotNo;
                    newItem.SlotItemType = receiveItem.inventoryItemType;
					newItem.SlotItem = hItem;
					newItem.Count = receiveItem.cm_count;

					Config.instance.SelectedPlayCharacter.InventoryList.Add (newItem);
				}

				// The item id is checked by its first two decimal digits as text, so an id such as
				// 130005 matches "13".
				if (receiveItem.cm_itemId.ToString().Substring(0, 2) == "13")
				{
					_view.gameUI.UpdateIllustButton ();
				}

                // Outside GoldDungeon, an item whose type the UI flags for a use popup is queued
                // into MarbleInventorySlotList, and that popup is opened.
                if (Config.instance.SelectedPlayCharacter.InDungeonInfo.Location != PlayerLocation.GoldDungeon)
                {
                    var item = newItem.SlotItem as HeroItem;
                    if (_view.gameUI.IsItemUsePopup(item.Item.ItemType))
                    {
                        _view.gameUI.MarbleInventorySlotList.Add(newItem);
                        _view.gameUI.OpenMarblePopup();
                    }
                }
			}
		}

		// Gold values come from the server as absolute amounts, not deltas.
		Config.instance.SelectedPlayCharacter.Gold = eventBody.gold;
		Config.instance.SelectedPlayCharacter.OwnGold = eventBody.ownGold;
		_view.gameUI.RefreshInventory (changedSlotNos);
	}

	/// <summary>
	/// Handles any hero looting a drop object. If the looter is spawned and the drop is loaded, the
	/// drop gets the hero's GameObject through Init and is forgotten. If the drop is not loaded,
	/// its id goes into AcquiredItemManager. If the looter is known only as data, the drop is
	/// killed and removed.
	/// </summary>
	public void ReceiveDropObjectLootedEvent(ClientCommon.ServerEventBody.SEBDropObjectLootedEventBody eventBody)
	{
		int hrcdId = eventBody.accountHeroId;
		long objId = eventBody.dropObjectId;

		if (HeroManager.ContainsKey (hrcdId))
		{
			if (ItemManager.ContainsKey (objId))
			{
				ItemManager [objId].Init (HeroManager[hrcdId].gameObject);
				ItemManager.Remove (objId);
			}
			else
			{
				AcquiredItemManager.Add (objId);
			}
		}
        else if (HeroDataManager.ContainsKey(hrcdId) && ItemManager.ContainsKey(objId))
        {
            ItemManager[objId].Kill();
            ItemManager.Remove (objId);
        }

    }

	/// <summary>
	/// Removes a drop by id; an unknown id does nothing.
	/// </summary>
	public void ReceiveItemRemoveEvent(long lnItemId)
    {
		if (ItemManager.ContainsKey (lnItemId))
		{
			ItemManager [lnItemId].Kill ();
			ItemManager.Remove (lnItemId);
		}
	}

    /// <summary>
    /// Records a gear equip for a hero, in data and on the model. In HeroDataManager, the matching
    /// slot's gearId is replaced. If no entry has that slot id, the array is copied into one a slot
    /// longer with a new entry appended, so 4 entries with no match become 5. The spawned hero's
    /// model then switches equipment and refreshes its move speed.
    /// </summary>
    public virtual void ReceiveEquipGearEvent(int nHeroAccountId, int nSlotNo, int nGearId, int nEnchantLevel, float fMoveSpeed)
    {
        if (HeroDataManager.ContainsKey(nHeroAccountId))  // 상대방이 다른사람을 볼때 넘어오는 알림		
        { 
            bool gearSlotNo = false;
            HeroDataManager[nHeroAccountId].MoveSpeed = fMoveSpeed;

            for (int i = 0; i < HeroDataManager[nHeroAccountId].EquippedGears.Length; i++)
            {            
                // Every entry with the matching slot id is updated, not just the first.
                if (HeroDataManager[nHeroAccountId].EquippedGears[i].equippedGearSlotId == nSlotNo)
                {
                    gearSlotNo = true;
                    HeroDataManager[nHeroAccountId].EquippedGears[i].gearId = nGearId;
                }
            }

            if (!gearSlotNo)
            {
                ClientCommon.PacketData.PDAccountHeroGear[] newEquippedGears = new ClientCommon.PacketData.PDAccountHeroGear[HeroDataManager[nHeroAccountId].EquippedGears.Length + 1];
                for (int i = 0; i < HeroDataManager[nHeroAccountId].EquippedGears.Length; i++)
                {
                    newEquippedGears[i] = HeroDataManager[nHeroAccountId].EquippedGears[i];
                }

                newEquippedGears[newEquippedGears.Length - 1] = new ClientCommon.PacketData.PDAccountHeroGear();
                newEquippedGears[newEquippedGears.Length - 1].equippedGearSlotId = nSlotNo;
                newEquippedGears[newEquippedGears.Length - 1].gearId = nGearId;
                HeroDataManager[nHeroAccountId].EquippedGears = newEquippedGears;
            }
        }

        if (HeroManager.ContainsKey(nHeroAccountId))  // 상대방 기어 셋업
        {
            // While NotLoadingUserId is nonzero, the spawned hero's data keeps its old move speed,
            // but the equipment change and RefreshMoveSpeed still run.
            if (PlayerPrefs.GetInt("NotLoadingUserId", 0) == 0)
            {
                HeroManager[nHeroAccountId].AccountHeroData.MoveSpeed = fMoveSpeed;
            }
            HeroManager[nHeroAccountId].GetComponent<SwitchEquipment>().ChangeEquipment(nSlotNo, nGearId, nEnchantLevel);
            HeroManager[nHeroAccountId].RefreshMoveSpeed();
        }

        // In GouthanMine the weapon and shield stay hidden after any gear change of a spawned
        // hero.
        if (Location == PlayerLocation.GouthanMine && HeroManager.ContainsKey(nHeroAccountId))
        {
            HeroManager[nHeroAccountId].GetComponent<SwitchEquipment>().SetVisibleWeapon(false);
            HeroManager[nHeroAccountId].GetComponent<SwitchEquipment>().SetVisibleShield(false);
        }
    }

    /// <summary>
    /// Mirrors the equip handler. Matching slot entries get gearId 0 instead of being removed, so
    /// the array never shrinks. Here the NotLoadingUserId preference gates the model change rather
    /// than the move speed.
    /// </summary>
    public virtual void ReceiveUnEquipGearEvent(int nHeroAccountId, int nSlotNo, float fMoveSpeed)
    {
        if (HeroDataManager.ContainsKey(nHeroAccountId))  // 상대방이 다른사람을 볼때 넘어오는 알림
        {            
            HeroDataManager[nHeroAccountId].MoveSpeed = fMoveSpeed;

            for (int i = 0; i < HeroDataManager[nHeroAccountId].EquippedGears.Length; i++)
            {                
                if (HeroDataManager[nHeroAccountId].EquippedGears[i].equippedGearSlotId == nSlotNo)
                {
                    HeroDataManager[nHeroAccountId].EquippedGears[i].gearId = 0;
                }
            }
        }

        if (HeroManager.ContainsKey(nHeroAccountId))  // 상대방 기어 셋업
        {
            if (PlayerPrefs.GetInt("NotLoadingUserId", 0) == 0)
            {
                HeroManager[nHeroAccountId].GetComponent<SwitchEquipment>().ChangeEquipment(nSlotNo, 0, 0);
            }
            HeroManager[nHeroAccountId].AccountHeroData.MoveSpeed = fMoveSpeed;
            HeroManager[nHeroAccountId].RefreshMoveSpeed();

            // The spawned hero's own AccountHeroData gear array is cleared too; the equip handler
            // only edits HeroDataManager's array.
            for (int i = 0; i < HeroManager[nHeroAccountId].AccountHeroData.EquippedGears.Length; i++)
            {
                if (HeroManager[nHeroAccountId].AccountHeroData.EquippedGears[i].equippedGearSlotId == nSlotNo)
                {
                    HeroManager[nHeroAccountId].AccountHeroData.EquippedGears[i].gearId = 0;
                }
            }
        }

        // As on equip, GouthanMine keeps weapon and shield hidden after the model change.
        if (Location == PlayerLocation.GouthanMine && HeroManager.ContainsKey(nHeroAccountId))
        {
            HeroManager[nHeroAccountId].GetComponent<SwitchEquipment>().SetVisibleWeapon(false);
            HeroManager[nHeroAccountId].GetComponent<SwitchEquipment>().SetVisibleShield(false);
        }
    }

	/// <summary>
	/// A level change refills HP: the data entry's current HP, max HP and HpBar are all set to
	/// nMaxHp.
	/// </summary>
	public void ReceiveHeroLevelChange(int nAccountHeroID, int nLevel, int nMaxHp)
	{
		if (HeroManager.ContainsKey (nAccountHeroID))
		{
			HeroManager [nAccountHeroID].LevelChange (nLevel, nMaxHp);
		}        
        
		if (HeroDataManager.ContainsKey (nAccountHeroID))
		{
			HeroDataManager [nAccountHeroID].UpdateLevel (nLevel);
			HeroDataManager [nAccountHeroID].UpdateHeroHP (nMaxHp);
            HeroDataManager[nAccountHeroID].UpdateHeroMaxHP(nMaxHp);
            HeroDataManager [nAccountHeroID].HpBar = nMaxHp;
		}
	}

	/// <summary>
	/// The achieve, fame and tradition handlers share one shape: update the spawned hero's data,
	/// then refresh its HUD. Heroes not in HeroManager are ignored.
	/// </summary>
	public void ReceiveAchieveAcquisition(ClientCommon.ServerEventBody.SEBAchieveAcquisitionEventBody body)
    {
        if (HeroManager.ContainsKey(body.accountHeroId))
        {
            HeroManager [body.accountHeroId].AccountHeroData.UpdateAchieve(body.achieveId);
            HeroManager[body.accountHeroId].UpdateHud();
        }
	}

	public void ReceiveFameAcquisition(ClientCommon.ServerEventBody.SEBFameAcquisitionEventBody body)
    {
        if (HeroManager.ContainsKey(body.accountHeroId))
        {
			HeroManager [body.accountHeroId].AccountHeroData.UpdateFame(body.fameId);
            HeroManager[body.accountHeroId].UpdateHud();
        }
	}

	public void ReceiveTraditionAcquisitionEvent(ClientCommon.ServerEventBody.SEBTraditionAcquisitionEventBody body)
    {
        if (HeroManager.ContainsKey(body.accountHeroId))
        {
			HeroManager [body.accountHeroId].AccountHeroData.UpdateTradition(body.tradition, body.level);
            HeroManager[body.accountHeroId].UpdateHud();
        }
	}

    /// <summary>
    /// Counterpart of the hit handler for restoration. Hp is set absolutely, but HpBar grows by
    /// restoredHP; HpBar 380 plus 50 gives 430. The player HUD, FieldOfHonor and HeroDataManager
    /// updates follow the same split as in the hit handler.
    /// </summary>
    public void ReceiveHeroHPChangedEvent(ClientCommon.ServerEventBody.SEBHeroHPRestorationEventBody body)
    {
        if (HeroManager.ContainsKey (body.accountHeroId))
        {
            HeroManager[body.accountHeroId].m_nLastHP = body.hp;
        }
            
        if (body.accountHeroId == PlayerId)
        {
            Config.instance.SelectedPlayCharacter.Hp = body.hp;
            Config.instance.SelectedPlayCharacter.HpBar += body.restoredHP;
            _view.gameUI.SetHP ();            
        }

        if (_location == PlayerLocation.FieldOfHonor)
        {
            if (HeroManager.ContainsKey (body.accountHeroId))
            {
                var hero = HeroManager [body.accountHeroId];
                hero.AccountHeroData.UpdateHeroHP (body.hp);
                hero.AccountHeroData.HpBar += body.restoredHP;
                _view.gameUI.UpdateTargetHp (body.accountHeroId, 0, hero.AccountHeroData.TotalLevel, hero.AccountHeroData.HpBar, hero.AccountHeroData.MaxHp);
            }
        }
        else
        {
            if (HeroDataManager.ContainsKey(body.accountHeroId))
            {
                HeroDataManager[body.accountHeroId].UpdateHeroHP(body.hp);
                HeroDataManager[body.accountHeroId].HpBar += body.restoredHP;
                // The local player's entry is updated in data but never drawn as a target bar.
                if (body.accountHeroId != PlayerId)
                {
                    _view.gameUI.UpdateTargetHp(body.accountHeroId, 0, HeroDataManager[body.accountHeroId].TotalLevel, HeroDataManager[body.accountHeroId].HpBar, HeroDataManager[body.accountHeroId].MaxHp);
                    _view.gameUI.UpdateTargetPlayerHp(HeroDataManager[body.accountHeroId].TotalLevel, HeroDataManager[body.accountHeroId].HpBar, HeroDataManager[body.accountHeroId].MaxHp);
                }
            }
        }
    }

    /// <summary>
    /// Response to the player's own instant revival, which reads HeroManager[PlayerId] directly, so
    /// that entry has to exist. The hero is revived, optionally made invincible, forced to the
    /// server position, and the pet follows.
    /// </summary>
    public void ReceiveHeroInstantRevival(ClientCommon.CommandBody.InstantRevivalResponseBody body)
    {
        HeroManager[PlayerId].ReviveHero(body.hp);
        VIPLevel myVipLevel = Config.instance.SelectedPlayCharacter.GetMyVIPLevel();

        // A remaining time of 0 means no invincibility phase. Otherwise SetAutoBeforeDead is
        // called before invincibility starts.
        if (body.revivalInvincibilityRemainingTime != 0)
        {
            HeroManager[PlayerId].GetComponent<PlayerControl>().SetAutoBeforeDead();        
            HeroManager[PlayerId].StartRevivalInvincibilityState(body.revivalInvincibilityRemainingTime);
        }
        Vector3 heroPos = new Vector3(body.position.x, body.position.y, body.position.z);
        HeroManager[PlayerId].SetPositionByForce(heroPos, body.rotationY);
        HeroManager [PlayerId].UpdatePetPosition ();

        // When the current server date differs from body.date, the revival count is reset to 0 for
        // the current server time before the limit check below.
        if (Config.instance.GameConfig.GetCurrentServerTime().Date != body.date)
        {
            Config.instance.SelectedPlayCharacter.SetRevivalCount(Config.instance.GameConfig.GetCurrentServerTime(), 0);
        }

        //VIP 등급에 따른 부활권 갯수 체크후 있을 경우 한개 차감.
        if (myVipLevel != null && Config.instance.SelectedPlayCharacter.GetRevivalCount() < myVipLevel.ResurrectionCount)
        {
            // The count rises only while it is below the VIP level's ResurrectionCount. With a
            // limit of 3, counts 0, 1 and 2 rise and 3 stays.
            Config.instance.SelectedPlayCharacter.AddRevivalCount();
        }
    }

    /// <summary>
    /// Revival paid with Dia: the same revive and reposition steps run, then the spent Dia is
    /// subtracted from the local total.
    /// </summary>
    public void ReceiveDiaInstantRevival(ClientCommon.CommandBody.DiaInstantRevivalResponseBody body)
    {
        HeroManager[PlayerId].ReviveHero(body.hp);
        Vector3 heroPos = new Vector3(body.position.x, body.position.y, body.position.z);
        HeroManager[PlayerId].SetPositionByForce(heroPos, body.rotationY);
        HeroManager[PlayerId].UpdatePetPosition();

        Config.instance.SelectedPlayCharacter.Dia -= body.usedDia;
    }

    /// <summary>
    /// Revival by stone: the consumed slot is updated first, and a count of 0 or less removes it.
    /// The count update needs the slot to already be in InventoryList.
    /// </summary>
    public void ReceiveRevivalStoneInstantRevival(ClientCommon.CommandBody.RevivalStoneInstantRevivalResponseBody body)
    {
        var invenSlot = Config.instance.SelectedPlayCharacter.InventoryList.Find(match => match.SlotNo == body.changedInventorySlot.slotNo);
        if (body.changedInventorySlot.cm_count > 0)
        {
            invenSlot.Count = body.changedInventorySlot.cm_count;
        }
        else
        {
            Config.instance.SelectedPlayCharacter.InventoryList.Remove(invenSlot);
        }

        HeroManager[PlayerId].ReviveHero(body.hp);
        Vector3 heroPos = new Vector3(body.position.x, body.position.y, body.position.z);
        HeroManager[PlayerId].SetPositionByForce(heroPos, body.rotationY);
        HeroManager[PlayerId].UpdatePetPosition();
    }

    /// <summary>
    /// Another hero's revival broadcast. The spawned object is placed directly at the position with
    /// no rotation, and in HeroDataManager both HP and HpBar are set to body.hp.
    /// </summary>
    public void ReceiveHeroInstantRevivalEvent(ClientCommon.ServerEventBody.SEBHeroRevivalEventBody body)
    {
        Vector3 heroPos = new Vector3(body.position.x, body.position.y, body.position.z);
        if (HeroManager.ContainsKey(body.accountHeroId))
        {

            HeroManager [body.accountHeroId].ReviveHero (body.hp);
			HeroManager [body.accountHeroId].transform.position = heroPos;
			HeroManager [body.accountHeroId].UpdatePosition (heroPos);
            HeroManager[body.accountHeroId].UpdatePetPosition();

            if (body.revivalInvincibilityRemainingTime != 0)
            {
                HeroManager[body.accountHeroId].StartRevivalInvincibilityState(body.revivalInvincibilityRemainingTime);
            }
        }

        if (HeroDataManager.ContainsKey (body.accountHeroId))
        {
			HeroDataManager [body.accountHeroId].UpdateHeroHP (body.hp);
            HeroDataManager[body.accountHeroId].HpBar = body.hp;
        }
    }

	/// <summary>
	/// Loading the Intro scene replaces the current in-game scene.
	/// </summary>
	public void ReceiveHeroLogout()
    {
        SceneManager.LoadScene("Intro");
	}

	/// <summary>
	/// Re-entering the previous place rebuilds the scene. The selected character is updated from
	/// the response first, then the objects are reset and recreated through ReceiveEnterPlayer from
	/// the local hero copy.
	/// </summary>
	public void ReceiveEnterPrevPlace(ClientCommon.CommandBody.EnterPrevPlaceResponseBody body)
    {
        if (body.isFlying)
        {
            ClientCommon.PacketData.PDVector3 pos = new ClientCommon.PacketData.PDVector3();
            // When flying, the arrival point moves 5 units along the heading in the x-z plane:
            // rotationY 0 adds 5 to x, and rotationY 90 adds 5 to z. Riding is then cleared.
            pos.x = body.position.x + Mathf.Cos(body.rotationY * Mathf.Deg2Rad) * 5;
            pos.y = body.position.y;
            pos.z = body.position.z + Mathf.Sin(body.rotationY * Mathf.Deg2Rad) * 5;
            body.position = pos;

            Config.instance.SelectedPlayCharacter.IsRiding = false;
            Config.instance.SelectedPlayCharacter.MyAccountHero.UpdateRiding(false);
            _view.gameUI.UpdateRidePetButton(false);
        }

        // HP and HpBar both take the full body.hp, so the bar is resynchronised on entry.
        Config.instance.SelectedPlayCharacter.MyAccountHero.UpdatePosition (body.position);
        Config.instance.SelectedPlayCharacter.Hp = body.hp;
        Config.instance.SelectedPlayCharacter.HpBar = body.hp;
        Config.instance.SelectedPlayCharacter.MyAccountHero.UpdateHeroHP(body.hp);
        Config.instance.SelectedPlayCharacter.IsFlying = body.isFlying;
        Config.instance.SelectedPlayCharacter.MyAccountHero.UpdateFlying (body.isFlying);
        Config.instance.SelectedPlayCharacter.SetFieldOfHonorWaitingTime (Config.instance.FOH.WaitingTime);

        // Objects are reset before ReceiveEnterPlayer creates the new set from the response.
        if (Inst != null)
        {
            Inst.ResetObjects();
        }

		Debug.Log ("Here Creating Point@@@");
		ReceiveEnterPlayer (Config.instance.SelectedPlayCharacter.MyAccountHero.ToPDAccountHero (), body.accountHeroes, body.monsters, body.dropObjects);

        // The statue calls cast this controller to TownController, so a response that carries a
        // statue expects that type.
        if (body.arenaStatue != null)
        {
            (this as TownController).CreateArenaStatue(body.arenaStatue);
        }

        if (body.guildBattlefieldStatue != null)
        {
            (this as TownController).CreateGuildBattlefieldStatue(body.guildBattlefieldStatue);
        }
    }

    /// <summary>
    /// Teleport response. The scene is rebuilt from the server's own-hero data rather than the
    /// local copy, and ResetObjects is not called here.
    /// </summary>
    public void ResponseTeleportOther(ClientCommon.CommandBody.TeleportOtherResponseBody response)
    {
        ReceiveEnterPlayer (response.myAccountHero, response.accountHeroes, response.monsters, response.dropObjects);

        if (response.arenaStatue != null)
           (this as TownController).CreateArenaStatue(response.arenaStatue);

        if (response.guildBattlefieldStatue != null)
            (this as TownController).CreateGuildBattlefieldStatue(response.guildBattlefieldStatue);

        // 사용자가 마을내에서 텔레포트 한 경우, 기존에 설정해 놓은 자동전투설정이 있을 경우 자동전투를 재시작한다.
        if (Config.instance.GameConfig.AutoBattleBaseSetting)
        {
            Config.instance.SelectedPlayCharacter.IsTeleport = true;
        }
    }

    /// <summary>
    /// A monster leaving interest range is removed from three stores. Its spawned object is
    /// destroyed and taken off the map, its data entry is removed, and its id leaves
    /// CreateMonsterList. Each step checks its own store, so a monster present in only some of them
    /// is still handled.
    /// </summary>
    public void ReceiveMonsterInterestTargetExit(long lnMonsterInstanceId)
	{
		if (MonsterManager.ContainsKey (lnMonsterInstanceId))
		{
			GameObject.Destroy (MonsterManager [lnMonsterInstanceId].gameObject);
			MonsterManager.Remove (lnMonsterInstanceId);
            _view.gameUI.RemoveMonsterOnMap(lnMonsterInstanceId);
        }

		if (MonsterDataManager.ContainsKey (lnMonsterInstanceId))
		{
			MonsterDataManager.Remove (lnMonsterInstanceId);
		}

		if (CreateMonsterList.Contains (lnMonsterInstanceId))
        {
			CreateMonsterList.Remove (lnMonsterInstanceId);
		}

	}

}

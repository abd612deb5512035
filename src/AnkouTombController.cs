/*
 * Drives the client side of the Ankou Tomb dungeon. The constructor registers one operation
 * handler per command it sends and one event handler per server event subcode, fills in the
 * character's dungeon info, and immediately requests entry. Each handler deserializes a body and
 * calls back into one Receive or Handle method here. That method updates
 * Config.instance.SelectedPlayCharacter and forwards display work to AnkouTombView and its gameUI.
 * Waves create monsters, clear and fail revive dead heroes and stop auto play, and the exit event
 * picks the scene to load.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using ClientCommon;
using ClientCommon.PacketData;
using ClientCommon.CommandBody;
using ClientCommon.ServerEventBody;
using ExitGames.Client.Photon;
using LitJson;

public class AnkouTombController : InGameController
{
	private AnkouTombView _view;
	private static AnkouTombController _instance;

	private AnkouTomb m_ankouTomb;   

	public AnkouTombController(View controlledView, byte subOperationCode = 1)
		: base(controlledView, subOperationCode)
	{
		_view = (AnkouTombView)controlledView;
		_location = PlayerLocation.AnkouTomb;

		// The static instance is overwritten by each new controller, so Inst refers to the most
		// recently constructed one.
		_instance = this;

		OperationHandlers.Add((short)ClientCommandName.AnkouTombExit, new AnkouTombExitHandler(this));
		OperationHandlers.Add((short)ClientCommandName.AnkouTombAbandon, new AnkouTombAbandonHandler(this));
		OperationHandlers.Add((short)ClientCommandName.AnkouTombEnter, new AnkouTombEnterHandler(this));

		EventSubCodeHandlers.Add((short)EventSubCode.AnkouTombStart, new AnkouTombStartEventHandler(this));
		EventSubCodeHandlers.Add((short)EventSubCode.AnkouTombWaveStart, new AnkouTombWaveStartEventHandler(this));
		EventSubCodeHandlers.Add((short)EventSubCode.AnkouTombClear, new AnkouTombClearEventHandler(this));
		EventSubCodeHandlers.Add((short)EventSubCode.AnkouTombFail, new AnkouTombFailEventHandler(this));
		EventSubCodeHandlers.Add((short)EventSubCode.AnkouTombExit, new AnkouTombExitEventHandler(this));
		EventSubCodeHandlers.Add((short)EventSubCode.AnkouTombPointAcquisition, new AnkouTombPointAcquisitionEventHandler(this));
		EventSubCodeHandlers.Add((short)EventSubCode.AnkouTombDropObjectAcquired, new AnkouTombDropObjectAcquiredEventHandler(this));

		// 캐릭터에 던전 정보 할당
		Config.instance.SelectedPlayCharacter.InDungeonInfo.Location = PlayerLocation.AnkouTomb;
		Config.instance.SelectedPlayCharacter.InDungeonInfo.DungeonId = 1;
		Config.instance.SelectedPlayCharacter.InDungeonInfo.DungeonDifficultyLevel = 0;

		Config.instance.SelectedPlayCharacter.AutoQuest = false;
		Config.instance.SelectedPlayCharacter.AutomoveContinentId = -1;

		_view.FollowBackCamera(false);

		m_ankouTomb = Config.instance.AnkouTomb;

		// The enter request is sent last, after the AnkouTombEnter operation handler is
		// registered, so its response has a handler. AnkouTombView builds this controller in
		// Awake, so entry is requested as soon as the view wakes.
		SendAnkouTombEnter();
	}

	public delegate void DestroyResultPopupDelegate();

	public event DestroyResultPopupDelegate DestroyResultPopupEvent;
    

	public static AnkouTombController Inst
	{
		get { return _instance; }
		set { _instance = value; }
	}

	public void SendAnkouTombEnter()
	{
		AnkouTombEnterCommandBody commandBody = new AnkouTombEnterCommandBody();
		SendGenericCommand(commandBody, ClientCommandName.AnkouTombEnter);
	}

	public void SendAnkouTombAbandon()
	{
		AnkouTombAbandonCommandBody commandBody = new AnkouTombAbandonCommandBody();

		if (FindPlayer() != null)
		{
			FindPlayer().GetComponent<PlayerControl>().StopAuto(false);
		}

		SendGenericCommand(commandBody, ClientCommandName.AnkouTombAbandon);
	}

	public void SendAnkouTombExit()
	{
		AnkouTombExitCommandBody commandBody = new AnkouTombExitCommandBody();

		if (FindPlayer() != null)
		{
			FindPlayer().GetComponent<PlayerControl>().StopAuto(false);
		}

		SendGenericCommand(commandBody, ClientCommandName.AnkouTombExit);
	}

	public void ReceiveAnkouTombEnter(AnkouTombEnterResponseBody body)
	{
        #region HP 연결
		Config.instance.SelectedPlayCharacter.MyAccountHero.Update(body.myAccountHero);
        #endregion
		// This calls the base implementation directly because this class overrides
		// ReceiveEnterPlayer with an empty body. No monsters or drop objects are passed here,
		// since monsters are created per wave.
		base.ReceiveEnterPlayer(body.myAccountHero, body.accountHeroes, null, null);

        #region FP Update
		Config.instance.SelectedPlayCharacter.Fp = body.myAccountHero.fp;

		_view.gameUI.SetFP();
        #endregion
       
		_view.Initialize();

		if(Config.instance.GameConfig.AutoBattleBaseSetting)
		{
			Config.instance.SelectedPlayCharacter.IsTeleport = true;
		}
	}

	/// <summary>
	/// The body is left empty so that a virtual call reaching this controller adds no players. Only
	/// the direct base call in ReceiveAnkouTombEnter creates them.
	/// </summary>
	public override void ReceiveEnterPlayer(PDAccountHero myAccountHero, PDAccountHero[] accountHeroes, PDMonsterInstance[] monsters = null, PDDropObject[] dropObjects = null)
	{
	}

	public void ReceiveAnkouTombStartEvent()
	{
		_view.gameUI.DungeonStart();
		_view.gameUI.UpdateAssignmentButton();
		_view.gameUI.UpdateAssignSet(false);
	}

	public void ReceiveAnkouTombWaveStartEvent(int wave, PDAnkouTombMonsterInstance[] monsters)
	{
		// Each monster is created through CreateMonster below, which registers its data first. The
		// wave counter is updated only after all of the wave's monsters exist.
		for (int i = 0; i < monsters.Length; i++)
			CreateMonster(monsters[i]);

		_view.gameUI.UpdateDungeonWaveCount(wave);
	}

	public void ReceiveAnkouTombClearEvent(SEBAnkouTombClearEventBody body)
	{
		// Dead heroes are revived at their MaxHp before the clear sequence starts.
		foreach(KeyValuePair<int,CPlayerObject> _player in HeroManager)
		{
			CPlayerObject _hero	= _player.Value;
			if(_hero.Dead)
			{
				_hero.ReviveHero(_hero.AccountHeroData.MaxHp);
			}
		}

		_view.cameraControl.FocusAction(HeroManager[PlayerId].transform, 3);

		// The coroutine is started by name, so the string must match AnkouTombView.DungeonClear.
		// That coroutine shows the clear popup about three seconds later, after the inventory sync
		// below has already run.
		_view.StartCoroutine("DungeonClear", body);

		_view.gameUI.CloseDeadPopup();

		UpdateCharacter(body.accountHero, false);

		HeroManager[PlayerId].playerControl.StopAuto(false);

        #region Pickup Reward
		// Syncs inventory from the server's changed slots. An existing slot with the same SlotNo
		// only gets the new count; otherwise a new HeroItem slot is built from the packet and
		// appended.
		if (body.changedInventorySlots != null)
		{
			for (int i = 0; i < body.changedInventorySlots.Length; i++)
			{
				PDInventorySlot pdInventorySlot = body.changedInventorySlots[i];

				InventorySlot currentInventorySlot = Config.instance.SelectedPlayCharacter.InventoryList.Find(delegate(InventorySlot a) { return a.SlotNo == pdInventorySlot.slotNo; });

				if (currentInventorySlot != null)
				{
					currentInventorySlot.Count = pdInventorySlot.cm_count;
				}
				else
				{
					currentInventorySlot = new InventorySlot();
					currentInventorySlot.SlotNo = pdInventorySlot.slotNo;
					currentInventorySlot.SlotItemType = pdInventorySlot.inventoryItemType;
					currentInventorySlot.SlotItem = new HeroItem();
					(currentInventorySlot.SlotItem as HeroItem).ItemId = pdInventorySlot.cm_itemId;
					(currentInventorySlot.SlotItem as HeroItem).Owned = pdInventorySlot.cm_owned;
					currentInventorySlot.Count = pdInventorySlot.cm_count;

					Config.instance.SelectedPlayCharacter.InventoryList.Add(currentInventorySlot);
				}

                #region Marble Use Popup
				// Slots whose item type needs a use popup are queued on MarbleInventorySlotList.
				HeroItem item = currentInventorySlot.SlotItem as HeroItem;
				if (_view.gameUI.IsItemUsePopup(item.Item.ItemType))
				{
					_view.gameUI.MarbleInventorySlotList.Add(currentInventorySlot);
				}
                #endregion
			}
		}
        #endregion
	}

	public void ReceiveAnkouTombFailEvent(SEBAnkouTombFailEventBody body)
	{
		foreach(KeyValuePair<int, CPlayerObject> _player in HeroManager)
		{
			CPlayerObject _hero	= _player.Value;
			if(_hero.Dead)
			{
				_hero.ReviveHero(_hero.AccountHeroData.MaxHp);
			}
		}

		_view.gameUI.DisplayDungeonFail(body, false, 0f);

		UpdateCharacter(body.accountHero, false);

        HeroManager[PlayerId].playerControl.StopAuto(false);
	}

	public void ReceiveAnkouTombPointAcquisitionEvent(SEBAnkouTombPointAcquisitionEventBody body)
	{
		_view.gameUI.UpdateDungeonScore(body.acquiredPoint);
	}

	public void ReceiveAnkouTombDropObjectAcquiredEvent(SEBAnkouTombDropObjectAcquiredEventBody body)
	{
        #region SystemChat
		string userName = body.accountHeroName;
		string itemName = string.Empty;

		// Builds the item name for the toast. Gears are wrapped in a rich-text color tag chosen by
		// grade, and items use their plain name. An UNDEFINED drop returns without a toast, while
		// a null drop object still shows the toast with an empty item name.
		if (body.dropObject != null)
		{
			switch (body.dropObject.type)
			{
				case (int)DropObjectType.GEAR:
					string str = "<color=#{0}>{1}</color>";					
					itemName = Config.instance.GearList.Find(delegate(Gear g) { return g.GearId == body.dropObject.eq_gearId; }).Name;

					String grade;
					// Grades 0 and 1 and any unlisted grade share the first color. For example,
					// grade 3 gives <color=#10D5FF>name</color>.
					switch (body.dropObject.eq_grade)
					{
						case 0:
						case 1:
							grade = "FFFFFF";
							break;
						case 2:
							grade = "74E521";
							break;
						case 3:
							grade = "10D5FF";
							break;
						case 4:
							grade = "FC29FF";
							break;
						case 5:
							grade = "FF7200";
							break;
						default:
							grade = "FFFFFF";
							break;
					}
					itemName = string.Format(str,grade,itemName);
					break;

				case (int)DropObjectType.ITEM:
					itemName = Config.instance.ItemList.Find(delegate(Item i) { return i.ItemId == body.dropObject.itemId; }).Name;
					break;

				case (int)DropObjectType.UNDEFINED:
					return;
                    
			}
		}

		// The localized template receives the hero name, the item name and the constant 1 as its
		// three format arguments.
		_view.gameUI.DisplayToastMessage(string.Format(Config.instance.Dic["A10_TXT_164"], userName, itemName, 1), 0, ToastPosition.Center);
        #endregion
	}

	public void HandleAnkouTombExit(int continentId)
	{
		// Auto questing resumes on exit only when the auto quest base setting is on and the main
		// quest still targets MONSTER_ARENA.
		Config.instance.SelectedPlayCharacter.AutomoveContinentId = -1;
		if(Config.instance.GameConfig.AutoQuestBaseSetting)
		{
			if(Config.instance.SelectedPlayCharacter.MainQuest != null
				&& Config.instance.SelectedPlayCharacter.MainQuest.TargetContinentId == (int)MainQuestTargetContinentId.MONSTER_ARENA)
			{
				Config.instance.SelectedPlayCharacter.AutoQuest = true;
			}
		}

		// Continent 0 loads Town. Any other id is padded to at least two digits, so 3 gives
		// Region_03 and 12 gives Region_12.
		string sceneName = (continentId == 0) ? "Town" : "Region_" + continentId.ToString("0#");

		_view.gameUI.StartCoroutine("LoadScene", sceneName);

	}

	public bool CreateMonster(PDAnkouTombMonsterInstance monster)
	{
		// Mob data is added only for an unseen instanceId, so a repeated instance keeps its first
		// data instead of throwing on a duplicate key.
		if (!(MonsterDataManager.ContainsKey(monster.instanceId)))
		{
			MonsterDataManager.Add(monster.instanceId, new Mob(monster));
		}

		base.CreateMonster(monster);

		// The hard type is set on the MonsterManager entry for the same instanceId after
		// base.CreateMonster. The method returns true in every case.
		if (monster.monsterType == (int)MonsterType.DUNGEON_HARD)
			MonsterManager[monster.instanceId].SetMonsterType((int)MonsterType.DUNGEON_HARD);

		return true;
	}
}

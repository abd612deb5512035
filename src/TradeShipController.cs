/*
 * Client controller for the trade-ship dungeon, created by TradeShipView.Awake on top of
 * InGameController. The constructor registers command and server-event handlers, marks the
 * selected character as inside the trade ship and sends the enter command. The enter response then
 * sets up heroes, monsters and the view. CreateMonster records each spawned monster's or object's
 * step id and untags later-step entries until a step-start event retags them "Mob"; kills in the
 * current step update the UI counter. Hits on objects show a toast at most once per object per
 * interval, tracked in TradeShipObjectHitMessageDic and cleared by the CalculateMessageInterval
 * coroutine that the view starts.
 */
using System.Collections.Generic;
using ClientCommon;
using System.Collections;
using System;
using ClientCommon.PacketData;
using ClientCommon.CommandBody;
using ClientCommon.ServerEventBody;
using RTLService;
using UnityEngine;
using UnityEngine.Networking;

public class TradeShipController : InGameController
{
	private TradeShipView _view;
	/// <summary>
	/// 싱글톤 인스턴스
	/// </summary>
	private static TradeShipController _instance;
	/// <summary>
	/// Trade-ship definition from Config, used to look up steps and their obstacles.
	/// </summary>
	private TradeShip m_tradeship;
	/// <summary>
	/// Current step id: 0 until the first step-start event. CreateMonster and RemoveMonsterManger
	/// compare against it.
	/// </summary>
	private int m_nStepId;

    public TradeShipController(View controlledView, byte subOperationCode = 1) : base(controlledView, subOperationCode)
	{
		_view = (TradeShipView)controlledView;
		_location = PlayerLocation.TradeShip;
		// The most recently built controller becomes the instance returned by Inst.
		_instance = this;

		#region 상위 InGameController에 추가되지 않은 OperationHandler 추가
		OperationHandlers.Add((short)ClientCommandName.TradeShipExit, new TradeShipExitHandler(this));
		#endregion

		#region Event Handler
		OperationHandlers.Add((short)ClientCommandName.TradeShipAbandon, new TradeShipAbandonHandler(this));
		OperationHandlers.Add((short)ClientCommandName.TradeShipEnter, new TradeShipEnterHandler(this));
		EventSubCodeHandlers.Add((short)EventSubCode.TradeShipClear, new TradeShipClearEventHandler(this));
		EventSubCodeHandlers.Add((short)EventSubCode.TradeShipExit, new TradeShipExitEventHandler(this));
		EventSubCodeHandlers.Add((short)EventSubCode.TradeShipFail, new TradeShipFailEventHandler(this));
		EventSubCodeHandlers.Add((short)EventSubCode.TradeShipPointAcquisition, new TradeShipPointAcquisitionEventHandler(this));
		EventSubCodeHandlers.Add((short)EventSubCode.TradeShipRemoveAllMonster, new TradeShipRemoveAllMonsterEventHandler(this));
		EventSubCodeHandlers.Add((short)EventSubCode.TradeShipStart, new TradeShipStartEventHandler(this));
		EventSubCodeHandlers.Add((short)EventSubCode.TradeShipWaveStart, new TradeShipWaveStartEventHandler(this));
		#endregion

		Config.instance.SelectedPlayCharacter.InDungeonInfo.Location = PlayerLocation.TradeShip;
		// The dungeon id is fixed at 1, and the difficulty level is taken from the character's
		// Tradition value.
		Config.instance.SelectedPlayCharacter.InDungeonInfo.DungeonId = 1;
		Config.instance.SelectedPlayCharacter.InDungeonInfo.DungeonDifficultyLevel = Config.instance.SelectedPlayCharacter.Tradition;		
		Config.instance.SelectedPlayCharacter.AutoQuest = false;
		Config.instance.SelectedPlayCharacter.AutomoveContinentId = -1;

		_view.FollowBackCamera(false);
		m_tradeship = Config.instance.TradeShip;
		// The enter command is sent last, after every handler above is registered, so the response
		// has a handler waiting for it.
		SendTradeShipEnter();
	}

	/// <summary>
	/// 싱글톤 인스턴스
	/// </summary>
	public static TradeShipController Inst
	{
		set { _instance = value; }
		get { return _instance; }
	}

	public delegate void DestroyResultPopupDelegate();
	public event DestroyResultPopupDelegate DestroyResultPopupEvent;

	#region Command Send
	public void SendTradeShipEnter()
	{
		TradeShipEnterCommandBody body = new TradeShipEnterCommandBody();
		SendGenericCommand(body, ClientCommandName.TradeShipEnter, true, false);
	}

	public void SendTradeShipAbandon()
	{
		TradeShipAbandonCommandBody body = new TradeShipAbandonCommandBody();
		// Auto play is stopped before the abandon command is sent.
		FindPlayer().GetComponent<PlayerControl>().StopAuto(false);
		SendGenericCommand(body, ClientCommandName.TradeShipAbandon, true, false);
	}

	public void SendTradeshipExit()
	{
		TradeShipExitCommandBody body = new TradeShipExitCommandBody();
		SendGenericCommand(body, ClientCommandName.TradeShipExit, true, false);
	}
	#endregion

	#region Command Receive
	/// <summary>
	/// Applies the enter response. The hero and monster setup runs through base.ReceiveEnterPlayer
	/// here, because this class overrides ReceiveEnterPlayer with an empty body.
	/// </summary>
	public void ReceiveTradeShipEnter(TradeShipEnterResponseBody body)
	{
		Config.instance.SelectedPlayCharacter.MyAccountHero.Update(body.myAccountHero);
		base.ReceiveEnterPlayer(body.myAccountHero, body.accountHeroes, body.monsters);

		Config.instance.SelectedPlayCharacter.Fp = body.myAccountHero.fp;
		_view.gameUI.SetFP();

		_view.Initialize();
		// With the auto-battle base setting on, the character is flagged IsTeleport.
		if (Config.instance.GameConfig.AutoBattleBaseSetting)
		{
			Config.instance.SelectedPlayCharacter.IsTeleport = true;			
		}
	}

	/// <summary>
	/// Left empty so that the generic enter path does nothing; ReceiveTradeShipEnter does the setup
	/// instead.
	/// </summary>
	public override void ReceiveEnterPlayer(PDAccountHero myAccountHero, PDAccountHero[] accountHeroes, PDMonsterInstance[] monsters = null, PDDropObject[] dropObjects = null)
	{
	}

	/// <summary>
	/// On clear, dead heroes are revived at full HP, the camera focuses on the local hero, and the
	/// view's DungeonClear coroutine is started by name, so that string must match the method in
	/// TradeShipView.
	/// </summary>
	public void ReceiveTradeShipClearEvent(SEBTradeShipClearEventBody body)
	{	
		foreach(KeyValuePair<int, CPlayerObject> heroInfo in HeroManager)
		{
			CPlayerObject playerObject = heroInfo.Value;
			if (playerObject.Dead == true)
			{
				playerObject.ReviveHero(playerObject.AccountHeroData.MaxHp);
			}
		}

		_view.cameraControl.FocusAction(HeroManager[PlayerId].transform, 3f);
		_view.StartCoroutine("DungeonClear", body);
		_view.gameUI.CloseDeadPopup();
		UpdateCharacter(body.accountHero, true);
		HeroManager[PlayerId].playerControl.StopAuto(false);
		// Merges changed inventory slots: a slot that exists by SlotNo only gets its count
		// updated, and an unknown slot is added as a new entry.
		if(body.changedInventorySlots != null)
		{
			for(int i = 0; i < body.changedInventorySlots.Length; i++)
			{
				PDInventorySlot inventorySlot = body.changedInventorySlots[i];
				InventorySlot find = Config.instance.SelectedPlayCharacter.InventoryList.Find(a => a.SlotNo == inventorySlot.slotNo);

				if(find != null)
				{
					find.Count = inventorySlot.cm_count;
				}
				else
				{
					Config.instance.SelectedPlayCharacter.InventoryList.Add(new InventorySlot()
					{
						SlotNo = inventorySlot.slotNo,
						SlotItemType = inventorySlot.inventoryItemType,
						SlotItem = new HeroItem()
						{
							ItemId = inventorySlot.cm_itemId,
							Owned = inventorySlot.cm_owned
						},
						Count = inventorySlot.cm_count
					});
				}
			}
		}
	}

	/// <summary>
	/// Fail path: like clear, it revives dead heroes and stops auto play, but shows the fail result
	/// instead.
	/// </summary>
	public void ReceiveTradeShipFailEvent(SEBTradeShipFailEventBody body)
	{
		foreach(KeyValuePair<int, CPlayerObject> heroInfo in HeroManager)
		{
			CPlayerObject playerObject = heroInfo.Value;
			if (playerObject.Dead == true)
			{
				playerObject.ReviveHero(playerObject.AccountHeroData.MaxHp);
			}
		}

		_view.gameUI.DisplayDungeonFail(body, false, 0f);

		UpdateCharacter(body.accountHero, false);
		HeroManager[PlayerId].playerControl.StopAuto(false);
	}

	public void ReceiveTradeShipPointAcquisitionEvent(SEBTradeShipPointAcquisitionEventBody body)
	{
		_view.gameUI.UpdateDungeonScore(body.acquiredPoint);
	}

	/// <summary>
	/// Clears pending skill and attack bodies for the local hero, removes every monster whose HP is
	/// above 0 from the scene, data map and minimap, then empties MonsterManager, dropping the dead
	/// entries as well.
	/// </summary>
	public void ReceiveTradeShipRemoveAllMonsterEvent(SEBTradeShipRemoveAllMonsterEventBody body)
	{
		for(int i = HeroManager[PlayerId].SkillReceivedBodyList.Count - 1; i >= 0; i--)
		{
			HeroManager[PlayerId].SkillReceivedBodyList.RemoveAt(i);
		}
		HeroManager[PlayerId].AttackReceiveBody = null;

		foreach(KeyValuePair<long, CMonsterObject> entry in MonsterManager)
		{
			if(MonsterManager[entry.Key].MobData.Hp <= 0)
			{
				continue;
			}
			MonsterManager[entry.Key].RemoveObject();
			if(MonsterDataManager.ContainsKey(entry.Key))
			{
				MonsterDataManager.Remove(entry.Key);
			}
			_view.gameUI.RemoveMonsterOnMap(entry.Key);
		}
		MonsterManager.Clear();
	}

	public void ReceiveTradeShipStartEvent()
	{
		SetFieldPvpMode(Config.instance.SelectedPlayCharacter.PvpModeId);
		_view.gameUI.DungeonStart();
		_view.gameUI.UpdateAssignmentButton();
	}
	
	/// <summary>
	/// Step start: hides the step's obstacle, retags this step's monsters as targetable and shows
	/// the step in the UI.
	/// </summary>
	public void ReceiveTradeShipStepStartEvent(SEBTradeShipStepStartEventBody body)
	{
		Debug.Log("body :: " + body.stepId);
		TradeShipStep step = m_tradeship.TradeShipStepList.Find(a => a.StepId == body.stepId);
		string monsterName = string.Empty;
		m_nStepId = body.stepId;
		if(step.ObstacleId != 0)
		{
			// "00#" pads the obstacle id to three digits, so obstacle 3 is found as
			// "Obstacle_003".
			GameObject obstacleObject = GameObject.Find("Obstacle_" + step.ObstacleId.ToString("00#"));
			obstacleObject.SetActive(false);
		}

		// If several trade-ship objects belong to the step, the name of the last one enumerated is
		// shown; with none, the name stays empty.
		foreach(KeyValuePair<long, int> entry in TradeShipMonsterStepDic)
		{
			if(entry.Value == body.stepId && MonsterManager.ContainsKey(entry.Key))
			{
				MonsterManager[entry.Key].tag = "Mob";
				if(MonsterManager[entry.Key] is CTradeShipObject == true)
				{
					monsterName = MonsterManager[entry.Key].MobData.Name;
				}
			}
		}
		_view.gameUI.UpdateDungeonStep(m_nStepId, monsterName);
	}

	public void ResponseTradeShipExit(int continentId)
	{
		Config.instance.SelectedPlayCharacter.AutomoveContinentId = -1;
		if(Config.instance.GameConfig.AutoQuestBaseSetting && Config.instance.SelectedPlayCharacter.MainQuest != null
		   && Config.instance.SelectedPlayCharacter.MainQuest.TargetContinentId == -8)
		{
			Config.instance.SelectedPlayCharacter.AutoQuest = true;
		}
		// Continent 0 loads "Town"; otherwise "0#" pads to two digits, so continent 5 loads
		// "Region_05".
		string destinationSceneName = continentId == 0 ? "Town" : "Region_" + continentId.ToString("0#");
		_view.gameUI.StartCoroutine("LoadScene", destinationSceneName);
	}
	#endregion
	
	#region Event Receive
	/// <summary>
	/// Instance id to step id, for both monsters and objects.
	/// </summary>
	private Dictionary<long, int> TradeShipMonsterStepDic = new Dictionary<long, int>();
	/// <summary>
	/// Instance id to trade-ship object id, for objects only; used to find an object's hit-message
	/// settings.
	/// </summary>
	private Dictionary<long, int> TradeShipObjectDic = new Dictionary<long, int>();
	/// <summary>
	/// Object id to the server time of day, in seconds, at which that object's hit toast may show
	/// again.
	/// </summary>
	private Dictionary<int, double> TradeShipObjectHitMessageDic = new Dictionary<int, double>();

	/// <summary>
	/// Builds regular monsters through the base class and objects through CreateTradeShipObject.
	/// Dictionary.Add throws on a repeated instance id. Any other instance type is not created, yet
	/// the method still returns true.
	/// </summary>
	public override bool CreateMonster(PDMonsterInstance monster)
	{
		if(monster is PDTradeShipMonsterInstance)
		{
			base.CreateMonster(monster);
			TradeShipMonsterStepDic.Add(monster.instanceId, ((PDTradeShipMonsterInstance)monster).stepId);
			// A regular monster of a later step is untagged only while the current step is below
			// 3; an object of a later step is untagged at any step.
			if(m_nStepId < 3 && ((PDTradeShipMonsterInstance)monster).stepId > m_nStepId)
			{
				MonsterManager[monster.instanceId].tag = "Untagged";
			}
		}
		else if(monster is PDTradeShipObjectInstance)
		{
			CreateTradeShipObject((PDTradeShipObjectInstance)monster);
			TradeShipMonsterStepDic.Add(monster.instanceId, ((PDTradeShipObjectInstance)monster).stepId);
			if(((PDTradeShipObjectInstance)monster).stepId > m_nStepId)
			{
				MonsterManager[monster.instanceId].tag = "Untagged";
			}
		}
		return true;
	}

	/// <summary>
	/// Spawns a trade-ship object from its monster prefab, registers it in MonsterManager and
	/// TradeShipObjectDic, and refreshes the monster count.
	/// </summary>
	private void CreateTradeShipObject(PDTradeShipObjectInstance tradeshipObject)
	{
		if(tradeshipObject == null)
		{
			return;
		}

		GameObject tradeShipGauge = null;
		if(MonsterResManager.ContainsKey(tradeshipObject.monsterCharacterId) == true)
		{
			tradeShipGauge = MonsterResManager[tradeshipObject.monsterCharacterId];
		}
		else
		{
			// "000#" pads the id to four digits, so character 12 loads "mon_0012" from the
			// "monster" bundle.
			string filename = "mon_" + tradeshipObject.monsterCharacterId.ToString("000#");
			tradeShipGauge = Config.instance.LoadBundleAsset<GameObject>("monster", filename);
		}

		// Only a prefab that loaded successfully is shader-fixed and cached, so each character id
		// is fixed and cached once.
		if(tradeShipGauge != null && MonsterResManager.ContainsKey(tradeshipObject.monsterCharacterId) == false)
		{
			EditorShaderFixer.FixEditorShader(tradeShipGauge);
			MonsterResManager.Add(tradeshipObject.monsterCharacterId, tradeShipGauge);
		}
		GameObject newMonster = GameObject.Instantiate(tradeShipGauge, new Vector3(tradeshipObject.position.x, tradeshipObject.position.y, tradeshipObject.position.z), Quaternion.identity) as GameObject;
		newMonster.name = tradeshipObject.instanceId.ToString();
		
		CMonsterObject cGageMonster = newMonster.GetComponent<CMonsterObject>();
		// The component is registered before Init is called.
		MonsterManager.Add(tradeshipObject.instanceId, cGageMonster);
		cGageMonster.Init(new Mob(tradeshipObject), 0, 0, 0, 0);
		TradeShipObjectDic.Add(tradeshipObject.instanceId, tradeshipObject.objectId);

		UpdateMonsterCount();	
	}

	/// <summary>
	/// 몬스터 매니저에서 제거
	/// </summary>
	/// <param name="lnInstanceId"></param>
	public override void RemoveMonsterManger(int nKillerID, long lnInstanceId)
	{
		// Only kills belonging to the current step count: 1 is reported for a trade-ship object
		// and 0 for any other monster.
		if (TradeShipMonsterStepDic.ContainsKey(lnInstanceId) && TradeShipMonsterStepDic[lnInstanceId] == m_nStepId)
		{
			if((MonsterManager[lnInstanceId] as CTradeShipObject) != null)
			{
				_view.gameUI.UpdateKilledMonster(1);
			}
			else
			{
				_view.gameUI.UpdateKilledMonster(0);
			}
		}

		// The object mapping is dropped before base removal.
		if(TradeShipObjectDic.ContainsKey(lnInstanceId) == true)
		{
			TradeShipObjectDic.Remove(lnInstanceId);
		}
		base.RemoveMonsterManger(nKillerID, lnInstanceId);
	}

	/// <summary>
	/// Shows the object hit toast, and for monster character 5012 a kill toast naming the killer,
	/// before the base class handles the hit.
	/// </summary>
	public override void ReceiveMonsterHitEvent(SEBMonsterHitEventBody body)
	{

		if(MonsterDataManager.ContainsKey(body.monsterInstanceId))
		{
			DisplayTradeShipHitMessage(body.monsterInstanceId, ((PDHeroAttacker)body.hitResult.attacker).name, MonsterDataManager[body.monsterInstanceId].Name);
		}

		if(body.hp <= 0)
		{
			// The kill toast is checked while MonsterDataManager still holds the entry, before the
			// base call runs.
			if(MonsterDataManager.ContainsKey(body.monsterInstanceId) && MonsterDataManager[body.monsterInstanceId].MonsterCharacterId == 5012)
			{
				_view.gameUI.DisplayToastMessage(String.Format(Config.instance.Dic["A10_TXT_159"], body.killer.name, MonsterDataManager[body.monsterInstanceId].Name), 0, ToastPosition.Center2);
			}
		}
		base.ReceiveMonsterHitEvent(body);
	}

	public override void ReceiveMonsterAbnormalStateHitEvent(SEBMonsterAbnormalStateHitEventBody body)
	{
		if(MonsterDataManager.ContainsKey(body.monsterInstanceId))
		{
			DisplayTradeShipHitMessage(body.monsterInstanceId, ((PDHeroAttacker)body.attacker).name, MonsterDataManager[body.monsterInstanceId].Name);
		}

		if(body.hp <= 0)
		{
			if(MonsterDataManager.ContainsKey(body.monsterInstanceId) && MonsterDataManager[body.monsterInstanceId].MonsterCharacterId == 5012)
			{
				_view.gameUI.DisplayToastMessage(String.Format(Config.instance.Dic["A10_TXT_159"], body.killer.name, MonsterDataManager[body.monsterInstanceId].Name), 0, ToastPosition.Center2);
			}
		}
		base.ReceiveMonsterAbnormalStateHitEvent(body);
	}

	public override void ReceiveMonsterReflectionHitEvent(SEBMonsterReflectionDamageHitEventBody body)
	{
		if(MonsterDataManager.ContainsKey(body.monsterInstanceId))
		{
			DisplayTradeShipHitMessage(body.monsterInstanceId, ((PDHeroAttacker)body.attacker).name, MonsterDataManager[body.monsterInstanceId].Name);
		}

		if(body.hp <= 0)
		{
			if(MonsterDataManager.ContainsKey(body.monsterInstanceId) && MonsterDataManager[body.monsterInstanceId].MonsterCharacterId == 5012)
			{
				_view.gameUI.DisplayToastMessage(String.Format(Config.instance.Dic["A10_TXT_159"], body.killer.name, MonsterDataManager[body.monsterInstanceId].Name), 0, ToastPosition.Center2);
			}
		}
		base.ReceiveMonsterReflectionHitEvent(body);
	}

	/// <summary>
	/// Endless coroutine: it waits until a cooldown exists, then removes every object id whose
	/// stored time has been reached. While entries remain, it repeats on each frame.
	/// </summary>
	public IEnumerator CalculateMessageInterval()
	{
		while(true)
		{
			yield return new WaitUntil(() => TradeShipObjectHitMessageDic.Count > 0);
			Dictionary<int, double>.Enumerator dictionaryEnumerator = TradeShipObjectHitMessageDic.GetEnumerator();
			// Keys are collected first because a Dictionary cannot be changed while it is being
			// enumerated.
			List<int> removeTargetList = new List<int>();

			double currentSecond = Config.instance.GameConfig.GetCurrentServerTime().TimeOfDay.TotalSeconds;
			while(dictionaryEnumerator.MoveNext())
			{
				if(currentSecond - dictionaryEnumerator.Current.Value >= 0)
				{
					removeTargetList.Add(dictionaryEnumerator.Current.Key);
				}
			}

			for(int i = 0; i < removeTargetList.Count; i++)
			{
				TradeShipObjectHitMessageDic.Remove(removeTargetList[i]);
			}
			removeTargetList.Clear();
			removeTargetList = null;
		}
	}

	/// <summary>
	/// Toasts a hit on a displayable object at most once per interval. For example, at server
	/// second 1000 with an interval of 5, 1005 is stored and later hits stay silent until the
	/// coroutine removes the entry. The cooldown is keyed by object id, so instances that share an
	/// object id share it.
	/// </summary>
	private void DisplayTradeShipHitMessage(long instanceId, string attackerName, string targetName)
	{
		if(TradeShipObjectDic.ContainsKey(instanceId))
		{
			int objectId = TradeShipObjectDic[instanceId];
			TradeShipObject tempObject = Config.instance.TradeShip.TradeShipObjectList.Find(to => to.ObjectId == objectId);
			if(tempObject.HitMessageDisplayable == true)
			{
				if(TradeShipObjectHitMessageDic.ContainsKey(objectId) == false)
				{
					_view.gameUI.DisplayToastMessage(String.Format(Config.instance.Dic["A10_TXT_182"], RTL.Convert(attackerName, RTL.NumberFormat.English, false), targetName), 0, ToastPosition.Center2);
					double timing = (Config.instance.GameConfig.GetCurrentServerTime().TimeOfDay.TotalSeconds + tempObject.HitMessageDisplayInterval);
					TradeShipObjectHitMessageDic.Add(objectId, timing);
				}
			}
		}
	}
	#endregion


}

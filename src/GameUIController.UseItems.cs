/*
 * Sends item-use, ranking, cheer and reward commands to the server and applies each reply to the
 * local character data and the UI. Each Send method builds a command body and hands it to
 * SendGenericCommand; the matching Response method reads the server's values into
 * Config.instance.SelectedPlayCharacter and then calls _view to refresh. Item-use sends store the
 * slot number and count in m_nSlotNo and m_nCnt, and the reply handlers read them back, so a
 * second send before the first reply overwrites the values the first reply will use. Most item
 * replies show a gain by taking the server's new total minus the local total before overwriting
 * it, so that subtraction must come before the assignment.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using ClientCommon;
using ClientCommon.CommandBody;
using ClientCommon.PacketData;
using DG.Tweening;

public partial class GameUIController
{
#region 랭킹

	// 토벌 레벨 랭킹 요청
	public void SendLevelRankings()
	{
		// Ranking requests carry no parameters; the reply arrives later through the matching
		// Response method below.
		LevelRankingsCommandBody body = new LevelRankingsCommandBody();
		SendGenericCommand(body, ClientCommandName.LevelRankings);
	}

	// 토벌 레벨 랭킹 결과
	public void ResponseLevelRankings(LevelRankingsResponseBody response)
	{
    // The whole response body is passed to the view, which decides what to display.
    _view.UpdateLevelRankings(response);
	}


	// 보스토벌 전능 랭킹 요청
	public void SendGoldRankings()
	{
		GoldRankingsCommandBody body = new GoldRankingsCommandBody();
		SendGenericCommand(body, ClientCommon.ClientCommandName.GoldRankings);
	}

	// 보스토벌 전능 랭킹 결과
	public void ResponseGoldRankings(GoldRankingsResponseBody response)
	{
    _view.UpdateGoldRankings(response);
  }


	// 명예의 결투장 랭킹 요청
	public void SendFieldOfHonorRankings()
	{
		FieldOfHonorRankingsCommandBody body = new FieldOfHonorRankingsCommandBody();
		SendGenericCommand(body, ClientCommon.ClientCommandName.FieldOfHonorRankings);
	}

	// 명예의 결투장 랭킹 결과
	public void ResponseFieldOfHonorRankings(FieldOfHonorRankingsResponseBody response)
	{
    _view.UpdateFieldOfHonorRankings(response);
  }


	// 시공의 탑 랭킹 요청
	public void SendAbyssTowerRankings()
	{
    AbyssTowerRankingsCommandBody body = new AbyssTowerRankingsCommandBody();
    SendGenericCommand(body, ClientCommon.ClientCommandName.AbyssTowerRankings);
  }

	// 시공의 탑 랭킹 수신
	public void ResponseAbyssTowerRankings(AbyssTowerRankingsResponseBody response)
	{
    _view.UpdateAbyssTowerRankings(response);
	}

#endregion

#region 응원
	// 응원
	public void SendCheer(int nAccountHeroId)
	{
		// The hero id names the cheer target; the reply returns this player's updated hero, not
		// the target's.
		SendCheerCommandBody body = new SendCheerCommandBody();
		body.accountHeroId = nAccountHeroId;

		SendGenericCommand(body, ClientCommandName.SendCheer);
	}
	
	// 응원 응답
	public void ResponseCheer(SendCheerResponseBody sendCheerResponseBody)
	{
		// 전투력 계산을 위해 보유한 케릭터 레벨 획득
		int originTotalLevel = Config.instance.SelectedPlayCharacter.TotalLevel;
		
		// The returned hero is the local player's hero after the cheer reward, and its exp is
		// passed to the view together with the target's new cheer count.
		PDAccountHero changedHero = sendCheerResponseBody.accountHero;

    _view.SaveCurrentBattlePower();		// 변경된 전투력 표시를 위해서 변경전에 먼저 현재의 전투력을 저장해둔다.

    // Must run after SaveCurrentBattlePower so the view can compare the saved power with the power
    // after the update.
    UpdateAccountHero(changedHero);
    _view.UpdateCheer(sendCheerResponseBody.date, changedHero.exp, sendCheerResponseBody.tagetAccountHeroReceivedCheerCount);
  }
	
	// 명예의 결투장 랭킹별 응원
	public void SendFieldOfHonorRankingCheer(int nTargetRanking)
	{
		// Cheers by ranking position rather than by hero id; the reply is handled like a direct
		// cheer.
		SendFieldOfHonorRankingCheerCommandBody body = new SendFieldOfHonorRankingCheerCommandBody();
		body.targetRanking = nTargetRanking;

		SendGenericCommand(body, ClientCommandName.SendFieldOfHonorRankingCheer);
	}
	
	// 랭킹별 응원 응답
	public void ResponseSendFieldOfHonorRankingCheer(SendFieldOfHonorRankingCheerResponseBody sendFieldOfHonorRankingCheerResponseBody)
	{
		// 전투력 계산을 위해 보유한 케릭터 레벨 획득
		int originTotalLevel = Config.instance.SelectedPlayCharacter.TotalLevel;
		
		PDAccountHero changedHero = sendFieldOfHonorRankingCheerResponseBody.accountHero;

    _view.SaveCurrentBattlePower();		// 변경된 전투력 표시를 위해서 변경전에 먼저 현재의 전투력을 저장해둔다.

    UpdateAccountHero(changedHero);

    _view.UpdateCheer(sendFieldOfHonorRankingCheerResponseBody.date, changedHero.exp, sendFieldOfHonorRankingCheerResponseBody.tagetAccountHeroReceivedCheerCount);
	}
	
	// 받은 응원수 요청
	public void SendAccountHeroCheerCount(int nAccountHeroId)
	{
		// Asks only for a hero's received-cheer count; nothing local changes when the reply comes
		// back.
		AccountHeroCheerCountCommandBody body = new AccountHeroCheerCountCommandBody();
		body.accountHeroId = nAccountHeroId;

		SendGenericCommand(body, ClientCommandName.AccountHeroCheerCount);
	}
	
	// 받은 응원수 응답
	public void ResponseAccountHeroCheerCount(AccountHeroCheerCountResponseBody accountHeroCheerCountResponseBody)
	{
    _view.UpdateAccountHeroCheerCount(accountHeroCheerCountResponseBody.receivedCheerCount);
	}

#endregion

#region 마블
  /// <summary>
  /// Applies an item use to the local inventory, using the slot and count saved by the last Send
  /// call instead of trusting the reply to describe the slot.
  /// </summary>
  private void UpdateInventory()
  {
    // Looks up the slot by number; if the slot is already gone, nothing is changed.
    InventorySlot inventorySlot = Config.instance.SelectedPlayCharacter.InventoryList.Find(delegate (InventorySlot a) { return a.SlotNo == m_nSlotNo; });
    if (inventorySlot != null)
    {
      // For example, a stack of 5 with m_nCnt 2 leaves 3, and the slot stays in the list.
      inventorySlot.Count -= m_nCnt;
      // A stack of 3 used 3 times reaches 0 and is removed, so later lookups of this slot number
      // return null.
      if (inventorySlot.Count <= 0)
      {
        Config.instance.SelectedPlayCharacter.InventoryList.Remove(inventorySlot);
      }
    }
  }

  // 마블 사용 요청
  public void SendUseMarble(int nSlotNo, int nCnt)
  {
    // These two fields are read by ResponseUseMarble through UpdateInventory and UpdateUseMarble.
    m_nCnt = nCnt;
    m_nSlotNo = nSlotNo;

    UseMarbleCommandBody body = new UseMarbleCommandBody();
    body.slotNo = nSlotNo;
    body.count = nCnt;
    SendGenericCommand(body, ClientCommandName.UseMarble); // Marble
  }

  // 마블 사용 응답
  public void ResponseUseMarble(UseMarbleResponseBody response)
  {
    // Battle power is saved before any stat changes so the view can show the difference afterward.
    _view.SaveCurrentBattlePower();
    int nAddPoint = 0;
    string toastMessage = string.Empty;
    // The reply is expected to carry a positive value only for the stat that was raised; the
    // checks run in the order agility, strength, intelligence. For example, local agility 10 and
    // response agility 13 gives a gain of +3 shown in the toast.
    if(response.agility > 0)
    {
      nAddPoint = response.agility - Config.instance.SelectedPlayCharacter.Agility;
      Config.instance.SelectedPlayCharacter.Agility = response.agility;
      toastMessage = string.Format(Config.instance.Dic["A02_TXT_077"], nAddPoint);
    }
    else if(response.strength > 0)
    {
      nAddPoint = response.strength - Config.instance.SelectedPlayCharacter.Strength;
      Config.instance.SelectedPlayCharacter.Strength = response.strength;
      toastMessage = string.Format(Config.instance.Dic["A02_TXT_076"], nAddPoint);
    }
    else if (response.intelligence > 0)
    {
      nAddPoint = response.intelligence - Config.instance.SelectedPlayCharacter.Intelligence;
      Config.instance.SelectedPlayCharacter.Intelligence = response.intelligence;
      toastMessage = string.Format(Config.instance.Dic["A02_TXT_078"], nAddPoint);
    }
    else
    {
      // Stamina is the fallback, taken whenever the three earlier stats are all zero or negative
      // in the reply.
      nAddPoint = response.stamina - Config.instance.SelectedPlayCharacter.Stamina;
      Config.instance.SelectedPlayCharacter.Stamina = response.stamina;
      toastMessage = string.Format(Config.instance.Dic["A02_TXT_079"], nAddPoint);
    }
    
    // The inventory is reduced before the view refreshes the slot, so the view sees the reduced
    // count or the removed slot.
    UpdateInventory();
    _view.UpdateUseMarble(m_nSlotNo);
    _view.DisplayToastMessage(toastMessage, 0, ToastPosition.Center);
    _view.UpdateHeroSkills();

  }

  // 금괴사용 요청
  public void SendUseGoldBar(int nSlotNo, int nCnt)
  {
    // The same two-field pattern is repeated by every item-use send below; the reply handler
    // depends on both values.
    m_nCnt = nCnt;
    m_nSlotNo = nSlotNo;

    UseGoldBarCommandBody body = new UseGoldBarCommandBody();
    body.slotNo = nSlotNo;
    body.count = nCnt;

    SendGenericCommand(body, ClientCommandName.UseGoldBar);
  }

  // 금괴사용 응답
  public void ResponseUseGoldBar(UseGoldBarResponseBody response)
  {
    // The gain is computed from the old local gold before it is overwritten, for example 1,000
    // local and 1,500 returned gives 500.
    long nAddGold = response.ownGold - Config.instance.SelectedPlayCharacter.OwnGold;
    Config.instance.SelectedPlayCharacter.OwnGold = response.ownGold;

    UpdateInventory();

    // Records m_nCnt more uses of this item type against the response date; the returned count is
    // shown in the toast beside the gold gained.
    int nUsedCnt = Config.instance.AddItemTypeUseCount(response.date, (int)AccountInventoryCountType.UseGoldBar, m_nCnt);

    _view.UpdateUseGoldBar(m_nSlotNo);
    _view.DisplayToastMessage(string.Format(Config.instance.Dic["A02_TXT_115"], nAddGold, nUsedCnt), 0, ToastPosition.Center);
  }

  // 금주머니사용 요청
  public void SendUseGoldPocket(int nSlotNo, int nCnt)
  {
    m_nCnt = nCnt;
    m_nSlotNo = nSlotNo;

    UseGoldPocketCommandBody body = new UseGoldPocketCommandBody();
    body.slotNo = nSlotNo;
    body.count = nCnt;

    SendGenericCommand(body, ClientCommandName.UseGoldPocket);
  }

  // 금주머니사용 응답
  public void ResponseUseGoldPocket(UseGoldPocketResponseBody response)
  {
    long nAddGold = response.ownGold - Config.instance.SelectedPlayCharacter.OwnGold;
    Config.instance.SelectedPlayCharacter.OwnGold = response.ownGold;

    UpdateInventory();

    _view.UpdateUseGoldPocket(m_nSlotNo);
    _view.DisplayToastMessage(string.Format(Config.instance.Dic["A02_TXT_070"], nAddGold), 0, ToastPosition.Center);
  }

  // 업적의인장사용 요청
  public void SendUseAchieveSeal(int nSlotNo, int nCnt)
  {
    m_nCnt = nCnt;
    m_nSlotNo = nSlotNo;

    UseAchieveSealCommandBody body = new UseAchieveSealCommandBody();
    body.slotNo = nSlotNo;
    body.count = nCnt;

    SendGenericCommand(body, ClientCommandName.UseAchieveSeal);
  }

  // 업적의인장사용 응답
  public void ResponseUseAchieveSeal(UseAchieveSealResponseBody response)
  {
    // Same before-minus-after pattern as gold, using int because achievement points are int here.
    int nAddAchievePoint = response.achievePoint - Config.instance.SelectedPlayCharacter.AchievePoint;
    Config.instance.SelectedPlayCharacter.AchievePoint = response.achievePoint;

    UpdateInventory();
    _view.UpdateUseAchieveSeal(m_nSlotNo);
    int nUsedCnt = Config.instance.AddItemTypeUseCount(response.date, (int)AccountInventoryCountType.UseAchievementSeal, m_nCnt);
    _view.DisplayToastMessage(string.Format(Config.instance.Dic["A02_TXT_116"], nAddAchievePoint, nUsedCnt), 0, ToastPosition.Center);
    // Called after the point total changes so achievement notices reflect the new total.
    _view.NoticeAcquirableAchieve();
  }

  // 명성의도장사용 요청
  public void SendUseFameSeal(int nSlotNo, int nCnt)
  {
    m_nCnt = nCnt;
    m_nSlotNo = nSlotNo;

    UseFameSealCommandBody body = new UseFameSealCommandBody();
    body.slotNo = nSlotNo;
    body.count = nCnt;

    SendGenericCommand(body, ClientCommandName.UseFameSeal);
  }

  // 명성의도장사용 응답
  public void ResponseUseFameSeal(UseFameSealResponseBody response)
  {
    int nAddFamePoint = response.famePoint - Config.instance.SelectedPlayCharacter.FamePoint;
    Config.instance.SelectedPlayCharacter.FamePoint = response.famePoint;

    UpdateInventory();

    _view.UpdateUseFameSeal(m_nSlotNo);
    int nUsedCnt = Config.instance.AddItemTypeUseCount(response.date, (int)AccountInventoryCountType.UseFameSeal, m_nCnt);
    _view.DisplayToastMessage(string.Format(Config.instance.Dic["A02_TXT_117"], nAddFamePoint, nUsedCnt), 0, ToastPosition.Center);
    // Fame points feed the training notice, so it is refreshed after the new total is stored.
    _view.UpdateTrainingNotice();
  }

  // 마력의가루뭉치사용 요청
  public void SendUseMagicPowderBundle(int nSlotNo, int nCnt)
  {
    m_nCnt = nCnt;
    m_nSlotNo = nSlotNo;

    UseMagicPowderBundleCommandBody body = new UseMagicPowderBundleCommandBody();
    body.slotNo = nSlotNo;
    body.count = nCnt;

    SendGenericCommand(body, ClientCommandName.UseMagicPowderBundle);
  }

  // 마력의가루뭉치사용 응답
  public void ResponseUseMagicPowderBundle(UseMagicPowderBundleResponseBody response)
  {
    // Gain is server total minus local total, computed before the local value is replaced.
    long nAddMagicPower = response.magicPowder - Config.instance.SelectedPlayCharacter.MagicPowder;
    Config.instance.SelectedPlayCharacter.MagicPowder = response.magicPowder;
    UpdateInventory();

    _view.UpdateUseMagicPowderBundle(m_nSlotNo);
    _view.DisplayToastMessage(string.Format(Config.instance.Dic["A02_TXT_073"], nAddMagicPower), 0, ToastPosition.Center);
  }

  // 경험치이용권사용 요청
  public void SendUseExpTicket(int nSlotNo, int nCnt)
  {
    m_nCnt = nCnt;
    m_nSlotNo = nSlotNo;

    UseExpTicketCommandBody body = new UseExpTicketCommandBody();
    body.slotNo = nSlotNo;
    body.count = nCnt;

    SendGenericCommand(body, ClientCommandName.UseExpTicket);
  }

  // 경험치이용권사용 응답
  public void ResponseUseExpTicket(UseExpTicketResponseBody response)
  {
    // Experience is compared with the local value before UpdateAccountHero replaces it.
    long nAddExp = response.accountHero.exp - Config.instance.SelectedPlayCharacter.Experience;

    // For example, local exp 900 and returned exp 150 after a level-up gives -750, so the toast
    // shows 150 instead.
    if(nAddExp < 0)//레벨업을 하면 음수가 나올수 있다.
    {
      nAddExp = response.accountHero.exp;
    }

    // Battle power is saved before UpdateAccountHero because the hero update may change level and
    // power.
    _view.SaveCurrentBattlePower();
    UpdateAccountHero(response.accountHero);
    UpdateInventory();

    _view.UpdateUseExpTicket(m_nSlotNo);
    _view.DisplayToastMessage(string.Format(Config.instance.Dic["A02_TXT_074"], nAddExp), 0, ToastPosition.Center);
  }

  // 기념의다이아주머니사용 요청
  public void SendUseOwnDiaPocket(int nSlotNo, int nCnt)
  {
    m_nCnt = nCnt;
    m_nSlotNo = nSlotNo;

    UseOwnDiaPocketCommandBody body = new UseOwnDiaPocketCommandBody();
    body.slotNo = nSlotNo;
    body.count = nCnt;

    SendGenericCommand(body, ClientCommandName.UseOwnDiaPocket);
  }

  // 기념의다이아주머니사용 응답
  public void ResponseUseOwnDiaPocket(UseOwnDiaPocketResponseBody response)
  {
    // Updates OwnDia directly, unlike the bonus pocket, which goes through SetDia.
    int nAddDia = response.ownDia - Config.instance.SelectedPlayCharacter.OwnDia;
    Config.instance.SelectedPlayCharacter.OwnDia = response.ownDia;

    UpdateInventory();

    _view.UpdateUseOwnDiaPocket(m_nSlotNo);
    _view.DisplayToastMessage(string.Format(Config.instance.Dic["A02_TXT_075"], nAddDia), 0, ToastPosition.Center);
  }

  // 구슬가루 사용
  public void SendUseBeadPowder(int nSlotNo, int nCnt)
  {
    m_nCnt = nCnt;
    m_nSlotNo = nSlotNo;

    UseBeadPowderCommandBody body = new UseBeadPowderCommandBody();
    body.slotNo = nSlotNo;
    body.count = nCnt;

    SendGenericCommand(body, ClientCommandName.UseBeadPowder);
  }

  // 구슬가루 사용 응답
  public void ResponseUseBeadPowder(UseBeadPowderResponseBody response)
  {
    long nAddBeadPowder = response.beadPowder - Config.instance.SelectedPlayCharacter.BeadPowder;
    Config.instance.SelectedPlayCharacter.BeadPowder = response.beadPowder;

    UpdateInventory();

    _view.UpdateUseBeadPowder(m_nSlotNo);
    _view.DisplayToastMessage(string.Format(Config.instance.Dic["A02_TXT_128"], nAddBeadPowder), 0, ToastPosition.Center);
  }

  // 길드포인트 사용
  public void SendUseGuildPoint(int nSlotNo, int nCnt)
  {
    m_nCnt = nCnt;
    m_nSlotNo = nSlotNo;

    UseGuildPointCommandBody body = new UseGuildPointCommandBody();
    body.slotNo = nSlotNo;
    body.count = nCnt;

    SendGenericCommand(body, ClientCommandName.UseGuildPoint);
  }

  // 길드포인트 사용 응답
  public void ResponseUseGuildPoint(UseGuildPointResponseBody response)
  {
    // Guild points are stored on the character's Guild object, so this needs the character to have
    // a guild.
    int nAddGuildPoint = response.guildPoint - Config.instance.SelectedPlayCharacter.Guild.GuildPoint;
    Config.instance.SelectedPlayCharacter.Guild.GuildPoint = response.guildPoint;

    UpdateInventory();

    _view.UpdateUseGuildPoint(m_nSlotNo);
    _view.DisplayToastMessage(string.Format(Config.instance.Dic["A02_TXT_127"], nAddGuildPoint), 0, ToastPosition.Center);
  }

  // 길드혈맹 사용
  public void SendUseHeart(int nSlotNo, int nCnt)
  {
    m_nCnt = nCnt;
    m_nSlotNo = nSlotNo;

    UseHeartCommandBody body = new UseHeartCommandBody();
    body.slotNo = nSlotNo;
    body.count = nCnt;

    SendGenericCommand(body, ClientCommandName.UseHeart);
  }

  // 길드혈맹 사용 응답
  public void ResponseUseHeart(UseHeartResponseBody response)
  {
    long nAddHeart= response.heart - Config.instance.SelectedPlayCharacter.Heart;
    Config.instance.SelectedPlayCharacter.Heart = response.heart;

    UpdateInventory();

    _view.UpdateUseHeart(m_nSlotNo);
    _view.DisplayToastMessage(string.Format(Config.instance.Dic["A02_TXT_129"], nAddHeart), 0, ToastPosition.Center);
  }

  // 전설장비 상자 사용 요청
  public void SendUseUniqueGearTicket(int nSlotNo, int nCnt)
  {
    // The count is fixed at 1 and no count is sent; the reply's changed slots update the inventory
    // instead of UpdateInventory.
    m_nCnt = 1; //전설장비 상자 사용은 1개만 사용가능해서 1로 기본값을 설정
    m_nSlotNo = nSlotNo;

    UseUniqueGearTicketCommandBody body = new UseUniqueGearTicketCommandBody();
    body.slotNo = nSlotNo;

    SendGenericCommand(body, ClientCommandName.UseUniqueGearTicket);
  }

  // 전설장비 상자 사용 응답
  public void ResponseUseUniqueGearTicket(UseUniqueGearTicketResponseBody response)
  {
    // Gears from the reply are converted first so the slot loop below can look them up by id.
    List<HeroGear> GearList = new List<HeroGear>();

    // 장비 응답
    for (int i = 0 ; i < response.gears.Length ; i++)
    {
      // Each server gear becomes a HeroGear through MakeHeroGear, the same conversion used by the
      // identify reply.
      PDAccountHeroGearEx gear = response.gears[i];
      HeroGear heroGear = MakeHeroGear(gear);
      GearList.Add(heroGear);
    }

    // 인종류 인벤토리 슬롯
    for (int i = 0 ; i < response.changedInventorySlots.Length ; i++)
    {
      // Each changed slot is handled by its item type; types other than None, Gear and Consumables
      // are left as they are.
      PDInventorySlot changedInventorySlot = response.changedInventorySlots[i];

      // 인벤토리에서 비우기
      if (changedInventorySlot.inventoryItemType == (int)InventoryItemType.None)
      {
        // An emptied slot is removed with RemoveAll, so every entry with that slot number goes,
        // not only the first.
        Config.instance.SelectedPlayCharacter.InventoryList.RemoveAll(delegate (InventorySlot a) { return a.SlotNo == changedInventorySlot.slotNo; });
        _view.UpdateInventorySlot(changedInventorySlot.slotNo);
      }
      // 장비
      else if (changedInventorySlot.inventoryItemType == (int)InventoryItemType.Gear)
      {
        // The existing slot, if any, is reused so its list position stays; otherwise the prepared
        // new slot is appended.
        InventorySlot slot = Config.instance.SelectedPlayCharacter.InventoryList.Find(delegate (InventorySlot a) { return a.SlotNo == changedInventorySlot.slotNo; });
        // The slot's gear id is compared as a string because AccountHeroGearId is stored as a
        // string while the packet id is not.
        HeroGear gear = GearList.Find(delegate (HeroGear a) { return a.AccountHeroGearId == changedInventorySlot.eq_accountHeroGearId.ToString(); });
        InventorySlot nSlot = new InventorySlot()
        {
          SlotNo = changedInventorySlot.slotNo,
          SlotItemType = (int)InventoryItemType.Gear,
          SlotItem = gear,
          Count = 1,
        };

        // Gear slots always hold a count of 1, whether new or overwritten.
        if (slot == null)
        {
          Config.instance.SelectedPlayCharacter.InventoryList.Add(nSlot);
        }
        else
        {
          slot.SlotItemType = (int)InventoryItemType.Gear;
          slot.SlotItem = gear;
          slot.Count = 1;
        }
        _view.UpdateInventorySlot(changedInventorySlot.slotNo);

        // 장비 실별시 메시지 표시
        _view.DisplayToastMessage(string.Format(Config.instance.Dic["A02_TXT_012"], gear.ItemName), 0, ToastPosition.Center);
      }
      //소모품
      else if (changedInventorySlot.inventoryItemType == (int)InventoryItemType.Consumables)
      {
        // Consumable counts come straight from the server; a slot missing from the local list is
        // not created here.
        InventorySlot slot = Config.instance.SelectedPlayCharacter.InventoryList.Find(delegate (InventorySlot a) { return a.SlotNo == changedInventorySlot.slotNo; });
        // The view is refreshed for the slot number either way, even when no local slot was found.
        if (slot != null)
        {
          slot.Count = changedInventorySlot.cm_count;
        }
        _view.UpdateInventorySlot(changedInventorySlot.slotNo);
      }
    }

    // The used ticket's slot is refreshed by m_nSlotNo, which may also appear among the changed
    // slots above.
    _view.UpdateUseUniqueGearTicket(m_nSlotNo);
  }

  // 전설장비 교환권 사용 요청
  public void SendUseExchangeTicket(int nSlotNo, int nCnt)
  {
    // As with the gear box, m_nCnt is set to 1 and the reply's slot list drives the inventory
    // update.
    m_nCnt = 1; //전설장비교환권은 1개만 사용가능해서 1로 기본값을 설정
    m_nSlotNo = nSlotNo;

    UseExchangeTicketCommandBody body = new UseExchangeTicketCommandBody();
    body.slotNo = nSlotNo;

    SendGenericCommand(body, ClientCommandName.UseExchangeTicket);
  }

  // 전설장비 교환권 사용 응답
  public void ResponseUseExchangeTicket(UseExchangeTicketResponseBody response)
  {
    // Gears are collected first because UpdateInventorySlots needs them to fill gear slots.
    List<HeroGear> GearList = new List<HeroGear>();

    // 장비 응답
    for (int i = 0 ; i < response.gears.Length ; i++)
    {
      PDAccountHeroGearEx gear = response.gears[i];
      HeroGear heroGear = MakeHeroGear(gear);
      GearList.Add(heroGear);
      Debug.Log("heroGear.gearName : " + heroGear.ItemName);
    }
    
    // 인종류 인벤토리 슬롯
    for (int i = 0 ; i < response.changedInventorySlots.Length ; i++)
    {
      Debug.Log("response.changedInventorySlots[i].slotNo : " + response.changedInventorySlots[i].slotNo);
    }
    // All changed slots, including the used ticket's, are applied by UpdateInventorySlots rather
    // than UpdateInventory.
    UpdateInventorySlots(response.changedInventorySlots, GearList);

    // Pet
    for (int i = 0 ; i < response.pets.Length ; i++)
    {
      // Pets come back as a separate list and go into the pet inventory, not the item inventory.
      PDAccountHeroPetEx pet = response.pets[i];
      HeroPet heroPet = new HeroPet(pet);
      // Each new pet is tied to the current character's account id before it is stored.
      heroPet.SetAccountHeroId(Config.instance.SelectedPlayCharacter.CharacterAccountId);

      // The server's slot number is kept, so the pet occupies the position the server chose.
      PetInventorySlot petInventorySlot = new PetInventorySlot(pet.inventorySlotNo, heroPet);
      Config.instance.SelectedPlayCharacter.PetInventorySlotList.Add(petInventorySlot);

      //실험체 획득 메시지: "[1]X[2](<color=#E1B501FF>을</color>)를 획득하였습니다."
      _view.DisplayToastMessage(string.Format(Config.instance.Dic["A07_TXT_121"], heroPet.Pet.Name, 1), 0, ToastPosition.Center);
    }

    _view.UpdateUseExchangeTicket(m_nSlotNo);
  }

  // 보너스다이아주머니 사용
  public void SendUseBonusDiaPocket(int nSlotNo, int nCnt)
  {
    m_nCnt = nCnt;
    m_nSlotNo = nSlotNo;

    UseBonusDiaPocketCommandBody body = new UseBonusDiaPocketCommandBody();
    body.slotNo = nSlotNo;
    body.count = nCnt;
    
    SendGenericCommand(body, ClientCommandName.UseBonusDiaPocket);
  }
  
  // 응답
  public void ResponseUseBonusDiaPocket(UseBonusDiaPocketResponseBody response)
  {
    // The gain is computed before SetDia replaces the local diamond count.
    int nAddDia = response.dia - Config.instance.SelectedPlayCharacter.Dia;
    // Dia is set through SetDia rather than a direct assignment, unlike OwnDia elsewhere in this
    // file.
    Config.instance.SelectedPlayCharacter.SetDia(response.dia);
    UpdateInventory();
    
    _view.DisplayToastMessage(string.Format(Config.instance.Dic["A02_TXT_150"], nAddDia), 0, ToastPosition.Center);
    _view.UpdateUseBonusDiaPocket(m_nSlotNo);
  }

  // 패턴 스크롤 사용
  public void SendUsePatternScroll(int nSlotNo, int nCnt)
  {
    // Only the slot is sent, but m_nCnt still drives the local decrement in UpdateInventory.
    m_nCnt = nCnt;
    m_nSlotNo = nSlotNo;

    UsePatternScrollCommandBody body = new UsePatternScrollCommandBody();
    body.slotNo = nSlotNo;
    
    SendGenericCommand(body, ClientCommandName.UsePatternScroll);
  }
  
  // 응답
  public void ResponseUsePatternScroll(UsePatternScrollResponseBody response)
  {
    Debug.Log("#1 : " + response.patternId);
    
    // The new pattern id replaces any active one.
    Config.instance.SelectedPlayCharacter.PatternId = response.patternId;
    // The remaining seconds become an absolute end time on Unity's realtime clock; for example 300
    // seconds remaining at realtime 1,000 gives an end time of 1,300.
    Config.instance.SelectedPlayCharacter.PatternEndTime = response.patternRemainingTime + Time.realtimeSinceStartup;
    UpdateInventory();

    _view.UpdateUsePatternScroll(m_nSlotNo);
  }

  // 의상 획득권 사용
  public void SendUseCostumeTicket(int nSlotNo, int nCnt)
  {
    m_nCnt = nCnt;
    m_nSlotNo = nSlotNo;

    UseCostumeTicketCommandBody body = new UseCostumeTicketCommandBody();
    body.slotNo = nSlotNo;

    SendGenericCommand(body, ClientCommandName.UseCostumeTicket);
  }

  // 의상 획득권 응답
  public void ResponseUseCostumeTicket(UseCostumeTicketResponseBody response)
  {
    // The new costume is appended, so it is the last element read when the toast is built.
    Config.instance.SelectedPlayCharacter.HeroCostumeList.Add(new HeroCostume(response.costumeId, response.costumeLevel));
    UpdateInventory();

    // The name comes from the last list entry, which is the costume added just above.
    _view.DisplayToastMessage(string.Format(Config.instance.Dic["A03_TXT_404"], Config.instance.SelectedPlayCharacter.HeroCostumeList[Config.instance.SelectedPlayCharacter.HeroCostumeList.Count - 1].Costume.Name), 0, ToastPosition.Center);
    _view.UpdateUseCostumeTicket(m_nSlotNo);
  }

  // FP회복 물약 사용 요청
  public void SendUseNormalFPPotion(int nSlotNo, int nCnt)
  {
    m_nCnt = nCnt;
    m_nSlotNo = nSlotNo;

    UseNormalFPPotionCommandBody body = new UseNormalFPPotionCommandBody();
    body.count = nCnt;
    body.slotNo = nSlotNo;

    SendGenericCommand(body, ClientCommandName.UseNormalFPPotion);
  }

  // FP회복 물약 응답
  public void ResponseUseNormalFPPotion(UseNormalFPPotionResponseBody response)
  {
    // FP is written both to the character and to its hero object so both copies agree.
    int nAddFp = response.fp - Config.instance.SelectedPlayCharacter.Fp;
    Config.instance.SelectedPlayCharacter.Fp = response.fp;
    Config.instance.SelectedPlayCharacter.MyAccountHero.UpdateHeroFP(response.fp);

    // Once FP reaches or passes the maximum, the automatic recovery countdown is cleared.
    if (Config.instance.SelectedPlayCharacter.Fp >= Config.instance.SelectedPlayCharacter.MaxFp)
      Config.instance.SelectedPlayCharacter.FpAutoRecoveryRemainintTime = 0;

    UpdateInventory();
    int nUsedCnt = Config.instance.AddItemTypeUseCount(response.date, (int)AccountInventoryCountType.UseNormalFPPotion, m_nCnt);

    _view.DisplayToastMessage(string.Format(Config.instance.Dic["A02_TXT_169"], nAddFp, nUsedCnt), 0, ToastPosition.Center);
    _view.UpdateUseFPPotion(m_nSlotNo);
  }

  // 별의정수주머니 사용요청
  public void SendUseNormalStarEssensePocket(int nSlotNo, int nCnt)
  {
    m_nCnt = nCnt;
    m_nSlotNo = nSlotNo;

    UseNormalStarEssensePocketCommandBody body = new UseNormalStarEssensePocketCommandBody();
    body.count = nCnt;
    body.slotNo = nSlotNo;

    SendGenericCommand(body, ClientCommandName.UseNormalStarEssensePocket);
  }

  // 별의정수주머니 사용 응답
  public void ResponseUseNormalStarEssensePocket(UseNormalStarEssensePocketResponseBody response)
  {
    // Star essence gain is server total minus local total, taken before overwrite.
    long nAddStarEssense = response.starEssense - Config.instance.SelectedPlayCharacter.StarEssense;
    Config.instance.SelectedPlayCharacter.StarEssense = response.starEssense;
    // The use count is recorded before the inventory change, but it uses only m_nCnt, so the order
    // does not affect the result.
    int nUsedCnt = Config.instance.AddItemTypeUseCount(response.date, (int)AccountInventoryCountType.UseNormalStarEssensePocket, m_nCnt);
    UpdateInventory();

    _view.UpdateUseStarEssensePocket(m_nSlotNo);

    _view.DisplayToastMessage(string.Format(Config.instance.Dic["A02_TXT_170"], nAddStarEssense, nUsedCnt), 0, ToastPosition.Center);
  }

  // 라스트태스크 보상 골드 수령
  public void SendLastTaskRewardGoldAccomplished(int[] nEntryId)
  {
    LastTaskRewardGoldAccomplishedCommandBody body = new LastTaskRewardGoldAccomplishedCommandBody();
    // The entry ids are kept in m_arrEntryId as the same array reference, so the reply marks
    // exactly the entries that were requested.
    body.entryIds = m_arrEntryId = nEntryId;

    SendGenericCommand(body, ClientCommandName.LastTaskRewardGoldAccomplished);
  }

  // 라스트태스크 보상 골드 수령 응답
  public void ResponseLastTaskRewardGoldAccomplished(LastTaskRewardGoldAccomplishedResponseBody response)
  {
    UpdateAccountHero(response.accountHero);

    // Each requested entry is looked up in TaskEntryList and marked Received; an id not in the
    // list would give a null entry.
    for (int i = 0 ; i < m_arrEntryId.Length ; i++)
    {
      // The lambda reads m_arrEntryId[i] during the Find call, so it sees the current loop index.
      TaskEntry taskEntry = Config.instance.TaskEntryList.Find(delegate (TaskEntry a) { return a.EntryId == m_arrEntryId[i]; });
      taskEntry.ReceivedEntryId = (int)ReceiveStatus.Received;
    }

    _view.UpdateLastTaskRewardAccomplished();
  }

  // 라스트태스크 보상 다이아몬드 수령
  public void SendLastTaskRewardDiaAccomplished(int[] nEntryId)
  {
    LastTaskRewardDiaAccomplishedCommandBody body = new LastTaskRewardDiaAccomplishedCommandBody();
    body.entryIds = m_arrEntryId = nEntryId;

    SendGenericCommand(body, ClientCommandName.LastTaskRewardDiaAccomplished);
  }

  // 라스트태스크 보상 다이아몬드 수령 응답
  public void ResponseLastTaskRewardDiaAccomplished(LastTaskRewardDiaAccomplishedResponseBody response)
  {
    // Diamonds are set before the hero update, and the entries are then marked as received the
    // same way as the gold reward.
    Config.instance.SelectedPlayCharacter.SetDia(response.dia);
    UpdateAccountHero(response.accountHero);

    for (int i = 0 ; i < m_arrEntryId.Length ; i++)
    {
      TaskEntry taskEntry = Config.instance.TaskEntryList.Find(delegate (TaskEntry a) { return a.EntryId == m_arrEntryId[i]; });
      taskEntry.ReceivedEntryId = (int)ReceiveStatus.Received;
    }

    _view.UpdateLastTaskRewardAccomplished();
  }

  // 장비 감정 요청
  public void SendIdentifyGear(int nSlotNo)
  {
    // Identification uses only the slot number; m_nCnt is not set and the inventory count does not
    // change.
    m_nSlotNo = nSlotNo;

    IdentifyGearCommandBody body = new IdentifyGearCommandBody();
    body.slotNo = nSlotNo;

    SendGenericCommand(body, ClientCommandName.IdentifyGear);
  }

  // 장비 감정 단일 결과
  public void ResponseIdentifyGear(IdentifyGearResponseBody response)
  {
    // The slot saved by SendIdentifyGear is expected to still hold the gear being identified.
    InventorySlot invenSlot = Config.instance.SelectedPlayCharacter.InventoryList.Find(delegate (InventorySlot a) { return a.SlotNo == m_nSlotNo; });
    HeroGear heroGear = invenSlot.SlotItem as HeroGear;
    Debug.Log(response.accountHeroGear.identified);
    // The slot keeps its number and count; only its item is replaced by a HeroGear built from the
    // identified data.
    invenSlot.SlotItem = MakeHeroGear(response.accountHeroGear);

    _view.UpdateIdentifyGear(m_nSlotNo);

    _view.DisplayToastMessage(Config.instance.Dic["A03_TXT_281"], 0, ToastPosition.Center);
  }

  // 엘릭서류 사용
  public void SendUseElixir(int nSlotNo, int nCnt)
  {
    m_nCnt = nCnt;
    m_nSlotNo = nSlotNo;

    UseElixirCommandBody body = new UseElixirCommandBody();
    body.slotNo = nSlotNo;
    body.count = nCnt;

    SendGenericCommand(body, ClientCommandName.UseElixir);
  }

  // 엘릭서류 사용 응답
  public void ResponseUseElixir(UseElixirResponseBody response)
  {
    _view.SaveCurrentBattlePower();

    // The item is read before UpdateInventory, because using the last one removes the slot and the
    // lookup would then find nothing.
    HeroItem heroItem = Config.instance.SelectedPlayCharacter.InventoryList.Find(delegate (InventorySlot a) { return a.SlotNo == m_nSlotNo; }).SlotItem as HeroItem;
    UpdateInventory();

    // Value1 picks the elixir entry, and value 5 alone also receives Value2 through SetValue.
    if (heroItem.Item.Value1 == 5)
    {
      // Value1 is 1-based, so 5 indexes ElixirList[4]; the end time is remaining seconds plus the
      // current realtime.
      Config.instance.SelectedPlayCharacter.ElixirList[heroItem.Item.Value1 - 1].SetValue(heroItem.Item.Value2, response.remainingTime + Time.realtimeSinceStartup);
    }
    else
    {
      // Other elixirs only get a new end time, for example Value1 2 updates ElixirList[1].
      Config.instance.SelectedPlayCharacter.ElixirList[heroItem.Item.Value1 - 1].SetEndTime(response.remainingTime + Time.realtimeSinceStartup);
    }

    _view.UpdateUseElixir(m_nSlotNo);
    _view.DisplayToastMessage(string.Format(Config.instance.Dic["A02_TXT_087"], heroItem.Item.Name), 0, ToastPosition.Center);
  }
#endregion
	
}

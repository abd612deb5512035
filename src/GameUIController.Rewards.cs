/*
 * Handles reward claims, party drops and errors, server time, constellation upgrades and Field of
 * Honor requests for the game UI. Each Send method builds a command body and passes it to
 * SendGenericCommand. Many Send methods also store their arguments in fields such as m_nRewardNum,
 * m_nLoginCount or m_nConstellationId, because the matching Response method finds the record to
 * update through those fields rather than through the response body. Response methods write server
 * totals into Config.instance.SelectedPlayCharacter and the Config.instance lists, reconcile
 * changed inventory slots, and then call _view to show toasts and refresh panels. The stored
 * fields hold only the latest request, so each response must be handled before another send of the
 * same kind overwrites them.
 */
using UnityEngine;
using ClientCommon;
using ClientCommon.CommandBody;
using ClientCommon.PacketData;

public partial class GameUIController
{
    /// <summary>
    /// Builds a chat line for a drop that a party member picked up. The item name depends on the
    /// drop type: type 1 is looked up in GearList by eq_gearId, type 2 in ItemList by itemId, and
    /// any other type leaves itemName empty. Each Find must return a match, because reading .Name
    /// on a null result throws.
    /// </summary>
    public void ReceivePartyDropObjectAcquiredEvent(ClientCommon.ServerEventBody.SEBPartyDropObjectAcquiredEventBody body) {
        Chat chat = new Chat();
        string itemName = string.Empty;
        // member must be non-null, because both the message format and the ownership check below
        // read its fields.
        PartyMember member = Config.instance.SelectedPlayCharacter.MyParty.GetPartyMember(body.memberId);
        if (body.dropObject.type == 1)
        {
            itemName = Config.instance.GearList.Find(g => g.GearId == body.dropObject.eq_gearId).Name; 
        }
        else if (body.dropObject.type == 2) {
            itemName = Config.instance.ItemList.Find(i => i.ItemId == body.dropObject.itemId).Name;
        }

        // Distribution types 1 and 2 use the same two-argument format (member name, item name).
        // Type 3 passes diceNumber, member name, item name and myDiceNumber as format arguments 0
        // to 3. For any other type no message is assigned, but the chat is still sent.
        switch (Config.instance.SelectedPlayCharacter.MyParty.DistributeType)
        {
            case 1:
                chat.Message = string.Format(Config.instance.Dic["A17_TXT_069"], member.Name, itemName);
                break;
            case 2:
                chat.Message = string.Format(Config.instance.Dic["A17_TXT_069"], member.Name, itemName);
                break;
			case 3:
				chat.Message = string.Format (Config.instance.Dic["A17_TXT_068"], body.diceNumber, member.Name, itemName, body.myDiceNumber);
				break;
        }

        // 파티 획득했을경우
        if (member.AccountHeroId == Config.instance.SelectedPlayCharacter.CharacterAccountId) {
			_view.DisplayToastMessage(string.Format(Config.instance.Dic["A07_TXT_121"], itemName, 1), 0, ToastPosition.Center);
        }

        // The chat gets an empty item array rather than null before it is handed to EventChat.
        chat.ChatType = 6;
        chat.ChatItemList = new PDChatItem[] { };

        EventChat(chat);
   }

    /// <summary>
    /// Maps exception indices 1 to 14 to one centred toast each. Any other index, including 0,
    /// falls through the switch and shows nothing.
    /// </summary>
    public void PartyException(int nExceptionIndex) {
        switch (nExceptionIndex) {
            case 1: _view.DisplayToastMessage(Config.instance.Dic["A17_TXT_054"], 0, ToastPosition.Center); break; 
            case 2: _view.DisplayToastMessage( Config.instance.Dic["A17_TXT_055"], 0, ToastPosition.Center); break; 
            case 3: _view.DisplayToastMessage( Config.instance.Dic["A17_TXT_056"], 0, ToastPosition.Center); break; 
            case 4: _view.DisplayToastMessage(Config.instance.Dic["A17_TXT_057"], 0, ToastPosition.Center); break; 
            case 5: _view.DisplayToastMessage(Config.instance.Dic["A17_TXT_058"], 0, ToastPosition.Center); break; 
            case 6: _view.DisplayToastMessage( Config.instance.Dic["A17_TXT_059"], 0, ToastPosition.Center); break; 
            case 7: _view.DisplayToastMessage( Config.instance.Dic["A17_TXT_060"], 0, ToastPosition.Center); break; 
            case 8: _view.DisplayToastMessage( Config.instance.Dic["A17_TXT_061"], 0, ToastPosition.Center); break; 
            case 9: _view.DisplayToastMessage( Config.instance.Dic["A17_TXT_062"], 0, ToastPosition.Center); break; 
            case 10: _view.DisplayToastMessage( Config.instance.Dic["A17_TXT_063"], 0, ToastPosition.Center); break; 
            case 11: _view.DisplayToastMessage( Config.instance.Dic["A17_TXT_064"], 0, ToastPosition.Center); break; 
            case 12: _view.DisplayToastMessage( Config.instance.Dic["A17_TXT_065"], 0, ToastPosition.Center); break; 
            case 13: _view.DisplayToastMessage( Config.instance.Dic["A17_TXT_070"], 0, ToastPosition.Center); break; 
            case 14: _view.DisplayToastMessage( Config.instance.Dic["A17_TXT_043"], 0, ToastPosition.Center); break; 
        }
    }

    #region Event
    /// <summary>
    /// accessTime is kept in m_nAccessTime as well as being sent in the command body.
    /// </summary>
    public void SendDailyAccessGetReard(int accessTime)
    {
        DailyAccessGetRewardCommandBody cmdBody = new DailyAccessGetRewardCommandBody();
        cmdBody.accessTime = accessTime;
        m_nAccessTime = accessTime;

		SendGenericCommand(cmdBody, ClientCommandName.DailyAccessGetReward, true, false);
    }

    /// <summary>
    /// On returnCode 0 this marks each returned reward number as received, reconciles item slots
    /// and refreshes the daily access panel with the same rewardNos. Codes 101, 102 and 103 each
    /// show their own toast. Any other nonzero code does nothing.
    /// </summary>
    public void ResponseDailyAccessGetReward(DailyAccessGetRewardResponseBody response, int returnCode)
    {
        if (returnCode == 0) {
            for (int i = 0; i < response.rewardNos.Length; i++) {
                // Each returned reward number must exist in DailyAccessRewardList; the matching
                // entry's ReceivedRewardNo is set to that number.
                Config.instance.DailyAccessRewardList.Find(a => a.RewardNo == response.rewardNos[i]).ReceivedRewardNo = response.rewardNos[i];
            }
            for (int i = 0; i < response.changedInventorySlots.Length; i++) {
                int getCnt = 0;
                // 아이템 정보갱신
                if (response.changedInventorySlots[i].inventoryItemType == 2) {
                    // Only slots with inventoryItemType 2 reach this point; other slot types in
                    // the response are skipped. Slots are matched by slot number, not by item id.
                    InventorySlot tempInventorySlot = Config.instance.SelectedPlayCharacter.InventoryList.Find(a => a.SlotNo == response.changedInventorySlots[i].slotNo);
                    // A slot number the client does not know yet becomes a new slot, built from
                    // the response's item id, owned flag and count, and is appended to the
                    // character's inventory.
                    if (tempInventorySlot == null) {
                        tempInventorySlot = new InventorySlot() {
                            SlotNo = response.changedInventorySlots[i].slotNo,
                            SlotItemType = response.changedInventorySlots[i].inventoryItemType,
                            SlotItem = new HeroItem() {
                                ItemId = response.changedInventorySlots[i].cm_itemId,
                                Owned = response.changedInventorySlots[i].cm_owned
                            },
                            Count = response.changedInventorySlots[i].cm_count
                        };

                        Config.instance.SelectedPlayCharacter.InventoryList.Add(tempInventorySlot);
                        getCnt = response.changedInventorySlots[i].cm_count;
                    } else {
                        // The slot type is compared before the cast, so the HeroItem cast runs
                        // only on type-2 slots. The count is replaced only when the slot still
                        // holds the same item id.
                        if (tempInventorySlot.SlotItemType == response.changedInventorySlots[i].inventoryItemType && ((HeroItem)tempInventorySlot.SlotItem).ItemId == response.changedInventorySlots[i].cm_itemId) {
                            tempInventorySlot.Count = response.changedInventorySlots[i].cm_count;
                        }

                        getCnt += response.changedInventorySlots[i].cm_count - tempInventorySlot.Count;
                    }

                    HeroItem tmpHeroItem = tempInventorySlot.SlotItem as HeroItem;
                    // Slots whose item type passes IsItemUsePopup are appended to
                    // MarbleInventorySlotList. The list is not cleared here, so entries accumulate
                    // across responses.
                    if (IsItemUsePopup(tmpHeroItem.Item.ItemType)) {
                        MarbleInventorySlotList.Add(tempInventorySlot);
                    }

                    // When the changed slot holds either configured HP potion, the potion slot
                    // view is refreshed with both the automatic and the manual potion id.
                    if (tempInventorySlot.SlotItemId == Config.instance.SelectedPlayCharacter.ManualHpPotionId || tempInventorySlot.SlotItemId == Config.instance.SelectedPlayCharacter.AutomaticHpPotionId) {
                        _view.SetHpPotionSlot(Config.instance.SelectedPlayCharacter.AutomaticHpPotionId, Config.instance.SelectedPlayCharacter.ManualHpPotionId);
                    }
                }
            }

            _view.UpdateDailyAccessGetReward(response.rewardNos);
        }
        else if (returnCode == 101) {
            _view.DisplayToastMessage(Config.instance.Dic["A21_TXT_031"], 0, ToastPosition.Center);
        }
        else if (returnCode == 102) {
            _view.DisplayToastMessage(Config.instance.Dic["A20_TXT_069"], 0, ToastPosition.Center);
        }
        else if (returnCode == 103) {
            _view.DisplayToastMessage(Config.instance.Dic["A22_TXT_039"], 0, ToastPosition.Center);
        }
    }

    /// <summary>
    /// The login count goes into m_nLoginCount as well as the body, because the response finds the
    /// claimed entry through this field.
    /// </summary>
    public void SendAccumulateLoginGetReward(int nLoginCount)
    {
        AccumulateLoginGetRewardCommandBody cmdBody = new AccumulateLoginGetRewardCommandBody();
        cmdBody.loginCount = m_nLoginCount = nLoginCount;

        SendGenericCommand(cmdBody, ClientCommandName.AccumulateLoginGetReward, true, false);
    }

    public void ResponseAccumulateLoginGetReward(AccumulateLoginGetRewardResponseBody response, int returnCode)
    {
        if (returnCode == 0) {
            // The gain is derived before the total is overwritten. For example, with 1200 held and
            // totalMagicPowder 1500, tmpMagicPowder is 300, and that value is toasted after the
            // loop. Swapping these two lines would make the toast show 0.
            long tmpMagicPowder = response.totalMagicPowder - Config.instance.SelectedPlayCharacter.MagicPowder;
            Config.instance.SelectedPlayCharacter.MagicPowder = response.totalMagicPowder;
            // Uses m_nLoginCount from the latest SendAccumulateLoginGetReward; the entry with that
            // LoginCount must exist.
            Config.instance.AccumulateLoginRewardList.Find(a => a.LoginCount == m_nLoginCount).ReceivedLoginCount =  m_nLoginCount;
            // nGearIndex walks accountHeroGears in order, pairing the n-th type-1 slot with the
            // n-th gear. Type-1 slots beyond the array length add nothing and show no toast.
            int nGearIndex = 0;
			for (int i = 0; i < response.changedInventorySlots.Length; i++) {
                // Looked up for every slot before the type check, but only the type-2 branch uses
                // it.
                InventorySlot tempInventorySlot = Config.instance.SelectedPlayCharacter.InventoryList.Find(a => a.SlotNo == response.changedInventorySlots[i].slotNo);
                int getCnt = 0;
                // 아이템 정보갱신
                if (response.changedInventorySlots[i].inventoryItemType == 1) {
                    // 장비 정보 갱신
                    if (nGearIndex < response.accountHeroGears.Length) {
                        HeroGear heroGear = MakeHeroGear(response.accountHeroGears[nGearIndex++]);
                        // Gear slots are appended as new entries with count 1, without checking
                        // for an existing slot with that number.
                        Config.instance.SelectedPlayCharacter.InventoryList.Add(new InventorySlot() {
                            SlotNo = response.changedInventorySlots[i].slotNo,
                            SlotItemType = 1,
                            SlotItem = heroGear,
                            Count = 1
                        });
						_view.DisplayToastMessage(string.Format(Config.instance.Dic["A08_TXT_034"], heroGear.ItemName, 1), 0, ToastPosition.Center);
                    }
                }
                else if (response.changedInventorySlots[i].inventoryItemType == 2) {
                    if (tempInventorySlot == null) {
                        tempInventorySlot = new InventorySlot() {
                            SlotNo = response.changedInventorySlots[i].slotNo,
                            SlotItemType = response.changedInventorySlots[i].inventoryItemType,
                            SlotItem = new HeroItem() {
                                ItemId = response.changedInventorySlots[i].cm_itemId,
                                Owned = response.changedInventorySlots[i].cm_owned
                            },
                            Count = response.changedInventorySlots[i].cm_count
                        };

                        Config.instance.SelectedPlayCharacter.InventoryList.Add(tempInventorySlot);
                        getCnt = response.changedInventorySlots[i].cm_count;
                    } else {
                        // The gain is taken before the count is overwritten. For example, an
                        // existing count of 3 and a cm_count of 5 give getCnt 2, which the toast
                        // below reports.
                        getCnt += response.changedInventorySlots[i].cm_count - tempInventorySlot.Count;
                        if (tempInventorySlot.SlotItemType == response.changedInventorySlots[i].inventoryItemType
                           && ((HeroItem)tempInventorySlot.SlotItem).ItemId == response.changedInventorySlots[i].cm_itemId) {
                            tempInventorySlot.Count = response.changedInventorySlots[i].cm_count;
                        }
                    }

                    // The item must exist in ItemList, because its Name labels the toast.
                    var taken = Config.instance.ItemList.Find(a => a.ItemId == response.changedInventorySlots[i].cm_itemId);

					_view.DisplayToastMessage(string.Format(Config.instance.Dic["A08_TXT_034"], taken.Name, getCnt), 0, ToastPosition.Center);

					HeroItem tmpHeroItem = tempInventorySlot.SlotItem as HeroItem;
					if (IsItemUsePopup(tmpHeroItem.Item.ItemType)) {
						MarbleInventorySlotList.Add(tempInventorySlot);
					}
                }
            }

			// Called once, after the loop has finished appending to MarbleInventorySlotList. The
			// magic powder gain toast and the panel refresh follow.
			_view.OpenMarblePopup ();
			_view.DisplayToastMessage(string.Format(Config.instance.Dic["A08_TXT_034"], Config.instance.Dic["A26_NAME_007"], tmpMagicPowder), 0, ToastPosition.Center);
            _view.UpdateAccumulateLoginGetReward();
        }
        else if (returnCode == 101) {
            _view.DisplayToastMessage(Config.instance.Dic["A21_TXT_031"], 0, ToastPosition.Center);
        }
        else if (returnCode == 102) {
            _view.DisplayToastMessage(Config.instance.Dic["A22_TXT_039"], 0, ToastPosition.Center);
        }
    }

    /// <summary>
    /// The command carries no fields; which rewards were claimed comes back only in the response's
    /// rewardNos.
    /// </summary>
    public void SendContinuationLoginGetReward()
    {
        ContinuationLoginGetRewardCommandBody cmdBody = new ContinuationLoginGetRewardCommandBody();

        SendGenericCommand(cmdBody, ClientCommandName.ContinuationLoginGetReward, true, false);
    }

    public void ResponseContinuationLoginGetReward(ContinuationLoginGetRewardResponseBody response, int returnCode)
    {
        if (returnCode == 0) {

            // The starting login count is the LoginCount of the first entry, in list order, whose
            // ReceivedRewardNo is above 0. It is 1 when no entry has been received.
            int nStartCnt = 1;
            if (Config.instance.ContinuationLoginRewardItemList.Find(a => a.ReceivedRewardNo > 0) != null) {
                nStartCnt = Config.instance.ContinuationLoginRewardItemList.Find(a => a.ReceivedRewardNo > 0).LoginCount;
            }

            // Reward numbers are paired with consecutive login counts starting at nStartCnt. For
            // example, with nStartCnt 3 and rewardNos [7, 8], the entries (LoginCount 3, RewardNo
            // 7) and (LoginCount 4, RewardNo 8) are updated. Each pair must exist, or the call on
            // the Find result throws.
            for (int i = 0; i < response.rewardNos.Length; i++)
            {
                Config.instance.ContinuationLoginRewardItemList.Find(a => a.LoginCount == nStartCnt && a.RewardNo == response.rewardNos[i]).UpdateReceivedRewardNo(response.rewardNos[i]);
                nStartCnt++;
            }

			// Type-2 slots are reconciled the same way as in the other handlers, but this handler
			// shows no per-item toast and does not open the marble popup.
			for (int i = 0; i < response.changedInventorySlots.Length; i++) {
				// 아이템 정보갱신
				if (response.changedInventorySlots[i].inventoryItemType == 2) {
                   
                    InventorySlot tempInventorySlot = Config.instance.SelectedPlayCharacter.InventoryList.Find(a => a.SlotNo == response.changedInventorySlots[i].slotNo);
                    int getCnt = 0;

                    if (tempInventorySlot == null) {
                        getCnt = response.changedInventorySlots[i].cm_count;
                        tempInventorySlot = new InventorySlot() {
                            SlotNo = response.changedInventorySlots[i].slotNo,
                            SlotItemType = response.changedInventorySlots[i].inventoryItemType,
                            SlotItem = new HeroItem() {
                                ItemId = response.changedInventorySlots[i].cm_itemId,
                                Owned = response.changedInventorySlots[i].cm_owned
                            },
                            Count = response.changedInventorySlots[i].cm_count
                        };

                        Config.instance.SelectedPlayCharacter.InventoryList.Add(tempInventorySlot);
                    } else {
                        getCnt += response.changedInventorySlots[i].cm_count - tempInventorySlot.Count;
                        if (tempInventorySlot.SlotItemType == response.changedInventorySlots[i].inventoryItemType
                            && ((HeroItem)tempInventorySlot.SlotItem).ItemId == response.changedInventorySlots[i].cm_itemId) {
                            tempInventorySlot.Count = response.changedInventorySlots[i].cm_count;
                        }
                    }

                    var taken = Config.instance.ItemList.Find(a => a.ItemId == response.changedInventorySlots[i].cm_itemId);

					HeroItem tmpHeroItem = tempInventorySlot.SlotItem as HeroItem;
					if (IsItemUsePopup(tmpHeroItem.Item.ItemType)) {
						MarbleInventorySlotList.Add(tempInventorySlot);
					}
                }
            }

            _view.UpdateContinuationLoginGetReward(response.rewardNos);
        }
        else if (returnCode == 101) {
            _view.DisplayToastMessage(Config.instance.Dic["A21_TXT_031"], 0, ToastPosition.Center);
        }
        else if (returnCode == 102) {
            _view.DisplayToastMessage(Config.instance.Dic["A22_TXT_039"], 0, ToastPosition.Center);
        }
    }

    /// <summary>
    /// m_nRewardNum is shared with SendDailyActiveGetReward, so whichever send ran last decides
    /// which reward number the next response marks.
    /// </summary>
    public void SendHeroLevelGetReward(int rewardNum)
    {
        m_nRewardNum = rewardNum;
        HeroLevelGetRewardCommandBody cmdBody = new HeroLevelGetRewardCommandBody();
        cmdBody.rewardNo = rewardNum;

        SendGenericCommand(cmdBody, ClientCommandName.HeroLevelGetReward, true, false);
    }

    public void ResponseHeroLevelGetReward(HeroLevelGetRewardResponseBody response, int returnCode)
    {
        if (returnCode == 0) {
            // Marks the HeroLevelRewardList entry numbered m_nRewardNum as received; that entry
            // must exist.
            Config.instance.HeroLevelRewardList.Find(a => a.RewardNo == m_nRewardNum).ReceivedRewardNo = m_nRewardNum;

			// Both gains are computed before the totals are overwritten. For example, 5000 gold
			// held and a totalOwnGold of 5800 give a gold toast of 800.
			long tmpOwnGold = response.totalOwnGold - Config.instance.SelectedPlayCharacter.OwnGold;
			long tmpMagicPowder = response.totalMagicPowder - Config.instance.SelectedPlayCharacter.MagicPowder;
            
			Config.instance.SelectedPlayCharacter.OwnGold = response.totalOwnGold;
			Config.instance.SelectedPlayCharacter.MagicPowder = response.totalMagicPowder;
			
			for (int i = 0; i < response.changedInventorySlots.Length; i++) {
				// 아이템 정보갱신
				if (response.changedInventorySlots[i].inventoryItemType == 2) {

					InventorySlot tempInventorySlot = Config.instance.SelectedPlayCharacter.InventoryList.Find(a => a.SlotNo == response.changedInventorySlots[i].slotNo); 
					int getCnt = 0;

					if (tempInventorySlot == null) {
						getCnt = response.changedInventorySlots[i].cm_count;
						tempInventorySlot = new InventorySlot() {
							SlotNo = response.changedInventorySlots[i].slotNo,
							SlotItemType =  response.changedInventorySlots[i].inventoryItemType,
							SlotItem = new HeroItem() {
								ItemId = response.changedInventorySlots[i].cm_itemId,
								Owned = response.changedInventorySlots[i].cm_owned
							},
							Count = response.changedInventorySlots[i].cm_count
						};

						Config.instance.SelectedPlayCharacter.InventoryList.Add(tempInventorySlot);
					} else {
						// The gain uses the count from before the update, so a slot going from 10
						// to 12 reports 2.
						getCnt += response.changedInventorySlots[i].cm_count - tempInventorySlot.Count;
						if (tempInventorySlot.SlotItemType == response.changedInventorySlots[i].inventoryItemType 
							&& ((HeroItem)tempInventorySlot.SlotItem).ItemId == response.changedInventorySlots[i].cm_itemId) {
							tempInventorySlot.Count = response.changedInventorySlots[i].cm_count;
						}
					}

					var taken = Config.instance.ItemList.Find(a => a.ItemId == response.changedInventorySlots[i].cm_itemId);
					// Shows one toast per changed item slot, with the gain derived above.
					_view.DisplayToastMessage(string.Format(Config.instance.Dic["A08_TXT_034"], taken.Name, getCnt), 0, ToastPosition.Center);

					HeroItem tmpHeroItem = tempInventorySlot.SlotItem as HeroItem;
					if (IsItemUsePopup(tmpHeroItem.Item.ItemType)) {
						MarbleInventorySlotList.Add(tempInventorySlot);
					}
				}
			}
			
			// After the loop the popup opens, then the gold gain and the magic powder gain are
			// toasted in that order.
			_view.OpenMarblePopup ();
			_view.DisplayToastMessage(string.Format(Config.instance.Dic["A08_TXT_034"], Config.instance.Dic["A26_NAME_002"], tmpOwnGold), 0, ToastPosition.Center);
			_view.DisplayToastMessage(string.Format(Config.instance.Dic["A08_TXT_034"], Config.instance.Dic["A26_NAME_007"], tmpMagicPowder), 0, ToastPosition.Center);
            _view.UpdateHeroLevelGetReward();
        }
        else if (returnCode == 101) {
            _view.DisplayToastMessage(Config.instance.Dic["A21_TXT_031"], 0, ToastPosition.Center); 
        }
        else if (returnCode == 102) {
            _view.DisplayToastMessage(Config.instance.Dic["A22_TXT_039"], 0, ToastPosition.Center);
        }
    }

    /// <summary>
    /// The reward number is stored in m_nRewardNum, the same field SendHeroLevelGetReward writes.
    /// </summary>
    public void SendDailyActiveGetReward(int rewardNo)
    {
        DailyActiveGetRewardCommandBody cmdBody = new DailyActiveGetRewardCommandBody();
        cmdBody.rewardNo = m_nRewardNum = rewardNo;

        SendGenericCommand(cmdBody, ClientCommandName.DailyActiveGetReward, true, false);
    }

    public void ResponseDailyActiveGetReward(DailyActiveGetRewardResponseBody response, int returnCode)
    {
        if (returnCode == 0) {
			// Marks the DailyActiveRewardList entry numbered m_nRewardNum as received; that entry
			// must exist.
			Config.instance.DailyActiveRewardList.Find(a => a.RewardNo == m_nRewardNum).ReceivedRewardNo = m_nRewardNum;
			// The comparison must run before the VIP level is assigned below; afterwards the two
			// values would be equal and the effect would never show.
			if(Config.instance.SelectedPlayCharacter.VIPLevel != response.vipLevel)
			{
				_view.ShowVipLevelUpEffect(response.vipLevel);
			}
			
            Config.instance.SelectedPlayCharacter.VIPLevel = response.vipLevel;
            Config.instance.SelectedPlayCharacter.VIPPoint = response.vipPoint;
			
			// Gains are computed before the totals are overwritten on the next lines, the same way
			// as in the hero level handler.
			long tmpOwnGold = response.totalOwnGold - Config.instance.SelectedPlayCharacter.OwnGold;
			long tmpMagicPowder = response.totalMagicPowder - Config.instance.SelectedPlayCharacter.MagicPowder;
			
			Config.instance.SelectedPlayCharacter.MagicPowder = response.totalMagicPowder;
			Config.instance.SelectedPlayCharacter.OwnGold = response.totalOwnGold;
            for (int i = 0; i < response.changedInventorySlots.Length; i++)
            {
                // 아이템 정보갱신
                if (response.changedInventorySlots[i].inventoryItemType == 2)
                {
                    InventorySlot tempInventorySlot = Config.instance.SelectedPlayCharacter.InventoryList.Find(a => a.SlotNo == response.changedInventorySlots[i].slotNo); 
                    int getCnt = 0;

                    if (tempInventorySlot == null)
                    {
                        getCnt = response.changedInventorySlots[i].cm_count;
                        tempInventorySlot = new InventorySlot()
                        {
                            SlotNo = response.changedInventorySlots[i].slotNo,
                            SlotItemType = response.changedInventorySlots[i].inventoryItemType,
                            SlotItem = new HeroItem()
                            {
                                ItemId = response.changedInventorySlots[i].cm_itemId,
                                Owned = response.changedInventorySlots[i].cm_owned
                            },
                            Count = response.changedInventorySlots[i].cm_count
                        };

                        Config.instance.SelectedPlayCharacter.InventoryList.Add(tempInventorySlot);
                    }
                    else
                    {
                        // The gain uses the old count, so a slot going from 4 to 7 reports 3.
                        getCnt += response.changedInventorySlots[i].cm_count - tempInventorySlot.Count;
                        if (tempInventorySlot.SlotItemType == response.changedInventorySlots[i].inventoryItemType 
                            && ((HeroItem)tempInventorySlot.SlotItem).ItemId == response.changedInventorySlots[i].cm_itemId)
                        {
                            tempInventorySlot.Count = response.changedInventorySlots[i].cm_count;
                        }
                    }

					var taken = Config.instance.ItemList.Find(a => a.ItemId == response.changedInventorySlots[i].cm_itemId);
					_view.DisplayToastMessage(string.Format(Config.instance.Dic["A08_TXT_034"], taken.Name, getCnt), 0, ToastPosition.Center);

					HeroItem tmpHeroItem = tempInventorySlot.SlotItem as HeroItem;
					if (IsItemUsePopup(tmpHeroItem.Item.ItemType)) {
						MarbleInventorySlotList.Add(tempInventorySlot);
					}
                }
            }

			// Unlike the hero level handler, this one does not open the marble popup, although it
			// still appends to MarbleInventorySlotList.
			_view.DisplayToastMessage(string.Format(Config.instance.Dic["A08_TXT_034"], Config.instance.Dic["A26_NAME_002"], tmpOwnGold), 0, ToastPosition.Center);
			_view.DisplayToastMessage(string.Format(Config.instance.Dic["A08_TXT_034"], Config.instance.Dic["A26_NAME_007"], tmpMagicPowder), 0, ToastPosition.Center);
			_view.UpdateDailyActiveGetReward();

			// The VIP display and buffs are refreshed after the panel update, whether or not the
			// level changed.
			_view.SetVIPLevel();
			_view.UpdateBuffs();
        }
        else if (returnCode == 101) {
            _view.DisplayToastMessage(Config.instance.Dic["A21_TXT_031"], 0, ToastPosition.Center);
        }
        else if (returnCode == 102) {
            _view.DisplayToastMessage(Config.instance.Dic["A22_TXT_039"], 0, ToastPosition.Center);
        }
    }
	
#endregion

    #region Time
    /// <summary>
    /// The reply is handled by ResponseGetTime.
    /// </summary>
    public void SendGetTime()
    {
        GetTimeCommandBody cmdBody = new GetTimeCommandBody();

		SendGenericCommand(cmdBody, ClientCommandName.GetTime, true, false);
    }

    public void ResponseGetTime(GetTimeResponseBody respons)
    {
        // The stored server time is overwritten before the view is told to read it.
        Config.instance.GameConfig.ServerTime = respons.time;
        _view.UpdateGetTime();
    }

    public void UpdatePartyDungeonLeave(string sSceneName) {
        // Unity resolves the coroutine by its string name. A method named exactly LoadScene must
        // therefore exist on the view's MonoBehaviour and accept the scene name as its single
        // argument, or no scene load starts.
        _view.StartCoroutine("LoadScene", sSceneName);
    }
    #endregion

    #region Constellation
    /// <summary>
    /// The constellation id, step and cycle are stored because ResponseAcquireConstellation finds
    /// the constellation, step and cycle through these fields. The entry id is only sent, because
    /// the response carries its own.
    /// </summary>
    public void SendAcquireConstellation(int nConstelId, int nStep, int nCycle, int nEntryId) {
        m_nConstellationId = nConstelId;
        m_nStep = nStep;
        m_nCycleId = nCycle;
        AcquireConstellationCommandBody cmdBody = new AcquireConstellationCommandBody();
        cmdBody.constellationId = nConstelId;
        cmdBody.step = nStep;
        cmdBody.cycle = nCycle;
        cmdBody.entryId = nEntryId;

        SendGenericCommand(cmdBody, ClientCommandName.AcquireConstellation, true, false);
    }

    public void ResponseAcquireConstellation(AcquireConstellationResponseBody response) {
        // Currency totals are written whether the attempt succeeded or failed.
        Config.instance.SelectedPlayCharacter.OwnGold = response.ownGold;
        Config.instance.SelectedPlayCharacter.Gold = response.unOwnGold;
        Config.instance.SelectedPlayCharacter.StarEssense = response.starEssense;

        // Each of the three nested lookups must match, because a null at any level throws on the
        // next access.
        Constellation tmpConstellation = Config.instance.ConstellationList.Find(a => a.ConstellationId == m_nConstellationId);
        ConstellationStep tmpConstellationStep = tmpConstellation.ConstellationStepList.Find(a => a.Step == m_nStep);
        ConstellationCycle tmpConstellationCycle = tmpConstellationStep.ConstellationCycleList.Find(a => a.Cycle == m_nCycleId);
        if (response.isSuccess) {
            // On success the step's progress becomes the response's cycle and entry. The entry
            // with response.entryId is then activated inside the cycle that was stored at send
            // time.
            tmpConstellationStep.MaxCycle = response.cycle;
            tmpConstellationStep.MaxEntryId = response.entryId;
            ConstellationStepEntry tmpConstellationStepEntry = tmpConstellationCycle.ConstellationStepEntryList.Find(a => a.EntryId == response.entryId);
            tmpConstellationStepEntry.Activated = true;
        } else {
            // On failure only that entry's fail point changes; the step's MaxCycle and MaxEntryId
            // stay as they were.
            ConstellationStepEntry tmpConstellationStepEntry = tmpConstellationCycle.ConstellationStepEntryList.Find(a => a.EntryId == response.entryId);
            tmpConstellationStepEntry.CurrentFailPoint = response.failPoint;
        }

        _view.UpdateAcquireConstellation(response.isSuccess);
    }

    public void SendAcquireConstellationStep(int nConstelId, int nStep) {
        // Called before the command is sent, ahead of the battle-power display calls in the
        // response.
        _view.SaveCurrentBattlePower();
        AcquireConstellationStepCommandBody cmdBody = new AcquireConstellationStepCommandBody();
        m_nConstellationId = nConstelId;
        m_nStep = nStep;
        cmdBody.constellationId = m_nConstellationId;
        cmdBody.step = m_nStep;

        SendGenericCommand(cmdBody, ClientCommandName.AcquireConstellationStep, true, false);
    }

    public void ResponseAcquireConstellationStep(AcquireConstellationStepResponseBody response) {
        // Dia goes through SetDia while OwnDia is assigned directly; both come from the response.
        Config.instance.SelectedPlayCharacter.SetDia(response.dia);
        Config.instance.SelectedPlayCharacter.OwnDia = response.ownDia;

        Constellation tmpConstellation = Config.instance.ConstellationList.Find(a => a.ConstellationId == m_nConstellationId);
        ConstellationStep tmpConstellationStep = tmpConstellation.ConstellationStepList.Find(a => a.Step == m_nStep);
        // A newly acquired step starts at cycle 1 with entry 0 and is marked activated.
        tmpConstellationStep.MaxCycle = 1;
        tmpConstellationStep.MaxEntryId = 0;
        tmpConstellationStep.IsActivated = true;

        // Battle power, HP and the step panel are refreshed, in that order, after the model
        // changes above.
        _view.DisplayBattlePower();
        _view.SetBattlePower();
        _view.SetHP();
        _view.UpdateAcquireConstellationStep(m_nStep);
    }
    #endregion

    #region Field Of Honor

    public void SendFieldOfHonorMatchingRankerList()
    {
        FieldOfHonorMatchingRankerListCommandBody cmdBody = new FieldOfHonorMatchingRankerListCommandBody();

        SendGenericCommand(cmdBody, ClientCommandName.FieldOfHonorMatchingRankerList, true, false);
    }

    public void ResponseFieldOfHonorMatchingRankerList(FieldOfHonorMatchingRankerListResponseBody fieldOfHonorMatchingRankerListResponseBody)
    {
        // A ranking of 0 in the response is stored as 1001; any other value is stored as given.
        // ResponseFieldOfHonorTopRankerList applies the same mapping.
        if (fieldOfHonorMatchingRankerListResponseBody.myRanking == 0)
        {
            Config.instance.SelectedPlayCharacter.FieldOfHonorRanking = 1001;
        }
        else
        {
            Config.instance.SelectedPlayCharacter.FieldOfHonorRanking = fieldOfHonorMatchingRankerListResponseBody.myRanking;
        }
        // Both the ranker list and the abnormalPlayLogRewarded value go to the view; the
        // top-ranker handler passes only the rankers.
        _view.UpdateFieldOfHonorMatchingRankerList(fieldOfHonorMatchingRankerListResponseBody.rankers);
        _view.UpdateAbnormalPlayLogRewarded(fieldOfHonorMatchingRankerListResponseBody.abnormalPlayLogRewarded);
    }

    public void SendFieldOfHonorTopRankerList()
    {
        FieldOfHonorTopRankerListCommandBody cmdBody = new FieldOfHonorTopRankerListCommandBody();

        SendGenericCommand(cmdBody, ClientCommandName.FieldOfHonorTopRankerList, true, false);
    }

    public void ResponseFieldOfHonorTopRankerList(FieldOfHonorTopRankerListResponseBody fieldOfHonorTopRankerListResponseBody)
    {
        if (fieldOfHonorTopRankerListResponseBody.myRanking == 0)
        {
            Config.instance.SelectedPlayCharacter.FieldOfHonorRanking = 1001;
        }
        else
        {
            Config.instance.SelectedPlayCharacter.FieldOfHonorRanking = fieldOfHonorTopRankerListResponseBody.myRanking;
        }
        _view.UpdateFieldOfHonorTopRankerList(fieldOfHonorTopRankerListResponseBody.rankers);
    }

    /// <summary>
    /// The target hero id, its ranking and the isFree flag are sent as given, with no local check.
    /// </summary>
    public void SendFieldOfHonorChallenge(int nAccountHeroId, int nRanking, bool isFree)
    {
        FieldOfHonorChallengeCommandBody cmdBody = new FieldOfHonorChallengeCommandBody();
        cmdBody.targetAccountHeroId = nAccountHeroId;
        cmdBody.targetRanking = nRanking;
        cmdBody.isFree = isFree;

        SendGenericCommand(cmdBody, ClientCommandName.FieldOfHonorChallenge, true, false);
    }

    public void ResponseFieldOfHonorChallenge(FieldOfHonorChallengeResponseBody fieldOfHonorChallengeResponseBody)
    {
        // The play count is updated first, then dia, and both Hp and HpBar are set to the same hp
        // value from the response.
        Config.instance.FOH.UpdatePlayCount();
        Config.instance.SelectedPlayCharacter.SetDia(fieldOfHonorChallengeResponseBody.dia);
        Config.instance.SelectedPlayCharacter.Hp = fieldOfHonorChallengeResponseBody.hp;
        Config.instance.SelectedPlayCharacter.HpBar = fieldOfHonorChallengeResponseBody.hp;
        _view.UpdateFieldOfHonorChallenge();
    }

    /// <summary>
    /// Forwards to the view without changing any model state.
    /// </summary>
    public void ExceptionFieldOfHonorChallenge()
    {
        _view.ExceptionFieldOfHonorChallenge();
    }

    public void SendFieldOfHonorBattleRecordList()
    {
        FieldOfHonorBattleRecordListCommandBody cmdBody = new FieldOfHonorBattleRecordListCommandBody();

        SendGenericCommand(cmdBody, ClientCommandName.FieldOfHonorBattleRecordList, true, false);
    }

    public void ResponseFieldOfHonorBattleRecordList(FieldOfHonorBattleRecordListResponseBody fieldOfHonorBattleRecordListResponseBody)
    {
        _view.UpdateFieldOfHonorBattleRecordList(fieldOfHonorBattleRecordListResponseBody.records);
    }

    public void SendFieldOfHonorWaitingTimeRemove()
    {
        FieldOfHonorWaitingTimeRemoveCommandBody cmdBody = new FieldOfHonorWaitingTimeRemoveCommandBody();

        SendGenericCommand(cmdBody, ClientCommandName.FieldOfHonorWaitingTimeRemove, true, false);
    }

    /// <summary>
    /// Only dia is updated before the view refresh.
    /// </summary>
    public void ResponseFieldOfHonorWaitingTimeRemove(FieldOfHonorWaitingTimeRemoveResponseBody fieldOfHonorWaitingTimeRemoveResponseBody)
    {
        Config.instance.SelectedPlayCharacter.SetDia(fieldOfHonorWaitingTimeRemoveResponseBody.dia);
        _view.UpdateFieldOfHonorWaitingTimeRemove();
    }


    /// <summary>
    /// Sends a claim command with an empty body for the Field of Honor ranking reward.
    /// </summary>
    public void SendFieldOfHonorRankingRewardReceive()
    {
        FieldOfHonorRankingRewardReceiveCommandBody cmdBody = new FieldOfHonorRankingRewardReceiveCommandBody();

        SendGenericCommand(cmdBody, ClientCommandName.FieldOfHonorRankingRewardReceive, true, false);
    }

    #endregion
}

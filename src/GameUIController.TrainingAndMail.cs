/*
 * Client-side request and reply handling for dungeon modes, the arena, monster essence turn-in,
 * mail and main quests. Most Send methods fill a command body and hand it to SendGenericCommand.
 * The Enter methods instead start the view's "LoadScene" coroutine with a scene name from Config.
 * Each Response method takes the matching response body and first writes any changed values into
 * Config.instance.SelectedPlayCharacter (inventory, currency, party and quest state). It then
 * calls the matching _view update, so the view always reads state that is already current.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using ClientCommon;
using System;
using LitJson;
using DG.Tweening;
using ClientCommon.CommandBody;
using ClientCommon.PacketData;

public partial class GameUIController {
	
	/// <summary>
	/// Does no state work here; the new leader's details are left to the view's own update.
	/// </summary>
	public void ResponsePartyDungeonChangeMaster( PartyDungeonChangeMasterResponseBody body )
	{
		Debug.Log( "파티장 위임" );
		_view.UpdatePartyDungeonChangeMaster();
	}

	/// <summary>
	/// The banished member is identified only by memberId, copied into targetMemberId.
	/// </summary>
	public void SendPartyDungeonBanishMember( int memberId )
	{
		PartyDungeonBanishMemberCommandBody body = new PartyDungeonBanishMemberCommandBody();
		body.targetMemberId = memberId;
		SendGenericCommand( body, ClientCommandName.PartyDungeonBanishMember );
	}
	
	/// <summary>
	/// Takes no body and passes -1 to the view, so the view is not given the identity of the
	/// removed member.
	/// </summary>
	public void ResponsePartyDungeonBanishMember()
	{
		Debug.Log( "I banished someone");
		_view.UpdatePartyDungeonBanishMember(-1);
	}
	
	#region CursedDock
	
	public void SendCursedDockExit()
	{
		CursedDockExitCommandBody body = new CursedDockExitCommandBody();
		SendGenericCommand( body, ClientCommandName.CursedDockExit );
	}
	
	/// <summary>
	/// Clears the local party link before the view updates. PartyInstanceId goes back to 0 and the
	/// ready flag to false, so any view code that checks them already sees the character as outside
	/// the party dungeon.
	/// </summary>
	public void ResponseCursedDockExit( CursedDockExitResponseBody body )
	{
		Config.instance.SelectedPlayCharacter.InDungeonInfo.PartyInstanceId = 0;
		Config.instance.SelectedPlayCharacter.SetPartyDungeonReady( false );
		_view.UpdateCursedDockExit( body );
	}


	#endregion
	#region AnkouTomb
	
		
	public void SendAnkouTombInfo()
	{
		AnkouTombInfoCommandBody body = new AnkouTombInfoCommandBody();
		SendGenericCommand( body, ClientCommandName.AnkouTombInfo );
	}

	public void ResponseAnkouTombInfo( AnkouTombInfoResponseBody body )
	{
		_view.UpdateAnkouTombInfo( body );
	}
	

	/// <summary>
	/// Sends no command itself; entry starts with the scene load. An advanced character gets the
	/// scene name with "_01" appended. For example, a SceneName of "X" loads "X_01" for an advanced
	/// character and "X" otherwise.
	/// </summary>
	public void SendAnkouTombEnter()
	{
		if(Config.instance.SelectedPlayCharacter.IsAdvanced )
		{
			// StartCoroutine with a string runs the coroutine method of that name on the view, so
			// the view must keep a coroutine method named exactly "LoadScene".
			_view.StartCoroutine( "LoadScene", Config.instance.AnkouTomb.SceneName + "_01" );
		}
		else
		{
			_view.StartCoroutine( "LoadScene", Config.instance.AnkouTomb.SceneName );
		}
	}
	
	/// <summary>
	/// The caller's nExpType is passed through unchanged as rewardExpType.
	/// </summary>
	public void SendAnkouTombReceiveAdditionalReward(int nExpType)
	{
		AnkouTombReceiveAdditionalRewardCommandBody body = new AnkouTombReceiveAdditionalRewardCommandBody();
		body.rewardExpType = nExpType;
		SendGenericCommand( body, ClientCommandName.AnkouTombReceiveAdditionalReward );
	}
		
	/// <summary>
	/// Applies the hero and diamond totals from the reply before the toast and the view refresh, so
	/// both read the new values. The toast text is the localized "A10_TXT_007" pattern with
	/// rewardExp filled into its placeholder.
	/// </summary>
	public void ResponseAnkouTombReceiveAdditionalReward( AnkouTombReceiveAdditionalRewardResponseBody ankouTombReceiveAdditionalRewardResponseBody )
	{
		UpdateAccountHero( ankouTombReceiveAdditionalRewardResponseBody.accountHero);
		Config.instance.SelectedPlayCharacter.SetDia( ankouTombReceiveAdditionalRewardResponseBody.dia );
		_view.DisplayToastMessage( string.Format(Config.instance.Dic["A10_TXT_007"], ankouTombReceiveAdditionalRewardResponseBody.rewardExp), (int)MessageType.Reward, ToastPosition.Center );	
		_view.UpdateAnkouTombReceiveAdditionalReward();
	}


	public void ResponseAnkouTombEnter( AnkouTombEnterResponseBody body )
	{
		_view.UpdateAnkouTombEnter( body );
	}

	#endregion
	#region BossAnnihilation
	
		
	public void SendBossAnnihilationInfo()
	{
		BossAnnihilationInfoCommandBody body = new BossAnnihilationInfoCommandBody();
		SendGenericCommand( body, ClientCommandName.BossAnnihilationInfo );
	}

	/// <summary>
	/// The finished flag is only copied while the mode is open; when isOpened is false, the stored
	/// finished flag keeps its previous value.
	/// </summary>
	public void ResponseBossAnnihilationInfo( BossAnnihilationInfoResponseBody body )
	{
		Config.instance.BossAnnihilation.SetOpened( body.isOpened );
		if (body.isOpened)
		{
			Config.instance.BossAnnihilation.SetFinished( body.isFinished );
		}
		_view.UpdateBossAnnihilationInfo( body );
	}
	

	/// <summary>
	/// Like the other Enter methods, this only loads the scene and sends no command from here.
	/// </summary>
	public void SendBossAnnihilationEnter()
	{
		_view.StartCoroutine( "LoadScene", Config.instance.BossAnnihilation.SceneName );
	}

	public void ResponseBossAnnihilationEnter( BossAnnihilationEnterResponseBody body )
	{
	}
	
	#endregion

	#region TradeShip
	
	public void SendTradeShipEnter()
	{
		_view.StartCoroutine( "LoadScene", Config.instance.TradeShip.SceneName );
	}

	public void ResponseTradeShipEnter( TradeShipEnterResponseBody body )
	{
		_view.UpdateTradeShipEnter( body );
	}	
	
	public void SendTradeShipInfo()
	{
		TradeShipInfoCommandBody body = new TradeShipInfoCommandBody();
		SendGenericCommand( body, ClientCommandName.TradeShipInfo );
	}

	public void ResponseTradeShipInfo( TradeShipInfoResponseBody body )
	{
		_view.UpdateTradeShipInfo( body );
	}

	/// <summary>
	/// The arena reply is handled by ResponseArenaInfo further down.
	/// </summary>
	public void SendArenaInfo()
	{
		ArenaInfoCommandBody body = new ArenaInfoCommandBody();
		SendGenericCommand( body, ClientCommandName.ArenaInfo );
	}

	public void SendArenaEnter()
	{
		_view.StartCoroutine( "LoadScene", Config.instance.Arena.SceneName );
	}

	/// <summary>
	/// Despite the general name, this sends the trial-stage info command;
	/// ResponseTournamentArenaTrialInfo takes its reply.
	/// </summary>
	public void SendTournamentArenaInfo()
	{
		TournamentArenaTrialInfoCommandBody body = new TournamentArenaTrialInfoCommandBody();
		SendGenericCommand( body, ClientCommandName.TournamentArenaTrialInfo );
	}

	/// <summary>
	/// The trial and final stages each load their own scene, taken from separate Config entries.
	/// </summary>
	public void SendTournamentArenaTrialEnter()
	{
		_view.StartCoroutine( "LoadScene", Config.instance.TournamentArenaTrial.SceneName );
	}

	public void SendTournamentArenaFinalEnter()
	{
		_view.StartCoroutine( "LoadScene", Config.instance.TournamentArenaFinal.SceneName );
	}

	public void ResponseTournamentArenaTrialInfo( TournamentArenaTrialInfoResponseBody body )
	{
		_view.UpdateTournamentArenaTrialInfo( body );
	}
	
	public void SendTradeShipReceiveAdditionalReward(int nExpType)
	{
		TradeShipReceiveAdditionalRewardCommandBody body = new TradeShipReceiveAdditionalRewardCommandBody();
		body.rewardExpType = nExpType;
		SendGenericCommand( body, ClientCommandName.TradeShipReceiveAdditionalReward );
	}
		
	/// <summary>
	/// Follows the same steps as the Ankou Tomb reward reply: hero, then diamonds, then the toast
	/// with rewardExp, then the view refresh.
	/// </summary>
	public void ResponseTradeShipReceiveAdditionalReward( TradeShipReceiveAdditionalRewardResponseBody tradeShipReceiveAdditionalREwardResponseBody )
	{
		UpdateAccountHero(tradeShipReceiveAdditionalREwardResponseBody.accountHero);
		Config.instance.SelectedPlayCharacter.SetDia(tradeShipReceiveAdditionalREwardResponseBody.dia);
		_view.DisplayToastMessage( string.Format(Config.instance.Dic["A10_TXT_007"], tradeShipReceiveAdditionalREwardResponseBody.rewardExp), (int)MessageType.Reward, ToastPosition.Center );	
		_view.UpdateTradeShipReceiveAdditionalReward();
	}
	#endregion
	
	#region Actual Training
	
	public void SendActualTrainingEnter()
	{
		_view.StartCoroutine( "LoadScene", Config.instance.ActualTraining.SceneName );
	}

	#endregion

	public void ResponseArenaInfo( ArenaInfoResponseBody body )
	{
		_view.UpdateArenaInfo( body );
	}

	/// <summary>
	/// Id is sent as continentId, so essences are submitted per continent.
	/// </summary>
	public void SendSubmitMonsterEssence(int Id)
	{
		SubmitMonsterEssenceCommandBody body = new SubmitMonsterEssenceCommandBody();
		body.continentId = Id;
		SendGenericCommand( body, ClientCommandName.SubmitMonsterEssence);
	}

	/// <summary>
	/// Applies the inventory changes first and then lists the accepted essences for the view. A
	/// slot of type None is removed by slot number. An Item slot has its count overwritten in place
	/// if it exists, or is added as a new slot if not. Slots of any other type, such as gear, are
	/// ignored here.
	/// </summary>
	public void ResponseSubmitMonsterEssence( SubmitMonsterEssenceResponseBody submitMonsterEssenceResponseBody )
	{
		List<MonsterBook> LPostMonsterBookData = new List<MonsterBook>();
		for ( int i = 0; i < submitMonsterEssenceResponseBody.changedInventorySlots.Length; i++)
        {
            PDInventorySlot slot = submitMonsterEssenceResponseBody.changedInventorySlots[i];
			if (slot.inventoryItemType == (int)InventoryItemType.None)
			{
				Config.instance.SelectedPlayCharacter.InventoryList.RemoveAll( a => a.SlotNo == slot.slotNo );
			}
			else if (slot.inventoryItemType == (int)InventoryItemType.Item)
			{
				InventorySlot invenSlot = Config.instance.SelectedPlayCharacter.InventoryList.Find( a => a.SlotNo == slot.slotNo );
                if (invenSlot != null)
                {
                    invenSlot.Count = slot.cm_count;
                }
                else
				{
					// Builds a new slot from the reply's cm_* fields when no local slot has this
					// slot number.
					Config.instance.SelectedPlayCharacter.InventoryList.Add( new InventorySlot { SlotNo = slot.slotNo, SlotItemType = slot.inventoryItemType, SlotItem = new HeroItem { ItemId = slot.cm_itemId, Owned = slot.cm_owned}, Count = slot.cm_count });
				}  

                //스킬 강화석 지급 시, 버튼 상태 갱신 로직.
				if ( slot.cm_itemId == 27001 || slot.cm_itemId == 27002)
				{
					_view.UpdateCharacterButton();
				}
			}
        }

		// Each submitted essence becomes a MonsterBook holding its monster character id and count.
		// An empty submittedMonsterEssences array gives the view an empty array.
		for ( int i = 0; i < submitMonsterEssenceResponseBody.submittedMonsterEssences.Length; i++)
		{
			LPostMonsterBookData.Add( new MonsterBook(submitMonsterEssenceResponseBody.submittedMonsterEssences[i].monsterCharacterId,submitMonsterEssenceResponseBody.submittedMonsterEssences[i].count));
		}

		_view.UpdateSubmitMonsterEssence( LPostMonsterBookData.ToArray());
	}


	#region Mail

	public void SendMailList()
	{
		MailListCommandBody body = new MailListCommandBody();
		SendGenericCommand( body, ClientCommandName.MailList );
	}

	/// <summary>
	/// Builds the summary list. Each PostMail gets its position in the reply as its index and the
	/// mail Guid as a string. Entries built here carry an empty attachment list; attachments are
	/// filled in only by ResponseMailInfo. bNotReadMail becomes true if at least one mail is
	/// neither opened nor received, so a mail that was received without being opened does not count
	/// as unread.
	/// </summary>
	public void ResponseMailList( MailListResponseBody mailListResponseBody )
	{
		List<PostMail> mailList = new List<PostMail>();

		bool bNotReadMail = false;
		

		for (int i = 0; i < mailListResponseBody.mails.Length; i++)
		{
			PDMail pdMail = mailListResponseBody.mails[i];

			List<MailAttach> mailAttachList = new List<MailAttach>();
			
			PostMail mail = new PostMail( i,
				(pdMail.id).ToString(),
				pdMail.opened,
				pdMail.received,
				pdMail.titleType,
				pdMail.title,
				pdMail.titleTextArgs,
				pdMail.senderName,
				pdMail.contentType,
				pdMail.content,
				pdMail.contentTextArgs,
				pdMail.remainTime,
				pdMail.bonusDia,
				pdMail.ownDia,
				pdMail.ownGold,
				pdMail.magicPowder,
				mailAttachList);

			if( !pdMail.opened && !pdMail.received )
				bNotReadMail = true;
			
			mailList.Add(mail);
		}
		_view.UpdateMailList( mailList, bNotReadMail );
	}

	/// <summary>
	/// mailId must be a string that the Guid constructor can parse, such as the ids
	/// ResponseMailList stored with ToString(). A malformed string makes new Guid throw
	/// FormatException before anything is sent.
	/// </summary>
	public void SendMailInfo( string mailId )
	{
		Guid guid = new Guid(mailId);

		MailInfoCommandBody body = new MailInfoCommandBody();
		body.mailId = guid;
		SendGenericCommand( body, ClientCommandName.MailInfo );
	}

	/// <summary>
	/// Turns the full mail reply into one PostMail with index 0, this time with its attachments
	/// built.
	/// </summary>
	public void ResponseMailInfo( MailInfoResponseBody mailInfoResponseBody )
	{
		PDMail pdMail = mailInfoResponseBody.mail;
		List<MailAttach> mailAttachList = new List<MailAttach>();
		
		for (int i = 0; i < mailInfoResponseBody.mail.mailAttachments.Length; i++)
		{
			// Stays null for attachment types other than Eq and Item, and that null is still added
			// to the list, so consumers must allow null entries.
			MailAttach mailAttach = null;
			PDMailAttachment pdMailAttachment = mailInfoResponseBody.mail.mailAttachments[i];
			
			if(mailInfoResponseBody.mail.mailAttachments[i].type == (int)ItemType.Eq)
			{
				// The gear has no account gear id yet, so AccountHeroGearId is set to an empty
				// string. Only the stat, option and bless fields sent with the attachment are
				// copied.
				HeroGear gear = new HeroGear
				{ 
					AccountHeroGearId = string.Empty,
					GearId = pdMailAttachment.eq_gearId, 
					Grade = pdMailAttachment.eq_grade, 
					Owned = pdMailAttachment.eq_owned, 
					Identified = pdMailAttachment.eq_identified, 
					EnchantLevel = pdMailAttachment.eq_enchantLevel, 
					ElementalId = pdMailAttachment.eq_elemental,
					ElementalLevel = pdMailAttachment.eq_elementalLevel,
					SocketCount = pdMailAttachment.eq_socketCount,
					Strength = pdMailAttachment.eq_strength, 
					Agility = pdMailAttachment.eq_agility, 
					Stamina = pdMailAttachment.eq_stamina, 
					Intelligence = pdMailAttachment.eq_intelligence,
					MaxHp = pdMailAttachment.eq_maxHp, 
					MaxMp = pdMailAttachment.eq_maxMp, 
					PhysicalOffense = pdMailAttachment.eq_physicalOffense,
					MagicalOffense = pdMailAttachment.eq_magicalOffense,
					PhysicalDefense = pdMailAttachment.eq_physicalDefense,
					MagicalDefense = pdMailAttachment.eq_magicalDefense,
					Accuracy =pdMailAttachment.eq_accuracy,
					Dodge = pdMailAttachment.eq_dodge, 
					Critical = pdMailAttachment.eq_critical, 
					Block = pdMailAttachment.eq_block,
					AttackSpeed = pdMailAttachment.eq_attackSpeed, 
					MoveSpeed = pdMailAttachment.eq_moveSpeed, 
					PhysicalOffenseAmp = pdMailAttachment.eq_physicalOffenseAmp,
					MagicalOffenseAmp = pdMailAttachment.eq_magicalOffenseAmp,
					PhysicalDefenseAmp = pdMailAttachment.eq_physicalDefenseAmp,
					MagicalDefenseAmp = pdMailAttachment.eq_magicalDefenseAmp,
					HpAmp = pdMailAttachment.eq_hpAmp, 
					OptStrength = pdMailAttachment.eq_opt_strength, 
					OptAgility = pdMailAttachment.eq_opt_agility, 
					OptIntelligence = pdMailAttachment.eq_opt_intelligence,
					OptStamina = pdMailAttachment.eq_opt_stamina, 
					OptMaxHp = pdMailAttachment.eq_opt_maxHp, 
					OptMaxMp = pdMailAttachment.eq_opt_maxMp, 
					OptPhysicalOffense = pdMailAttachment.eq_opt_physicalOffense,
					OptMagicalOffense = pdMailAttachment.eq_opt_magicalOffense,
					OptPhysicalDefense = pdMailAttachment.eq_opt_physicalDefense,
					OptMagicalDefense = pdMailAttachment.eq_opt_magicalDefense,
					OptAccuracy = pdMailAttachment.eq_opt_accuracy,
					OptDodge = pdMailAttachment.eq_opt_dodge, 
					OptCritical = pdMailAttachment.eq_opt_critical, 
					OptBlock = pdMailAttachment.eq_opt_block,
					OptAttackSpeed = pdMailAttachment.eq_opt_attackSpeed, 
					OptMoveSpeed = pdMailAttachment.eq_opt_moveSpeed, 
					OptPhysicalOffenseAmp = pdMailAttachment.eq_opt_physicalOffenseAmp,
					OptMagicalOffenseAmp = pdMailAttachment.eq_opt_magicalOffenseAmp,
					OptHpAmp = pdMailAttachment.eq_opt_hpAmp, 
					OptMpAmp = pdMailAttachment.eq_opt_mpAmp, 
					OptHpPerSecond = pdMailAttachment.eq_opt_hpPerSecond,
					OptMpPerSecond = pdMailAttachment.eq_opt_mpPerSecond, 
					OptHpPerHit = pdMailAttachment.eq_opt_hpPerHit, 
					OptMpPerHit = pdMailAttachment.eq_opt_mpPerHit, 
					OptAddDamage = pdMailAttachment.eq_opt_addDamage,
					OptDamageReduction = pdMailAttachment.eq_opt_damageReduction, 
					OptDamageReflex = pdMailAttachment.eq_opt_damageReflex, 
					OptAllStat = pdMailAttachment.eq_opt_allStat,
					OptPhysicalDefenseAmp = pdMailAttachment.eq_opt_physicalDefenseAmp,
					OptMagicalDefenseAmp = pdMailAttachment.eq_opt_magicalDefenseAmp,
					BlessStrength = pdMailAttachment.eq_bless_strength,
					BlessAgility = pdMailAttachment.eq_bless_agility,
					BlessIntelligence = pdMailAttachment.eq_bless_intelligence,
					BlessStamina = pdMailAttachment.eq_bless_stamina,
					BlessCritical = pdMailAttachment.eq_bless_critical
				};
				// A gear attachment always counts as 1; item attachments take their count from
				// cm_count.
				mailAttach = new MailAttach(mailInfoResponseBody.mail.mailAttachments[i].type,gear,1);
			}
			else if (mailInfoResponseBody.mail.mailAttachments[i].type == (int)ItemType.Item)
			{
				HeroItem heroItem = new HeroItem {ItemId = pdMailAttachment.cm_itemId, Owned = pdMailAttachment.cm_owned};
				mailAttach = new MailAttach(mailInfoResponseBody.mail.mailAttachments[i].type,heroItem,pdMailAttachment.cm_count);
			}
			mailAttachList.Add(mailAttach);
		}
		
		var mailInfo = new PostMail( 0,
			(pdMail.id).ToString(),
			pdMail.opened,
			pdMail.received,
			pdMail.titleType,
			pdMail.title,
			pdMail.titleTextArgs,
			pdMail.senderName,
			pdMail.contentType,
			pdMail.content,
			pdMail.contentTextArgs,
			pdMail.remainTime,
			pdMail.bonusDia,
			pdMail.ownDia,
			pdMail.ownGold,
			pdMail.magicPowder,
			mailAttachList);

		_view.UpdateMailInfo( mailInfo );
	}

	/// <summary>
	/// Each string is parsed to a Guid in order. One malformed id throws, and then no command is
	/// sent for any of them.
	/// </summary>
	public void SendReceiveMail( string[] mailId )
	{
		Guid[] idList = new Guid[mailId.Length];
		
		for (int i = 0; i < idList.Length; i++)
		{
			idList[i] = new Guid(mailId[i]);
		}

		MailReceiveCommandBody body = new MailReceiveCommandBody();
		body.mailIds = idList;
		SendGenericCommand( body, ClientCommandName.MailReceive );
	}

	/// <summary>
	/// Gear is built from accountHeroGears before the slots are walked, because each Eq slot finds
	/// its HeroGear in addHeroGear by matching AccountHeroGearId to eq_accountHeroGearId. Every
	/// changed slot replaces any local slot with the same number rather than being edited in place.
	/// Gold and diamond totals are only overwritten when the reply value is above 0, so a reply of
	/// 0 leaves the old total. The received mail ids are passed to the view as strings.
	/// </summary>
	public void ResponseReceiveMail( MailReceiveResponseBody mailReceiveResponseBody )
	{
		List<string> removedMailListId = new List<string>();
		List<HeroGear> addHeroGear = new List<HeroGear>();
		for ( int i = 0; i < mailReceiveResponseBody.accountHeroGears.Length; i++)
        {
            PDAccountHeroGearEx gear = mailReceiveResponseBody.accountHeroGears[i];
 
 			HeroGear addHeroGears = MakeHeroGear( gear );
		
			addHeroGear.Add(addHeroGears);
        }

		for ( int i = 0; i < mailReceiveResponseBody.changedInventorySlots.Length; i++)
        {
            PDInventorySlot slot = mailReceiveResponseBody.changedInventorySlots[i];
			if (slot.inventoryItemType == (int)InventoryItemType.None)
			{
				Config.instance.SelectedPlayCharacter.InventoryList.RemoveAll( a => a.SlotNo == slot.slotNo );
			}
			else if (slot.inventoryItemType == (int)InventoryItemType.Eq)
			{
				// Returns null when no gear in the reply has this id. The null would then be
				// stored in the slot, and reading RequiredHeroLevel below would throw.
				HeroGear heroGear = addHeroGear.Find( a => a.AccountHeroGearId == slot.eq_accountHeroGearId.ToString() ); 

                //기어 축약창에 기어 업데이트
                InventorySlot inventorySlot = Config.instance.SelectedPlayCharacter.InventoryList.Find( a => a.SlotNo == slot.slotNo );
                if (inventorySlot != null)
                {
                    Config.instance.SelectedPlayCharacter.InventoryList.Remove(inventorySlot);
                }
                inventorySlot = new InventorySlot { SlotNo = slot.slotNo, SlotItemType = (int)InventoryItemType.Eq, SlotItem = heroGear, Count = 1};
                Config.instance.SelectedPlayCharacter.InventoryList.Add( inventorySlot );
				
				// Gear is still stored in the inventory when the character's level is too low, but
				// it is only added to GearInventorySlotList once RequiredHeroLevel is at or below
				// the character level. For example, level-30 gear for a level-25 character is not
				// added.
				if ( heroGear.RequiredHeroLevel <= Config.instance.SelectedPlayCharacter.Level )
				{
					GearInventorySlotList.Add(inventorySlot);
				}
			}
			else if (slot.inventoryItemType == (int)InventoryItemType.Item)
			{
				InventorySlot invenSlot = Config.instance.SelectedPlayCharacter.InventoryList.Find( a => a.SlotNo == slot.slotNo );

                //아이템 축약창에 아이템 업데이트 
                if (invenSlot != null)
                {
                    Config.instance.SelectedPlayCharacter.InventoryList.Remove(invenSlot);
                }
                invenSlot = new InventorySlot { SlotNo = slot.slotNo, SlotItemType = slot.inventoryItemType, SlotItem = new HeroItem { ItemId = slot.cm_itemId, Owned = slot.cm_owned}, Count = slot.cm_count };
				Config.instance.SelectedPlayCharacter.InventoryList.Add( invenSlot );
				
				
				// The slot was just built with a HeroItem, so this cast yields that item.
				HeroItem invenHeroItem = invenSlot.SlotItem as HeroItem;
				// Items whose type IsItemUsePopup accepts are also queued in
				// MarbleInventorySlotList.
				if ( IsItemUsePopup(invenHeroItem.Item.ItemType) )
				{
					MarbleInventorySlotList.Add(invenSlot);
				}
				// Only a slot holding the current manual or automatic HP potion triggers
				// SetHpPotionSlot, which passes both potion ids again.
				if(invenSlot.SlotItemId == Config.instance.SelectedPlayCharacter.ManualHpPotionId ||
					invenSlot.SlotItemId == Config.instance.SelectedPlayCharacter.AutomaticHpPotionId ) //물약이 초기화 되어있을 경우 재적용.
				{
					_view.SetHpPotionSlot(Config.instance.SelectedPlayCharacter.AutomaticHpPotionId,Config.instance.SelectedPlayCharacter.ManualHpPotionId);
				}
				
                //스킬 강화석 지급 시, 버튼 상태 갱신 로직.
                if ( invenHeroItem.ItemId == 27001 || invenHeroItem.ItemId == 27002)
                {
                    _view.UpdateCharacterButton();
                }
            }
        }

		// A zero or negative value means no change here, so the check keeps a 0 from wiping the
		// stored gold.
		if ( mailReceiveResponseBody.ownGold > 0 )
		{
			Config.instance.SelectedPlayCharacter.OwnGold = mailReceiveResponseBody.ownGold;
		}

		if ( mailReceiveResponseBody.owndia > 0 )
		{
			Config.instance.SelectedPlayCharacter.OwnDia = mailReceiveResponseBody.owndia;
		}
		
		// dia goes through SetDia, while owndia is assigned straight to OwnDia; the two fields are
		// handled separately.
		if ( mailReceiveResponseBody.dia > 0 )
		{
			Config.instance.SelectedPlayCharacter.SetDia( mailReceiveResponseBody.dia );
		}
		
		for (int i = 0; i < mailReceiveResponseBody.receiveMailIds.Length; i++)
		{
			removedMailListId.Add((mailReceiveResponseBody.receiveMailIds[i]).ToString());
		}
		
		_view.UpdateMailReceived( removedMailListId.ToArray() );
	}

	/// <summary>
	/// Parses ids the same way as SendReceiveMail, and a bad id throws before the command is sent.
	/// </summary>
	public void SendDeleteMail( string[] mailId )
	{
		Guid[] idList = new Guid[mailId.Length];
		
		for (int i = 0; i < idList.Length; i++)
		{
			idList[i] = new Guid(mailId[i]);
		}

		MailDeleteCommandBody body = new MailDeleteCommandBody();
		body.mailIds = idList;
		SendGenericCommand( body, ClientCommandName.MailDelete );
	}

	/// <summary>
	/// Takes no body, so the view must already know which mails were deleted.
	/// </summary>
	public void ResponseDeleteMail()
	{
		
		_view.UpdateMailDeleted();
	}

	#endregion
	
	/// <summary>
	/// Events for any quest other than the character's current main quest are ignored. A match
	/// marks the objective done and refreshes the main quest display.
	/// </summary>
	public void EventMainQuestObjectiveCompleted( int nQuestId )
	{
		if (  Config.instance.SelectedPlayCharacter.MainQuestId == nQuestId )
		{
			Config.instance.SelectedPlayCharacter.MainQuest.ObjectiveCompleted = true;
			_view.OnUpdateMainQuest();
		}		
	}

	/// <summary>
	/// The current battle power is saved before the command is sent, so it holds the value from
	/// before the quest reward. MainQuestId is cast to int for the command body.
	/// </summary>
	public void SendCompleteMainQuest()
	{
        _view.SaveCurrentBattlePower();
		Debug.Log("현재 메인 퀘스트 Id : " + Config.instance.SelectedPlayCharacter.MainQuestId);
		CompleteMainQuestCommandBody body = new CompleteMainQuestCommandBody();
		body.mainQuestId = (int) Config.instance.SelectedPlayCharacter.MainQuestId;
		SendGenericCommand( body, ClientCommandName.CompleteMainQuest );
	}
	
	/// <summary>
	/// Reads and writes the m_bChapterComplete field directly, with no checks and no view refresh.
	/// </summary>
	public bool ChapterComplete
    {
        get { return m_bChapterComplete; }
        set { m_bChapterComplete = value; }
    }
}

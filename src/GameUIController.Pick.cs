/*
 * Handles the client side of request and response pairs for exchange shops, costume, item and pet
 * draws, draw-warehouse withdrawal and arrangement, and friend lists. Each Send method builds a
 * command body and passes it to SendGenericCommand. Several Send methods first store request
 * values in fields (m_nExcProductId, m_nPickMethod, m_nTmpSlotNo, m_nTmpCnt, _petPickMethod,
 * _petSlotNum, m_sFriendName), and the matching Response method reads them back. The Response
 * methods write server results into the selected character in Config.instance: currencies,
 * InventoryList, PickProductList and the pet slot lists. They then call the _view update for that
 * reply. A Response therefore depends on its own Send having run last, because a second Send
 * before the reply overwrites the stored value.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Diagnostics;
using LitJson;
using Debug = UnityEngine.Debug;
using Random = UnityEngine.Random;

using ClientCommon;
using Object = UnityEngine.Object;
using ClientCommon.CommandBody;

public partial class GameUIController
{
	/// <summary>
	/// Applies a successful exchange. It sets magic powder, merges each changed inventory slot,
	/// updates the exchanged count of the product whose id is in m_nExcProductId, shows a toast and
	/// passes the reply date to the view. A null product means the server call failed; the view
	/// then gets an empty date together with responseCode.
	/// </summary>
	public void ResponseMagicPowderExchangeProductBuy(ClientCommon.CommandBody.MagicPowderExchangeProductBuyResponseBody product, int responseCode = -1)
	{
		if (product != null)
		{
			// 마가루 변경
			Config.instance.SelectedPlayCharacter.MagicPowder = product.magicPowder;
			
			// 변경된 슬롯정보 재설정
			for (int i = 0; i < product.changedInventorySlots.Length; i++)
			{
				// The gear branch does not use this lookup. It always appends a new one-count slot
				// whose gear is built from the reply's single accountHeroGear field.
				InventorySlot slot = Config.instance.SelectedPlayCharacter.InventoryList.Find(a => a.SlotNo == product.changedInventorySlots[i].slotNo);
				if (product.changedInventorySlots[i].inventoryItemType == (int)InventoryItemType.Gear)
				{
					HeroGear hg = MakeHeroGear(product.accountHeroGear);
					InventorySlot newslot = new InventorySlot{ SlotNo = product.changedInventorySlots[i].slotNo, SlotItemType = (int)InventoryItemType.Gear, SlotItem = hg, Count = 1 };
					Config.instance.SelectedPlayCharacter.InventoryList.Add(newslot);
				}
				else if (product.changedInventorySlots[i].inventoryItemType == (int)InventoryItemType.Item)
				{
					// A slot number not yet held becomes a new item slot with the reply's id,
					// owned flag and count. An existing slot holding the same item id takes the
					// reply's count as its new total, not as an increment. For example, a count of
					// 3 with a reply count of 5 becomes 5.
					if (slot == null)
					{
						slot = new InventorySlot 
						{ 
							SlotNo = product.changedInventorySlots[i].slotNo, SlotItemType = product.changedInventorySlots[i].inventoryItemType
							, SlotItem = new HeroItem{ ItemId = product.changedInventorySlots[i].cm_itemId, Owned = product.changedInventorySlots[i].cm_owned } 
							, Count = product.changedInventorySlots[i].cm_count 
						};
						Config.instance.SelectedPlayCharacter.InventoryList.Add(slot);
					}
					else if (slot.SlotItemType == product.changedInventorySlots[i].inventoryItemType && ((HeroItem)slot.SlotItem).ItemId == product.changedInventorySlots[i].cm_itemId)
					{
						slot.Count = product.changedInventorySlots[i].cm_count;
					}

					// Runs for any item slot found or created. If IsItemUsePopup accepts the item
					// type, the slot goes into MarbleInventorySlotList. If the item is the manual
					// or automatic HP potion, the view's potion slot is refreshed.
					HeroItem item = slot.SlotItem as HeroItem;
					if (IsItemUsePopup(item.Item.ItemType))
					{
						MarbleInventorySlotList.Add(slot);
					}
					if (slot.SlotItemId == Config.instance.SelectedPlayCharacter.ManualHpPotionId
						|| slot.SlotItemId == Config.instance.SelectedPlayCharacter.AutomaticHpPotionId)
					{
						_view.SetHpPotionSlot(Config.instance.SelectedPlayCharacter.AutomaticHpPotionId, Config.instance.SelectedPlayCharacter.ManualHpPotionId);
					}
				}
			}
			
			// 교환 품목정보 갱신
			MagicPowderExchangeProduct magicPowderProduct = Config.instance.MagicPowderExchangeProductList.Find(a => a.ProductId == m_nExcProductId);
			// The product is the one whose id the send stored. Its exchanged count is changed
			// locally through UpdateExchangedCount rather than read from the reply.
			magicPowderProduct.UpdateExchangedCount();
			
			string itemName = string.Empty;
			int itemCount = 1;
			// Type 1 products are gear, so the toast names the gear through the A03_TXT_273 format
			// and keeps the count at 1. Any other type names the item and uses the product's
			// ItemCount. Both are then passed as name and count to the A21_TXT_008 format.
			if (magicPowderProduct.Type == 1)
			{
				itemName = Config.instance.GearList.Find(a => a.GearId == magicPowderProduct.GearId).Name;
				itemName = string.Format(Config.instance.Dic["A03_TXT_273"], itemName);
			}
			else
			{
				itemName = Config.instance.ItemList.Find(a => a.ItemId == magicPowderProduct.ItemId).Name;
				itemCount = magicPowderProduct.ItemCount;
			}
			_view.DisplayToastMessage(string.Format(Config.instance.Dic["A21_TXT_008"], itemName, itemCount), 0, ToastPosition.Center);
			// The reply date goes to the view as a string. The failure branch below passes an
			// empty string in its place.
			_view.UpdateMagicPowderExchangeProductBuyCount(m_nExcProductId, product.date.ToString(), responseCode);
		}
		else	// 서버 응답 실패
		{
			_view.UpdateMagicPowderExchangeProductBuyCount(m_nExcProductId, string.Empty, responseCode);
		}
	}
	
	// 재획 교환 품목 구매 수량 조회
	public void SendPickPointExchangeProductBuyCountList()
	{
		ClientCommon.CommandBody.PickPointExchangeProductBuyCountListCommandBody body = new ClientCommon.CommandBody.PickPointExchangeProductBuyCountListCommandBody();
		// The two trailing flags are the same, true and false, for every send in this file.
		SendGenericCommand(body, ClientCommon.ClientCommandName.PickPointExchangeProductBuyCountList, true, false);
	}
	
	/// <summary>
	/// Rebuilds all exchanged counts. Every product is first reset to 0 so that products missing
	/// from the reply read as never bought. Then each productId in buyCounts receives its count.
	/// For example, products A, B, C with a reply of {B:2} end as 0, 2, 0.
	/// </summary>
	public void ResponsePickPointExchangeProductBuyCountList(ClientCommon.CommandBody.PickPointExchangeProductBuyCountListResponseBody productList)
	{
		// 기존 카운트 초기화
		for (int i = 0; i < Config.instance.PickPointExchangeProductList.Count; ++i)
		{
			Config.instance.PickPointExchangeProductList[i].SetExchangedCount(0);	
		}
		
		for (int i = 0; i < productList.buyCounts.Length; ++i)
		{
			Config.instance.PickPointExchangeProductList.Find(a => a.ProductId == productList.buyCounts[i].productId).SetExchangedCount(productList.buyCounts[i].count);	
		}
		
		_view.UpdatePickPointExchangeProductBuyCountList(productList);
	}
	
	public void SendPickPointExchangeProductBuy(int productId)
	{
		// Stores the id for ResponsePickPointExchangeProductBuy, which reports the purchase to the
		// view under m_nExcProductId.
		m_nExcProductId = productId;
	    ClientCommon.CommandBody.PickPointExchangeProductBuyCommandBody body = new ClientCommon.CommandBody.PickPointExchangeProductBuyCommandBody();
	    body.productId = productId;
	    SendGenericCommand(body, ClientCommon.ClientCommandName.PickPointExchangeProductBuy, true, false);
	}
	
    /// <summary>
    /// Uses the same slot merge as the magic powder exchange, but sets PickPoint instead. It has no
    /// HP potion refresh and no toast, and it does not touch the product's exchanged count.
    /// </summary>
    public void ResponsePickPointExchangeProductBuy(ClientCommon.CommandBody.PickPointExchangeProductBuyResponseBody product, int responseCode = -1)
    {
		if (product != null)
		{
			// 재획 변경
			Config.instance.SelectedPlayCharacter.PickPoint = product.pickPoint;
			
			// 변경된 슬롯정보 재설정
			for (int i = 0; i < product.changedInventorySlots.Length; i++)
			{
				InventorySlot slot = Config.instance.SelectedPlayCharacter.InventoryList.Find(a => a.SlotNo == product.changedInventorySlots[i].slotNo);
				if (product.changedInventorySlots[i].inventoryItemType == (int)InventoryItemType.Gear)
				{
					HeroGear hg = MakeHeroGear(product.accountHeroGear);
					InventorySlot newslot = new InventorySlot{ SlotNo = product.changedInventorySlots[i].slotNo, SlotItemType = (int)InventoryItemType.Gear, SlotItem = hg, Count = 1 };
					Config.instance.SelectedPlayCharacter.InventoryList.Add(newslot);
				}
				else if (product.changedInventorySlots[i].inventoryItemType == (int)InventoryItemType.Item)
				{
					if (slot == null)
					{
						slot = new InventorySlot 
						{ 
							SlotNo = product.changedInventorySlots[i].slotNo, SlotItemType = product.changedInventorySlots[i].inventoryItemType
							, SlotItem = new HeroItem{ ItemId = product.changedInventorySlots[i].cm_itemId, Owned = product.changedInventorySlots[i].cm_owned } 
							, Count = product.changedInventorySlots[i].cm_count 
						};
						Config.instance.SelectedPlayCharacter.InventoryList.Add(slot);
					}
					else if (slot.SlotItemType == product.changedInventorySlots[i].inventoryItemType && ((HeroItem)slot.SlotItem).ItemId == product.changedInventorySlots[i].cm_itemId)
					{
						slot.Count = product.changedInventorySlots[i].cm_count;
					}

					HeroItem item = slot.SlotItem as HeroItem;
					if (IsItemUsePopup(item.Item.ItemType))
					{
						MarbleInventorySlotList.Add(slot);
					}
				}
			}
			
			_view.UpdatePickPointExchangeProductBuy(m_nExcProductId, product.date.ToString(), responseCode);
		}
		else	// 서버 응답 실패
		{
			_view.UpdatePickPointExchangeProductBuy(m_nExcProductId, string.Empty, responseCode);
		}
	}
	
	// 코스튬 픽 시작
	public void SendPickCostume()
	{
		ClientCommon.CommandBody.PickCostumeCommandBody body = new ClientCommon.CommandBody.PickCostumeCommandBody();
		SendGenericCommand(body, ClientCommon.ClientCommandName.PickCostume, true, false);
	}
	
	/// <summary>
	/// The diamond balance is taken directly from the reply rather than computed from a cost. The
	/// draw warehouse slot is merged before the view sees the reply.
	/// </summary>
	public void ResponsePickCostume(ClientCommon.CommandBody.PickCostumeResponseBody body)
	{
		Config.instance.SelectedPlayCharacter.SetDia(body.dia);
		InventorySlot slot = Config.instance.SelectedPlayCharacter.PickProductList.Find(a => a.SlotNo == body.addedPickWarehouseSlot.slotNo);
		// The drawn costume stacks onto the draw-warehouse slot that the reply names, taking the
		// reply's count, or is added as a new entry with that slot number.
		if (slot != null)
			slot.Count = body.addedPickWarehouseSlot.cm_count;
		else
			Config.instance.SelectedPlayCharacter.PickProductList.Add(new InventorySlot{ SlotNo = body.addedPickWarehouseSlot.slotNo
																					, SlotItemType = body.addedPickWarehouseSlot.pickWarehouseItemType
																					, SlotItem = new HeroItem{ ItemId = body.addedPickWarehouseSlot.cm_itemId, Owned = body.addedPickWarehouseSlot.cm_owned }
																					, Count = body.addedPickWarehouseSlot.cm_count });
		_view.UpdatePickCostume(body);
	}
	
	// 코스튬 열 개 선택
	public void SendPickTenCostume()
	{
		ClientCommon.CommandBody.PickTenCostumeCommandBody body = new ClientCommon.CommandBody.PickTenCostumeCommandBody();
		SendGenericCommand(body, ClientCommon.ClientCommandName.PickTenCostume, true, false);
	}
	
	/// <summary>
	/// Ten-draw version of the costume pick. A null body changes nothing and does not call the
	/// view.
	/// </summary>
	public void ResponsePickTenCostume(ClientCommon.CommandBody.PickTenCostumeResponseBody body)
	{
		if (body != null)
		{
			Config.instance.SelectedPlayCharacter.SetDia(body.dia);
			// Each drawn costume, in reply order, stacks onto the warehouse slot that the reply
			// names, taking the reply's count, or becomes a new entry there.
			for (int i = 0; i < body.addedPickWarehouseSlots.Length; ++i)
			{
				InventorySlot slot = Config.instance.SelectedPlayCharacter.PickProductList.Find(a => a.SlotNo == body.addedPickWarehouseSlots[i].slotNo);
				if (slot != null)
					slot.Count = body.addedPickWarehouseSlots[i].cm_count;
				else
					Config.instance.SelectedPlayCharacter.PickProductList.Add(new InventorySlot{ SlotNo = body.addedPickWarehouseSlots[i].slotNo
																									, SlotItemType = body.addedPickWarehouseSlots[i].pickWarehouseItemType
																									, SlotItem = new HeroItem{ ItemId = body.addedPickWarehouseSlots[i].cm_itemId, Owned = body.addedPickWarehouseSlots[i].cm_owned }
																									, Count = body.addedPickWarehouseSlots[i].cm_count });
			
			}
			// The view receives the whole reply only after every slot has been merged.
			_view.UpdatePickTenCostume(body);
		}
	}
	
	// 재획
	public void SendPickProduct(int pickMethod, int categoryId)
	{
	    // Stored because ResponsePickProduct decides what the draw consumed from m_nPickMethod.
	    m_nPickMethod = pickMethod;
	    ClientCommon.CommandBody.PickProductCommandBody body = new ClientCommon.CommandBody.PickProductCommandBody();
		body.pickMethod = pickMethod;
		body.pickCategoryId = categoryId;
	    SendGenericCommand(body, ClientCommon.ClientCommandName.PickProduct, true, false);
	}
	
    public void ResponsePickProduct(ClientCommon.CommandBody.PickProductResponseBody product, int responseCode = -1)
    {
		if (product != null)
		{
			// Diamond draws take both diamonds and pick points from the reply, and ticket draws
			// reset the free-draw duration to 0. Magic-powder draws use up one unit of the
			// inventory item with id 21001 and remove its slot when the last unit goes. For
			// example, a count of 3 becomes 2, and a count of 1 removes the slot.
			if (m_nPickMethod == (int)Enums.PickMethod.Dia)
			{
				Config.instance.SelectedPlayCharacter.SetDia(product.dia);
				Config.instance.SelectedPlayCharacter.PickPoint = product.pickPoint;
			}
			else if (m_nPickMethod == (int)Enums.PickMethod.Ticket)
			{
				Config.instance.SelectedPlayCharacter.SetFreeItemPickDuration(0.0f);
			}
			else if (m_nPickMethod == (int)Enums.PickMethod.MagicPowder)
			{
				// Uses the first HeroItem slot with that id. The decrement is done locally, with
				// no count read from the reply.
				InventorySlot slot = Config.instance.SelectedPlayCharacter.InventoryList.Find(a => a.SlotItem is HeroItem && ((HeroItem)a.SlotItem).ItemId == 21001);
				if (slot.Count > 1)
				{
					--slot.Count;
				}
				else
				{
					Config.instance.SelectedPlayCharacter.InventoryList.Remove(slot);
				}
				
			}
			InventorySlot cSlot = Config.instance.SelectedPlayCharacter.PickProductList.Find(a => a.SlotNo == product.addedPickWarehouseSlot.slotNo);		// 슬롯에 이미 아이템 있을 수 있음
			// A gear result always appends a new one-count slot built from addedGear and ignores
			// cSlot. Other results either overwrite the found slot's count with the reply's total
			// or add a new item slot.
			if (product.addedPickWarehouseSlot.pickWarehouseItemType == (int)Enums.PickWarehouseItemType.Gear)
			{
				HeroGear hg = MakeHeroGear(product.addedGear);
				InventorySlot newslot = new InventorySlot{ SlotNo = product.addedPickWarehouseSlot.slotNo, SlotItemType = (int)Enums.PickWarehouseItemType.Gear, SlotItem = hg, Count = 1 };
				Config.instance.SelectedPlayCharacter.PickProductList.Add(newslot);
			}
			else if (cSlot != null)
			{
				cSlot.Count = product.addedPickWarehouseSlot.cm_count;
			}
			else
			{
				Config.instance.SelectedPlayCharacter.PickProductList.Add(new InventorySlot{ SlotNo = product.addedPickWarehouseSlot.slotNo
																							, SlotItemType = product.addedPickWarehouseSlot.pickWarehouseItemType
																							, SlotItem = new HeroItem{ ItemId = product.addedPickWarehouseSlot.cm_itemId, Owned = product.addedPickWarehouseSlot.cm_owned }
																							, Count = product.addedPickWarehouseSlot.cm_count });
			}
			// On success the view gets 0 as the code, whatever responseCode held. On failure it
			// gets null together with responseCode.
			_view.UpdatePickProduct(product, 0);
		}
		else
		{
			_view.UpdatePickProduct(null, responseCode);
		}
    }
    
	// 재획 열 개 선택
	public void SendPickTenProduct(int categoryId)
	{
		ClientCommon.CommandBody.PickTenProductCommandBody body = new ClientCommon.CommandBody.PickTenProductCommandBody();
		body.categoryId = categoryId;
	    SendGenericCommand(body, ClientCommon.ClientCommandName.PickTenProduct, true, false);
	}
    
    /// <summary>
    /// Sets diamonds and pick points from the reply, then merges each added warehouse slot in reply
    /// order.
    /// </summary>
    public void ResponsePickTenProduct(ClientCommon.CommandBody.PickTenProductResponseBody product, int responseCode = -1)
    {
		if (product != null)
		{
			Config.instance.SelectedPlayCharacter.SetDia(product.dia);
			Config.instance.SelectedPlayCharacter.PickPoint = product.pickPoint;
			// addedGears holds only the gear results, so nGearCnt walks it separately from the
			// slot index. For example, slot types Item, Gear, Item, Gear read addedGears[0] for
			// slot index 1 and addedGears[1] for slot index 3.
			int nGearCnt = 0;
			for (int i = 0; i < product.addedPickWarehouseSlots.Length; i++)
			{
				if (product.addedPickWarehouseSlots[i].pickWarehouseItemType == (int)Enums.PickWarehouseItemType.Gear)
				{
					HeroGear hg = MakeHeroGear(product.addedGears[nGearCnt]);
					InventorySlot newslot = new InventorySlot{ SlotNo = product.addedPickWarehouseSlots[i].slotNo, SlotItemType = (int)Enums.PickWarehouseItemType.Gear, SlotItem = hg, Count = 1 };
					Config.instance.SelectedPlayCharacter.PickProductList.Add(newslot);
					nGearCnt++;
				}
				else
				{
					InventorySlot slot = Config.instance.SelectedPlayCharacter.PickProductList.Find(a => a.SlotNo == product.addedPickWarehouseSlots[i].slotNo);
					if (slot != null)
						slot.Count = product.addedPickWarehouseSlots[i].cm_count;
					else
						Config.instance.SelectedPlayCharacter.PickProductList.Add(new InventorySlot{ SlotNo = product.addedPickWarehouseSlots[i].slotNo
																									, SlotItemType = product.addedPickWarehouseSlots[i].pickWarehouseItemType
																									, SlotItem = new HeroItem{ ItemId = product.addedPickWarehouseSlots[i].cm_itemId, Owned = product.addedPickWarehouseSlots[i].cm_owned }
																									, Count = product.addedPickWarehouseSlots[i].cm_count });
				}
			}
			// Here the view gets responseCode as passed in, unlike the single draw, which passes
			// 0.
			_view.UpdatePickTenProduct(product, responseCode);
		}
		else
		{
			_view.UpdatePickTenProduct(null, responseCode);
		}
    }
    
    // 재획 창고 아이템 회수
    public void SendPickWarehouseWithdrawItem(int itemCount, int nSlotNo)
    {
		UnityEngine.Debug.Log("SendPickWarehouseWithdrawItem");
	    ClientCommon.CommandBody.PickWarehouseWithdrawItemCommandBody body = new ClientCommon.CommandBody.PickWarehouseWithdrawItemCommandBody();
		body.withdrawPickWarehouseSlotNo = nSlotNo;
		body.withdrawCount = itemCount;
		// Stored for ResponsePickWarehouseWithdrawItem, which uses these values, not the reply, to
		// shrink or remove the warehouse slot.
		m_nTmpSlotNo = nSlotNo;
		m_nTmpCnt = itemCount;
	    SendGenericCommand(body, ClientCommon.ClientCommandName.PickWarehouseWithdrawItem, true, false);
    }
    
    public void ResponsePickWarehouseWithdrawItem(ClientCommon.CommandBody.PickWarehouseWithdrawItemResponseBody product, int responseCode = -1)
    {
		if (product != null)
		{
			InventorySlot slot = Config.instance.SelectedPlayCharacter.PickProductList.Find(a => a.SlotNo == m_nTmpSlotNo);
			// Gear slots are always removed whole. An item slot shrinks by the stored count,
			// unless it holds only one or the withdrawal takes all of it, in which case it is
			// removed. For example, 5 minus 2 leaves 3, while withdrawing 5 from 5 or 1 from 1
			// removes the slot.
			if (slot.SlotItemType == (int)Enums.PickWarehouseItemType.Gear)
			{
				Config.instance.SelectedPlayCharacter.PickProductList.Remove(slot);
			}
			else 
			{
				if (slot.Count > 1 && Config.instance.SelectedPlayCharacter.PickProductList.Find(a => a.SlotNo == m_nTmpSlotNo).Count != m_nTmpCnt)
				{
					Config.instance.SelectedPlayCharacter.PickProductList.Find(a => a.SlotNo == m_nTmpSlotNo).Count -= m_nTmpCnt;
				}
				else
				{
					Config.instance.SelectedPlayCharacter.PickProductList.Remove(slot);
				}
			}
			// The view is told about the warehouse slot before any inventory slot changes.
			_view.UpdatePickWarehouseSlot(m_nTmpSlotNo);
			// Each changed inventory slot either takes the reply's count or, if its slot number is
			// new, becomes a slot that shares the withdrawn entry's item object and type. The
			// variable slot still refers to the removed warehouse entry, so its item is still
			// reachable here.
			for (int i = 0; i < product.changedInventorySlots.Length; ++i)
			{
				int nSlotNo = product.changedInventorySlots[i].slotNo;
				if (Config.instance.SelectedPlayCharacter.InventoryList.Find(a => a.SlotNo == nSlotNo) == null)
				{
					Config.instance.SelectedPlayCharacter.InventoryList.Add(new InventorySlot{ SlotNo = nSlotNo, SlotItem = slot.SlotItem, SlotItemType = slot.SlotItemType, Count = product.changedInventorySlots[i].cm_count });
				}
				else
				{
					Config.instance.SelectedPlayCharacter.InventoryList.Find(a => a.SlotNo == nSlotNo).Count = product.changedInventorySlots[i].cm_count;
				}
				_view.UpdatePickWarehouseInvenSlot(nSlotNo);
			}
			// The HP potion slots are refreshed when the withdrawn item is the manual or automatic
			// potion.
			if (slot.SlotItemId == Config.instance.SelectedPlayCharacter.ManualHpPotionId
				|| slot.SlotItemId == Config.instance.SelectedPlayCharacter.AutomaticHpPotionId)
			{
				_view.SetHpPotionSlot(Config.instance.SelectedPlayCharacter.AutomaticHpPotionId, Config.instance.SelectedPlayCharacter.ManualHpPotionId);
			}
		}
		else
		{
			// Only the failure path calls UpdatePickWarehouseWithdrawItem. Success updates the
			// view slot by slot above.
			_view.UpdatePickWarehouseWithdrawItem(responseCode);
		}
    }
    
    // 창고 정리
    public void SendArrangePickWarehouse()
    {
	    ClientCommon.CommandBody.ArrangePickWarehouseCommandBody body = new ClientCommon.CommandBody.ArrangePickWarehouseCommandBody();
	    SendGenericCommand(body, ClientCommon.ClientCommandName.ArrangePickWarehouse, true, false); 
    }
    
    /// <summary>
    /// Replaces PickProductList with the server's arranged order. Item slots are rebuilt from the
    /// reply's id, owned flag and count. Gear slots reuse existing HeroGear objects, because only
    /// eq_accountHeroGearId is read from a gear entry.
    /// </summary>
    public void ResponseArrangePickWarehouse(ClientCommon.CommandBody.ArrangePickWarehouseResponseBody inven)
	{
		// The snapshot is taken before Clear so that the gear objects stay reachable, and only
		// entries with a slot number of 0 or above are kept. AccountHeroGearId is compared as a
		// string, so the reply id is converted with ToString.
		List<InventorySlot> slotList = Config.instance.SelectedPlayCharacter.PickProductList.FindAll(a => a.SlotNo > -1);
		Config.instance.SelectedPlayCharacter.PickProductList.Clear();
		for (int i = 0; i < inven.pickWarehouseSlots.Length; ++i)
		{
			if (inven.pickWarehouseSlots[i].pickWarehouseItemType == (int)Enums.PickWarehouseItemType.Gear)
			{
				HeroGear hg = slotList.Find(a => a.SlotItemType == (int)Enums.PickWarehouseItemType.Gear && ((HeroGear)a.SlotItem).AccountHeroGearId == inven.pickWarehouseSlots[i].eq_accountHeroGearId.ToString()).SlotItem as HeroGear;
				Config.instance.SelectedPlayCharacter.PickProductList.Add(new InventorySlot{ SlotNo = inven.pickWarehouseSlots[i].slotNo, SlotItemType = (int)Enums.PickWarehouseItemType.Gear, SlotItem = hg, Count = 1 });
			}
			else
			{
				Config.instance.SelectedPlayCharacter.PickProductList.Add(new InventorySlot{ SlotNo = inven.pickWarehouseSlots[i].slotNo, SlotItemType = inven.pickWarehouseSlots[i].pickWarehouseItemType
																							, SlotItem = new HeroItem{ ItemId = inven.pickWarehouseSlots[i].cm_itemId, Owned = inven.pickWarehouseSlots[i].cm_owned }
																							, Count = inven.pickWarehouseSlots[i].cm_count });
			}
		}
		
		_view.UpdatePickWarehouseSlotAll();
	}
	
	// 펫 인벤토리 정리
    public void SendArrangePetInventory()
    {
	    ClientCommon.CommandBody.ArrangePickPetWarehouseCommandBody body = new ClientCommon.CommandBody.ArrangePickPetWarehouseCommandBody();
	    SendGenericCommand(body, ClientCommon.ClientCommandName.ArrangePetInventory, true, false); 
    }

	/// <summary>
	/// Reorders the pet inventory. The reply lists pet ids in the new order, and each id matched in
	/// a copy of the old list is re-added with its array index as the slot number. Ids with no
	/// match are skipped, leaving that index empty. For example, a reply of [p7, p3] gives slot 0
	/// holding p7 and slot 1 holding p3.
	/// </summary>
	public void ResponseArrangePetInventory(ArrangePetInventoryResponseBody responseBody, int returnCode)
	{
		if (responseBody == null)
			return;

		// Copied first because the live list is cleared next. The copy keeps the HeroPet objects
		// for reuse.
		List<PetInventorySlot> oldPetSlot = new List<PetInventorySlot>(Config.instance.SelectedPlayCharacter.PetInventorySlotList);
		if (oldPetSlot == null)
			return;

		Config.instance.SelectedPlayCharacter.PetInventorySlotList.Clear();

		for (int i = 0; i < responseBody.petInventorySlots.Length; ++i)
		{
			PetInventorySlot matchSlot = oldPetSlot.Find(match => match.HeroPet.AccountHeroPetId == responseBody.petInventorySlots[i].ToString());
			if (matchSlot != null)
			{
				Config.instance.SelectedPlayCharacter.PetInventorySlotList.Add(new PetInventorySlot(i, matchSlot.HeroPet));
			}
		}

		_view.UpdateArrangePetInventory();
	}

	// 펫 픽 창고 정리
	public void SendArrangePickPetWarehouse()
	{
		ClientCommon.CommandBody.ArrangePickPetWarehouseCommandBody body = new ClientCommon.CommandBody.ArrangePickPetWarehouseCommandBody();
		SendGenericCommand(body, ClientCommon.ClientCommandName.ArrangePickPetWarehouse, true, false);
	}

	/// <summary>
	/// Applies the same reordering to the draw pet warehouse, with slot numbers again taken from
	/// the array index.
	/// </summary>
	public void ResponseArrangePickPetWarehouse(ArrangePickPetWarehouseResponseBody responseBody, int returnCode)
	{
		if (responseBody == null)
			return;

		List<PetInventorySlot> oldPetSlot = new List<PetInventorySlot>(Config.instance.SelectedPlayCharacter.PickPetWarehouseSlotList);
		Config.instance.SelectedPlayCharacter.PickPetWarehouseSlotList.Clear();
		for (int i = 0; i < responseBody.pickPetWarehouseSlots.Length; ++i)
		{
			PetInventorySlot matchSlot = oldPetSlot.Find(match => match.HeroPet.AccountHeroPetId == responseBody.pickPetWarehouseSlots[i].ToString());
			Config.instance.SelectedPlayCharacter.PickPetWarehouseSlotList.Add(new PetInventorySlot(i, matchSlot.HeroPet));
		}

		_view.UpdateArrangePickPetWarehouse();
	}

	// 펫 재획
	public void SendPickPet(int pickMethod, int categoryId)
	{
		ClientCommon.CommandBody.PickPetCommandBody body = new ClientCommon.CommandBody.PickPetCommandBody();
		body.pickMethod = pickMethod;
		body.pickCategoryId = categoryId;

		// Stored so that ResponsePickPet knows which resource the draw consumed.
		_petPickMethod = pickMethod;

		SendGenericCommand(body, ClientCommon.ClientCommandName.PickPet, true, false);
	}

	/// <summary>
	/// A null reply with return code 101 shows the A21_TXT_061 message, and other failures return
	/// silently. On success, the spent resource follows _petPickMethod, and the drawn pet goes into
	/// the draw pet warehouse at the slot number the reply gives.
	/// </summary>
	public void ResponsePickPet(PickPetResponseBody responseBody, int returnCode)
	{
		if (responseBody == null)
		{
			if (returnCode == 101)
				DisplayToastMessage(Config.instance.Dic["A21_TXT_061"]);
			return;
		}

		if (_petPickMethod == (int)Enums.PickMethod.Dia)
		{
			Config.instance.SelectedPlayCharacter.SetDia(responseBody.dia);
			Config.instance.SelectedPlayCharacter.PickPoint = responseBody.pickPoint;
		}
		else if (_petPickMethod == (int)Enums.PickMethod.Ticket)
		{
			// Ticket draws store the current server time, formatted with its UTC offset, in
			// FreePetPickTime before SetFreePetPickDuration runs.
			Config.instance.SelectedPlayCharacter.FreePetPickTime = Config.instance.GameConfig.GetCurrentServerTime().ToString("yyyy-MM-dd HH:mm:ss zzz");
			Config.instance.SelectedPlayCharacter.SetFreePetPickDuration();
		}
		else if (_petPickMethod == (int)Enums.PickMethod.MagicBall)
		{
			// Magic-ball draws use up one unit of the inventory item with id 33001 and remove the
			// slot when the last unit goes.
			InventorySlot slot = Config.instance.SelectedPlayCharacter.InventoryList.Find(match => match.SlotItem is HeroItem && ((HeroItem)match.SlotItem).ItemId == 33001);
			if (slot.Count > 1)
				--slot.Count;
			else
				Config.instance.SelectedPlayCharacter.InventoryList.Remove(slot);
		}
				
		// 결과 확인
		HeroPet pet = new HeroPet(Config.instance.SelectedPlayCharacter.CharacterAccountId,
				responseBody.addedPet.accountHeroPetId.ToString(), responseBody.addedPet.petId,
				responseBody.addedPet.level, responseBody.addedPet.owned,
				responseBody.addedPet.optDodge, responseBody.addedPet.optDamageReflection, responseBody.addedPet.optHPAmp, responseBody.addedPet.optHpPerHit,
				responseBody.addedPet.optAddDamage, responseBody.addedPet.optDamageReduction, responseBody.addedPet.optMaxHP,
				responseBody.addedPet.optAccuracy,
				responseBody.addedPet.optPhysicalOffenseAmp, responseBody.addedPet.optMagicalOffenseAmp, responseBody.addedPet.optPhysicalDefenseAmp, responseBody.addedPet.optMagicalDefenseAmp);

		// The pet id was passed to HeroPet as a string, the same form the arrange methods compare
		// against.
		Config.instance.SelectedPlayCharacter.PickPetWarehouseSlotList.Add(new PetInventorySlot(responseBody.addedPet.pickWarehouseSlotNo, pet));

		_view.UpdatePickPet(responseBody);
	}

	// 펫 열 개 재획
	public void SendPickTenPet()
	{
		ClientCommon.CommandBody.PickTenPetCommandBody body = new ClientCommon.CommandBody.PickTenPetCommandBody();
		SendGenericCommand(body, ClientCommon.ClientCommandName.PickTenPet, true, false);
	}

	/// <summary>
	/// Ten-pet draw. Diamonds and pick points are always set from the reply, with no branch on a
	/// pick method. Each added pet is built as in the single draw and appended in reply order.
	/// </summary>
	public void ResponsePickTenPet(PickTenPetResponseBody responseBody, int returnCode)
	{
		if (responseBody == null)
		{
			if (returnCode == 101)
				DisplayToastMessage(Config.instance.Dic["A21_TXT_061"]);
			return;
		}

		Config.instance.SelectedPlayCharacter.SetDia(responseBody.dia);
		Config.instance.SelectedPlayCharacter.PickPoint = responseBody.pickPoint;

		// 결과 확인
		for (int i = 0; i < responseBody.addedPets.Length; ++i)
		{
			HeroPet pet = new HeroPet(Config.instance.SelectedPlayCharacter.CharacterAccountId,
				responseBody.addedPets[i].accountHeroPetId.ToString(), responseBody.addedPets[i].petId,
				responseBody.addedPets[i].level, responseBody.addedPets[i].owned,
				responseBody.addedPets[i].optDodge, responseBody.addedPets[i].optDamageReflection,
				responseBody.addedPets[i].optHPAmp, responseBody.addedPets[i].optHpPerHit,
				responseBody.addedPets[i].optAddDamage, responseBody.addedPets[i].optDamageReduction, responseBody.addedPets[i].optMaxHP,
				responseBody.addedPets[i].optAccuracy,
				responseBody.addedPets[i].optPhysicalOffenseAmp, responseBody.addedPets[i].optMagicalOffenseAmp,
				responseBody.addedPets[i].optPhysicalDefenseAmp, responseBody.addedPets[i].optMagicalDefenseAmp);

			Config.instance.SelectedPlayCharacter.PickPetWarehouseSlotList.Add(new PetInventorySlot(responseBody.addedPets[i].pickWarehouseSlotNo, pet));
		}

		_view.UpdatePickTenPet(responseBody);
	}
	
	// 펫 픽 창고 아이템 회수
	public void SendPickPetWarehouseWithdraw(int slotNum)
	{
		ClientCommon.CommandBody.PickPetWarehouseWithdrawCommandBody body = new ClientCommon.CommandBody.PickPetWarehouseWithdrawCommandBody();
		body.withdrawPickWarehouseSlotNo = slotNum;
		// _petSlotNum is read by the response to find the warehouse entry to move.
		_petSlotNum = slotNum;

		SendGenericCommand(body, ClientCommon.ClientCommandName.PickPetWarehouseWithdraw, true, false);
	}

	/// <summary>
	/// A null reply reports failure to the view. Otherwise, the pet at the stored slot moves from
	/// the draw warehouse to the pet inventory at petInventorySlotsNo, keeping the same HeroPet
	/// object. If no entry has that slot number, both lists stay as they are, but the view is still
	/// told about success.
	/// </summary>
	public void ResponsePickPetWarehouseWithdraw(PickPetWarehouseWithdrawResponseBody responseBody, int returnCode)
	{
		if (responseBody == null)
		{
			_view.UpdatePickPetWarehouseWithdraw(false);
			return;
		}

		PetInventorySlot petSlot = Config.instance.SelectedPlayCharacter.PickPetWarehouseSlotList.Find(match => match.SlotNo == _petSlotNum);
		if (petSlot != null)
		{
			Config.instance.SelectedPlayCharacter.PickPetWarehouseSlotList.Remove(petSlot);
			Config.instance.SelectedPlayCharacter.PetInventorySlotList.Add(new PetInventorySlot(responseBody.petInventorySlotsNo, petSlot.HeroPet));
		}

		if (_view != null)
		{
			_view.UpdatePickPetWarehouseWithdraw(true);
		}
	}

	//친구리스트 요청
	public void SendFriendList()
	{
		ClientCommon.CommandBody.FriendListCommandBody FriendListCommand = new ClientCommon.CommandBody.FriendListCommandBody();
		SendGenericCommand(FriendListCommand, ClientCommon.ClientCommandName.FriendList, true, false);
	}

	/// <summary>
	/// Wraps each server friend entry in a Friend and passes the array to the view in reply order.
	/// </summary>
	public void ResponseFriendList(ClientCommon.CommandBody.FriendListResponseBody friendListResponseBody)
	{
		Friend[] friendList = new Friend[friendListResponseBody.friends.Length];
		for (int i = 0; i < friendList.Length; i++)
		{
			friendList[i] = new Friend(friendListResponseBody.friends[i]);
		}

		_view.UpdateFriendList(friendList);
	}

	//추천 친구리스트 요청
	public void SendFriendRecommendList()
	{
		ClientCommon.CommandBody.FriendRecommendListCommandBody FriendRecommendListCommand = new ClientCommon.CommandBody.FriendRecommendListCommandBody();
		SendGenericCommand(FriendRecommendListCommand, ClientCommon.ClientCommandName.FriendRecommendList, true, false);
	}

	public void ResponseFriendRecommendList(ClientCommon.CommandBody.FriendRecommendListResponseBody friendRecommendListResponseBody)
	{
		Friend[] friendRecommendList = new Friend[friendRecommendListResponseBody.recommendFriends.Length];
		for (int i = 0; i < friendRecommendList.Length; i++)
		{
			// Recommended entries are built from the account hero id, hero id, level, name and
			// tradition fields rather than from the whole entry.
			friendRecommendList[i] = new Friend(friendRecommendListResponseBody.recommendFriends[i].accountHeroId, friendRecommendListResponseBody.recommendFriends[i].heroId
												, friendRecommendListResponseBody.recommendFriends[i].level, friendRecommendListResponseBody.recommendFriends[i].name
												, friendRecommendListResponseBody.recommendFriends[i].tradition);
		}

		_view.UpdateFriendRecommendList(friendRecommendList);
	}

	//친구 추가 요청
	public void SendFriendAdd(int nAccountHeroId, int nType, string sName)
	{
		ClientCommon.CommandBody.FriendAddCommandBody FriendAddCommand = new ClientCommon.CommandBody.FriendAddCommandBody();
		FriendAddCommand.accountHeroId = nAccountHeroId;
		FriendAddCommand.type = nType;
		// The name is stored for the toast text in ResponseFriendAdd(int).
		m_sFriendName = sName;
		SendGenericCommand(FriendAddCommand, ClientCommon.ClientCommandName.FriendAdd, true, false);
	}

	/// <summary>
	/// Success overload. It rebuilds the full friend list from the reply, the same way
	/// ResponseFriendList does.
	/// </summary>
	public void ResponseFriendAdd(ClientCommon.CommandBody.FriendAddResponseBody friendAddResponseBody)
	{
		Friend[] friendList = new Friend[friendAddResponseBody.friends.Length];
		for (int i = 0; i < friendList.Length; i++)
		{
			friendList[i] = new Friend(friendAddResponseBody.friends[i]);
		}

		_view.UpdateFriendAdd(friendList);
	}

	/// <summary>
	/// Maps return codes to toast messages and uses the stored name for codes 103 and 104. Code 105
	/// and any unlisted code leave the message empty, so no toast appears.
	/// </summary>
	public void ResponseFriendAdd(int nReturnCode)
	{
		string sMsg = string.Empty;
		switch(nReturnCode)
		{
			case 101:	// 해당 유저가 존재 하지 않습니다.
				sMsg = Config.instance.Dic["A22_TXT_022"];
				break;
			case 102:	// 이미 친구입니다.
				sMsg = Config.instance.Dic["A22_TXT_025"];
				break;
			case 103:	// 님을 친구 목록에 추가하였습니다.
				sMsg = string.Format(Config.instance.Dic["A22_TXT_021"], m_sFriendName);
				break;
			case 104:	// 님의 친구 요청을 거부하였습니다.
				sMsg = string.Format(Config.instance.Dic["A22_TXT_024"], m_sFriendName);
				break;
			case 105:
				break;
		}

		if (sMsg.Length > 0)
		{
			_view.DisplayToastMessage(sMsg, 0, ToastPosition.Center);
		}
	}
}

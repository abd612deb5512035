/*
 * Handles server responses for the gacha shop's pet and costume pulls and its pick-point exchange,
 * and redraws the inventory and warehouse panels. Each pull handler resets and fills the shared
 * _panelItemBox result popup: the card face, the hidden item under it and the repeat-pull buttons.
 * It then starts the shake animation and refreshes the user's currency through InitUserProperty.
 * Panels under _panelBackground are refreshed only when their Display node exists. Most handlers
 * first set the shared _isReceive flag.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;
using ClientCommon;
using DG.Tweening;

public partial class PopupGachaShopControl : MonoBehaviour
{
	/// <summary>
	/// Redraws one inventory cell. Each grid holds 20 slots, so slot 45 maps to "Grid2" and cell
	/// "InvenItem045". The cell is always cleared first, so a slot missing from
	/// _character.InventoryList ends up empty. Nothing is drawn if the grid is absent or has no
	/// children yet.
	/// </summary>
	public void UpdateInventorySlot (int nSlotNo)
	{
		_isReceive = true;

		_isMoveItem = false;

		// Integer division picks the grid page, so slots 0–19 go to Grid0 and slots 20–39 go to
		// Grid1.
		Transform panelGrid = _panelBackground.Find ("Displays/Display1/ImageRightBg/ImageInventory/List/Grid" + (nSlotNo / 20));

		if (panelGrid == null)
			return;
		
		if (panelGrid.childCount > 0) {
			
			Transform panelItem = panelGrid.Find ("InvenItem" + nSlotNo.ToString ("000"));

			InventorySlot inventorySlot = _character.InventoryList.Find (delegate(InventorySlot a) {
				return a.SlotNo == nSlotNo;
			});

			if (inventorySlot == null) {
				ResetSlot (panelItem);
			} else {

				ResetSlot (panelItem);
								
				// A SlotItemType of 1 is drawn as hero gear; every other type is drawn as a hero
				// item.
				if (inventorySlot.SlotItemType == 1) {
					DisplayInventoryHeroGear (panelItem, inventorySlot);
				} else {
					DisplayInventoryHeroItem (panelItem, inventorySlot);
				}
			}
		}
	}
	
	/// <summary>
	/// Rebuilds each slot from 0 to InventorySlotCount - 1 by calling UpdateInventorySlot for each
	/// one.
	/// </summary>
	public void UpdateInventorySlotAll ()
	{
		_isReceive = true;
		
		for (int i = 0; i < _character.InventorySlotCount; i++) {
			UpdateInventorySlot (i);
		}
	}
	
	/// <summary>
	/// Shows the result of a single pet pull as a face-down card. PhaseId 3 gets the special card
	/// frame and effect, and the flip is told it is special. The item frame uses PhaseId + 1 as two
	/// digits, so PhaseId 2 loads "grd_03".
	/// </summary>
	public void UpdatePickPet (ClientCommon.CommandBody.PickPetResponseBody responseBody)
	{
		_isReceive = true;
		
		HeroPet heroPet = CreateHeroPet (responseBody.addedPet);

		// Wraps the new pet with its pick warehouse slot number, so the info popup opened from the
		// revealed icon has a slot to show.
		PetInventorySlot petInventorySlot = new PetInventorySlot (responseBody.addedPet.pickWarehouseSlotNo, heroPet);
		
		DisplayPopupItemBox ();
		
		// Clears what the previous pull left in the item cell before the new pet is drawn into it.
		ResetSlot (_panelItemBox.Find ("ImageItem/Item"));
		
		((Transform)this._panelItemBox.Find ("ButtonOpen")).gameObject.SetActive (false);
		
		// Old listeners are removed first, so repeated pulls do not stack several flip coroutines
		// on one click.
		this._panelItemBox.Find ("ImageItem").GetComponent<Button> ().onClick.RemoveAllListeners ();
		this._panelItemBox.Find ("ImageItem").GetComponent<Button> ().onClick.AddListener (() => {
			base.StartCoroutine (this.TurnOverCard (this._panelItemBox.Find ("ImageItem"), heroPet.Pet.PhaseId == 3));
		});

		this._panelItemBox.Find ("ImageItem").GetComponent<Image> ().sprite 
			= Config.instance.LoadBundleAsset<Sprite> ("gui_shop", (heroPet.Pet.PhaseId == 3) ? "frm_gachacard_03" : "frm_gachacard_01");

		((Transform)_panelItemBox.Find ("ImageItem/Effect")).gameObject.SetActive (heroPet.Pet.PhaseId == 3);
		
		((Transform)_panelItemBox.Find ("ImageItem/Item")).gameObject.SetActive (false);
		((Transform)_panelItemBox.Find ("ImageItem/Item/ImageEquipment")).gameObject.SetActive (true);
		
		((Transform)_panelItemBox.Find ("ImageItem/Item/ImageEquipment")).GetComponent<Button> ().onClick.AddListener (delegate {
			DisplayHeroPet (petInventorySlot, PetInfoType.Gacha);
		});
		
		((Transform)_panelItemBox.Find ("ImageItem/Item/ImageEquipment")).GetComponent<Image> ().sprite 
			= Config.instance.LoadBundleAsset<Sprite> ("gui_pet", "img_pet_" + responseBody.addedPet.petId);
		
		((Transform)_panelItemBox.Find ("ImageItem/Item/ImageFrame")).GetComponent<Image> ().sprite 
			= Config.instance.LoadBundleAsset<Sprite> ("gui_equipments", "grd_" + (heroPet.Pet.PhaseId + 1).ToString ("D2"));
		
		((Transform)_panelItemBox.Find ("ImageItem/Item/Text")).GetComponent<Text> ().color = (Color)GetGradeColor32 (heroPet.Pet.PhaseId);
		((Transform)_panelItemBox.Find ("ImageItem/Item/Text")).GetComponent<Text> ().text = heroPet.Pet.Name;
		
		// Categories 9 and 10 swap the paid 1x/10x buttons for the Free and Coupon buttons. The
		// coupon label shows the character's count of item 33001.
		if (this.m_nGachaCategoryIndex == 9 || this.m_nGachaCategoryIndex == 10) {
			((Transform)this._panelItemBox.Find ("Buttons/Button1")).gameObject.SetActive (false);
			((Transform)this._panelItemBox.Find ("Buttons/Button10")).gameObject.SetActive (false);
			((Transform)this._panelItemBox.Find ("Buttons/ButtonFree")).gameObject.SetActive (true);
			((Transform)this._panelItemBox.Find ("Buttons/ButtonCoupon")).gameObject.SetActive (true);
			
			((Transform)this._panelItemBox.Find ("Buttons/ButtonFree/Text")).GetComponent<Text> ().text = Config.instance.Dic ["A21_BTN_103"];		                                                                  
			((Transform)this._panelItemBox.Find ("Buttons/ButtonCoupon/Text")).GetComponent<Text> ().text = Config.instance.Dic ["A21_TXT_081"];

			((Transform)this._panelItemBox.Find ("Buttons/ButtonCoupon/ImageCoupon/Icon")).GetComponent<Image> ().sprite 
				= Config.instance.LoadBundleAsset<Sprite> ("gui_shop", "ico_petgacha_01");
			((Transform)this._panelItemBox.Find ("Buttons/ButtonCoupon/ImageCoupon/Text")).GetComponent<Text> ().text = string.Format (Config.instance.Dic ["A21_TXT_086"], Config.instance.SelectedPlayCharacter.GetItemCount (33001).ToString ());

			// Unity invokes listeners in the order they were added, so here the click sound plays
			// before the pull request.
			this._panelItemBox.Find ("Buttons/ButtonFree").GetComponent<Button> ().onClick.RemoveAllListeners ();
			this._panelItemBox.Find ("Buttons/ButtonFree").GetComponent<Button> ().onClick.AddListener (() => {
				OnPlaySound.Invoke ("BTN");
			});
			// The Free button sends a pull of 1 for the current category.
			this._panelItemBox.Find ("Buttons/ButtonFree").GetComponent<Button> ().onClick.AddListener (() => {
				// 무료1회 or 1개 뽑기
				_gameUI.SendPickGacha (this.m_nGachaCategoryIndex , 1);
			});
			
			this._panelItemBox.Find ("Buttons/ButtonCoupon").GetComponent<Button> ().onClick.RemoveAllListeners ();
			this._panelItemBox.Find ("Buttons/ButtonCoupon").GetComponent<Button> ().onClick.AddListener (() => {
				OnPlaySound.Invoke ("BTN");
			});
			// The Coupon button sends a pull of 10 for the current category.
			this._panelItemBox.Find ("Buttons/ButtonCoupon").GetComponent<Button> ().onClick.AddListener (() => {
				// 보유 쿠폰사용 or 10개 뽑기
				_gameUI.SendPickGacha (this.m_nGachaCategoryIndex , 10);
			});
		}
		else {
			// 뽑기상점 일반
			((Transform)_panelItemBox.Find ("Buttons/Button1")).gameObject.SetActive (true);
			((Transform)_panelItemBox.Find ("Buttons/Button10")).gameObject.SetActive (true);
			((Transform)_panelItemBox.Find ("Buttons/ButtonCoupon")).gameObject.SetActive (false);
			((Transform)_panelItemBox.Find ("Buttons/ButtonFree")).gameObject.SetActive (false);
			
			((Transform)_panelItemBox.Find ("Buttons/Button10/ImageDia/Text")).GetComponent<Text> ().text = Config.instance.GameConfig.PickPet10xUnOwnDia.ToString ("#,##0");

			// Costs are formatted with "#,##0", so 1500 displays as "1,500" (group separator by
			// culture). Here the pull is sent before the sound plays, the reverse of the
			// Free/Coupon order.
			this._panelItemBox.Find ("Buttons/Button10").GetComponent<Button> ().onClick.RemoveAllListeners ();
			this._panelItemBox.Find ("Buttons/Button10").GetComponent<Button> ().onClick.AddListener (() => {
				this.SendPickTenPet ();
			});
			this._panelItemBox.Find ("Buttons/Button10").GetComponent<Button> ().onClick.AddListener (() => {
				OnPlaySound.Invoke ("BTN");
			});
			
			((Transform)_panelItemBox.Find ("Buttons/Button1/ImageDia/Text")).GetComponent<Text> ().text = Config.instance.GameConfig.PickPet1xUnOwnDia.ToString ("#,##0");

			this._panelItemBox.Find ("Buttons/Button1").GetComponent<Button> ().onClick.RemoveAllListeners ();
			this._panelItemBox.Find ("Buttons/Button1").GetComponent<Button> ().onClick.AddListener (() => {
				this.SendPickPet ();
			});
			this._panelItemBox.Find ("Buttons/Button1").GetComponent<Button> ().onClick.AddListener (() => {
				OnPlaySound.Invoke ("BTN");
			});
		}
		
		// The "belong" badge is shown only when the server reports the pet as already owned.
		if (responseBody.addedPet.owned) {
			((Transform)_panelItemBox.Find ("ImageItem/Item/ImageBelong")).gameObject.SetActive (true);
		}
		else {
			((Transform)_panelItemBox.Find ("ImageItem/Item/ImageBelong")).gameObject.SetActive (false);
		}
		
		// The shake coroutine and the popup effect start after the card and buttons are set up.
		base.StartCoroutine (this.ShakitBox ());
		DisplayPopupItemBoxEffect ();
		
		InitUserProperty ();

		// CheckPickPetFree runs after InitUserProperty, once the user's values have been
		// refreshed.
		this.CheckPickPetFree ();

		// 펫 보관함 갱신
		if (_panelBackground.Find ("Displays/Display2") != null) {
			this.UpdatePetWarehouseSlotAll ();
			this.UpdatePetInventorySlotAll ();
		}			
	}

	/// <summary>
	/// After a warehouse withdrawal, the pet warehouse and pet inventory are refreshed only on
	/// success; a failure changes nothing but the flag.
	/// </summary>
	public void UpdatePickPetWarehouseWithdraw (bool isSucceeded)
	{
		_isReceive = true;
		
		if (isSucceeded) {
			this.UpdatePetWarehouseSlotAll ();
			this.UpdatePetInventorySlotAll ();
		}
	}

	public void UpdatePickPointExchangeProductCountList ()
	{
	}

	/// <summary>
	/// The toggle index comes from the selected toggle's name, so "Toggle2" gives 2 and the list
	/// "DisplayBottom2". A name with any other extra text makes int.Parse throw.
	/// </summary>
	public void UpdatePickPointExchangeProductBuy (int productId, string date)
	{
		int toggleIndex = int.Parse (_selectedToggle.name.Replace("Toggle", string.Empty));
		
		Transform panelContent = _panelBackground.Find ("Displays/Display2/DisplayBottom" + toggleIndex + "/Scroll View/Viewport/Content");

		DateTime newDate = DateTime.Parse (date);
		
		// A server date different from ExchangedTime starts a new period. Every product's
		// exchanged count is zeroed before this purchase is counted. Example: limit 5 with 3 used
		// yesterday gives 0, then 1 after this buy, so 4 remain.
		if (newDate != ExchangedTime) {
			for (int i = 0; i < Config.instance.PickPointExchangeProductList.Count; i++) {
				Config.instance.PickPointExchangeProductList [i].SetExchangedCount (0);
			}

			ExchangedTime = newDate;
		}
		
		// productId is expected in PickPointExchangeProductList, because the result is used
		// without a null check.
		PickPointExchangeProduct pickPointExchangeProduct = Config.instance.PickPointExchangeProductList.Find (delegate (PickPointExchangeProduct a) {
			
			return a.ProductId == productId;
		});
		
		pickPointExchangeProduct.UpdateExchangedCount ();
		
		((Transform)panelContent.Find ("item" + pickPointExchangeProduct.ProductId + "/ButtonGetItem/ImagePossibleCnt/Text")).GetComponent<Text>().text = string.Format(Config.instance.Dic["A21_TXT_055"], (pickPointExchangeProduct.LimitCount - pickPointExchangeProduct.ExchangedCount));
		
		string name = string.Empty;
		
		int count = 1;
		
		// Type 1 products are gear: the gear name is wrapped in a format and the count stays 1.
		// Other products use the item name and the product's ItemCount.
		if (pickPointExchangeProduct.Type == 1) {
			name = Config.instance.GearList.Find (delegate (Gear a) {
				return a.GearId == pickPointExchangeProduct.GearId;
			}).Name;
			
			name = string.Format(Config.instance.Dic["A03_TXT_273"], name);
		}
		else {
			name = Config.instance.ItemList.Find (delegate(Item a) {
				return a.ItemId == pickPointExchangeProduct.ItemId;
			}).Name;
			
			count = pickPointExchangeProduct.ItemCount;
		}
		
		_gameUI.DisplayToastMessage(string.Format (Config.instance.Dic ["A21_TXT_008"], name, count), 0, ToastPosition.Center);

		// The exchange list for this toggle is redrawn, then the user's currency is refreshed.
		this.OnRefreshDisplay1Items (toggleIndex);

		InitUserProperty ();
	}

	/// <summary>
	/// Resets _index and replaces _pickWarehouseList with this response's slots before calling
	/// UpdatePickTenCostume_Repeat.
	/// </summary>
	public void UpdatePickTenCostume (ClientCommon.CommandBody.PickTenCostumeResponseBody body)
	{
		this._index = 0;
		
		this._isReceive = true;
		
		this._pickWarehouseList = body.addedPickWarehouseSlots;

		this.UpdatePickTenCostume_Repeat ();
		
		// The warehouse is redrawn only when Display1 exists.
		if (this._panelBackground.Find ("Displays/Display1") != null) {
			this.UpdateWarehouseSlotAll ();
		}
		
		InitUserProperty ();
	}

	/// <summary>
	/// Shows the result of a single costume pull in the shared popup. The 1x/10x buttons are
	/// rewired to repeat costume pulls, with the sound after the request.
	/// </summary>
	public void UpdatePickCostume (ClientCommon.CommandBody.PickCostumeResponseBody body)
	{
		_isReceive = true;
		
		DisplayPopupItemBox ();
		
		ResetSlot (_panelItemBox.Find ("ImageItem/Item"));
		
		((Transform)this._panelItemBox.Find ("ButtonOpen")).gameObject.SetActive (false);
		((Transform)this._panelItemBox.Find ("ImageItem/Item")).gameObject.SetActive (false);
		((Transform)this._panelItemBox.Find ("ImageItem/Item/ImageEquipment")).gameObject.SetActive (true);
		

		((Transform)_panelItemBox.Find ("Buttons/Button10/ImageDia/Text")).GetComponent<Text> ().text = Config.instance.GameConfig.PickCostume10xUnOwnDia.ToString ("#,##0");

		_panelItemBox.Find ("Buttons/Button10").GetComponent<Button> ().onClick.RemoveAllListeners ();
		_panelItemBox.Find ("Buttons/Button10").GetComponent<Button> ().onClick.AddListener (() => {
			this.OnPick10xCostume ();
		});
		_panelItemBox.Find ("Buttons/Button10").GetComponent<Button> ().onClick.AddListener (() => {
			OnPlaySound.Invoke ("BTN");
		});
		
		((Transform)_panelItemBox.Find ("Buttons/Button1/ImageDia/Text")).GetComponent<Text> ().text = Config.instance.GameConfig.PickCostume1xUnOwnDia.ToString ("#,##0");

		_panelItemBox.Find ("Buttons/Button1").GetComponent<Button> ().onClick.RemoveAllListeners ();
		_panelItemBox.Find ("Buttons/Button1").GetComponent<Button> ().onClick.AddListener (() => {
			this.OnPick1xCostume ();
		});
		_panelItemBox.Find ("Buttons/Button1").GetComponent<Button> ().onClick.AddListener (() => {
			OnPlaySound.Invoke ("BTN");
		});

		// Builds the HeroItem from the warehouse slot's item id and owned flag. Its grade drives
		// the card frame, the effect and the item frame: grade 4 gives "frm_gachacard_03", the
		// effect and "grd_04".
		HeroItem heroItem = SetHeroItem (body.addedPickWarehouseSlot.cm_itemId, body.addedPickWarehouseSlot.cm_owned);

		_panelItemBox.Find ("ImageItem").GetComponent<Button> ().onClick.RemoveAllListeners ();	
	
		_panelItemBox.Find ("ImageItem").GetComponent<Image> ().sprite 
			= Config.instance.LoadBundleAsset<Sprite> ("gui_shop", (heroItem.Item.Grade == 4) ? "frm_gachacard_03" : "frm_gachacard_01");
		
		// The flip is marked special for grade 4 or higher, while the frame and effect check only
		// for exactly 4.
		_panelItemBox.Find ("ImageItem").GetComponent<Button> ().onClick.AddListener (() => {
			base.StartCoroutine (this.TurnOverCard (this._panelItemBox.Find ("ImageItem"), heroItem.Item.Grade >= 4));
		});
		
		((Transform)_panelItemBox.Find ("ImageItem/Effect")).gameObject.SetActive (heroItem.Item.Grade == 4);
		
		((Transform)_panelItemBox.Find ("ImageItem/Item/ImageEquipment")).GetComponent<Button> ().onClick.AddListener (delegate {
			OpenGachaHeroItemInfo(heroItem, body.addedPickWarehouseSlot.cm_count);
		});
		
		((Transform)_panelItemBox.Find ("ImageItem/Item/ImageEquipment")).GetComponent<Image> ().sprite = Config.instance.LoadBundleAsset<Sprite> ("gui_items", "item_" + body.addedPickWarehouseSlot.cm_itemId);
		
		((Transform)_panelItemBox.Find ("ImageItem/Item/ImageFrame")).GetComponent<Image> ().sprite = Config.instance.LoadBundleAsset<Sprite> ("gui_equipments", "grd_" + heroItem.Item.Grade.ToString ("00"));
		
		((Transform)_panelItemBox.Find ("ImageItem/Item/Text")).GetComponent<Text> ().text = heroItem.Item.Name;
		
		// The count label is turned on only for a positive count.
		if (body.addedPickWarehouseSlot.cm_count > 0) {
			((Transform)_panelItemBox.Find ("ImageItem/Item/TextCount")).gameObject.SetActive (true);
			((Transform)_panelItemBox.Find ("ImageItem/Item/TextCount")).GetComponent<Text> ().text = body.addedPickWarehouseSlot.cm_count.ToString ();
		}
		
		if (body.addedPickWarehouseSlot.cm_owned) {
			((Transform)_panelItemBox.Find ("ImageItem/Item/ImageBelong")).gameObject.SetActive (true);
		}
		else {
			((Transform)_panelItemBox.Find ("ImageItem/Item/ImageBelong")).gameObject.SetActive (false);
		}
		
		base.StartCoroutine (this.ShakitBox ());
		DisplayPopupItemBoxEffect ();
		
		if (this._panelBackground.Find ("Displays/Display1") != null) {
			this.UpdateWarehouseSlotAll ();
		}
		
		InitUserProperty ();

		// Inventory slots are also redrawn when _pickMethodItem is 3 and Display1 exists.
		if (this._pickMethodItem == 3 && _panelBackground.Find ("Displays/Display1") != null) {
			this.UpdateInventorySlotAll ();
		}
	}

	/// <summary>
	/// Hides the whole button row of the result popup; it does nothing when _panelItemBox is null.
	/// </summary>
	public void CloseItemBoxButton(){
		if(_panelItemBox!=null){
			_panelItemBox.Find ("Buttons").gameObject.SetActive(false);
		}
	}
}
